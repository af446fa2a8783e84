/*
 * Turns a finished download into scene objects for one room product that was waiting on it, and
 * replaces the 2D and 3D loading placeholders kept in the class's dictionaries. The coroutine
 * looks up the saved RoomProductDto by GUID and drops that GUID from the waiting list. If the
 * product was deleted in the meantime, it discards the placeholders. Otherwise it builds a
 * textured 2D plan sprite and an instantiated 3D model from the cached assets. Along the way it
 * works out resting height by raycasts, bed and bedding links, scale from saved sizes, group
 * parenting and ceiling partition centres, and writes corrected coordinates back into the DTO. It
 * yields between steps, so it must run through StartCoroutine, and it ends by removing
 * placeholders and refreshing shared scene state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 创建云库上的物体，构建物体
    /// </summary>
    /// <param name="proDto"></param>
    /// <returns></returns>
    public IEnumerator CreateProductGobj(Products proDto,string waitingGUID)
    {
        // Runs as a Unity coroutine, and each yield hands control back for a frame, so other code
        // may change the shared dictionaries between steps. When proDto is null no object is
        // built, but the trailing yields, the end log and the group button check still run.
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj begin");
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        if (proDto != null)
        {
            string tempGUID = waitingGUID;
            {
                // The saved placement data comes from the room data by GUID: size, coordinate,
                // angle, flip, wall and group membership. If nothing is found, the product is
                // skipped and only the trailing yields and end-of-method calls run.
                RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(waitingGUID);
                if (_roomProDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto!=null");
                    // The GUID is removed from waitingLoadDic before either branch runs, so it is
                    // no longer pending even when the product turns out to be deleted.
                    waitingLoadDic.Remove(tempGUID);
                    //删除原有的船新盒子
                    GameObject _2DBox = null;
                    // Both placeholders are optional, and each lookup leaves null when the key is
                    // absent. A missing 3D box later skips the whole 3D build.
                    if (_2DLoadingBoxDic.ContainsKey(tempGUID))
                    {
                        _2DBox = _2DLoadingBoxDic[tempGUID];
                    }
                    GameObject _3DBox = null;
                    if (_3DLoadingBoxDic.ContainsKey(tempGUID))
                    {
                        _3DBox = _3DLoadingBoxDic[tempGUID];
                    }
                    // pro holds the 2D plan object. It stays null for wall products, for the four
                    // excluded sorts and when the plan texture is not yet downloaded. Every later
                    // step that uses it checks it first.
                    GameObject pro = null;
                    //用户在下载完一个产品之前就将其删除
                    if (_roomProDto.DeleteStatus == 1)
                    {
                        // A DeleteStatus of 1 means the product was removed from the plan while
                        // its assets were downloading. The placeholders are destroyed, the GUID is
                        // cleared from all three placeholder dictionaries, and no 2D or 3D object
                        // is created.
                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto.DeleteStatus == 1");
                        if (_2DBox != null)
                        {
                            Destroy(_2DBox);
                            _2DLoadingBoxDic.Remove(tempGUID);
                        }
                        if (_3DBox != null)
                        {
                            Destroy(_3DBox);
                            _3DLoadingBoxDic.Remove(tempGUID);
                        }
                        if (loadingBoxs.ContainsKey(tempGUID))
                        {
                            loadingBoxs.Remove(tempGUID);
                        }
                    }
                    else
                    {
                        // The flip status is read once here and used to mirror both the 2D sprite
                        // and the 3D model.
                        string cFilpStatus = _roomProDto.FlipStatus;
                        //绘制2D物体                                    

                        //墙上的物体不绘制2D
                        if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0)
                        {
                            // Only products whose wallGUID is null or empty reach this point; for
                            // wall products pro stays null, and every 2D adjustment further down
                            // is skipped.
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D");

                            // Products of the four sorts tested here get no 2D plan object at all,
                            // exactly like wall products, and go straight to the 3D part.
                            if(proDto.proSort!=ProduceSortList.defaultDiaoDengID
                                &&proDto.proSort!=ProduceSortList.defaultDiaoDing
                                &&proDto.proSort != ProduceSortList.defaultXiDingDengID
                                &&proDto.proSort != ProduceSortList.defaultLiang)
                            {
                                // The plan-view texture is keyed by the first model's PlanformUrl,
                                // and that key is what textureAssetDic is checked against below.
                                string url = string.Empty;
                                if(proDto.ModelList.Count>0)
                                {
                                    url = proDto.ModelList[0].PlanformUrl;
                                }
                                // If the plan texture has already been downloaded, the real sprite
                                // is built. Otherwise the else branch throws the placeholders away
                                // and creates a fresh 2D loading box for the same product.
                                if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))

                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 1111");
                                    // The sprite is cloned from the 2D top-image template under
                                    // the house parent. It is named by the product GUID, the same
                                    // key the 3D copy later uses with a _3D suffix.
                                    pro = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                                    pro.tag = "Furniture";
                                    pro.name = _roomProDto.gUID;
                                    //加属性
                                    pro.transform.localScale = new Vector3(1, 1, 1);
                                    // The sprite takes the 2D placeholder's position. Without a
                                    // placeholder it stays at the parent's origin unless the group
                                    // branch below repositions it.
                                    if (_2DBox != null)
                                    {
                                        pro.transform.localPosition = _2DBox.transform.localPosition;
                                    }

                                    // This z value for the ShiPin sort is replaced again below
                                    // whenever the sprite has a UITexture, which sets -7.5 for
                                    // that sort.
                                    if (proDto.proSort == ProduceSortList.defaultShiPinID)
                                    {
                                        pro.transform.localPosition= new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7);
                                    }
                                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
                                    {
                                        if (pro != null && pro.GetComponent<UITexture>() != null)
                                        {
                                            pro.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(url);
                                        }
                                    }

                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 3333");
                                    //对产品进行缩放
                                    int _xValue = 0;
                                    int _yValue = 0;

                                    // realSize is stored as width_length_height. Only the first
                                    // two parts are used here: each is divided by furnitureScale
                                    // and truncated to whole widget pixels. For example,
                                    // 1800_2000_450 with a furnitureScale of 10 gives a 180 by 200
                                    // widget. When realSize is empty both values stay 0, so the
                                    // widget and collider are zero-sized.
                                    if (_roomProDto.realSize != null && _roomProDto.realSize.Length > 0)
                                    {
                                        string[] _sizeArray = _roomProDto.realSize.Split('_');

                                        _xValue = (int)(float.Parse(_sizeArray[0]) / ShareMethods.furnitureScale);
                                        _yValue = (int)(float.Parse(_sizeArray[1]) / ShareMethods.furnitureScale);

                                    }
                                    // Widget depth and z decide which plan items draw over which.
                                    // PinHua gets depth 9 and keeps its z. DiTan gets 10 at z
                                    // -6.5. ShiPin gets 12 at -7.5 for category 3200, and 13 at
                                    // -7.5 otherwise. Every other sort gets 11 at -7.
                                    if (pro.GetComponent<UITexture>() != null && pro.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().width = _xValue;
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().height = _yValue;


                                        if (proDto.proSort == ProduceSortList.defaultPinHua)
                                        {
                                            pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;

                                        }
                                        else if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                        {
                                            pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                                            pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -6.5f);
                                        }
                                        else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                                        {
                                            if (proDto.CategoryID == 3200)
                                            {
                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                                pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7.5f);
                                            }
                                            else
                                            {
                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                                pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7.5f);
                                            }

                                        }
                                        else
                                        {
                                            pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                                            pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7f);
                                        }

                                    }

                                    //加默认碰撞器
                                    pro.AddComponent<BoxCollider>().size = new Vector3(_xValue, _yValue, 1);

                                    // The saved angle is applied about the z axis, the axis
                                    // pointing out of the plan view.
                                    pro.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)_roomProDto.angle));
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 4444");


                                    // Mirroring is applied after scale and rotation are set. The
                                    // 3D model later makes the same call with true as the third
                                    // argument.
                                    ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, pro, false, false);
                                    HouseGroupProduct houseGroup = null;
                                    HouseGroupProduct houseGroupLevel1 = null;
                                    // For a grouped product, the sprite is moved under the group's
                                    // 2D node, and that node is created the first time it is
                                    // needed.
                                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out houseGroup, out houseGroupLevel1);
                                    if (houseGroup != null)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 5555");
                                        if (ShareMethods.shareMethods.getGroupNodeObjIn2D(houseGroup.GUID) == null)
                                        {
                                            ShareMethods.shareMethods.addGroupParentObjIn2D(houseGroup);
                                        }
                                        GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(houseGroup.GUID);
                                        if (groupObj != null)
                                        {
                                            pro.transform.parent = groupObj.transform;
                                        }
                                        // Reparenting changes what local values mean, so position,
                                        // rotation and scale are reapplied in the group's space
                                        // from the saved data. The coordinate string is x_y or
                                        // x_y_z. For example, 120_340 gives (120, 340, -6), while
                                        // 120_340_-7 gives a z of -7.
                                        string[] coordinateStr = _roomProDto.coordinate.Split('_');
                                        float z = -6;
                                        if (coordinateStr.Length == 3)
                                        {
                                            z = float.Parse(coordinateStr[2]);
                                        }
                                        pro.transform.localPosition = new Vector3(float.Parse(coordinateStr[0]), float.Parse(coordinateStr[1]), z);
                                        pro.transform.localEulerAngles = new Vector3(0, 0, (float)_roomProDto.angle);
                                        pro.transform.localScale = new Vector3(1, 1, 1);
                                        // Inside a group, mirroring goes through MirrorOverturn
                                        // instead of FurnitureMirrorImage, after the scale has
                                        // been reset to one.
                                        ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, pro, false, false);
                                    }
                                }
                                else
                                {
                                    // The plan texture is not ready yet. Both placeholders are
                                    // destroyed and unregistered, and CreateProLoadingBoxIn2D
                                    // builds a new 2D loading box for this product.
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 2222");

                                    if (_2DBox != null)
                                    {
                                        Destroy(_2DBox);
                                        if (_2DLoadingBoxDic.ContainsKey(tempGUID))
                                        {
                                            _2DLoadingBoxDic.Remove(tempGUID);
                                        }
                                    }
                                    if (_3DBox != null)
                                    {
                                        Destroy(_3DBox);
                                        if (_3DLoadingBoxDic.ContainsKey(tempGUID))
                                        {
                                            _3DLoadingBoxDic.Remove(tempGUID);
                                        }
                                    }
                                    if (loadingBoxs.ContainsKey(tempGUID))
                                    {
                                        loadingBoxs.Remove(tempGUID);
                                    }
                                    CreateProLoadingBoxIn2D(_roomProDto, proDto, true);
                                }
                            }
                        }
                        //绘制3D车间的物体
                        if (_3DBox != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 3D");
                            //先判断是不是硬装的物体
                            string[] originalSize = _roomProDto.originalSize.Split('_');
                            string[] realSize = _roomProDto.realSize.Split('_');

#region 床垫的不一样
                            // These start as the product's own width and length. If the product
                            // turns out to rest on a bed, they switch to the bed's size, and they
                            // then drive scaleX and scaleZ.
                            float beddingInBedWidth = float.Parse (realSize[0]);
                            float beddingInBedLength = float.Parse(realSize[1]);
                            Vector3 _beddingPos = new Vector3(0, 0, 0);
                            bool isBeddingInBed = false;

                            #endregion
                            //如果是饰品的话，查出来物体要放在物体的上面
                            if (proDto.proSort == ProduceSortList.defaultShiPinID && _roomProDto.marginFloor == 0)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 3Dshipin");

                                Vector3 vc = new Vector3(_3DBox.transform.position.x, 2.7f, _3DBox.transform.position.z);
                                // The placeholder's own collider is switched off first, so the
                                // downward ray cannot stop on the placeholder itself.
                                if (_3DBox.GetComponent<BoxCollider>() != null)
                                {
                                    _3DBox.GetComponent<BoxCollider>().enabled = false;
                                }
                                Ray ray = new Ray(vc, Vector3.down);
                                RaycastHit hit;

                                // For category 3175, every hit along the ray is examined, not just
                                // the nearest one. RaycastAll does not sort its results, so the
                                // hits are visited in array order.
                                if (proDto.CategoryID == 3175)
                                {
                                    RaycastHit[] _hits = Physics.RaycastAll(vc, Vector3.down, 10000);
                                    if (_hits.Length > 0)
                                    {

                                        for (int i=0;i<_hits.Length;i++)
                                        {
                                            if (_hits[i].transform.CompareTag("Furniture"))
                                            {

                                                // The product GUID is read from the hit's
                                                // grandparent name, which for 3D models has the form
                                                // GUID_3D, so Split('_')[0] leaves the bare GUID.
                                                string upGUID = _hits[i].transform.parent.parent.name.Split('_')[0];
                                                RoomProductDto upRoomPro = ShareMethods.GetProductDataByGUID(upGUID);
                                          
                                                // Each Furniture hit overwrites marginFloor with the
                                                // hit height scaled by exceptNum. Without a bed, the
                                                // last Furniture hit in the array wins. With a bed,
                                                // the loop stops at the bed.
                                                _roomProDto.marginFloor = (_hits[i].point.y * ShareMethods.exceptNum);
                                                // Categories 1010 and 1160 get the bed handling. The
                                                // hit's parent is searched for a child whose
                                                // lowercase name contains bed_point, and that
                                                // child's world position becomes the bedding
                                                // position.
                                                if (upRoomPro != null && (upRoomPro.categoryID==1010 || upRoomPro.categoryID == 1160))
                                                {
                                                    GameObject gobj = _hits[i].transform.parent.gameObject;
                                                    for(int x=0;x< gobj.transform.childCount; x++)
                                                    {
                                                        if (gobj.transform.GetChild(x).name.ToLower().Contains("bed_point"))
                                                        {
                                                            _beddingPos=gobj.transform.GetChild(x).position;
                                                            isBeddingInBed = true;
                                                            // A bed holds one bedding. A previous BeddingGUID
                                                            // (more than five characters counts as set) has its
                                                            // 3D and 2D objects destroyed and its data marked
                                                            // deleted. In 2D mode, a clone of that data and the
                                                            // bed's GUID are also written into the newest undo
                                                            // entry.
                                                            if (upRoomPro.BeddingGUID != null && upRoomPro.BeddingGUID.Length > 5)
                                                            {
                                                                GameObject beddingObj = ShareMethods.GetProduct3DGObj(upRoomPro.BeddingGUID);
                                                                if (beddingObj != null)
                                                                {
                                                                    Destroy(beddingObj);
                                                                }

                                                                GameObject bed2DObj = ShareMethods.GetProductGObj(upRoomPro.BeddingGUID);
                                                                if (bed2DObj != null)
                                                                {
                                                                    Destroy(bed2DObj);
                                                                }

                                                                RoomProductDto beddingDto = ShareMethods.GetProductDataByGUID(upRoomPro.BeddingGUID);
                                                                if (beddingDto != null)
                                                                {
                                                                    beddingDto.DeleteStatus = 1;
                                                                    if (!ShareMethods.is3D && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count > 0)
                                                                    {
                                                                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].lastBeddingDto = beddingDto.Clone();
                                                                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto.BeddingGUID = upRoomPro.gUID;
                                                                    }

                                                                }

                                                            }
                                                            // The bed and its bedding point at each other
                                                            // through BeddingGUID, and the replacement check
                                                            // above uses this link to find the old bedding.
                                                            upRoomPro.BeddingGUID = _roomProDto.gUID;
                                                            _roomProDto.BeddingGUID = upRoomPro.gUID;

                                                            //设置床垫大小
                                                            if (pro != null)
                                                            {
                                                                // The bedding takes the bed's width and length but
                                                                // keeps its own height. For example, a bed of
                                                                // 1800_2000_500 and a bedding of 1500_1900_200 leave
                                                                // the bedding at 1800_2000_200. The sprite and the
                                                                // collider added when it was built are resized from
                                                                // these numbers.
                                                                string[] bedSize = upRoomPro.realSize.Split('_');
                                                                //物体实际长宽
                                                                beddingInBedWidth = float.Parse (bedSize[0]);
                                                                beddingInBedLength = float.Parse(bedSize[1]);
                                                                _roomProDto.realSize = bedSize[0] + "_" + bedSize[1] + "_" + realSize[2];
                                                                int _xValue = (int)(float.Parse(bedSize[0]) / ShareMethods.furnitureScale);
                                                                int _yValue = (int)(float.Parse(bedSize[1]) / ShareMethods.furnitureScale);
                                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().width = _xValue;
                                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().height = _yValue;
                                                                pro.GetComponent<BoxCollider>().size = new Vector3(_xValue, _yValue, 1);

                                                            }

                                                            // This break stops the child search at the first
                                                            // bed_point. The next break ends the hit loop at the
                                                            // first bed hit, even when no bed_point child was
                                                            // found.
                                                            break;
                                                        }
                                                    }
                                                    break;

                                                }

                                            }
                                        }

                                    }
                                }
                                else if (Physics.Raycast(ray, out hit))
                                {

                                    // Otherwise only the nearest hit counts. It is used only when
                                    // it is Furniture, has a grandparent, and is not listed in
                                    // this product's OnProductsGUID, which holds the products
                                    // resting on this one. This keeps an item from being set on
                                    // something that sits on it. A null OnProductsGUID skips the
                                    // update as well.
                                    if (hit.transform.CompareTag("Furniture")&&hit.transform.parent!=null && hit.transform.parent.parent!=null && _roomProDto.OnProductsGUID!=null&&!_roomProDto.OnProductsGUID.Contains(hit.transform.parent.parent.name.Split('_')[0])) 
                                    {
                                        // The resting height and the supporting product's GUID are
                                        // stored. This product is then added to the supporter's
                                        // OnProductsGUID, which forms the two-way link the check
                                        // above relies on.
                                        _roomProDto.marginFloor = hit.point.y*ShareMethods.exceptNum;
                                        _roomProDto.UpProductGUID = hit.transform.parent.parent.name.Split('_')[0];
                                        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(_roomProDto.UpProductGUID);
                                        if (roomProDto != null)
                                        {
                                             roomProDto.OnProductsGUID= CHouse2D.cHouse2D.getOnProductsGUIDStr(roomProDto.OnProductsGUID, _roomProDto.gUID, true);
                                        }
                                    }
                                }
                                else
                                {
                                    // When the ray hits nothing, the product goes back to floor
                                    // level.
                                    _roomProDto.marginFloor = 0;
                                }
                            }
                            // These two sorts look upward from 0.5 units high. They take the
                            // height of the first Furniture hit, in array order, whose product has
                            // category 7333. If none matches, marginFloor is left as it was.
                            if (proDto.proSort == ProduceSortList.defaultDiaoDengID|| proDto.proSort == ProduceSortList.defaultXiDingDengID)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 3D DiaoDeng");
                                Vector3 vc = new Vector3(_3DBox.transform.position.x, 0.5f, _3DBox.transform.position.z);

                                RaycastHit[] _hits = Physics.RaycastAll(vc,Vector3.up, 10000);
                                if (_hits.Length > 0)
                                {

                                    for (int i = 0; i < _hits.Length; i++)
                                    {
                                        if (_hits[i].transform.CompareTag("Furniture"))
                                        {

                                            string upGUID = _hits[i].transform.parent.parent.name.Split('_')[0];
                                            RoomProductDto upRoomPro = ShareMethods.GetProductDataByGUID(upGUID);
                                            if (upRoomPro != null && upRoomPro.categoryID == 7333)
                                            {

                                                _roomProDto.marginFloor = (_hits[i].point.y * ShareMethods.exceptNum);
                                                break;
                                            }

                                        }
                                    }

                                }
                               
                            }
                            //先判断是不是品画
                            if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomProDto))
                            {
                                // PinHua products get their 3D object from createPinHuaGobjIn3D
                                // instead of the model cache. The 2D sprite, if one exists, gets a
                                // FurnitureInfo3D that points at that object.
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create isPinhua");

                                //品画
                                GameObject _3DPinHua = createPinHuaGobjIn3D(_roomProDto, proDto);
                                //并且赋值
                                if (pro != null)
                                {
                                    FurnitureInfo3D furInfo3D = pro.AddComponent<FurnitureInfo3D>();
                                    furInfo3D.myType = 0;
                                    furInfo3D.myProGUID = _roomProDto.gUID;
                                    furInfo3D.myProSort = proDto.proSort;
                                    furInfo3D.furniture = _3DPinHua;
                                    furInfo3D.isNewPinHua = true;
                                    furInfo3D.dtoParms = proDto;
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua");

                                // The 3D model comes from loaderObjectDic, keyed by the first
                                // model's U3DFileUrl. If the key is missing no model is
                                // instantiated, but the placeholder cleanup below still runs.
                                string _3DUrl = null;
                                
                                if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
                                {
                                    _3DUrl = proDto.ModelList[0].U3DFileUrl;
                                }
                                if (_3DUrl != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_3DUrl))
                                {
                                    // Instantiate clones the cached object, leaving the cache
                                    // entry in place for other products that share the same URL.
                                    GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[_3DUrl]) as GameObject;
                                    if (_3DGObj != null)
                                    {

                                        ShareMethods.ModificationObjCollider(_3DGObj);
                                     

                                        // The FurnitureInfo3D on the clone ties it back to this
                                        // product's GUID, sort and catalog data. Wall products
                                        // (wallGUID longer than five characters) also get their
                                        // wall's object.
                                        FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                        if (_furInfo3D != null)
                                        {
                                            _furInfo3D.myType = 0;
                                            _furInfo3D.myProGUID = _roomProDto.gUID;
                                            _furInfo3D.myProSort = proDto.proSort;
                                            _furInfo3D.furniture = _3DGObj;
                                            _furInfo3D.dtoParms = proDto;
                                            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                            {
                                                RoomWallDto wDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                                if (wDto != null)
                                                {
                                                    _furInfo3D.parentWall = ShareMethods.GetWallGObj(wDto);
                                                }
                                            }

                                            if (pro != null)
                                            {
                                                // The 2D sprite gets a matching FurnitureInfo3D that
                                                // points at the same 3D clone and wall, so both
                                                // views reach one model.
                                                FurnitureInfo3D _2DfurInfo3D = pro.AddComponent<FurnitureInfo3D>();
                                                _2DfurInfo3D.myType = 0;
                                                _2DfurInfo3D.myProGUID = _roomProDto.gUID;
                                                _2DfurInfo3D.myProSort = proDto.proSort;
                                                _2DfurInfo3D.furniture = _3DGObj;
                                                _2DfurInfo3D.dtoParms = proDto;
                                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                                {
                                                    _2DfurInfo3D.parentWall = _furInfo3D.parentWall;
                                                }
                                            }

                                        }
                                        // This is the GUID_3D naming that the raycast code above
                                        // splits to recover a product GUID.
                                        _3DGObj.name = _roomProDto.gUID + "_3D";

                                        // Texture loading runs as its own coroutine and is not
                                        // awaited, so materials may arrive after this method has
                                        // moved on.
                                        StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));


                                        ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, _3DGObj, true, false);
                                        // The placeholder's local position is copied before the
                                        // frame is yielded and is used for placement afterwards.
                                        Vector3 _newV3 = new Vector3(_3DBox.transform.localPosition.x, _3DBox.transform.localPosition.y, _3DBox.transform.localPosition.z);
                                        yield return 0;

                                        if (isBeddingInBed)
                                        {                                          
                                            // The clone has no parent until it is moved under the
                                            // furniture panel below, so its local position equals
                                            // the world position just assigned. Its x and z,
                                            // scaled by exceptNum, become the 2D sprite position
                                            // and the saved coordinate (the sprite keeps its z).
                                            // Its height becomes marginFloor.
                                            _3DGObj.transform.position= _beddingPos;
                                            if (pro != null)
                                            {
                                                pro.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum, pro.transform.localPosition.z);
                                                _roomProDto.coordinate = pro.transform.localPosition.x + "_" + pro.transform.localPosition.y + "_" + pro.transform.localPosition.z;
                                            }
                                            else
                                            {
                                                _roomProDto.coordinate = _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3DGObj.transform.localPosition.z * ShareMethods.exceptNum;
                                            }
                                            _roomProDto.marginFloor = ShareMethods.exceptNum * _3DGObj.transform.localPosition.y;
                                        }
                                        else
                                        {
                                            // Without a bed, the model sits at the placeholder's
                                            // position, at the height given by marginFloor divided
                                            // by exceptNum. DiTan instead sits at 0.003, whatever
                                            // marginFloor holds.
                                            _3DGObj.transform.localPosition = _newV3;
                                            if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                            {
                                                _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                                            }
                                            else
                                            {
                                                _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                            }
                                        }

                
                                        // Setting transform.parent keeps the world position, so
                                        // the placement above survives the move.
                                        // Set3DGObjPointAndRotation then works in the furniture
                                        // panel's space.
                                        _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
                    
                                        Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);

                                        // Scale is real size divided by original size on each
                                        // axis: width on x, height on y, length on z. For example,
                                        // original 1000_2000_400 and real 1500_2000_400 give (1.5,
                                        // 1, 1). An original height of "0" leaves y at 1 instead
                                        // of dividing by zero. On a bed, x and z use the bed's
                                        // size.
                                        float scaleX = beddingInBedWidth / float.Parse(originalSize[0]);
                                        float scaleY = 1;
                                        if (originalSize[2] != "0")
                                        {
                                            scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                                        }
                                        float scaleZ = beddingInBedLength / float.Parse(originalSize[1]);

                                        // Wall products whose wallGUID does not contain _3DFloor,
                                        // and category 7333, are scaled at the root. All other
                                        // models scale their first child, and the root scale stays
                                        // as it was.
                                        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
                                        {
                                            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                        }
                                        else if (_roomProDto.categoryID == 7333)
                                        {
                                            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                        }
                                        else
                                        {
                                            _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
                                        }

                                        // SetMyZaoXingQiangSize runs only for ZaoXinQiang products
                                        // whose size still equals the original size.
                                        if (proDto.proSort == ProduceSortList.defaultZaoXinQiang&&_roomProDto.originalSize== _roomProDto.realSize)
                                        {
                                            SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                        }

                                      

                                        // 材质贴图还原 判断数据保存的材质是否与下载的材质一致  不一致需要再次更改材质

                                        if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                        {
                                            // The comparison uses the first model and that model's
                                            // first makeup. If the saved selection differs,
                                            // ChangeProductModelAndMakeUp is started as a separate
                                            // coroutine with the saved IDs and the clone.
                                            StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                                        }

                                        //需要将吊顶里面的数据刷新

                                        if (proDto.proSort == ProduceSortList.defaultDiaoDing)
                                        {
                                            //如果是90，-90就是长宽求反，其余的缩放比例按照一半一半

                                            if (Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y+0.1f) % 180) > 5)
                                            {
                                                //有一定角度 长宽交换
                                                _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / float.Parse(originalSize[1]), scaleY, float.Parse(realSize[1]) / float.Parse(originalSize[0]));
                                            }
                                            else
                                            {
                                                // This branch keeps the scale computed above. The
                                                // test adds 0.1 before the modulo: a child y angle
                                                // of 0 or 180 gives 0.1 and lands here, while 90
                                                // gives 90.1, which swaps width and length against
                                                // the original size.
                                                _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                            }

                                            // When the size is unchanged, the ceiling goes back to
                                            // full coverage with isBeFullOf set to 1. The clone is
                                            // made currentChooseProduct before
                                            // ModificationFurredCeilingWidthAndLength is called
                                            // with it.
                                            if (_roomProDto.originalSize == _roomProDto.realSize)
                                            {
                                                Params mpParam = new Params();
                                                //还原成145满铺
                                                mpParam.isBeFullOf = 1;
                                                CHouse3D.cHouse3D.currentChooseProduct = _3DGObj;
                                                ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(mpParam, _3DGObj,false );

                                            }
                                            // The ceiling partitions come from the room last
                                            // clicked, or from the only room when the plan has
                                            // exactly one.
                                            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                                            if (ShareMethods.currentProgramData.RoomList.Count == 1)
                                            {
                                                roomDto = ShareMethods.currentProgramData.RoomList[0];
                                            }
                                            foreach (CeilingPartitionDto cpDto in roomDto.CeilingPartitionList)
                                            {
                                                // The partition tied to this product sets the
                                                // model's x and z to the average of its points, and
                                                // the saved coordinate is rewritten from that
                                                // average. For example, (0,0), (4,0), (4,3) and
                                                // (0,3) average to (2, 1.5), and with an exceptNum
                                                // of 1000 the coordinate becomes 2000_1500.
                                                if (cpDto.productGUID == _roomProDto.gUID)
                                                {
                                                    float valueX = 0, valueY = 0;
                                                    foreach (CeilingPartitionPointDto point in cpDto.CeilingPartitionPointList)
                                                    {
                                                        valueX += (float)point.x;
                                                        valueY += (float)point.y;

                                                    }

                                                    //将平均值赋值给物体坐标
                                                    valueX /= cpDto.CeilingPartitionPointList.Count;
                                                    valueY /= cpDto.CeilingPartitionPointList.Count;
                                                    _3DGObj.transform.localPosition = new Vector3(valueX, _3DGObj.transform.localPosition.y, valueY);

                                                    _roomProDto.coordinate = "" + valueX * ShareMethods.exceptNum + "_" + valueY * ShareMethods.exceptNum;
                                                    break;
                                                }

                                            }





                                        }

                                        //3D实景纸物体没有随机颜色
                                        if (proDto.proSort == ProduceSortList.defaultShiGaoXian)
                                        {
                                            // ShiGaoXian models get a floor part tagged SGXFloor
                                            // with a MeshCollider and a fully transparent white
                                            // material. When the product has a floor product ID
                                            // other than "0", that product is applied to the floor
                                            // through ModificationWallPaperData.
                                            GameObject floor = CHouse3D_Drag.getFloor(_3DGObj);
                                            floor.tag = "SGXFloor";
                                            floor.AddComponent<MeshCollider>();
                                            floor.GetComponent<Renderer>().material.mainTexture = null;
                                            floor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                            floor.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0);
                                            if (_roomProDto.ProductFloor != null && _roomProDto.ProductFloor.ProductID != null && _roomProDto.ProductFloor.ProductID != "0" && _roomProDto.ProductFloor.ProductID.Length > 0)
                                            {
                                                Products floorProduct = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);

                                                ModificationWallPaperData(floorProduct, floor, new Vector3());
                                            }

                                        }

                                        //组合UI节点构造

                                        HouseGroupProduct cHouseGroup = null;
                                        HouseGroupProduct cHouseGroupLeve1 = null;
                                        // A grouped model moves under the group's 3D node, which
                                        // is created the first time it is needed. The scale is
                                        // saved before reparenting and written back afterwards.
                                        // The position is the saved coordinate divided by
                                        // exceptNum, with marginFloor as height. For example,
                                        // coordinate 1200_800 and an exceptNum of 1000 give x 1.2
                                        // and z 0.8.
                                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out cHouseGroup, out cHouseGroupLeve1);
                                        if (cHouseGroup != null)
                                        {
                                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroup.GUID) == null)
                                            {
                                                ShareMethods.shareMethods.addGroupParentNodeIn3D(cHouseGroup);
                                            }
                                            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroup.GUID);
                                            //保存3D 缩放数据
                                            Vector3 scalevalue = new Vector3(_3DGObj.transform.localScale.x, _3DGObj.transform.localScale.y, _3DGObj.transform.localScale.z);
                                            if (groupObj != null)
                                            {
                                                _3DGObj.transform.parent = groupObj.transform;
                                            }

                                            string[] coordinateStr = _roomProDto.coordinate.Split('_');
                                            _3DGObj.transform.localPosition = new Vector3(float.Parse(coordinateStr[0]) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, float.Parse(coordinateStr[1]) / ShareMethods.exceptNum);
 
                                            _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                            _3DGObj.transform.localScale = scalevalue;


                                            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);

                                        }
                                        // Parts under the first child of Liang and ZhuZi models
                                        // are painted light gray (240 of 255 on each channel),
                                        // except parts whose lowercase name contains _xnt. One
                                        // frame is yielded per part, which spreads the work across
                                        // frames.
                                        if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
                                        {
                                            GameObject subObj = _3DGObj.transform.GetChild(0).gameObject;
                                            Color grayColor = new Color(240 / 255f, 240 / 255f, 240 / 255f);
                                            for (int k = 0; k < subObj.transform.childCount; k++)
                                            {
                                                yield return 0;
                                                GameObject gObj = subObj.transform.GetChild(k).gameObject;
                                                if (!gObj.name.ToLower().Contains("_xnt"))
                                                {
                                                    gObj.GetComponent<Renderer>().material.color = grayColor;
                                                }

                                            }
                                        }
                                    }

                                }

                                //资源装载完成
                                if (ShareMethods.is3D && proDto != null)
                                {
                                    // In 3D mode the controller is told that this product's model
                                    // has finished loading, keyed by the catalog product ID.
                                    CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                                }

       
                                // Placeholder cleanup runs whether or not a model was
                                // instantiated, so a missing cache entry still clears the loading
                                // boxes and their dictionary entries.
                                if (_2DBox != null)
                                {
                                    Destroy(_2DBox);//删除加载文字
                                }
                                if (_2DLoadingBoxDic != null && _2DLoadingBoxDic.ContainsKey(tempGUID))
                                {
                                    _2DLoadingBoxDic.Remove(tempGUID);
                                }
                                if (_3DBox != null)
                                {
                                    Destroy(_3DBox);//删除加载文字
                                }
                                if (_3DLoadingBoxDic.ContainsKey(tempGUID))
                                {
                                    _3DLoadingBoxDic.Remove(tempGUID);
                                }
                                if (loadingBoxs.ContainsKey(tempGUID))
                                {
                                    loadingBoxs.Remove(tempGUID);
                                }


                                // This call comes after the placeholders are removed and the new
                                // model, if any, is in place.
                                CHouse3D.cHouse3D.ShowModelMeshList();
                            }
                        }
                    }
                    yield return 0;
                    // After one more frame, a product listed in checkPointWallProList is taken off
                    // that list. Its 3D object, looked up by GUID, is passed to
                    // check3DQiangShiPoint. This step sits outside the DeleteStatus branch, so it
                    // runs for deleted products too.
                    if (checkPointWallProList.Contains(_roomProDto.gUID))
                    {
                        checkPointWallProList.Remove(_roomProDto.gUID);
                        GameObject proObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
                        ShareMethods.shareMethods.check3DQiangShiPoint(proObj, _roomProDto);
                    }
                }
            }
            yield return 0;
        }
        yield return 0;
        temp = null;
        // The end log and CheckZuHeBtnShowOrHidden run on every path, including a null proDto or a
        // GUID with no saved data.
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end");
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }
}
