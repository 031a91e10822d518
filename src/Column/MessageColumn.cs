/*
 * Defines the Message column: its name and header text are both "Message", it maps to the Message
 * basic column type, and it reports a fixed width of 631.
 */
namespace UlsGump.Column
{
    class MessageColumn : UlsBasicColumn
    {
        public const string ColumnName = "Message";

        public override string Name
        {
            get 
            {
                return ColumnName;
            }
        }

        public override string Text
        {
            get
            {
                return ColumnName;
            }
        }

        public override UlsBasicColumn.BasicColumn BasicColumnType
        {
            get
            {
                return UlsBasicColumn.BasicColumn.Message;
            }
        }

        public override int Width
        {
            get
            {
                return 631;
            }
        }


    }
}
