using System;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// Runs calls on a control's UI thread without making the caller wait (BeginInvoke), so a
    /// worker thread never blocks on a busy UI. A call made once the control is gone (disposed,
    /// or with no window handle to marshal through) is dropped.
    /// </summary>
    public class AsyncUICall
    {
        private Control m_control;

        public AsyncUICall(Control control)
        {
            m_control = control;
        }

        public void Invoke(Delegate method, params object[] args)
        {
            if (m_control.IsDisposed || m_control.Disposing)
            {
                return;
            }

            try
            {
                // BeginInvoke marshals through the control or, while the control itself has no
                // handle yet, through the nearest parent that has one.
                m_control.BeginInvoke(method, args);
            }
            catch (InvalidOperationException)
            {
                // No handle anywhere up the parent chain, or it was destroyed just now.
            }
        }
    }
}
