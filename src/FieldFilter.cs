/*
 * Matches log entries by testing the filter text against one column's value, or against each text
 * field when no column is set, through a filter operation object. When no operation has been set
 * explicitly, one is built from the application's default factory for the column and cached until
 * the text or column changes. Setting the text runs it through the atomizer for the column's basic
 * type, and each change to text or column raises the filter-changed notification.
 */
using System.Text;
using System.Xml;


namespace UlsGump
{
    public class FieldFilter : FilterBase
    {
        internal const string XmlElementName = "FieldFilter";
        private const string ColumnAttribute = "Column";
        private const string FilterTextAttribute = "Text";
        private const string OperationNameAttribute = "Operation";

        public FieldFilter()
            : base()
        {

        }
        public FieldFilter(string filterText, Column.UlsColumn column)
            : this()
        {
            this.Column = column;
            this.FilterText = filterText;
        }

        public FieldFilter(string filterText, Column.UlsColumn column, FilterOperation operation)
            : this(filterText, column)
        {
            this.FilterOperation = operation;
        }

        private Column.UlsColumn m_column;
        private string m_filterText;
        private FilterOperation m_operation;
        /// <summary>
        /// Cached operation from the default factory, used only while m_operation is null; it is
        /// cleared whenever the text or the column changes, so it is rebuilt for the new values.
        /// </summary>
        private FilterOperation m_defaultOperation;

        public FilterOperation FilterOperation
        {
            get
            {
                if (m_operation == null)
                {
                    if (m_defaultOperation == null)
                    {
                        m_defaultOperation = Program.Gumplication.FilterOperationFactoryCollection.GetDefaultForColumn(Column).CreateFilterOperation(FilterText);
                    }
                    return m_defaultOperation;
                }
                return m_operation;
            }
            set
            {
                m_operation = value;
            }
        }


        public FieldFilter Clone()
        {
            // The copy shares the column and the explicit operation but rebuilds its own default
            // on first use. Column is assigned before FilterText, so the text setter sees the
            // column when atomizing.
            return new FieldFilter() { Column = this.Column, FilterText = this.FilterText, m_operation = this.m_operation };
        }

        public override FilterBase InternalClone()
        {
            return Clone();
        }

        public void SetOperationFromFactory(FilterOperationFactory fac)
        {

            this.FilterOperation = fac.CreateFilterOperation(this.FilterText);
        }



        public void SetOperationFromFactory()
        {

            // Rebuilds the operation from the current operation's own factory so it reflects the
            // current FilterText. This reads the getter, so with no explicit operation it starts
            // from the default factory's operation.
            this.FilterOperation = this.FilterOperation.Factory.CreateFilterOperation( this.FilterText );
        }

        public string FilterText
        {
            get
            {
                return m_filterText;
            }
            set
            {
                if (this.FilterText == value)
                {
                    return;
                }

                if (this.Column != null)
                {
                    Column.UlsBasicColumn basicColumn = this.Column as Column.UlsBasicColumn;
                    if (basicColumn != null)
                    {
                        ValueAtomizer va = Program.GetAtomizer(basicColumn.BasicColumnType);
                        if (va != null)
                        {
                            // Only a basic column with an atomizer registered for its type
                            // rewrites the text; any other column, or none, stores the value as
                            // given.
                            value = va.Atomize(value);
                        }
                    }
                }
                m_filterText = value;
                m_defaultOperation = null;

                this.FireFilterChanged();
            }
        }

        public Column.UlsColumn Column
        {
            get
            {
                return m_column;
            }
            set
            {
                if (this.Column == value)
                {
                    return;
                }
                m_column = value;
                m_defaultOperation = null;
                this.FireFilterChanged();
            }
        }

        
        
        public override bool Fits(UlsEntry entry)
        {
            if (this.Column == null)
            {
                // With no column, the filter matches when any one text field fits, and an entry
                // with no text fields never fits.
                foreach (string text in entry.GetTextFields())
                {
                    if (this.FilterOperation.Fits(this.FilterText, text))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return this.FilterOperation.Fits(m_filterText, entry.GetField(this.Column));
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Column == null)
            {
                sb.Append("[All]");
            }
            else
            {
                sb.Append(Utils.GetColumnName(this.Column));
            }
            // Builds text such as the column name, then the operation's short name, then the
            // quoted filter text run together, with [All] in place of the column when none is set.
            sb.Append(this.FilterOperation.Factory.ShortName);
            sb.Append("'");
            sb.Append(this.FilterText);
            sb.Append("'");
            return sb.ToString();
        }

        public override void Save(XmlElement top)
        {
            if (this.Column != null)
            {
                top.SetAttribute(ColumnAttribute, this.Column.Name);
            }
            // Reading FilterOperation here may build and cache the default operation for the
            // column.
            if (this.FilterOperation != null)
            {
                top.SetAttribute(OperationNameAttribute, this.FilterOperation.Factory.Name);
            }
            top.SetAttribute(FilterTextAttribute, this.FilterText);
        }

        public override void Load(XmlElement top)
        {
            string columnName = top.GetAttribute(ColumnAttribute);
            if (string.IsNullOrEmpty(columnName))
            {
                this.Column = null;
            }
            else
            {
                this.Column = Program.Gumplication.Columns.GetColumnByName(columnName);
            }
            // Column is loaded first so the text setter can atomize for that column, and the text
            // comes before the operation, which is created from it by the factory named in the
            // Operation attribute.
            this.FilterText = top.GetAttribute(FilterTextAttribute);
            string operationName = top.GetAttribute(OperationNameAttribute);
            this.FilterOperation = Program.Gumplication.FilterOperationFactoryCollection[operationName].CreateFilterOperation(this.FilterText);
        }

        public override string XmlSerializationElement
        {
            get { return XmlElementName; }
        }

        public override bool IsEmpty
        {
            // A field filter never reports itself as empty, even when its text is empty.
            get { return false; }
        }
    }
}
