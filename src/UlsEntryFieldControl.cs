/*
 * A blank user control; its constructor only runs the designer setup.
 */
using System.Windows.Forms;

namespace UlsGump
{
	public partial class UlsEntryFieldControl : UserControl
	{
		public UlsEntryFieldControl()
		{
			InitializeComponent();
		}
	}
}
