using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// The whole state of a plan. Undo, redo, rollback and wake-up swap it as one object, so it
    /// is copied as one: Clone keeps every GUID and wires the copy to its own data context.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class DrawingResult
    {
        internal const string _XMLElementName = "DrawingResult";

        [DataMember]
        public DataContext DataContext { get; private set; }

        [DataMember]
        private string CurrentRoomGUID { get; set; }

        public DrawingResult()
        {
            DataContext = new DataContext();
        }

        public GaiaHouse House
        {
            get { return DataContext.House; }
        }

        public List<GaiaRoom> Rooms
        {
            get { return DataContext.GetRooms(); }
        }

        /// <summary>
        /// The room being drawn or edited last; it is looked up in this result's own context.
        /// </summary>
        public GaiaRoom CurrentRoom
        {
            get { return string.IsNullOrEmpty(CurrentRoomGUID) ? null : DataContext.GetRoom(CurrentRoomGUID); }
        }

        internal void SetCurrentRoom(GaiaRoom room)
        {
            CurrentRoomGUID = (room != null) ? room.GUID : null;
        }

        public DrawingResult Clone()
        {
            return CloneExtension.Copy(this);
        }

        /// <summary>
        /// Drops the whole plan, so drawing can start again.
        /// </summary>
        internal void ClearRecourses()
        {
            DataContext.Clear();
            CurrentRoomGUID = null;
        }

        internal void WriteToXML(XmlDocument document, XmlElement root)
        {
            XmlElement selfElement = document.CreateElement(_XMLElementName);
            root.AppendChild(selfElement);
            selfElement.SetAttribute("CurrentRoomGUID", this.CurrentRoomGUID);

            XmlElement contextElement = document.CreateElement(DataContext._XMLElementName);
            selfElement.AppendChild(contextElement);
            this.DataContext.WriteToXML(document, contextElement);
        }

        /// <summary>
        /// Reads what WriteToXML wrote under root; a root without a result leaves an empty plan.
        /// </summary>
        internal void SetValues(XElement root)
        {
            XElement selfElement = root.Element(_XMLElementName);
            if (selfElement == null)
                return;
            XmlStringHelper.SetValueFromXml(this, "CurrentRoomGUID", selfElement);
            XElement contextElement = selfElement.Element(DataContext._XMLElementName);
            if (contextElement != null)
                this.DataContext.SetValues(contextElement);
        }
    }
}
