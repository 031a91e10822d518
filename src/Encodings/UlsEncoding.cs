using System.Text;

namespace UlsGump.Encodings
{
    /// <summary>
    /// A text encoding together with the byte lengths the string facades need to keep their byte
    /// counts in step when they trim characters.
    /// </summary>
    public abstract class UlsEncoding
    {
        protected Encoding m_encoding;

        public Encoding BaseEncoding
        {
            get { return m_encoding; }
        }

        /// <summary>
        /// The text is stored compressed, so a message cannot be pointed at in place in the file.
        /// </summary>
        public bool IsZip { get; set; }

        public abstract int BOMByteLength { get; }
        public abstract int DotDotDotByteLength { get; }
        public abstract int AsteriskByteLength { get; }
        public abstract int WhiteSpaceByteLength { get; }

        public abstract UlsEncoding Clone();

        /// <summary>
        /// UTF-8.
        /// </summary>
        public static UlsEncoding Default
        {
            get { return UlsUTF8Encoding.Instance; }
        }
    }
}
