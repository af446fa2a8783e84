/*
 * Sizes and places the 2D plan sprites and colliders for windows and doors, reacts when a product
 * download finishes, and deletes whatever the current selection key points to.
 * Set2DPlanDoorWindowHoleTopImage picks a prefab and a layout from the product category, and
 * creates the instance under GlobalObject.houseAnchor when none is passed in. downloadAssetEnd
 * either tears down the bookkeeping for a failed download or hands the product to a creation or
 * texture routine chosen by proSort. DeleteLoadingBox flags data records as deleted and destroys
 * loading boxes. Both of the last two share the same waitingLoadDic, _2DLoadingBoxDic,
 * _3DLoadingBoxDic and loadingBoxs tables, keyed by GUID strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 变量

    #endregion

    #region Func： 通过下载数据创建createGameobject/墙体孔洞

    /// <summary>
    /// Returns the passed object, or a new child of GlobalObject.houseAnchor built from the prefab
    /// for the category, after fitting its sprites and BoxCollider. All sizes are int values
    /// divided by 10 with truncating integer division, so length 1505 gives a sprite width of 150.
    /// Categories 6020/7325, 7320, 7342, 7305 and 7310 each have their own branch, and any other
    /// category falls through to the TuiLaMenObj layout. A passed-in object is reused as is, with
    /// no check that it came from the prefab of this branch.
    /// </summary>
    public GameObject Set2DPlanDoorWindowHoleTopImage(GameObject ActualObj, Products d3pDto, int length, int width)
    {
        #region 设置阳台窗

        // Both category IDs share this branch and the ChuangHuObj prefab.
        if (d3pDto.CategoryID == 6020 || d3pDto.CategoryID == 7325)
        {
            if (ActualObj == null)
            {
                // A new instance is made only when the caller has none to reuse, so repeated calls
                // resize the existing object in place.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.ChuangHuObj);
            }
            UISprite winSprite = ActualObj.GetComponentInChildren<UISprite>();

            if (winSprite != null)
            {
                // Only the width follows length here. The height is changed only in the
                // ProviderVersion 2 block below, and otherwise keeps the prefab's value.
                winSprite.width = length / 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                // The collider is added once and then resized on every call, so a reused object
                // never gets a second BoxCollider.
                ActualObj.AddComponent<BoxCollider>();
            }
            // The collider is 5 units wider and taller than the sprite. For example, length 1500
            // and width 240 give size (155, 29, -10).
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, width / 10 + 5, -10f);

            // Only when ProviderVersion is 2 is the named child moved back to local origin and the
            // sprite height set from width. For example, width 240 gives height 24.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                // The child is looked up by name, and the result is used without a null check, so
                // the prefab must contain a child with this name.
                GameObject winMenBan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "ChuangHu");
                winMenBan.transform.localPosition = new Vector3(0, 0, 0);
                if (winSprite != null)
                {
                    winSprite.height = width / 10;
                }
            }
        }

        #endregion

        #region 设置落地窗

        else if (d3pDto.CategoryID == 7320)
        {
            if (ActualObj == null)
            {
                // The same sizing as the first window branch, built from the LuoDiChuangObj
                // prefab.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.LuoDiChuangObj);
            }
            UISprite winSprite = ActualObj.GetComponentInChildren<UISprite>();
            if (winSprite != null)
            {
                winSprite.width = length / 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            // The collider is padded by 5 as above. For example, length 2000 and width 200 give
            // (205, 25, -10).
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, width / 10 + 5, -10f);


            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                GameObject winMenBan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "LuoDiChuang");
                winMenBan.transform.localPosition = new Vector3(0, 0, 0);

                if (winSprite != null)
                {
                    winSprite.height = width / 10;
                }
            }

        }

        #endregion

        #region 飘窗
        else if (d3pDto.CategoryID == 7342)
        {
            if (ActualObj == null)
            {
                // The same sizing again, built from the PiaoChuangObj prefab.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.PiaoChuangObj);
            }
            UISprite winSprite = ActualObj.GetComponentInChildren<UISprite>();

            if (winSprite != null)
            {
                winSprite.width = length / 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, width / 10 + 5, -10f);
            // Only this window branch also moves the collider center forward to z 10.
            ActualObj.GetComponent<BoxCollider>().center = new Vector3(0, 0, 10f);

            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                GameObject winMenBan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "PiaoChuang");
                winMenBan.transform.localPosition = new Vector3(0, 0, 0);
                if (winSprite != null)
                {
                    winSprite.height = width / 10;
                }
            }

        }


        #endregion

        #region 设置单开门

        else if (d3pDto.CategoryID == 7305)
        {
            if (ActualObj == null)
            {
                // Single-leaf door branch. Unlike the window branches, it reads three named
                // children and sizes each one separately.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.DanKaiMenObj);
            }
            GameObject menban = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenBan");
            GameObject menkuang = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenKuang");
            // All three children are used without null checks, so the prefab must provide MenBan,
            // MenKuang and Men.
            GameObject door = ShareMethods.GetSubGameObjectBySubName(ActualObj, "Men");

            UISprite menBanSprite = menban.GetComponent<UISprite>();
            UISprite menKuangSprite = menkuang.GetComponent<UISprite>();
            UISprite doorSprite = door.GetComponent<UISprite>();

            // For length 900, the leaf is 90 tall and 18 wide, and the other sprites below get:
            // frame 98 wide by 99 tall (90 + 900/100), door width 90.
            menBanSprite.height = length / 10;
            //设置唯一显示的门板厚度=门的长度/50
            menBanSprite.width = length / 50;

            menKuangSprite.width = length / 10 + 8;
            menKuangSprite.height = length / 10 + length / 100;
            doorSprite.width = length / 10;
            // The door sprite height is half of width/10. For example, width 240 gives 12, though
            // the non-version-2 path below overrides it to 10.
            doorSprite.height = width / 10 / 2;
            //设置门板中点在右侧：门板重点左移：门=门的长度/2
            menban.transform.localPosition = new Vector3(-length / 10 / 2, 0f, 0f);

            // In version 2 the frame is shifted down by half the scaled width (width 240 gives y
            // -12). Otherwise it uses a fixed -5 offset and a fixed door height.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                menkuang.transform.localPosition = new Vector3(0f, -width / 10 / 2, 0f);
            }
            else
            {
                menkuang.transform.localPosition = new Vector3(0f, -5f, 0f);
                doorSprite.height = 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            // With length 900 this gives a size of (110, 100 + doorWinBoxFixNum, 1) and a center
            // of (0, 45, -10). The center is raised by half the leaf height so the box covers the
            // leaf's swing area.
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 20, length / 10 + 10 + doorWinBoxFixNum, 1);
            ActualObj.GetComponent<BoxCollider>().center = new Vector3(0f, length / 10 / 2, -10f);

            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                // In version 2 the size is reassigned with 20 extra units of height. The center
                // set above is kept.
                ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 20, length / 10 + 10 + 20 + doorWinBoxFixNum, 1);
            }

        }

        #endregion

        #region 设置双开门

        else if (d3pDto.CategoryID == 7310)
        {
            if (ActualObj == null)
            {
                // Double-leaf door branch, with two leaves that are each half the size of the
                // single leaf.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.ShuangKaiMenObj);
            }
            GameObject lmenban = ShareMethods.GetSubGameObjectBySubName(ActualObj, "LeftMenBan");
            GameObject rmenban = ShareMethods.GetSubGameObjectBySubName(ActualObj, "RightMenBan");
            GameObject menkuang = ShareMethods.GetSubGameObjectBySubName(ActualObj, "MenKuang");
            GameObject door = ShareMethods.GetSubGameObjectBySubName(ActualObj, "Men");

            UISprite doorSprite = door.GetComponent<UISprite>();

            UISprite l_menBanSprite = lmenban.GetComponent<UISprite>();
            UISprite r_menBanSprite = rmenban.GetComponent<UISprite>();
            UISprite menKuangSprite = menkuang.GetComponent<UISprite>();

            menKuangSprite.width = length / 10 + 8;
            // The frame height is half the scaled length plus length/100. For example, length 1200
            // gives 60 + 12 = 72.
            menKuangSprite.height = length / 10 / 2 + length / 100;
            doorSprite.width = length / 10;
            doorSprite.height = width / 10 / 2;

            l_menBanSprite.height = length / 10 / 2;
            // Each leaf is length/10/2 tall and length/50/2 wide. For example, length 1200 gives
            // 60 by 12.
            l_menBanSprite.width = length / 50 / 2;
            r_menBanSprite.height = length / 10 / 2;
            r_menBanSprite.width = length / 50 / 2;

            //设置门板中点在左右：门板重点左移：门=门的长度/2
            lmenban.transform.localPosition = new Vector3(-length / 10 / 2, 0f, 0f);
            // The leaves sit mirrored at plus and minus half the scaled length. For example,
            // length 1200 places them at x -60 and +60.
            rmenban.transform.localPosition = new Vector3(+length / 10 / 2, 0f, 0f);

            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                menkuang.transform.localPosition = new Vector3(0f, -width / 10 / 2, 0f);
            }
            else
            {
                menkuang.transform.localPosition = new Vector3(0f, -5f, 0f);
                doorSprite.height = 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            // With length 1200 this gives a size of (140, 70 + doorWinBoxFixNum, 1) and a center y
            // of 30, which is half the leaf height.
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 20, length / 10 / 2 + 10 + doorWinBoxFixNum, 1f);
            ActualObj.GetComponent<BoxCollider>().center = new Vector3(0f, length / 10 / 2 / 2, -10f);

            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                // As in the single door, version 2 only adds 20 to the collider height.
                ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 20, length / 10 / 2 + 10 + 20 + doorWinBoxFixNum, 1f);
            }

        }

        #endregion

        else
        {
            #region 设置推拉门

            if (ActualObj == null)
            {
                // The fallback for every unmatched category, built from the TuiLaMenObj prefab and
                // sized like the window branches.
                ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.TuiLaMenObj);
            }
            UISprite winSprite = ActualObj.GetComponentInChildren<UISprite>();
            if (winSprite != null)
            {
                winSprite.width = length / 10;
            }

            if (ActualObj.GetComponent<BoxCollider>() == null)
            {
                ActualObj.AddComponent<BoxCollider>();
            }
            ActualObj.GetComponent<BoxCollider>().size = new Vector3(length / 10 + 5, width / 10 + 5, -10f);

            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                GameObject doorMenBan = ShareMethods.GetSubGameObjectBySubName(ActualObj, "TuiLaMen");
                // This is the only branch that tolerates a missing named child.
                if (doorMenBan != null)
                {
                    doorMenBan.transform.localPosition = new Vector3(0, 0, 0);
                }
                if (winSprite != null)
                {
                    winSprite.height = width / 10;
                }
            }


            #endregion
        }
        // This is the same object that was passed in, or the newly created one, so callers can
        // store it for later resizing.
        return ActualObj;
    }

    /// <summary>
    /// Called when a product download ends. waitingGUID is the key that the pending-download and
    /// loading-box tables were filled with. On error every trace of the pending item is removed. On
    /// success the product ID is recorded first, then one creation routine is chosen.
    /// </summary>
    void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("downloadAssetEnd");
        if (isError == true)
        {
            CSencesController.Instance.fnAlertMessage("ProDownloadError");
            //下载出错，清楚等待下载用例  2016.03.21：清理该下载产品所属KEY
            Dictionary<string, string> copyDic = new Dictionary<string, string>(waitingLoadDic);
            string guidKey = waitingGUID;
            // An entry is dropped only if it still maps to this product's ID, so a key that now
            // waits for a different product is left alone. The "_3D" key is tried only when the
            // plain key does not match.
            if (copyDic.ContainsKey(guidKey) && copyDic[guidKey] == proDto.ID)
            {
                waitingLoadDic.Remove(guidKey);
            }
            else if (copyDic.ContainsKey(guidKey + "_3D") && copyDic[guidKey + "_3D"] == proDto.ID)
            {
                waitingLoadDic.Remove(guidKey + "_3D");
            }
            //清除loadingbox
            if (_2DLoadingBoxDic.ContainsKey(guidKey))
            {
                GameObject _lastLoadingBox_2D = _2DLoadingBoxDic[guidKey];
                Destroy(_lastLoadingBox_2D);
                _2DLoadingBoxDic.Remove(guidKey);
            }

            if (_3DLoadingBoxDic.ContainsKey(guidKey))
            {
                GameObject _lastLoadingBox_3D = _3DLoadingBoxDic[guidKey];
                Destroy(_lastLoadingBox_3D);
                _3DLoadingBoxDic.Remove(guidKey);
            }

            if (loadingBoxs.ContainsKey(guidKey))
            {
                loadingBoxs.Remove(guidKey);
            }
            // Which pending DTO table is cleared depends on proSort. Doors use _doorDtoDic, the
            // three window sorts use _winDtoDic, and wall holes use _holeDtoDic. Every other sort
            // has no pending DTO to clear here.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    if (_doorDtoDic.ContainsKey(guidKey))
                    {
                        _doorDtoDic.Remove(guidKey);
                    }
                    break;

                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    if (_winDtoDic.ContainsKey(guidKey))
                    {
                        _winDtoDic.Remove(guidKey);
                    }
                    break;
                case ProduceSortList.defaultWallHole:
                    if (_holeDtoDic.ContainsKey(guidKey))
                    {
                        _holeDtoDic.Remove(guidKey);
                    }
                    break;

                default:
                    break;
            }
        }
        else
        {
            //2016.03.19 将下载成功产品ID，放入变量 产品创建完成后--由哪里发起调用--对应哪里
            ChangeGroupDownloadProIDs(proDto.ID);

            // Most branches start coroutines, so creation finishes over later frames. The
            // wallpaper branch runs synchronously and is the only one that receives roomProDto.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    StartCoroutine(CreateDoorGobj(proDto, waitingGUID));
                    break;

                case ProduceSortList.defultYangTai:
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                    StartCoroutine(CreateWinGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultWallHole:
                    StartCoroutine(CreateHoleGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultQiangZhuanID:
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                    //此处为墙贴
                    ModificationWallPaper(proDto, roomProDto, waitingGUID);
                    break;
                // Skirting and crown moulding do nothing here on success.
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    // Both floor sorts share one texture coroutine.
                    StartCoroutine(ModificationFloorTexture(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultPinHua:
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    // These listed sorts take the same path as default, so removing them from the
                    // list would not change behaviour.
                    StartCoroutine(CreateProductGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                case ProduceSortList.defaultTianHuaBanID:
                    // These three sorts share the ceiling texture coroutine.
                    StartCoroutine(ModificationCellingTexture(proDto, waitingGUID));
                    break;

                default:
                    StartCoroutine(CreateProductGobj(proDto, waitingGUID));
                    break;
            }
        }
    }

    #endregion

    #region 删除集合+删除空间物体+列表中删除存储资源类别

    /// <summary>
    /// Works on currentChooseBox and does nothing when it is null or empty. It maps the key to the
    /// stored kind in loadingBoxs, flags or clears the matching data, then destroys loading boxes
    /// and pending entries. In 3D mode it also destroys the related scene objects.
    /// </summary>
    public void DeleteLoadingBox()
    {
        if (currentChooseBox != null && currentChooseBox.Length > 0)
        {
            string idGUID = currentChooseBox;
            // In 3D mode a "_3D" key is cut back to its base key. For example, "abc_3D" becomes
            // "abc" and "abc_Floor_3D" becomes "abc_Floor", so the lookups below use the same key
            // the tables were filled with.
            if (idGUID.Contains("_3D") && ShareMethods.is3D == true)
            {
                string[] tempGuidArr = idGUID.Split('_');
                if (idGUID.Contains("_Floor"))
                {
                    idGUID = tempGuidArr[0] + "_" + tempGuidArr[1];
                }
                else
                {
                    idGUID = tempGuidArr[0];
                }
            }

            // A key that was never registered in loadingBoxs is ignored entirely, including its
            // loading boxes.
            if (loadingBoxs.ContainsKey(idGUID))
            {
                #region 删除JSON数据
                switch (loadingBoxs[idGUID])
                {
                    case "zuhe":
                        HouseGroupProduct currentGroup;
                        HouseGroupProduct level1ParentGroup;
                        // Resolves the group holding this key and its top-level ancestor group.
                        // The whole top-level group is deleted, not only the selected part.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(idGUID, out currentGroup, out level1ParentGroup);

                        // The top-level group, each of its subgroups and each product in it are
                        // flagged with DeleteStatus 1 rather than removed from the data.
                        if (level1ParentGroup != null)
                        {
                            level1ParentGroup.DeleteStatus = 1;
                            List<HouseGroupProduct> subGroups = ShareMethods.shareMethods.GetGroupSubGroups(level1ParentGroup);
                            foreach (var groupdto in subGroups)
                            {
                                if (groupdto != null)
                                {
                                    groupdto.DeleteStatus = 1;
                                }
                            }
                            List<string> allProductStr = ShareMethods.shareMethods.GetGroupAllSubProduct(level1ParentGroup);
                            for (int i = 0; i < allProductStr.Count; i++)
                            {
                                RoomProductDto delproDto = ShareMethods.GetProductDataByGUID(allProductStr[i]);
                                if (delproDto != null)
                                {
                                    delproDto.DeleteStatus = 1;
                                    //删除loding box
                                    if (_2DLoadingBoxDic.ContainsKey(delproDto.gUID))
                                    {
                                        Destroy(_2DLoadingBoxDic[delproDto.gUID]);
                                        _2DLoadingBoxDic.Remove(delproDto.gUID);
                                    }
                                    if (_3DLoadingBoxDic.ContainsKey(delproDto.gUID))
                                    {
                                        Destroy(_3DLoadingBoxDic[delproDto.gUID]);
                                        _3DLoadingBoxDic.Remove(delproDto.gUID);
                                    }
                                    // For category 3175 with a BeddingGUID longer than 5
                                    // characters, the linked product's BeddingGUID is cleared, so
                                    // it no longer points back to a deleted product.
                                    if (delproDto.categoryID == 3175 && delproDto.BeddingGUID != null && delproDto.BeddingGUID.Length > 5)
                                    {
                                        RoomProductDto bedDatDto = ShareMethods.GetProductDataByGUID(delproDto.BeddingGUID);
                                        if (bedDatDto != null)
                                        {
                                            bedDatDto.BeddingGUID = null;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "floor":
                        RoomDto delfloorDto = ShareMethods.GetRoomDtoDataByGUID(idGUID);
                        if (delfloorDto != null)
                        {
                            // Floor and ceiling deletion clear the texture IDs instead of setting
                            // a delete flag. The floor also clears FloorTex.ProductID.
                            delfloorDto.floorTextureID = string.Empty;
                            delfloorDto.FloorTex.ProductID = string.Empty;
                        }
                        break;
                    case "bodaxianfenqu":
                        //删除设计师所得的波打线
                        BoDaXianDto delbodaxianDto = ShareMethods.shareMethods.getBoDaXianDtoByFenquGUID(idGUID);
                        // Looked up by the partition GUID, then flagged as deleted if found.
                        if (delbodaxianDto != null)
                        {
                            delbodaxianDto.DeleteStatus = 1;
                        }
                        break;
                    case "ceiling":
                        //删除天花板--地面隔断GUID
                        RoomDto delceilingDto = ShareMethods.GetRoomDtoDataByGUID(idGUID);
                        if (delceilingDto != null)
                        {
                            delceilingDto.ceilingTextureID = string.Empty;
                        }
                        break;
                    case "wall_a":
                        RoomWallDto delwallADto = ShareMethods.GetWallDataByGUID(idGUID);
                        if (delwallADto != null)
                        {
                            // Side A and side B of a wall each keep their own texture ID, and only
                            // the side named by the kind is cleared.
                            delwallADto.WallmeshATextureID = string.Empty;
                        }
                        break;
                    case "wall_b":
                        RoomWallDto delwallBDto = ShareMethods.GetWallDataByGUID(idGUID);
                        if (delwallBDto != null)
                        {
                            delwallBDto.WallmeshBTextureID = string.Empty;
                        }
                        break;
                    case "yaoxian":
                        //删除设计师所得的腰线
                        YaoXianDto delyaoxianDto = ShareMethods.shareMethods.getYaoXianDtoByFenquGUID(idGUID);
                        if (delyaoxianDto != null)
                        {
                            delyaoxianDto.DeleteStatus = 1;
                        }
                        break;
                    case "product":
                        // The product is flagged, and then its GUID is taken out of the
                        // comma-separated Products lists of both its top-level group and its
                        // direct group.
                        RoomProductDto delproDto2 = ShareMethods.GetProductDataByGUID(idGUID);
                        if (delproDto2 != null)
                        {
                            delproDto2.DeleteStatus = 1;
                        }
                        //删除组合body此时应主动删除组合产品
                        HouseGroupProduct groupDtoTmp;
                        HouseGroupProduct level1ParentGroupTmp;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(idGUID, out groupDtoTmp, out level1ParentGroupTmp);
                        if (level1ParentGroupTmp != null && level1ParentGroupTmp.Products != null && level1ParentGroupTmp.Products.Length > 0)
                        {
                            // Every copy of the GUID is dropped and the rest are joined back in
                            // order. For example, "a,b,c" without "b" becomes "a,c", and a list
                            // holding only this GUID becomes an empty string.
                            string[] tempArray = level1ParentGroupTmp.Products.Split(',');
                            level1ParentGroupTmp.Products = string.Empty;
                            List<string> oldProductsList = new List<string>();
                            for (int i = 0; i < tempArray.Length; i++)
                            {
                                if (tempArray[i] == idGUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    oldProductsList.Add(tempArray[i]);
                                }
                            }
                            for (int j = 0; j < oldProductsList.Count; j++)
                            {
                                if (j == 0)
                                {
                                    level1ParentGroupTmp.Products = oldProductsList[0];
                                }
                                else
                                {
                                    level1ParentGroupTmp.Products += "," + oldProductsList[j];
                                }
                            }
                        }
                        // The same filtering for the direct group. When that group is also the
                        // top-level group, this pass finds nothing left to remove.
                        if (groupDtoTmp != null && groupDtoTmp.Products != null && groupDtoTmp.Products.Length > 0)
                        {
                            string[] tempArray = groupDtoTmp.Products.Split(',');
                            groupDtoTmp.Products = string.Empty;
                            List<string> oldProductsList = new List<string>();
                            for (int i = 0; i < tempArray.Length; i++)
                            {
                                if (tempArray[i] == idGUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    oldProductsList.Add(tempArray[i]);
                                }
                            }
                            for (int j = 0; j < oldProductsList.Count; j++)
                            {
                                if (j == 0)
                                {
                                    groupDtoTmp.Products = oldProductsList[0];
                                }
                                else
                                {
                                    groupDtoTmp.Products += "," + oldProductsList[j];
                                }
                            }
                        }
                        break;
                    case "door":
                        RoomWallDoorDto doorDto = ShareMethods.searchDoorFromData(idGUID);
                        if (doorDto != null)
                        {
                            // The record is flagged before CreateWinAndDoorWallMesh is called for
                            // the wall named by wallGUID, so the rebuild runs after the flag is
                            // set. Windows and holes below follow the same order.
                            doorDto.DeleteStatus = 1;
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(doorDto.wallGUID);
                            if (wallDto != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
                            }
                        }
                        break;
                    case "window":
                        RoomWallWindowDto winDto = ShareMethods.searchWindowFromData(idGUID);
                        if (winDto != null)
                        {
                            winDto.DeleteStatus = 1;
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
                            if (wallDto != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
                            }
                        }
                        break;
                    case "hole":
                        RoomWallHoleDto holeDto = ShareMethods.searchHoleFromData(idGUID);
                        if (holeDto != null)
                        {
                            holeDto.DeleteStatus = 1;
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                            if (wallDto != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
                            }
                        }
                        break;
                    default:
                        break;
                }
                #endregion

                #region 删除数据层中物体DTO 物体Gameobj应该在GameObj内部删除
                GameObject _lastLoadingBox_2D = null;
                GameObject _lastLoadingBox_3D = null;
                // The part before the first underscore. For example, "abc_Floor" gives "abc". It
                // serves as a fallback key when the full key is not found.
                string id = idGUID.Split('_')[0];

                // The full key is tried first, and the prefix only when the full key is missing.
                if (_2DLoadingBoxDic.ContainsKey(idGUID))
                {
                    _lastLoadingBox_2D = _2DLoadingBoxDic[idGUID];
                }
                else if (_2DLoadingBoxDic.ContainsKey(id))
                {
                    _lastLoadingBox_2D = _2DLoadingBoxDic[id];
                }

                if (_3DLoadingBoxDic.ContainsKey(idGUID))
                {
                    _lastLoadingBox_3D = _3DLoadingBoxDic[idGUID];
                }
                else if (_3DLoadingBoxDic.ContainsKey(id))
                {
                    _lastLoadingBox_3D = _3DLoadingBoxDic[id];
                }

                if (_lastLoadingBox_2D != null)
                {
                    Destroy(_lastLoadingBox_2D);
                    // The entry is removed by the full key, even when the box was found under the
                    // prefix.
                    _2DLoadingBoxDic.Remove(idGUID);
                }
                if (_lastLoadingBox_3D != null)
                {
                    Destroy(_lastLoadingBox_3D);
                    _3DLoadingBoxDic.Remove(idGUID);
                }

                // For waitingLoadDic the order is reversed: the prefix is tried first, and only
                // one of the two keys is removed.
                if (waitingLoadDic.ContainsKey(id))
                {
                    waitingLoadDic.Remove(id);
                }
                else if (waitingLoadDic.ContainsKey(idGUID))
                {
                    waitingLoadDic.Remove(idGUID);
                }
                //由于窗和门体在AR和正常窗口(非3D模式)下，2D使用的是俩个物体分别创建的，现创建2D也创建3D窗门体，此处destory或生成的2D墙及
                if (ShareMethods.is3D)
                {
                    // In 3D mode the separate 2D window or door object and the product object for
                    // this key are destroyed as well.
                    GameObject _win2d = ShareMethods.GetWinAndDoor2DGObj(idGUID);
                    if (_win2d != null)
                    {
                        Destroy(_win2d);
                    }

                    GameObject _proGameobj = ShareMethods.GetProductGObj(idGUID);
                    if (_proGameobj != null)
                    {
                        Destroy(_proGameobj);
                    }
                }

                #endregion
            }
        }
    }

    #endregion

}
