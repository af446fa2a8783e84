using System;

/// <summary>
/// A corner point of the plan. x and y are the plan coordinates (the scene's X and Z).
/// </summary>
[Serializable]
public class RoomPointDto
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public RoomPointDto Clone()
    {
        return (RoomPointDto)this.MemberwiseClone();
    }

    public string id { get; set; }

    public string gUID { get; set; }

    /// <summary>
    /// GUID of the room the point was drawn for.
    /// </summary>
    public string RoomDtoGuid { get; set; }

    public float x { get; set; }

    public float y { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }
}
