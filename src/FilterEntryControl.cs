/*
 * A filter row made of a check box, a label and a text box. The label shows Text, or the column's
 * name followed by " :" when Text is empty. Each relabel shifts the text box so the gap after the
 * label stays the same and the box's right edge stays put. With UseAtomizer on and a basic column
 * whose atomizer exists, the box suggests values from that atomizer. Typing checks the box when
 * text is present and unchecks it when cleared, unless the change goes through SilentSetText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UlsGump.Column;

namespace UlsGump
{
	public partial class FilterEntryControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		TextBox filterTextBox;
		Label filterLabel;
		CheckBox filterCheckbox;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.filterTextBox = new System.Windows.Forms.TextBox();
			this.filterLabel = new System.Windows.Forms.Label();
			this.filterCheckbox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// filterTextBox
			// 
			this.filterTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.filterTextBox.Location = new System.Drawing.Point(82, 1);
			this.filterTextBox.Name = "filterTextBox";
			this.filterTextBox.Size = new System.Drawing.Size(240, 20);
			this.filterTextBox.TabIndex = 2;
			this.filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
			// 
			// filterLabel
			// 
			this.filterLabel.AutoSize = true;
			this.filterLabel.Location = new System.Drawing.Point(24, 4);
			this.filterLabel.Name = "filterLabel";
			this.filterLabel.Size = new System.Drawing.Size(52, 13);
			this.filterLabel.TabIndex = 1;
			this.filterLabel.Text = "filterLabel";
			// 
			// filterCheckbox
			// 
			this.filterCheckbox.AutoSize = true;
			this.filterCheckbox.Location = new System.Drawing.Point(3, 4);
			this.filterCheckbox.Name = "filterCheckbox";
			this.filterCheckbox.Size = new System.Drawing.Size(15, 14);
			this.filterCheckbox.TabIndex = 0;
			this.filterCheckbox.UseVisualStyleBackColor = true;
			// 
			// FilterEntryControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.filterCheckbox);
			this.Controls.Add(this.filterLabel);
			this.Controls.Add(this.filterTextBox);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Name = "FilterEntryControl";
			this.Size = new System.Drawing.Size(325, 23);
			this.Load += new System.EventHandler(this.FilterEntryControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

	public partial class FilterEntryControl : UserControl
	{
		/// <summary>
		/// Pixel gap between the label's right edge and the text box's left edge, which UpdateLabel
		/// preserves.
		/// </summary>
		int m_labelTextBoxDistance;

		UlsColumn m_column;
		bool m_useAtomizer;

		bool m_initiallyUnchecked;

		/// <summary>
		/// True only while SilentSetText writes the box, so TextChanged leaves the check box alone.
		/// </summary>
		bool m_suppressTextChangeEvents;

		string m_text;

		public FilterEntryControl()
		{
			InitializeComponent();
			// Measured here too, as the host may set Text or Column before Load.
			m_labelTextBoxDistance = filterTextBox.Left - filterLabel.Right;
		}

		private void FilterEntryControl_Load(object sender, EventArgs e)
		{
			m_labelTextBoxDistance = filterTextBox.Left - filterLabel.Right;
		}

		#region Public Properties
		[
			DefaultValue(false),
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		
		public bool InitiallyUnchecked
		{
			get
			{
				return m_initiallyUnchecked;
			}

			set
			{
				m_initiallyUnchecked = value;
			}
		}


		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			Browsable(true)
		]
		
		public override string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				UpdateLabel();
			}
		}

		void UpdateLabel()
		{
			// The column name is only a fallback: a non-empty Text wins even when a column is set.
			if (string.IsNullOrEmpty(this.Text) && this.Column != null)
			{
				filterLabel.Text = Utils.GetColumnName(this.Column) + " :";
			}
			else
			{
				filterLabel.Text = this.Text;
			}

			// update textbox location
			// keep the distance constant
			int left = filterTextBox.Left;
			// Example: with a gap of 6, if the label's right edge grows from 76 to 100, the box
			// moves from 82 to 106 and its width drops by 24, from 240 to 216, so its right edge
			// stays at 322.
			filterTextBox.Left = filterLabel.Right + m_labelTextBoxDistance;
			filterTextBox.Width -= (filterTextBox.Left - left);
		}

		[
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		
		public bool IsChecked
		{
			get
			{
				return filterCheckbox.Checked;
			}

			set
			{
				filterCheckbox.Checked = value;
			}
		}

		[
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		
		public UlsColumn Column
		{
			get
			{
				return m_column;
			}
			set
			{
				m_column = value;
				// Both the suggestions and the label depend on the column, so both are refreshed.
				UpdateAutoComplete();
				UpdateLabel();
			}
		}

		[
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool UseAtomizer
		{
			get
			{
				return m_useAtomizer;
			}
			set
			{
				m_useAtomizer = value;
				UpdateAutoComplete();
			}
		}

		[
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public string FilterText
		{
			get
			{
				return filterTextBox.Text;
			}
			set
			{
				filterTextBox.Text = value;
			}
		}

		void UpdateAutoComplete()
		{
			UlsBasicColumn basicColumn = this.Column as UlsBasicColumn;
			// All three conditions must hold; any other case, including a missing atomizer, turns
			// suggestions off.
			if (this.Column != null && this.UseAtomizer && basicColumn != null)
			{
				var atomizer = Program.GetAtomizer(basicColumn.BasicColumnType);
				if (atomizer != null)
				{
					filterTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
					filterTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
					// The suggestion list is rebuilt on every Column or UseAtomizer assignment.
					filterTextBox.AutoCompleteCustomSource = atomizer.CreateAutoComplete();
				}
				else
				{
					filterTextBox.AutoCompleteMode = AutoCompleteMode.None;
					filterTextBox.AutoCompleteSource = AutoCompleteSource.None;
					filterTextBox.AutoCompleteCustomSource = null;
				}
			}
			else
			{
				filterTextBox.AutoCompleteMode = AutoCompleteMode.None;
				filterTextBox.AutoCompleteSource = AutoCompleteSource.None;
				filterTextBox.AutoCompleteCustomSource = null;
			}
		}

		private void SilentSetText(string text)
		{
			try
			{
				// The finally block clears the flag even if setting the text throws, so later
				// typing still updates the check box.
				m_suppressTextChangeEvents = true;
				filterTextBox.Text = text;
			}
			finally
			{
				m_suppressTextChangeEvents = false;
			}
		}

		private void filterTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!m_suppressTextChangeEvents)
			{
				// Assigning FilterText also lands here, so a non-empty value checks the box and an
				// empty one unchecks it.
				filterCheckbox.Checked = !string.IsNullOrEmpty(filterTextBox.Text);
			}
		}

		#endregion

	}
}
