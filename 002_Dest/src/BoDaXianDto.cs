using System;
using System.Collections.Generic;

/// <summary>
/// 波打线Dto
/// </summary>
[Serializable]
public class BoDaXianDto
{
    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public BoDaXianDto Clone()
    {
        // MemberwiseClone copies the references, so without the two Clone calls below the copy
        // would share its textures with the original and an edit to one would show in the other.
        BoDaXianDto copy = (BoDaXianDto)this.MemberwiseClone();
        if (BoDaXianTex != null)
        {
            // Only the two texture objects are cloned. BoDaXianWalls and BoDaXianPoints are public
            // fields that stay shared lists, so adding to or removing from the copy's lists also
            // changes the original.
            copy.BoDaXianTex = BoDaXianTex.Clone();
        }
        if (FloorTex != null)
        {
            copy.FloorTex = FloorTex.Clone();
        }
        // A null texture stays null in the copy, so callers must still check BoDaXianTex and
        // FloorTex before use.
        return copy;
    }

    public string GUID { get; set; }
    /// <summary>
    /// 房间Id
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 波打线缝宽
    /// </summary>
    public float Width { get; set; }
    /// <summary>
    /// 删除状态：
    /// 0：默认
    /// 1：删除
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// Texture of the border line itself. Clone gives the copy its own instance.
    /// </summary>
    public MyTextureDto BoDaXianTex { get; set; }

    /// <summary>
    /// Texture of the floor inside the border. Clone gives the copy its own instance.
    /// </summary>
    public MyTextureDto FloorTex { get; set; }

    /// <summary>
    /// 波打线类型
    ///  波打线类型    1：单线、2：双线、3：平铺地板
    /// </summary>
    public int MyType { get; set; }


    /// <summary>
    /// 平铺地板下 距离当前房间墙的距离
    /// </summary>
    public double DistanceWall { get; set; }
    /// <summary>
    /// 地坪面积
    /// 仅通过使用波打线  绘制出用户整个房间大小时才使用
    /// </summary>
    public double Area { get; set; }

    /// <summary>
    /// 波打线墙的列表
    /// </summary>
    public List<BoDaXianWallDto> BoDaXianWalls;

    /// <summary>
    /// 波打线点的列表
    /// </summary>
    public List<BoDaXianPointDto> BoDaXianPoints;
}

/// <summary>
/// 波打线墙Dto
/// </summary>
[Serializable]
public class BoDaXianWallDto
{
    /// <summary>
    /// Walls link to points only through BeginPointGUID and EndPointGUID, and to their border
    /// through ParentGUID, so these GUIDs must match entries in the parent's lists.
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 起始点
    /// </summary>
    public string BeginPointGUID { get; set; }
    /// <summary>
    /// 结束点
    /// </summary>
    public string EndPointGUID { get; set; }
    /// <summary>
    /// 波打线GUID
    /// </summary>
    public string ParentGUID { get; set; }

    /// <summary>
    /// 删除状态：
    /// 0：默认
    /// 1：删除
    /// </summary>
    public int DeleteStatus { get; set; }
}

/// <summary>
/// 波打线点Dto
/// </summary>
[Serializable]
public class BoDaXianPointDto
{
    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public BoDaXianPointDto Clone()
    {
        // Every member is a string or a number, so a shallow copy is already a full copy.
        return (BoDaXianPointDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    /// <summary>
    /// 波打线
    /// </summary>
    public string ParentGUID { get; set; }

    /// <summary>
    /// Kept alongside GUID and copied by Clone like every other member.
    /// </summary>
    public string temporaryGUID { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
}
