using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 助手三维模式撤销恢复数据集合
/// </summary>
public class zxb3DUndoAndRedoData
{
    /// <summary>
    /// 类型
    /// </summary>
    public UndoOrRedoType entype { get; set; }
    /// <summary>
    /// 产品Dto
    /// </summary>
    public RoomProductDto productDto { get; set; }
    /// <summary>
    /// 删除的产品Dto列表
    /// </summary>
    public List<RoomProductDto> delProducts = new List<RoomProductDto>();
    /// <summary>
    /// 三维门Dto
    /// </summary>
    public RoomWallDoorDto doorDto { get; set; }
    /// <summary>
    /// 三维窗Dto
    /// </summary>
    public RoomWallWindowDto winDto { get; set; }
    /// <summary>
    /// 三维洞Dto
    /// </summary>
    public RoomWallHoleDto holeDto { get; set; }
    /// <summary>
    /// 二维墙壁Dto
    /// </summary>
    public RoomWallDto wallDto { get; set; }
    /// <summary>
    /// 二维房间Dto
    /// </summary>
    public RoomDto roomDto { get; set; }
    /// <summary>
    /// 二维产品中的bedding
    /// </summary>
    public RoomProductDto beddingDto { get; set; }
    /// <summary>
    /// 二维产品中的bedding
    /// </summary>
    public RoomProductDto lastBeddingDto { get; set; }
}
