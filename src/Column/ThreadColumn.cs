/*
 * Describes the basic column named and headed "Thread", 60 pixels wide. Its BasicColumnType is
 * TID, so it stands in the TID position of the basic columns.
 */
namespace UlsGump.Column
{
    class ThreadColumn : UlsBasicColumn
    {
        public const string ColumnName = "Thread";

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
            get { return 60; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.TID; }
        }

        #endregion

        public ThreadColumn()
        {
        }
    }
}
