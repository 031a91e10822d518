/*
 * A notification tied to one ULS entry seen on a live page. Once a NotificationManager is
 * assigned, it subscribes to the pump's ClosingDown and the page's ClearingOutputBuffer events and
 * removes itself from the manager when either fires. Activate brings the main window forward and
 * selects the entry on its page, or on another open live page fed by the same pump. Equality and
 * hashing follow the entry's identity, so two notifications for the same entry count as equal.
 */
using System;
using System.Windows.Forms;

namespace UlsGump
{
    class UlsEntryNotification : Notification
    {
        LiveUlsEntriesPage m_page;
        UlsEntry m_entry;
        Pump m_pump;
        UlsGump.Addin.Gumplication m_gumplication;

        public UlsEntryNotification(LiveUlsEntriesPage page, UlsEntry entry)
        {
            m_page = page;
            m_entry = entry;
            // Pump and Gumplication are copied at construction, so they stay usable after the page
            // is disposed and dropped.
            m_pump = m_page.Pump;
            m_gumplication = m_page.Gumplication;
        }

        public override NotificationManager NotificationManager
        {
            get { return base.NotificationManager; }
            internal set
            {
                base.NotificationManager = value;
                this.Pump.ClosingDown += new EventHandler(Pump_ClosingDown);
                Page.ClearingOutputBuffer += new EventHandler(Page_ClearingBuffer);
            }
        }

        void Pump_ClosingDown(object sender, EventArgs e)
        {
            this.NotificationManager.Remove(this);
        }

        void Page_ClearingBuffer(object sender, EventArgs e)
        {
            this.NotificationManager.Remove(this);
        }

        public LiveUlsEntriesPage Page { get { return m_page; } }

        public UlsEntry Entry { get { return m_entry; } }

        public Pump Pump { get { return m_pump; } }

        public UlsGump.Addin.Gumplication Gumplication { get { return m_gumplication; } }

        public override string Source
        {
            get { return this.Pump.Input.ShortName; }
        }

        public override string Info
        {
            get { return Entry.Level + ", Message:" + Entry.Message; }
        }

        public override void Activate()
        {
            if (Gumplication.MainFormWrapper.RealMainForm.WindowState == FormWindowState.Minimized) {
                Gumplication.MainFormWrapper.RealMainForm.WindowState = FormWindowState.Normal;
            }

            // A disposed page is forgotten, which switches the search below to the other open
            // tabs.
            if (Page != null && Page.IsDisposed) {
                m_page = null;
            }

            LiveUlsEntriesPage foundPage = null;
            int foundIndex = -1;
            if (Page != null) {
                // IndexOf gives the row to select; a negative result leaves foundPage null, and
                // the other tabs are not searched in that case.
                foundIndex = Page.Output.EntryCollection.IndexOf(Entry);
                if (foundIndex >= 0) {
                    foundPage = Page;
                }
            } else {
                foreach (GumpPage gumpPage in Gumplication.MainFormWrapper.RealMainForm.MainTab.TabPages) {
                    LiveUlsEntriesPage livePage = gumpPage as LiveUlsEntriesPage;
                    // Only pages fed by this notification's pump are searched.
                    if (livePage != null && object.ReferenceEquals(livePage.Pump, this.Pump) && !object.ReferenceEquals(livePage, Page)) {
                        foundIndex = livePage.Output.EntryCollection.IndexOf(Entry);
                        if (foundIndex >= 0) {
                            foundPage = livePage;
                            break;
                        }
                    }
                }
            }

            // When no page holds the entry, the user is told and nothing is selected.
            if (foundPage == null) {
                MessageBox.Show(Gumplication.MainFormWrapper, "Could not find an opened window with this entry.", "ULS Viewer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            Gumplication.MainFormWrapper.ActivateGump(foundPage);
            foundPage.SelectedIndex = foundIndex;
        }

        public bool Equals(UlsEntryNotification obj)
        {
            if (obj == null) {
                return false;
            }
            // Compares by reference, so a distinct entry with equal values counts as a different
            // notification.
            return object.ReferenceEquals(obj.Entry, Entry);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UlsEntryNotification);
        }

        public override int GetHashCode()
        {
            return Entry.GetHashCode();
        }

        internal override void Bookmark()
        {
            Entry.IsBookmarked = true;
        }
    }
}
