/*
 * Holds the house's storey height and stores it as one whole-number Height attribute on its XML
 * element.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// The house a plan belongs to; it holds the storey height.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaHouse
    {
        internal const string _XMLElementName = "GaiaHouse";

        [DataMember]
        internal int Height { get; private set; }

        internal void SetHeight(int height)
        {
            Height = height;
        }

        internal void WriteToXML(XmlElement selfElement)
        {
            selfElement.SetAttribute("Height", this.Height.ToString());
        }

        internal void SetValuesFromSelfElement(XElement selfElement)
        {
            // A missing Height attribute fails with a null reference and a non-numeric one with a
            // FormatException from int.Parse.
            this.Height = int.Parse(selfElement.Attribute("Height").Value);
        }
    }
}
