using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using BrareNia.Attachment;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// A room is an ordered chain of walls. It is open while it is drawn and closed once the last
    /// wall ends at the first point.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaRoom : DrawingElement
    {
        internal const string _XMLElementName = "GaiaRoom";

        [DataMember]
        private List<string> WallGUIDs { get; set; }

        [DataMember]
        private string FirstPointGUID { get; set; }

        [DataMember]
        private string EntranceGUID { get; set; }

        /// <summary>
        /// Points on the outer side of the opening the room was started from. A suggested closing
        /// corner must not take them into the room.
        /// </summary>
        [DataMember]
        internal List<Vector3> ClosingFlagPoints { get; private set; }

        [DataMember]
        public bool IsClosed { get; private set; }

        public GaiaPoint FirstProint
        {
            get { return string.IsNullOrEmpty(FirstPointGUID) ? null : DataContext.GetPoint(FirstPointGUID); }
        }

        /// <summary>
        /// Makes an open room with a new GUID and registers it in dataContext.
        /// </summary>
        internal static GaiaRoom CreateRoom(DataContext dataContext, List<Vector3> closingFlagPoints)
        {
            GaiaRoom result = new GaiaRoom
            {
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                WallGUIDs = new List<string>(),
                ClosingFlagPoints = (closingFlagPoints != null) ? closingFlagPoints.ToList() : new List<Vector3>()
            };
            dataContext.AddRoom(result);
            return result;
        }

        internal void AddWall(GaiaWall wall)
        {
            WallGUIDs.Add(wall.GUID);
        }

        internal void SetFirstPoint(GaiaPoint point)
        {
            FirstPointGUID = point.GUID;
        }

        internal void SetEntrance(DoubleFaceAttachment door)
        {
            EntranceGUID = door.GUID;
        }

        internal void SetClosed()
        {
            IsClosed = true;
        }

        internal void ResetDataContext(DataContext dataContext)
        {
            DataContext = dataContext;
        }

        public List<GaiaWall> GetWalls()
        {
            return WallGUIDs.Select(t => DataContext.GetWall(t)).ToList();
        }

        /// <summary>
        /// The boundary in wall order: the first wall's start, then each wall's end. A closed room
        /// does not repeat its first point.
        /// </summary>
        public List<GaiaPoint> GetPoints()
        {
            List<GaiaPoint> result = new List<GaiaPoint>();
            List<GaiaWall> walls = GetWalls();
            if (walls.Count == 0)
                return result;
            result.Add(walls[0].StartingPoint);
            foreach (GaiaWall wall in walls)
            {
                if (wall.EndingPoint != result[0])
                    result.Add(wall.EndingPoint);
            }
            return result;
        }

        public GaiaPoint GetLastPoint()
        {
            List<GaiaWall> walls = GetWalls();
            return walls.Count == 0 ? null : walls[walls.Count - 1].EndingPoint;
        }

        /// <summary>
        /// The wall after the given one; a closed room wraps round to its first wall, an open room
        /// has none after its last.
        /// </summary>
        public GaiaWall GetNextWall(GaiaWall wall)
        {
            int index = WallGUIDs.IndexOf(wall.GUID);
            if (index < 0)
                return null;
            if (index + 1 < WallGUIDs.Count)
                return DataContext.GetWall(WallGUIDs[index + 1]);
            return IsClosed ? DataContext.GetWall(WallGUIDs[0]) : null;
        }

        public List<Beam> GetBeams()
        {
            return DataContext.GetBeams().FindAll(t => t.RoomGUID == GUID);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("GUID", this.GUID);
            selfElement.SetAttribute("FirstPointGUID", this.FirstPointGUID);
            selfElement.SetAttribute("EntranceGUID", this.EntranceGUID);
            selfElement.SetAttribute("IsClosed", this.IsClosed.ToString());
            selfElement.SetAttribute("WallGUIDs", string.Join(",", this.WallGUIDs));
            foreach (Vector3 point in this.ClosingFlagPoints)
            {
                XmlElement pointElement = document.CreateElement("ClosingFlagPoint");
                selfElement.AppendChild(pointElement);
                point.SetXmlElementAttributes(pointElement);
            }
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            this.GUID = selfElement.Attribute("GUID").Value;
            XmlStringHelper.SetValueFromXml(this, "FirstPointGUID", selfElement);
            XmlStringHelper.SetValueFromXml(this, "EntranceGUID", selfElement);
            this.IsClosed = bool.Parse(selfElement.Attribute("IsClosed").Value);
            string wallGUIDs = selfElement.Attribute("WallGUIDs").Value;
            this.WallGUIDs = wallGUIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            this.ClosingFlagPoints = new List<Vector3>();
            foreach (XElement pointElement in selfElement.Elements("ClosingFlagPoint"))
            {
                Vector3 point = new Vector3();
                Vector3Extensions.SetValues(ref point, pointElement);
                this.ClosingFlagPoints.Add(point);
            }
            this.DataContext = dataContext;
        }
    }
}
