using System;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// A ListView whose virtual list may change size under it. A message about a row that is
    /// no longer in the list is dropped instead of throwing out of the message loop; the next
    /// update asks again with valid rows.
    /// </summary>
    public class SafeListView : ListView
    {
        public SafeListView()
        {
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                base.WndProc(ref m);
            }
            catch (ArgumentOutOfRangeException)
            {
                // After VirtualListSize shrank, the list asked (for a tooltip, a repaint or the
                // focus) for a row past the new end.
            }
            catch (InvalidOperationException) when (VirtualMode && VirtualListSize == 0)
            {
                // Mono sizes auto-width columns (-1, -2) from the first row, and with no rows
                // it enumerates the items, which a virtual list refuses. The layout is redone
                // once the list has rows.
            }
        }
    }
}
