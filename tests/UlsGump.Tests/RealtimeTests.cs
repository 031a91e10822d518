using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UlsGump.Tests
{
	/// <summary>
	/// Following a live log folder, started as `-realtime:folder` is, through UlsRealtimePump and
	/// the page's Pump.
	/// </summary>
	public class RealtimeTests : IDisposable
	{
		public RealtimeTests()
		{
			MainForm started = App.Form;
		}

		public void Dispose()
		{
			App.CloseAllTabs();
		}

		static string Line(string time, string message)
		{
			return App.Line(time, "demo.exe (0x1A2C)", "0x0F3C", "Demo", "General", "ab01", "Medium", message) + "\r\n";
		}

		static void WaitForMessages(LiveUlsEntriesPage page, params string[] messages)
		{
			App.WaitFor(() => App.Ui(() =>
			{
				EntryCollection entries = page.Output.EntryCollection;
				if (entries.Count != messages.Length)
					return false;
				for (int i = 0; i < messages.Length; i++)
					if (entries[i].Message != messages[i])
						return false;
				return true;
			}));
		}

		[Fact]
		public void FollowsTheFolderFromTheEndOfTheNewestFile()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ulsgump-realtime");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			string first = Path.Combine(dir, "SRV01-20231213-2313.log");
			File.WriteAllText(first, "Timestamp\tProcess\tTID\tArea\tCategory\tEventID\tLevel\tMessage\tCorrelation\r\n" + Line("23:13:00.00", "already there"));

			try
			{
				Program.ProcessCommandLine(new[] { "-realtime:" + dir });
				App.Call("ProcessCommandLineResults");
			}
			finally
			{
				Program.ProcessCommandLine(new[] { "-debug" });
				// ProcessCommandLine does not clear the folder, which a later start-up would follow.
				typeof(Program).GetField("m_realTimeLogLocation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
			LiveUlsEntriesPage page = App.Page;
			Assert.Contains(dir, page.Pump.Input.LongName);
			// The reader skips to the end once it has opened the file.
			Thread.Sleep(1000);

			using (StreamWriter writer = new StreamWriter(first, true))
			{
				writer.Write(Line("23:13:01.00", "appended"));
				writer.Write(Line("23:13:02.00", "split first...") + Line("23:13:02.00*", "...and second"));
				// Half a line is held until its end is written.
				string half = Line("23:13:03.00", "written in two goes");
				writer.Write(half.Substring(0, 30));
				writer.Flush();
				Thread.Sleep(1500);
				writer.Write(half.Substring(30));
			}
			WaitForMessages(page, "appended", "split firstand second", "written in two goes");

			// A newer file is followed next, from its start, without its header.
			File.WriteAllText(Path.Combine(dir, "SRV01-20231213-2314.log"), "Timestamp\tProcess\tTID\tArea\tCategory\tEventID\tLevel\tMessage\tCorrelation\r\n" + Line("23:14:00.00", "in the newer file"));
			WaitForMessages(page, "appended", "split firstand second", "written in two goes", "in the newer file");

			// The long-feed question is still open when the tab is closed; Cancel then leaves the
			// feed stopped.
			UlsRealtimePump input = (UlsRealtimePump)((CompositePump)page.Pump.Input)[0];
			Exception failure = null;
			Thread asking = new Thread(() =>
			{
				try { typeof(UlsRealtimePump).GetMethod("TimeOut", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { null }); }
				catch (TargetInvocationException e) { failure = e.InnerException; }
			});
			asking.Start();
			AutoDisposeForm question = null;
			App.WaitFor(() => (question = App.Ui(() => Application.OpenForms.OfType<AutoDisposeForm>().FirstOrDefault())) != null);
			App.CloseAllTabs();
			App.WaitFor(() => (bool)typeof(UlsRealtimePump).GetField("fExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(input));
			question.Invoke(new Action(() => question.DialogResult = DialogResult.Cancel));
			asking.Join();
			Assert.Null(failure);
		}
	}
}
