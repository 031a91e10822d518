using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using UlsGump.Encodings;

namespace UlsGump
{
    /// <summary>
    /// Reads a ULS log file once, from start to end, on its own thread.
    /// </summary>
    public class FilePump : PumpInput
    {
        private const int BatchSize = 1024;
        /// <summary>
        /// Guess of the bytes per line, used for the entry count until the first batch is read.
        /// </summary>
        private const int TypicalLineLength = 250;

        private string m_fileName;
        private volatile bool m_stop;
        private long m_fileLength;
        private long m_bytesRead;
        private int m_entriesRead;

        public FilePump()
        {
        }

        public FilePump(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// The full path; set by Setup when the file is chosen there.
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
        }

        public override string ShortName
        {
            get { return Path.GetFileName(m_fileName); }
        }

        public override string LongName
        {
            get { return m_fileName; }
        }

        public override Predictability IsEntryCountPredictable
        {
            get { return Predictability.Yes; }
        }

        /// <summary>
        /// An estimate from the file size and the bytes per entry read so far.
        /// </summary>
        public override int PredictedCount
        {
            get
            {
                if (m_bytesRead == 0)
                {
                    return (int)(m_fileLength / TypicalLineLength);
                }
                return (int)(m_fileLength * m_entriesRead / m_bytesRead);
            }
        }

        public override PumpInput[] Setup(IWin32Window win)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Log Files (*.log)|*.log|All Files (*.*)|*.*";
                if (dialog.ShowDialog(win) != DialogResult.OK)
                {
                    return null;
                }
                m_fileName = dialog.FileName;
            }
            return new PumpInput[] { this };
        }

        public override void Start()
        {
            Thread thread = new Thread(new ThreadStart(ReadFile));
            thread.Name = "FilePump";
            thread.IsBackground = true;
            thread.Start();
        }

        public override void Stop()
        {
            m_stop = true;
            base.Stop();
        }

        private void ReadFile()
        {
            try
            {
                using (FileStream stream = new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(stream))
                {
                    m_fileLength = stream.Length;
                    ReadEntries(reader, Utils.GetServerFromFileName(m_fileName),
                        delegate(List<UlsEntry> batch)
                        {
                            m_entriesRead += batch.Count;
                            m_bytesRead = stream.Position;
                            SignalUlsEntriesRead(batch);
                        },
                        delegate { return m_stop; });
                }
            }
            catch (Exception ex)
            {
                FireError(ex);
            }
            IsDone = true;
        }

        /// <summary>
        /// Parses ULS lines from reader and hands the entries to deliver in batches. Blank lines
        /// are skipped, and so is a first line that is a header (its first field is not a time);
        /// the program's own files have no header. A line that does not parse becomes an error
        /// entry (Product "UlsViewer") at the last time read. Shared by FilePump and ClipboardPump.
        /// </summary>
        internal static void ReadEntries(TextReader reader, string server, Action<List<UlsEntry>> deliver, Func<bool> stopping)
        {
            List<UlsEntry> batch = new List<UlsEntry>(BatchSize);
            bool firstLine = true;
            DateTime lastReadTime = DateTime.MinValue;
            string line;

            while (!stopping() && (line = reader.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                if (firstLine)
                {
                    firstLine = false;
                    if (IsHeader(line))
                    {
                        continue;
                    }
                }

                // The encoding must be set before parsing, which reads it.
                UlsEntry entry = new UlsEntry();
                entry.MessageCacheEncoding = UlsEncoding.Default;
                try
                {
                    entry.ReadFromUlsLine(line);
                }
                catch (Exception ex)
                {
                    // A fresh entry, as the failed parse may have left flags set on the first.
                    entry = new UlsEntry();
                    entry.MessageCacheEncoding = UlsEncoding.Default;
                    string[] fields = new string[9];
                    fields[0] = lastReadTime.ToString("MM/dd/yyyy HH:mm:ss.ff", CultureInfo.InvariantCulture);
                    fields[3] = "UlsViewer";
                    fields[7] = string.Format("UlsViewer could not understand this line: {0}. Error was: {1}", line, ex.Message);
                    entry.SetEntryFromUlsFromatArray(fields);
                }
                entry.Server = server;
                lastReadTime = entry.Time;

                batch.Add(entry);
                if (batch.Count == BatchSize)
                {
                    deliver(batch);
                    batch = new List<UlsEntry>(BatchSize);
                }
            }
            if (batch.Count > 0)
            {
                deliver(batch);
            }
        }

        /// <summary>
        /// True when the line's first field is not a time, as in the "Timestamp Process TID ..."
        /// header line.
        /// </summary>
        private static bool IsHeader(string line)
        {
            int tab = line.IndexOf('\t');
            string first = (tab == -1 ? line : line.Substring(0, tab)).Trim().TrimEnd('*');
            DateTime time;
            return !DateTime.TryParse(first, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out time);
        }
    }
}
