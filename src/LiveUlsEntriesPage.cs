/*
 * Shows one filtered, live view of a shared pump's log entries as a tab page, and handles
 * selection, search, saving and automatic column colouring for it. The constructor only stores the
 * pump and listens to its input; Initialize must run afterwards to create this page's output,
 * register it with the pump and subscribe to its events, because most members dereference Output.
 * Output events then drive the tab title, tooltip, status bar and notifications. Search and
 * auto-format run on background threads while a modal progress dialog blocks the page. Dispose
 * unregisters the output and the input handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UlsGump.Addin;
using System.Text;
using System.Windows.Forms;
using UlsGump.Column;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.IO;

namespace UlsGump
{
    public partial class LiveUlsEntriesPage : GumpPage, IStartable, IHasModifiableFilter, ISearchable, ISaveable, IHasSelectedUlsEntry, IAutoFormatSupport, IPumpOutputOwner, IStatusBarUser, IHasAdvancedFilter, IRestartable
    {
        /// <summary>
        /// Cap on distinct column values that auto-format colours; the scan collects one more than
        /// this so the completion step can tell that the column overflowed.
        /// </summary>
        private const int IndividualLimit = 100;
        private Pump m_pump;
        private PumpOutput m_output;
        private bool m_recording;
        /// <summary>
        /// Only read through StartRecordIndex, which hides it behind IsRecording.
        /// </summary>
        private int m_startIndex;
        private IStatusBar m_statusBar;

        /// <summary>
        /// Raised by ClearOutputBuffer after the output's buffer has already been cleared.
        /// </summary>
        internal event EventHandler ClearingOutputBuffer;

        [Flags]
        public enum LevelFilterFlags
        {
            VerboseEx = 2,
            Verbose = 4,
            Medium = 8,
            High = 16,
        }

        /// <summary>
        /// Starts with all four level bits set, which is 30 as an integer.
        /// </summary>
        private LevelFilterFlags m_currentLevelFilteringFlags = LevelFilterFlags.VerboseEx | LevelFilterFlags.Verbose | LevelFilterFlags.Medium | LevelFilterFlags.High;
        /// <summary>
        /// Formats produced by AutoFormatColumn accumulate here; each run adds to what is already
        /// present, and only ClearAutoFormat empties it.
        /// </summary>
        private UlsFormatCollection m_transientFormatting = new UlsFormatCollection();
        /// <summary>
        /// MinValue guarantees that the first EntriesAdded event counts as older than the
        /// two-second throttle and refreshes the status bar.
        /// </summary>
        private DateTime m_lastStatusUpdated = DateTime.MinValue;

        public LiveUlsEntriesPage(Gumplication gumplication, TabColor color, Pump pump, ContextMenuStrip contextMenu) :
            base(gumplication, color)
        {
            m_pump = pump;
            m_recording = false;
            // -1 means no recording start has been set.
            m_startIndex = -1;
            // Subscribed here, while the output's PausedChanged is only subscribed in Initialize,
            // because the output does not exist yet.
            this.Pump.Input.StateChanged += this.ReceivedStateChanged;
            SetText();
        }

        /// <summary>
        /// Overrides the update hook with an empty body, so an output of this type takes no action
        /// when its entry collection is updated.
        /// </summary>
        class IntermediatePumpOutput : PumpOutput
        {
            protected override void EntryCollectionUpdated()
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The page's output is detached from the shared pump before the child controls go, so
            // the pump stops feeding a disposed page, and so is its input's state handler.
            ClosePump();
            this.Pump.Input.StateChanged -= this.ReceivedStateChanged;

            // The page disposes its child controls itself before the base disposal runs.
            foreach (Control control in this.Controls)
            {
                control.Dispose();
            }

            base.Dispose(disposing);
        }

        public LevelFilterFlags LevelFilters
        {
            get { return m_currentLevelFilteringFlags; }
            set { m_currentLevelFilteringFlags = value; }
        }

        public PumpOutput Output
        {
            get { return m_output; }
        }

        /// <summary>
        /// Passes straight through to the output, so it must not be used before Initialize has
        /// created it.
        /// </summary>
        public IAdvancedFilter AdvancedFilter
        {
            get { return m_output.AdvancedFilter; }
            set { m_output.AdvancedFilter = value; }
        }

        public bool IsRecording
        {
            get
            {
                return m_recording;
            }
            set
            {
                m_recording = value;
            }
        }

        public UlsFormatCollection TransientFormatting
        {
            get { return m_transientFormatting; }
        }

        public int StartRecordIndex
        {
            // Whatever value was stored, callers see -1 whenever recording is off.
            get
            {
                if (!IsRecording)
                {
                    return -1;
                }
                return m_startIndex;
            }
            set
            {
                m_startIndex = value;
            }
        }

        public virtual int SelectionCount
        {
            // The base page tracks a single selected index, so this is only ever 0 or 1.
            get { int count = 0; if (this.SelectedIndex > -1) count = 1; return count; }
        }

        protected virtual void UlsEntryDoubleClicked()
        {
            if (this.SelectedUlsEntry != null)
            {
                // The viewer is shown modeless and owned by the page, so several can be open at
                // once.
                UlsEntryViewerForm form = new UlsEntryViewerForm(this.SelectedUlsEntry);
                form.Show(this);
            }
        }

        protected virtual void SelectionChanged()
        {
            if (CanGetSelectedUlsEntry)
            {
                this.StatusBar.SetCurrentPosition("Current Line:" + this.SelectedIndex);
                this.MainForm.ShowUlsEntry(SelectedUlsEntry);
            }

            string extraInfo = "";
            // A time delta is shown only when exactly two entries are selected: with two, uCount
            // ends at 1; a third entry pushes uCount to 2 and breaks out, so nothing is shown. For
            // example, entries at 10:00:05 and 10:00:02 give 3 seconds, and reversing their order
            // gives -3 seconds, which is negated to 3.
            if (CanGetSelectedMultipleEntries)
            {
                UlsEntry[] chosenEntries = new UlsEntry[2];
                int uCount = -1;
                foreach (UlsEntry u in GetSelectedEntries())
                {
                    uCount++;
                    if (uCount == 2)
                    {
                        break;
                    }
                    chosenEntries[uCount] = u;
                }

                if (uCount == 1)
                {
                    if (chosenEntries[0] != null && chosenEntries[1] != null)
                    {
                        TimeSpan delta = chosenEntries[0].Time - chosenEntries[1].Time;
                        if (delta < TimeSpan.FromSeconds(0))
                        {
                            delta = -delta;
                        }
                        extraInfo = "Time delta:" + Utils.TimeSpanToString(delta);
                    }
                }
            }
            // Runs even when no delta was found, so an empty string clears any delta left from an
            // earlier selection.
            StatusBar.SetExtraInfo(extraInfo);
        }

        /// <summary>
        /// Invoke runs SetText on the thread that owns the page's handle, because it is called from
        /// Initialize and from FilterChanged events that may arrive on other threads.
        /// </summary>
        private void SafeSetText()
        {
            MethodInvoker mi = SetText;
            this.Invoke(mi);
        }

        public virtual IEnumerable<int> GetSelectedIndices()
        {
            if (SelectedIndex > -1)
            {
                yield return SelectedIndex;
            }
        }

        public virtual bool CanStopOnEntry
        {
            get { return false; }
        }

        public virtual UlsEntry StopOnEntry
        {
            get
            {
                throw new Exception("Not implemented");
            }
            set
            {
                throw new Exception("Not implemented");
            }
        }

        protected virtual void SetText()
        {
            // The tab title is the input's short name plus the filter in brackets, and each is cut
            // to 20 characters plus "..." . For example, a 30-character filter becomes 23
            // characters, and the combined title is cut again, so the tab text never exceeds 23
            // characters.
            string pageText = this.Pump.Input.ShortName;

            string filterText = null;
            if (Output != null && Output.FilterGroup != null)
            {
                filterText = this.Output.FilterGroup.ToString();

                if (!String.IsNullOrEmpty(filterText))
                {
                    string checkedFilterText = filterText;
                    if (checkedFilterText.Length > 20)
                    {
                        checkedFilterText = checkedFilterText.Substring(0, 20) + "...";
                    }
                    pageText = pageText + "(" + checkedFilterText + ")";
                }
            }

            if (pageText.Length > 20)
            {
                this.Text = pageText.Substring(0, 20) + "...";
            }
            else
            {
                this.Text = pageText;
            }

            // Ampersands are doubled so that they show as literal characters and are not read as
            // mnemonic markers; the tooltip carries the full long name and the uncut filter text.
            string tooltipText = this.Pump.Input.LongName.Replace("&", "&&");
            if (!string.IsNullOrEmpty(filterText))
            {
                tooltipText = tooltipText + Environment.NewLine + "Filter: " + filterText;
            }
            ToolTipText = tooltipText;
        }

        /// <summary>
        /// Must be called once after construction and before any member that touches Output; until
        /// then CanStartAndPause, CanModifyFilter and CanSave report false.
        /// </summary>
        internal void Initialize(FilterGroup filter)
        {
            m_output = CreatePumpOutput();
            m_output.FilterGroup = filter;
            m_pump.AddOutput(m_output);
            // Pausing and resuming share the same state handler as the input's state changes, so
            // the status text covers both.
            m_output.PausedChanged += this.ReceivedStateChanged;
            m_output.EntriesAdded += new EventHandler(Output_EntriesAdded);
            m_output.AfterEntryProcessed += new AfterEntryProcessedDelegate(Output_AfterEntryProcessed);
            m_output.FilterHolder.FilterChanged += new EventHandler(UlsFilter_FilterChanged);
            this.SafeSetText();
        }

        void Output_AfterEntryProcessed(UlsEntry entry)
        {
            // Nothing is added once the notification queue is full, or while notifications are
            // turned off. The balloon shows only on the entry that fills it, not on every later match.
            if (Gumplication.MainFormWrapper.RealMainForm.ShouldShowNotifications && Gumplication.NotificationManager.FilterHolder.Filter != null && Gumplication.NotificationManager.FilterHolder.Fits(entry) && !Gumplication.NotificationManager.IsFull)
            {
                Gumplication.NotificationManager.AddIfDoesntExist(new UlsEntryNotification(this, entry));
                if (Gumplication.NotificationManager.IsFull)
                {
                    this.Gumplication.MainFormWrapper.ShowBaloon(60000, "Your notification queue is full.", "You should clear it if you wish to get more notifications. Click this button to see the list.", ToolTipIcon.Error);
                }
            }
        }

        /// <summary>
        /// Progress below 1 means the output is still working. During that phase the bar and the
        /// entry counts update at most every two seconds; once progress reaches 1 the counts are
        /// updated on every call and the bar is hidden. For example, progress 0.37 sets the bar to
        /// 37.
        /// </summary>
        void Output_EntriesAdded(object sender, EventArgs e)
        {
            try
            {
                bool inProgress = false;
                double progress = Output.Progress;
                bool refreshUi = DateTime.Now - m_lastStatusUpdated > TimeSpan.FromSeconds(2);
                if (refreshUi)
                {
                    m_lastStatusUpdated = DateTime.Now;
                }
                if (progress != 1)
                {
                    if (refreshUi)
                    {
                        StatusBar.SetProgressBarValue((int)(progress * 100));
                    }
                    inProgress = true;
                }

                if (!inProgress || refreshUi)
                {
                    this.StatusBar.SetPageStatistics(String.Format("Entry Count (View/Total): {0}/{1}", Output.EntryCollection.Count.ToString(), Pump.EntryCollection.Count.ToString()));
                    StatusBar.SetProgressBarVisibility(inProgress);
                }
            }
            catch (InvalidOperationException)
            {
                // Ignore
            }
        }

        /// <summary>
        /// Hook called when the input reports it is done; it is empty here.
        /// </summary>
        protected virtual void DoOnDone()
        {
        }

        #region IRestartable Members

        /// <summary>
        /// Only resets the advanced filter; if none is set the call does nothing.
        /// </summary>
        public virtual void Restart()
        {
            IAdvancedFilter filter = this.AdvancedFilter;
            if (filter != null)
            {
                filter.Reset();
            }
        }

        #endregion

        /// <summary>
        /// Done takes precedence over Paused, so a finished input shows "Done processing." even if
        /// its output is paused. StatusBar is checked each time because it is assigned after
        /// construction and may still be null.
        /// </summary>
        private void ReceivedStateChanged(object sender, EventArgs e)
        {
            if (StatusBar != null)
            {
                StatusBar.SetFileName(this.Pump.Input.LongName);
            }
            string stateText = "Unknown state";
            if (Pump.Input.IsDone)
            {
                stateText = "Done processing.";
                if (StatusBar != null)
                {
                    StatusBar.SetProgressBarVisibility(false);
                }
                DoOnDone();
            }
            else if (Output != null && Output.IsPaused)
            {
                stateText = "Paused";
            }
            else
            {
                stateText = "Running";
            }

            if (StatusBar != null)
            {
                StatusBar.SetStatus(stateText);
            }
        }

        private void UlsFilter_FilterChanged(object sender, EventArgs e)
        {
            SafeSetText();
        }

        internal Pump Pump
        {
            get { return m_pump; }
        }

        /// <summary>
        /// Hides the base Parent and yields null when the page is not hosted in a TabControl.
        /// </summary>
        internal TabControl Parent
        {
            get { return base.Parent as TabControl; }
        }

        /// <summary>
        /// Detaches only this page's output; the pump itself and other pages' outputs stay in
        /// place.
        /// </summary>
        internal void ClosePump()
        {
            this.Pump.RemoveOutput(this.Output);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        #region IStartable

        public bool IsStopped
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool IsStarted
        {
            get
            {
                return !this.Output.IsPaused;
            }
            set
            {
                if (this.Output.IsPaused)
                {
                    this.Output.Start();
                }
            }
        }

        public bool IsPaused
        {
            get
            {
                return this.Output.IsPaused;
            }
            set
            {
                if (!this.Output.IsPaused)
                {
                    this.Output.Pause();
                }
            }
        }

        public bool CanStop
        {
            get { return false; }
        }

        public bool CanStartAndPause
        {
            get { return Output != null; }
        }

        #endregion


        #region IHasModifiableFilter Members

        public bool CanModifyFilter
        {
            get { return Output != null; }
        }

        public FilterBase GetFilter()
        {
            return this.Output.FilterHolder.Filter;
        }

        /// <summary>
        /// The selected entry is handed to StopOnEntry before the filter is replaced, for pages
        /// that support it. When paused, the new filter is still stored and only the restart is
        /// refused with a warning.
        /// </summary>
        public void ResetFilter(FilterBase filter, bool restart)
        {
            if (this.CanStopOnEntry)
            {
                this.StopOnEntry = this.SelectedUlsEntry;
            }
            this.Output.FilterHolder.Filter = filter;
            if (restart)
            {
                if (this.Output.IsPaused)
                {
                    Utils.MessageBox(this, "Cannot restart filtering when paused.\r\n\r\nFilter updated.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    this.Restart();
                }
            }
        }

        #endregion

        #region ISearchable Members

        public virtual bool CanFind
        {
            get { return CanGetSelectedUlsEntry; }
        }

        /// <summary>
        /// The search begins one step past the selection and wraps at both ends. For example, with
        /// 10 entries (max 9), searching down from index 9 starts at 0, and searching up from 0
        /// starts at 9. With no selection it starts at 0 in either direction.
        /// </summary>
        public virtual bool Find(FilterBase filter, SearchDirectionHint dir)
        {
            if (!this.CanFind)
            {
                return false;
            }

            int max = this.Output.EntryCollection.Count - 1;
            // Only an empty list returns here; a single entry is still tested.
            if (max < 0)
            {
                return false;
            }

            int start = this.SelectedIndex;
            int delta = 1;
            if (dir == SearchDirectionHint.Up)
            {
                delta = -1;
            }
            if (start == -1)
            {
                // First time
                start = 0;
            }
            else
            {
                start += delta;
                if (start > max)
                {
                    start = 0;
                }
                if (start < 0)
                {
                    start = max;
                }
            }

            SearchOperation job = new SearchOperation();
            // The progress callback lets the enumeration update the dialog and learn whether the
            // user cancelled.
            IEnumerator<int> indexFinder = this.Output.FindIndices(start, max, dir == SearchDirectionHint.Down, filter, job.ProgressCallback).GetEnumerator();

            // Blocks behind a modal progress dialog until the first index is produced, the
            // enumeration ends, or the search is cancelled.
            Nullable<int> result = job.RunSearch(this, indexFinder);

            if (result.HasValue)
            {
                SelectedIndex = result.Value;
            }

            return result.HasValue;
        }

        #endregion

        #region ISaveable Members

        /// <summary>
        /// Only the All and Selection options are supported, and only after Initialize has created
        /// the output.
        /// </summary>
        public virtual bool CanSave(SaveOption saveOption)
        {
            switch (saveOption)
            {
                case SaveOption.All:
                case SaveOption.Selection:
                    return this.Output != null;
            }
            return false;
        }

        public virtual void Save(string target, SaveOption saveOption)
        {
            if (!CanSave(saveOption))
            {
                throw new InvalidOperationException("This tab does not support saving in this way.");
            }

            switch (saveOption)
            {
                case SaveOption.All:
                    this.Output.Save(target);
                    break;

                case SaveOption.Selection:
                    // The target is overwritten, not appended to, in UTF-8, with each selected
                    // entry written as one line of its ToString text.
                    using (StreamWriter sw = new StreamWriter(target, false, Encoding.UTF8))
                    {
                        foreach (UlsEntry entry in this.GetSelectedEntries())
                        {
                            sw.WriteLine(entry.ToString());
                        }
                    }
                    break;
            }
        }

        #endregion

        #region IHasSelectedUlsEntry Members

        public virtual bool CanGetSelectedUlsEntry
        {
            get { return true; }
        }

        /// <summary>
        /// Indexes the filtered output's collection, not the pump's full collection.
        /// </summary>
        public virtual UlsEntry SelectedUlsEntry
        {
            get
            {
                if (this.SelectedIndex == -1)
                    return null;
                return this.Output.EntryCollection[this.SelectedIndex];
            }
        }

        #endregion

        #region IHasMultipleSelection Members

        public virtual  bool CanGetSelectedMultipleEntries
        {
            get { return true; }
        }

        public virtual bool CanGetSelectionCount
        {
            get { return false; }
        }

        public virtual IEnumerable<UlsEntry> GetSelectedEntries()
        {
            foreach (int i in GetSelectedIndices())
            {
                if (Output.EntryCollection.Count == i)
                {
                    //When stopped on, it may happen that the event is received, but the particular index is nonexistent for the time being.
                    continue;
                }
                yield return this.Output.EntryCollection[i];
            }

        }

        #endregion

        #region IAutoFormatSupport Members

        public bool CanAutoFormatColumn(UlsColumn column)
        {
            return true;
        }

        /// <summary>
        /// Carries the state of one auto-format run: the column is set by AutoFormatColumn, Indices
        /// only if the user restricts the run to the selection, and Values by the DoWork handler.
        /// </summary>
        private class AutoFormatSupport
        {
            public UlsColumn Column;
            public string[] Values;
            public int[] Indices;
        }

        public void AutoFormatColumn(UlsColumn column)
        {
            BackgroundWorkerProgressForm progress = new BackgroundWorkerProgressForm();
            progress.Text = "Analyzing columns...";
            progress.CanCancel = true;
            progress.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(AutoFormatProgress_ProgressChanged);
            progress.DoWork += new EventHandler<DoWorkEventArgs>(AutoFormatProgress_DoWork);
            progress.RunWorkerCompleted += new EventHandler<RunWorkerCompletedEventArgs>(AutoFormatProgress_RunWorkerCompleted);

            AutoFormatSupport support = new AutoFormatSupport();
            support.Column = column;
            // The DoWork handler reads this object from e.Argument and the completion handler
            // reads it from RunState; both cast it to AutoFormatSupport.
            progress.RunState = support;

            // The choice is offered only for 2 to 999 selected items. Indices is sized by
            // SelectionCount and filled from GetSelectedIndices, so the two must agree in count.
            if (SelectionCount > 1 && SelectionCount < 1000)
            {
                DialogResult r = Utils.MessageBox(this, "You have more than one item selected. Do you want to only search the selected items for individual values? (Choosing No will analyze the full list).", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == DialogResult.Yes)
                {
                    support.Indices = new int[SelectionCount];
                    int count = 0;
                    foreach (int i in this.GetSelectedIndices())
                    {
                        support.Indices[count++] = i;
                    }
                }
            }
            // ShowDialog blocks until the worker has finished and the completion handler has added
            // its formats, so disposing the dialog afterwards is safe.
            progress.ShowDialog(this);
            progress.Dispose();
        }

        void AutoFormatProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorkerProgressForm progress = (BackgroundWorkerProgressForm)sender;
            AutoFormatSupport support = (AutoFormatSupport)progress.RunState;

            int count = 0;
            // For example, 40 distinct values give 40 formats, while 101 collected values are
            // capped at 100.
            int limit = Math.Min(IndividualLimit, support.Values.Length);

            DialogResult overflowResult = DialogResult.Yes;
            if (support.Values.Length > IndividualLimit)
            {
                overflowResult = Utils.MessageBox(progress, string.Format("There are too many individual items in the column to fully color it. Only the first  {0} distinct items will be colored.", IndividualLimit), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (overflowResult == DialogResult.No)
            {
                return;
            }

            // One format per palette colour, paired with distinct values in order. The loop ends
            // at the cap, with no values at once, or when the palette runs out, whichever is first.
            foreach (Color backColor in Utils.GetColors())
            {
                if (count == limit)
                {
                    break;
                }

                // A weighted brightness from 0 to 255 picks the text colour. Pure blue (0,0,255)
                // gives 255*71/1000 = 18, so white text; yellow (255,255,0) gives
                // (56610+180285)/1000 = 236, so black text.
                int l = (backColor.R * 222 + backColor.G * 707 + backColor.B * 71) / 1000;
                Color foreColor = l < 128 ? Color.White : Color.Black;
                FilterGroup filter = new FilterGroup();
                // Each format applies to cells of the column whose field equals one collected
                // value, through a single-filter group.
                filter.Add(new FieldFilter(support.Values[count], support.Column), Operand.And);

                UlsFormat format = new UlsFormat(support.Column, foreColor, backColor, filter);
                count++;

                m_transientFormatting.Add(format);
            }
            // Virtual hook so that subclasses can redraw after the transient formats change.
            this.TransientFormattingChanged();
        }

        protected virtual void TransientFormattingChanged()
        {
        }

        void AutoFormatProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            // Keys compare case-insensitively, so "Error" and "ERROR" count as one value and the
            // first spelling met is kept.
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            BackgroundWorkerProgressForm progress = (BackgroundWorkerProgressForm)sender;
            AutoFormatSupport support = (AutoFormatSupport)e.Argument;

            EntryCollection collection = Output.EntryCollection;

            // Runs on the worker thread and indexes the live output collection, either over every
            // entry or only over the chosen selection indices.
            int total = collection.Count;
            int lastProgress = 0;
            if (support.Indices != null)
            {
                total = support.Indices.Length;
            }

            for (int i = 0; i < total; i++)
            {
                int realIndex = i;
                if (support.Indices != null)
                {
                    realIndex = support.Indices[i];
                }

                UlsEntry entry = collection[realIndex];
                string key = entry.GetField(support.Column);
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, key);

                    int newCurrent = Environment.TickCount;
                    // Text updates about the distinct count are sent at most once a second,
                    // measured with TickCount.
                    if (newCurrent - lastProgress > 1000)
                    {
                        progress.ReportProgress(0, string.Format("Found {0} distinct item(s).", dic.Count));
                        lastProgress = newCurrent;
                    }

                    // Stops once 101 distinct values are found, so the completion step sees more
                    // than IndividualLimit and can warn.
                    if (dic.Count >= IndividualLimit + 1)
                    {
                        progress.ReportProgress(0, string.Format("Found the maximum number of distinct items ({0}), and search is terminated.", IndividualLimit));
                        break;
                    }

                }
                // Every 1000th entry reports a percentage, scaled by IndividualLimit, which is
                // 100. For example, i = 5000 of 20000 gives 25.
                if (i % 1000 == 0)
                {
                    long percent = i * IndividualLimit / total;
                    progress.ReportProgress((int)percent, null);
                }
            }

            support.Values = new string[dic.Count];
            dic.Keys.CopyTo(support.Values, 0);
        }

        private void AutoFormatProgress_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BackgroundWorkerProgressForm form = (BackgroundWorkerProgressForm)sender;
            // Text-only reports pass 0, which leaves the bar as it is, and numeric reports pass
            // null text, which leaves the message unchanged.
            if (e.ProgressPercentage != 0)
            {
                form.ProgressValue = e.ProgressPercentage;
            }
            string state = (string)e.UserState;
            if (!string.IsNullOrEmpty(state))
            {
                form.ProgressString = state;
            }
        }

        public void ClearAutoFormat()
        {
            this.TransientFormatting.Clear();
            this.TransientFormattingChanged();
        }

        #endregion

        #region IPumpOutputOwner Members

        public PumpOutput PumpOutput
        {
            get { return Output; }
        }

        #endregion

        #region IStatusBarUser Members

        public IStatusBar StatusBar
        {
            get { return m_statusBar; }
            set { m_statusBar = value; }
        }

        /// <summary>
        /// The buffer is cleared before the event fires, so handlers see the output already empty.
        /// </summary>
        internal void ClearOutputBuffer()
        {
            Output.ClearBuffer();
            FireClearingOutputBuffer();
        }

        private void FireClearingOutputBuffer()
        {
            if (ClearingOutputBuffer != null)
            {
                ClearingOutputBuffer(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Runs one index enumeration on the thread pool while a modal progress dialog is shown,
        /// and keeps the first index found unless the dialog is cancelled.
        /// </summary>
        class SearchOperation
        {
            private ProgressForm m_progressForm;
            private IEnumerator<int> m_indexEnumerator;
            private Nullable<int> m_result;
            private bool m_cancelled;

            internal SearchOperation()
            {
            }

            private IEnumerator<int> IndexEnumerator
            {
                get { return m_indexEnumerator; }
                set { m_indexEnumerator = value; }
            }

            internal int ResultIndex
            {
                // Throws if no entry was found, because Nullable.Value has nothing to return;
                // check FoundEntry first.
                get { return m_result.Value; }
            }

            internal bool FoundEntry
            {
                get { return m_result.HasValue; }
            }

            /// <summary>
            /// Called during the enumeration: once Cancel has fired it returns false; otherwise it
            /// sets the bar to percent times 100 (0.42 becomes 42) and returns true.
            /// </summary>
            internal bool ProgressCallback(double percent)
            {
                if (m_cancelled)
                {
                    return false;
                }

                if (m_progressForm != null)
                {
                    this.m_progressForm.SetProgressValue((int)(percent * 100));
                }
                return true;
            }

            internal Nullable<int> RunSearch(IWin32Window parent, IEnumerator<int> indexEnumerator)
            {
                this.IndexEnumerator = indexEnumerator;
                using (m_progressForm = new ProgressForm())
                {
                    // The job is queued before the dialog opens. If it has already finished or
                    // been cancelled by then, the dialog is skipped, and otherwise End closes it.
                    ThreadPool.QueueUserWorkItem(SearchJob);
                    this.m_progressForm.Cancel += new EventHandler(ProgressForm_Cancel);
                    if (!m_cancelled && !m_result.HasValue)
                    {
                        this.m_progressForm.Text = "Searching...";
                        this.m_progressForm.ShowDialog(parent);
                    }
                    if (m_cancelled)
                    {
                        // A cancelled search returns null even if an index was found before the
                        // cancel.
                        return null;
                    }
                    return m_result;
                }
            }

            private void ProgressForm_Cancel(object sender, EventArgs e)
            {
                m_cancelled = true;
            }

            /// <summary>
            /// Takes only the first index the enumerator yields; an empty enumeration leaves the
            /// result null, and End is called in both cases.
            /// </summary>
            private void SearchJob(object o)
            {
                if (IndexEnumerator.MoveNext())
                {
                    m_result = IndexEnumerator.Current;
                }
                this.m_progressForm.End();
            }
        }
        #endregion
    }
}
