using System;
using UlsGump.Encodings;

namespace UlsGump
{
    /// <summary>
    /// A field of a line still sitting in the read buffer: m_start and m_count are positions in
    /// BaseBuffer. The facades are reused for every line, so anything kept must be copied out
    /// through GetMemoryOptimized (which gives an independent StringPart) or ToString.
    /// </summary>
    public class BufferedStringFacade : StringFacade
    {
        private static readonly char[] s_empty = new char[0];

        private char[] m_buffer = s_empty;

        public BufferedStringFacade(UlsEncoding encoding)
        {
            m_encoding = encoding;
        }

        /// <summary>
        /// Points the facade at count characters of buffer from start, and works out their byte
        /// length in the encoding.
        /// </summary>
        public void Init(char[] buffer, int start, int count)
        {
            ValidateLocation(buffer.Length, start, count);
            m_buffer = buffer;
            m_start = start;
            m_count = count;
            m_byteCount = m_encoding.BaseEncoding.GetByteCount(buffer, start, count);
        }

        public char[] BaseBuffer
        {
            get { return m_buffer; }
        }

        public UlsEncoding Encoding
        {
            get { return m_encoding; }
        }

        protected override long UnderlyingLength
        {
            get { return m_buffer.Length; }
        }

        public override char this[int i]
        {
            get { return m_buffer[m_start + i]; }
        }

        public override bool StartsWith(string value)
        {
            if (value.Length > m_count)
            {
                return false;
            }

            for (int i = 0; i < value.Length; i++)
            {
                if (m_buffer[m_start + i] != value[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override bool EndsWith(string value)
        {
            if (value.Length > m_count)
            {
                return false;
            }

            long offset = m_start + m_count - value.Length;
            for (int i = 0; i < value.Length; i++)
            {
                if (m_buffer[offset + i] != value[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empties the facade and lets go of the buffer.
        /// </summary>
        public override void Reset()
        {
            Init(s_empty, 0, 0);
        }

        public override StringFacade Clone()
        {
            var clone = new BufferedStringFacade(m_encoding);
            clone.m_buffer = m_buffer;
            clone.m_start = m_start;
            clone.m_count = m_count;
            clone.m_byteCount = m_byteCount;
            return clone;
        }

        public override string ToString()
        {
            return new string(m_buffer, (int)m_start, m_count);
        }

        /// <summary>
        /// The same hash as StringPart.GetHashCode gives for the same text, so that buffered
        /// fields can be looked up in the dictionaries keyed by StringPart (TimeColumn,
        /// ValueAtomizer). Equality is the character comparison of StringFacade.Equals.
        /// </summary>
        public override unsafe int GetHashCode()
        {
            fixed (char* src = m_buffer)
            {
                return StringPart.GetHashCode(src + m_start, m_count);
            }
        }
    }
}
