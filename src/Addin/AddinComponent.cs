using System.ComponentModel;
using UlsGump.Addin;

namespace UlsGump.Plugin.Control
{
    /// <summary>
    /// Base for add-ins built as components: keeps the application they are attached to.
    /// </summary>
    public class AddinComponent : Component, IAddin
    {
        private Gumplication m_gumplication;

        protected Gumplication Gumplication
        {
            get { return m_gumplication; }
        }

        public virtual void Attach(Gumplication application)
        {
            m_gumplication = application;
        }
    }
}
