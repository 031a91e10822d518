/*
 * Drives the running application's notification pipeline: entries from opened logs that match the
 * notification filter become notifications in the shared NotificationManager, shown in the
 * notification list and as tray balloons while tracking is switched on. Private fields and methods
 * of the form, the list and the manager are reached by reflection. Each notification test resets
 * the filter, empties the manager and sets the tracking button first, then in finally closes every
 * tab, empties the manager and leaves the button unchecked, since all tests share one application.
 * One test checks the filter editor's load button instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Xunit;

namespace UlsGump.Tests
{
	public class NotificationTests
	{
		/// <summary>
		/// Every test works on this one manager, so whatever one test leaves in it reaches the
		/// next.
		/// </summary>
		static NotificationManager Manager
		{
			get { return Program.Gumplication.NotificationManager; }
		}

		/// <summary>
		/// Reads a non-public instance field by name; GetField searches the object's runtime type,
		/// which must declare the field itself, because private fields of base classes are not
		/// returned.
		/// </summary>
		static T Private<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>Puts back the filter Program.Main sets at start (Level Assert or Critical).</summary>
		static void DefaultFilter()
		{
			// Runs the private static setup method again, with no target and no arguments.
			typeof(Program).GetMethod("SetupDefaultNotifications", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		[Fact]
		public void OpeningALogNotifiesEachAssertAndCriticalEntryAndActivationSelectsIt()
		{
			// Checked is set directly so that tracking is on for this test.
			App.Ui(() => { DefaultFilter(); Manager.Clear(); ((System.Windows.Forms.ToolStripButton)App.Field("trackNotificationsButton")).Checked = true; });
			string log = App.WriteLog("notify-three.log",
				App.Line("00:00:01.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Medium", "Request started"),
				App.Line("00:00:02.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "First critical"),
				App.Line("00:00:03.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Verbose", "Detail"),
				App.Line("00:00:04.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Assert", "An assert"),
				App.Line("00:00:05.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "High", "High one"),
				App.Line("00:00:06.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "Second critical"));
			// The manager raises its events with its lock free.
			object managerLock = typeof(NotificationManager).GetField("m_lock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager);
			bool lockHeld = false;
			// The handler ORs in each call's result, so a single notification raised under the
			// lock is enough to fail the check below.
			NotificationAddedDelegate added = n => lockHeld |= System.Threading.Monitor.IsEntered(managerLock);
			Manager.NotificationAdded += added;
			try
			{
				EntryListPage page = App.Open(log);

				Notification[] notifications = Manager.Copy();
				// Of the six lines only the two Critical ones and the Assert pass; Medium, Verbose
				// and High are left out.
				Assert.Equal(3, notifications.Length);
				Assert.False(lockHeld);
				// The list shows them, and once closed no longer follows the manager.
				App.Call("ShowNotificationList");
				NotificationListForm list = (NotificationListForm)App.Field("m_notificationForm");
				// The list's virtual size matches the manager's count.
				Assert.Equal(3, App.Ui(() => Private<SafeListView>(list, "notificationList").VirtualListSize));
				App.Ui(() => list.Close());
				// The event's backing field is read by reflection; it is null once no handler
				// remains.
				Delegate listChanged = (Delegate)typeof(NotificationManager).GetField("ListChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager);
				Assert.True(listChanged == null || !listChanged.GetInvocationList().Any(d => d.Target == list));
				Assert.Equal(new[] { "First critical", "An assert", "Second critical" },
					System.Array.ConvertAll(notifications, n => ((UlsEntryNotification)n).Entry.Message));
				// Source is the log's file name without its directory.
				Assert.Equal("notify-three.log", notifications[1].Source);

				// What the list's Enter/double-click and "Bookmark & Clear" do for an item.
				App.Ui(() => notifications[1].Activate());
				// The assert is the fourth line, so activating it selects index 3 and brings its
				// page to the front.
				Assert.Equal(3, App.Ui(() => page.SelectedIndex));
				Assert.Same(page, App.Page);
				App.Ui(() => notifications[1].Bookmark());
				Assert.True(page.Output.EntryCollection[3].IsBookmarked);

				// The pump's shutdown takes its notifications out of the list.
				App.CloseAllTabs();
				// Settle lets the pumps finish shutting down before the count is read.
				App.Settle();
				Assert.Equal(0, Manager.Count);
			}
			finally
			{
				// The handler is removed first so it cannot outlive this test.
				Manager.NotificationAdded -= added;
				App.CloseAllTabs();
				App.Ui(() => { Manager.Clear(); ((System.Windows.Forms.ToolStripButton)App.Field("trackNotificationsButton")).Checked = false; });
			}
		}

		[Fact]
		public void LoadingAFilterFileThatHoldsNoGroupKeepsTheEditedFilter()
		{
			// The file holds a field filter at its root but no filter group.
			string file = Path.Combine(Path.GetTempPath(), "ulsgump-tests", "field-only.ulsnfilter");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, "<FilterFile><FieldFilter Column=\"Level\" Operation=\"Equals\" Text=\"High\" /></FilterFile>");
			FilterGroup group = new FilterGroup();
			group.Add(new FieldFilter("Critical", Program.Gumplication.Columns.GetColumnByName("Level")), Operand.Or);
			GeneralFilterEditorForm editor = App.Ui(() => new GeneralFilterEditorForm { FilterGroup = group });
			try
			{
				App.Ui(() => editor.Show());
				// The click goes through BeginInvoke because the open dialog it shows is modal and
				// would block a synchronous call until closed.
				IAsyncResult load = App.Form.BeginInvoke(new Action(() => Private<Button>(editor, "loadButton").PerformClick()));
				// Mono's open dialog: the name typed into its file name box, then Open.
				Form dialog = null;
				// The dialog is found among the open forms by its title once it is visible.
				App.WaitFor(() => (dialog = App.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Open"))) != null);
				App.Ui(() =>
				{
					dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					((Button)dialog.AcceptButton).PerformClick();
				});
				Form warning = null;
				// The test expects a message box after loading, which has to be closed before the
				// click can finish.
				App.WaitFor(() => (warning = App.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"))) != null);
				App.Ui(() => warning.Close());
				App.WaitFor(() => load.IsCompleted);

				// The editor still holds the very group it was given.
				Assert.Same(group, App.Ui(() => editor.FilterGroup));
			}
			finally
			{
				App.Ui(() => editor.Dispose());
			}
		}

		[Fact]
		public void ShowNotificationsOffKeepsTheBalloonAwayAndIsRemembered()
		{
			string log = App.WriteLog("notify-one.log",
				App.Line("00:00:01.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Medium", "Request started"),
				App.Line("00:00:02.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "Only critical"));
			System.Windows.Forms.ToolStripButton button = (System.Windows.Forms.ToolStripButton)App.Field("trackNotificationsButton");
			// Counts the balloons the tray icon shows during this test.
			int balloons = 0;
			System.EventHandler shown = (s, e) => balloons++;
			App.Ui(() => { DefaultFilter(); Manager.Clear(); App.Form.notifyIcon.BalloonTipShown += shown; });
			// The button is clicked, not set, so the on state goes through the same handler a user
			// would trigger.
			if (!App.Ui(() => button.Checked))
				App.Click("trackNotificationsButton");
			try
			{
				App.Open(log);
				// The one Critical line gives one notification and one balloon.
				Assert.Equal(1, Manager.Count);
				Assert.Equal(1, balloons);
				App.CloseAllTabs();
				App.Ui(() => Manager.Clear());

				// Off: saved for the next start; no notification and no balloon.
				App.Click("trackNotificationsButton");
				Assert.False(App.Ui(() => button.Checked));
				// Clicking off also stores the setting; the value read back is false even though
				// true is passed as the fallback.
				Assert.False(RegistryConfig.GetValue(RegistryConfig.Options.Key, RegistryConfig.Options.NotificationsEnabledValue, true));
				App.Open(log);
				Assert.Equal(0, Manager.Count);
				// The balloon count stays at 1.
				Assert.Equal(1, balloons);
			}
			finally
			{
				// Clicking back on stores the enabled setting again; Checked is then cleared
				// directly, the state the other tests leave behind.
				if (!App.Ui(() => button.Checked))
					App.Click("trackNotificationsButton");
				App.Ui(() => button.Checked = false);
				App.CloseAllTabs();
				App.Ui(() => { Manager.Clear(); App.Form.notifyIcon.BalloonTipShown -= shown; });
			}
		}

		[Fact]
		public void ClickingTheBalloonOfALaterNotificationJumpsToItsEntry()
		{
			App.Ui(() => { DefaultFilter(); Manager.Clear(); ((System.Windows.Forms.ToolStripButton)App.Field("trackNotificationsButton")).Checked = true; });
			string first = App.WriteLog("balloon-first.log",
				App.Line("00:00:01.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "First critical"));
			string second = App.WriteLog("balloon-second.log",
				App.Line("00:00:01.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Medium", "Other start"),
				App.Line("00:00:02.00", "w3wp.exe (0x1)", "0x0A", "SharePoint Foundation", "General", "ab01", "Critical", "Second critical"));
			try
			{
				// The first balloon is still up when the second one is shown.
				App.Open(first);
				// Closing the first log's tab removes its notification, so only the second log's
				// one is counted below.
				App.CloseAllTabs();
				EntryListPage page = App.Open(second);
				Assert.Equal(1, Manager.Count);

				// Calls the form's private balloon click handler as the tray icon would.
				App.Call("notifyIcon_BalloonTipClicked", App.Form.notifyIcon, System.EventArgs.Empty);
				// The click selects the later notification's entry, index 1 in the second log, not
				// the first log's entry.
				Assert.Equal(1, App.Ui(() => page.SelectedIndex));
			}
			finally
			{
				App.CloseAllTabs();
				App.Ui(() => { Manager.Clear(); ((System.Windows.Forms.ToolStripButton)App.Field("trackNotificationsButton")).Checked = false; });
			}
		}
	}
}
