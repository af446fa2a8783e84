/*
 * Bundles a window, door and hole DTO for a wall with a DoubleFaceAttachment and a marginLeft
 * value.
 */
using BrareNia.Attachment;

/// <summary>
/// 墙体和门窗.
/// </summary>
public class MyDoorWinInWall
{
    public RoomWallWindowDto _myWin { get; set; }
    public RoomWallDoorDto _myDoor { get; set; }
    public RoomWallHoleDto _myHole { get; set; }
    public DoubleFaceAttachment doubleFaceAttachment { get; set; }
    public float marginLeft { get; set; }
}
