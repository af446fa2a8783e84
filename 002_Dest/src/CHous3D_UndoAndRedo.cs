using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 三维模式撤销恢复. Each 3D edit is kept as a zxb3DUndoAndRedoData whose DTOs are copies of the
/// edited items as they were before the edit. Undo and redo swap those copies with the live items
/// and bring the 3D objects up to date, so one record serves both directions.
/// </summary>
public class CHous3D_UndoAndRedo : MonoBehaviour
{
    public static CHous3D_UndoAndRedo Instance;

    /// <summary>
    /// 是否有未保存的修改
    /// </summary>
    public static bool isRecordHave3D = false;

    /// <summary>
    /// 正在撤销或恢复; no step is recorded meanwhile, and a second request is ignored.
    /// </summary>
    private bool isBeginUndoOrRedo = false;

    /// <summary>
    /// 撤销列表, newest last.
    /// </summary>
    private List<zxb3DUndoAndRedoData> _undoList = new List<zxb3DUndoAndRedoData>();

    /// <summary>
    /// 恢复列表, newest last.
    /// </summary>
    private List<zxb3DUndoAndRedoData> _redoList = new List<zxb3DUndoAndRedoData>();

    /// <summary>
    /// 3D objects of deleted doors, windows and openings by GUID: delete_DoorAndWindow only hides
    /// them and takes them off the wall, so they are destroyed here once done with.
    /// </summary>
    private Dictionary<string, GameObject> _deletedDoorWinObjs = new Dictionary<string, GameObject>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 添加三维撤销记录. The DTOs are copied at once; steps recorded after the edit (an added
    /// product, door or trim) are turned into the state before it here.
    /// </summary>
    public void fnSertPosAndRotData(UndoOrRedoType type, RoomWallDto wallDto, RoomDto roomDto = null, RoomProductDto productDto = null,
        RoomWallDoorDto doorDto = null, RoomWallWindowDto winDto = null, RoomWallHoleDto holeDto = null, List<RoomProductDto> delProducts = null,
        RoomProductDto beddingDto = null)
    {
        if (isBeginUndoOrRedo)
        {
            return;
        }
        zxb3DUndoAndRedoData data = new zxb3DUndoAndRedoData();
        data.entype = type;
        data.wallDto = wallDto == null ? null : wallDto.Clone();
        data.roomDto = roomDto == null ? null : roomDto.Clone();
        data.productDto = productDto == null ? null : productDto.Clone();
        data.beddingDto = beddingDto == null ? null : beddingDto.Clone();
        data.doorDto = doorDto == null ? null : doorDto.Clone();
        data.winDto = winDto == null ? null : winDto.Clone();
        data.holeDto = holeDto == null ? null : holeDto.Clone();
        if (delProducts != null)
        {
            foreach (RoomProductDto item in delProducts)
            {
                data.delProducts.Add(item.Clone());
            }
        }

        switch (type)
        {
            // The trims are recorded once set: before the step the side had none.
            case UndoOrRedoType.AddMeshATiJiaoXian:
                data.wallDto.WallMeshATiJiaoXianID = string.Empty;
                break;
            case UndoOrRedoType.AddMeshBTiJiaoXian:
                data.wallDto.WallMeshBTiJiaoXianID = string.Empty;
                break;
            case UndoOrRedoType.AddMeshADingXian:
                data.wallDto.WallMeshADingXianID = string.Empty;
                break;
            case UndoOrRedoType.AddMeshBDingXian:
                data.wallDto.WallMeshBDingXianID = string.Empty;
                break;
            case UndoOrRedoType.AddFurniture:
                data.productDto.DeleteStatus = 1;
                break;
            case UndoOrRedoType.AddDoorOrWin:
                // A replaced door already has its objects and is recorded before the change; a new
                // one is recorded before its objects are built, and did not exist before.
                string guid = doorDto != null ? doorDto.gUID : winDto != null ? winDto.gUID : holeDto != null ? holeDto.gUID : null;
                if (guid != null && ShareMethods.GetWinAndDoor3DGObj(guid) == null && ShareMethods.GetWinAndDoor2DGObj(guid) == null)
                {
                    CHouse2D_UndoAndRedo.SetDeleted(data.doorDto, data.winDto, data.holeDto);
                }
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                string deleteGUID = doorDto != null ? doorDto.gUID : winDto != null ? winDto.gUID : holeDto != null ? holeDto.gUID : null;
                GameObject obj3D = deleteGUID == null ? null : ShareMethods.GetWinAndDoor3DGObj(deleteGUID);
                if (obj3D != null)
                {
                    _deletedDoorWinObjs[deleteGUID] = obj3D;
                }
                break;
        }

        _undoList.Add(data);
        // A new step makes the undone ones unreachable.
        _redoList.Clear();
        isRecordHave3D = true;
        SetUndoRedoStatus();
    }

    /// <summary>
    /// 清空三维撤销恢复记录, and the kept objects of deleted doors and windows with them.
    /// </summary>
    public void fnDestroyListAll()
    {
        _undoList.Clear();
        _redoList.Clear();
        foreach (GameObject obj in _deletedDoorWinObjs.Values)
        {
            if (obj != null && !obj.activeSelf)
            {
                Destroy(obj);
            }
        }
        _deletedDoorWinObjs.Clear();
        isBeginUndoOrRedo = false;
    }

    /// <summary>
    /// 撤销或恢复一步
    /// </summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        if (isBeginUndoOrRedo)
        {
            return;
        }
        bool isUndo = status == UndoOrRedoStatus.UndoStatus;
        List<zxb3DUndoAndRedoData> fromList = isUndo ? _undoList : _redoList;
        List<zxb3DUndoAndRedoData> toList = isUndo ? _redoList : _undoList;
        if (fromList.Count <= 0)
        {
            return;
        }
        isBeginUndoOrRedo = true;
        zxb3DUndoAndRedoData data = fromList[fromList.Count - 1];
        fromList.RemoveAt(fromList.Count - 1);
        toList.Add(data);
        isRecordHave3D = true;
        StartCoroutine(UndoOrRedoRecord(data));
    }

