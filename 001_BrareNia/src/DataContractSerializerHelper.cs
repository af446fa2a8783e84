using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace BrareNia
{
    internal static class DataContractSerializerHelper
    {
        /// <summary>
        /// Reads an object from the XML that DataContractSerializer writes for T.
        /// </summary>
        public static T ToObject<T>(string xml)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}
