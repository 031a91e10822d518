using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UlsGump.Tests
{
	/// <summary>
	/// Starts the program once, through Program.Main with -debug on its own UI thread, and lets
	/// tests run code on that thread, click its menu items and call its handlers.
	/// </summary>
	static class App
	{
		static MainForm s_form;

		public static MainForm Form
		{
			get
			{
				if (s_form == null)
				{
					// On a machine with no sound card, Mono's player spins a core for good on each
					// notification sound and starves the program's own threads; ALSA's null device
					// takes the sound instead.
					string alsa = Path.Combine(Path.GetTempPath(), "ulsgump-tests-null.asoundrc");
					File.WriteAllText(alsa, "pcm.!default { type null }\n");
					Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", alsa);
					Exception failure = null;
					Thread ui = new Thread(() =>
					{
						try { typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "-debug" } }); }
						catch (Exception e) { failure = e; }
					});
					ui.SetApartmentState(ApartmentState.STA);
					ui.IsBackground = true;
					ui.Start();
					WaitFor(() => failure != null || (Program.Gumplication.MainFormWrapper.RealMainForm != null && Program.Gumplication.MainFormWrapper.RealMainForm.IsHandleCreated && Program.Gumplication.MainFormWrapper.RealMainForm.InvokeRequired));
					if (failure != null)
						throw failure;
					s_form = Program.Gumplication.MainFormWrapper.RealMainForm;
					// Notifications are off unless a test turns them on, since each plays a sound.
					Ui(() => ((ToolStripButton)Field("trackNotificationsButton")).Checked = false);
				}
				return s_form;
			}
		}

		public static T Ui<T>(Func<T> call)
		{
			return (T)Form.Invoke(call);
		}

		public static void Ui(Action call)
		{
			Form.Invoke(call);
		}

		public static object Field(string name)
		{
			return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		/// <summary>Clicks a menu item or toolbar button of the main form, as a user does.</summary>
		public static void Click(string item)
		{
			Ui(() => ((ToolStripItem)Field(item)).PerformClick());
		}

		/// <summary>Calls one of MainForm's own methods on the UI thread.</summary>
		public static object Call(string method, params object[] args)
		{
			foreach (MethodInfo m in typeof(MainForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
				if (m.Name == method && m.GetParameters().Length == args.Length)
					return Ui(() => m.Invoke(Form, args));
			throw new MissingMethodException(method);
		}

		public static LiveUlsEntriesPage Page
		{
			get { return Ui(() => Form.CurrentPumpGump); }
		}

		/// <summary>Opens a log file in a new tab as File > Open does, and waits until it is read.</summary>
		public static EntryListPage Open(string file)
		{
			Call("OpenPumpInput", new FilePump(file), false, null);
			EntryListPage page = (EntryListPage)Page;
			WaitFor(() => page.Pump.Input.IsDone && page.Output.Progress >= 1.0);
			Settle();
			WaitFor(() => Ui(() => page.Viewer.SafeListView.VirtualListSize == page.Output.EntryCollection.Count + 1));
			return page;
		}

		/// <summary>Lets the pump's output thread and the UI catch up.</summary>
		public static void Settle()
		{
			Thread.Sleep(1500);
			Ui(() => Application.DoEvents());
		}

		public static void CloseAllTabs()
		{
			while (Ui(() => Form.MainTab.TabCount) > 0)
				Click("closeTabToolbarButton");
		}

		public static void WaitFor(Func<bool> condition, int seconds = 20)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("Condition not met in time.");
				Thread.Sleep(100);
			}
		}

		/// <summary>Writes a ULS log: a header line, then tab-separated entries.</summary>
		public static string WriteLog(string name, params string[] lines)
		{
			string dir = Path.Combine(Path.GetTempPath(), "ulsgump-tests");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, name);
			File.WriteAllText(file, "Timestamp\tProcess\tTID\tArea\tCategory\tEventID\tLevel\tMessage\tCorrelation\r\n" + string.Join("\r\n", lines) + "\r\n");
			return file;
		}

		/// <summary>One log line: time, process, thread, product, category, event id, level, message, correlation.</summary>
		public static string Line(string time, string process, string thread, string product, string category, string eventId, string level, string message, string correlation = "")
		{
			return string.Join("\t", "12/13/2023 " + time, process, thread, product, category, eventId, level, message, correlation);
		}
	}
}
