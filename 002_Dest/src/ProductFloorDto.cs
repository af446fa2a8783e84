using System;

/// <summary>
/// Created for every RoomProductDto by its field initializer; each clone of the product gets its
/// own copy.
/// </summary>
[Serializable]
public class ProductFloorDto
{
    /// <summary>
    /// None of these members are set up front, so the strings start as null.
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// 产品的id
    /// </summary>
    public string ProductID { get; set; }

    /// <summary>
    /// 产品贴图url
    /// </summary>
    public string ProductTexURL { get; set; }

    /// <summary>
    /// 产品贴图大小
    /// </summary>
    public string TexSize { get; set; }

    /// <summary>
    /// 产品贴图偏移
    /// </summary>
    public string TexOffset { get; set; }

    /// <summary>
    /// 产品贴图角度
    /// </summary>
    public double TexAngle { get; set; }

    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public ProductFloorDto Clone()
    {
        return (ProductFloorDto)this.MemberwiseClone();
    }
}
