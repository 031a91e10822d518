/*
 * Merges UlsEntry batches from a composite input into one time-ordered EntryCollection and
 * notifies the registered outputs. Input callbacks run Input_UlsEntriesReady, which blocks until
 * Start is called, joins multi-part messages and files each entry under its input and timestamp. A
 * background thread started by Initialize wakes every 250 ms. Once more than AgingSpan has passed
 * since the last batch, it drains those buckets in time order, optionally copies strings into a
 * StringCacheFile, appends to EntryCollection and calls each output. m_lock guards the buckets and
 * the pending message state shared by both sides.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Threading;

namespace UlsGump
{
    public class Pump
    {
        /// <summary>
        /// Once caching is enabled and EntryCollection already holds at least this many entries,
        /// the output thread creates the string cache file.
        /// </summary>
        internal const int InMemoryLimit = 10;

        private PumpInput m_input;
        /// <summary>
        /// Per input, entries bucketed by timestamp in ascending order; each bucket keeps same-time
        /// entries in arrival order.
        /// </summary>
        private Dictionary<PumpInput, SortedList<DateTime, EntryClump>> m_list;
        private bool m_abort;

        /// <summary>
        /// Pending multi-part message: the most recent part seen and the text collected so far.
        /// These survive between callbacks, so a message split across two batches is still joined.
        /// </summary>
        private UlsEntry m_lastEntry;
        private StringBuilder m_messageHelper;
        private StringCacheFile m_stringCacheFile;
        private bool m_enableCaching;

        private static readonly TimeSpan AgingSpan = TimeSpan.FromSeconds(1);
        private DateTime m_lastOutputTime = DateTime.Now;
        private ManualResetEvent m_entriesReady = new ManualResetEvent(false);
        /// <summary>
        /// Starts unset, so input callbacks block in Input_UlsEntriesReady until Start is called;
        /// Pause blocks them again.
        /// </summary>
        private ManualResetEvent m_paused = new ManualResetEvent(false);
        private object m_lock = new object();
        private EntryCollection m_collection = new EntryCollection();

        /// <summary>
        /// Set by the output thread as it exits, including on exception. PerformShutdown waits on
        /// it before stopping the input.
        /// </summary>
        private ManualResetEvent m_abortedEvent = new ManualResetEvent(false);

        private List<PumpOutput> m_outputs = new List<PumpOutput>();
        private UlsFormatCollection m_colorCollection = new UlsFormatCollection(Program.MainColorCollection);

        public event EventHandler ClosingDown;

        public Pump()
        {
            this.m_list = new Dictionary<PumpInput, SortedList<DateTime, EntryClump>>();
            this.m_enableCaching = RegistryConfig.GetValue("Options", "AllowLargeFiles", true);
        }

        internal StringCacheFile StringCacheFile
        {
            get
            {
                return m_stringCacheFile;
            }
        }

        internal bool EnableCaching
        {
            get
            {
                return m_enableCaching;
            }
            set
            {
                m_enableCaching = value;
            }
        }

        public EntryCollection EntryCollection
        {
            get
            {
                return this.m_collection;
            }
        }

        internal UlsFormatCollection ColorCollection
        {
            get
            {
                return m_colorCollection;
            }
            set
            {
                m_colorCollection = value;
            }
        }

        public PumpInput Input
        {
            get
            {
                return this.m_input;
            }
            // The previous input is unsubscribed, stopped and disposed before the new one is
            // attached. A non-composite value is wrapped in a new CompositePump, so m_input is
            // always a CompositePump.
            set
            {
                if (m_input != null)
                {
                    m_input.UlsEntriesReady -= Input_UlsEntriesReady;

                    m_input.Stop();
                    m_input.Dispose();
                }

                if (value is CompositePump)
                {
                    m_input = value;
                    m_input.Pump = this;

                    ((CompositePump)m_input).UpdateChildInputs();
                }
                else
                {
                    m_input = new CompositePump();
                    m_input.Pump = this;

                    ((CompositePump)m_input).Add(value);
                }

                m_input.UlsEntriesReady += Input_UlsEntriesReady;
            }
        }

        public void Abort()
        {
            m_abort = true;
        }

        public void Initialize()
        {
            // The output thread is a background thread, so it does not keep the process alive. It
            // starts before the input, so it is already running when the first batches arrive.
            Thread thread = new Thread(new ThreadStart(OutputThread));
            thread.Name = "Pump";
            thread.IsBackground = true;

            thread.Start();

            this.Input.Start();
        }

        public void Start()
        {
            this.m_paused.Set();
        }

        public void Pause()
        {
            this.m_paused.Reset();
        }

        /// <summary>
        /// Called with m_lock held. Creates the per-input list on first use and groups entries with
        /// equal Time into one EntryClump.
        /// </summary>
        private void AddToClump(PumpInput pump, UlsEntry entry)
        {
            if (!this.m_list.ContainsKey(pump))
            {
                this.m_list.Add(pump, new SortedList<DateTime, EntryClump>());
            }

            EntryClump clump;
            if (!m_list[pump].TryGetValue(entry.Time, out clump))
            {
                clump = new EntryClump();
                m_list[pump].Add(entry.Time, clump);
            }

            clump.Add(entry);
        }

        #region Processing events
        /// <summary>
        /// Example: parts P1 (HasNextPart), P2 (IsNextPart and HasNextPart) and P3 (IsNextPart) are
        /// collected as P1+P2+P3 in the helper. P3 is stored with the joined message, while P1 and
        /// P2 are not stored. If a pending chain is followed by an entry that is not IsNextPart,
        /// the last part seen gets the text so far and is stored. The new entry is then handled
        /// from the start.
        /// </summary>
        private void Input_UlsEntriesReady(object sender, UlsEntriesReadyEventArgs args)
        {
            m_paused.WaitOne();

            lock (m_lock)
            {
                foreach (UlsEntry entry in args.Entries)
                {
                    if (entry == null)
                    {
                        continue;
                    }

                    if (m_lastEntry != null) // continued log message
                    {
                        if (entry.IsNextPart)
                        {
                            if (m_messageHelper != null)
                            {
                                m_messageHelper.Append(entry.Message);
                            }
                            m_lastEntry = entry;
                        }
                        else
                        {
                            if (m_messageHelper != null)
                            {
                                m_lastEntry.Message = m_messageHelper.ToString();
                            }
                            this.AddToClump(args.Pump, m_lastEntry);
                            m_lastEntry = null;
                            m_messageHelper = null;

                            /* OK, now we need to proceed to handle the current
                             * entry as if it was a new message.
                             */
                        }
                    }

                    // A part that expects more is held back. The helper is created from the first
                    // part only, since later parts are appended above.
                    if (entry.HasNextPart)
                    {
                        m_lastEntry = entry;
                        if (m_messageHelper == null)
                        {
                            m_messageHelper = new StringBuilder(entry.Message);
                        }
                        continue;
                    }

                    if (m_messageHelper != null)
                    {
                        entry.Message = m_messageHelper.ToString();
                    }

                    this.AddToClump(args.Pump, entry);
                    m_lastEntry = null;
                    m_messageHelper = null;
                }

                CheckForOutput();
            }
        }
        #endregion

        #region Output
        public void AddOutput(PumpOutput output)
        {
            lock (m_outputs)
            {
                m_outputs.Add(output);
                output.Pump = this;
            }
        }

        /// <summary>
        /// The output is stopped before the lock is taken. When no outputs remain, the shutdown
        /// runs on a thread-pool thread, because PerformShutdown blocks until the output thread has
        /// exited.
        /// </summary>
        public void RemoveOutput(PumpOutput output)
        {
            output.Stop();

            lock (m_outputs)
            {
                m_outputs.Remove(output);

                if (m_outputs.Count == 0)
                {
                    FireClosingDown();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(PerformShutdown));
                }
            }
        }

        /// <summary>
        /// Setting m_abort and then waiting for m_abortedEvent means the input is stopped and
        /// disposed only after the output thread has left its loop.
        /// </summary>
        private void PerformShutdown(object o)
        {
            this.m_abort = true;
            this.m_abortedEvent.WaitOne();

            Input.Stop();
            Input.Dispose();
        }
        #endregion

        #region Output thread
        private void CheckForOutput()
        {
            if (HasAgedEntries)
            {
                m_entriesReady.Set();
            }
        }

        /// <summary>
        /// Only compares times: true when more than one second has passed since the last non-empty
        /// output, or since construction before any output. It does not look at the buckets.
        /// </summary>
        private bool HasAgedEntries
        {
            get
            {
                return DateTime.Now > m_lastOutputTime + AgingSpan;
            }
        }

        private void OutputThread()
        {
            try
            {
                while (!m_abort)
                {
                    List<UlsEntry> currentEntries = new List<UlsEntry>(50);

                    if (HasAgedEntries)
                    {
                        // Repeatedly takes the bucket with the earliest timestamp across all
                        // inputs and moves its entries out, until every bucket is empty, so
                        // entries from several inputs come out in time order. On equal times, the
                        // input met first in the dictionary's enumeration wins because the
                        // comparison is strict.
                        lock (m_lock)
                        {
                            bool foundOne = true;

                            while (foundOne)
                            {
                                foundOne = false;
                                PumpInput nextPump = null;
                                DateTime nextTime = DateTime.MaxValue;

                                // find pump with lowest date
                                foreach (PumpInput pump in m_list.Keys)
                                {
                                    if (m_list[pump].Count == 0)
                                    {
                                        continue;
                                    }

                                    DateTime first = m_list[pump].Keys[0];

                                    if (first < nextTime)
                                    {
                                        nextPump = pump;
                                        nextTime = first;
                                    }
                                }

                                if (nextPump != null)
                                {
                                    EntryClump clump = m_list[nextPump].Values[0];

                                    foreach (UlsEntry entry in clump)
                                    {
                                        currentEntries.Add(entry);
                                    }

                                    m_list[nextPump].RemoveAt(0);

                                    foundOne = true;
                                }
                            }
                        }
                    }

                    if (currentEntries.Count > 0)
                    {
                        // Example: with 12 entries already collected and 5 new ones, the cache
                        // file is created, the 12 are written, then the 5 below. Writing happens
                        // before AddRange, so the new entries are not written twice.
                        if (m_enableCaching && this.StringCacheFile == null && this.EntryCollection.Count >= InMemoryLimit)
                        {
                            m_stringCacheFile = new StringCacheFile();

                            for (int i = 0; i < this.EntryCollection.Count; i++)
                            {
                                UlsEntry entry = this.EntryCollection[i];
                                if (entry != null)
                                {
                                    this.StringCacheFile.WriteEntryString(entry);
                                }
                            }
                        }

                        if (this.StringCacheFile != null)
                        {
                            foreach (UlsEntry entry in currentEntries)
                            {
                                this.StringCacheFile.WriteEntryString(entry);
                            }
                        }

                        this.EntryCollection.AddRange(currentEntries);

                        // A copy is walked, as pages add and remove outputs on other threads.
                        PumpOutput[] outputs;
                        lock (m_outputs)
                        {
                            outputs = m_outputs.ToArray();
                        }
                        foreach (PumpOutput output in outputs)
                        {
                            output.UlsEntriesReady();
                        }

                        // Only updated when something was output. While nothing arrives, the aging
                        // check stays true and the buckets are drained on every pass.
                        m_lastOutputTime = DateTime.Now;
                    }

                    Thread.Sleep(250);
                }
            }
            finally
            {
                m_abortedEvent.Set();
            }
        }

        private void FireClosingDown()
        {
            if (ClosingDown != null)
            {
                ClosingDown(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
