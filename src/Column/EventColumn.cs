/*
 * Describes the basic column for an entry's event ID, named and headed "EventID". Its width of -2
 * sizes the column to its header rather than to a fixed pixel count.
 */
namespace UlsGump.Column
{
    class EventColumn : UlsBasicColumn
    {
        public const string ColumnName = "EventID";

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
            get { return -2; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.EventId; }
        }

        #endregion

        public EventColumn()
        {
        }
    }
}
