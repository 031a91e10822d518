using System.Windows.Forms;

namespace UlsGump
{
    // Used by the tray icon (and possibly some custom parsers).
    // reuses the same menu that is used when right-clicking the parser.
    public interface IContextMenuProvider
    {
        /// <summary>
        /// The sender identifies who is asking, so one menu can serve several callers.
        /// </summary>
        ContextMenuStrip GetContextMenu(object sender);
    }
}
