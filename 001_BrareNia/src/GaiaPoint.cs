using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// A corner of the plan. Walls refer to their points by GUID, so walls that share a point
    /// follow it when it moves.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaPoint : DrawingElement
    {
        internal const string _XMLElementName = "GaiaPoint";

        [DataMember]
        public float X { get; private set; }

        [DataMember]
        public float Y { get; private set; }

        [DataMember]
        public float Z { get; private set; }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }

        internal void MoveTo(Vector3 position)
        {
            X = position.x;
            Y = position.y;
            Z = position.z;
        }

        /// <summary>
        /// Makes a point with a new GUID and registers it in dataContext.
        /// </summary>
        internal static GaiaPoint CreatePoint(DataContext dataContext, Vector3 position)
        {
            GaiaPoint result = new GaiaPoint
            {
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext
            };
            result.MoveTo(position);
            dataContext.AddPoint(result);
            return result;
        }

        public GaiaPoint Clone()
        {
            return CloneExtension.Copy(this);
        }

        internal void WriteToXML(XmlElement selfElement)
        {
            selfElement.SetAttribute("GUID", this.GUID);
            this.ToVector3().SetXmlElementAttributes(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            this.GUID = selfElement.Attribute("GUID").Value;
            Vector3 position = new Vector3();
            Vector3Extensions.SetValues(ref position, selfElement);
            this.MoveTo(position);
            this.DataContext = dataContext;
        }
    }
}
