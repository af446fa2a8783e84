/*
 * A mark of one WallMarkType at a 3D position on a wall, with its own Specification3. The wall is
 * kept as a GUID and resolved lazily through the DataContext. CreateWallMark builds and registers
 * the mark. Move, UpdateSpecificationAndPosition and Delete each throw once IsDeleted is set.
 * WriteToXML and SetValuesFromSelfElement use the same attribute and child names, and each
 * finishes with the base step that writes or reads the GUID.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    /// <summary>
    /// 墙体上的标记.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class WallMark : AttachmentBase
    {
        /// <summary>
        /// Not a DataMember, so it is not part of the data contract. It is filled on the first
        /// successful Wall lookup.
        /// </summary>
        private GaiaWall _wall;
        internal const string _XMLElementName = "WallMark";
        public override AttachmentType Type
        {
            get { return AttachmentType.WallMark; }
        }

        [System.Runtime.Serialization.DataMember]
        public WallMarkType WallMarkType { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public UnityEngine.Vector3 Position { get; private set; }



        [System.Runtime.Serialization.DataMember]
        internal string WallGUID { get; private set; }
        public GaiaWall Wall
        {
            get
            {
                // The lookup is cached only when it returns a wall. A null result is retried on
                // the next read.
                if (_wall == null && !string.IsNullOrEmpty(WallGUID))
                {
                    _wall = DataContext.GetWall(WallGUID);
                }
                return _wall;
            }
        }

        /// <summary>
        /// 房间参数.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Specification3 Specification { get; private set; }


        /// <summary>
        /// Only wall.GUID is stored. The Wall property resolves the wall through dataContent when
        /// it is first read.
        /// </summary>
        internal static WallMark CreateWallMark(DataContext dataContent, GaiaWall wall,
            WallMarkType markerType, UnityEngine.Vector3 position, Specification3 specification)
        {
            WallMark result = new WallMark
            {
                Position = position,
                WallMarkType = markerType,
                GUID = Guid.NewGuid().ToString(),
                WallGUID = wall.GUID,
                DataContext = dataContent,
                Specification = specification
            };

            dataContent.AddAttachment(result);
            return result;
        }

        /// <summary>
        /// Replaces the specification and the position together, after the same deleted check that
        /// Move uses.
        /// </summary>
        internal void UpdateSpecificationAndPosition(Specification3 specification, UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Specification = specification;

            Position = newPosition;
        }

        internal void Move(UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Position = newPosition;
        }
        /// <summary>
        /// A second call throws, because IsDeleted is tested before it is set and before the
        /// DataContext removal.
        /// </summary>
        internal void Delete()
        {
            if (IsDeleted)
                throw new ExecutionEngineException("WallMask has been deleted.");
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public WallMark Clone()
        {
            return CloneExtension.Copy(this);
        }


        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("WallMarkType", this.WallMarkType.ToString());
            XmlElement posElement = document.CreateElement("Position");
            selfElement.AppendChild(posElement);
            this.Position.SetXmlElementAttributes(posElement);

            XmlStringHelper.SetXmlAttribute(this, "WallGUID", selfElement);

            XmlElement specElement = document.CreateElement("Specification");
            selfElement.AppendChild(specElement);
            this.Specification.SetXmlElementAttributes(specElement);

            this.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            WallMarkType = (WallMarkType)Enum.Parse(typeof(WallMarkType),
                selfElement.Attribute("WallMarkType").Value);
            // A property cannot be passed by ref, so the position is parsed into this local and
            // then assigned to Position.
            UnityEngine.Vector3 vector3 = new UnityEngine.Vector3();
            this.Position = default(UnityEngine.Vector3);
            Vector3Extensions.SetValues(ref vector3, selfElement.Element("Position"));
            this.Position = vector3;

            XmlStringHelper.SetValueFromXml(this, "WallGUID", selfElement);
            this.Specification = new Specification3();
            // The Specification child is read here without a presence check.
            this.Specification.SetValues(selfElement.Element("Specification"));

            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
    }
}
