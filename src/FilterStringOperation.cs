using System;

namespace UlsGump
{
  public class FilterStringOperation : FilterOperation
  {
    #region Methods

    public FilterStringOperation( FilterOperationFactory factory )
      : base( factory )
    {
    }

    /// <summary>
    /// Matches only when the whole filter text equals the value, ignoring case under the invariant
    /// culture; substrings never match.
    /// </summary>
    public override bool Fits( string filter, string value )
    {
      return filter.Equals( value, StringComparison.InvariantCultureIgnoreCase );
    }

    #endregion
  }
}
