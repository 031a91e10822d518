namespace UlsGump
{
    /// <summary>
    /// create filter operations for a column
    /// </summary>
    public abstract class FilterOperationFactory
    {
        /// <summary>
        /// name of the factory
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Short name will be displayed in front of a column
        /// of the inclusive columns setting
        /// </summary>
        public abstract string ShortName { get; }

        /// <summary>
        /// Create a filter operation
        /// </summary>
        /// <param name="filter">the filter data</param>
        /// <returns>A filter operation</returns>
        public abstract FilterOperation CreateFilterOperation(string filter);

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Factory for string equal filter
    /// </summary>
    public class FilterStringOperationFactory : FilterOperationFactory
    {
        public const string FactoryName = "Equals";

        // because the the string filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterStringOperation m_op;

        public FilterStringOperationFactory()
        {
            this.m_op = new FilterStringOperation(this);
        }


        #region CreateFilterOperation
        /// <summary>
        /// The filter text is ignored here. The operation gets it at match time through Fits.
        /// </summary>
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterStringOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " == "; }
        }

    }

    /// <summary>
    /// Factory for string not equal filter
    /// </summary>
    public class FilterNotStringOperationFactory : FilterOperationFactory
    {
        public const string FactoryName = "Not Equals";


        // because the the string filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterNotStringOperation m_op;

        public FilterNotStringOperationFactory()
        {
            this.m_op = new FilterNotStringOperation(this);
        }


        #region CreateFilterOperation
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterNotStringOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " != "; }
        }

    }

    /// <summary>
    /// Factory for substring filter
    /// </summary>
    public class FilterSubstringOperationFactory : FilterOperationFactory
    {
        public const string FactoryName = "Contains";

        // because the the string filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterSubstringOperation m_op;

        public FilterSubstringOperationFactory()
        {
            this.m_op = new FilterSubstringOperation(this);
        }


        #region CreateFilterOperation
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterSubstringOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " in "; }
        }
    }
    /// <summary>
    /// Factory for substring not filter
    /// </summary>
    public class FilterNotSubstringOperationFactory : FilterOperationFactory
    {
        public const string FactoryName = "Not Contains";

        // because the the string filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterNotSubstringOperation m_op;

        public FilterNotSubstringOperationFactory()
        {
            this.m_op = new FilterNotSubstringOperation(this);
        }


        #region CreateFilterOperation
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterNotSubstringOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " not in "; }
        }
    }

    /// <summary>
    /// Factory for regex filter
    /// </summary>
    public class FilterRegexOperationFactory : FilterOperationFactory
    {

        public const string FactoryName = "Regex Match";
        #region CreateFilterOperation
        /// <summary>
        /// Unlike the other factories, this one builds a new operation on each call, because each
        /// one is built from its own filter text.
        /// </summary>
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return new FilterRegexOperation(filter, this);
        }
        #endregion


        public override string Name
        {
            get { return FilterRegexOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " ~= "; }
        }

    }

    /// <summary>
    /// Factory for time less than filter
    /// </summary>
    public class FilterTimeLessThanOperationFactory : FilterOperationFactory
    {

        /// <summary>
        /// The name is shown to users and is also the lookup key in the factory collection, so
        /// renaming it breaks callers that look it up by the string.
        /// </summary>
        public const string FactoryName = "Time Less Than or Equal";


        // because the the time filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterTimeLessThanOperation m_op;

        public FilterTimeLessThanOperationFactory()
        {
            this.m_op = new FilterTimeLessThanOperation(this);
        }


        #region CreateFilterOperation
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterTimeLessThanOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " <= "; }
        }
    }

    /// <summary>
    /// Factory for time greater than filter
    /// </summary>
    public class FilterTimeGreaterThanOperationFactory : FilterOperationFactory
    {
        public const string FactoryName = "Time Greater Than or Equal";


        // because the the time filter operation doesn't
        // hold any filter data, we can reuse the operation object
        private readonly FilterTimeGreaterThanOperation m_op;

        public FilterTimeGreaterThanOperationFactory()
        {
            this.m_op = new FilterTimeGreaterThanOperation(this);
        }


        #region CreateFilterOperation
        public override FilterOperation CreateFilterOperation(string filter)
        {
            return this.m_op;
        }
        #endregion


        public override string Name
        {
            get { return FilterTimeGreaterThanOperationFactory.FactoryName; }
        }

        public override string ShortName
        {
            get { return " >= "; }
        }
    }
}
