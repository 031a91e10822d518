using System;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Gives add-ins, pages and notifications access to the main form. It can stand as a dialog
    /// owner, and it forwards the few main form members they need.
    /// </summary>
    public class MainFormWrapper : IWin32Window
    {
        private MainForm m_mainForm;

        public MainForm RealMainForm
        {
            get { return m_mainForm; }
            set { m_mainForm = value; }
        }

        public LiveUlsEntriesPage CurrentPumpGump
        {
            get { return m_mainForm.CurrentPumpGump; }
        }

        public ContextMenuStrip UlsEntryListContextMenu
        {
            get { return m_mainForm.UlsEntryListContextMenu; }
        }

        public void ActivateGump(GumpPage page)
        {
            m_mainForm.ActivateGump(page);
        }

        /// <summary>
        /// Shows a balloon tip on the main form's tray icon. It may be called from any thread; the
        /// call is posted to the UI thread without waiting for it.
        /// </summary>
        public void ShowBaloon(int timeoutMs, string title, string text, ToolTipIcon icon)
        {
            MethodInvoker show = delegate()
            {
                // No notification in the tag, so a click on this balloon opens the notification
                // list (MainForm.ActivateNotificationList).
                m_mainForm.notifyIcon.Tag = null;
                m_mainForm.notifyIcon.ShowBalloonTip(timeoutMs, title, text, icon);
            };

            if (m_mainForm.InvokeRequired)
            {
                m_mainForm.BeginInvoke(show);
            }
            else
            {
                show();
            }
        }

        #region IWin32Window Members

        public IntPtr Handle
        {
            get { return m_mainForm.Handle; }
        }

        #endregion
    }
}
