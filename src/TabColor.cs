using System.Drawing;

namespace UlsGump
{
    /// <summary>
    /// Colours of a page's tab. A null colour means the tab is drawn in the page's own colour.
    /// Two TabColors are equal when both colours are.
    /// </summary>
    public struct TabColor
    {
        private Color? m_backColor;
        private Color? m_foreColor;

        public TabColor(Color? backColor, Color? foreColor)
        {
            m_backColor = backColor;
            m_foreColor = foreColor;
        }

        public Color? BackColor
        {
            get { return m_backColor; }
        }

        public Color? ForeColor
        {
            get { return m_foreColor; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is TabColor))
                return false;
            TabColor other = (TabColor)obj;
            return m_backColor == other.m_backColor && m_foreColor == other.m_foreColor;
        }

        public override int GetHashCode()
        {
            return m_backColor.GetHashCode() ^ (m_foreColor.GetHashCode() * 31);
        }

        public static bool operator ==(TabColor a, TabColor b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(TabColor a, TabColor b)
        {
            return !a.Equals(b);
        }
    }
}
