namespace UlsGump
{
	public enum Predictability
	{
		/// <summary>
		/// Tells a reader whether more entries are to be expected.
		/// </summary>
		No,			// Definitely will not find any more entries.
		NotNow,		// Might find new entries if refreshed.
		Yes,		// Will surely find new entries
	}
}
