using System;
using System.Xml;
using System.Windows.Forms;

namespace UlsGump
{
	/// <summary>
	/// This filter permits the observation of an unchanging variable - this overcomes
	/// the difficulties with a filter requiring builtup display data. So the trick is
	/// the <see cref="FilterBase.FilterChanged"/> event which allows the observer to be
	/// dynamically retargeted when the actual filter pointed to by this guy changes.
	/// </summary>
	public class FilterHolder : FilterBase
	{
		/// <summary>
		/// The holder is the stable object observers attach to; the filter inside can be swapped
		/// without re-subscribing.
		/// </summary>
		FilterBase m_filter;

		public FilterBase Filter
		{
			get { return m_filter; }
			set 
			{
				// Reference comparison, so assigning the same instance again fires no change
				// event.
				if (m_filter != value)
				{
					m_filter = value;
					if (m_filter != null)
						m_filter.Parent = this;
					FireFilterChanged();
				}
			}
		}

		public override bool Fits(UlsEntry entry)
		{
			// An empty holder lets every entry through.
			if (Filter == null)
				return true;
			return Filter.Fits(entry);
		}

		public override string XmlSerializationElement
		{
			// The holder is never persisted or cloned itself; only the filter it holds is.
			get { throw new InvalidOperationException(); }
		}

		public override void Save(XmlElement top)
		{
			throw new InvalidOperationException(); 
		}

		public override void Load(XmlElement top)
		{
			throw new InvalidOperationException(); 
		}

		public override FilterBase InternalClone()
		{
			throw new InvalidOperationException(); 
		}
		public override Boolean IsEmpty
		{
			get {
					// Counts as empty when nothing is held or the held filter is empty.
					return (Filter == null) || (Filter.IsEmpty);
			}
		}
	}
}
