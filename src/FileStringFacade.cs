/*
 * Represents a string that lives as a byte span in a StringCacheFile rather than in memory. The
 * facade keeps the start offset, character count, byte count and encoding, and ToString reads the
 * text back through the cache file's reader on every call. Character access and prefix or suffix
 * tests throw NotSupportedException. Because Readonly is true, the base class trimming methods and
 * the Start setter throw InvalidOperationException.
 */
using System;
using System.Security.Permissions;

namespace UlsGump
{
    public class FileStringFacade : StringFacade
    {
        private StringCacheFile m_cacheFile;

        public FileStringFacade(StringCacheFile cacheFile, long fileStart, int count, int byteCount, Encodings.UlsEncoding encoding)
        {
            this.m_cacheFile = cacheFile;
            this.m_start = fileStart;
            this.m_count = count;
            this.m_byteCount = byteCount;
            this.m_encoding = encoding;
        }

        public FileStringFacade()
            : this(null, 0, 0, 0, null)
        {
        }

        public StringCacheFile StringCacheFile
        {
            get
            {
                return this.m_cacheFile;
            }
        }

        public override bool Readonly
        {
            get
            {
                return true;
            }
        }

        protected override long UnderlyingLength
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #region Other stuff
        public override char this[int i]
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override bool StartsWith(string value)
        {
            throw new NotSupportedException();
        }

        public override bool EndsWith(string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears the span and drops the cache file reference, but keeps m_encoding.
        /// </summary>
        public override void Reset()
        {
            this.m_start = 0;
            this.m_count = 0;
            this.m_byteCount = 0;
            this.m_cacheFile = null;
        }

        public override string ToString()
        {
            return m_cacheFile.GetReader().ReadString(m_start, m_byteCount, m_encoding);
        }

        /// <summary>
        /// The copy refers to the same StringCacheFile instance; only the span fields are
        /// duplicated.
        /// </summary>
        public override StringFacade Clone()
        {
            return new FileStringFacade(m_cacheFile, m_start, m_count, m_byteCount, m_encoding);
        }
        #endregion
    }
}
