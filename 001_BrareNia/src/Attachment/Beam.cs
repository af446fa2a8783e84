/*
 * Models a beam on a room's ceiling as a registered attachment with a position, a size
 * specification and the GUID of its room. CreateBeam builds it and adds it to the context's beam
 * list; Move, UpdateSpecification and Delete change it only while it is not deleted. WriteToXML
 * and SetValuesFromSelfElement use the same element and attribute names, so one reads what the
 * other writes. Each of them hands the shared attachment fields to the base class last.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    /// <summary>
    /// 房间顶上的梁.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Beam : AttachmentBase
    {
        internal const string _XMLElementName = "Beam";

        public override AttachmentType Type
        {
            get { return AttachmentType.Beam; }
        }

        [System.Runtime.Serialization.DataMember]
        public UnityEngine.Vector3 Position { get; private set; }

        [System.Runtime.Serialization.DataMember]
        internal string RoomGUID { get; private set; }
        /// <summary>
        /// Cache for Room; it is not a data member, so a serialized copy looks its room up again in
        /// its own context.
        /// </summary>
        private GaiaRoom _room = null;
        public GaiaRoom Room
        {
            get
            {
                // A failed lookup leaves the cache null, so the next read tries again.
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);
                return _room;
            }
        }

        [System.Runtime.Serialization.DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// room must not be null, because its GUID is read here.
        /// </summary>
        internal static Beam CreateBeam(DataContext dataContext, GaiaRoom room,
            UnityEngine.Vector3 position, Specification3 specification)
        {
            // GUID is set before AddAttachment, so the beam list never holds a beam without one;
            // Type is Beam, so it lands in the list that GetBeam and a room's GetBeams search.
            Beam result = new Beam
            {
                Position = position,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                DataContext = dataContext,
                Specification = specification
            };

            dataContext.AddAttachment(result);
            return result;
        }

        internal void UpdateSpecification(Specification3 specification, UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Beam has been deleted.");
            Specification = specification;
            Position = newPosition;
        }

        internal void Move(UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Beam has been deleted.");
            Position = newPosition;
        }

        internal void Delete()
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Beam has been deleted.");
            // The flag is set first, so a second Delete throws at the check above instead of
            // removing again.
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            XmlElement posElement = document.CreateElement("Position");
            selfElement.AppendChild(posElement);
            this.Position.SetXmlElementAttributes(posElement);

            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            XmlElement specElement = document.CreateElement("Specification");
            selfElement.AppendChild(specElement);
            this.Specification.SetXmlElementAttributes(specElement);

            this.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            UnityEngine.Vector3 position = new UnityEngine.Vector3();
            Vector3Extensions.SetValues(ref position, selfElement.Element("Position"));
            this.Position = position;

            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);
            // The specification is replaced rather than filled in place.
            this.Specification = new Specification3();
            this.Specification.SetValues(selfElement.Element("Specification"));

            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
    }
}
