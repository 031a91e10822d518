using System.Collections.Generic;

namespace UlsGump
{
    /// <summary>
    /// Builds correlation trees keyed by correlation ID; only the first entry for each ID is
    /// stored.
    /// </summary>
    public class CorrelationTreeInfo
    {
        public CorrelationTreeInfo()
        {
            this.EntryTable = new Dictionary<string, CorrelationEntry>();
        }

        public Dictionary<string, CorrelationEntry> EntryTable { get; set; }

        // Entries whose parent has not been added yet, by the parent's correlation ID.
        private Dictionary<string, List<CorrelationEntry>> m_waitingForParent = new Dictionary<string, List<CorrelationEntry>>();

        public void AddEntry(UlsEntry entry)
        {
            string parentID = Utils.GetParentID(entry);
            CorrelationEntry cEntry = null;
            CorrelationEntry pEntry = null;

            //with same CorrelationID
            if (this.EntryTable.TryGetValue(entry.CorrelationId, out cEntry))
            {
                //need to update the root info if it is the starting entry
                if (string.IsNullOrEmpty(parentID))
                {
                    // A later entry without a parent marks the stored ID as root only when it is a
                    // correlation start.
                    if (Utils.IsCorrelationStarting(entry))
                    {
                        cEntry.IsRoot = true;
                        return;
                    }
                }
                else
                {
                    // if it doesn't have a parent, add it.
                    if (!cEntry.ParentEntries.ContainsKey(parentID))
                    {
                        if (this.EntryTable.TryGetValue(parentID, out pEntry))
                        {
                            cEntry.AddParentEntry(pEntry);
                            return;
                        }
                    }
                }

                return;  //found a duplicate entry!
            }

            //first entry with this CorrelationID
            cEntry = new CorrelationEntry(entry);
            this.EntryTable.Add(cEntry.CurrentUlsEntry.CorrelationId, cEntry);

            List<CorrelationEntry> children;
            if (m_waitingForParent.TryGetValue(entry.CorrelationId, out children))
            {
                m_waitingForParent.Remove(entry.CorrelationId);
                children.ForEach(child => child.AddParentEntry(cEntry));
            }

            //root entry
            if (string.IsNullOrEmpty(parentID))
            {
                cEntry.IsRoot = true;
                return;
            }

            //not the root

            //need to find out if this entry's parent has been processed
            if (this.EntryTable.TryGetValue(parentID, out pEntry))
            {
                cEntry.AddParentEntry(pEntry);
            }
            else // wait for its parent to be added, then add it.
            {
                if (!m_waitingForParent.TryGetValue(parentID, out children))
                    m_waitingForParent.Add(parentID, children = new List<CorrelationEntry>());
                children.Add(cEntry);
            }

        }

        public IEnumerable<string> GetRootCorrelations()
        {
            foreach(string correlationID in this.EntryTable.Keys)
            {
                if(this.EntryTable[correlationID].IsRoot)
                    yield return correlationID;
            }
        }

        #region Inner Class CorrelationEntry

        public class CorrelationEntry
        {
            public CorrelationEntry(UlsEntry entry)
            {
                this.CurrentUlsEntry = entry;
                this.IsRoot = false;
                this.ChildEntries = new Dictionary<string, CorrelationEntry>();
                this.ParentEntries = new Dictionary<string, CorrelationEntry>();
            }

            public UlsEntry CurrentUlsEntry { get; set; }

            public bool IsRoot { get; set; }

            public Dictionary<string, CorrelationEntry> ChildEntries { get; set; }

            public Dictionary<string, CorrelationEntry> ParentEntries { get; set; }

            public void AddParentEntry(CorrelationEntry parentEntry)
            {
                //need to make sure we don't add the same child to the parent entry twice
                if (!this.ParentEntries.ContainsKey(parentEntry.CurrentUlsEntry.CorrelationId))
                {
                    this.ParentEntries.Add(parentEntry.CurrentUlsEntry.CorrelationId, parentEntry);
                    // Throws if the parent already has a child under this ID through some other
                    // path.
                    parentEntry.ChildEntries.Add(this.CurrentUlsEntry.CorrelationId, this);
                }
            }
        }

        #endregion
    }
}
