/*
 * Provides a single shared ASCII variant of UlsEncoding, created on first access under a lock. It
 * reports fixed byte lengths: none for a byte-order mark, three for the dot-dot-dot sequence, and
 * one each for an asterisk and a space. Clone makes a separate instance that copies only the IsZip
 * flag.
 */
using System.Text;

namespace UlsGump.Encodings
{
    public class UlsASCIIEncoding : UlsEncoding
    {
        private static object m_lock = new object();

        private static UlsASCIIEncoding m_instance = null;
        public static UlsASCIIEncoding Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists, and the inner check
                // stops two threads racing on first access from each creating one.
                if (m_instance == null)
                {
                    lock (m_lock)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new UlsASCIIEncoding();
                        }
                    }

                }
                return m_instance;
            }
        }

        private UlsASCIIEncoding()
        {
            this.m_encoding = Encoding.ASCII;
        }

        public override int BOMByteLength
        {
            get
            {
                return 0;
            }
        }

        public override int DotDotDotByteLength
        {
            get
            {
                return 3;
            }
        }

        public override int AsteriskByteLength
        {
            get
            {
                return 1;
            }
        }

        public override int WhiteSpaceByteLength
        {
            get
            {
                return 1;
            }
        }

        public override UlsEncoding Clone()
        {
            return new UlsASCIIEncoding() { IsZip = this.IsZip };
        }
    }
}
