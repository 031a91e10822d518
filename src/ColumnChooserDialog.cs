/*
 * Shows every column in Program.Gumplication.Columns, in collection order, and hands back the one
 * picked. Callers reach the dialog only through the static ShowDialog, which builds, shows and
 * disposes it. A double-click on a row accepts it just as OK does, and Enter and Escape map to OK
 * and Cancel.
 */
using System;
using System.Windows.Forms;
using UlsGump.Column;

namespace UlsGump
{
    /// <summary>
    /// Lets the user pick one of the program's columns, for example the column a grouped page
    /// groups by. Not to be confused with ColumnChooserForm, which shows and hides columns.
    /// </summary>
    public class ColumnChooserDialog : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox columnsListBox;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Button cancelButton;

        private ColumnChooserDialog()
        {
            InitializeComponent();

            // Items are the column objects themselves; the list displays each one through
            // ToString, which returns its Name.
            foreach (UlsColumn column in Program.Gumplication.Columns)
            {
                this.columnsListBox.Items.Add(column);
            }
            // A column is always selected, so OK never hands back null.
            this.columnsListBox.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.columnsListBox = new System.Windows.Forms.ListBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select the column to group by:";
            // 
            // columnsListBox
            // 
            this.columnsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.columnsListBox.FormattingEnabled = true;
            this.columnsListBox.IntegralHeight = false;
            this.columnsListBox.Location = new System.Drawing.Point(15, 28);
            this.columnsListBox.Name = "columnsListBox";
            this.columnsListBox.Size = new System.Drawing.Size(217, 173);
            this.columnsListBox.TabIndex = 1;
            this.columnsListBox.DoubleClick += new System.EventHandler(this.columnsListBox_DoubleClick);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(76, 211);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 2;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(157, 211);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ColumnChooserDialog
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(244, 246);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.columnsListBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnChooserDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Column";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void columnsListBox_DoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the dialog. On OK, column is the chosen column; otherwise it is null.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, out UlsColumn column)
        {
            using (ColumnChooserDialog dialog = new ColumnChooserDialog())
            {
                DialogResult result = dialog.ShowDialog(owner);
                // The selection is read before the using block disposes the dialog; any result
                // other than OK yields null.
                column = result == DialogResult.OK ? (UlsColumn)dialog.columnsListBox.SelectedItem : null;
                return result;
            }
        }
    }
}
