namespace BrareNia.Attachment
{
    public enum AttachmentType
    {
        /// <summary>
        /// Door, Window and Pass are the kinds DoubleFaceAttachment.CreateAttachment accepts.
        /// </summary>
        Door = 0, Window, Pass,
        RoomFloorMark,
        Comment,
        WallMark,
        Beam,
        // Only read by the CAD export; the engine never creates one.
        Background
    }

    public enum RoomFloorMarkType
    {
        Toilet = 0, Drain, UpWaterLevel, LowWaterLevel, Pipe, Pillar,
        Openings, Floorslot, Ditch, Hole, Beam
    }

    public enum WallMarkType
    {
        ForceElectricityBox=0,WeekElectricityBox,Radiator,NaturalGasMeter,HangingStove,
        AirConditionVent,Switch,WaterMeter,ThreeHoles,FineHoles,CableTV,NetWorkSocket
    }
}

namespace BrareNia.Attachment
{
    /// <summary>
    /// Base of everything placed on a plan: doors and windows, floor and wall marks, comments and
    /// beams. Owners are kept by GUID only.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public abstract class AttachmentBase : DrawingElement
    {
        public abstract AttachmentType Type { get; }

        [System.Runtime.Serialization.DataMember]
        public bool IsDeleted { get; internal set; }

        /// <summary>
        /// Writes the fields shared by all attachments, after the subclass's own.
        /// </summary>
        internal void WriteToXML(System.Xml.XmlElement selfElement)
        {
            selfElement.SetAttribute("GUID", this.GUID);
        }

        internal void _SetValuesFromXmlElement(System.Xml.Linq.XElement selfElement, DataContext dataContext)
        {
            this.GUID = selfElement.Attribute("GUID").Value;
            this.DataContext = dataContext;
        }
    }
}
