/*
 * Exposes an object's PumpOutput as a read-only property, with no setter to replace it.
 */
namespace UlsGump
{
    public interface IPumpOutputOwner
    {
        PumpOutput PumpOutput {
            get;
        }
    }
}
