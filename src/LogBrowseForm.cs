/*
 * A small fixed-size dialog for picking a log folder: the path can be typed with directory
 * autocomplete or filled in from a folder browser, and OK copies the text into SelectedPath.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
    public class LogBrowseForm : Form
    {
        private IContainer components;
        private TextBox textLogPath;
        private Button buttonBrowse;
        private Button buttonOK;
        private Button buttonCancel;
        private string m_selectedPath;

        public LogBrowseForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textLogPath = new TextBox();
            this.buttonBrowse = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // textLogPath
            // 
            this.textLogPath.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.textLogPath.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.textLogPath.Location = new Point(10, 10);
            this.textLogPath.Name = "textLogPath";
            this.textLogPath.Size = new Size(285, 20);
            this.textLogPath.TabIndex = 0;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new Point(310, 8);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(32, 23);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(208, 50);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(64, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(278, 50);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(64, 29);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // LogBrowseForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(349, 91);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textLogPath);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogBrowseForm";
            this.Text = "LogBrowseForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    textLogPath.Text = dialog.SelectedPath;
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // This is the only place SelectedPath is set, so it stays null when the dialog is
            // cancelled.
            m_selectedPath = textLogPath.Text;
        }

        public string SelectedPath
        {
            get { return m_selectedPath; }
        }
    }
}
