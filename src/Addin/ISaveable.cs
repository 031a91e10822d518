namespace UlsGump.Addin
{
	public enum SaveOption
	{
		/// <summary>
		/// Every entry of the log.
		/// </summary>
		All,
		// The following options are not present at design-time.
		// Addin creators may ignore this.
		// UlsGump will always check log.CanSave(SaveOption.Selection).
		Selection,
	}
	public interface ISaveable
	{
		/// <summary>
		/// Callers check this before calling Save with the same option.
		/// </summary>
		bool CanSave(SaveOption saveOption);
		void Save(string target, SaveOption saveOption);
	}
}
