/*
 * Edits the application options in a modal dialog. Load runs before the form is shown and reads
 * every RegistrySetting field and the duration box. FormClosed runs after a button has set the
 * DialogResult, and it writes those values back. Leaving by Cancel, Escape or the title bar writes
 * nothing, so the stored values stay as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Tools > Options. The [RegistrySetting] fields are read from and written to the registry by
    /// RegistryConfig; the real time feed duration goes to Settings.xml through Config, which is
    /// written at exit. Only OK stores the values.
    /// </summary>
    public class OptionsForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        [RegistrySetting(RegistryConfig.Options.Key, RegistryConfig.Options.NotificationsEnabledValue, true)]
        private CheckBox notificationsEnabledCheckBox;
        private Label notificationFileLabel;
        [RegistrySetting(RegistryConfig.Options.Key, RegistryConfig.Options.NotificationFileValue, "")]
        private FilePickerTextBox notificationFilePicker;
        [RegistrySetting(RegistryConfig.Options.Key, RegistryConfig.Options.HighlightEntireRowValue, false)]
        private CheckBox highlightEntireRowCheckBox;
        [RegistrySetting(RegistryConfig.Options.Key, RegistryConfig.Options.AllowLargeFilesValue, true)]
        private CheckBox allowLargeFilesCheckBox;
        private Label tempDirectoryLabel;
        [RegistrySetting(RegistryConfig.Options.Key, RegistryConfig.Options.TempDirectoryValue, "")]
        private TextBox tempDirectoryTextBox;
        [RegistrySetting(RegistryConfig.UlsDump.Key, RegistryConfig.UlsDump.UseLogsValue, false)]
        private CheckBox useLogsCheckBox;
        private Label logDirLabel;
        [RegistrySetting(RegistryConfig.UlsDump.Key, RegistryConfig.UlsDump.LogDirValue, "")]
        private TextBox logDirTextBox;
        private Label durationLabel;
        /// <summary>
        /// It has no RegistrySetting, so it is loaded and stored by hand in OptionsForm_Load and
        /// OptionsForm_FormClosed.
        /// </summary>
        private NumericUpDown durationUpDown;
        private Button okayButton;
        private Button cancelButton;

        public OptionsForm()
        {
            InitializeComponent();
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            RegistryConfig.FillFormFromRegistry(this);
            // The box takes 0 to int.MaxValue, since Minimum keeps its default of 0. A stored
            // value outside that range makes the NumericUpDown setter throw.
            durationUpDown.Value = Program.Gumplication.Config.RealTimeDurationInMinutes;
        }

        private void OptionsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed runs however the dialog ends, and a modal form closed from its title bar
            // reports Cancel.
            if (this.DialogResult == DialogResult.OK)
            {
                RegistryConfig.FillRegistryFromForm(this);
                // The Gumplication keeps its own copy, which the real-time pump reads.
                Program.Gumplication.Config.RealTimeDurationInMinutes = (int)durationUpDown.Value;
                Program.Gumplication.RealTimeDurationInMinutes = (int)durationUpDown.Value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.notificationsEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.notificationFileLabel = new System.Windows.Forms.Label();
            this.notificationFilePicker = new UlsGump.FilePickerTextBox();
            this.highlightEntireRowCheckBox = new System.Windows.Forms.CheckBox();
            this.allowLargeFilesCheckBox = new System.Windows.Forms.CheckBox();
            this.tempDirectoryLabel = new System.Windows.Forms.Label();
            this.tempDirectoryTextBox = new System.Windows.Forms.TextBox();
            this.useLogsCheckBox = new System.Windows.Forms.CheckBox();
            this.logDirLabel = new System.Windows.Forms.Label();
            this.logDirTextBox = new System.Windows.Forms.TextBox();
            this.durationLabel = new System.Windows.Forms.Label();
            this.durationUpDown = new System.Windows.Forms.NumericUpDown();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.durationUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // notificationsEnabledCheckBox
            // 
            this.notificationsEnabledCheckBox.AutoSize = true;
            this.notificationsEnabledCheckBox.Location = new System.Drawing.Point(12, 12);
            this.notificationsEnabledCheckBox.Name = "notificationsEnabledCheckBox";
            this.notificationsEnabledCheckBox.TabIndex = 0;
            this.notificationsEnabledCheckBox.Text = "&Track notifications";
            this.notificationsEnabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // notificationFileLabel
            // 
            this.notificationFileLabel.AutoSize = true;
            this.notificationFileLabel.Location = new System.Drawing.Point(12, 38);
            this.notificationFileLabel.Name = "notificationFileLabel";
            this.notificationFileLabel.TabIndex = 1;
            this.notificationFileLabel.Text = "Notification &sound (empty for the system sound):";
            // 
            // notificationFilePicker
            // 
            this.notificationFilePicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notificationFilePicker.Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*";
            this.notificationFilePicker.Location = new System.Drawing.Point(8, 54);
            this.notificationFilePicker.Name = "notificationFilePicker";
            this.notificationFilePicker.Size = new System.Drawing.Size(330, 29);
            this.notificationFilePicker.TabIndex = 2;
            // 
            // highlightEntireRowCheckBox
            // 
            this.highlightEntireRowCheckBox.AutoSize = true;
            this.highlightEntireRowCheckBox.Location = new System.Drawing.Point(12, 90);
            this.highlightEntireRowCheckBox.Name = "highlightEntireRowCheckBox";
            this.highlightEntireRowCheckBox.TabIndex = 3;
            this.highlightEntireRowCheckBox.Text = "Smart highlight the entire &row";
            this.highlightEntireRowCheckBox.UseVisualStyleBackColor = true;
            // 
            // allowLargeFilesCheckBox
            // 
            this.allowLargeFilesCheckBox.AutoSize = true;
            this.allowLargeFilesCheckBox.Location = new System.Drawing.Point(12, 114);
            this.allowLargeFilesCheckBox.Name = "allowLargeFilesCheckBox";
            this.allowLargeFilesCheckBox.TabIndex = 4;
            this.allowLargeFilesCheckBox.Text = "Allow &large files (cache entries in a temporary file)";
            this.allowLargeFilesCheckBox.UseVisualStyleBackColor = true;
            // 
            // tempDirectoryLabel
            // 
            this.tempDirectoryLabel.AutoSize = true;
            this.tempDirectoryLabel.Location = new System.Drawing.Point(12, 140);
            this.tempDirectoryLabel.Name = "tempDirectoryLabel";
            this.tempDirectoryLabel.TabIndex = 5;
            this.tempDirectoryLabel.Text = "Te&mp directory (empty for the system temp path):";
            // 
            // tempDirectoryTextBox
            // 
            this.tempDirectoryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tempDirectoryTextBox.Location = new System.Drawing.Point(12, 156);
            this.tempDirectoryTextBox.Name = "tempDirectoryTextBox";
            this.tempDirectoryTextBox.Size = new System.Drawing.Size(322, 20);
            this.tempDirectoryTextBox.TabIndex = 6;
            // 
            // useLogsCheckBox
            // 
            this.useLogsCheckBox.AutoSize = true;
            this.useLogsCheckBox.Location = new System.Drawing.Point(12, 186);
            this.useLogsCheckBox.Name = "useLogsCheckBox";
            this.useLogsCheckBox.TabIndex = 7;
            this.useLogsCheckBox.Text = "&Use directory location for real-time feeds";
            this.useLogsCheckBox.UseVisualStyleBackColor = true;
            // 
            // logDirLabel
            // 
            this.logDirLabel.AutoSize = true;
            this.logDirLabel.Location = new System.Drawing.Point(12, 212);
            this.logDirLabel.Name = "logDirLabel";
            this.logDirLabel.TabIndex = 8;
            this.logDirLabel.Text = "Log &file location:";
            // 
            // logDirTextBox
            // 
            this.logDirTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logDirTextBox.Location = new System.Drawing.Point(12, 228);
            this.logDirTextBox.Name = "logDirTextBox";
            this.logDirTextBox.Size = new System.Drawing.Size(322, 20);
            this.logDirTextBox.TabIndex = 9;
            // 
            // durationLabel
            // 
            this.durationLabel.AutoSize = true;
            this.durationLabel.Location = new System.Drawing.Point(12, 262);
            this.durationLabel.Name = "durationLabel";
            this.durationLabel.TabIndex = 10;
            this.durationLabel.Text = "Real time feed &duration (minutes, 0 for no limit):";
            // 
            // durationUpDown
            // 
            this.durationUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.durationUpDown.Location = new System.Drawing.Point(264, 259);
            this.durationUpDown.Maximum = new decimal(int.MaxValue);
            this.durationUpDown.Name = "durationUpDown";
            this.durationUpDown.Size = new System.Drawing.Size(70, 20);
            this.durationUpDown.TabIndex = 11;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(178, 296);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 12;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(259, 296);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(346, 331);
            this.Controls.Add(this.notificationsEnabledCheckBox);
            this.Controls.Add(this.notificationFileLabel);
            this.Controls.Add(this.notificationFilePicker);
            this.Controls.Add(this.highlightEntireRowCheckBox);
            this.Controls.Add(this.allowLargeFilesCheckBox);
            this.Controls.Add(this.tempDirectoryLabel);
            this.Controls.Add(this.tempDirectoryTextBox);
            this.Controls.Add(this.useLogsCheckBox);
            this.Controls.Add(this.logDirLabel);
            this.Controls.Add(this.logDirTextBox);
            this.Controls.Add(this.durationLabel);
            this.Controls.Add(this.durationUpDown);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptionsForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.durationUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
