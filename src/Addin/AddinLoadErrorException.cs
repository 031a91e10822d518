using System;

namespace UlsGump.Addin
{
    /// <summary>
    /// An add-in or its assembly could not be loaded; the cause is the inner exception.
    /// </summary>
    class AddinLoadErrorException : Exception
    {
        internal AddinLoadErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
