/*
 * Event arguments that carry one PumpInput, set through the internal constructor and read-only for
 * handlers.
 */
using System;

namespace UlsGump.Addin
{
    public class PumpInputEventArgs : EventArgs
    {
        private PumpInput m_pumpInput;
        internal PumpInputEventArgs(PumpInput pumpInput)
        {
            m_pumpInput = pumpInput;
        }

        public PumpInput PumpInput
        {
            get
            {
                return m_pumpInput;
            }
        }
    }
}
