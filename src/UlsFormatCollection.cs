using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UlsGump.Column;
using System.Collections;

namespace UlsGump
{
    /// <summary>
    /// Ordered list of formats with an optional parent whose formats are handled before this
    /// collection's own.
    /// </summary>
    public class UlsFormatCollection : IEnumerable<UlsFormat>, ICloneable, IXmlPersistence
    {
        private const string UlsFormatCollectionElement = "FormatCollection";

        public UlsFormatCollection()
        {

        }

        public UlsFormatCollection(UlsFormatCollection parent)
            :
            this()
        {
            this.Parent = parent;
        }        

        public void Add(UlsFormat color)
        {
            this.m_list.Add(color);
        }

        /// <summary>
        /// The parent's formats are applied first, so this collection's formats are applied after
        /// them.
        /// </summary>
        public void Apply(ListViewItem item)
        {
            if (this.Parent != null)
            {
                this.Parent.Apply(item);
            }
            foreach (UlsFormat color in this)
            {
                color.Apply(item);
            }
        }

        /// <summary>
        /// Adds to newCollection every format whose filter group fits entry, the parent's first.
        /// Returns true when newCollection holds any format, including formats it held before the
        /// call.
        /// </summary>
        public bool GetColorsForEntry(UlsEntry entry, UlsFormatCollection newCollection)
        {
            if (Parent != null)
            {
                Parent.GetColorsForEntry(entry, newCollection);
            }

            foreach (UlsFormat format in this)
            {
                if (format.FilterGroup.Fits(entry))
                {
                    newCollection.Add(format);
                }
            }
            return (newCollection.Count > 0);
        }

        public UlsFormat this[int index]
        {
            get
            {
                return this.m_list[index];
            }
        }

        public int Count
        {
            get
            {
                return this.m_list.Count;
            }
        }

        internal UlsFormatCollection Parent
        {
            get
            {
                return this.m_parent;
            }
            set
            {
                this.m_parent = value;
            }
        }

        /// <summary>
        /// Returns the formating for a line, this handles formatting for a general line and will
        /// return null if no format was found
        /// </summary>
        public UlsFormat GetFormattingForLine()
        {
            return GetFormattingForColumn(null);
        }

        /// <summary>
        /// Returns the formatting for a column, this handles formatting for a cell in a column and will
        /// return null if no format was found for a given column
        /// </summary>
        /// <param name="column">The column to return formatting for</param>
        public UlsFormat GetFormattingForColumn(UlsColumn column)
        {
            // Returns the first format whose Column equals column under ==. A null column selects
            // a format for the whole line.
            foreach (UlsFormat color in this)
            {
                if (color.Column == column)
                {
                    return color;
                }
            }
            return null;
        }

        #region IEnumerable<UlsColor> Members

        public void Clear()
        {
            this.m_list.Clear();
        }

        internal void RemoveAt(int index)
        {
            m_list.RemoveAt(index);
        }


        public IEnumerator<UlsFormat> GetEnumerator()
        {
            return ((IEnumerable<UlsFormat>)this.m_list).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        /// <summary>
        /// Each format is cloned, but the parent is shared with the original.
        /// </summary>
        public UlsFormatCollection Clone()
        {
            UlsFormatCollection clone = new UlsFormatCollection();
            clone.m_parent = this.m_parent;
            foreach (UlsFormat format in this)
            {
                clone.Add(format.Clone());
            }
            return clone;
        }

        #region IXmlPersistence Members

        /// <summary>
        /// Gets the tag name the elements will have in the xml file
        /// </summary>
        public string XmlElementName
        {
            get
            {
                return UlsFormatCollectionElement;
            }
        }

        /// <summary>
        /// Loads the ulscolor file with settings from a given top element, the top element will have their children import to this instance
        /// </summary>
        /// <param name="top">top element with saved settings</param>
        public void Load(System.Xml.XmlElement top)
        {
            // Existing formats are dropped first. Only direct "Format" children are read, in
            // document order.
            this.Clear();

            System.Xml.XmlNodeList list = top.SelectNodes("Format");

            foreach (System.Xml.XmlElement element in list)
            {
                UlsFormat format = new UlsFormat();
                format.Load(element);
                this.Add(format);
            }
        }

        /// <summary>
        /// Saves the settings to a given element
        /// </summary>
        /// <param name="top">element to save settings to</param>
        public void Save(System.Xml.XmlElement top)
        {
            // Appends one child per format and leaves any existing children of top in place.
            System.Xml.XmlDocument doc = top.OwnerDocument;

            foreach (UlsFormat format in this)
            {
                System.Xml.XmlElement childElem = doc.CreateElement(format.XmlElementName);
                top.AppendChild(childElem);
                format.Save(childElem);
            }
        }

        #endregion

        private UlsFormatCollection m_parent = null;
        private List<UlsFormat> m_list = new List<UlsFormat>();
    }
}
