/*
 * Holds one pump reference behind a virtual property subclasses can override.
 */
using System.Windows.Forms;

namespace UlsGump
{
    public class PumpAttachment
    {
        private Pump m_pump;

        public virtual Pump Pump
        {
            get { return m_pump; }
            set { m_pump = value; }
        }
    }
}
