/*
 * Holds the entries that one pump input produced with the same timestamp, in the order they
 * arrived. Pump keys these clumps by time and drains each clump whole.
 */
using System.Collections.Generic;

namespace UlsGump
{
    internal class EntryClump : IEnumerable<UlsEntry>
    {
        private List<UlsEntry> m_list = new List<UlsEntry>();

        internal void Add(UlsEntry entry)
        {
            m_list.Add(entry);
        }

        #region IEnumerable<UlsEntry> Members

        public IEnumerator<UlsEntry> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion
    }
}
