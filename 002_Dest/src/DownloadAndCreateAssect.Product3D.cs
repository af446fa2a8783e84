/*
 * Builds the 3D scene objects for room products from model prefabs cached in
 * ShareMethods.shareMethods.loaderObjectDic, keyed by the first model's U3DFileUrl.
 * createProductGObj3D instantiates and places a product at once when its prefab is cached;
 * otherwise it starts the CreateProLoadingBox coroutine and returns null. CreateProLoadingBoxIn3D
 * places a sized placeholder box, records it in _3DLoadingBoxDic, loadingBoxs and waitingLoadDic,
 * and asks DownloadManage for the asset, naming createProductObjIn3DCallBack as the callback. That
 * callback runs createProductGobjIn3D, which uses up the waiting entry, replaces the box with the
 * real model or reuses an existing one, applies textures, makeup, grouping and beam or column
 * materials, and then removes the box and its records. RefuleshWallProduct rebuilds a wall-mounted
 * product from its cached prefab and turns it toward the side of the wall that faces the product's
 * room.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 模型加载和创建 
    /* 产品下载至内存 */
    public GameObject createProductGObj3D(RoomProductDto _roomProDto, Products proDto)
     {
        // Both creation paths call this with the product ID before doing anything else.
        ChangeGroupDownloadProIDs(proDto.ID);
        GameObject _3DGObj = null;
        // Assumes ModelList has at least one entry, because only the first model's URL is used as
        // the cache key.
        string url = proDto.ModelList[0].U3DFileUrl;
        // A cache hit builds the object synchronously; a miss leaves _3DGObj null, so callers must
        // handle a null return while the loading box takes over.
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
        {
            _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
            ShareMethods.ModificationObjCollider(_3DGObj);

            // The FurnitureInfo3D found on the prefab or one of its children records the
            // room-product GUID, sort, root object and product data that later lookups use.
            FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
            string[] strPos = _roomProDto.coordinate.Split('_');
            _furInfo3D.myType = 0;
            _furInfo3D.myProGUID = _roomProDto.gUID;
            _furInfo3D.myProSort = proDto.proSort;
            _furInfo3D.furniture = _3DGObj;
            _furInfo3D.dtoParms = proDto;
            // A parent wall is attached only when wallGUID is longer than 5 characters; the scale
            // branch below uses a looser test on the same field.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
            {
                RoomWallDto _room = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                _furInfo3D.parentWall = ShareMethods.GetWallGObj(_room);
            }
            _3DGObj.name = _roomProDto.gUID + "_3D";
            // Only the height is set here, as marginFloor divided by ShareMethods.exceptNum; X and
            // Z keep the prefab's values until Set3DGObjPointAndRotation runs.
            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
            // The object is created with no parent, so this localPosition is also its world
            // position, and Unity keeps that world position when the parent is assigned.
            _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

            // Both size strings are underscore-separated, with index 0 giving X, index 2 giving Y
            // and index 1 giving Z; for example, original "800_400_0" and real "1200_600_0" give
            // scaleX 1.5, scaleZ 1.5 and scaleY 1, because a zero original height skips the
            // division.
            string[] originalSize = _roomProDto.originalSize.Split('_');
            string[] realSize = _roomProDto.realSize.Split('_');
            float scaleX = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
            float scaleY = 1;
            if (originalSize[2] != "0")
            {
                scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
            }
            float scaleZ = 1;
            if (originalSize[1] != "0")
                scaleZ = float.Parse(realSize[1]) / float.Parse(originalSize[1]);

            // A product on a real wall (non-empty wallGUID without "_3DFloor") is scaled at the
            // root; floor products and products with no wall are scaled through their first child,
            // except category 7333, which is reset to unit scale.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
            {
                _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
            else
            {

                if (_roomProDto.categoryID == 7333)
                {
                    _3DGObj.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
            }
            // Called with false here and in RefuleshWallProduct, but with true in the download
            // callback path.
            Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj,false);
            
            // The texture coroutine is started without waiting, so the mirror and makeup steps
            // below run before the textures arrive.
            StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
            {
                // A model or makeup change is started only when the stored ModelID or MakeupID
                // differs from the first model and its first makeup; productPriceID must parse as
                // an int.
                if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                {
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                }
            }
            //模型加载事件监听
            if (_3DGObj != null && ShareMethods.is3D && proDto != null)
            {
                // Reports DownloadComplete for this product ID, but only while the scene is in 3D
                // mode.
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        else
        {
            // On a cache miss the returned object stays null.
            StartCoroutine(CreateProLoadingBox(_roomProDto, proDto));
        }
        return _3DGObj;
    }
    /* 创建加载状态box */
    public IEnumerator CreateProLoadingBoxIn3D(RoomProductDto cProductDto, Products proDto)
    {
        // Stays null unless one of the branches below finds its template, and then nothing is
        // registered or downloaded for this product.
        GameObject gaBox3D = null;
        // The coordinate string is "x_y" in the same units as marginFloor; x becomes world X and y
        // becomes world Z once divided by ShareMethods.exceptNum.
        float posX = float.Parse(cProductDto.coordinate.Split('_')[0]);
        float posY = float.Parse(cProductDto.coordinate.Split('_')[1]);
        // If a loading box already exists for this GUID the coroutine does nothing, so repeated
        // requests cannot create duplicate boxes or downloads.
        if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID))
        {
            // For defaultShiPinID products sitting at floor level and not inside a level-1 group,
            // the height is taken from whatever furniture lies underneath.
            if (proDto.proSort ==  ProduceSortList.defaultShiPinID && cProductDto.marginFloor == 0)
            {
                HouseGroupProduct selectProduct = null;
                HouseGroupProduct selectProductInLevel1Group = null;
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cProductDto.gUID, out selectProduct, out selectProductInLevel1Group);
                if (selectProductInLevel1Group == null && proDto.proSort ==  ProduceSortList.defaultShiPinID )
                {
                    if (cProductDto.marginFloor == 0 || cProductDto.marginFloor > 250)
                    {
                        Vector3 startPos = new Vector3(posX / ShareMethods.exceptNum, 2f, posY / ShareMethods.exceptNum);
                        Ray ray = new Ray(startPos, Vector3.down);
                        // Casts straight down for 1000 units from 2 units above the product's X/Z
                        // position; every qualifying hit overwrites marginFloor, so the value from
                        // the last one in the returned array is kept.
                        RaycastHit[] hit = Physics.RaycastAll(startPos, Vector3.down, 1000);
                        foreach (RaycastHit t in hit)
                        {
                            if (t.transform.GetComponent<FurnitureInfo3D>() != null && t.transform.GetComponent<FurnitureInfo3D>().myProGUID != null)
                            {
                                FurnitureInfo3D _FurInfo = t.transform.GetComponent<FurnitureInfo3D>();
                                // Skips the product's own object (its GUID contains the hit's
                                // GUID) and furniture in the listed category IDs; the hit height
                                // is turned back into marginFloor units by multiplying by
                                // exceptNum.
                                if (!cProductDto.gUID.Contains(_FurInfo.myProGUID) && _FurInfo.GetMyProductDto() != null && _FurInfo.GetMyProductDto().categoryID != 7333 && _FurInfo.GetMyProductDto().categoryID != 3305 && _FurInfo.GetMyProductDto().categoryID != 3310 && _FurInfo.GetMyProductDto().categoryID != 7050 && _FurInfo.GetMyProductDto().categoryID != 7050 && _FurInfo.GetMyProductDto().categoryID != 7110 && _FurInfo.GetMyProductDto().categoryID != 7115 && _FurInfo.GetMyProductDto().categoryID != 7120 && _FurInfo.GetMyProductDto().categoryID != 7125 && _FurInfo.GetMyProductDto().categoryID != 7130 && _FurInfo.GetMyProductDto().categoryID != 7396)
                                {
                                    cProductDto.marginFloor = t.point.y * ShareMethods.exceptNum;
                                }
                            }
                        }
                    }
                }
            }

            // These sorts use the ga2DBox template, sized from the first model's Length, Weight
            // and Height in thousandths; for example Length 1200 gives a scale of 1.2 on X.
            if (proDto.proSort ==  ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultChuangID || proDto.proSort ==  ProduceSortList.defaultLuoDiChuangID || proDto.proSort ==  ProduceSortList.defaultWallHole || proDto.proSort ==  ProduceSortList.defultYangTai)
            {
                // If the 2D box template is missing, no placeholder is made and the download below
                // is never requested.
                if (CHouse2D.cHouse2D.ga2DBox)
                {
                    float length = (float)proDto.ModelList[0].Length / 1000f;
                    float wide = (float)proDto.ModelList[0].Weight / 1000f;
                    float height = (float)proDto.ModelList[0].Height / 1000f;

                    Vector3 size = new Vector3(length, wide, height);
                    Vector3 position = new Vector3(posX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posY / ShareMethods.exceptNum);
                    GameObject shadow2DBox = Instantiate(CHouse2D.cHouse2D.ga2DBox, position, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
                    shadow2DBox.transform.localScale = size;
                    Vector3 orig = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
                    // Only the X rotation is forced to -90; Y and Z keep what the template's
                    // rotation gave the instance.
                    shadow2DBox.transform.localEulerAngles = new Vector3(-90, shadow2DBox.transform.localEulerAngles.y, shadow2DBox.transform.localEulerAngles.z);
                    if (proDto.proSort ==  ProduceSortList.defaultMenID || proDto.proSort ==  ProduceSortList.defaultLuoDiChuangID || proDto.proSort ==  ProduceSortList.defaultWallHole || proDto.proSort ==  ProduceSortList.defultYangTai)
                    {
                        // Every sort in this list except defaultChuangID is pinned to world height
                        // 0; defaultChuangID keeps its marginFloor height.
                        shadow2DBox.transform.position = new Vector3(shadow2DBox.transform.position.x, 0, shadow2DBox.transform.position.z);
                    }
                    gaBox3D = shadow2DBox;
                }
            }
            else if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(cProductDto))
            {//如果是贴画类产品，单独处理流程
                // Products that CheckRoomProductIsPinHua reports use a fixed-size loading box
                // instead of model dimensions.
                if (CHouse2D.cHouse2D.gaLoadingBox)
                {
                    float length = 1f;
                    float wide = 1f;
                    // These values build a size vector that is never applied, so this box keeps
                    // the template's scale.
                    float height = 0.1f;

                    Vector3 size = new Vector3(length, wide, height);
                    Vector3 position = new Vector3(posX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posY / ShareMethods.exceptNum);
                    GameObject loadingBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, position, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    gaBox3D = loadingBox;
                }
            }
            else
            {
                // All other products need the loading-box template and at least one model, because
                // the box is sized from the first model's dimensions.
                if (CHouse2D.cHouse2D.gaLoadingBox && proDto.ModelList != null && proDto.ModelList.Count > 0)
                {
                    float length = (float)proDto.ModelList[0].Length / 1000f;
                    float wide = (float)proDto.ModelList[0].Weight / 1000f;
                    float height = (float)proDto.ModelList[0].Height / 1000f;

                    Vector3 size = new Vector3(length, wide, height);
                    Vector3 position = new Vector3(posX / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posY / ShareMethods.exceptNum);
                    GameObject loadingBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, position, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    loadingBox.transform.localScale = size;
                    gaBox3D = loadingBox;
                }
            }
            if (gaBox3D != null)
            {
                // Takes the same "_3D" name that the finished model will use.
                gaBox3D.name = cProductDto.gUID + "_3D";
                if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID))
                {
                    _3DLoadingBoxDic.Add(cProductDto.gUID, gaBox3D);
                }
                // The collider's size is copied from the box's current localScale.
                BoxCollider box = gaBox3D.AddComponent<BoxCollider>();
                box.size = gaBox3D.transform.localScale;
                
                if (!loadingBoxs.ContainsKey(cProductDto.gUID))
                {
                    // loadingBoxs marks this GUID as a pending "product" box;
                    // createProductGobjIn3D removes the mark when the box is replaced.
                    loadingBoxs.Add(cProductDto.gUID, "product");
                }

                if (!waitingLoadDic.ContainsKey(cProductDto.gUID + "_3D"))
                {
                    // The waiting entry maps "gUID_3D" to the product ID; the callback creates the
                    // model only if this entry is present and its ID matches the downloaded
                    // product.
                    waitingLoadDic.Add(cProductDto.gUID + "_3D", cProductDto.productID);
                }
                // The callback receives the same "gUID_3D" key as its waitingGUID argument, which
                // links the finished download back to this box.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0,
                    new DownloadManage.downLoadProductDtoAssetCallback(createProductObjIn3DCallBack), cProductDto,
                    cProductDto.gUID + "_3D");
            }
        }
        // All the work above runs before this first yield, so the coroutine ends one frame after
        // it starts.
        yield return 0;
    }

    /// <summary>
    /// Download completion handler: it only wraps createProductGobjIn3D in a coroutine so that the
    /// creation steps can yield.
    /// </summary>
    public void createProductObjIn3DCallBack(Products proDto, RoomProductDto _croomProDto, bool isError,string waitingGUID)
    {
        // isError is passed through unchanged; it only decides whether DownloadComplete is
        // reported.
        StartCoroutine(createProductGobjIn3D(proDto, _croomProDto, isError, waitingGUID));
    }


    public IEnumerator createProductGobjIn3D(Products proDto, RoomProductDto _croomProDto, bool isError,string waitingGUID)
    {
        // Start and end log messages bracket each callback run.
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D begin");
        ChangeGroupDownloadProIDs(proDto.ID);

        // Lookups read this snapshot, while the entry for this key is removed from the live
        // waitingLoadDic below.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        {
            string key_3D = waitingGUID;
            {
                if (temp.ContainsKey(key_3D))
                {
                    // The GUID is the text before the first underscore, so "abc123_3D" gives
                    // "abc123"; this depends on room-product GUIDs containing no underscore.
                    string key = key_3D.Split('_')[0];
                    //如果等待创建列表与已创建BOX列表都存在时
                    if (temp[key_3D] == proDto.ID && _3DLoadingBoxDic.ContainsKey(key))
                    {
                        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(key);
                        // The entry is removed before any yield, so a second callback for the same
                        // key finds nothing to do.
                        waitingLoadDic.Remove(key_3D);
                        GameObject _3DBox = _3DLoadingBoxDic[key];
                        GameObject _3DGObj = null;
                        // An object with this name may already be in the scene; in that case it is
                        // reused and the instantiate, scale and texture steps are skipped.
                        if (ShareMethods.GetProduct3DGObj(key + "_3D") == null)
                        {
                            if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_croomProDto))
                            {//创建贴画类产品
                                
                                _3DGObj = createPinHuaGobjIn3D(_roomProDto, proDto);
                            }
                            else
                            {
                                string url = proDto.ModelList[0].U3DFileUrl;
                                // If the URL is empty or not cached, _3DGObj stays null, yet the
                                // box is still destroyed and counted below.
                                if (url != null && url.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
                                    _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
                                    //防止可以拖动被坐标覆盖，增加碰撞体检验，不然将不作为检测坐标对象
                                    ShareMethods.ModificationObjCollider(_3DGObj);

                                    FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                    _furInfo3D.myType = 0;
                                    _furInfo3D.myProGUID = key;
                                    _furInfo3D.myProSort = proDto.proSort;
                                    _furInfo3D.furniture = _3DGObj;
                                    _furInfo3D.dtoParms = proDto;
                                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                    {
                                        RoomWallDto _room = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                        _furInfo3D.parentWall = ShareMethods.GetWallGObj(_room);
                                    }
                                    _3DGObj.name = key + "_3D";
                                    // The model starts at the loading box's position, and then its
                                    // height is replaced.
                                    _3DGObj.transform.localPosition = _3DBox.transform.localPosition;
                                    if (proDto.proSort ==  ProduceSortList.defaultDiTanID)
                                    {
                                        // defaultDiTanID products are placed 0.003 units above the
                                        // floor; all others use marginFloor divided by exceptNum.
                                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                    }

                                    // Assigned after the position because the new object has no
                                    // parent yet, so the position above is in world space and
                                    // Unity keeps it when the parent changes.
                                    _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                                    string[] originalSize = _roomProDto.originalSize.Split('_');
                                    string[] realSize = _roomProDto.realSize.Split('_');
                                    float scaleX = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
                                    float scaleY = 1;
                                    if (originalSize[2] != "0")
                                    {
                                        scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                                    }
                                    float scaleZ = 1;
                                    if (originalSize[1] != "0")
                                        scaleZ = float.Parse(realSize[1]) / float.Parse(originalSize[1]);

                                    // The same scale rule as in createProductGObj3D: wall products
                                    // are scaled at the root, and floor products and products with
                                    // no wall through child 0, except category 7333.
                                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
                                    {
                                        _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                    }
                                    else
                                    {

                                        if (_roomProDto.categoryID == 7333)
                                        {
                                            _3DGObj.transform.localScale = new Vector3(1, 1, 1);
                                        }
                                        else
                                        {
                                            _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
                                        }
                                    }

                                    Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj,true);


                                    //判断自造型置物架的时候是否重新修改物体比例
                                    if (_roomProDto.categoryID == 7333)
                                    {
                                        // The height ratio is the real height over the original
                                        // height, as in scaleY, but here the original is read with
                                        // StringToFloat.
                                        float rindex = float.Parse(_roomProDto.realSize.Split('_')[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]);
                                        // localEulerAngles.y lies in [0, 360), so yaws from 0 to
                                        // just under 4.9 and from 180 to just under 184.9 count as
                                        // lying across; a yaw of 180 gives 180.1 % 180 = 0.1,
                                        // while 90 gives 90.1.
                                        if (Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) < 5)
                                        {//当物体角度是0 或180的时候，模型呈现横着摆放
                                            _3DGObj.transform.localScale = new Vector3(float.Parse(_roomProDto.realSize.Split('_')[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]), rindex, float.Parse(_roomProDto.realSize.Split('_')[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]));
                                        }
                                        else
                                        {
                                            //90度或者270度的竖着摆放
                                            _3DGObj.transform.localScale = new Vector3(float.Parse(_roomProDto.realSize.Split('_')[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]), rindex, float.Parse(_roomProDto.realSize.Split('_')[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]));
                                        }

                                    }
                                    // Runs only for defaultZaoXinQiang products whose real size
                                    // still equals their original size.
                                    if (proDto.proSort ==  ProduceSortList.defaultZaoXinQiang && _roomProDto.originalSize == _roomProDto.realSize)
                                    {
                                        SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                    }
                                    if (_3DGObj != null)
                                    {
                                        // Unlike createProductGObj3D, this waits for the textures
                                        // so that any model or makeup change below is applied
                                        // afterwards.
                                        yield return StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                        if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
                                        {
                                            if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                            {
                                                yield return StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                                            }
                                        }
                                        //模型加载事件监听
                                        if (ShareMethods.is3D && proDto != null && !isError)
                                        {
                                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                                        }

                                        //此处代码用来处理室内场景的30度地板的产品部分
                                        if(proDto.proSort== ProduceSortList.defaultShiGaoXian)
                                        {
                                            // For defaultShiGaoXian products, the floor part found
                                            // by CHouse3D_Drag.getFloor is tagged, given a
                                            // MeshCollider, and made fully transparent with its
                                            // texture removed.
                                            GameObject _shiGaoXianFloor = CHouse3D_Drag.getFloor(_3DGObj);
                                            _shiGaoXianFloor.tag = "SGXFloor";
                                            _shiGaoXianFloor.AddComponent<MeshCollider>();
                                            _shiGaoXianFloor.GetComponent<Renderer>().material.mainTexture = null;
                                            _shiGaoXianFloor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                            _shiGaoXianFloor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0f);

                                            // A floor product is applied only when
                                            // ProductFloor.ProductID is non-null, not "0" and
                                            // non-empty; the null check comes first so the other
                                            // tests never run on null.
                                            if(_roomProDto.ProductFloor.ProductID != null && _roomProDto.ProductFloor.ProductID!="0" && _roomProDto.ProductFloor.ProductID.Length>0)
                                            {
                                                Products temppro;
                                                temppro = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);
                                                ModificationWallPaperData(temppro, _shiGaoXianFloor, Vector3.zero);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                           
                            // The reused object still goes through the grouping, mirror and
                            // cleanup steps below.
                            _3DGObj=ShareMethods.GetProduct3DGObj(key + "_3D");
                        }

                        if (_3DGObj != null)
                        {
                            HouseGroupProduct selectProduct = null;
                            HouseGroupProduct selectProductInLevel1Group = null;
                            // A non-null selectProduct means this product belongs to a group, and
                            // its object is moved under the group's 3D node.
                            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(key, out selectProduct, out selectProductInLevel1Group);
                            //如果是组合产品则产品需要挂在组合的父节点上
                            if (selectProduct != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D cHouseGroup");
                                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(selectProduct.GUID) == null)
                                {
                                    // The group's parent node is created the first time one of its
                                    // members is placed.
                                    ShareMethods.shareMethods.addGroupParentNodeIn3D(selectProduct);
                                }

                                RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID(key);
                                // The scale is saved because Unity keeps world scale when the
                                // parent changes, which can alter localScale under a scaled group
                                // node.
                                Vector3 temp_scale = _3DGObj.transform.localScale;
                                GameObject _3DGroupObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(selectProduct.GUID);
                                _3DGObj.transform.parent = _3DGroupObj.transform;
                                string[] position = roomProduct.coordinate.Split('_');
                                // The position is set from the product's own coordinate and
                                // marginFloor, relative to the group node, and replaces the world
                                // position set earlier.
                                _3DGObj.transform.localPosition = new Vector3(float.Parse(position[0]) / ShareMethods.exceptNum, (float)roomProduct.marginFloor / ShareMethods.exceptNum, float.Parse(position[1]) / ShareMethods.exceptNum);
                                _3DGObj.transform.localScale = temp_scale;
                                // Rotation is reset to zero relative to the group node.
                                _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            }
                            // The mirror is applied after any regrouping so that it acts on the
                            // final transform.
                            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
                        }

                        // The placeholder is destroyed and its records cleared even when no model
                        // was created.
                        Destroy(_3DBox);
                        // The shared count of finished 3D products goes up once for each waiting
                        // entry used, and the new total is reported to CSencesController.
                        ShareMethods.my3DProductTheCurrentLoad++;
                        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                        _3DLoadingBoxDic.Remove(key);
                        if (loadingBoxs.ContainsKey(key))
                        {
                            loadingBoxs.Remove(key);
                        }
                        //创建柱子和梁
                        if (proDto.proSort ==  ProduceSortList.defaultLiang || proDto.proSort ==  ProduceSortList.defaultZhuZi)
                        {
                            GameObject childRoot = _3DGObj.transform.GetChild(0).gameObject;
                            for (int i = 0; i < childRoot.transform.childCount; i++)
                            {
                                GameObject temp1 = childRoot.transform.GetChild(i).gameObject;
                                if (!temp1.name.ToLower().Contains("_xnt"))
                                {
                                    temp1.GetComponent<Renderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f);
                                }
                            }
                        }

                        // A stored liangZhuTexProID gives the surface product for the first child
                        // of child 0 whose lowercase name contains "furniture01"; if none matches,
                        // null is passed on.
                        if (_roomProDto.liangZhuTexProID != null && _roomProDto.liangZhuTexProID.Length > 0 && _3DGObj != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D liangzhu");
                            if (proDto.proSort ==  ProduceSortList.defaultLiang)
                            {
                                Products temppro = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);
                                GameObject childRoot = _3DGObj.transform.GetChild(0).gameObject;
                                GameObject temp1 = null;
                                for (int i = 0; i < childRoot.transform.childCount; i++)
                                {
                                    GameObject temp2 = childRoot.transform.GetChild(i).gameObject;
                                    if (temp2.name.ToLower().Contains("furniture01"))
                                    {
                                        temp1 = temp2;
                                        break;
                                    }
                                }
                                // For a beam, a defaultDingQi surface goes through
                                // ModificationDingQi and any other surface through
                                // ModificationWallPaperData; columns always use the wallpaper
                                // path.
                                if (temppro.proSort ==  ProduceSortList.defaultDingQi)
                                {
                                    ModificationDingQi(temppro, temp1, Vector3.zero);
                                }
                                else
                                {
                                    ModificationWallPaperData(temppro, temp1, Vector3.zero);
                                }
                            }
                            else if (proDto.proSort ==  ProduceSortList.defaultZhuZi)
                            {
                                Products temppro = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);
                                GameObject childRoot = _3DGObj.transform.GetChild(0).gameObject;
                                GameObject temp1 = null;
                                for (int i = 0; i < childRoot.transform.childCount; i++)
                                {
                                    GameObject temp2 = childRoot.transform.GetChild(i).gameObject;
                                    if (temp2.name.ToLower().Contains("furniture01"))
                                    {
                                        temp1 = temp2;
                                        break;
                                    }
                                }
                                ModificationWallPaperData(temppro, temp1, Vector3.zero);
                            }
                        }
                    }
                }
            }
        }
        temp = null;
        // Runs on every callback, including those that found no matching waiting entry.
        CHouse3D.cHouse3D.ShowModelMeshList();
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D end");
        yield return 0;
    }

    //重新创建墙饰产品
    public IEnumerator RefuleshWallProduct(Products proDto, RoomProductDto _roomProDto)
    {
        string url = proDto.ModelList[0].U3DFileUrl;
        GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
        ShareMethods.ModificationObjCollider(_3DGObj);
        RoomWallDto _roomWall = null;
        FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
        _furInfo3D.myType = 0;
        _furInfo3D.myProGUID = _roomProDto.gUID;
        _furInfo3D.myProSort = proDto.proSort;
        _furInfo3D.furniture = _3DGObj;
        _furInfo3D.dtoParms = proDto;
        Vector3 cVecPos = new Vector3(0, 0, 0);
        // This block looks up the wall record, its scene object and the point marginLeft along it;
        // every later wall step (mesh lookup, winding test, final angle) uses _roomWall.
        if (_roomProDto.wallGUID != null || _roomProDto.wallGUID.Length > 5)
        {
            _roomWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            _furInfo3D.parentWall = ShareMethods.GetWallGObj(_roomWall);
            cVecPos = DistanceWallPos(_roomWall, (float)_roomProDto.marginLeft);
        }
        // The lookups for the wall meshes and their rooms run only if the wall's scene object is
        // found; otherwise both rooms stay null and the else branches below apply.
        GameObject wallObj = ShareMethods.getWallObjectByGUID(_roomWall.gUID);

        //有时候在重新编辑墙壁面中突然获取不到墙纸造成加载失败 增加判断
        RoomDto cMeshARoom = null;
        RoomDto cMeshBRoom = null;
        GameObject wallMeshA = null;
        GameObject wallMeshB = null;
        if (wallObj != null)
        {
            wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
            wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");


            // The loops prefer a direct child named exactly WallMesh_A or WallMesh_B; when none
            // matches, the GetSubGameObjectBySubName result stands.
            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_A")
                {
                    wallMeshA = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }
            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_B")
                {
                    wallMeshB = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }
            // Finds which room each side of the wall faces, so the product can be placed on the
            // side that belongs to its own room.
            cMeshARoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshA);
            cMeshBRoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshB);
        }

        _3DGObj.name = _roomProDto.gUID + "_3D";
        // X and Z come from the point along the wall; the height is marginFloor divided by
        // exceptNum.
        _3DGObj.transform.localPosition = new Vector3(cVecPos.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, cVecPos.z);

        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
        // The winding of the room's points, together with the side the product belongs to, decides
        // which way it is pushed off the wall.
        bool isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_roomWall, cRoomDto));
        // Translate works in local space and moves 0.05 units: forward for side A with clockwise
        // points, back for side A with counter-clockwise points, and the reverse when the
        // product's room is not side A's room.
        if (cMeshARoom != null && cMeshARoom.gUID == _roomProDto.RoomDtoGuid && wallMeshA != null)
        {
            if (isclockwise)
            {
                _3DGObj.transform.Translate(Vector3.forward * 0.05f);
            }
            else
            {
                _3DGObj.transform.Translate(Vector3.back * 0.05f);
            }
        }
        else
        {
            if (isclockwise)
            {
                _3DGObj.transform.Translate(Vector3.back * 0.05f);
            }
            else
            {
                _3DGObj.transform.Translate(Vector3.forward * 0.05f);
            }
        }
        // Parented after the offset so the world position built above is kept.
        _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

        string[] originalSize = _roomProDto.originalSize.Split('_');
        string[] realSize = _roomProDto.realSize.Split('_');
        float scaleX = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
        float scaleY = 1;
        if (originalSize[2] != "0")
        {
            scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
        }
        // As in the other paths, a zero depth keeps the Z scale at 1.
        float scaleZ = 1;
        if (originalSize[1] != "0")
            scaleZ = float.Parse(realSize[1]) / float.Parse(originalSize[1]);

        // Unlike the other paths, category 7333 here receives the computed scale at the root
        // instead of unit scale.
        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
        {
            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
        }
        else
        {
            if (_roomProDto.categoryID == 7333)
            {
                _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
            else
            {
                _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
        }

        Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj,false);
        
        // Waits for the textures before mirroring and the final turn.
        yield return StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
        ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
        // The final yaw is the negated wall angle on side A and the negated angle plus 180 on the
        // other side; for a wall angle of 30 this gives -30 or -210, replacing any rotation set
        // earlier.
        if (cMeshARoom != null && cMeshARoom.gUID == _roomProDto.RoomDtoGuid && wallMeshA != null)
        {
            _3DGObj.transform.localEulerAngles = new Vector3(0, -ShareMethods.GetWallAngle(null, _roomWall.gUID), 0);
        }
        else
        {
            _3DGObj.transform.localEulerAngles = new Vector3(0, -(ShareMethods.GetWallAngle(null, _roomWall.gUID) + 180), 0);
        }
    }

    #endregion
}
