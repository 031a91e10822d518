using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UlsGump.Encodings;

namespace UlsGump
{
    /// <summary>
    /// Temp file holding entry strings. Entries are queued by WriteEntryString and written by a
    /// single thread-pool job. Each reading thread gets its own CacheFileReader.
    /// </summary>
    public class StringCacheFile : IDisposable
    {
        private LocalDataStoreSlot m_slot;
        private string m_fileName;
        private BinaryWriter m_writer;
        private bool m_writingToDisk = false;

        internal UlsEncoding FileEncoding { get; set; }

        public StringCacheFile()
            : this(null, null)
        {
        }

        [ThreadStatic]
        byte[] m_bufferForWritingOnly;

        private List<CacheFileReader> m_readerList = new List<CacheFileReader>();
        LinkedList<UlsEntry> m_dataQueue = new LinkedList<UlsEntry>();
        object m_writingLock = new object();
        int m_maxQueueCount = 0;

        StringKeepaliveCache m_keepaliveStrings = new StringKeepaliveCache(10000);


        /// <summary>
        /// Initializes a new instance of StringCacheFile
        /// If fileName is NullOrEmpty, then generate unique name
        /// in the Temp folder.
        /// </summary>
        /// <param name="fileName">optional - will be generated if not provided</param>
        /// <param name="fileEncoding"></param>
        public StringCacheFile(string fileName, UlsEncoding fileEncoding)
        {
            // The slot belongs to this instance, so a thread holds a separate reader for each
            // cache file.
            m_slot = System.Threading.Thread.AllocateDataSlot();

            FileEncoding = fileEncoding;

            // A supplied file name opens no writer, and Dispose deletes the file only when a
            // writer exists, so that file stays on disk.
            if (!string.IsNullOrEmpty(fileName))
            {
                m_fileName = fileName;
                return;
            }

            // Generate file name
            string tempDir = RegistryConfig.GetValue("Options", "TempDirectory", "");
            // An empty setting uses the system temp path. A configured but missing directory warns
            // the user, then falls back the same way.
            if (string.IsNullOrEmpty(tempDir))
            {
                // If null or empty, the request for the 
                // User Environment Temp folder
                tempDir = System.IO.Path.GetTempPath();
            }
            else if (!Directory.Exists(tempDir))
            {
                System.Windows.Forms.MessageBox.Show(
                    "Could not find your temp path (" + tempDir + "). Using system temp path instead. Change your temp path via Tools\\Options", "UlsViewer",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                tempDir = System.IO.Path.GetTempPath();
            }

            // A GUID name keeps concurrent cache files from colliding.
            m_fileName = System.IO.Path.Combine(tempDir, Guid.NewGuid().ToString() + ".tmp");

            if (FileEncoding != null)
            {
                // FileShare.Read lets readers open the file while the writer holds it. A null
                // encoding falls back to the default encoding.
                m_writer = new BinaryWriter(new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read), FileEncoding.BaseEncoding);
            }
            else
            {
                m_writer = new BinaryWriter(new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read), UlsEncoding.Default.BaseEncoding);
            }
        }

        internal StringKeepaliveCache KeepaliveStrings
        {
            get { return m_keepaliveStrings; }
        }

        ~StringCacheFile()
        {
            Dispose(false);
        }

        public string FileName
        {
            get { return this.m_fileName; }
        }

        public BinaryWriter Writer
        {
            get { return this.m_writer; }
            set { this.m_writer = value; }
        }

        /// <summary>
        /// Returns the calling thread's reader, creating and registering it on first use. The list
        /// is locked because several threads can create readers at once, and Dispose needs every
        /// reader.
        /// </summary>
        public CacheFileReader GetReader()
        {
            CacheFileReader reader = System.Threading.Thread.GetData(m_slot) as CacheFileReader;
            if (reader == null)
            {
                reader = new CacheFileReader(this);
                lock (m_readerList)
                {
                    this.m_readerList.Add(reader);
                }
                System.Threading.Thread.SetData(m_slot, reader);
            }
            return reader;
        }

        public void WriteEntryString(UlsEntry entry)
        {
            // The flag changes only under this lock, so at most one WriteJob runs. The job clears
            // it only after seeing an empty queue, so a later call always starts a new job.
            lock (this.m_writingLock)
            {
                this.m_dataQueue.AddLast(entry);

                if (m_maxQueueCount < this.m_dataQueue.Count)
                {
                    m_maxQueueCount = this.m_dataQueue.Count;
                }

                if (!m_writingToDisk)
                {
                    // Remaining is being set to true inside the lock,
                    // the worker job is being started not inside the
                    // lock, but atleast the lock lets the WriteJob 
                    // thread exit properly when it finds no queued data.
                    m_writingToDisk = true;

                    System.Threading.ThreadPool.QueueUserWorkItem(WriteJob);
                }
            }
        }

        internal void Write(char[] buffer)
        {
        }

        /// <summary>
        /// Drains the queue one entry at a time. The lock covers only queue access, so producers
        /// are not blocked during the disk write.
        /// </summary>
        void WriteJob(object o)
        {
            if (m_bufferForWritingOnly == null)
            {
                m_bufferForWritingOnly = new byte[10 * 1024];
            }

            bool more;
            do
            {
                // If the compression encoding is changed while we are
                // processing this string cache, the entries still refer
                // to this string cache to refer these strings, and not
                // the new string cache file resulting due to the re-compression.
                UlsEntry entry;
                lock (this.m_writingLock)
                {
                    entry = this.m_dataQueue.First.Value;
                    this.m_dataQueue.RemoveFirst();
                }

                this.WriteToDisk(entry, m_bufferForWritingOnly);

                // The answer is kept from under the lock: once the flag is cleared, a producer may
                // set it again and start another job, which this one must not run alongside.
                lock (this.m_writingLock)
                {
                    more = this.m_writingToDisk = this.m_dataQueue.Count > 0;
                }
            }
            while (more);
        }

        void WriteToDisk(UlsEntry entry, byte[] threadBuffer)
        {
            entry.SetStringCache(this, threadBuffer);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The writer is closed before File.Delete, since an open handle would make the delete
        /// fail. Close and delete errors are swallowed, so a finalizer call cannot throw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Do not remove the file, if we weren't the one
            // creating it.
            bool removeFile = (this.m_writer != null);

            // We should first Dispose all readers.
            // This should reamin before any file delete.
            foreach (CacheFileReader reader in m_readerList)
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
            m_readerList.Clear();

            if (this.m_writer != null)
            {
                try
                {
                    this.m_writer.Close();
                }
                catch
                {
                }
                // Nulling the writer makes a second Dispose skip both the close and the delete.
                this.m_writer = null;
            }

            if (removeFile)
            {
                try
                {
                    File.Delete(FileName);
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
