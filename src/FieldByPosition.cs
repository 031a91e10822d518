using System.Windows.Forms;
using System.Drawing;

namespace UlsGump
{
	/// <summary>
	/// Describes the entry and column under a point, with the field's text.
	/// </summary>
	public class FieldByPositionInfo
	{
		public Point MousePosition;
		public int EntryNumber;
		public string Value;
		public string ColumnName;
		/// <summary>
		/// The column of the cell under the point.
		/// </summary>
		public UlsGump.Column.UlsColumn Column;
		/// <summary>
		/// The entry of the row under the point.
		/// </summary>
		public UlsEntry Entry;
	}
	public interface ISupportFieldByPosition
	{
		bool SupportsFieldByPosition { get;}
		/// <summary>
		/// Callers check SupportsFieldByPosition first.
		/// </summary>
		FieldByPositionInfo FieldFromPoint(Control control, Point point);
	}
}
