/*
 * Shows log entries from a pump output in a virtual-mode list view, with an optional side tree of
 * correlation ids that filters the list. The nested ListViewOutput is handed out by
 * CreatePumpOutput. It reacts to entry updates on the UI thread by sizing the list to the entry
 * count plus one marker row. Rows are built on demand from the shared entry collection, through a
 * cache that column changes, Refresh and updates clear. Hovering a cell highlights matching cells
 * in other rows, and copy and bookmark commands act on the entries behind the selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Windows.Forms;
using System.Threading;

namespace UlsGump
{
    /// <summary>
    /// Hosts the list and the tree, and implements IClipboard and IBookmark so commands act on the
    /// selected entries. Row index i below the entry count maps to EntryCollection[i]. The index
    /// equal to the count is the marker row, so VirtualListSize is normally count + 1.
    /// </summary>
    public class EntryListViewerControl : System.Windows.Forms.UserControl, IClipboard, IBookmark
    {
        /// <summary>
        /// Slot in imageList shown on bookmarked rows; the designer names slot 0 "Bookmark.bmp".
        /// </summary>
        private const int BookmarkIconIndex = 0;
        /// <summary>
        /// Text for the extra row after the last entry; only the first column gets text.
        /// </summary>
        private static readonly string[] BaseLastEntryArray = new string[] { "[AutoScroll here..]" };
        /// <summary>
        /// Padded copy of BaseLastEntryArray with one slot per column. It is static, so all
        /// instances share it and any instance rebuilds it when a column is added.
        /// </summary>
        static string[] LastEntryArray;
        private static readonly string[] BaseUpdatingEntryArray = new string[] { "[Updating...]" };
        /// <summary>
        /// Padded copy of BaseUpdatingEntryArray, used for any requested row whose index lies
        /// beyond the marker row.
        /// </summary>
        static string[] UpdatingEntryArray;
        /// <summary>
        /// The output created by CreatePumpOutput; row building and most members dereference it, so
        /// CreatePumpOutput has to run before the list asks for rows.
        /// </summary>
        private EntryListViewerControl.ListViewOutput m_output;
        /// <summary>
        /// Set by ShowLast while it moves the selection, so listView_SelectedIndexChanged does not
        /// raise SelectionChanged for automatic scrolling.
        /// </summary>
        private bool m_supressSelectedIndexChange;
        /// <summary>
        /// Entry to select when it first arrives; EntryCollectionUpdated selects it and then clears
        /// this field.
        /// </summary>
        private UlsEntry m_stopOnEntry;
        /// <summary>
        /// Rows built for the range last requested by CacheVirtualItems; slots start null and are
        /// filled on demand.
        /// </summary>
        private System.Windows.Forms.ListViewItem[] m_cachedItems;
        /// <summary>
        /// Row index held in slot 0 of m_cachedItems, or -1 when there is no cache.
        /// </summary>
        private int m_firstCachedItem = -1;
        /// <summary>
        /// Text of the hovered cell; rows whose cell in column m_highlightSubItem equals it get
        /// highlighted.
        /// </summary>
        private string m_hightlightText;
        /// <summary>
        /// Subitem position of the hovered cell, or InvalidSubItemIndex when nothing is
        /// highlighted; while set, RetrieveVirtualItem bypasses the row cache.
        /// </summary>
        private int m_highlightSubItem = InvalidSubItemIndex;
        private SmartHighlightMethod m_highlight;
        const int InvalidSubItemIndex = -1;
        private static readonly Color HightlightColor = Color.Yellow;
        /// <summary>
        /// Maps each correlation id to every tree node made for it; an id with several parents gets
        /// a node under each of them.
        /// </summary>
        Dictionary<string, List<TreeNode>> m_cidCorrelationTreeTable;
        /// <summary>
        /// Ids of the selected tree node and all its descendants, refilled on each tree selection.
        /// </summary>
        List<string> m_CidList;
        /// <summary>
        /// Filter group this control added to the output for the tree selection, kept so the next
        /// selection can remove it first.
        /// </summary>
        FilterGroup m_CorrelationTreeFilter;
        /// <summary>
        /// Column last chosen in the display combo box, restored when the combo box is refilled.
        /// </summary>
        string m_treeViewDisplayLastColumnName;
        /// <summary>
        /// Synthetic top node; its Name is not a correlation id, so selecting it adds no id
        /// filters.
        /// </summary>
        TreeNode m_CorrelationTreeRoot;

        /// <summary>
        /// Pads a marker text array to the current column count, so marker rows get one subitem per
        /// column. Example: with 9 columns, the one-element base array becomes a 9-slot array whose
        /// last 8 slots are null.
        /// </summary>
        private string[] CreateStringArrayHelper(string[] baseString)
        {
            string[] tempString = new string[Program.Gumplication.Columns.ColumnsCount];  //make sure this is large enough to match any similar
            Array.Copy(baseString, tempString, baseString.Length);
            return tempString;
        }

        /// <summary>
        /// Headers of the inner list, each carrying its UlsColumn in Tag.
        /// </summary>
        public ListView.ColumnHeaderCollection ExistingColumns
        {
            get
            {
                return listView.Columns;
            }

        }

        /// <summary>
        /// Selects how hover matches are painted. Column colors only the matching cell, and other
        /// values except None color the whole row. None turns off hover tracking in
        /// listView_MouseMove.
        /// </summary>
        public SmartHighlightMethod SmartHighlightMethod
        {
            get
            {
                return m_highlight;
            }

            set
            {
                m_highlight = value;
                // The hover state is reset before the repaint, so the repaint does not use the old
                // subitem index.
                m_highlightSubItem = InvalidSubItemIndex;
                listView.Refresh();
            }
        }

        /// <summary>
        /// Adds one header, taking its width from ColumnDisplayManager when a saved width exists,
        /// else the column's default. The cache is cleared because cached rows were built with the
        /// old number of subitems.
        /// </summary>
        private void AddColumn(UlsGump.Column.UlsColumn column)
        {
            ColumnHeader ch = new ColumnHeader();
            ch.Name = column.Name;
            ch.Text = column.Text;
            int width;
            if (Program.Gumplication.ColumnDisplayManager.TryGetColumnDisplayWidth(column.Name, out width))
                ch.Width = width;
            else
                ch.Width = column.Width;
            ch.Tag = column;
            listView.Columns.Add(ch);

            // DisplayIndex changes only where the header is shown; subitem positions in each row
            // still follow the order of the Columns collection.
            if (column.Name == "Server")
                ch.DisplayIndex = 1;

            ClearListViewItemCache();
        }

        /// <summary>
        /// Builds all headers at construction and sizes both marker arrays to the final column
        /// count; layout is suspended around the loop.
        /// </summary>
        private void AddColumns()
        {
            this.SuspendLayout();

            foreach (UlsGump.Column.UlsColumn column in Program.Gumplication.Columns)
            {
                AddColumn(column);
            }

            LastEntryArray = CreateStringArrayHelper(BaseLastEntryArray);
            UpdatingEntryArray = CreateStringArrayHelper(BaseUpdatingEntryArray);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// A ColumnAdded notification held back until the window handle exists.
        /// </summary>
        protected struct DeferredEvent { public object Sender; public UlsGump.Column.ColumnAddedEventArgs Event; };

        /// <summary>
        /// Queue of held notifications, created on first use and drained in arrival order by
        /// OnHandleCreated.
        /// </summary>
        List<DeferredEvent> m_deferredEvents;

        /// <summary>
        /// Handles a column added to the shared Columns collection. With a handle, Invoke runs the
        /// update on the control's thread and waits for it. Invoke needs a handle, so before one
        /// exists the event is queued instead.
        /// </summary>
        private void OnColumnAdded(object _sender, UlsGump.Column.ColumnAddedEventArgs _e)
        {
            EventHandler<UlsGump.Column.ColumnAddedEventArgs> func = (object sender, UlsGump.Column.ColumnAddedEventArgs e) =>
            {
                this.SuspendLayout();
                AddColumn(e.Column);
                LastEntryArray = CreateStringArrayHelper(BaseLastEntryArray);
                UpdatingEntryArray = CreateStringArrayHelper(BaseUpdatingEntryArray);
                this.ResumeLayout(false);
            };

            if (this.IsHandleCreated)
                this.Invoke(func, _sender, _e);
            else
            {
                if (m_deferredEvents == null)
                    m_deferredEvents = new List<DeferredEvent>();
                m_deferredEvents.Add(new DeferredEvent { Sender = _sender, Event = _e });
            }
        }

        /// <summary>
        /// Replays queued column events in order now that a handle exists. Each replay goes back
        /// through OnColumnAdded, which this time takes the Invoke branch. Removing index 0 only
        /// after the call keeps the queue order.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (m_deferredEvents != null)
            {
                while (m_deferredEvents.Count > 0)
                {
                    OnColumnAdded(m_deferredEvents[0].Sender, m_deferredEvents[0].Event);
                    m_deferredEvents.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Designer controls are created first because AddColumns adds headers to listView. Dispose
        /// removes the ColumnAdded subscription made here.
        /// </summary>
        public EntryListViewerControl()
        {
            InitializeComponent();
            AddColumns();

            Program.Gumplication.Columns.ColumnAdded += new EventHandler<UlsGump.Column.ColumnAddedEventArgs>(OnColumnAdded);
        }

        public UlsEntry StopOnEntry
        {
            get { return m_stopOnEntry; }
            set { m_stopOnEntry = value; }
        }

        /// <summary>
        /// Extra formatting applied to each entry row after the output's color rules.
        /// </summary>
        UlsFormatCollection m_transientFormatting;

        public UlsFormatCollection TransientFormatting
        {
            get { return m_transientFormatting; }
            set { m_transientFormatting = value; }
        }

        /// <summary>
        /// Keeps the view following new rows. When nothing is selected, or the selected row was the
        /// old marker row (oldSize - 1), it selects and scrolls to the new marker row. Example:
        /// oldSize 5 (4 entries plus marker at row 4) with row 4 selected, grown to 8 rows, moves
        /// the selection to row 7. A selection on a real entry is left alone.
        /// </summary>
        internal void ShowLast(int oldSize)
        {
            if (listView.Items.Count > 0)
            {
                m_supressSelectedIndexChange = true;
                
                try
                {
                    if (listView.SelectedIndices.Count == 0 || listView.SelectedIndices[0] == oldSize-1)
                        SelectedIndex = listView.Items.Count - 1;
                }
                finally { m_supressSelectedIndexChange = false; }
            }
        }

        /// <summary>
        /// The handler is read once into a local, so the null check and the call see the same
        /// delegate.
        /// </summary>
        private void FireDoubleClick()
        {
            EventHandler dc = DoubleClick;
            if (dc != null)
                dc(this, EventArgs.Empty);
        }


        /// <summary>
        /// Creates a new output bound to this control and makes it the one every member reads.
        /// </summary>
        internal PumpOutput CreatePumpOutput()
        {
            m_output = new ListViewOutput(this);

            return m_output;
        }

        /// <summary>
        /// Supplies a row to the virtual list. The cache is used only when no hover highlight is
        /// active, because highlighted rows depend on hover state that changes without clearing the
        /// cache. Otherwise every request builds a fresh row. A cached slot that is still null is
        /// built once and kept.
        /// </summary>
        private void listView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            ListViewItem item;

            if (m_highlightSubItem == InvalidSubItemIndex &&  m_cachedItems != null 
                && e.ItemIndex >= m_firstCachedItem && e.ItemIndex <= m_firstCachedItem + m_cachedItems.Length-1)
            {
                int cachedItemIndex = e.ItemIndex - m_firstCachedItem;
                item = m_cachedItems[cachedItemIndex];

                if (item == null)
                {
                    item = m_cachedItems[cachedItemIndex] = CreateListViewItem(e.ItemIndex);
                }
            }
            else
            {
                item = CreateListViewItem(e.ItemIndex);
            }

            e.Item = item;
        }

        /// <summary>
        /// Drops all cached rows; RetrieveVirtualItem builds rows fresh until the next
        /// CacheVirtualItems call creates a new array.
        /// </summary>
        private void ClearListViewItemCache()
        {
            m_cachedItems = null;
            m_firstCachedItem = -1;
        }

        /// <summary>
        /// Builds the row for itemIndex. An index equal to the entry count gives the marker row,
        /// and larger indexes give the updating row. Other indexes show the entry's string parts
        /// and the bookmark icon. They then apply the output color rules, then TransientFormatting,
        /// and then the hover highlight last, so it paints over both.
        /// </summary>
        private ListViewItem CreateListViewItem(int itemIndex)
        {
            ListViewItem item;

            if (itemIndex == Output.EntryCollection.Count)
            {
                item = new ListViewItem(LastEntryArray);
            }
            else if (itemIndex > m_output.EntryCollection.Count - 1)
            {
                item = new ListViewItem(UpdatingEntryArray);
            }
            else
            {
                UlsEntry e = m_output.EntryCollection[itemIndex];
                item = new ListViewItem(e.GetStringParts());
                if (e.IsBookmarked)
                    item.ImageIndex = BookmarkIconIndex;

                // Lets the color rules set per-cell colors; the row highlight branch turns it back
                // on so the row colors cover every cell.
                item.UseItemStyleForSubItems = false;
                item.Tag = e;

                Output.ColorCollection.Apply(item);
                if (TransientFormatting != null)
                    TransientFormatting.Apply(item);

                // Matching is by exact text in the same subitem position. Example: hovering a
                // Level cell reading "High" colors that cell in every row whose Level cell also
                // reads "High", or those whole rows in row mode.
                if (m_highlightSubItem != InvalidSubItemIndex && item.SubItems.Count > m_highlightSubItem)
                {
                    ListViewItem.ListViewSubItem subItem = item.SubItems[m_highlightSubItem];
                    if (subItem.Text == m_hightlightText)
                    {
                        if (SmartHighlightMethod == SmartHighlightMethod.Column)
                        {
                            subItem.BackColor = HightlightColor;
                            subItem.ForeColor = Color.Black;
                        }
                        else
                        {
                            item.UseItemStyleForSubItems = true;
                            item.BackColor = HightlightColor;
                            item.ForeColor = Color.Black;
                        }
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// The number of elements displayed
        /// </summary>
        public int CurrentlyDisplayedCount
        {
            get { return this.listView.VirtualListSize - 1; }
        }

        /// <summary>
        /// The getter returns -1 unless exactly one row is selected, and also when that row is the
        /// marker row. The setter scrolls to the row, makes it the only selection and gives it
        /// focus.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (this.listView.SelectedIndices.Count != 1)
                    return -1;
                int index = this.listView.SelectedIndices[0];
                if (index == Output.EntryCollection.Count)
                    index = -1;
                return index;
            }
            set
            {
                listView.EnsureVisible(value);
                listView.SelectedIndices.Clear();
                listView.SelectedIndices.Add(value);
                listView.Items[value].Focused = true;
            }
        }

        /// <summary>
        /// Replaces the selection with the given row indices, scrolling only to the first; an empty
        /// array just clears the selection.
        /// </summary>
        public void SetSelection(int[] newSelection)
        {
            this.listView.SelectedIndices.Clear();
            if (newSelection.Length == 0)
                return;
            listView.EnsureVisible(newSelection[0]);
            for (int i = 0; i < newSelection.Length; i++)
            {
                this.listView.SelectedIndices.Add(newSelection[i]);
            }
        }

        public ListView.SelectedIndexCollection SelectedIndices
        {
            get { return this.listView.SelectedIndices; }
        }

        /// <summary>
        /// Entry behind the single selected row, or null when SelectedIndex is -1.
        /// </summary>
        public UlsEntry SelectedEntry
        {
            get
            {
                int index = SelectedIndex;
                if (index == -1)
                    return null;
                return m_output.EntryCollection[index];
            }
        }

        /// <summary>
        /// Scrolls to the top, shrinks the list to the marker row alone and restarts the output.
        /// The top row is reset before the size change, the same order EntryCollectionUpdated uses
        /// when the list shrinks.
        /// </summary>
        public void Restart()
        {
            if (listView.VirtualListSize > 1)
                listView.TopItem = listView.Items[0];
            listView.VirtualListSize = 1;

            m_output.Restart();
        }

        /// <summary>
        /// Same object as m_output, typed as PumpOutput; null until CreatePumpOutput runs.
        /// </summary>
        public PumpOutput Output
        {
            get { return m_output; }
        }

        public SafeListView SafeListView
        {
            get { return listView; }
        }

        /// <summary>
        /// Forwards list selection changes as SelectionChanged, except while ShowLast is moving the
        /// selection.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventHandler eo = SelectionChanged;
            if (!m_supressSelectedIndexChange && eo != null)
                eo(this, EventArgs.Empty);
        }


        /// <summary>
        /// Type-ahead search in the list. It looks for the typed text inside entry messages,
        /// ignoring case, from the list's start index and wrapping once around. It runs only with
        /// at most 10 entries, and end must be above 0, so at least two entries. Example: with 5
        /// entries, end is 4 and indices cycle through 0..4 by modulo 5; a start of 4 or more
        /// begins at 0.
        /// </summary>
        private void listView_SearchForVirtualItem(object sender, SearchForVirtualItemEventArgs e)
        {
            if (Output.EntryCollection.Count > 10)
                return;
            
            int start = e.StartIndex;
            int end = listView.VirtualListSize-2;

            if (end <= 0)
                return;

            if (start >= end)
                start = 0;

            int old = start;
            do
            {
                if (Output.EntryCollection[start].Message.IndexOf(e.Text, StringComparison.InvariantCultureIgnoreCase) > -1)
                {
                    e.Index = start;
                    break;
                }
                start = (start + 1) % (end + 1);
            } while (old != start);
        }

        /// <summary>
        /// Lazily yields the entries for selected rows, skipping the marker row and any index
        /// outside the collection; the selection is read while the caller enumerates.
        /// </summary>
        public IEnumerable<UlsEntry> GetSelectedEntries()
        {
            foreach (int index in listView.SelectedIndices)
            {
                if (index >= 0 && index < Output.EntryCollection.Count)
                {
                    yield return Output.EntryCollection[index];
                }
            }
        }

        /// <summary>
        /// Yields each entry index from 0 to max once, in a ring from the current selection, where
        /// max is the last entry index (VirtualListSize - 2). With no selection it starts at 0, and
        /// startFromNext steps one place first, wrapping at either end. Example: with 5 entries,
        /// max is 4. From selection 3, forward yields 4, 0, 1, 2, 3; backward from row 0 yields 4,
        /// 3, 2, 1, 0. With a single entry max is 0 and nothing is yielded.
        /// </summary>
        private IEnumerable<int> GetIndicesFromCurrent(bool forward, bool startFromNext)
        {
            int max = listView.VirtualListSize - 2;
            if (max > 0)
            {
                int start = SelectedIndex;
                int delta = forward ? +1 : -1;

                if (forward)
                    delta = 1;

                if (start == -1)
                    start = 0;

                if (startFromNext)
                {
                    start += delta;
                    if (start >= listView.VirtualListSize - 1)
                        start = 0;
                    if (start < 0)
                        start = listView.VirtualListSize - 2;
                }

                int searchUntil = start;
                do
                {
                    yield return start;
                    start += delta;
                    if (start < 0) start = max;
                    // Forward wrap past max; the backward wrap below 0 is handled by the line
                    // above.
                    start %= (max + 1);
                } while (searchUntil != start);
            }
        }

        /// <summary>
        /// True when any row is selected, the marker row included.
        /// </summary>
        public bool CanCopy
        {
            get { return this.listView.SelectedIndices.Count > 0; }
        }

        /// <summary>
        /// Writes one HTML table row with one cell per argument. Null arguments become a
        /// non-breaking space entity, and other values are written as their ToString text without
        /// encoding.
        /// </summary>
        private static void AddRowToHtml(HtmlTextWriter writer, params object[] args)
        {
            writer.WriteFullBeginTag("TR");

            foreach (object o in args)
            {
                writer.WriteFullBeginTag("TD");
                string text = "&nbsp;";
                if (o != null)
                    text = o.ToString();
                writer.Write(text);
                writer.WriteEndTag("TD");
            }

            writer.WriteEndTag("TR");
        }

        /// <summary>
        /// Writes one cell carrying the formatting attributes for its column, with the text
        /// HTML-encoded.
        /// </summary>
        private static void AddCell(HtmlTextWriter writer, string message, UlsFormatCollection formatting, UlsGump.Column.UlsColumn column)
        {
            writer.WriteBeginTag("TD");
            AddFormattingAttributes(writer, formatting, column);
            writer.Write('>');
            // The text is encoded, so a null message writes the literal "&amp;nbsp;" instead of a
            // space.
            writer.WriteEncodedText(message ?? "&nbsp;");
            writer.WriteEndTag("TD");
        }

        /// <summary>
        /// Adds bgcolor and color attributes from the format found for the column. Nothing is
        /// written when no format is found, and each attribute only when its color is set.
        /// </summary>
        private static void AddFormattingAttributes(HtmlTextWriter writer, UlsFormatCollection formatting, UlsGump.Column.UlsColumn column)
        {

            UlsFormat format = formatting.GetFormattingForColumn(column);
            if (format == null)
                return;

            if (format.BackColor != null)
                writer.WriteAttribute("bgcolor", format.BackColor.Value.ToString());
            if (format.ForeColor != null)
                writer.WriteAttribute("color", format.ForeColor.Value.ToString());
        }

        /// <summary>
        /// Copies the selected entries as text, one line per entry. Each line holds nine
        /// tab-separated fields: Time, Pid, Tid, Product, Category, EventId, Level, Message,
        /// Correlation. Lines follow the order of SelectedIndices, and the marker row is skipped.
        /// </summary>
        public void Copy()
        {
            if (this.listView.SelectedIndices.Count == 0)
                return;

            UlsEntry entry;
            StringBuilder textSb = new StringBuilder();
            StringWriter htmlSb = new StringWriter();
            HtmlTextWriter html = new HtmlTextWriter(htmlSb);

            html.WriteFullBeginTag("TABLE");
            html.WriteFullBeginTag("THEAD");
            AddRowToHtml(html, "Time", "Pid", "Tid", "Product", "Category", "EventId", "Level", "Message", "Correlation");
            html.WriteEndTag("THEAD");

            foreach (int i in this.listView.SelectedIndices)
            {
                if (i == this.listView.VirtualListSize - 1)
                    continue;

                entry = Output.EntryCollection[i];

                textSb.Append(entry.TimeString);
                textSb.Append('\t');
                textSb.Append(entry.Pid);
                textSb.Append('\t');
                textSb.Append(entry.Tid);
                textSb.Append('\t');
                textSb.Append(entry.Product);
                textSb.Append('\t');
                textSb.Append(entry.Category);
                textSb.Append('\t');
                textSb.Append(entry.EventId);
                textSb.Append('\t');
                textSb.Append(entry.Level);
                textSb.Append('\t');
                textSb.Append(entry.Message);
                textSb.Append('\t');
                textSb.Append(entry.CorrelationId);
                textSb.AppendLine();

                UlsFormatCollection formatting = new UlsFormatCollection();
                Output.ColorCollection.GetColorsForEntry(entry, formatting);

                html.WriteBeginTag("TR");
                AddFormattingAttributes(html, formatting, null);
                html.Write('>');
                AddCell(html, entry.TimeString, formatting, Program.Gumplication.Columns.GetColumnByName("Time"));
                AddCell(html, entry.Pid, formatting, Program.Gumplication.Columns.GetColumnByName("Process"));
                AddCell(html, entry.Tid, formatting, Program.Gumplication.Columns.GetColumnByName("Thread"));
                AddCell(html, entry.Product, formatting, Program.Gumplication.Columns.GetColumnByName("Product"));
                AddCell(html, entry.Category, formatting, Program.Gumplication.Columns.GetColumnByName("Category"));
                AddCell(html, entry.EventId, formatting, Program.Gumplication.Columns.GetColumnByName("EventID"));
                AddCell(html, entry.Level, formatting, Program.Gumplication.Columns.GetColumnByName("Level"));
                AddCell(html, entry.Message, formatting, Program.Gumplication.Columns.GetColumnByName("Message"));
                AddCell(html, entry.CorrelationId, formatting, Program.Gumplication.Columns.GetColumnByName("Correlation"));
                html.WriteEndTag("TR");
            }

            html.WriteEndTag("TABLE");

            // Clearing first leaves only the text format on the clipboard.
            Clipboard.Clear();
            Clipboard.SetData(DataFormats.Text, textSb.ToString());
        }

        #region IBookmark Members
        /// <summary>
        /// Same rule as CanCopy.
        /// </summary>
        bool IBookmark.CanBookmark
        {
            get { return this.listView.SelectedIndices.Count > 0; }
        }

        /// <summary>
        /// Flips each selected entry's flag separately, so a mixed selection swaps states rather
        /// than all becoming bookmarked. Refresh clears the row cache so the icons repaint.
        /// </summary>
        void IBookmark.ToggleBookmark()
        {
            foreach (UlsEntry entry in GetSelectedEntries())
            {
                entry.IsBookmarked = !entry.IsBookmarked;                
            }

            this.Refresh();
        }

        /// <summary>
        /// Clears every entry's bookmark by copying the collection in blocks of 1024 into one
        /// reused buffer. Example: 2,500 entries are handled as 1024, 1024 and 452. The count is
        /// read again on each pass, and the loop ends when the index reaches it.
        /// </summary>
        void IBookmark.ClearAllBookmarks()
        {
            const int count = 1024;
            var entries = new UlsEntry[count];

            int index = 0;
            while(true)
            {
                int delta = Output.EntryCollection.Count - index;
                if (delta == 0)
                    break;

                int copyCount = delta < count ? delta : count;

                Output.EntryCollection.Copy(index, copyCount, entries);

                for (int i = 0; i < copyCount; i++)
                    entries[i].IsBookmarked = false;

                index += copyCount;
            }

            this.Refresh();
        }

        /// <summary>
        /// False when no single entry is selected.
        /// </summary>
        bool IBookmark.IsBookmarked
        {
            get
            {
                return (SelectedEntry != null) && SelectedEntry.IsBookmarked;
            }
        }

        void IBookmark.NextBookmark()
        {
            MoveToBookmark(true);
        }

        void IBookmark.PrevBookmark()
        {
            MoveToBookmark(false);
        }

        /// <summary>
        /// Selects the next or previous bookmarked entry, starting one row past the current one and
        /// wrapping around, so the current entry is checked last. It does nothing without a single
        /// selected entry, and the selection stays when no entry is bookmarked.
        /// </summary>
        private void MoveToBookmark(bool next)
        {
            if (SelectedEntry == null) return;
            foreach (int index in GetIndicesFromCurrent(next, true))
            {
                if (Output.EntryCollection[index].IsBookmarked)
                {
                    SelectedIndex = index;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Called with the row range the list is about to draw. The array is kept when the request
        /// is judged to fall within it. Otherwise a new empty array sized to the request replaces
        /// it, and RetrieveVirtualItem fills the rows lazily.
        /// </summary>
        private void listView_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            int newCacheSize = e.EndIndex - e.StartIndex + 1;
            if (m_cachedItems != null && e.StartIndex >= m_firstCachedItem && e.EndIndex <= m_firstCachedItem + newCacheSize - 1)
            {
                // If now within the cache, just return.
                return;
            }

            m_firstCachedItem = e.StartIndex;
            m_cachedItems = new ListViewItem[newCacheSize];
        }

        /// <summary>
        /// Re-raised as this control's own DoubleClick event.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClick();
        }

        /// <summary>
        /// Tracks the hovered cell for smart highlighting. It finds the row and the position of the
        /// hovered subitem, stores its text and index, and repaints. Empty or missing text turns
        /// the highlight off.
        /// </summary>
        private void listView_MouseMove(object sender, MouseEventArgs e)
        {
            if (SmartHighlightMethod != SmartHighlightMethod.None)
            {
                ListViewItem currlvi = listView.GetItemAt(e.X, e.Y);

                m_hightlightText = null;
                m_highlightSubItem = InvalidSubItemIndex;

                if (currlvi != null)
                {
                    ListViewItem.ListViewSubItem hoveredSubItem = currlvi.GetSubItemAt(e.X, e.Y);
                    if (hoveredSubItem != null)
                    {
                        for (int i = 0; i < currlvi.SubItems.Count; i++)
                        {
                            if (currlvi.SubItems[i] == hoveredSubItem)
                            {
                                m_highlightSubItem = i;
                                break;
                            }
                        }
                        m_hightlightText = hoveredSubItem.Text;
                    }
                }

                if (string.IsNullOrEmpty(m_hightlightText))
                {
                    m_highlightSubItem = InvalidSubItemIndex;
                }

                // We should redraw. Could be faster by calling only the base impl, but don't have that available here.
                IssueSingleRefresh();
            }
        }

        /// <summary>
        /// Marks the whole list for repaint; the repaint asks for rows again, and while a highlight
        /// is active they are built fresh.
        /// </summary>
        private void IssueSingleRefresh()
        {
            listView.Invalidate();
        }

        /// <summary>
        /// Override Refresh to ensure cache is cleared since Refresh is used by the owner to force update.
        /// </summary>
        public override void Refresh()
        {
            ClearListViewItemCache();
            base.Refresh();
        }

        /// <summary>
        /// Clears hover state; rows built after the next repaint show no highlight.
        /// </summary>
        private void listView_MouseLeave(object sender, EventArgs e)
        {
            m_highlightSubItem = InvalidSubItemIndex;
            m_hightlightText = null;
        }

        /// <summary>
        /// Rebuilds the tree only when about to show the panel; hiding leaves the tree as it is.
        /// </summary>
        public void ToggleCorrelationTreeView()
        {
            if (!IsTreeViewVisible)
                RefreshCorrelationTreeView();

            IsTreeViewVisible = !IsTreeViewVisible;
        }

        /// <summary>
        /// Runs only when the application's EnableTreeView setting is on. It rebuilds the tree and
        /// fills the display combo box with "Correlation" plus each non-basic named column. It then
        /// restores the last chosen column, else "Name" if present, else "Correlation". Setting
        /// Text on the drop-down list selects the matching item, and a change of selected item runs
        /// refreshTreeViewDisplay through SelectedIndexChanged, relabelling the nodes.
        /// </summary>
        public void RefreshCorrelationTreeView()
        {
            if (Program.Gumplication.EnableTreeView == true)
            {
                this.correlationTreeView.BeginUpdate();

                BuildCorrelationTree();

                treeViewDisplayComboBox.Items.Clear();
                treeViewDisplayComboBox.Items.Add("Correlation");
                foreach (UlsGump.Column.UlsColumn c in Program.Gumplication.Columns)
                {
                    if (!c.IsBasicColumn && c.Name != null)
                        treeViewDisplayComboBox.Items.Add(c.Name);
                }
                if (!string.IsNullOrEmpty(m_treeViewDisplayLastColumnName))
                    treeViewDisplayComboBox.Text = m_treeViewDisplayLastColumnName;
                else if (treeViewDisplayComboBox.Items.Contains("Name"))
                    treeViewDisplayComboBox.Text = "Name";
                else
                    treeViewDisplayComboBox.Text = "Correlation";

                this.correlationTreeView.EndUpdate();
            }
        }

        public bool IsTreeViewVisible
        {
            get
            {
                return treeViewPanel.Visible;
            }

            set
            {
                this.treeViewPanel.Visible = value;
            }
        }

        /// <summary>
        /// Replaces this control's tree filter in the output. The new group ORs one Equals filter
        /// on the Correlation column for the selected node's id and for each descendant id. It is
        /// ANDed into the output filters, and the list restarts. Selecting the top node, or a node
        /// with an empty name, adds an empty group.
        /// </summary>
        private void correlationTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.m_CorrelationTreeFilter != null)
                this.m_output.FilterGroup.Remove(this.m_CorrelationTreeFilter);

            this.m_CorrelationTreeFilter = new FilterGroup();


            if (!string.IsNullOrEmpty(this.correlationTreeView.SelectedNode.Name) && this.correlationTreeView.SelectedNode.Name != m_CorrelationTreeRoot.Name)
            {
                if (this.m_CidList == null)
                    this.m_CidList = new List<string>();
                else
                    this.m_CidList.Clear();

                this.FillCidList(this.correlationTreeView.SelectedNode);

                foreach (string cid in this.m_CidList)
                {
                    FieldFilter cidFilter = new FieldFilter(cid,
                        Program.Gumplication.Columns.GetColumnByName("Correlation"),
                        Program.Gumplication.FilterOperationFactoryCollection["Equals"].CreateFilterOperation(cid));
                    this.m_CorrelationTreeFilter.Add(cidFilter, Operand.Or);
                }
            }

            this.m_output.FilterGroup.Add(this.m_CorrelationTreeFilter, Operand.And);

            Restart();
        }

        /// <summary>
        /// Depth-first walk adding each node's Name; an id found in several branches is listed
        /// once.
        /// </summary>
        private void FillCidList(TreeNode node)
        {
            if (!this.m_CidList.Contains(node.Name))
                this.m_CidList.Add(node.Name);

            if (node.Nodes != null)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    FillCidList(child);
                }
            }

        }

        /// <summary>
        /// When the output has no TreeInfo, this restarts the output and blocks the calling thread.
        /// It waits 500 ms, then polls Progress every 250 ms until it reaches 1.0. It then discards
        /// the id table and old nodes and rebuilds the tree under a new top node.
        /// </summary>
        private void BuildCorrelationTree()
        {
            // If optimized correlation tree info does not
            // yet exist, then generate one.
            if (Output.TreeInfo == null)
            {
                Output.Restart();
                Thread.Sleep(500);
                while (Output.Progress < 1.0)
                {
                    Thread.Sleep(250);
                }
            }

            m_cidCorrelationTreeTable = null;
            this.correlationTreeView.Nodes.Clear();
            this.m_CorrelationTreeRoot = new TreeNode();
            this.m_CorrelationTreeRoot.Name = "CorrelationTreeViewRoot"; //root node name can not be empty. This node name is hard coded and the name can not
                                                                        //be the same as any of correlation Id.
            this.m_CorrelationTreeRoot.Text = "Available Correlations";
            buildTreeOnRoot();
            this.correlationTreeView.Nodes.Add(this.m_CorrelationTreeRoot);
        }

        /// <summary>
        /// Walks every entry in blocks of 1024, as ClearAllBookmarks does, and passes those with a
        /// correlation id to AddCorrelationNode in collection order. A node links only under
        /// parents already in the table, so this order decides where nodes attach.
        /// </summary>
        private void buildTreeOnRoot()
        {
            const int count = 1024;
            var entries = new UlsEntry[count];

            int index = 0;

            while (true)
            {
                int delta = Output.EntryCollection.Count - index;
                if (delta == 0)
                    break;

                int copyCount = delta < count ? delta : count;

                Output.EntryCollection.Copy(index, copyCount, entries);

                for (int i = 0; i < copyCount; i++)
                {
                    if (!string.IsNullOrEmpty(entries[i].CorrelationId))
                        this.AddCorrelationNode(entries[i]);
                }

                index += copyCount;
            }
        }

        /// <summary>
        /// Adds nodes for an entry's correlation id the first time the id is seen, if the entry's
        /// tree info lists it. A root id gets a node under the top node. For each parent, a node
        /// goes under every node already made for that parent, or under the top node when the
        /// parent is not in the table. Example: if A has one node and B lists A as parent, B gets
        /// one child under A. If B is also a root, it gets a second node at the top, and the table
        /// maps B to both.
        /// </summary>
        protected void AddCorrelationNode(UlsEntry ulsEntry)
        {
            CorrelationTreeInfo correlationTreeInfo = ulsEntry.CorrelationTreeInfo;
            if (correlationTreeInfo == null)
                return;

            if (this.m_cidCorrelationTreeTable == null)
                this.m_cidCorrelationTreeTable = new Dictionary<string, List<TreeNode>>();

            CorrelationTreeInfo.CorrelationEntry correlationEntry = null;
            if (correlationTreeInfo.EntryTable.TryGetValue(ulsEntry.CorrelationId, out correlationEntry) &&
                !m_cidCorrelationTreeTable.ContainsKey(ulsEntry.CorrelationId)) // to make sure same correlation do not add twice
            {

                List<TreeNode> createdTreeNode = new List<TreeNode>();

                if (correlationEntry.IsRoot == true)
                {
                    TreeNode correlationRootNode = createNode(ulsEntry);
                    this.m_CorrelationTreeRoot.Nodes.Add(correlationRootNode);
                    createdTreeNode.Add(correlationRootNode);
                }

                List<TreeNode> rootTreeNodeList = null;
                foreach (CorrelationTreeInfo.CorrelationEntry parentEntry in correlationEntry.ParentEntries.Values)
                {
                    rootTreeNodeList = null;
                    if (m_cidCorrelationTreeTable.TryGetValue(parentEntry.CurrentUlsEntry.CorrelationId, out rootTreeNodeList))
                    {
                        if (rootTreeNodeList != null)
                        {
                            foreach (TreeNode rootNode in rootTreeNodeList)
                            {
                                TreeNode correlationNode = createNode(ulsEntry);
                                rootNode.Nodes.Add(correlationNode);
                                createdTreeNode.Add(correlationNode);
                            }
                        }
                    }
                    else // parent was not captured in this .uls file.
                    {
                        TreeNode correlationNode = createNode(ulsEntry);
                        this.m_CorrelationTreeRoot.Nodes.Add(correlationNode);
                        createdTreeNode.Add(correlationNode);
                    }
                }

                // Recorded even when the list is empty, so later entries with the same id are
                // skipped and children naming this id as parent get no node from it.
                this.m_cidCorrelationTreeTable.Add(ulsEntry.CorrelationId, createdTreeNode);
            }

        }

        /// <summary>
        /// Name and Text start as the correlation id, and Tag holds the entry so
        /// refreshTreeNodeDisplay can relabel the node from another column.
        /// </summary>
        private TreeNode createNode(UlsEntry ulsEntry)
        {
            return new TreeNode
            {
                Name = ulsEntry.CorrelationId,
                Text = ulsEntry.CorrelationId,
                Tag = ulsEntry
            };
        }

        private void treeViewDisplayComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshTreeViewDisplay();
        }

        /// <summary>
        /// Remembers the chosen column and relabels every node below the top node; the top node
        /// keeps its own text.
        /// </summary>
        private void refreshTreeViewDisplay()
        {
            m_treeViewDisplayLastColumnName = treeViewDisplayComboBox.Text;

            if (!string.IsNullOrEmpty(m_treeViewDisplayLastColumnName))
            {
                this.correlationTreeView.BeginUpdate();

                foreach (TreeNode child in m_CorrelationTreeRoot.Nodes)
                {
                    refreshTreeNodeDisplay(child, m_treeViewDisplayLastColumnName);
                }

               this.correlationTreeView.EndUpdate();
            }
        }


        /// <summary>
        /// Sets the node's text to the entry's value in the named column, then repeats for all
        /// children. It falls back to "{UNKNOWN}" when the node has no entry, the column is not
        /// found or the value is empty. Node Name stays the correlation id, so tree filtering is
        /// unaffected.
        /// </summary>
        private void refreshTreeNodeDisplay(TreeNode node, string columnName)
        {
            node.Text = "{UNKNOWN}";
            UlsEntry ue = node.Tag as UlsEntry;


            if (ue != null && !string.IsNullOrEmpty(columnName))
            {

                // If the column name is incorrect, the GetColumnByName() 
                // (implicitly, Columns.ColumnsByNameTable[_name]) returns a null Column.
                UlsGump.Column.UlsColumn column = Program.Gumplication.Columns.GetColumnByName(columnName);
                if (column != null)
                {
                    string columnValue = ue.GetField(column);
                    if (!string.IsNullOrEmpty(columnValue))
                    {
                        node.Text = columnValue;
                    }
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                refreshTreeNodeDisplay(child, columnName);
            }
        }

        private void treeViewRefreshButton_Click(object sender, EventArgs e)
        {
            RefreshCorrelationTreeView();
        }

        /// <summary>
        /// Clears the event subscribers and the context menu, and disposes designer components when
        /// disposing is true. It also always detaches from the shared Columns.ColumnAdded event.
        /// Removal works with a new delegate because delegates with the same target and method
        /// compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //How we use commands relies on the control always being alive :(
            SelectionChanged = null;
            ContextMenuStrip = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            Program.Gumplication.Columns.ColumnAdded -= new EventHandler<UlsGump.Column.ColumnAddedEventArgs>(OnColumnAdded);
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private EntryListViewerControl.DBListView listView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.TreeView correlationTreeView;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel treeViewPanel;
        private System.Windows.Forms.Label treeViewDisplayLabel;
        private System.Windows.Forms.ComboBox treeViewDisplayComboBox;
        private System.Windows.Forms.Panel treeViewDisplayPanel;
        private System.Windows.Forms.Button treeViewRefreshButton;

        /// <summary>
        /// Designer-built layout. The list runs in virtual mode, so rows come only from the
        /// RetrieveVirtualItem and CacheVirtualItems handlers. Docked controls lay out in reverse
        /// order of adding, so treeViewPanel (hidden until toggled) takes the left edge, the
        /// splitter sits beside it and the list fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryListViewerControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.correlationTreeView = new System.Windows.Forms.TreeView();
            this.listView = new EntryListViewerControl.DBListView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeViewPanel = new System.Windows.Forms.Panel();
            this.treeViewDisplayComboBox = new System.Windows.Forms.ComboBox();
            this.treeViewDisplayPanel = new System.Windows.Forms.Panel();
            this.treeViewRefreshButton = new System.Windows.Forms.Button();
            this.treeViewDisplayLabel = new System.Windows.Forms.Label();
            this.treeViewPanel.SuspendLayout();
            this.treeViewDisplayPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Bookmark.bmp");
            // 
            // correlationTreeView
            // 
            this.correlationTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.correlationTreeView.HideSelection = false;
            this.correlationTreeView.Location = new System.Drawing.Point(0, 41);
            this.correlationTreeView.Name = "correlationTreeView";
            this.correlationTreeView.Size = new System.Drawing.Size(200, 367);
            this.correlationTreeView.TabIndex = 1;
            this.correlationTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.correlationTreeView_AfterSelect);
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(201, 0);
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.Size = new System.Drawing.Size(771, 408);
            this.listView.SmallImageList = this.imageList;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.SearchForVirtualItem += new System.Windows.Forms.SearchForVirtualItemEventHandler(this.listView_SearchForVirtualItem);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView_MouseMove);
            this.listView.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView_RetrieveVirtualItem);
            this.listView.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.listView_CacheVirtualItems);
            this.listView.MouseLeave += new System.EventHandler(this.listView_MouseLeave);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1, 408);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // treeViewPanel
            // 
            this.treeViewPanel.Controls.Add(this.correlationTreeView);
            this.treeViewPanel.Controls.Add(this.treeViewDisplayComboBox);
            this.treeViewPanel.Controls.Add(this.treeViewDisplayPanel);
            this.treeViewPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeViewPanel.Location = new System.Drawing.Point(0, 0);
            this.treeViewPanel.Name = "treeViewPanel";
            this.treeViewPanel.Size = new System.Drawing.Size(200, 408);
            this.treeViewPanel.TabIndex = 5;
            this.treeViewPanel.Visible = false;
            // 
            // treeViewDisplayComboBox
            // 
            this.treeViewDisplayComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeViewDisplayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.treeViewDisplayComboBox.FormattingEnabled = true;
            this.treeViewDisplayComboBox.Location = new System.Drawing.Point(0, 20);
            this.treeViewDisplayComboBox.Name = "treeViewDisplayComboBox";
            this.treeViewDisplayComboBox.Size = new System.Drawing.Size(200, 21);
            this.treeViewDisplayComboBox.TabIndex = 0;
            this.treeViewDisplayComboBox.SelectedIndexChanged += new System.EventHandler(this.treeViewDisplayComboBox_SelectedIndexChanged);
            // 
            // treeViewDisplayPanel
            // 
            this.treeViewDisplayPanel.Controls.Add(this.treeViewRefreshButton);
            this.treeViewDisplayPanel.Controls.Add(this.treeViewDisplayLabel);
            this.treeViewDisplayPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeViewDisplayPanel.Location = new System.Drawing.Point(0, 0);
            this.treeViewDisplayPanel.Name = "treeViewDisplayPanel";
            this.treeViewDisplayPanel.Size = new System.Drawing.Size(200, 20);
            this.treeViewDisplayPanel.TabIndex = 2;
            // 
            // treeViewRefreshButton
            // 
            this.treeViewRefreshButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.treeViewRefreshButton.Image = global::UlsGump.Properties.Resources.Refresh;
            this.treeViewRefreshButton.Location = new System.Drawing.Point(182, 0);
            this.treeViewRefreshButton.Name = "treeViewRefreshButton";
            this.treeViewRefreshButton.Size = new System.Drawing.Size(18, 20);
            this.treeViewRefreshButton.TabIndex = 0;
            this.treeViewRefreshButton.Click += new System.EventHandler(this.treeViewRefreshButton_Click);
            // 
            // treeViewDisplayLabel
            // 
            this.treeViewDisplayLabel.AutoSize = true;
            this.treeViewDisplayLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeViewDisplayLabel.Location = new System.Drawing.Point(0, 0);
            this.treeViewDisplayLabel.Name = "treeViewDisplayLabel";
            this.treeViewDisplayLabel.Size = new System.Drawing.Size(131, 13);
            this.treeViewDisplayLabel.TabIndex = 1;
            this.treeViewDisplayLabel.Text = "Tree View Display Options";
            // 
            // EntryListViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treeViewPanel);
            this.Name = "EntryListViewerControl";
            this.Size = new System.Drawing.Size(972, 408);
            this.treeViewPanel.ResumeLayout(false);
            this.treeViewDisplayPanel.ResumeLayout(false);
            this.treeViewDisplayPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Raised for selection changes made in the list, not for moves done by ShowLast; Dispose
        /// clears it.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised when the inner list is double-clicked; declared on this class, so it hides the
        /// inherited Control.DoubleClick.
        /// </summary>
        public event EventHandler DoubleClick;



        /// <summary>
        /// Turns on DoubleBuffered, a protected Control property, so the list paints through an
        /// off-screen buffer.
        /// </summary>
        class DBListView : SafeListView
        {
            public DBListView()
            {
                this.DoubleBuffered = true;
            }
        }

        /// <summary>
        /// The output behind the list; each collection update is passed to the control's thread
        /// through AsyncUICall before it touches the list.
        /// </summary>
        class ListViewOutput : PumpOutput
        {
            EntryListViewerControl m_control;
            /// <summary>
            /// Created once in the constructor and reused for every update.
            /// </summary>
            AsyncUICall m_entriesUpdateCall;

            internal ListViewOutput(EntryListViewerControl control)
            {
                m_control = control;
                m_entriesUpdateCall = new AsyncUICall(m_control);
            }

            /// <summary>
            /// Resizes the list to the new entry count plus the marker row and keeps auto-scroll
            /// through ShowLast. It then runs per-entry work for rows added since the last call.
            /// </summary>
            protected override void EntryCollectionUpdated()
            {

                MethodInvoker handler = delegate()
                {
                    int oldSize = m_control.listView.VirtualListSize;
                    int newSize = this.EntryCollection.Count;
                    // A size of zero would leave no row for the marker, and the TopItem line
                    // below would index an empty list.
                    if (m_control.listView.VirtualListSize == 0)
                        m_control.listView.VirtualListSize = 1;
                    // A list that shrinks scrolls back to row 0 first. Mono keeps the scroll
                    // position of a list cut short, even where its rows all fit and no scroll bar
                    // shows, so a top row past row 0 would hide the rows above it.
                    if (newSize + 1 < m_control.listView.VirtualListSize)
                        m_control.listView.TopItem = m_control.listView.Items[0];
                    // The cache is dropped before the size change so no row built for the old
                    // contents is reused.
                    m_control.ClearListViewItemCache();
                    m_control.listView.VirtualListSize = newSize + 1;
                    m_control.ShowLast(oldSize);

                    // Starts at the old marker index, oldSize - 1, which is the first new entry.
                    // Example: oldSize 5 (4 entries plus marker) with 7 entries now gives i = 4,
                    // 5, 6. With oldSize 0 or 1 it starts at 0. A StopOnEntry among these rows is
                    // selected and then cleared.
                    for (int i = (oldSize <= 1 ? 0 : oldSize - 1); i < newSize; i++)
                    {
                        if (m_control.StopOnEntry == this.EntryCollection[i])
                        {
                            m_control.SelectedIndex = i;
                            m_control.StopOnEntry = null;
                        }
                        FireAfterEntryProcessed(this.EntryCollection[i]);
                    }
                };
                // Runs the handler on the control's thread through the shared AsyncUICall.
                m_entriesUpdateCall.Invoke(handler);
            }
        }
    }
}
