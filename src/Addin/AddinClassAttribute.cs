using System;

namespace UlsGump.Addin
{
    /// <summary>
    /// Marks a class as an add-in and gives the name it is registered under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AddinClassAttribute : Attribute
    {
        private string m_name;

        public AddinClassAttribute(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }
    }
}
