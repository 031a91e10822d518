/*
 * Shows a modal question whose default button counts down once a second from the given number and,
 * at zero, closes the form with that button's DialogResult. The constructor picks the default
 * button, keeps its plain caption and writes the first count. Load starts the one-second timer,
 * and each Tick lowers the count and rewrites the caption. FormClosed stops the timer whether the
 * user answered or the time ran out.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// A modal OK/Cancel question that answers itself after a number of seconds. The default
    /// button (OK when okIsDefault, else Cancel) shows the seconds left and is the result when the
    /// time runs out.
    /// </summary>
    public class AutoDisposeForm : Form
    {
        private IContainer components = null;
        private Label messageLabel;
        private Button okayButton;
        private Button cancelButton;
        private Timer countdownTimer;

        private int m_secondsLeft;
        private Button m_defaultButton;
        /// <summary>
        /// This is the caption without the count, so each update builds "Cancel (3)" from "Cancel"
        /// instead of appending to the already counted text.
        /// </summary>
        private string m_defaultButtonText;

        public AutoDisposeForm(string caption, string text, bool okIsDefault, int seconds)
        {
            InitializeComponent();

            this.Text = caption;
            messageLabel.Text = text;
            m_secondsLeft = seconds;

            m_defaultButton = okIsDefault ? okayButton : cancelButton;
            m_defaultButtonText = m_defaultButton.Text;
            // This replaces the designer's AcceptButton of OK, so Enter gives the default answer,
            // while Escape still maps to Cancel.
            this.AcceptButton = m_defaultButton;
            this.ActiveControl = m_defaultButton;
            UpdateCountdown();
        }

        private void UpdateCountdown()
        {
            m_defaultButton.Text = String.Format("{0} ({1})", m_defaultButtonText, m_secondsLeft);
        }

        private void AutoDisposeForm_Load(object sender, EventArgs e)
        {
            countdownTimer.Start();
        }

        private void countdownTimer_Tick(object sender, EventArgs e)
        {
            // With seconds = 3, the first two ticks show 2 and 1 and the third closes the form
            // without ever showing 0. A value of 0 or less closes the form on the first tick.
            m_secondsLeft--;
            if (m_secondsLeft <= 0)
            {
                countdownTimer.Stop();
                // Setting DialogResult closes the modal form with the default button's answer.
                this.DialogResult = m_defaultButton.DialogResult;
                return;
            }
            UpdateCountdown();
        }

        private void AutoDisposeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            countdownTimer.Stop();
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
            this.components = new System.ComponentModel.Container();
            this.messageLabel = new System.Windows.Forms.Label();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.countdownTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(456, 226);
            this.messageLabel.TabIndex = 2;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(282, 245);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(90, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(378, 245);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // countdownTimer
            // 
            this.countdownTimer.Interval = 1000;
            this.countdownTimer.Tick += new System.EventHandler(this.countdownTimer_Tick);
            // 
            // AutoDisposeForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(480, 280);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoDisposeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AutoDisposeForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AutoDisposeForm_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
