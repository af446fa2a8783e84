using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 二维模式撤销恢复数据集合
/// </summary>
public class My2DUndoAndRedoData
{
    /// <summary>
    /// 第一个点
    /// </summary>
    public Vector3 firstPoint;
    /// <summary>
    /// 第二个点
    /// </summary>
    public Vector3 secondPoint;
    /// <summary>
    /// 类型
    /// </summary>
    public UndoOrRedoType type { get; set; }
    /// <summary>
    /// 二维点Dto
    /// </summary>
    public RoomPointDto pointDto { get; set; }
    /// <summary>
    /// 当前二维点Dto
    /// </summary>
    public RoomPointDto currentPointDto { get; set; }
    /// <summary>
    /// 添加的Point列表
    /// </summary>
    public List<RoomPointDto> addPoints = new List<RoomPointDto>();
    /// <summary>
    /// 删除的Point列表
    /// </summary>
    public List<RoomPointDto> delPoints = new List<RoomPointDto>();
    /// <summary>
    /// 删除的Point游戏对象列表
    /// </summary>
    public List<GameObject> delPointGObjs = new List<GameObject>();
    /// <summary>
    /// 当前二维墙壁Dto
    /// </summary>
    public RoomWallDto currentWallDto { get; set; }
    /// <summary>
    /// 二维墙壁Dto
    /// </summary>
    public RoomWallDto wallDto { get; set; }
    /// <summary>
    /// 添加的墙壁Dto列表
    /// </summary>
    public List<RoomWallDto> addWalls = new List<RoomWallDto>();
    /// <summary>
    /// 删除的墙壁Dto列表
    /// </summary>
    public List<RoomWallDto> delWalls = new List<RoomWallDto>();
    /// <summary>
    /// 删除的墙壁游戏对象列表
    /// </summary>
    public List<GameObject> delWallGObjs = new List<GameObject>();
    /// <summary>
    /// 二维房间Dto
    /// </summary>
    public RoomDto roomDto { get; set; }
    /// <summary>
    /// 当前二维房间Dto
    /// </summary>
    public RoomDto currentRoomDto { get; set; }
    /// <summary>
    /// 二维产品Dto
    /// </summary>
    public RoomProductDto productDto { get; set; }
    /// <summary>
    /// 删除的产品Dto列表
    /// </summary>
    public List<RoomProductDto> delProducts = new List<RoomProductDto>();
    /// <summary>
    /// Kept with the single houseGroupPro below. Only the list starts non-null.
    /// </summary>
    public List<HouseGroupProduct> houseGroupProList = new List<HouseGroupProduct>();
    
    /// <summary>
    /// 自动吸附在当前产品相应位置的产品Dto列表
    /// </summary>
    public List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();

    /// <summary>
    /// 当前户型房间Dto列表
    /// </summary>
    public List<RoomDto> currentRooms = new List<RoomDto>();
    /// <summary>
    /// 当前的波打线 
    /// </summary>
    public List<BoDaXianDto> currentRoomBodaXian = new List<BoDaXianDto>();

    /// <summary>
    /// 二维门Dto
    /// </summary>
    public RoomWallDoorDto doorDto { get; set; }
    /// <summary>
    /// 二维窗Dto
    /// </summary>
    public RoomWallWindowDto winDto { get; set; }
    /// <summary>
    /// 二维洞Dto
    /// </summary>
    public RoomWallHoleDto holeDto { get; set; }

    /// <summary>
    /// 二维产品中的bedding
    /// </summary>
    public RoomProductDto beddingDto { get; set; }
    /// <summary>
    /// 二维产品中的bedding
    /// </summary>
    public RoomProductDto lastBeddingDto { get; set; }

    /// <summary>
    /// Unlike the list members, this and houseProAround start as null.
    /// </summary>
    public HouseGroupProduct houseGroupPro { get; set; }
    public HouseProAround houseProAround { get; set; }
}
