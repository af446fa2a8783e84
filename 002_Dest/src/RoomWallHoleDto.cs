using System;

/// <summary>
/// 门窗 洞dto
/// </summary>
[Serializable]
public class RoomWallHoleDto
{
    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public RoomWallHoleDto Clone()
    {
        // All members are strings, doubles, an int or a bool, so a shallow copy fully separates
        // the copy from the original. The members match the door and window objects.
        return (RoomWallHoleDto)this.MemberwiseClone();
    }

    /// <summary>
    /// Stored apart from gUID. Both are kept and copied as they stand.
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// guid
    /// </summary>
    public string gUID { get; set; }

    /// <summary>
    /// 门所在吃GUID值
    /// </summary>
    public string wallGUID { get; set; }

    /// <summary>
    /// 门名称
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 门从起点开始算  距离是多少
    /// </summary>
    public double distanceFromStart { get; set; }

    /// <summary>
    /// 是否是盖亚预设的门洞
    /// </summary>
    public bool isGaiaDefault { get; set; }

    /// <summary>
    /// 开门面的墙GUID
    /// </summary>
    public string backWallGUID { get; set; }

    /// <summary>
    /// 门在开门面的墙中的距离
    /// </summary>
    public double backWallDistanceFromStart { get; set; }

    /// <summary>
    /// 门大小
    /// 对应American3DTool代码中Gaia.METsize
    /// </summary>
    public string originalSize { get; set; }

    /// <summary>
    /// 真实门大小
    /// 对应American3DTool代码中metsize
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 门反转参数
    /// TWist值 
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    /// 门离地高度
    /// </summary>
    public float marginFloor { get; set; }

    /// <summary>
    /// 门的产品ID
    /// </summary>
    public string doorProductID { get; set; }

    /// <summary>
    /// 是否是管线  0  不是  1 是
    /// </summary> 
    public int isMaterial { get; set; }

    /// <summary>
    /// 删除状态：
    /// 0：默认
    /// 1：删除
    /// </summary>
    public int DeleteStatus { get; set; }
}
