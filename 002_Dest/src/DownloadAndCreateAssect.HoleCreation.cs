/*
 * Places door, window and wall-hole products on room walls in two phases: a placeholder box is set
 * at the hole's point along its wall and a product download is requested, and when the download
 * callback fires the box is replaced by an instance of the cached model. The 3D-only path keys its
 * wait entry as gUID plus "_3D" and ends in CreateHoleGobjIn3D. The 2D-plus-3D path keys
 * everything by the plain gUID, creates a plan object and a 3D model, and is shaped to end in
 * CreateHoleGobj. Both paths share _holeDtoDic, _3DLoadingBoxDic, waitingLoadDic and loadingBoxs,
 * so a loading-box method must register a hole before its callback can find it. After replacement,
 * the walls that received a new model have their meshes rebuilt.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Connection with Download Project.Download by DownLoadDto(from Server)。
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// loading
    /// </summary>
    public IEnumerator CreateHoleLoadingBoxIn3D(RoomWallHoleDto _holeData, Products proDto)
    {
        GameObject gaBox3D = null;
        // When the caller passes no product, it is looked up from the hole's doorProductID; every
        // later step reads ModelList[0] from it.
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
        }
        Vector3 vcScreen = Vector3.zero;
        RoomWallDto _wall = null;
        float distanceFromStart = 0f;
        // The front wall is used when its GUID is longer than five characters, otherwise the back
        // wall, each with its own distance field; if neither qualifies, _wall stays null and the
        // distance stays 0.
        if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
        {
            _wall = ShareMethods.GetWallDataByGUID(_holeData.wallGUID);
            distanceFromStart = (float)_holeData.distanceFromStart;
        }
        else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
        {
            _wall = ShareMethods.GetWallDataByGUID(_holeData.backWallGUID);
            distanceFromStart = (float)_holeData.backWallDistanceFromStart;
        }
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
        // The hole's point is found by walking from the wall's begin point toward its end point.
        // For example, begin (0,0), end (300,0) and distance 120 give (120,0), while a distance of
        // 500 stops at (300,0).
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);
        // The wall's angle is used below so that the box lines up with the wall.
        float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
        float posX = newPoint.x;
        float posY = newPoint.y;
        // A box is built only when the shared template object exists; gaBox3D is set only inside
        // this block.
        if (CHouse2D.cHouse2D.ga2DBox)
        {
            // Model sizes are divided by 1000 for scene scale: a Length of 900 becomes a width of
            // 0.9. The scale order is length, then weight, then height.
            float _width = (float)proDto.ModelList[0].Length / 1000f;
            float _depth = (float)proDto.ModelList[0].Weight / 1000f;
            float _height = (float)proDto.ModelList[0].Height / 1000f;
            Vector3 boxScale = new Vector3(_width, _depth, _height);
            // The plan's x maps to world x and the plan's y maps to world z, both divided by
            // exceptNum; marginFloor sets the height.
            Vector3 boxPos = new Vector3(posX / ShareMethods.exceptNum, (float)_holeData.marginFloor / ShareMethods.exceptNum, posY / ShareMethods.exceptNum);
            GameObject holeBox = Instantiate(CHouse2D.cHouse2D.ga2DBox, boxPos, CHouse2D.cHouse2D.ga2DBox.transform.rotation) as GameObject;
            holeBox.transform.localScale = boxScale;
            // The ContainsKey guards let a second call for the same gUID pass without an exception
            // from Add, and the record registered first is kept.
            if (!_holeDtoDic.ContainsKey(_holeData.gUID))
            {
                _holeDtoDic.Add(_holeData.gUID, _holeData);
            }
            BoxCollider ggd = holeBox.AddComponent<BoxCollider>();
            ggd.size = boxScale;

            // loadingBoxs marks this gUID as a pending "hole" load until the callback removes it.
            if (!loadingBoxs.ContainsKey(_holeData.gUID))
            {
                loadingBoxs.Add(_holeData.gUID, "hole");
            }
            Vector3 tempLocalEuler = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;

            holeBox.transform.localEulerAngles = new Vector3(-90, holeBox.transform.localEulerAngles.y, holeBox.transform.localEulerAngles.z);
            // The rotation set here replaces the previous line's: -90 about X, and the negated
            // wall angle about Y.
            holeBox.transform.localRotation = Quaternion.Euler(new Vector3(-90, -rotationZ, 0));

            // Products of these four sorts are placed at world height 0, so their marginFloor is
            // not used for the box.
            if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole || proDto.proSort == ProduceSortList.defultYangTai)
            {
                holeBox.transform.position = new Vector3(holeBox.transform.position.x, 0, holeBox.transform.position.z);
            }
            gaBox3D = holeBox;
        }
        // The "_3D" suffix on the name matches what GetSubGameObjectBySubName looks for under the
        // wall when the model arrives.
        gaBox3D.name = _holeData.gUID + "_3D";
        if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
        {
            _3DLoadingBoxDic.Add(_holeData.gUID, gaBox3D);
        }
        // The wait entry maps gUID_3D to the product ID. The callback compares the downloaded
        // product's ID against it before it replaces anything.
        if (!waitingLoadDic.ContainsKey(_holeData.gUID + "_3D"))
        {
            waitingLoadDic.Add(_holeData.gUID + "_3D", _holeData.doorProductID);
        }
        // The key gUID_3D is passed through the download and comes back as waitingGUID in
        // createHoleGobjIn3DCallBack.
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createHoleGobjIn3DCallBack, null, _holeData.gUID + "_3D");
        yield return 0;
    }

    /// <summary>
    /// Download callback for the 3D-only path: it starts the replacement coroutine with the waiting
    /// key it received.
    /// </summary>
    public void createHoleGobjIn3DCallBack(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        StartCoroutine(CreateHoleGobjIn3D(proDto, roomProDto, false, waitingGUID));
    }
    private IEnumerator CreateHoleGobjIn3D(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        // The key check reads a copy of waitingLoadDic taken at the start, so entries removed from
        // the live dictionary during this coroutine do not change that check.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        // Collects the walls that received a new model, so their meshes are rebuilt once after the
        // work is done.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
        string key_3D = waitingGUID;

        if (temp.ContainsKey(key_3D))
        {
            // The hole gUID is the text before the first underscore, so this lookup only works for
            // gUIDs that contain no underscore.
            string key = key_3D.Split(new char[] { '_' })[0];
            // When the product ID does not match, nothing is removed, and the wait entry stays for
            // a later callback with the right product.
            if (temp[key_3D] == proDto.ID)
            {
                waitingLoadDic.Remove(key_3D);
                // These indexers throw if CreateHoleLoadingBoxIn3D did not register this gUID
                // first.
                GameObject _3DBox = _3DLoadingBoxDic[key];
                RoomWallHoleDto holeDto = _holeDtoDic[key];

                GameObject parentObj = null;
                if (holeDto != null)
                {
                    RoomWallDto _wall = null;
                    // The parent is the first 3D wall object whose name contains the front GUID,
                    // or else the back GUID, using the same five-character rule as the box
                    // placement.
                    foreach (GameObject wallObj in CHouse3D.all3DWallParent)
                    {
                        if (wallObj != null)
                        {
                            if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5 && wallObj.name.Contains(holeDto.wallGUID))
                            {
                                parentObj = wallObj;
                                break;
                            }
                            else if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5 && wallObj.name.Contains(holeDto.backWallGUID))
                            {
                                parentObj = wallObj;
                                break;
                            }
                        }
                    }
                    string flip = string.Empty;
                    string[] finallySize = new string[3];
                    string[] originSize = new string[3];
                    flip = holeDto.FlipStatus;
                    // Both size strings are expected as three underscore-separated numbers; index
                    // 1 gives the depth offset below, and index 2 gives the Y scale.
                    finallySize = holeDto.realSize.Split(new char[] { '_' });
                    originSize = holeDto.originalSize.Split(new char[] { '_' });
                    // If the front GUID fails the length rule, the back GUID is used without a
                    // check of its own.
                    if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                    {
                        _wall = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                    }
                    else
                    {
                        _wall = ShareMethods.GetWallDataByGUID(holeDto.backWallGUID);
                    }

                    GameObject holeObj = null;
                    //这里判断parentObj是否存在，防止是删除了墙加载孔洞导致的没有墙体父物体的情况
                    if (parentObj != null && ShareMethods.GetSubGameObjectBySubName(parentObj, key + "_3D") == null)
                    {
                        RoomPointDto bP = null;
                        RoomPointDto eP = null;
                        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
                        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);

                        float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                        // The wall is queued for a mesh rebuild even when the model is missing
                        // from the cache below.
                        if (!_reloadWalls.ContainsKey(_wall.gUID))
                        {
                            _reloadWalls.Add(_wall.gUID, _wall);
                        }
                        string uResPath = proDto.ModelList[0].U3DFileUrl;
                        // The model is only instantiated if its file is already in
                        // loaderObjectDic; otherwise no object is created here, and holeObj stays
                        // null.
                        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(uResPath))
                        {
                            holeObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[uResPath]) as GameObject;
                            ShareMethods.ModificationObjCollider(holeObj);
                            // FurnitureInfo3D ties the model to the hole's gUID, its product and
                            // its wall object. Other code reads these fields when the model is
                            // selected.
                            FurnitureInfo3D info = holeObj.GetComponentInChildren<FurnitureInfo3D>();
                            info.myType = 3;
                            info.myProGUID = holeDto.gUID;
                            info.myProSort = proDto.proSort;
                            info.furniture = holeObj;
                            info.dtoParms = proDto;
                            info.parentWall = ShareMethods.GetWallGObj(_wall);
                            // The position is copied while the model has no parent. Setting the
                            // parent next keeps that world position, so the local coordinates are
                            // then relative to the wall.
                            holeObj.transform.localPosition = _3DBox.transform.localPosition;
                            holeObj.name = holeDto.gUID + "_3D";
                            holeObj.transform.parent = parentObj.transform;
                            float curMarginFloor = (float)holeDto.marginFloor;
                            // Only the height is replaced with marginFloor divided by exceptNum; x
                            // and z keep the position the box had.
                            holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, curMarginFloor / ShareMethods.exceptNum, holeObj.transform.localPosition.z);
                            holeObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);
                            int xx = 1;
                            int zz = 1;
                            // GetFlipStatus turns the flip string into axis signs xx and zz, both
                            // starting at 1.
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(flip, out xx, out zz);
                            // Scale is the real size over the original size per axis. With
                            // realSize "1000_240_2100" and originalSize "800_240_2100" the result
                            // is (1.25, 1, 1), or (-1.25, 1, 1) when xx is -1.
                            holeObj.transform.localScale = new Vector3(float.Parse(finallySize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[0]) * xx, float.Parse(finallySize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[2]), float.Parse(finallySize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[1]));
                            // Textures load in a separate coroutine; the steps below run without
                            // waiting for them.
                            StartCoroutine(CHouse3D_DragObject.current.DownLoadTextureQiangDong(holeObj, proDto));
                            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                            ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(holeDto.FlipStatus, holeDto.gUID, true, true);
                            CHouse3D.cHouse3D.ShowModelMeshList();

                            if (ShareMethods.is3D && proDto != null)
                            {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                    else
                    {
                        // This branch reuses a model that already sits under the wall and
                        // recomputes its rotation, position and scale from the hole record.
                        holeObj = ShareMethods.GetSubGameObjectBySubName(parentObj, key + "_3D");
                        if (holeObj != null)
                        {
                            RoomPointDto bP = null;
                            RoomPointDto eP = null;
                            ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                            Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
                            Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);

                            float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                            holeObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);

                            Vector2 newPoint = new Vector2(0, 0);
                            // The front distance is used only when the resolved wall is the hole's
                            // front wall; otherwise the back-wall distance is measured along the
                            // same begin-to-end direction.
                            if (_wall.gUID == holeDto.wallGUID)
                            {
                                newPoint = Vector2.MoveTowards(bPV2, ePV2, (float)holeDto.distanceFromStart);
                            }
                            else
                            {
                                newPoint = Vector2.MoveTowards(bPV2, ePV2, (float)holeDto.backWallDistanceFromStart);
                            }
                            float posX = newPoint.x;
                            float posY = newPoint.y;
                            float posZ = (float)holeDto.marginFloor / ShareMethods.exceptNum;

                            //恢复孔洞的高度
                            Vector3 temPos = new Vector3(posX / ShareMethods.exceptNum, posZ, posY / ShareMethods.exceptNum);
                            holeObj.transform.localPosition = temPos;
                            int xx = 1;
                            int zz = 1;
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(flip, out xx, out zz);
                            holeObj.transform.localScale = new Vector3(float.Parse(finallySize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[0]) * xx, float.Parse(finallySize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[2]), zz);//这里z轴暂时不动，原本尺寸为宽厚高
                        }
                    }

                    if (holeObj != null && ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        // This step runs only when one of the branches above built or found the
                        // model.
                        if (_wall.gUID == holeDto.wallGUID)
                        {
                            // The model is moved along its local forward axis by half of
                            // realSize[1] after dividing by exceptNum and the program's Scale. It
                            // moves backward for the front wall and forward for the back wall when
                            // a front GUID also exists.
                            float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                            holeObj.transform.position += holeObj.transform.TransformDirection(Vector3.forward * -depth1);
                        }
                        else if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                        {
                            float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                            holeObj.transform.position += holeObj.transform.TransformDirection(Vector3.forward * depth1);
                        }
                        else
                        {
                            float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                            holeObj.transform.position += holeObj.transform.TransformDirection(Vector3.forward * -depth1);
                        }

                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            GameObject geomeryWin = ShareMethods.GetSubGameObjectBySubName(holeObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                        }

                    }
                }

                // The yield lets a frame pass after placement, before the box is destroyed and
                // progress is reported.
                yield return 0;

                ShareMethods.my3DProductTheCurrentLoad++;
                // The UI receives the running 3D load count after each increment.
                CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

                // The box is destroyed even when no model was created or found, so a cache miss
                // leaves the hole with no visible object.
                Destroy(_3DBox);

                ShareMethods.my3DProductTheCurrentLoad++;
                CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

                // Clearing these entries lets a later load of the same gUID register its records
                // again from scratch.
                _3DLoadingBoxDic.Remove(key);
                _holeDtoDic.Remove(key);
                if (loadingBoxs.ContainsKey(key))
                {
                    loadingBoxs.Remove(key);
                }
            }
        }

        yield return 0;
        //重加载墙体
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
        }
        else
        {
            // Only when ProviderVersion is not 2 are the wall meshes rebuilt here, once per wall
            // collected above.
            foreach (string gid in _reloadWalls.Keys)
            {
                RoomWallDto temDto = _reloadWalls[gid];
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(temDto);
            }
        }
        _reloadWalls = null;
        temp = null;
    }

    /// <summary>
    /// 已经创建物体了，再下载资源下来（备用逻辑，适合一个box在3D，一个Box在2D的情况）
    /// </summary>
    public IEnumerator CreateHoleLoadingBox(RoomWallHoleDto _holeData, Products proDto)
    {
        // Same product lookup as in the 3D-only path; the box size below comes from its
        // ModelList[0].
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
        }
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;
        string wallGUID = null;
        float distanceFromStart = 0f;
        // If neither GUID passes the length rule, wallGUID stays null and is still passed to
        // GetWallDataByGUID.
        if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
        {
            wallGUID = _holeData.wallGUID;
            distanceFromStart = (float)_holeData.distanceFromStart;
        }
        else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
        {
            wallGUID = _holeData.backWallGUID;
            distanceFromStart = (float)_holeData.backWallDistanceFromStart;
        }
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);

        // The 2D box becomes a child of the house plan parent, using the same template as the 3D
        // box.
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;

        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        // Length and weight are divided by furnitureScale and truncated to whole units, so 89.9
        // becomes 89. The box keeps a fixed middle scale of 5.
        int width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
        int height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        gaBox2D.transform.localScale = new Vector3(width, 5, height);
        // z = -6 places the box in front of the plan geometry on the plan's depth axis.
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);

        gaBox2D.name = _holeData.gUID;

        // A unit collider scaled by the transform covers the box's full footprint.
        BoxCollider ggd = gaBox2D.AddComponent<BoxCollider>();
        ggd.size = new Vector3(1, 1, 1);

        if (!loadingBoxs.ContainsKey(_holeData.gUID))
        {
            loadingBoxs.Add(_holeData.gUID, "hole");
        }


        // The wall check needs the box already placed and sized. Its position is set again right
        // after, so the check does not leave it moved.
        bool Is2DYes = CHouse2D.cHouse2D.CheckDoorOrWinLoadingBoxWall(gaBox2D);
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        if (Is2DYes)
        {
            Vector2 upVector2 = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // fnStartLoadBoxIn3D returns the matching 3D box through gaBox3D, which then gets its
            // own unit collider.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, upVector2, gaBox2D, out gaBox3D, gaBox2D.name, 0);
            BoxCollider ggda = gaBox3D.AddComponent<BoxCollider>();
            ggda.size = new Vector3(1, 1, 1);

            if (!_2DLoadingBoxDic.ContainsKey(_holeData.gUID))
            {
                _2DLoadingBoxDic.Add(_holeData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
            {
                _3DLoadingBoxDic.Add(_holeData.gUID, gaBox3D);
            }
            if (!_holeDtoDic.ContainsKey(_holeData.gUID))
            {
                _holeDtoDic.Add(_holeData.gUID, _holeData);
            }
            // In this path the wait entry key is the plain gUID with no "_3D" suffix, and it
            // matches the key passed to the download below.
            if (!waitingLoadDic.ContainsKey(_holeData.gUID))
            {
                waitingLoadDic.Add(_holeData.gUID, _holeData.doorProductID);
            }
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _holeData.gUID);
        }
        else
        {
            // If the box does not fit a wall, the hole is removed from its wall's list and the box
            // is destroyed; nothing is downloaded.
            _wall.WallHoleList.Remove(_holeData);
            Destroy(gaBox2D);
            yield return 0;
        }
    }

    /// <summary>
    /// Replaces both placeholder boxes with a 2D plan object and a 3D model, logging when it begins
    /// and when it ends.
    /// </summary>
    private IEnumerator CreateHoleGobj(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj begin");
        // As in the 3D-only path, the key check reads a copy of the wait dictionary.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
        string key = waitingGUID;


        if (temp.ContainsKey(key))
        {
            // Unlike the 3D-only path, the wait entry is removed before the product ID is
            // compared.
            waitingLoadDic.Remove(key);
            // Work continues only if the product matches and a 2D box was registered for this key.
            if (temp[key] == proDto.ID && _2DLoadingBoxDic.ContainsKey(key))
            {
                GameObject _2DBox = _2DLoadingBoxDic[key];
                GameObject _3DBox = _3DLoadingBoxDic[key];
                RoomWallHoleDto holeDto = _holeDtoDic[key];

                GameObject parentObj = null;
                if (holeDto != null)
                {
                    string wallGUID = null;
                    float distanceFromStart = 0f;
                    if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                    {
                        wallGUID = holeDto.wallGUID;
                        distanceFromStart = (float)holeDto.distanceFromStart;
                    }
                    else if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5)
                    {
                        wallGUID = holeDto.backWallGUID;
                        distanceFromStart = (float)holeDto.backWallDistanceFromStart;
                    }
                    // The parent wall object is the first one whose name contains the chosen wall
                    // GUID.
                    foreach (GameObject wallObj in CHouse3D.all3DWallParent)
                    {
                        if (wallObj != null && wallObj.name.Contains(wallGUID))
                        {
                            parentObj = wallObj;
                            break;
                        }
                    }
                    //这里判断parentObj是否存在，防止是删除了墙加载孔洞导致的没有墙体父物体的情况
                    if (parentObj != null && ShareMethods.GetSubGameObjectBySubName(parentObj, key + "_3D") == null)
                    {
                        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
                        RoomPointDto bP = null;
                        RoomPointDto eP = null;
                        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
                        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
                        float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                        if (!_reloadWalls.ContainsKey(wallGUID))
                        {
                            _reloadWalls.Add(_wall.gUID, _wall);
                        }

                        // Sizes come from underscore-separated strings: index 0 and index 1 size
                        // the plan image, and all three set the 3D scale.
                        string[] originSize = holeDto.originalSize.Split(new char[] { '_' });
                        string[] finallySize = holeDto.realSize.Split(new char[] { '_' });
                        // The plan image size is built from realSize[0] and realSize[1], each
                        // truncated to an int.
                        GameObject holeObj = Set2DPlanDoorWindowHoleTopImage(null, proDto, (int)Convert.ToDouble(finallySize[0]), (int)Convert.ToDouble(finallySize[1]));
                        holeObj.name = holeDto.gUID;
                        holeObj.transform.localScale = new Vector3(1, 1, 1);
                        // The tag is set here, so the CompareTag check further down always
                        // succeeds for this object.
                        holeObj.tag = "Hole";

                        // For ProviderVersion 1 the plan object turns with the wall at the wall
                        // angle plus 180. For other versions it stays unrotated and is shifted on
                        // y instead.
                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                        {
                            holeObj.transform.localPosition = _2DBox.transform.localPosition;
                            holeObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationZ + 180));
                            holeObj.transform.parent = _2DBox.transform.parent;
                            holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y, -10);
                        }
                        else
                        {
                            holeObj.transform.localPosition = _2DBox.transform.localPosition;
                            holeObj.transform.parent = _2DBox.transform.parent;
                            holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y, -10);
                            holeObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                            // height1 uses integer division: a realSize[1] of 240 gives 24, and
                            // 245 also gives 24.
                            int height1 = (int)Convert.ToDouble(finallySize[1]) / 10;
                            // Adds half of height1 to y: 24 gives +12.
                            if (holeObj.CompareTag("Hole"))
                            {
                                holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2, -10);
                            }
                            // For the listed category IDs a second half-height shift is added, for
                            // a total of height1, minus 10 for two of them: 24 gives +24, or +14.
                            // The first two IDs shift only when a child named "ChuangHu" exists.
                            if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                            {
                                GameObject go = null;
                                if (holeObj.transform.FindChild("ChuangHu") != null)
                                {
                                    go = holeObj.transform.FindChild("ChuangHu").gameObject;
                                    if (go != null)
                                    {
                                        holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2, -10);
                                    }
                                }
                            }
                            //异形窗
                            else if (proDto.CategoryID == 7320)
                            {
                                holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2, -10);
                            }
                            else if (proDto.CategoryID == 7342)
                            {
                                holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2, -10);
                            }
                            else if (proDto.CategoryID == 7305)
                            {
                                holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2 - 10, -10);
                            }
                            else if (proDto.CategoryID == 7310)
                            {
                                holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + height1 / 2 - 10, -10);
                            }
                        }


                        // As in the 3D-only path, the model is built only from the cache, and
                        // everything up to the cleanup depends on that.
                        string uResPath = proDto.ModelList[0].U3DFileUrl;
                        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(uResPath))
                        {
                            GameObject holeInstance = Instantiate(ShareMethods.shareMethods.loaderObjectDic[uResPath]) as GameObject;
                            ShareMethods.ModificationObjCollider(holeInstance);

                            FurnitureInfo3D info = holeInstance.GetComponentInChildren<FurnitureInfo3D>();
                            info.myType = 3;
                            info.myProGUID = holeDto.gUID;
                            info.myProSort = proDto.proSort;
                            info.furniture = holeInstance;
                            info.dtoParms = proDto;
                            info.parentWall = ShareMethods.GetWallGObj(_wall);

                            // The 2D plan object gets its own FurnitureInfo3D, which points to the
                            // 3D instance, so the plan object and the model are linked through the
                            // same gUID and product.
                            FurnitureInfo3D furInfo = holeObj.AddComponent<FurnitureInfo3D>();
                            furInfo.myType = 3;
                            furInfo.myProGUID = holeDto.gUID;
                            furInfo.myProSort = proDto.proSort;
                            furInfo.furniture = holeInstance;
                            furInfo.dtoParms = proDto;
                            furInfo.parentWall = info.parentWall;

                            // The position is copied before the parent is set, so the world
                            // position of the 3D box carries into the wall's local space.
                            holeInstance.transform.localPosition = _3DBox.transform.localPosition;
                            holeInstance.name = holeDto.gUID + "_3D";
                            holeInstance.transform.parent = parentObj.transform;
                            float curMarginFloor = (float)holeDto.marginFloor;
                            holeInstance.transform.localPosition = new Vector3(holeInstance.transform.localPosition.x, curMarginFloor / ShareMethods.exceptNum, holeInstance.transform.localPosition.z);
                            holeInstance.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);
                            int xx = 1;
                            int zz = 1;
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(holeDto.FlipStatus, out xx, out zz);
                            // Unlike the reuse branch of the 3D-only path, the z scale here also
                            // takes the zz flip sign.
                            holeInstance.transform.localScale = new Vector3(float.Parse(finallySize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[0]) * xx, float.Parse(finallySize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[2]), float.Parse(finallySize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originSize[1]) * zz);

                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                // Depth shift along local forward by half of realSize[1] over
                                // exceptNum and Scale, with the same signs as the 3D-only path.
                                if (_wall.gUID == wallGUID)
                                {
                                    float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                                    holeInstance.transform.position += holeInstance.transform.TransformDirection(Vector3.forward * -depth1);
                                }
                                else if (wallGUID != null)
                                {
                                    float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                                    holeInstance.transform.position += holeInstance.transform.TransformDirection(Vector3.forward * depth1);
                                }
                                else
                                {
                                    float depth1 = float.Parse(finallySize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
                                    holeInstance.transform.position += holeInstance.transform.TransformDirection(Vector3.forward * -depth1);
                                }

                                if (ShareMethods.currentProgramData.basicsProviderType == 2)
                                {
                                    GameObject geomeryWin = ShareMethods.GetSubGameObjectBySubName(holeInstance.transform.GetChild(0).gameObject, "Furniture_XNT");
                                }
                            }

                            StartCoroutine(CHouse3D_DragObject.current.DownLoadTextureQiangDong(holeInstance, proDto));
                            //选中孔则显示绿色
                            if (ToCSpriteShareMethods.current.setHoleCurObj)
                            {
                                CHouse3D.cHouse3D.currentChooseProduct = holeInstance;
                                ToCSpriteShareMethods.current.greenGObj(holeInstance);
                            }

                            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                            ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(holeDto.FlipStatus, holeDto.gUID, true, true);
                            CHouse3D.cHouse3D.ShowModelMeshList();
                            if (ShareMethods.is3D && proDto != null)
                            {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }

                            ShareMethods.my3DProductTheCurrentLoad++;
                            CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

                            // The two boxes and their entries are cleared only on this cache-hit
                            // path. Otherwise they stay in place, and only the hole record is
                            // dropped below.
                            Destroy(_2DBox);
                            Destroy(_3DBox);

                            _2DLoadingBoxDic.Remove(key);
                            _3DLoadingBoxDic.Remove(key);
                            if (loadingBoxs.ContainsKey(key))
                            {
                                loadingBoxs.Remove(key);
                            }
                        }
                    }
                }

                // The hole record is removed one frame later, whether or not a model was created.
                yield return 0;

                _holeDtoDic.Remove(key);
            }
        }
        yield return 0;

        //重加载墙体
        foreach (string gid in _reloadWalls.Keys)
        {
            // Each wall that got a model has its mesh rebuilt here, whatever the ProviderVersion.
            RoomWallDto temDto = _reloadWalls[gid];
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(temDto);
        }
        _reloadWalls = null;
        temp = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj end");
    }
}
