/*
 * Builds and positions the 2D group nodes, checks the drawing state before starting the
 * asynchronous switch to 3D, toggles the free-form and rectangle drawing modes, and dispatches 2D
 * edit commands that arrive as JSON. It also builds the DetailedList used when saving: per-wall,
 * floor and ceiling quantities with door, window and hole offsets. All of this reads and writes
 * the shared ShareMethods.currentProgramData rather than taking the data as parameters. The
 * detailed list has an order dependency: getWallmeshAArea fills each wall's WallmeshAArea before
 * getDetaiedListWallDataList runs, and both use the last live room in RoomList.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

using LitJson;


public partial class DrawRoomScript : MonoBehaviour
{
    #region 组合

    /// <summary>
    /// Runs in two passes over groupProductList. The first pass creates any missing 2D node and
    /// places each group relative to houseAnchor. The second pass reparents nested groups under
    /// their parent group's node. Two passes are needed because a parent's node may only be created
    /// later in the first pass. With isSetMirror true, only the flip state is reapplied and the
    /// second pass changes nothing.
    /// </summary>
    public void setGroupLevel2D(bool isSetMirror)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin");

        // With a null or empty group list, the method only writes its begin and end log lines.
        if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 11111");

            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct currentGroupProduct = ShareMethods.currentProgramData.groupProductList[i];
                // Groups marked deleted (DeleteStatus 1) are skipped here and again in the second
                // pass.
                if (currentGroupProduct.DeleteStatus == 1)
                {
                    continue;
                }
                //2d
                if (ShareMethods.shareMethods.getGroupNodeObjIn2D(currentGroupProduct.GUID) == null)
                {
                    // Creates the node when the lookup finds none. The node is then fetched again,
                    // because the add call's result is not used directly.
                    ShareMethods.shareMethods.addGroupParentObjIn2D(currentGroupProduct);
                }
                GameObject group2DGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(currentGroupProduct.GUID);
                // If the node still cannot be found after the add, the group is left untouched in
                // both passes.
                if (group2DGObj == null)
                {
                    continue;
                }
                //修改镜像
                if (!isSetMirror)
                {
                    // A ParentGUID longer than five characters marks a nested group. Shorter,
                    // empty or null values are treated as top-level.
                    if (currentGroupProduct.ParentGUID != null && currentGroupProduct.ParentGUID != string.Empty && currentGroupProduct.ParentGUID.Length > 5)
                    {
                        // The parent's node may not exist yet, so the nested group is parked under
                        // houseAnchor for now. The second pass moves it under its parent.
                        group2DGObj.transform.parent = GlobalObject.houseAnchor.transform;
                        // coordinate is "x_y". For example, "120.5_-40" gives localPosition
                        // (120.5, -40, -6). With fewer than two parts the position stays (0, 0,
                        // -6). A non-numeric part makes float.Parse throw.
                        string[] coordinateStr = currentGroupProduct.coordinate.Split(new Char[] { '_' });
                        float x = 0f;
                        float y = 0f;
                        float z = -6f;
                        if (coordinateStr.Length >= 2)
                        {
                            x = float.Parse(coordinateStr[0]);
                            y = float.Parse(coordinateStr[1]);
                        }
                        group2DGObj.transform.localPosition = new Vector3(x, y, z);
                        group2DGObj.transform.localScale = new Vector3(1, 1, 1);
                        // Only the Z rotation comes from the data, so the node turns in the 2D
                        // plane by angel degrees. Scale is reset to 1.
                        group2DGObj.transform.localEulerAngles = new Vector3(0, 0, (float)currentGroupProduct.angel);
                    }
                    else
                    {
                        // Top-level groups are not repositioned here; only their stored FlipStatus
                        // is applied to the 2D node.
                        ChangeProduct.Instance.MirrorOverturn(currentGroupProduct.FlipStatus, group2DGObj, false, true);
                    }
                    // Runs for every group on the non-mirror path, nested or not, and checks each
                    // proAround entry against this group's Products.
                    foreach (HouseProAround currentHouseProAround in ShareMethods.currentProgramData.proAroundList)
                    {
                        if (currentGroupProduct.Products != null && currentGroupProduct.Products.Length > 0)
                        {
                            // The match uses == between SubProGUIDs and Products, and a group with
                            // null or empty Products never matches.
                            if (currentHouseProAround.SubProGUIDs == currentGroupProduct.Products)
                            {
                                // Each match adds a new MainProCenterPoint object. Existing ones
                                // are not looked up first.
                                GameObject mainProNode2D = new GameObject();
                                mainProNode2D.name = "MainProCenterPoint";
                                // The node is placed under houseAnchor first so that
                                // MainProX/MainProY are read in anchor space. Reparenting to the
                                // group afterwards keeps that world position, because Unity's
                                // transform.parent setter preserves world position.
                                mainProNode2D.transform.parent = GlobalObject.houseAnchor.transform;
                                mainProNode2D.transform.localPosition = new Vector3((float)currentHouseProAround.MainProX, (float)currentHouseProAround.MainProY,0);
                                mainProNode2D.transform.localScale = new Vector3(1, 1, 1);
                                mainProNode2D.transform.parent = group2DGObj.transform;
                            }
                        }
                    }
                }
                else
                {
                    // The mirror-only path: the stored flip is reapplied and no position,
                    // parenting or center-point node changes.
                    ChangeProduct.Instance.MirrorOverturn(currentGroupProduct.FlipStatus, group2DGObj, false, true);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 22222");
            // By this pass every live group has a node, so each nested group can now find its
            // parent's node.
            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct currentGroupProduct = ShareMethods.currentProgramData.groupProductList[i];
                if (currentGroupProduct.DeleteStatus == 1)
                {
                    continue;
                }
                GameObject group2DGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(currentGroupProduct.GUID);
                if (group2DGObj == null)
                {
                    continue;
                }
                if (!isSetMirror)
                {
                    if (currentGroupProduct.ParentGUID != null && currentGroupProduct.ParentGUID != string.Empty && currentGroupProduct.ParentGUID.Length > 5)
                    {
                        // If the parent's node is missing, the group stays under houseAnchor and
                        // the same coordinates are applied relative to the anchor.
                        GameObject parentObj2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(currentGroupProduct.ParentGUID);
                        if (parentObj2D != null)
                        {
                            group2DGObj.transform.parent = parentObj2D.transform;
                        }
                        // The coordinates are written again after reparenting. Reparenting kept
                        // the world position, so the local values would otherwise no longer match
                        // the stored coordinate relative to the new parent.
                        string[] coordinateStr = currentGroupProduct.coordinate.Split(new Char[] { '_' });
                        float x = 0f;
                        float y = 0f;
                        float z = -6f;
                        if (coordinateStr.Length >= 2)
                        {
                            x = float.Parse(coordinateStr[0]);
                            y = float.Parse(coordinateStr[1]);
                        }
                        group2DGObj.transform.localPosition = new Vector3(x, y, z);
                        group2DGObj.transform.localScale = new Vector3(1, 1, 1);
                        group2DGObj.transform.localEulerAngles = new Vector3(0, 0, (float)currentGroupProduct.angel);
                    }
                }                
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D end");
    }

    #endregion

    #region 进入3D场景

    /// <summary>
    /// 进入3D场景
    /// </summary>
    /// <param name="isUseMemoryJudge"></param>
    public void Go3D(bool isUseMemoryJudge)
    {
        // The guards run in order. A house with no walls, an active tracing-base setup, or an open
        // group setup each alerts and returns. An unfinished wall drawing is closed instead of
        // rejected.
        ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin");
        if (!ShareMethods.CurrentHouseIsHaveWall())
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin 请先画房间 return");

            CSencesController.Instance.fnAlertMessage("请先画房间.");
            return;
        }
        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin 正在设置临摹底图 return");

            CSencesController.Instance.fnAlertMessage("正在设置临摹底图.");
            return;
        }
        //正在画墙时进3d
        if (isDrawRoom == true)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  isDrawRoom ");
            // The drawing is ended here so that any loose points are removed before the rooms are
            // counted below.
            EndDrawRoom();
        }
        //正在设置组合
        if (ShareMethods.shareMethods.isAddProductGroup == true)
        {
            // This check comes after EndDrawRoom, so an open drawing is already closed even when
            // this guard returns.
            CSencesController.Instance.fnAlertMessage("正在设置组合.");
            return;
        }
        //没有用完整点封闭的墙且点了进3D
        if (ShareMethods.currentProgramData.RoomList.Count >= 1)
        {
            // Only live rooms (DeleteStatus not 1) count toward the selection rule.
            List<RoomDto> tmpRoomDtoList= new List<RoomDto>();
            for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
            {
                if (ShareMethods.currentProgramData.RoomList[i].DeleteStatus == 1)
                {
                    continue;
                }
                tmpRoomDtoList.Add(ShareMethods.currentProgramData.RoomList[i]);
            }
            // With two or more live rooms, one must already be selected. For example, three live
            // rooms and an empty currentClickRoomGUID show the alert and return. A single live
            // room is selected automatically.
            if (tmpRoomDtoList.Count > 1 && ShareMethods.currentClickRoomGUID == string.Empty)
            {
                CSencesController.Instance.fnAlertMessage("需选中一间房间!");
                ShareMethods.shareMethods.AddLogStrMessage("Go3D  return 需选中一间房间! ");

                return;
            }
            else if (tmpRoomDtoList.Count == 1)
            {
                ShareMethods.currentClickRoomGUID = tmpRoomDtoList[0].gUID;
            }
        }
        else if(ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            // Only an entirely empty RoomList stops here. A list whose rooms are all deleted
            // passes both branches and keeps the current selection GUID.
            CSencesController.Instance.fnAlertMessage("没有封闭房间!");
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  return 没有封闭房间! ");

            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D ShareMethods.currentClickRoomGUID  = "+ShareMethods.currentClickRoomGUID);

        // Deselection happens after the GUID is fixed, so the target room is taken from
        // currentClickRoomGUID rather than from the visual selection.
        drawRoomScript.UnselectedRoom();
        // May be null when no room matches the GUID. In that case no coroutine is started below.
        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        Set3DGObjRendered(_roomDto);
        // The loading indicator is switched on before any cleanup or the coroutine begins.
        CUserInterface.fnSetLoading("1");
        List<RoomWallDto> tmpWallList3D = new List<RoomWallDto>();
        // In memory-judge mode, the room's wall data is gathered and unused 2D products are
        // cleared. When the memory value reported back is at or under maxMemory, products from the
        // room's removal list are also cleared.
        if (isUseMemoryJudge)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge");

            int proCont = 0;
            if (ShareMethods.currentClickRoomGUID != string.Empty && _roomDto != null)
            {
                if (_roomDto.RoomProductDtoGUIDList != null)
                {
                    proCont = _roomDto.RoomProductDtoGUIDList.Count;
                }
                // This list is only filled when a room is selected and found. Otherwise an empty
                // list is passed to the coroutine.
                tmpWallList3D = ShareMethods.shareMethods.getCurrentRoomAllWallData(_roomDto);
            }
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            CUserInterface.fnGetMemoryToIOS();

            // The comparison uses useMemoryInPadValue as it stands right after fnGetMemoryToIOS is
            // called.
            if (ShareMethods.useMemoryInPadValue <= ShareMethods.maxMemory)
            {
                if (_roomDto != null)
                {
                    ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(_roomDto), _roomDto);
                }
            }
        }
        // The wall list reaches the coroutine only in memory-judge mode. The plain mode passes
        // null.
        if (_roomDto != null)
        {
            if (!isUseMemoryJudge)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge !isUseMemoryJudge");

                StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, _roomDto, null));
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge isUseMemoryJudge");
                
                StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, _roomDto, tmpWallList3D));
            }
        }
    }

    /// <summary>
    /// Creates one object per BoDaXian entry with DeleteStatus 0 and passes is3D through unchanged.
    /// A null or empty list creates nothing.
    /// </summary>
    public void createCurrentRoomBoDaXian(RoomDto cRoomDto, bool is3D)
    {
        if (cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 0)
        {
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                if (cRoomDto.BoDaXianList[i].DeleteStatus == 0)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(cRoomDto.BoDaXianList[i], is3D);
                }
            }
        }
        
    }

    /// <summary>
    /// Refreshes the YaoXian of each wall in the room, skipping walls marked deleted, and always
    /// passes true as the second argument.
    /// </summary>
    public void createCurrentRoomYaoXian(RoomDto cRoomDto)
    {
        for (int i =0; i < cRoomDto.WallGUIDList.Count;i++ )
        {
            RoomWallDto wDto = ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[i]);
            if (wDto.DeleteStatus == 1)
            {
                continue;
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian( wDto,true);
        }
        
    }

    #endregion

    #region 画墙或者房间

    /// <summary>
    /// Starts free-form wall drawing with no room selected.
    /// </summary>
    public void BeginDrawRoom()
    {
        UnselectedRoom();//取消选中
        ShareMethods.currentClickRoomGUID = string.Empty;

        isDrawRoom = true;
        // EndRectDrawRoom hides the 2D room points, so they are shown again on the next line.
        // Swapping the two calls would leave the points hidden.
        EndRectDrawRoom();
        ShareMethods.showOrHidden2DRoomPoint(true);
        // The highlighted origin point, if any, gets the "hei" sprite back at vecSpriteSize. The
        // reference is then cleared so the next drawing starts without a remembered origin.
        if (gaOrigenPoint != null)
        {
            UISprite cUISprite = gaOrigenPoint.GetComponent<UISprite>();
            cUISprite.spriteName = "hei";
            cUISprite.width = (int)vecSpriteSize.x;
            cUISprite.height = (int)vecSpriteSize.y;
            gaOrigenPoint = null;
        }
    }

    /// <summary>
    /// Closes free-form drawing. Points that ended up connected to no other point are removed, and
    /// the point markers are hidden.
    /// </summary>
    public void EndDrawRoom()
    {
        isDrawRoom = false;
        _lastPoint = null;
        RemoveFollowMouseGObjAndLine();
        // Points are only flagged as deleted, never removed from PointList, so enumerating the
        // list while marking them is allowed.
        foreach (RoomPointDto rpDto in ShareMethods.currentProgramData.PointList)
        {
            if (rpDto.DeleteStatus == 1)
            {
                continue;
            }
            List<RoomPointDto> getOtherDto = null;
            // Collects the points linked to rpDto. An empty result means the point is isolated,
            // for example a single click that never became a wall.
            ShareMethods.GetDragPointObtainOtherPoint(rpDto, out getOtherDto);
            if (getOtherDto.Count == 0)
            {
                GameObject pointGOBj = ShareMethods.GetPointGObj(rpDto);
                if (pointGOBj != null)
                {
                    // The scene object is destroyed and the data point is flagged. Later code that
                    // skips DeleteStatus 1 then ignores it.
                    Destroy(pointGOBj);
                }
                rpDto.DeleteStatus = 1;
            }
          
        }

        if (gaOrigenPoint != null)
        {
            UISprite cUISprite = gaOrigenPoint.GetComponent<UISprite>();
            cUISprite.spriteName = "hei";
            cUISprite.width = (int)vecSpriteSize.x;
            cUISprite.height = (int)vecSpriteSize.y;
            gaOrigenPoint = null;
        }
        // The points are hidden last, after any isolated ones were destroyed.
        ShareMethods.showOrHidden2DRoomPoint(false);
    }

    /**
    * 画矩形房间专用
    */
    public void BeginRectDrawRoom()
    {
        //设置镜头
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        // The flag is set before EndDrawRoom, which only clears isDrawRoom, so rectangle mode
        // stays on. The camera is aimed at the existing points with the value 2800.
        isDrawRectRoom = true;
        EndDrawRoom();//先把一切还原
        // EndDrawRoom hid the points, so they must be shown again after it.
        ShareMethods.showOrHidden2DRoomPoint(true);
    }

    /// <summary>
    /// Leaves rectangle mode, removes the follow-mouse object and line, and hides the room points.
    /// </summary>
    public void EndRectDrawRoom()
    {
        isDrawRectRoom = false;
        RemoveFollowMouseGObjAndLine();
        ShareMethods.showOrHidden2DRoomPoint(false);
    }

    #endregion

    #region 墙线的处理
    /// <summary>
    /// 设置墙体中心线
    /// </summary>
    public void MarkWallCenter()
    {
        // The marking type must be set before the reload, which redraws using wallMarkingLineType.
        wallMarkingLineType = WallMarkingLine.CenterWall;
        ReloadWallMarkingLine();
    }

    /// <summary>
    /// 设置内墙线
    /// </summary>
    public void MarkWallInter()
    {
        wallMarkingLineType = WallMarkingLine.InteriorWall;
        ReloadWallMarkingLine();
    }

    #endregion

    /// <summary>
    /// 删除房间
    /// </summary>
    public void DeleteRoom()
    {
        // Only delegates to DeleteSingleRoom, which works on the current selection.
        DeleteSingleRoom();
    }

    #region 2D改变产品属性
    /// <summary>
    /// 已经在收到app2D参数设置成功信息时调用
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void Modification2DHouseParams(string jsonvalue)
    {
        // Every command, including an unknown one, turns on isShowMarginWall before dispatch.
        ShareMethods.shareMethods.isShowMarginWall = true;//点击调整用来显示内部墙面和门窗线
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue);
        ChangeType _ChangeType = new ChangeType();
        // LitJson fills ChangeType by member name, so the JSON needs a methodType string and,
        // where used, a paramsAry object, e.g.
        // {"methodType":"rotation_2DProduct","paramsAry":{"angle":90}}.
        _ChangeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        // Commands act on currentChooseProduct or currentChooseWall, so a product or wall must be
        // selected beforehand. An unmatched methodType does nothing.
        switch (_ChangeType.methodType)//修改的方式
        {
            case "sure_2DProduct"://产品调整(大小)
                // Product commands go to ChangeProduct with the selected object. Door and window
                // commands go to cChangeDoorWin, keyed by the object's name.
                ChangeProduct.Instance.Modification2DProductScale(_ChangeType.paramsAry, currentChooseProduct, true);
                break;
            case "rotation_2DProduct"://产品调整（旋转角度）
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, _ChangeType.paramsAry.angle, false, false);
                break;
            case "finetuning_2DProduct":
                ChangeProduct.Instance.FurnitureFineTuning(_ChangeType.paramsAry.changeType,currentChooseProduct, false);
                break;
            case "finetuning_2DWall":
                OnClickFineTuning(_ChangeType.paramsAry.changeType);
                break;
            case "delete_2DProduct":
                ChangeProduct.Instance.DeleteFurniture(currentChooseProduct,true,false);
                break;
            case "copy_2DProduct":
                // Copying runs as a coroutine, so it finishes over later frames after this method
                // returns.
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, false));
                break;
            case "mirror_2DProduct":
                ChangeProduct.Instance.FurnitureMirrorImage(_ChangeType.paramsAry.MirrorValue,
                    currentChooseProduct, false, true);
                break;
            // This command is accepted but performs no action.
            case "copy_2DDoorAndWindow":                
                break;
            case "mirror_2DDoorAndWindow":
                cChangeDoorWin.mirror_DoorAndWindow(_ChangeType.paramsAry.MirrorValue,
                    currentChooseProduct.name,false,false);
                break;
            case "delete_2DDoorAndWindow":
                cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name,true);
                break;
            case "sure_2DDoorAndWindow":
                cChangeDoorWin.sure_doorAndWindow(_ChangeType.paramsAry, currentChooseProduct.name);
                break;
            case "separate_WallAndPoint":
                // Wall commands use currentChooseWall. sure_WallAndPoint sets the wall's position
                // from paramsAry.length.
                SplitWall(currentChooseWall,true);
                break;
            case "delete_WallAndPoint":
                ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!");
                DeleteWall(currentChooseWall, true, true);
                break;
            case "sure_WallAndPoint":
                SetWallLocation(currentChooseWall, _ChangeType.paramsAry.length);//设置当前墙体的位置
                break;
            case "ChangeLightValue":
                CHouse3D.cHouse3D.ChangeNvironmentLight((float)_ChangeType.paramsAry.LightValue);
                break;
            case "delete_Room":
                DeleteRoom();
                break;
            case "sure_ChangeRoom":
                ModificationRoomName(_ChangeType.paramsAry);
                break;
        }
    }

    /// <summary>
    /// Starts or ends rotation of currentChooseProduct in the 2D view. The end call always passes
    /// true as its second argument.
    /// </summary>
    public void isStartOrEndRotateProduct(bool isStart)
    {
        if (isStart)
        {
            cHouse2D.BeginRotateProduct(currentChooseProduct);
        }
        else
        {
            cHouse2D.EndRotateProduct(currentChooseProduct, true);
        }
    }
