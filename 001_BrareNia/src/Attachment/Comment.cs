/*
 * Models a text note in a room: the text, where it is shown, the point it refers to, and the GUID
 * of its room. CreateComment builds it and registers it in the context's comment list; Update,
 * Move and Delete change it only while it is not deleted, and Delete also takes it out of that
 * list. WriteToXML stores the text as an attribute and the two positions as child elements.
 * SetValuesFromSelfElement reads back the same names and lets the base class read the shared
 * attachment fields last.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    /// <summary>
    /// 房间里的备注: a text placed at ContentPosition, pointing at AnchorPosition.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Comment : AttachmentBase
    {
        internal const string _XMLElementName = "Comment";

        public override AttachmentType Type
        {
            get { return AttachmentType.Comment; }
        }

        [System.Runtime.Serialization.DataMember]
        public string Content { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public UnityEngine.Vector3 ContentPosition { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public UnityEngine.Vector3 AnchorPosition { get; private set; }

        [System.Runtime.Serialization.DataMember]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// room must not be null, because its GUID is read here.
        /// </summary>
        internal static Comment CreateComment(DataContext dataContext, GaiaRoom room, string content,
            UnityEngine.Vector3 contentPosition, UnityEngine.Vector3 anchorPosition)
        {
            // The GUID is assigned before AddAttachment, and Type is Comment, so the comment is
            // filed in the comment list with its GUID already set.
            Comment result = new Comment
            {
                Content = content,
                ContentPosition = contentPosition,
                AnchorPosition = anchorPosition,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID = room.GUID,
                DataContext = dataContext
            };

            dataContext.AddAttachment(result);
            return result;
        }

        internal void Update(string content)
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Comment has been deleted.");
            Content = content;
        }

        /// <summary>
        /// Both points are replaced together, so the text and its anchor never get out of step
        /// after a move; pass the old anchor to move only the text.
        /// </summary>
        internal void Move(UnityEngine.Vector3 newContentPosition, UnityEngine.Vector3 newAnchorPosition)
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Comment has been deleted.");
            ContentPosition = newContentPosition;
            AnchorPosition = newAnchorPosition;
        }

        internal void Delete()
        {
            if (IsDeleted)
                throw new DrawingEngineeException("Comment has been deleted.");
            // Marking it deleted before removal means a repeated Delete throws at the check above.
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("Content", this.Content);
            XmlElement contentElement = document.CreateElement("ContentPosition");
            selfElement.AppendChild(contentElement);
            this.ContentPosition.SetXmlElementAttributes(contentElement);
            XmlElement anchorElement = document.CreateElement("AnchorPosition");
            selfElement.AppendChild(anchorElement);
            this.AnchorPosition.SetXmlElementAttributes(anchorElement);

            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);

            this.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // Content is required: an element without a Content attribute gets null from Attribute
            // and fails here with a null reference.
            this.Content = selfElement.Attribute("Content").Value;
            UnityEngine.Vector3 contentPosition = new UnityEngine.Vector3();
            Vector3Extensions.SetValues(ref contentPosition, selfElement.Element("ContentPosition"));
            this.ContentPosition = contentPosition;
            UnityEngine.Vector3 anchorPosition = new UnityEngine.Vector3();
            Vector3Extensions.SetValues(ref anchorPosition, selfElement.Element("AnchorPosition"));
            this.AnchorPosition = anchorPosition;

            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
    }
}
