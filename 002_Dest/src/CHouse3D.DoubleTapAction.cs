/*
 * Handles a double tap in the 3D view. It casts one ray from the pointer into the scene and uses
 * the hit collider's layer, tag and FurnitureInfo3D to decide what was tapped. It then looks up
 * that object's data record by GUID and passes a JSON or underscore-joined description to a
 * CSencesController method chosen for that kind of object. Most branches also store the tapped
 * object in currentChooseProduct. A tap on a TiJiaoXian or DingXian strip stores it in
 * curTiJiaoXianAndDingXian; ChangeTiJiaoXianAndDingXianHeight later reads it, resizes the strip
 * and the matching strips on the room's other walls, updates their data and clears the field, so
 * each height change needs its own double tap first.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using BrareNia.Attachment;


public partial class CHouse3D : MonoBehaviour {

    /// <summary>
    /// Works in one pass: an early exit for port 1, one raycast, then tests on the hit in a fixed
    /// order. That order is the stretch layer, the Furniture tag, CustomImage, the other tags, the
    /// single Cube child, the two ceiling partition tags, and finally the accurate-draw fallback.
    /// The first test that matches wins. When the ray hits nothing, only the closing log line runs.
    /// </summary>
    private void myTapTwoAction()
    {
        // With CurUsePort equal to 1, every double tap is ignored before even the opening log line
        // is written.
        if (ShareMethods.currentProgramData.CurUsePort == 1) return; 

        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin");
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // By default the ray sees every layer except layer 22. While the ceiling is being drawn it
        // sees layer 22 only, so in that state the branches below can match only objects on that
        // layer.
        LayerMask mask = (LayerMask)(~(1 << 22));
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            mask = (LayerMask)(1 << 22);
        }
        // The ray reaches at most 10000 world units; anything farther is treated the same as a
        // miss.
        if (Physics.Raycast(ray, out hit, 10000, mask))
        {

            
            //Furniture 家具
            if (hit.transform.gameObject.layer == 15)//15是stretch层
            {
                // Returning here also skips OnTapChooseEnd and the closing log line, so a tap on
                // this layer leaves all state as it was.
                return;
            }
            if (!hit.collider.CompareTag("Furniture"))
            {
                // Every non-furniture hit ends the current choose state in DrawWallSizeInfo before
                // its tag-specific branch below runs; furniture hits never make this call.
                DrawWallSizeInfo.current.OnTapChooseEnd ();
            }
            if (hit.collider.CompareTag("Furniture"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture");
                // The call is skipped during cloud rendering and while the ceiling is being drawn.
                // The CustomImage and TiJiaoXian/DingXian branches repeat the same guard.
                if (!cloudRenderStatus  && !DrawCeilingPartition.current.isDrawCeilingState )
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
                    GameObject curObj = hit.collider.gameObject;

                    FurnitureInfo3D furInfo3D = curObj.GetComponent<FurnitureInfo3D>();

                    // An object tagged Furniture but lacking FurnitureInfo3D ends the whole
                    // handler here, which also skips the drag reset at the end of this branch.
                    if (furInfo3D == null)
                    {
                        return;
                    }

                    // The product record is looked up by the GUID stored on the component. It is
                    // checked for null only inside the Jiaju branch.
                    RoomProductDto tempPro = ShareMethods.GetProductDataByGUID(furInfo3D.myProGUID);

                    // The PinHua check runs before myType is looked at, so a product that passes
                    // it is handled here whatever its FurnitureType. cornerObj is cleared, and the
                    // whole product record is serialised.
                    if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(tempPro) )
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture PinHua 双击拼花");
                        //拼花//
                        currentChooseProduct = furInfo3D.furniture;
                        ShareMethods.cornerObj = null;
                        string str = JsonMapper.ToJson(tempPro);
                        CSencesController.Instance.fnUserClickPinHuaEvent3D(str);
                    }
                    //Jiaju 家具
                    else if (furInfo3D.myType == FurnitureType.Jiaju)
                    {

                        if (tempPro == null)
                        {
                            return;
                        }

                        // dtoParms is fetched from fnGetProducts on the first double tap and then
                        // kept on the component, so later taps on the same object reuse it.
                        if (furInfo3D.dtoParms == null)
                        {
                            furInfo3D.dtoParms = CSencesController.Instance.fnGetProducts(tempPro.productID);
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + furInfo3D.dtoParms.proSort + ",product.productID is:" + tempPro.productID);
                        currentChooseProduct = furInfo3D.furniture;
                        ShareMethods.cornerObj = null;
                        // The product sort decides the message. The five wall-decoration sorts
                        // share one serialised-product message, three sorts go to helper methods,
                        // ZaoXinQiang sends its size, and every other sort falls through to the
                        // group, material and furniture logic in default.
                        switch (furInfo3D.dtoParms.proSort)
                        {
                            case ProduceSortList.defaultWallDengID:
                            case ProduceSortList.default3DWallParentID:
                            case ProduceSortList.defaultGuaHuaID:
                            case ProduceSortList.defaultChuangLianID:
                            case ProduceSortList.defaultShiGaoXian:
                                //壁灯饰品装饰
                                string str = JsonMapper.ToJson(tempPro);
                                CSencesController.Instance.fnUserChickEventWallDecor3D(str);

                                break;
                            case ProduceSortList.defaultDiaoDing:
                                TwoClickDiaoDing(tempPro);
                                break;
                            case ProduceSortList.defaultJiaYing:
                                TwoClickJiaYing (tempPro);
                                break;
                            case ProduceSortList.defaultDiaoDengID:
                            case ProduceSortList.defaultXiDingDengID:
                                TwoClickXiDingDeng(tempPro);
                                break;
                            case ProduceSortList.defaultZaoXinQiang:
                                ChangeType changeZaoXinQiang = new ChangeType();
                                // methodType stays empty here, unlike in the window, door and hole
                                // branches.
                                changeZaoXinQiang.methodType = string.Empty;

                                changeZaoXinQiang.paramsAry.productID = tempPro.productID;
                                // realSize is read as width_length_height: "600_2400_2000" gives
                                // width 600, length 2400 and height 2000. The string must have at
                                // least three underscore-separated parts.
                                string[] strLWHZaoXinQiangAry = tempPro.realSize.Split('_');
                                changeZaoXinQiang.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHZaoXinQiangAry[1]);
                                changeZaoXinQiang.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHZaoXinQiangAry[0]);
                                changeZaoXinQiang.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHZaoXinQiangAry[2]);

                                string strZaoXinQiang = JsonMapper.ToJson(changeZaoXinQiang);

                                CSencesController.Instance.fnUserChickEventSculpture3D(strZaoXinQiang);
                                break;
                            default://普通
                                
                                HouseGroupProduct currentsubGroupPro = null;
                                HouseGroupProduct curLeve1Gro = null;
                                // The product GUID is used to find its groups. After the call only
                                // curLeve1Gro is used, and a non-null value sends the group
                                // message below. doubProNew starts with isGroup 0 for the
                                // single-object path.
                                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(tempPro.gUID, out currentsubGroupPro, out curLeve1Gro); DoubleClickProduct doubProNew = new DoubleClickProduct();
                                doubProNew.RoomProduct = tempPro.Clone();
                                doubProNew.isGroup = 0;
                                double aroundcolloder=0;
                                if (curLeve1Gro != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");
                                    //翻转状态
                                    doubProNew.FlipStatus = curLeve1Gro.FlipStatus;

                                    doubProNew.isGroup = 1;
                                    //是否是套系
                                    if (curLeve1Gro.FavoriteGroupGUID != null && curLeve1Gro.FavoriteGroupGUID != string.Empty)
                                    {
                                        doubProNew.FavoriteGroupGUID = curLeve1Gro.FavoriteGroupGUID;
                                        doubProNew.isFavoriteGroup = "1";
                                    }
                                    else
                                    {
                                        doubProNew.isFavoriteGroup = "0";
                                    }
                                    // Type is 1 when isproAroundProdut accepts the product. It is
                                    // 2 when isAroundProductByData does, in which case that call's
                                    // out value is sent as AroundRadian. Otherwise it is 0. If
                                    // both tests would pass, the first one wins.
                                    if (ShareMethods.shareMethods.isproAroundProdut(tempPro))
                                    {
                                        doubProNew.Type=1;
                                    }
                                    else if (ShareMethods.shareMethods.isAroundProductByData(tempPro, out aroundcolloder ))
                                    {
                                        doubProNew.AroundRadian = aroundcolloder;
                                        doubProNew.Type = 2;
                                    }else{
                                        doubProNew.Type = 0;
                                    }

                                    string doubProStrNew = JsonMapper.ToJson(doubProNew);

                                    CSencesController.Instance.fnUserChickEvent3D(doubProStrNew);
                                }
                                else
                                {

                                    // For a product outside any group, the GUID is tried as an
                                    // accurate-draw floor mark, then as a beam, and then the
                                    // product is checked for being a material. Only when all of
                                    // these fail is it treated as ordinary furniture.
                                    RoomFloorMark accurateFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furInfo3D.myProGUID);
                                    Beam accurateBeam = AccurateDrawShareMathods.current.GetBeamDataByGUID(furInfo3D.myProGUID);

                                    if (accurateFloorMark != null)
                                    {
                                        AccurateDrawRoom.current.doubleTapFloorMark(accurateFloorMark);
                                    }else if (accurateBeam != null)
                                    {
                                        AccurateDrawRoom.current.doubleTapBeam(accurateBeam);
                                    }
                                    else if (furInfo3D.dtoParms.IsMaterial)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");
                                        // canDelete depends only on the product sort. Here it is
                                        // written onto the stored product record before that
                                        // record is serialised; the ordinary-furniture path sets
                                        // it on the DoubleClickProduct instead.
                                        tempPro.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furInfo3D.dtoParms.proSort);
                                        string sucaiStr = JsonMapper.ToJson(tempPro);
                                        CSencesController.Instance.fnUserChickEventSucai3D(sucaiStr);

                                    }
                                    else//普通家具非组合///
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                        doubProNew.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furInfo3D.dtoParms.proSort);
                                        string doubProStrSuCai = JsonMapper.ToJson(doubProNew);
                                        CSencesController.Instance.fnUserChickEvent3D(doubProStrSuCai);
                                        // Only ordinary non-group furniture is registered with
                                        // DrawWallSizeInfo, as both currentObj and currentXNT.
                                        DrawWallSizeInfo.current.currentObj = hit.transform.gameObject;
                                        DrawWallSizeInfo.current.currentXNT = hit.transform.gameObject;
                                    }
                                }
                                break;
                        }
                    }
                    else if (furInfo3D.myType == FurnitureType.Window )
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture Window 双击窗户");
                        //窗户//
                        RoomWallWindowDto windDto = ShareMethods.searchWindowFromData(furInfo3D.myProGUID);
                        if (windDto != null)
                        {
                            currentChooseProduct = furInfo3D.furniture;
                            ChangeType changeEven = new ChangeType();
                            changeEven.methodType = "ClickWindow";

                            string[] strLWHAry = windDto.realSize.Split('_');
                            changeEven.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[1]);
                            changeEven.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[0]);
                            changeEven.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[2]);
                            // marginFloor is multiplied by 10 before sending, so a stored 0.9 goes
                            // out as 9. The realSize parts only pass through StringToFloat and get
                            // no such factor.
                            changeEven.paramsAry.margin = (double)windDto.marginFloor * 10;
                            changeEven.paramsAry.productID = windDto.doorProductID;
                            changeEven.paramsAry.MirrorValue = windDto.FlipStatus;
                            changeEven.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
                            // With basicsProviderType 2 the message marks the window as not
                            // changeable; any other value allows changes. The door and hole
                            // branches follow the same rule.
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                changeEven.paramsAry.CanChange = false;
                            }
                            else
                            {
                                changeEven.paramsAry.CanChange = true;
                            }
                            changeEven.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
                            string str = JsonMapper.ToJson(changeEven);
                            CSencesController.Instance.fnUserChickWindowEvent3D(str);
                        }
                    }
                    else if (furInfo3D.myType == FurnitureType.Door )
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture 双击门");
                        //门//
                        RoomWallDoorDto doorDto = ShareMethods.searchDoorFromData(furInfo3D.myProGUID);
                        if (doorDto != null)
                        {
                            currentChooseProduct = furInfo3D.furniture;
                            ChangeType changeEven = new ChangeType();
                            // Doors use the same methodType and the same sending method as
                            // windows. Only the data lookup and the sort passed to
                            // getTapProCanDelete differ.
                            changeEven.methodType = "ClickWindow";

                            string[] strLWHAry = doorDto.realSize.Split('_');
                            changeEven.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[1]);
                            changeEven.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[0]);
                            changeEven.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[2]);
                            changeEven.paramsAry.margin = (double)doorDto.marginFloor * 10;
                            changeEven.paramsAry.productID = doorDto.doorProductID;
                            changeEven.paramsAry.MirrorValue = doorDto.FlipStatus;
                            changeEven.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                changeEven.paramsAry.CanChange = false;
                            }
                            else
                            {
                                changeEven.paramsAry.CanChange = true;
                            }

                            changeEven.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
                            string str = JsonMapper.ToJson(changeEven);
                            CSencesController.Instance.fnUserChickWindowEvent3D(str);
                        }
                    }
                    else if (furInfo3D.myType == FurnitureType.Other)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture other");
                        //开口///
                        RoomWallHoleDto holeDto = ShareMethods.searchHoleFromData(furInfo3D.myProGUID);
                        if (holeDto != null)
                        {
                            currentChooseProduct = furInfo3D.furniture;
                            ChangeType changeEven = new ChangeType();
                            // Holes have their own methodType and sending method and, unlike
                            // windows and doors, send no LightValue.
                            changeEven.methodType = "ClickHoule";

                            string[] strLWHAry = holeDto.realSize.Split('_');
                            changeEven.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[1]);
                            changeEven.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[0]);
                            changeEven.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strLWHAry[2]);
                            changeEven.paramsAry.margin = (double)holeDto.marginFloor * 10;
                            changeEven.paramsAry.productID = holeDto.doorProductID;
                            changeEven.paramsAry.MirrorValue = holeDto.FlipStatus;
                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                changeEven.paramsAry.CanChange = false;
                            }
                            else
                            {
                                changeEven.paramsAry.CanChange = true;
                            }
                            changeEven.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
                            string str = JsonMapper.ToJson(changeEven);
                            CSencesController.Instance.fnUserChickEventHole3D(str);
                        }
                    }
                    // Runs after any Furniture branch that did not return early, including a
                    // window, door or hole with no data record. When isIOSandAndroid is true,
                    // dragging is turned off.
                    if (ShareMethods.isIOSandAndroid())
                    {
                        CancelDragEnabled_False();
                    }
            }
            else if (hit.collider != null && hit.collider.CompareTag("CustomImage"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin CustomImage");
                if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
                GameObject curObj = hit.collider.gameObject;
                currentChooseProduct = curObj;
                // The custom image record is found by using the hit object's name as its GUID.
                HouseUsedCustomImage userCustomImageDto = ShareMethods.GetUserCustomImageDataByGUID(curObj.name);
                TwoClickCustomImage(userCustomImageDto, 1);
            }
            else
            {
                if (hit.collider != null && (hit.collider.CompareTag("TiJiaoXian") || hit.collider.CompareTag("DingXian") ))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin TiJiaoXian DingXian");
                    // Stored for ChangeTiJiaoXianAndDingXianHeight, which reads it later and sets
                    // it back to null. It is stored even when the wall record below cannot be
                    // found.
                    curTiJiaoXianAndDingXian = hit.collider.gameObject;
                    if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                    // The collider name must have the form wallGUID_side with at least two parts.
                    // The first part finds the wall; the second, a or b in any case, picks which
                    // side's height and ID are read.
                    string idString = hit.collider.name.Split('_')[0];
                    string sideString = hit.collider.name.Split('_')[1];
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(idString);
                    int chooseHeight = 0;
                    string idText = string.Empty;
                    string typeStr= string.Empty;
                    if (wallDto != null)
                    {

                        if (sideString.ToLower() == "a")
                        {
                            if (hit.collider.CompareTag("TiJiaoXian"))
                            {
                                typeStr = "tijiaoxian";
                                chooseHeight = wallDto.WallMeshATiJiaoXianHeight;
                                idText = wallDto.WallMeshATiJiaoXianID;
                            }
                            else if (hit.collider.CompareTag("DingXian"))
                            {
                                typeStr = "dingxian";
                                chooseHeight = wallDto.WallMeshADingXianHeight;
                                idText = wallDto.WallMeshADingXianID;
                            }

                        }
                        else if (sideString.ToLower() == "b")
                        {
                            if (hit.collider.CompareTag("TiJiaoXian"))
                            {
                                typeStr = "tijiaoxian";
                                chooseHeight = wallDto.WallMeshBTiJiaoXianHeight;
                                idText = wallDto.WallMeshBTiJiaoXianID;
                            }
                            else if (hit.collider.CompareTag("DingXian"))
                            {
                                typeStr = "dingxian";
                                chooseHeight = wallDto.WallMeshBDingXianHeight;
                                idText = wallDto.WallMeshBDingXianID;
                            }
                        }
                        // Multiplication binds before string concatenation, so the height is
                        // multiplied by 10 first: ID "T1" with height 12 on a TiJiaoXian gives
                        // "T1_120_tijiaoxian". A side other than a or b sends "_0_", with an empty
                        // ID and type.
                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(idText + "_" + chooseHeight * 10 + "_" + typeStr);
                    }
                }
                else if (hit.collider.CompareTag("Celling"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Celling");
                    // The ceiling partition draw state is switched on before the controller is
                    // notified.
                    DrawCeilingPartition.current.setCeilingOpenDrawState(true);
                    CSencesController.Instance.fnDoubleCeilingPartition();
                }
                else if (hit.collider.CompareTag("SGXFloor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin SGXFloor");
                    currentChooseProduct = hit.transform.gameObject;
                    if (hit.transform.parent != null && hit.transform.parent.parent != null)
                    {
                        // The product GUID is the name of the hit object's grandparent, which is
                        // why both parent levels are checked. The message is TexSize_1_ProductID,
                        // taken from the product's ProductFloor.
                        RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(hit.transform.parent.parent.name);
                        string ciZhuanTexSize = roomPro.ProductFloor.TexSize;
                        CSencesController.Instance.fnCiZhuanViewMessage(ciZhuanTexSize + "_1_" + roomPro.ProductFloor .ProductID);
                    }
                }
                else if (hit.collider.CompareTag("Wall"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Wall");
                    currentChooseProduct = hit.transform.gameObject;
                    if (hit.transform.parent != null)
                    {
                        RoomWallDto temWall = ShareMethods.GetWallDataByGUID(hit.transform.parent.name);
                        if (temWall != null)
                        {
                            string ciZhuanTexSize = string.Empty;
                            string proID = string.Empty;
                            // The mesh name decides the side. A name containing "_A"
                            // (case-sensitive) uses side A's texture; any other name uses side
                            // B's.
                            if (hit.transform.name.Contains("_A"))
                            {
                                ciZhuanTexSize = temWall.WallMeshATex.TexSize;
                                proID = temWall.WallMeshATex.ProductID;
                            }
                            else
                            {
                                ciZhuanTexSize = temWall.WallMeshBTex.TexSize;
                                proID = temWall.WallMeshBTex.ProductID;
                            }
                            CSencesController.Instance.fnCiZhuanViewMessage(ciZhuanTexSize + "_1_" + proID );
                        }
                    }
                }
                else if (hit.collider.CompareTag("Floor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Floor");
                    currentChooseProduct = hit.transform.gameObject;
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(currentChooseProduct.name);
                    // floorTextureID must be longer than one character. A missing or shorter ID
                    // does nothing, not even an alert.
                    if (roomDto != null && roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 1)
                    {
                        Products productIn = CSencesController.Instance.fnGetProducts(roomDto.floorTextureID);
                        if (productIn.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            // Only floor tiles whose numeric ID is above newDizhuanID get the tile
                            // view message, with middle flag 1. Lower IDs and floors of any other
                            // sort get the FloorDontChange alert. int.Parse expects the ID to be a
                            // whole number.
                            if (int.Parse(roomDto.floorTextureID) > ShareMethods.newDizhuanID)
                            {
                                string ciZhuanTexSize = roomDto.FloorTex.TexSize;
                                CSencesController.Instance.fnCiZhuanViewMessage(ciZhuanTexSize + "_1_" + roomDto.FloorTex.ProductID);
                            }
                            else
                            {
                                CSencesController.Instance.fnAlertMessage("FloorDontChange");
                            }
                        }
                        else
                        {
                            CSencesController.Instance.fnAlertMessage("FloorDontChange");
                        }

                    }
                }
                else if (hit.collider.CompareTag("yaoxian"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxian");
                    //腰线
                    ChangeType changeYaoXian = new ChangeType();
                    // The yaoxian data is read from the FurnitureInfo3D on the hit object itself.
                    YaoXianDto ColliderYaoXianDto = hit.transform.gameObject.GetComponent<FurnitureInfo3D>().yaoXianDto ;

                    // RoomHeight is the house height multiplied by exceptNum and by the program
                    // Scale. Width, margin and product ID come straight from the DTO.
                    changeYaoXian.paramsAry.RoomHeight =ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;
                    changeYaoXian.paramsAry.width = ColliderYaoXianDto.Width;
                    changeYaoXian.paramsAry.margin = ColliderYaoXianDto.MarginFloor;
                    changeYaoXian.paramsAry.productID = ColliderYaoXianDto.YaoXianTex.ProductID;

                    if (ColliderYaoXianDto.MyGroupGUID != null && ColliderYaoXianDto.MyGroupGUID != string.Empty)
                    {

                        List<YaoXianDto> tempGroupTaoQuAry = ShareMethods.getGroupYaoXianDto(ColliderYaoXianDto.MyGroupGUID );

                        // isUseAllRoom is 1 only when the group holds more than one yaoxian. A
                        // single-member group, a null list or an empty group GUID all give 0.
                        if (tempGroupTaoQuAry != null && tempGroupTaoQuAry.Count > 1)
                        {
                            changeYaoXian.paramsAry.isUseAllRoom = 1;
                        }
                        else
                        {
                            changeYaoXian.paramsAry.isUseAllRoom = 0;
                        }
                    }
                    else
                    {
                        changeYaoXian.paramsAry.isUseAllRoom = 0;
                
                    }
                    currentChooseProduct = hit.transform.gameObject;
                    string str = JsonMapper.ToJson(changeYaoXian);
                    CSencesController.Instance.fnUserChickEventYaoXian3D(str);
                }
                else if (hit.collider.CompareTag("boDaXian"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian");
                    ////波打线
                    currentChooseProduct = hit.transform.gameObject;

                    // Only the selection is stored; the message carries the fixed argument "0" and
                    // no data about the tapped object.
                    CSencesController.Instance.fnBoDaXianMessage("0");
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian end");
                }
                else if (hit.collider.CompareTag("boDaXianFenQu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXianFenQu");
                    //波打线分区
                    currentChooseProduct = hit.transform.gameObject;
                
                    // Applies the same tile rule as the Floor branch, but to the partition's own
                    // FloorTex, and sends middle flag 0 instead of 1.
                    BoDaXianDto boDaXianDtoCC = currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
                    Products productIn = CSencesController.Instance.fnGetProducts (boDaXianDtoCC.FloorTex.ProductID);
                    if (productIn.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        if (int.Parse(boDaXianDtoCC.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                        {
                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDtoCC.FloorTex.TexSize + "_0_" + boDaXianDtoCC.FloorTex.ProductID);
                        }
                        else
                        {
                            CSencesController.Instance.fnAlertMessage("FloorDontChange");
                        }

                    }
                    else
                    {
                        CSencesController.Instance.fnAlertMessage("FloorDontChange");
                    }

                }
                else if (hit.collider.CompareTag("yaoxianfenqu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu");

                    //腰线分区
                    currentChooseProduct = hit.transform.gameObject;
                    foreach (YaoXianDto yaoDto  in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList )
                    {
                        if (yaoDto.WallTex.GUID  == hit.transform.name)
                        {
                            currentChooseProduct = hit.transform.gameObject;
                        
                        }
                    }

                    // The DTO comes from FurnitureInfo3D on the hit object, and its WallTex is
                    // sent as TexSize_0_ProductID.
                    YaoXianDto temYaoXianDto =currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;

                    CSencesController.Instance.fnCiZhuanViewMessage(temYaoXianDto.WallTex.TexSize + "_0_" + temYaoXianDto.WallTex.ProductID);

                }
                else if (hit.collider.transform.childCount == 1 && hit.collider.transform.GetChild(0).name == "Cube")
                {
                    // This test comes after every tag check except the two ceiling partition tags.
                    // Any remaining hit whose collider has exactly one child named Cube has its
                    // name recorded as currentChooseBox before the delete-box message is sent.
                    DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hit.collider.name;
                    CSencesController.Instance.fnDeleteLoadingBoxMessage();
                }
                else if (hit.collider.CompareTag("CeilingPartitionFloor"))
                {
                    // The chosen partition is stored on DrawCeilingPartition before the modify
                    // message, which carries methodType floor and no parameters.
                    DrawCeilingPartition.current.currentChooseCeilingObj = hit.collider.gameObject;
                    ChangeType typeMethord = new ChangeType();
                    typeMethord.methodType = "floor";
                    string str = JsonMapper.ToJson(typeMethord);
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(str);
                    DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hit.transform.gameObject, false);
                }
                else if (hit.collider.CompareTag("CeilingPartition"))
                {
                    ChangeType typeMethord = new ChangeType();
                    typeMethord.methodType = "bounds";
                    DrawCeilingPartition.current.currentChooseCeilingObj = hit.collider.gameObject;
                    Vector3 point0 = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[0];
                    Vector3 point1 = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[1];
                    // The direction of the edge from vertex 0 to vertex 1 in the XZ plane picks
                    // changeType. Angles below 45, between 135 and 225, or above 315 give "0" (30
                    // and 180 both do). Every other angle gives "1", including 90, 270 and the
                    // exact values 45, 135, 225 and 315. The mesh needs at least two vertices.
                    float angl=DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(point0.x, point0.z), new Vector2(point1.x, point1.z));
                    if (angl<45 ||(angl < 225 && angl > 135) || angl>315 )
                    {
                        typeMethord.paramsAry.changeType = "0";
                    }
                    else
                    {
                        typeMethord.paramsAry.changeType ="1";
                    }
                    string str = JsonMapper.ToJson(typeMethord);
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(str);

                    DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hit.transform.gameObject, false);
                }
                else
                {
                    // Any other hit goes to the accurate-draw handler with a zero Vector2, not
                    // with the tap position.
                    AccurateDrawShareMathods.current.OnDoubleTap3D(new Vector2());
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction end");
    }


    /// <summary>
    /// Applies a new height to the strip chosen by the last TiJiaoXian/DingXian double tap, then to
    /// the matching strips on the other walls of the same room. height uses the same units as the
    /// wall DTO fields, and the transform scale uses height / exceptNum. IsRecord controls the undo
    /// entry for the tapped wall; no undo entry is made here for neighbour walls. The method does
    /// nothing when no strip is selected.
    /// </summary>
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool IsRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeTiJiaoXianAndDingXianHeight");
        if (curTiJiaoXianAndDingXian != null)
        {
            // The strip name must have the form wallGUID_side_type with at least three parts. Side
            // a is matched in any case and any other side counts as b. A type other than
            // tijiaoxian or dingxian still rescales the strip but changes no data.
            String idString = curTiJiaoXianAndDingXian.name.Split('_')[0];
            String sideString = curTiJiaoXianAndDingXian.name.Split('_')[1];
            String typeString = curTiJiaoXianAndDingXian.name.Split('_')[2];

            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(idString);
            GameObject wallObj = ShareMethods.getWallObjectByGUID(idString);
            GameObject wallMesh = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_" + sideString);
            float changdu=0;
            float meterHeight = (float)height / ShareMethods.exceptNum;
            if (typeString.ToLower() == "tijiaoxian")
            {
                if (sideString.ToLower() == "a")
                {
                    if (IsRecord)
                    {
                        // The undo entry is taken before WallMeshATiJiaoXianHeight is overwritten.
                        // changdu is also computed before the assignment, because afterwards the
                        // difference would always be zero; the other three cases keep the same
                        // order.
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshATiJiaoXianHeight, wallDto);
                    }
                    changdu = ((float)height - (float)wallDto.WallMeshATiJiaoXianHeight)/ShareMethods.exceptNum;
                    wallDto.WallMeshATiJiaoXianHeight = height;
                }
                else
                {
                    if (IsRecord)
                    {
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBTiJiaoXianHeight, wallDto);
                    }
                    changdu = ((float)height - (float)wallDto.WallMeshBTiJiaoXianHeight)/ShareMethods.exceptNum;
                    wallDto.WallMeshBTiJiaoXianHeight = height;
                }
                // The strip's centre moves along its own up axis by half the height change, while
                // its Y scale is set to the full new height. Going from 100 to 120 moves it up by
                // 10 / exceptNum and makes it 20 / exceptNum taller, which keeps the lower edge
                // fixed for a mesh centred on its pivot. DingXian strips move down instead, which
                // keeps their upper edge fixed.
                curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.up * ( changdu/2)); 
            }
            else if (typeString.ToLower() == "dingxian")
            {
                if (sideString.ToLower() == "a")
                {
                    if (IsRecord)
                    {
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshADingXianHeight, wallDto);
                    }
                    changdu = ((float)height - (float)wallDto.WallMeshADingXianHeight)/ShareMethods.exceptNum;
                    wallDto.WallMeshADingXianHeight = height;
                }
                else
                {
                    if (IsRecord)
                    {
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBDingXianHeight, wallDto);
                    }
                    changdu = ((float)height - (float)wallDto.WallMeshBDingXianHeight)/ShareMethods.exceptNum;
                    wallDto.WallMeshBDingXianHeight = height;
                }
                curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.down * (changdu/2));
            }
            // Scale Y is set to the absolute new height rather than multiplied, so repeated calls
            // with the same height give the same size.
            curTiJiaoXianAndDingXian.transform.localScale = new Vector3(curTiJiaoXianAndDingXian.transform.localScale.x, meterHeight, curTiJiaoXianAndDingXian.transform.localScale.z);
            //改变与他相连的墙也需要改变
            RoomDto thisSideRoom = ShareMethods.GetWallMeshInRoom(wallDto, wallMesh);
            if (typeString.ToLower() == "tijiaoxian")
            {
                thisSideRoom.tiJiaoXianHeight = height;
            }
            else if(typeString.ToLower() == "dingxian")
            {
                thisSideRoom.dingXianheight = height;
            }
            foreach (String wallGUIDIn in thisSideRoom.WallGUIDList)
            {
                // GUIDs are compared case-insensitively, so the tapped wall, already handled
                // above, is skipped.
                if (wallGUIDIn.ToLower() == idString.ToLower())
                {
                    continue;
                }

                RoomWallDto wallDtoIn = ShareMethods.GetWallDataByGUID(wallGUIDIn);
                GameObject wallObjIn = ShareMethods.getWallObjectByGUID(wallGUIDIn);

                GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObjIn, "wallmesh_a");
                GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallObjIn, "wallmesh_b");

                // Each neighbour wall's A and B meshes are checked by room GUID for facing this
                // room. If both sides do, only side A is changed.
                bool isRoomA = false;
                bool isRoomB = false;
                RoomDto roomA = ShareMethods.GetWallMeshInRoom(wallDtoIn, wallMeshA);
                if (roomA != null && roomA.gUID == thisSideRoom.gUID)
                {
                    isRoomA = true;
                }
                RoomDto roomB = ShareMethods.GetWallMeshInRoom(wallDtoIn, wallMeshB);
                if (roomB != null && roomB.gUID == thisSideRoom.gUID)
                {
                    isRoomB = true;
                }
                if (typeString.ToLower() == "tijiaoxian")
                {
                    if (isRoomA)
                    {
                        // Neighbour strips are found by name under the shared parent, using the
                        // same wallGUID_side_type pattern. A wall with no such strip is skipped,
                        // and its DTO height is written only when the strip exists.
                        GameObject tiJiaoObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallGUIDIn + "_a_" + typeString);
                        if (tiJiaoObj != null)
                        {
                            tiJiaoObj.transform.localScale = new Vector3(tiJiaoObj.transform.localScale.x, meterHeight, tiJiaoObj.transform.localScale.z);
                            wallDtoIn.WallMeshATiJiaoXianHeight =height;
                            // Neighbours are shifted by the same changdu, which comes from the
                            // tapped wall's old height, not from their own stored height; they
                            // also get the same scale.
                            tiJiaoObj.transform.position += tiJiaoObj.transform.TransformDirection(Vector3.up * ( changdu/2)); 
                        }
                    }
                    else if (isRoomB)
                    {
                        GameObject tiJiaoObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallGUIDIn + "_b_" + typeString);
                        if (tiJiaoObj != null)
                        {
                            tiJiaoObj.transform.localScale = new Vector3(tiJiaoObj.transform.localScale.x, meterHeight, tiJiaoObj.transform.localScale.z);
                            wallDtoIn.WallMeshBTiJiaoXianHeight = height;
                            tiJiaoObj.transform.position += tiJiaoObj.transform.TransformDirection(Vector3.up * (changdu/2)); 
                        }
                    }
                }
                else if (typeString.ToLower() == "dingxian")
                {
                    if (isRoomA)
                    {
                        GameObject dingObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallGUIDIn + "_a_" + typeString);
                        if (dingObj != null)
                        {
                            dingObj.transform.localScale = new Vector3(dingObj.transform.localScale.x, meterHeight, dingObj.transform.localScale.z);
                            wallDtoIn.WallMeshADingXianHeight = height;
                            dingObj.transform.position += dingObj.transform.TransformDirection(Vector3.down * (changdu/2));
                        }
                    }
                    else if (isRoomB)
                    {
                        GameObject dingObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallGUIDIn + "_b_" + typeString);
                        if (dingObj)
                        {
                            dingObj.transform.localScale = new Vector3(dingObj.transform.localScale.x, meterHeight, dingObj.transform.localScale.z);
                            wallDtoIn.WallMeshBDingXianHeight = height;
                            dingObj.transform.position += dingObj.transform.TransformDirection(Vector3.down * (changdu/2));
                        }
                    }
                }
            }

            // Clearing the selection means a further call does nothing until a strip is double
            // tapped again.
            curTiJiaoXianAndDingXian = null;
        }
    }
}
