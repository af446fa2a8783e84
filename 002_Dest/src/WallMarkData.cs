using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Links a wall-mark object of the accurate drawing to its engine WallMark.
/// </summary>
public class WallMarkData : MonoBehaviour
{
    public WallMark myWallMark;
}
