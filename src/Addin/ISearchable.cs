/*
 * Search contract: CanFind reports support, and Find takes a filter and a direction hint and
 * returns a bool.
 */
using System.Windows.Forms;

namespace UlsGump.Addin
{
	public interface ISearchable
	{
		bool CanFind { get; }
		bool Find(FilterBase filter, SearchDirectionHint dir);
	}
}
