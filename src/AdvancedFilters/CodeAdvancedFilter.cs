using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace UlsGump.AdvancedFilters
{
    /// <summary>
    /// Runs C# source typed by the user. The source must hold a public class implementing
    /// IUserAdvancedFilter; for each entry the filter yields what that class's GetEntries returns:
    /// nothing for null, the entry for a UlsEntry, and each item of an enumerable.
    /// </summary>
    public class CodeAdvancedFilter : IAdvancedFilter
    {
        private string m_code;
        private Type m_filterType;
        private IUserAdvancedFilter m_userFilter;

        /// <summary>
        /// Compiles the code at once; compile errors throw an exception listing the compiler's
        /// messages.
        /// </summary>
        public CodeAdvancedFilter(string code)
        {
            m_code = code;

            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);

            CompilerResults results;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                results = provider.CompileAssemblyFromSource(parameters, code);
            }

            if (results.Errors.HasErrors)
            {
                StringBuilder sb = new StringBuilder("The filter code could not be compiled:");
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                    {
                        sb.AppendLine();
                        sb.AppendFormat("Line {0}, column {1}: {2} {3}", error.Line, error.Column, error.ErrorNumber, error.ErrorText);
                    }
                }
                throw new ArgumentException(sb.ToString());
            }

            foreach (Type type in results.CompiledAssembly.GetTypes())
            {
                if (typeof(IUserAdvancedFilter).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    m_filterType = type;
                    break;
                }
            }
            if (m_filterType == null)
            {
                throw new ArgumentException("The filter code has no class implementing IUserAdvancedFilter.");
            }

            Reset();
        }

        public string Code
        {
            get { return m_code; }
        }

        public IEnumerable<UlsEntry> GetNextEntries(UlsEntry entry)
        {
            object result = m_userFilter.GetEntries(entry);

            UlsEntry single = result as UlsEntry;
            if (single != null)
            {
                yield return single;
            }
            else if (result is IEnumerable)
            {
                foreach (UlsEntry e in (IEnumerable)result)
                {
                    yield return e;
                }
            }
        }

        /// <summary>
        /// Starts over with a new instance of the user's class, dropping any state it kept.
        /// </summary>
        public void Reset()
        {
            m_userFilter = (IUserAdvancedFilter)Activator.CreateInstance(m_filterType);
        }
    }
}
