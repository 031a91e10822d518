/*
 * Event argument types for inputs. One carries a batch of entries together with the input that
 * produced it, and Pump files the entries under that input. The other carries an exception that is
 * assigned after construction.
 */
using System;
using System.Collections.Generic;

namespace UlsGump
{
    public class UlsEntriesReadyEventArgs : EventArgs
    {
        public PumpInput Pump;
        public IEnumerable<UlsEntry> Entries;

        public UlsEntriesReadyEventArgs(PumpInput pump, IEnumerable<UlsEntry> entries)
        {
            this.Pump = pump;
            this.Entries = entries;
        }
    }

    public class PumpInputErrorEventArgs : EventArgs
    {
        public Exception Exception;

        public PumpInputErrorEventArgs()
        {
        }
    }
}
