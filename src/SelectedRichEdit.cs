using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace UlsGump
{
	/// <summary>
	/// A RichTextBox that colors text matching the Message or column-less filters of the current
	/// formatting collection.
	/// </summary>
	public class SelectedRichEdit : RichTextBox, IClipboard
	{
		private System.ComponentModel.IContainer components;

		private UlsFormatCollection m_formatting;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		public SelectedRichEdit()
		{
			InitializeComponent();
		}

		public UlsFormatCollection Formatting
		{
			get { return m_formatting; }
			set 
			{ 
				m_formatting = value; 
			}
		}

		/// <summary>
		/// Text assignment in this RichTextBox may have any number of modified
		/// formating markings based on the current <see cref="UlsFormatCollection"/>
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// The base text is set first so Find can search it before coloring is applied.
				base.Text = value;
				if (m_formatting == null)
					return;

				UlsFormat formatToUse = null;
				//we are going to do this walk for every format, which is inefficient, 
				//but does allow one format to simply graft itself onto the rest, seems
				//a reasonable thing to do
				FilterBase.RecurseAction act = new FilterBase.RecurseAction(
					delegate(FilterBase filter)
					{
						// formatToUse is assigned by the loop below before each Recurse, so the
						// delegate colors with the format being walked.
						if (formatToUse == null)
							return;

						FieldFilter field = filter as FieldFilter;
						//we are NOT handling default filter test on composites, only on leaves
						//otherwise, it's impossible to filter the true output becaused you could
						//search on anything in the row
						if (field == null)
							return;

						//FieldFilter is found
						if ((field.Column == null) || (field.Column.Name == "Message"))
						{
							//pseudo column search found, we are going to do a dumb lazy contains search
							int start = 0;
							// Loop stops at -1 when no further match exists, or once the start
							// passes the text end.
							while (start != -1 && start < value.Length)
							{
								//find this filter inside the text
								start = this.Find(field.FilterText, start, RichTextBoxFinds.None);
								// Advancing past the match keeps Find from returning the same
								// position forever.
								if (start == -1)
									break;
								start += field.FilterText.Length;
								
								// Colors apply to the current selection, which Find leaves on the
								// match just found.
								if (formatToUse.ForeColor != null)
									SelectionColor = (Color)formatToUse.ForeColor;
								if (formatToUse.BackColor != null)
									SelectionBackColor = (Color)formatToUse.BackColor;
							}
						}
					}
				);

				// Formats are applied in collection order, so a later format repaints matches an
				// earlier one already colored.
				foreach (var form in m_formatting)
				{
					//prepare to access this implicit variable inside the delegate
					formatToUse = form;
					form.FilterGroup.Recurse(act);
				}
			}
		}

		public bool CanCopy
		{
			get { return true; }
		}

		void IClipboard.Copy()
		{
			this.Copy();
		}
	}
}
