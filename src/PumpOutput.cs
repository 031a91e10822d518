using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace UlsGump
{
    /// <summary>
    /// A tab's filtered view of its pump's entries. Each time the pump has added entries to its
    /// collection, the new ones are passed through the advanced filter (when one is set) and the
    /// held filter, and the ones that fit are appended to this output's own collection.
    /// </summary>
    /// <remarks>
    /// An output starts paused; Start catches up on everything the pump already holds. All
    /// filtering runs under m_processLock, on the pump's output thread or on a pool thread, never
    /// on the UI thread.
    /// </remarks>
    public abstract class PumpOutput : PumpAttachment
    {
        private EntryCollection m_entries = new EntryCollection();
        private FilterHolder m_filterHolder = new FilterHolder();
        private IAdvancedFilter m_advancedFilter;
        private CorrelationTreeInfo m_treeInfo;

        /// <summary>
        /// Index in Pump.EntryCollection of the first entry this output has not looked at yet.
        /// </summary>
        private int m_next;
        private volatile bool m_paused = true;
        private volatile bool m_stopped;
        /// <summary>
        /// Restarts queued or running; Progress stays below 1 while any is.
        /// </summary>
        private int m_restarts;
        private object m_processLock = new object();

        public event EventHandler PausedChanged;
        public event EventHandler EntriesAdded;
        public event AfterEntryProcessedDelegate AfterEntryProcessed;

        /// <summary>
        /// The filtered view, distinct from Pump.EntryCollection.
        /// </summary>
        public EntryCollection EntryCollection
        {
            get { return m_entries; }
        }

        public FilterHolder FilterHolder
        {
            get { return m_filterHolder; }
        }

        /// <summary>
        /// The held filter, as a group. A filter that is not a group (a filter file whose root is
        /// a single filter), or no filter at all, is wrapped in a new group that then becomes the
        /// held filter, so callers that change the group in place change the filter applied.
        /// </summary>
        public FilterGroup FilterGroup
        {
            get
            {
                FilterGroup group = m_filterHolder.Filter as FilterGroup;
                if (group == null)
                {
                    group = new FilterGroup();
                    if (m_filterHolder.Filter != null)
                    {
                        group.Add(m_filterHolder.Filter, Operand.And);
                    }
                    m_filterHolder.Filter = group;
                }
                return group;
            }
            set
            {
                m_filterHolder.Filter = value;
            }
        }

        /// <summary>
        /// Applied before the held filter; it may turn one entry into none or several.
        /// </summary>
        public IAdvancedFilter AdvancedFilter
        {
            get { return m_advancedFilter; }
            set { m_advancedFilter = value; }
        }

        public UlsFormatCollection ColorCollection
        {
            get { return Pump.ColorCollection; }
        }

        /// <summary>
        /// Correlations of the entries in the view; built only while the correlation tree is
        /// enabled, and null until an entry with a correlation has been kept.
        /// </summary>
        public CorrelationTreeInfo TreeInfo
        {
            get { return m_treeInfo; }
        }

        /// <summary>
        /// From 0 to 1. It is 1 once the view has caught up with the pump's collection, also for
        /// an input that never ends; while the input can predict its count and is not done, the
        /// part of that count already in the pump is reported. A paused output is not loading, so
        /// it reports 1 too.
        /// </summary>
        public double Progress
        {
            get
            {
                if (m_restarts > 0)
                {
                    return 0.0;
                }
                if (m_paused || Pump == null)
                {
                    return 1.0;
                }

                int total = Pump.EntryCollection.Count;
                if (m_next < total)
                {
                    return (double)m_next / total;
                }

                PumpInput input = Pump.Input;
                if (input != null && !input.IsDone && input.IsEntryCountPredictable == Predictability.Yes)
                {
                    int predicted = input.PredictedCount;
                    if (predicted > total)
                    {
                        return (double)total / predicted;
                    }
                }
                return 1.0;
            }
        }

        public bool IsPaused
        {
            get { return m_paused; }
        }

        /// <summary>
        /// Resumes and catches up, on a pool thread, on the entries the pump took in meanwhile.
        /// </summary>
        public void Start()
        {
            m_paused = false;
            FirePausedChanged();
            ThreadPool.QueueUserWorkItem(delegate { ProcessNewEntries(); });
        }

        /// <summary>
        /// New pump entries are not looked at until Start; the position in the pump is kept.
        /// </summary>
        public void Pause()
        {
            m_paused = true;
            FirePausedChanged();
        }

        /// <summary>
        /// Called when the output is removed from its pump; nothing is processed after it.
        /// </summary>
        public void Stop()
        {
            m_stopped = true;
        }

        /// <summary>
        /// Called by the pump's output thread after it has added entries to its collection. It
        /// never throws, because an exception would end that thread.
        /// </summary>
        internal void UlsEntriesReady()
        {
            ProcessNewEntries();
        }

        /// <summary>
        /// Hook called after the view has changed, on a thread that is not the UI thread.
        /// </summary>
        protected abstract void EntryCollectionUpdated();

        protected void FireAfterEntryProcessed(UlsEntry entry)
        {
            AfterEntryProcessedDelegate handler = AfterEntryProcessed;
            if (handler != null)
            {
                handler(entry);
            }
        }

        private void ProcessNewEntries()
        {
            try
            {
                lock (m_processLock)
                {
                    if (m_paused || m_stopped)
                    {
                        return;
                    }

                    EntryCollection source = Pump.EntryCollection;
                    int count = source.Count - m_next;
                    if (count <= 0)
                    {
                        return;
                    }

                    UlsEntry[] entries = new UlsEntry[count];
                    count = source.Copy(m_next, count, entries);

                    List<UlsEntry> kept = new List<UlsEntry>(count);
                    IAdvancedFilter advancedFilter = m_advancedFilter;
                    for (int i = 0; i < count; i++)
                    {
                        if (advancedFilter == null)
                        {
                            Keep(entries[i], kept);
                        }
                        else
                        {
                            foreach (UlsEntry entry in advancedFilter.GetNextEntries(entries[i]))
                            {
                                Keep(entry, kept);
                            }
                        }
                    }

                    // The pump sorts each batch by time, but a batch from an input appended to a
                    // tab whose earlier entries are already out can start before the end of the
                    // view. The view is then filtered again as a whole, which merges by time.
                    int last = m_entries.Count - 1;
                    if (kept.Count > 0 && last >= 0 && kept[0].Time < m_entries[last].Time)
                    {
                        RefilterAll();
                    }
                    else
                    {
                        m_next += count;
                        // One AddRange, so readers see the whole batch or none of it.
                        m_entries.AddRange(kept);
                    }
                }

                EntryCollectionUpdated();
                FireEntriesAdded();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Filtering new entries failed: " + ex);
            }
        }

        private void Keep(UlsEntry entry, List<UlsEntry> kept)
        {
            if (entry != null && m_filterHolder.Fits(entry))
            {
                kept.Add(entry);
                AddToTree(entry);
            }
        }

        private void AddToTree(UlsEntry entry)
        {
            if (!Program.Gumplication.EnableTreeView || string.IsNullOrEmpty(entry.CorrelationId))
            {
                return;
            }
            if (m_treeInfo == null)
            {
                m_treeInfo = new CorrelationTreeInfo();
            }
            m_treeInfo.AddEntry(entry);
            entry.CorrelationTreeInfo = m_treeInfo;
        }

        /// <summary>
        /// Filters the whole pump collection again on a pool thread, with the current filter and
        /// the advanced filter reset, then replaces the view and raises the events. Progress is 0
        /// until it is done.
        /// </summary>
        public void Restart()
        {
            Interlocked.Increment(ref m_restarts);
            ThreadPool.QueueUserWorkItem(RestartJob);
        }

        private void RestartJob(object state)
        {
            try
            {
                lock (m_processLock)
                {
                    RefilterAll();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Refiltering failed: " + ex);
            }
            finally
            {
                Interlocked.Decrement(ref m_restarts);
            }

            try
            {
                EntryCollectionUpdated();
                FireEntriesAdded();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Refiltering failed: " + ex);
            }
        }

        /// <summary>
        /// Replaces the view with the whole pump collection filtered again, sorted by time, with
        /// the advanced filter reset. Called under m_processLock.
        /// </summary>
        private void RefilterAll()
        {
            IAdvancedFilter advancedFilter = m_advancedFilter;
            if (advancedFilter != null)
            {
                advancedFilter.Reset();
            }

            EntryCollection source = Pump.EntryCollection;
            UlsEntry[] entries = new UlsEntry[source.Count];
            int count = source.Copy(0, entries.Length, entries);
            m_next = count;

            // The advanced filter keeps state from entry to entry, so it runs in order here; only
            // the held filter runs on several threads.
            if (advancedFilter != null)
            {
                List<UlsEntry> expanded = new List<UlsEntry>(count);
                for (int i = 0; i < count; i++)
                {
                    expanded.AddRange(advancedFilter.GetNextEntries(entries[i]));
                }
                entries = expanded.ToArray();
                count = entries.Length;
            }

            FilterJobInfo jobInfo = new FilterJobInfo(entries, count, m_filterHolder);
            MultithreadedFilterJob job = new MultithreadedFilterJob();
            job.FilterJobInfo = jobInfo;
            // Blocks until every worker is done, and leaves the matches sorted by time.
            job.DoJob();

            m_entries.Clear();
            m_entries.AddRange(jobInfo.FilteredEntries, jobInfo.FilteredCount);

            m_treeInfo = Program.Gumplication.EnableTreeView ? new CorrelationTreeInfo() : null;
            for (int i = 0; i < jobInfo.FilteredCount; i++)
            {
                AddToTree(jobInfo.FilteredEntries[i]);
            }
        }

        /// <summary>
        /// Empties the view; the pump's entries up to now are skipped, later ones still come in.
        /// </summary>
        public void ClearBuffer()
        {
            lock (m_processLock)
            {
                m_entries.Clear();
                m_next = Pump.EntryCollection.Count;
            }

            EntryCollectionUpdated();
            FireEntriesAdded();
        }

        /// <summary>
        /// Yields the indices of the view's entries that fit the filter, walking from start in the
        /// given direction over 0..max and wrapping round once. It stops early when progress
        /// returns false.
        /// </summary>
        public IEnumerable<int> FindIndices(int start, int max, bool forward, FilterBase filter, ProgressReport progress)
        {
            int total = max + 1;
            int index = start;

            for (int i = 0; i < total; i++)
            {
                // Reported every 1000 entries, so the progress form is not flooded.
                if (progress != null && i % 1000 == 0 && !progress((double)i / total))
                {
                    yield break;
                }

                // The view may have shrunk (a restart) since max was taken.
                if (index < m_entries.Count && filter.Fits(m_entries[index]))
                {
                    yield return index;
                }

                index += forward ? 1 : -1;
                if (index > max)
                {
                    index = 0;
                }
                else if (index < 0)
                {
                    index = max;
                }
            }
        }

        /// <summary>
        /// Writes the view as UTF-8 lines in the file's field order (UlsEntry.ToString), with no
        /// header, so a FilePump reads it back.
        /// </summary>
        public void Save(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                int count = m_entries.Count;
                for (int i = 0; i < count; i++)
                {
                    writer.WriteLine(m_entries[i].ToString());
                }
            }
        }

        private void FirePausedChanged()
        {
            EventHandler handler = PausedChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void FireEntriesAdded()
        {
            EventHandler handler = EntriesAdded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
