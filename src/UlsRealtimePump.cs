/*
 * Feeds log entries live from the ULS log file that sorts last in a directory, either one chosen
 * in the setup dialog or one found in the registry. Start launches a background reader thread and,
 * when the configured real-time duration is positive, a one-shot timer that asks whether to stop.
 * The reader skips what the first file already holds, parses each newly completed line, and sends
 * entries in batches of up to 1024, flushing whenever it reaches the end of the file. It then
 * looks for the latest file again and reopens when the name changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;
using Microsoft.Win32;
using UlsGump.Addin;
using UlsGump.Encodings;

namespace UlsGump
{
    public class UlsRealtimePump : PumpInput
    {
        UlsRealtimeSetupForm m_setup = new UlsRealtimeSetupForm();
        private System.Threading.Timer m_timeoutTimer;
        private TimeSpan m_timeoutSpan;
        /// <summary>
        /// Polled by the reader thread; once it is set, both reading loops end at their next check.
        /// </summary>
        private bool fExit;
        /// <summary>
        /// A period of -1 milliseconds, passed to Timer.Change so the timeout fires once instead of
        /// repeating.
        /// </summary>
        TimeSpan m_minusOneMill = new TimeSpan(0, 0, 0, 0, -1);

        public override string ShortName
        {
            get 
            {
                if (m_setup.UseLogs)
                {
                    Uri uri = null;
                    string result = null;
                    try
                    {
                        uri = new Uri(m_setup.LogDirectory);
                        // For a UNC directory only the host name is shown; a path that Uri cannot
                        // parse falls back to the raw directory text.
                        result = "Uls Realtime Logs - " + (uri.IsUnc ? uri.Host : m_setup.LogDirectory);
                    }
                    catch
                    {
                        result = "Uls Realtime Logs - " + m_setup.LogDirectory;
                    }
                    return result;
                }
                else
                {
                    return "Uls RealTime"; 
                }
            }
        }

        public override PumpInput[] Setup(System.Windows.Forms.IWin32Window win)
        {
            // A fresh form is used so that cancelling leaves the current settings in m_setup as
            // they were; only OK replaces them.
            UlsRealtimeSetupForm form = new UlsRealtimeSetupForm();
            form.DefaultLocation = GetDefaultLogLocation();
            if (string.IsNullOrEmpty(form.DefaultLocation))
            {
                // When the registry gives no location, the form shows [UNKNOWN] as the default.
                form.DefaultLocation = "[UNKNOWN]";
            }
            DialogResult dr = form.ShowDialog(win);
            if (dr == DialogResult.OK)
            {
                m_setup = form;
            }
            if (dr != DialogResult.OK)
            {
                return null;
            }
            return new PumpInput[] { this };
        }

        public UlsRealtimeSetupForm SetupForm
        {
            get
            {
                return m_setup;
            }
            set
            {
                m_setup = value;
            }
        }

        public override void Start()
        {
            if (Program.Gumplication.RealTimeDurationInMinutes > 0)
            {
                m_timeoutSpan = new TimeSpan(0, Program.Gumplication.RealTimeDurationInMinutes, 0);
                m_timeoutTimer = new System.Threading.Timer(new TimerCallback(TimeOut));
                // Fires once after the duration: a setting of 90 gives a span of 1 h 30 min, and
                // the dialog then shows 1.5 hours.
                m_timeoutTimer.Change(m_timeoutSpan, m_minusOneMill);
            }
            Thread thread = new Thread(new ThreadStart(ReadUls));
            thread.Name = "RealtimeUls";
            thread.IsBackground = true;
            thread.Start();
        }

        void TimeOut(object o)
        {
            // This dialog runs on the timer's thread pool thread; OK stops the feed, and Cancel
            // rearms the timer for another full span.
            AutoDisposeForm autoDispose = new AutoDisposeForm(
                "ULS real-time feed is stopping",
                string.Format(
@"The ULS real-time feed has been continuously running over {0:0.#} hours. A long-running real-time session can lead to low memory conditions as ULSViewer buffers trace data in memory.

We recommend that you close this tab and start a new tab from the ULS real-time feed.

To continue reading new real-time data into the current tab, click Cancel.

To disable this feature, please set the 'Real time feed duration' to '0' in the options dialog.", m_timeoutSpan.TotalHours),
                true,
                300);
            DialogResult result = autoDispose.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.Stop();
                this.IsDone = true;
                MessageBox.Show("ULS Realtime log processing is stopped due to inactivity.\r\n\r\nSee options dialog for more details.", "ULS Viewer", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Stop may have dropped the timer while the question was open.
                System.Threading.Timer timer = m_timeoutTimer;
                if (timer != null)
                {
                    timer.Change(m_timeoutSpan, m_minusOneMill);
                }
            }
        }

        public override void Stop()
        {
            fExit = true;
            if (m_timeoutTimer != null)
            {
                m_timeoutTimer.Dispose();
                m_timeoutTimer = null;
            }
            base.Stop();
        }

        protected override void Dispose(bool disposing)
        {
             // Releases the base resources, then disposes the timer unless Stop has already
             // disposed and cleared it.
             base.Dispose(disposing);
             if (m_timeoutTimer != null)
             {
                 m_timeoutTimer.Dispose();
                 m_timeoutTimer = null;
             }
        }

        public override bool Prepare(IWin32Window win, bool showUi)
        {

            return base.Prepare(win, showUi);
        }

        private string GetDefaultLogLocation()
        {
            // Tries registry versions from 20 down to 12, so the highest version that has a LogDir
            // value wins; environment variables in that value are expanded.
            for (int i = 20; i > 11; --i)
            {
                string subKeyName = string.Format(
                    @"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\{0}.0\WSS",
                    i);

                using (RegistryKey usageLogKey = Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    if (usageLogKey != null)
                    {
                        string path = usageLogKey.GetValue("LogDir") as string;
                        if (!string.IsNullOrEmpty(path))
                        {
                            return Environment.ExpandEnvironmentVariables(path);
                        }
                    }
                }
            }
            return null;
        }


        private string GetUlsRealtimeFilename()
        {
            string dirname = null;
            if (!m_setup.UseLogs)
            {
                dirname = GetDefaultLogLocation();
            }
            else
            {
                dirname = m_setup.LogDirectory;
            }
            // Errors appear in message boxes on whatever thread calls this, including the reader
            // thread, and null tells the caller to stop.
            if (dirname == null || !Directory.Exists(dirname))
            {
                MessageBox.Show(string.Format("Invalid directory: {0}", dirname));
                return null;
            }
            try
            {
                // The pattern takes names ending in a dash, eight characters, a dash, five
                // characters and .log; after sorting, the last name is taken as the current file.
                string[] filenames = Directory.GetFiles(dirname, "*-????????-?????.log");
                if (filenames.Length == 0)
                {
                    MessageBox.Show(string.Format("No files found in directory: {0}", dirname));
                    return null;
                }
                Array.Sort(filenames);
                return filenames[filenames.Length - 1];
            }
            catch (IOException ioe)
            {
                MessageBox.Show(string.Format("ULSViewer failed to get log files from the specified location {0}.\r\nError Message: {1}", dirname, ioe.Message));
                return null;
            }
        }

        void ReadUls()
        {
            try
            {
                // Entries collect here until 1024 have been read or the reader reaches the end of
                // the file.
                UlsEntry[] ulsEntries = new UlsEntry[1024];
                int index = 0;
                string filename = GetUlsRealtimeFilename();
                if (filename == null)
                {
                    return;
                }
                // True only for the first file opened, so only its older content is skipped; files
                // switched to later are read from their start.
                bool readToEnd = true;
                while (!fExit)
                {
                    string openFilename = filename;
                    using (FileStream fileStream = new FileStream(openFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        if (readToEnd)
                        {
                            // Important if the ULS is newly created, to avoid crash
                            sr.ReadLine();
                            // Start the new ULS-filen at the end
                            fileStream.Seek(0, SeekOrigin.End);
                            // The earlier ReadLine has already filled the reader's buffer from the
                            // old position, so that buffer must be discarded after the seek.
                            sr.DiscardBufferedData();

                            
                            readToEnd = false;
                        }
                        DateTime lastReadTime = DateTime.MinValue;
                        StringBuilder partial = new StringBuilder();
                        // Keeps this file open until exit, or until a check at the end of the file
                        // finds a different latest name.
                        while (!fExit && filename == openFilename)
                        {
                            // The stream position runs ahead of the reader's buffer, so it is 0
                            // only before the first fill; a row read then is the file's first line
                            // and is skipped.
                            long pos = fileStream.Position;
                            string row = ReadWholeLine(sr, partial);
                            if (pos == 0 && row != null)
                            {
                                continue;
                            }
                            UlsEntry ulsEntry = new UlsEntry();
                            ulsEntry.MessageCacheEncoding = UlsEncoding.Default;
                            // Both "no whole line yet" and an empty line land here: the batch so
                            // far is flushed, then the reader waits 250 ms and checks for a newer
                            // file.
                            if (string.IsNullOrEmpty(row))
                            {
                                SignalUlsEntriesRead(GetPartialList(ulsEntries, index));

                                index = 0;
                                Thread.Sleep(250);
                                filename = GetUlsRealtimeFilename();
                                if (filename == null)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                try
                                {
                                    ulsEntry.ReadFromUlsLine(row);
                                }
                                catch (Exception ex)
                                {
                                    // A line that cannot be parsed still becomes an entry, stamped
                                    // with the previous entry's time (DateTime.MinValue before any
                                    // in this file), with UlsViewer in field 3 and the error text
                                    // in field 7 of nine.
                                    string message = string.Format("UlsRuntimePump could not understand this line: {0}. Error was: {1}", row, ex.ToString());
                                    string[] fields = new string[9];
                                    fields[0] = lastReadTime.ToString("MM/dd/yyyy HH:mm:ss.ff");
                                    fields[3] = "UlsViewer";
                                    fields[7] = message;
                                    ulsEntry.SetEntryFromUlsFromatArray(fields);
                                }
                                ulsEntries[index] = ulsEntry;
                                index++;
                                if (index == ulsEntries.Length)
                                {
                                    SignalUlsEntriesRead(ulsEntries);
                                    index = 0;
                                }
                                lastReadTime = ulsEntry.Time;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure on the reader thread, including failing to open the file, is
                // reported through FireError and ends the reading.
                FireError(ex);
            }
        }

        /// <summary>
        /// Returns the next line once its newline has been written, or null when there is no whole
        /// line yet; text after the last newline is kept in partial until the rest arrives.
        /// </summary>
        private static string ReadWholeLine(StreamReader sr, StringBuilder partial)
        {
            int c;
            while ((c = sr.Read()) != -1)
            {
                if (c == '\n')
                {
                    // The trailing carriage return is dropped, so both \n and \r\n line ends give
                    // the same text.
                    string line = partial.ToString().TrimEnd('\r');
                    partial.Length = 0;
                    return line;
                }
                partial.Append((char)c);
            }
            return null;
        }

        /// <summary>
        /// Lazily yields the first count items of list; for example, count 3 over the 1024-slot
        /// buffer gives slots 0 to 2. Because it is lazy, the buffer is read when the result is
        /// enumerated, not when this is called.
        /// </summary>
        private IEnumerable<UlsEntry> GetPartialList(IEnumerable<UlsEntry> list, int count)
        {
            int realCount = 0;
            foreach (UlsEntry entry in list)
            {
                if (realCount++ >= count)
                {
                    yield break;
                }
                yield return entry;
            }
        }
    }
}
