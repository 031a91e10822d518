/*
 * XML persistence: Save writes to an XmlElement, Load reads from one, and XmlElementName supplies
 * an element name.
 */
using System.Xml;

namespace UlsGump
{
	interface IXmlPersistence
	{
		string XmlElementName { get;}
		void Save(XmlElement top);
		void Load(XmlElement top);
	}
}
