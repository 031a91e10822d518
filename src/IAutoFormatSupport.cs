/*
 * Toolbar auto-format support: a check and an apply step for each column, plus a clear that
 * removes all auto-formatting.
 */
using UlsGump.Column;

namespace UlsGump
{
    // support for toolbar buttons
	interface IAutoFormatSupport
	{
        bool CanAutoFormatColumn(UlsColumn column);
        void AutoFormatColumn(UlsColumn column);
        void ClearAutoFormat();
	}
}
