using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// A source of entries for a Pump. An input reads on its own thread and hands its entries on
    /// in batches through UlsEntriesReady; the receiver consumes each batch before the event
    /// returns.
    /// </summary>
    /// <remarks>
    /// Start must return without delivering: Pump.Initialize calls it before the pump is started,
    /// and a batch signalled from inside Start would wait for that forever.
    /// </remarks>
    public abstract class PumpInput : PumpAttachment, IDisposable
    {
        private bool m_isDone;

        // Virtual field-like events: a subclass that overrides one (CompositePump) raises its own
        // copy, so the helpers below only reach subscribers of inputs that do not override.
        public virtual event UlsEntriesReady UlsEntriesReady;
        public virtual event PumpInputError PumpInputError;
        public virtual event EventHandler StateChanged;

        /// <summary>
        /// Shows the input's setup UI on the UI thread and returns the inputs to open, or null when
        /// the user cancelled.
        /// </summary>
        public abstract PumpInput[] Setup(IWin32Window win);

        /// <summary>
        /// Called before the input is used. Returning false aborts opening it.
        /// </summary>
        public virtual bool Prepare(IWin32Window win, bool showUi)
        {
            return true;
        }

        public abstract void Start();

        /// <summary>
        /// Asks the reading to end. Pump calls Stop and then Dispose when it shuts down.
        /// </summary>
        public virtual void Stop()
        {
        }

        public abstract string ShortName { get; }

        public virtual string LongName
        {
            get { return ShortName; }
        }

        /// <summary>
        /// Yes when PredictedCount is a usable estimate of the entries this input will deliver.
        /// </summary>
        public virtual Predictability IsEntryCountPredictable
        {
            get { return Predictability.No; }
        }

        public virtual int PredictedCount
        {
            get { return 0; }
        }

        /// <summary>
        /// True once the input has delivered everything it will. A change raises StateChanged.
        /// </summary>
        public virtual bool IsDone
        {
            get { return m_isDone; }
            protected set
            {
                if (m_isDone != value)
                {
                    m_isDone = value;

                    EventHandler handler = StateChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Hands a batch on, on the calling (reading) thread. args.Pump is this input, so the pump
        /// keeps this input's entries in their own queue even when a composite forwards them.
        /// </summary>
        protected void SignalUlsEntriesRead(IEnumerable<UlsEntry> entries)
        {
            UlsEntriesReady handler = UlsEntriesReady;
            if (handler != null)
            {
                handler(this, new UlsEntriesReadyEventArgs(this, entries));
            }
        }

        protected void FireError(Exception ex)
        {
            PumpInputError handler = PumpInputError;
            if (handler != null)
            {
                PumpInputErrorEventArgs args = new PumpInputErrorEventArgs();
                args.Exception = ex;
                handler(this, args);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses release their files and timers here and call the base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