    private IEnumerator UndoOrRedoRecord(zxb3DUndoAndRedoData data)
    {
        switch (data.entype)
        {
            case UndoOrRedoType.ChangeMeshATiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianHeight:
            case UndoOrRedoType.ChangeMeshADingXianHeight:
            case UndoOrRedoType.ChangeMeshBDingXianHeight:
                ChangeTrimHeightBack(data);
                break;
            case UndoOrRedoType.AddMeshATiJiaoXian:
            case UndoOrRedoType.AddMeshBTiJiaoXian:
            case UndoOrRedoType.AddMeshADingXian:
            case UndoOrRedoType.AddMeshBDingXian:
            case UndoOrRedoType.DeleteMeshATiJiaoXian:
            case UndoOrRedoType.DeleteMeshBTiJiaoXian:
            case UndoOrRedoType.DeleteMeshADingXian:
            case UndoOrRedoType.DeleteMeshBDingXian:
            case UndoOrRedoType.ChangeMeshATiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshBTiJiaoXianTexture:
            case UndoOrRedoType.ChangeMeshADingXianTexture:
            case UndoOrRedoType.ChangeMeshBDingXianTexture:
                SwapTrim(data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
            case UndoOrRedoType.ChangeDoorOrWin:
                RoomWallDoorDto doorDto = data.doorDto;
                RoomWallWindowDto winDto = data.winDto;
                RoomWallHoleDto holeDto = data.holeDto;
                CHouse2D_UndoAndRedo.ChangeDoorWinBack(data.entype, ref doorDto, ref winDto, ref holeDto);
                data.doorDto = doorDto;
                data.winDto = winDto;
                data.holeDto = holeDto;
                break;
            case UndoOrRedoType.AddTianHuaBan:
                SwapCeiling(data);
                break;
            default:
                SwapRecord(data);
                break;
        }
        // The flag is released a frame later, once the objects are built.
        yield return new WaitForEndOfFrame();
        isBeginUndoOrRedo = false;
        SetUndoRedoStatus();
    }

    /// <summary>
    /// Swaps the recorded products, doors, windows and openings with the live ones. A changed size
    /// or material builds the model again from its data.
    /// </summary>
    private void SwapRecord(zxb3DUndoAndRedoData data)
    {
        bool isRebuild = data.entype == UndoOrRedoType.ChangeSuCai
            || data.entype == UndoOrRedoType.ChangeZaoXingQiang
            || data.entype == UndoOrRedoType.ChangeDiaoDing;
        data.productDto = SwapProduct(data.productDto, isRebuild);
        data.beddingDto = SwapProduct(data.beddingDto, false);
        for (int i = 0; i < data.delProducts.Count; i++)
        {
            data.delProducts[i] = SwapProduct(data.delProducts[i], false);
        }

        if (data.doorDto != null)
        {
            DestroyDeletedDoorWin(data.doorDto.gUID);
            data.doorDto = CHouse2D_UndoAndRedo.SwapDoor(data.doorDto);
        }
        if (data.winDto != null)
        {
            DestroyDeletedDoorWin(data.winDto.gUID);
            data.winDto = CHouse2D_UndoAndRedo.SwapWindow(data.winDto);
        }
        if (data.holeDto != null)
        {
            DestroyDeletedDoorWin(data.holeDto.gUID);
            data.holeDto = CHouse2D_UndoAndRedo.SwapHole(data.holeDto);
        }
    }

    /// <summary>
    /// The hidden object of a door shown again is replaced by the one built from its data.
    /// </summary>
    private void DestroyDeletedDoorWin(string guid)
    {
        GameObject obj = null;
        if (_deletedDoorWinObjs.TryGetValue(guid, out obj))
        {
            _deletedDoorWinObjs.Remove(guid);
            if (obj != null && !obj.activeSelf)
            {
                Destroy(obj);
            }
        }
    }

    private RoomProductDto SwapProduct(RoomProductDto recorded, bool isRebuild)
    {
        if (recorded == null)
        {
            return null;
        }
        RoomProductDto live = ShareMethods.GetProductDataByGUID(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        bool wasDeleted = live.DeleteStatus == 1;
        RoomProductDto current = CHouse2D_UndoAndRedo.SwapDto(recorded, live, live.Clone());
        GameObject obj3D = ShareMethods.GetProduct3DGObj(live.gUID);
        if (live.DeleteStatus != 1 && (obj3D == null || isRebuild))
        {
            // Built again as the 3D view builds it when entered. The old model goes at once: the
            // download callback may come within this frame and must not find it.
            if (obj3D != null)
            {
                obj3D.transform.parent = null;
                DestroyImmediate(obj3D);
            }
            Products proDto = CSencesController.Instance.fnGetProducts(live.productID);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(live, proDto));
        }
        CHouse2D_UndoAndRedo.RefreshProduct(live, wasDeleted);
        return current;
    }

    /// <summary>
    /// 踢脚线和顶线高度的撤销恢复, through ChangeTiJiaoXianAndDingXianHeight so the other walls of the
    /// room follow as they did.
    /// </summary>
    private void ChangeTrimHeightBack(zxb3DUndoAndRedoData data)
    {
        if (data.wallDto == null)
        {
            return;
        }
        RoomWallDto live = ShareMethods.GetWallDataByGUID(data.wallDto.gUID);
        if (live == null)
        {
            return;
        }
        RoomWallDto current = live.Clone();
        int height;
        string side;
        bool isTiJiaoXian;
        switch (data.entype)
        {
            case UndoOrRedoType.ChangeMeshATiJiaoXianHeight:
                height = data.wallDto.WallMeshATiJiaoXianHeight; side = "a"; isTiJiaoXian = true;
                break;
            case UndoOrRedoType.ChangeMeshBTiJiaoXianHeight:
                height = data.wallDto.WallMeshBTiJiaoXianHeight; side = "b"; isTiJiaoXian = true;
                break;
            case UndoOrRedoType.ChangeMeshADingXianHeight:
                height = data.wallDto.WallMeshADingXianHeight; side = "a"; isTiJiaoXian = false;
                break;
            default:
                height = data.wallDto.WallMeshBDingXianHeight; side = "b"; isTiJiaoXian = false;
                break;
        }
        GameObject tiJiaoXian, dingXian;
        ShareMethods.GetWallTiJiaoXianAndDingXian(live.gUID, side, out tiJiaoXian, out dingXian);
        GameObject trim = isTiJiaoXian ? tiJiaoXian : dingXian;
        if (trim != null)
        {
            // The height change acts on the selected trim; the selection is kept.
            GameObject selected = CHouse3D.cHouse3D.curTiJiaoXianAndDingXian;
            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = trim;
            CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight(height, false);
            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = selected;
        }
        else
        {
            CopyTrim(data.wallDto, live);
        }
        data.wallDto = current;
    }

    /// <summary>
    /// 踢脚线和顶线的添加、删除和替换: the trim data of the wall is swapped and its trims built again.
    /// </summary>
    private void SwapTrim(zxb3DUndoAndRedoData data)
    {
        if (data.wallDto == null)
        {
            return;
        }
        RoomWallDto live = ShareMethods.GetWallDataByGUID(data.wallDto.gUID);
        if (live == null)
        {
            return;
        }
        RoomWallDto current = live.Clone();
        CopyTrim(data.wallDto, live);
        data.wallDto = current;
        CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(live, ShareMethods.getWallObjectByGUID(live.gUID));
    }

    private static void CopyTrim(RoomWallDto from, RoomWallDto to)
    {
        to.WallMeshATiJiaoXianID = from.WallMeshATiJiaoXianID;
        to.WallMeshBTiJiaoXianID = from.WallMeshBTiJiaoXianID;
        to.WallMeshATiJiaoXianHeight = from.WallMeshATiJiaoXianHeight;
        to.WallMeshBTiJiaoXianHeight = from.WallMeshBTiJiaoXianHeight;
        to.WallMeshADingXianID = from.WallMeshADingXianID;
        to.WallMeshBDingXianID = from.WallMeshBDingXianID;
        to.WallMeshADingXianHeight = from.WallMeshADingXianHeight;
        to.WallMeshBDingXianHeight = from.WallMeshBDingXianHeight;
    }

    /// <summary>
    /// 天花板的撤销恢复: the ceiling data of the room is swapped and the ceiling painted again.
    /// </summary>
    private void SwapCeiling(zxb3DUndoAndRedoData data)
    {
        if (data.roomDto == null)
        {
            return;
        }
        RoomDto live = ShareMethods.GetRoomDtoDataByGUID(data.roomDto.gUID);
        if (live == null)
        {
            return;
        }
        RoomDto current = live.Clone();
        live.ceilingTextureID = data.roomDto.ceilingTextureID;
        live.ceilingTextureColor = data.roomDto.ceilingTextureColor;
        live.ceilingTextureDownloadURL = data.roomDto.ceilingTextureDownloadURL;
        live.CeilingTex = data.roomDto.CeilingTex;
        data.roomDto = current;

        GameObject ceilGObj, floorGObj;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(live.gUID, out ceilGObj, out floorGObj);
        if (ceilGObj == null)
        {
            return;
        }
        if (live.ceilingTextureDownloadURL != null && live.ceilingTextureDownloadURL.Length > 0 && live.ceilingTextureID != "0")
        {
            Products proDto = CSencesController.Instance.fnGetProducts(live.ceilingTextureID);
            DownloadManage.downloadManage.downloadTestureAsset2(live.ceilingTextureDownloadURL, 0, null, 0,
                DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, ceilGObj, proDto);
        }
        else if (live.ceilingTextureColor != null && live.ceilingTextureColor.Split('_').Length >= 3)
        {
            // A plain colour is named "r_g_b", as the colour products are.
            Products colorDto = new Products();
            colorDto.ID = "0";
            colorDto.Name = live.ceilingTextureColor;
            DownloadAndCreateAssect.downloadAndCreateAssect.ChangeCeilingTextureColor(ceilGObj, colorDto);
        }
    }

    /// <summary>
    /// 通知iOS撤销恢复按钮的状态
    /// </summary>
    private void SetUndoRedoStatus()
    {
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        data.canUndo = _undoList.Count > 0;
        data.canRedo = _redoList.Count > 0;
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonMapper.ToJson(data));
    }
}