#endregion

    #region 保存数据
    /// <summary>
    /// Builds the detailed quantity list. The wall area total is computed first, writing
    /// WallmeshAArea on each wall, and the per-wall list is built afterwards. Floor and ceiling
    /// data then come from the last live room in RoomList.
    /// </summary>
    private DetailedList saveHouselayoutGetDetailedList()
    {
        DetailedList detailedList = new DetailedList();
        //去掉没用到的图片资源
        ToCSpriteShareMethods.current.NumCutImage(true);


        // The main image and its name are copied from the current program's existing detailed
        // list.
        detailedList.MainImage = ShareMethods.currentProgramData.DetailedList.MainImage;
        detailedList.MainImageName = ShareMethods.currentProgramData.DetailedList.MainImageName;
        detailedList.WallArea = getWallmeshAArea();
        // getroomArea is called three times with the same result, so CeilArea, FloorArea and
        // FloorData.Area all hold the same value.
        detailedList.CeilArea = getroomArea();
        detailedList.FloorArea = getroomArea();
        detailedList.FloorData.Area = getroomArea();
        // Built after getWallmeshAArea has run, and it recomputes WallmeshAArea per wall in turn.
        detailedList.WallDataList = getDetaiedListWallDataList();

        RoomDto roomdto = null;
        // Ends with the last live entry in RoomList. With no live room this stays null and the
        // texture data is left unset.
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)//循环每个Room
        {
            if (rd.DeleteStatus == 1)
            {
                continue;
            }
            roomdto = rd;                
        }


        // With no live room, only the main image and area fields set above are returned.
        if (roomdto == null)
        {
            return detailedList;
        }
        // A floor texture counts only when its ID is non-empty and not "0".
        if (roomdto.floorTextureID!=null && roomdto.floorTextureID.Length>0 && roomdto.floorTextureID != "0")
        {
            Products pro=CSencesController.Instance.fnGetProducts(roomdto.floorTextureID);
            detailedList.FloorData.CategoryName = pro.categoryName;
            detailedList.FloorData.ProductID = int.Parse(pro.ID);
            detailedList.FloorData.Specification = roomdto.FloorTex.TexSize;            
            float floorArea = (float)detailedList.FloorArea;
            detailedList.FloorData.Area = floorArea;
            // Specification is "w_h". Both parts must parse as floats, otherwise float.Parse
            // throws.
            string[] floortexsize = detailedList.FloorData.Specification.Split(Convert.ToChar("_"));
            float floortexsizew = float.Parse(floortexsize[0]);
            float floortexsizeh = float.Parse(floortexsize[1]);
            // Only the two default sorts get fallback sizes: 600×600 for defaultDiZhuanID and
            // 900×125 for defaultDiBanID. Other sorts keep the zero size.
            if (floortexsizew == 0 || floortexsizeh == 0)
            {
                if (pro.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    floortexsizew = 600;
                    floortexsizeh = 600;
                }
                else if (pro.proSort == ProduceSortList.defaultDiBanID)
                {
                    floortexsizew = 900;
                    floortexsizeh = 125;
                }
            }

            // Each dimension is divided by 1000 before multiplying. For a "600_600" spec the piece
            // size is 0.6 × 0.6 = 0.36, so a floor area of 18 gives 18 / 0.36 = 50 pieces.
            float floorTexSize = floortexsizew / 1000 * floortexsizeh / 1000;
            Debug.Log("w =" + floortexsizew);
            Debug.Log("floorArea =" + floorArea);
            Debug.Log("floorTexSize =" + floorTexSize);
            float floorCount = floorArea / floorTexSize;
            // The cast truncates, so a count of 50.9 is stored as 50.
            detailedList.FloorData.Count = (int)floorCount;

        }
        if (roomdto.ceilingTextureID!=null && roomdto.ceilingTextureID.Length>0 && roomdto.ceilingTextureID != "0")
        {
            Products pro=CSencesController.Instance.fnGetProducts(roomdto.ceilingTextureID);
            detailedList.CeilData.CategoryName = pro.categoryName;
            detailedList.CeilData.ProductID = int.Parse(pro.ID);
            detailedList.CeilData.Specification = roomdto.CeilingTex.TexSize;            
            // The ceiling area is read from FloorArea, the same getroomArea value.
            float ceillingArea = (float)detailedList.FloorArea;
            detailedList.CeilData.Area = ceillingArea;
            // The ceiling's tile size may be unset, as most ceiling materials leave it.
            string[] floortexsize = (detailedList.CeilData.Specification ?? "0_0").Split(Convert.ToChar("_"));
            float floortexsizew = float.Parse(floortexsize[0]);
            float floortexsizeh = float.Parse(floortexsize[1]);
            // For the ceiling, an unset size or a zero dimension always falls back to 300×300
            // (0.09 m² per piece).
            if (floortexsizew == 0 || floortexsizeh == 0)
            {
                floortexsizew = 300;
                floortexsizeh = 300;
            }

            // With the 300×300 fallback, an area of 18 gives 18 / 0.09 = 200 pieces.
            float floorTexSize = floortexsizew / 1000 * floortexsizeh / 1000;            
            float floorCount = ceillingArea / floorTexSize;
            detailedList.CeilData.Count = (int)floorCount;

        }
        else
        {
            // With no usable ceiling texture, ProductID is set to 0 and the other ceiling fields
            // keep their defaults.
            detailedList.CeilData.ProductID =0;
        }
        // Only a null floor ID resets FloorData.ProductID here. An empty ID or "0" skips the floor
        // block and leaves it as constructed.
        if (roomdto.floorTextureID == null) {detailedList.FloorData.ProductID = 0;}
        if (roomdto.ceilingTextureID == null)
        {
            // With a null ceiling ID, the ceiling's Specification is filled from the floor
            // texture's TexSize and its Count is zeroed.
            detailedList.CeilData.Specification = roomdto.FloorTex.TexSize;
            detailedList.CeilData.Count = 0;
        }
        return detailedList;
        
    }

    /// <summary>
    /// Produces one entry per wall GUID of the last live room whose wall data is found. Each entry
    /// holds the wall's net face-A area, its texture piece count, and the doors, windows and holes
    /// with their offsets from the wall edges.
    /// </summary>
    private List<DetailedListWallData> getDetaiedListWallDataList()
    {
        List<DetailedListWallData> detailedListWallDataList = new List<DetailedListWallData>();
        // These door, window and hole lists, and mianJi, are reset for each wall, so each wall
        // entry gets its own lists.
        List<DetailedListDoors> detailedListDoors = new List<DetailedListDoors>();
        List<DetailedListWindows> detailedListWindows = new List<DetailedListWindows>();
        List<DetailedListHoles> detailedListHoles = new List<DetailedListHoles>();
        float mianJi = 0f;

        RoomDto roomdto = null;
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)//循环每个Room
        {
            if (rd.DeleteStatus == 1) continue;
            roomdto = rd;            
        }
        if (roomdto == null) return detailedListWallDataList;
        // Walls are taken in WallGUIDList order. A GUID whose wall lookup returns null adds no
        // entry.
        foreach (string wDto in roomdto.WallGUIDList)
        {
            
            detailedListDoors = new List<DetailedListDoors>();
            detailedListWindows = new List<DetailedListWindows>();
            detailedListHoles = new List<DetailedListHoles>();
            mianJi = 0f;
            float wallMeshAMianji = 0f;
            // A new wall entry and new opening objects are made for each wall, so entries never
            // share opening objects.
            DetailedListWallData detailedListWallData = new DetailedListWallData();
            DetailedListDoors doors = new DetailedListDoors();
            DetailedListWindows win = new DetailedListWindows();
            DetailedListHoles hole = new DetailedListHoles();

            float planelength = 0;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wDto);
            if (wall != null)
            {
                RoomPointDto pointLeftDownDto = null;
                RoomPointDto pointRightTopDto = null;
                ShareMethods.GetWallBeginAndEndPoint(wall, out pointLeftDownDto, out pointRightTopDto);
                if (pointLeftDownDto != null && pointRightTopDto != null)
                {
                    Vector2 zuobiao1 = new Vector2((float)pointLeftDownDto.x, (float)pointLeftDownDto.y);
                    Vector2 zuobiao2 = new Vector2((float)pointRightTopDto.x, (float)pointRightTopDto.y);
                    // planelength is the distance between the wall's two end points. It is used
                    // below to compute each opening's Right offset.
                    planelength = Vector2.Distance(zuobiao1, zuobiao2);//墙体总长
                }
                if (wall != null && wall.WallWindowList!=null && wall.WallWindowList.Count>0)
                {
                    foreach (RoomWallWindowDto win_wall in wall.WallWindowList)
                    {
                        if (win_wall.DeleteStatus == 0)
                        {
                            // originalSize is "w_d_h", and each part is divided by 10 here and by
                            // 100 again for the area. For example, "1500_240_1200" gives w 150 and
                            // h 120, so the area is 1.5 × 1.2 = 1.8.
                            string[] doorWinsize = win_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_win_w = float.Parse(doorWinsize[0]) / 10;
                            float wall_win_d = float.Parse(doorWinsize[1]) / 10;
                            float wall_win_h = float.Parse(doorWinsize[2]) / 10;
                            // The window area is added to mianJi, which is later subtracted from
                            // this wall's face area.
                            float windowArea = wall_win_w / 100 * wall_win_h / 100;//一个窗的面积
                            mianJi = mianJi + windowArea;//除去窗的总面积
                            Products opro = CSencesController.Instance.fnGetProducts(win_wall.doorProductID);
                            win = new DetailedListWindows();
                            win.ID = win_wall.doorProductID;
                            win.CategoryName = opro.categoryName;
                            win.Specification = win_wall.realSize;
                            win.Count = 1;
                            // Up is the space above the opening, scaled by 10. With houseHeight
                            // 2.8, h 120 and marginFloor 90: (280 − 120 − 90) × 10 = 700. Down is
                            // marginFloor as stored.
                            float PositionUpY = (float)ShareMethods.currentProgramData.houseHeight * 100 - wall_win_h - win_wall.marginFloor;
                            win.Up = PositionUpY * 10;
                            win.Down = win_wall.marginFloor;
                            // The opening is centered on distanceFromStart. With distanceFromStart
                            // 100, w 150 and planelength 400: Left = 1000 − 750 = 250, and Right =
                            // 4000 − 250 − 1500 = 2250.
                            win.Left = win_wall.distanceFromStart*10-wall_win_w*10/2;
                            win.Right = planelength * 10 - win.Left - wall_win_w*10;
                            detailedListWindows.Add(win);
                            Debug.Log("win.ID =" + win_wall.doorProductID);
                        }
                        
                    }
                    
                    
                }
                if (wall != null && wall.WallDoorList!=null && wall.WallDoorList.Count>0)
                {
                    foreach (RoomWallDoorDto door_wall in wall.WallDoorList)
                    {
                        if (door_wall.DeleteStatus == 0)
                        {
                            // As with windows, the door area uses the first and third parts of
                            // originalSize.
                            string[] doorWinsize = door_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_door_w = float.Parse(doorWinsize[0]) / 10;
                            float wall_door_h = float.Parse(doorWinsize[1]) / 10;
                            float height = float.Parse(doorWinsize[2]) / 10;
                            float mj = wall_door_w / 100 * height/100;
                            mianJi = mianJi + mj;
                            Products opro = CSencesController.Instance.fnGetProducts(door_wall.doorProductID);
                            doors = new DetailedListDoors();
                            doors.ID = door_wall.doorProductID;
                            doors.CategoryName = opro.categoryName;
                            doors.Specification = door_wall.realSize;
                            doors.Count = 1;
                            float PositionUpY = (float)ShareMethods.currentProgramData.houseHeight * 100 - height - door_wall.marginFloor;
                            doors.Up = PositionUpY * 10;
                            doors.Down = door_wall.marginFloor;
                            doors.Left = door_wall.distanceFromStart*10-wall_door_w*10/2;
                            doors.Right = planelength * 10 - doors.Left - wall_door_w*10;
                            detailedListDoors.Add(doors);
                        }
                       
                    }
                }
                // Holes follow the same parsing and offset rules as doors and windows, using the
                // first and third parts for the area.
                if (wall != null && wall.WallHoleList!=null&& wall.WallHoleList.Count>0)
                {
                    foreach (RoomWallHoleDto hole_wall in wall.WallHoleList)
                    {
                        if (hole_wall.DeleteStatus == 0)
                        {
                            string[] doorWinsize = hole_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_hole_w = float.Parse(doorWinsize[0]) / 10;
                            float height = float.Parse(doorWinsize[2]) / 10;
                            float mj = wall_hole_w / 100 * height / 100;
                            mianJi = mianJi + mj;
                            Products opro = CSencesController.Instance.fnGetProducts(hole_wall.doorProductID);
                            hole = new DetailedListHoles();
                            hole.ID = hole_wall.doorProductID;
                            hole.CategoryName = opro.categoryName;
                            hole.Specification = hole_wall.realSize;
                            hole.Count = 1;
                            float PositionUpY = (float)ShareMethods.currentProgramData.houseHeight * 100 - height-hole_wall.marginFloor;
                            hole.Up = PositionUpY * 10;
                            hole.Down = hole_wall.marginFloor;
                            hole.Left = hole_wall.distanceFromStart*10-wall_hole_w*10/2;
                            hole.Right = planelength * 10 - hole.Left - wall_hole_w*10;
                            detailedListHoles.Add(hole);
                        }
                    }
                }                

                GameObject go =  ShareMethods.GetWallGObj(wall);
                GameObject WallMesh_A = null;

                // This looks up the face child "WallMesh_A" under the object from GetWallGObj.
                // getWallmeshAArea uses getWallObjectByGUID and "wallmesh_a" instead.
                WallMesh_A = ShareMethods.GetSubGameObjectBySubName(go, "WallMesh_A");
                if (WallMesh_A != null && WallMesh_A.GetComponent<Renderer>() != null)
                {
                    Vector3 vec = WallMesh_A.GetComponent<Renderer>().bounds.min;
                    Vector3 vecmax =WallMesh_A.GetComponent<Renderer>().bounds.max;
                    // The face length is the distance between the renderer bounds' min and max on
                    // the XZ plane. For min (0, _, 0) and max (4, _, 0) it is 4.
                    float sinllwallArea = Vector2.Distance(new Vector2(vec.x, vec.z), new Vector2(vecmax.x, vecmax.z));//一个墙体正面面积

                    // Net face area is length × houseHeight minus the openings. For example, 4 ×
                    // 2.8 − 1.8 = 9.4. Without a renderer, the previous WallmeshAArea is kept.
                    wall.WallmeshAArea = sinllwallArea * (float)ShareMethods.currentProgramData.houseHeight - mianJi;
                }
                // Only a wall with a real texture ID (non-empty and not "0") gets area,
                // specification, count and opening lists.
                if (wall.WallMeshATex.ProductID != null && wall.WallMeshATex.ProductID.Length > 0 && wall.WallMeshATex.ProductID != "0")
                {
                    wallMeshAMianji = wallMeshAMianji + (float)wall.WallmeshAArea;
                    Products sinllwallPro = CSencesController.Instance.fnGetProducts(wall.WallMeshATex.ProductID);
                    detailedListWallData.Area = wallMeshAMianji;
                    detailedListWallData.ProductID = int.Parse(wall.WallMeshATex.ProductID);
                    detailedListWallData.Specification = wall.WallMeshATex.TexSize;
                    detailedListWallData.CategoryName = sinllwallPro.categoryName;


                    // TexSize is "w_h" and must have two numeric parts.
                    string[] wallMeshTexsize = wall.WallMeshATex.TexSize.Split(Convert.ToChar("_"));
                    float wallMeshTexsizew = float.Parse(wallMeshTexsize[0]);
                    float wallMeshTexsizeh = float.Parse(wallMeshTexsize[1]);
                    // The 800×800 fallback applies only when both sizes are zero, and it also
                    // rewrites Specification to "800_800".
                    if (wallMeshTexsizew == 0 && wallMeshTexsizeh == 0)
                    {
                        wallMeshTexsizew = 800;
                        wallMeshTexsizeh = 800;
                        detailedListWallData.Specification = "800_800";
                    }
                    // An 800×800 piece is 0.64, so a 9.4 area gives (int)(9.4 / 0.64) = 14 pieces.
                    float wallMeshTexSize = wallMeshTexsizew / 1000 * wallMeshTexsizeh / 1000;
                    float wallMeshCount = (float)detailedListWallData.Area / wallMeshTexSize;
                    detailedListWallData.Count = (int)wallMeshCount;

                    detailedListWallData.WindowsList = detailedListWindows;
                    detailedListWallData.DoorsList = detailedListDoors;
                    detailedListWallData.HolesList = detailedListHoles;

                    detailedListWallDataList.Add(detailedListWallData);
                }
                else
                {
                    // Untextured walls are still listed, with ProductID 0 and no area, count or
                    // opening lists set.
                    detailedListWallData.ProductID = 0;
                    detailedListWallDataList.Add(detailedListWallData);
                }
            }
            
            
        }
        return detailedListWallDataList;
    }

    /// <summary>
    /// Sums the net face-A area over the walls of the last live room in RoomList. Each wall's result
    /// is also written back to WallmeshAArea.
    /// </summary>
    public float getWallmeshAArea()
    {
        // Same room choice as the other save helpers: the last entry in RoomList with DeleteStatus
        // other than 1.
        float mianji = 0f;
        RoomDto roomdto = null;
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)//循环每个Room
        {
            if (rd.DeleteStatus == 1) continue;
            roomdto = rd;
        }
        if (roomdto == null) return mianji;
        foreach (string wDto in roomdto.WallGUIDList)
        {
            float mianji1 = 0f;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wDto);
            if (wall != null)
            {
                if (wall.WallWindowList!=null&&wall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto win_wall in wall.WallWindowList)
                    {
                        if (win_wall.DeleteStatus ==0)
                        {
                            // Window, door and hole areas all use the first and third parts of
                            // originalSize divided by 1000 in total. For example, "900_200_2100"
                            // gives 0.9 × 2.1 = 1.89.
                            string[] doorWinsize = win_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_win_w = float.Parse(doorWinsize[0]) / 10;
                            float wall_win_h = float.Parse(doorWinsize[2]) / 10;
                            float windowArea = wall_win_w / 100 * wall_win_h / 100;
                            mianji1 = mianji1 + windowArea;
                        }
                        
                    }

                }
                if (wall.WallDoorList!=null && wall.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto door_wall in wall.WallDoorList)
                    {
                        if (door_wall.DeleteStatus == 0)
                        {
                            string[] doorWinsize = door_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_door_w = float.Parse(doorWinsize[0]) / 10;
                            float wall_door_h = float.Parse(doorWinsize[2]) / 10;
                            float windowArea = wall_door_w / 100 * wall_door_h / 100;
                            mianji1 = mianji1 + windowArea;
                        }
                       

                    }
                }
                if (wall.WallHoleList!=null && wall.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto hole_wall in wall.WallHoleList)
                    {
                        if (hole_wall.DeleteStatus == 0)
                        {
                            string[] doorWinsize = hole_wall.originalSize.Split(Convert.ToChar("_"));
                            float wall_hole_w = float.Parse(doorWinsize[0]) / 10;
                            float wall_hole_h = float.Parse(doorWinsize[2]) / 10;
                            float windowArea = wall_hole_w / 100 * wall_hole_h / 100;
                            mianji1 = mianji1 + windowArea;
                        }
                        
                    }
                }

                // The face is found under the getWallObjectByGUID object. goa is fetched but the
                // lookup below does not use it.
                GameObject wallParent = ShareMethods.getWallObjectByGUID(wall.gUID);
                GameObject goa = ShareMethods.GetWallGObj(wall);
                GameObject WallMesh_A = null;
                // Walls without a "wallmesh_a" child or without a renderer add nothing to the
                // total and keep their old WallmeshAArea.
                WallMesh_A = ShareMethods.GetSubGameObjectBySubName(wallParent, "wallmesh_a");
                if (WallMesh_A != null && WallMesh_A.GetComponent<Renderer>() != null)
                {
                    Vector3 vec = WallMesh_A.GetComponent<Renderer>().bounds.min;
                    Vector3 vecmax = WallMesh_A.GetComponent<Renderer>().bounds.max;
                    float wallarea = Vector2.Distance(new Vector2(vec.x, vec.z), new Vector2(vecmax.x, vecmax.z));

                    
                    // Uses the same bounds-length × houseHeight − openings rule as the per-wall
                    // list and writes the result back onto the wall before adding it to the total.
                    wall.WallmeshAArea = wallarea * (float)ShareMethods.currentProgramData.houseHeight - mianji1;
                    mianji =mianji+ (float)wall.WallmeshAArea;
                }

            }            
        }
        Debug.Log("areawall 所有墙面积=" + mianji);
        return mianji;
    }

    /// <summary>
    /// Reads the area from each live room's floor AreaLabel text instead of computing it. Each room
    /// overwrites the previous value, so the result is the last live room with a floor object, or 0
    /// when there is none.
    /// </summary>
    public float getroomArea()
    {
        float mianji = 0f;
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)//循环每个Room
        {
            if (rd.DeleteStatus == 1)
            {
                continue;
            }
            GameObject go = ShareMethods.GetFloorGObj(rd.gUID);            
            if (go != null)
            {
                // Takes the text before the "㎡" character. For example, a label "18.5㎡" yields
                // "18.5". A floor without an AreaLabel child or UILabel makes this line throw.
                string mianjiString = go.transform.FindChild("AreaLabel").GetComponent<UILabel>().text.Split(Convert.ToChar("㎡"))[0];
                // The conversion goes through shareMathD.StringToFloat rather than float.Parse.
                mianji = shareMathD.StringToFloat(mianjiString);
            }
           
        }
        return mianji;
    }



    #endregion
}
