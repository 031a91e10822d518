/*
 * The form keeps m_formats and formatsListBox in the same order, index for index. FillList
 * rebuilds the list from the collection, and Add and Remove change both at the same position; the
 * remove handler depends on this match. Selecting a row hands that same UlsFormat object to the
 * FormattingControl, which edits it directly. The list is redrawn when the selection changes and
 * when the editor loses focus. Formats must be set before the form is shown, because Shown selects
 * the first row and every button works on m_formats.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Dialog that edits a collection of colour rules in place. The list on the left shows each
    /// rule in its own colours; the selected rule is edited with a FormattingControl. The whole
    /// collection can be saved to or loaded from a *.ulsformat file (Default.ulsformat is read
    /// at start-up).
    /// </summary>
    public class FormatCollectionEditorForm : Form
    {
        private IContainer components;
        private ListBox formatsListBox;
        private Button addButton;
        private Button removeButton;
        private FormattingControl formattingControl;
        private Button saveAsButton;
        private Button loadButton;
        private Button okayButton;
        private Button cancelButton;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private UlsFormatCollection m_formats;

        public FormatCollectionEditorForm()
        {
            InitializeComponent();

            openFileDialog.InitialDirectory = saveFileDialog.InitialDirectory = Config.MyGumpDirectory;
            openFileDialog.Filter = saveFileDialog.Filter =
                string.Format("Format files (*.{0})|*.{0}", Config.Extensions.Format);
            // Pre-filled so Save As proposes the default formatting file name unless the user
            // types another.
            saveFileDialog.FileName = Config.DefaultFormattingFile;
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
            this.formatsListBox = new ListBox();
            this.addButton = new Button();
            this.removeButton = new Button();
            this.formattingControl = new FormattingControl();
            this.saveAsButton = new Button();
            this.loadButton = new Button();
            this.okayButton = new Button();
            this.cancelButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // formatsListBox
            // 
            this.formatsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.formatsListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.formatsListBox.IntegralHeight = false;
            this.formatsListBox.Location = new Point(12, 12);
            this.formatsListBox.Name = "formatsListBox";
            this.formatsListBox.Size = new Size(220, 286);
            this.formatsListBox.TabIndex = 0;
            this.formatsListBox.DrawItem += new DrawItemEventHandler(this.formatsListBox_DrawItem);
            this.formatsListBox.SelectedIndexChanged += new EventHandler(this.formatsListBox_SelectedIndexChanged);
            // 
            // addButton
            // 
            this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Location = new Point(12, 304);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "A&dd";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.removeButton.Location = new Point(93, 304);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            // 
            // formattingControl
            // 
            this.formattingControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.formattingControl.Enabled = false;
            this.formattingControl.Location = new Point(238, 12);
            this.formattingControl.Name = "formattingControl";
            this.formattingControl.Size = new Size(513, 315);
            this.formattingControl.TabIndex = 3;
            this.formattingControl.Leave += new EventHandler(this.formattingControl_Leave);
            // 
            // saveAsButton
            // 
            this.saveAsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.saveAsButton.Location = new Point(12, 341);
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new Size(75, 23);
            this.saveAsButton.TabIndex = 4;
            this.saveAsButton.Text = "Save &As...";
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new EventHandler(this.saveAsButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.loadButton.Location = new Point(93, 341);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new Size(75, 23);
            this.loadButton.TabIndex = 5;
            this.loadButton.Text = "&Load...";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new EventHandler(this.loadButton_Click);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okayButton.DialogResult = DialogResult.OK;
            this.okayButton.Location = new Point(595, 341);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new Size(75, 23);
            this.okayButton.TabIndex = 6;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(676, 341);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // FormatCollectionEditorForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(763, 376);
            this.Controls.Add(this.formatsListBox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.formattingControl);
            this.Controls.Add(this.saveAsButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(779, 414);
            this.Name = "FormatCollectionEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Formatting";
            this.Shown += new EventHandler(this.FormatCollectionEditorForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The collection is edited in place; the caller hands in a clone and reads the same
        /// object back on OK.
        /// </summary>
        public UlsFormatCollection Formats
        {
            get { return m_formats; }
            set
            {
                // Must not be null: FillList enumerates it at once.
                m_formats = value;
                FillList();
            }
        }

        private void FillList()
        {
            formatsListBox.Items.Clear();
            // Cleared first so the editor does not keep a rule that is no longer listed.
            formattingControl.UlsFormat = null;
            foreach (UlsFormat format in m_formats)
            {
                formatsListBox.Items.Add(format);
            }
        }

        private void FormatCollectionEditorForm_Shown(object sender, EventArgs e)
        {
            // The first rule is selected once the form shows.
            if (formatsListBox.Items.Count > 0)
            {
                formatsListBox.SelectedIndex = 0;
            }
        }

        private void formatsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, for example after the last rule is
            // removed, and null empties the editor.
            formattingControl.UlsFormat = formatsListBox.SelectedItem as UlsFormat;
            formatsListBox.Invalidate();
        }

        private void formattingControl_Leave(object sender, EventArgs e)
        {
            // The list draws each rule's current colours and filter, so it is redrawn after edits.
            formatsListBox.Invalidate();
        }

        /// <summary>
        /// Draws a rule as "column: filter" on its own background colour.
        /// </summary>
        private void formatsListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw; only the background is painted then.
            if (e.Index < 0)
            {
                return;
            }

            UlsFormat format = (UlsFormat)formatsListBox.Items[e.Index];
            Rectangle bounds = e.Bounds;
            if (format.BackColor != null)
            {
                using (Brush brush = new SolidBrush(format.BackColor.Value))
                {
                    // A square swatch of side Height-2, inset 2 px from the left and 1 px from the
                    // top. With a 13 px item height this is an 11x11 square.
                    e.Graphics.FillRectangle(brush, bounds.Left + 2, bounds.Top + 1, bounds.Height - 2, bounds.Height - 2);
                }
            }
            // The text always starts just past the swatch area, even when no swatch is drawn, so
            // all the texts line up.
            bounds.X += bounds.Height + 2;

            string text = Utils.GetColumnName(format.Column) + ": " +
                (format.FilterGroup == null ? string.Empty : format.FilterGroup.ToString());
            // The text uses the list's own colour for the item's state, not the rule's colours.
            // EndEllipsis trims long filters to fit.
            TextRenderer.DrawText(e.Graphics, text, e.Font, bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // A new rule has an empty FilterGroup, and its other three constructor arguments are
            // null.
            UlsFormat format = new UlsFormat(null, null, null, new FilterGroup());
            m_formats.Add(format);
            // Add returns the new row's index. Selecting that row loads the rule into the editor.
            formatsListBox.SelectedIndex = formatsListBox.Items.Add(format);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            int index = formatsListBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }

            // Removing by the list index is correct only because both collections share the same
            // order.
            m_formats.RemoveAt(index);
            formatsListBox.Items.RemoveAt(index);
            // Selects the row that moved into the gap, or else the new last row. For example,
            // removing index 2 of 3 selects 1, and removing the only rule gives -1, which clears
            // the selection.
            formatsListBox.SelectedIndex = Math.Min(index, formatsListBox.Items.Count - 1);
            // With no selection this hands null to the editor, which empties it.
            formattingControl.UlsFormat = formatsListBox.SelectedItem as UlsFormat;
        }

        private void saveAsButton_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Writes the collection as edited so far, even if the dialog is later cancelled.
                Utils.SaveFormatFile(saveFileDialog.FileName, m_formats);
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Loading replaces the rules of the same collection, which keeps its parent.
                Utils.LoadFormatFile(openFileDialog.FileName, m_formats);
                // The loaded rules are new objects, so the list and the editor are rebuilt from
                // the collection.
                FillList();
                if (formatsListBox.Items.Count > 0)
                {
                    // Matches what Shown does when the form opens.
                    formatsListBox.SelectedIndex = 0;
                }
            }
        }
    }
}
