/*
 * Provides the string predicates behind the equals, not equals, contains and not contains filters,
 * each answering through Fits(filter, value). Equality tests are ordinal and ignore case;
 * substring tests use the invariant culture and ignore case. Each operation keeps only its
 * factory, so one instance can serve any filter text.
 */
using System;

namespace UlsGump
{
    /// <summary>
    /// string  equal filter
    /// </summary>
    class FilterStringOperation : FilterOperation
    {
        public FilterStringOperation(FilterOperationFactory factory): base(factory)
        {

        }
        public override bool Fits(string filter, string value)
        {
            // Static string.Equals treats two nulls as equal, so a null value matches a null
            // filter.
            return string.Equals(value,filter,StringComparison.OrdinalIgnoreCase);
        }
    }


    /// <summary>
    /// string not equal filter
    /// </summary>
    class FilterNotStringOperation : FilterOperation
    {


        public FilterNotStringOperation(FilterOperationFactory factory)
            : base(factory)
        {

        }
        public override bool Fits(string filter, string value)
        {
            // Exact negation of the equals filter under the same ordinal, case-insensitive rule.
            return !string.Equals(value, filter, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// substring filter
    /// </summary>
    class FilterSubstringOperation : FilterOperation
    {

        public FilterSubstringOperation(FilterOperationFactory factory)
            : base(factory)
        {
        }

        public override bool Fits(string filter, string value)
        {
            // An empty filter is found at index 0, so every value matches.
            return value.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }
    }


    /// <summary>
    /// substring not filter
    /// </summary>
    class FilterNotSubstringOperation : FilterOperation
    {
        public FilterNotSubstringOperation(FilterOperationFactory factory)
            : base(factory)
        {
        }

        public override bool Fits(string filter, string value)
        {
            // Negation of the contains test: an empty filter is always found, so no value passes.
            return value.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) < 0;
        }
    }

}
