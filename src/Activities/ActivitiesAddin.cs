using UlsGump.Addin;
using UlsGump.Plugin.Control;

namespace UlsGump.Activities
{
    /// <summary>
    /// The built-in add-in that Program.Main registers by type name.
    /// </summary>
    [AddinClass("Activities Addin")]
    class ActivitiesAddin : AddinComponent
    {
    }
}
