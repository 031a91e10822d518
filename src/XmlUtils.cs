/*
 * Returns top's first child selected by tag as an XPath, appending a new empty element of that
 * name when nothing matches.
 */
using System.Xml;

namespace UlsGump
{
    static class XmlUtils
    {
        internal static XmlElement ForceElement(XmlElement top, string tag)
        {
            XmlElement element = (XmlElement)(top.SelectSingleNode(tag));
            if (element == null)
            {
                element = top.OwnerDocument.CreateElement(tag);
                top.AppendChild(element);
            }
            return element;
        }
    }
}
