/*
 * User-supplied advanced filter that maps one UlsEntry to an untyped object result.
 */
using UlsGump;

namespace UlsGump.AdvancedFilters
{
	public interface IUserAdvancedFilter {
		object GetEntries(UlsEntry ulsEntry);
	}
}
