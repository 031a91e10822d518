/*
 * Shows one log entry in its own window, with a button strip along the bottom. The constructor
 * builds the controls, puts the entry's time in the title and hands the entry to the embedded
 * viewer control that fills the rest of the form. The Close button is both accept and cancel
 * button, so Enter and Escape close the window too.
 */
using System;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Modeless window showing one entry in the analyzer pages of an EntryViewerControl, opened
    /// by double-clicking a row.
    /// </summary>
    public class UlsEntryViewerForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private EntryViewerControl entryViewer;
        private Panel buttonPanel;
        private Button closeButton;

        public UlsEntryViewerForm(UlsEntry entry)
        {
            InitializeComponent();
            this.Text = "ULS Entry - " + entry.TimeString;
            // This runs after InitializeComponent, because entryViewer does not exist before that
            // call.
            this.entryViewer.UlsEntry = entry;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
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
            this.entryViewer = new UlsGump.EntryViewerControl();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // entryViewer
            // 
            this.entryViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entryViewer.Location = new System.Drawing.Point(0, 0);
            this.entryViewer.Name = "entryViewer";
            this.entryViewer.Size = new System.Drawing.Size(684, 381);
            this.entryViewer.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.closeButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 381);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(684, 40);
            this.buttonPanel.TabIndex = 1;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(597, 9);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // UlsEntryViewerForm
            // 
            this.AcceptButton = this.closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(684, 421);
            this.Controls.Add(this.entryViewer);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.Name = "UlsEntryViewerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ULS Entry";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
