namespace UlsGump.Column
{
    /// <summary>
    /// A column of the entry list. ColumnIndex is its position in the ColumnCollection; custom
    /// (add-in) columns come after the ten basic columns and compute their values through
    /// GetColumnData.
    /// </summary>
    public abstract class UlsColumn
    {
        public abstract string Name { get; }

        public abstract string Text { get; }

        /// <summary>
        /// Width in pixels, or -2 to size the column to its header.
        /// </summary>
        public abstract int Width { get; }

        /// <summary>
        /// Set by ColumnCollection when the column is added.
        /// </summary>
        public int ColumnIndex { get; set; }

        public virtual bool IsBasicColumn
        {
            get { return false; }
        }

        /// <summary>
        /// Value of a custom column for the entry. An override may set info.Type to Dynamic so the
        /// value is computed again on every call; otherwise the first value is kept as static.
        /// </summary>
        public virtual string GetColumnData(UlsEntry entry, UlsEntry.ExtendedColumnInfo info)
        {
            return string.Empty;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
