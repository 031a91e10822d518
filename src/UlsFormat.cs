using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using UlsGump.Column;

namespace UlsGump
{
    /// <summary>
    /// Represents a format that will be applied to entries pumped into the view.
    /// </summary>
    public class UlsFormat : ICloneable, IXmlPersistence
    {
        internal const string UlsFormatElement = "Format";
        /// <summary>
        /// Name of the element that holds the filter.
        /// </summary>
        const string FilterContainerElement = "FilterContainer";
        /// <summary>
        /// Name of the property that defined the background color.
        /// </summary>
        const string BackColorAttribute = "BackColor";
        /// <summary>
        /// Name of the property that defined the foreground color.
        /// </summary>
        const string ForeColorAttribute = "ForeColor";
        /// <summary>
        /// Name of the attribute that defined the column this item is connected to.
        /// </summary>
        const string ColumnAttribute = "Column";

        #region Member variables
        /// <summary>
        /// Foreground to apply
        /// </summary>
        private Color? m_foreground;
        /// <summary>
        /// Background to apply
        /// </summary>
        private Color? m_background;
        /// <summary>
        /// The column to highlight
        /// </summary>
        private UlsColumn m_column;
        /// <summary>
        /// The filter to apply
        /// </summary>
        private FilterGroup m_filter;
        #endregion

        internal UlsFormat()
            : this(null, null, null, null)
        {
        }
        internal UlsFormat(UlsColumn column, Color? foreground, Color? background, FilterGroup filter)
        {
            this.Column = column;

            this.ForeColor = foreground;
            this.BackColor = background;
            this.FilterGroup = filter;
        }

        #region Public fields
        /// <summary>
        /// Gets or sets the filter
        /// </summary>
        public FilterGroup FilterGroup
        {
            get { return m_filter; }
            set { m_filter = value; }
        }
        /// <summary>
        /// Gets or sets the foreground color
        /// </summary>
        public Color? ForeColor
        {
            // The stored foreground is never read back. The getter always derives black or white
            // from the background, and gives black when there is no background. It never returns
            // null, so the ForeColor branches in Apply and Save always run.
            get
            {
                Color res = Color.Black;

                if (BackColor != null)
                {
                    // See if we can calculate appropriate foreground from background color
                    res = Utils.UseLightForeground(BackColor.Value) ? Color.White : Color.Black;
                }

                return res;
            }
            set { m_foreground = value; }
        }
        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        public Color? BackColor
        {
            get { return m_background; }
            set { m_background = value; }
        }
        /// <summary>
        /// Gets or sets the column to highlight
        /// </summary>
        public UlsColumn Column
        {
            get { return m_column; }
            set { m_column = value; }
        }
        #endregion

        /// <summary>
        /// Applies the format to the provided <see cref="ListViewItem"/>.
        /// </summary>
        /// <param name="item">The <see cref="ListViewItem"/> that will get the formatting.</param>
        public void Apply(ListViewItem item)
        {
            // See if the item is forseen to have its formatting applied
            UlsEntry entry = (UlsEntry)item.Tag;
            
            // See if the item fits the filter
            if (!FilterGroup.Fits(entry))
                return;

            // A null Column means the whole row is coloured, which is the same meaning as the
            // "[Entire Row]" entry in the editor.
            if (Column == null)
            {
                // Whole row should be colored
                foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
                {
                    if (ForeColor != null)
                        subItem.ForeColor = ForeColor.Value;
                    if (BackColor != null)
                        subItem.BackColor = BackColor.Value;
                }
            }
            else
            {
                // A negative index means the column is not shown in the view, so there is no
                // sub-item to colour.
                if( Column.ColumnIndex < 0 )
                    return;

                // Column should be colored
                ListViewItem.ListViewSubItem subItem = item.SubItems[Column.ColumnIndex];

                if (ForeColor != null)
                    subItem.ForeColor = ForeColor.Value;
                if (BackColor != null)
                    subItem.BackColor = BackColor.Value;
            }
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Returns a clone of the instance.
        /// </summary>
        /// <returns></returns>
        public UlsFormat Clone()
        {
            // The column and colours are shared with the clone and only the filter is copied.
            // FilterGroup must be non-null here, or this throws.
            return new UlsFormat(Column, ForeColor, BackColor, FilterGroup.Clone());
        }

        #region IXmlPersistence Members

        /// <summary>
        /// Gets the XML serialization element name for this instance.
        /// </summary>
        public string XmlElementName
        {
            get { return UlsFormatElement; }
        }

        /// <summary>
        /// Called when this instance should save its configuration to XML.
        /// </summary>
        /// <param name="top">Top element to save to.</param>
        public void Save(XmlElement top)
        {
            XmlDocument doc = top.OwnerDocument;

            // Colours are written by known-colour name. A colour that is not a known colour is
            // written as the name of KnownColor value 0, and FromName cannot rebuild it on load.
            if (BackColor != null)
                top.SetAttribute(BackColorAttribute, BackColor.Value.ToKnownColor().ToString());

            if (ForeColor != null)
                top.SetAttribute(ForeColorAttribute, ForeColor.Value.ToKnownColor().ToString());

            if (Column != null)
                top.SetAttribute(ColumnAttribute, Column.Name);

            XmlElement filterContainerElem = doc.CreateElement(FilterContainerElement);
            top.AppendChild(filterContainerElem);

            XmlElement filterElem = doc.CreateElement(FilterGroup.XmlSerializationElement);
            filterContainerElem.AppendChild(filterElem);

            FilterGroup.Save(filterElem);
        }
        /// <summary>
        /// Called when this instance should load its configuration from XML.
        /// </summary>
        /// <param name="top">Top element to load from.</param>
        public void Load(XmlElement top)
        {
            string colorName = top.GetAttribute(BackColorAttribute);

            if (string.IsNullOrEmpty(colorName))
                BackColor = null;
            else
                BackColor = Color.FromName(colorName);

            colorName = top.GetAttribute(ForeColorAttribute);

            if (string.IsNullOrEmpty(colorName))
                ForeColor = null;
            else
                ForeColor = Color.FromName(colorName);

            string columnName = top.GetAttribute(ColumnAttribute);

            if(string.IsNullOrEmpty(columnName))
            {
                Column = null;
            }
            else
            {
                // This needs the application's column set to be loaded before any format is
                // loaded. A name with no matching column is passed on as whatever GetColumnByName
                // returns.
                Column = Program.Gumplication.Columns.GetColumnByName(columnName);
            }

            // The filter is reset first, so a format with no FilterContainer, or with a filter
            // that is not a group, ends with a null filter. Apply will then throw on it.
            FilterGroup = null;

            XmlElement filterContainer = top.SelectSingleNode(FilterContainerElement) as XmlElement;

            if (filterContainer != null)
            {
                XmlElement filterElem = filterContainer.FirstChild as XmlElement;

                // This assumes the container's first child is an element; a text or comment node
                // there gives null and throws.
                FilterBase filter = FilterBase.FilterFromTag(filterElem.Name);
                filter.Load(filterElem);

                FilterGroup = filter as FilterGroup;
            }
        }

        #endregion
    }
}
