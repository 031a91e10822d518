using System;

namespace UlsGump.Addin
{
    /// <summary>
    /// A type together with the instance of attribute T that it carries.
    /// </summary>
    class TypeAttributePair<T> where T : Attribute
    {
        private Type m_type;
        private T m_attribute;

        internal TypeAttributePair(Type type, T attribute)
        {
            m_type = type;
            m_attribute = attribute;
        }

        internal Type Type
        {
            get { return m_type; }
        }

        internal T Attribute
        {
            get { return m_attribute; }
        }
    }
}
