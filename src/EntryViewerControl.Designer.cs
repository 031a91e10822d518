using System;
using System.Windows.Forms;

namespace UlsGump
{
    partial class EntryViewerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.selectionButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.controlLocationPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // selectionButtonPanel
            // 
            this.selectionButtonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.selectionButtonPanel.Location = new System.Drawing.Point(0, 0);
            this.selectionButtonPanel.Name = "selectionButtonPanel";
            this.selectionButtonPanel.Size = new System.Drawing.Size(563, 25);
            this.selectionButtonPanel.TabIndex = 0;
            // 
            // controlLocationPanel
            // 
            this.controlLocationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlLocationPanel.Location = new System.Drawing.Point(0, 25);
            this.controlLocationPanel.Name = "controlLocationPanel";
            this.controlLocationPanel.Size = new System.Drawing.Size(563, 168);
            this.controlLocationPanel.TabIndex = 1;
            // 
            // EntryViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlLocationPanel);
            this.Controls.Add(this.selectionButtonPanel);
            this.Name = "EntryViewerControl";
            this.Size = new System.Drawing.Size(563, 193);
            this.Load += new System.EventHandler(this.EntryViewerControl_Load);
            this.ResumeLayout(false);
        }

        private FlowLayoutPanel selectionButtonPanel;
        private Panel controlLocationPanel;
    }
}
