/*
 * Places windows and wall openings in a 2D plan and its 3D view. CreateWinLoadingBox puts a
 * placeholder box on the wall in 2D and a matching box in 3D, records both in shared dictionaries
 * keyed by the window GUID, and starts the product's asset download. CreateWinGobj, given a
 * product and a GUID, reads those entries back, builds the 2D plan symbol and the cached 3D model,
 * then destroys the placeholders and rebuilds the wall mesh. CreateHoleData handles a product
 * dropped on a wall: it either points an existing opening at the new product or creates a new hole
 * record fitted to the wall, records undo, and hands the hole to a loading-box routine.
 * loadingBoxs, _2DLoadingBoxDic, _3DLoadingBoxDic, _winDtoDic and waitingLoadDic tie the two
 * window steps together, so a GUID must be registered by CreateWinLoadingBox before CreateWinGobj
 * can build it.
 */
using BrareNia;
using BrareNia.Attachment;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 加载门窗

    /// <summary>
    /// 根据两点和窗户公式创建窗户加载框（异步加载模型）
    /// </summary>
    /// <param name="_winData"></param>
    /// <param name="proDto"></param>
    /// <returns></returns>
    public IEnumerator CreateWinLoadingBox(RoomWallWindowDto _winData, Products proDto)
    {
        // When no product is passed, it is looked up by the window's doorProductID; everything
        // below reads proDto.ModelList[0], so the product needs at least one model entry.
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_winData.doorProductID);
        }
        //2D中的窗户
        GameObject ga2DBox = null;
        //3D中的窗户
        GameObject ga3DBox = null;
        //坐标
        Vector3 vcScreen = new Vector3();
        //根据窗户信息计算屏幕坐标
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_winData.wallGUID);
        //墙起始点
        RoomPointDto bP;
        //墙结束点
        RoomPointDto eP;
        // The wall's begin and end points give the line the window sits on, and distanceFromStart
        // is measured from the begin point.
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);//世界坐标2d
        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);//世界坐标2d
        // MoveTowards walks from the begin point toward the end point by distanceFromStart and
        // stops at the end point if that distance is longer than the wall. For example, a 400-unit
        // wall with distance 150 puts the window 150 units from the begin point, and distance 500
        // puts it at the end point.
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, (float)_winData.distanceFromStart);
        // The 2D placeholder is cloned from CHouse2D's box prefab under houseParent; layer 20 is
        // set on its first child only, not on the box itself.
        ga2DBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        ga2DBox.transform.GetChild(0).gameObject.layer = 20;
        ga2DBox.transform.eulerAngles = new Vector3(-90, -90, -90);
        // The footprint is the model's Length by Weight divided by furnitureScale, truncated to
        // int, so any fraction is lost. These become the transform scale, which sizes the unit
        // collider added below.
        int width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
        int height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        ga2DBox.transform.localScale = new Vector3(width, 5, height);
        ga2DBox.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        ga2DBox.name = _winData.gUID;
        // A 1x1x1 collider on a scaled transform covers the whole scaled box, so hits land
        // anywhere on the placeholder.
        BoxCollider gaBox2DBox = ga2DBox.AddComponent<BoxCollider>();
        gaBox2DBox.size = new Vector3(1, 1, 1);
        // For a GUID already present, this entry and the dictionary entries below keep their first
        // value; calling again for the same window does not overwrite them.
        if (!loadingBoxs.ContainsKey(_winData.gUID))
        {
            loadingBoxs.Add(_winData.gUID, "window");
        }
        // Assigning the parent keeps the world position, so the local position is set again
        // afterward to place the box in the wall's own coordinates.
        GameObject wallGObj = ShareMethods.GetWallGObj(_wall);
        ga2DBox.transform.parent = wallGObj.transform;
        ga2DBox.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        //创建门窗加载框
        bool Is2DYes = true;    //会不会在2D中存在
        if (Is2DYes)
        {
            // The 3D box is placed from the 2D box's local x and y plus the window's marginFloor;
            // fnStartLoadBoxIn3D hands it back through the out parameter.
            Vector2 dfV2 = new Vector2(ga2DBox.transform.localPosition.x, ga2DBox.transform.localPosition.y);
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, dfV2, ga2DBox, out ga3DBox, ga2DBox.name, (float)_winData.marginFloor);
            BoxCollider gaBox3DBox = ga3DBox.AddComponent<BoxCollider>();
            gaBox3DBox.size = new Vector3(1, 1, 1);

            // These four entries are what CreateWinGobj reads back for the same GUID;
            // waitingLoadDic maps the GUID to the product ID it expects to build.
            if (!_2DLoadingBoxDic.ContainsKey(_winData.gUID))
            {
                _2DLoadingBoxDic.Add(_winData.gUID, ga2DBox);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_winData.gUID))
            {
                _3DLoadingBoxDic.Add(_winData.gUID, ga3DBox);
            }
            if (!_winDtoDic.ContainsKey(_winData.gUID))
            {
                _winDtoDic.Add(_winData.gUID, _winData);
            }
            if (!waitingLoadDic.ContainsKey(_winData.gUID))
            {
                waitingLoadDic.Add(_winData.gUID, _winData.doorProductID);
            }
            // The download is tagged with the window GUID and reports to downloadAssetEnd.
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _winData.gUID);
        }
        else
        {
            _wall.WallWindowList.Remove(_winData);
            Destroy(ga2DBox);
            yield return 0;
        }
    }

    /// <summary>
    /// 创建窗户GO（异步）
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="waitingGUID"></param>
    /// <returns></returns>
    private IEnumerator CreateWinGobj(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj begin");
        // Working from a copy of waitingLoadDic lets the entry be removed from the live dictionary
        // below while the check still reads the snapshot.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        // Collects each touched wall so its mesh is rebuilt once, after the window objects exist.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
        String key = waitingGUID;
        {
            // The GUID is handled only while it is still waiting and was queued for this same
            // product ID; otherwise nothing is built and only the wall-rebuild tail runs, with no
            // walls listed.
            if (temp.ContainsKey(key) && temp[key] == proDto.ID)
            {
                // Removing the waiting entry first means a second call for the same GUID falls
                // through the check above. The three lookups that follow rely on
                // CreateWinLoadingBox having registered this GUID in all three dictionaries.
                waitingLoadDic.Remove(key);
                GameObject _2DBox = _2DLoadingBoxDic[key];
                GameObject _3DBox = _3DLoadingBoxDic[key];
                RoomWallWindowDto winDto = _winDtoDic[key];
                if (winDto != null)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
                    RoomPointDto bp = null;
                    RoomPointDto ep = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out bp, out ep);
                    Vector2 bpv2 = new Vector2((float)bp.x, (float)bp.y);
                    Vector2 epv2 = new Vector2((float)ep.x, (float)ep.y);
                    // angle is the wall's direction in the plan; it rotates the 2D symbol (plus
                    // 180 in provider version 1) and, negated, turns the 3D model about Y.
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bpv2, epv2);
                    int wallCount = 0;
                    RoomDto hdto = null;
                    // Counts the rooms whose wall list holds this wall and keeps the last one
                    // found, which supplies the room for the ordered point list below.
                    foreach (RoomDto hRoomDto in ShareMethods.currentProgramData.RoomList)
                    {
                        if (hRoomDto.WallGUIDList.Contains(wallDto.gUID))
                        {
                            wallCount++;
                            hdto = hRoomDto;
                        }
                    }
                    bool JNShun = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(wallDto, hdto)); //墙点顺序
                    if (!_reloadWalls.ContainsKey(winDto.wallGUID))
                    {
                        _reloadWalls.Add(wallDto.gUID, wallDto);
                    }
                    // realSize and originalSize are "length_width_height" strings, the format
                    // CreateHoleData writes; index 0 is length, 1 width, 2 height. For
                    // "1200_240_1500" the 2D symbol is made with 1200 and 240 after truncation to
                    // int.
                    string[] realSizeNumber = winDto.realSize.Split('_');
                    GameObject win = Set2DPlanDoorWindowHoleTopImage(null, proDto, (int)(Convert.ToDouble(realSizeNumber[0])), (int)(Convert.ToDouble(realSizeNumber[1])));//2013-8-21创建一个默认宽度薄墙供显示
                    win.name = winDto.gUID;
                    win.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    string[] originalSizeNumber = winDto.originalSize.Split('_');

                    win.tag = "Window";
                    // Provider version 1 rotates the symbol to follow the wall; other versions
                    // keep zero rotation and may instead shift it along local y depending on tag
                    // and category.
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        win.transform.localPosition = _2DBox.transform.localPosition;
                        win.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
                        win.transform.parent = _2DBox.transform.parent;
                        win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y, -10);
                    }
                    else
                    {
                        win.transform.localPosition = _2DBox.transform.localPosition;
                        win.transform.parent = _2DBox.transform.parent;
                        win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y, -10); ;
                        win.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        // height is the width part divided by 10 with integer division, and height
                        // / 2 divides again: "1200_240_1500" gives 24 and a shift of 12.
                        int height = (int)(Convert.ToDouble(realSizeNumber[1])) / 10;
                        if (win.CompareTag("Hole"))
                        {
                            win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2, -10);
                        }
                        // Categories 6020 and 7325 shift only when the model has a "ChuangHu"
                        // child; 7320 and 7342 shift by height / 2; 7305 and 7310 shift 10 less.
                        // Any other category stays on the wall line.
                        if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                        {
                            GameObject gochuanghu = null;
                            if (win.transform.FindChild("ChuangHu") != null)
                            {
                                gochuanghu = win.transform.FindChild("ChuangHu").gameObject;
                                if (gochuanghu != null)
                                {
                                    win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2, -10);
                                }
                            }
                        }
                        else
                        {
                            if (proDto.CategoryID == 7320)
                            {
                                win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2, -10);
                            }
                            else
                            {
                                if (proDto.CategoryID == 7342)//地窗模型
                                {
                                    win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2, -10);
                                }
                                else if (proDto.CategoryID == 7305)//落地门
                                {
                                    win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2 - 10, -10);
                                }
                                else if (proDto.CategoryID == 7310)//阳台门
                                {
                                    win.transform.localPosition = new Vector3(win.transform.localPosition.x, win.transform.localPosition.y + height / 2 - 10, -10);
                                }
                            }
                        }
                    }
                    //加载3D窗户模型GameObject
                    string asset = proDto.ModelList[0].U3DFileUrl;
                    if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(asset))
                    {
                        GameObject gwin = Instantiate(ShareMethods.shareMethods.loaderObjectDic[asset]) as GameObject;
                        ShareMethods.ModificationObjCollider(gwin);
                        // The instantiated model must carry a FurnitureInfo3D in its children. The
                        // 2D symbol gets its own FurnitureInfo3D with the same values, so both
                        // records point at the 3D object gwin and the same wall object.
                        FurnitureInfo3D finfo = gwin.GetComponentInChildren<FurnitureInfo3D>();
                        finfo.myType = 2;
                        finfo.myProGUID = winDto.gUID;
                        finfo.myProSort = proDto.proSort;
                        finfo.furniture = gwin;
                        finfo.dtoParms = proDto;
                        finfo.parentWall = ShareMethods.GetWallGObj(wallDto);
                        FurnitureInfo3D currentWindow = win.AddComponent<FurnitureInfo3D>();
                        currentWindow.myType = 2;
                        currentWindow.myProGUID = winDto.gUID;
                        currentWindow.myProSort = proDto.proSort;
                        currentWindow.furniture = gwin;
                        currentWindow.dtoParms = proDto;
                        currentWindow.parentWall = finfo.parentWall;
                        //6/1/2016 9:34:54 AM 将载入门框的位置给门
                        gwin.transform.localPosition = _3DBox.transform.localPosition;
                        gwin.name = winDto.gUID + "_3D";
                        foreach (GameObject ga in CHouse3D.all3DWallParent)
                        {
                            if (ga != null && ga.name.Contains(winDto.wallGUID))
                            {
                                gwin.transform.parent = ga.transform;
                                break;
                            }
                        }
                        //设置门窗的位置

                        float margin = (float)winDto.marginFloor;

                        // Only y is replaced: height above the floor is marginFloor divided by
                        // exceptNum, while x and z keep what the reparenting left.
                        gwin.transform.localPosition = new Vector3(gwin.transform.localPosition.x, (margin) / ShareMethods.exceptNum, gwin.transform.localPosition.z);
                        gwin.transform.localEulerAngles = new Vector3(0, -angle, 0);

                        int FlipXY = 1;
                        int negetive = 1;
                        // GetFlipStatus turns the FlipStatus string into two factors, both 1
                        // unless it sets them; FlipXY multiplies the x scale and negetive becomes
                        // the z scale.
                        ChangeDoorWin.changeDoorWin.GetFlipStatus(winDto.FlipStatus, out FlipXY, out negetive);

                        // Scale is real size over original size per axis: x from the lengths, y
                        // from the heights (index 2), and z is the flip factor alone. Real
                        // "1200_240_1500" over original "900_240_1500" gives x about 1.33 and y 1.
                        gwin.transform.localScale = new Vector3(float.Parse(realSizeNumber[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeNumber[0]) * FlipXY, float.Parse(realSizeNumber[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeNumber[2]), negetive);
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (wallDto.gUID == winDto.wallGUID)
                            {
                                if (!ToCSpriteShareMethods.current.setWinCurObj)
                                {
                                    if (proDto.proSort != ProduceSortList.defultYangTai)
                                    {
                                        // In provider version 2 the model is offset along its
                                        // local forward axis by half the width part, converted by
                                        // exceptNum and the plan Scale; the sign chooses which
                                        // face of the wall it sits against. The first branch skips
                                        // the offset while setWinCurObj is set or for balcony
                                        // products.
                                        float jj = float.Parse(realSizeNumber[1]) / ShareMethods.exceptNum / ((float)ShareMethods.currentProgramData.Scale) / 2.0f;
                                        gwin.transform.position += gwin.transform.TransformDirection(Vector3.forward * -jj);
                                    }
                                }
                            }
                            else
                            {
                                // When the GUIDs differ, a wallGUID longer than 5 characters
                                // counts as present and the model moves forward by jj; otherwise
                                // it moves back by jj.
                                if (winDto.wallGUID != null && winDto.wallGUID.Length > 5)
                                {
                                    float jj = float.Parse(realSizeNumber[1]) / ShareMethods.exceptNum / ((float)ShareMethods.currentProgramData.Scale) / 2.0f;
                                    gwin.transform.position += gwin.transform.TransformDirection(Vector3.forward * jj);
                                }
                                else
                                {
                                    float jj = float.Parse(realSizeNumber[1]) / ShareMethods.exceptNum / ((float)ShareMethods.currentProgramData.Scale) / 2.0f;
                                    gwin.transform.position += gwin.transform.TransformDirection(Vector3.forward * -jj);
                                }
                            }

                            //窗户与门都有两面显示，需根据墙矫正、门距墙面距离、墙厚度、门框厚确定
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                GameObject furniture = ShareMethods.GetSubGameObjectBySubName(gwin.transform.GetChild(0).gameObject, "Furniture_XNT");//这个位置是2D中平面的门槛的

                            }
                        }
                        // The texture download runs as its own coroutine and is not awaited here.
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(gwin, proDto));

                        //真实场景中不应该显示被选中的产品
                        if (ToCSpriteShareMethods.current.setWinCurObj)
                        {
                            CHouse3D.cHouse3D.currentChooseProduct = gwin;
                            ToCSpriteShareMethods.current.greenGObj(gwin);
                        }
                        // Balcony products in provider version 1 get a fixed 0.06 push along local
                        // forward, except while setWinCurObj is set.
                        if (proDto.proSort == ProduceSortList.defultYangTai)
                        {
                            if (!ToCSpriteShareMethods.current.setWinCurObj)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                {
                                    gwin.transform.position += gwin.transform.TransformDirection(Vector3.forward * 0.06f);
                                }
                            }
                        }
                        //视图载入完成
                        if (ShareMethods.is3D && proDto != null)
                        {
                            // The load status is reported only in the 3D view; the
                            // finished-product counter below is raised either way and the running
                            // total passed on.
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                        //载入完成产品加一
                        ShareMethods.my3DProductTheCurrentLoad = ShareMethods.my3DProductTheCurrentLoad + 1;
                        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                        // The placeholders are destroyed and unregistered only after the real
                        // objects exist, keeping the box dictionaries and loadingBoxs in step with
                        // the scene.
                        Destroy(_2DBox);
                        Destroy(_3DBox);
                        _2DLoadingBoxDic.Remove(key);
                        _3DLoadingBoxDic.Remove(key);
                        if (loadingBoxs.ContainsKey(key))
                        {
                            loadingBoxs.Remove(key);
                        }
                    }
                    // These refreshes run for a found window record whether or not its model was
                    // cached.
                    DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(winDto.FlipStatus, winDto.gUID, true, true);
                    CHouse3D.cHouse3D.ShowModelMeshList();
                }
                // The _winDtoDic entry is removed only after this yield, one frame later.
                yield return 0;
                _winDtoDic.Remove(key);
            }
        }
        yield return 0;
        // After one more frame each collected wall is rebuilt by CreateWinAndDoorWallMesh; since a
        // call handles one GUID, at most one wall is listed.
        foreach (string kd in _reloadWalls.Keys)
        {
            RoomWallDto hDto = _reloadWalls[kd];
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(hDto);
        }
        _reloadWalls = null;
        temp = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj end");
    }
    /// <summary>
    /// 创建孔洞逻辑
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="is3D"></param>
    /// <param name="curHitObj">拖动产品射线碰到的地方</param>
    private void CreateHoleData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // cObje is filled only in provider type 2 from a Furniture hit, and the replace test below
        // reads it, so in other types a Furniture hit is never treated as an existing hole.
        FurnitureInfo3D cObje = null;
        // With nothing hit, fnDragProDontAdd is called with true and no hole is made; each
        // rejected hit below does the same, and accepted hits call it with false.
        if (curHitObj == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Provider type 2 accepts only existing openings: the two default-opening tags, Hole, or a
        // Furniture whose info marks it as a default wall hole.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("Furniture"))
            {
                cObje = curHitObj.gameObject.GetComponent<FurnitureInfo3D>();
            }
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") ||
                                             curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else if (cObje != null && cObje.myProSort == ProduceSortList.defaultWallHole)
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        else
        {
            // Other provider types check only Wall hits, and only that the wall belongs to a room
            // that is not null or deleted; a hit with another tag skips this check.
            if (curHitObj.CompareTag("Wall"))
            {
                //通过墙名获取墙GUID
                string wallGUID = null;
                // In 3D the wall GUID is read from the hit object's parent name, in 2D from the
                // hit object's own name.
                if (is3D && curHitObj.transform.parent != null)
                {
                    if (curHitObj.transform.parent != null)
                    {
                        wallGUID = curHitObj.transform.parent.name;
                    }

                }
                else
                {
                    wallGUID = curHitObj.name;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                //判断是否是房间里的墙
                bool isRoomWall = false;
                foreach (RoomDto rdto in ShareMethods.currentProgramData.RoomList)
                {
                    if (rdto == null || rdto.DeleteStatus == 1) continue;
                    if (rdto.WallGUIDList != null && rdto.WallGUIDList.Count > 0 && rdto.WallGUIDList.Contains(wallGUID))
                    {
                        isRoomWall = true;
                        break;
                    }
                }
                if (!isRoomWall)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                CSencesController.Instance.fnDragProDontAdd(false);
            }
        }
        //删除旧洞或替换门窗,已有洞的位置可以放置产品,所以改变了原有的判断
        RoomWallHoleDto _Hole = null;
        // This repeats the acceptance test, so a hit on an existing opening reuses that hole
        // record instead of creating a new one.
        if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") ||
            curHitObj.CompareTag("3DDefaultYaKouTag") || (cObje != null && cObje.myProSort == ProduceSortList.defaultWallHole))
        {
            // defaultHoleGUID starts as the hit's name and is replaced for 3D default openings and
            // Furniture holes; it names the object deleteGobj removes at the end.
            string defaultHoleGUID = curHitObj.name;
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                DoubleFaceAttachment doubleFace = null;
                if (curHitObj.CompareTag("2DDefaultYaKouTag"))
                {

                    doubleFace = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                else if (curHitObj.CompareTag("3DDefaultYaKouTag"))
                {
                    // The GUID is the part of the parent's name before the first '_', and it finds
                    // the 2D object under accurateDraw2DParent that carries the
                    // DoubleFaceAttachmentData.
                    string sbb = curHitObj.transform.parent.name.Split('_')[0];
                    defaultHoleGUID = sbb;
                    GameObject g2t = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, sbb);
                    doubleFace = g2t.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }

                // The front-face wall is searched first, then the back one; a GUID string longer
                // than 5 characters counts as set. A hole matches when its gUID equals the
                // attachment's GUID.
                if (doubleFace.AttachedWallFaceGUID != null && doubleFace.AttachedWallFaceGUID.Length > 5)
                {
                    RoomWallDto dtt = ShareMethods.GetWallDataByGUID(doubleFace.AttachedWallFaceGUID);
                    foreach (RoomWallHoleDto itemt in dtt.WallHoleList)
                    {
                        if (itemt.gUID == ((DrawingElement)doubleFace).GUID)
                        {
                            _Hole = itemt;
                            break;
                        }
                    }
                }
                else if (doubleFace.AttachedWallBackGUID != null && doubleFace.AttachedWallBackGUID.Length > 5)
                {
                    RoomWallDto dtt = ShareMethods.GetWallDataByGUID(doubleFace.AttachedWallBackGUID);
                    foreach (RoomWallHoleDto itemt in dtt.WallHoleList)
                    {
                        if (itemt.gUID == ((DrawingElement)doubleFace).GUID)
                        {
                            _Hole = itemt;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Hole"))
            {
                if (curHitObj.transform.parent != null)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    foreach (RoomWallHoleDto hole in wallDto.WallHoleList)
                    {
                        if (hole.gUID == curHitObj.name)
                        {
                            _Hole = hole;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Furniture"))
            {
                if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cObje.parentWall.name);
                    foreach (RoomWallHoleDto hole in wallDto.WallHoleList)
                    {
                        if (hole.gUID == cObje.myProGUID)
                        {
                            defaultHoleGUID = cObje.myProGUID;
                            _Hole = hole;
                            break;
                        }
                    }
                }
            }
            // With no matching hole record it returns with nothing changed, although the drop was
            // already accepted above.
            if (_Hole == null)
            {
                return;
            }
            // The undo entry is recorded before the hole's fields are rewritten.
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null,
                    null, _Hole, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null,
                    null, null, null, null, _Hole, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null);
            }
            // Only originalSize, name, product ID and isGaiaDefault change; realSize is kept, so
            // the opening keeps its existing size while originalSize now describes the new model.
            double l = proDto.ModelList[0].Length;
            double w = proDto.ModelList[0].Weight;
            double h = proDto.ModelList[0].Height;
            _Hole.originalSize = string.Format("{0}_{1}_{2}", l, w, h);
            _Hole.name = proDto.Name;
            _Hole.doorProductID = proDto.ID;
            _Hole.isGaiaDefault = false;//改变此标识时，会重新加载门洞，此时一定要用删除原来的默认孔的方法
            AccurateDrawCreateGObj.current.deleteGobj(defaultHoleGUID);
        }
        else   //创建孔洞
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData begin");
            _Hole = new RoomWallHoleDto();
            // The new hole gets a fresh GUID and takes its wall GUID from the same source the room
            // check used.
            _Hole.gUID = Guid.NewGuid().ToString();
            if (is3D)
            {
                _Hole.wallGUID = curHitObj.transform.parent.name;
            }
            else
            {
                _Hole.wallGUID = curHitObj.name;
            }
            _Hole.name = proDto.Name;
            _Hole.doorProductID = proDto.ID;
            // FlipStatus is "00" by default and "01" when Get2DWallMeshInRoom reports a room on
            // the wall's back side.
            _Hole.FlipStatus = "00";

            RoomWallDto wallDtot = ShareMethods.GetWallDataByGUID(_Hole.wallGUID);
            RoomDto RoomDtoFace = null;
            RoomDto RoomDtoBack = null;
            ShareMethods.Get2DWallMeshInRoom(wallDtot, out RoomDtoFace, out RoomDtoBack);
            if (RoomDtoBack != null)
            {
                _Hole.FlipStatus = "01";
            }


            //孔洞必然不会出现在阳台
            double realLength = proDto.ModelList[0].ProductLength;
            double realWidth = proDto.ModelList[0].ProductWeight;
            double realHeight = proDto.ModelList[0].ProductHeight;
            double scaleL = proDto.ModelList[0].Length;
            double scaleW = proDto.ModelList[0].Weight;
            double scaleH = proDto.ModelList[0].Height;
            _Hole.realSize = string.Format("{0}_{1}_{2}", realLength, realWidth, realHeight);
            _Hole.originalSize = string.Format("{0}_{1}_{2}", scaleL, scaleW, scaleH);

            _Hole.marginFloor = ShareMethods.zeroY;

            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(_Hole.wallGUID);
            if (wallDto.WallDoorList == null)
            {
                wallDto.WallDoorList = new List<RoomWallDoorDto>();
            }
            //   计算离房间起始店的距离
            RoomPointDto bP;
            RoomPointDto eP;
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out bP, out eP);
            Vector2 pV2 = Vector2.zero;
            if (is3D)
            {
                // A 3D hit point is mapped into plan units by exceptNum, with world z becoming
                // plan y; a 2D hit is converted by placing _tempGobj at it under houseParent and
                // reading its local position.
                pV2 = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                _tempGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _tempGobj.transform.localScale = new Vector3(1, 1, 1);
                _tempGobj.transform.position = curHitPoint;
                pV2 = new Vector2(_tempGobj.transform.localPosition.x, _tempGobj.transform.localPosition.y);
            }

            // This is the straight distance from the wall start to the hit point, not a projection
            // onto the wall; it is adjusted below when the opening does not fit.
            _Hole.distanceFromStart = Vector2.Distance(new Vector2((float)bP.x, (float)bP.y), pV2);
            float length = 0.0f;
            Vector2 v1t = new Vector2();
            Vector2 v2t = new Vector2();
            if (bP != null)
            {
                v1t = new Vector2((float)bP.x, (float)bP.y);
                v2t = new Vector2((float)eP.x, (float)eP.y);
                length = Vector2.Distance(v1t, v2t);
            }
            // An opening longer than the wall is centred and shrunk to it: a plan length of 350 on
            // a 300-unit wall sets distanceFromStart to 150 and realLength to 300 times
            // furnitureScale.
            if (realLength / ShareMethods.furnitureScale > length)
            {
                pV2 = (v1t + v2t) / 2.0f;
                realLength = length * ShareMethods.furnitureScale;
                _Hole.realSize = string.Format("{0}_{1}_{2}", realLength, realWidth, realHeight);
                _Hole.distanceFromStart = length / 2.0f;

            }
            else
            {
                float _dis = Vector2.Distance(new Vector2((float)bP.x, (float)bP.y), pV2);
                // v1 and v2 are requested at the hit distance minus and plus half the opening's
                // plan length, from v1t toward v2t.
                Vector2 v1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(v1t, v2t, _dis - (float)realLength / ShareMethods.furnitureScale / 2f);
                Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(v1t, v2t, _dis + (float)realLength / ShareMethods.furnitureScale / 2f);
                // A point on the wall segment has distances to both ends that add up to the wall
                // length; a gap over 5 units means that end lies off the wall.
                if (Mathf.Abs(length - Vector2.Distance(v1t, v1) - Vector2.Distance(v2t, v1)) > 5 || Mathf.Abs(length - Vector2.Distance(v1t, v2) - Vector2.Distance(v2t, v2)) > 5)//该物体大于空间
                {
                    // The opening is moved to sit against the end it overruns. On a 300-unit wall
                    // with half-length 50 and a hit at 280, v1 is 230 from the start and v2 about
                    // 30 or less from the end, so distanceFromStart becomes 250; a hit at 20 gives
                    // 50.
                    if (Vector2.Distance(v1t, v1) > Vector2.Distance(v2t, v2))
                    {
                        _Hole.distanceFromStart = length - (float)realLength / ShareMethods.furnitureScale / 2f;
                    }
                    else
                    {
                        _Hole.distanceFromStart = (float)realLength / ShareMethods.furnitureScale / 2f;
                    }
                    pV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(v1t, v2t, (float)(_Hole.distanceFromStart));
                    // _tempGobj is moved to the corrected point in plan coordinates.
                    _tempGobj.transform.localPosition = new Vector3(pV2.x, pV2.y, -10);
                }
            }
            // The hole joins the wall's list before undo is recorded and before its loading box is
            // made.
            wallDto.WallHoleList.Add(_Hole);

            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null,
                    null, _Hole, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null,
                    null, null, null, null,
                    _Hole, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData end");
        //显示拖动框
        if (is3D)
        {
            // Both paths reach here with _Hole set: in 3D CreateHoleLoadingBox runs as a
            // coroutine, in 2D CreateDoorWinLoadingBoxIn2D is called directly.
            StartCoroutine(CreateHoleLoadingBox(_Hole, proDto));
        }
        else
        {
            CreateDoorWinLoadingBoxIn2D(null, null, _Hole, proDto);
        }
    }
    #endregion
}
