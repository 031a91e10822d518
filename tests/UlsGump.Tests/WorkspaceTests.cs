/*
 * Round-trips a workspace: two logs are opened in tabs, the first with a High-level filter and a
 * selected, bookmarked entry. The tab set is saved to XML as File > Save Workspace does, then
 * loaded back, and each tab's file, filtered entries, bookmark and selection are checked.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace UlsGump.Tests
{
	public class WorkspaceTests
	{
		/// <summary>
		/// Waits until the input pump is done and output progress reaches 1.0, then lets the UI
		/// settle, so later reads of the entry list see every loaded entry.
		/// </summary>
		static void WaitLoaded(EntryListPage page)
		{
			App.WaitFor(() => page.Pump.Input.IsDone && page.Output.Progress >= 1.0);
			App.Settle();
		}

		[Fact]
		public void SavedWorkspaceLoadsBackTheSameTabsFilterBookmarkAndSelection()
		{
			string first = App.WriteLog("WSA-20231213-1000.log",
				App.Line("10:00:00.00", "w3wp.exe", "0x1", "App", "General", "e0", "High", "a0"),
				App.Line("10:00:01.00", "w3wp.exe", "0x1", "App", "General", "e1", "Medium", "a1"),
				App.Line("10:00:02.00", "w3wp.exe", "0x1", "App", "General", "e2", "High", "a2"),
				App.Line("10:00:03.00", "w3wp.exe", "0x1", "App", "General", "e3", "High", "a3"));
			string second = App.WriteLog("WSB-20231213-1100.log",
				App.Line("11:00:00.00", "w3wp.exe", "0x1", "App", "General", "e0", "Medium", "b0"));
			string file = Path.Combine(Path.GetDirectoryName(first), "tabs.ulsworkspace");
			try
			{
				// Tab one: a Level filter, its second entry selected and bookmarked; tab two: another file.
				FilterGroup high = new FilterGroup();
				high.Add(new FieldFilter("High", App.Ui(() => Program.Gumplication.Columns.GetColumnByName("Level"))), Operand.And);
				App.Call("OpenPumpInput", new FilePump(first), false, high);
				EntryListPage page = (EntryListPage)App.Page;
				WaitLoaded(page);
				// Under the High filter, index 1 is a2 because a1 is Medium and hidden, so a2 is
				// the entry selected and bookmarked.
				App.Ui(() => { page.SelectedIndex = 1; ((IBookmark)page.Viewer).ToggleBookmark(); });
				App.Open(second);

				// File > Save Workspace, past its dialog.
				App.Ui(() =>
				{
					UlsWorkSpace workSpace = new UlsWorkSpace(App.Form.MainTab, Program.Gumplication.NotificationManager.FilterHolder.Filter as FilterGroup);
					XmlDocument doc = new XmlDocument();
					XmlElement root = doc.CreateElement("WorkSpace");
					doc.AppendChild(root);
					workSpace.Save(root);
					doc.Save(file);
				});

				App.Call("LoadWorkspace", file);
				EntryListPage[] pages = App.Ui(() => App.Form.MainTab.TabPages.Cast<EntryListPage>().ToArray());
				Assert.Equal(2, pages.Length);
				foreach (EntryListPage loaded in pages)
					WaitLoaded(loaded);

				Assert.Equal(new[] { first, second }, pages.Select(p => p.Pump.Input.LongName));
				UlsEntry[] view = App.Ui(() => pages[0].Output.EntryCollection.CloneStatic().ToArray());
				// a1 must stay hidden, which shows the Level filter was restored along with the
				// tab.
				Assert.Equal(new[] { "a0", "a2", "a3" }, view.Select(e => e.Message));
				Assert.Equal(new[] { "a2" }, view.Where(e => e.IsBookmarked).Select(e => e.Message));
				Assert.Equal(new[] { 1 }, App.Ui(() => pages[0].GetSelectedIndices().ToArray()));
				Assert.Equal(new[] { "b0" }, App.Ui(() => pages[1].Output.EntryCollection.CloneStatic().ToArray()).Select(e => e.Message));
			}
			finally
			{
				// Runs even when an assertion fails, so later tests start with no open pages.
				App.CloseAllTabs();
				File.Delete(file);
			}
		}
	}
}
