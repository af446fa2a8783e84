using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// 平面尺寸: length along the wall or floor, width across it.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Specification2
    {
        [DataMember]
        public int Length { get; set; }

        [DataMember]
        public int Width { get; set; }
    }

    /// <summary>
    /// 立体尺寸: a plan size with a height.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Specification3 : Specification2
    {
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Writes the three sizes as attributes of the Specification element.
        /// </summary>
        internal void SetXmlElementAttributes(XmlElement specElement)
        {
            specElement.SetAttribute("Length", this.Length.ToString());
            specElement.SetAttribute("Width", this.Width.ToString());
            specElement.SetAttribute("Height", this.Height.ToString());
        }

        /// <summary>
        /// Reads the sizes back; a missing element leaves them at 0.
        /// </summary>
        internal void SetValues(XElement specElement)
        {
            if (specElement == null)
                return;
            this.Length = int.Parse(specElement.Attribute("Length").Value);
            this.Width = int.Parse(specElement.Attribute("Width").Value);
            this.Height = int.Parse(specElement.Attribute("Height").Value);
        }
    }
}
