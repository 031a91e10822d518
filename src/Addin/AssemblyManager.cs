/*
 * Keeps one AssemblyWrapper per loaded assembly and hands them out by file path. GetAssembly first
 * scans the wrappers it already holds, comparing each wrapper's Assembly.Location with the
 * requested name while ignoring case. Only on a miss does it load the file with Assembly.LoadFrom,
 * wrap it and append it through Add. GetTypesByAttribute flattens every wrapper's attributed types
 * into one lazy sequence, in the order the wrappers were added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UlsGump.Addin
{
    class AssemblyManager : IEnumerable<AssemblyWrapper>
    {
        private Gumplication m_gumplication;

        private List<AssemblyWrapper> m_list = new List<AssemblyWrapper>();

        public AssemblyManager(Gumplication gumplication)
        {
            this.m_gumplication = gumplication;
        }

        private Gumplication Gumplication
        {
            get
            {
                return this.m_gumplication;
            }
            set
            {
                this.m_gumplication = value;
            }
        }

        /// <summary>
        /// Yields lazily over m_list. Calling GetAssembly for a new assembly, or calling Add, while
        /// this sequence is still being consumed makes the List enumerator throw
        /// InvalidOperationException.
        /// </summary>
        private IEnumerable<TypeAttributePair<T>> GetTypesByAttribute<T>()
            where T : Attribute
        {
            foreach (AssemblyWrapper assembly in this)
            {
                foreach (TypeAttributePair<T> pair in assembly.GetTypesByAttribute<T>())
                {
                    yield return pair;
                }
            }
        }

        #region IEnumerable<AssemblyWrapper> Members

        public IEnumerator<AssemblyWrapper> GetEnumerator()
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

        internal AssemblyWrapper GetAssembly(string assemblyName)
        {
            foreach (AssemblyWrapper wrapper in this)
            {
                if (wrapper.Assembly.Location.Equals(assemblyName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return wrapper;
                }
            }
            
            Assembly nativeAssembly;
            // Any exception from LoadFrom is wrapped in AddinLoadErrorException, with the cause as
            // the inner exception. Nothing is added to the list when loading fails.
            try
            {
                nativeAssembly = Assembly.LoadFrom(assemblyName);
            }
            catch (Exception e)
            {
                throw new AddinLoadErrorException(string.Format("Could not load Assembly {0}.", assemblyName), e);
            }

            AssemblyWrapper newWrapper = new AssemblyWrapper(nativeAssembly);
            this.Add(newWrapper);
            return newWrapper;
        }

        public void Add(AssemblyWrapper wrapper)
        {
            m_list.Add(wrapper);
        }
    }
}
