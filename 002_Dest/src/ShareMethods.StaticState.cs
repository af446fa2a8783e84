/*
 * Holds process-wide static state for the floor-plan editor (display colours, scale and UV
 * defaults, 2D and 3D load counters, the current solution data, wall lists, download caches and
 * interaction flags) and the instance methods that keep that state in step with the drawn rooms
 * and the 3D scene. CreateRoomDtoByGaiaRoom and deleteRoomDtoByGaiaRoom add, update or remove the
 * room, point and wall records in currentProgramData, matching them by GUID. getNy3DAllProducts
 * adds to my3DProductAmount the number of items a room still needs to load in 3D.
 * cancelReturn2DEmpty3DResource zeroes the counters and empties the download queues before it
 * calls getNy3DAllProducts, then destroys that room's 3D objects and prunes downloadedURL through
 * cancelURL. getProductFourLeg uses raycasts to measure how far an object's edges are from the
 * surrounding walls, and saveEndReloadRoomData writes a saved solution id and screenshot URLs back
 * into the current data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrareNia;
using System.Linq;

public partial class ShareMethods : MonoBehaviour {
    #region var

    /// <summary>
    /// 灯开关颜色 暖黄橙色 255_214_191
    /// </summary>
    [HideInInspector]
    public static Color sunOpenColor = new Color(1f, 0.72549019607f, 0f);
    /// <summary>
    /// 灯开关颜色 白色
    /// </summary>
    [HideInInspector]
    public static Color sunCloseColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// 点击墙获取坐标时间间隔大小
    /// </summary>
    [HideInInspector]
    public static int tapPointDistanceNum = 30;
    /// <summary>
    /// 家具吸入的判断距离
    /// </summary>
    [HideInInspector]
    public static float productAdsorbentMaxDistance = 8;


    /// <summary>
    /// 当前2D家具总资源加载数量
    /// </summary>
    [HideInInspector]
    public static int my2DProductAmount = 0;

    /// <summary>
    /// 当前2D家具已加载数量
    /// </summary>
    [HideInInspector]
    public static int my2DProductTheCurrentLoad = 0;
    /// <summary>
    /// 当前3D家具总资源加载数量
    /// </summary>
    [HideInInspector]
    public static int my3DProductAmount = 0;
    /// <summary>
    /// 当前3D家具已加载数量
    /// </summary>
    [HideInInspector]
    public static int my3DProductTheCurrentLoad = 0;
    /// <summary>
    /// 是否是新的2D设计套码数据
    /// </summary>
    [HideInInspector]
    public static bool isNewDrawHouseCode = true;

    /// <summary>
    /// 单独墙体集合
    /// </summary>
    [HideInInspector]
    public static List<RoomWallDto> _aloneWallList = new List<RoomWallDto>();

    /// <summary>
    /// 当前方案数据
    /// </summary>
    [HideInInspector]
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto();

    /// <summary>
    /// 外墙
    /// </summary>
    public static List<RoomWallDto> _outerWall = new List<RoomWallDto>();

    /// <summary>
    /// 户型中墙线宽度
    /// </summary>
    [HideInInspector]
    public static int lineWidth = 5;

    /// <summary>
    /// 等比缩小数值,基准点为1920*1080
    /// </summary>
    [HideInInspector]
    public static float exceptNum = 100;
    /// <summary>
    /// 家具模型比2d家具图片放大倍数
    /// </summary>
    [HideInInspector]
    public static float furnitureScale = 10.0f;
    /// <summary>
    /// 3d1改造删除或者新创建项目时重置为0,之前是2
    /// </summary>
    [HideInInspector]
    public static float zeroY = 0;
    /// <summary>
    /// 3D 地转默认  UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float defFloorUVW = 900;
    /// <summary>
    /// 3D 地转默认  UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float defFloorUVH = 125;
    /// <summary>
    /// proUvScalePer 中对应的宽高。也不一定是2048,因子为地转图文件的实际大小。
    /// </summary>
    [HideInInspector]
    public static float defFloorUVScale = 2048;

    /// <summary>
    /// 当前上传日志
    /// </summary>
    [HideInInspector]
    public static UploadLog currentUpLoadLog = new UploadLog();

    /// <summary>
    /// 是否为3d模式
    /// </summary>
    public static bool is3D = false;
    /// <summary>
    /// 是否在移动家具
    /// </summary>
    public static bool isMoveProduct = false;

    /// <summary>
    /// 已经下载好的材质数组
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, Material> loadedMaterial = new Dictionary<string, Material>();
    /// <summary>
    /// 已下载地址
    /// </summary>
    [HideInInspector]
    public static List<string> downloadedURL = new List<string>();

    /// <summary>
    /// 默认最大缓存数量
    /// </summary>
    [HideInInspector]
    public static int maxMemory = 50;
    /// <summary>
    /// 是否是拖动户型中的点和墙
    /// </summary>
    public static bool isDragWallandPoint = false;

    /// <summary>
    /// 是否线旋转中拖动家具
    /// </summary>
    public static bool isRotateProductIn2D = false;

    /// <summary>
    /// 内墙
    /// </summary>
    public static List<RoomWallDto> _interWall = new List<RoomWallDto>();

    /// <summary>
    /// 设备为ipad的时候内存不够危险
    /// </summary>
    public static float useMemoryInPadValue = 0;

    /// <summary>
    /// 是否重载关卡
    /// </summary>
    public static bool isLoadedLevelFromScene1 = false;

    /// <summary>
    /// 重载关卡之前备份的方案数据
    /// </summary>
    public static string beforeLoadLevelProgramData = string.Empty;

    /// <summary>
    /// 当前选择的房间GUID
    /// </summary>
    public static string currentClickRoomGUID = string.Empty;

    /// <summary>
    /// 当前选择的房间点
    /// </summary>
    public static string currentClickRoomPoints = string.Empty;

    /// <summary>
    /// 腰线 UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float yaoXianDefUVW = 200;
    /// <summary>
    /// 腰线 UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float yaoXianDefUVH = 100;
    /// <summary>
    /// 拨打线 UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float boDaXianDefUVW = 400;
    /// <summary>
    /// 拨打线 UV中限定的矩形框长度和宽度（放缩度）单位毫米
    /// </summary>
    [HideInInspector]
    public static float boDaXianDefUVH = 100;
    /// <summary>
    /// 地漏预设置类型编号 新版
    /// </summary>
    [HideInInspector]
    public static int newDizhuanID = 39307;
    /// <summary>
    /// 默认射灯类型
    /// </summary>
    [HideInInspector]
    public static string defaultSheDengType = "103";
    /// <summary>
    /// 默认射灯角度 亮度
    /// </summary>
    [HideInInspector]
    public static int defaultSheDengBrightness = 40000;
    /// <summary>
    /// 默认射灯颜色
    /// </summary>
    [HideInInspector]
    public static string defaultSheDengColor = "255_214_191";
    /// <summary>
    /// 默认面光类型
    /// </summary>
    [HideInInspector]
    public static string defaultMianGuangType = "201";
    /// <summary>
    /// 默认面光亮度
    /// </summary>
    [HideInInspector]
    public static int defaultMianGuangBrightness = 10;
    /// <summary>
    /// 默认面光射灯颜色
    /// </summary>
    [HideInInspector]
    public static string defaultMianGuangColor = "255_214_191";
    /// <summary>
    /// 绘制户型iso端的基础分辨率
    /// </summary>
    [HideInInspector]
    public static float iOSDefScreenWidth = 1024;
    /// <summary>
    /// 绘制户型iso端的基础分辨率
    /// </summary>
    [HideInInspector]
    public static float iOSDefScreenHeight = 768;
    /// <summary>
    /// right触摸 目标角标 
    /// </summary>
    public static GameObject cornerObj = null;
    /// <summary>
    /// 工具栏中的上下置顶是否点击状态
    /// </summary>
    public static bool isUpDown = false;
    /// <summary>
    /// 复制功能 当前选中家具比编辑家具少1 置为0
    /// </summary>
    public static int copycurrentObjNumber = 1;

    /// <summary>
    /// 3d方案接口使用参数
    /// </summary>
    public static string key_3D = "YOUR_3D_API_KEY";

    /// <summary>
    /// 重叠的家具
    /// </summary>
    public static List<GameObject> overlapProductList = new List<GameObject>();
    #endregion
    #region 公共静态方法
    /// <summary>
    /// 根据room生成房间roomdto数据（编辑模式下，点击完成绘制）
    /// </summary>
    public void CreateRoomDtoByGaiaRoom(GaiaRoom gaiaRoom) {
        // Looks up the room record by GUID. When there is none, a new record is built with empty
        // point and wall lists and appended to currentProgramData.RoomList. Later calls for the
        // same room then update that one record and add no duplicates.
        RoomDto _roomDto = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (_roomDto == null) {
            _roomDto = new RoomDto();
            _roomDto.isOpenedSetLight = false;
            _roomDto.WallGUIDList = new List<string>();
            _roomDto.gUID = gaiaRoom.GUID;
            _roomDto.PointGUIDList = new List<string>();
            _roomDto.ceilingTextureColor = "1_1_1";


            _roomDto.PointGUIDList = new List<string>();
            currentProgramData.RoomList.Add(_roomDto);
        }
        // The flag is reset on existing records too, so a room whose record was marked deleted
        // becomes active again when it is redrawn.
        _roomDto.DeleteStatus = 0;
        // The point GUID list is rebuilt from scratch in the order GetPoints returns them. Each
        // point record is then found or created in PointList by GUID, in the same way as the room
        // record.
        _roomDto.PointGUIDList.Clear();
        List<GaiaPoint> _pointList = gaiaRoom.GetPoints();
        foreach (GaiaPoint item in _pointList) {
            _roomDto.PointGUIDList.Add(item.GUID);
            RoomPointDto _pd = GetPointDataByGUID(item.GUID);
            if (_pd == null) {
                _pd = new RoomPointDto();
                _pd.gUID = item.GUID;
                currentProgramData.PointList.Add(_pd);
            }
            // Coordinates are rewritten on every call, for new and existing records alike. The
            // stored y is taken from the drawing point's Z, so the plan is kept in the ground X-Z
            // plane.
            _pd.x = item.X;
            _pd.y = item.Z;
        }
        // Walls are rebuilt in the same way. A new wall record starts undeleted with thickness
        // lineWidth (5 by default). An existing record keeps its thickness and delete status, and
        // only its begin and end point GUIDs are refreshed from the drawing wall.
        _roomDto.WallGUIDList.Clear();
        List<GaiaWall> _wList = gaiaRoom.GetWalls();
        foreach (GaiaWall item in _wList) {
            _roomDto.WallGUIDList.Add(item.GUID);
            RoomWallDto _rw = GetWallDataByGUID(item.GUID);
            if (_rw == null) {
                _rw = new RoomWallDto();
                _rw.gUID = item.GUID;
                _rw.DeleteStatus = 0;
                _rw.thickness = lineWidth;
                currentProgramData.WallList.Add(_rw);
            }
            _rw.BeginPointGUID = item.StartingPoint.GUID;
            _rw.EndPointGUID = item.EndingPoint.GUID;
        }
    }
    /// <summary>
    /// 删除数据上的roomdto
    /// </summary>
    public void deleteRoomDtoByGaiaRoom(GaiaRoom gaiaRoom) {
        // Removes the room, its points and its walls from the data, shared ones too: the caller
        // clears every room in turn.
        RoomDto _roomDto = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (_roomDto != null) {
            currentProgramData.RoomList.Remove(_roomDto);
            _roomDto = null;
        }
        // Point and wall records are found by GUID and removed. A GUID with no record is skipped,
        // so calling this twice, or for a room that was never saved, leaves the lists unchanged.
        // Setting the locals to null does not affect the lists.
        List<GaiaPoint> _pointList = gaiaRoom.GetPoints();
        foreach (GaiaPoint item in _pointList) {
            RoomPointDto _pd = GetPointDataByGUID(item.GUID);
            if (_pd != null) {
                currentProgramData.PointList.Remove(_pd);
                _pd = null;
            }
        }
        List<GaiaWall> _wList = gaiaRoom.GetWalls();
        foreach (GaiaWall item in _wList) {
            RoomWallDto _rw = GetWallDataByGUID(item.GUID);
            if (_rw != null) {
                currentProgramData.WallList.Remove(_rw);
                _rw = null;
            }
        }
    }
    /// <summary>
    /// 点击的家具是否可以删除 1 可删除 0 不可删除
    /// </summary>
    public int getTapProCanDelete(ProduceSortList sortList) {
        // Returns 1 unless the solution has basicsProviderType 2 and ProviderType 1. In that case
        // only the five sorts tested below return 0. Every other sort, and every sort under any
        // other provider combination, stays deletable.
        int canDelete = 1;
        if (currentProgramData.basicsProviderType == 2 && currentProgramData.ProviderType == 1) {
            if (sortList == ProduceSortList.defaultLiang || sortList == ProduceSortList.defaultZhuZi || sortList == ProduceSortList.defaultMenID || sortList == ProduceSortList.defaultChuangID || sortList == ProduceSortList.defaultWallHole) {
                canDelete = 0;
            }
        }
        return canDelete;
    }
    /// <summary>
    /// 获取户型(门垭口窗台加载完成后) 2D模式下 点击 全景小按钮(生成真3D模型)需要加载的资源数量
    /// </summary>
    public void getNy3DAllProducts(GaiaRoom currentRoom) {
        // A null room adds nothing. Otherwise the room's record is fetched by GUID and then used
        // without a null check, so the room must already have a record, for example one made by
        // CreateRoomDtoByGaiaRoom.
        if (currentRoom != null) {
            RoomDto _rDto = GetRoomDtoDataByGUID(currentRoom.GUID);
            // A product belongs to the room if its RoomDtoGuid string contains the room GUID, or
            // if the part of its wallGUID before the first underscore is one of the room's walls.
            // For example, "w123456_a" gives "w123456". wallGUID is only considered when it is
            // longer than 5 characters. Deleted products and products whose 3D object already
            // exists are skipped, so only products still to be loaded add to the count.
            foreach (RoomProductDto item in currentProgramData.RoomProductDtoList) {
                if (item.DeleteStatus == 1) continue;
                bool amountIsAdd = false;
                if (item.RoomDtoGuid != null && item.RoomDtoGuid.Contains(_rDto.gUID)) {
                    amountIsAdd = true;
                }
                if (item.wallGUID != null && item.wallGUID.Length > 5) {
                    string _wGuid = item.wallGUID.Split('_')[0];
                    if (_rDto.WallGUIDList.Contains(_wGuid)) {
                        amountIsAdd = true;
                    }
                }
                if (amountIsAdd) {
                    if (GetProduct3DGObj(item.gUID) != null) continue;
                    my3DProductAmount++;
                }
            }
            // For each wall of the room, every door, window and hole that is neither deleted
            // (DeleteStatus 1) nor isGaiaDefault adds one to the count.
            List<RoomWallDto> _rwList = shareMethods.getCurrentRoomAllWallData(_rDto);
            if (_rwList != null) {
                for (int i = 0; i < _rwList.Count; i++) {
                    if (_rwList[i].WallDoorList != null && _rwList[i].WallDoorList.Count > 0) {
                        for (int j = 0; j < _rwList[i].WallDoorList.Count; ++j) {
                            RoomWallDoorDto w = _rwList[i].WallDoorList[j];
                            if (w.DeleteStatus == 1) continue;
                            if (w.isGaiaDefault) continue;
                            my3DProductAmount++;
                        }
                    }
                    if (_rwList[i].WallWindowList != null && _rwList[i].WallWindowList.Count > 0) {
                        for (int j = 0; j < _rwList[i].WallWindowList.Count; ++j) {
                            RoomWallWindowDto w = _rwList[i].WallWindowList[j];
                            if (w.DeleteStatus == 1) continue;
                            if (w.isGaiaDefault) continue;
                            my3DProductAmount++;
                        }
                    }
                    if (_rwList[i].WallHoleList != null && _rwList[i].WallHoleList.Count > 0) {
                        for (int j = 0; j < _rwList[i].WallHoleList.Count; ++j) {
                            RoomWallHoleDto w = _rwList[i].WallHoleList[j];
                            if (w.DeleteStatus == 1) continue;
                            if (w.isGaiaDefault) continue;
                            Debug.Log("垭口");
                            my3DProductAmount++;
                        }
                    }
                    // Inside the wall loop, every custom image whose State is not 1, whose
                    // WallGUID equals this wall's GUID and whose own GUID is longer than 5
                    // characters also adds one.
                    foreach (HouseUsedCustomImage house in currentProgramData.HouseUsedCustomImage) {
                        if (house.State == 1) continue;
                        if (house.WallGUID == _rwList[i].gUID && house.gUID != null && house.gUID.Length > 5) {
                            Debug.Log("自定义图片");
                            my3DProductAmount++;
                        }
                    }
                }
            }
            // Each BoDaXian entry with DeleteStatus 0 adds one. The method only ever increments
            // my3DProductAmount and never resets it, so the caller must zero it first, as
            // cancelReturn2DEmpty3DResource does, or the counts from earlier calls pile up.
            if (_rDto.BoDaXianList != null && _rDto.BoDaXianList.Count > 0) {
                for (int i = 0; i < _rDto.BoDaXianList.Count; ++i) {
                    if (_rDto.BoDaXianList[i].DeleteStatus == 0) {
                        Debug.Log("拨打线");
                        my3DProductAmount++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 取消返回2D 且 加载3D时 清除无用资源
    /// </summary>
    public void cancelReturn2DEmpty3DResource() {
        // The 3D view is left before anything is torn down. Both 3D counters are zeroed here
        // because getNy3DAllProducts, called further down, only adds to my3DProductAmount.
        CHouse3D.cHouse3D.Back2D(true);
        ToCSpriteShareMethods.current.setOnTap = false;
        my3DProductAmount = 0;
        my3DProductTheCurrentLoad = 0;
        // Sets the cancel flag and empties all four download lists (waiting, loading,
        // dont-download and callback), dropping every pending request before the new count is
        // made.
        DownloadManage.downloadManage.isCancelGo3D = true;
        DownloadManage.downloadManage.waitingLoadList.Clear();
        DownloadManage.downloadManage.loadingList.Clear();
        DownloadManage.downloadManage.dontDownloadList.Clear();
        DownloadManage.downloadManage.callbackList.Clear();
        GaiaRoom currentRoom = null;
        Debug.Log("返回2d清空3d下载资源 = ");
        // The target room is the one whose GUID equals CPortRoomGUID, searched only when that GUID
        // is longer than 10 characters. Otherwise currentRoom stays null: nothing is counted and
        // no 3D object is destroyed, but cancelURL and the scene-controller callback still run.
        if (currentProgramData.CPortRoomGUID != null && currentProgramData.CPortRoomGUID.Length > 10) {// 查找屏幕正中位置房间是否 是单个房间
            foreach (GaiaRoom item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms) {
                if (item.GUID == currentProgramData.CPortRoomGUID) {// 选中屏幕重点位置的房间
                    currentRoom = item;
                    break;
                }
            }
        }
        shareMethods.getNy3DAllProducts(currentRoom); // 添加 3D 加载数量
        if (currentRoom != null) {
            // The recounted room becomes the current clicked room. Its walls then drive the
            // teardown of their 3D pieces.
            currentClickRoomGUID = currentRoom.GUID;
            // 1 清除所有墙有关的3d的墙体 踢脚线 顶线 门垭口窗台 
            foreach (GaiaWall item in currentRoom.GetWalls()) {
                // For each wall, the 3D wall object and its door, window or hole object are
                // destroyed. So are the children of the tijiaoxian and dingxian parents named
                // after the wall GUID with the "_a_" and "_b_" suffixes.
                RoomWallDto rrt = GetWallDataByGUID(item.GUID);
                GameObject wall3D = GetWall3DGObj(rrt);
                GameObject door_window_hole = GetWall3DGObjByWallGUID(item.GUID);
                GameObject tijiaoxian_a = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, item.GUID + "_a_tijiaoxian");
                GameObject tijiaoxian_b = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, item.GUID + "_b_tijiaoxian");
                GameObject dingxian_a = GetSubGameObjectBySubName(GlobalObject.dingxianParent, item.GUID + "_a_dingxian");
                GameObject dingxian_b = GetSubGameObjectBySubName(GlobalObject.dingxianParent, item.GUID + "_b_dingxian");
                Destroy(wall3D);
                Destroy(door_window_hole);
                Destroy(tijiaoxian_a);
                Destroy(tijiaoxian_b);
                Destroy(dingxian_a);
                Destroy(dingxian_b);
            }
            // 1 吊顶 3DCeilParent  地面 3DFloorParent
            foreach (GameObject item in CHouse3D.all3DCeilingParent) {
                if (item != null && item.name == currentRoom.GUID + "_3DCeil") {
                    Destroy(item);
                    break;
                }
            }
            foreach (GameObject item in CHouse3D.all3DFloorParent) {
                if (item != null && item.name == currentRoom.GUID + "_3DFloor") {
                    Destroy(item);
                    break;
                }
            }
        }
        // Products are matched to the room by the same two rules used in getNy3DAllProducts: a
        // RoomDtoGuid substring match, or a wall GUID prefix. Each matched, undeleted product
        // whose 3D object exists is destroyed, and all other products are left alone.
        RoomDto _rDto = currentRoom != null ? GetRoomDtoDataByGUID(currentRoom.GUID) : null;
        // 家具
        if (_rDto != null) {
            foreach (RoomProductDto item in currentProgramData.RoomProductDtoList) {
                if (item.DeleteStatus == 1) continue;
                bool isCurrenct = false;
                if (item.RoomDtoGuid != null && item.RoomDtoGuid.Contains(_rDto.gUID)) {
                    isCurrenct = true;
                }
                if (item.wallGUID != null && item.wallGUID.Length > 5) {
                    string _wGuid = item.wallGUID.Split('_')[0];
                    if (_rDto.WallGUIDList.Contains(_wGuid)) {
                        isCurrenct = true;
                    }
                }
                if (isCurrenct && GetProduct3DGObj(item.gUID) != null) {
                    GameObject productC = GetProduct3DGObj(item.gUID);
                    Destroy(productC);

                }
                else {
                    continue;
                }
            }
        }
        // Prunes downloadedURL against the loaded-asset dictionaries, then reports the end of the
        // teardown to the scene controller.
        cancelURL(); // 取消请求url
        CSencesController.Instance.fnCanceEmptyReturn2DSuccess("3");
    }

    /// <summary>
    /// 取消返回2D 且 加载3D时 清除无用资源
    /// </summary>
    public void cancelReturnEmpty2DResource() {
        // Resets only the 2D load counters and clears the same four download lists. Unlike the 3D
        // variant, it leaves isCancelGo3D and the 3D counters untouched and destroys no objects.
        my2DProductAmount = 0;
        my2DProductTheCurrentLoad = 0;
        DownloadManage.downloadManage.waitingLoadList.Clear();
        DownloadManage.downloadManage.loadingList.Clear();
        DownloadManage.downloadManage.dontDownloadList.Clear();
        DownloadManage.downloadManage.callbackList.Clear();
    }

    /// <summary>
    /// 清除当前Downloaded的URL中无用对应的资源
    /// </summary>
    public void cancelURL() {
        // Walks the list backwards so that removing an entry does not shift the ones not yet
        // visited. A URL stays only if it is a key in all three of loaderObjectDic,
        // textureAssetDic and loadedMaterial; if it is missing from any of them, it is removed.
        for (int i = ShareMethods.downloadedURL.Count - 1; i >= 0; i--) {
            string _url = ShareMethods.downloadedURL[i];
            if (loaderObjectDic.ContainsKey(_url)) { } else { ShareMethods.downloadedURL.Remove(_url); }
            if (textureAssetDic.ContainsKey(_url)) { } else { ShareMethods.downloadedURL.Remove(_url); }
            if (ShareMethods.loadedMaterial.ContainsKey(_url)) { } else { ShareMethods.downloadedURL.Remove(_url); }
        }
    }
    #endregion
    #region 算法相关
    /// <summary>
    /// 获取基准点的四个顶点
    /// </summary>
    public static List<Vector2> getPointFourCorners(Vector2 point, float _lengthj) {
        // Returns the corners of an axis-aligned square of side _lengthj centred on point, in the
        // order top-left, top-right, bottom-left, bottom-right (y up). For example, point (0,0)
        // with length 2 gives (-1,1), (1,1), (-1,-1), (1,-1).
        List<Vector2> fourVect = new List<Vector2>();
        Vector2 v1 = new Vector2(point.x - _lengthj / 2, point.y + _lengthj / 2);
        fourVect.Add(v1);
        Vector2 v2 = new Vector2(point.x + _lengthj / 2, point.y + _lengthj / 2);
        fourVect.Add(v2);
        Vector2 v3 = new Vector2(point.x - _lengthj / 2, point.y - _lengthj / 2);
        fourVect.Add(v3);
        Vector2 v4 = new Vector2(point.x + _lengthj / 2, point.y - _lengthj / 2);
        fourVect.Add(v4);
        return fourVect;
    }
    // 获取家具以基准点作为中心 上下左右四个方向到墙的长度
    public void getProductFourLeg(GameObject obj,out float _up, out float _down, out float _left, out float _right) {
        // The helper object returned by getXNT supplies the collider and renderer bounds below.
        // All four outputs start at 0, so an early return reports zero distances.
        GameObject xNT = CHouse3D_Drag.getXNT(obj);
        _up = 0;
        _down = 0;
        _left = 0;
        _right = 0;
        UnityEngine.Debug.Log("obj = " + obj.name);
        // The shared tmpTransform from CHouse3D_Drag serves as a scratch frame. It takes the
        // object's rotation and later a centre position, and its TransformDirection turns local
        // offsets into world offsets along the object's axes. Its pose is overwritten on every
        // call.
        Transform calculateNodeTransform = CHouse3D_Drag.tmpTransform.transform;
        calculateNodeTransform.rotation = obj.transform.rotation;
        Ray centerRay;
        // obj must have a parent, because the parent is read before any null test. When the parent
        // is tagged WallParent, its child WallMesh_A is measured instead; otherwise the parent
        // itself is used.
        GameObject wall = obj.transform.parent.gameObject;
        if (wall != null && wall.CompareTag("WallParent")) {
            Transform childTran = wall.transform.FindChild("WallMesh_A");
            wall = childTran.gameObject;
        } else {
            wall = obj.transform.parent.gameObject;
        }
        Transform wallTransform = wall.transform;
        calculateNodeTransform.rotation = obj.transform.rotation;
        UnityEngine.Debug.Log("wall =" + wallTransform.name);
        UnityEngine.Debug.Log("currentObj =" + obj.name);
        // By default the size comes from the collider bounds, and the frame starts at the renderer
        // bounds centre.
        Vector3 sizes = xNT.GetComponent<Collider>().bounds.size;
        Bounds bounds = xNT.GetComponent<Renderer>().bounds;
        calculateNodeTransform.position = bounds.center;
        Vector3 centerPosition = Vector3.zero;
        LineJoint upLeg = null;
        LineJoint downLeg = null;
        LineJoint leftLeg = null;
        LineJoint rightLeg = null;
        // Wall branch. If the helper carries a product, window, door or hole DTO (checked in that
        // order), the size is replaced by its realSize. realSize is split on '_' and divided by
        // 1000, with parts 0, 2 and 1 going to x, y and z. For example, "900_200_2100" gives (0.9,
        // 2.1, 0.2). float.Parse throws if a part is missing or not numeric.
        if (wallTransform.CompareTag("Wall")) {// 在墙体上的家具 门窗垭口
            float sizeTiaoSoezz = 0.001f;
            FurnitureInfo3D furInfo = xNT.GetComponent<FurnitureInfo3D>();
            if (furInfo != null && furInfo.GetMyProductDto() != null) {
                string[] realSize = furInfo.GetMyProductDto().realSize.Split('_');
                sizes = new Vector3(float.Parse(realSize[0]) / 1000f, float.Parse(realSize[2]) / 1000f, float.Parse(realSize[1]) / 1000f);
            } else if (furInfo != null && furInfo.GetMyWinDto() != null) {
                // For a window, door or hole, the helper is moved to local z 0.01, and the offset
                // used to push the leg start points off the wall rises from 0.001 to 0.1.
                sizeTiaoSoezz = 0.1f;
                xNT.transform.localPosition = new Vector3(0f, 0f, 0.01f);
                string[] realSize = furInfo.GetMyWinDto().realSize.Split('_');
                sizes = new Vector3(float.Parse(realSize[0]) / 1000f, float.Parse(realSize[2]) / 1000f, float.Parse(realSize[1]) / 1000f);
            } else if (furInfo != null && furInfo.GetMyDoorDto() != null) {
                sizeTiaoSoezz = 0.1f;
                xNT.transform.localPosition = new Vector3(0f, 0f, 0.01f);
                string[] realSize = furInfo.GetMyDoorDto().realSize.Split('_');
                sizes = new Vector3(float.Parse(realSize[0]) / 1000f, float.Parse(realSize[2]) / 1000f, float.Parse(realSize[1]) / 1000f);
            } else if (furInfo != null && furInfo.GetMyHoleDto() != null) {
                sizeTiaoSoezz = 0.1f;
                xNT.transform.localPosition = new Vector3(0f, 0f, 0.01f);
                string[] realSize = furInfo.GetMyHoleDto().realSize.Split('_');
                sizes = new Vector3(float.Parse(realSize[0]) / 1000f, float.Parse(realSize[2]) / 1000f, float.Parse(realSize[1]) / 1000f);
            }
            // Without a WallMeshInfo on the wall, the method returns here with all four outputs
            // still 0.
            WallMeshInfo wallMeshInfo = wallTransform.GetComponent<WallMeshInfo>();
            if (wallMeshInfo == null) {
                return;
            }
            // The centre starts at the bounds centre. It moves to the first hit on this wall's own
            // transform among all ray hits, if there is one.
            centerPosition = bounds.center;
            centerRay = new Ray(centerPosition, centerPosition + calculateNodeTransform.TransformDirection(Vector3.back * 100));
            calculateNodeTransform.position = centerPosition;
            if (wall != null) {
                RaycastHit[] rhs = Physics.RaycastAll(centerRay);
                for (int t = 0; t < rhs.Length; t++) {
                    if (rhs[t].transform == wall.transform) {
                        centerPosition = rhs[t].point;
                        calculateNodeTransform.position = centerPosition;
                        break;
                    }
                }
            }
            Vector3 axisStart = Vector3.zero;
            Vector3 axisStart_r1 = Vector3.zero;
            Vector3 axisEnd = Vector3.zero;
            Vector3 axisEnd_r1 = Vector3.zero;
            // The wall mesh corners are read only when there are exactly four. Otherwise all four
            // stay at Vector3.zero and the legs are measured to those zero values.
            if (wallMeshInfo.points.Count == 4) {
                axisStart = wallMeshInfo.points[1];
                axisStart_r1 = wallMeshInfo.points[0];
                axisEnd = wallMeshInfo.points[2];
                axisEnd_r1 = wallMeshInfo.points[3];
            }
            // The up and down legs start half the height above and below the centre, offset along
            // local z. They end at the same x and z, at the heights of points[0] and points[2].
            // The left and right legs run at the centre's height to points[1] and points[0], and
            // the outputs are the four LineJoint lengths.
            Vector3 upStart = calculateNodeTransform.position + calculateNodeTransform.TransformDirection(0, sizes.y / 2, sizeTiaoSoezz);
            Vector3 downStart = calculateNodeTransform.position + calculateNodeTransform.TransformDirection(0, -sizes.y / 2, sizeTiaoSoezz);
            upLeg = new LineJoint(upStart, new Vector3(upStart.x, axisStart_r1.y, upStart.z), true);
            downLeg = new LineJoint(downStart, new Vector3(downStart.x, axisEnd.y, downStart.z), true);
            Vector3 leftStart = calculateNodeTransform.position + calculateNodeTransform.TransformDirection(-sizes.x / 2, 0, sizeTiaoSoezz);
            Vector3 rightStart = calculateNodeTransform.position + calculateNodeTransform.TransformDirection(sizes.x / 2, 0, sizeTiaoSoezz);
            leftLeg = new LineJoint(leftStart, new Vector3(axisStart.x, centerPosition.y, axisStart.z), true);
            rightLeg = new LineJoint(rightStart, new Vector3(axisStart_r1.x, centerPosition.y, axisStart_r1.z), true);
            _up = upLeg.length;
            _down = downLeg.length;
            _left = leftLeg.length;
            _right = rightLeg.length;
            UnityEngine.Debug.Log("up =" + upLeg.length);
            UnityEngine.Debug.Log("down =" + downLeg.length);
            UnityEngine.Debug.Log("left =" + leftLeg.length);
            UnityEngine.Debug.Log("right =" + rightLeg.length);
        } else {
            // Non-wall branch. The rays start from the object's pivot rather than from the bounds
            // centre.
            centerPosition = obj.transform.position;
            // 吊顶上的家具射线往下降低, 其他的往上抬高
            centerPosition.y = wallTransform.CompareTag("Celling") ? centerPosition.y - 0.1f : centerPosition.y + 0.02f;
            calculateNodeTransform.position = centerPosition;
            // Start points lie half the depth in front of and behind the centre and half the width
            // to its left and right, in the object's rotated frame. The ray directions, however,
            // are fixed world forward, back, left and right. Each cast returns the nearest wall
            // through raycastWall.
            RaycastHit up_ = raycastWall(centerPosition + calculateNodeTransform.TransformDirection(0, 0, sizes.z / 2), Vector3.forward * 100);
            RaycastHit down_ = raycastWall(centerPosition + calculateNodeTransform.TransformDirection(0, 0, -sizes.z / 2), Vector3.back * 100);
            RaycastHit left_ = raycastWall(centerPosition + calculateNodeTransform.TransformDirection(-sizes.x / 2, 0, 0), Vector3.left * 100);
            RaycastHit right_ = raycastWall(centerPosition + calculateNodeTransform.TransformDirection(sizes.x / 2, 0, 0), Vector3.right * 100);
            Transform up_T = up_.transform;
            Transform down_T = down_.transform;
            Transform left_T = left_.transform;
            Transform right_T = right_.transform;
            bool up__ = true;
            bool down__ = true;
            bool right__ = true;
            bool left__ = true;
            // A missing wall gives a default hit with a null transform and a zero point. The false
            // flag passed to LineJoint for that side marks the miss.
            up__ = up_T != null ? true : false;
            down__ = down_T != null ? true : false;
            right__ = right_T != null ? true : false;
            left__ = left_T != null ? true : false;
            upLeg = new LineJoint(calculateNodeTransform.position + calculateNodeTransform.TransformDirection(0, 0, sizes.z / 2), up_.point, up__);
            downLeg = new LineJoint(calculateNodeTransform.position + calculateNodeTransform.TransformDirection(0, 0, -sizes.z / 2), down_.point, down__);
            leftLeg = new LineJoint(calculateNodeTransform.position + calculateNodeTransform.TransformDirection(-sizes.x / 2, 0, 0), left_.point, left__);
            rightLeg = new LineJoint(calculateNodeTransform.position + calculateNodeTransform.TransformDirection(sizes.x / 2, 0, 0), right_.point, right__);
            _up = upLeg.length;
            _down = downLeg.length;
            _left = leftLeg.length;
            _right = rightLeg.length;
            UnityEngine.Debug.Log("up =" + upLeg.length);
            UnityEngine.Debug.Log("down =" + downLeg.length);
            UnityEngine.Debug.Log("left =" + leftLeg.length);
            UnityEngine.Debug.Log("right =" + rightLeg.length);
        }
    }

    /// <summary>
    /// RaycastAll returns hits in no guaranteed order and with no length limit, so they are sorted
    /// by distance before the nearest wall is picked.
    /// </summary>
    private RaycastHit raycastWall(Vector3 start, Vector3 dir) {
        Ray upRay = new Ray(start, dir);
        RaycastHit[] upRayHits = Physics.RaycastAll(upRay);
        System.Array.Sort(upRayHits, (a, b) => a.distance.CompareTo(b.distance));
        // If no hit qualifies, the default RaycastHit is returned, with a null transform and a
        // zero point. getProductFourLeg treats that as no wall on that side.
        RaycastHit hit;
        hit = new RaycastHit();
        for (int i = 0; i < upRayHits.Length; i++) {
            // The first hit in distance order that is a wall counts: either a furniture object
            // whose proSort tag is "wall" or "wallparent", or an object tagged "Wall".
            // The hits are sorted by distance above, so this is the nearest wall.
            FurnitureInfo3D fur = upRayHits[i].transform.GetComponent<FurnitureInfo3D>();
            // An object carrying FurnitureInfo3D is judged only by its proSort tag and never by
            // its GameObject tag. A piece of furniture with another sort, or with null dtoParms,
            // is passed over even if it is tagged Wall.
            if (fur != null) {
                if (fur.dtoParms != null) {
                    if (TypeManager.getTag(fur.dtoParms.proSort) == "wall" || TypeManager.getTag(fur.dtoParms.proSort) == "wallparent") {
                        hit = upRayHits[i];
                        break;
                    }
                }
            } else if (upRayHits[i].transform.CompareTag("Wall")) {
                hit = upRayHits[i];
                break;
            }
        }
        return hit;

    }
    /// <summary>
    /// 保存完毕重新加载户型书中的数据
    /// </summary>
    public void saveEndReloadRoomData(string solutionID) {
        // solutionID must parse as an int; otherwise nothing changes. On success the parsed value
        // becomes the solution id, and the texture URLs are then refreshed.
        int _currentSolutionID = 0;
        if (int.TryParse(solutionID, out _currentSolutionID)) {
            currentProgramData.id = _currentSolutionID;
            // 处理贴图
            List<D3ProductScreenshotRelationshipDto> _houseSceImageList = CSencesController.Instance.fnGetHouseImageByRoomGUID(currentProgramData.CPortRoomGUID);
            // The scene controller's list is read without a null check, so that call must return a
            // list. For each solution texture, the first image with the same GUID supplies its
            // download URL (written to both downLoadUrl and downLoadAllUrl), its small image URL
            // and its type. Textures with no match keep their old values.
            if (_houseSceImageList.Count > 0 && currentProgramData.solutionTextures.Count > 0) {
                foreach (D3ProductScreenshotRelationshipDto item in currentProgramData.solutionTextures) {
                    foreach (D3ProductScreenshotRelationshipDto houseImage in _houseSceImageList) {
                        if (houseImage.gUID == item.gUID) {
                            item.downLoadUrl = houseImage.downLoadUrl;
                            item.downLoadAllUrl = houseImage.downLoadUrl;
                            item.SmallImageUrl = houseImage.SmallImageUrl;
                            item.Type = houseImage.Type;
                            break;
                        }
                    }
                }
            }
            // The returned list is emptied and the local reference dropped once every texture has
            // been matched.
            _houseSceImageList.Clear();
            _houseSceImageList = null;
           
        }

        
    }
    #endregion
}
