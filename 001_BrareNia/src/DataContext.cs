/*
 * Keeps every point, wall, room and attachment of a plan in one list per kind, plus the house, and
 * finds items by GUID. Walls, rooms, beams and comments hold other items as GUIDs and resolve them
 * through this context, so these lists are where objects are looked up. Attachments are filed by
 * their Type through AttachmentsOf, which both AddAttachment and DeleteAttachment use. The
 * contents can be copied with DataContractSerializer, after which OnDeserialized restores each
 * item's back reference. They can also be written to XML by WriteToXML and rebuilt by SetValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using BrareNia.Attachment;

namespace BrareNia
{
    /// <summary>
    /// The registry of one plan: every point, wall, room and attachment, found by GUID. The lists
    /// handed out are copies, so a caller cannot change the registry through them.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class DataContext
    {
        internal const string _XMLElementName = "DataContext";

        [DataMember]
        internal GaiaHouse House { get; private set; }
        [DataMember]
        private List<GaiaPoint> Points { get; set; }
        [DataMember]
        private List<GaiaWall> Walls { get; set; }
        [DataMember]
        private List<GaiaRoom> Rooms { get; set; }
        [DataMember]
        private List<DoubleFaceAttachment> DoubleFaceAttachments { get; set; }
        [DataMember]
        private List<RoomFloorMark> RoomFloorMarks { get; set; }
        [DataMember]
        private List<WallMark> WallMarks { get; set; }
        [DataMember]
        private List<Comment> Comments { get; set; }
        [DataMember]
        private List<Beam> Beams { get; set; }

        /// <summary>
        /// Clear fills every list, so a new context starts empty but never with null lists.
        /// </summary>
        internal DataContext()
        {
            Clear();
        }

        /// <summary>
        /// Starts a new plan for the house; whatever the context held is dropped.
        /// </summary>
        internal void SetHouse(GaiaHouse house)
        {
            // The order matters: Clear sets House to null, so swapping these lines would leave the
            // context with no house.
            Clear();
            House = house;
        }

        internal void Clear()
        {
            House = null;
            Points = new List<GaiaPoint>();
            Walls = new List<GaiaWall>();
            Rooms = new List<GaiaRoom>();
            DoubleFaceAttachments = new List<DoubleFaceAttachment>();
            RoomFloorMarks = new List<RoomFloorMark>();
            WallMarks = new List<WallMark>();
            Comments = new List<Comment>();
            Beams = new List<Beam>();
        }

        /// <summary>
        /// Each getter returns a new list holding the same objects, so adding or removing through
        /// it leaves the registry unchanged, while changing an item changes the registered one.
        /// </summary>
        public List<GaiaPoint> GetPoints() { return Points.ToList(); }
        public List<GaiaWall> GetWalls() { return Walls.ToList(); }
        public List<GaiaRoom> GetRooms() { return Rooms.ToList(); }
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments() { return DoubleFaceAttachments.ToList(); }
        public List<RoomFloorMark> GetRoomFloorMarks() { return RoomFloorMarks.ToList(); }
        public List<WallMark> GetWallMarks() { return WallMarks.ToList(); }
        public List<Comment> GetComments() { return Comments.ToList(); }
        public List<Beam> GetBeams() { return Beams.ToList(); }

        /// <summary>
        /// Find returns the first item whose GUID matches, or null when none does, for example
        /// after the item was deleted.
        /// </summary>
        public GaiaPoint GetPoint(string guid) { return Points.Find(t => t.GUID == guid); }
        public GaiaWall GetWall(string guid) { return Walls.Find(t => t.GUID == guid); }
        public GaiaRoom GetRoom(string guid) { return Rooms.Find(t => t.GUID == guid); }
        public RoomFloorMark GetRoomFloorMark(string guid) { return RoomFloorMarks.Find(t => t.GUID == guid); }
        public Beam GetBeam(string guid) { return Beams.Find(t => t.GUID == guid); }

        internal void AddPoint(GaiaPoint point) { Points.Add(point); }
        internal void AddWall(GaiaWall wall) { Walls.Add(wall); }
        internal void AddRoom(GaiaRoom room) { Rooms.Add(room); }

        internal void AddAttachment(AttachmentBase attachment)
        {
            // The untyped IList lets one method add to whichever typed list AttachmentsOf picks;
            // an object that does not match that list's element type makes the untyped Add throw.
            AttachmentsOf(attachment.Type).Add(attachment);
        }

        internal void DeleteAttachment(AttachmentBase attachment)
        {
            // Removing an attachment that is not in the list does nothing.
            AttachmentsOf(attachment.Type).Remove(attachment);
        }

        /// <summary>
        /// The list that holds attachments of the type; doors, windows and passes share one.
        /// </summary>
        private IList AttachmentsOf(AttachmentType type)
        {
            switch (type)
            {
                case AttachmentType.RoomFloorMark:
                    return RoomFloorMarks;
                case AttachmentType.WallMark:
                    return WallMarks;
                case AttachmentType.Comment:
                    return Comments;
                case AttachmentType.Beam:
                    return Beams;
                // Any type other than the four named above falls here.
                default:
                    return DoubleFaceAttachments;
            }
        }

        /// <summary>
        /// A copy read by DataContractSerializer has no back references; they are set here.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Without these assignments, any lookup through an item of a copy, such as a wall's
            // points or a room's walls, would fail on a null context.
            Points.ForEach(t => t.DataContext = this);
            Walls.ForEach(t => t.DataContext = this);
            Rooms.ForEach(t => t.DataContext = this);
            DoubleFaceAttachments.ForEach(t => t.DataContext = this);
            RoomFloorMarks.ForEach(t => t.DataContext = this);
            WallMarks.ForEach(t => t.DataContext = this);
            Comments.ForEach(t => t.DataContext = this);
            Beams.ForEach(t => t.DataContext = this);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // A context with no house writes no house element, and SetValues then leaves House
            // null.
            if (House != null)
                House.WriteToXML(AppendElement(document, selfElement, GaiaHouse._XMLElementName));
            // Points and walls only set attributes on their element, so they get no document;
            // rooms and attachments add child elements and need it.
            Points.ForEach(t => t.WriteToXML(AppendElement(document, selfElement, GaiaPoint._XMLElementName)));
            Walls.ForEach(t => t.WriteToXML(AppendElement(document, selfElement, GaiaWall._XMLElementName)));
            Rooms.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, GaiaRoom._XMLElementName)));
            DoubleFaceAttachments.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, DoubleFaceAttachment._XMLElementName)));
            RoomFloorMarks.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, RoomFloorMark._XMLElementName)));
            WallMarks.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, WallMark._XMLElementName)));
            Comments.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, Comment._XMLElementName)));
            Beams.ForEach(t => t.WriteToXML(document, AppendElement(document, selfElement, Beam._XMLElementName)));
        }

        private static XmlElement AppendElement(XmlDocument document, XmlElement parent, string name)
        {
            XmlElement element = document.CreateElement(name);
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Reverses WriteToXML; each element is read by a new object of its kind.
        /// </summary>
        internal void SetValues(XElement selfElement)
        {
            // Clearing first means reading into a context that already holds data replaces it
            // instead of appending duplicates.
            Clear();
            XElement houseElement = selfElement.Element(GaiaHouse._XMLElementName);
            if (houseElement != null)
            {
                House = new GaiaHouse();
                House.SetValuesFromSelfElement(houseElement);
            }
            // Walls, rooms, beams and comments keep other items as GUIDs and look them up only
            // when asked, so the order of these reads need not follow the references; each item is
            // still given this context.
            Read(selfElement, GaiaPoint._XMLElementName, Points, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, GaiaWall._XMLElementName, Walls, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, GaiaRoom._XMLElementName, Rooms, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, DoubleFaceAttachment._XMLElementName, DoubleFaceAttachments, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, RoomFloorMark._XMLElementName, RoomFloorMarks, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, WallMark._XMLElementName, WallMarks, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, Comment._XMLElementName, Comments, (t, element) => t.SetValuesFromSelfElement(element, this));
            Read(selfElement, Beam._XMLElementName, Beams, (t, element) => t.SetValuesFromSelfElement(element, this));
        }

        private static void Read<T>(XElement parent, string name, List<T> list, Action<T, XElement> setValues) where T : new()
        {
            // Only direct children with this name are read, in document order, so each list keeps
            // the order it was written in.
            foreach (XElement element in parent.Elements(name))
            {
                // T needs a parameterless constructor; the item is filled before it is added, so a
                // read that throws adds nothing for that element.
                T item = new T();
                setValues(item, element);
                list.Add(item);
            }
        }
    }
}
