using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UlsGump
{
	/// <summary>
	/// This class is instanced once for each major column type. It basically functions as a pool of
	/// strings guaranteeing that each string in each column is the only copy of that unique string
	/// in the column. So if two entries each have the same value in the Thread column
	/// then each are actual references to the exact same string instance.
	/// </summary>
	public class ValueAtomizer
	{
		/// <summary>
		/// The hash-able type is a <see cref="StringFacade"/>. This attempts
		/// to avoid some memory association when lots of unique strings are being parsed in. Without
		/// this, the same string is being allocated upwards of three times.
		/// </summary>
		Dictionary<StringFacade, String> m_pool = new Dictionary<StringFacade, String>();
		/// <summary>
		/// This is the simple lock guy
		/// </summary>
		object m_lock = new object();

		/// <summary>
		/// Public interface to the atomization. Given the specified string, this will add the
		/// unique <i>value</i> of the string as a reference, if it isn't already in this
		/// dictionary, to the offical token. Since a <see cref="StringFacade"/> is used, this
		/// works for substrings, which also avoids memory allocation.
		/// </summary>
		/// <param name="st">It is assumed that this is not at an EOL</param>
		/// <returns></returns>
		public string Atomize(StringFacade st)
		{
			// An empty value skips the pool entirely, so no zero-length key is ever stored.
			if (st.Length == 0)
				return string.Empty;

			string ret;
			// The lookup and the Add run under one lock, as in the string overload below.
			lock (m_lock)
			{
				if(!m_pool.TryGetValue(st, out ret))
				{
					// The facade is only turned into a real string on a miss, so a value already
					// pooled costs no allocation.
					ret = st.ToString();
					m_pool.Add(st.GetMemoryOptimized(), ret);
				}
			}

			return ret;
		}

		public string Atomize(string val)
		{
			// Null and empty are returned as given rather than pooled.
			if (string.IsNullOrEmpty(val))
				return val;

			string ret;
			StringPart part = new StringPart(val);
			lock (m_lock)
			{
				// First caller wins: the instance passed in becomes the pooled one and later equal
				// values return it.
				if (!m_pool.TryGetValue(part, out ret))
				{
					m_pool.Add(part, val);
					ret = val;
				}
			}
			return ret;
		}

		/// <summary>
		/// Copies the pooled values under the lock so callers get an array they can walk without
		/// holding it.
		/// </summary>
		public string[] CreateSnapshot()
		{
			// The array is sized under the lock, so no value added meanwhile can overflow it.
			string[] vals;
			lock (m_lock)
			{
				vals = new string[m_pool.Values.Count];
				m_pool.Values.CopyTo(vals, 0);
			}
			return vals;
		}

		/// <summary>
		/// Builds a textbox autocomplete source from every distinct value seen in this column.
		/// </summary>
		public AutoCompleteStringCollection CreateAutoComplete()
		{
			var ret = new AutoCompleteStringCollection();
			ret.AddRange(CreateSnapshot());
			return ret;
		}
	}
}
