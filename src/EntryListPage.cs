using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UlsGump.Addin;

namespace UlsGump
{
    /// <summary>
    /// The tab page for one view of a pump: an EntryListViewerControl filling the page. The
    /// viewer's ListViewOutput is the page's Output, so the viewer's list shows what the output
    /// filters, and the page's selection is the viewer's.
    /// </summary>
    public class EntryListPage : LiveUlsEntriesPage, ICanSmartHighlight, ISupportFieldByPosition, IZoomable
    {
        private EntryListViewerControl m_viewer;
        private UlsPageState m_initialState;
        /// <summary>
        /// How many of m_initialState's bookmarks are set so far; they are set as their entries
        /// arrive.
        /// </summary>
        private int m_restoredBookmarks;
        private bool m_selectionRestored;
        private double m_zoomFactor = 1.0;
        /// <summary>
        /// The list's font at zoom 1, taken at the first zoom change.
        /// </summary>
        private Font m_baseFont;

        public EntryListPage(Gumplication gumplication, TabColor color, Pump pump, ContextMenuStrip contextMenu)
            : base(gumplication, color, pump, contextMenu)
        {
            m_viewer = new EntryListViewerControl();
            m_viewer.Dock = DockStyle.Fill;
            m_viewer.ContextMenuStrip = contextMenu;
            m_viewer.TransientFormatting = this.TransientFormatting;
            m_viewer.SelectionChanged += new EventHandler(Viewer_SelectionChanged);
            m_viewer.DoubleClick += new EventHandler(Viewer_DoubleClick);
            this.Controls.Add(m_viewer);
        }

        public EntryListViewerControl Viewer
        {
            get { return m_viewer; }
        }

        /// <summary>
        /// Bookmarks and selection to put back, as indices into the view. Each part is applied
        /// as soon as the view holds the entries it names, so a page still loading gets it when
        /// they arrive.
        /// </summary>
        public UlsPageState InitialState
        {
            set
            {
                m_initialState = value;
                m_restoredBookmarks = 0;
                m_selectionRestored = false;
                RestoreInitialState();
            }
        }

        public override int SelectedIndex
        {
            get { return m_viewer.SelectedIndex; }
            set { m_viewer.SelectedIndex = value; }
        }

        protected override PumpOutput CreatePumpOutput()
        {
            PumpOutput output = m_viewer.CreatePumpOutput();
            // Raised on the UI thread, once the list has grown to include the entry.
            output.AfterEntryProcessed += new AfterEntryProcessedDelegate(Output_EntryShown);
            return output;
        }

        /// <summary>
        /// Refilters the whole pump collection into the (emptied) list.
        /// </summary>
        public override void Restart()
        {
            base.Restart();
            m_viewer.Restart();
        }

        /// <summary>
        /// The search's progress dialog takes the focus from the list. Mono does not give it back
        /// when the dialog closes before it is activated, and keys such as F3 would then reach no
        /// control, so the list takes the focus again.
        /// </summary>
        public override bool Find(FilterBase filter, SearchDirectionHint dir)
        {
            bool found = base.Find(filter, dir);
            m_viewer.SafeListView.Focus();
            return found;
        }

        public override bool CanStopOnEntry
        {
            get { return true; }
        }

        public override UlsEntry StopOnEntry
        {
            get { return m_viewer.StopOnEntry; }
            set { m_viewer.StopOnEntry = value; }
        }

        #region Selection

        public override IEnumerable<int> GetSelectedIndices()
        {
            int count = Output.EntryCollection.Count;
            foreach (int index in m_viewer.SelectedIndices)
            {
                // The last row is the auto-scroll marker, not an entry.
                if (index < count)
                {
                    yield return index;
                }
            }
        }

        public override bool CanGetSelectionCount
        {
            get { return true; }
        }

        public override int SelectionCount
        {
            get
            {
                int count = 0;
                foreach (int index in GetSelectedIndices())
                {
                    count++;
                }
                return count;
            }
        }

        #endregion

