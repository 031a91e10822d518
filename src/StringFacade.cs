/*
 * Abstract view of a slice of some underlying text, described by a start position, a character
 * count, a byte count and an encoding. Subclasses supply indexing, the underlying length and the
 * string itself, and the base class supplies trimming that narrows the slice. Every mutator first
 * checks Readonly, then validates the new bounds where it does so, updates the fields and calls
 * the StringChanged hook.
 */
using System;
using System.Runtime.CompilerServices;
using UlsGump.Encodings;

namespace UlsGump
{
    public abstract class StringFacade
    {
        protected long m_start;
        protected int m_count;
        /// <summary>
        /// Bytes the slice occupies in the encoding. Trims subtract what callers or the encoding
        /// report rather than recomputing it.
        /// </summary>
        protected int m_byteCount;
        protected UlsEncoding m_encoding;


        #region Stuff
        /// <summary>
        /// The length of the underlying string.
        /// </summary>
        protected abstract long UnderlyingLength
        {
            get;
        }

        public abstract char this[int i]
        {
            get;
        }

        public abstract bool StartsWith(string value);
        public abstract bool EndsWith(string value);
        public abstract void Reset();
        public abstract StringFacade Clone();

        /// <summary>
        /// Validate that the text limits are valid.
        /// </summary>
        /// <param name="start">The start of the text block.</param>
        /// <param name="count">The length of the text block.</param>
        protected void ValidateLocation(long start, int count)
        {
            ValidateLocation(UnderlyingLength, start, count);
        }

        /// <summary>
        /// Start and count are never negative, and a non-empty slice must lie inside the text.
        /// Example with length 10: start 8 and count 2 passes, start 8 and count 3 throws, and
        /// start 10 with count 0 passes, because an empty slice may begin at the end.
        /// </summary>
        protected void ValidateLocation(long underlyingLength, long start, int count)
        {
            if ((start < 0) || ((count > 0) && (start >= underlyingLength)))
            {
                throw new ArgumentException();
            }

            if ((count < 0) || ((count > 0) && ((start + count) > underlyingLength)))
            {
                throw new ArgumentException();
            }
        }

        public virtual bool Readonly
        {
            get
            {
                return false;
            }
        }

        public int ByteLength
        {
            get
            {
                return m_byteCount;
            }
        }

        public int Length
        {
            get
            {
                return m_count;
            }
        }

        private void VerifyReadWrite()
        {
            if (Readonly)
            {
                throw new InvalidOperationException();
            }
        }

        public long Start
        {
            get
            {
                return m_start;
            }
            set
            {
                VerifyReadWrite();

                ValidateLocation(value, m_count);
                m_start = value;
                StringChanged();
            }
        }
        #endregion

        #region Text modification
        internal void TrimDotDotDotFromStart()
        {
            // Removes the three characters of an ellipsis, along with the byte length the encoding
            // gives for them.
            TrimFromStart(3, m_encoding.DotDotDotByteLength);
        }

        /// <summary>
        /// trim characters from start
        /// </summary>
        /// <param name="count">the number of characters to trim from the start</param>
        /// <param name="byteCount">The number of bytes the characters in underlying string count for.</param>
        public void TrimFromStart(int count, int byteCount)
        {
            // Checked before the bounds, so a read-only facade throws InvalidOperationException
            // without consulting UnderlyingLength.
            VerifyReadWrite();

            long newStart = m_start + count;
            int newCount = m_count - count;
            ValidateLocation(newStart, newCount);
            m_start = newStart;
            m_count = newCount;
            // byteCount is subtracted as given, without a check against the slice.
            m_byteCount -= byteCount;
            StringChanged();
        }

        internal void TrimAsteriskFromEnd()
        {
            TrimFromEnd(1, m_encoding.AsteriskByteLength);
        }

        internal void TrimDotDotDotFromEnd()
        {
            TrimFromEnd(3, m_encoding.DotDotDotByteLength);
        }
        /// <summary>
        /// trim characters from end
        /// </summary>
        /// <param name="count">the number of characters to trim from the end</param>
        /// <param name="byteCount">The number of bytes the characters in underlying string count for.</param>
        public void TrimFromEnd(int count, int byteCount)
        {
            VerifyReadWrite();

            int newCount = m_count - count;
            ValidateLocation(m_start, newCount);
            m_count = newCount;
            m_byteCount -= byteCount;
            StringChanged();
        }

        /// <summary>
        /// Remove whitespace from beginning and end.
        /// </summary>
        public void Trim()
        {
            // Unlike the other trims, this makes no bounds check: each loop step moves m_start or
            // m_count by one and rereads the indexer. Example: a slice "  ab " of count 5 ends
            // with start advanced by 2 and count 2. When an encoding is set, byteCount drops by
            // three times WhiteSpaceByteLength. StringChanged fires once at the end, even if
            // nothing was trimmed.
            VerifyReadWrite();

            while (Length > 0 && char.IsWhiteSpace(this[0]))
            {
                if (m_encoding != null)
                {
                    m_byteCount -= m_encoding.WhiteSpaceByteLength;
                }
                m_start++;
                m_count--;
            }
            while (Length > 0 && char.IsWhiteSpace(this[m_count - 1]))
            {
                if (m_encoding != null)
                {
                    m_byteCount -= m_encoding.WhiteSpaceByteLength;
                }
                m_count--;
            }
            StringChanged();
        }

        public virtual StringFacade GetMemoryOptimized()
        {
            return new StringPart(ToString());
        }

        #endregion

        public virtual void StringChanged()
        {
        }

        /// <summary>
        /// Compares only length and characters through the indexer, so slices from different
        /// sources or encodings that hold the same text are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            StringFacade facade = obj as StringFacade;
            if (facade != null &&
                facade.Length == Length)
            {
                for (int i = 0; i < m_count; i++)
                {
                    if (this[i] != facade[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws, so facades cannot serve as keys in hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            throw new NotSupportedException();
        }
    }
}
