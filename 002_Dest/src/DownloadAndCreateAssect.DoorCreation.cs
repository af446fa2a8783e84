/*
 * Places a door product on a wall of the floor plan and turns it into 2D and 3D scene objects.
 * CreateDoorData checks the object under the pointer. When basicsProviderType is 2 it takes over
 * an existing door's RoomWallDoorDto; otherwise it builds a new record on the hit wall and keeps
 * it within the wall's ends. It then records an undo step and hands off to CreateDoorLoadingBox in
 * 3D or CreateDoorWinLoadingBoxIn2D in 2D. CreateDoorLoadingBox places placeholder boxes,
 * registers the door GUID in loadingBoxs, _2DLoadingBoxDic, _3DLoadingBoxDic, waitingLoadDic and
 * _doorDtoDic, and starts the asset download. CreateDoorGobj uses those entries for one GUID to
 * build the 2D hole and the 3D model, then removes the entries.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrareNia.Attachment;
using BrareNia;

public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// proDto is the product being placed, curHitObj and curHitPoint are the object and world point
    /// under the pointer, and is3D selects how both are read. Each rejection reports true to
    /// fnDragProDontAdd and returns before any door data is created.
    /// </summary>
    void CreateDoorData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // Set only when basicsProviderType is 2 and the hit object is tagged Furniture; later a
        // myProSort equal to defaultMenID marks that furniture as a door.
        FurnitureInfo3D doorScript = null;

        // Nothing was hit, so the drag is reported with true and the method ends before any other
        // check.
        if (curHitObj == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        // In this mode a product can only replace an existing door: the hit must carry one of the
        // three door tags or be door-sorted furniture. Any other hit reports true and returns.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("Furniture"))
            {
                doorScript = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
            }
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else if (doorScript != null && doorScript.myProSort == ProduceSortList.defaultMenID)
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
            if (curHitObj.CompareTag("Wall"))
            {
                string curWallGUID = null;
                // In 3D the hit mesh sits under an object named with the wall GUID; in 2D the hit
                // object itself is named with the GUID.
                if (is3D)
                {
                    if (curHitObj.transform.parent != null)
                    {
                        curWallGUID = curHitObj.transform.parent.name;
                    }
                }
                else
                {
                    curWallGUID = curHitObj.name;
                }
                // A 3D wall mesh without a parent leaves the GUID null, so the drop is refused.
                if (curWallGUID == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");

                bool isRoomWall = false;
                // The wall is accepted only if a room that is not null and not marked DeleteStatus
                // 1 lists its GUID; the search stops at the first match.
                foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
                {
                    if (roomDto == null || roomDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (roomDto.WallGUIDList != null && roomDto.WallGUIDList.Count > 0 && roomDto.WallGUIDList.Contains(curWallGUID))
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
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(false);
                }
            }
        }
        
        
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData begin");

        RoomWallDoorDto cacheDoorData = null;
        // Replace path: the existing door record is located, updated with the new product and its
        // old object deleted; the record keeps its GUID, wall and realSize.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag") || doorScript != null && doorScript.myProSort == ProduceSortList.defaultMenID)
            {
                // Starts as the hit object's name and is changed for 3D default doors and
                // furniture doors, because deleteGobj at the end must receive the GUID of the
                // object to remove.
                string curProGUID = curHitObj.name;
                if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
                {
                    // For a 3D default door the parent's name up to the first '_' is the door GUID
                    // (a parent named "abc_3D" gives "abc"), and the 2D object of that name under
                    // accurateDraw2DParent holds the attachment data.
                    DoubleFaceAttachment doubleData = null;
                    if (curHitObj.CompareTag("2DDefaultDoorTag"))
                    {
                        doubleData = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                    {
                        string doorGUID = curHitObj.transform.parent.name.Split(new char[] { '_' })[0];
                        curProGUID = doorGUID;
                        GameObject doorGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, doorGUID);
                        doubleData = doorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }

                    // The front wall face is used when its GUID is longer than five characters,
                    // otherwise the back face; on that wall the door is found by matching gUID
                    // against the attachment's GUID.
                    if (doubleData.AttachedWallFaceGUID != null && doubleData.AttachedWallFaceGUID.Length > 5)
                    {
                        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(doubleData.AttachedWallFaceGUID);
                        foreach (RoomWallDoorDto item in wallData.WallDoorList)
                        {
                            if (item.gUID == doubleData.GUID)
                            {
                                cacheDoorData = item;
                                break;
                            }
                        }
                    }
                    else if (doubleData.AttachedWallBackGUID != null && doubleData.AttachedWallBackGUID.Length > 5)
                    {
                        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(doubleData.AttachedWallBackGUID);
                        foreach (RoomWallDoorDto item in wallData.WallDoorList)
                        {
                            if (item.gUID == doubleData.GUID)
                            {
                                cacheDoorData = item;
                                break;
                            }
                        }
                    }
                }
                else if (curHitObj.CompareTag("Door"))
                {
                    // For a Door-tagged hit the parent's name is the wall GUID and the hit
                    // object's own name is the door GUID.
                    if (curHitObj.transform.parent != null)
                    {
                        RoomWallDto doorWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);

                        foreach (RoomWallDoorDto item in doorWall.WallDoorList)
                        {
                            if (item.gUID == curHitObj.name)
                            {
                                cacheDoorData = item;
                                break;
                            }
                        }
                    }
                }
                else if (curHitObj.CompareTag("Furniture"))
                {
                    // For a furniture door the wall comes from doorScript.parentWall's name and
                    // the record is matched on myProGUID, which also becomes the GUID to delete.
                    if(curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                    {
                        RoomWallDto doorWall = ShareMethods.GetWallDataByGUID(doorScript.parentWall.name);

                        foreach (RoomWallDoorDto item in doorWall.WallDoorList)
                        {
                            if (item.gUID == doorScript.myProGUID)
                            {
                                curProGUID = doorScript.myProGUID;
                                cacheDoorData = item;
                                break;
                            }
                        }
                    }
                }

                // No matching record on the wall: the method returns here, after
                // fnDragProDontAdd(false) was already reported above.
                if (cacheDoorData == null)
                {
                    return;
                }
                
                // The undo entry is inserted before the record's fields are overwritten below; 3D
                // records it as AddDoorOrWin and 2D as ReplaceDoorWin.
                if (is3D)
                {
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, cacheDoorData, null, null, null, null);

                }
                else
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null, null, null, cacheDoorData, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
                // Only the first model is read. originalSize is joined as "length_weight_height",
                // so 900, 120 and 2100 give "900_120_2100"; CreateDoorGobj later divides realSize
                // by these parts to scale the model.
                double length = proDto.ModelList[0].Length;
                double weight = proDto.ModelList[0].Weight;
                double height = proDto.ModelList[0].Height;
                cacheDoorData.originalSize = length + "_" + weight + "_" + height;
                cacheDoorData.isGaiaDefault = false;
                cacheDoorData.name = proDto.Name;
                cacheDoorData.doorProductID = proDto.ID;
                // The old scene object is removed by GUID; the same record is rebuilt by the
                // loading step at the end of this method.
                AccurateDrawCreateGObj.current.deleteGobj(curProGUID);
            }
        }
        else
        {
            // Add path: a fresh record with a new GUID, attached to the hit wall using the same
            // naming rule as the wall check above. FlipStatus "00" is later decoded by
            // GetFlipStatus into the mirror factors.
            cacheDoorData = new RoomWallDoorDto();
            cacheDoorData.gUID = Guid.NewGuid().ToString();
            if (is3D)
            {
                cacheDoorData.wallGUID = curHitObj.transform.parent.name;
            }
            else
            {
                cacheDoorData.wallGUID = curHitObj.name;
            }
            cacheDoorData.name = proDto.Name;
            cacheDoorData.doorProductID = proDto.ID;
            cacheDoorData.FlipStatus = "00";
            double productLength = proDto.ModelList[0].ProductLength;
            double productWeight = proDto.ModelList[0].ProductWeight;
            double productHeight = proDto.ModelList[0].ProductHeight;
            double length = proDto.ModelList[0].Length;
            double weight = proDto.ModelList[0].Weight;
            double height = proDto.ModelList[0].Height;
            // realSize comes from the Product* dimensions and is the size the door occupies on the
            // wall; originalSize comes from the plain model dimensions, and the ratio of the two
            // scales the 3D model.
            cacheDoorData.realSize = productLength + "_" + productWeight + "_" + productHeight;
            cacheDoorData.originalSize = length + "_" + weight + "_" + height;
            cacheDoorData.marginFloor = ShareMethods.zeroY;

            #region 计算门离墙壁起点的距离,穿墙距离
            // A wall GUID with no wall data refuses the drop; a wall without a door list gets an
            // empty one so the Add below works.
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(cacheDoorData.wallGUID);
            if (_wall == null)
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            if (_wall.WallDoorList == null)
            {
                _wall.WallDoorList = new List<RoomWallDoorDto>();
            }

            RoomPointDto bP = null, eP = null;
            if (_wall != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
            }

            // The hit point is turned into the wall's plan coordinates: in 3D, world x and z are
            // multiplied by exceptNum; in 2D, the shared _tempGobj is placed under houseParent at
            // unit scale and moved onto the hit point, so its local x and y are those coordinates.
            Vector2 curHitPointXY = Vector2.zero;
            if (is3D)
            {
                curHitPointXY = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                _tempGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _tempGobj.transform.localScale = new Vector3(1, 1, 1);
                _tempGobj.transform.position = curHitPoint;
                curHitPointXY = new Vector2(_tempGobj.transform.localPosition.x, _tempGobj.transform.localPosition.y);
            }
            if (bP != null)
            {
                // The starting guess is the straight-line distance from the wall's begin point to
                // the hit point.
                cacheDoorData.distanceFromStart = Vector2.Distance(new Vector2((float)bP.x, (float)bP.y), curHitPointXY);
            }
            //门不能卡到墙角时开始
            float wallLength = 0;
            // wallLength stays 0 when the wall has no begin point.
            Vector2 bPV2 = new Vector2();
            Vector2 ePV2 = new Vector2();
            if (bP != null)
            {
                bPV2 = new Vector2((float)bP.x, (float)bP.y);
                ePV2 = new Vector2((float)eP.x, (float)eP.y);
                wallLength = Vector2.Distance(bPV2, ePV2);
            }
            // The door's width in plan units is productLength / furnitureScale. A door wider than
            // the wall is centred on it and shrunk to the wall's length; if furnitureScale were
            // 10, a 4000 door on a 300 wall gets distanceFromStart 150 and productLength 3000.
            if (productLength / ShareMethods.furnitureScale > wallLength)
            {
                curHitPointXY = (bPV2 + ePV2) / 2;
                productLength = wallLength * ShareMethods.furnitureScale;
                cacheDoorData.realSize = productLength + "_" + productWeight + "_" + productHeight;
                cacheDoorData.distanceFromStart = wallLength / 2;
            }
            else
            {
                // The two door edges are taken half a width before and after the hit distance. A
                // point on the segment has its distances to both ends summing to wallLength, so a
                // gap over 5 for either edge means that edge overshoots an end. The door is then
                // pushed flush to that end: with wall 300, width 100 and hit at 280, the edges
                // fall at 230 and 330, the first is farther from the begin point than the second
                // is from the end, so distanceFromStart becomes 250.
                float distanceFromBeginPoint = Vector2.Distance(new Vector2((float)bP.x, (float)bP.y), curHitPointXY);
                Vector2 oPV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPV2, ePV2, distanceFromBeginPoint - (float)productLength / ShareMethods.furnitureScale / 2);
                Vector2 pPV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPV2, ePV2, distanceFromBeginPoint + (float)productLength / ShareMethods.furnitureScale / 2);
                if (Mathf.Abs(wallLength - Vector2.Distance(bPV2, oPV2) - Vector2.Distance(ePV2, oPV2)) > 5 || Mathf.Abs(wallLength - Vector2.Distance(bPV2, pPV2) - Vector2.Distance(ePV2, pPV2)) > 5)
                {
                    if (Vector2.Distance(bPV2, oPV2) > Vector2.Distance(ePV2, pPV2))
                    {
                        cacheDoorData.distanceFromStart = wallLength - (float)productLength / ShareMethods.furnitureScale / 2;
                    }
                    else
                    {
                        cacheDoorData.distanceFromStart = (float)productLength / ShareMethods.furnitureScale / 2;
                    }

                    // The point for the corrected distance is written back to _tempGobj at depth
                    // -10.
                    curHitPointXY = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPV2, ePV2, (float)cacheDoorData.distanceFromStart);
                    _tempGobj.transform.localPosition = new Vector3(curHitPointXY.x, curHitPointXY.y, -10);
                }
            }
            //门不能卡到墙角时结束
            _wall.WallDoorList.Add(cacheDoorData);

            // Here the undo entry is taken after the new record has been added to the wall's list,
            // and both views record it as AddDoorOrWin.
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, cacheDoorData, null, null, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, cacheDoorData, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
            #endregion
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end");
        // The 3D path runs as a coroutine because placing the placeholder box waits a frame; the
        // 2D path calls CreateDoorWinLoadingBoxIn2D directly with no extra objects.
        if (is3D)
        {
            StartCoroutine(CreateDoorLoadingBox(cacheDoorData, proDto));
        }
        else
        {
            CreateDoorWinLoadingBoxIn2D(cacheDoorData, null, null, proDto);
        }
    }
    
    /// <summary>
    /// Can be called with only a door record: a null proDto is looked up from doorProductID. The
    /// wall is taken from wallGUID with distanceFromStart when that GUID is longer than five
    /// characters, else from backWallGUID with backWallDistanceFromStart.
    /// </summary>
    public IEnumerator CreateDoorLoadingBox(RoomWallDoorDto _doorData, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox begin");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_doorData.doorProductID);
        }
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;
        RoomWallDto _wall = null;
        RoomPointDto bP = null, eP = null;
        float distanceFromStart = 0;
        if (_doorData.wallGUID != null && _doorData.wallGUID.Length > 5)
        {
            _wall = ShareMethods.GetWallDataByGUID(_doorData.wallGUID);
            distanceFromStart = (float)_doorData.distanceFromStart;
        }
        else if ((_doorData.backWallGUID != null && _doorData.backWallGUID.Length > 5))
        {
            _wall = ShareMethods.GetWallDataByGUID(_doorData.backWallGUID);
            distanceFromStart = (float)_doorData.backWallDistanceFromStart;
        }

        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);

        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);

        // MoveTowards walks from the begin point toward the end point and stops at the end point:
        // begin (0,0), end (300,0) and distance 250 give (250,0), while distance 400 gives
        // (300,0).
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);
        // The 2D placeholder is a copy of ga2DBox under houseParent, and its child is put on layer
        // 20.
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        //门的图标应该是旋转90度的
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        // The footprint is Length and Weight divided by furnitureScale, truncated to int; the y
        // scale is fixed at 5 and the box sits at depth -6.
        int width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
        int height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        gaBox2D.transform.localScale = new Vector3(width, 5, height);
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        // The door GUID is the box's name and also the key in every dictionary filled below.
        gaBox2D.name = _doorData.gUID;
        //产生一帧，让上面的移动起作用
        yield return 0;
        //防止鼠标找不到门,这一块就不能碰，喷墙专用
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
        // A unit collider scaled by the box's transform covers the box's whole footprint.
        gaBox2DBox.size = new Vector3(1, 1, 1);
        // Dictionary.Add throws on a duplicate key, so each registration first checks whether the
        // GUID is already present.
        if (!loadingBoxs.ContainsKey(_doorData.gUID))
        {
            loadingBoxs.Add(_doorData.gUID, "door");
        }
        // The wall check decides whether this placement is accepted; the position is set again
        // afterwards because the check can move the box.
        bool Is2DYes = CHouse2D.cHouse2D.CheckDoorOrWinLoadingBoxWall(gaBox2D);
        //防止被移回来
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        // On acceptance, a 3D placeholder is made at the same plan position and given a unit
        // collider. The GUID is registered with both boxes, the product ID and the record, and the
        // product download starts with downloadAssetEnd as callback and the GUID passed along.
        if (Is2DYes)
        {
            Vector2 vMove = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, vMove, gaBox2D, out gaBox3D, gaBox2D.name, 0f);

            BoxCollider boxCollider3D = gaBox3D.AddComponent<BoxCollider>();
            boxCollider3D.size = new Vector3(1, 1, 1);
            if (!_2DLoadingBoxDic.ContainsKey(_doorData.gUID))
            {
                _2DLoadingBoxDic.Add(_doorData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_doorData.gUID))
            {
                _3DLoadingBoxDic.Add(_doorData.gUID, gaBox3D);
            }
            if (!waitingLoadDic.ContainsKey(_doorData.gUID))
            {
                waitingLoadDic.Add(_doorData.gUID, _doorData.doorProductID);
            }
            if (!_doorDtoDic.ContainsKey(_doorData.gUID))
            {
                _doorDtoDic.Add(_doorData.gUID, _doorData);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox end");
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null, _doorData.gUID);
        }
        else
        {
            // On rejection the record is taken off its wall and the 2D placeholder destroyed, so
            // no download starts for it.
            _wall.WallDoorList.Remove(_doorData);
            Destroy(gaBox2D);
            yield return 0;
        }
    }

	/// <summary>
	/// Reads a snapshot copy of waitingLoadDic and builds the door only when waitingGUID is waiting
	/// for exactly this proDto.ID; otherwise only the wall-rebuild step runs, with nothing
	/// collected. The waiting entry is removed first, so a second call for the same GUID does
	/// nothing.
	/// </summary>
	private IEnumerator CreateDoorGobj(Products proDto,string waitingGUID){
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj begin");

		Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
	    Dictionary<string, RoomWallDto> _reloadWalls= new Dictionary<string, RoomWallDto>();
	    string key = waitingGUID;
	    if (temp.ContainsKey(waitingGUID))
	    {
            if (temp[key] == proDto.ID)
            {
                waitingLoadDic.Remove(key);
                // These indexers throw KeyNotFoundException unless CreateDoorLoadingBox registered
                // this GUID in all three dictionaries.
                GameObject _2DBox = _2DLoadingBoxDic[key];
                GameObject _3DBox = _3DLoadingBoxDic[key];
                RoomWallDoorDto doorDto = _doorDtoDic[key];
                if (doorDto != null)
                {
                    // Same wall choice as in CreateDoorLoadingBox: the front wall when its GUID is
                    // longer than five characters, else the back wall.
                    string wallGUID = null;
                    if (doorDto.wallGUID != null && doorDto.wallGUID.Length > 5)
                    {
                        wallGUID = doorDto.wallGUID;
                    }
                    else if ((doorDto.backWallGUID != null && doorDto.backWallGUID.Length > 5))
                    {
                        wallGUID = doorDto.backWallGUID;
                    }

                    RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallGUID);
                    RoomPointDto bP = null, eP = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallData, out bP, out eP);
                    Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
                    Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
                    // The wall's direction angle from begin to end point; the 2D hole uses it plus
                    // 180 in provider version 1, and the 3D model uses its negative as its yaw.
                    float angleCacheCache = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);

                    // Walls collected here have their door/window meshes rebuilt at the end of the
                    // method.
                    if (!_reloadWalls.ContainsKey(wallGUID))
                    {
                        _reloadWalls.Add(wallData.gUID, wallData);
                    }

                    // realSize is split on '_' into length, weight and height strings; the first
                    // two are parsed as doubles and truncated, so "900.5" becomes 900.
                    string[] shuchuang = doorDto.realSize.Split(new char[] { '_' });
                    GameObject hole = Set2DPlanDoorWindowHoleTopImage(null, proDto, (int)Convert.ToDouble(shuchuang[0]), (int)Convert.ToDouble(shuchuang[1]));
                    hole.name = doorDto.gUID;
                    hole.transform.localScale = new Vector3(1, 1, 1);
                    /*****开始设置2d的HOLE位置和旋转角度，透明显示2d的洞开始*****/
                    shuchuang = doorDto.realSize.Split(new char[] { '_' });
                    string[] shuchuang2 = doorDto.originalSize.Split(new char[] { '_' });
                    hole.tag = "Door";

                    // Provider version 1 turns the hole to the wall's angle. Other versions keep
                    // zero rotation and, for the listed category IDs, shift it up by half of
                    // realSize's second part over 10, using integer division.
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        //根据墙壁的角度计算门的角度，根据起点计算门的移动量
                        hole.transform.localPosition = _2DBox.transform.localPosition;
                        hole.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angleCacheCache + 180));
                        hole.transform.parent = _2DBox.transform.parent;
                        /*****开始设置2d的HOLE位置和旋转角度，透明显示2d的洞结束*****/

                        hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y, -10);
                    }
                    else
                    {
                        hole.transform.localPosition = _2DBox.transform.localPosition;
                        hole.transform.parent = _2DBox.transform.parent;
                        /*****开始设置2d的HOLE位置和旋转角度，透明显示2d的洞结束*****/

                        hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y, -10);
                        hole.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                        // Integer division: "240" gives 24, so shuichu / 2 adds 12, or 2 for the
                        // two categories that also subtract 10.
                        int shuichu = (int)Convert.ToDouble(shuchuang[1]) / 10;

                        if (hole.CompareTag("Hole"))
                        {
                            hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2, -10);
                        }

                        if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)//凸窗  飘窗
                        {
                            GameObject go = null;
                            if (hole.transform.FindChild("ChuangHu").gameObject != null)
                            {
                                go = hole.transform.FindChild("ChuangHu").gameObject;
                            }

                            if (go != null)
                            {
                                hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2, -10);
                            }
                        }
                        else if (proDto.CategoryID == 7320)//窗  角窗
                        {
                            hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2, -10);
                        }
                        else if (proDto.CategoryID == 7342)
                        {
                            hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2, -10);
                        }
                        else if (proDto.CategoryID == 7305)//推拉门
                        {
                            hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2 - 10, -10);
                        }
                        else if (proDto.CategoryID == 7310)//平开门
                        {
                            hole.transform.localPosition = new Vector3(hole.transform.localPosition.x, hole.transform.localPosition.y + shuichu / 2 - 10, -10);
                        }

                        /*****设置2d他下层挖洞结束*****/
                    }

                    // The 3D model is built only when an object for the first model's U3DFileUrl
                    // is already in loaderObjectDic; only in that case are the placeholders
                    // destroyed and their dictionary entries removed.
                    string GUID = proDto.ModelList[0].U3DFileUrl;
                    if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(GUID))
                    {
                        GameObject creatBox = (GameObject.Instantiate(ShareMethods.shareMethods.loaderObjectDic[GUID])) as GameObject;
                        ShareMethods.ModificationObjCollider(creatBox);
                        // The 3D model and the 2D hole both get a FurnitureInfo3D with the same
                        // GUID, sort, product and parent wall, which ties the two views of one
                        // door together.
                        FurnitureInfo3D FI3 = creatBox.GetComponentInChildren<FurnitureInfo3D>();
                        FI3.myType = 1;
                        FI3.myProGUID = doorDto.gUID;
                        FI3.myProSort = proDto.proSort;
                        FI3.furniture = creatBox;
                        FI3.dtoParms = proDto;
                        FI3.parentWall = ShareMethods.GetWallGObj(wallData);


                        FurnitureInfo3D FI32D = hole.AddComponent<FurnitureInfo3D>();
                        FI32D.myType = 1;
                        FI32D.myProGUID = doorDto.gUID;
                        FI32D.myProSort = proDto.proSort;
                        FI32D.furniture = creatBox;
                        FI32D.dtoParms = proDto;
                        FI32D.parentWall = FI3.parentWall;

                        // The model starts at the 3D placeholder's position. It is then parented
                        // under the first wall parent whose name contains the wall GUID, and its
                        // height is marginFloor divided by exceptNum.
                        creatBox.transform.localPosition = _3DBox.transform.localPosition;
                        creatBox.name = doorDto.gUID + "_3D";
                        //wallGUID存储的是墙GUID
                        foreach (GameObject allWallParent in CHouse3D.all3DWallParent)
                        {
                            if (allWallParent != null)
                            {
                                if (allWallParent.name.Contains(wallGUID))
                                {
                                    creatBox.transform.parent = allWallParent.transform;
                                    break;
                                }
                            }
                        }
                        //存储的单位是1毫米
                        double disY = doorDto.marginFloor;
                        creatBox.transform.localPosition = new Vector3(creatBox.transform.localPosition.x, (float)disY / ShareMethods.exceptNum, creatBox.transform.localPosition.z);
                        // Yaw follows the wall. Scale x is realSize length over originalSize
                        // length times the flip factor, scale y is the same ratio for height, and
                        // z is the other flip factor; a real length of 800 against an original 900
                        // gives 0.889.
                        creatBox.transform.localEulerAngles = new Vector3(0, -angleCacheCache, 0);
                        int fXInt = 1, fYInt = 1;
                        ChangeDoorWin.changeDoorWin.GetFlipStatus(doorDto.FlipStatus, out fXInt, out fYInt);
                        creatBox.transform.localScale = new Vector3(float.Parse(shuchuang[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(shuchuang2[0]) * fXInt, float.Parse(shuchuang[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(shuchuang2[2]), fYInt);

                        // In provider version 2 the model is moved along its local forward axis by
                        // half of realSize's second part, divided by exceptNum and the project
                        // Scale.
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (wallData.gUID == wallGUID)
                            {
                                float zhongxinshu = (float.Parse(shuchuang[1])) / ShareMethods.exceptNum / ShareMethods.currentProgramData.Scale / 2f;
                                creatBox.transform.position += creatBox.transform.TransformDirection(Vector3.forward * (-zhongxinshu));
                            }
                            else if (wallGUID != null)
                            {
                                float zhongxinshu = (float.Parse(shuchuang[1])) / ShareMethods.exceptNum / ShareMethods.currentProgramData.Scale / 2f;
                                creatBox.transform.position += creatBox.transform.TransformDirection(Vector3.forward * (zhongxinshu));
                            }
                            else
                            {
                                float zhongxinshu = (float.Parse(shuchuang[1])) / ShareMethods.exceptNum / ShareMethods.currentProgramData.Scale / 2f;
                                creatBox.transform.position += creatBox.transform.TransformDirection(Vector3.forward * (-zhongxinshu));
                            }
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                GameObject hole_hz = ShareMethods.GetSubGameObjectBySubName(creatBox.transform.GetChild(0).gameObject, "Furniture_XNT");
                            }
                        }


                        // After the model is placed, its textures start loading. It is selected
                        // and highlighted when setDoorCurObj is set, and in 3D the product's load
                        // status becomes DownloadComplete.
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(creatBox, proDto));
                        if (ToCSpriteShareMethods.current.setDoorCurObj)
                        {
                            CHouse3D.cHouse3D.currentChooseProduct = creatBox;
                            ToCSpriteShareMethods.current.greenGObj(creatBox);
                        }
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                        // The placeholders are destroyed and their entries removed; the record's
                        // entry in _doorDtoDic is kept until after the next frame.
                        Destroy(_2DBox);
                        Destroy(_3DBox);
                        _2DLoadingBoxDic.Remove(key);
                        _3DLoadingBoxDic.Remove(key);
                        if (loadingBoxs.ContainsKey(key))
                        {
                            loadingBoxs.Remove(key);
                        }
                    }
                    // Runs whether or not the 3D model was built: the wall marking lines are
                    // redrawn, the mirror state is applied from FlipStatus and the model mesh list
                    // is refreshed.
                    DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(doorDto.FlipStatus, doorDto.gUID, true, true);
                    CHouse3D.cHouse3D.ShowModelMeshList();
                }
                yield return 0;
                _doorDtoDic.Remove(key);
            }
	    }
	    // The snapshot is dropped. After one more frame, each collected wall's door and window
	    // mesh is rebuilt once, even when several doors on it were handled.
	    temp = null;
	    //这部分是重新加载3d墙壁块
	    yield return 0;
	    foreach (string reloadKey in _reloadWalls.Keys) {
	        RoomWallDto wall = _reloadWalls[reloadKey];
	        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
	    }
	    _reloadWalls = null;
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj end");
	}
}
