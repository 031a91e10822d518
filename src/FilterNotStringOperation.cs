using System;

namespace UlsGump
{
    /// <summary>
    /// Evaluation of a string is not case sensitive
    /// </summary>
    public class FilterNotStringOperation : FilterOperation
    {
        public FilterNotStringOperation(FilterOperationFactory factory) : base(factory) { }

        /// <summary>
        /// The result is negated.
        /// </summary>
        public override bool Fits(string filter, string value)
        {
            // True when the two strings differ, ignoring case under the invariant culture. A null
            // filter throws NullReferenceException.
            return !filter.Equals(value, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
