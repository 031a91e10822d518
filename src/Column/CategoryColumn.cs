/*
 * Defines the built-in Category column, whose constant name serves as both its identifier and
 * header text.
 */
using System.ComponentModel;

namespace UlsGump.Column
{
    class CategoryColumn : UlsBasicColumn
    {
        public const string ColumnName = "Category";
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

        /// <summary>
        /// UlsEntry.GetField switches on this value to return the entry's Category.
        /// </summary>
        public override BasicColumn BasicColumnType
        {
            get { return BasicColumn.Category; }
        }
    }

}
