/*
 * Keeps a table of display width and visibility for each column, keyed by column name, and stores
 * it under a Columns element of the application configuration. Load adds an entry for each named
 * Column child element. Save deletes all of that element's children and writes one Column element
 * per table entry, so after a save the XML holds exactly the table's entries. Lookups report a
 * hidden column as width 0, and updates change only the width of a known column.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace UlsGump.Column
{
    public class ColumnDisplayManager
    {
        public Dictionary<string, ColumnDisplayInfo> ColumnDisplayInfoTable;

        public ColumnDisplayManager()
        {
            this.ColumnDisplayInfoTable = new Dictionary<string, ColumnDisplayInfo>();
        }

        /// <summary>
        /// Returns true for any name in the table, even a hidden column, whose width comes back as
        /// 0. False with width 0 means the name is empty or unknown, so callers can tell a hidden
        /// column from an unrecorded one.
        /// </summary>
        public bool TryGetColumnDisplayWidth(string columnName, out int width)
        {
            if(string.IsNullOrEmpty(columnName))
            {
                width = 0;
                return false;
            }

            ColumnDisplayInfo columnInfo;
            if (this.ColumnDisplayInfoTable.TryGetValue(columnName, out columnInfo))
            {
                if (columnInfo.Visible)
                {
                    width = columnInfo.Width;
                }
                else
                {
                    width = 0;
                }
                return true;
            }

            width = 0;
            return false;
        }


        public void UpdateCachedColumnDisplayWidth(string columnName, int width)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return;
            }

            ColumnDisplayInfo columnInfo;
            if (this.ColumnDisplayInfoTable.TryGetValue(columnName, out columnInfo))
            {
                // ColumnDisplayInfo is a class, so this changes the stored entry in place, and its
                // Visible flag stays as it was.
                columnInfo.Width = width;
            }
            else
            {
                // A new column is visible only when its width is nonzero: width 120 gives visible,
                // width 0 gives hidden.
                columnInfo = new ColumnDisplayInfo(columnName, width, width != 0);
                this.ColumnDisplayInfoTable.Add(columnName, columnInfo);
            }
            return;
        }

        #region Load Save Functions
        internal void Load()
        {
            XmlElement topElement = Program.Gumplication.Config.ForceTopElement("Columns");
            XmlNodeList columnList = topElement.SelectNodes("Column");
            foreach (XmlElement columnElement in columnList)
            {
                string columnName = columnElement.GetAttribute("Name");
                if (!string.IsNullOrEmpty(columnName))
                {
                    string columnWidthString = columnElement.GetAttribute("Width");
                    Int32 width;
                    if (!Int32.TryParse(columnWidthString, out width))
                    {
                        // A missing or non-numeric Width attribute becomes -2, and the load
                        // carries on.
                        width = -2;
                    }
                    // Only the exact text "True", which Save writes through bool.ToString, loads
                    // as visible; "true" or a missing attribute loads as hidden.
                    bool visible = columnElement.GetAttribute("Visible") == Boolean.TrueString;

                    ColumnDisplayInfo columnInfo = new ColumnDisplayInfo(columnName, width, visible);
                    // Dictionary.Add throws on a name that is already present, so duplicate Column
                    // elements, or a second Load into a filled table, make loading fail.
                    this.ColumnDisplayInfoTable.Add(columnName, columnInfo);
                }
            }
        }

        internal void Save()
        {
            XmlElement topElement = Program.Gumplication.Config.ForceTopElement("Columns");
            XmlDocument doc = topElement.OwnerDocument;
            while (topElement.ChildNodes.Count > 0)
            {
                topElement.RemoveChild(topElement.ChildNodes[0]);
            }

            foreach (ColumnDisplayInfo columnInfo in this.ColumnDisplayInfoTable.Values)
            {
                XmlElement columnElement = doc.CreateElement("Column");

                columnElement.SetAttribute("Name", columnInfo.Name);
                columnElement.SetAttribute("Width", columnInfo.Width.ToString());
                columnElement.SetAttribute("Visible", columnInfo.Visible.ToString());

                topElement.AppendChild(columnElement);
            }
        }

        #endregion
    }

    public class ColumnDisplayInfo
    {
        public string Name;
        public Int32 Width;
        public bool Visible;

        public ColumnDisplayInfo(string name, Int32 width, bool visible)
        {
            this.Name = name;
            this.Width = width;
            this.Visible = visible;
        }
    }
}
