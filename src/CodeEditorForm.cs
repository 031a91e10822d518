/*
 * Lets the user write C# source for a CodeAdvancedFilter in a monospaced, non-wrapping text box.
 * The text starts as a template and is replaced by the Code of any filter assigned through the
 * property. OK tries to build a new filter from the text; Cancel closes through its button's
 * DialogResult and leaves the property's filter untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UlsGump.AdvancedFilters;

namespace UlsGump
{
    /// <summary>
    /// Edits the C# source of a CodeAdvancedFilter. OK compiles the source into a new filter and
    /// closes only when it compiles; the compiler's messages are shown otherwise.
    /// </summary>
    public class CodeEditorForm : Form
    {
        /// <summary>
        /// Starting text: a UserFilter whose GetEntries passes every entry through unchanged.
        /// </summary>
        private const string TemplateCode =
@"using System;
using UlsGump;
using UlsGump.AdvancedFilters;

public class UserFilter : IUserAdvancedFilter
{
    // Return null to drop the entry, an UlsEntry, or a list of UlsEntry.
    public object GetEntries(UlsEntry ulsEntry)
    {
        return ulsEntry;
    }
}
";

        private System.ComponentModel.IContainer components = null;
        private TextBox codeTextBox;
        private Panel buttonPanel;
        private Button okayButton;
        private Button cancelButton;
        /// <summary>
        /// Replaced only when OK builds a filter, so after Cancel or a failed OK it still holds the
        /// filter the caller assigned.
        /// </summary>
        private CodeAdvancedFilter m_filter;

        public CodeEditorForm()
        {
            InitializeComponent();
            codeTextBox.Text = TemplateCode;
        }

        /// <summary>
        /// The filter whose code is shown; after OK, the newly compiled filter.
        /// </summary>
        public CodeAdvancedFilter CodeAdvancedFilter
        {
            get { return m_filter; }
            set
            {
                m_filter = value;
                // Assigning null keeps whatever the box already shows, such as the template.
                if (m_filter != null)
                {
                    codeTextBox.Text = m_filter.Code;
                }
            }
        }

        private void okayButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If the constructor throws, the assignment never happens and m_filter keeps its
                // previous value.
                m_filter = new CodeAdvancedFilter(codeTextBox.Text);
                // Setting DialogResult on a modal form closes it, so the form closes only on this
                // path.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Advanced Code Filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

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
            this.codeTextBox = new System.Windows.Forms.TextBox();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // codeTextBox
            // 
            this.codeTextBox.AcceptsReturn = true;
            this.codeTextBox.AcceptsTab = true;
            this.codeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.codeTextBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.codeTextBox.Multiline = true;
            this.codeTextBox.Name = "codeTextBox";
            this.codeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.codeTextBox.TabIndex = 0;
            this.codeTextBox.WordWrap = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okayButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(584, 35);
            this.buttonPanel.TabIndex = 1;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.Location = new System.Drawing.Point(416, 6);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            this.okayButton.Click += new System.EventHandler(this.okayButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(497, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CodeEditorForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 411);
            this.Controls.Add(this.codeTextBox);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.Name = "CodeEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Code Filter";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
