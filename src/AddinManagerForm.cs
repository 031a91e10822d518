/*
 * Dialog that lists the addins registered with a Gumplication and lets the user add them from an
 * assembly file or remove them. The list view runs in virtual mode and holds no items of its own.
 * UpdateList sets its size from AddinManager.Count, and listView_RetrieveVirtualItem builds each
 * row on request from the addin at that index, so the view is refreshed after every change to the
 * manager. Adding loads the chosen assembly through the AssemblyManager and registers each type
 * that carries AddinClassAttribute. Closing the form saves the AddinManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using UlsGump.Addin;

namespace UlsGump
{
    public class AddinManagerForm : Form
    {
        private IContainer components;
        private SafeListView listView;
        private Button okayButton;
        private Button addButton;
        private Button removeButton;
        private ColumnHeader nameColumn;
        private ColumnHeader assemblyColumn;
        private OpenFileDialog openFileDialog;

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
            this.okayButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.listView = new UlsGump.SafeListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.assemblyColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okayButton.Location = new System.Drawing.Point(355, 199);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 1;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            this.okayButton.Click += new System.EventHandler(this.okayButton_Click);
            // 
            // addButton
            // 
            this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addButton.Location = new System.Drawing.Point(12, 199);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "&Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.removeButton.Location = new System.Drawing.Point(93, 199);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Assemblies (*.exe;*.dll)|*.exe;*.dll";
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.assemblyColumn});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(13, 13);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(417, 180);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
            this.listView.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView_RetrieveVirtualItem);
            // 
            // nameColumn
            // 
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.Text = "Name";
            this.nameColumn.Width = 99;
            // 
            // assemblyColumn
            // 
            this.assemblyColumn.Name = "assemblyColumn";
            this.assemblyColumn.Text = "Assembly";
            this.assemblyColumn.Width = 290;
            // 
            // AddinManagerForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(442, 234);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.listView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddinManagerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Addin Manager";
            this.Load += new System.EventHandler(this.AddinManagerForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AddinManagerForm_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Supplied by the caller; every handler reaches the AddinManager and AssemblyManager
        /// through it.
        /// </summary>
        private Addin.Gumplication m_gumplication;

        public AddinManagerForm(Addin.Gumplication gumplication)
        {
            m_gumplication = gumplication;
            InitializeComponent();
        }

        private Addin.Gumplication Gumplication
        {
            get
            {
                return m_gumplication;
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            DialogResult res = openFileDialog.ShowDialog(this);
            // A modal form closes as soon as its DialogResult is set to anything but None, so it
            // is reset here and after each error box to keep the manager open.
            DialogResult = DialogResult.None;
            if (res == DialogResult.OK)
            {
                AssemblyWrapper wrapper = null;
                try
                {
                    // A load failure is shown with the full exception text, and the handler
                    // returns without refreshing the list.
                    wrapper = Gumplication.AssemblyManager.GetAssembly(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    using (ErrorInfoForm errForm = new ErrorInfoForm())
                    {
                        errForm.ErrorText = "An error occurred when trying to load the assembly.\n The error was :" + ex.ToString();
                        errForm.ShowDialog(this);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }

                List<string> existingAddins = new List<string>();
                // Each type marked with AddinClassAttribute becomes an addin keyed by the
                // attribute's Name. A name the manager already holds is skipped and collected for
                // one report, rather than replacing the registered addin.
                foreach (TypeAttributePair<AddinClassAttribute> p in wrapper.GetTypesByAttribute<AddinClassAttribute>())
                {
                    if (Gumplication.AddinManager.Contains(p.Attribute.Name))
                    {
                        existingAddins.Add(p.Attribute.Name);
                    }
                    else
                    {
                        // The wrapper records the assembly's file location and the type's full
                        // name; it is added, loaded and enabled at once, so a new addin starts
                        // switched on.
                        AddinWrapper newWrapper = new AddinWrapper(p.Attribute.Name, wrapper.Assembly.Location, p.Type.FullName);
                        Gumplication.AddinManager.Add(newWrapper);
                        newWrapper.Load();
                        newWrapper.Enabled = true;
                    }
                }
                // Skipped duplicates are reported together, one name per line, after the whole
                // assembly has been processed.
                if (existingAddins.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("The following addins could not be loaded because an addin with the same name already exists.");
                    sb.AppendLine();
                    foreach (string s in existingAddins)
                    {
                        sb.AppendLine(s);
                    }
                    using (ErrorInfoForm errForm = new ErrorInfoForm())
                    {
                        errForm.ErrorText = sb.ToString();
                        errForm.ShowDialog();
                        DialogResult = DialogResult.None;
                    }
                }
            }
            // Runs even when the file dialog was cancelled, which simply re-reads the same count.
            UpdateList();
        }

        private void UpdateList()
        {
            // The virtual list asks RetrieveVirtualItem only for indices below this size, so it
            // must match the manager after every add or remove.
            listView.VirtualListSize = Gumplication.AddinManager.Count;
        }

        private void AddinManagerForm_Load(object sender, EventArgs e)
        {
            UpdateList();
        }

        private void listView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Rows are built fresh on each request: the first column is the addin name, the second
            // its assembly name, and the check box mirrors Enabled.
            AddinWrapper wrapper = Gumplication.AddinManager[e.ItemIndex];
            string[] items = new string[]{wrapper.Name, wrapper.AssemblyName};
            ListViewItem item = new ListViewItem(items);
            item.Checked = wrapper.Enabled;
            e.Item = item;
        }

        private void AddinManagerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Changes from add and remove are persisted here however the form is closed.
            Gumplication.AddinManager.Save(); 
        }

        private void okayButton_Click(object sender, EventArgs e)
        {
            // Add and remove already changed the manager, so OK only ends the dialog with an OK
            // result.
            DialogResult = DialogResult.OK;
        }

        private void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // Indices are copied and sorted so removal can run from the highest down. Removing a
            // lower index first would shift the later ones: with 2 and 5 selected, removing 2
            // first would then remove what was index 6.
            int[] selectedItems = new int[listView.SelectedIndices.Count];
            this.listView.SelectedIndices.CopyTo(selectedItems, 0);

            Array.Sort(selectedItems);

            for (int i = selectedItems.Length - 1; i >= 0; i--)
            {
                Gumplication.AddinManager.Remove(selectedItems[i]);
            }
            UpdateList();            
        }
    }
}
