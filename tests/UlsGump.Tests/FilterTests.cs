/*
 * Drives the program's filter and colour-rule features through its own menu items, toolbar
 * buttons, dialogs and private handlers, then checks which entries or cell colours the open page
 * shows. Every test opens the same eight-entry log through OpenLog and changes a filter or format.
 * It then waits with WaitRefiltered for the pump output to finish and reads the result with Shown
 * or CellBack. Saved files, the toolbar lists and the global colour rules persist into later
 * tests, so each test restores what it touched in finally and closes all tabs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UlsGump.Column;
using Xunit;

namespace UlsGump.Tests
{
	/// <summary>
	/// The filter and colour-rule jobs: the filter dialog, saved filters, level buttons, restrict by
	/// entry, time range, quick filters, the format editor, saved formats and quick formatting.
	/// </summary>
	public class FilterTests
	{
		/// <summary>
		/// Eight entries one second apart, with event ids aa01 to aa08 in order. The levels cover
		/// every level button. The timer process appears only in aa02 and aa05, which are also the
		/// only Timer category rows, and General is the category of aa01, aa06 and aa08.
		/// </summary>
		static EntryListPage OpenLog()
		{
			return App.Open(App.WriteLog("FLTEST-20231213-2313.log",
				App.Line("23:13:01.00", "w3wp.exe (0x1A2B)", "0x0010", "SharePoint Foundation", "General", "aa01", "Medium", "first medium"),
				App.Line("23:13:02.00", "OWSTIMER.EXE (0x0C0C)", "0x0011", "SharePoint Foundation", "Timer", "aa02", "Critical", "timer critical"),
				App.Line("23:13:03.00", "w3wp.exe (0x1A2B)", "0x0010", "SharePoint Foundation", "Runtime", "aa03", "Verbose", "verbose detail"),
				App.Line("23:13:04.00", "w3wp.exe (0x1A2B)", "0x0012", "SharePoint Server", "Runtime", "aa04", "High", "high message"),
				App.Line("23:13:05.00", "OWSTIMER.EXE (0x0C0C)", "0x0011", "SharePoint Foundation", "Timer", "aa05", "Unexpected", "unexpected thing"),
				App.Line("23:13:06.00", "w3wp.exe (0x1A2B)", "0x0010", "SharePoint Foundation", "General", "aa06", "Exception", "web exception"),
				App.Line("23:13:07.00", "powershell.exe (0x0D0D)", "0x0013", "SharePoint Foundation", "Topology", "aa07", "VerboseEx", "verboseex detail"),
				App.Line("23:13:08.00", "w3wp.exe (0x1A2B)", "0x0010", "SharePoint Foundation", "General", "aa08", "Medium", "last medium")));
		}

		/// <summary>The given field of every entry the page shows, in order.</summary>
		static string[] Shown(LiveUlsEntriesPage page, string column)
		{
			// Looks the column up by name and reads each entry's field through it, giving for
			// example the levels in display order.
			return App.Ui(() =>
			{
				UlsColumn col = Program.Gumplication.Columns.GetColumnByName(column);
				EntryCollection entries = page.Output.EntryCollection;
				return Enumerable.Range(0, entries.Count).Select(i => entries[i].GetField(col)).ToArray();
			});
		}

		/// <summary>
		/// Progress reaching 1.0 means the filtering pass has ended; Settle then gives the list
		/// time to redraw before its rows or cells are read.
		/// </summary>
		static void WaitRefiltered(LiveUlsEntriesPage page)
		{
			App.WaitFor(() => page.Output.Progress >= 1.0);
			App.Settle();
		}

		/// <summary>The back colour the list draws for the given column of a row.</summary>
		static Color CellBack(EntryListPage page, int row, string column)
		{
			return App.Ui(() =>
			{
				ListView list = page.Viewer.SafeListView;
				// The column's position in the list is found through the UlsColumn that each
				// header carries in its Tag.
				int index = list.Columns.Cast<ColumnHeader>().First(c => ((UlsColumn)c.Tag).Name == column).Index;
				return list.Items[row].SubItems[index].BackColor;
			});
		}

		static T Private<T>(object owner, string field)
		{
			// Reads a private instance field by name, in the same way as Member in AddinTests.
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static void SelectInList(string combo, string name)
		{
			App.Ui(() =>
			{
				ToolStripComboBox box = (ToolStripComboBox)App.Field(combo);
				// Setting SelectedIndex is enough to apply the named item. If the name is not
				// listed, IndexOf returns -1 and the selection is cleared instead.
				box.SelectedIndex = box.Items.IndexOf(name);
			});
		}

		[Fact]
		public void ModifyFilterAppliesTheGridsRowsAndClearFiltersBringsAllBack()
		{
			EntryListPage page = OpenLog();
			try
			{
				// Two rounds: a level that matches one entry and a level that matches none. After
				// each round, clearing the filters must bring back all 8 entries.
				foreach (string level in new[] { "Critical", "NoSuchLevel" })
				{
					// What the user types into the grid's new row, pushed cell by cell as the grid does.
					FilterGroup group = App.Ui(() =>
					{
						using (FilterForm form = new FilterForm())
						{
							// The grid works on a copy of the page's filter, so typing in it does
							// not change the page until ResetFilter applies the result.
							form.FilterGridControl.FilterGroup = page.GetFilter().Clone() as FilterGroup;
							form.NewPageOptionEnabled = false;
							form.RestartFiltering = true;
							DataGridView grid = Private<DataGridView>(form.FilterGridControl, "grid");
							// Writing into the new row's first cell creates row 0, which is why
							// the next two writes address row 0.
							grid.Rows[grid.NewRowIndex].Cells[0].Value = "Level";
							grid.Rows[0].Cells[1].Value = "Equals";
							grid.Rows[0].Cells[2].Value = level;
							return form.FilterGridControl.FilterGroup;
						}
					});
					// UpdateFilterGroupByLevelFilter is run on the edited group before the group
					// replaces the page's filter.
					App.Call("UpdateFilterGroupByLevelFilter", group);
					App.Ui(() => page.ResetFilter(group, true));
					WaitRefiltered(page);

					if (level == "Critical")
						Assert.Equal(new[] { "Critical" }, Shown(page, "Level"));
					else
						Assert.Empty(Shown(page, "Level"));

					// toolStripMenuItem1 is the item that clears the page's filters; afterwards
					// all 8 entries must be shown.
					App.Click("toolStripMenuItem1");
					WaitRefiltered(page);
					Assert.Equal(8, Shown(page, "Level").Length);
				}
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void ChoosingASavedFilterInTheToolbarListAppliesIt()
		{
			string file = Path.Combine(Config.MyGumpDirectory, "fltest-only-critical.ulsfilter");
			// Two Or'ed containers, Level Critical or Level Assert. The log has no Assert entry,
			// so only aa02 stays.
			File.WriteAllText(file, "<FilterFile><FilterGroup>" +
				"<FilterContainer Operand=\"Or\"><FieldFilter Column=\"Level\" Operation=\"Equals\" Text=\"Critical\" /></FilterContainer>" +
				"<FilterContainer Operand=\"Or\"><FieldFilter Column=\"Level\" Operation=\"Equals\" Text=\"Assert\" /></FilterContainer>" +
				"</FilterGroup></FilterFile>");
			EntryListPage page = OpenLog();
			try
			{
				// GetListing refills the toolbar list, so the new file is in it before it is
				// selected.
				App.Call("GetListing", App.Field("toolStripSelectFilter"), "ulsfilter");
				SelectInList("toolStripSelectFilter", "fltest-only-critical");
				WaitRefiltered(page);

				Assert.Equal(new[] { "aa02" }, Shown(page, "EventID"));
			}
			finally
			{
				File.Delete(file);
				// A filter chosen in the list also applies to every tab opened later.
				App.Ui(() => ((ToolStripComboBox)App.Field("toolStripSelectFilter")).SelectedIndex = -1);
				App.Call("GetListing", App.Field("toolStripSelectFilter"), "ulsfilter");
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void TurningOffTheVerboseButtonHidesVerboseEntries()
		{
			EntryListPage page = OpenLog();
			try
			{
				// The first click turns the Verbose level off. Only the exact Verbose entry goes
				// and VerboseEx stays, so 7 levels remain.
				App.Click("toolStripButtonFltVerbose");
				WaitRefiltered(page);
				Assert.Equal(new[] { "Medium", "Critical", "High", "Unexpected", "Exception", "VerboseEx", "Medium" }, Shown(page, "Level"));

				// The second click turns Verbose back on.
				App.Click("toolStripButtonFltVerbose");
				WaitRefiltered(page);
				Assert.Contains("Verbose", Shown(page, "Level"));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void ShowErrorsOnlyLeavesTheErrorLevelsAndLaterRestrictionsNarrowThem()
		{
			EntryListPage page = OpenLog();
			try
			{
				// Only Critical, Unexpected and Exception stay; Medium, Verbose, High and
				// VerboseEx are removed.
				App.Click("showErrosOnlyToolStripMenuItem");
				WaitRefiltered(page);
				Assert.Equal(new[] { "Critical", "Unexpected", "Exception" }, Shown(page, "Level"));

				// A level button's condition, hidden and shown again, holds with all of the Or'ed levels.
				for (int click = 0; click < 2; click++)
				{
					// Toggling Medium off and on must neither bring Medium back nor drop any of
					// the three error levels.
					App.Click("toolStripButtonFltMedium");
					WaitRefiltered(page);
					Assert.Equal(new[] { "Critical", "Unexpected", "Exception" }, Shown(page, "Level"));
				}

				// Quick Filter > Show on the timer's Critical row keeps the timer's errors alone.
				App.Ui(() => page.SelectedIndex = 0);
				// The drop-down handler is called directly so that the Show menu is filled for the
				// selected entry before its Process item is clicked.
				App.Call("quickFilterShowMenuStripItem_DropDownOpening", null, EventArgs.Empty);
				App.Ui(() => ((ToolStripMenuItem)App.Field("quickFilterShowToolStripMenuItem")).DropDownItems.OfType<QuickFilterMenuItem>().First(i => i.Column.Name == "Process").PerformClick());
				WaitRefiltered(page);
				Assert.Equal(new[] { "Critical", "Unexpected" }, Shown(page, "Level"));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		/// <summary>
		/// The dialog as the user leaves it: the entry's fields with only Process picked. Then what
		/// RestrictPage does on OK.
		/// </summary>
		static LiveUlsEntriesPage RestrictByProcess(LiveUlsEntriesPage page, int row, bool newTab)
		{
			LiveUlsEntriesPage result = App.Ui(() =>
			{
				using (RestrictByEntryForm form = new RestrictByEntryForm())
				{
					form.UlsEntry = page.Output.EntryCollection[row];
					form.OpenInNewTab = newTab;
					form.RestartFiltering = true;
					List<FilterEntryControl> fields = Private<List<FilterEntryControl>>(form, "m_fieldControls");
					// The dialog opens with no field picked; the test then picks Process alone.
					Assert.DoesNotContain(fields, f => f.IsChecked);
					fields.First(f => f.Column.Name == "Process").IsChecked = true;

					FilterGroup filter = page.Output.FilterGroup;
					LiveUlsEntriesPage target = page;
					// A new tab gets a clone of the filter, so the source page keeps its full
					// list. Otherwise the page's own filter group is changed.
					if (form.OpenInNewTab)
					{
						filter = filter.Clone();
						target = (LiveUlsEntriesPage)App.Call("AddEntryListGump", page.Pump, filter, page.TabColor);
					}
					form.ApplyToFilter(filter);
					// Restart is what makes the changed filter take effect on the target page.
					if (form.RestartFiltering)
						target.Output.Restart();
					return target;
				}
			});
			WaitRefiltered(result);
			return result;
		}

		[Fact]
		public void FilterAndNewPageByThisItemWithProcessPickedKeepThatProcess()
		{
			EntryListPage page = OpenLog();
			try
			{
				// Row 1 is aa02 of the timer process, so the new tab holds aa02 and aa05 while the
				// source tab keeps all 8 entries.
				LiveUlsEntriesPage newPage = RestrictByProcess(page, 1, true);
				Assert.NotSame(page, newPage);
				Assert.Equal(new[] { "aa02", "aa05" }, Shown(newPage, "EventID"));
				Assert.Equal(8, Shown(page, "EventID").Length);

				// The new tab became the current one; index 0 is the original page again.
				App.Ui(() => App.Form.MainTab.SelectedIndex = 0);
				// Row 0's process is the one in the other five entries, so restricting in place
				// keeps exactly those.
				RestrictByProcess(page, 0, false);
				Assert.Equal(new[] { "aa01", "aa03", "aa04", "aa06", "aa08" }, Shown(page, "EventID"));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void FilterByTheTimeRangeOfTwoSelectedEntriesKeepsTheEntriesBetween()
		{
			EntryListPage page = OpenLog();
			try
			{
				// The rows are given out of order, 4 then 1. The range still runs from the earlier
				// entry's time to the later one's, keeping aa02 to aa05 inclusive.
				App.Ui(() => page.Viewer.SetSelection(new[] { 4, 1 }));
				App.Click("filterByThisTimeRangeToolStripMenuItem");
				WaitRefiltered(page);

				Assert.Equal(new[] { "aa02", "aa03", "aa04", "aa05" }, Shown(page, "EventID"));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void QuickFilterHideOnACategoryHidesIt()
		{
			EntryListPage page = OpenLog();
			try
			{
				// Row 0's category is General, so Hide on Category drops aa01, aa06 and aa08 and
				// leaves five entries.
				App.Ui(() => page.SelectedIndex = 0);
				App.Call("quickFilterHideToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
				App.Ui(() =>
				{
					ToolStripMenuItem hide = (ToolStripMenuItem)App.Field("quickFilterHideToolStripMenuItem");
					hide.DropDownItems.OfType<QuickFilterMenuItem>().First(i => i.Column.Name == "Category").PerformClick();
				});
				WaitRefiltered(page);

				Assert.Equal(new[] { "Timer", "Runtime", "Runtime", "Timer", "Topology" }, Shown(page, "Category"));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void ColourRuleAddedInTheEditorColoursItsEntriesAndIsThereAfterARestart()
		{
			string file = Path.Combine(Config.MyGumpDirectory, Config.DefaultFormattingFile);
			// The existing default formatting file is kept, or null if there is none, so finally
			// can restore or delete it.
			string earlier = File.Exists(file) ? File.ReadAllText(file) : null;
			EntryListPage page = OpenLog();
			try
			{
				App.Ui(() =>
				{
					using (FormatCollectionEditorForm form = new FormatCollectionEditorForm())
					{
						form.Formats = Program.MainColorCollection.Clone();
						FilterGroup group = new FilterGroup();
						group.Add(new FieldFilter("Timer", Program.Gumplication.Columns.GetColumnByName("Category")), Operand.And);
						// A null column colours the whole row: back colour Aqua when Category is
						// Timer. Row 4 (aa05) turns Aqua and row 0 does not.
						form.Formats.Add(new UlsFormat((UlsColumn)null, null, Color.Aqua, group));
						// Save As with the name the dialog offers, then OK.
						Utils.SaveFormatFile(file, form.Formats);
						App.Call("ResetFormats", form.Formats);
					}
				});
				Assert.Equal(Color.Aqua, CellBack(page, 4, "Message"));
				Assert.NotEqual(Color.Aqua, CellBack(page, 0, "Message"));

				// A restart reads the default rules again.
				App.Ui(() => typeof(Program).GetMethod("SetupDefaultFormatting", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
				// The rules read back must include the Aqua rule with its Timer condition.
				Assert.Contains(Program.MainColorCollection, f => f.BackColor == Color.Aqua && f.FilterGroup.ToString().Contains("Timer"));
			}
			finally
			{
				if (earlier == null)
					File.Delete(file);
				else
					File.WriteAllText(file, earlier);
				// Reloads the rules from the restored file, so later tests see the earlier
				// colours.
				App.Ui(() => typeof(Program).GetMethod("SetupDefaultFormatting", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void SavedFormatInTheListAppliesAndClearFormattingRemovesAllColours()
		{
			string file = Path.Combine(Config.MyGumpDirectory, "fltest-critical-red.ulsformat");
			// One rule: red back colour and white fore colour when Level equals Critical. Row 1
			// (aa02) is the only Critical entry.
			File.WriteAllText(file, "<FormatFile><FormatCollection>" +
				"<Format BackColor=\"Red\" ForeColor=\"White\"><FilterContainer><FilterGroup>" +
				"<FilterContainer Operand=\"And\"><FieldFilter Column=\"Level\" Operation=\"Equals\" Text=\"Critical\" /></FilterContainer>" +
				"</FilterGroup></FilterContainer></Format>" +
				"</FormatCollection></FormatFile>");
			// A clone of the rules before the test, written back in finally.
			UlsFormatCollection before = App.Ui(() => Program.MainColorCollection.Clone());
			EntryListPage page = OpenLog();
			try
			{
				App.Call("GetListing", App.Field("toolStripSelectFormat"), "ulsformat");
				SelectInList("toolStripSelectFormat", "fltest-critical-red");
				Assert.Equal(Color.Red, CellBack(page, 1, "Level"));
				// After the file is chosen, the main rules hold only that file's single rule.
				Assert.Equal(1, Program.MainColorCollection.Count);

				App.Click("clearFormattingToolStripMenuItem");
				// Clear Formatting empties the main rules, and row 1 loses its red.
				Assert.Equal(0, Program.MainColorCollection.Count);
				Assert.NotEqual(Color.Red, CellBack(page, 1, "Level"));
			}
			finally
			{
				File.Delete(file);
				App.Call("GetListing", App.Field("toolStripSelectFormat"), "ulsformat");
				App.Call("ResetFormats", before);
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void QuickFormattingColoursAColumnClearsItAndFormatsByTheClickedCell()
		{
			UlsFormatCollection before = App.Ui(() => Program.MainColorCollection.Clone());
			EntryListPage page = OpenLog();
			try
			{
				// Auto Color Column > Category, with one row selected.
				App.Ui(() => page.SelectedIndex = 0);
				ToolStripItem category = App.Ui(() => ((ToolStripMenuItem)App.Field("autoColorColumnToolStripMenuItem")).DropDownItems
					.Cast<ToolStripItem>().First(i => ((UlsColumn)i.Tag).Name == "Category"));
				// Auto-colouring Category gives each value its own back colour. Rows 0 and 5 are
				// both General and match, row 1 (Timer) differs, and General does not use the
				// list's plain back colour.
				App.Call("autoColorColumnClicked", category, EventArgs.Empty);
				Color general = CellBack(page, 0, "Category");
				Assert.Equal(general, CellBack(page, 5, "Category"));
				Assert.NotEqual(general, CellBack(page, 1, "Category"));
				Assert.NotEqual(App.Ui(() => page.Viewer.SafeListView.BackColor), general);

				App.Click("clearAllQuickFormattingToolStripMenuItem");
				// After clearing, the General and Runtime cells look alike again.
				Assert.Equal(CellBack(page, 2, "Category"), CellBack(page, 0, "Category"));

				// Quick Formatting opened over the Category cell of the Timer row, then the yellow swatch.
				App.Ui(() =>
				{
					ListView list = page.Viewer.SafeListView;
					int index = list.Columns.Cast<ColumnHeader>().First(c => ((UlsColumn)c.Tag).Name == "Category").Index;
					Rectangle cell = list.Items[1].SubItems[index].Bounds;
					// These two private fields record where the context menu was opened. Pointing
					// them inside row 1's Category cell makes the drop-down handler pick that
					// cell, whose value is Timer.
					typeof(MainForm).GetField("m_entryMenuOpenedOnControl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(App.Form, list);
					typeof(MainForm).GetField("m_entryMenuOpenedOnPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(App.Form, new Point(cell.X + 2, cell.Y + cell.Height / 2));
				});
				App.Call("quickFormattingToolStripMenuItem_DropDownOpening", null, EventArgs.Empty);
				Assert.Equal("Format when Category is Timer", App.Ui(() => ((ToolStripItem)App.Field("formatByColumnToolStripMenuItem")).Text));
				ToolStripItem yellow = App.Ui(() => ((ContextMenuStrip)App.Field("colorDropDown")).Items.Cast<ToolStripItem>().First(i => (Color)i.Tag == Color.Yellow));
				// Yellow on that cell colours whole rows where Category is Timer, so row 4 (aa05)
				// turns yellow and row 0 does not.
				App.Call("ColorMenuItem_Click", yellow, EventArgs.Empty);

				Assert.Equal(Color.Yellow, CellBack(page, 4, "Message"));
				Assert.NotEqual(Color.Yellow, CellBack(page, 0, "Message"));

				// With every entry filtered out there are no values to colour.
				FilterGroup none = new FilterGroup();
				none.Add(new FieldFilter("NoSuchLevel", Program.Gumplication.Columns.GetColumnByName("Level")), Operand.And);
				App.Ui(() => page.ResetFilter(none, true));
				WaitRefiltered(page);
				// The page's transient rules are counted first, so an unchanged count shows that
				// auto-colouring with no entries shown added no rule.
				UlsFormatCollection rules = (UlsFormatCollection)typeof(LiveUlsEntriesPage).GetField("m_transientFormatting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
				int count = rules.Count;
				// The call is posted, as a failure leaves its progress dialog open.
				MethodInfo autoColor = typeof(MainForm).GetMethod("autoColorColumnClicked", BindingFlags.NonPublic | BindingFlags.Instance);
				IAsyncResult call = App.Form.BeginInvoke(new Action(() => autoColor.Invoke(App.Form, new object[] { category, EventArgs.Empty })));
				App.WaitFor(() => call.IsCompleted);
				Assert.Equal(count, rules.Count);
			}
			finally
			{
				App.Call("ResetFormats", before);
				App.CloseAllTabs();
			}
		}

		/// <summary>
		/// Two rows, Level Equals the given level, each joined with the given operand, edited in the
		/// grid of a shown filter dialog.
		/// </summary>
		static FilterGroup EditTwoLevelRows(string level, Operand operand, Action<DataGridView> edit)
		{
			return App.Ui(() =>
			{
				FilterGroup group = new FilterGroup();
				// Both rows use the same level, so the group's text differs only in the operand
				// that joins them.
				for (int i = 0; i < 2; i++)
					group.Add(new FieldFilter(level, Program.Gumplication.Columns.GetColumnByName("Level")), operand);
				using (FilterForm form = new FilterForm())
				{
					form.FilterGridControl.FilterGroup = group;
					// The form is shown so that the grid has rows for the edit callback. The group
					// is returned after the form is disposed, so the edits must already have
					// reached it.
					form.Show();
					edit(Private<DataGridView>(form.FilterGridControl, "grid"));
				}
				return group;
			});
		}

		[Fact]
		public void InsertRowOnTheFirstRowOfASubgroupAddsARowBeforeIt()
		{
			UlsColumn level = Program.Gumplication.Columns.GetColumnByName("Level");
			FilterGroup root = App.Ui(() =>
			{
				// An Or subgroup of two levels and a Process row, both And-ed into the root; grid
				// row 0 is the subgroup's first row.
				FilterGroup inner = new FilterGroup();
				inner.Add(new FieldFilter("High", level), Operand.Or);
				inner.Add(new FieldFilter("Critical", level), Operand.Or);
				FilterGroup group = new FilterGroup();
				group.Add(inner, Operand.And);
				group.Add(new FieldFilter("w3wp", Program.Gumplication.Columns.GetColumnByName("Process")), Operand.And);
				using (FilterForm form = new FilterForm())
				{
					form.FilterGridControl.FilterGroup = group;
					form.Show();
					DataGridView grid = Private<DataGridView>(form.FilterGridControl, "grid");
					grid.ClearSelection();
					grid.Rows[0].Selected = true;
					// Insert Row on the subgroup's first row adds an empty row before the subgroup
					// at root level. The root grows from 2 to 3 members, and its first member is a
					// field filter with empty text.
					Private<ToolStripItem>(form.FilterGridControl, "insertRowToolStripMenuItem").PerformClick();
				}
				return group;
			});
			Assert.Equal(3, root.Count);
			Assert.Equal("", ((FieldFilter)root[0].Filter).FilterText);
		}

		[Fact]
		public void AFormatGivenToTheFormatEditorBeforeItShowsKeepsItsColumnAndColours()
		{
			UlsColumn level = Program.Gumplication.Columns.GetColumnByName("Level");
			// One format for the Level column with both colours, and one for the entire row with
			// no fore colour.
			UlsFormat forLevel = new UlsFormat(level, Color.Navy, Color.Yellow, new FilterGroup());
			UlsFormat forRow = new UlsFormat((UlsColumn)null, null, Color.Aqua, new FilterGroup());
			foreach (UlsFormat format in new[] { forLevel, forRow })
			{
				object[] shown = App.Ui(() =>
				{
					using (Form form = new Form())
					{
						FormattingControl control = new FormattingControl();
						control.UlsFormat = format;
						form.Controls.Add(control);
						form.Show();
						return new[] { "columnCombo", "foreColorCombo", "backColorCombo" }.Select(c => Private<ComboBox>(control, c).SelectedItem).ToArray();
					}
				});
				// A null column shows as "[Entire Row]" and a null fore colour as "[No Color]";
				// otherwise each combo shows the format's own value.
				Assert.Equal(new object[] { (object)format.Column ?? "[Entire Row]", (object)format.ForeColor ?? "[No Color]", format.BackColor }, shown);
			}
			// Giving the format to the control must leave its Column as the same object.
			Assert.Same(level, forLevel.Column);
		}

		[Fact]
		public void OrPickedInTheGridsAndOrCellJoinsTheRowWithOr()
		{
			// Mono pushes the picked item of the And/Or combo, not its text.
			FilterGroup group = EditTwoLevelRows("Critical", Operand.And, grid => grid.Rows[0].Cells[3].Value = Operand.Or);
			// Row 0's And/Or cell sets the operand of the group's first member, which must now be
			// Or.
			Assert.Equal(Operand.Or, group[0].Operand);
		}

		[Fact]
		public void EnteringAComboCellOfTheGridDropsItDownAndLeavingKeepsTheRowsValue()
		{
			FilterGroup group = EditTwoLevelRows("High", Operand.Or, grid =>
			{
				grid.Focus();
				// Starting on the other row's text cell means each move to row 0 enters a combo
				// cell afresh.
				grid.CurrentCell = grid.Rows[1].Cells[2];
				foreach (int column in new[] { 0, 1, 3 })
				{
					grid.CurrentCell = grid.Rows[0].Cells[column];
					ComboBox combo = (ComboBox)grid.EditingControl;
					// Entering a combo cell drops its list down at once, showing the cell's
					// current value.
					Assert.True(combo.DroppedDown);
					Assert.Equal(grid.CurrentCell.FormattedValue, combo.Text);
					grid.CurrentCell = grid.Rows[1].Cells[2];
				}
			});
			// Leaving the cells without picking anything keeps both rows as Level High joined by
			// Or.
			Assert.Equal("(Level == 'High' || Level == 'High')", App.Ui(() => group.ToString()));
		}
	}
}
