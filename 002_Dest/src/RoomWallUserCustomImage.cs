using System;

/// <summary>
/// 房间墙壁自定义图片DTO
/// </summary>
[Serializable]
public class RoomWallUserCustomImage
{
    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public RoomWallUserCustomImage Clone()
    {
        // The texture is cloned so the copy does not share it with the original. The string,
        // number and enum members are already copied by value or are strings that cannot be
        // changed in place.
        RoomWallUserCustomImage copy = (RoomWallUserCustomImage)this.MemberwiseClone();
        // A null texture stays null in the copy.
        if (MyTex != null)
        {
            copy.MyTex = MyTex.Clone();
        }
        return copy;
    }

    /// <summary>
    /// 自增长ID
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// GUID
    /// </summary>
    public string gUID { get; set; }

    /// <summary>
    /// 自定义图片ID
    /// </summary>
    public string ImageGUID { get; set; }

    /// <summary>
    /// 墙壁GUID
    /// </summary>
    public string WallGUID { get; set; }

    /// <summary>
    /// 墙壁网格名称
    /// 冗余 查
    /// </summary>
    public string WallMeshName { get; set; }

    /// <summary>
    /// 墙图片所属分类
    /// </summary>
    public string BelongCategory { get; set; }

    /// <summary>
    /// 图片宽
    /// </summary>
    public float Width { get; set; }

    /// <summary>
    /// 图片高
    /// </summary>
    public float Height { get; set; }

    /// <summary>
    /// 展示类型(普通0，平铺1)
    /// </summary>
    public CustomImageType ShowType { get; set; }

    /// <summary>
    /// 用户操作状态，正常0，删除1
    /// </summary>
    public int State { get; set; }

    /// <summary>
    /// 坐标，格式为x,y,z
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// 贴图Dto
    /// </summary>
    public MyTextureDto MyTex { get; set; }
}
