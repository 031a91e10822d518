using System;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// A ListView for virtual lists whose size changes under them. After VirtualListSize shrinks,
    /// the native list can still ask (for a tooltip, a repaint or a focus change) for a row that
    /// no longer exists, and ListView then throws ArgumentOutOfRangeException from its message
    /// handler. Such a message is dropped; the next update asks again with valid rows.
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
                // The row asked for is past the end of the list; there is nothing to show.
            }
        }
    }
}
