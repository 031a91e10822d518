/*
 * Shares one filtering job among worker threads: workers pull source entries in batches or one at
 * a time under a lock, append matches through an atomic counter, and Done then sorts the filtered
 * part by time. The filtered array is sized to the source count, so it can hold every entry, and
 * FilteredCount marks how much of it is filled.
 */
using System;

namespace UlsGump
{
    class FilterJobInfo
    {
        static readonly UlsEntry[] Empty = new UlsEntry[] { };
        UlsEntry[] m_sourceEntries;
        UlsEntry[] m_filteredEntries;
        int m_sourceCount;
        int m_currentSource;
        int m_currentFiltered;
        FilterHolder m_filterHolder;

        object m_sourceLock = new object();

        public FilterJobInfo(UlsEntry[] sourceEntries, int sourceCount, FilterHolder filterHolder)
        {
            m_sourceEntries = sourceEntries;
            m_sourceCount = sourceCount;
            // Sized from SourceCount rather than the array length, which may be larger than the
            // entries in use.
            m_filteredEntries = new UlsEntry[SourceCount];
            m_filterHolder = filterHolder;
        }

        public FilterHolder FilterHolder
        {
            get { return m_filterHolder; }
            set { m_filterHolder = value; }
        }

        public int SourceCount { get { return m_sourceCount; } }

        /// <summary>
        /// Read only under m_sourceLock; true once every source entry has been handed out.
        /// </summary>
        bool UnsafeDone { get { return m_currentSource == SourceCount; } }

        public UlsEntry[] FilteredEntries { get { return m_filteredEntries; } }

        public int FilteredCount { get { return m_currentFiltered; } }

        public UlsEntry[] GetNextEntries(int count)
        {
            lock (m_sourceLock)
            {
                if (UnsafeDone)
                {
                    return Empty;
                }

                // Get proper range.
                UlsEntry[] result = null;
                // A request for everything at the start returns the source array itself with no
                // copy when it holds exactly the source entries, so callers must not modify it.
                if (m_currentSource == 0 && count == SourceCount && m_sourceEntries.Length == SourceCount) {
                    result = m_sourceEntries;
                    m_currentSource = SourceCount;
                } else {
                    // Trims the final batch: with SourceCount 10, position 8 and count 5, only 2
                    // entries are copied.
                    if ((SourceCount - m_currentSource) < count)
                    {
                        count = (SourceCount - m_currentSource);
                    }
                    result = new UlsEntry[count];
                    Array.Copy(m_sourceEntries, m_currentSource, result, 0, count);
                    m_currentSource += count;
                }
                return result;
            }
        }

        public UlsEntry GetNextEntry()
        {
            lock (m_sourceLock) {
                if (UnsafeDone)
                {
                    return null;
                }
                UlsEntry result = m_sourceEntries[m_currentSource];
                m_currentSource++;
                return result;
            }
        }

        public void AddTargetEntry(UlsEntry entry)
        {
            // Increment returns the new count, so the first caller writes slot 0; each caller gets
            // its own slot, so no lock is needed.
            int index = System.Threading.Interlocked.Increment(ref m_currentFiltered);
            m_filteredEntries[index - 1] = entry;
        }

        public void Done()
        {
            // Sorts only the filled prefix by UlsEntry.TimeComparer and takes no lock, so every
            // AddTargetEntry call must have finished first.
            if (FilteredCount > 1) {
                Array.Sort(m_filteredEntries, 0, FilteredCount, UlsEntry.TimeComparer);
            }
        }
    }
}
