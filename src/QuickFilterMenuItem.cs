using System.Windows.Forms;
using UlsGump.Column;

namespace UlsGump
{
	/// <summary>
	/// Tags a context menu item with the column its quick filter value belongs to.
	/// </summary>
	internal class QuickFilterMenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// If this menuitem represents a filter quick filter by value,
		/// this is the column in which it applies
		/// </summary>
		public UlsColumn Column { get; set; }
	}
}
