using System;

/// <summary>
/// Sent to the host app after a show room was quick-copied into a room: comma-joined GUIDs of
/// the products that loaded and did not load, and of the groups that loaded.
/// </summary>
[Serializable]
public class QuickCopyShowRoomDto
{
    public string RoomGUID { get; set; }

    public string OldRoomGUID { get; set; }

    public string LoadedProduct { get; set; }

    public string NoLoadedProduct { get; set; }

    public string LoadedGroup { get; set; }
}
