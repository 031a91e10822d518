/*
 * Loads generated logs through the main form's handlers and checks the entries that reach a page's
 * PumpOutput. Sample A has a split message, an unparseable line and a correlation id. B's times
 * fall between A's, so appending it shows merging by time. WaitForCount waits for an entry count
 * together with full progress, and Dispose closes all tabs after each test, since xUnit builds a
 * new instance per test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UlsGump.Addin;
using Xunit;

namespace UlsGump.Tests
{
	/// <summary>
	/// Opening, appending, pausing, saving and recording through MainForm's handlers, the real
	/// Pump, FilePump and ClipboardPump, and the page's PumpOutput.
	/// </summary>
	public class PumpTests : IDisposable
	{
		public PumpTests()
		{
			MainForm started = App.Form;
		}

		/// <summary>
		/// A yields five entries. The line marked with "*" continues the one before it and the
		/// unparseable line becomes an error entry, giving A one, A two, the joined split, the
		/// error, then A four.
		/// </summary>
		static readonly string[] A =
		{
			App.Line("10:00:00.00", "w3wp.exe (0x1A2C)", "0x0F3C", "Web", "General", "a001", "Medium", "A one", "11111111-2222-3333-4444-555555555555"),
			App.Line("10:00:02.00", "w3wp.exe (0x1A2C)", "0x0F3C", "Web", "General", "a002", "High", "A two"),
			App.Line("10:00:04.00", "w3wp.exe (0x1A2C)", "0x0F3C", "Web", "General", "a003", "Medium", "A split first..."),
			App.Line("10:00:04.00*", "w3wp.exe (0x1A2C)", "0x0F3C", "Web", "General", "a003", "Medium", "...and second"),
			"this line does not parse",
			App.Line("10:00:06.00", "w3wp.exe (0x1A2C)", "0x0F3C", "Web", "General", "a004", "Verbose", "A four"),
		};

		/// <summary>
		/// B's seconds 1, 3 and 5 fall between A's 0, 2, 4 and 6.
		/// </summary>
		static readonly string[] B =
		{
			App.Line("10:00:01.00", "timer.exe (0x0B10)", "0x1D88", "Timer", "Jobs", "b001", "Medium", "B one"),
			App.Line("10:00:03.00", "timer.exe (0x0B10)", "0x1D88", "Timer", "Jobs", "b002", "Medium", "B two"),
			App.Line("10:00:05.00", "timer.exe (0x0B10)", "0x1D88", "Timer", "Jobs", "b003", "High", "B three"),
		};

		public void Dispose()
		{
			App.CloseAllTabs();
		}

		static string[] Messages(LiveUlsEntriesPage page)
		{
			return Fields(page, e => e.Message);
		}

		static string[] Fields(LiveUlsEntriesPage page, Func<UlsEntry, string> field)
		{
			EntryCollection entries = page.Output.EntryCollection;
			string[] result = new string[entries.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = field(entries[i]);
			return result;
		}

		static void WaitForCount(LiveUlsEntriesPage page, int count)
		{
			// The count and a Progress of 1.0 must both hold in the same check.
			App.WaitFor(() => App.Ui(() => page.Output.EntryCollection.Count) == count && page.Output.Progress >= 1.0);
		}

		[Fact]
		public void OpenSkipsHeaderJoinsSplitMessageAndMarksBadLine()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));

			// The error entry's message starts with "UlsViewer could not" and is mapped to null,
			// so its exact wording does not matter. The split message's trailing and leading dots
			// are dropped when the parts are joined.
			Assert.Equal(new[] { "A one", "A two", "A split firstand second", null, "A four" }, Messages(page).Select(m => m.StartsWith("UlsViewer could not") ? null : m));
			UlsEntry first = page.Output.EntryCollection[0];
			Assert.Equal(new DateTime(2023, 12, 13, 10, 0, 0), first.Time);
			Assert.Equal("w3wp.exe (0x1A2C)", first.Pid);
			Assert.Equal("a001", first.EventId);
			Assert.Equal("11111111-2222-3333-4444-555555555555", first.CorrelationId);
			// Server is taken from the file name, the part before the first dash.
			Assert.Equal("SRVA", first.Server);
			// The bad line becomes an error entry at the last time read.
			UlsEntry error = page.Output.EntryCollection[3];
			Assert.Equal("UlsViewer", error.Product);
			// The bad line follows the split message at 10:00:04, so the error entry takes that
			// time.
			Assert.Equal(new DateTime(2023, 12, 13, 10, 0, 4), error.Time);
			Assert.True(App.Ui(() => page.Pump.Input.IsDone));
		}

		[Fact]
		public void CommandLineOpensEachFileInItsOwnTab()
		{
			string a = App.WriteLog("SRVA-20231213-1000.log", A);
			string b = App.WriteLog("SRVB-20231213-1000.log", B);
			try
			{
				Program.ProcessCommandLine(new[] { a, "-file:" + b });
				// ProcessCommandLineResults opens what ProcessCommandLine stored: the plain path
				// and the -file: value each get a tab.
				App.Call("ProcessCommandLineResults");
			}
			finally
			{
				// A fresh call with no files empties InitialFiles, so later tests do not reopen
				// these logs.
				Program.ProcessCommandLine(new[] { "-debug" });
			}

			Assert.Equal(2, App.Ui(() => App.Form.MainTab.TabCount));
			// B was opened last and is the current tab.
			LiveUlsEntriesPage pageB = App.Page;
			WaitForCount(pageB, 3);
			Assert.Equal("SRVB", pageB.Output.EntryCollection[0].Server);
		}

		[Fact]
		public void AppendFileMergesByTime()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));

			App.Call("OpenPumpInput", new FilePump(App.WriteLog("SRVB-20231213-1000.log", B)), false, null, true);
			WaitForCount(page, 8);

			Assert.Equal(1, App.Ui(() => App.Form.MainTab.TabCount));
			// A's five entries and B's three merge by time. The order is A one :00, B one :01, A
			// two :02, B two :03, A split :04, the error :04, B three :05, A four :06, so B three
			// sits at index 6.
			Assert.Equal(new[] { "A one", "B one", "A two", "B two", "A split firstand second" }, Messages(page).Take(5));
			Assert.Equal("B three", Messages(page)[6]);
		}

		[Fact]
		public void ClipboardOpensAndAppendsToTheTab()
		{
			// B one and B three open a tab. Appending B two then puts it between them by time.
			App.Ui(() => Clipboard.SetText(B[0] + "\r\n" + B[2] + "\r\n"));
			App.Click("openFromClipboardToolStripMenuItem");
			LiveUlsEntriesPage page = App.Page;
			WaitForCount(page, 2);

			App.Ui(() => Clipboard.SetText(B[1]));
			App.Click("appendFromClipboardToolStripMenuItem");
			WaitForCount(page, 3);

			Assert.Equal(new[] { "B one", "B two", "B three" }, Messages(page));
		}

		[Fact]
		public void DroppedFileOpensAndRecentReopensIt()
		{
			string file = App.WriteLog("SRVD-20231213-1000.log", B);
			DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
			// Calls the tab control's drop handler directly with a file list, as a drag from
			// outside would.
			App.Call("mainTabControl_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
			WaitForCount(App.Page, 3);
			App.CloseAllTabs();

			// File > Recent is rebuilt as the File menu opens.
			App.Call("fileToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
			ToolStripMenuItem recent = (ToolStripMenuItem)App.Field("recentToolStripMenuItem");
			// Recent items are told apart by a Tag of "file:" followed by the full path.
			ToolStripItem item = App.Ui(() => recent.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == "file:" + file));
			App.Ui(() => item.PerformClick());

			LiveUlsEntriesPage page = App.Page;
			WaitForCount(page, 3);
			Assert.Equal(new[] { "B one", "B two", "B three" }, Messages(page));
		}

		[Fact]
		public void PauseHoldsNewEntriesBackAndStartCatchesUp()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));
			App.Click("pauseToolButton");
			Assert.True(page.Output.IsPaused);

			App.Call("OpenPumpInput", new FilePump(App.WriteLog("SRVB-20231213-1000.log", B)), false, null, true);
			App.WaitFor(() => page.Pump.EntryCollection.Count == 8);
			App.Settle();
			// While paused, the output keeps A's five entries though the pump holds all eight.
			// Start then lets the other three through.
			Assert.Equal(5, page.Output.EntryCollection.Count);

			App.Click("startToolButton");
			WaitForCount(page, 8);
		}

		[Fact]
		public void AbortLoadStopsTheViewGrowing()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));
			App.Click("abortLoadToolStripMenuItem");

			App.Call("OpenPumpInput", new FilePump(App.WriteLog("SRVB-20231213-1000.log", B)), false, null, true);
			// After Abort Load the appended file adds nothing. The three-second wait gives it time
			// to show otherwise.
			Thread.Sleep(3000);

			Assert.Equal(5, page.Pump.EntryCollection.Count);
			Assert.Equal(5, page.Output.EntryCollection.Count);
		}

		[Fact]
		public void SaveAsWritesAFileThatOpensWithTheSameEntries()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));
			// Each entry's ToString is compared before and after, so saving and reopening must
			// keep every field ToString shows.
			string[] lines = Fields(page, e => e.ToString());
			string saved = Path.Combine(Path.GetTempPath(), "ulsgump-tests", "saved.csv");
			App.Ui(() => page.Save(saved, SaveOption.All));

			EntryListPage reopened = App.Open(saved);

			Assert.Equal(lines, Fields(reopened, e => e.ToString()));
		}

		[Fact]
		public void ExportWritesJustTheSelectedEntries()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));
			// Row 3 is the error entry, so rows 1 and 4 are A two and A four.
			App.Ui(() => page.Viewer.SetSelection(new[] { 1, 4 }));
			string exported = Path.Combine(Path.GetTempPath(), "ulsgump-tests", "exported.log");
			App.Ui(() => page.Save(exported, SaveOption.Selection));

			EntryListPage reopened = App.Open(exported);

			Assert.Equal(new[] { "A two", "A four" }, Messages(reopened));
		}

		[Fact]
		public void RecordingWritesOutCsvAndOpensIt()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));
			App.Click("toolStripButtonStartRecording");
			App.Call("OpenPumpInput", new FilePump(App.WriteLog("SRVB-20231213-1000.log", B)), false, null, true);
			App.WaitFor(() => page.Pump.EntryCollection.Count == 8);

			// Only entries that arrived while recording are written, which are B's three and none
			// of A's. Stopping opens the recording in a new tab.
			App.Click("toolStripButtonStopRecording");

			EntryListPage recorded = (EntryListPage)App.Page;
			// The recorded file's name is read from the new page's composite pump, whose first
			// input is the FilePump.
			string file = ((FilePump)((CompositePump)recorded.Pump.Input).PumpInputs[0]).FileName;
			try
			{
				Assert.NotSame(page, recorded);
				// Backslashes become slashes so GetFileName splits Windows-style paths on any
				// platform.
				Assert.StartsWith("Out_", Path.GetFileName(file.Replace('\\', '/')));
				WaitForCount(recorded, 3);
				Assert.Equal(new[] { "B one", "B two", "B three" }, Messages(recorded));
				// B three's date and time survive the CSV round trip.
				Assert.Equal(new DateTime(2023, 12, 13, 10, 0, 5), recorded.Output.EntryCollection[2].Time);
			}
			finally
			{
				App.CloseAllTabs();
				File.Delete(file);
			}
		}

		[Fact]
		public void NullPumpOpensATabThatStaysEmptyAndDone()
		{
			App.Click("nullPumpToolStripMenuItem");
			LiveUlsEntriesPage page = App.Page;
			App.WaitFor(() => page.Pump.Input.IsDone);
			App.Settle();

			Assert.Equal(0, page.Output.EntryCollection.Count);
			// The null pump finishes with no entries and a progress of exactly 1.0.
			Assert.Equal(1.0, page.Output.Progress);
		}

		[Fact]
		public void RestartFiltersTheWholePumpAgainAfterTheFilterChanges()
		{
			EntryListPage page = App.Open(App.WriteLog("SRVA-20231213-1000.log", A));

			FilterGroup high = new FilterGroup();
			// Keeps only rows where Level equals High, which in A is A two alone. The empty
			// FilterGroup afterwards lets all five back.
			high.Add(new FieldFilter("High", Program.Gumplication.Columns.GetColumnByName("Level"), Program.Gumplication.FilterOperationFactoryCollection["Equals"].CreateFilterOperation("High")), Operand.Or);
			// The true argument makes the page filter the whole pump again, as the restored count
			// of five shows.
			App.Ui(() => page.ResetFilter(high, true));
			WaitForCount(page, 1);
			Assert.Equal("A two", Messages(page)[0]);

			App.Ui(() => page.ResetFilter(new FilterGroup(), true));
			WaitForCount(page, 5);
		}
	}
}
