using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UlsGump;
using System.Globalization;

namespace UlsGump.Column
{
	/// <summary>
	/// Column for entry timestamps. Parsed times are cached in a static dictionary shared by every
	/// instance and thread.
	/// </summary>
	class TimeColumn : UlsBasicColumn
	{
		static Dictionary<StringFacade, DateTime> m_dateTimeDictionary = new Dictionary<StringFacade, DateTime>();
		public static DateTime ParseTime(StringFacade timeString) {
			DateTime result;
			// Reads take the lock too, as another thread may be adding to or clearing the cache.
			lock (m_dateTimeDictionary) {
				if (m_dateTimeDictionary.ContainsKey(timeString)) {
					// Parsing always uses en-US so results do not depend on the user's regional
					// settings.
					if (!m_dateTimeDictionary.TryGetValue(timeString, out result)) result = DateTime.Parse(timeString.ToString(), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
					return result;
				}
			}
			lock (m_dateTimeDictionary) {
				// Above 2000 entries the whole cache is dropped rather than trimmed, which bounds
				// memory at the cost of re-parsing.
				if (m_dateTimeDictionary.Count > 2000) m_dateTimeDictionary.Clear();
				// Checked again, because another thread may have added the same key since the first
				// check.
				if (!m_dateTimeDictionary.ContainsKey(timeString)) {
					result = DateTime.Parse(timeString.ToString(), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
					// The memory-optimized copy is used as the stored key, so the cache holds on
					// to it instead of the caller's string.
					StringFacade optimized = timeString.GetMemoryOptimized();
					m_dateTimeDictionary.Add(optimized, result);
				} else return m_dateTimeDictionary[timeString];
			}
			return result;
		}
		public override string Name {
			get { return ColumnName; }
		}
		public override string Text {
			get { return ColumnName; }
		}
		public override int Width {
			get { return 143; }
		}
		public override BasicColumn BasicColumnType {
			get { return BasicColumn.Time; }
		}
		public const string ColumnName = "Time";
	}
}
