/*
 * Applies catalogue products to objects hit in the house scene: it computes wallpaper tiling for a
 * wall, recolours wall and ceiling materials, replaces TiJiaoXian and DingXian trim on one side of
 * a wall, and builds a RoomProductDto for other products. The apply handlers first report through
 * fnDragProDontAdd whether the hit object can take the product. They then update the shared
 * program data held in ShareMethods, record an undo entry and start a loading step. Trim textures
 * pass through downLoadWallTextureGObjs, a map from URL to waiting objects.
 * DownloadTiJiaoXianAndDingXianTex fills that map and DownLoadWallTextureCallBacks drains it, so
 * several objects can share one download.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using BrareNia.Attachment;
using BrareNia;
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 下载壁纸模型

    /// <summary>
    /// Computes how many times a wallpaper texture repeats across a wall. xNum is the wall length
    /// (the distance between its two end points) times furnitureScale, divided by the texture width
    /// in millimetres. yNum is wallHeight divided by the texture height. For example, a 3500 wall
    /// with furnitureScale 1 and pWidth 700 gives xNum 5, and wallHeight 2800 with pHeight 700
    /// gives yNum 4. Both outputs are set to 1 before any lookup.
    /// </summary>
    public void ReturnCurrentWallScale(string wallName, int wallHeight, Texture2D cTex, string proID, out float xNum, out float yNum)
    {
        xNum = 1f;
        yNum = 1f;
        //获取墙的长度
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(wallName);
        RoomPointDto pointAA = null;
        RoomPointDto pointBB = null;
        ShareMethods.GetWallBeginAndEndPoint(curWall, out pointAA, out pointBB);

        // Stays 1 when the wall has no begin point, so xNum then becomes furnitureScale / pWidth
        // rather than a length-based repeat count.
        float wallWidth = 1f;//单位毫米
        if (pointAA != null)
        {
            wallWidth = Vector2.Distance(new Vector2((float)pointAA.x, (float)pointAA.y), new Vector2((float)pointBB.x, (float)pointBB.y));
        }

        double textureWidth = 0;
        double textureHeight = 0;
        // Reads the size recorded for this product ID. It is passed as ints, together with the
        // wall height, to the millimetre conversion below.
        CSencesController.Instance.fnGetTextureWidthHeight(proID, out textureWidth, out textureHeight);

        int pWidth = 1;
        int pHeight = 1;
        //根据图片获取当前贴图的长宽高
        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(cTex, (int)textureWidth, (int)textureHeight, wallHeight, out pWidth, out pHeight);
        // A zero size would divide by zero in the ratios below, so 700 is used as the fallback
        // width and height.
        if (pWidth == 0)
        {
            pWidth = 700;
        }
        if (pHeight == 0)
        {
            pHeight = 700;
        }

        xNum = wallWidth * ShareMethods.furnitureScale / pWidth;
        yNum = wallHeight / (float)pHeight;
    }

    /// <summary>
    /// Paints a wall a plain colour parsed from the product Name, read as three float components
    /// separated by underscores; for example "0.5_0.2_1" gives Color(0.5, 0.2, 1). The shared
    /// default wall material is assigned first and its texture cleared, so only the colour shows. A
    /// null obj or null product leaves the wall unchanged. float.Parse throws when a part is not a
    /// number.
    /// </summary>
    public void ChangeWallTextureColor(GameObject obj, Products proLocal)
    {
        if (obj == null)
            return;
        if (proLocal != null)
        {
            obj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
            obj.GetComponent<Renderer>().material.mainTexture = null;
            string[] namelist = proLocal.Name.Split('_');
            obj.GetComponent<Renderer>().material.color = new Color(float.Parse(namelist[0]), float.Parse(namelist[1]), float.Parse(namelist[2]));
        }
    }

    #endregion
    #region 下载地面贴图模型and 下载地板踢脚线模型


    /// <summary>
    /// Applies a product to a room's ceiling. Only hit objects whose name contains "Ceil" are
    /// accepted; any other hit is reported as not added. Product ID "0" means a plain colour taken
    /// from the Name. Any other ID stores the texture URL and starts CreateCellingLoadingBox.
    /// </summary>
    private void ModificationTianHuaBanData(Products proDto, GameObject curHitObj)
    {
        if (curHitObj == null || !(curHitObj).name.Contains("Ceil"))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationTianHuaBanData begin");
        // The room GUID is the hit name's text before the first underscore plus "_Ceil"; for
        // example, both "abc_Ceil" and "abc_Ceil_2" give "abc_Ceil".
        string bGGuid = (curHitObj).name.Split('_')[0] + "_Ceil";
        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(bGGuid);

        // The undo entry is registered with the room before any of its ceiling fields are changed
        // below.
        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddTianHuaBan, null, curRoom, null, null, null, null, null, null);

        if (proDto.ID == "0")//纯颜色
        {
            ChangeCeilingTextureColor(curHitObj, proDto);
            curRoom.ceilingTextureID = proDto.ID;
            curRoom.ceilingTextureColor = proDto.Name;
            if (curRoom.CeilingTex == null)
            {
                curRoom.CeilingTex = new MyTextureDto();
            }
            // Each colour change gives the ceiling texture a new GUID. This is the GUID the
            // custom-image loop below compares against.
            curRoom.CeilingTex.GUID = System.Guid.NewGuid() + string.Empty;
            curRoom.CeilingTex.ProductID = proDto.ID;
            curRoom.CeilingTex.TexColor = proDto.Name;
        }
        else//非纯颜色
        {
            // The texture branch keeps the existing CeilingTex GUID and replaces only its product
            // ID and URL. The texture itself is loaded in a coroutine.
            curRoom.CeilingTex.ProductID = proDto.ID;
            curRoom.CeilingTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            curRoom.ceilingTextureID = proDto.ID;
            curRoom.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;
            StartCoroutine(CreateCellingLoadingBox(curRoom, proDto));
        }
        // Marks custom images whose WallGUID equals the ceiling texture's current GUID with State
        // 1; entries already at 1 are skipped.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
                continue;
            if (item.WallGUID == curRoom.CeilingTex.GUID)
            {
                item.State = 1;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationTianHuaBanData end");
    }

    /// <summary>
    /// Uses the same three-part colour parsing as ChangeWallTextureColor. The difference is that
    /// each call assigns a new material built from the "Diffuse" shader instead of the shared wall
    /// default.
    /// </summary>
    public void ChangeCeilingTextureColor(GameObject obj, Products proLocal)
    {
        if (obj == null)
            return;
        if (proLocal != null)
        {
            obj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            string[] namelist = proLocal.Name.Split('_');
            obj.GetComponent<Renderer>().material.mainTexture = null;
            obj.GetComponent<Renderer>().material.color = new Color(float.Parse(namelist[0]), float.Parse(namelist[1]), float.Parse(namelist[2]));
        }
    }

    /// <summary>
    /// Applies a trim product to every object in DragProductToU3D's lastoverList when that list has
    /// entries, and otherwise only to the hit object. The same curHitPoint is passed for each
    /// object.
    /// </summary>
    private void CreateTiJiaoXianAndDingXianAllOrSingle(Products proDto, bool is3D, UnityEngine.GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateTiJiaoXianAndDingXianAllOrSingle count = "+ DragProductToU3D.dragProductToU3D.lastoverList.Count);
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            foreach (UnityEngine.GameObject curGobj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                CreateTiJiaoXianAndDingXianData(proDto, is3D, curGobj, curHitPoint);
            }
        }
        else
        {
            CreateTiJiaoXianAndDingXianData(proDto, is3D, curHitObj, curHitPoint);
        }
    }

    /// <summary>
    /// Replaces the TiJiaoXian or DingXian trim on one side of a wall. The wall comes from the hit
    /// object's parent name, and the side from "_a" or "_b" in the hit object's name. The existing
    /// trim for that side is destroyed, the product ID and height are stored on the wall for that
    /// side, and CHouse3D_DragObject builds a new trim object. Products of any other sort reach
    /// only the final coroutine, with a null object.
    /// </summary>
    private void CreateTiJiaoXianAndDingXianData(Products proDto, bool is3D, UnityEngine.GameObject curHitObj, Vector3 curHitPoint)
    {
        //墙脚线
        if (curHitObj == null || curHitObj.transform.parent == null)
        {
            // A hit object without a parent cannot be used here, because the wall GUID is read
            // from the parent's name.
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
        if (curWall == null || proDto == null)
            return;
        // The room holding this wall mesh supplies the room-wide trim heights and receives the
        // defaults below.
        RoomDto curRoom = ShareMethods.GetWallMeshInRoom(curWall, curHitObj);
        if (curRoom == null)
            return;

        GameObject gObj = null;
        string objNameIA = null;
        // The match ignores case, and "_a" is tested before "_b", so a name holding both is
        // treated as side A.
        if ((curHitObj).name.ToLower().Contains("_a"))
        {
            objNameIA = curWall.gUID + "_a";
        }
        else if ((curHitObj).name.ToLower().Contains("_b"))
        {
            objNameIA = curWall.gUID + "_b";
        }
        //删除墙踢脚线
        if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
        {
            // Searches for a child whose name contains "<wallGUID>_a" or "<wallGUID>_b" and
            // destroys only the first match. Destroy takes effect at the end of the frame, so the
            // new trim built below briefly coexists with it.
            for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                    continue;
                GameObject tempObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                if (tempObj != null && tempObj.name.ToLower().Contains(objNameIA.ToLower()))
                {
                    GameObject.Destroy(tempObj);
                    break;
                }
            }
        }
        //删除顶角线
        else if (proDto.proSort == ProduceSortList.defaultDingXian)
        {
            for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                    continue;
                GameObject tempObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                if (tempObj != null && tempObj.name.ToLower().Contains(objNameIA.ToLower()))
                {
                    GameObject.Destroy(tempObj);
                    break;
                }
            }
        }

        if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
        {
            // Room-wide TiJiaoXian height. When the room has none yet, 10 is used and written back
            // to the room, so later walls in the same room reuse it; a positive room value is kept
            // as is.
            int tempHeight = 10;
            if (curRoom.tiJiaoXianHeight > 0)
            {
                tempHeight = curRoom.tiJiaoXianHeight;
            }
            else
            {
                curRoom.tiJiaoXianHeight = tempHeight;
            }
            if ((curHitObj).name.ToLower().Contains("_a"))
            {
                curWall.WallMeshATiJiaoXianID = proDto.ID;
                curWall.WallMeshATiJiaoXianHeight = tempHeight;
            }
            else if ((curHitObj).name.ToLower().Contains("_b"))
            {
                curWall.WallMeshBTiJiaoXianID = proDto.ID;
                curWall.WallMeshBTiJiaoXianHeight = tempHeight;
            }
            // Fills gObj with the created trim object, which then receives the downloaded texture.
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(curWall, objNameIA, curHitObj, proDto, tempHeight, out gObj, true);
        }
        else if (proDto.proSort == ProduceSortList.defaultDingXian)
        {
            // Uses the same rule as the TiJiaoXian height, applied to the room's dingXianheight.
            int tempHeight = 10;
            if (curRoom.dingXianheight > 0)
            {
                tempHeight = curRoom.dingXianheight;
            }
            else
            {
                curRoom.dingXianheight = tempHeight;
            }
            if ((curHitObj).name.ToLower().Contains("_a"))
            {
                curWall.WallMeshADingXianID = proDto.ID;
                curWall.WallMeshADingXianHeight = tempHeight;
            }
            else if ((curHitObj).name.ToLower().Contains("_b"))
            {
                curWall.WallMeshBDingXianID = proDto.ID;
                curWall.WallMeshBDingXianHeight = tempHeight;
            }
            CHouse3D_DragObject.current.CreateDingXianGObj(curWall, objNameIA, curHitObj, proDto, tempHeight, out gObj, true);
        }
        // Started for every product that gets this far. gObj is still null for sorts other than
        // the two trim sorts.
        StartCoroutine(DownloadTiJiaoXianAndDingXianTex(proDto, gObj));
    }

    /// <summary>
    /// Registers the object as waiting on the product's texture URL, then either applies an already
    /// cached texture or starts one download. URLs that are null or at most 5 characters long are
    /// ignored. If the URL is already a key in downLoadWallTextureGObjs, no second request is made:
    /// the object waits for the earlier callback, unless textureAssetDic already holds the texture,
    /// in which case the callback runs at once. All work happens before the single yield.
    /// </summary>
    public System.Collections.IEnumerator DownloadTiJiaoXianAndDingXianTex(Products proDto, GameObject _createGObj)
    {
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
        {
            if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], _createGObj, proDto, proDto.FloorTexturedownloadURL);
                }
            }
            else
            {
                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, DownLoadWallTextureCallBacks, _createGObj, proDto);
            }
        }
        yield return 0;
    }
    /// <summary>
    /// Appends the object to the waiting list for the URL, creating the list on first use. Null
    /// objects and duplicates are stored as given.
    /// </summary>
    private void addDownloadWallTextureGobj(string downloadURL, GameObject gObj)
    {
        if (downLoadWallTextureGObjs.ContainsKey(downloadURL))
        {
            List<GameObject> lists = downLoadWallTextureGObjs[downloadURL];
            lists.Add(gObj);
        }
        else
        {
            List<GameObject> lists = new List<GameObject>();
            lists.Add(gObj);
            downLoadWallTextureGObjs.Add(downloadURL, lists);
        }
    }
    
    /// <summary>
    /// Applies a downloaded texture to every object waiting on downloadURL, then removes each
    /// handled object from the list; the URL key stays in the map. Null entries are skipped and
    /// remain in the list. A null texture still removes the waiting objects, but leaves them
    /// unchanged. For the defaultYaoXian sort, the texture scale is also adjusted in x.
    /// </summary>
    public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        if (downloadURL != null && downLoadWallTextureGObjs.ContainsKey(downloadURL))
        {
            List<GameObject> lists = downLoadWallTextureGObjs[downloadURL];
            if (lists != null)
            {
                // Iterates over a copy, because entries are removed from the original list inside
                // the loop and changing a List while enumerating it throws.
                List<GameObject> tempLists = new List<GameObject>(lists);
                foreach (GameObject curGobj in tempLists)
                {
                    if (curGobj == null)
                        continue;
                    if (texture != null)
                    {
                        if (curGobj.GetComponent<Renderer>() != null && curGobj.GetComponent<Renderer>().material != null)
                        {
                            curGobj.GetComponent<Renderer>().material.mainTexture = texture;
                        }
                        if (ShareMethods.is3D && proLocal != null)
                        {
                            // In 3D, marks the product's load status complete; this runs once for
                            // each object that was textured.
                            CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }

                    if (proLocal != null && proLocal.proSort == ProduceSortList.defaultYaoXian)
                    {
                        if (texture != null)
                        {
                            int tex_width = texture.width;
                            int tex_height = texture.height;
                            double textureWidth = -10;
                            double textureHeight = -10;
                            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out textureWidth, out textureHeight);
                            // Ratio of the image aspect to the recorded product aspect. For
                            // example, a 1024x256 image (aspect 4) with a recorded 2000x1000 size
                            // (aspect 2) gives xy_num 2, so the texture repeats twice along x. If
                            // the lookup leaves both -10 defaults, the recorded aspect is 1.
                            float xy_num = (float)tex_width / (float)tex_height / ((float)textureWidth / (float)textureHeight);
                            if (curGobj.GetComponent<Renderer>() != null && curGobj.GetComponent<Renderer>().material != null)
                            {
                                curGobj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(xy_num, 1);
                            }
                        }
                    }
                    lists.Remove(curGobj);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Builds a RoomProductDto for a product applied to a hit object. It adds the DTO to the
    /// program's product list, to a room and to the undo history, then starts its scene object.
    /// Height above the floor and angle depend on whether the hit is a wall, a ceiling or another
    /// surface. Sizes come from the product model, a beam or floor-mark specification, or a price
    /// option.
    /// </summary>
    private void CreateProductData(Products proDto, bool is3D, UnityEngine.GameObject curHitObj, Vector3 curHitPoint)
    {
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);

        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData begin");
        RoomProductDto curproductDto = new RoomProductDto();
        // A defaultLiang product on a beam, or a defaultZhuZi product on a floor mark, reuses the
        // first part of the parent's name as its GUID, so the product takes over that
        // placeholder's identity.
        if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
        {
            curproductDto.gUID = curHitObj.transform.parent.name.Split('_')[0];
        }
        else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
        {
            curproductDto.gUID = curHitObj.transform.parent.name.Split('_')[0];
        }
        else
        {
            curproductDto.gUID = System.Guid.NewGuid().ToString();
        }
        curproductDto.productID = proDto.ID;
        curproductDto.isUserCreate = proDto.CanUseIn3D;
        curproductDto.productPriceID = proDto.DefaultPriceID + string.Empty;
        curproductDto.categoryID = proDto.CategoryID;
        curproductDto.price = proDto.DefaultFinallyPrice;
        if (proDto.proSort == ProduceSortList.defaultShiPinID)
        {
            ShareMethods.shareMethods._2DModifyPro.Add(curproductDto.gUID);
        }
        // Wall products store the wall GUID, the angle anglefromLine gives for the wall's two end
        // points, and the hit height scaled by exceptNum. A defaultZaoXinQiang product is placed
        // at 0 instead.
        if (curHitObj.transform.parent != null && curHitObj.transform.parent.CompareTag("WallParent"))//墙面物件
        {
            checkPointWallProList.Add(curproductDto.gUID);
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag WallParent");
            curproductDto.wallGUID = curHitObj.transform.parent.name;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(curproductDto.wallGUID);
            RoomPointDto AA = null;
            RoomPointDto BB = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out AA, out BB);
            // The angle stays 0 when either wall end point is missing.
            curproductDto.angle = 0f;
            if (AA != null && BB != null)
            {
                Vector2 end = new Vector2((float)AA.x, (float)AA.y);
                Vector2 start = new Vector2((float)BB.x, (float)BB.y);
                float curAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(end, start);
                curproductDto.angle = curAngle;
            }
            if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
            {
                curproductDto.marginFloor = 0;
            }
            else
            {
                curproductDto.marginFloor = curHitPoint.y * ShareMethods.exceptNum;
            }
        }
        else if (curHitObj.transform.CompareTag("Celling") || curHitObj.transform.CompareTag("CeilingPartitionFloor"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj.transform.parent tag Celling");
            curproductDto.marginFloor = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
        }
        else
        {
            curproductDto.marginFloor = 0;
            curproductDto.angle = 0;
        }
        Vector3 curCoor = Vector3.zero;
        if (is3D)
        {
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                // A Vector2 assigned to a Vector3 leaves z at 0. Here x and y hold the placeholder
                // parent's local x and z, scaled by exceptNum.
                curCoor = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum, curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
                BeamData beam = curHitObj.GetComponent<BeamData>();
                if (beam != null && beam.myBeam != null)
                {
                    curproductDto.marginFloor = beam.myBeam.Position.y;
                }
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                curCoor = new Vector2(curHitObj.transform.parent.localPosition.x * ShareMethods.exceptNum, curHitObj.transform.parent.localPosition.z * ShareMethods.exceptNum);
            }
            else
            {
                curCoor = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
        }
        else
        {
            // In 2D, the helper _tempGobj is put under houseParent and moved to the hit point,
            // only so that the hit point can be read back as house-local x and y.
            _tempGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            _tempGobj.transform.localScale = new Vector3(1f, 1f, 1f);
            _tempGobj.transform.position = curHitPoint;
            curCoor = new Vector2(_tempGobj.transform.localPosition.x, _tempGobj.transform.localPosition.y);
        }
        // Stored as "x_y"; for example, curCoor (1200, 3400, 0) becomes "1200_3400".
        curproductDto.coordinate = curCoor.x + "_" + curCoor.y;
        curproductDto.DeleteStatus = 0;
        curproductDto.FlipStatus = "00";

        // Sizes defaultPinHua products from one of three sources. When the first model has no
        // length, weight or height, the first makeup entry is used. When the model has sizes,
        // those sizes are used. When there are no models, the default price option is used.
        // marginFloor is then forced to 1, overriding the wall or ceiling value set above.
        if (proDto.proSort == ProduceSortList.defaultPinHua)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort == ProduceSortList.defaultPinHua");
            double tempwidth = 0;
            double tempHeigh = 0;
            string texURL = string.Empty;
            if (proDto.ModelList.Count > 0)
            {
                ProductModels temp2D = proDto.ModelList[0];
                if (temp2D.Length <= 0 && temp2D.Weight <= 0 && temp2D.Height <= 0)
                {
                    if (temp2D.ModelMakeUPList[0].ID != null)//根据价格组来取 暂时默认为1
                    {
                        ProductModelTextures modelTextures2D = temp2D.ModelMakeUPList[0];
                        // Image sizes are divided by 365.714291942363, then scaled by exceptNum
                        // and furnitureScale, with 0 as the third size; for example, a Width of
                        // 731.428583884726 gives tempwidth 2.
                        tempwidth = modelTextures2D.Width / 365.714291942363;
                        tempHeigh = modelTextures2D.Height / 365.714291942363;
                        texURL = modelTextures2D.ImageU3DUrl;
                        curproductDto.realSize = tempwidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + tempHeigh * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                        curproductDto.originalSize = tempwidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + tempHeigh * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                        curproductDto.ProductDtoTextureURL = texURL;
                        if (temp2D.ID != null)
                        {
                            curproductDto.ModelID = temp2D.ID + string.Empty;
                        }
                        if (modelTextures2D.ID != null)
                        {
                            curproductDto.MakeupID = modelTextures2D.ID + string.Empty;
                        }

                        // In this branch PriceOptionDetailID takes the same value as MakeupID.
                        curproductDto.PriceOptionDetailID = curproductDto.MakeupID;
                    }
                }
                else
                {
                    curproductDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                    curproductDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                    if (proDto.ModelList[0].ID != null)
                    {
                        curproductDto.ModelID = proDto.ModelList[0].ID + string.Empty;
                    }
                    if (proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                    {
                        curproductDto.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID + string.Empty;
                    }
                }
            }
            else
            {
                // Without models, the size, image URL and price option IDs come from the product's
                // default price option. If no default is found, they stay unset.
                List<ProductPriceOptionDetails> options = CSencesController.Instance.fnGetPinHuaPriceOptions(proDto.ID);
                ProductPriceOptionDetails defaultOption = CSencesController.Instance.fnGetPinHuaDefaultPriceOption(options);
                if (defaultOption != null)
                {
                    tempwidth = defaultOption.Width / 365.714291942363;
                    tempHeigh = defaultOption.Height / 365.714291942363;
                    texURL = defaultOption.ImageU3DUrl;
                    curproductDto.realSize = tempwidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + tempHeigh * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                    curproductDto.originalSize = tempwidth * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_" + tempHeigh * ShareMethods.exceptNum * ShareMethods.furnitureScale + "_0";
                    curproductDto.ProductDtoTextureURL = texURL;
                    curproductDto.PriceOptionalDetailGUID = defaultOption.GUID;
                    curproductDto.PriceOptionDetailID = defaultOption.ID + string.Empty;
                }
            }
            curproductDto.marginFloor = 1;
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData proDto.proSort != ProduceSortList.defaultPinHua");
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                // Beam and floor-mark placeholders supply their own specification sizes,
                // multiplied by 10, as length_width_height. The cast to Specification2 provides
                // the length and width.
                if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
                {
                    BeamData beam = curHitObj.GetComponent<BeamData>();
                    if (beam != null && beam.myBeam != null)
                    {
                        curproductDto.realSize = ((Specification2)beam.myBeam.Specification).Length * 10 + "_" + ((Specification2)beam.myBeam.Specification).Width * 10 + "_" + beam.myBeam.Specification.Height * 10;
                    }
                }
                else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
                {
                    RoomFloorMark mark = curHitObj.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                    if (mark != null)
                    {
                        curproductDto.realSize = ((Specification2)mark.Specification).Length * 10 + "_" + ((Specification2)mark.Specification).Width * 10 + "_" + mark.Specification.Height * 10;
                    }
                }
                else
                {
                    // The default size is the first model's product sizes; for example,
                    // ProductLength 1800, ProductWeight 900 and ProductHeight 750 give
                    // "1800_900_750".
                    curproductDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                    // When isZhiNengBaiFang is set, two category names get sizes fitted to the
                    // room. For the first category, RoomType 100 gives chuangL*10 by 1600 by 10,
                    // and 101 gives shafaL*10 by 2000 by 10; chuangL 180 yields "1800_1600_10".
                    // For the second category, RoomType 100 or 101 uses chuanghuL*10 as the length
                    // and keeps the model's other two sizes.
                    if (IntelligenceIsPut.current.isZhiNengBaiFang)
                    {
                        if (proDto.categoryName == "地毯/地垫")
                        {
                            if (ShareMethods.currentProgramData.RoomType == 100)
                            {
                                curproductDto.realSize = (IntelligenceIsPut.current.chuangL) * 10f + "_" + (1600) + "_" + (10);
                            }
                            else if (ShareMethods.currentProgramData.RoomType == 101)
                            {
                                curproductDto.realSize = (IntelligenceIsPut.current.shafaL) * 10f + "_" + (2000) + "_" + (10);
                            }
                        }
                        else if (proDto.categoryName == "窗帘")
                        {
                            if (ShareMethods.currentProgramData.RoomType == 101 || ShareMethods.currentProgramData.RoomType == 100)
                            {
                                curproductDto.realSize = IntelligenceIsPut.current.chuanghuL * 10f + "_" + (proDto.ModelList[0].ProductWeight) + "_" + (proDto.ModelList[0].ProductHeight);
                            }
                        }
                    }
                }
                // originalSize always records the unmodified model sizes, even when realSize was
                // replaced above.
                curproductDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                if (proDto.ModelList[0].ID != null)
                {
                    curproductDto.ModelID = proDto.ModelList[0].ID + string.Empty;
                }
                if (proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    curproductDto.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID + string.Empty;
                }
            }
        }
        // In 3D, a product placed on a ceiling partition is sized to that partition. Length is the
        // x distance between points 0 and 1, and width is the y distance between points 2 and 1,
        // both scaled by exceptNum and furnitureScale; the height is the model height. The
        // partition then records the product GUID.
        if (is3D && curHitObj.CompareTag("CeilingPartitionFloor"))//天花板分层
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateProductData curHitObj tag CeilingPartitionFloor");
            RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // With only one room, that room is used regardless of the clicked room GUID.
            if (ShareMethods.currentProgramData.RoomList.Count == 1)
            {
                curRoomDto = ShareMethods.currentProgramData.RoomList[0];
            }
            CeilingPartitionDto curPartDto = null;
            foreach (var item in curRoomDto.CeilingPartitionList)
            {
                if (item.GUID == curHitObj.name)
                {
                    curPartDto = item;
                    break;
                }
            }
            if (curPartDto != null)
            {
                float roomLength = Mathf.Abs((float)(curPartDto.CeilingPartitionPointList[0].x - curPartDto.CeilingPartitionPointList[1].x)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                float roomWidth = Mathf.Abs((float)(curPartDto.CeilingPartitionPointList[2].y - curPartDto.CeilingPartitionPointList[1].y)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                curproductDto.realSize = roomLength + "_" + roomWidth + "_" + proDto.ModelList[0].Height;
                curPartDto.productGUID = curproductDto.gUID;
            }
        }
        ShareMethods.currentProgramData.RoomProductDtoList.Add(curproductDto);
        // In 3D with CurUsePort 1, the product joins the clicked room. Otherwise the first
        // non-deleted room for which TriangleInPolygonOuter returns false on the coordinate takes
        // it. No room is assigned if none matches.
        if (is3D && ShareMethods.currentProgramData.CurUsePort == 1)
        {
            RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (!curRoom.RoomProductDtoGUIDList.Contains(curproductDto.gUID))
            {
                curRoom.RoomProductDtoGUIDList.Add(curproductDto.gUID);
            }
            curproductDto.RoomDtoGuid = curRoom.gUID;
        }
        else
        {
            foreach (var room in ShareMethods.currentProgramData.RoomList)//判断属于哪个房间
            {
                if (room == null || room.DeleteStatus == 1)
                    continue;
                Vector2 tempV2 = new Vector2(curCoor.x, curCoor.y);
                bool curIS = ShareMethods.TriangleInPolygonOuter(room.WallGUIDList, tempV2);
                if (curIS == false)
                {
                    curproductDto.RoomDtoGuid = room.gUID;
                    if (!room.RoomProductDtoGUIDList.Contains(curproductDto.gUID))
                    {
                        room.RoomProductDtoGUIDList.Add(curproductDto.gUID);
                    }
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData end");
        // Beam and floor-mark placeholders are destroyed only in 3D, after the data needed from
        // them has been copied above.
        if (is3D)
        {
            if (curHitObj.CompareTag("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang)
            {
                Destroy(curHitObj.transform.parent.gameObject);
            }
            else if (curHitObj.CompareTag("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi)
            {
                Destroy(curHitObj.transform.parent.gameObject);
            }
            StartCoroutine(CreateProLoadingBox(curproductDto, proDto));
        }
        else
        {
            CreateProLoadingBoxIn2D(curproductDto, proDto, false);
        }
        // The undo entry goes to the 3D or 2D history, matching the view the product was added in.
        if (is3D)
        {
            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddFurniture, null, null, curproductDto, null, null, null, null, null);
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, curproductDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
    }
}
