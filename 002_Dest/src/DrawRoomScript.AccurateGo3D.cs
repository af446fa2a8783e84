/*
 * Coroutine that switches the accurate drawing mode from the 2D plan to the 3D view and then
 * builds the 3D scene step by step across frames. It first resets marks, swaps cameras and
 * scripts, ends any 2D drawing, creates the 3D rooms from the program's room and wall lists,
 * clears the 2D undo history, aims the camera and moves gesture handling from this object to the
 * 3D house object. After one frame it builds walls, floors, ceilings and textures, either for the
 * passed room alone or for every room in the drawing engine's result. Only when a room is passed
 * does it also reconcile group and room membership and create that room's products, doors,
 * windows, holes and custom images. State is shared through ShareMethods.currentProgramData, and
 * the flags isNewAndProgram and loadScene mark the start and the end of the build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrareNia;
using BrareNia.Attachment;


public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// The coroutine ends only after every awaited step below; callers that yield on it wait for
    /// the whole build. A null currentRoom builds walls, floors and ceilings for all rooms, but
    /// skips the product, door, window and custom image block, which runs only when a room is
    /// given.
    /// </summary>
    IEnumerator AccurateDrawGo3DByAsynchronous(BrareNia.GaiaRoom currentRoom)//ends when the last room is finished drawing in 3D
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");
        // Current mark data is cleared here; the 3D floor and wall marks are created again further
        // down, after the walls and textures exist.
        AccurateDrawCreateGObj.current.clearCurMarkData();
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        // Set true here and false only at the last line, so the flag stays raised across every
        // yield of the build.
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;

        //精准模式：

        CSencesController.Instance.fnUserClickMapGoto3D();
        // The 3D camera object is activated before the 2D scripts close and the 3D scripts open,
        // so the view never loses its camera during the switch.
        GlobalObject.camera3D.gameObject.SetActive(true);
        CHouse2D_API.close2DScript();
        ShareMethods.open3DScript();
        
        // Only for port 1 is the last 2D product shown green and then forgotten; the green call
        // must run before the reference is nulled.
        if (ShareMethods.currentProgramData.CurUsePort == 1)
        {        
            ToCSpriteShareMethods.current.lastDraw2DProductObjGreen();
            ToCSpriteShareMethods.current.lastDraw2DProductObj = null;
        }
        ShareMethods.is3D = true;
        // Any free or rectangle room drawing still open is ended and the objects following the
        // mouse are removed, so no 2D drawing state carries into 3D.
        EndDrawRoom();
        EndRectDrawRoom();
        RemoveFollowMouseGObjAndLine();
        // The 2D camera is pointed at the off-screen texture and disabled, while clearing the 3D
        // camera's target texture makes it render straight to the screen.
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
        GlobalObject.cameraRoam.SetActive(true);
        GlobalObject.camera3D.targetTexture = null;

        // Orbit control is enabled and allowed to rotate, so the user can turn around the house
        // once it is built.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        // The 3D rooms are built before the undo stacks are cleared, so the 2D undo history is
        // dropped only once the 3D house exists.
        cHouse3D.Create3DRoom(ShareMethods.currentProgramData.RoomList, ShareMethods.currentProgramData.WallList);//两个参数保留GUID
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        CHouse3D.cHouse3D.CancelDragEnabled_True();

        // A port room GUID longer than 10 characters counts as set: the house center and the
        // camera target both come from that room's points, at a distance of 2800. If the room
        // lookup returns null, the point list stays empty and the empty list is still passed to
        // both calls.
        if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 10)
        {
            RoomDto rentRoomDT = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
            List<RoomPointDto> dncPointDtoList = new List<RoomPointDto>();
            if (rentRoomDT != null)
            foreach (string pointGUID in rentRoomDT.PointGUIDList)
            {
                RoomPointDto dncPoint = ShareMethods.GetPointDataByGUID(pointGUID);
                dncPointDtoList.Add(dncPoint);
            }
            ShareMethods.Goto3DSetHouseCenterPoint(dncPointDtoList);
            drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(dncPointDtoList, 2800f);
        }
        else
        {
 
            // With no port room, the house center is computed with null in place of a point list.
            ShareMethods.Goto3DSetHouseCenterPoint(null);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");

        //禁用所有2D模式下的拖动方法
        DragRecognizer[] dArray = this.gameObject.GetComponents<DragRecognizer>();
        // Every drag recognizer on this object is turned off, and below the tap and long press
        // recognizers as well.
        foreach (DragRecognizer d in dArray)
        {
            d.enabled = false;
        }
        TapRecognizer[] tpaParr = this.gameObject.GetComponents<TapRecognizer>();
        foreach (TapRecognizer tpa in tpaParr)
        {
            tpa.enabled = false;
        }
        LongPressRecognizer[] lpaParr = this.gameObject.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer lpa in lpaParr)
        {
            lpa.enabled = false;
        }
        // GetComponent expects a PinchRecognizer on this object; only the first one found is
        // disabled.
        this.gameObject.GetComponent<PinchRecognizer>().enabled = false;

        // The same four gesture types are enabled on the 3D house object, so input is handled
        // there while in 3D.
        GameObject cHouse3D_gObj = cHouse3D.gameObject;
        TapRecognizer[] tpaArr = cHouse3D_gObj.GetComponents<TapRecognizer>();
        foreach (TapRecognizer tpa in tpaArr)
        {
            tpa.enabled = true;
        }
        DragRecognizer[] dragArr = cHouse3D_gObj.GetComponents<DragRecognizer>();
        foreach (DragRecognizer dR in dragArr)
        {
            dR.enabled = true;
        }
        LongPressRecognizer[] lpArr = cHouse3D_gObj.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer lp in lpArr)
        {
            lp.enabled = true;
        }
        PinchRecognizer[] piArr = cHouse3D_gObj.GetComponents<PinchRecognizer>();
        foreach (PinchRecognizer pi in piArr)
        {
            pi.enabled = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");
        // Walls are refreshed, then the pending list keyed by product GUID is emptied, so entries
        // from an earlier 3D entry do not remain when products are added to it below.
        CHouse3D.cHouse3D.RefulshWall();
        ShareMethods.shareMethods.willDownloadedShiPin.Clear();

        // One frame passes after the setup above before wall and floor creation starts.
        yield return 0;

        {
            // Collects the wall data whose textures are applied in one pass after all floors and
            // ceilings are done.
            List<RoomWallDto> setTexWall = new List<RoomWallDto>();
            if (currentRoom != null)//应该只对一个房间添加   这里是用作判断现在是否有选中一个房间
            {

                // The chosen room becomes the clicked room. Every wall of this room goes into
                // setTexWall, whereas the all-rooms branch below adds only walls that had no 3D
                // object yet.
                ShareMethods.currentClickRoomGUID = currentRoom.GUID;
                foreach (GaiaWall wall in currentRoom.GetWalls())
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
                    GameObject wallGObj = ShareMethods.GetWall3DGObj(wallDto);
                    AccurateDrawCreateGObj.current.Create3DWall(wall);

                    setTexWall.Add(wallDto);

                }

                // isDiBan starts true and turns false only when the floor texture's product has
                // sort defaultDiZhuanID; a null or empty floorTextureID keeps it true. The flag
                // decides how Create3DCeilAndFloor builds the floor.
                bool isDiBan = true;
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
                if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                {
                    Products curFloorProduct = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    if (curFloorProduct.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        isDiBan = false;
                    }
                }
                AccurateDrawCreateGObj.current.Create3DCeilAndFloor(currentRoom, isDiBan);

                #region 加载房间地面和天花板选择的颜色/贴图
                // Waits for the end of the frame, then awaits the whole floor and ceiling texture
                // coroutine before the partitions are touched.
                yield return new WaitForEndOfFrame();

                //加载地面和天花板材质


                yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

                // Each ceiling partition mesh is refreshed after the materials are set; the open
                // draw state is switched off only when the room has at least one partition.
                foreach (CeilingPartitionDto ceilP in _room.CeilingPartitionList)
                {
                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilP);
                }
                if (_room.CeilingPartitionList.Count > 0)
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
                #endregion

            }
            else
            {
                // With no room chosen, every room in the engine's result runs through the same
                // steps one after another, each waiting for its own textures before the next room
                // starts.
                foreach (GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                {
                    foreach (GaiaWall wall in gaiaRoom.GetWalls())
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);

                        // The 3D object is looked up before Create3DWall runs, so null here means
                        // the wall is new. Example: a room of four walls where two already exist
                        // in 3D adds two walls to setTexWall.
                        GameObject wallGObj = ShareMethods.GetWall3DGObj(wallDto);

                        AccurateDrawCreateGObj.current.Create3DWall(wall);

                        if (wallGObj == null)
                        {
                            setTexWall.Add(wallDto);
                        }

                    }

                    // Same floor rule as above: false only for a floor product of sort
                    // defaultDiZhuanID.
                    bool isDiBan = true;
                    RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
                    if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                    {
                        Products curFloorProduct = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                        if (curFloorProduct.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            isDiBan = false;
                        }
                    }
                    AccurateDrawCreateGObj.current.Create3DCeilAndFloor(gaiaRoom, isDiBan);

                    #region 加载房间地面和天花板选择的颜色/贴图
                    yield return new WaitForEndOfFrame();

                    //加载地面和天花板材质
                    yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

                    foreach (CeilingPartitionDto ceilP in _room.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilP);
                    }
                    if (_room.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                    #endregion

                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
            // Textures for all collected walls are applied in one coroutine and awaited before any
            // marks are created.
            yield return StartCoroutine(SetAllWallTexture(setTexWall));
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");
        // Runs in both branches; currentRoom is passed as it is, null included.
        AccurateDrawCreateGObj.current.createFloorMark3DGobjByRoom(currentRoom);
        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(currentRoom, true);

        // Double-face attachments are created at this point only when ProviderType is 2.
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            AccurateDrawCreateGObj.current.createDoubleFaceAttachment3DGobjByRoom(currentRoom);
        }

        if (currentRoom != null)
        {
            // Group products whose RoomDtoGUID contains this room's GUID add their comma-separated
            // product GUIDs to the room's list without duplicates, and each product found gets
            // this room as its RoomDtoGuid. Example: Products "a,b" with "a" already listed adds
            // only "b", and both point back at the room.
            RoomDto _currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
            foreach (HouseGroupProduct hgp in ShareMethods.currentProgramData.groupProductList)
            {
                if (hgp == null || hgp.RoomDtoGUID == null) continue;
                if (hgp.RoomDtoGUID.Contains(_currentRoomDto.gUID))
                {
                    if (hgp.Products != null && hgp.Products.Split(',').Length > 0)
                    {
                        string[] _proList = hgp.Products.Split(',');
                        foreach (string _pro in _proList)
                        {
                            if (!_currentRoomDto.RoomProductDtoGUIDList.Contains(_pro))
                            {
                                _currentRoomDto.RoomProductDtoGUIDList.Add(_pro);
                            }
                            RoomProductDto _rpDto = ShareMethods.GetProductDataByGUID(_pro);
                            if (_rpDto != null)
                            {
                                _rpDto.RoomDtoGuid = _currentRoomDto.gUID;
                            }
                        }
                    }
                }
            }
            //先创建模型级别的组 
            yield return StartCoroutine(setGroupLevel3D(false));


            // A product that is not deleted is created when its RoomDtoGuid contains the room
            // GUID, or when its wallGUID is longer than 5 characters and the part before the first
            // underscore is one of the room's walls. Example: wallGUID "w1234_2" is checked as
            // "w1234".
            foreach (RoomProductDto furRoomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (furRoomProduct.DeleteStatus == 1) continue;

                bool isCreate = false;
                if (furRoomProduct.RoomDtoGuid != null && furRoomProduct.RoomDtoGuid.Contains(_currentRoomDto.gUID))
                {
                    isCreate = true;
                }
                if (furRoomProduct.wallGUID != null && furRoomProduct.wallGUID.Length > 5)
                {
                    string winWallGUID = furRoomProduct.wallGUID.Split('_')[0];
                    if (_currentRoomDto.WallGUIDList.Contains(winWallGUID))
                    {
                        isCreate = true;
                    }
                }
                if (furRoomProduct.gUID == "8183c077-68c6-4d4f-970d-92e8369df4f8")
                {
                    Debug.Log("111 fur.RoomDtoGuid = " + furRoomProduct.RoomDtoGuid);
                    Debug.Log("111 _currentRoomDto.gUID = " + _currentRoomDto.gUID);
                }
                if (isCreate)
                {
                    // For a product that has a 2D object and belongs to no group, its position is
                    // read in houseAnchor space by reparenting it for a moment and then putting
                    // back its old parent.
                    GameObject _2DGObj = ShareMethods.GetProductGObj(furRoomProduct.gUID);
                    if (_2DGObj != null)
                    {
                        HouseGroupProduct containGroup = null;
                        HouseGroupProduct level1Group = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(furRoomProduct.gUID, out containGroup, out level1Group);
                        if (containGroup == null)
                        {
                            GameObject productPlace = _2DGObj.transform.parent.gameObject;
                            _2DGObj.transform.parent = GlobalObject.houseAnchor.transform;
                            Vector2 curG2DPos = new Vector2(_2DGObj.transform.localPosition.x, _2DGObj.transform.localPosition.y);
                            _2DGObj.transform.parent = productPlace.transform;
                            // When TriangleInPolygonOuter is true for this room, the product is
                            // handed to the first other non-deleted room for which the same test
                            // is false, moved between the two product lists, and skipped here by
                            // continue even when no such room is found.
                            if (ShareMethods.TriangleInPolygonOuter(_currentRoomDto.WallGUIDList, curG2DPos))
                            {
                                foreach (RoomDto _other in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (_other == null || _other.DeleteStatus == 1 || _other.gUID == _currentRoomDto.gUID) continue;
                                    if (!ShareMethods.TriangleInPolygonOuter(_other.WallGUIDList, curG2DPos))
                                    {
                                        furRoomProduct.RoomDtoGuid = _other.gUID;
                                        if (!_other.RoomProductDtoGUIDList.Contains(furRoomProduct.gUID))
                                        {
                                            _other.RoomProductDtoGUIDList.Add(furRoomProduct.gUID);
                                        }
                                        if (_currentRoomDto.RoomProductDtoGUIDList.Contains(furRoomProduct.gUID))
                                        {
                                            _currentRoomDto.RoomProductDtoGUIDList.Remove(furRoomProduct.gUID);
                                        }
                                        break;
                                    }
                                }
                                continue;

                            }
                        }
                    }

                    // Products for which CheckRoomProductIsPinHua is false are added to the used
                    // list by product ID.
                    if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(furRoomProduct))
                    {
                        ShareMethods.shareMethods.addProToUsed(furRoomProduct.productID);
                    }

                    // An existing 3D object is not created again. If the product is in a group, it
                    // is put under that group's 3D node, which is created on demand, and its local
                    // position is rebuilt from coordinate "x_z" and marginFloor. Example:
                    // coordinate "1200_800" gives x = 1200 / exceptNum and z = 800 / exceptNum,
                    // with height marginFloor / exceptNum.
                    if (ShareMethods.GetProduct3DGObj(furRoomProduct.gUID) != null)
                    {
                        GameObject _3DGObj = ShareMethods.GetProduct3DGObj(furRoomProduct.gUID);
                        HouseGroupProduct containGroup = null;
                        HouseGroupProduct level1Group = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(furRoomProduct.gUID, out containGroup, out level1Group);
                        if (containGroup != null)
                        {
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(containGroup.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(containGroup);
                            }
                            GameObject groupNode = ShareMethods.shareMethods.getGroupNodeObjIn3D(containGroup.GUID);
                            _3DGObj.transform.parent = groupNode.transform;
                            string[] curCor = furRoomProduct.coordinate.Split('_');
                            _3DGObj.transform.localPosition = new Vector3(float.Parse(curCor[0]) / ShareMethods.exceptNum, (float)furRoomProduct.marginFloor / ShareMethods.exceptNum, float.Parse(curCor[1]) / ShareMethods.exceptNum);
                        }
                    }

                    else
                    {
                        // Otherwise the product data is adjusted so its first model and makeup
                        // match the saved ModelID and MakeupID before the loading box is made.
                        Products cD3ProDto = CSencesController.Instance.fnGetProducts(furRoomProduct.productID);
                        if (cD3ProDto.ModelList.Count > 0)
                        {
                            // A saved model that differs from the first one and is not "0"
                            // replaces it. With no saved makeup (null or "0") and a model that has
                            // makeups, the first makeup ID is written back to the product and the
                            // list is kept; in every other case the list is replaced by the one
                            // saved makeup.
                            if (cD3ProDto.ModelList[0].ID != furRoomProduct.ModelID && furRoomProduct.ModelID != "0")
                            {
                                ProductModels curModelDto = CSencesController.Instance.fnGetProductModels(furRoomProduct.ModelID);
                                bool isGet = true;
                                if (furRoomProduct.MakeupID == null || furRoomProduct.MakeupID == "0")
                                {
                                    if (curModelDto.ModelMakeUPList.Count > 0)
                                    {
                                        isGet = false;
                                        furRoomProduct.MakeupID = curModelDto.ModelMakeUPList[0].ID;
                                    }
                                }
                                if (isGet)
                                {
                                    curModelDto.ModelMakeUPList = new List<ProductModelTextures>();
                                    curModelDto.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(furRoomProduct.MakeupID));
                                }
                                cD3ProDto.ModelList[0] = curModelDto;
                            }
                            else if (cD3ProDto.ModelList[0].ModelMakeUPList.Count > 0 && cD3ProDto.ModelList[0].ModelMakeUPList[0].ID != furRoomProduct.MakeupID && furRoomProduct.MakeupID != "0")
                            {
                                // Same model but a different saved makeup that is not "0": the
                                // first model's makeup list is cut down to that one makeup.
                                cD3ProDto.ModelList[0].ModelMakeUPList.Clear();
                                cD3ProDto.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(furRoomProduct.MakeupID));
                            }
                        }
                        // Products of sort defaultShiPinID are recorded by product GUID before
                        // their loading box is created.
                        if (cD3ProDto.proSort == ProduceSortList.defaultShiPinID)
                        {
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(furRoomProduct.gUID, cD3ProDto);
                        }

                        // Awaited, so products are created one at a time in list order.
                        yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(furRoomProduct, cD3ProDto));
                    }
                }
            }

            // Doors, windows, holes, custom images and the per-wall refresh run for each wall of
            // the room in turn.
            List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(_currentRoomDto);
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
            if (cAllWalls != null)
            {
                for (int i = 0; i < cAllWalls.Count; i++)
                {
                    if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                    {
                        for (int s = 0; s < cAllWalls[i].WallDoorList.Count; s++)
                        {
                            RoomWallDoorDto _rwd = cAllWalls[i].WallDoorList[s];
                            if (_rwd == null || _rwd.DeleteStatus == 1) continue;
                            // Default doors from the drawing engine are built as double-face
                            // attachments, and only when no GameObject named with their GUID plus
                            // "_3D" exists, so a second entry into 3D does not duplicate them.
                            // Other doors are marked used and their boxes are loaded.
                            if (_rwd.isGaiaDefault)
                            {
                                DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_rwd.gUID);
                                if (_doubleFaceAttachment != null && GameObject.Find(_doubleFaceAttachment.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_doubleFaceAttachment);
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.addProToUsed(_rwd.doorProductID);
                                Products door = CSencesController.Instance.fnGetProducts(_rwd.doorProductID);
                                // Not awaited: the door box coroutine runs on while the loop moves
                                // on to the next item.
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(_rwd, null, door));
                            }
                        }
                    }
                    if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                    {
                        for (int s = 0; s < cAllWalls[i].WallWindowList.Count; s++)
                        {
                            RoomWallWindowDto _rww = cAllWalls[i].WallWindowList[s];
                            if (_rww == null || _rww.DeleteStatus == 1) continue;
                            // Windows follow the same rule as doors: default ones as double-face
                            // attachments if no "_3D" object exists, others as unawaited boxes.
                            if (_rww.isGaiaDefault)
                            {
                                DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_rww.gUID);
                                if (_doubleFaceAttachment != null && GameObject.Find(_doubleFaceAttachment.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_doubleFaceAttachment);
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.addProToUsed(_rww.doorProductID);
                                Products window = CSencesController.Instance.fnGetProducts(_rww.doorProductID);
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, _rww, window));
                            }
                        }
                    }
                    if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                    {
                        for (int s = 0; s < cAllWalls[i].WallHoleList.Count; s++)
                        {
                            RoomWallHoleDto _rwh = cAllWalls[i].WallHoleList[s];
                            if (_rwh == null || _rwh.DeleteStatus == 1) continue;
                            // Holes follow the same rule, with a hole loading box for non-default
                            // ones.
                            if (_rwh.isGaiaDefault)
                            {
                                DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_rwh.gUID);
                                if (_doubleFaceAttachment != null && GameObject.Find(_doubleFaceAttachment.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_doubleFaceAttachment);
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.addProToUsed(_rwh.doorProductID);
                                Products hole = CSencesController.Instance.fnGetProducts(_rwh.doorProductID);
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(_rwh, hole));
                            }
                        }
                    }


                    // Custom images bound to this wall, with State other than 1 and a GUID longer
                    // than 5 characters, are created and awaited one by one.
                    foreach (HouseUsedCustomImage hcustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (hcustomImage.State == 1) continue;
                        if (hcustomImage.WallGUID == cAllWalls[i].gUID && hcustomImage.gUID != null && hcustomImage.gUID.Length > 5)
                        {
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(hcustomImage, true));
                        }
                    }

                    // RefulshYaoXian runs once for each wall after that wall's attachments and
                    // images have been started.
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
            // A second pass creates custom images whose WallGUID contains the room GUID, again
            // skipping State 1.
            foreach (HouseUsedCustomImage hcustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (hcustomImage.State == 1) continue;
                if (hcustomImage.WallGUID.Contains(_currentRoomDto.gUID))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(hcustomImage, true));
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
            // isLoadHouseFromData is reset only here, in the branch with a chosen room.
            createCurrentRoomBoDaXian(_currentRoomDto, true);
            isLoadHouseFromData = false;
        }


        // The drawing engine's undo and redo stacks are cleared at the end in both branches, after
        // the 2D undo history was cleared near the start.
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();

        // loadScene turns true only after every awaited step; door, window and hole boxes started
        // without a yield may still be loading at this point.
        loadScene = true;
        ShareMethods.shareMethods.AddLogStrMessage("进入3D完成");
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
    }
}
