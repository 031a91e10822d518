/*
 * A dialog that edits a FilterGroup through an embedded FilterGridControl, with OK and Cancel
 * closing it by DialogResult and buttons to save the group to a default file, save it elsewhere,
 * or load a replacement from a filter file. The FilterGroup property passes straight through to
 * the grid control, so the caller sets it before showing the dialog and reads it back after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UlsGump
{
    public class GeneralFilterEditorForm : Form
    {
        private IContainer components;
        private FilterGridControl filterGridControl;
        private Panel panel1;
        private Button okayButton;
        private Button cancelButton;
        private Button saveDefaultButton;
        private Button saveAsButton;
        private Button loadButton;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;

        public GeneralFilterEditorForm()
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
            this.filterGridControl = new FilterGridControl();
            this.panel1 = new Panel();
            this.loadButton = new Button();
            this.saveAsButton = new Button();
            this.saveDefaultButton = new Button();
            this.okayButton = new Button();
            this.cancelButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // filterGridControl
            // 
            this.filterGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.filterGridControl.FilterGroup = null;
            this.filterGridControl.Location = new Point(13, 13);
            this.filterGridControl.Name = "filterGridControl";
            this.filterGridControl.Size = new Size(512, 246);
            this.filterGridControl.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.loadButton);
            this.panel1.Controls.Add(this.saveAsButton);
            this.panel1.Controls.Add(this.saveDefaultButton);
            this.panel1.Controls.Add(this.okayButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Location = new Point(12, 265);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(513, 31);
            this.panel1.TabIndex = 1;
            // 
            // loadButton
            // 
            this.loadButton.Location = new Point(162, 3);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new Size(75, 23);
            this.loadButton.TabIndex = 3;
            this.loadButton.Text = "&Load";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new EventHandler(this.loadButton_Click);
            // 
            // saveAsButton
            // 
            this.saveAsButton.Location = new Point(81, 3);
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new Size(75, 23);
            this.saveAsButton.TabIndex = 2;
            this.saveAsButton.Text = "Save &As...";
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new EventHandler(this.saveAsButton_Click);
            // 
            // saveDefaultButton
            // 
            this.saveDefaultButton.Enabled = false;
            this.saveDefaultButton.Location = new Point(0, 3);
            this.saveDefaultButton.Name = "saveDefaultButton";
            this.saveDefaultButton.Size = new Size(75, 23);
            this.saveDefaultButton.TabIndex = 1;
            this.saveDefaultButton.Text = "Save &Default";
            this.saveDefaultButton.UseVisualStyleBackColor = true;
            this.saveDefaultButton.Click += new EventHandler(this.saveDefaultButton_Click);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okayButton.DialogResult = DialogResult.OK;
            this.okayButton.Location = new Point(357, 3);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new Size(75, 23);
            this.okayButton.TabIndex = 4;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(438, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // GeneralFilterEditorForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(537, 306);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.filterGridControl);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(545, 340);
            this.Name = "GeneralFilterEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit";
            this.Load += new EventHandler(this.GeneralFilterEditorForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public FilterGroup FilterGroup { get { return filterGridControl.FilterGroup; } set { filterGridControl.FilterGroup = value; } }

        private void GeneralFilterEditorForm_Load(object sender, EventArgs e)
        {
            // Both file dialogs start in Config.MyGumpDirectory and filter on the ulsnfilter
            // extension; the format fills both {0} placeholders with it.
            openFileDialog.InitialDirectory = saveFileDialog.InitialDirectory = Config.MyGumpDirectory;
            openFileDialog.Filter = saveFileDialog.Filter =
                string.Format("Filter files (*.{0})|*.{0}", "ulsnfilter");
        }

        private string m_defaultFileName;
        /// <summary>
        /// Setting a non-empty name enables Save Default; the button starts disabled, so it stays
        /// off until a name is given.
        /// </summary>
        public string DefaultFileName { get { return m_defaultFileName; } set { m_defaultFileName = value;
                                                                                saveDefaultButton.Enabled = !string.IsNullOrEmpty(DefaultFileName);
        }
        }

        private void saveDefaultButton_Click(object sender, EventArgs e)
        {
            // Writes the group being edited straight to the default file, with no prompt.
            Utils.SaveFilterFile(DefaultFileName, FilterGroup);
        }

        private void saveAsButton_Click(object sender, EventArgs e)
        {
            // Nothing is saved when the user cancels the file dialog.
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Utils.SaveFilterFile(saveFileDialog.FileName, FilterGroup);
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                FilterBase filterBase = Utils.LoadFilterFile(openFileDialog.FileName);
                // Filter files can hold other FilterBase types, and only a FilterGroup fits this
                // editor, so the user is warned when the file holds anything else, and the filter
                // being edited stays.
                if (!(filterBase is FilterGroup))
                {
                    Utils.MessageBox(this, "This filter file cannot be used for this specific filter.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                FilterGroup = filterBase as FilterGroup;
            }
        }
    }
}
