/*
 * Exposes the selected log entries in three ways (one entry, several entries, and a count), each
 * paired with a Can flag that says whether that way is supported.
 */
using System.Collections.Generic;

namespace UlsGump.Addin
{
	interface IHasSelectedUlsEntry
	{
		bool CanGetSelectedUlsEntry { get;}
		UlsEntry SelectedUlsEntry { get;}

		bool CanGetSelectedMultipleEntries { get;}
		IEnumerable<UlsEntry> GetSelectedEntries();

		bool CanGetSelectionCount { get;}
		int SelectionCount { get;}
	}
}
