using System;

namespace UlsGump
{
	/// <summary>
	/// A message or exception for the user. Its origin is recorded as a call-chain fingerprint used
	/// to suppress repeats.
	/// </summary>
	public class Notification
	{
		public readonly IUnion<string,Exception> Message;
		public readonly string Source;
		readonly ulong StackTrace;
		public DateTime Time;
		public Notification(string source, string message) {
			// The text is copied, so the stored message is a separate string object from the
			// caller's.
			Message = new Union<string, Exception>(string.Copy(message));
			Source = source;
			// The fingerprint is taken at depth 3 in every constructor, so notifications raised
			// from the same call path produce the same key.
			StackTrace = Utility.GetCallChainFingerPrint(3);
			Time = DateTime.Now;
		}
		public Notification(string sourceprefix, Exception ex) {
			Message = new Union<string, Exception>(ex);
			// The source name is built from the prefix and the exception.
			Source = Utility.GetSourceName(sourceprefix, ex);
			StackTrace = Utility.GetCallChainFingerPrint(3);
			Time = DateTime.Now;
		}
        public Notification(string sourceprefix, Exception ex, string message)
        {
            Message = new Union<string, Exception>(string.Copy(message));
            Source = Utility.GetSourceName(sourceprefix, ex);
            StackTrace = Utility.GetCallChainFingerPrint(3);
            Time = DateTime.Now;
        }
		// returns true if notification warrants a message
		// i.e., stack trace is unique
		public bool IsUniqueTrace() {
			// The filter is static and shared by all threads, so it is locked.
			lock (m_duplicateFilter) {
				// Above 200 fingerprints the filter is emptied, and repeats can then be reported
				// again.
				if (m_duplicateFilter.Size > 200) m_duplicateFilter.Clear();
				if (!m_duplicateFilter.ContainsKey(StackTrace)) {
					m_duplicateFilter.Add(StackTrace,true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Key is the call-chain fingerprint; the value is unused. Created with a capacity of 500.
		/// </summary>
		static SimpleDictionary<ulong,bool> m_duplicateFilter = new SimpleDictionary<ulong,bool>(500);
	}
}
