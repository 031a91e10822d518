using System.ComponentModel;
using System.Windows.Forms;
using UlsGump.Addin;

namespace UlsGump
{
	public class GumpPage : TabPage
	{
		private System.ComponentModel.IContainer components;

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

		private UlsGump.Addin.Gumplication m_gumplication;

		/// <summary>
		/// Starts with an empty TabColor so pages built with the parameterless constructor still
		/// have one.
		/// </summary>
		TabColor m_color = new TabColor(null, null);

		public GumpPage()
		{
			InitializeComponent();
		}

		public GumpPage(UlsGump.Addin.Gumplication gumplication, TabColor color) 
			: this()
		{
			m_gumplication = gumplication;
			TabColor = color;
		}

		/// <summary>
		/// Both properties go through Gumplication, which is only set by the two-argument
		/// constructor; on a page built without it they throw.
		/// </summary>
		public MainForm MainForm
		{
			get { return Gumplication.MainFormWrapper.RealMainForm; }
		}
		public UlsGump.Addin.Gumplication Gumplication
		{
			get { return m_gumplication; }
		}

		internal TabColor TabColor
		{
			get { return m_color; }
			set { m_color = value; }
		}
	}
}
