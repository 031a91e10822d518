/*
 * Advanced filter that yields zero or more entries for each input entry, with Reset returning it
 * to its starting state.
 */
using System.Collections.Generic;

namespace UlsGump
{
    public interface IAdvancedFilter
    {
        IEnumerable<UlsEntry> GetNextEntries(UlsEntry entry);
        void Reset();
    }
}
