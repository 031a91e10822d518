/*
 * Describes the basic column for an entry's level, named and headed "Level" and 70 pixels wide.
 * BasicColumnType places it at Level among the ten basic columns.
 */
namespace UlsGump.Column
{
    class LevelColumn : UlsBasicColumn
    {
        public const string ColumnName = "Level";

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
            get { return 70; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.Level; }
        }

        #endregion

        public LevelColumn()
        {
        }
    }
}
