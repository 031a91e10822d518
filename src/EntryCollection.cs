/*
 * Stores log entries in fixed blocks of 10000 slots rather than one growing array, so adding never
 * copies existing entries. An index maps to a block by integer division and to a slot by
 * remainder. Add appends at position Count, allocating blocks as needed, and Sort reorders entries
 * in place by time, then Id. A single lock object guards the blocks and the count. A live
 * collection may change at any time, so enumeration is allowed only on a snapshot made by
 * CloneStatic, which shares the block arrays but fixes the count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace UlsGump
{
    public class EntryCollection : IEnumerable<UlsEntry>
    {
        /// <summary>
        /// isStatic marks a snapshot made by CloneStatic; only such collections can be enumerated.
        /// </summary>
        private EntryCollection(bool isStatic)
        {
            m_static = isStatic;
        }

        public EntryCollection()
            : this(false)
        {
        }

        public int Count
        {
            get
            {
                return m_count;
            }
        }

        /// <summary>
        /// Guards m_list and m_count. C# lock is re-entrant on the same thread, so methods holding
        /// it can call Add, SetEntry or the indexer, which take it again.
        /// </summary>
        object m_lock = new object();

        internal void Add(UlsEntry entry)
        {
            lock (m_lock)
            {
                int block;
                int offset;

                // Example: with 25000 entries stored, the new entry goes to block 2 at offset
                // 5000.
                GetLocation(m_count, out block, out offset);

                EnsureBlock(block);

                m_list[block][offset] = entry;

                // Count grows only after the slot is written, so index Count-1 refers to a filled
                // slot.
                m_count++;
            }
        }

        private void EnsureBlock(int block)
        {
            lock (m_lock)
            {
                // Pads the list with nulls until index block exists, then allocates that block if
                // it is still empty. Since Add appends in order, each call adds at most one block.
                while (block > m_list.Count - 1)
                {
                    m_list.Add(null);
                }
                if (m_list[block] == null)
                {
                    m_list[block] = new UlsEntry[BlockSize];
                }
            }
        }

        private void GetLocation(int count, out int block, out int offset)
        {
            block = count / BlockSize;
            offset = count % BlockSize;
        }

        internal void AddRange(IEnumerable<UlsEntry> entries)
        {
            // Holding the lock for the whole batch keeps adds from other threads from interleaving
            // with it.
            lock (m_lock)
            {
                foreach (UlsEntry e in entries)
                {
                    Add(e);
                }
            }
        }

        internal void AddRange(UlsEntry[] entries, int count)
        {
            lock (m_lock)
            {
                // Only the first count items of entries are taken, so a caller can reuse a larger
                // buffer.
                for (int i = 0; i < count; i++)
                {
                    Add(entries[i]);
                }
            }
        }

        public void Sort()
        {
            // Zero or one entry is already in order.
            if (this.Count <= 1)
            {
                return;
            }
            CombSort11();
        }

        /// <summary>
        /// Orders by Time and breaks ties with Id, so entries with equal times still get a fixed
        /// order.
        /// </summary>
        private static int CompareUlsEntries(UlsEntry l, UlsEntry r)
        {
            int ret = l.Time.CompareTo(r.Time);
            if (ret != 0)
            {
                return ret;
            }
            return l.Id.CompareTo(r.Id);
        }

        /// <summary>
        /// Comb sort 11, a comb sort that replaces the gaps 9 and 10 with 11
        /// </summary>
        private void CombSort11()
        {
            // With 100 entries the gaps run 76, 58, 44, 33, 25, 19, 14, then 10 becomes 11, 8, 6,
            // 4, 3, 2, 1. Passes at gap 1 repeat until one makes no swap, which leaves the entries
            // sorted.
            int gap = this.Count;
            bool swapped = false;

            while ((gap > 1) || swapped)
            {
                if (gap > 1)
                {
                    gap = (int)(gap / 1.3);
                    if (gap == 10 || gap == 9)
                    {
                        gap = 11;
                    }
                }
                swapped = false;

                // Only each swap is locked, not the whole sort, so other threads can read between
                // swaps and see a partly sorted order.
                for (int i = 0; (i + gap) < this.Count; i++)
                {
                    if (CompareUlsEntries(this[i], this[i + gap]) > 0)
                    {
                        // One lock for the swap, so readers never see an entry twice.
                        lock (m_lock)
                        {
                            UlsEntry temp;
                            temp = this[i + gap];
                            SetEntry(i + gap, this[i]);
                            SetEntry(i, temp);
                        }
                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a slot without a bounds check; callers pass indices below Count.
        /// </summary>
        private void SetEntry(int index, UlsEntry e)
        {
            lock (m_lock)
            {
                int block;
                int offset;

                GetLocation(index, out block, out offset);

                m_list[block][offset] = e;
            }
        }

        public UlsEntry this[int index]
        {
            get
            {
                lock (m_lock)
                {
                    // The check is against Count, not block capacity, so unfilled slots at the end
                    // of the last block are never returned.
                    if (index < 0 || index >= Count)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }

                    int block;
                    int offset;

                    GetLocation(index, out block, out offset);
                    return m_list[block][offset];
                }
            }
        }

        /// <summary>
        /// Fills an empty collection with copies of this one's block arrays and returns how many
        /// entries that covers. Both collections then refer to the same entry objects, but later
        /// swaps or adds in either one do not show in the other.
        /// </summary>
        public int Copy(EntryCollection entryCollection)
        {
            if (entryCollection.Count != 0)
            {
                throw new InvalidOperationException("This method requires that the collection is empty.");
            }

            int count = 0;

            lock (m_lock)
            {
                // Locks this collection first, then the target.
                lock (entryCollection.m_lock)
                {
                    for (int i = 0; i < m_list.Count; i++)
                    {
                        entryCollection.m_list.Add((UlsEntry[])m_list[i].Clone());
                    }
                    count = entryCollection.m_count = m_count;
                }
            }

            return count;
        }

        /// <summary>
        /// Copies up to count entries from indexStart into entries, starting at its index 0, and
        /// returns how many were copied.
        /// </summary>
        public int Copy(int indexStart, int count, UlsEntry[] entries)
        {
            lock (m_lock)
            {
                if (indexStart + count > this.Count)
                {
                    // Example: Count 10003, indexStart 9995, count 10 is cut to 8. That gives
                    // slots 9995 to 9999 of block 0, then 0 to 2 of block 1.
                    count = this.Count - indexStart;
                }

                if (count == 0)
                {
                    return 0;
                }

                int startBlock;
                int startOffset;

                GetLocation(indexStart, out startBlock, out startOffset);

                int endBlock;
                int endOffset;

                GetLocation(indexStart + count - 1, out endBlock, out endOffset);

                int entriesOffset = 0;
                // Each block contributes from its start offset (first block) or 0, up to its end
                // offset (last block) or 9999.
                for (int i = startBlock; i <= endBlock; i++)
                {
                    int start = 0;
                    int end = BlockSize - 1;

                    if (i == startBlock)
                    {
                        start = startOffset;
                    }
                    if (i == endBlock)
                    {
                        end = endOffset;
                    }

                    int length = end - start + 1;
                    if (length > 0)
                    {
                        Array.Copy(m_list[i], start, entries, entriesOffset, length);
                        entriesOffset += length;
                    }
                }
                return count;
            }
        }

        internal void Clear()
        {
            lock (m_lock)
            {
                // The blocks are dropped, so the next Add allocates a fresh block 0.
                m_list.Clear();
                m_count = 0;
            }
        }

        /// <summary>
        /// The snapshot shares the same block arrays and fixes Count at this moment. Later adds
        /// beyond that count are ignored by it, but a later Sort on this collection writes into the
        /// shared arrays, and those swaps do show in the snapshot.
        /// </summary>
        public EntryCollection CloneStatic()
        {
            lock (m_lock)
            {
                EntryCollection collection = new EntryCollection(true);
                collection.m_list.AddRange(this.m_list);
                collection.m_count = this.Count;
                return collection;
            }
        }

        #region IEnumerable<UlsEntry> Members

        /// <summary>
        /// Linear search by reference, not by value; returns -1 when the entry is not stored.
        /// </summary>
        internal int IndexOf(UlsEntry findEntry)
        {
            lock (m_lock)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    UlsEntry entry = this[i];

                    if (object.ReferenceEquals(entry, findEntry))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Because this is an iterator, a non-static collection throws on the first MoveNext, not
        /// when GetEnumerator is called. A null slot ends the walk through that block, and the
        /// walk stops after Count entries, as the original may have added more to a shared block.
        /// </summary>
        private IEnumerable<UlsEntry> GetEnumerable()
        {
            if (!this.m_static)
            {
                throw new InvalidOperationException("Since non-static EntryCollection objects are highly volatile, they cannot be enumerated. You will need to clone first.");
            }
            int left = m_count;
            foreach (UlsEntry[] entries in m_list)
            {
                foreach (UlsEntry entry in entries)
                {
                    if (entry == null)
                    {
                        break;
                    }
                    if (left-- == 0)
                    {
                        yield break;
                    }
                    yield return entry;
                }
            }
        }


        /// <summary>
        /// Returns an enumerator, be careful! The collection cannot be altered during enumeration
        /// </summary>
        /// <returns>An enumerator</returns>
        public IEnumerator<UlsEntry> GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private const int BlockSize = 10000;

        private int m_count = 0;
        private List<UlsEntry[]> m_list = new List<UlsEntry[]>();
        private bool m_static = false;
    }
}
