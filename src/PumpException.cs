/*
 * Exception type with the four usual constructors, each passing a message, inner exception or
 * serialization data to Exception; the protected one lets this Serializable type be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace UlsGump
{
  [Serializable]
  public class PumpException : Exception
  {
    public PumpException()
    {
    }

    public PumpException( string message )
      : base( message )
    {
    }

    public PumpException( string message, Exception inner )
      : base( message, inner )
    {
    }

    protected PumpException( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
    }
  }
}
