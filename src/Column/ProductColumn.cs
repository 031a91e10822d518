/*
 * Describes the basic column for an entry's product, named and headed "Product" and 120 pixels
 * wide. BasicColumnType places it at Product among the ten basic columns.
 */
namespace UlsGump.Column
{
    class ProductColumn : UlsBasicColumn
    {
        public const string ColumnName = "Product";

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
            get { return 120; }
        }

        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.Product; }
        }

        #endregion

        public ProductColumn()
        {
        }
    }
}
