namespace UlsGump
{
    /// <summary>
    /// Holds strong references to the most recently read strings, so that the weakly held
    /// messages of the entries in view are not collected at once. When full, the oldest string is
    /// dropped. Thread-safe.
    /// </summary>
    class StringKeepaliveCache
    {
        // CircularArray keeps one slot free, so one more slot gives room for capacity strings.
        CircularArray<string> m_strings;
        object m_lock = new object();

        internal StringKeepaliveCache(int capacity)
        {
            m_strings = new CircularArray<string>(capacity + 1);
        }

        internal void Add(string value)
        {
            lock (m_lock)
            {
                if (m_strings.IsFull)
                {
                    m_strings.Pop();
                }
                m_strings.Add(value);
            }
        }
    }
}
