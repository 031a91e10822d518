/*
 * Copy contract, with CanCopy reporting whether Copy is available.
 */
namespace UlsGump
{
    interface IClipboard
    {
        bool CanCopy {
            get;
        }
        void Copy();
    }
}
