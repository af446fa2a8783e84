public enum CloudRenderProType
{
    Furniture,
    Liang,
    ZhuZi,
}

public enum CommonObjectStatus
{
    Archived,
    Actived,
}

public enum CustomImageType
{
    PingPu,
    ZhengPu,
    JuZhong,
}

public enum HouseLayoutSolutionAuthority
{
    Mine,
    Company,
    All,
}

public enum HouseLayoutSolutionStatus
{
    Archived,
    Draft,
    RequestPublish,
    Actived,
    RequestBackToDraft,
    PublishAuditDisapproved,
    DraftAuditDisapproved,
}

public enum My2DFingerGestureType
{
    My2DOneTap,//单手指
    My2DDoubleTap,//双击
    My2DDrag,//普通拖动
    My2DLongPress,//长按
    My2DFingerDown,//手指直接按下
}

public enum ProduceMode
{
    Floor,
    Wall,
    Celling,
}

/// <summary>
/// Values are fixed category IDs, not positions, so existing numbers must not change.
/// </summary>
public enum ProduceSortList
{
    /// <summary>
    /// Several members have no ID suffix but are used the same way as the others.
    /// </summary>
    defaultTianHuaBanID = 2375,
    defaultQiangZhiID = 2340,
    defaultQiangZhuanID = 7393,
    defaultDiBanID = 2330,
    defaultDiZhuanID = 2380,
    defaultXiDingDengID = 10110,
    defaultDiaoDengID = 3305,
    defaultTaiDengID = 3306,
    defaultLuoDiDengID = 3307,
    defaultDiDengID = 3308,
    defaultWallDengID = 3315,
    defaultChuangLianID = 7050,
    defaultShiPinID = 3000,
    defaultMenID = 2335,
    defaultChuangID = 6020,
    default3DWallParentID = 7000,
    defaultGuaHuaID = 7010,
    defaultDiTanID = 3180,
    defaultPinHua = 7390,
    defaultLuoDiChuangID = 7320,
    defaultBedID = 1010,
    defaultBeddingID = 3200,
    defaultWallHole = 7375,
    defaultDiaoDing = 7333,
    defaultZhengQiang = 7225,
    defaultZaoXinQiang = 7110,
    defaultJiaYing = 7336,
    defaultTiJiaoXian = 7339,
    defaultDingXian = 7344,
    defultYangTai = 7342,
    defaultCommon = 9999,
    defaultChaJi = 1070,
    defaultBoDaXian = 10000,
    defaultYaoXian = 11000,
    defaultHuanRaoZhuo = 9014,
    defaultHuanRaoYi = 9026,
    defaultLiang = 7396,
    defaultDingQi = 10010,
    defaultShiGaoXian = 10130,
    defaultZhuZi = 22360,
    defaultKouBan = 22390,
    defaultGuiZaoNiShangPin = 22260,
    defaultGuiZaoNiSuCai = 22270,
    defaultDingDi,//ID unknown; only the editor's drag preview compares it
}

/// <summary>
/// Lifecycle of a material download, starting from DidNotDownload.
/// </summary>
public enum SourcesLoadStatus
{

    //素材加载状态
    DidNotDownload,//图片没有加载状态
    IsDownloading,//正在下载
    DownloadComplete,//下载完成
    DownloadFailed,//下载失败
}

//素材上传状态
public enum SourcesUploadStatus
{
    Yes,//上传中
    No,//未上传
}

//本地数据库相关的枚举

//create room type
//个人改户型的时候，都是默认是RoomTypeDraw
public enum CreateRoomType
{
    RoomTypeDraw,//自由绘制
    RoomTypeRect,//矩形
    RoomTypeL,//L型
    RoomTypeConvex,//凸形(反时针)
    RoomTypeLMirror,//镜像L型
    RoomTypeConvexMirror,//镜像凸形
    RoomTypeConcave,//凹形
    RoomTypeCross,//十字形
}

public enum UndoOrRedoStatus
{

    UndoStatus,//撤销判断
    RedoStatus,//恢复判断
}

//撤销和恢复使用的类型
public enum UndoOrRedoType
{
    //撤销操作
    Default,//什么操作也没有

    //房间部分
    DrawRoomPoint,//自由绘制,绑定这个UNDO使用
    /// <summary>
    /// Undo for a whole rectangular room is bound to this entry, while free drawing binds
    /// DrawRoomPoint.
    /// </summary>
    DrawRectRoom,//绘制矩形房间，绑定这个UNDO使用
    DeleteRoom,//删除房间

