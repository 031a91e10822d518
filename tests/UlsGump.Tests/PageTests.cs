/*
 * Drives the running main form through its menu handlers against small generated logs and checks
 * what each command does to the current tab page. A test opens a page with OpenTry or App.Open,
 * acts on it through App.Ui, App.Click and the private handlers that App.Call reaches, and ends
 * with App.CloseAllTabs so the next test starts with no tabs. Commands that show dialogs go
 * through Press, Answer and ClickWithDialog. The click is posted to the UI thread, the test waits
 * for the dialog and answers it there, then waits for the click to return. Descendants and Private
 * reach controls that dialogs and viewers keep to themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UlsGump.Tests
{
	/// <summary>
	/// What a tab page offers: each test runs through MainForm's own menu
	/// handlers on a page opened as File > Open opens it.
	/// </summary>
	public class PageTests
	{
		/// <summary>
		/// Two correlation ids. Rows 0, 1 and 4 of OpenTry carry Parent and rows 2 and 3 carry
		/// Child. Row 2's message names Parent, the only link between the two in the log.
		/// </summary>
		const string Parent = "1b2c3d4e-0000-4000-8000-000000000001";
		const string Child = "2a3b4c5d-0000-4000-8000-000000000002";

		/// <summary>Six entries in time order: two threads, a parent and a child correlation.</summary>
		static EntryListPage OpenTry(string name = "PAGE01-20231213-2313.log")
		{
			// By index: thread 0x0F3C and process demo.exe hold rows 0, 1 and 4, and thread 0x1D88
			// holds rows 2 and 3. Row 5 is alone in its thread and process and has no correlation.
			// "banana" appears in rows 1 and 4, and row 1 is the only Critical one. Times past
			// 23:13 run 05.12, 05.20, 06.01, 07.50, 08.00 and 09.00 seconds.
			return App.Open(App.WriteLog(name,
				App.Line("23:13:05.12", "demo.exe (0x1A2C)", "0x0F3C", "Web", "General", "ab01", "Medium", "Request started for /default.aspx", Parent),
				App.Line("23:13:05.20", "demo.exe (0x1A2C)", "0x0F3C", "Web", "Runtime", "cd02", "Critical", "System.InvalidOperationException: banana failed at Foo.Bar(Int32 x) at Foo.Baz()", Parent),
				App.Line("23:13:06.01", "timer.exe (0x0B10)", "0x1D88", "Timer", "Monitoring", "77a3", "Verbose", "Starting correlation from parent " + Parent, Child),
				App.Line("23:13:07.50", "timer.exe (0x0B10)", "0x1D88", "Timer", "Jobs", "c1d2", "High", "Job finished", Child),
				App.Line("23:13:08.00", "demo.exe (0x1A2C)", "0x0F3C", "Web", "General", "ab03", "Medium", "The banana is ripe", Parent),
				App.Line("23:13:09.00", "other.exe (0x2222)", "0x0AAA", "Misc", "General", "zz01", "Verbose", "Plain message")));
		}

		static T Private<T>(object owner, string field)
		{
			// Looks the field up on the owner's runtime type and casts its value. GetField returns
			// null for a wrong name, so a misspelt field ends in a NullReferenceException.
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static IEnumerable<T> Descendants<T>(Control control) where T : Control
		{
			// Walks depth first: a match is yielded before its own children, and children of
			// non-matching controls are still searched. The first result is therefore the earliest
			// match in Controls order. Callers run it inside App.Ui because it reads Controls.
			foreach (Control child in control.Controls)
			{
				if (child is T)
					yield return (T)child;
				foreach (T inner in Descendants<T>(child))
					yield return inner;
			}
		}

		static T OpenForm<T>(Func<T, bool> which = null) where T : Form
		{
			// Application.OpenForms is read on the UI thread. The result is the first visible form
			// of type T that passes the filter, or null while none is shown yet, which Answer
			// polls for.
			return App.Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f))));
		}

		/// <summary>
		/// Clicks a menu item without waiting for its handler, which may show modal dialogs;
		/// the result tells when the handler has returned.
		/// </summary>
		static Func<bool> Press(string item)
		{
			// BeginInvoke only queues the click, so Press returns at once even when the handler
			// blocks in ShowDialog. done turns true only after PerformClick comes back, that is,
			// after the dialogs the handler showed have closed.
			bool done = false;
			App.Form.BeginInvoke(new Action(() => { ((ToolStripItem)App.Field(item)).PerformClick(); done = true; }));
			return () => done;
		}

		/// <summary>
		/// Waits for a dialog and answers it on the UI thread, where the dialog's own message
		/// loop runs the call.
		/// </summary>
		static void Answer<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
		{
			T dialog = null;
			// Assigning inside the condition keeps the very form that satisfied it.
			App.WaitFor(() => (dialog = OpenForm(which)) != null);
			// Setting DialogResult inside the answer closes a modal dialog and hands that result
			// back to the waiting handler.
			App.Ui(() => answer(dialog));
		}

		static void ClickWithDialog<T>(string item, Action<T> answer, Func<T, bool> which = null) where T : Form
		{
			// The click must be queued before waiting for the dialog. The handler is awaited last,
			// so the test does not go on while the handler is still using the answer.
			Func<bool> done = Press(item);
			Answer(answer, which);
			App.WaitFor(done);
		}

		/// <summary>Opens a top menu as a user does, which sets which of its items are enabled.</summary>
		static void OpenMenu(string handler)
		{
			App.Call(handler, null, EventArgs.Empty);
		}

		static List<UlsEntry> Entries(EntryCollection entries)
		{
			// Copies the collection by index into a list so LINQ can run over it. The count is
			// read once, so entries added meanwhile are left out.
			return Enumerable.Range(0, entries.Count).Select(i => entries[i]).ToList();
		}

		/// <summary>Mono's message box is a form of its own; its text is in a private field.</summary>
		static bool IsMessageBox(Form form)
		{
			// Matches on the runtime type's name only, so any form whose class is named
			// MessageBoxForm counts.
			return form.GetType().Name == "MessageBoxForm";
		}

		static string MessageBoxText(Form form)
		{
			// Takes the first non-null string field longer than 20 characters, in the order
			// reflection lists the fields. A message of 20 characters or fewer yields null.
			return form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form))
				.FirstOrDefault(s => s != null && s.Length > 20);
		}

		static void Focus(EntryListPage page)
		{
			// The bookmark and copy tests call this first, so the commands they click act on the
			// list with the focus.
			App.Ui(() => page.Viewer.SafeListView.Focus());
		}

		[Fact]
		public void ListIsColouredAndSelectingFillsTheDetailPaneTheViewerAndTheTimeDelta()
		{
			EntryListPage page = OpenTry();
			ListView list = page.Viewer.SafeListView;

			Assert.Equal(6, App.Ui(() => page.Viewer.CurrentlyDisplayedCount));
			Color plain = App.Ui(() => list.Items[0].SubItems[0].BackColor);
			Color critical = App.Ui(() => list.Items[1].SubItems[0].BackColor);
			// Row 0 is Medium and row 1 is Critical. Only the first cell's back colour is
			// compared, so any colouring that tells the two apart passes.
			Assert.NotEqual(plain, critical);

			EntryViewerControl detail = (EntryViewerControl)App.Field("entryViewer");
			// panes[0] holds the entry text and panes[1] the exception frames, and buttons[1] is
			// the Exception page's button. These indices follow the order the controls sit in the
			// viewer.
			List<SelectedRichEdit> panes = App.Ui(() => Descendants<SelectedRichEdit>(detail).ToList());
			List<RadioButton> buttons = App.Ui(() => Descendants<RadioButton>(detail).ToList());

			App.Ui(() => { page.SelectedIndex = 4; });
			Assert.Contains("The banana is ripe", App.Ui(() => panes[0].Text));
			Assert.Contains("Thread: 0x0F3C", App.Ui(() => panes[0].Text));
			// Row 4 has no exception text, so the Exception page stays disabled.
			Assert.False(App.Ui(() => buttons[1].Enabled));

			// An exception message enables the Exception page, one frame a line.
			App.Ui(() => { page.SelectedIndex = 1; });
			Assert.True(App.Ui(() => buttons[1].Enabled));
			// The message is broken before each " at " into lines, with frames indented by three
			// spaces. Splitting on both newline forms lets the check pass whichever one the pane
			// uses.
			Assert.Equal(new[] { "System.InvalidOperationException: banana failed", "   at Foo.Bar(Int32 x)", "   at Foo.Baz()" },
				App.Ui(() => panes[1].Text).Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
			// The status bar updates later, so this polls until it reads Current Line:1, matching
			// SelectedIndex 1.
			App.WaitFor(() => App.Ui(() => ((ToolStripItem)App.Field("currentLineStatusBar")).Text) == "Current Line:1", 5);

			// Double-click opens the pop-up viewer on the selected entry.
			App.Ui(() => typeof(EntryListViewerControl).GetMethod("FireDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page.Viewer, null));
			UlsEntryViewerForm viewer = OpenForm<UlsEntryViewerForm>();
			// The title carries the selected entry's TimeString, which ties the viewer to row 1.
			Assert.Equal("ULS Entry - " + App.Ui(() => page.SelectedUlsEntry.TimeString), App.Ui(() => viewer.Text));
			App.Ui(() => viewer.Close());

			// Two rows selected: the time between them in the status bar.
			App.Ui(() => page.Viewer.SetSelection(new[] { 0, 3 }));
			// Row 0 is at 23:13:05.12 and row 3 at 23:13:07.50, so the delta is 2.38 seconds,
			// shown as 0:00:02.380.
			App.WaitFor(() => App.Ui(() => App.Form.StatusBarExtraInfo) == "Time delta:0:00:02.380", 5);

			App.CloseAllTabs();
		}

		[Fact]
		public void TabsNewNextCloseClearAndColours()
		{
			EntryListPage first = OpenTry();
			// Row 2 is selected so the new tab can be checked to open on it.
			App.Ui(() => { first.SelectedIndex = 2; });

			// New Tab: the same source in a second tab of the same colour, with a filter of its own,
			// on the entry that was selected.
			OpenMenu("windowToolStripMenuItem_DropDownOpening");
			App.Click("newTabToolStripMenuItem");
			EntryListPage second = (EntryListPage)App.Page;
			Assert.NotSame(first, second);
			// Both tabs read the same Pump, so the entries are loaded once; the filter group is
			// the tab's own.
			Assert.Same(first.Pump, second.Pump);
			Assert.Equal(first.TabColor, second.TabColor);
			Assert.NotSame(first.Output.FilterGroup, second.Output.FilterGroup);
			// The new tab selects row 2 only after it fills, so this waits rather than asserts.
			App.WaitFor(() => App.Ui(() => second.SelectedIndex) == 2);
			Assert.Equal(6, App.Ui(() => second.Viewer.CurrentlyDisplayedCount));

			// Next and previous wrap around.
			OpenMenu("windowToolStripMenuItem_DropDownOpening");
			// With two tabs and the second current, Next wraps to the first and Previous wraps
			// back to the second.
			App.Click("nextTabToolStripMenuItem");
			Assert.Same(first, App.Page);
			App.Click("previousTabToolStripMenuItem");
			Assert.Same(second, App.Page);

			// Clear empties only the current tab.
			App.Click("clearPageToolStripMenuItem");
			// The first tab shares the pump yet keeps its six entries, since Clear empties only
			// the second tab's output.
			App.WaitFor(() => App.Ui(() => second.Viewer.CurrentlyDisplayedCount) == 0);
			Assert.Equal(6, first.Output.EntryCollection.Count);

			// Closing the selected last tab leaves the other one current.
			App.Click("closeTabToolbarButton");
			Assert.Equal(1, App.Ui(() => App.Form.MainTab.TabCount));
			Assert.Same(first, App.Page);

			// Another source gets a colour of its own.
			EntryListPage other = OpenTry("PAGE02-20231213-2313.log");
			// PAGE02 is a different file from PAGE01, so its page gets a different colour.
			Assert.NotEqual(first.TabColor, other.TabColor);

			App.CloseAllTabs();
		}

		[Fact]
		public void SortEntriesOrdersAnAppendedEarlierFile()
		{
			EntryListPage page = OpenTry();
			// Uses the same call as PumpTests, where the added file joins the current tab rather
			// than opening a new one.
			App.Call("OpenPumpInput", new FilePump(App.WriteLog("PAGE03-20231213-2300.log",
				App.Line("23:00:01.00", "early.exe (0x1)", "0x0001", "Early", "General", "ea01", "Medium", "early one"),
				App.Line("23:00:02.00", "early.exe (0x1)", "0x0001", "Early", "General", "ea02", "Medium", "early two"))), false, null, true);
			// Six entries plus the two early ones make eight.
			App.WaitFor(() => page.Pump.EntryCollection.Count == 8);
			App.Settle();
			// True when each pump entry's Time is no later than the next. The 23:00 entries sit
			// after the 23:13 ones until sorted, so this is false first.
			Func<bool> pumpInOrder = () => { List<UlsEntry> all = Entries(page.Pump.EntryCollection); return all.Zip(all.Skip(1), (a, b) => a.Time <= b.Time).All(x => x); };
			Assert.False(pumpInOrder());

			App.Click("sortEntriesToolStripMenuItem");
			Assert.True(pumpInOrder());
			App.WaitFor(() => App.Ui(() => page.Viewer.CurrentlyDisplayedCount) == 8);
			// After sorting, the page is refilled, so output row 0 is the 23:00:01 entry. The page
			// is also left running, not paused.
			Assert.Equal("early one", App.Ui(() => page.Output.EntryCollection[0].Message));
			Assert.False(App.Ui(() => page.IsPaused));

			App.CloseAllTabs();
		}

		[Fact]
		public void ZoomScalesTheListAndSmartHighlightFollowsTheToggle()
		{
			EntryListPage page = OpenTry();
			ToolStripComboBox zoom = (ToolStripComboBox)App.Field("zoomCombo");
			float normal = App.Ui(() => page.Viewer.SafeListView.Font.Size);
			Assert.True(App.Ui(() => zoom.Enabled));

			App.Ui(() => { zoom.Text = "200%"; });
			// The third argument is the decimal precision. 200% must give twice the font size to
			// two places, and 100% restores the size read before zooming.
			Assert.Equal(normal * 2, App.Ui(() => page.Viewer.SafeListView.Font.Size), 2);
			App.Ui(() => { zoom.Text = "100%"; });
			Assert.Equal(normal, App.Ui(() => page.Viewer.SafeListView.Font.Size), 2);

			App.Click("smartHighlightButton");
			// Turning smart highlight on sets a method other than None on the current page.
			Assert.NotEqual(SmartHighlightMethod.None, App.Ui(() => page.SmartHighlightMethod));
			// A page opened while it is on gets it too.
			EntryListPage later = OpenTry("PAGE02-20231213-2313.log");
			// later is opened after the toggle yet gets the same method. Turning the toggle off
			// then clears it on both pages.
			Assert.Equal(App.Ui(() => page.SmartHighlightMethod), App.Ui(() => later.SmartHighlightMethod));
			App.Click("smartHighlightButton");
			Assert.Equal(SmartHighlightMethod.None, App.Ui(() => page.SmartHighlightMethod));
			Assert.Equal(SmartHighlightMethod.None, App.Ui(() => later.SmartHighlightMethod));

			App.CloseAllTabs();
		}

		[Fact]
		public void CorrelationTreeShowsTheChildUnderItsParentAndFiltersBySubtree()
		{
			EntryListPage page = OpenTry();
			// The tree is a private field of the viewer, so it is read by reflection.
			TreeView tree = Private<TreeView>(page.Viewer, "correlationTreeView");

			App.Click("toolStripButtonToggleTreeView");
			Assert.True(App.Ui(() => page.Viewer.IsTreeViewVisible));
			TreeNode root = App.Ui(() => tree.Nodes[0]);
			Assert.Equal("Available Correlations", App.Ui(() => root.Text));
			// Single fails unless the root has exactly one node, so Child must be nested under
			// Parent rather than sit beside it.
			TreeNode parent = App.Ui(() => root.Nodes.Cast<TreeNode>().Single());
			Assert.Equal(Parent, App.Ui(() => parent.Text));
			Assert.Equal(Child, App.Ui(() => parent.Nodes.Cast<TreeNode>().Single().Text));

			// Selecting the parent shows the entries of both correlations.
			App.Ui(() => { tree.SelectedNode = parent; });
			// Rows 0, 1 and 4 carry Parent and rows 2 and 3 carry Child, which makes five rows.
			// Row 5 has no correlation and drops out.
			App.WaitFor(() => App.Ui(() => page.Viewer.CurrentlyDisplayedCount) == 5);

			App.Click("toolStripButtonToggleTreeView");
			Assert.False(App.Ui(() => page.Viewer.IsTreeViewVisible));
			App.CloseAllTabs();
		}

		[Fact]
		public void StaticGroupingByLevelMakesOneGroupPerLevelFromAllOrFromManySelected()
		{
			EntryListPage page = OpenTry();
			ClickWithDialog<ColumnChooserDialog>("groupFromAllEntriesToolStripMenuItem", dialog =>
			{
				ListBox columns = Descendants<ListBox>(dialog).Single();
				columns.SelectedItem = Program.Gumplication.Columns.GetColumnByName("Level");
				dialog.DialogResult = DialogResult.OK;
			});
			// The grouping opens as the new current page with the source page's tab colour.
			GumpPages.GroupedGumpPage grouped = (GumpPages.GroupedGumpPage)App.Ui(() => App.Form.CurrentGump);
			Assert.Equal("Static Grouping", App.Ui(() => grouped.Text));
			Assert.Equal(page.TabColor, grouped.TabColor);
			ListView list = Private<ListView>(grouped, "listView");
			App.WaitFor(() => App.Ui(() => list.Items.Count) == 6);
			// Groups come in the order their level first appears: Medium (rows 0 and 4), Critical
			// (1), Verbose (2 and 5), High (3).
			Assert.Equal(new[] { "Medium:2", "Critical:1", "Verbose:2", "High:1" },
				App.Ui(() => list.Groups.Cast<ListViewGroup>().Select(g => g.Header + ":" + g.Items.Count).ToArray()));
			App.CloseAllTabs();

			// From Selected with more than 1000 rows: the warning is answered Yes, and the
			// progress of the grouping is counted against the selection.
			string[] lines = Enumerable.Range(0, 1500).Select(i => App.Line("23:13:05." + (i % 100).ToString("00"), "demo.exe (0x1A2C)", "0x0F3C", "Web", "General", "ab01", i % 3 == 0 ? "High" : "Medium", "entry " + i)).ToArray();
			EntryListPage big = App.Open(App.WriteLog("PAGE04-20231213-2313.log", lines));
			App.Ui(() => big.Viewer.SetSelection(Enumerable.Range(0, 1500).ToArray()));
			Assert.Equal(1500, App.Ui(() => big.SelectionCount));
			// Press returns at once, so the two dialogs the handler shows in turn can be answered
			// one after the other before waiting for it.
			Func<bool> grouped2 = Press("groupFromSelectedToolStripMenuItem");
			// Button texts may carry mnemonic ampersands, which are stripped before comparing with
			// Yes.
			Answer<Form>(box => Descendants<Button>(box).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(), IsMessageBox);
			Answer<ColumnChooserDialog>(chooser =>
			{
				Descendants<ListBox>(chooser).Single().SelectedItem = Program.Gumplication.Columns.GetColumnByName("Level");
				chooser.DialogResult = DialogResult.OK;
			});
			App.WaitFor(grouped2);
			App.WaitFor(() => App.Ui(() => App.Form.CurrentGump is GumpPages.GroupedGumpPage));
			ListView bigList = Private<ListView>(App.Ui(() => App.Form.CurrentGump), "listView");
			App.WaitFor(() => App.Ui(() => bigList.Items.Count) == 1500);
			Assert.Equal(new[] { "High:500", "Medium:1000" },
				App.Ui(() => bigList.Groups.Cast<ListViewGroup>().Select(g => g.Header + ":" + g.Items.Count).ToArray()));
			App.CloseAllTabs();
		}

		[Fact]
		public void ChooseColumnsHidesAndShowsAColumn()
		{
			EntryListPage page = OpenTry();
			// A hidden column is told apart by a width of zero, since it stays in ExistingColumns.
			Func<int> processWidth = () => App.Ui(() => page.Viewer.ExistingColumns["Process"].Width);
			Assert.NotEqual(0, processWidth());

			Action<ColumnChooserForm, bool> setProcess = (form, visible) =>
			{
				CheckedListBox columns = Descendants<CheckedListBox>(form).Single();
				// Finds Process by its display text, selects and unchecks it, then confirms with
				// the OK button.
				int index = columns.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "Process");
				columns.SelectedIndex = index;
				columns.SetItemChecked(index, visible);
				Descendants<Button>(form).Single(b => b.DialogResult == DialogResult.OK).PerformClick();
			};
			try
			{
				ClickWithDialog<ColumnChooserForm>("chooseColumnToolStripMenuItem", form => setProcess(form, false));
				Assert.Equal(0, processWidth());
			}
			finally
			{
				// The column is shown again even if the first assert fails, so later tests still
				// see Process.
				ClickWithDialog<ColumnChooserForm>("chooseColumnToolStripMenuItem", form => setProcess(form, true));
			}
			Assert.NotEqual(0, processWidth());
			App.CloseAllTabs();
		}

		[Fact]
		public void FindSelectsTheFirstMatchThenTheNextAndSaysWhenNoneMatches()
		{
			EntryListPage page = OpenTry();
			App.Ui(() => { page.SelectedIndex = 5; });

			App.Click("findToolStripMenuItem");
			SearchPhraseForm find = OpenForm<SearchPhraseForm>();
			App.Ui(() => { find.SearchFor = "banana"; });
			App.Ui(() => Descendants<Button>(find).Single(b => b.Text == "&Find Next").PerformClick());
			// From row 5 the search wraps to row 1, the first "banana" row, and the find box
			// hides.
			Assert.Equal(1, App.Ui(() => page.SelectedIndex));
			Assert.False(App.Ui(() => find.Visible));

			App.Click("findAgainToolStripMenuItem");
			// Find Again moves on to row 4, then wraps back to row 1. Find Previous then goes from
			// row 1 back to row 4, wrapping backwards.
			Assert.Equal(4, App.Ui(() => page.SelectedIndex));
			App.Click("findAgainToolStripMenuItem");
			Assert.Equal(1, App.Ui(() => page.SelectedIndex));
			App.Click("findPreviousToolStripMenuItem");
			Assert.Equal(4, App.Ui(() => page.SelectedIndex));

			App.Click("findToolStripMenuItem");
			find = OpenForm<SearchPhraseForm>();
			App.Ui(() => { find.SearchFor = "kiwi"; });
			string said = null;
			// The click is posted rather than run through App.Ui, because on no match the handler
			// shows a modal message box and does not return until it closes.
			App.Form.BeginInvoke(new Action(() => Descendants<Button>(find).Single(b => b.Text == "&Find Next").PerformClick()));
			Form box = null;
			App.WaitFor(() => (box = OpenForm<Form>(IsMessageBox)) != null);
			said = App.Ui(() => MessageBoxText(box));
			App.Ui(() => box.Close());
			Assert.Contains("The following specified text was not found", said);
			Assert.Contains("kiwi", said);
			// A failed search leaves the selection on row 4.
			Assert.Equal(4, App.Ui(() => page.SelectedIndex));

			App.CloseAllTabs();
		}

		[Fact]
		public void GoToTimeSelectsTheNearestEntry()
		{
			EntryListPage page = OpenTry();
			Action<string, int> goTo = (time, expected) =>
			{
				ClickWithDialog<GotoTimeForm>("gotoToolStripMenuItem", form =>
				{
					Descendants<TextBox>(form).Single().Text = time;
					form.DialogResult = DialogResult.OK;
				});
				Assert.Equal(expected, App.Ui(() => page.SelectedIndex));
			};
			// The nearest entry wins, not the next one. 07.60 is 0.10 s after row 3 (07.50) and
			// 0.40 s before row 4 (08.00), so row 3; 07.90 is 0.10 s before row 4, so row 4. Times
			// before the first row give row 0 and times after the last give row 5.
			goTo("12/13/2023 23:13:07.60", 3);
			goTo("12/13/2023 23:13:07.90", 4);
			goTo("12/13/2023 23:13:05.12", 0);
			goTo("12/13/2023 22:00:00.00", 0);
			goTo("12/13/2023 23:59:00.00", 5);

			// The dialog opens on the selected entry's time, so OK stays on it.
			App.Ui(() => { page.SelectedIndex = 2; });
			ClickWithDialog<GotoTimeForm>("gotoToolStripMenuItem", form =>
			{
				Assert.Equal("12/13/2023 23:13:06.01", Descendants<TextBox>(form).Single().Text);
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal(2, App.Ui(() => page.SelectedIndex));
			App.CloseAllTabs();
		}

		[Fact]
		public void NextAndPreviousEntryOfTheSameThreadProcessAndCorrelation()
		{
			EntryListPage page = OpenTry();
			App.Ui(() => { page.SelectedIndex = 0; });
			OpenMenu("editToolStripMenuItem_DropDownOpening");
			Func<string, int> step = item => { App.Click(item); return App.Ui(() => page.SelectedIndex); };

			// From row 0, thread 0x0F3C steps to row 1, then row 4, then wraps to row 0, and
			// previous wraps from row 0 to row 4.
			Assert.Equal(1, step("nextSameThreadToolStripMenuItem"));
			Assert.Equal(4, step("nextSameThreadToolStripMenuItem"));
			Assert.Equal(0, step("nextSameThreadToolStripMenuItem"));
			Assert.Equal(4, step("prevSameThreadToolStripMenuItem"));
			// From row 4, the last demo.exe row, next in the process wraps to row 0. Next in
			// Parent's correlation then gives row 1, and previous in the process steps back to row
			// 0.
			Assert.Equal(0, step("nextSameProcessToolStripMenuItem"));
			Assert.Equal(1, step("nextSameCorrelationIDToolStripMenuItem"));
			Assert.Equal(0, step("prevSameProcessToolStripMenuItem"));
			App.Ui(() => { page.SelectedIndex = 2; });
			// Row 2 shares Child with row 3 only, so next goes to row 3 and previous back to row
			// 2.
			Assert.Equal(3, step("nextSameCorrelationIDToolStripMenuItem"));
			Assert.Equal(2, step("prevSameCorrelationIDToolStripMenuItem"));
			// The only entry of its thread stays selected.
			App.Ui(() => { page.SelectedIndex = 5; });
			Assert.Equal(5, step("nextSameThreadToolStripMenuItem"));
			App.CloseAllTabs();
		}

		[Fact]
		public void BookmarksToggleAndSurviveF2RoundTripsUntilCleared()
		{
			EntryListPage page = OpenTry();
			Focus(page);
			Func<string, int> step = item => { App.Click(item); return App.Ui(() => page.SelectedIndex); };

			App.Ui(() => { page.SelectedIndex = 1; });
			OpenMenu("editToolStripMenuItem_DropDownOpening");
			// The toggle acts on the selected row, so this bookmarks row 1 and then row 3.
			App.Click("bookmarkToolStripMenuItem");
			App.Ui(() => { page.SelectedIndex = 3; });
			App.Click("bookmarkToolStripMenuItem");
			App.Ui(() => { page.SelectedIndex = 0; });
			Assert.Equal(new[] { false, true, false, true, false, false }, Entries(page.Output.EntryCollection).Select(e => e.IsBookmarked).ToArray());
			// A bookmarked row shows the bookmark icon, which is not blank.
			ListView list = page.Viewer.SafeListView;
			// For rows 0 to 3, image index 0 is the bookmark icon and -1 means no image.
			Assert.Equal(new[] { -1, 0, -1, 0 }, App.Ui(() => Enumerable.Range(0, 4).Select(i => list.Items[i].ImageIndex).ToArray()));
			Color icon = App.Ui(() => ((Bitmap)list.SmallImageList.Images[0]).GetPixel(8, 8));
			// Pixel 8,8 of the icon must be opaque and not white.
			Assert.True(icon.A == 255 && icon.ToArgb() != Color.White.ToArgb(), icon.ToString());

			// From row 0, with bookmarks on rows 1 and 3, next goes to row 1, then row 3, then
			// wraps to row 1. Previous from row 1 wraps to row 3, then returns to row 1.
			Assert.Equal(1, step("nextBookmarkToolStripMenuItem"));
			Assert.Equal(3, step("nextBookmarkToolStripMenuItem"));
			Assert.Equal(1, step("nextBookmarkToolStripMenuItem"));
			Assert.Equal(3, step("previousBookmarkToolStripMenuItem"));
			Assert.Equal(1, step("previousBookmarkToolStripMenuItem"));

			// Toggling again removes one; clearing removes the rest.
			App.Click("bookmarkToolStripMenuItem");
			Assert.Equal(3, step("nextBookmarkToolStripMenuItem"));
			Assert.Equal(3, step("nextBookmarkToolStripMenuItem"));
			App.Click("clearBookmarksToolStripMenuItem");
			Assert.DoesNotContain(Entries(page.Output.EntryCollection), e => e.IsBookmarked);
			Assert.Equal(3, step("nextBookmarkToolStripMenuItem"));
			App.CloseAllTabs();
		}

		[Fact]
		public void CopyPutsTheSelectedEntriesOnTheClipboardAsTabSeparatedLines()
		{
			EntryListPage page = OpenTry();
			Focus(page);
			App.Ui(() => page.Viewer.SetSelection(new[] { 0, 3 }));
			OpenMenu("editToolStripMenuItem_DropDownOpening");
			App.Click("copyToolStripMenuItem");
			// Each row is its fields in column order joined by tabs, with the date before the
			// time. A newline follows every row, the last included.
			Assert.Equal(
				"12/13/2023 23:13:05.12\tdemo.exe (0x1A2C)\t0x0F3C\tWeb\tGeneral\tab01\tMedium\tRequest started for /default.aspx\t" + Parent + Environment.NewLine +
				"12/13/2023 23:13:07.50\ttimer.exe (0x0B10)\t0x1D88\tTimer\tJobs\tc1d2\tHigh\tJob finished\t" + Child + Environment.NewLine,
				App.Ui(() => Clipboard.GetText()));
			App.CloseAllTabs();
		}

		[Fact]
		public void AListCutShortByItsOutputShowsItsRowsFromTheTop()
		{
			// What a new page by an item goes through: it is filled unrestricted, then refiltered.
			EntryListPage page = OpenTry();
			// Restricting to process demo.exe and restarting leaves rows 0, 1 and 4, three rows,
			// and the list must then show its top row.
			App.Ui(() => { page.Output.FilterGroup.Restrict("demo.exe (0x1A2C)", Program.Gumplication.Columns.GetColumnByName("Process")); page.Output.Restart(); });
			App.WaitFor(() => App.Ui(() => page.Viewer.CurrentlyDisplayedCount) == 3);
			Assert.Equal(0, App.Ui(() => page.Viewer.SafeListView.TopItem.Index));
			App.CloseAllTabs();
		}

		[Fact]
		public void BookmarksSetFromOutsideShowAfterThePagesRefresh()
		{
			EntryListPage page = OpenTry();
			ListView list = page.Viewer.SafeListView;
			Assert.Equal(-1, App.Ui(() => list.Items[1].ImageIndex));
			// What the notification list's Bookmark & Clear does.
			App.Ui(() => { page.Output.EntryCollection[1].IsBookmarked = true; page.Refresh(); });
			Assert.Equal(0, App.Ui(() => list.Items[1].ImageIndex));
			App.CloseAllTabs();
		}

		[Fact]
		public void ZoomingOutKeepsTheListFillingThePage()
		{
			EntryListPage page = OpenTry();
			Size size = App.Ui(() => page.Viewer.SafeListView.Size);
			App.Ui(() => { ((ToolStripComboBox)App.Field("zoomCombo")).Text = "25%"; });
			// At 25% the font shrinks but the list keeps the size it had at 100%.
			Assert.Equal(size, App.Ui(() => page.Viewer.SafeListView.Size));
			// A new tab, still empty, is zoomed from the combo's old text first.
			OpenMenu("windowToolStripMenuItem_DropDownOpening");
			App.Click("newTabToolStripMenuItem");
			App.CloseAllTabs();
		}
	}
}
