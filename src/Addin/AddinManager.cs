/*
 * Keeps the ordered list of addin wrappers for one Gumplication and moves it to and from the
 * "Addins" element of the application config. Load reads each "Addin" child into a wrapper, adds
 * it through Add, and loads the ones marked enabled. Save rewrites the element's children from the
 * current list. Add sets each wrapper's back-reference to this manager and keeps names unique
 * regardless of case; Count, the indexer and enumeration all read the same list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace UlsGump.Addin
{
  class AddinManager : IEnumerable<AddinWrapper>
  {
    Gumplication m_gumplication;
    List<AddinWrapper> m_list = new List<AddinWrapper>();

    #region Properties

    internal Gumplication Gumplication
    {
      get { return m_gumplication; }
    }

    internal int Count
    {
      get { return m_list.Count; }
    }

    #endregion

    #region Methods

    internal AddinManager( Gumplication gumplication )
    {
      m_gumplication = gumplication;
    }

    internal void Load()
    {
      XmlElement addinsElement = Gumplication.Config.ForceTopElement( "Addins" );
      XmlNodeList addinNodes = addinsElement.SelectNodes( "Addin" );

      // For notifying the user
      bool someLoadFailed = false;

      // Load addins and try to start up if enabled
      foreach( XmlElement e in addinNodes )
      {
        string name = e.GetAttribute( "Name" );
        string typeName = e.GetAttribute( "TypeName" );
        string path = e.GetAttribute( "Assembly" );
        // The attribute must equal bool.TrueString ("True") exactly, so "true" or a missing
        // attribute leaves the addin unloaded.
        bool enabled = e.GetAttribute( "Enabled" ) == bool.TrueString;

        // An entry missing any of the three attributes is skipped without a wrapper or a failure
        // message.
        if( !string.IsNullOrEmpty( name ) && !string.IsNullOrEmpty( typeName ) &&
          !string.IsNullOrEmpty( path ) )
        {
          AddinWrapper wrapper = new AddinWrapper( name, path, typeName );
          // Add throws ArgumentException for a name already present, and that exception leaves
          // Load before the later entries are read.
          this.Add( wrapper );

          if( enabled )
          {
            // Try load
            try
            {
              // Enabled is set only after Load returns. On any exception the wrapper stays in the
              // list but disabled, and one message box is shown after all entries are processed.
              wrapper.Load();
              wrapper.Enabled = true;
            }
            catch
            {
              someLoadFailed = true;
              wrapper.Enabled = false;
            }
          }
        }
      }

      if( someLoadFailed )
        MessageBox.Show( "Some addins could not be loaded. Go to Tools/Addin to see more information." );
    }

    internal void Save()
    {
      // Every child of the section is removed, not only Addin elements, so afterwards it holds
      // exactly one element per wrapper in list order.
      XmlElement addinsElement = Gumplication.Config.ForceTopElement( "Addins" );

      // Clear existing ones
      while( addinsElement.ChildNodes.Count > 0 )
        addinsElement.RemoveChild( addinsElement.ChildNodes[0] );

      // Append each addins
      foreach( AddinWrapper wrap in this )
      {
        XmlElement addinElement = addinsElement.OwnerDocument.CreateElement( "Addin" );
        wrap.Save( addinElement );

        addinsElement.AppendChild( addinElement );
      }
    }

    internal void Add( AddinWrapper wrapper )
    {
      // Names compare with InvariantCultureIgnoreCase, so "Foo" and "FOO" count as the same addin.
      if( Contains( wrapper.Name ) )
        throw new ArgumentException( "Addin by this name already exists" );

      wrapper.AddinManager = this;
      m_list.Add( wrapper );
    }

    internal void Remove( int index )
    {
      m_list.RemoveAt( index );
    }

    #endregion

    internal bool Contains( string name )
    {
      foreach( AddinWrapper wrap in this )
        if( wrap.Name.Equals( name, StringComparison.InvariantCultureIgnoreCase ) )
          return true;

      return false;
    }

    internal AddinWrapper this[int index]
    {
      get { return m_list[index]; }
    }

    #region IEnumerable<AddinWrapper> Members

    public IEnumerator<AddinWrapper> GetEnumerator()
    {
      return m_list.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }
}
