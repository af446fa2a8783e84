/*
 * One class models doors, windows and passes (哑口), with the kind held in a private field. Each one
 * links to a face wall and a back wall by GUID and keeps an offset from the start of each wall
 * line. CreateAttachment checks the kind, assigns a new GUID and registers the object with the
 * DataContext. AttachToFaceWall and AttachToBackWall then link it to each wall once, and Update
 * and the offset setters adjust it later. WriteToXML and SetValuesFromSelfElement use the same
 * attribute names, and each ends with the base step that handles the GUID.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia.Attachment
{
    /// <summary>
    /// 哑口的类
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class DoubleFaceAttachment : AttachmentBase
    {
        internal const string _XMLElementName = "DoubleFaceAttachment";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("IsEntrance", this.IsEntrance.ToString());
            selfElement.SetAttribute("AttachmentType", this.AttachmentType.ToString());

            var specElement = document.CreateElement("Specification");
            selfElement.AppendChild(specElement);

            this.Specification.SetXmlElementAttributes(specElement);

            // A missing height is written as an empty string, and the loader turns that back into
            // null.
            selfElement.SetAttribute("HeightFromGround", (this.HeightFromGround != null) ? this.HeightFromGround.Value.ToString() : "");
            selfElement.SetAttribute("OffsetOfFaceWallLineStartingPoint", this.OffsetOfFaceWallLineStartingPoint.ToString());
            selfElement.SetAttribute("OffsetOfBackWallLineStartingPoint", this.OffsetOfBackWallLineStartingPoint.ToString());
            selfElement.SetAttribute("AttachedWallFaceGUID", this.AttachedWallFaceGUID);
            selfElement.SetAttribute("AttachedWallBackGUID", this.AttachedWallBackGUID);
            XmlStringHelper.SetXmlAttribute(this, "AttachedWallBackGUID", selfElement);

            // Resolves to the base overload that takes only the element, which adds the shared
            // GUID attribute last.
            this.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            this.IsEntrance = bool.Parse(selfElement.Attribute("IsEntrance").Value);
            // Enum.Parse takes the enum member name that WriteToXML produced with ToString.
            this.AttachmentType = (AttachmentType)Enum.Parse(typeof(AttachmentType), selfElement.Attribute("AttachmentType").Value);

            // Without a Specification child, the attachment keeps a freshly constructed default
            // Specification3.
            this.Specification = new Specification3();
            XElement specEle = selfElement.Element("Specification");
            if (specEle != null)
                this.Specification.SetValues(specEle);

            if (selfElement.Attribute("HeightFromGround").Value != "")
                this.HeightFromGround = int.Parse(selfElement.Attribute("HeightFromGround").Value);
            else
                this.HeightFromGround = null;
            XmlStringHelper.SetValueFromXml(this, "AttachedWallFaceGUID", selfElement);
            this.AttachedWallBackGUID = selfElement.Attribute("AttachedWallBackGUID").Value;
            this.OffsetOfFaceWallLineStartingPoint = int.Parse(selfElement.Attribute("OffsetOfFaceWallLineStartingPoint").Value);
            this.OffsetOfBackWallLineStartingPoint = int.Parse(selfElement.Attribute("OffsetOfBackWallLineStartingPoint").Value);

            XmlStringHelper.SetValueFromXml(this, "AttachedWallBackGUID", selfElement);

            // Sets GUID and DataContext last, from the same element.
            this._SetValuesFromXmlElement(selfElement, dataContext);

        }




        /// <summary>
        /// Kept private so that one class can report Door, Window or Pass through the Type
        /// override.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private AttachmentType AttachmentType { get; set; }
        public override AttachmentType Type
        {
            get { return AttachmentType; }
        }

        /// <summary>
        /// 是否是入户门.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool IsEntrance { get; private set; }

        /// <summary>
        /// 设计信息.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// 离地的高度.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? HeightFromGround { get; private set; }

        /// <summary>
        /// 正面工作平面离墙起点的距离.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int OffsetOfFaceWallLineStartingPoint { get; private set; }
        /// <summary>
        /// 反面工作平面离墙起点的距离.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int OffsetOfBackWallLineStartingPoint { get; set; }


        /// <summary>
        /// 已经附加到的正面工作平面的GUID.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string AttachedWallFaceGUID { get; private set; }

        /// <summary>
        /// 已经附加到的反面工作平面的GUID
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string AttachedWallBackGUID { get; private set; }


        /// <summary>
        /// Each side can be linked only once, so a second call on the face side throws. The wall
        /// GUID is stored first, and then the offset is checked and stored.
        /// </summary>
        internal void AttachToFaceWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(this.AttachedWallFaceGUID))
                throw new DrawingEngineeException("已经附加到正面的增上了.");

            this.AttachedWallFaceGUID = wall.GUID;
            this.UpdateOffsetOfFaceWallStartingPoint(offsetOfWallStartingPoint);
        }

        internal void AttachToBackWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(AttachedWallBackGUID))
                throw new DrawingEngineeException("已经附加到反面的增上了.");

            this.AttachedWallBackGUID = wall.GUID;
            this.UpdateOffsetOfBackWallStartingPoint(offsetOfWallStartingPoint);
        }

        internal void Update(Specification3 specification, int? heightFromGround)
        {
            this.Specification = specification;
            this.HeightFromGround = heightFromGround;
        }

        /// <summary>
        /// Zero is accepted and means the start of the wall line, while any negative value throws.
        /// </summary>
        internal void UpdateOffsetOfFaceWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
                throw new ExecutionEngineException("Invalid OffsetOfFaceWallLineStartingPoint (" + offsetOffaseWallStartingPoint + ").");

            this.OffsetOfFaceWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        internal void UpdateOffsetOfBackWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
                throw new ExecutionEngineException("Invalid OffsetOfBackWallLineStartingPoint (" + offsetOffaseWallStartingPoint + ").");

            this.OffsetOfBackWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        /// <summary>
        /// Only Door, Pass and Window are accepted, and only a Door may be an entrance. For
        /// example, (Window, isEntrance: true) throws. The offsets start at 0 and the wall GUIDs
        /// stay null until the Attach methods run.
        /// </summary>
        internal static DoubleFaceAttachment CreateAttachment(DataContext dataContext,
            AttachmentType type, Specification3 specification, int heightFromGround, bool isEntrance = false)
        {
            if (type != AttachmentType.Door && type != AttachmentType.Pass && type != AttachmentType.Window)
                throw new DrawingEngineeException("只有门，窗户，哑口才可以调这这个函数.(DoubleFaceAttachment.CreateAttachment)");
            if (isEntrance && type != AttachmentType.Door)
                throw new DrawingEngineeException("只有门,才可以设置是否为入门附件.(DoubleFaceAttachment.CreateAttachment)");


            DoubleFaceAttachment result = new DoubleFaceAttachment
            {
                Specification = specification,
                HeightFromGround = heightFromGround,
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                AttachmentType = type,
                IsEntrance = isEntrance
            };

            // Registers the new object with the context before it is returned, so the caller gets
            // an attachment that is already tracked.
            dataContext.AddAttachment(result);
            return result;
        }

        /// <summary>
        /// The entrance door always throws here. Any other attachment is flagged as deleted and
        /// then removed from the DataContext.
        /// </summary>
        internal void Delete()
        {
            if (IsEntrance)
                throw new DrawingEngineeException("默认的进户门不可以被删除.");
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public DoubleFaceAttachment Clone()
        {
            return CloneExtension.Copy(this);
        }
    }
}
