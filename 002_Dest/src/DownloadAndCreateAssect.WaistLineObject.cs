/*
 * CreateYaoXianGObj is a coroutine that builds or reuses one band GameObject and its zone
 * GameObject on a wall. It attaches FurnitureInfo3D data to both, builds their meshes, and then
 * colours them or starts texture downloads. A downloaded band texture goes to
 * DownLoadWallTextureCallBacks and a zone texture goes to setYaoXianFenQuTexture. That callback
 * sizes the zone from the house height minus the band's MarginFloor, capped by the next band above
 * on the same wall mesh, and then applies the UV offset, size and angle. After one frame the
 * coroutine refreshes the walls and top lines and, for a new band, rescales the zone mesh; both
 * methods then rebuild matching custom images.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System;


public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Either GameObject argument may be null, and a new object is then created for it. isNewCreate
    /// records whether the band was new. It decides whether entries are added to
    /// CHouse3D.FurnitureInfoList and whether the mesh and window/door refresh runs after the
    /// yield. isDownloadTex gates all colour and texture work.
    /// </summary>
    public IEnumerator CreateYaoXianGObj(RoomWallDto _wallDto, YaoXianDto yaoXianDto, Products proDto, GameObject yaoxianGObj,GameObject fenQuGObj,  bool isCreateAllWall, bool isDownloadTex)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj begin");
        bool isNewCreate = false;
        if (yaoxianGObj == null)
        {
            yaoxianGObj = new GameObject();
            isNewCreate = true;
        }
        yaoxianGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        // The band is named by its GUID because later lookups under yaoXianParent, such as
        // GetSubGameObjectBySubName for the band above, find it by that name.
        yaoxianGObj.name = yaoXianDto.GUID;
        FurnitureInfo3D productData = null;
        // An existing FurnitureInfo3D is reused, so rebuilding an object does not stack a second
        // component on it.
        if (yaoxianGObj.GetComponent<FurnitureInfo3D>() != null)
        {
            productData = yaoxianGObj.GetComponent<FurnitureInfo3D>();
        }
        else
        {
            productData = yaoxianGObj.AddComponent<FurnitureInfo3D>();
        }
        productData.myProGUID = yaoXianDto.GUID;
        productData.furniture = yaoxianGObj;
        productData.dtoParms = proDto;
        // The band stores a clone of the dto, while the zone keeps the shared reference. Edits
        // made through the zone's data therefore reach yaoXianDto, and edits through the band's
        // data do not.
        productData.yaoXianDto = yaoXianDto.Clone();
        // Only a freshly created band is registered; a reused object keeps whatever list entry it
        // already had.
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(productData);
        }
       
        yaoxianGObj.tag = "yaoxian";
        float offsetWallFront = 0.008f;
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(yaoXianDto.RoomGUID);
        bool isRefulshDingXian = false;
        bool isTwoYaoxian = false;
        float heightYaoXianOffset = 0.008f;
        GameObject heightYaoXianobj = null;
        // The loop adjusts the offsets once for each other live band on this wall. For example,
        // with no other band heightYaoXianOffset ends at 0.008 - 0.003 = 0.005 and the target is
        // this band. With one band above, it ends at 0.003 and the target is that band. With one
        // band below, it ends at 0.002 and the target is this band.
        if (_room != null)
        {
            // Deleted entries and this band itself are skipped, so isTwoYaoxian becomes true only
            // if another live band exists. With several bands, heightYaoXianobj keeps the choice
            // made by the last one in list order.
            List<YaoXianDto> _sameAYaoXianList = ShareMethods.ReturnCurWallYaoXianNum(null,_wallDto,_room.gUID);
            foreach (YaoXianDto _item in _sameAYaoXianList)
            {
                if (_item.DeleteStatus == 1)
                {
                    continue;
                }
                if (_item.GUID == yaoXianDto.GUID)
                {
                    continue;
                }
                isTwoYaoxian = true;
                if (_item.MarginFloor> yaoXianDto.MarginFloor)
                {
                    // This looks up the higher band by its GUID; it yields null if that object has
                    // not been built yet.
                    heightYaoXianobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _item.GUID);
                    offsetWallFront -= 0.003f;
                    heightYaoXianOffset -= 0.005f;
                }
                else
                {
                    heightYaoXianobj = yaoxianGObj; 
                    offsetWallFront += 0.003f;
                    heightYaoXianOffset -= 0.006f;
                }
            }
        }
        if (!isTwoYaoxian)
        {
            heightYaoXianOffset -= 0.003f;
            heightYaoXianobj = yaoxianGObj;
        }

        // The band mesh is built before any texture or colour is applied to it.
        CreateYaoXianOrFenQuMesh(yaoXianDto, yaoxianGObj, _wallDto, 0.001f,false);
        
        if (isDownloadTex)
        {
            if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.ProductTexURL != null && yaoXianDto.YaoXianTex.ProductTexURL != string.Empty && yaoXianDto.YaoXianTex.ProductTexURL.Length > 0)
            {
                // A URL that is already a key in downLoadWallTextureGObjs has been requested
                // before. The object joins that URL's list and gets the texture at once only if
                // textureAssetDic already holds it; otherwise it waits for the pending download.
                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                {
                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                    {
                        DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.YaoXianTex.ProductTexURL], yaoxianGObj, proDto, yaoXianDto.YaoXianTex.ProductTexURL);
                    }
                }
                else
                {
                    // The object is registered before the download starts, so the callback can
                    // find it under the URL.
                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, DownLoadWallTextureCallBacks, yaoxianGObj, proDto);
                }
            }
            else if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.TexColor != null && yaoXianDto.YaoXianTex.TexColor != string.Empty)
            {
                // TexColor holds three floats separated by underscores, for example "0.5_0.2_1"
                // gives Color(0.5, 0.2, 1). Fewer than three parts would throw here.
                string[] _ColorArray = yaoXianDto.YaoXianTex.TexColor.Split('_');
                yaoxianGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(_ColorArray[0]), float.Parse(_ColorArray[1]), float.Parse(_ColorArray[2]));
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj");
        if (fenQuGObj==null)
        {
            fenQuGObj = new GameObject();
        }
        fenQuGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        // The zone is named by WallTex.GUID. The lower-zone lookup below and the custom-image
        // matching at the end both find it by that name.
        fenQuGObj.name = yaoXianDto.WallTex.GUID;
        fenQuGObj.tag = "yaoxianfenqu";
        FurnitureInfo3D fenQuData = null;
        // When the band already existed, the zone's FurnitureInfo3D is reused. A zone created here
        // during a rebuild has none, so it gets a new one that is added to the list.
        if (isNewCreate)
        {
            fenQuData = fenQuGObj.AddComponent<FurnitureInfo3D>();
        }
        else
        {
            fenQuData = fenQuGObj.GetComponent<FurnitureInfo3D>();
            if (fenQuData == null)
            {
                fenQuData = fenQuGObj.AddComponent<FurnitureInfo3D>();
                CHouse3D.FurnitureInfoList.Add(fenQuData);
            }
        }
        fenQuData.myProGUID = yaoXianDto.WallTex.GUID;
        fenQuData.furniture = fenQuGObj;
        fenQuData.yaoXianDto = yaoXianDto;
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(fenQuData);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj Mesh");
        float fenQuOffsetWallFront = offsetWallFront - 0.001f;
        // The zone height runs from the band's MarginFloor up to the house height, capped below by
        // the gap to the next band above. For example, houseHeight 2.8, MarginFloor 900, exceptNum
        // 1000 and furnitureScale 1 give 1.9; a band at 2100 above caps it to 1.2.
        float currentFenquHeight = ShareMethods.currentProgramData.houseHeight - yaoXianDto.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale;
        // The mesh name is compared case-insensitively. Zones of bands lower on the same wall mesh
        // are rebuilt because their height is capped by the bands above them, which now include
        // this one.
        foreach (YaoXianDto _item in _wallDto.YaoXianList)
        {
            if (_item.DeleteStatus == 1)
            {
                continue;
            }
            if (yaoXianDto.WallMeshName.ToLower() == _item.WallMeshName.ToLower())
            {
                if (_item.GUID != yaoXianDto.GUID && _item.MarginFloor < yaoXianDto.MarginFloor)
                {
                    GameObject _oyaoxian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _item.WallTex.GUID);
                    if (_oyaoxian != null)
                    {
                        
                        CreateYaoXianOrFenQuMesh(_item, _oyaoxian, _wallDto, 0, true);
                        if (_item.WallTex.TexOffset != null && _item.WallTex.TexOffset.Length > 0)
                        {
                            // UV changes are passed as prefixed strings: "0_" for offset, "1_" for
                            // size and "2_" for angle. Offset and size are applied only when
                            // non-empty, and the angle is always applied.
                            ShareMethods.SetYaoxianUVMeshChange(_oyaoxian, "0_" + _item.WallTex.TexOffset);
                        }
                        if (_item.WallTex.TexSize != null && _item.WallTex.TexSize.Length > 0)
                        {
                            ShareMethods.SetYaoxianUVMeshChange(_oyaoxian, "1_" + _item.WallTex.TexSize);
                        }
                        ShareMethods.SetYaoxianUVMeshChange(_oyaoxian, "2_" + _item.WallTex.TexAngle);
                    }
                }
                if (_item.GUID != yaoXianDto.GUID && _item.MarginFloor > yaoXianDto.MarginFloor)
                {
                    currentFenquHeight = Mathf.Min(currentFenquHeight, (_item.MarginFloor - yaoXianDto.MarginFloor) / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale);
                }
            }
        }
        // The zone mesh for this band is built after the lower zones have been rebuilt.
        CreateYaoXianOrFenQuMesh(yaoXianDto, fenQuGObj, _wallDto, 0, true);
        bool isWallTex = false;
        if (isDownloadTex)
        {
            // A plain colour is used only for a non-empty colour that is not pure white and only
            // when ProductID is "0". Every other case falls through to the texture URL branch.
            if (yaoXianDto.WallTex.TexColor != null && yaoXianDto.WallTex.TexColor != string.Empty && yaoXianDto.WallTex.TexColor != "1.000000_1.000000_1.000000"&& yaoXianDto.WallTex.ProductID=="0")
            {
            string[] _ColorArray = yaoXianDto.WallTex.TexColor.Split('_');
            fenQuGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(_ColorArray[0]), float.Parse(_ColorArray[1]), float.Parse(_ColorArray[2]));
            }
            else
            if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductTexURL!=null&& yaoXianDto.WallTex.ProductTexURL!=string.Empty)
            {
              // The URL "default" passes a null texture. The callback then only resets the
              // material and copies the wall's texture scale, and isWallTex stays false.
              if(yaoXianDto.WallTex.ProductTexURL=="default")
                {
                    setYaoXianFenQuTexture(null,fenQuGObj, null, null);
                }
                else
                { 
                // The product is fetched by ProductID, because the texture callback reads
                // proLocal.ID to find the texture size and loading boxes.
                Products _pro = CSencesController.Instance.fnGetProducts(yaoXianDto.WallTex.ProductID);
                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                {
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                    {
                        setYaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.WallTex.ProductTexURL], fenQuGObj, _pro,_pro.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.WallTex.ProductTexURL, 0, null, 0, setYaoXianFenQuTexture, fenQuGObj, _pro);
                }
                // isWallTex is set only on the real-texture path. It later selects
                // AccordingLengWidthRefreshMesh instead of Refresh3DWallMesh.
                isWallTex = true;
            }
            }
        }
        // The coroutine waits one frame before the wall refresh and the top-line update.
        yield return 0;
        if (ShareMethods.is3D)
        {
            CHouse3D.cHouse3D.RefulshWall();
        }
        // This passes the offset and target object chosen by the band loop at the top of the
        // method.
        RefushDingXianOrTiJiaoXianWithCreateYaoXian(yaoXianDto.WallMeshName, _wallDto, heightYaoXianOffset, _room, heightYaoXianobj);

        if (isNewCreate)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate");
            if (isWallTex&&!isNewAndProgram)
            {
                // "a" is tested first, so a name containing both letters takes the A side's
                // TexSize. The wall side's TexSize overwrites the zone's own TexSize.
                if (yaoXianDto.WallMeshName.ToLower().Contains("a"))
                {
                    yaoXianDto.WallTex.TexSize = _wallDto.WallMeshATex.TexSize;

                }
                else if (yaoXianDto.WallMeshName.ToLower().Contains("b"))
                {
                    yaoXianDto.WallTex.TexSize = _wallDto.WallMeshBTex.TexSize;
                }
                // TexSize is two numbers separated by an underscore. For example, "800_600" passes
                // 800 and 600 together with the capped zone height.
                string[] _texscale = yaoXianDto.WallTex.TexSize.Split('_');
                ShareMethods.AccordingLengWidthRefreshMesh(fenQuGObj, (float)Convert.ToDouble(_texscale[0]), (float)Convert.ToDouble(_texscale[1]), currentFenquHeight);
            }
            else if (fenQuGObj != null && fenQuGObj.GetComponent<Renderer>() != null)
            {
                ShareMethods.Refresh3DWallMesh(fenQuGObj, fenQuGObj.GetComponent<Renderer>().material.mainTexture, currentFenquHeight, isNewAndProgram, proDto);
            }
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
        }
        // Custom images on this zone, matched by the zone name and not already at State 1, are
        // recreated in 3D.
        foreach (HouseUsedCustomImage _image in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (_image.State == 1)
                continue;
            if (_image.WallGUID == fenQuGObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_image, true));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj end");
    }

    /// <summary>
    /// This is the zone texture callback. texture is null on the "default" path, and only the
    /// non-null path reads proLocal.
    /// </summary>
    public void setYaoXianFenQuTexture(UnityEngine.Texture2D texture, GameObject fenquObj, Products proLocal,string downloadURL)
    {
        if (fenquObj == null || fenquObj.GetComponent<Renderer>() == null)
        {
            return;
        }
        // The shared default wall material is assigned and set to white, which clears any colour
        // set earlier.
        fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
        MeshFilter _filter = null;
        _filter = fenquObj.GetComponent<MeshFilter>();
        fenquObj.GetComponent<Renderer>().material.color = Color.white;
        // The dto is fetched again by GUID, so the current data is used rather than the
        // component's stored reference.
        YaoXianDto _yaoxian =ShareMethods.shareMethods.getYaoXianDtoByGUID(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        Vector3 _max = _filter.mesh.bounds.max;
        Vector3 _min = _filter.mesh.bounds.min;
        _max = new Vector3(_max.x, 0, _max.z);
        _min = new Vector3(_min.x, 0, _min.z);
        float _OyaoXianGObj_X = Vector3.Distance(_max, _min) * ShareMethods.exceptNum;
        float houseHeightToHuu = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
        float currentFenquHeight = (ShareMethods.currentProgramData.houseHeight - _yaoxian.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale) / ShareMethods.currentProgramData.houseHeight;
        
        if (texture != null)
        {
            if (!isNewAndProgram)
            {
                // Outside isNewAndProgram, custom images on this zone are set to State 1. The
                // image loops at the end of this method and of CreateYaoXianGObj then skip them.
                foreach (HouseUsedCustomImage _item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (_item.State == 1)
                        continue;
                    if (_item.WallGUID== _yaoxian.WallTex.GUID)
                    {
                        _item.State = 1;
                    }
                }
            }
            int _yaoxian_x = 0;
            int _yaoxian_y = 0;
            // The height is capped exactly as in CreateYaoXianGObj: from this band's margin up to
            // the lowest live band above it on the same wall mesh.
            float _yaoxian_height = ShareMethods.currentProgramData.houseHeight - _yaoxian.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale;
            RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_yaoxian.WallGUID);
            foreach (YaoXianDto _item in _wallDto.YaoXianList)
            {
                if (_item.DeleteStatus == 1)
                {
                    continue;
                }
                if (_yaoxian.WallMeshName.ToLower() == _item.WallMeshName.ToLower() && _item.GUID != _yaoxian.GUID && _item.MarginFloor > _yaoxian.MarginFloor)
                {
                    _yaoxian_height = Mathf.Min(_yaoxian_height, (_item.MarginFloor - _yaoxian.MarginFloor) / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale);
                }
            }
            
            double tmp_x = 0;
            double tmp_y = 0;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out tmp_x, out tmp_y);
            // The capped height is converted back to input units, for example 1.2 × 1000 × 1 =
            // 1200.
            ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(texture, (int)tmp_x, (int)tmp_y, (int)(_yaoxian_height * ShareMethods.exceptNum * ShareMethods.furnitureScale), out _yaoxian_x, out _yaoxian_y);
            // -10 works as a sentinel. If fnGetTextureWidthHeight writes a different value, the
            // product's stored size overrides the computed one.
            double texture_single_width = -10;
            double texture_single_height = -10;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out texture_single_width, out texture_single_height);
            if (texture_single_width != -10)
            {
                _yaoxian_x = (int)texture_single_width;
            }
            if (texture_single_height != -10)
            {
                _yaoxian_y = (int)texture_single_height;
            }
            fenquObj.GetComponent<Renderer>().material.mainTexture = texture;
            // The loop iterates over a copy, because it removes keys from waitingLoadDic. Every
            // loading box waiting on this product ID is destroyed and removed from all three
            // dictionaries.
            Dictionary<string, string> tmpWaitingLoadDic = new Dictionary<string, string>(waitingLoadDic);
            foreach (string _key in tmpWaitingLoadDic.Keys)
            {
                if (tmpWaitingLoadDic[_key]==proLocal.ID)
                {
                    if (_3DLoadingBoxDic.ContainsKey(_key))
                    {
                        GameObject _delObj = _3DLoadingBoxDic[_key];
                        Destroy(_delObj);
                        _3DLoadingBoxDic.Remove(_key);
                    }
                    if (waitingLoadDic.ContainsKey(_key))
                    {
                        waitingLoadDic.Remove(_key);
                    }
                    if (loadingBoxs.ContainsKey(_key))
                    {
                        loadingBoxs.Remove(_key);
                    }
                }
            }
           
            // This repeats the height cap in the same units as _yaoxian_height and passes the
            // result to Refresh3DWallMesh.
            float currentWallHeight = (float)ShareMethods.currentProgramData.houseHeight - (float)_yaoxian.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale;
            foreach (YaoXianDto _item in _wallDto.YaoXianList)
            {
                if (_item.DeleteStatus == 1)
                {
                    continue;
                }
                // Like the earlier height loop, this one skips its own entry. It uses only a band
                // whose margin lies above this band's margin.
                if (_yaoxian.WallMeshName.ToLower() == _item.WallMeshName.ToLower() && _item.GUID != _yaoxian.GUID && _item.MarginFloor > _yaoxian.MarginFloor)
                {
                    currentWallHeight = Mathf.Min(currentWallHeight, (float)_item.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale-(float)_yaoxian.MarginFloor / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale);
                }
            }
            if (fenquObj.GetComponent<Renderer>().material.mainTexture != null)
            {
                ShareMethods.Refresh3DWallMesh(fenquObj, fenquObj.GetComponent<Renderer>().material.mainTexture, currentWallHeight, isNewAndProgram, proLocal);
            }
            float _yaoxian_scale_x = 1;
            float _yaoxian_scale_y = 1;
            int input_length = (int)(_yaoxian_height * ShareMethods.exceptNum * ShareMethods.furnitureScale);
            ReturnCurrentWallScale(fenquObj.GetComponent<FurnitureInfo3D>().yaoXianDto.WallGUID, input_length, texture, proLocal.ID, out _yaoxian_scale_x, out _yaoxian_scale_y);
            // The zone's own UV offset, size and angle are applied after the mesh refresh, in the
            // same order as for the lower zones.
            if (_yaoxian.WallTex.TexOffset != null&&_yaoxian.WallTex.TexOffset.Length>0)
            {
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "0_"+_yaoxian.WallTex.TexOffset);
            }
            if (_yaoxian.WallTex.TexSize != null && _yaoxian.WallTex.TexSize.Length > 0)
            {
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "1_"+_yaoxian.WallTex.TexSize);
            }
            ShareMethods.SetYaoxianUVMeshChange(fenquObj, "2_"+_yaoxian.WallTex.TexAngle);
            // The load status is marked complete only in 3D mode and only when a product is
            // present.
            if (ShareMethods.is3D && proLocal != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        // This step runs even with a null texture. The zone copies the texture tiling of the
        // wall's WallMesh_A or WallMesh_B child, chosen by a case-sensitive check on the mesh
        // name.
        RoomWallDto _roomWallDto = ShareMethods.GetWallDataByGUID(_yaoxian.WallGUID);
        if (_roomWallDto != null)
        {
          GameObject _wallObj=  ShareMethods.GetWall3DGObj(_roomWallDto);
            if (_wallObj!=null)
            {
                if (_yaoxian.WallMeshName.Contains("a"))
                {
                    GameObject _tmpWallGObj = ShareMethods.GetSubGameObjectBySubName(_wallObj, "WallMesh_A");
                    fenquObj.GetComponent<Renderer>().material.mainTextureScale = _tmpWallGObj.GetComponent<Renderer>().material.mainTextureScale;
                }
                else if (_yaoxian.WallMeshName.Contains("b"))
                {
                    GameObject _tmpWallGObj = ShareMethods.GetSubGameObjectBySubName(_wallObj, "WallMesh_B");
                    fenquObj.GetComponent<Renderer>().material.mainTextureScale = _tmpWallGObj.GetComponent<Renderer>().material.mainTextureScale;
                }
            }
        }
        // Images set to State 1 above are skipped here, so only untouched images on this zone are
        // recreated.
        foreach (HouseUsedCustomImage _image in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (_image.State == 1)
                continue;
            if (_image.WallGUID == fenquObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_image, true));
            }
        }
    }
}
