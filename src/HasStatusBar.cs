/*
 * Status bar abstraction: an IStatusBarUser holds a settable IStatusBar and reports position,
 * progress, page statistics, file name, status and extra info through it.
 */
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// The bar is settable, so it can be assigned or swapped after the user object exists.
    /// </summary>
    public interface IStatusBarUser
    {
        IStatusBar StatusBar {
            get;
            set;
        }
    }

    public interface IStatusBar
    {
        void SetCurrentPosition(string value);
        void SetProgressBarVisibility(bool visible);
        void SetProgressBarValue(int value);
        void SetPageStatistics(string message);
        void SetFileName(string message);
        void SetStatus(string message);
        void SetExtraInfo(string message);
    }
}
