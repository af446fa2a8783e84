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
        Beam
    }

    public enum RoomFloorMarkType
    {
        Toilet = 0, Drain, UpWaterLevel, LowWaterLevel, Pipe, Pillar
    }

    public enum WallMarkType
    {
        ForceElectricityBox=0,WeekElectricityBox,Radiator,NaturalGasMeter,HangingStove,
        AirConditionVent,Switch,WaterMeter,ThreeHoles,FineHoles,CableTV,NetWorkSocket
    }
}
