/*
 * Provides one shared UTF-8 UlsEncoding, created on first use with double-checked locking, and the
 * UTF-8 byte counts of the BOM, "...", "*" and a space: 3, 3, 1 and 1. Clone gives a separate
 * instance that copies IsZip.
 */
using System.Text;

namespace UlsGump.Encodings
{
  public sealed class UlsUTF8Encoding : UlsEncoding
  {
    UlsUTF8Encoding() : base()
    {
      m_encoding = Encoding.UTF8;
    }

    static object m_lock = new object();
    static UlsUTF8Encoding m_instance;

    public static UlsUTF8Encoding Instance
    {
      get
      {
        if( m_instance == null )
        {
          lock( m_lock )
            if( m_instance == null )
              m_instance = new UlsUTF8Encoding();
        }

        return m_instance;
      }
    }

    public override int BOMByteLength
    {
      get { return Encoding.UTF8.GetPreamble().Length; }
    }

    public override int DotDotDotByteLength
    {
      get { return Encoding.UTF8.GetBytes( "..." ).Length; }
    }

    public override int AsteriskByteLength
    {
      get { return Encoding.UTF8.GetBytes( "*" ).Length; }
    }

    public override int WhiteSpaceByteLength
    {
      get { return Encoding.UTF8.GetBytes( " " ).Length; }
    }

    public override UlsEncoding Clone()
    {
      return new UlsUTF8Encoding() { IsZip = this.IsZip, };
    }
  }
}
