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
        /// <summary>
        /// Set when a layout of the columns was cut short on an empty list.
        /// </summary>
        private bool m_layoutLost;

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
                m_layoutLost = true;
            }
        }

        /// <summary>
        /// A new font (the page's zoom) lays the columns out at once, which fails the same way
        /// while the list has no rows.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            try
            {
                base.OnFontChanged(e);
            }
            catch (InvalidOperationException) when (VirtualMode && VirtualListSize == 0)
            {
                m_layoutLost = true;
            }
        }

        /// <summary>
        /// Mono lays the list out again when its size changes while it is shown. Rows that arrive
        /// while the tab is hidden leave the header as the cut-short layout left it (blank), so
        /// the layout is redone when the list is shown again.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (m_layoutLost && Visible && VirtualListSize > 0)
            {
                m_layoutLost = false;
                OnSizeChanged(EventArgs.Empty);
            }
        }
    }
}
