using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
	public partial class UlsRealtimeSetupForm : Form
	{
		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.dontUseLogsRadio = new System.Windows.Forms.RadioButton();
			this.useLogFilesRadio = new System.Windows.Forms.RadioButton();
			this.logFileOptionsGroup = new System.Windows.Forms.GroupBox();
			this.browseLogDirButton = new System.Windows.Forms.Button();
			this.logLocationTextbox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.okayButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.ulsExeFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.logsDirDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.defaultLocationTextbox = new System.Windows.Forms.TextBox();
			this.logFileOptionsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// dontUseLogsRadio
			// 
			this.dontUseLogsRadio.AutoSize = true;
			this.dontUseLogsRadio.Checked = true;
			this.dontUseLogsRadio.Location = new System.Drawing.Point(13, 13);
			this.dontUseLogsRadio.Name = "dontUseLogsRadio";
			this.dontUseLogsRadio.Size = new System.Drawing.Size(325, 17);
			this.dontUseLogsRadio.TabIndex = 0;
			this.dontUseLogsRadio.TabStop = true;
			this.dontUseLogsRadio.Text = "Use ULS feed from default log-file directory (local machine only):";
			this.dontUseLogsRadio.UseVisualStyleBackColor = true;
			// 
			// useLogFilesRadio
			// 
			this.useLogFilesRadio.AutoSize = true;
			this.useLogFilesRadio.Location = new System.Drawing.Point(13, 70);
			this.useLogFilesRadio.Name = "useLogFilesRadio";
			this.useLogFilesRadio.Size = new System.Drawing.Size(213, 17);
			this.useLogFilesRadio.TabIndex = 2;
			this.useLogFilesRadio.TabStop = true;
			this.useLogFilesRadio.Text = "Use directory location for real-time feeds";
			this.useLogFilesRadio.UseVisualStyleBackColor = true;
			this.useLogFilesRadio.CheckedChanged += new System.EventHandler(this.useLogFilesRadio_CheckedChanged);
			// 
			// logFileOptionsGroup
			// 
			this.logFileOptionsGroup.Controls.Add(this.browseLogDirButton);
			this.logFileOptionsGroup.Controls.Add(this.logLocationTextbox);
			this.logFileOptionsGroup.Controls.Add(this.label2);
			this.logFileOptionsGroup.Enabled = false;
			this.logFileOptionsGroup.Location = new System.Drawing.Point(39, 94);
			this.logFileOptionsGroup.Name = "logFileOptionsGroup";
			this.logFileOptionsGroup.Size = new System.Drawing.Size(554, 52);
			this.logFileOptionsGroup.TabIndex = 3;
			this.logFileOptionsGroup.TabStop = false;
			this.logFileOptionsGroup.Text = "Log file options";
			// 
			// browseLogDirButton
			// 
			this.browseLogDirButton.Location = new System.Drawing.Point(528, 14);
			this.browseLogDirButton.Name = "browseLogDirButton";
			this.browseLogDirButton.Size = new System.Drawing.Size(20, 23);
			this.browseLogDirButton.TabIndex = 2;
			this.browseLogDirButton.Text = "...";
			this.browseLogDirButton.UseVisualStyleBackColor = true;
			this.browseLogDirButton.Click += new System.EventHandler(this.browseLogDirButton_Click);
			// 
			// logLocationTextbox
			// 
			this.logLocationTextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.logLocationTextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.logLocationTextbox.Location = new System.Drawing.Point(97, 17);
			this.logLocationTextbox.Name = "logLocationTextbox";
			this.logLocationTextbox.Size = new System.Drawing.Size(425, 20);
			this.logLocationTextbox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Log file location:";
			// 
			// okayButton
			// 
			this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okayButton.Location = new System.Drawing.Point(437, 165);
			this.okayButton.Name = "okayButton";
			this.okayButton.Size = new System.Drawing.Size(75, 23);
			this.okayButton.TabIndex = 4;
			this.okayButton.Text = "OK";
			this.okayButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(518, 165);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// ulsExeFileDialog
			// 
			this.ulsExeFileDialog.Filter = "UlsDump.exe|UlsDump.exe";
			// 
			// defaultLocationTextbox
			// 
			this.defaultLocationTextbox.Location = new System.Drawing.Point(39, 37);
			this.defaultLocationTextbox.Name = "defaultLocationTextbox";
			this.defaultLocationTextbox.ReadOnly = true;
			this.defaultLocationTextbox.Size = new System.Drawing.Size(554, 20);
			this.defaultLocationTextbox.TabIndex = 1;
			// 
			// UlsRealtimeSetupForm
			// 
			this.AcceptButton = this.okayButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(605, 200);
			this.Controls.Add(this.defaultLocationTextbox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okayButton);
			this.Controls.Add(this.logFileOptionsGroup);
			this.Controls.Add(this.useLogFilesRadio);
			this.Controls.Add(this.dontUseLogsRadio);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UlsRealtimeSetupForm";
			this.ShowInTaskbar = false;
			this.Text = "Setup the ULS Runtime feed";
			this.Load += new System.EventHandler(this.UlsRealtimeSetupForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UlsRealtimeSetupForm_FormClosed);
			this.logFileOptionsGroup.ResumeLayout(false);
			this.logFileOptionsGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion


		private System.ComponentModel.IContainer components;
		private RadioButton dontUseLogsRadio;
		private RadioButton useLogFilesRadio;
		private GroupBox logFileOptionsGroup;
		private Label label2;
		private TextBox logLocationTextbox;
		private Button browseLogDirButton;
		private Button okayButton;
		private Button cancelButton;
		private OpenFileDialog ulsExeFileDialog;
		private FolderBrowserDialog logsDirDialog;
		private TextBox defaultLocationTextbox;
	}
}
