/*
 * Puts log entries into groups by their value in the chosen column, comparing values without
 * regard to letter case, so fields that differ only in case share one group. Each group keeps its
 * entries in the order they were added and exposes them read-only. Enumerating the list yields
 * each group once.
 */
using System;
using System.Collections.Generic;

namespace UlsGump.GumpPages
{
    public class GroupedEntryList : IEnumerable<GroupedEntryList.Group>
    {
        private Column.UlsColumn m_column;
        public Column.UlsColumn Column
        {
            get
            {
                return m_column;
            }
            set
            {
                m_column = value;
            }
        }

        private Dictionary<string, Group> m_groups = new Dictionary<string, Group>(StringComparer.OrdinalIgnoreCase);

        private Dictionary<string, Group> Groups
        {
            get
            {
                return m_groups;
            }
        }


        public class Group
        {
            private string m_field;
            private List<UlsEntry> m_entries = new List<UlsEntry>();
            public Group(string field)
            {
                m_field = field;
            }

            public IList<UlsEntry> Entries
            {
                get
                {
                    // Returns a read-only wrapper over the live list, so callers see later
                    // additions but cannot add through it.
                    return m_entries.AsReadOnly();
                }
            }

            public void Add(UlsEntry entry)
            { 
                m_entries.Add(entry);
            }

            public string Field
            {
                get
                {
                    return m_field;
                }
            }
        }

        public void Add(UlsEntry entry)
        {
            string field = entry.GetField(this.Column);
            Group group;
            // The first entry seen for a value creates the group and sets its Field with that
            // entry's casing; later entries that differ only by case join the same group.
            if (!Groups.TryGetValue(field, out group))
            {
                group = new Group(field);
                Groups.Add(field, group);
            }
            group.Add(entry);
        }

        private IEnumerable<Group> IterateValues()
        {
            foreach (KeyValuePair<string, Group> groupPair in Groups)
            {
                yield return groupPair.Value;
            }
        }

        public IEnumerator<Group> GetEnumerator()
        {
            return IterateValues().GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
