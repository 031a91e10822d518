/*
 * Builds a fixed-size dialog. Its title and first label show the assembly's product name, or the
 * assembly name when there is none, and its second label shows the assembly version. The controls
 * are created first and filled in afterwards. OK is both the accept and the cancel button, so
 * Enter and Escape both close the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Shows the program's name and version as recorded in its assembly.
    /// </summary>
    public class AboutForm : Form
    {
        private IContainer components = null;
        private Label nameLabel;
        private Label versionLabel;
        private Button okayButton;

        public AboutForm()
        {
            // This must run first, because the labels written below are created here and the
            // designer's title "About" is then replaced.
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            // The product attribute names the program; an assembly without one shows its own name.
            string name = assembly.GetName().Name;
            object[] products = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // The product is used only when the attribute exists and its text is non-empty, so an
            // assembly marked with Product "" keeps its assembly name.
            if (products.Length > 0 && !String.IsNullOrEmpty(((AssemblyProductAttribute)products[0]).Product))
            {
                name = ((AssemblyProductAttribute)products[0]).Product;
            }

            this.Text = "About " + name;
            nameLabel.Text = name;
            versionLabel.Text = "Version " + assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates a container here, so components stays null and
            // only the base disposal runs.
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
            this.nameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.okayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.nameLabel.Location = new System.Drawing.Point(12, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(276, 25);
            this.nameLabel.TabIndex = 1;
            // 
            // versionLabel
            // 
            this.versionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.versionLabel.Location = new System.Drawing.Point(12, 45);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(276, 20);
            this.versionLabel.TabIndex = 2;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okayButton.Location = new System.Drawing.Point(213, 80);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 0;
            this.okayButton.Text = "&OK";
            this.okayButton.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(300, 115);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
