/*
 * Defines a column whose name and header text are both "Process", with a fixed width of 126 and
 * PID as its basic column type.
 */
namespace UlsGump.Column
{
  class ProcessColumn : UlsBasicColumn
  {
    public const string ColumnName = "Process";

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
      get { return 126; }
    }

    public override BasicColumn BasicColumnType
    {
      get { return BasicColumn.PID; }
    }

    #endregion

    public ProcessColumn()
    {
    }
  }
}
