using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System;
namespace UlsGump.ExcelServer
{
    partial class ExcelServerAddin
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.excelServerGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByThisUserMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByThisRequstMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByExcelServices = new System.Windows.Forms.ToolStripMenuItem();
            this.filterOutO14BackgroundThreadOption = new System.Windows.Forms.ToolStripMenuItem();
            this.filterBgThread = new System.Windows.Forms.ToolStripMenuItem();

            contextMenuStrip.SuspendLayout();

            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.excelServerGroup });
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(180, 48);
            this.contextMenuStrip.Click += new System.EventHandler(this.contextMenuStrip_Click);

            this.excelServerGroup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterByThisUserMenuItem,
            this.filterByThisRequstMenuItem,
            this.filterByExcelServices,
            this.filterOutO14BackgroundThreadOption,
            this.filterBgThread});
            this.excelServerGroup.Name = "excelServerGroup";
            this.excelServerGroup.Size = new System.Drawing.Size(179, 22);
            this.excelServerGroup.Text = "Excel Server";
            // 
            // filterByThisUserMenuItem
            // 
            this.filterByThisUserMenuItem.Name = "filterByThisUserMenuItem";
            this.filterByThisUserMenuItem.Size = new System.Drawing.Size(255, 22);
            this.filterByThisUserMenuItem.Text = "Filter By This &User";
            // 
            // filterByThisRequstMenuItem
            // 
            this.filterByThisRequstMenuItem.Name = "filterByThisRequstMenuItem";
            this.filterByThisRequstMenuItem.Size = new System.Drawing.Size(255, 22);
            this.filterByThisRequstMenuItem.Text = "Filter By This &Request";
            // 
            // filterByExcelServices
            // 
            this.filterByExcelServices.Name = "filterByExcelServices";
            this.filterByExcelServices.Size = new System.Drawing.Size(255, 22);
            this.filterByExcelServices.Text = "Filter By &Excel Services";
            // 
            // filterOutO14BackgroundThreadOption
            // 
            this.filterOutO14BackgroundThreadOption.Name = "filterOutO14BackgroundThreadOption";
            this.filterOutO14BackgroundThreadOption.Size = new System.Drawing.Size(255, 22);
            this.filterOutO14BackgroundThreadOption.Text = "Filter out &Background Thread (O14)";
            this.filterOutO14BackgroundThreadOption.Click += new System.EventHandler(this.filterOutO14BackgroundThreadOption_Click);

            filterBgThread.Name = "filterBgThread";
            filterBgThread.Size = new System.Drawing.Size(255, 22);
            filterBgThread.Text = "Filter Out Background thread (O1&2)";

            this.contextMenuStrip.ResumeLayout(false);

        }
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem excelServerGroup;
        private ToolStripMenuItem filterByThisUserMenuItem;
        private ToolStripMenuItem filterByThisRequstMenuItem;
        private ToolStripMenuItem filterByExcelServices;
        private ToolStripMenuItem filterBgThread;

        private ToolStripMenuItem filterOutO14BackgroundThreadOption;
        #endregion
    }
}
