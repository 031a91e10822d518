using System;
using System.Collections.Generic;
using System.Reflection;

namespace UlsGump.Addin
{
    /// <summary>
    /// Wraps a loaded plug-in assembly and its enabled flag, and lets callers scan its types for a
    /// marker attribute.
    /// </summary>
    class AssemblyWrapper
    {
        private Assembly m_assembly;
        private bool m_enabled;

        internal AssemblyWrapper(Assembly assembly)
        {
            m_assembly = assembly;
        }

        internal System.Reflection.Assembly Assembly
        {
            get { return m_assembly; }
            set { m_assembly = value; }
        }
        /// <summary>
        /// Gets a list of types that implemented the requested attribute along with the attribute.
        /// </summary>
        /// <typeparam name="T">Attribute that the types must have custom attributes of</typeparam>
        /// <returns>
        /// A list of all types to be found in this assembly that have the requested attribute.
        /// </returns>
        internal IEnumerable<TypeAttributePair<T>> GetTypesByAttribute<T>() where T : Attribute
        {
            // GetTypes throws if any type in the assembly cannot be loaded, so one bad type aborts
            // the whole scan. The scan is lazy and runs only when the result is enumerated.
            foreach (Type type in Assembly.GetTypes())
            {
                // Types without the attribute give null here and are skipped. GetCustomAttribute
                // throws if a type carries more than one T.
                T attribute = (T)Attribute.GetCustomAttribute(type, typeof(T));

                if (attribute != null)
                {
                    yield return new TypeAttributePair<T>(type, attribute);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating if this plugin is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
