/*
 * A modal dialog that OK and Cancel close with their DialogResult, also on Enter and Escape. A
 * caller prefills the box through GotoTimeText and, after OK, reads GotoTime, which parses the
 * current text again on each read.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Asks for a time to jump to. The text is read the way ULS times are parsed (en-US), so
    /// "MM/dd/yyyy HH:mm:ss.ff" as shown in the list is accepted.
    /// </summary>
    public class GotoTimeForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox timeTextBox;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Button cancelButton;

        public GotoTimeForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.timeTextBox = new System.Windows.Forms.TextBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Go to the entry nearest this time (MM/dd/yyyy HH:mm:ss.ff):";
            // 
            // timeTextBox
            // 
            this.timeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.timeTextBox.Location = new System.Drawing.Point(15, 28);
            this.timeTextBox.Name = "timeTextBox";
            this.timeTextBox.Size = new System.Drawing.Size(297, 20);
            this.timeTextBox.TabIndex = 1;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(156, 58);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 2;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(237, 58);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // GotoTimeForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(324, 93);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.timeTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GotoTimeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Go To Time";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Write-only: it only prefills the box, and the edited text comes back through GotoTime.
        /// </summary>
        public string GotoTimeText
        {
            set
            {
                this.timeTextBox.Text = value;
            }
        }

        /// <summary>
        /// The typed time, or null when the text does not parse as an en-US date and time.
        /// </summary>
        public DateTime? GotoTime
        {
            get
            {
                DateTime result;
                // Empty or unreadable text gives null instead of an exception, so callers must
                // check for a value even after OK.
                if (DateTime.TryParse(this.timeTextBox.Text, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out result))
                {
                    return result;
                }
                return null;
            }
        }
    }
}
