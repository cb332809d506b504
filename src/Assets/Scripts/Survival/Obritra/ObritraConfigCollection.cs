/*
 * Loads the quest groups from a Resources text asset. Before deserializing, unprefixed xsi:type
 * values on wherefrom and wherewith elements are rewritten so they resolve in a namespace named
 * after the element.
 */
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Obritra
{
	[XmlType("obritras")]
	public class ObritraConfigCollection
	{
		[XmlElement("group")]
		public ObritraConfigGroup[] Incindents = new ObritraConfigGroup[0];

		public static ObritraConfigCollection LoadFromTextAsset(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ObritraConfigCollection), new XmlRootAttribute("obritras"));
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			XDocument document = XDocument.Parse(textAsset.text);

			// wherefrom and wherewith types have their own XML namespace (ActionData.cs): a plain xsi:type of the data file means that one
			XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
			foreach (XElement element in document.Descendants().Where(q => q.Name == "wherefrom" || q.Name == "wherewith"))
			{
				XAttribute type = element.Attribute(xsi + "type");
				if (type == null || type.Value.Contains(":"))
					continue;

				// Binds prefix w to a namespace equal to the element's name: wherefrom with
				// xsi:type="X" becomes w:X in the namespace wherefrom. Values that already have a
				// prefix are left as they are.
				element.SetAttributeValue(XNamespace.Xmlns + "w", element.Name.LocalName);
				type.Value = "w:" + type.Value;
			}

			return serializer.Deserialize(document.CreateReader()) as ObritraConfigCollection;
		}
	}
}
