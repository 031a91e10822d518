/*
 * Checks how Program.ProcessCommandLine sorts each kind of argument into its static settings. A
 * second call with no arguments must then empty the files and clear the flags.
 */
using System.IO;
using System.Reflection;
using Xunit;

namespace UlsGump.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void ProcessCommandLineSortsEachKindOfArgument()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ulsgump-args");
			Directory.CreateDirectory(dir);
			string log = Path.Combine(dir, "SRV-20231213-2313.log");
			string workspace = Path.Combine(dir, "tabs.ulsworkspace");
			File.WriteAllText(log, "");
			File.WriteAllText(workspace, "<UlsWorkspace/>");

			// Plain paths and -file: values go to InitialFiles, /ulsrt sets ActivateUls and
			// -realtime: gives the live folder. -debug sets IsDebug and the .ulsworkspace file
			// becomes the workspace. no-such-file.log, a plain path to no file, appears nowhere.
			Assert.True(Program.ProcessCommandLine(new[] { log, "-file:other.log", "/ulsrt", "-realtime:" + dir, "-debug", workspace, "no-such-file.log" }));

			Assert.Equal(new[] { log, "other.log" }, Program.InitialFiles);
			Assert.True(Program.ActivateUls);
			Assert.Equal(dir, Program.RealTimeLogLocation);
			Assert.True(Program.IsDebug);
			Assert.Equal(workspace, Program.InitialWorkspace);

			// ProcessCommandLine keeps the workspace and the live folder of an earlier call.
			foreach (string field in new[] { "m_initialWorkspace", "m_realTimeLogLocation" })
				typeof(Program).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Program.ProcessCommandLine(new string[0]);
			Assert.Empty(Program.InitialFiles);
			Assert.False(Program.ActivateUls);
			Assert.False(Program.IsDebug);
		}
	}
}
