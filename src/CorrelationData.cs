/*
 * Two-level sorted maps: string keys to entries that map Guids to strings.
 */
using System;
using System.Collections.Generic;

namespace UlsGump
{
    public class CorrelationDataEntry : SortedDictionary<Guid, string>
    {
    }

    public class CorrelationData : SortedDictionary<string, CorrelationDataEntry>
    {
    }
}
