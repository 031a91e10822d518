/*
 * Runs add-in, options-dialog and code-filter scenarios against the single program instance that
 * App starts, driving its menus and dialogs on the UI thread. Each test records the shared
 * settings it changes (the add-in XML, the registry options, the real-time duration) and restores
 * them in finally, and it closes every tab, since later tests use the same program. Private dialog
 * controls are reached by reflection through Member. The logs come from MixedProductLog, whose mix
 * of products, levels and correlations lets the product, user and level filters each keep a
 * different subset.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using UlsGump.Addin;
using UlsGump.AdvancedFilters;
using Xunit;

namespace UlsGump.Tests
{
	public class AddinTests
	{
		/// <summary>
		/// This is the path of the program's own assembly, which both built-in add-in classes come
		/// from, so it serves as the add-in assembly path.
		/// </summary>
		static readonly string Exe = typeof(Program).Assembly.Location;

		/// <summary>
		/// Reads a private instance field by name. If no field has that name, GetField returns null
		/// and the call throws NullReferenceException, so a renamed designer field fails the test
		/// here.
		/// </summary>
		static T Member<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Six entries, one every second except the fifth at 4.5 seconds. Products alternate
		/// between two names, the levels include Critical and Assert, and the fifth entry's
		/// correlation differs from the others only in its second group.
		/// </summary>
		static string MixedProductLog(string name)
		{
			return App.WriteLog(name,
				App.Line("00:00:01.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Medium", "Request started", "11111111-2222-3333-4444-555555555555"),
				App.Line("00:00:02.00", "w3wp.exe (0x1)", "0x0A", "Excel Services", "General", "ab01", "Critical", "Calculation failed", "11111111-2222-3333-4444-555555555555"),
				App.Line("00:00:03.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Assert", "An assert", "11111111-2222-3333-4444-555555555555"),
				App.Line("00:00:04.00", "w3wp.exe (0x1)", "0x0A", "Excel Services", "General", "ab01", "Medium", "Workbook opened", "11111111-2222-3333-4444-555555555555"),
				App.Line("00:00:04.50", "w3wp.exe (0x1)", "0x0A", "Excel Services", "General", "ab01", "Medium", "Other user", "11111111-7777-3333-4444-555555555555"),
				App.Line("00:00:05.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "Done badly", "11111111-2222-3333-4444-555555555555"));
		}

		[Fact]
		public void AddinListedInTheSettingsLoadsAndItsProductItemFiltersTheTab()
		{
			Assert.NotNull(App.Form); // starts the program
			Gumplication gumplication = Program.Gumplication;
			XmlElement addins = gumplication.Config.ForceTopElement("Addins");
			// The add-in list is kept as raw XML so that finally can put it back unchanged.
			string saved = addins.InnerXml;
			try
			{
				// Program.Main loaded the built-in add-in; the exit handler's Save lists it for the next start.
				App.Ui(() => gumplication.AddinManager.Save());
				XmlElement activities = (XmlElement)addins.SelectSingleNode("Addin[@Name='Activities Addin']");
				Assert.Equal("UlsGump.Activities.ActivitiesAddin", activities.GetAttribute("TypeName"));
				Assert.Equal("True", activities.GetAttribute("Enabled"));

				// The hidden Addin Manager's Add finds the add-in classes of an assembly by their attribute.
				Assert.Equal(new[] { "Activities Addin", "Excel Server Addin" },
					gumplication.AssemblyManager.GetAssembly(Exe).GetTypesByAttribute<AddinClassAttribute>().Select(p => p.Attribute.Name).OrderBy(n => n).ToArray());

				// A type that is not there fails with the exception AddinManager.Load catches.
				AddinWrapper missing = new AddinWrapper("Missing", Exe, "UlsGump.NoSuchAddin");
				// The wrapper is added to a fresh manager before its Load is tried; the type name
				// does not resolve, so Load throws.
				new AddinManager(gumplication).Add(missing);
				Assert.Throws<AddinLoadErrorException>(() => missing.Load());

				// This replaces the list with a single enabled entry, so Count 1 after Load shows
				// that the manager loaded exactly what the settings list.
				addins.InnerXml = "<Addin Name=\"Excel Server Addin\" TypeName=\"UlsGump.ExcelServer.ExcelServerAddin\" Assembly=\"" + Exe + "\" Enabled=\"True\" />";
				AddinManager manager = new AddinManager(gumplication);
				App.Ui(() => manager.Load());
				Assert.Equal(1, manager.Count);
				Assert.True(manager[0].Enabled);

				// The loaded add-in merges its own group into the entry list context menu; finally
				// reverts that merge.
				ToolStripMenuItem group = App.Ui(() => gumplication.UlsEntryListContextMenu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Excel Server"));
				EntryListPage page = App.Open(MixedProductLog("excel-product.log"));
				// Seven rows for six entries: the list shows one row more than the entry count,
				// the same relation App.Open waits for.
				App.WaitFor(() => App.Ui(() => page.Viewer.SafeListView.VirtualListSize) == 7);
				App.Ui(() => page.SelectedIndex = 0);
				// Row 0 has the first product, yet 3 entries remain: those at 2, 4 and 4.5
				// seconds, which carry the second product name.
				App.Ui(() => group.DropDownItems["filterByExcelServices"].PerformClick());
				App.WaitFor(() => page.Output.EntryCollection.Count == 3);
				App.Settle();
				// Both rows are in sight: the list is not left scrolled past the first one.
				Assert.Equal(0, App.Ui(() => page.Viewer.SafeListView.TopItem.Index));

				// The user item keeps the entries whose correlation has the selected one's user part.
				ToolStripItem user = group.DropDownItems["filterByThisUserMenuItem"];
				Assert.Equal("Filter By This &User", user.Text);
				// After filtering, row 0 is the 2-second entry. Its correlation is the one
				// matched, so the 4.5-second entry, whose second group differs, drops out and 2
				// remain.
				App.Ui(() => page.SelectedIndex = 0);
				App.Ui(() => user.PerformClick());
				App.WaitFor(() => page.Output.EntryCollection.Count == 2);
				App.Settle();
				Assert.Equal(new[] { "Calculation failed", "Workbook opened" },
					App.Ui(() => Enumerable.Range(0, page.Output.EntryCollection.Count).Select(i => page.Output.EntryCollection[i].Message).ToArray()));
			}
			finally
			{
				// Restores what later tests share: the merged context menu, the saved add-in XML
				// and the open tabs.
				App.Ui(() => ToolStripManager.RevertMerge(gumplication.UlsEntryListContextMenu));
				addins.InnerXml = saved;
				App.CloseAllTabs();
			}
		}

		[Fact]
		public void OptionsShowStoredValuesAndStoreChangesOnOk()
		{
			Assert.NotNull(App.Form); // starts the program
			Config config = Program.Gumplication.Config;
			// The current values are read first so that finally can write them back. The last
			// argument of each GetValue is what it returns when the value is absent.
			int duration = config.RealTimeDurationInMinutes;
			bool large = RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, true);
			string temp = RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.TempDirectoryValue, "");
			try
			{
				// Known starting values, so the dialog's initial state can be checked against
				// them.
				RegistryConfig.SetValue(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, true);
				RegistryConfig.SetValue(RegistryConfig.Options.Key, RegistryConfig.Options.TempDirectoryValue, "/tmp/one");
				App.Ui(() => config.RealTimeDurationInMinutes = 30);

				App.Ui(() =>
				{
					using (OptionsForm form = new OptionsForm())
					{
						// Show, unlike ShowDialog, does not block, so the rest of this lambda runs
						// on the UI thread while the form is open; the form is closed before it is
						// disposed.
						form.Show(App.Form);
						Assert.True(Member<CheckBox>(form, "allowLargeFilesCheckBox").Checked);
						Assert.Equal("/tmp/one", Member<TextBox>(form, "tempDirectoryTextBox").Text);
						Assert.Equal(30, (int)Member<NumericUpDown>(form, "durationUpDown").Value);

						Member<CheckBox>(form, "allowLargeFilesCheckBox").Checked = false;
						Member<TextBox>(form, "tempDirectoryTextBox").Text = "/tmp/two";
						Member<NumericUpDown>(form, "durationUpDown").Value = 45;
						// OK stores all three edits: the two registry values and the duration on
						// both Config and the Gumplication, which the asserts after the lambda
						// check.
						Member<Button>(form, "okayButton").PerformClick();
						form.Close();
					}
				});

				Assert.False(RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, true));
				Assert.Equal("/tmp/two", RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.TempDirectoryValue, ""));
				Assert.Equal(45, config.RealTimeDurationInMinutes);
				Assert.Equal(45, Program.Gumplication.RealTimeDurationInMinutes);

				// Cancel leaves the stored values as they are.
				App.Ui(() =>
				{
					using (OptionsForm form = new OptionsForm())
					{
						form.Show(App.Form);
						// An unchecked box here proves that the first OK stored false.
						Assert.False(Member<CheckBox>(form, "allowLargeFilesCheckBox").Checked);
						Member<CheckBox>(form, "allowLargeFilesCheckBox").Checked = true;
						Member<NumericUpDown>(form, "durationUpDown").Value = 50;
						// After Cancel, the stored values must still be false and 45 from the
						// first round, not true and 50.
						Member<Button>(form, "cancelButton").PerformClick();
						form.Close();
					}
				});
				Assert.False(RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, true));
				Assert.Equal(45, config.RealTimeDurationInMinutes);
			}
			finally
			{
				RegistryConfig.SetValue(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, large);
				RegistryConfig.SetValue(RegistryConfig.Options.Key, RegistryConfig.Options.TempDirectoryValue, temp);
				// Both copies of the duration are restored, because OK wrote both.
				App.Ui(() => { config.RealTimeDurationInMinutes = duration; Program.Gumplication.RealTimeDurationInMinutes = duration; });
			}
		}

		[Fact]
		public void CodeFilterKeepsWhatTheCompiledClassReturns()
		{
			// The compiled class returns one entry to keep it, an array to keep it that many
			// times, or null to drop it. For the six log entries this keeps the two Critical
			// entries once each and the Assert entry twice.
			const string code =
@"using UlsGump;
using UlsGump.AdvancedFilters;
public class OnlyCritical : IUserAdvancedFilter
{
	public object GetEntries(UlsEntry entry)
	{
		if (entry.Level == ""Critical"") return entry;
		if (entry.Level == ""Assert"") return new UlsEntry[] { entry, entry };
		return null;
	}
}";
			// Code that does not compile is rejected by the constructor with ArgumentException.
			Assert.Throws<ArgumentException>(() => new CodeAdvancedFilter("public class Broken {"));

			EntryListPage page = App.Open(MixedProductLog("code-filter.log"));
			try
			{
				// What MainForm's advancedCodeFilter handler does once its editor returns OK.
				App.Ui(() =>
				{
					using (CodeEditorForm form = new CodeEditorForm())
					{
						// The editor starts from the page's current advanced filter, cast to the
						// code filter type.
						form.CodeAdvancedFilter = (CodeAdvancedFilter)page.AdvancedFilter;
						form.Show(App.Form);
						Member<TextBox>(form, "codeTextBox").Text = code;
						Member<Button>(form, "okayButton").PerformClick();
						Assert.Equal(DialogResult.OK, form.DialogResult);
						// The edited filter takes effect only once it is set on the page and
						// Restart reads the entries again.
						page.AdvancedFilter = form.CodeAdvancedFilter;
						page.Restart();
					}
				});
				// The count of 4 is the two Critical entries plus the Assert entry twice, all in
				// log order.
				App.WaitFor(() => page.Output.EntryCollection.Count == 4);
				App.Settle();
				Assert.Equal(new[] { "Calculation failed", "An assert", "An assert", "Done badly" },
					App.Ui(() => Enumerable.Range(0, page.Output.EntryCollection.Count).Select(i => page.Output.EntryCollection[i].Message).ToArray()));
			}
			finally
			{
				App.CloseAllTabs();
			}
		}
	}
}
