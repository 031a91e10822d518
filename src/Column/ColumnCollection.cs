/*
 * Holds the ordered list of ULS columns with a name-to-index map, counts of basic and custom
 * columns, and a ColumnAdded event. AddNewColumn gives each column its list position as
 * ColumnIndex, records it under its name and raises the event, all while holding the lock.
 * Lookups, the indexer and enumeration read the list without taking the lock.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace UlsGump.Column
{
    public class ColumnAddedEventArgs : EventArgs
    {
        public UlsColumn Column;

        public ColumnAddedEventArgs(UlsColumn column)
        {
            Column = column;
        }
    }

    public class ColumnCollection : System.Collections.Generic.IEnumerable<UlsColumn>
    {
        System.Collections.Generic.List<UlsColumn> m_Columns = new List<UlsColumn>();
        Dictionary<string, int> m_ColumnIndexLookupTable = new Dictionary<string, int>();
        object m_lock = new object();

        public EventHandler<ColumnAddedEventArgs> ColumnAdded;

        /// <summary>
        /// Adds a new ULS column to the collection.
        /// </summary>
        public void AddNewColumn(UlsColumn column)
        {
            lock (m_lock)
            {
                // The index equals the count before adding, so the first column gets 0 and
                // ColumnIndex always matches the list position.
                column.ColumnIndex = m_Columns.Count;
                // Dictionary.Add throws on a duplicate or null name; it runs before the list add
                // and the counter updates, so the rejected column stays out of the list, though
                // its ColumnIndex is already set.
                m_ColumnIndexLookupTable.Add(column.Name, column.ColumnIndex);
                m_Columns.Add(column);
                if (column.IsBasicColumn) {
                    m_basicColumnCount++;
                } else {
                    m_customColumnCount++;
                }

                // Handlers run inside the lock, on the thread that added the column.
                if (ColumnAdded != null)
                {
                    this.ColumnAdded(this, new ColumnAddedEventArgs(column));
                }
            }
        }

        public int ColumnsCount
        {
            get { return m_Columns.Count; }
        }

        public UlsColumn this[int i]
        {
            get {
                return m_Columns[i];
            }
        }

        public int GetColumnIndex(string columnName)
        {
            int index = -1;
            if(this.m_ColumnIndexLookupTable.TryGetValue(columnName, out index))
            {
                return index;
            }

            return index;
        }

        /// <summary>
        /// Gets the column based on the name.
        /// </summary>
        /// <param name="columnName"> The name of the column </param>
        /// <returns> The column or null </returns>
        public UlsColumn GetColumnByName(string columnName)
        {
            // Null or empty names return null before the lookup, since a null dictionary key would
            // throw.
            if (String.IsNullOrEmpty(columnName))
                return null;

            int index = GetColumnIndex(columnName);
            if (index >= 0)
            {
                return this[index];
            }
            else
                return null;
        }

        int m_basicColumnCount;
        /// <summary>
        /// Filters the list lazily in insertion order; the matching count properties are kept up to
        /// date by AddNewColumn rather than counted here.
        /// </summary>
        public IEnumerable<UlsColumn> GetBasicColumns() {
            foreach (UlsColumn currentColumn in m_Columns) {
                if (currentColumn.IsBasicColumn) {
                    yield return currentColumn;
                }
            }
        }

        public int BasicColumnCount { get { return m_basicColumnCount; } }

        int m_customColumnCount;
        public IEnumerable<UlsColumn> GetCustomColumns()
        {
            foreach (UlsColumn currentColumn in m_Columns) {
                if (!currentColumn.IsBasicColumn) {
                    yield return currentColumn;
                }
            }
        }

        public int CustomColumnCount { get { return m_customColumnCount; } }

        IEnumerator<UlsColumn> GetEnumerable() {
            return m_Columns.GetEnumerator();
        }

        /// <summary>
        /// Both enumerator interfaces hand out the underlying list's enumerator, so adding a column
        /// while enumerating makes the enumeration throw.
        /// </summary>
        IEnumerator<UlsColumn> IEnumerable<UlsColumn>.GetEnumerator() {
            return this.GetEnumerable();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerable();
        }
    }
}
