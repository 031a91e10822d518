using System;
using System.IO;
using UlsGump.Encodings;

namespace UlsGump
{
    /// <summary>
    /// Reads text back from a string cache file. StringCacheFile.GetReader gives each thread its
    /// own reader, so a reader is used by one thread only.
    /// </summary>
    public class CacheFileReader : IDisposable
    {
        private FileStream m_stream;
        private byte[] m_buffer;

        public CacheFileReader(StringCacheFile file)
        {
            // The writer holds the file open for writing, so it must be shared for ReadWrite.
            m_stream = new FileStream(file.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// Decodes byteCount bytes at the byte offset start.
        /// </summary>
        public string ReadString(long start, int byteCount, UlsEncoding encoding)
        {
            if (m_buffer == null || m_buffer.Length < byteCount)
            {
                m_buffer = new byte[byteCount];
            }

            int read = Read(m_buffer, start, byteCount);
            return encoding.BaseEncoding.GetString(m_buffer, 0, read);
        }

        /// <summary>
        /// Copies byteCount bytes at the byte offset start into buffer, from index 0.
        /// </summary>
        public void ReadBlock(byte[] buffer, long start, int byteCount)
        {
            Read(buffer, start, byteCount);
        }

        private int Read(byte[] buffer, long start, int byteCount)
        {
            m_stream.Seek(start, SeekOrigin.Begin);
            int total = 0;
            while (total < byteCount)
            {
                int read = m_stream.Read(buffer, total, byteCount - total);
                if (read == 0)
                {
                    break;
                }
                total += read;
            }
            return total;
        }

        public void Dispose()
        {
            m_stream.Dispose();
        }
    }
}
