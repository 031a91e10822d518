/*
 * Zoom contract: CanZoom reports support, and ZoomFactor is a settable double scale.
 */
namespace UlsGump
{
    public interface IZoomable
    {
        bool CanZoom {
            get;
        }
        double ZoomFactor {
            get;
            set;
        }
    }
}
