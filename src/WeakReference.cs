/*
 * A typed WeakReference whose Target casts to T and returns null once the object is collected.
 */
using System;

namespace UlsGump
{
    class WeakReference<T> : System.WeakReference where T : class
    {
        internal WeakReference(T t) : base(t) { }

        internal new T Target
        {
            get { return (T)base.Target; }
            set { base.Target = value; }
        }
    }
}
