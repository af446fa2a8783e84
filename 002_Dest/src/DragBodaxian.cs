using UnityEngine;

/// <summary>
/// Marks a 2D border (BoDaXian) strip. Taps on the strip are handled through its "boDaXian" tag
/// (DrawRoomScript), so this component holds nothing.
/// </summary>
public class DragBodaxian : MonoBehaviour
{
}
