namespace UlsGump {
	public delegate void AfterEntryProcessedDelegate(UlsEntry entry);
	// Because the UlsEntriesReady Event is placed as close as possible to the reading
	// of new entries as does not allow any other threads to Invoke and Block, I made
	// sure that it is not possible to alter the entries (because there are no interfaces)
	// or call events unrelated to altering the entries.
	public delegate void UlsEntriesReady(object sender, UlsEntriesReadyEventArgs args);
	/// <summary>
	/// Returns a bool so the receiver can answer each progress step.
	/// </summary>
	public delegate bool ProgressReport(double percent);
	public delegate void NotificationAddedDelegate(Notification notification);
	public delegate void PumpInputError(object sender, PumpInputErrorEventArgs args);
}
