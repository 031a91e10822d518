using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// A debugging input that delivers nothing and is done as soon as it starts.
    /// </summary>
    public class NullPump : PumpInput
    {
        public override string ShortName
        {
            get { return "Null Pump"; }
        }

        public override PumpInput[] Setup(IWin32Window win)
        {
            return new PumpInput[] { this };
        }

        public override void Start()
        {
            IsDone = true;
        }
    }
}
