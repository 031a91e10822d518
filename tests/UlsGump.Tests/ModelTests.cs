/*
 * Checks the model layer of the viewer: parsing ULS lines into entries, the file pump's handling
 * of short, bad and split lines, correlation linking, snapshot enumeration, field filters and
 * filter groups, row formats, and the message cache file. The helpers Parse, Field and Filter look
 * up columns and filter operations by display name in the registries on Program.Gumplication,
 * which exist once App.Form has started the application. Tests that open logs go through App, read
 * the list on the UI thread with App.Ui, and close every tab in finally so the next test starts
 * with none open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using UlsGump.Encodings;
using Xunit;

namespace UlsGump.Tests
{
	public class ModelTests
	{
		/// <summary>
		/// Parses one tab-separated ULS line into a new entry; as the last assert of the second
		/// test shows, an empty or bad time field throws FormatException here instead of yielding
		/// an error entry.
		/// </summary>
		static UlsEntry Parse(string line)
		{
			MainForm started = App.Form;	// the atomizers and columns are set up by Program.Main
			UlsEntry entry = new UlsEntry { MessageCacheEncoding = UlsEncoding.Default };
			entry.ReadFromUlsLine(line);
			return entry;
		}

		/// <summary>
		/// Looks the column up by its display name and returns the entry's text for that column.
		/// </summary>
		static string Field(UlsEntry entry, string column)
		{
			return entry.GetField(Program.Gumplication.Columns.GetColumnByName(column));
		}

		/// <summary>
		/// Builds a field filter whose operation comes from the factory registered under the
		/// operation's display name, created from the same text the filter holds. A null column
		/// name is allowed: the "owstimer" case below expects such a filter to match text that sits
		/// in the Process field.
		/// </summary>
		static FieldFilter Filter(string column, string operation, string text)
		{
			FieldFilter filter = new FieldFilter();
			filter.Column = Program.Gumplication.Columns.GetColumnByName(column);
			filter.FilterText = text;
			filter.FilterOperation = Program.Gumplication.FilterOperationFactoryCollection[operation].CreateFilterOperation(text);
			return filter;
		}

		/// <summary>The event ids of the entries the filter keeps.</summary>
		static string Kept(FilterBase filter, params UlsEntry[] entries)
		{
			// Entries keep their argument order, so with a, b, c and a filter that drops only a,
			// the result is "b2,c3".
			return string.Join(",", entries.Where(filter.Fits).Select(e => e.EventId));
		}

		[Fact]
		public void UlsLineParsesIntoEachColumnAndServerComesFromFileName()
		{
			// Fields are tab-separated and padded with spaces; the message is the eighth field and
			// the correlation id the ninth, while the column list below asks for them in the
			// opposite order.
			UlsEntry entry = Parse("05/12/2010 14:23:45.31 \tworker.exe (0x1A2C)     \t0x0B3C\tApp Server      \tRequest     \t77a3\tMedium    \t  Starting correlation  \t66666666-7777-8888-9999-000000000000");
			// The expected value shows the server taken from the leading part of the file name,
			// without the directory: "/logs/APPSRV01-20100512-1423.log" gives "APPSRV01".
			entry.Server = Utils.GetServerFromFileName("/logs/APPSRV01-20100512-1423.log");

			// The fraction ".31" is hundredths of a second, hence 310 milliseconds.
			Assert.Equal(new DateTime(2010, 5, 12, 14, 23, 45, 310), entry.Time);
			string[] columns = { "Time", "Process", "Thread", "Product", "Category", "EventID", "Level", "Correlation", "Message", "Server" };
			// Each value comes back without the padding it had in the line.
			Assert.Equal(new[] { "05/12/2010 14:23:45.31", "worker.exe (0x1A2C)", "0x0B3C", "App Server", "Request", "77a3", "Medium",
				"66666666-7777-8888-9999-000000000000", "Starting correlation", "APPSRV01" }, columns.Select(c => Field(entry, c)));
		}

		[Fact]
		public void ParserLeavesMissingFieldsEmptyAndTurnsABadTimeIntoAnErrorEntry()
		{
			MainForm started = App.Form;
			string full = "12/13/2023 10:00:00.00\tw3wp.exe\t0x1\tApp\tGeneral\ta1\tHigh\tfull line\tcid";
			string shortLine = "12/13/2023 10:00:01.00\tw3wp.exe\t0x2";
			string badTime = "13/45/2023 99:00:00.00\tw3wp.exe\t0x3\tApp\tGeneral\tb2\tHigh\tbad time";
			List<UlsEntry> entries = new List<UlsEntry>();
			// ReadEntries gets the text, the server name to stamp on entries, a callback that
			// receives parsed entries as a sequence, and a cancel check that stays false so every
			// line is read.
			FilePump.ReadEntries(new StringReader(string.Join("\r\n", full, shortLine, badTime)), "SRV", entries.AddRange, () => false);

			// The line with an unreadable time is kept as an entry of its own rather than dropped.
			Assert.Equal(3, entries.Count);
			// The short line reuses the parts the full line filled on this thread; none may leak.
			UlsEntry partial = entries[1];
			// Fields the short line lacks come back as empty strings, not null.
			Assert.Equal(new[] { "w3wp.exe", "0x2", "", "", "", "", "", "" },
				new[] { partial.Pid, partial.Tid, partial.Product, partial.Category, partial.EventId, partial.Level, partial.Message, partial.CorrelationId });
			UlsEntry error = entries[2];
			// The error entry carries its own product name, holds the raw line in its message,
			// borrows the time of the entry before it and keeps the server passed to ReadEntries.
			Assert.Equal("UlsViewer", error.Product);
			Assert.Contains("could not understand this line: " + badTime, error.Message);
			Assert.Equal(partial.Time, error.Time);
			Assert.Equal("SRV", error.Server);
			// An empty time field is a bad time too.
			Assert.Throws<FormatException>(() => Parse("\tw3wp.exe\t0x4"));
		}

		[Fact]
		public void CorrelationTreeLinksAChildThatCameBeforeItsParent()
		{
			// The child's line names the parent's id in its message and carries its own id as
			// correlation; it is added first, so the tree has to link it once the parent's own
			// entry arrives.
			const string parent = "1b2c3d4e-0000-4000-8000-000000000001", child = "2a3b4c5d-0000-4000-8000-000000000002";
			CorrelationTreeInfo tree = new CorrelationTreeInfo();
			tree.AddEntry(Parse("12/13/2023 10:00:00.00\ttimer.exe\t0x1\tTimer\tMonitoring\t77a3\tVerbose\tStarting correlation from parent " + parent + "\t" + child));
			tree.AddEntry(Parse("12/13/2023 10:00:01.00\tw3wp.exe\t0x2\tWeb\tGeneral\tab01\tMedium\tRequest started\t" + parent));

			// The child is reachable under its id both in the tree's table and among the parent's
			// children, as one and the same object.
			Assert.Same(tree.EntryTable[child], tree.EntryTable[parent].ChildEntries[child]);
		}

		[Fact]
		public void AStaticCloneEnumeratesOnlyTheEntriesItWasTakenWith()
		{
			EntryCollection entries = new EntryCollection();
			UlsEntry first = new UlsEntry();
			entries.Add(first);
			// CloneStatic takes a snapshot, so the entry added afterwards stays out of the clone.
			EntryCollection clone = entries.CloneStatic();
			entries.Add(new UlsEntry());

			Assert.Same(first, Assert.Single(clone));
		}

		[Fact]
		public void MessageSplitOverTwoLinesEndsAsOneEntryAfterThePump()
		{
			// The third line's time ends in '*', which marks it as the continuation of the line
			// before; the two halves are joined with their "..." marks removed.
			string log = App.WriteLog("SPLIT-20231213-1000.log",
				App.Line("10:00:00.00", "w3wp.exe", "0x1", "App", "General", "a1", "High", "before"),
				App.Line("10:00:01.00", "w3wp.exe", "0x1", "App", "General", "b2", "High", "First half of a long mes..."),
				App.Line("10:00:01.50*", "w3wp.exe", "0x1", "App", "General", "b2", "High", "...sage and its second half."),
				App.Line("10:00:02.00", "w3wp.exe", "0x1", "App", "General", "c3", "High", "after"));
			try
			{
				EntryListPage page = App.Open(log);
				// The collection is read on the UI thread, through a snapshot, so the array holds
				// only what was there at that moment.
				UlsEntry[] entries = App.Ui(() => page.Output.EntryCollection.CloneStatic().ToArray());

				Assert.Equal(new[] { "before", "First half of a long message and its second half.", "after" }, entries.Select(e => e.Message));
				// The merged entry keeps the continuation's time, 10:00:01.50, hence 500
				// milliseconds.
				Assert.Equal(new DateTime(2023, 12, 13, 10, 0, 1, 500), entries[1].Time);
				Assert.All(entries, e => Assert.Equal("SPLIT", e.Server));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void EachFilterOperationAndTheGroupOperandsKeepTheRightEntries()
		{
			// The trailing tab in each line leaves the correlation field empty.
			UlsEntry a = Parse("12/13/2023 10:00:00.00\tw3wp.exe\t0x1\tApp\tGeneral\ta1\tHigh\tDisk full on drive C\t");
			UlsEntry b = Parse("12/13/2023 10:00:05.00\tw3wp.exe\t0x1\tApp\tRequest\tb2\tMedium\tRequest 42 done\t");
			UlsEntry c = Parse("12/13/2023 10:00:10.00\towstimer.exe\t0x2\tApp\tJobs\tc3\tVerbose\tJob 7 finished\t");

			// Equals ignores case: "high" keeps the High entry.
			Assert.Equal("a1", Kept(Filter("Level", "Equals", "high"), a, b, c));
			Assert.Equal("b2,c3", Kept(Filter("Level", "Not Equals", "HIGH"), a, b, c));
			// Contains ignores case too: "DONE" matches "Request 42 done".
			Assert.Equal("b2", Kept(Filter("Message", "Contains", "DONE"), a, b, c));
			Assert.Equal("a1,b2", Kept(Filter("Message", "Not Contains", "job"), a, b, c));
			// The pattern needs a word, a space, digits and a space at the start, which "Request
			// 42 " and "Job 7 " have and "Disk full" lacks.
			Assert.Equal("b2,c3", Kept(Filter("Message", "Regex Match", @"^\w+ \d+ "), a, b, c));
			Assert.Equal("c3", Kept(Filter(null, "Contains", "owstimer"), a, b, c));
			// Both time bounds are inclusive, so the entry at exactly 10:00:05 passes either way.
			Assert.Equal("b2,c3", Kept(Filter("Time", "Time Greater Than or Equal", "12/13/2023 10:00:05"), a, b, c));
			Assert.Equal("a1,b2", Kept(Filter("Time", "Time Less Than or Equal", "12/13/2023 10:00:05"), a, b, c));
			// Text that is not a time keeps every entry.
			Assert.Equal("a1,b2,c3", Kept(Filter("Time", "Time Less Than or Equal", "no time"), a, b, c));

			// (Level == High And Message in X) Or Category == Jobs
			foreach (string text in new[] { "disk", "request" })
			{
				// Traced through the grouping above: with "disk", a passes High and disk, c passes
				// Jobs, b fails High; with "request", a fails the message and b the level, leaving
				// only c.
				FilterGroup group = new FilterGroup();
				group.Add(Filter("Level", "Equals", "High"), Operand.And);
				group.Add(Filter("Message", "Contains", text), Operand.Or);
				group.Add(Filter("Category", "Equals", "Jobs"), Operand.Or);
				Assert.Equal(text == "disk" ? "a1,c3" : "c3", Kept(group, a, b, c));
			}
		}

		[Fact]
		public void FormatColoursTheEntriesItsFilterMatches()
		{
			UlsEntry high = Parse("12/13/2023 10:00:00.00\tw3wp.exe\t0x1\tApp\tGeneral\ta1\tHigh\tone\t");
			UlsEntry medium = Parse("12/13/2023 10:00:01.00\tw3wp.exe\t0x1\tApp\tGeneral\tb2\tMedium\ttwo\t");
			FilterGroup isHigh = new FilterGroup();
			isHigh.Add(Filter("Level", "Equals", "High"), Operand.Or);
			FilterGroup isMedium = new FilterGroup();
			isMedium.Add(Filter("Level", "Equals", "Medium"), Operand.Or);
			UlsFormatCollection formats = new UlsFormatCollection();
			// A format with no column colours the whole row; the navy background comes with white
			// text, checked on the Level cell below.
			formats.Add(new UlsFormat(null, null, Color.Navy, isHigh));
			Column.UlsColumn level = Program.Gumplication.Columns.GetColumnByName("Level");
			// A format tied to a column colours only that column's cell.
			formats.Add(new UlsFormat(level, null, Color.Yellow, isMedium));

			// Sub-items come from GetStringParts in column order, so ColumnIndex addresses them;
			// the entry itself goes in Tag.
			ListViewItem highItem = new ListViewItem(high.GetStringParts()) { Tag = high };
			ListViewItem mediumItem = new ListViewItem(medium.GetStringParts()) { Tag = medium };
			formats.Apply(highItem);
			formats.Apply(mediumItem);

			Assert.All(highItem.SubItems.Cast<ListViewItem.ListViewSubItem>(), s => Assert.Equal(Color.Navy, s.BackColor));
			Assert.Equal(Color.White, highItem.SubItems[level.ColumnIndex].ForeColor);
			Assert.Equal(Color.Yellow, mediumItem.SubItems[level.ColumnIndex].BackColor);
			// The neighbouring cell keeps its colour, so the yellow stays confined to Level.
			Assert.NotEqual(Color.Yellow, mediumItem.SubItems[level.ColumnIndex - 1].BackColor);
		}

		[Fact]
		public void MessagesWrittenToTheCacheFileReadBackThroughItsReader()
		{
			MainForm started = App.Form;
			// With no name given, the cache works on a file whose path FileName reports and which
			// disposal deletes.
			StringCacheFile cache = new StringCacheFile(null, UlsEncoding.Default);
			// The first message holds characters that take several bytes in UTF-8, so its byte
			// length, not its character count, is the offset of the second.
			string first = "Zürich – ✓ first", second = "second message";
			foreach (string message in new[] { first, second })
				cache.WriteEntryString(new UlsEntry { MessageCacheEncoding = UlsEncoding.Default, Message = message });
			int firstBytes = Encoding.UTF8.GetByteCount(first), secondBytes = Encoding.UTF8.GetByteCount(second);
			// The writes reach the file after the calls return, so the test waits until both
			// messages' bytes are on disk.
			App.WaitFor(() => new FileInfo(cache.FileName).Length == firstBytes + secondBytes);

			CacheFileReader reader = cache.GetReader();
			// Reads take a byte offset and a byte length into the file.
			Assert.Equal(first, reader.ReadString(0, firstBytes, UlsEncoding.Default));
			Assert.Equal(second, reader.ReadString(firstBytes, secondBytes, UlsEncoding.Default));
			byte[] block = new byte[secondBytes];
			// ReadBlock fills the buffer with the raw bytes from that offset, which UTF-8 decodes
			// back to the message.
			reader.ReadBlock(block, firstBytes, secondBytes);
			Assert.Equal(second, Encoding.UTF8.GetString(block));

			cache.Dispose();
			Assert.False(File.Exists(cache.FileName));
		}
	}
}
