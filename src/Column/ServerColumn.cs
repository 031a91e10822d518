/*
 * Describes the basic column for an entry's server, named and headed "Server" and 90 pixels wide.
 * BasicColumnType places it at Server among the ten basic columns.
 */
namespace UlsGump.Column
{
    class ServerColumn : UlsBasicColumn
    {
        public const string ColumnName = "Server";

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
            get { return 90; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.Server; }
        }

        #endregion

        public ServerColumn()
        {
        }
    }
}
