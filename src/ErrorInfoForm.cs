/*
 * Displays error text in a resizable dialog: the box is anchored on all four sides so it grows
 * with the form, scrolls both ways and does not wrap. The OK button is both the accept and the
 * cancel button, so Enter and Escape both close the dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Shows an error's full text in a read-only box the user can select and copy from.
    /// </summary>
    public class ErrorInfoForm : Form
    {
        private IContainer components = null;
        private TextBox errorTextBox;
        private Button okayButton;

        public ErrorInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only, and it writes straight into the text box, so it works any time after the
        /// constructor has built the controls.
        /// </summary>
        public string ErrorText
        {
            set { errorTextBox.Text = value; }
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
            // The base Form call runs whether or not components was disposed.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.errorTextBox = new System.Windows.Forms.TextBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // errorTextBox
            // 
            this.errorTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.errorTextBox.Location = new System.Drawing.Point(12, 12);
            this.errorTextBox.Multiline = true;
            this.errorTextBox.Name = "errorTextBox";
            this.errorTextBox.ReadOnly = true;
            this.errorTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.errorTextBox.Size = new System.Drawing.Size(518, 272);
            this.errorTextBox.TabIndex = 1;
            this.errorTextBox.WordWrap = false;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(455, 290);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // ErrorInfoForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(542, 325);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.errorTextBox);
            this.MinimizeBox = false;
            this.Name = "ErrorInfoForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Error";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
