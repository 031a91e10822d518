namespace UlsGump.Column
{
    /// <summary>
    /// One of the ten columns every entry has. The enum values are the column positions and index
    /// the per-column atomizers in Program.
    /// </summary>
    public abstract class UlsBasicColumn : UlsColumn
    {
        public enum BasicColumn
        {
            Time,
            PID,
            TID,
            Product,
            Category,
            EventId,
            Level,
            Correlation,
            Message,
            Server
        }

        public abstract BasicColumn BasicColumnType { get; }

        public override bool IsBasicColumn
        {
            get { return true; }
        }
    }
}
