/*
 * Shows log entries grouped by the value of one column in a ListView, filling the list on a
 * BackgroundWorker. Init adds one column header per application column. A caller must then call
 * SetEntries and set StatusBar before the control is created, because OnCreateControl starts the
 * worker and writes to the status bar. DoWork walks the entries and adds each new group on the UI
 * thread through Invoke. It hands finished items to ProgressChanged in batches of up to 1000, and
 * ProgressChanged adds them on the UI thread. Completion reports the outcome, hides the progress
 * bar and auto-sizes the columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using UlsGump.Column;

namespace UlsGump.GumpPages
{
    public class GroupedGumpPage : GumpPage, IStatusBarUser
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listView;
        private BackgroundWorker backgroundWorker;
        private IEnumerable<UlsEntry> m_entries;
        /// <summary>
        /// Divisor for the progress percentage in DoWork.
        /// </summary>
        private int m_estimatedCount;
        private UlsColumn m_groupByColumn;
        private IStatusBar m_statusBar;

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
            this.listView = new System.Windows.Forms.ListView();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(121, 97);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            // 
            // GroupedGumpPage
            // 
            this.ResumeLayout(false);

        }

        public GroupedGumpPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it adds listView, created there, to the page.
            Init();
        }

        public GroupedGumpPage(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            foreach (UlsColumn col in Program.Gumplication.Columns)
            {
                ColumnHeader header = new ColumnHeader();
                header.Name = col.Name;
                header.Text = col.Text;
                header.Tag = col;
                listView.Columns.Add(header);
            }

            this.Controls.Add(this.listView);
        }

        /// <summary>
        /// Only stores the arguments; the entries are enumerated later on the worker thread.
        /// </summary>
        public void SetEntries(IEnumerable<UlsEntry> entries, int estimatedCount, UlsColumn groupByColumn)
        {
            this.m_entries = entries;
            this.m_estimatedCount = estimatedCount;
            this.m_groupByColumn = groupByColumn;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The status bar calls after this need StatusBar to have been set.
            this.backgroundWorker.RunWorkerAsync();

            this.m_statusBar.SetProgressBarVisibility(true);
            this.m_statusBar.SetProgressBarValue(0);
            this.m_statusBar.SetStatus("Grouping ULS Entries");
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ListViewItem[] items = new ListViewItem[1000];

            // Keys compare without case, so "Error" and "ERROR" land in one group named after
            // whichever value came first.
            Dictionary<string, ListViewGroup> groups = new Dictionary<string, ListViewGroup>(StringComparer.OrdinalIgnoreCase);

            int index = 0;
            int countSoFar = 0;

            foreach (UlsEntry entry in m_entries)
            {
                MethodInvoker addNewGroupToViewDelegate = null;

                ListViewItem item;
                {
                    string groupName = entry.GetField(m_groupByColumn);
                    if (string.IsNullOrEmpty(groupName))
                    {
                        groupName = "[Empty]";
                    }

                    // Get the group and/or create a new one
                    ListViewGroup group;

                    if (!groups.TryGetValue(groupName, out group))
                    {
                        group = new ListViewGroup(groupName);
                        groups.Add(groupName, group);

                        if (addNewGroupToViewDelegate == null)
                        {
                            addNewGroupToViewDelegate = delegate()
                            {
                                this.listView.Groups.Add(group);
                            };
                        }

                        // Invoke blocks until the UI thread has added the group, so every group is
                        // in listView.Groups before any item that uses it is reported.
                        this.Invoke(addNewGroupToViewDelegate);
                    }

                    item = new ListViewItem(entry.GetStringParts());
                    item.Group = group;
                }

                items[index] = item;

                index++;

                if (index == items.Length)
                {
                    countSoFar += index;
                    // Percent of the estimate done so far: with an estimate of 5000, the second
                    // batch reports 2000 * 100 / 5000 = 40.
                    this.backgroundWorker.ReportProgress(countSoFar * 100 / this.m_estimatedCount, items);
                    // A fresh array is needed because the UI thread is still adding the one just
                    // reported, so it must not be overwritten.
                    items = new ListViewItem[1000];
                    index = 0;
                }
            }

            if (index > 0)
            {
                ListViewItem[] lastItems = new ListViewItem[index];

                // Copying into an exact-length array keeps the unused null slots of the batch out
                // of AddRange; with 2500 entries this last batch holds 500.
                Array.Copy(items, lastItems, index);

                this.backgroundWorker.ReportProgress(100, lastItems);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A zero percent is skipped, though its items are still added; for example, the first
            // batch of an estimated 200000 gives 1000 * 100 / 200000 = 0.
            if (e.ProgressPercentage != 0)
            {
                m_statusBar.SetProgressBarValue(e.ProgressPercentage);
            }

            ListViewItem[] items = e.UserState as ListViewItem[];
            if (items != null)
            {
                listView.SuspendLayout();
                try
                {
                    listView.Items.AddRange(items);
                }
                finally
                {
                    listView.ResumeLayout();
                }
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed grouping says so, as its list is only partly filled.
            m_statusBar.SetStatus(e.Error == null ? "Done!" : "Grouping failed: " + e.Error.Message);
            m_statusBar.SetProgressBarVisibility(false);
            // A width of -1 makes each ListView column fit its longest item.
            foreach (ColumnHeader header in listView.Columns)
                header.Width = -1;
        }

        #region IStatusBarUser Members

        /// <summary>
        /// Must be set before the control is created, since OnCreateControl uses it.
        /// </summary>
        public IStatusBar StatusBar
        {
            get { return m_statusBar; }
            set { this.m_statusBar = value; }
        }

        #endregion
    }
}