    //墙上的物品
    AddFloor,//添加地砖
    AddTianHuaBan,//添加天花板
    AddWallTexture,//添加墙纸
    AddFurniture,//添加家具
    AddDoorOrWin,//添加门窗
    ReplaceDoorWin,//门窗替换添加
    DeleteDoorOrWin,//删除门窗
    MoveDoorOrWin,//门窗移动
    ChangeDoorOrWin,//改变门窗（旋转或者翻转镜像）
    MirrorDoorOrWin,//只镜像门窗
    MoveFurniture,//移动家具
    RotationFurniture,//旋转家具
    MirrorFurniture,//镜像家具
    DeleteFurniture,//删除家具

    CopyFurniture,//拷贝家具
    //点和墙这两部分的操作（一定是一块儿绘制的）
    ChangeZaoXingQiang,//改变造型墙
    ChangeSuCai, //切换素材
    ChangeDiaoDing, //切换吊顶
    /// <summary>
    /// Changing thickness also changes length, but it is still recorded as a single undo entry of
    /// its own.
    /// </summary>
    ChangeThickness,//修改厚度（厚度对长度造成影响，这两个是连在一起的，但是不能算在一起）

    SplitWall,//分开墙体

    //点和墙这两部分的操作（一定是一块儿绘制的）
    DeleteWall,//删除墙体
    MoveWall,//移动墙体
    MovePoint,//移动点
    DeletePoint,//删除点


    //踢脚线和顶线部分的操作
    AddMeshATiJiaoXian,//墙A边踢脚线绘制
    AddMeshBTiJiaoXian,//墙B边踢脚线绘制
    AddMeshADingXian,//墙A边顶线绘制
    AddMeshBDingXian,//墙B边顶线绘制

    ChangeMeshATiJiaoXianTexture,//修改墙A边踢脚线贴图
    ChangeMeshBTiJiaoXianTexture,//修改墙B边踢脚线贴图
    ChangeMeshADingXianTexture,//修改墙A边顶线贴图
    ChangeMeshBDingXianTexture,//修改墙B边顶线贴图

    ChangeMeshATiJiaoXianHeight,//修改墙A边踢脚线高度
    ChangeMeshBTiJiaoXianHeight,//修改墙B边踢脚线高度
    ChangeMeshADingXianHeight,//修改墙A边顶线高度
    ChangeMeshBDingXianHeight,//修改墙B边顶线高度

    DeleteMeshATiJiaoXian,//删除墙A边踢脚线
    DeleteMeshBTiJiaoXian,//删除墙B边踢脚线
    DeleteMeshADingXian,//删除墙A边顶线
    DeleteMeshBDingXian,//删除墙B边顶线


    //腰线的操作
    AddMeshAYaoXian,//墙A边添加腰线
    AddMeshBYaoXian,//墙B边添加腰线
    ChangeMeshAYaoXianTexture,//修改墙A边腰线贴图
    ChangeMeshBYaoXianTexture,//修改墙B边腰线贴图
    ChangeMeshAYaoXianHeight,//修改A边腰线高度
    ChangeMeshBYaoXianHeight,//修改B边腰线高度
    /// <summary>
    /// Despite the Texture suffix, these two entries delete the waist line itself.
    /// </summary>
    DeleteMeshAYaoXianTexture,//删除墙A边的腰线
    DeleteMeshBYaoXianTexture,//删除墙B边的腰线

    //腰线全屋操作
    AddYaoXianAllRoom,//A边和B边全部添加腰线
    ChangeYaoXianHeightAllRoom,//全房间修改A-B边腰线的高度
    DeleteYaoXianAllRoom,//删除全房间A-B边腰线

    //波打线相关操作
    AddBoDaXian,//添加波打线（设置波打线贴图）
    DeleteBoDaXian,//删除波打线（设置波打线贴图）
    ChangeBoDaXianFenQuTexture,//改变波打线的贴图
    ChangeBoDaXianWallPosition,//改变波打线的外直径
    ChangeBoDaXianGroupPosition,//改变波打线的内直径

    AddCustomeImage,//添加图片

    AddGroup,//增加组
    MoveGroup,//移动组
    RotationGroup,//旋转组
    MirrorGroup,//镜像组
    DeleteGroup,//删除组
    CopyGroup,//复制组
    SplitGroup,//分解组

    CreateAround,//创建围合
    ModifyAround,//修改围合
    ModifyAroundAngle,//修改围合的角度

    //自由绘制相关操作
    FreeDrawChangeWallLength,//修改墙体长度
    FreeDrawAddPoint,//添加点
    FreeDrawBiHe,//闭合
    FreeDrawAddFirstPoint,//增加第一个点
    FreeDrawAddSecondPoint,//增加第二个点

    EntranceDoorMove,//入户门的移动操作
    EntranceDoorChange,//入户门的翻转镜像操作

    FreeDrawDragWall,//拖动墙体绘制
}

public enum UserType
{
    Mine,
    Company,
    Administrator,
}
