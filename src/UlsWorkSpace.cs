using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace UlsGump
{
    /// <summary>
    /// The saved session: the notification filter, the global colour rules and, per entry list
    /// tab, its state (pump config, selection, bookmarks) and filter.
    /// Save writes one UlsWorkSpace element under the element it is given, and Load reads such an
    /// element, so a file saved under a WorkSpace root is loaded from the root's first child.
    /// </summary>
    public class UlsWorkSpace
    {
        private const string WorkSpaceElement = "UlsWorkSpace";
        private const string NotificationFilterElement = "NotificationFilter";
        private const string PagesElement = "Pages";
        private const string PageElement = "Page";
        private const string StateElement = "State";
        private const string FilterElement = "Filter";

        /// <summary>
        /// One tab of the workspace.
        /// </summary>
        public class PageInfo
        {
            private UlsPageState m_state;
            private FilterBase m_filter;

            public PageInfo(UlsPageState state, FilterBase filter)
            {
                m_state = state;
                m_filter = filter;
            }

            public UlsPageState State
            {
                get { return m_state; }
            }

            /// <summary>
            /// The page's filter; null when the page had none.
            /// </summary>
            public FilterBase Filter
            {
                get { return m_filter; }
            }
        }

        private FilterGroup m_notificationFilter;
        private UlsFormatCollection m_formats;
        private List<PageInfo> m_pages = new List<PageInfo>();

        /// <summary>
        /// An empty workspace, to be filled by Load.
        /// </summary>
        public UlsWorkSpace()
        {
            m_formats = new UlsFormatCollection();
        }

        /// <summary>
        /// Takes the current session: every entry list tab, the notification filter given and the
        /// global colour rules.
        /// </summary>
        public UlsWorkSpace(TabControl tabs, FilterGroup notificationFilter)
        {
            m_notificationFilter = notificationFilter;
            m_formats = Program.MainColorCollection;

            foreach (TabPage tab in tabs.TabPages)
            {
                // UlsPageState reads the scroll position from the page's Viewer, so only entry
                // list pages are kept; other tabs (grouped views) are not saved.
                EntryListPage page = tab as EntryListPage;
                if (page == null)
                    continue;

                m_pages.Add(new PageInfo(new UlsPageState(page, page.Pump.Input), page.GetFilter()));
            }
        }

        /// <summary>
        /// Null when the workspace has no notification filter.
        /// </summary>
        public FilterGroup NotificationFilter
        {
            get { return m_notificationFilter; }
        }

        public UlsFormatCollection Formats
        {
            get { return m_formats; }
        }

        public IEnumerable<PageInfo> GetPages()
        {
            foreach (PageInfo info in m_pages)
                yield return info;
        }

        public void Save(XmlElement top)
        {
            XmlDocument doc = top.OwnerDocument;
            XmlElement me = doc.CreateElement(WorkSpaceElement);
            top.AppendChild(me);

            if (m_notificationFilter != null)
                SaveFilter(me, NotificationFilterElement, m_notificationFilter);

            XmlElement formats = doc.CreateElement(m_formats.XmlElementName);
            me.AppendChild(formats);
            m_formats.Save(formats);

            XmlElement pages = doc.CreateElement(PagesElement);
            me.AppendChild(pages);
            foreach (PageInfo info in m_pages)
            {
                XmlElement page = doc.CreateElement(PageElement);
                pages.AppendChild(page);

                XmlElement state = doc.CreateElement(StateElement);
                page.AppendChild(state);
                info.State.Save(state);

                if (info.Filter != null)
                    SaveFilter(page, FilterElement, info.Filter);
            }
        }

        /// <summary>
        /// Reads an element written by Save, replacing whatever this instance held.
        /// </summary>
        public void Load(XmlElement top)
        {
            m_notificationFilter = LoadFilter(top, NotificationFilterElement) as FilterGroup;

            m_formats = new UlsFormatCollection();
            XmlElement formats = top.SelectSingleNode(m_formats.XmlElementName) as XmlElement;
            if (formats != null)
                m_formats.Load(formats);

            m_pages = new List<PageInfo>();
            XmlNodeList pages = top.SelectNodes(PagesElement + "/" + PageElement);
            foreach (XmlElement page in pages)
            {
                UlsPageState state = new UlsPageState();
                state.Load((XmlElement)page.SelectSingleNode(StateElement));
                m_pages.Add(new PageInfo(state, LoadFilter(page, FilterElement)));
            }
        }

        /// <summary>
        /// Writes &lt;name&gt; holding one element named after the filter type, as filter files do.
        /// </summary>
        private static void SaveFilter(XmlElement parent, string name, FilterBase filter)
        {
            XmlDocument doc = parent.OwnerDocument;
            XmlElement holder = doc.CreateElement(name);
            parent.AppendChild(holder);
            XmlElement element = doc.CreateElement(filter.XmlSerializationElement);
            holder.AppendChild(element);
            filter.Save(element);
        }

        /// <summary>
        /// Reverses SaveFilter; null when &lt;name&gt; is absent.
        /// </summary>
        private static FilterBase LoadFilter(XmlElement parent, string name)
        {
            XmlElement holder = parent.SelectSingleNode(name) as XmlElement;
            if (holder == null)
                return null;

            XmlElement element = (XmlElement)holder.FirstChild;
            FilterBase filter = FilterBase.FilterFromTag(element.Name);
            filter.Load(element);
            return filter;
        }
    }
}
