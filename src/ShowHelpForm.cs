/*
 * Shows a fixed, read-only usage text for the program's command-line arguments in a resizable
 * dialog. The constructor builds the designer controls first, then fills the text box from
 * GetHelpText using the running assembly's name plus ".exe". GetHelpText is static and internal,
 * so the same text can be produced without showing the form. The OK button is both the accept and
 * the cancel button and carries DialogResult.OK, so under ShowDialog, Enter, Escape or a click all
 * close the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Lists the command-line arguments that Program.ProcessCommandLine accepts.
    /// </summary>
    public class ShowHelpForm : Form
    {
        private IContainer components = null;
        private TextBox helpTextBox;
        private Button okayButton;

        public ShowHelpForm()
        {
            // InitializeComponent must run first, because helpTextBox is null until it creates the
            // control.
            InitializeComponent();
            helpTextBox.Text = GetHelpText(Assembly.GetExecutingAssembly().GetName().Name + ".exe");
        }

        internal static string GetHelpText(string exeName)
        {
            // Every {0} in the verbatim template becomes the exe name; for example "app.exe" gives
            // "Usage: app.exe [arguments]". A literal brace added to this text would have to be
            // doubled, or String.Format throws.
            return String.Format(
@"Usage: {0} [arguments]

  <file>                 Opens an existing log file in its own tab. A path
                         that does not exist is ignored.
  -file:<file>           Opens the log file in its own tab.
  -ulsrt                 Follows the default ULS log folder in real time.
  -realtime:<folder>     Follows the newest log file in <folder> in real time.
  -debug                 Debug mode: errors are not caught by the error dialog.
  <name>.ulsworkspace    Loads a saved workspace; all other arguments are then
                         ignored.
  -?                     Shows this help and exits.

Arguments may start with - or /. The value follows the colon with no space.
Names are not case-sensitive, and several arguments may be combined.

Examples:
  {0} C:\logs\a.log C:\logs\b.log
  {0} -file:C:\logs\a.log -ulsrt
  {0} /realtime:C:\logs
  {0} C:\work\my.ulsworkspace", exeName);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.helpTextBox = new System.Windows.Forms.TextBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpTextBox
            // 
            this.helpTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.helpTextBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.helpTextBox.Location = new System.Drawing.Point(12, 12);
            this.helpTextBox.Multiline = true;
            this.helpTextBox.Name = "helpTextBox";
            this.helpTextBox.ReadOnly = true;
            this.helpTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.helpTextBox.Size = new System.Drawing.Size(600, 320);
            this.helpTextBox.TabIndex = 1;
            this.helpTextBox.WordWrap = false;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(537, 338);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // ShowHelpForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(624, 373);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.helpTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowHelpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Command Line Help";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
