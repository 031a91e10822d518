namespace UlsGump
{
    // Used for Find, FilterSelection, FilterAll, FilterNew and SelectLinkedTo
    interface IFilterJob
    {
        /// <summary>
        /// Runs the search or filter described by FilterJobInfo.
        /// </summary>
        void DoJob();
        FilterJobInfo FilterJobInfo { get; set;}
        /// <summary>
        /// The handler is called for each entry before it is filtered, which lets the filter bar be
        /// updated.
        /// </summary>
        void SetPreFilterHandler(FilterJobPreFilterHandler handler);
    }

	// used to update the filterbar while searching
    delegate void FilterJobPreFilterHandler(UlsEntry entry, IFilterJob filterJob);
}
