/*
 * Wraps one BackgroundWorker in a modal window that the caller sets up through RunState, CanCancel
 * and the three events before showing it. DoWork handlers run on a worker thread and report
 * through ReportProgress. The worker is started from OnShown on the UI thread, so ProgressChanged
 * and RunWorkerCompleted handlers run on the UI thread, where they may set ProgressValue and
 * ProgressString. The Cancel button stays hidden unless CanCancel is set to true.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Progress window that runs a BackgroundWorker once it is shown and closes when the work is
    /// done. The worker's events are raised with this form as sender, and DoWork gets RunState as
    /// its argument. Cancel asks the worker to stop and closes the window at once; after that no
    /// further progress or completion is raised.
    /// </summary>
    public class BackgroundWorkerProgressForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label detailsLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button cancelButton;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        private object m_runState;
        /// <summary>
        /// Only the Cancel button sets this flag. CancelAsync does not stop the worker, so it may
        /// still report or finish after the window has closed, and the handlers below drop those
        /// calls.
        /// </summary>
        private bool m_cancelled;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<DoWorkEventArgs> DoWork;
        public event EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted;

        public BackgroundWorkerProgressForm()
        {
            InitializeComponent();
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
            this.components = new System.ComponentModel.Container();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // detailsLabel
            // 
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.Location = new System.Drawing.Point(9, 9);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(70, 13);
            this.detailsLabel.TabIndex = 0;
            this.detailsLabel.Text = "Please wait...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 25);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(420, 23);
            this.progressBar.TabIndex = 1;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(357, 54);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Visible = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            this.components.Add(this.backgroundWorker);
            // 
            // BackgroundWorkerProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(444, 86);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.detailsLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundWorkerProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Working...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public bool CanCancel
        {
            set
            {
                this.cancelButton.Visible = value;
            }
        }

        /// <summary>
        /// Passed to the DoWork handlers as e.Argument.
        /// </summary>
        public object RunState
        {
            get
            {
                return m_runState;
            }
            set
            {
                m_runState = value;
            }
        }

        public int ProgressValue
        {
            set
            {
                // The progress bar keeps its default range of 0 to 100, so a value outside it
                // throws; passing the reported ProgressPercentage fits this range.
                this.progressBar.Value = value;
            }
        }

        public string ProgressString
        {
            set
            {
                this.detailsLabel.Text = value;
            }
        }

        /// <summary>
        /// Called from the DoWork handler; ProgressChanged is then raised on the UI thread.
        /// </summary>
        public void ReportProgress(int percent, object userState)
        {
            this.backgroundWorker.ReportProgress(percent, userState);
        }

        /// <summary>
        /// The worker starts once the window is up, so its completion always finds the dialog
        /// running.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.backgroundWorker.RunWorkerAsync(m_runState);
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.DoWork != null)
            {
                this.DoWork(this, e);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!m_cancelled && this.ProgressChanged != null)
            {
                this.ProgressChanged(this, e);
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_cancelled)
            {
                return;
            }

            if (this.RunWorkerCompleted != null)
            {
                this.RunWorkerCompleted(this, e);
            }
            // The window closes only after the completion handlers have run. An exception thrown
            // in DoWork arrives here as e.Error, and the window still closes with OK.
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The flag is set before CancelAsync so that any progress or completion message
            // already queued finds it set.
            m_cancelled = true;
            this.backgroundWorker.CancelAsync();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
