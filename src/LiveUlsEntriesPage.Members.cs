namespace UlsGump
{
    /// <summary>
    /// The members each concrete page supplies from its list control. The class is only ever
    /// created as a subclass (EntryListPage).
    /// </summary>
    public abstract partial class LiveUlsEntriesPage
    {
        /// <summary>
        /// Index of the selected entry in Output.EntryCollection, or -1 when none (or more than
        /// one) is selected. Setting it selects that entry and scrolls it into view.
        /// </summary>
        public abstract int SelectedIndex { get; set; }

        /// <summary>
        /// Creates the output that Initialize attaches to the pump; it feeds the page's list.
        /// </summary>
        protected abstract PumpOutput CreatePumpOutput();
    }
}
