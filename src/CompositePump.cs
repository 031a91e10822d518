using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Provides a composite pump that will pump from several other pumps.
    /// </summary>
    public class CompositePump : PumpInput, IEnumerable<PumpInput>
    {
        /// <summary>
        /// Gets the pump inputs.
        /// </summary>
        public List<PumpInput> PumpInputs = new List<PumpInput>();
        /// <summary>
        /// These events are raised again with the composite as sender, so listeners cannot tell
        /// which child fired.
        /// </summary>
        public override event UlsEntriesReady UlsEntriesReady;
        public override event PumpInputError PumpInputError;
        public override event EventHandler StateChanged;

        /// <summary>
        /// Adds a new pump to the collection.
        /// </summary>
        /// <param name="input">The pump to add.</param>
        public void Add(PumpInput input)
        {
            if (input == null)
                return;

            // A child gets the composite's Pump at the time it is added. After Pump changes,
            // UpdateChildInputs must be called to pass it down again.
            input.Pump = Pump;

            PumpInputs.Add(input);

            input.UlsEntriesReady += OnUlsEntriesReady;
            input.PumpInputError += OnPumpInputError;
            input.StateChanged += OnStateChanged;
        }
        /// <summary>
        /// Adds several inputs to the collection.
        /// </summary>
        /// <param name="inputs">Inputs to add.</param>
        public void AddRange(IEnumerable<PumpInput> inputs)
        {
            foreach (PumpInput input in inputs)
                Add(input);
        }
        /// <summary>
        /// Clears all sub-pumps from collection.
        /// </summary>
        public void Clear()
        {
            // Only the event hooks and the list are cleared here. The children are not stopped or
            // disposed.
            foreach (PumpInput pi in PumpInputs)
            {
                // We want to clean up after ourselves so lets remove any of our event hooks that we are using for our internal purposes
                pi.StateChanged -= OnStateChanged;
                pi.PumpInputError -= OnPumpInputError;
                pi.UlsEntriesReady -= OnUlsEntriesReady;
            }

            PumpInputs.Clear();
        }

        /// <summary>
        /// Called when a state changes in a child input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnStateChanged(object sender, EventArgs e)
        {
            if (StateChanged != null)
                StateChanged(this, e);
        }
        /// <summary>
        /// Called when some child input buggers with an error.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnPumpInputError(object sender, PumpInputErrorEventArgs e)
        {
            if (PumpInputError != null)
                PumpInputError(this, e);
        }

        /// <summary>
        /// Called when some child input has comjured up some entries.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnUlsEntriesReady(object sender, UlsEntriesReadyEventArgs e)
        {
            if (UlsEntriesReady != null)
                UlsEntriesReady(this, e);
        }

        /// <summary>
        /// Called to set up the pump absed on the current state.
        /// 
        /// Used when creating new inputs of this type.
        /// </summary>
        public override PumpInput[] Setup(IWin32Window win)
        {
            bool keepGoing = true;
            // I want to return one configuration for each input that was shown in the UI and when I have done that also append these inputs to our Composite
            List<PumpInput> resultInputs = new List<PumpInput>();
            // All child inputs should set up now so we can add them to our collection
            for (int i = 0; i < PumpInputs.Count && keepGoing != false; i++)
            {
                PumpInput[] foundInputs = PumpInputs[i].Setup(win);

                if (foundInputs != null)
                    resultInputs.AddRange(foundInputs);
                else
                    // Well this input needs to be removed
                    keepGoing = false;
            }

            // Make sure our own list reflects the desired state
            PumpInputs = resultInputs;

            // A null result tells the caller to discard this composite, even if earlier children
            // were set up.
            if (!keepGoing)
                return null;

            return new PumpInput[] { this };
        }

        /// <summary>
        /// Called when the pump is about to be used.
        /// </summary>
        /// <param name="win">Parent window.</param>
        /// <param name="showUi">True if state should query needed information from user using a UI.</param>
        /// <returns>True if state is ready to run, false if it failed (like user abort).</returns>
        public override bool Prepare(IWin32Window win, bool showUi)
        {
            bool success = true;

            // The &= does not short-circuit, so every child is still prepared after one fails, and
            // the result is true only if all succeed.
            for (int i = 0; i < PumpInputs.Count; i++)
            {
                // Every input gets prepared, even after one has failed
                success &= PumpInputs[i].Prepare(win, showUi);
            }

            return success;
        }

        /// <summary>
        /// Called when it is time to start this pump.
        /// </summary>
        public override void Start()
        {
            foreach (PumpInput pump in PumpInputs)
                pump.Start();
        }
        /// <summary>
        /// Called when it is time to stop this pump.
        /// </summary>
        public override void Stop()
        {
            foreach (PumpInput pump in PumpInputs)
                pump.Stop();
        }
        /// <summary>
        /// Gets a string suitable for telling user a short description about this input.
        /// </summary>
        public override string ShortName
        {
            get
            {
                if (PumpInputs.Count == 0)
                    return null;


                string res = PumpInputs[0].ShortName;

                for (int i = 1; i < PumpInputs.Count; i++)
                    res += "; " + PumpInputs[i].ShortName;

                return res;


            }
        }
        /// <summary>
        /// Gets alonger description than <see cref="ShortName"/> about this input.
        /// </summary>
        public override string LongName
        {
            get
            {
                if (PumpInputs.Count == 0)
                    return null;

                string res = PumpInputs[0].LongName;

                for (int i = 1; i < PumpInputs.Count; i++)
                    res += "; " + PumpInputs[i].LongName;

                return res;

            }
        }

        public override Predictability IsEntryCountPredictable
        {
            get
            {
                // An empty composite reports No. Otherwise the result is the lowest value among
                // the children, which relies on Predictability's numeric order.
                if (PumpInputs.Count == 0)
                    return Predictability.No;

                Predictability res = PumpInputs[0].IsEntryCountPredictable;

                for (int i = 1; i < PumpInputs.Count; i++)
                {
                    if (res > PumpInputs[i].IsEntryCountPredictable)
                        res = PumpInputs[i].IsEntryCountPredictable;
                }

                return res;
            }
        }
        public override int PredictedCount
        {
            get
            {
                int res = 0;

                foreach (PumpInput input in PumpInputs)
                {
                    // This is a plain sum. If no child can predict its count, the total does not
                    // mean anything.
                    res += input.PredictedCount;
                }

                return res;
            }
        }

        public override bool IsDone
        {
            get
            {
                // All children must be done. An empty composite counts as done.
                bool res = true;

                foreach (PumpInput input in PumpInputs)
                    res &= input.IsDone;

                return res;
            }
        }


        #region IEnumerable<PumpInput> Members

        public IEnumerator<PumpInput> GetEnumerator()
        {
            return ((IEnumerable<PumpInput>)PumpInputs).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)PumpInputs).GetEnumerator();
        }

        #endregion

        public PumpInput this[int i]
        {
            get
            {
                return PumpInputs[i];
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // All items should be disposed as we don't much like potential leaks
            foreach (PumpInput input in PumpInputs)
                input.Dispose();

            // But also clear the list to make sure no leftovers are hanging around (also remove our hooks from them)
            Clear();
        }


        /// <summary>
        /// Updates the Pump assocoiated with each child input.
        /// </summary>
        internal void UpdateChildInputs()
        {
            foreach (PumpInput input in PumpInputs)
            {
                // Recurs if child is another CompositePump
                if (input is CompositePump)
                {
                    input.Pump = Pump;
                    ((CompositePump)input).UpdateChildInputs();
                }
                else
                    input.Pump = Pump;
            }
        }


    }
}
