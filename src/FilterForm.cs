/*
 * The constructor gives both file dialogs the same folder and extension filter, so files saved
 * here show up when loading. The caller sets RestartFiltering and NewPageOptionEnabled before
 * showing the form and reads them back afterwards. OK and Cancel close the form only through their
 * DialogResult values. Save As writes whatever group the grid holds at that moment. Load replaces
 * the grid's group only when the file holds a FilterGroup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Dialog that edits a page's filter in a FilterGridControl. The caller hands in the group to
    /// edit (a clone) and reads it back from FilterGridControl.FilterGroup on OK. Filters can be
    /// saved to and loaded from *.ulsfilter files in Config.MyGumpDirectory, which feed the
    /// toolbar's saved-filter list.
    /// </summary>
    public class FilterForm : Form
    {
        private IContainer components;
        private FilterGridControl filterGridControl;
        private CheckBox newPageCheckBox;
        private CheckBox restartFilteringCheckBox;
        private Button saveAsButton;
        private Button loadButton;
        private Button okayButton;
        private Button cancelButton;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;

        public FilterForm()
        {
            InitializeComponent();

            // Chained assignment, so both dialogs always start in the same folder.
            openFileDialog.InitialDirectory = saveFileDialog.InitialDirectory = Config.MyGumpDirectory;
            openFileDialog.Filter = saveFileDialog.Filter =
                string.Format("Filter files (*.{0})|*.{0}", Config.Extensions.Filter);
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
            this.filterGridControl = new FilterGridControl();
            this.newPageCheckBox = new CheckBox();
            this.restartFilteringCheckBox = new CheckBox();
            this.saveAsButton = new Button();
            this.loadButton = new Button();
            this.okayButton = new Button();
            this.cancelButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // filterGridControl
            // 
            this.filterGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.filterGridControl.FilterGroup = null;
            this.filterGridControl.Location = new Point(12, 12);
            this.filterGridControl.Name = "filterGridControl";
            this.filterGridControl.Size = new Size(513, 240);
            this.filterGridControl.TabIndex = 0;
            // 
            // newPageCheckBox
            // 
            this.newPageCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.newPageCheckBox.AutoSize = true;
            this.newPageCheckBox.Location = new Point(160, 258);
            this.newPageCheckBox.Name = "newPageCheckBox";
            this.newPageCheckBox.TabIndex = 2;
            this.newPageCheckBox.Text = "Open in &new page";
            this.newPageCheckBox.UseVisualStyleBackColor = true;
            this.newPageCheckBox.Visible = false;
            // 
            // restartFilteringCheckBox
            // 
            this.restartFilteringCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.restartFilteringCheckBox.AutoSize = true;
            this.restartFilteringCheckBox.Location = new Point(12, 258);
            this.restartFilteringCheckBox.Name = "restartFilteringCheckBox";
            this.restartFilteringCheckBox.TabIndex = 1;
            this.restartFilteringCheckBox.Text = "&Restart filtering";
            this.restartFilteringCheckBox.UseVisualStyleBackColor = true;
            // 
            // saveAsButton
            // 
            this.saveAsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.saveAsButton.Location = new Point(12, 284);
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new Size(75, 23);
            this.saveAsButton.TabIndex = 3;
            this.saveAsButton.Text = "Save &As...";
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new EventHandler(this.saveAsButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.loadButton.Location = new Point(93, 284);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new Size(75, 23);
            this.loadButton.TabIndex = 4;
            this.loadButton.Text = "&Load...";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new EventHandler(this.loadButton_Click);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okayButton.DialogResult = DialogResult.OK;
            this.okayButton.Location = new Point(369, 284);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new Size(75, 23);
            this.okayButton.TabIndex = 5;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(450, 284);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // FilterForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(537, 319);
            this.Controls.Add(this.filterGridControl);
            this.Controls.Add(this.newPageCheckBox);
            this.Controls.Add(this.restartFilteringCheckBox);
            this.Controls.Add(this.saveAsButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(545, 300);
            this.Name = "FilterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Modify Filter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FilterGridControl FilterGridControl
        {
            get { return filterGridControl; }
        }

        /// <summary>
        /// Shows the "open in new page" option. The filter dialog for an existing page turns it off.
        /// </summary>
        public bool NewPageOptionEnabled
        {
            // InitializeComponent leaves the box hidden, so a caller must pass true to show it.
            // Setting Visible and Enabled together means a hidden box can't be reached by tabbing
            // or by its access key.
            set { newPageCheckBox.Visible = newPageCheckBox.Enabled = value; }
        }

        public bool RestartFiltering
        {
            get { return restartFilteringCheckBox.Checked; }
            set { restartFilteringCheckBox.Checked = value; }
        }

        private void saveAsButton_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // This saves the grid's current group, including edits the user has not yet
                // confirmed with OK. The page itself is not changed.
                Utils.SaveFilterFile(saveFileDialog.FileName, filterGridControl.FilterGroup);
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The page's filter is always a group, so a file holding anything else is refused
                // and the grid keeps what it shows.
                FilterGroup group = Utils.LoadFilterFile(openFileDialog.FileName) as FilterGroup;
                if (group == null)
                {
                    Utils.MessageBox(this, "This filter file cannot be used for this specific filter.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // The loaded group only replaces what the grid shows; the caller sees it through
                // FilterGridControl.FilterGroup only if the user then presses OK.
                filterGridControl.FilterGroup = group;
            }
        }
    }
}
