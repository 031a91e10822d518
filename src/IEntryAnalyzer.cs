using System.Windows.Forms;

namespace UlsGump
{
    // used by the pumpmon detail area
    public interface IEntryAnalyzer
    {
        // created once, Fill is called when selected pumpmon entry changes
        Control CreateControl();
        /// <summary>
        /// Display name of the analyzer.
        /// </summary>
        string GetName();
        /// <summary>
        /// Fills the control that CreateControl made once, using the given formatting.
        /// </summary>
        bool Fill(Control ctrl, UlsEntry entry, UlsFormatCollection formatting);
    }
}
