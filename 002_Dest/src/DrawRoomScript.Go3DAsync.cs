/*
 * Switches the editor from 2D drawing into the 3D view as a coroutine, then rebuilds the 3D
 * content of the clicked room, and holds the room-clearing and group-node helpers that this switch
 * calls. Go3DByAsynchronous first swaps cameras, scripts and gesture recognizers from the 2D
 * object to the CHouse3D object. When a room GUID is set, it clears other rooms' 3D objects
 * through ClearOtherRoomObj, builds walls, floor and ceiling, parents grouped products through
 * setGroupLevel3D, then loads furniture, doors, windows, holes and custom images. Most loading
 * steps are yielded so each finishes before the next starts; door, window and hole creation is
 * started without waiting. State is shared through static singletons such as
 * ShareMethods.currentProgramData, and DownloadAndCreateAssect.isNewAndProgram stays true from the
 * start of the switch until the last line.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour
{
    private IEnumerator Go3DByAsynchronous(bool isUseMemoryJudge, RoomDto currentRoom, List<RoomWallDto> cAllWalls)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");

        // Raised for the whole switch and cleared at the end of the coroutine, after the
        // room-specific loading.
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;

        // Puts the scene into 3D mode and ends any 2D room or rectangle drawing in progress, so no
        // half-drawn 2D shape or mouse-following helper is left behind.
        CSencesController.Instance.fnUserClickMapGoto3D();
        GlobalObject.camera3D.gameObject.SetActive(true); 
        CHouse2D_API.close2DScript();
        ShareMethods.open3DScript();
        ShareMethods.is3D = true;
        EndDrawRoom();
        EndRectDrawRoom();
        RemoveFollowMouseGObjAndLine();
        //====================
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<UnityEngine.Camera>().enabled = false;

        GlobalObject.cameraRoam.SetActive(true);
        GlobalObject.camera3D.targetTexture = null;
        // Orbit control and rotation are switched on for the 3D camera so the user can turn the
        // view.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        // Builds 3D rooms from the full room and wall lists. When a room is selected, the block
        // below destroys the parts that belong to other rooms.
        cHouse3D.Create3DRoom(ShareMethods.currentProgramData.RoomList, ShareMethods.currentProgramData.WallList);
        // Undo and redo history is emptied, so 2D edits made before entering 3D cannot be undone
        // from here.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        CHouse3D.cHouse3D.CancelDragEnabled_True();
        ShareMethods.Goto3DSetHouseCenterPoint();

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");

        // Gesture recognizers on this drawing object are disabled and those on the CHouse3D object
        // are enabled, so touch input reaches only the 3D handlers. A PinchRecognizer is expected
        // on this object: GetComponent returns null when there is none, and the enabled assignment
        // would then throw.
        DrawRoomScript script = this.gameObject.GetComponent<DrawRoomScript>();
        foreach (DragRecognizer dragObj in script.gameObject.GetComponents<DragRecognizer>())
        {
            dragObj.enabled = false;
        }
        foreach (TapRecognizer tapObj in script.gameObject.GetComponents<TapRecognizer>())
        {
            tapObj.enabled = false;
        }
        foreach (LongPressRecognizer longObj in script.gameObject.GetComponents<LongPressRecognizer>())
        {
            longObj.enabled = false;
        }
        script.gameObject.GetComponent<PinchRecognizer>().enabled = false;

        GameObject cHouse3DGObj = cHouse3D.gameObject;
        foreach (TapRecognizer tapObj in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            tapObj.enabled = true;
        }
        foreach (DragRecognizer dragObj in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            dragObj.enabled = true;
        }
        foreach (LongPressRecognizer longObj in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            longObj.enabled = true;
        }
        foreach (PinchRecognizer pinch in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            pinch.enabled = true;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");

        CHouse3D.cHouse3D.RefulshWall();
#region 3dweb加载程序

        ///首先加载这个房间的dizhuan和diban
        ///地面赋值是需要用到墙体面积,所以先把墙体的3Dobj加载后再加载地面和天花
        ///其次墙体的材质需要产品和方案,地面是否是地板的面积要到产品数据中查找,所以先加载产品数据
        ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        // All room-specific loading below runs only when a clicked room GUID is set. Otherwise the
        // coroutine only clears the flag at the end.
        if (ShareMethods.currentClickRoomGUID != string.Empty)
        {
            if (ShareMethods.isNewDrawHouseCode)
            {
                // Each room other than the clicked one is cleared, with the clicked room passed as
                // selRoom so that walls shared with it survive.
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (_room != null)
                {
                    foreach (RoomDto tempRoom in ShareMethods.currentProgramData.RoomList)
                    {
                        if (_room.gUID != tempRoom.gUID)
                        {
                            ClearOtherRoomObj(tempRoom,_room);
                        }
                    }
                    // Rebuilds every wall of the clicked room whose DeleteStatus is not 1.
                    // GetWallVertexs returns one vertex list and fills two more through out
                    // parameters, and all three go to Create3DWall.
                    foreach (string wallGUID in _room.WallGUIDList)
                    {
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (wall != null && wall.DeleteStatus != 1)
                        {
                            List<Vector2> vertex2List1 = null;
                            List<Vector2> vertex2List2 = null;
                            List<Vector2> vertex2List3 = ShareMethods.GetWallVertexs(wall, out vertex2List1, out vertex2List2);
                            cHouse3D.Create3DWall(wall, vertex2List3, vertex2List1, vertex2List2, true);
                        }
                    }
                    // The floor is treated as isDiBan unless the room's floor texture product has
                    // proSort equal to defaultDiZhuanID. fnGetProducts must return a product for a
                    // non-empty floorTextureID, because proSort is read without a null check.
                    bool isDiBan = true;
                    if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                    {
                        Products proDto = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            isDiBan = false;
                        }
                    }
                    cHouse3D.Create3DCeilAndFloor(_room, isDiBan);
                    // Waits for the ceiling and floor textures to be set before refreshing the
                    // ceiling partition meshes.
                    yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));
                    foreach (CeilingPartitionDto cd in _room.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(cd);
                    }
                    // The ceiling partition drawing state is switched off only when the room has
                    // at least one partition.
                    if (_room.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                 }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
            //设置这个房间的墙的贴图
            List<RoomWallDto> setTexWall = new List<RoomWallDto>();
            // Wall texturing uses the currentRoom parameter, not the room looked up from
            // currentClickRoomGUID, and keeps only walls whose DeleteStatus is exactly 0.
            foreach (string wallGUID in currentRoom.WallGUIDList)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wall != null && wall.DeleteStatus == 0)
                {
                    setTexWall.Add(wall);
                }
            }
            yield return StartCoroutine(SetAllWallTexture(setTexWall));
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");

            #region 家具
            // A group belongs to the room when its RoomDtoGUID string contains the room GUID,
            // which is a substring test. Each GUID in the comma-separated Products is added to the
            // room's product list once and tagged with this room. For example, "p1,p2" yields p1
            // and p2. Split always returns at least one element, so the Length test only matters
            // after the null check.
            foreach (HouseGroupProduct group in ShareMethods.currentProgramData.groupProductList)
            {
                if (group == null || group.RoomDtoGUID == null)
                {
                    continue;
                }
                if (group.RoomDtoGUID.Contains(currentRoom.gUID))
                {
                    if (group.Products != null && group.Products.Split(new char[] { ',' }).Length > 0)
                    {
                        string[] subProducts = group.Products.Split(new char[] { ',' });
                        foreach (string subProGUID in subProducts)
                        {
                            if (!currentRoom.RoomProductDtoGUIDList.Contains(subProGUID))
                            {
                                currentRoom.RoomProductDtoGUIDList.Add(subProGUID);
                            }
                            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(subProGUID);
                            if (proDto != null)
                            {
                                proDto.RoomDtoGuid = currentRoom.gUID;
                            }
                        }
                    }
                    
                }
            }
            // Group parent nodes are built and placed before any furniture is loaded, so that
            // existing 3D products can be reparented under them further down.
            yield return StartCoroutine(setGroupLevel3D(false));
            //加载产品和门窗
            foreach (RoomProductDto fur in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Products with DeleteStatus 1 are skipped. Ownership is again a substring test of
                // RoomDtoGuid against the current room GUID.
                if (fur.DeleteStatus == 1)
                {
                    continue;
                }
                if (fur.RoomDtoGuid != null && fur.RoomDtoGuid.Contains(currentRoom.gUID))
                {
                    // This reassignment check applies only to products that have a 2D object and
                    // are not in any group.
                    GameObject _2DGObj = ShareMethods.GetProductGObj(fur.gUID);
                    if (_2DGObj != null)
                    {
                        HouseGroupProduct hgp = null;
                        HouseGroupProduct level1 = null;

                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(fur.gUID, out hgp, out level1);
                        if (hgp == null)
                        {
                            // Setting transform.parent keeps the world position, so briefly
                            // parenting under houseAnchor makes localPosition read in anchor
                            // space. The original parent is restored right after the point is
                            // taken.
                            GameObject _2DParent = _2DGObj.transform.parent.gameObject;
                            _2DGObj.transform.parent = GlobalObject.houseAnchor.transform;
                            Vector2 newVector = new Vector2(_2DGObj.transform.localPosition.x, _2DGObj.transform.localPosition.y);
                            _2DGObj.transform.parent = _2DParent.transform;
                            //因为坐标和原点传回来可能会是负值判断时会判断错误
                            if (ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, newVector))
                            {
                                // When TriangleInPolygonOuter reports true for the current room,
                                // the product moves to the first other live room for which it
                                // reports false. Its GUID is added to that room's list and removed
                                // from the current one. The continue below skips loading the
                                // product either way, even when no other room matches.
                                foreach (RoomDto tempRoom in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (tempRoom == null || tempRoom.DeleteStatus == 1 || tempRoom.gUID == currentRoom.gUID)
                                    {
                                        continue;
                                    }
                                    if (!ShareMethods.TriangleInPolygonOuter(tempRoom.WallGUIDList, newVector))
                                    {
                                        fur.RoomDtoGuid = tempRoom.gUID;
                                        if (!tempRoom.RoomProductDtoGUIDList.Contains(fur.gUID))
                                        {
                                            tempRoom.RoomProductDtoGUIDList.Add(fur.gUID);
                                        }
                                        if (currentRoom.RoomProductDtoGUIDList.Contains(fur.gUID))
                                        {
                                            currentRoom.RoomProductDtoGUIDList.Remove(fur.gUID);
                                        }
                                        break;
                                    }
                                }
                                continue;
                            }
                        }
                    }
                    // The product is recorded as used unless CheckRoomProductIsPinHua reports it.
                    if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(fur))
                    {
                        ShareMethods.shareMethods.addProToUsed(fur.productID);
                    }
                    // If a 3D object already exists, it is not reloaded. When it is in a group, it
                    // is only reparented under the group node and repositioned.
                    if (ShareMethods.GetProduct3DGObj(fur.gUID) != null)
                    {
                        GameObject objTemp = ShareMethods.GetProduct3DGObj(fur.gUID);
                        HouseGroupProduct hgp = null;
                        HouseGroupProduct level1 = null;

                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(fur.gUID, out hgp, out level1);
                        if (hgp != null)
                        {
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(hgp.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(hgp);
                            }

                            GameObject groupParentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(hgp.GUID);

                            objTemp.transform.parent = groupParentObj.transform;

                            // The coordinate is an "x_z" string. Both parts and marginFloor are
                            // divided by exceptNum, so "1200_-300" with marginFloor 0 gives a
                            // local position of (1200/exceptNum, 0, -300/exceptNum). There must be
                            // at least two parts, and float.Parse follows the current culture.
                            string[] coor = fur.coordinate.Split(new char[] { '_' });
                            objTemp.transform.localPosition = new Vector3(float.Parse(coor[0]) / ShareMethods.exceptNum, (float)fur.marginFloor / ShareMethods.exceptNum, float.Parse(coor[1]) / ShareMethods.exceptNum);
                        }

                    }
                    else
                    {
                        // Before loading, the product data is adjusted to the model and makeup
                        // saved on this furniture entry. This edits the Products object that
                        // fnGetProducts returns.
                        Products cD3ProDto = CSencesController.Instance.fnGetProducts(fur.productID);
                        if (cD3ProDto.ModelList.Count > 0) {
                            // If the stored ModelID differs from the first model and is not "0",
                            // the first model is replaced. A missing makeup takes that model's
                            // first makeup and keeps its list. Otherwise the list is replaced by
                            // the stored makeup alone.
                            if (cD3ProDto.ModelList[0].ID != fur.ModelID && fur.ModelID != "0") {
                                ProductModels tempModels = CSencesController.Instance.fnGetProductModels(fur.ModelID);
                                bool isChangedTex = true;
                                if (fur.MakeupID == null || fur.MakeupID == "0") {
                                    if (tempModels.ModelMakeUPList.Count > 0) {
                                        isChangedTex = false;
                                        fur.MakeupID = tempModels.ModelMakeUPList[0].ID;
                                    }
                                }
                                if (isChangedTex) {
                                    tempModels.ModelMakeUPList = new List<ProductModelTextures>();
                                    tempModels.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(fur.MakeupID));
                                }
                                cD3ProDto.ModelList[0] = tempModels;
                            } else if (cD3ProDto.ModelList[0].ModelMakeUPList.Count > 0 && cD3ProDto.ModelList[0].ModelMakeUPList[0].ID != fur.MakeupID && fur.MakeupID != "0") {
                                cD3ProDto.ModelList[0].ModelMakeUPList.Clear();
                                cD3ProDto.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(fur.MakeupID));
                            }
                        }
                        if (cD3ProDto.proSort == ProduceSortList.defaultShiPinID)
                        {
                            // Accessories are collected by furniture GUID so that their heights
                            // can be set once the whole room has loaded.
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(fur.gUID, cD3ProDto);
                        }

                        // Each product's loading box is awaited, so furniture is created one item
                        // at a time.
                        yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(fur, cD3ProDto));
                    }

                }
            }
            #endregion
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");

            //创建这个房间中的门窗
            if (cAllWalls == null)
            {
                // When the caller passes no wall list, the walls of currentRoom are fetched here.
                // The loop below runs only if that lookup returns a list.
                cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
            }

            if (cAllWalls != null)
            {
                for (int i = 0; i < cAllWalls.Count; i++)
                {
                    if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                        {
                            RoomWallDoorDto wallDoor = cAllWalls[i].WallDoorList[j];
                            if (wallDoor == null || wallDoor.DeleteStatus == 1)
                            {
                                continue;
                            }
                            ShareMethods.shareMethods.addProToUsed(wallDoor.doorProductID);
                            Products pdto = CSencesController.Instance.fnGetProducts(wallDoor.doorProductID);
                            // Door creation is started but not awaited, so it runs alongside the
                            // remaining steps. Windows and holes below are started the same way,
                            // and windows pass null in the door slot.
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(wallDoor, null, pdto));
                        }
                    }

                    if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                        {
                            RoomWallWindowDto wallWindow = cAllWalls[i].WallWindowList[j];
                            if (wallWindow == null || wallWindow.DeleteStatus == 1)
                            {
                                continue;
                            }
                            ShareMethods.shareMethods.addProToUsed(wallWindow.doorProductID);
                            Products pdto = CSencesController.Instance.fnGetProducts(wallWindow.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, wallWindow, pdto));
                        }
                    }

                    if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                        {
                            RoomWallHoleDto cra = cAllWalls[i].WallHoleList[j];

                            if (cra == null || cra.DeleteStatus == 1)
                            {
                                continue;
                            }
                            ShareMethods.shareMethods.addProToUsed(cra.doorProductID);
                            Products pdto = CSencesController.Instance.fnGetProducts(cra.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(cra, pdto));
                        }
                    }
                    //创建这个房间的自定义贴图
                    foreach (HouseUsedCustomImage custmIma in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        // Custom images with State 1 are skipped. A wall's image needs an exact
                        // WallGUID match and a gUID longer than five characters.
                        if (custmIma.State == 1)
                        {
                            continue;
                        }
                        if (custmIma.WallGUID == cAllWalls[i].gUID && custmIma.gUID != null && custmIma.gUID.Length > 5)
                        {
                            //确保初始化时候，对自定义图加进来的应用。
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(custmIma, true));
                        }
                    }
                    //加载有悬屏
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i],true);        
                    //设置这个房间墙的贴图
                    List<RoomWallDto> walls = new List<RoomWallDto>();
                    // Each wall is textured on its own by wrapping it in a one-item list, through
                    // the drawRoomScript reference rather than this.
                    walls.Add(cAllWalls[i]);
                    yield return StartCoroutine(drawRoomScript.SetAllWallTexture(walls));
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");

            // A second pass over all custom images, separate from the per-wall pass. This one
            // matches images whose WallGUID contains the room GUID.
            foreach (HouseUsedCustomImage custmIma in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (custmIma.State == 1)
                {
                    continue;
                }
                if (custmIma.WallGUID.Contains(currentRoom.gUID))
                {
                    //确保初始化时候，对自定义图加进来的应用。
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(custmIma, true));
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
            createCurrentRoomBoDaXian(currentRoom, true);

            // Marks house loading from data as finished before the accessory heights are
            // refreshed.
            isLoadHouseFromData = false;

            ///房间内的产品加载完了,因为房间内的产品总数不同,而饰品的需要显示的高度和产品池贴图都不同
            if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
                // Each collected accessory is passed back, with its stored Products, to
                // setShiPinHeightOrBedding.
                foreach (string _3DGUID in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[_3DGUID], _3DGUID);
                }
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
            }

            //对整个程序的处理也不用过于特殊,因为加载后到了2D中,恢复3D才上到这里
            loadScene = true;
            // loadScene is set to true above only inside the room branch.
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成");
        }
        #endregion


        // Cleared on every path that reaches the end, whether or not a room was selected.
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
    }

    /// <summary>
    /// 参数1表示这个房间需要什么 参数2 在切换房间时，从此房间到另一个房间的话，需要去除的构件数据
    /// </summary>
    public void ClearOtherRoomObj(RoomDto _room,RoomDto selRoom) 
    {
        // Ceilings whose object name contains the room GUID are destroyed and removed. Iterating
        // backwards keeps RemoveAt from skipping the element that follows.
        for (int i = CHouse3D.all3DCeilingParent.Count - 1; i >= 0; i--)
        {
            GameObject ceil = CHouse3D.all3DCeilingParent[i];
            if (ceil != null && ceil.name.Contains(_room.gUID))
            {
                if (ceil != null)
                {
                    Destroy(ceil);
                    ceil = null;
                }
                CHouse3D.all3DCeilingParent.RemoveAt(i);
            }
        }
        // Same backward removal for floor objects whose name contains the room GUID.
        for (int i = CHouse3D.all3DFloorParent.Count - 1; i >= 0; i--)
        {
            GameObject ceil = CHouse3D.all3DFloorParent[i];
            if (ceil != null && ceil.name.Contains(_room.gUID))
            {
                if (ceil != null)
                {
                    Destroy(ceil);
                    ceil = null;
                }
                CHouse3D.all3DFloorParent.RemoveAt(i);
            }
        }

        // A wall object is removed when its name contains one of _room's wall GUIDs that selRoom
        // does not also own. With a null selRoom, every matching wall goes. For example, _room
        // walls {W1, W2} and selRoom walls {W2, W3} destroy only W1's objects.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            GameObject wall = CHouse3D.all3DWallParent[i];
            bool mode=false;
            foreach (string wallgui in _room.WallGUIDList)
            {
                if (wall != null && wall.name.Contains(wallgui))
                {
                    if (selRoom!=null)
                    {
                        if (!selRoom.WallGUIDList.Contains(wallgui))
                        {
                            mode = true;
                            break;
                        }
                    }else{
                        mode = true;
                        break;
                    }
                }
            }
            if (mode)
            {
                if (wall != null)
                {
                    // Before the wall is destroyed, each child name up to its first underscore is
                    // passed to RemoveHasRender3D.
                    for (int a = 0; a < wall.transform.childCount; a++)
                    {
                        if (wall.transform.GetChild(a) != null)
                        {
                            GameObject ggg = wall.transform.GetChild(a).gameObject;

                            AccurateDrawCreateGObj.current.RemoveHasRender3D(ggg.name.Split(new char[] { '_' })[0]);
                        }
                    }
                    Destroy(wall);
                    wall = null;
                }
                CHouse3D.all3DWallParent.RemoveAt(i);
            }
        }
        // Furniture children are converted back to 2D units by multiplying x and z by exceptNum.
        // Those for which TriangleInPolygonOuterOther reports true are kept. Of the rest, only
        // children whose names are longer than 20 characters are destroyed.
        for (int i = GlobalObject.furniturePanel.transform.childCount-1; i >=0; i--)
        {
            GameObject gra= GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (gra!=null)
            {
                Vector2 vt = new Vector2(gra.transform.localPosition.x*ShareMethods.exceptNum, gra.transform.localPosition.z*ShareMethods.exceptNum);
                if (ShareMethods.TriangleInPolygonOuterOther(_room.WallGUIDList, vt))
                {
                    continue;
                }
                if (gra.name.Length>20)
                {
                    Destroy(gra);
                    gra = null;
                }
            }
        }
        // Every ceiling partition object is destroyed, whatever room it belongs to.
        for (int i = GlobalObject.CeilingPartitionParent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject gg = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
            Destroy(gg);
            gg = null;
        }

        GameObject ff = null;
        GameObject fg = null;
        // The room's floor is reset to the default wall material and refreshed with the default
        // floor UV scale on both axes.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID,out ff, out fg);
        if (fg!=null)
        {
            fg.GetComponent<Renderer>().material.mainTexture = null;
            fg.GetComponent<Renderer>().material = GlobalObject.defWallMat;

            ShareMethods.Refresh3DFloorMesh(fg, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true, false);
        }
      
        // The BoDaXian objects of the room are destroyed, with their textures cleared first.
        foreach (BoDaXianDto bodaxian in _room.BoDaXianList)
        {
            List<GameObject> gobjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bodaxian, false);
              for (int j = 0; j < gobjs.Count; j++)
              {
                  if (gobjs[j] == null)
                  {
                      continue;
                  }
                  if (gobjs[j].GetComponent<Renderer>() != null)
                  {
                      gobjs[j].GetComponent<Renderer>().material.mainTexture = null;
                  }

                  Destroy(gobjs[j]);
              }
        }

        // Get2DWallMeshInRoom returns the rooms on the wall's two sides. Side A is reset when rtC
        // is this room, and side B when rtD is. A wall shared with another room therefore keeps
        // the other room's side.
        foreach (string wallGUID in _room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
						RoomDto rtC = null;
            RoomDto rtD = null;
            ShareMethods.Get2DWallMeshInRoom(wall,out rtC,out rtD);
            GameObject wallGObj = ShareMethods.getWallObjectByGUID(wallGUID);
            GameObject wallGObjA = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A");
            GameObject wallGObjB = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B");

            if (rtC!=null&&rtC.gUID.Length>5&&rtC.gUID==_room.gUID)
            {

                // YaoXian entries whose WallMeshName contains "a" are destroyed together with
                // their WallTex object. Entries with DeleteStatus 1 are skipped.
                foreach (YaoXianDto yx in wall.YaoXianList)
                {
                    if (yx.DeleteStatus==1)
                    {
                        continue;
                    }
                    if (yx.WallMeshName.Contains("a"))
                    {
                        GameObject yxObj = ShareMethods.GetProduct3DGObj(yx.GUID);
                        GameObject yx1Obj = ShareMethods.GetProduct3DGObj(yx.WallTex.GUID);
                        if (yxObj!=null)
                        {
                            if (yxObj.GetComponent<Renderer>()!= null)
                            {
                                yxObj.GetComponent<Renderer>().material.mainTexture = null;
                            }
                            UnityEngine.Object.Destroy(yxObj);
                        }
                        if (yx1Obj!=null)
                        {
                            if (yx1Obj.GetComponent<Renderer>() != null)
                            {
                                yx1Obj.GetComponent<Renderer>().material.mainTexture = null;
                            }
                            UnityEngine.Object.Destroy(yx1Obj);
                        }

                    }
                }

                // Side A gets the default wall material with the "maopiqiang" texture from
                // Resources, which is null if no such resource exists. Its mesh is then refreshed
                // for the house height.
                if (wallGObjA != null)
                {
                    wallGObjA.GetComponent<Renderer>().material.mainTexture = null;
                    wallGObjA.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    wallGObjA.GetComponent<Renderer>().material.mainTexture = Resources.Load("maopiqiang") as Texture;
                    ShareMethods.Refresh3DWallMesh(wallGObjA, wallGObjA.GetComponent<Renderer>().material.mainTexture, ShareMethods.currentProgramData.houseHeight);
            
                    GameObject gg4 = null;
                    GameObject gg5 = null;


                    // The two side-A objects returned by GetWallTiJiaoXianAndDingXian are
                    // destroyed, with their textures cleared first.
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a",out gg4, out gg5);
                    if (gg4 != null)
                    {
                        gg4.GetComponent<Renderer>().material.mainTexture = null;
                        Destroy(gg4);
                    }
                    if (gg5 != null)
                    {
                        gg5.GetComponent<Renderer>().material.mainTexture = null;
                        Destroy(gg5);
                    }

                }
            }
            // Mirrors the side-A reset for side B: YaoXian entries whose WallMeshName contains
            // "b", the B mesh material and texture, and the "b" objects.
            if (rtD!=null&&rtD.gUID.Length>5&&rtD.gUID==_room.gUID)
            {
                foreach (YaoXianDto yx in wall.YaoXianList)
                {
                    if (yx.DeleteStatus==1)
                    {
                        continue;
                    }
                    if (yx.WallMeshName.Contains("b"))
                    {
                        GameObject yxObj = ShareMethods.GetProduct3DGObj(yx.GUID);
                        GameObject yx1Obj = ShareMethods.GetProduct3DGObj(yx.WallTex.GUID);
                        if (yxObj!=null)
                        {
                            if (yxObj.GetComponent<Renderer>()!= null)
                            {
                                yxObj.GetComponent<Renderer>().material.mainTexture = null;
                            }
                            UnityEngine.Object.Destroy(yxObj);
                        }
                        if (yx1Obj!=null)
                        {
                            if (yx1Obj.GetComponent<Renderer>() != null)
                            {
                                yx1Obj.GetComponent<Renderer>().material.mainTexture = null;
                            }
                            UnityEngine.Object.Destroy(yx1Obj);
                        }

                    }
                }
                if (wallGObjB != null)
                {
                    wallGObjB.GetComponent<Renderer>().material.mainTexture = null;
                    wallGObjB.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    wallGObjB.GetComponent<Renderer>().material.mainTexture = Resources.Load("maopiqiang") as Texture;
                    ShareMethods.Refresh3DWallMesh(wallGObjB, wallGObjB.GetComponent<Renderer>().material.mainTexture, ShareMethods.currentProgramData.houseHeight);
                    GameObject gg4 = null;
                    GameObject gg5 = null;
  
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out gg4, out gg5);
                    if (gg4 != null)
                    {
                        gg4.GetComponent<Renderer>().material.mainTexture = null;
                        Destroy(gg4);
                    }
                    if (gg5 != null)
                    {
                        gg5.GetComponent<Renderer>().material.mainTexture = null;
                        Destroy(gg5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 按产品设置父级
    /// isSetMirror:是否只设置镜面属性而不改变其他的
    /// </summary>
    /// <param name="isSetMirror"></param>
    /// <returns></returns>
    public IEnumerator setGroupLevel3D( bool isSetMirror)
    {
        // Ensures a 3D node for every group whose DeleteStatus is not 1, creating it when
        // getGroupNodeObjIn3D returns null.
        if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
        {
            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList[i];
                if (group.DeleteStatus == 1)
                {
                    continue;
                }
                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID) == null)
                {
                    ShareMethods.shareMethods.addGroupParentNodeIn3D(group);
                }
                
                GameObject groupParentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID);

                if (!isSetMirror)
                {
                    // A parent node is created when needed and the group node is attached to it,
                    // and this happens before positioning so that coordinates are local to the
                    // parent group. If the parent group cannot be found, the node keeps its
                    // current parent.
                    if (group.ParentGUID != null && group.ParentGUID != string.Empty && group.ParentGUID.Length>5)
                    {
                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(group.ParentGUID) == null)
                        {
                            HouseGroupProduct level1 = ShareMethods.shareMethods.GetHouseGroupProductByGUID(group.ParentGUID);
                            if (level1!=null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(level1);
                            }
                            
                        }
                        GameObject level1Obj = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.ParentGUID);
                        if (level1Obj!=null)
                        {
                            groupParentObj.transform.parent = level1Obj.transform;
                        }
                    }

                    // Position comes from the "x_z" coordinate divided by exceptNum, with y fixed
                    // at 0. The angle is negated around Y, so angel 90 gives a local Y rotation of
                    // -90. Scale is reset to 1 before MirrorOverturn applies FlipStatus.
                    string[] coor = group.coordinate.Split(new char[] { '_' });
                    groupParentObj.transform.localPosition = new Vector3(float.Parse(coor[0]) / ShareMethods.exceptNum, 0, float.Parse(coor[1]) / ShareMethods.exceptNum);
                    groupParentObj.transform.localEulerAngles = new Vector3(0f, -(float)group.angel, 0);
                    groupParentObj.transform.localScale = new Vector3(1, 1, 1);
                    ChangeProduct.Instance.MirrorOverturn(group.FlipStatus, groupParentObj, true, true);
                }
                else
                {
                    // With isSetMirror true, only the flip is applied and position, rotation,
                    // scale and parent are left as they are.
                    ChangeProduct.Instance.MirrorOverturn( group.FlipStatus, groupParentObj, true,true);
                }
            }
        }
        // All the work runs before this single yield, so a caller that yields on the coroutine
        // resumes one frame later.
        yield return 0;
    }
}
