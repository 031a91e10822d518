/*
 * Holds context-menu providers that Register adds and UnRegister removes, both under one lock; a
 * provider registered twice is stored twice, and UnRegister drops one occurrence.
 */
using System.Collections.Generic;

namespace UlsGump
{
  class ContextMenuManager
  {
    List<IContextMenuProvider> m_list = new List<IContextMenuProvider>();
    object m_lock = new object();

    public ContextMenuManager()
    {
    }

    public void Register( IContextMenuProvider provider )
    {
      lock( m_lock )
      {
        m_list.Add( provider );
      }
    }

    public void UnRegister( IContextMenuProvider provider )
    {
      lock( m_lock )
      {
        m_list.Remove( provider );
      }
    }
  }
}
