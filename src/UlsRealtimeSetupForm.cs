/*
 * A dialog that chooses between the default log directory feed and a directory the user picks. On
 * Load it reads UseLogs and LogDir under "UlsDumpExe" from the registry config, defaulting to
 * false and an empty string. On close it writes both back only if the dialog ended with OK. The
 * directory options group is enabled only while its radio is checked. DefaultLocation is shown
 * read-only for the caller to fill.
 */
using System;
using System.Windows.Forms;

namespace UlsGump
{
	public partial class UlsRealtimeSetupForm : Form
	{
		public UlsRealtimeSetupForm()
		{
			InitializeComponent();
		}

		private void useLogFilesRadio_CheckedChanged(object sender, EventArgs e)
		{
			// This fires on both check and uncheck, so picking the other radio disables the group
			// again.
			logFileOptionsGroup.Enabled = useLogFilesRadio.Checked;
		}

		public bool UseLogs
		{
			get
			{
				return useLogFilesRadio.Checked;
			}
			set
			{
				useLogFilesRadio.Checked = value;
				// Both radios are set so the pair never shows the same state.
				dontUseLogsRadio.Checked = !value;
			}
		}

		public string LogDirectory
		{
			get
			{
				return logLocationTextbox.Text;
			}
			set
			{
				logLocationTextbox.Text = value;
			}
		}

		public string DefaultLocation
		{
			get
			{
				return defaultLocationTextbox.Text;
			}
			set
			{
				defaultLocationTextbox.Text = value;
				if (!string.IsNullOrEmpty(value))
				{
					defaultLocationTextbox.SelectionStart = value.Length;
				}
			}
		}

		private void browseLogDirButton_Click(object sender, EventArgs e)
		{
			if (logsDirDialog.ShowDialog(this) == DialogResult.OK)
			{
				LogDirectory = logsDirDialog.SelectedPath;
			}
		}

		private void UlsRealtimeSetupForm_Load(object sender, EventArgs e)
		{
			// Values a caller assigns before showing the form are replaced here by the stored
			// ones.
			UseLogs = RegistryConfig.GetValue("UlsDumpExe", "UseLogs", false);
			LogDirectory = RegistryConfig.GetValue("UlsDumpExe", "LogDir", "");
		}

		private void UlsRealtimeSetupForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Cancel or closing the window saves nothing, so the stored values stay as they were.
			if( this.DialogResult == DialogResult.OK )
			{
				RegistryConfig.SetValue("UlsDumpExe", "UseLogs", UseLogs );
				RegistryConfig.SetValue("UlsDumpExe", "LogDir", LogDirectory);
			}
		}
	}
}
