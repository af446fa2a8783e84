using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using BrareNia.Attachment;

namespace BrareNia
{
    /// <summary>
    /// One wall line from StartingPoint to EndingPoint. It keeps its points and its room by GUID
    /// and looks them up in its data context.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaWall : DrawingElement
    {
        internal const string _XMLElementName = "GaiaWall";

        [DataMember]
        internal string StartingPointGUID { get; private set; }

        [DataMember]
        internal string EndingPointGUID { get; private set; }

        [DataMember]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// The length set by SetWallDistance; null until then.
        /// </summary>
        [DataMember]
        public int? MeasureDistance { get; internal set; }

        private GaiaPoint _startingPoint;
        public GaiaPoint StartingPoint
        {
            get
            {
                if (_startingPoint == null)
                    _startingPoint = DataContext.GetPoint(StartingPointGUID);
                return _startingPoint;
            }
        }

        private GaiaPoint _endingPoint;
        public GaiaPoint EndingPoint
        {
            get
            {
                if (_endingPoint == null)
                    _endingPoint = DataContext.GetPoint(EndingPointGUID);
                return _endingPoint;
            }
        }

        private GaiaRoom _room;
        public GaiaRoom Room
        {
            get
            {
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);
                return _room;
            }
        }

        /// <summary>
        /// Makes a wall with a new GUID in from's data context. The point objects are shared, not
        /// copied.
        /// </summary>
        internal static GaiaWall CreateWall(GaiaPoint from, GaiaPoint to)
        {
            GaiaWall result = new GaiaWall
            {
                GUID = Guid.NewGuid().ToString(),
                DataContext = from.DataContext,
                StartingPointGUID = from.GUID,
                EndingPointGUID = to.GUID
            };
            from.DataContext.AddWall(result);
            return result;
        }

        /// <summary>
        /// Appends the wall to the end of the room's wall chain. A wall has one room.
        /// </summary>
        internal void AddToRoom(GaiaRoom room)
        {
            RoomGUID = room.GUID;
            _room = room;
            room.AddWall(this);
        }

        /// <summary>
        /// Doors, windows and passes with this wall as face or back.
        /// </summary>
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return DataContext.GetDoubleFaceAttachments().FindAll(t => t.AttachedWallFaceGUID == GUID || t.AttachedWallBackGUID == GUID);
        }

        public List<WallMark> GetRoomWallMarks()
        {
            return DataContext.GetWallMarks().FindAll(t => t.WallGUID == GUID);
        }

        internal void WriteToXML(XmlElement selfElement)
        {
            selfElement.SetAttribute("GUID", this.GUID);
            selfElement.SetAttribute("StartingPointGUID", this.StartingPointGUID);
            selfElement.SetAttribute("EndingPointGUID", this.EndingPointGUID);
            selfElement.SetAttribute("RoomGUID", this.RoomGUID);
            selfElement.SetAttribute("MeasureDistance", (this.MeasureDistance != null) ? this.MeasureDistance.Value.ToString() : "");
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            this.GUID = selfElement.Attribute("GUID").Value;
            this.StartingPointGUID = selfElement.Attribute("StartingPointGUID").Value;
            this.EndingPointGUID = selfElement.Attribute("EndingPointGUID").Value;
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);
            string measureDistance = selfElement.Attribute("MeasureDistance").Value;
            this.MeasureDistance = (measureDistance != "") ? (int?)int.Parse(measureDistance) : null;
            this.DataContext = dataContext;
        }
    }
}
