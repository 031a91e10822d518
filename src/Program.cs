using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UlsGump.Addin;
using UlsGump.Column;
using System.Reflection;

namespace UlsGump
{
	static class Program
	{
		const String FileArgument = "file:";
		const String UlsArgument = "ulsrt";
		const String RealTimeArgument = "realtime:";
		const String DebugArgument = "debug";
		const String ZzzArgument = "zzz";

		static List<String> m_initialFiles = new List<string>();
		static bool m_activateUls = false;
		static bool m_isDebug = false;
		static bool m_zzz = false;
		static String m_realTimeLogLocation = null;
		static String m_initialWorkspace = null;
		/// <summary>
		/// Indexed by UlsBasicColumn.BasicColumn value; slots for columns not pooled stay null.
		/// </summary>
		static ValueAtomizer[] m_atomizers = new ValueAtomizer[10];
		static internal Gumplication Gumplication => m_application;

		static Program()
		{
			for (int n = 0; n < m_atomizers.Length; n++)
			{
				ValueAtomizer atom = null;
				// Only these columns repeat enough to pool; GetAtomizer returns null for any other
				// column.
				switch ((UlsBasicColumn.BasicColumn)n)
				{
					case UlsBasicColumn.BasicColumn.PID:
					case UlsBasicColumn.BasicColumn.TID:
					case UlsBasicColumn.BasicColumn.Product:
					case UlsBasicColumn.BasicColumn.Category:
					case UlsBasicColumn.BasicColumn.EventId:
					case UlsBasicColumn.BasicColumn.Level:
					case UlsBasicColumn.BasicColumn.Correlation:
					case UlsBasicColumn.BasicColumn.Server:
						atom = new ValueAtomizer();
						break;
				}
				m_atomizers[n] = atom;
			}
			AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);
			AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_DomainUnload);
		}

		static void CurrentDomain_DomainUnload(object sender, EventArgs e)
		{
		}

		static void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			// Saves the configuration on exit however the process ends, as long as Main got far
			// enough to assign it.
			if (Gumplication.Config != null)
			{
				Gumplication.AddinManager.Save();
				Gumplication.Config.Save();
			}
		}

		/// <summary>
		/// Case-insensitive prefix match; returns an empty value when the argument is exactly the
		/// prefix, null when it does not match.
		/// </summary>
		static bool GetArgValue(String fullArg, String argPrefix, out String value)
		{
			value = null;

			if (!fullArg.StartsWith(argPrefix, StringComparison.InvariantCultureIgnoreCase))
				return false;

			value = "";
			//This is an exactly matching argument
			if (fullArg.Length == argPrefix.Length)
			 return true;

			value = fullArg.Substring(argPrefix.Length);
			return true;
		}

		static internal void ShowHelp()
		{
			ShowHelpForm help = new ShowHelpForm();
			help.ShowDialog();
		}

		[STAThread]
		static void Main(string[] args)
		{
			if (!ProcessCommandLine(args))
				return;

			// In debug mode UI-thread exceptions are left unhandled instead of shown in the error
			// dialog.
			if (!m_isDebug)
				Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// The configuration files and the color location are in here, so please
			// do it first, before other things
			Config config = new Config();
			config.Load();
			Gumplication.MainFormWrapper.RealMainForm = new MainForm(Gumplication);
			Gumplication.Config = config;
			Gumplication.AddinManager.Load();



			// The built-in activities addin is registered only once; later runs find it in the
			// addin manager.
			if (!Gumplication.AddinManager.Contains("Activities Addin"))
			{
				AddinWrapper addin = new AddinWrapper("Activities Addin", System.Reflection.Assembly.GetExecutingAssembly().Location, "UlsGump.Activities.ActivitiesAddin");
				Gumplication.AddinManager.Add(addin);
				addin.Load();
				addin.Enabled = true;
			}

			SetDefaultDirectories();
			SetupDefaultFormatting();
			SetupDefaultNotifications();
			Application.Run(Gumplication.MainFormWrapper.RealMainForm);
		}

		/// <summary>
		/// The command line must conform to one of several possibilities:
		/// "filename1" "filename2" - both are loaded as LDs
		/// "file:filename1" "file:filename2" - same as above, more specific
		/// "file:filename" "ulsrt" - file is loaded, managed realtime is then setup
		///	And other combinations of file/ulsrt
		/// </summary>
		/// <param name="args"></param>
		static internal bool ProcessCommandLine(String[] args)
		{
			m_initialFiles.Clear();
			m_activateUls = false;
			m_isDebug = false;
			//there may not be any indirect uls/file arguments, so ignore
			foreach (string arg in args)
			{
				// Bare arguments that name an existing file are opened; a name containing
				// "ulsworkspace" becomes the workspace and the last such one wins. Bare arguments
				// naming no file are ignored.
				String nomarg = arg;
				if ((!nomarg.StartsWith("-") && !nomarg.StartsWith("/")) || File.Exists(nomarg))
				{
					//what if this is a direct file? not prefixed by anything that
					//is directed - there is a way to defeat this by actually specifying
					//the first argument as a valid readable file that is not a .ld
					if (File.Exists(nomarg))
					{
						if (nomarg.LastIndexOf("ulsworkspace") != -1)
							m_initialWorkspace = nomarg;
						else
							m_initialFiles.Add(nomarg);
					}
					continue;
				}
					//if command line args start with '-' or '/', then they are considered
					//command line args and not filenames
					nomarg = nomarg.Substring(1);
					String val = null;
					if (nomarg == "?")
					{
						ShowHelp();
						// Returning false makes Main exit after the help dialog.
						return false;
					}
					if (GetArgValue(nomarg, FileArgument, out val))
					{
						m_initialFiles.Add(val);
						continue;
					}
					if (GetArgValue(nomarg, UlsArgument, out val))
					{
						m_activateUls = true;
						continue;
					}
					if (GetArgValue(nomarg, RealTimeArgument, out val))
					{
						m_realTimeLogLocation = val;
						continue;
					}
					if (GetArgValue(nomarg, DebugArgument, out val))
					{
						m_isDebug = true;
						continue;
					}
			}
			return true;
		}

		/// <summary>
		/// Every time this app is invocated, the form must support a default notification
		/// filter. This is a good place to look disk for any file or setup a default if
		/// none exists.
		/// </summary>
		static void SetupDefaultNotifications()
		{
			// A saved notification filter file takes priority over the built-in Assert or Critical
			// default.
			String ffile = Path.Combine(Config.MyGumpDirectory, Config.DefaultNotificationFilterFile);
			if (File.Exists(ffile))
			{
				Gumplication.NotificationManager.FilterHolder.Filter = Utils.LoadFilterFile(ffile);
				return;
			}
			FilterGroup fg = new FilterGroup();
			FieldFilter ff = new FieldFilter();
			ff.Column = Gumplication.Columns.GetColumnByName("Level");
			ff.FilterText = "Assert";
			fg.Add(ff, Operand.Or);
			ff = new FieldFilter();
			ff.Column = Gumplication.Columns.GetColumnByName("Level");
			ff.FilterText = "Critical";
			fg.Add(ff, Operand.Or);
			Gumplication.NotificationManager.FilterHolder.Filter = fg;
		}

		/// <summary>
		/// Every time this app is invocated, the form must support the existance of this
		/// directory in MyDocuments.
		/// </summary>
		static void SetDefaultDirectories()
		{
			if (!Directory.Exists(Config.MyGumpDirectory))
				Directory.CreateDirectory(Config.MyGumpDirectory);
		}
		/// <summary>
		/// Whenever this app is invoked, it must have at least a default formatting collection
		/// </summary>
		static void SetupDefaultFormatting()
		{
			// The collection is replaced on every call, so formats from a saved file or the
			// defaults never accumulate.
			MainColorCollection = new UlsFormatCollection((UlsFormatCollection)null);
			String ffile = Path.Combine(Config.MyGumpDirectory, Config.DefaultFormattingFile);
			if (File.Exists(ffile))
			{
				Utils.LoadFormatFile(ffile, MainColorCollection);
				return;
			}

			FilterGroup fg = new FilterGroup();
			FieldFilter ff = new FieldFilter();
			ff.Column = Gumplication.Columns.GetColumnByName("Level");
			ff.FilterText = "Assert";
			fg.Add(ff, Operand.Or);
			ff = new FieldFilter();
			ff.Column = Gumplication.Columns.GetColumnByName("Level");
			ff.FilterText = "Critical";
			fg.Add(ff, Operand.Or);
			// Entries whose Level is Assert or Critical are drawn white on salmon.
			MainColorCollection.Add(new UlsFormat((UlsColumn)null, Color.White, Color.Salmon, fg));

			fg = new FilterGroup();
			ff = new FieldFilter();
			ff.Column = Gumplication.Columns.GetColumnByName("Product");
			ff.FilterText = "UlsViewer";
			fg.Add(ff, Operand.Or);
			MainColorCollection.Add(new UlsFormat((UlsColumn)null, Color.White, Color.Blue, fg));
		}

		private static readonly Gumplication m_application = new Gumplication();

		static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ErrorInfoForm form = new ErrorInfoForm();
			form.ErrorText = e.Exception.ToString();
			form.ShowDialog();
		}

		static internal UlsFormatCollection MainColorCollection
		{
			get { return m_mainColorCollection; }
			set { m_mainColorCollection = value; }
		}
		static UlsFormatCollection m_mainColorCollection;

		static internal List<String> InitialFiles
		{
			get { return m_initialFiles; }
		}
		static internal String RealTimeLogLocation
		{
			get { return m_realTimeLogLocation; }
		}

		static internal ValueAtomizer GetAtomizer(UlsBasicColumn.BasicColumn column)
		{
			int index = (int)column;
			// Out-of-range columns return null just like columns that have no pool.
			if (index < 0 || index >= m_atomizers.Length)
				return null;
			return m_atomizers[index];
		}
		static internal ValueAtomizer ProductAtomizer
		{
			get 
			{ 
				return GetAtomizer(UlsBasicColumn.BasicColumn.Product);
			}
		}
		static internal ValueAtomizer CategoryAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.Category);
			}
		}
		static internal ValueAtomizer EventAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.EventId);
			}
		}
		static internal ValueAtomizer LevelAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.Level);
			}
		}
		static internal ValueAtomizer CidAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.Correlation);
			}
		}
		static internal ValueAtomizer PidAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.PID);
			}
		}
		static internal ValueAtomizer TidAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.TID);
			}
		}
		static internal ValueAtomizer ServerAtomizer
		{
			get
			{
				return GetAtomizer(UlsBasicColumn.BasicColumn.Server);
			}
		}

		static internal bool ActivateUls
		{
			get { return m_activateUls; }
			set { m_activateUls = value; }
		}
		static internal bool IsDebug
		{
			get { return m_isDebug; }
			set { m_isDebug = value; }
		}
		static internal String InitialWorkspace
		{
			get { return m_initialWorkspace; }
		}
	}
}
