/*
 * Gives an object a settable IAdvancedFilter slot, so a filter can be assigned or replaced.
 */
using UlsGump.Column;
namespace UlsGump {
	interface IHasAdvancedFilter {
		IAdvancedFilter AdvancedFilter { get; set;}
	}
}
