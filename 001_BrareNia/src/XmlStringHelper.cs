using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// Writes and reads one string property, public or not, as the XML attribute of the same name.
    /// A null value is written as "" and "" is read back as null.
    /// </summary>
    internal static class XmlStringHelper
    {
        private const BindingFlags _Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void SetXmlAttribute(object owner, string propertyName, XmlElement selfElement)
        {
            object value = owner.GetType().GetProperty(propertyName, _Flags).GetValue(owner);
            selfElement.SetAttribute(propertyName, (value != null) ? value.ToString() : "");
        }

        public static void SetValueFromXml(object owner, string propertyName, XElement selfElement)
        {
            string value = selfElement.Attribute(propertyName).Value;
            owner.GetType().GetProperty(propertyName, _Flags).SetValue(owner, (value != "") ? value : null);
        }
    }
}
