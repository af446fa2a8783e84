/*
 * Turns a downloaded door or window product into a 3D model on its wall, and builds or rewrites
 * the window record when a window product is dropped on a wall, a window or a window-type piece of
 * furniture. CreateDoorWinGobjIn3D is a coroutine that runs only for a pending entry in
 * waitingLoadDic that matches the product. It finds the door or window record and its wall object.
 * It then either instantiates the cached model at the loading box, or re-places an existing "_3D"
 * child, and scales it from the ratio of realSize to originalSize. CreateWinData checks what was
 * hit, writes or updates the window data, records an undo step, and then starts a loading box
 * through CreateWinLoadingBox in 3D or CreateDoorWinLoadingBoxIn2D in 2D. Both methods share
 * waitingLoadDic, _3DLoadingBoxDic, loadingBoxs and _tempGobj with the rest of the class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Coroutine that places one finished 3D door or window download. The work after the texture
    /// download and after the final yield finishes on later frames, so callers must start it with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator CreateDoorWinGobjIn3D(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        // Collects each wall whose opening mesh must be rebuilt after the final yield. A single
        // call adds at most one wall; if the pending entry doesn't match, the set stays empty and
        // no mesh is rebuilt.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
        {
            string key_3D = waitingGUID;
            {
                // key is the text before the first underscore, so "abc_3D" gives "abc". A string
                // without an underscore is used whole. key names the door or window record, and
                // key_3D is the pending-load key.
                string key = key_3D.Split('_')[0];
                // Goes on only when the pending entry still exists and was registered for this
                // product's ID. A stale or foreign completion skips straight to the final yield.
                if (waitingLoadDic.ContainsKey(key_3D) && waitingLoadDic[key_3D] == proDto.ID)
                {
                    // Removed first, so a second completion for the same waitingGUID finds no
                    // entry and places nothing.
                    waitingLoadDic.Remove(key_3D);
                    RoomWallDoorDto cDoorDto = null;
                    RoomWallWindowDto cWinDto = null;
                    RoomWallDto _wall = null;
                    float marginFloor = 0.0f;
                    string cFlipStatus = string.Empty;
                    string[] realSize = new string[3];
                    string[] originalSize = new string[3];
                    // A door with this GUID is tried first; only when none is found is the GUID
                    // looked up as a window. isDoor records which DTO holds the data for every
                    // branch below.
                    ShareMethods.GetDoorInWall(key, out _wall, out cDoorDto);
                    bool isDoor = false;
                    if (cDoorDto == null)
                    {
                        isDoor = false;
                        ShareMethods.GetWindowInWall(key, out _wall, out cWinDto);
                        marginFloor = (float)cWinDto.marginFloor;
                        cFlipStatus = cWinDto.FlipStatus;
                        // The size strings are joined with '_' in the order length_weight_height,
                        // as CreateWinData formats them. Index 0 therefore feeds X, index 2 feeds
                        // Y and index 1 feeds Z in the scale below.
                        realSize = cWinDto.realSize.Split('_');
                        originalSize = cWinDto.originalSize.Split('_');
                    }
                    else
                    {
                        isDoor = true;
                        marginFloor = (float)cDoorDto.marginFloor;
                        cFlipStatus = cDoorDto.FlipStatus;
                        realSize = cDoorDto.realSize.Split('_');
                        originalSize = cDoorDto.originalSize.Split('_');
                    }

                    // 在MESH层级下找到父墙
                    GameObject cWallObj = null;
                    RoomWallDto faceWallDto = null;

                    // The first wall parent whose name contains the record's wallGUID wins; the
                    // backWallGUID is tried on the same object before moving on. If no wall
                    // matches, cWallObj stays null and _wall keeps the value set by the lookup
                    // above.
                    foreach (GameObject wall in CHouse3D.all3DWallParent)
                    {
                        if (wall != null)
                        {
                            if (isDoor)
                            {
                                if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 0 && wall.name.Contains(cDoorDto.wallGUID))
                                {
                                    cWallObj = wall;
                                    _wall = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
                                    faceWallDto = _wall;
                                    break;
                                }
                                else if (cDoorDto.backWallGUID != null && cDoorDto.backWallGUID.Length > 0 && wall.name.Contains(cDoorDto.backWallGUID))
                                {
                                    cWallObj = wall;
                                    _wall = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
                                    faceWallDto = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
                                    break;
                                }
                            }
                            else
                            {
                                if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 0 && wall.name.Contains(cWinDto.wallGUID))
                                {
                                    cWallObj = wall;
                                    _wall = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
                                    faceWallDto = _wall;
                                    break;
                                }
                                else if (cWinDto.backWallGUID != null && cWinDto.backWallGUID.Length > 0 && wall.name.Contains(cWinDto.backWallGUID))
                                {
                                    cWallObj = wall;
                                    _wall = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
                                    faceWallDto = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
                                    break;
                                }
                            }
                        }
                    }
                    // The dictionary keeps one entry per wall GUID, so the same wall is never
                    // queued twice.
                    if (!_reloadWalls.ContainsKey(_wall.gUID))
                    {
                        _reloadWalls.Add(_wall.gUID, _wall);
                    }

                    GameObject _3DBox = null;
                    // The loading box may be registered under the plain GUID or under the full
                    // waiting key, so both are tried in that order.
                    if (_3DLoadingBoxDic.ContainsKey(key))
                    {
                        _3DBox = _3DLoadingBoxDic[key];
                    }
                    else if (_3DLoadingBoxDic.ContainsKey(key_3D))
                    {
                        _3DBox = _3DLoadingBoxDic[key_3D];
                    }
                    GameObject _3DGObj = null;
                    // A new model is built only when the wall has no child named key+"_3D" yet and
                    // a loading box exists. Otherwise the else branch re-places the existing
                    // child, or finds none and does nothing, and only the shared cleanup below
                    // runs.
                    if (ShareMethods.GetSubGameObjectBySubName(cWallObj, key + "_3D") == null && _3DBox != null)
                    {
                        string url = proDto.ModelList[0].U3DFileUrl;
                        // Only a model already cached under the first ModelList entry's URL can be
                        // instantiated. When it is missing, no model is made, but the loading box
                        // is still destroyed below.
                        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
                        {
                            RoomPointDto bP = null; RoomPointDto eP = null;
                            ShareMethods.GetWallBeginAndEndPoint(faceWallDto, out bP, out eP);
                            Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y); Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
                            // The angle of the wall line from its begin point to its end point. It
                            // is applied as a negative Y rotation, so the model's local axes line
                            // up with the wall.
                            float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                            int roomNum = 0;
                            RoomDto _curRoom = null;
                            // _curRoom ends as the last room in RoomList whose wall list holds
                            // this wall. It supplies the ordered point list for the clockwise
                            // test.
                            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                            {
                                if (room.WallGUIDList.Contains(_wall.gUID))
                                {
                                    roomNum++;
                                    _curRoom = room;
                                }
                            }

                            bool isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall, _curRoom));
                            _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
                            ShareMethods.ModificationObjCollider(_3DGObj);
                            // myType marks the kind of opening: 1 for a door and 2 for a window.
                            // The other fields link the component back to its GUID, product and
                            // wall for later edits.
                            FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                            if (isDoor)
                                _furInfo3D.myType = 1;
                            else
                                _furInfo3D.myType = 2;
                            _furInfo3D.myProGUID = key;
                            _furInfo3D.myProSort = proDto.proSort;
                            _furInfo3D.furniture = _3DGObj;
                            _furInfo3D.dtoParms = proDto;

                            _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wall);

                            // The model has no parent yet, so this sets its world position to the
                            // box's local position. Assigning the parent keeps that world
                            // position, and the next line replaces only the local height with
                            // marginFloor divided by exceptNum.
                            _3DGObj.transform.localPosition = _3DBox.transform.localPosition;
                            _3DGObj.name = key + "_3D";
                            _3DGObj.transform.parent = cWallObj.transform;
                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                            _3DGObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);

                            // For provider version 2, the model is pushed along its local forward
                            // axis by half of realSize[1], converted by exceptNum and Scale. The
                            // push is negative when it sits on the record's own wall and also for
                            // a back wall whose record has no wallGUID longer than five
                            // characters. It is positive for a back wall whose record also has a
                            // wallGUID. defultYangTai products are not moved.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2 && _3DGObj != null)
                            {
                                if (proDto.proSort == ProduceSortList.defultYangTai)
                                {
                                }
                                else if (isDoor && cDoorDto != null)
                                {
                                    if (_wall.gUID == cDoorDto.wallGUID)
                                    {
                                        // For example, with realSize[1] = 240 the shift is 240 /
                                        // exceptNum / Scale / 2, which is 120 / (exceptNum *
                                        // Scale) units toward -forward.
                                        float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                        _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -dir);
                                    }
                                    else if (_wall.gUID == cDoorDto.backWallGUID)
                                    {
                                        if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 5)
                                        {
                                            float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * dir);
                                        }
                                        else
                                        {
                                            float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -dir);
                                        }
                                    }
                                }
                                else if (!isDoor && cWinDto != null)
                                {
                                    if (_wall.gUID == cWinDto.wallGUID)
                                    {
                                        float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                        _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -dir);
                                    }
                                    else
                                    {
                                        if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 5)
                                        {
                                            float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * dir);
                                        }
                                        else
                                        {
                                            float dir = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -dir);
                                        }
                                    }
                                }
                                if (ShareMethods.currentProgramData.basicsProviderType == 2)
                                {
                                    GameObject _xntGObj = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                                }
                            }
                            int pmx = 1;
                            int pmz = 1;
                            // pmx and pmz default to 1 and are set from the flip string: "00" for
                            // a new window, or "01" when its wall lies between two rooms.
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out pmx, out pmz);
                            // Scale is real size over original model size on each axis, with X and
                            // Z multiplied by pmx. For example, realSize "1200_240_1500" with
                            // originalSize "1000_200_1500" gives (1.2*pmx, 1, 1.2*pmx).
                            _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]) * pmx, float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]), float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]) * pmx);

                            // Waits until this model's textures have been applied, so the code
                            // below runs on a later frame.
                            yield return StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_3DGObj, proDto));

                            // Outside provider version 2, a defultYangTai model gets a fixed 0.06
                            // push along its local forward axis instead of the half-depth shift
                            // above.
                            if (proDto.proSort == ProduceSortList.defultYangTai && ShareMethods.currentProgramData.ProviderVersion != 2)
                            {
                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.06f);
                            }

                            // Tells the scene controller that this product's model finished
                            // loading. This happens only in 3D mode.
                            if (ShareMethods.is3D && proDto != null)
                            {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                    else
                    {
                        // Path for a model that already exists under the wall. Its rotation and
                        // position are rebuilt from the record only for provider version 1; for
                        // other versions only the scale is refreshed.
                        _3DGObj = ShareMethods.GetSubGameObjectBySubName(cWallObj, key + "_3D");
                        if (_3DGObj != null)
                        {
                            if (ShareMethods.currentProgramData.ProviderVersion == 1)
                            {
                                RoomPointDto bP = null; RoomPointDto eP = null;
                                ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                                Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y); Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
                                float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                                _3DGObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);

                                Vector2 countPoint = Vector2.zero;
                                if (isDoor && cDoorDto != null)
                                {
                                    // MoveTowards walks distanceFromStart along the wall and stops
                                    // at the end point. With a wall from (0,0) to (400,0), 150
                                    // gives (150,0), while 500 is clamped to (400,0).
                                    countPoint = Vector2.MoveTowards(bPV2, ePV2, (float)cDoorDto.distanceFromStart);
                                }
                                else if (!isDoor && cWinDto != null)
                                {
                                    countPoint = Vector2.MoveTowards(bPV2, ePV2, (float)cWinDto.distanceFromStart);
                                }
                                float countPoint_X = countPoint.x; float countPoint_Y = countPoint.y;

                                float margin_floor = 0;
                                if (isDoor && cDoorDto != null)
                                {
                                    margin_floor = (float)cDoorDto.marginFloor / ShareMethods.exceptNum;
                                }
                                else if (!isDoor && cWinDto != null)
                                {
                                    margin_floor = (float)cWinDto.marginFloor / ShareMethods.exceptNum;
                                }
                                // Plan X and Y become local X and Z, and the floor margin becomes
                                // height. All three are divided by exceptNum to move from plan
                                // units to scene units.
                                Vector3 _vector1 = new Vector3(countPoint_X / ShareMethods.exceptNum, margin_floor, countPoint_Y / ShareMethods.exceptNum);
                                _3DGObj.transform.localPosition = _vector1;
                            }

                            int pmx = 1;
                            int pmz = 1;
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out pmx, out pmz);
                            // Same scale rule as for a new model, so a resized record also resizes
                            // an existing model.
                            _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]) * pmx, float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]), float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]) * pmx);
                        }
                    }

                    //修改MESH
                    DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

                    // Mirroring is applied to the object for key from the same flip string,
                    // whichever branch ran above.
                    ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(cFlipStatus, key, true, true);
                    CHouse3D.cHouse3D.ShowModelMeshList();
                    // The counter advances and is reported only when a loading box was actually
                    // consumed.
                    if (_3DBox != null)
                    {
                        Destroy(_3DBox);
                        ShareMethods.my3DProductTheCurrentLoad++;
                        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                    }
                    // Removing a missing key from a Dictionary just returns false, so both
                    // cleanups are harmless when no box was registered.
                    _3DLoadingBoxDic.Remove(key);
                    if (loadingBoxs.ContainsKey(key))
                        loadingBoxs.Remove(key);
                }
            }
        }
        // Waits one frame before the wall meshes are rebuilt. Provider version 2 skips the
        // rebuild, so its walls keep their current openings.
        yield return 0;
        if (ShareMethods.currentProgramData.ProviderVersion != 2)
        {
            foreach (string wallGUID in _reloadWalls.Keys)
            {
                RoomWallDto _wallDto = _reloadWalls[wallGUID];
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
            }
        }
        _reloadWalls = null;
    }

    /// <summary>
    /// Handles dropping a window product at curHitPoint on curHitObj. fnDragProDontAdd(true)
    /// reports a rejected drop, and false reports an accepted drop. An accepted drop either
    /// rewrites an existing window record or adds a new one, then starts that window's loading box.
    /// </summary>
    private void CreateWinData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        FurnitureInfo3D furInfo3D = null;
        // With nothing hit, the drop is rejected at once and no data changes.
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        // With provider type 2, only window-tagged objects and Furniture whose FurnitureInfo3D has
        // a window or defultYangTai sort are accepted. Other provider types check only hits tagged
        // Wall, and any other hit goes on to the code below without a report.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("Furniture"))
            {
                furInfo3D = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
            }

            if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                if (furInfo3D != null && (furInfo3D.myProSort == ProduceSortList.defaultChuangID || furInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furInfo3D.myProSort == ProduceSortList.defultYangTai))
                {
                    CSencesController.Instance.fnDragProDontAdd(false);
                }
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
            }
        }
        else
        {
            if (curHitObj.CompareTag("Wall"))
            {
                string wallGUID = null;
                // In 3D the wall GUID is the name of the hit object's parent; in 2D it is the hit
                // object's own name.
                if (is3D && curHitObj.transform.parent != null)
                {
                    if (curHitObj.transform.parent != null)
                        wallGUID = curHitObj.transform.parent.name;
                }
                else
                    wallGUID = curHitObj.name;

                if (wallGUID == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                    bool isRoomWall = false;
                    foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                    {
                        // Null rooms and rooms with DeleteStatus 1 are skipped, so a wall that
                        // belongs only to deleted rooms rejects the drop.
                        if (room == null || room.DeleteStatus == 1) continue;
                        if (room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(wallGUID))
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
        }

        //窗
        ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData begin");
        // A hit on window-type furniture is treated like a hit on a window, sending the drop down
        // the replacement path.
        bool _isHadSetJson = false;
        if (furInfo3D != null)
        {
            if (furInfo3D.myProSort == ProduceSortList.defaultChuangID || furInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furInfo3D.myProSort == ProduceSortList.defultYangTai)
            {
                _isHadSetJson = true;
            }
        }
        RoomWallWindowDto windowDto = null;
        // Replacement path: an existing window record is found and rewritten for the new product,
        // instead of a new record being added.
        if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag") || _isHadSetJson)
        {
            string hitObjName = curHitObj.name;

            if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag"))
            {
                // A 2D default window carries its attachment directly. For a 3D one, the part of
                // its parent's name before the first underscore is the window GUID, and the 2D
                // object with that name provides the attachment. hitObjName switches to that GUID
                // so the matching object is deleted below.
                BrareNia.Attachment.DoubleFaceAttachment _load2DWin = null;
                if (curHitObj.CompareTag("2DDefaultWinTag"))
                {
                    _load2DWin = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                else if (curHitObj.CompareTag("3DDefaultWinTag"))
                {
                    string _winGuid = curHitObj.transform.parent.name.Split('_')[0];
                    hitObjName = _winGuid;
                    GameObject _attachObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _winGuid);
                    _load2DWin = _attachObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }

                // The face wall is searched when its GUID is longer than five characters;
                // otherwise the back wall is tried under the same test. windowDto stays null when
                // neither is set or no window GUID matches.
                if (_load2DWin.AttachedWallFaceGUID != null && _load2DWin.AttachedWallFaceGUID.Length > 5)
                {
                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_load2DWin.AttachedWallFaceGUID);
                    foreach (RoomWallWindowDto win in _wallDto.WallWindowList)
                    {
                        if (win.gUID == _load2DWin.GUID)
                        {
                            windowDto = win;
                            break;
                        }
                    }
                }
                else if (_load2DWin.AttachedWallBackGUID != null && _load2DWin.AttachedWallBackGUID.Length > 5)
                {
                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_load2DWin.AttachedWallBackGUID);
                    foreach (RoomWallWindowDto win in _wallDto.WallWindowList)
                    {
                        if (win.gUID == _load2DWin.GUID)
                        {
                            windowDto = win;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Window"))
            {
                if (curHitObj.transform.parent != null)
                {
                    // For a Window hit, the parent's name is the wall GUID and the object's own
                    // name is the window GUID.
                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    foreach (RoomWallWindowDto win in _wallDto.WallWindowList)
                    {
                        if (win.gUID == curHitObj.name)
                        {
                            windowDto = win;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Furniture") && curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
            {
                // For furniture, the wall comes from the component's parentWall name and the
                // window from myProGUID. myProGUID also becomes the name of the object to delete.
                RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(furInfo3D.parentWall.name);
                foreach (RoomWallWindowDto win in _wallDto.WallWindowList)
                {
                    if (win.gUID == furInfo3D.myProGUID)
                    {
                        hitObjName = furInfo3D.myProGUID;
                        windowDto = win;
                        break;
                    }
                }
            }

            // When no record matched, the method returns without an undo entry or a loading box,
            // even though the provider-type branch may already have reported the drop as accepted.
            if (windowDto == null) return;
            // The undo entry is recorded before the record's fields are overwritten below. 3D
            // records it as AddDoorOrWin and 2D as ReplaceDoorWin.
            if (is3D)
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, windowDto);
            else
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null, null, null, null, windowDto);

            double length = proDto.ModelList[0].Length;
            double weight = proDto.ModelList[0].Weight;
            double height = proDto.ModelList[0].Height;
            // Only originalSize changes; realSize, marginFloor, position and FlipStatus are kept.
            // The new model is therefore scaled to the old window's real size: a realSize length
            // of 1500 over a new Length of 1000 gives an X scale of 1.5.
            windowDto.originalSize = string.Format("{0}_{1}_{2}", length, weight, height);
            windowDto.name = proDto.Name;
            windowDto.doorProductID = proDto.ID;
            windowDto.isGaiaDefault = false;

            // Removes the drawn object of the window being replaced, so the loading box below can
            // take its place.
            AccurateDrawCreateGObj.current.deleteGobj(hitObjName);
        }
        else
        {
            // New-record path: a fresh GUID is made, and the window is attached to the hit wall,
            // named by the same 3D or 2D rule as the wall check above.
            windowDto = new RoomWallWindowDto();
            windowDto.gUID = System.Guid.NewGuid().ToString();
            if (is3D)
                windowDto.wallGUID = curHitObj.transform.parent.name;
            else
                windowDto.wallGUID = curHitObj.name;
            windowDto.name = proDto.Name;
            windowDto.doorProductID = proDto.ID;
            windowDto.FlipStatus = "00";
            RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(windowDto.wallGUID);
            RoomDto room1, room2;
            ShareMethods.Get2DWallMeshInRoom(roomWallDto, out room1, out room2);
            // The flip string starts as "00" and becomes "01" when the wall's mesh also lies in a
            // second room.
            if (room2 != null)
            {
                windowDto.FlipStatus = "01";
            }

            double realLength = proDto.ModelList[0].ProductLength;
            double realWeight = proDto.ModelList[0].ProductWeight;
            double realHeight = proDto.ModelList[0].ProductHeight;
            double length = proDto.ModelList[0].Length;
            double weight = proDto.ModelList[0].Weight;
            double height = proDto.ModelList[0].Height;
            windowDto.realSize = string.Format("{0}_{1}_{2}", realLength, realWeight, realHeight);
            windowDto.originalSize = string.Format("{0}_{1}_{2}", length, weight, height);

            // For the default window sort, realHeight + 1200 > 2800, which means realHeight >
            // 1600, gives marginFloor (2800 - realHeight - 10) / 10. For example, 1800 gives 99,
            // while 1500 keeps the fixed 120. Every other sort sits at zeroY.
            if (proDto.proSort == ProduceSortList.defaultChuangID)
            {
                if ((realHeight + 600 + 600) > 2800) windowDto.marginFloor = (float)((2800 - realHeight - 10) / 10f);
                else windowDto.marginFloor = 120;
            }
            else
            {
                windowDto.marginFloor = ShareMethods.zeroY;
            }

            RoomWallDto wPDto = ShareMethods.GetWallDataByGUID(windowDto.wallGUID);
            if (wPDto.WallDoorList == null)
                wPDto.WallDoorList = new List<RoomWallDoorDto>();
            RoomPointDto roomPointDto_1, roomPointDto_2;
            ShareMethods.GetWallBeginAndEndPoint(wPDto, out roomPointDto_1, out roomPointDto_2);
            Vector2 distanceV2 = Vector2.zero;
            // In 3D the hit point's X and Z are scaled by exceptNum into plan coordinates. In 2D
            // the shared _tempGobj is placed under houseParent at unit scale and moved to the hit
            // point, so its local X and Y are the plan coordinates.
            if (is3D)
                distanceV2 = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            else
            {
                _tempGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _tempGobj.transform.localScale = new Vector3(1, 1, 1);
                _tempGobj.transform.position = curHitPoint;
                distanceV2 = new Vector2(_tempGobj.transform.localPosition.x, _tempGobj.transform.localPosition.y);
            }
            // This is the straight-line distance from the wall's begin point to the hit point. It
            // is not a projection onto the wall, so a hit beside the line counts slightly longer.
            windowDto.distanceFromStart = Vector2.Distance(new Vector2((float)roomPointDto_1.x, (float)roomPointDto_1.y), distanceV2);

            float distance = 0.0f;
            Vector2 bpV = new Vector2();
            Vector2 epV = new Vector2();
            // When there is no begin point, distance stays 0 and bpV and epV stay at the origin.
            if (roomPointDto_1 != null)
            {
                bpV = new Vector2((float)roomPointDto_1.x, (float)roomPointDto_1.y);
                epV = new Vector2((float)roomPointDto_2.x, (float)roomPointDto_2.y);
                distance = Vector2.Distance(bpV, epV);
            }

            // realLength / furnitureScale is the window length in plan units. When it exceeds the
            // wall length, the window is centred and cut to the wall. For example, a 300-unit wall
            // and a 400-unit window give realLength = 300 * furnitureScale and distanceFromStart
            // 150.
            if (realLength / ShareMethods.furnitureScale > distance)
            {
                //离开距离右墙点距太近且尺寸过大
                distanceV2 = (bpV + epV) / 2;
                realLength = distance * ShareMethods.furnitureScale;
                windowDto.realSize = string.Format("{0}_{1}_{2}", realLength, realWeight, realHeight);
                windowDto.distanceFromStart = distance / 2;
            }
            else
            {
                //靠墙吸附当前点从最近的一端不能超出
                float _disLenth = Vector2.Distance(new Vector2((float)roomPointDto_1.x, (float)roomPointDto_1.y), distanceV2);
                // pointLeft and pointRight are taken as the window's two edges: half a window
                // length before and after the hit distance, measured from bpV along the wall.
                Vector2 pointLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bpV, epV, _disLenth - (float)realLength / ShareMethods.furnitureScale / 2);
                Vector2 pointRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bpV, epV, _disLenth + (float)realLength / ShareMethods.furnitureScale / 2);

                // For a point on the wall segment, its distances to both ends add up to the wall
                // length. A gap over 5 units means an edge sticks past an end. With a 300-unit
                // wall, a half length of 50 and a hit at 280, the right edge sits at 330, and the
                // sum exceeds the wall length by 60.
                if (Mathf.Abs(distance - Vector2.Distance(bpV, pointLeft) - Vector2.Distance(epV, pointLeft)) > 5 || Mathf.Abs(distance - Vector2.Distance(bpV, pointRight) - Vector2.Distance(epV, pointRight)) > 5)
                {
                    // The larger of the two gaps shows which end was overshot. In the example, 230
                    // > 30 snaps the window to 300 - 50 = 250. A hit at 20 gives 30 < 230, which
                    // snaps it to 50, flush with the begin point.
                    if (Vector2.Distance(bpV, pointLeft) > Vector2.Distance(epV, pointRight))
                    {
                        windowDto.distanceFromStart = distance - (float)realLength / ShareMethods.furnitureScale / 2;
                    }
                    else
                    {
                        windowDto.distanceFromStart = (float)realLength / ShareMethods.furnitureScale / 2;
                    }
                    distanceV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bpV, epV, (float)windowDto.distanceFromStart);

                    // Only a snapped drop moves _tempGobj to the corrected point, placed at local
                    // Z -10.
                    _tempGobj.transform.localPosition = new Vector3(distanceV2.x, distanceV2.y, -10);
                }
            }
            // The new record is stored on the wall before the undo entry is taken. Both 3D and 2D
            // record it as AddDoorOrWin.
            wPDto.WallWindowList.Add(windowDto);
            if (is3D)
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, windowDto);
            else
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, windowDto);
        }

        // Both paths end by starting the loading box for windowDto: a coroutine in 3D and a direct
        // call in 2D, with no door record.
        if (is3D)
            StartCoroutine(CreateWinLoadingBox(windowDto, proDto));
        else
            CreateDoorWinLoadingBoxIn2D(null, windowDto, null, proDto);
    }
}
