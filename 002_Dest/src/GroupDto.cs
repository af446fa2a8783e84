using System;

/// <summary>
/// A level 1 group of a room as saved with the design (RoomDto.Groups): the product IDs it
/// holds and the image and JSON files written for it.
/// </summary>
[Serializable]
public class GroupDto
{
    public GroupDto Clone()
    {
        return (GroupDto)this.MemberwiseClone();
    }

    public string GroupGUID { get; set; }

    /// <summary>
    /// Comma-joined product IDs.
    /// </summary>
    public string ProductIDs { get; set; }

    public string GroupImageURL { get; set; }

    public string GroupJsonURL { get; set; }
}
