using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Reads ULS lines from the clipboard's text, for example rows copied from a tab. The text is
    /// taken in Setup, on the UI thread the clipboard needs; the entries are delivered from a
    /// worker thread.
    /// </summary>
    public class ClipboardPump : PumpInput
    {
        private string m_text;
        private volatile bool m_stop;

        public override string ShortName
        {
            get { return "Clipboard"; }
        }

        public override PumpInput[] Setup(IWin32Window win)
        {
            m_text = Clipboard.GetText();
            return new PumpInput[] { this };
        }

        public override void Start()
        {
            Thread thread = new Thread(new ThreadStart(ReadText));
            thread.Name = "ClipboardPump";
            thread.IsBackground = true;
            thread.Start();
        }

        public override void Stop()
        {
            m_stop = true;
            base.Stop();
        }

        private void ReadText()
        {
            try
            {
                FilePump.ReadEntries(new StringReader(m_text ?? string.Empty), string.Empty, SignalUlsEntriesRead, delegate { return m_stop; });
            }
            catch (Exception ex)
            {
                FireError(ex);
            }
            IsDone = true;
        }
    }
}
