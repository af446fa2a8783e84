/*
 * Retextures floor zones, room floors, ceilings, beams and columns, and walls after a product is
 * dropped on them, showing a placeholder box until the texture is in place. The starting methods
 * clone CHouse2D's gaLoadingBox and register it under a target key in shared dictionaries:
 * _3DLoadingBoxDic holds the box, waitingLoadDic maps the key to the expected product ID, and
 * loadingBoxs stores a kind label (beam and column keys skip loadingBoxs). The texture comes from
 * ShareMethods' textureAssetDic when its URL is cached, or else through a DownloadManage callback.
 * The finishing methods act only while the key still maps to the same product ID; they apply the
 * texture, destroy the box and remove the entries, so a key that is gone or holds another product
 * is left alone. Data changes are saved through writeCurHouseLayoutData, and wall drops are passed
 * on to ModificationWallPaperData for each hit object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using LitJson;

public partial class DownloadAndCreateAssect : MonoBehaviour{

    #region 铺装地板
    /// <summary>
    /// Puts a flat placeholder at the centre of the zone outline, registers it under the zone GUID,
    /// then applies the zone's floor texture. It does this at once when textureAssetDic already
    /// holds the URL, or else through the texture download callback. With a cached texture the
    /// floor is finished and the box destroyed before the coroutine first yields.
    /// </summary>
    public IEnumerator CreateFloorLoadingBoxInBoDaXianFenQu(Products proDto, BoDaXianDto cBoDto, GameObject cBoObj) {
        GameObject _3DBox = null;
        {
            List<Vector2> points = getBoDaXianPointsVec(cBoDto.BoDaXianPoints, true);
            //3D 中loading box的位置y值默认为0.01f
            {
                Vector2 boxPosIn2D = ShareMethods.GetPointsCenter(points);
                {
                    // Outline points are in 2D plan units: dividing by exceptNum gives scene
                    // units, and the plan's y becomes the scene's z.
                    Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, 0.01f, boxPosIn2D.y / ShareMethods.exceptNum);
                    _3DBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
                    _3DBox.name = cBoDto.GUID;
                    // The collider added below uses the same thin size, so the placeholder can
                    // still be hit.
                    _3DBox.transform.localScale = new Vector3(1f, 1f, 0.01f);
                    //加载成功后，会替换此平面。
                    {
                        BoxCollider box3DBox = _3DBox.AddComponent<BoxCollider>();
                        box3DBox.size = new Vector3(1, 1, 0.01f);
                        // All three registrations use the zone GUID and are skipped when the key
                        // exists. A second request for a zone still pending therefore keeps the
                        // first product ID in waitingLoadDic, and the second product's callback
                        // will not match it.
                        if (!loadingBoxs.ContainsKey(cBoDto.GUID)) {
                            loadingBoxs.Add(cBoDto.GUID, "bodaxianfenqu");
                        }
                        //添加３Dloadingbox
                        if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name)) {
                            _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
                        }
                        //添加一个当前等待被加载的对象
                        if (!waitingLoadDic.ContainsKey(cBoDto.GUID)) {
                            //然后更换材质成功后，会判断 ID相等
                            waitingLoadDic.Add(cBoDto.GUID, proDto.ID);
                        }
                        // With no floor texture or no URL, nothing in this method clears the box,
                        // so it stays in place and registered.
                        if (cBoDto.FloorTex != null && cBoDto.FloorTex.ProductTexURL != null) {
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(cBoDto.FloorTex.ProductTexURL)) {
                                createFloorInBoDaXianFenQu(ShareMethods.shareMethods.textureAssetDic[cBoDto.FloorTex.ProductTexURL], cBoObj, proDto, null);
                            }
                            else {
                                // The callback receives cBoObj and proDto back, which is how it
                                // finds the zone and checks the product ID.
                                DownloadManage.downloadManage.downloadTestureAsset2(cBoDto.FloorTex.ProductTexURL, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createFloorInBoDaXianFenQu), cBoObj, proDto);
                            }
                        }
                        yield return 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finishes one zone's floor: it removes that zone's pending entry and loading box, then
    /// textures the 3D zone object and its 2D counterpart. downloadURL is not read. The zone GUID
    /// comes from the FurnitureInfo3D on cBoObj, so an object without one is ignored.
    /// </summary>
    public void createFloorInBoDaXianFenQu(Texture2D texture, GameObject cBoObj, Products proDto, string downloadURL) {
        // Iterates a copy so that entries can be removed from waitingLoadDic inside the loop.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        if (cBoObj == null) { return; }
        if (cBoObj.GetComponent<FurnitureInfo3D>() == null) { return; }
        BoDaXianDto curBoDaXianDto = cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
        // The 2D counterpart is found by zone GUID under the 2D zone parent; when it is null, only
        // the 3D object is textured.
        GameObject _2DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoDaXianDto.GUID);
        // Load status is reported as soon as a texture arrives, before checking whether this zone
        // still waits for it.
        if (texture != null && ShareMethods.is3D && proDto != null) {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        foreach (string key in temp.Keys) {//搜索字典第一层！！！
            string getProID = temp[key];
            // Only the pending entry for cBoObj is finished here. Other zones waiting on the same
            // product keep their loading box until their own callback arrives.
            if (getProID == proDto.ID && key == curBoDaXianDto.GUID) {
                //加载完成后解除线程
                if (waitingLoadDic.ContainsKey(key)) {
                    waitingLoadDic.Remove(key);
                }
                if (_3DLoadingBoxDic.ContainsKey(key)) {
                    GameObject loadingOjb = _3DLoadingBoxDic[key];
                    UnityEngine.MonoBehaviour.Destroy(loadingOjb);
                    _3DLoadingBoxDic.Remove(key);
                }
                //去除加载框
                if (loadingBoxs.ContainsKey(key)) {
                    loadingBoxs.Remove(key);
                }
                // Floor boards use the fixed defFloorUVScale in both directions, whatever TexSize
                // the zone stores; only the tile branch below reads TexSize.
                if (proDto.proSort == ProduceSortList.defaultDiBanID) {
                    if (curBoDaXianDto != null) {
                        List<Vector2> bodaxianPointsVec = getBoDaXianPointsVec(curBoDaXianDto.BoDaXianPoints, true);
                    }
                    cBoObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    cBoObj.GetComponent<Renderer>().material.mainTexture = texture;
                    ShareMethods.Refresh3DFloorMesh(cBoObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true, true);

                    if (_2DBox != null) {
                        _2DBox.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        _2DBox.GetComponent<Renderer>().material.mainTexture = texture;
                        ShareMethods.Refresh2DFloorMesh(_2DBox, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
                    }
                }
                else if (proDto.proSort == ProduceSortList.defaultDiZhuanID) {
                    cBoObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    cBoObj.GetComponent<Renderer>().material.mainTexture = texture;
                    // Tiles default to 600 by 600. A TexSize such as "800_400" gives 800 wide and
                    // 400 high, and a value without exactly one underscore keeps the default.
                    float texWidth = 600;
                    float texHeight = 600;
                    if ((string.Empty != curBoDaXianDto.FloorTex.TexSize &&
                        null != curBoDaXianDto.FloorTex.TexSize &&
                        2 == curBoDaXianDto.FloorTex.TexSize.Split('_').Length)) {
                        texWidth = float.Parse(curBoDaXianDto.FloorTex.TexSize.Split('_')[0]);
                        texHeight = float.Parse(curBoDaXianDto.FloorTex.TexSize.Split('_')[1]);
                    }
                    // isNewAndProgram is the shared field, which ModificationFloorTexture can set
                    // to false.
                    ShareMethods.Refresh3DFloorMesh(cBoObj, texWidth, texHeight, isNewAndProgram, false);
                    if (_2DBox != null) {
                        _2DBox.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        _2DBox.GetComponent<Renderer>().material.mainTexture = texture;
                        ShareMethods.Refresh2DFloorMesh(_2DBox, texWidth, texHeight, false);
                    }
                }
            }
        }
    }
    #endregion


    #region 对于地板、顶棚和花砖的材质替换修改
    /// <summary>
    /// Applies a cached floor-board or tile texture to the room whose 2D loading box is registered
    /// under waitingGUID. It acts only when the texture is cached under a URL longer than five
    /// characters, waitingGUID maps to this product and the 2D box exists. Otherwise nothing is
    /// changed or cleared, and the layout is saved only when the texture was found.
    /// </summary>
    IEnumerator ModificationFloorTexture(Products proDto, string waitingGUID) {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture begin");
        Texture2D texture = null;
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL)) {
            texture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
        }
        // The key check uses a snapshot of waitingLoadDic taken before any entry is removed.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        if (texture != null) {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture texture != null");
            string key = waitingGUID;
            //如果加载的是地板地毯
            if (null != waitingGUID && temp.ContainsKey(key) && temp[key] == proDto.ID) {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture temp[key] == proDto.ID");
                GameObject _2DBox = null;
                if (_2DLoadingBoxDic.ContainsKey(key)) {
                    _2DBox = _2DLoadingBoxDic[key];
                }
                GameObject _3DBox = null;
                if (_3DLoadingBoxDic.ContainsKey(key)) {
                    _3DBox = _3DLoadingBoxDic[key];
                }
                GameObject _3DFloor = null;
                GameObject _3DCeil = null;
                string roomGUID = string.Empty;
                //确定一定有此房间才修改
                if (_2DBox != null) {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null");
                    // The room GUID is the part of the 2D box's name before the first underscore;
                    // for example, "abc_xyz" gives "abc".
                    roomGUID = _2DBox.name.Split('_')[0];
                    // _3DFloor and _3DCeil are looked up by room GUID. GetFloorGObj below returns
                    // a separate floor object, which this method refreshes with the 2D mesh call.
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(roomGUID, out _3DCeil, out _3DFloor);
                    if (texture != null) {
                        //如果是铺装地板
                        //3D中的地板
                        GameObject cur_3DFloor = ShareMethods.GetFloorGObj(roomGUID);
                        //如果是地板
                        if (proDto.proSort == ProduceSortList.defaultDiBanID) {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture di ban");
                            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
                            // Rebuilds the floor outline from the room's point GUIDs in list
                            // order. A point that cannot be found is skipped, so the outline then
                            // has fewer corners.
                            List<Vector2> pointsVec = new List<Vector2>();
                            if (room != null) {
                                foreach (string pointGUID in room.PointGUIDList) {
                                    RoomPointDto pointData = ShareMethods.GetPointDataByGUID(pointGUID);
                                    if (pointData != null) {
                                        pointsVec.Add(new Vector2((float)pointData.x, (float)pointData.y));
                                    }
                                }
                                if (cur_3DFloor != null) {
                                    ShareMethods.RefreshFloor(cur_3DFloor, pointsVec, false);
                                }
                            }
                            //默认的铺地贴图尺寸
                            float texW = ShareMethods.defFloorUVW;
                            float texH = ShareMethods.defFloorUVH;
                            if (room != null && room.FloorTex != null &&
                                room.FloorTex.TexSize != string.Empty &&
                                room.FloorTex.TexSize != null &&
                                room.FloorTex.TexSize.Split('_').Length == 2) {
                                texW = float.Parse(room.FloorTex.TexSize.Split('_')[0]);
                                texH = float.Parse(room.FloorTex.TexSize.Split('_')[1]);
                                if (texW == texH) {
                                    texW = ShareMethods.defFloorUVW;
                                    texH = ShareMethods.defFloorUVH;
                                }
                            }

                            if (_3DFloor != null) {
                                _3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                ShareMethods.Refresh3DFloorMesh(_3DFloor, texW, texH, true, true);
                            }
                            if (cur_3DFloor != null) {
                                cur_3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                // While facsimileState is set, the floor is drawn half transparent
                                // with a white tint; otherwise it uses the opaque Diffuse shader.
                                if (!DrawRoomScript.drawRoomScript.facsimileState) {
                                    cur_3DFloor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                                }
                                else {
                                    cur_3DFloor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                    cur_3DFloor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
                                }
                                cur_3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                ShareMethods.Refresh2DFloorMesh(cur_3DFloor, texW, texH, true);
                            }
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID) {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan");
                            float texWidth = 600f;
                            float texHeight = 600f;
                            // The room is looked up by the 3D floor's name when that floor exists,
                            // and otherwise by the GUID taken from the 2D box name.
                            RoomDto roomDto = null;
                            if (_3DFloor != null) {
                                roomDto = ShareMethods.GetRoomDtoDataByGUID(_3DFloor.name);
                            }
                            else {
                                roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
                            }
                            if (roomDto != null) {
                                // TexSize "w_h" is read as the tile size. A size that is not
                                // square, such as the floor boards' default, is reset to 600 by
                                // 600 and clears isNewAndProgram, so the mesh refresh further
                                // down runs; a square size keeps its own tiling.
                                if (roomDto.FloorTex != null &&
                                roomDto.FloorTex.TexSize != string.Empty &&
                                roomDto.FloorTex.TexSize != null &&
                                roomDto.FloorTex.TexSize.Split('_').Length == 2) {
                                    texWidth = float.Parse(roomDto.FloorTex.TexSize.Split('_')[0]);
                                    texHeight = float.Parse(roomDto.FloorTex.TexSize.Split('_')[1]);
                                    Debug.Log("texWtexWtexWtexWtexW" + texWidth);
                                    Debug.Log("texHtexHtexHtexHtexH" + texHeight);
                                    if (texWidth != texHeight) {
                                        texWidth = 600f;
                                        texHeight = 600f;
                                        // The field stays false after this method returns, so
                                        // later readers, such as the ceiling branch of
                                        // ModificationDingQi and the tile branch of
                                        // createFloorInBoDaXianFenQu, see the change too.
                                        isNewAndProgram = false;
                                    }
                                }
                                
                                if (_3DFloor != null &&
                                    _3DFloor.GetComponent<Renderer>() != null &&
                                    _3DFloor.GetComponent<Renderer>().material != null) {
                                    _3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                    _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                    // While isNewAndProgram is still true, the texture is set but
                                    // the mesh keeps its current UVs.
                                    if (!isNewAndProgram) {
                                        ShareMethods.Refresh3DFloorMesh(_3DFloor, texWidth, texHeight, isNewAndProgram, false);
                                    }
                                }
                                if (cur_3DFloor != null &&
                                    cur_3DFloor.GetComponent<Renderer>() != null &&
                                    cur_3DFloor.GetComponent<Renderer>().material != null) {
                                    cur_3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;

                                    cur_3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                }
                                if (!isNewAndProgram) {
                                    ShareMethods.Refresh2DFloorMesh(cur_3DFloor, texWidth, texHeight, false);
                                }
                            }
                        }
                        // Cleanup runs for both sorts and for any other sort as well; another sort
                        // gets no texture here but still loses its boxes and pending entry.
                        if (_2DBox != null) {
                            Destroy(_2DBox);
                        }
                        if (_3DBox != null) {
                            Destroy(_3DBox);
                        }
                        _2DLoadingBoxDic.Remove(key);
                        _3DLoadingBoxDic.Remove(key);
                        // Here the loadingBoxs key carries a "_Floor" suffix, while the other two
                        // dictionaries use waitingGUID as it is.
                        if (loadingBoxs.ContainsKey(key + "_Floor")) {
                            loadingBoxs.Remove(key + "_Floor");
                        }
                        if (waitingLoadDic.ContainsKey(key)) {
                            waitingLoadDic.Remove(key);
                        }
                        if (ShareMethods.is3D && proDto != null) {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                }
            }
            // The layout is saved whenever the texture was cached, even if the key did not match
            // or no 2D box was found.
            ShareMethods.shareMethods.writeCurHouseLayoutData();
        }
        // The only yield comes after the work, so the whole change happens in the frame the
        // coroutine starts.
        yield return 0;
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");

    }
    /// <summary>
    /// Starts a texture change on a beam or column. It places a unit-size placeholder at the
    /// position of xntObj's grandparent and registers it under the product GUID plus
    /// "_LiangZhuTexture" in _3DLoadingBoxDic and waitingLoadDic. After one frame it hands that key
    /// to downloadAssetEnd, directly when the texture URL is cached or as the download callback
    /// otherwise.
    /// </summary>
    IEnumerator createLiangZhuLoadingBox(RoomProductDto roomPro, GameObject xntObj, Products proDto) {
        ShareMethods.shareMethods.AddLogStrMessage("createLiangZhuLoadingBox begin");
        GameObject _3DBox = null;
        {
            FurnitureInfo3D fInfo = xntObj.GetComponent<FurnitureInfo3D>();
            {
                string name = fInfo.myProGUID + "_LiangZhuTexture";
                _3DBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, xntObj.transform.parent.parent.localPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
                _3DBox.name = name;
                _3DBox.transform.localScale = new Vector3(1f, 1f, 1f);
                // For a beam, the box is moved 0.5 down on y from that position.
                if (fInfo.myProSort == ProduceSortList.defaultLiang) {
                    _3DBox.transform.localPosition = new Vector3(xntObj.transform.parent.parent.localPosition.x, xntObj.transform.parent.parent.localPosition.y - 0.5f, xntObj.transform.parent.parent.localPosition.z);
                }
                {
                    BoxCollider box3DBox = _3DBox.AddComponent<BoxCollider>();
                    box3DBox.size = new Vector3(1, 1, 1);
                    if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name)) {
                        _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
                    }
                    //添加一个当前等待被加载的对象
                    if (!waitingLoadDic.ContainsKey(name)) {
                        //然后更换材质成功后，会判断 ID相等
                        waitingLoadDic.Add(name, proDto.ID);
                    }
                    yield return 0;
                }
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL)) {
                    downloadAssetEnd(proDto, roomPro, false, name);
                }
                else {
                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), roomPro, name);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }
    /// <summary>
    /// Handles a ceiling-type product dropped on curHitObj. A furniture hit retextures a beam or
    /// column, a ceiling hit retextures the room ceiling, and any other hit is refused.
    /// fnDragProDontAdd gets false when the drop is accepted and true when it is refused.
    /// curHitPoint is not read.
    /// </summary>
    private void ModificationDingQi(Products proDto, GameObject curHitObj, Vector3 curHitPoint) {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi begin");
        // KouBan products never take the beam path: dropped on furniture, they fall through to the
        // else-if, which needs the hit object itself to be a ceiling.
        if (curHitObj != null &&
            curHitObj.name.ToLower().Contains("furniture") &&
            proDto.proSort != ProduceSortList.defaultKouBan) {
            //寻找此家具下的顶棚
            GameObject targetCelling = null;
            // The beam or column is the first child of the hit object's parent whose name contains
            // "_xnt" in any case. If none is found, fInfo stays null and the drop is refused.
            GameObject furInstance = curHitObj.transform.parent.gameObject;
            for (int i = 0; i < furInstance.transform.childCount; i++) {
                GameObject obj = furInstance.transform.GetChild(i).gameObject;
                if (obj.name.ToLower().Contains("_xnt")) {
                    targetCelling = furInstance.transform.GetChild(i).gameObject;
                    break;
                }
            }
            FurnitureInfo3D fInfo = targetCelling != null ? targetCelling.GetComponent<FurnitureInfo3D>() : null;
            if (fInfo != null && (fInfo.myProSort == ProduceSortList.defaultZhuZi || fInfo.myProSort == ProduceSortList.defaultLiang)) {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }


            ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi liang");
            string key = fInfo.myProGUID + "_LiangZhuTexture";
            // If a change is already pending under this key, the new product is neither stored nor
            // loaded, although the drop was already reported as accepted.
            if (!waitingLoadDic.ContainsKey(key)) {
                RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(fInfo.myProGUID);
                // The product ID and URL are stored on the room product and saved before the
                // texture loads, so the layout records the choice before it is shown.
                roomPro.liangZhuTexProID = proDto.ID;
                roomPro.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                //更新材质
                StartCoroutine(createLiangZhuLoadingBox(roomPro, targetCelling, proDto));
            }
        }
        else if (curHitObj != null && 
            (curHitObj.name.Contains("3DCeil") || curHitObj.CompareTag("Celling")) && 
            curHitObj.name.Split('_').Length == 2) {
                // Ceiling hits need a name with exactly one underscore, such as "abc_3DCeil",
                // whose first part is the room GUID.
                CSencesController.Instance.fnDragProDontAdd(false);
                ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi ceilling");
                //指定GUID的房间的指定的颜色
                //给房间设置顶棚的贴图
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0]);
                if (room == null) {
                    return;
                }
                //如果是导入，就无需令墙柜失效
                if (!isNewAndProgram) {
                    // Unless isNewAndProgram is set, custom images on this ceiling get State 1. An
                    // image matches by the ceiling texture's GUID or by a WallGUID equal, ignoring
                    // case, to the room GUID plus "_3dceil"; images already at 1 are skipped.
                    foreach (HouseUsedCustomImage img in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                        if (img.State == 1) { continue; }
                        if ((room.CeilingTex != null && img.WallGUID == room.CeilingTex.GUID) ||  img.WallGUID.ToLower()== room.gUID.ToLower()+"_3dceil") {
                            img.State = 1;
                        }
                    }
                }
                //如果是顶棚已经换成此贴图
                if ((room.CeilingTex != null) &&
                    (room.CeilingTex.ProductID == proDto.ID)) { return; }

                //要先修改ProductDto的销售材质信息,需要放在修改前做
                if (room.CeilingTex == null) {
                    // A ceiling without texture data gets a new record parented to the room, with
                    // colour "1_1_1", size "1_1", zero offset and zero angle.
                    room.CeilingTex = new MyTextureDto();
                    room.CeilingTex.GUID = System.Guid.NewGuid().ToString();
                    //把texcolor初始为 1_1_1
                    room.CeilingTex.TexColor = "1_1_1";
                    room.CeilingTex.ParentGUID = room.gUID;
                    room.CeilingTex.TexSize = "1_1";
                    room.CeilingTex.TexOffset = "0_0";
                    room.CeilingTex.TexAngle = 0;
                }

                // KouBan panels always get "300_300", which ModificationCellingTexture reads for
                // tiling; other sorts keep the stored size.
                if (proDto.proSort == ProduceSortList.defaultKouBan) {
                    room.CeilingTex.TexSize = "300_300";
                }
                room.CeilingTex.ProductID = proDto.ID;
                room.CeilingTex.ProductTexURL = proDto.FloorTexturedownloadURL;

                // Both the texture record and the room's own ceiling fields are set;
                // CreateCellingLoadingBox reads ceilingTextureID when it is called without a
                // product.
                room.ceilingTextureID = proDto.ID;
                room.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                string key = room.gUID + "_Celling_3D";
                // A ceiling change that is still pending is not restarted, although the data above
                // is already saved with the new product.
                if (!waitingLoadDic.ContainsKey(key)) {
                    //更新贴图信息
                    StartCoroutine(CreateCellingLoadingBox(room, proDto));
                }
            }
        else {
            // Any other hit object refuses the drop.
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Only accepted drops that do not return early reach this log line.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi end");
    }
    /*
     * 【修改房间内的所有3D顶棚贴图的方法：
     * 1、创建3DBox，替换顶棚材质
     * 2、1和3同时替换，确保替换成功，删除LoadingBox
	*/
    public IEnumerator CreateCellingLoadingBox( RoomDto cRoom, Products proDto) {
        // With a null product, the product is fetched through fnGetProducts from the room's stored
        // ceilingTextureID.
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox begin");
        if (proDto == null) { proDto = CSencesController.Instance.fnGetProducts(cRoom.ceilingTextureID); }
        GameObject _3DBox = null;
        {
            float maxRadius = 0;
            // The box goes under the room centre, 0.01 below houseHeight so it sits just beneath
            // the ceiling; for example, a houseHeight of 2.8 gives y 2.79.
            Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
            {
                float height = (float)ShareMethods.currentProgramData.houseHeight - 0.01f;
                {
                    // This key is used in all three registries and passed to the callback;
                    // ModificationCellingTexture gets the room GUID back from the part of the box
                    // name before the first underscore.
                    string name = cRoom.gUID + "_Celling_3D";
                    {
                        Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, height, boxPosIn2D.y / ShareMethods.exceptNum);
                        _3DBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
                        _3DBox.name = name;
                        _3DBox.transform.localScale = new Vector3(1f, 1f, 0.01f);
                        {
                            BoxCollider box3DBox = _3DBox.AddComponent<BoxCollider>();
                            box3DBox.size = new Vector3(1, 1, 0.01f);
                            if (!loadingBoxs.ContainsKey(name)) {
                                loadingBoxs.Add(name, "ceiling");
                            }

                            if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name)) {
                                _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
                            }
                            //添加一个当前等待被加载的对象
                            if (!waitingLoadDic.ContainsKey(name)) {
                                //然后更换材质成功后，会判断 ID相等
                                waitingLoadDic.Add(name, proDto.ID);
                            }
                            // The yield shows the box for a frame before the texture step starts,
                            // even when the texture is already cached.
                            yield return 0;
                        }
                        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL)) {
                            downloadAssetEnd(proDto, null, false, name);
                        }
                        else {
                            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null, name);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }
    /*顶棚加载完毕之后：
	1、 顶棚处于反面，其形状不能修改。
	2、 去线程；*/
    IEnumerator ModificationCellingTexture(Products proDto, string waitingGUID) {
        // Finishes a ceiling or beam/column change registered under waitingGUID, using the
        // product's cached texture. A key containing "_LiangZhuTexture" textures the beam or
        // column, and any other key textures the room ceiling. When the key maps to this product,
        // the box and every registration are removed even if no texture was found.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin");
        Texture2D texture = null;
        // texture stays null when the URL is not cached. The beam branch then sets null textures
        // on the parts, and the ceiling branch leaves the ceiling unchanged.
        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL)) {
            texture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
        }
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        {
            string key = waitingGUID;
            //如果加载的是地板或者顶棚
            if (temp.ContainsKey(key) && temp[key] == proDto.ID) {

                // The indexer expects a box registered under the same key, as
                // createLiangZhuLoadingBox and CreateCellingLoadingBox do.
                GameObject _3DBox = _3DLoadingBoxDic[key];

                //如果key中含有梁柱字样则替换材质
                if (key.Contains("_LiangZhuTexture")) {
                    // The room product GUID is the key's text before the first underscore; for
                    // example, "abc_LiangZhuTexture" gives "abc".
                    string roomProGUID = waitingGUID.Split('_')[0];
                    GameObject curProduc3D = ShareMethods.GetProduct3DGObj(roomProGUID);
                    // The parts textured are the children of the product object's first child,
                    // skipping any whose name contains "_xnt"; each one gets a light grey tint of
                    // 240/255 under the texture.
                    GameObject parentObj = curProduc3D.transform.GetChild(0).gameObject;
                    for (int j = 0; j < parentObj.transform.childCount; j++) {
                        GameObject jObj = parentObj.transform.GetChild(j).gameObject;
                        if (!jObj.name.ToLower().Contains("_xnt")) {
                            jObj.GetComponent<Renderer>().material.color = new Color(240 / 255f, 240 / 255f, 240 / 255f);
                            jObj.GetComponent<Renderer>().material.mainTexture = texture;
                            // Load status is reported once per textured child, so it can repeat
                            // for the same product.
                            if (ShareMethods.is3D && proDto != null) {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                }
                else {
                    //如果是修改顶棚贴图
                    GameObject _3DFloor = null;
                    GameObject _3DCeil = null;
                    // The room GUID is read from the box name; for example, "abc_Celling_3D" gives
                    // "abc".
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_3DBox.name.Split('_')[0], out _3DCeil, out _3DFloor);
                    if (_3DCeil != null && texture != null) {
                        _3DCeil.GetComponent<Renderer>().material.color = Color.white;
                        _3DCeil.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        _3DCeil.GetComponent<Renderer>().material.mainTexture = texture;
                        // Only KouBan panels are re-tiled, using the room's CeilingTex size with
                        // 300 by 300 as the default; ModificationDingQi sets that size to
                        // "300_300" for KouBan. Other products keep the ceiling's current UVs.
                        if (proDto.proSort == ProduceSortList.defaultKouBan) {
                            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(_3DCeil.name.Split('_')[0]);
                            float texWidth = 300f;
                            float texHeight = 300f;
                            if (room.CeilingTex != null &&
                                room.CeilingTex.TexSize != string.Empty &&
                                room.CeilingTex.TexSize != null &&
                                room.CeilingTex.TexSize.Split('_').Length == 2) {
                                texWidth = float.Parse(room.CeilingTex.TexSize.Split('_')[0]);
                                texHeight = float.Parse(room.CeilingTex.TexSize.Split('_')[1]);
                            }
                            ShareMethods.Refresh3DFloorMesh(_3DCeil, texWidth, texHeight, false, false);
                        }
                        if (ShareMethods.is3D && proDto != null) {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                }
                // Cleanup runs whichever branch ran and whether or not a texture was applied.
                Destroy(_3DBox);
                _3DLoadingBoxDic.Remove(key);
                if (loadingBoxs.ContainsKey(key)) {
                    loadingBoxs.Remove(key);
                }
                if (waitingLoadDic.ContainsKey(key)) {
                    waitingLoadDic.Remove(key);
                }
            }
            yield return 0;

        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");
    }
    #endregion
    #region 对于墙纸和墙面砖的贴图替换操作   

    /// <summary>
    /// Applies a wall product to every object in DragProductToU3D's lastoverList, or to curHitObj
    /// alone when that list is empty. It then empties the list and saves the layout once for the
    /// whole batch.
    /// </summary>
    private void ModificationWallPaperAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint) {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperAllOrSingle");
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0) {
            foreach (GameObject hitObjTemp in DragProductToU3D.dragProductToU3D.lastoverList) {
                ModificationWallPaperData(proDto, hitObjTemp, curHitPoint);
            }
        }
        else {
            ModificationWallPaperData(proDto, curHitObj, curHitPoint);
        }
        DragProductToU3D.dragProductToU3D.lastoverList.Clear();
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }
    #endregion
}
