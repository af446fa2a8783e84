/*
 * A floor mark of one RoomFloorMarkType at a 3D position inside a room, with its own
 * Specification3. The room is stored as a GUID and resolved through the DataContext only when Room
 * is read. CreateRoomFloorMark builds and registers the mark. Move, UpdateSpecification and Delete
 * each refuse to act once IsDeleted is set. WriteToXML and SetValuesFromSelfElement use the same
 * attribute and child names, and each finishes with the base GUID step.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    /// <summary>
    /// 房间价值一次之外的地面标记.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class RoomFloorMark : AttachmentBase
    {
        internal const string _XMLElementName = "RoomFloorMark";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("RoomFloorMarkType", this.RoomFloorMarkType.ToString());
            XmlElement posElement = document.CreateElement("Position");
            selfElement.AppendChild(posElement);
            this.Position.SetXmlElementAttributes(posElement);

            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            XmlElement specElement = document.CreateElement("Specification");
            selfElement.AppendChild(specElement);
            this.Specification.SetXmlElementAttributes(specElement);

            this.WriteToXML(selfElement);
        }

        /// <summary>
        /// The Specification child is read without the presence check that the door loader uses.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            RoomFloorMarkType = (RoomFloorMarkType)Enum.Parse(typeof(RoomFloorMarkType),
                selfElement.Attribute("RoomFloorMarkType").Value);
            this.Position = default(UnityEngine.Vector3);
            // A property cannot be passed by ref, so the position is parsed into a local and then
            // assigned.
            UnityEngine.Vector3 vvv;
            vvv = new UnityEngine.Vector3();
            Vector3Extensions.SetValues(ref vvv, selfElement.Element("Position"));
            this.Position = vvv;

            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);
            this.Specification = new Specification3();
            this.Specification.SetValues(selfElement.Element("Specification"));

            this._SetValuesFromXmlElement(selfElement, dataContext);

        }

        public override AttachmentType Type
        {
            get { return AttachmentType.RoomFloorMark; }
        }

        [System.Runtime.Serialization.DataMember]
        public RoomFloorMarkType RoomFloorMarkType { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public UnityEngine.Vector3 Position { get; private set; }


        [System.Runtime.Serialization.DataMember]
        internal string RoomGUID { get; private set; }
        /// <summary>
        /// Not a DataMember, so it is not part of the data contract. It stays null until Room is
        /// first read.
        /// </summary>
        private GaiaRoom _room = null;
        public GaiaRoom Room
        {
            get
            {
                // The lookup is cached only when it returns a room. A null result is looked up
                // again on the next read.
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);
                return _room;
            }
        }
        /// <summary>
        /// 房间参数.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// Stores only room.GUID, so the Room property resolves the room later through the context.
        /// </summary>
        internal static RoomFloorMark CreateRoomFloorMark(DataContext dataContent, GaiaRoom room,
            RoomFloorMarkType markerType, UnityEngine.Vector3 position, Specification3 specification)
        {
            RoomFloorMark result = new RoomFloorMark
            {
                Position = position,
                RoomFloorMarkType = markerType,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                DataContext = dataContent,
                Specification = specification
            };

            dataContent.AddAttachment(result);
            return result;
        }

        internal void UpdateSpecification(Specification3 specification)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Specification = specification;
        }

        internal void Move(UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Position = newPosition;
        }
        /// <summary>
        /// Deleting twice throws, because the flag is checked before it is set.
        /// </summary>
        internal void Delete()
        {
            if (IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public RoomFloorMark Clone()
        {
            return CloneExtension.Copy(this);
        }
    }
}
