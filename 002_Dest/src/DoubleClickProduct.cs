using System;

/// <summary>
/// Sent to the host app when the user double-taps a product: the product, whether it is in a
/// group (and a favourite group), and what kind of item it is.
/// </summary>
[Serializable]
public class DoubleClickProduct
{
    public RoomProductDto RoomProduct { get; set; }

    /// <summary>
    /// Kind of item tapped (0, 1 or 2).
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 1 when the product is in a group; FlipStatus is then the group's.
    /// </summary>
    public int isGroup { get; set; }

    public string FlipStatus { get; set; }

    /// <summary>
    /// "1" when the group was placed from a favourite group.
    /// </summary>
    public string isFavoriteGroup { get; set; }

    public string FavoriteGroupGUID { get; set; }

    /// <summary>
    /// Rotation of the around layout the product is in.
    /// </summary>
    public double AroundRadian { get; set; }

    public int canDelete { get; set; }

    /// <summary>
    /// 1 when the product is laid on the floor; TexSize is then the floor's tile size.
    /// </summary>
    public int isfloor { get; set; }

    public string TexSize { get; set; }
}

/// <summary>
/// A product of the room, sent to the host app when the user double-taps a room.
/// </summary>
[Serializable]
public class DoubleClickRoomProData
{
    public string RoomProGUID { get; set; }

    public Products proData { get; set; }
}
