/*
 * Dialog that lets the user choose which of a viewer's list columns are shown and set the pixel
 * width of the selected one. Construction fills the checked list from the viewer's existing column
 * headers. Every header with a nonzero width seeds the column manager's cached width, and
 * zero-width headers are listed unchecked. Checking a row sets that column's Visible flag in the
 * manager's ColumnDisplayInfoTable. Selecting a row loads its width into the text box, and each
 * valid edit goes back to the cache. The viewer's headers change only when ApplyChanges copies the
 * cached widths onto them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using UlsGump.Column;

namespace UlsGump
{
    public class ColumnChooserForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox columnsGroupBox;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox columnWidthTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox columnsCheckedListBox;
        private EntryListViewerControl m_viewer;
        private ColumnDisplayManager m_columnManager;

        /// <summary>
        /// errorProvider1 is created with this container, so disposing components also disposes the
        /// error provider.
        /// </summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.columnsGroupBox = new System.Windows.Forms.GroupBox();
            this.columnsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.columnWidthTextBox = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.columnsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select the columns you want to display.";
            // 
            // columnsGroupBox
            // 
            this.columnsGroupBox.Controls.Add(this.columnsCheckedListBox);
            this.columnsGroupBox.Location = new System.Drawing.Point(16, 30);
            this.columnsGroupBox.Name = "columnsGroupBox";
            this.columnsGroupBox.Size = new System.Drawing.Size(238, 197);
            this.columnsGroupBox.TabIndex = 3;
            this.columnsGroupBox.TabStop = false;
            this.columnsGroupBox.Text = "Columns";
            // 
            // columnsCheckedListBox
            // 
            this.columnsCheckedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnsCheckedListBox.FormattingEnabled = true;
            this.columnsCheckedListBox.Location = new System.Drawing.Point(3, 16);
            this.columnsCheckedListBox.Name = "columnsCheckedListBox";
            this.columnsCheckedListBox.Size = new System.Drawing.Size(232, 169);
            this.columnsCheckedListBox.TabIndex = 0;
            this.columnsCheckedListBox.SelectedIndexChanged += new System.EventHandler(this.columnsCheckedListBox_SelectedIndexChanged);
            this.columnsCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.columnsCheckedListBox_ItemCheck);
            // 
            // okayButton
            // 
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(98, 262);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(179, 262);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // columnWidthTextBox
            // 
            this.columnWidthTextBox.Location = new System.Drawing.Point(204, 236);
            this.columnWidthTextBox.MaxLength = 4;
            this.columnWidthTextBox.Name = "columnWidthTextBox";
            this.columnWidthTextBox.Size = new System.Drawing.Size(50, 20);
            this.columnWidthTextBox.TabIndex = 5;
            this.columnWidthTextBox.TextChanged += new System.EventHandler(this.columnWidthTextBox_TextChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 239);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Width of selected column (in pixels): ";
            // 
            // ColumnChooserForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(272, 298);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.columnWidthTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.columnsGroupBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnChooserForm";
            this.Text = "ColumnChooserForm";
            this.columnsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public ColumnChooserForm(EntryListViewerControl viewer, ColumnDisplayManager columnManager)
        {
            // Must run first, because FillColumnList adds items to columnsCheckedListBox, which
            // InitializeComponent creates.
            InitializeComponent();

            m_viewer = viewer;
            m_columnManager = columnManager;

            FillColumnList();
        }

        private void FillColumnList()
        {
            foreach (ColumnHeader header in m_viewer.ExistingColumns)
            {
                UlsColumn col = header.Tag as UlsColumn;

                int width = header.Width;

                // Update the width information from the column manager
                if (width == 0)
                {
                    // A zero width marks a hidden column, so its width is read from the cache
                    // rather than written, which keeps a width stored earlier.
                    m_columnManager.TryGetColumnDisplayWidth(col.Name, out width);
                }
                else
                {
                    m_columnManager.UpdateCachedColumnDisplayWidth(col.Name, width);
                }

                // The item text is the header's Name, which the handlers below use as the key into
                // ColumnDisplayInfoTable.
                columnsCheckedListBox.Items.Add(header.Name, header.Width != 0);
            }
        }

        private bool ValidateColumnWidthTextBox(string text)
        {
            // The current width must be between -2 and 1024
            string warningText = "Please specify a value between -2 and 1024.";

            if (!isNewWidthValid(text))
            {
                // Selecting all the text lets the next keystroke replace the bad value.
                columnWidthTextBox.Select(0, columnWidthTextBox.Text.Length);
                errorProvider1.SetError(columnWidthTextBox, warningText);
                return false;
            }

            errorProvider1.Clear();

            return true;
        }

        /// <summary>
        /// For example "1024" and "-2" pass, while "1025", "-3", "abc" and "" fail; MaxLength 4
        /// keeps input to four characters.
        /// </summary>
        private bool isNewWidthValid(string p)
        {
            int newWidth;
            if (Int32.TryParse(p, out newWidth))
            {
                if (newWidth < -2 || newWidth > 1024)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        private void columnsCheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the selected column width text box
            string columnName = columnsCheckedListBox.SelectedItem.ToString();
            ColumnDisplayInfo info = m_columnManager.ColumnDisplayInfoTable[columnName];
            // Setting Text raises TextChanged, which validates this value and writes it back to
            // the cache for the same column.
            columnWidthTextBox.Text = info.Width.ToString();
        }

        private void columnWidthTextBox_TextChanged(object sender, EventArgs e)
        {
            // Make sure the user enters a number between -2 and 1024
            if (!ValidateColumnWidthTextBox(columnWidthTextBox.Text))
            {
                // Invalid text leaves the cache holding the last valid width.
                return;
            }

            if (columnsCheckedListBox.SelectedIndex != -1)
            {
                // Set the selected column's width to be the value they typed
                string columnName = columnsCheckedListBox.SelectedItem.ToString();
                // Cannot throw, as the text passed validation above.
                int width = int.Parse(columnWidthTextBox.Text);

                m_columnManager.UpdateCachedColumnDisplayWidth(columnName, width);
            }
        }

        private void columnsCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string columnName = columnsCheckedListBox.Items[e.Index].ToString();
            ColumnDisplayInfo info = m_columnManager.ColumnDisplayInfoTable[columnName];
            // ItemCheck fires before the list box updates its own state, so NewValue, not the
            // item's current check, gives the new visibility.
            info.Visible = e.NewValue == CheckState.Checked;
        }

        /// <summary>
        /// Only widths are copied; a header with no cached width keeps its current one.
        /// </summary>
        public void ApplyChanges()
        {
            // For all of the columns, set their widths to be
            // that in the column width  tuples
            foreach (ColumnHeader header in m_viewer.ExistingColumns)
            {
                string columnName = header.Name;

                int width;
                if (m_columnManager.TryGetColumnDisplayWidth(columnName, out width))
                {
                    header.Width = width;
                }
            }
        }
    }
}
