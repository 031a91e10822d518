/*
 * A user control that pairs a text box with a browse button. Text and FileName both read and write
 * the text box, and Filter passes straight through to the open-file dialog. Browsing starts the
 * dialog in the folder of the typed file name and writes the chosen file back only when the user
 * confirms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace UlsGump
{
	public class FilePickerTextBox : UserControl
	{
		public FilePickerTextBox()
		{
			this.InitializeComponent();
		}

		private void FilePickerTextBox_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Text is redirected to FileName, so text set by the host or the designer lands in the box
		/// rather than the control's own caption.
		/// </summary>
		public override string Text
		{
			get
			{
				return this.FileName;
			}
			set
			{
				this.FileName = value;
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string FileName
		{
			get
			{
				return this.fileNameTextbox.Text;
			}
			set
			{
				this.fileNameTextbox.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public string Filter
		{
			get
			{
				return this.openFileDialog.Filter;
			}
			set
			{
				this.openFileDialog.Filter = value;
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.FileName))
			{
				// A typed name that is no path leaves the dialog where it was.
				try
				{
					// GetFullPath resolves a relative name against the current directory, so
					// "logs\a.log" opens the dialog in the logs folder under it.
					this.openFileDialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(this.FileName));
				}
				catch (ArgumentException)
				{
				}
			}
			if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				// Cancelling leaves the typed text untouched.
				this.FileName = this.openFileDialog.FileName;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.fileNameTextbox = new TextBox();
			this.browseButton = new Button();
			this.openFileDialog = new OpenFileDialog();
			base.SuspendLayout();
			this.fileNameTextbox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.fileNameTextbox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.fileNameTextbox.AutoCompleteSource = AutoCompleteSource.FileSystem;
			this.fileNameTextbox.Location = new Point(4, 4);
			this.fileNameTextbox.Name = "fileNameTextbox";
			this.fileNameTextbox.Size = new Size(295, 20);
			this.fileNameTextbox.TabIndex = 0;
			this.browseButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.browseButton.Location = new Point(305, 2);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new Size(22, 23);
			this.browseButton.TabIndex = 1;
			this.browseButton.Text = "...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new EventHandler(this.browseButton_Click);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.browseButton);
			base.Controls.Add(this.fileNameTextbox);
			base.Name = "FilePickerTextBox";
			base.Size = new Size(330, 29);
			base.Load += new EventHandler(this.FilePickerTextBox_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		private TextBox fileNameTextbox;

		private Button browseButton;

		private OpenFileDialog openFileDialog;
	}
}
