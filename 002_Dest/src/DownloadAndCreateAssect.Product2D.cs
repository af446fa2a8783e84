/*
 * Turns furniture product data into 2D top-view sprites under the house plan parent in an NGUI
 * scene. createProductGobjIn2D runs once a product's data is available. It matches every room item
 * still waiting on that product ID in waitingLoadDic that also owns a loading box in
 * _2DLoadingBoxDic. For each match it builds the sprite at the box's spot, optionally places and
 * turns it through IntelligenceIsPut, attaches it to its group, then destroys the box and counts
 * the load. createProductGObj2D rebuilds one sprite straight from saved room-item data when its
 * texture is already cached, and otherwise falls back to a loading box; both methods apply the
 * same size, depth, z and flip rules and tag the sprite with a FurnitureInfo3D.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dest.Math;
using System.Collections.Generic;

/// <summary>
/// 1.查询，是否在内存：
///     1.1 存在，下载相应的贴图， 贴图赋到模型上
///     1.2 否，播放loading动画 等待数据就绪在显示
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// 创建2D产品，替换等待中的loading框
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="obj"></param>
    /// <param name="proDto"></param>
    /// <param name="downloadURL"></param>
    public void createProductGobjIn2D(Texture2D tex, GameObject obj, Products proDto, string downloadURL) {
        // With no product data there is nothing to match against the waiting list, so neither the
        // log lines nor the group-button check run.
        if (proDto == null) {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D begin");
        // The loop removes entries from waitingLoadDic, so it walks a copy; enumerating the live
        // dictionary while removing from it would throw.
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        foreach (string tempKey in temp.Keys) {
            // Keys are room item GUIDs and values are product IDs; several room items can wait on
            // the same product, and each matching one that still has a loading box is handled in
            // this same pass.
            if (temp[tempKey] == proDto.ID && _2DLoadingBoxDic.ContainsKey(tempKey)) {
                // The waiting entry is removed before any of the checks below, so an item skipped
                // later (missing box or room data, wall item, ceiling sort) is not matched again
                // by a later call for this product.
                waitingLoadDic.Remove(tempKey);

                GameObject tempObj = _2DLoadingBoxDic[tempKey];
                // The room item data supplies the size string, angle, flip state, texture choice
                // and group membership for the sprite.
                RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(tempKey);
                // A destroyed box or unknown room item is skipped; its waiting entry is already
                // gone, while its entry in _2DLoadingBoxDic stays.
                if (tempObj == null || roomProDto == null) {
                   continue ;
                }
                // Stays null unless the floor-item branch below builds the sprite.
                GameObject gobj = null;
                string flipStatus = roomProDto.FlipStatus;
                // Only items with no wall GUID (null or empty) are built here; wall-bound items
                // fall through with nothing created and their loading box left in place.
                if ( roomProDto.wallGUID == null || roomProDto.wallGUID.Length <= 0) {
                    // For the four excluded sorts no sprite is made, and the loading box is
                    // neither destroyed nor removed from _2DLoadingBoxDic.
                    if (proDto.proSort != ProduceSortList.defaultDiaoDengID
                       && proDto.proSort != ProduceSortList.defaultDiaoDing
                         && proDto.proSort != ProduceSortList.defaultXiDingDengID
                       && proDto.proSort != ProduceSortList.defaultLiang)////顶灯不需要参与默认摆放
                    {
                        // Instantiates the 2D top-image prefab as a child of the house parent,
                        // named by the room item GUID and tagged as furniture.
                        gobj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage); //AddChild 2d 家具
                        gobj.tag = "Furniture";
                        gobj.name = roomProDto.gUID;
                        gobj.transform.localScale = new Vector3(1, 1, 1);
                        // The sprite starts at the loading box's spot; the placement branches
                        // below may move it, and a group parent later replaces it with the saved
                        // coordinate.
                        gobj.transform.localPosition = tempObj.transform.localPosition;  //家具的位置坐标   
                        // In automatic placement mode the category name picks which
                        // IntelligenceIsPut routines compute angle and position. Each branch
                        // writes the angle, an "x_y" coordinate and the room GUID back into
                        // roomProDto so the saved data matches the sprite. Categories not listed
                        // keep the box position and the already saved angle.
                        if (IntelligenceIsPut.current.isZhiNengBaiFang)
                        {
                            if (proDto.categoryName == "衣柜")
                            {
                                // Every model is processed and each pass overwrites the angle,
                                // position and coordinate, so with several models the last one
                                // decides; with an empty ModelList the sprite stays at the box
                                // spot.
                                foreach (ProductModels models in proDto.ModelList)
                                {
                                    double angle = 0;
                                    Vector3 out01 = Vector3.zero;
                                    // The placer receives the box position with z fixed at -6; the
                                    // z of its output is dropped and -6 is used again.
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    //计算旋转角度
                                    IntelligenceIsPut.current.grtYiguimenAngle(out angle);
                                    roomProDto.angle = angle;
                                    // This +180 turn is only provisional: the rotation is set
                                    // again from roomProDto.angle alone after the depth rules.
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                    //放置坐标点
                                    IntelligenceIsPut.current.RetumChestPos(pos, models.Weight, out out01);
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                    // The coordinate has only two parts, so if the item belongs to
                                    // a group the later coordinate parse finds no third part and
                                    // falls back to z -6.
                                    roomProDto.coordinate = out01.x + "_" + out01.y;

                                    // The first room that is not deleted and contains the placed
                                    // spot is taken; if none does, RoomDtoGuid is left as it was.
                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }
                            }
                            else if (proDto.categoryName == "床")
                            { 
                                // Beds and bedding share both the angle routine and RetumBEDPos;
                                // bedside tables share only the angle routine.
                                foreach (ProductModels models in proDto.ModelList)
                                {
                                    //计算坐标点
                                    //需要设置角度
                                    double angle = 0;
                                    Vector3 out01 = Vector3.zero;
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    IntelligenceIsPut.current.getchuangAngle(out angle);
                                    roomProDto.angle = angle;
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                    IntelligenceIsPut.current.RetumBEDPos(pos, models.Weight, out out01);
                                    // As in every branch, the placer's output z is ignored and -6
                                    // is used.
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                    roomProDto.coordinate = out01.x + "_" + out01.y;

                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }
                            }
                            else if (proDto.categoryName == "床头柜")
                            {

                                foreach (ProductModels models in proDto.ModelList)
                                {
                                    //计算角度和坐标点
                                    double angle = 0;
                                    Vector3 out01 = Vector3.zero;
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    IntelligenceIsPut.current.getchuangAngle(out angle);
                                    roomProDto.angle = angle;
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                    // Bedside tables take the bed angle but have their own
                                    // position routine, fed with models.Weight.
                                    IntelligenceIsPut.current.RetumChuangtouguiPos(pos, models.Weight, out out01);
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                    roomProDto.coordinate = out01.x + "_" + out01.y;

                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }
                            }
                            else if (proDto.categoryName == "地毯/地垫")
                            {
                                foreach (ProductModels models in proDto.ModelList)
                                {
                                    //计算坐标点
                                    double angle = 0;
                                    Vector3 out01 = Vector3.zero;
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    // Rugs have their own angle routine.
                                    IntelligenceIsPut.current.getditanAngle(out angle);
                                    roomProDto.angle = angle;
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                    // The rug position routine takes no model dimension, only the
                                    // box position.
                                    IntelligenceIsPut.current.RetumDiTanPos(pos, out out01);
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                    roomProDto.coordinate = out01.x + "_" + out01.y;

                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }
                            }

                            else if (proDto.categoryName == "台灯")
                            {
                                // Desk lamps compute no new angle: the sprite uses whatever angle
                                // roomProDto already holds, and only the position and marginFloor
                                // are updated.
                                foreach (ProductModels models in proDto.ModelList)
                                {
                                    Vector3 out01 = Vector3.zero;
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));
                                    IntelligenceIsPut.current.RetumTaiDengPos(pos, out out01);
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);

                                    roomProDto.coordinate = out01.x + "_" + out01.y;
                                    //里面有一部分取值没获取到，放到这里为了再次赋值为什么要赋值现在还是不清楚
                                    double marginFloor = 0;
                                    // marginFloor is fetched on each pass and overwrites the saved
                                    // value, so the last model's pass decides it.
                                    IntelligenceIsPut.current.getTaiDengmarginFloor(out marginFloor);
                                    roomProDto.marginFloor = marginFloor;

                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }
                            }
                            else if (proDto.categoryName == "床品/床垫")
                            {
                                foreach (ProductModels models in proDto.ModelList)
                                { //计算角度和坐标点
                                    double angle = 0;
                                    Vector3 out01 = Vector3.zero;
                                    Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                    IntelligenceIsPut.current.getchuangAngle(out angle);
                                    roomProDto.angle = angle;
                                    gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                    IntelligenceIsPut.current.RetumBEDPos(pos, models.Weight, out out01);
                                    gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                    roomProDto.coordinate = out01.x + "_" + out01.y;

                                    roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                }

                            }
                            else if (proDto.categoryName == "沙发")
                            {
                                //计算坐标点
                                ProductModels models = proDto.ModelList[0];
                                // From the sofa branch onward only ModelList[0] is read, so these
                                // branches need at least one model.
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                // Tea tables also take the sofa angle routine, but with the sign
                                // flipped.
                                IntelligenceIsPut.current.getshafaAngle(out angle);
                                roomProDto.angle = angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                Debug.Log(" _models.Weight, _models.Weight," + models.Weight);
                                // RetumProductPos receives the sofa model's Weight value.
                                IntelligenceIsPut.current.RetumProductPos(pos, models.Weight, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;

                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                            }
                            else if (proDto.categoryName == "茶几/边桌")
                            {
                                //计算坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                IntelligenceIsPut.current.getshafaAngle(out angle);
                                // The sofa angle is negated for the tea table; for example, a
                                // returned 90 saves -90.
                                roomProDto.angle = -angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                          
                                int ChajiType = 0;
                                // Sizes pick a shape code for the placer, with inclusive bounds.
                                // Length 600 with Weight 800 gives 5, Length 1200 with Weight 600
                                // gives 6, and anything outside both ranges, such as Length 900,
                                // stays 0.
                                if (models.Length >= 400  && models.Length <= 750 && models.Weight >= 400 && models.Weight <= 1100)
                                {
                                    //圆形
                                    ChajiType = 5;
                                }
                                else if (models.Length >= 1100 && models.Length <= 1500 && models.Weight >= 500 && models.Weight <= 800)
                                {
                                    //方桌
                                    ChajiType = 6;
                                }
                                // The shape code goes to the placer together with the model's
                                // Weight.
                                IntelligenceIsPut.current.RetumProductChaJiPos(pos, models.Weight, ChajiType, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;

                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                
                            }
                            else if (proDto.categoryName == "电视柜")
                            {
                                //计算坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                // TV stands and floor cabinets share both the angle routine and
                                // RetumProductDianShiGuiPos.
                                IntelligenceIsPut.current.getdianshiguiAngle(out angle);
                                roomProDto.angle = angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                IntelligenceIsPut.current.RetumProductDianShiGuiPos(pos,models.Weight, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;

                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;

                            }

                            else if (proDto.categoryName == "地柜")
                            {
                                //计算坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                IntelligenceIsPut.current.getdianshiguiAngle(out angle);
                                roomProDto.angle = angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                IntelligenceIsPut.current.RetumProductDianShiGuiPos(pos,models.Weight, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;

                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                            }
                            else if (proDto.categoryName == "窗帘")
                            {
                                //计算坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                IntelligenceIsPut.current.getchuanglianAngle(out angle);
                                // The curtain angle is negated, like the tea table's.
                                roomProDto.angle = -angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                IntelligenceIsPut.current.RetumProductChuangLianPos(pos, models.Weight, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;

                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                            }
                            else if (proDto.categoryName == "餐桌")
                            {
                                //计算角度坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                IntelligenceIsPut.current.getChanZhuoAngle(out angle);
                                // The dining table angle is negated and shifted a quarter turn: a
                                // returned 30 gives -120, and a returned 0 gives -90.
                                roomProDto.angle = -angle - 90;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                // Placed against a named background wall through ProductPos, using
                                // the model Length rather than the Weight that most other branches
                                // pass.
                                IntelligenceIsPut.current.ProductPos("cantingbeijingqiang", pos,models.Length, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;
                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                            }
                            else if (proDto.categoryName == "餐椅")
                            {
                                //计算角度和坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                // The chair counter is raised before ProductCanYiPos runs, so that
                                // call sees this chair already counted.
                                IntelligenceIsPut.current.createCanYiNum++;
                                // Angle comes out of the same call as the position, and no
                                // rotation is set in this branch; the sprite is turned by the
                                // general rotation step further down.
                                IntelligenceIsPut.current.ProductCanYiPos("cantingbeijingqiang", pos, models.Length, out out01,out angle);
                                roomProDto.angle = angle;
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;
                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;


                            }
                            else if (proDto.categoryName == "餐边柜/餐车")
                            {
                                //计算角度和坐标点
                                ProductModels models = proDto.ModelList[0];
                                double angle = 0;
                                Vector3 out01 = Vector3.zero;
                                Vector3 pos = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -6);
                                // Sideboards reuse the wardrobe angle routine and the chest
                                // position routine.
                                IntelligenceIsPut.current.grtYiguimenAngle(out angle);
                                roomProDto.angle = angle;
                                gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)roomProDto.angle + 180));

                                IntelligenceIsPut.current.RetumChestPos(pos, models.Weight, out out01);
                                gobj.transform.localPosition = new Vector3(out01.x, out01.y, -6);
                                roomProDto.coordinate = out01.x + "_" + out01.y;
                                roomProDto.RoomDtoGuid = ShareMethods.GetLoactionInRoomInside(out01) ?? roomProDto.RoomDtoGuid;
                                Debug.Log("创建~~~~~~~~~~");
                            }
                        }

                        // The decoration sort gets z -7 here, then -7.5 from the depth rules
                        // below.
                        if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                            gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7);
                        }

                        string textureURL = string.Empty;
                        // Items that count as pinhua take their texture URL from the room item
                        // itself, all others from the first model's PlanformUrl; the texture is
                        // then fetched by that URL.
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto)) {
                            textureURL = roomProDto.ProductDtoTextureURL;
                        } else {
                            textureURL = proDto.ModelList[0].PlanformUrl;
                        }
                        if (gobj != null && gobj.GetComponent<UITexture>() != null) {
                            gobj.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(textureURL);
                        }
                        // realSize holds two numbers joined by "_"; each is divided by
                        // furnitureScale and truncated, e.g. "1800_900" with a scale of 10 gives a
                        // 180 by 90 widget. The same numbers size the BoxCollider so it matches
                        // the sprite.
                        string[] size = roomProDto.realSize.Split('_');
                        int width = (int)(float.Parse(size[0]) / ShareMethods.furnitureScale);
                        int height = (int)(float.Parse(size[1]) / ShareMethods.furnitureScale);
                        gobj.GetComponent<UITexture>().GetComponent<UIWidget>().width = width;
                        gobj.GetComponent<UITexture>().GetComponent<UIWidget>().height = height;
                        BoxCollider bc =  gobj.AddComponent<BoxCollider>();
                        bc.size = new Vector3(width, height, 1);

						// Depth and z go by sort: pinhua gets depth 9 with z unchanged, rug 10 at
						// -6.5, decoration 12 or 13 at -7.5, and everything else 11 at -7. NGUI
						// draws higher depth over lower within a panel.
						if (proDto.proSort == ProduceSortList.defaultPinHua) {
							gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 9;
						}else if (proDto.proSort == ProduceSortList.defaultDiTanID) {
							gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 10;
							gobj.transform.localPosition = new Vector3 (gobj.transform.localPosition.x, gobj.transform.localPosition.y, -6.5f);
						}else if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                            // This split reads the room item's categoryID; both branches share z
                            // -7.5 and differ only in depth.
                            if (roomProDto.categoryID == 3175)
                            {
                                gobj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7.5f);
                            }
                            else
                            {
                                 gobj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                  gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7.5f);
                            }
							
						} else {
							gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 11;
							gobj.transform.localPosition = new Vector3 (gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7);
						}
                        // The final rotation comes from roomProDto.angle alone and replaces any
                        // +180 turn set during placement; a saved angle of -90 leaves the sprite
                        // at -90.
                        gobj.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,(float)roomProDto.angle));

                        HouseGroupProduct groupDto = null;
                        HouseGroupProduct levelGroupDto = null;
                        // Looks up the item's group and a second group returned as levelGroupDto;
                        // the room search below uses that second group's node.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roomProDto.gUID, out groupDto, out levelGroupDto);
                        if (groupDto != null)
                        {
                            // The group's 2D node is created on first use, so the first grouped
                            // item to load makes it and later ones reuse it.
                            if (ShareMethods.shareMethods.getGroupNodeObjIn2D(groupDto.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentObjIn2D(groupDto);
                            }
                            GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(groupDto.GUID);
                            // Setting parent keeps the sprite's world placement, so position,
                            // scale and angle are then set again as local values in the group
                            // node's space.
                            gobj.transform.parent = groupObj.transform;
                            // The saved coordinate may be "x_y" or "x_y_z"; with two parts z falls
                            // back to -6, which replaces the z chosen by the depth rules, e.g.
                            // "120_40" gives (120, 40, -6).
                            string[] coordinates = roomProDto.coordinate.Split('_');
                            float z = -6;
                            if (coordinates.Length == 3)
                            {
                                z = float.Parse(coordinates[2]);
                            }
                            gobj.transform.localPosition =  new Vector3(float.Parse(coordinates[0]), float.Parse(coordinates[1]),z);
                            gobj.transform.localScale = new Vector3(1, 1, 1);
                            gobj.transform.localEulerAngles = new Vector3(0, 0, (float)roomProDto.angle);

                            //判断房间
                            GameObject levelGobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(levelGroupDto.GUID);
                            if (levelGobj != null)
                            {
                                // Room membership is tested with the level group node's local
                                // position rather than the item's own.
                                Vector2 pos = new Vector2(levelGobj.transform.localPosition.x, levelGobj.transform.localPosition.y);
                                RoomDto findRoom = null;
                                foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                                {
									// Rooms with DeleteStatus 1 are skipped; the first remaining
									// room for which TriangleInPolygonOuterOther returns false is
									// taken, so RoomList order decides when several qualify.
									if (room.DeleteStatus == 1) { continue;}
                                    if(!ShareMethods.TriangleInPolygonOuterOther(room.WallGUIDList,pos))
                                    {
                                        findRoom = room;
                                        break;
                                    }
                                }
                                // When a room is found, the item and the group both record its
                                // GUID, and the item GUID is added to the room's list only once;
                                // with no room found, the RoomDtoGuid set earlier stays.
                                if (findRoom != null)
                                {
                                    if (findRoom.RoomProductDtoGUIDList == null)
                                    { findRoom.RoomProductDtoGUIDList = new List<string>(); }
                                    roomProDto.RoomDtoGuid = findRoom.gUID;
                                    groupDto.RoomDtoGUID =findRoom.gUID;
                                    if (!findRoom.RoomProductDtoGUIDList.Contains(roomProDto.gUID))
                                    {
                                        findRoom.RoomProductDtoGUIDList.Add(roomProDto.gUID);
                                    }
                                }
                            }
                        }
                        // Applies the saved flip state to the finished sprite.
                        ChangeProduct.Instance.MirrorOverturn(roomProDto.FlipStatus, gobj, false, false);
                        // Marks the sprite as type 0 with no 3D furniture object and attaches its
                        // GUID, sort and product data.
                        FurnitureInfo3D fnInfo = gobj.AddComponent<FurnitureInfo3D>();
                        fnInfo.myType = 0;
                        fnInfo.myProGUID = roomProDto.gUID;
                        fnInfo.myProSort = proDto.proSort;
                        fnInfo.furniture = null;
                        fnInfo.dtoParms = proDto;
                        // The loading box is destroyed only after the sprite is complete, and the
                        // counter passed to CSencesController rises by one for each sprite built.
                        GameObject.Destroy(tempObj);
                        ShareMethods.my2DProductTheCurrentLoad++;
                        CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
                        // Dropping the box entry completes the hand-over; together with the
                        // earlier waitingLoadDic removal, this room item is no longer tracked as
                        // loading.
                        _2DLoadingBoxDic.Remove(tempKey);
                        if (loadingBoxs.ContainsKey(tempKey)) {
                            _2DLoadingBoxDic.Remove(tempKey);
                        }
                    }
                }
                
            }
        }
        temp = null;
        proDto = null;
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D end");
        // Runs once after all matching items, whether or not any sprite was built.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Rebuilds one floor item's 2D sprite from saved room-item data and returns it. It returns
    /// null when the item has a wall GUID, or when its texture is not cached yet, in which case
    /// CreateProLoadingBoxIn2D is called instead.
    /// </summary>
    public GameObject createProductGObj2D(RoomProductDto _roomProDto) {
        Debug.Log("创建2d产品，通过数据");
        GameObject gobj = null;
        string flipStatus = _roomProDto.FlipStatus;
        // The coordinate is split as "x_y" with an optional third part, but only x and y are read;
        // z comes from the sort rules.
        string[] coordinate = _roomProDto.coordinate.Split('_');
        // The product is looked up by productID and supplies the sort, the model texture URL and
        // the category.
        Products proDto = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0) {
            string textureURl = null;
            // Here the pinhua test is proSort alone, not the room-item check used by
            // createProductGobjIn2D.
            if(proDto.proSort == ProduceSortList.defaultPinHua){
                 textureURl = _roomProDto.ProductDtoTextureURL;
            }else{
                 textureURl = proDto.ModelList[0].PlanformUrl;
            }
           

            // The sprite is built only when the texture URL is already a key in textureAssetDic;
            // otherwise a loading box is created in its place.
            if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(textureURl)){
                gobj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);  //AddChild 2d导入墙体产品
                gobj.tag = "Furniture";
                gobj.name = _roomProDto.gUID;
                gobj.transform.localScale = new Vector3(1, 1, 1);
                // Position comes straight from the saved coordinate at z -6; "250_-80" gives (250,
                // -80, -6) before the depth rules change z.
                gobj.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), -6);  //家具的位置坐标 
                if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                     gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7);
                }

                if (gobj != null && gobj.GetComponent<UITexture>() != null) {
                    gobj.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(textureURl);
                }
                // Same size rule as in createProductGobjIn2D: each realSize part divided by
                // furnitureScale and truncated, used for both widget and collider.
                string[] size = _roomProDto.realSize.Split('_');
                int width = (int)(float.Parse(size[0]) / ShareMethods.furnitureScale);
                int height = (int)(float.Parse(size[1]) / ShareMethods.furnitureScale);
                gobj.GetComponent<UITexture>().GetComponent<UIWidget>().width = width;
                gobj.GetComponent<UITexture>().GetComponent<UIWidget>().height = height;
                BoxCollider bc = gobj.AddComponent<BoxCollider>();
                bc.size = new Vector3(width, height, 1);
				// Same depth and z rules as above, except decorations split on the product's
				// CategoryID 3200 rather than on the room item's categoryID.
				if (proDto.proSort == ProduceSortList.defaultPinHua) {
					gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 9;
				}else if (proDto.proSort == ProduceSortList.defaultDiTanID) {
					gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 10;
					gobj.transform.localPosition = new Vector3 (gobj.transform.localPosition.x, gobj.transform.localPosition.y, -6.5f);
				}else if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                    if (proDto.CategoryID == 3200) { 
                        gobj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                        gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7.5f);
                    }
                    else
                    {
                         gobj.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                        gobj.transform.localPosition = new Vector3(gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7.5f);
                    }
				} else {
					gobj.GetComponent<UITexture>().GetComponent<UIWidget> ().depth = 11;
					gobj.transform.localPosition = new Vector3 (gobj.transform.localPosition.x, gobj.transform.localPosition.y, -7);
				}
                // No placement or +180 turn here: the saved angle is used as is, and the sprite is
                // not attached to any group.
                gobj.transform.localRotation =  Quaternion.Euler(new Vector3(0f,0f,(float)_roomProDto.angle));
                ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, gobj, false, false);
                FurnitureInfo3D fnInfo = gobj.AddComponent<FurnitureInfo3D>();
                fnInfo.myType = 0;
                fnInfo.myProGUID = _roomProDto.gUID;
                fnInfo.myProSort = proDto.proSort;
                fnInfo.furniture = null;
                fnInfo.dtoParms = proDto;
            }else{
                // No sprite is made in this case, so gobj stays null and the caller receives null.
                CreateProLoadingBoxIn2D(_roomProDto, proDto, true);
            }

        }
        // Null for wall items and for items whose texture was not yet cached.
        return gobj;
    }
}
