/*
 * Builds a dialog from one log entry and turns the fields the user picks into filter restrictions.
 * Assigning UlsEntry fills the panel with one row per column and records the rows in
 * m_fieldControls. After the dialog closes, the caller reads OpenInNewTab and RestartFiltering and
 * calls ApplyToFilter. ApplyToFilter works from m_fieldControls, so UlsEntry must be assigned
 * before it can restrict anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UlsGump.Column;

namespace UlsGump
{
    /// <summary>
    /// Dialog that shows the fields of one entry, one FilterEntryControl per column, all
    /// unchecked. The user checks (or types into) the fields to keep, and ApplyToFilter restricts a
    /// filter group to entries with those values.
    /// </summary>
    public class RestrictByEntryForm : Form
    {
        private IContainer components;
        private Label promptLabel;
        private Panel fieldsPanel;
        private CheckBox openInNewTabCheckBox;
        private CheckBox restartFilteringCheckBox;
        private Button okayButton;
        private Button cancelButton;
        /// <summary>
        /// Holds the same rows as fieldsPanel, in column order, which is why both lists are cleared
        /// together before rows are rebuilt.
        /// </summary>
        private List<FilterEntryControl> m_fieldControls = new List<FilterEntryControl>();

        public RestrictByEntryForm()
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
            this.promptLabel = new Label();
            this.fieldsPanel = new Panel();
            this.openInNewTabCheckBox = new CheckBox();
            this.restartFilteringCheckBox = new CheckBox();
            this.okayButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.TabIndex = 0;
            this.promptLabel.Text = "Check the fields the entries must match.";
            // 
            // fieldsPanel
            // 
            this.fieldsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fieldsPanel.AutoScroll = true;
            this.fieldsPanel.Location = new Point(12, 28);
            this.fieldsPanel.Name = "fieldsPanel";
            this.fieldsPanel.Size = new Size(440, 262);
            this.fieldsPanel.TabIndex = 1;
            // 
            // openInNewTabCheckBox
            // 
            this.openInNewTabCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.openInNewTabCheckBox.AutoSize = true;
            this.openInNewTabCheckBox.Location = new Point(12, 296);
            this.openInNewTabCheckBox.Name = "openInNewTabCheckBox";
            this.openInNewTabCheckBox.TabIndex = 2;
            this.openInNewTabCheckBox.Text = "Open in &new tab";
            this.openInNewTabCheckBox.UseVisualStyleBackColor = true;
            // 
            // restartFilteringCheckBox
            // 
            this.restartFilteringCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.restartFilteringCheckBox.AutoSize = true;
            this.restartFilteringCheckBox.Location = new Point(160, 296);
            this.restartFilteringCheckBox.Name = "restartFilteringCheckBox";
            this.restartFilteringCheckBox.TabIndex = 3;
            this.restartFilteringCheckBox.Text = "&Restart filtering";
            this.restartFilteringCheckBox.UseVisualStyleBackColor = true;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okayButton.DialogResult = DialogResult.OK;
            this.okayButton.Location = new Point(296, 322);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new Size(75, 23);
            this.okayButton.TabIndex = 4;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(377, 322);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // RestrictByEntryForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(464, 357);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.fieldsPanel);
            this.Controls.Add(this.openInNewTabCheckBox);
            this.Controls.Add(this.restartFilteringCheckBox);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 250);
            this.Name = "RestrictByEntryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Restrict By Entry";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds one unchecked field row per column of the application, filled with the entry's
        /// value for that column.
        /// </summary>
        public UlsEntry UlsEntry
        {
            set
            {
                // Clearing first means a second assignment replaces the old rows instead of
                // stacking new ones below them, and ApplyToFilter never sees rows from an earlier
                // entry.
                fieldsPanel.Controls.Clear();
                m_fieldControls.Clear();

                // Each row starts 2 pixels below the previous one; with 20-pixel rows the tops are
                // 0, 22 and 44.
                int top = 0;
                foreach (UlsColumn column in Program.Gumplication.Columns)
                {
                    FilterEntryControl control = new FilterEntryControl();
                    control.Location = new Point(0, top);
                    // Leaving room for the scroll bar keeps it from covering the right edge of
                    // each row once AutoScroll shows it; a 440-pixel client width with a 17-pixel
                    // bar gives rows 423 wide.
                    control.Width = fieldsPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    // The control's Text is its own label text and starts null, which Mono
                    // cannot create a window with; empty keeps the column name as the label.
                    control.Text = string.Empty;
                    control.Column = column;
                    // The assigned entry must not be null, since its GetField is called once for
                    // each column.
                    control.FilterText = value.GetField(column);
                    // Setting the text checks the box, but nothing is picked until the user says so.
                    control.IsChecked = false;
                    // Numbering by position makes Tab move down the rows in column order.
                    control.TabIndex = m_fieldControls.Count;

                    fieldsPanel.Controls.Add(control);
                    m_fieldControls.Add(control);
                    top += control.Height + 2;
                }
            }
        }

        /// <summary>
        /// This property and RestartFiltering only pass the check boxes through; the form does not
        /// act on either value itself.
        /// </summary>
        public bool OpenInNewTab
        {
            get { return openInNewTabCheckBox.Checked; }
            set { openInNewTabCheckBox.Checked = value; }
        }

        public bool RestartFiltering
        {
            get { return restartFilteringCheckBox.Checked; }
            set { restartFilteringCheckBox.Checked = value; }
        }

        /// <summary>
        /// Restricts the group by every checked field, each with its column's default operation
        /// (Contains for Message, Equals otherwise).
        /// </summary>
        public void ApplyToFilter(FilterGroup filter)
        {
            // Calls Restrict once for each checked row, in column order; if no row is checked, the
            // filter is left unchanged.
            foreach (FilterEntryControl control in m_fieldControls)
            {
                if (control.IsChecked)
                {
                    filter.Restrict(control.FilterText, control.Column);
                }
            }
        }
    }
}
