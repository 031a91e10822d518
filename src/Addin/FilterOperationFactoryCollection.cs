/*
 * Keeps filter operation factories in the order they were registered and finds them by position or
 * by name. Names stay unique: a factory whose name is already present is skipped, so the first one
 * registered wins. Name lookup is a linear scan through the enumerator. GetDefaultForColumn picks
 * "Contains" for a null or Message column and "Equals" for any other, and returns null if that
 * name was never registered.
 */
using System.Collections.Generic;
using UlsGump.Column;

namespace UlsGump.Addin
{
	public class FilterOperationFactoryCollection : IEnumerable<FilterOperationFactory>
	{
		List<FilterOperationFactory> m_list = new List<FilterOperationFactory>();

		public void Register(FilterOperationFactory fac)
		{
			Register( new FilterOperationFactory[]{ fac } );
		}

		public void Register( params FilterOperationFactory[] facs )
		{
			foreach( var fac in facs )
			{
				// Each add is seen by the next Contains, so a repeated name within one call is
				// also skipped.
				if( !Contains( fac.Name ) )
					m_list.Add( fac );
			}
		}

		public bool Contains( string name )
		{
			return this[name] != null;
		}

		public FilterOperationFactory this[int index]
		{
			get
			{
				return m_list[index];
			}
		}

		public FilterOperationFactory this[string name]
		{
			get
			{
				foreach( var fac in this )
				{
					if( fac.Name == name )
						return fac;
				}
				// An unknown name gives null rather than an exception, and Contains relies on
				// that.
				return null;
			}
		}

		internal FilterOperationFactory GetDefaultForColumn(UlsColumn column)
		{
			if( column == null || column.Name == "Message" )
				return this["Contains"];

			return this["Equals"];
		}

		#region IEnumerable<FilterOperationFactory> Members

		public IEnumerator<FilterOperationFactory> GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