        /// <summary>
        /// The viewer's Refresh also drops its cached rows, so bookmarks set from outside show.
        /// Mono refreshes a tab page when its text is set, which the base constructor does before
        /// the viewer exists.
        /// </summary>
        public override void Refresh()
        {
            if (m_viewer != null)
            {
                m_viewer.Refresh();
            }
        }

        protected override void TransientFormattingChanged()
        {
            m_viewer.Refresh();
        }

        private void Viewer_SelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged();
        }

        private void Viewer_DoubleClick(object sender, EventArgs e)
        {
            UlsEntryDoubleClicked();
        }

        private void Output_EntryShown(UlsEntry entry)
        {
            if (m_initialState != null)
            {
                RestoreInitialState();
            }
        }

        private void RestoreInitialState()
        {
            if (m_initialState == null || Output == null)
            {
                return;
            }

            int shown = m_viewer.CurrentlyDisplayedCount;
            List<int> bookmarks = m_initialState.Bookmarks;
            bool marked = false;
            // Bookmarks are saved in ascending order.
            while (m_restoredBookmarks < bookmarks.Count && bookmarks[m_restoredBookmarks] < shown)
            {
                Output.EntryCollection[bookmarks[m_restoredBookmarks]].IsBookmarked = true;
                m_restoredBookmarks++;
                marked = true;
            }

            List<int> selection = m_initialState.Selection;
            if (!m_selectionRestored && selection.TrueForAll(index => index < shown))
            {
                if (selection.Count > 0)
                {
                    m_viewer.SetSelection(selection.ToArray());
                }
                m_selectionRestored = true;
            }

            if (marked)
            {
                m_viewer.Refresh();
            }

            if (m_selectionRestored && m_restoredBookmarks == bookmarks.Count)
            {
                m_viewer.VerticalScroll.Value = m_initialState.VertScrollPos;
                m_initialState = null;
            }
        }

        #region ICanSmartHighlight Members

        public SmartHighlightMethod SmartHighlightMethod
        {
            get { return m_viewer.SmartHighlightMethod; }
            set { m_viewer.SmartHighlightMethod = value; }
        }

        #endregion

        #region ISupportFieldByPosition Members

        public bool SupportsFieldByPosition
        {
            get { return true; }
        }

        /// <summary>
        /// The cell of the list under point, which is in control's client coordinates. Null when
        /// the point is not on an entry's cell.
        /// </summary>
        public FieldByPositionInfo FieldFromPoint(Control control, Point point)
        {
            ListView list = m_viewer.SafeListView;
            Point listPoint = list.PointToClient(control.PointToScreen(point));
            ListViewHitTestInfo hit = list.HitTest(listPoint);
            if (hit.Item == null || hit.SubItem == null)
            {
                return null;
            }
            // The marker row carries no entry.
            UlsEntry entry = hit.Item.Tag as UlsEntry;
            if (entry == null)
            {
                return null;
            }

            int columnIndex = hit.Item.SubItems.IndexOf(hit.SubItem);
            UlsGump.Column.UlsColumn column = (UlsGump.Column.UlsColumn)list.Columns[columnIndex].Tag;

            FieldByPositionInfo info = new FieldByPositionInfo();
            info.MousePosition = point;
            info.EntryNumber = hit.Item.Index;
            info.Value = hit.SubItem.Text;
            info.ColumnName = column.Name;
            info.Column = column;
            info.Entry = entry;
            return info;
        }

        #endregion

        #region IZoomable Members

        public bool CanZoom
        {
            get { return true; }
        }

        /// <summary>
        /// Scales the list's font; 1 is the normal size.
        /// </summary>
        public double ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                // The combo's text is parsed while it is typed, and a font cannot have size 0.
                if (value <= 0 || value == m_zoomFactor)
                {
                    return;
                }
                if (m_baseFont == null)
                {
                    m_baseFont = m_viewer.SafeListView.Font;
                }
                m_zoomFactor = value;
                m_viewer.SafeListView.Font = new Font(m_baseFont.FontFamily, (float)(m_baseFont.Size * value), m_baseFont.Style, m_baseFont.Unit);
            }
        }

        #endregion
    }
}
