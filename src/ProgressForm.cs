/*
 * Progress dialog for long work. SetProgressValue hands bar updates to an AsyncUICall bound to the
 * form, Details sets the label text, and the Cancel button raises the Cancel event. End sets
 * DialogResult to OK and also flags the form, so that if it has not been shown yet, the Load
 * handler sets DialogResult again as soon as it loads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using UlsGump.Column;

namespace UlsGump
{
    public partial class ProgressForm : Form
    {
        private bool m_closeOnLoad;

        private AsyncUICall m_progressCall;

        public event EventHandler Cancel;

        public ProgressForm()
        {
            InitializeComponent();

            this.m_progressCall = new AsyncUICall(this);
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            if (this.m_closeOnLoad)
            {
                DialogResult = DialogResult.OK;
            }
        }

        public string Details
        {
            get
            {
                return this.detailsLabel.Text;
            }
            set
            {
                this.detailsLabel.Text = value;
            }
        }

        /// <summary>
        /// Updates are dropped until the window handle exists.
        /// </summary>
        public void SetProgressValue(int value)
        {
            if (!Created)
            {
                return;
            }

            m_progressCall.Invoke(
                new MethodInvoker(
                    delegate
                    {
                        progressBar.Value = value;
                    }), null);
        }

        public void End()
        {
            this.DialogResult = DialogResult.OK;
            this.m_closeOnLoad = true;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, EventArgs.Empty);
            }
            // Disabling the button after raising Cancel stops a second click from raising the
            // event again.
            cancelButton.Enabled = false;
        }
    }
}
