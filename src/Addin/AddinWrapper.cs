using System;
using System.Xml;

namespace UlsGump.Addin
{
    /// <summary>
    /// One registered add-in: where its type lives, and whether it is on. Enabled is only a flag,
    /// set by whoever loaded the add-in and written to the settings so the next start loads it.
    /// </summary>
    class AddinWrapper
    {
        private string m_name;
        private string m_assemblyName;
        private string m_typeName;
        private bool m_enabled;
        private AddinManager m_addinManager;

        internal AddinWrapper(string name, string assemblyPath, string typeName)
        {
            m_name = name;
            m_assemblyName = assemblyPath;
            m_typeName = typeName;
        }

        internal string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// The path of the assembly file holding the add-in type.
        /// </summary>
        internal string AssemblyName
        {
            get { return m_assemblyName; }
        }

        internal bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        internal AddinManager AddinManager
        {
            set { m_addinManager = value; }
        }

        /// <summary>
        /// Creates the add-in type from its assembly and attaches it to the manager's Gumplication.
        /// Each call creates and attaches a new instance.
        /// </summary>
        internal void Load()
        {
            Gumplication gumplication = m_addinManager.Gumplication;
            // Throws AddinLoadErrorException itself when the assembly cannot be loaded.
            AssemblyWrapper assembly = gumplication.AssemblyManager.GetAssembly(m_assemblyName);

            try
            {
                Type type = assembly.Assembly.GetType(m_typeName, true);
                IAddin addin = (IAddin)Activator.CreateInstance(type);
                addin.Attach(gumplication);
            }
            catch (Exception e)
            {
                throw new AddinLoadErrorException(string.Format("Could not load addin {0} ({1}).", m_name, m_typeName), e);
            }
        }

        /// <summary>
        /// Writes the attributes that AddinManager.Load reads back.
        /// </summary>
        internal void Save(XmlElement element)
        {
            element.SetAttribute("Name", m_name);
            element.SetAttribute("TypeName", m_typeName);
            element.SetAttribute("Assembly", m_assemblyName);
            element.SetAttribute("Enabled", m_enabled.ToString());
        }
    }
}
