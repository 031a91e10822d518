/*
 * Tool window that lists the application's notifications in a virtual-mode list and fetches each
 * row's source and info from NotificationManager on demand. The constructor sizes the list and
 * subscribes to the manager's ListChanged event, which resizes the list again on each change.
 * Dispose removes that subscription. The buttons clear the list, remove the single selected
 * notification, or bookmark every notification, clear the list and refresh the current live page.
 * Activating a row activates its notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UlsGump.Addin;

namespace UlsGump
{
    public class NotificationListForm : Form
    {
        Gumplication m_gumplication;
        private System.ComponentModel.IContainer components;
        private SafeListView notificationList;
        private System.Windows.Forms.ColumnHeader sourceColumn;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button bookmarkAndClearButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button removeButton;

        public NotificationListForm(Gumplication gumplication)
        {
            InitializeComponent();

            // Set before UpdateControls, since every access to NotificationManager goes through
            // the Gumplication property.
            this.m_gumplication = gumplication;

            UpdateControls();

            // Removed again in Dispose; otherwise the manager would keep calling UpdateList on a
            // disposed form.
            Gumplication.NotificationManager.ListChanged += new EventHandler(NotificationManager_ListChanged);
        }

        void NotificationManager_ListChanged(object sender, EventArgs e)
        {
            UpdateList();
        }

        private void UpdateControls()
        {
            UpdateList();
        }

        private void UpdateList()
        {
            int count = Gumplication.NotificationManager.Count;
            if (this.notificationList.Top > (count-1))
            {
                if (count - 1 >= 0)
                {
                    this.notificationList.Top = count - 1;
                }
                else
                {
                    this.notificationList.TopItem = null;
                }
            }
            // The list requests rows 0 through count - 1 through RetrieveVirtualItem.
            this.notificationList.VirtualListSize = count;
            this.notificationList.Location = new Point(12, 12);
        }

        public Gumplication Gumplication
        {
            get
            {
                return this.m_gumplication;
            }
        }

        /// <summary>
        /// Every path sets e.Item; an exception while reading a notification becomes a row showing
        /// "Error" and the exception text instead of escaping the handler.
        /// </summary>
        private void notificationList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            string[] itemStrings;
            try
            {
                if (e.ItemIndex > Gumplication.NotificationManager.Count)
                {
                    itemStrings = new string[2] { "", "" };
                }
                else
                {
                    // An Info of exactly 260 characters gets one space appended; any other length
                    // is shown as is.
                    Notification notification = this.Gumplication.NotificationManager[e.ItemIndex];
                    // ListView has a bug where it cuts trailing whitespace, so I do this hack
                    itemStrings = new string[2] { notification.Source, (notification.Info.Length == 260) ? notification.Info +" " : notification.Info };
                }
            }
            catch (Exception exc)
            {
                itemStrings = new string[2] { "Error", exc.ToString() };
            }

            e.Item = new ListViewItem(itemStrings);
        }

        private void NotificationListForm_Load(object sender, EventArgs e)
        {
            this.notificationList.Location = new Point(12, 12);
        }

        private void notificationList_ItemActivate(object sender, EventArgs e)
        {
            Notification notification = null;
            // Activates only when TryGetNotification succeeds for the focused row's index.
            if (this.Gumplication.NotificationManager.TryGetNotification(this.notificationList.FocusedItem.Index, out notification))
            {
                notification.Activate();
            }
        }

        private void notificationList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so this enables Remove whenever a row is selected.
            removeButton.Enabled = (notificationList.SelectedIndices.Count == 1);
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            this.Gumplication.NotificationManager.Clear();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (this.notificationList.SelectedIndices.Count == 1)
            {
                this.Gumplication.NotificationManager.RemoveAt(this.notificationList.SelectedIndices[0]);
            }
        }

        private void bookmarkAndClearButton_Click(object sender, EventArgs e)
        {
            // The snapshot is taken before Clear so the notifications can still be bookmarked
            // after the list is emptied.
            Notification[] notifications = this.Gumplication.NotificationManager.Copy();

            this.Gumplication.NotificationManager.Clear();

            foreach (Notification notification in notifications)
            {
                notification.Bookmark();
            }

            // Refreshed only when a current live page exists.
            LiveUlsEntriesPage currentPage = this.Gumplication.MainFormWrapper.CurrentPumpGump;
            if (currentPage != null)
            {
                currentPage.Refresh();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // closeButton is also the form's CancelButton, so Escape reaches the same close.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in the constructor.
                Gumplication.NotificationManager.ListChanged -= new EventHandler(NotificationManager_ListChanged);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.notificationList = new SafeListView();
            this.sourceColumn = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.removeButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.bookmarkAndClearButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notificationList
            // 
            this.notificationList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.notificationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sourceColumn,
            this.columnHeader1});
            this.notificationList.FullRowSelect = true;
            this.notificationList.GridLines = true;
            this.notificationList.HideSelection = false;
            this.notificationList.Location = new System.Drawing.Point(12, 12);
            this.notificationList.MultiSelect = false;
            this.notificationList.Name = "notificationList";
            this.notificationList.Size = new System.Drawing.Size(312, 253);
            this.notificationList.TabIndex = 0;
            this.notificationList.UseCompatibleStateImageBehavior = false;
            this.notificationList.View = System.Windows.Forms.View.Details;
            this.notificationList.VirtualMode = true;
            this.notificationList.ItemActivate += new System.EventHandler(this.notificationList_ItemActivate);
            this.notificationList.SelectedIndexChanged += new System.EventHandler(this.notificationList_SelectedIndexChanged);
            this.notificationList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.notificationList_RetrieveVirtualItem);
            // 
            // sourceColumn
            // 
            this.sourceColumn.Name = "sourceColumn";
            this.sourceColumn.Text = "Source";
            this.sourceColumn.Width = 178;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Name = "columnHeader1";
            this.columnHeader1.Text = "Info";
            this.columnHeader1.Width = 112;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.removeButton);
            this.panel1.Controls.Add(this.clearButton);
            this.panel1.Controls.Add(this.bookmarkAndClearButton);
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Location = new System.Drawing.Point(12, 271);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(311, 56);
            this.panel1.TabIndex = 1;
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(82, 3);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(73, 23);
            this.removeButton.TabIndex = 1;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(3, 3);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(73, 23);
            this.clearButton.TabIndex = 0;
            this.clearButton.Text = "C&lear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // bookmarkAndClearButton
            // 
            this.bookmarkAndClearButton.Location = new System.Drawing.Point(3, 30);
            this.bookmarkAndClearButton.Name = "bookmarkAndClearButton";
            this.bookmarkAndClearButton.Size = new System.Drawing.Size(106, 23);
            this.bookmarkAndClearButton.TabIndex = 2;
            this.bookmarkAndClearButton.Text = "&Bookmark && Clear";
            this.bookmarkAndClearButton.UseVisualStyleBackColor = true;
            this.bookmarkAndClearButton.Click += new System.EventHandler(this.bookmarkAndClearButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(233, 30);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "&Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // NotificationListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(336, 339);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.notificationList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(229, 351);
            this.Name = "NotificationListForm";
            this.Text = "Notifications";
            this.Load += new System.EventHandler(this.NotificationListForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
