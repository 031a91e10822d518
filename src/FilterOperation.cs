using System;
using System.Text.RegularExpressions;

namespace UlsGump
{
	/// <summary>
	/// A filter operation
	/// </summary>
	public abstract class FilterOperation
	{
		private FilterOperationFactory m_factory;

		/// <summary>
		/// Tests if this operation applies to filter/value
		/// </summary>
		/// <param name="filter"></param>
		/// <param name="value"></param>
		/// <returns>true if <c>filter</c> matches <c>value</c></returns>
		public abstract Boolean Fits(String filter, String value);

		/// <summary>
		/// Keeps the factory that built this operation so it can be retrieved through Factory.
		/// </summary>
		protected FilterOperation(FilterOperationFactory factory)
		{
			m_factory = factory;
		}

		public virtual FilterOperationFactory Factory
		{
			get { return m_factory; }
		}
	}

	class FilterRegexOperation : FilterOperation
	{
		Regex m_regex;

		public FilterRegexOperation(String regex, FilterOperationFactory fac) : base(fac)
		{
			m_regex = new Regex(regex);
		}

		/// <summary>
		/// The filter text argument is ignored; only the regex given at construction decides the
		/// match.
		/// </summary>
		public override bool Fits(String filter, String value)
		{
			return m_regex.IsMatch(value);
		}
	}
}
