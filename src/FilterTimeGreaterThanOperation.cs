/*
 * Passes an entry whose time is at or after the filter time; if either string fails to parse as a
 * date, the entry passes.
 */
using System;

namespace UlsGump
{
	public class FilterTimeGreaterThanOperation : FilterOperation
	{
		public FilterTimeGreaterThanOperation(FilterOperationFactory factory) : base(factory) { }

		public override bool Fits( string filter, string value )
		{
			DateTime filterDate;
			DateTime valueDate;
			if( !DateTime.TryParse( filter, out filterDate ) )
				return true;
			if( !DateTime.TryParse( value, out valueDate ) )
				return true;
			return valueDate >= filterDate;
		}
	}
}
