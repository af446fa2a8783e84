using System;

/// <summary>
/// A product group (组合) placed in a design. Products is the comma-joined list of the
/// RoomProductDto GUIDs in the group; sub groups point to their parent through ParentGUID.
/// </summary>
[Serializable]
public class HouseGroupProduct
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public HouseGroupProduct Clone()
    {
        return (HouseGroupProduct)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    public string HouseLayoutGUID { get; set; }

    public string RoomDtoGUID { get; set; }

    /// <summary>
    /// GUID of the group this one is nested in; empty for a level 1 group.
    /// </summary>
    public string ParentGUID { get; set; }

    /// <summary>
    /// 1 for a top-level group.
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// Comma-joined GUIDs of the products in the group.
    /// </summary>
    public string Products { get; set; }

    public string key { get; set; }

    /// <summary>
    /// Centre "x_z" of the group in the plan.
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// Rotation of the group in degrees.
    /// </summary>
    public double angel { get; set; }

    /// <summary>
    /// Size "width_depth_height".
    /// </summary>
    public string realSize { get; set; }

    public string FlipStatus { get; set; }

    /// <summary>
    /// GUID of the favourite group it was placed from.
    /// </summary>
    public string FavoriteGroupGUID { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }
}
