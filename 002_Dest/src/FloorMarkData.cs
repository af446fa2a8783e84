using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Links a floor-mark object of the accurate drawing to its engine RoomFloorMark.
/// </summary>
public class FloorMarkData : MonoBehaviour
{
    public RoomFloorMark myRoomFloorMark;
}
