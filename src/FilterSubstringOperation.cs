using System;
using UlsGump.Engine;

namespace UlsGump
{
    class FilterSubstringOperation : FilterOperation
    {
        public FilterSubstringOperation(FilterOperationFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Case-insensitive containment; an empty filter matches every value.
        /// </summary>
        public override bool Fits(string filter, string value)
        {
            return (value.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) > -1);
        }
    }
}
