namespace UlsGump.Addin
{
	/// <summary>
	/// Lets the application read and replace a log's filter.
	/// </summary>
	public interface IHasModifiableFilter
	{
		// If false, then the log does not implement IHasExtractableFilter
		// This is the same as implementing the interface but always 
		// returning false.
		bool CanModifyFilter { get;}
		// Should always return a valid filter (never null)
		FilterBase GetFilter();
		// Can be called with a null filter to reset the current filter.
		// If restart is true, then the TreeContainer restarts the log.
		void ResetFilter(FilterBase filter, bool restart);
	}
}
