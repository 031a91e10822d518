/*
 * Describes the basic column for an entry's correlation value. Its name and header are both
 * "Correlation", it is 230 pixels wide, and its type is the Correlation basic column.
 */
namespace UlsGump.Column
{
    class CorrelationColumn : UlsBasicColumn
    {
        public const string ColumnName = "Correlation";

        #region Properties

        public override string Name
        {
            get { return ColumnName; }
        }

        public override string Text
        {
            get { return ColumnName; }
        }

        public override int Width
        {
            get { return 230; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.Correlation; }
        }

        #endregion

        public CorrelationColumn()
        {
        }
    }
}
