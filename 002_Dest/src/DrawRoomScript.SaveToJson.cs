/*
 * Builds the save payload for the current house plan as a coroutine on the DrawRoomScript
 * component. It waits for the screenshot coroutines, clones ShareMethods.currentProgramData, and
 * refills the clone's room, wall, point and room-product lists with clones of live entries whose
 * DeleteStatus is 0. It then adds product lists and floor, ceiling and wall areas measured from
 * scene objects. For each room it gathers groups, product ids and BoDaXian, TiJiaoXian, DingXian
 * and YaoXian data into a RoomGroupDto, writes group JSON files under the persistent data path,
 * and may call fnAddGroupOK and SplitGroup. The finished clone is serialized with LitJson and
 * passed to one of two CSencesController callbacks, with isSaving turning away any call made while
 * a run is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class DrawRoomScript : MonoBehaviour
  {

      #region 素材更换及房间信息更改


      //重新获取json数据

      public IEnumerator SaveProgramDataToJson(bool isEnterDeco)
      {
          // The method is a Unity coroutine, so the caller must start it with StartCoroutine. It
          // pauses at each yield: once for each screenshot coroutine and, in the OSX editor only,
          // for one more frame near the end.
          Debug.Log("点击保存回传json数据q");
          ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin");
          // A save needs both a house with walls and isSaving false. If either check fails, the
          // else branch calls fnUserHouseNull. A call made while a save is still running is
          // therefore reported the same way as a house with no walls.
          if (ShareMethods.CurrentHouseIsHaveWall() == true && isSaving == false)
          {
              // The flag is set before the first yield, so a call that arrives during the
              // screenshot waits is turned away. It is cleared only near the end, just before the
              // JSON is built.
              this.isSaving = true;
              bool ishaveImage = false;
              // A null solutionTextures list and an empty one both count as having no image.
              if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count != 0)
              {
                  ishaveImage = true;
              }
              // The full CutImage pass runs only when the plan has no solution textures yet.
              if (ishaveImage == false)
              {
                  yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
              }
              // NumCutImage runs on every save. Both waits finish before the clone below is taken,
              // so the clone reflects whatever those coroutines leave in currentProgramData.
              yield return StartCoroutine(ToCSpriteShareMethods.current.NumCutImage(true));
              // Everything from here on builds the returned copy. The live currentProgramData is
              // still read for lookups and, in a few marked places, edited in place.
              HouseLayoutSolutionDto returnProgramData = ShareMethods.currentProgramData.Clone();
              // When CurUsePort is 1, the returned copy keeps only the screenshots whose RoomGUID
              // equals CPortRoomGUID. Each live entry with a different RoomGUID is removed from
              // the copy's list.
              if (ShareMethods.currentProgramData.CurUsePort == 1)
              {
                  Debug.Log("returnProgramData.solutionTextures1111 = " + returnProgramData.solutionTextures.Count);
                  for (int i = returnProgramData.solutionTextures.Count - 1; i >= 0; i--)
                  {
                      D3ProductScreenshotRelationshipDto screen = ShareMethods.currentProgramData.solutionTextures[i];
                      if (screen.RoomGUID != ShareMethods.currentProgramData.CPortRoomGUID)
                      {
                          returnProgramData.solutionTextures.Remove(screen);
                      }
                  }
              }
              // The clone's four main lists are replaced with new lists. Below they are refilled
              // with clones of live entries whose DeleteStatus is 0, so deleted rooms, walls,
              // points and room products do not reach the payload through these lists.
              returnProgramData.RoomList = new List<RoomDto>();
              returnProgramData.WallList = new List<RoomWallDto>();
              returnProgramData.PointList = new List<RoomPointDto>();
              returnProgramData.RoomProductDtoList = new List<RoomProductDto>();
              // DetailedList is filled by saveHouselayoutGetDetailedList on this component, before
              // any room data is changed.
              returnProgramData.DetailedList = saveHouselayoutGetDetailedList();
              foreach (RoomDto temp in ShareMethods.currentProgramData.RoomList)
              {
                  // Only rooms with DeleteStatus 0 are cloned. A room with any other status is
                  // dropped from the payload.
                  if (temp.DeleteStatus == 0)
                  {
                      returnProgramData.RoomList.Add(temp.Clone());
                  }
                  Debug.Log("room" + ShareMethods.currentProgramData.RoomList[0].Products);
              }
              foreach (RoomWallDto temp in ShareMethods.currentProgramData.WallList)
              {
                  if (temp.DeleteStatus == 0)
                  {
                      RoomWallDto t = temp.Clone();
                      // Door, window and hole lists are rebuilt with cloned items only when the
                      // live list has entries. The later removal of deleted openings then works on
                      // these new lists and not on the live wall's lists. An empty list is left as
                      // Clone produced it.
                      if (temp.WallDoorList.Count > 0)
                      {
                          t.WallDoorList = new List<RoomWallDoorDto>();
                          foreach (RoomWallDoorDto door in temp.WallDoorList)
                          {
                              t.WallDoorList.Add(door.Clone());
                          }
                      }
                      if (temp.WallWindowList.Count > 0)
                      {
                          t.WallWindowList = new List<RoomWallWindowDto>();
                          foreach (RoomWallWindowDto window in temp.WallWindowList)
                          {
                              t.WallWindowList.Add(window.Clone());
                          }
                      }
                      if (temp.WallHoleList.Count > 0)
                      {
                          t.WallHoleList = new List<RoomWallHoleDto>();
                          foreach (RoomWallHoleDto hole in temp.WallHoleList)
                          {
                              t.WallHoleList.Add(hole.Clone());
                          }
                      }
                      returnProgramData.WallList.Add(t);
                  }
              }
              // Points are filtered the same way as rooms.
              foreach (RoomPointDto temp in ShareMethods.currentProgramData.PointList)
              {
                  if (temp.DeleteStatus == 0)
                  {
                      returnProgramData.PointList.Add(temp.Clone());
                  }
              }
              // Room products are filtered the same way. The log line inside the loop writes the
              // live list size once for every entry.
              foreach (RoomProductDto temp in ShareMethods.currentProgramData.RoomProductDtoList)
              {
                  Debug.Log("ShareMethods.currentProgramData.RoomProductDtoList =" + ShareMethods.currentProgramData.RoomProductDtoList.Count);
                  if (temp.DeleteStatus == 0)
                  {
                      returnProgramData.RoomProductDtoList.Add(temp.Clone());
                  }
              }

              // pros collects the product list for ProductsList by calling CHouse3D once for each
              // live room that is not deleted.
              List<ProductDtos> pros = new List<ProductDtos>();

              #region 获取各房间产品列表

              // alreadydetectionwall is emptied before the room loop, so every save starts its
              // GetProductAndWuCaiList calls with that field cleared.
              CHouse3D.cHouse3D.alreadydetectionwall = string.Empty;
              // The loop reads the live RoomList, not the filtered copy, but skips the same rooms
              // with DeleteStatus 1.
              foreach (RoomDto temp in ShareMethods.currentProgramData.RoomList)
              {
                  List<Wucai> wuCaiList;
                  List<ProductDtos> productList;
                  if (temp.DeleteStatus == 1)
                      continue;
                  // Only the productList output is used here. Its items are appended in room
                  // order.
                  CHouse3D.cHouse3D.GetProductAndWuCaiList(temp, out productList);
                  pros.AddRange(productList);
              }
              returnProgramData.ProductsList = pros;

              #endregion

              ////计算地板，吊顶，墙面的材质面积
              #region 计算墙地面的材质面积

              //计算地板，吊顶的材质面积
              double houseallarea = 0;
              // Floor and ceiling areas are read back from each room's floor object. The AreaLabel
              // text is split on '㎡' and the part before it is parsed. For example, a label of
              // "12.5㎡" gives 12.5, which is stored as both the ceiling and the floor area and
              // added to the house total.
              foreach (RoomDto room in returnProgramData.RoomList)
              {
                  if (room.DeleteStatus == 1)
                      continue;
                  GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
                  // A room without a floor object keeps the area values it already had and adds
                  // nothing to HouseAllArea.
                  if (floor != null)
                  {
                      String area = floor.transform.FindChild("AreaLabel").GetComponent<UILabel>().text;
                      string[] _areaSpilt = area.Split(new char[] { '㎡' });
                      room.ceilingMaterialArea = shareMathD.StringToFloat(_areaSpilt[0]);
                      room.floorMaterialArea = shareMathD.StringToFloat(_areaSpilt[0]);
                      houseallarea += room.floorMaterialArea;
                  }
              }
              // HouseAllArea is the sum of the floor areas found above. When no floor object is
              // found, it is 0.
              returnProgramData.HouseAllArea = houseallarea;
              //计算墙面的材质面积
              foreach (RoomWallDto wallDto in returnProgramData.WallList)
              {
                  if (wallDto.DeleteStatus == 1)
                      continue;
                  // A wall without a scene object keeps its stored area values. Every other wall
                  // is measured from renderer bounds, side A and side B separately.
                  GameObject wallObj = ShareMethods.getWallObjectByGUID(wallDto.gUID);
                  if (wallObj == null)
                  {
                      continue;
                  }
                  GameObject wallObjA = null;
                  // A missing WallMesh_A child, or a child without a Renderer, leaves
                  // WallmeshAArea unchanged.
                  if (wallObj.transform.FindChild("WallMesh_A") != null)
                  {
                      wallObjA = wallObj.transform.FindChild("WallMesh_A").gameObject;
                  }
                  if (wallObjA != null)
                  {
                      if (wallObjA.GetComponent<Renderer>() != null)
                      {
                          // A wall side's area is the diagonal of its renderer bounds on the x-z
                          // plane multiplied by houseHeight. For example, with bounds min (0, 0,
                          // 0) and max (3, 2.8, 4) the distance is 5, so a houseHeight of 2.8
                          // gives 14.
                          Vector3 min = wallObjA.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallObjA.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          wallDto.WallmeshAArea = distance * (float)(ShareMethods.currentProgramData.houseHeight);
                      }

                  }

                  GameObject wallmeshATiJiaoXian = null;
                  GameObject wallmeshADingXian = null;
                  // The side "a" TiJiaoXian and DingXian objects come back through out parameters
                  // and may be null. Each one that is present and has a Renderer is measured in
                  // the same way as the wall.
                  ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "a", out wallmeshATiJiaoXian, out wallmeshADingXian);
                  if (wallmeshATiJiaoXian != null)
                  {
                      if (wallmeshATiJiaoXian.GetComponent<Renderer>() != null)
                      {
                          Vector3 min = wallmeshATiJiaoXian.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallmeshATiJiaoXian.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          // This uses a fixed factor of 0.1 instead of the house height, so an x-z
                          // distance of 5 gives 0.5.
                          wallDto.WallMeshATiJiaoXianArea = distance * 0.1f;
                      }

                  }
                  // The DingXian object is measured with the same 0.1 factor as the TiJiaoXian.
                  if (wallmeshADingXian != null)
                  {
                      if (wallmeshADingXian.GetComponent<Renderer>() != null)
                      {
                          Vector3 min = wallmeshADingXian.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallmeshADingXian.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          wallDto.WallMeshADingXianArea = distance * 0.1f;
                      }
                  }

                  // Side B repeats the side A measurements, using the WallMesh_B child and the
                  // side "b" TiJiaoXian and DingXian objects, and writes the B fields.
                  GameObject wallObjB = null;
                  if (wallObj.transform.FindChild("WallMesh_B") != null)
                  {
                      wallObjB = wallObj.transform.FindChild("WallMesh_B").gameObject;
                  }
                  if (wallObjB != null)
                  {
                      if (wallObjB.GetComponent<Renderer>() != null)
                      {
                          Vector3 min = wallObjB.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallObjB.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          wallDto.WallmeshBArea = distance * (float)(ShareMethods.currentProgramData.houseHeight);
                      }
                  }

                  GameObject wallmeshBTiJiaoXian = null;
                  GameObject wallmeshBDingXian = null;
                  ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "b", out wallmeshBTiJiaoXian, out wallmeshBDingXian);
                  if (wallmeshBTiJiaoXian != null)
                  {
                      if (wallmeshBTiJiaoXian.GetComponent<Renderer>() != null)
                      {
                          Vector3 min = wallmeshBTiJiaoXian.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallmeshBTiJiaoXian.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          wallDto.WallMeshBTiJiaoXianArea = distance * 0.1f;
                      }

                  }
                  if (wallmeshBDingXian != null)
                  {
                      if (wallmeshBDingXian.GetComponent<Renderer>() != null)
                      {
                          Vector3 min = wallmeshBDingXian.GetComponent<Renderer>().bounds.min;
                          Vector3 max = wallmeshBDingXian.GetComponent<Renderer>().bounds.max;
                          float distance = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                          wallDto.WallMeshBDingXianArea = distance * 0.1f;
                      }
                  }
              }

              #endregion

              #region 删除DeleteStatus =1的元素
              // Deleted walls are collected first and removed only after the loop ends. Removing
              // items from a List while a foreach walks it throws InvalidOperationException. Every
              // list below uses the same collect-then-remove pattern.
              List<RoomWallDto> deleteWalls = new List<RoomWallDto>();
              //删除DeleteStatus =1的墙面元素
              foreach (RoomWallDto wallDto in returnProgramData.WallList)
              {
                  if (wallDto.DeleteStatus == 1)
                      deleteWalls.Add(wallDto);
                  else
                  {
            #region
            // For walls that stay, deleted windows, doors and holes are pruned from that wall's
            // own lists, again in two steps.
            List<RoomWallWindowDto> deleteWallWindows = new List<RoomWallWindowDto>();
              List<RoomWallDoorDto> deleteWallDoors = new List<RoomWallDoorDto>();
              List<RoomWallHoleDto> deleteWallHoles = new List<RoomWallHoleDto>();
              //删除DeleteStatus =1的洞口元素
              foreach (RoomWallWindowDto wallWindow in wallDto.WallWindowList)
              {
                  if (wallWindow.DeleteStatus == 1)
                      deleteWallWindows.Add(wallWindow);
              }
              foreach (RoomWallWindowDto wallWindow in deleteWallWindows)
              {
                  wallDto.WallWindowList.Remove(wallWindow);
              }
              //删除DeleteStatus =1的门洞元素
              foreach (RoomWallDoorDto wallDoor in wallDto.WallDoorList)
              {
                  if (wallDoor.DeleteStatus == 1)
                      deleteWallDoors.Add(wallDoor);
              }
              foreach (RoomWallDoorDto wallDoor in deleteWallDoors)
              {
                  wallDto.WallDoorList.Remove(wallDoor);
              }
              //删除DeleteStatus =1的孔洞元素
              foreach (RoomWallHoleDto wallHole in wallDto.WallHoleList)
              {
                  if (wallHole.DeleteStatus == 1)
                      deleteWallHoles.Add(wallHole);
              }
              foreach (RoomWallHoleDto wallHole in deleteWallHoles)
              {
                  wallDto.WallHoleList.Remove(wallHole);
              }
            #endregion
                  }
            }

              // Custom images with State 1 are removed from the live currentProgramData list, not
              // from the returned copy. This step therefore changes the plan that stays in memory.
              List<HouseUsedCustomImage> deleteCustoms = new List<HouseUsedCustomImage>();
              foreach (HouseUsedCustomImage _seldImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
              {
                  if (_seldImage.State == 1)
                  {
                      deleteCustoms.Add(_seldImage);
                  }
              }
              foreach (HouseUsedCustomImage _hi in deleteCustoms)
              {
                  ShareMethods.currentProgramData.HouseUsedCustomImage.Remove(_hi);
              }

              //删除DeleteStatus =1的墙面元素
              foreach (RoomWallDto wallDto in deleteWalls)
              {
                  returnProgramData.WallList.Remove(wallDto);
              }
              // Points, room products and rooms of the copy are pruned by DeleteStatus 1 in the
              // same two-step way.
              List<RoomPointDto> deletePoints = new List<RoomPointDto>();
              //删除DeleteStatus =1的点元素
              foreach (RoomPointDto point in returnProgramData.PointList)
              {
                  if (point.DeleteStatus == 1)
                      deletePoints.Add(point);
              }
              foreach (RoomPointDto point in deletePoints)
              {
                  returnProgramData.PointList.Remove(point);
              }

              //删除DeleteStatus =1的贴图数据
              List<RoomProductDto> deleteProducts = new List<RoomProductDto>();

              foreach (RoomProductDto productDto in returnProgramData.RoomProductDtoList)
              {
                  if (productDto.DeleteStatus == 1)
                      deleteProducts.Add(productDto);
              }
              foreach (RoomProductDto productDto in deleteProducts)
              {
                  returnProgramData.RoomProductDtoList.Remove(productDto);
              }

              List<RoomDto> deleteRooms = new List<RoomDto>();

              foreach (RoomDto roomDto in returnProgramData.RoomList)
              {
                  if (roomDto.DeleteStatus == 1)
                      deleteRooms.Add(roomDto);
              }
              foreach (RoomDto roomDto in deleteRooms)
              {
                  returnProgramData.RoomList.Remove(roomDto);
              }
              #endregion


        ////快速复制样板间所需数据。保存时候，把数据创建
        #region 快速复制样板间所需数据。保存时候，把数据创建

        List<string> noloadPros = new List<string>();
        // noloadPros collects each key of the 2D and 3D loading-box dictionaries whose object
        // still has a child named "Cube". A key found in both dictionaries is kept only once, and
        // a null object is skipped.
        foreach (string temppro in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
        {
            GameObject tempObj = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[temppro];
            if (tempObj != null)
            {
                if (tempObj.transform.FindChild("Cube") != null)
                {
                    if (!noloadPros.Contains(temppro))
                    {
                        noloadPros.Add(temppro);
                    }
                }
            }
        }
        foreach (string temppro in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
        {
            GameObject tempObj = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[temppro];
            if (tempObj != null)
            {
                if (tempObj.transform.FindChild("Cube") != null)
                {
                    if (!noloadPros.Contains(temppro))
                    {
                        noloadPros.Add(temppro);
                    }
                }
            }
        }
        // Each collected key is first looked for as a product GUID in the copy's rooms. Only the
        // first room that holds it loses it, and the search stops there.
        foreach (string temppro in noloadPros) //去除所有的没有下载完成的组合
        {
            bool isbreak = false;
            foreach (RoomDto roomDto in returnProgramData.RoomList)//删除房间中noLoad的组合
            {
                if (roomDto.RoomProductDtoGUIDList.Contains(temppro))
                {
                    isbreak = true;
                    if (roomDto.RoomProductDtoGUIDList.Contains(temppro))
                    {
                        roomDto.RoomProductDtoGUIDList.Remove(temppro);
                    }

                    break;
                }
            }
            // This branch runs only when no room held the key. Every group whose GUID appears as a
            // substring of the key counts as matched, because the test is Contains. A key that
            // embeds a group GUID inside other text therefore matches too.
            if (isbreak == false)//去除形如新房间_sofa组合 和 新房间_sofa组合纳入组合的组合
            {
                foreach (HouseGroupProduct group in returnProgramData.groupProductList)
                {
                    if (temppro.Contains(group.GUID))
                    {
                        // All sub-products returned by GetGroupAllSubProduct for a matched group
                        // are removed from the room named by the group's RoomDtoGUID. Only the
                        // first room with that GUID is edited.
                        List<string> tempGroupAllSubProduct = ShareMethods.shareMethods.GetGroupAllSubProduct(group);

                        foreach (RoomDto roomDto in returnProgramData.RoomList)
                        {
                            if (roomDto.gUID == group.RoomDtoGUID)
                            {
                                foreach (string temp in tempGroupAllSubProduct)
                                {
                                    if (roomDto.RoomProductDtoGUIDList.Contains(temp))
                                    {
                                        roomDto.RoomProductDtoGUIDList.Remove(temp);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        //把组合加入到RoomList的 RoomGroupList groupList里面
        Debug.Log("//快速复制样板间所需数据。保存时候，把数据创建   20");
        // Each room of the copy now gets a RoomGroupDto built from live group and product data.
        // The room DTO itself is edited in place: its Groups, Products and RoomGroupProductJson
        // are all rewritten.
        foreach (RoomDto _room in returnProgramData.RoomList)
        {
            Debug.Log("//快速复制样板间所需数据。保存时候，把数据创建   666666666666");
            // HaveProductInFloorNum counts the room's product GUIDs that resolve to data for which
            // isOnlyCreateIn3D returns false. The log line after the loop reports it.
            int HaveProductInFloorNum = 0;
            for (int i = 0; i < _room.RoomProductDtoGUIDList.Count; i++)
            {
                string productGUID = _room.RoomProductDtoGUIDList[i];
                foreach (string pro in noloadPros) //去除所有的没有下载完成的组合
                {
                    if (pro.Contains(productGUID))
                    {
                        continue;
                    }
                }
                // A GUID with no product data adds nothing to the count.
                RoomProductDto _p = ShareMethods.GetProductDataByGUID(productGUID);
                if (_p != null)
                {
                    if (ShareMethods.shareMethods.isOnlyCreateIn3D(_p.categoryID) == false)
                    {
                        HaveProductInFloorNum++;
                    }
                }
            }
            Debug.Log("//快速复制样板间所需数据。保存时候，把数据创建   HaveProductInFloorNum" + HaveProductInFloorNum);
            // returnRoomGroup is created fresh for each room, so its lists start empty. The
            // Default values set further down depend on that.
            RoomGroupDto returnRoomGroup = new RoomGroupDto();
            // Groups is cleared and refilled on every save, so repeated saves do not pile up
            // GroupDto entries.
            _room.Groups.Clear();
            // Only non-deleted groups of this room are considered. Every one of them goes into
            // returnRoomGroup.groupList, but only level 1 groups also become a GroupDto.
            foreach (HouseGroupProduct _group in ShareMethods.currentProgramData.groupProductList)
            {
                if (_group.DeleteStatus == 1)
                {
                    continue;
                }
                if (_group.RoomDtoGUID != _room.gUID)
                {
                    continue;
                }
                if (_group.Level == 1)
                {
                    GroupDto group = new GroupDto();
                    group.GroupGUID = _group.GUID;
                    group.ProductIDs = string.Empty;
                    // ProductIDs joins the productID of each GUID in the comma-separated Products
                    // string. For example, Products "g1,g2" with ids 101 and 102 gives "101,102".
                    // GUIDs without product data are skipped, so an unresolved last GUID leaves a
                    // trailing comma. A null or empty Products string leaves ProductIDs empty.
                    if (_group.Products != null && _group.Products.Length > 0)
                    {
                        string[] products = _group.Products.Split(new char[] { ',' });
                        for (int index = 0; index < products.Length; index++)
                        {
                            RoomProductDto proitem = ShareMethods.GetProductDataByGUID(products[index]);
                            if (proitem == null)
                                continue;
                            if (index == products.Length - 1)
                            {
                                group.ProductIDs += proitem.productID;
                            }
                            else
                            {
                                group.ProductIDs = group.ProductIDs + proitem.productID + ",";
                            }
                        }
                    }

                    #region 保存时创建新的组合图并写入免费组合里以供使用GroupImageURL和GroupJsonURL属性
                    // The group, its sub-groups and the data of all its sub-products are placed in
                    // a FavoritesGroup. That object is serialized with LitJson and written to a
                    // new GUID-named .txt file under APP/ZuHeImages.
                    FavoritesGroup fGroup = new FavoritesGroup();
                    fGroup.groupList = ShareMethods.shareMethods.GetGroupSubGroups(_group);
                    // The group itself is added after its sub-groups, so it comes last in
                    // groupList.
                    fGroup.groupList.Add(_group);
                    List<String> tempgroupAllSubProduct = ShareMethods.shareMethods.GetGroupAllSubProduct(_group);
                    foreach (string temp in tempgroupAllSubProduct)
                    {
                        // A sub-product GUID with no data adds a null entry here.
                        fGroup.groupProList.Add(ShareMethods.GetProductDataByGUID(temp));
                    }
                    string groupjson = LitJson.JsonMapper.ToJson(fGroup);

                    string path = Application.persistentDataPath + "/APP/ZuHeImages/" + Guid.NewGuid().ToString() + ".txt";
                    ShareMethods.CreateU3dLogFile(path, groupjson, 0);
                    // GroupImageURL gets a second GUID with a .png ending, unrelated to the .txt
                    // name. No image is written in this method.
                    group.GroupImageURL = System.Guid.NewGuid().ToString() + ".png";
                    // GroupJsonURL keeps only the file name, taken as the last '/' segment of the
                    // path.
                    string[] temppath = path.Split('/');
                    group.GroupJsonURL = temppath[temppath.Length - 1];

                    #endregion

                    _room.Groups.Add(group);
                }
                // Groups of every level, not only level 1, are added to the room's group list.
                returnRoomGroup.groupList.Add(_group);
            }

            // roomproductids is an ordered list of product ids for this room with no duplicates.
            // It keeps growing through the rest of the room's processing and becomes the Products
            // string.
            List<string> roomproductids = new List<string>();
            // firstproObj ends up as the scene object of the first product that is not only-3D and
            // whose GUID appears in no non-deleted group's Products string.
            GameObject firstproObj = null;

            Debug.Log("//快速复制样板间所需数据。保存时候，把数据创建   77777777");
            for (int i = 0; i < _room.RoomProductDtoGUIDList.Count; i++)
            {
                string productGUID = _room.RoomProductDtoGUIDList[i];
                RoomProductDto temp = ShareMethods.GetProductDataByGUID(productGUID);
                // GUIDs with no data and products with DeleteStatus 1 add nothing to either list.
                if (temp == null)
                    continue;
                if (temp.DeleteStatus == 1)
                {
                    continue;
                }

                // Both lists skip duplicates, so a product id listed under several GUIDs appears
                // only once in Products.
                if (returnRoomGroup.groupProList.Contains(temp) == false)
                {
                    returnRoomGroup.groupProList.Add(temp);
                }
                if (roomproductids.Contains(temp.productID) == false)
                {
                    roomproductids.Add(temp.productID);
                }

                // Only products for which isOnlyCreateIn3D returns false take part in the group
                // object and firstproObj steps.
                if (ShareMethods.shareMethods.isOnlyCreateIn3D(temp.categoryID) == false)
                {
                    GameObject tempObj = ShareMethods.GetProductGObj(productGUID);
                    if (tempObj != null)
                    {
                        // Each scene object found is appended to the shared currentGroupObjs list
                        // on ShareMethods.
                        ShareMethods.shareMethods.currentGroupObjs.Add(tempObj);
                    }

                    // isSingle becomes true when any non-deleted group's Products string contains
                    // the GUID as a substring. True means the product already appears in a group,
                    // and only products with false can become firstproObj.
                    bool isSingle = false;
                    foreach (HouseGroupProduct ggg in ShareMethods.currentProgramData.groupProductList)
                    {
                        if (ggg.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (ggg.Products != null && ggg.Products.Length > 0)
                        {
                            if (ggg.Products.Contains(productGUID))
                                isSingle = true;
                        }
                    }
                    if (isSingle == false)
                    {
                        // The first ungrouped product wins. If its scene object is null,
                        // firstproObj stays null and a later product can still fill it.
                        if (firstproObj == null)
                        {
                            firstproObj = tempObj;
                        }
                    }
                }

            }
            Debug.Log("roomproductids" + roomproductids);
            // groupnums stores the group count before fnAddGroupOK runs. fnAddGroupOK is called
            // only when the room holds more than one product GUID.
            int groupnums = ShareMethods.currentProgramData.groupProductList.Count;

            if (_room.RoomProductDtoGUIDList.Count > 1)
            {
                CSencesController.Instance.fnAddGroupOK("");
            }
            // isaddgrouppro is true only if that call changed the group count. For example, 3
            // groups before and 4 after gives true. A room with a single product never makes the
            // call, so it gives false.
            bool isaddgrouppro = true;
            if (ShareMethods.currentProgramData.groupProductList.Count == groupnums)
            {
                isaddgrouppro = false;
            }

            // refreshObj will hold the 2D node of the last group in groupProductList. The BoDaXian
            // point conversion and the wall steps below depend on it.
            GameObject refreshObj = null;

            #region  创建相应的组合json文件 GroupProduct

            _room.RoomGroupProductJson = null;
            // Whenever the list is not empty, its last entry is added to
            // returnRoomGroup.groupList, even if it belongs to another room. Only a level 1 group
            // in this room goes on to the coordinate conversion.
            if (ShareMethods.currentProgramData.groupProductList.Count > 0)
            {
                HouseGroupProduct datitemgroup = ShareMethods.currentProgramData.groupProductList[ShareMethods.currentProgramData.groupProductList.Count - 1];
                returnRoomGroup.groupList.Add(datitemgroup);
                if (datitemgroup.Level == 1 && datitemgroup.RoomDtoGUID == _room.gUID)
                {

                    refreshObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(datitemgroup.GUID);
                    // When that group has no 2D node, continue moves straight to the next room.
                    // This room then skips the Products reset, the JSON file and the split step.
                    if (refreshObj == null)
                    {
                        continue;
                    }

                    for (int i = 0; i < _room.RoomProductDtoGUIDList.Count; i++)
                    {
                        string productGUID = _room.RoomProductDtoGUIDList[i];
                        RoomProductDto proitem = ShareMethods.GetProductDataByGUID(productGUID);
                        if (proitem == null)
                            continue;
                        // Only-3D products are stored relative to the group node. Their position
                        // is converted from houseAnchor space into the node's local space.
                        if (ShareMethods.shareMethods.isOnlyCreateIn3D(proitem.categoryID))
                        {
                            RoomGroupProductDto groupproductdto = new RoomGroupProductDto();
                            // The coordinate string is split on '_' into x and y. For example,
                            // "1.5_2" becomes (1.5, 2, 0) in houseAnchor local space, then world
                            // space, then the group node's local space, and only x and y of the
                            // result are kept.
                            string[] coordinate = proitem.coordinate.Split(new char[] { '_' });
                            float x = shareMathD.StringToFloat(coordinate[0]);
                            float y = shareMathD.StringToFloat(coordinate[1]);
                            Vector3 houseaanchorzhuyao = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(x, y, 0));

                            Vector3 groupAnchor = refreshObj.transform.InverseTransformPoint(houseaanchorzhuyao);
                            groupproductdto.x = groupAnchor.x;
                            groupproductdto.y = groupAnchor.y;
                            groupproductdto.GUID = proitem.gUID;

                            returnRoomGroup.RoomGroupProductDtoList.Add(groupproductdto);
                        }
                    }

                    // RoomGroupProductJson is set to the file name "<group GUID>.txt". Only a room
                    // that reaches this line later gets its RoomGroupDto written to disk.
                    string mpath = Application.persistentDataPath + "/APP/ZuHeImages/" + datitemgroup.GUID + ".txt";
                    string[] fffpath = mpath.Split('/');

                    _room.RoomGroupProductJson = fffpath[fffpath.Length - 1];
                }
            }
            #endregion

            //重置房间内产品字符串列表
            _room.Products = string.Empty;
            // Products becomes the ids joined by commas with no trailing comma. For example, ids
            // A, B and C give "A,B,C", and an empty list leaves an empty string.
            for (int i = 0; i < roomproductids.Count; i++)
            {
                if (i == roomproductids.Count - 1)
                    _room.Products += roomproductids[i];
                else
                {
                    _room.Products = _room.Products + roomproductids[i] + ",";
                }

            }
            UnityEngine.Debug.Log("2222222222 =" + roomproductids.Count);
            Debug.Log("_room.Products =" + _room.Products);
            // A room without a group node ends here, with Products holding only product ids. The
            // BoDaXian, floor, ceiling and wall ids below are added only for rooms that have
            // refreshObj.
            if (refreshObj == null)
            {
                continue;
            }

            // Each non-deleted BoDaXian is copied into the group by reference, and its texture
            // product ids join roomproductids.
            foreach (BoDaXianDto dx in _room.BoDaXianList)
            {
                if (dx.DeleteStatus == 1)
                {
                    continue;
                }
                RoomGroupBoDaXianDto returndx = new RoomGroupBoDaXianDto();

                returndx.boDaXian = dx;

                if (roomproductids.Contains(dx.BoDaXianTex.ProductID) == false)
                {
                    roomproductids.Add(dx.BoDaXianTex.ProductID);
                }
                // The FloorTex id is added only when it is non-null and non-empty.
                if (dx.FloorTex.ProductID != null && dx.FloorTex.ProductID.Length > 0)
                {
                    if (roomproductids.Contains(dx.FloorTex.ProductID) == false)
                    {
                        roomproductids.Add(dx.FloorTex.ProductID);
                    }
                }

                // Each point is converted from BoDaXianParent_2D local space to world space, then
                // into the group node's local space. The point GUID is kept so the converted point
                // can be matched back to its source.
                foreach (BoDaXianPointDto point in dx.BoDaXianPoints)
                {
                    double x = (double)point.X;
                    double y = (double)point.Y;
                    Vector3 houseaanchorzhuyao = GlobalObject.BoDaXianParent_2D.transform.TransformPoint(new Vector3((float)x, (float)y, 0));

                    Vector3 groupAnchor = refreshObj.transform.InverseTransformPoint(houseaanchorzhuyao);
                    RoomGroupBoDaXianPointDto roompoint = new RoomGroupBoDaXianPointDto();
                    roompoint.x = groupAnchor.x;
                    roompoint.y = groupAnchor.y;
                    roompoint.GUID = point.GUID;

                    returndx.RoomGroupBoDaXianPointDtoList.Add(roompoint);
                }
                returnRoomGroup.RoomGroupBoDaXianDtoList.Add(returndx);
            }
            // Floor and ceiling textures are copied into the group by reference. Their product ids
            // join the list when they are not empty.
            returnRoomGroup.FloorTex = _room.FloorTex;
            returnRoomGroup.CeilingTex = _room.CeilingTex;
            if (_room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                if (roomproductids.Contains(_room.FloorTex.ProductID) == false)
                {
                    roomproductids.Add(_room.FloorTex.ProductID);
                }
            }

            if (_room.CeilingTex.ProductID != null && _room.CeilingTex.ProductID.Length > 0)
            {
                if (roomproductids.Contains(_room.CeilingTex.ProductID) == false)
                {
                    roomproductids.Add(_room.CeilingTex.ProductID);
                }
            }

            // Each wall of the room contributes only those sides whose room, as found by
            // Get2DWallMeshInRoom, is this room. A room GUID of 5 characters or fewer never
            // matches.
            foreach (string wallName in _room.WallGUIDList)
            {
                // The wall is looked up in the live data by GUID, so its textures and heights are
                // the current ones.
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
                RoomDto tempa = null;
                RoomDto tempb = null;
                ShareMethods.Get2DWallMeshInRoom(wallDto, out tempa, out tempb);

                if (tempa != null)
                {
                    if (tempa.gUID.Length > 5 && tempa.gUID == _room.gUID)
                    {
                        if (wallDto.WallMeshATex.ProductID != null && wallDto.WallMeshATex.ProductID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshATex.ProductID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshATex.ProductID);
                            }
                        }

                        // The first entry added to each group list (wall, TiJiaoXian, DingXian,
                        // YaoXian) gets a Default value of 0, and every later entry gets 1. The
                        // order of WallGUIDList and of the A-before-B checks decides which entry
                        // carries 0.
                        RoomGroupWallDto returnwall = new RoomGroupWallDto();
                        if (returnRoomGroup.RoomGroupWallDtoList.Count == 0)
                        {
                            returnwall.DefaultWall = 0;
                        }
                        else
                        {
                            returnwall.DefaultWall = 1;
                        }
                        returnwall.wallTex = wallDto.WallMeshATex;
                        returnRoomGroup.RoomGroupWallDtoList.Add(returnwall);

                        RoomGroupTiJiaoXianDto tijiao = new RoomGroupTiJiaoXianDto();
                        if (returnRoomGroup.RoomGroupTiJiaoXianDtoList.Count == 0)
                        {
                            tijiao.DefaultTiJiaoXian = 0;
                        }
                        else
                        {
                            tijiao.DefaultTiJiaoXian = 1;
                        }
                        tijiao.WallMeshTiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                        tijiao.WallMeshTiJiaoXianID = wallDto.WallMeshATiJiaoXianID;
                        returnRoomGroup.RoomGroupTiJiaoXianDtoList.Add(tijiao);

                        RoomGroupDingXianDto dingxian = new RoomGroupDingXianDto();
                        if (returnRoomGroup.RoomGroupDingXianDtoList.Count == 0)
                        {
                            dingxian.DefaultDingXian = 0;
                        }
                        else
                        {
                            dingxian.DefaultDingXian = 1;
                        }
                        dingxian.WallMeshDingXianHeight = wallDto.WallMeshADingXianHeight;
                        dingxian.WallMeshDingXianID = wallDto.WallMeshADingXianID;
                        returnRoomGroup.RoomGroupDingXianDtoList.Add(dingxian);

                        // The TiJiaoXian and DingXian ids join the product list only when they are
                        // not empty. Their group entries are added either way.
                        if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshATiJiaoXianID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshATiJiaoXianID);
                            }
                        }
                        if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshADingXianID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshADingXianID);
                            }
                        }

                        // Only YaoXian entries whose WallMeshName is "a" belong to side A. Their
                        // wall and YaoXian texture ids are added when they are not empty.
                        foreach (YaoXianDto yaoxian in wallDto.YaoXianList)
                        {
                            if (yaoxian.WallMeshName == "a")
                            {
                                RoomGroupYaoXianDto returnyaoxian = new RoomGroupYaoXianDto();

                                if (returnRoomGroup.RoomGroupYaoXianDtoList.Count == 0)
                                {
                                    returnyaoxian.DefaultYaoXian = 0;
                                }
                                else
                                {
                                    returnyaoxian.DefaultYaoXian = 1;
                                }
                                returnyaoxian.yaoXianDto = yaoxian;
                                returnRoomGroup.RoomGroupYaoXianDtoList.Add(returnyaoxian);

                                if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0)
                                {
                                    if (roomproductids.Contains(yaoxian.WallTex.ProductID) == false)
                                    {
                                        roomproductids.Add(yaoxian.WallTex.ProductID);
                                    }
                                }

                                if (yaoxian.YaoXianTex.ProductID != null && yaoxian.YaoXianTex.ProductID.Length > 0)
                                {
                                    if (roomproductids.Contains(yaoxian.YaoXianTex.ProductID) == false)
                                    {
                                        roomproductids.Add(yaoxian.YaoXianTex.ProductID);
                                    }
                                }

                            }
                        }

                    }
                }
                // Side B mirrors side A, using the B texture, heights and ids and the YaoXian
                // entries named "b". A wall with both sides facing this room adds two entries to
                // each list.
                if (tempb != null)
                {
                    if (tempb.gUID.Length > 5 && tempb.gUID == _room.gUID)
                    {
                        if (wallDto.WallMeshBTex.ProductID != null && wallDto.WallMeshBTex.ProductID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshBTex.ProductID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshBTex.ProductID);
                            }
                        }

                        RoomGroupWallDto returnwall = new RoomGroupWallDto();
                        if (returnRoomGroup.RoomGroupWallDtoList.Count == 0)
                        {
                            returnwall.DefaultWall = 0;
                        }
                        else
                        {
                            returnwall.DefaultWall = 1;
                        }
                        returnwall.wallTex = wallDto.WallMeshBTex;
                        returnRoomGroup.RoomGroupWallDtoList.Add(returnwall);

                        RoomGroupTiJiaoXianDto tijiao = new RoomGroupTiJiaoXianDto();
                        if (returnRoomGroup.RoomGroupTiJiaoXianDtoList.Count == 0)
                        {
                            tijiao.DefaultTiJiaoXian = 0;
                        }
                        else
                        {
                            tijiao.DefaultTiJiaoXian = 1;
                        }
                        tijiao.WallMeshTiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                        tijiao.WallMeshTiJiaoXianID = wallDto.WallMeshBTiJiaoXianID;
                        returnRoomGroup.RoomGroupTiJiaoXianDtoList.Add(tijiao);

                        RoomGroupDingXianDto dingxian = new RoomGroupDingXianDto();
                        if (returnRoomGroup.RoomGroupDingXianDtoList.Count == 0)
                        {
                            dingxian.DefaultDingXian = 0;
                        }
                        else
                        {
                            dingxian.DefaultDingXian = 1;
                        }
                        dingxian.WallMeshDingXianHeight = wallDto.WallMeshBDingXianHeight;
                        dingxian.WallMeshDingXianID = wallDto.WallMeshBDingXianID;
                        returnRoomGroup.RoomGroupDingXianDtoList.Add(dingxian);

                        if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshBTiJiaoXianID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshBTiJiaoXianID);
                            }
                        }
                        if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID.Length > 0)
                        {
                            if (roomproductids.Contains(wallDto.WallMeshBDingXianID) == false)
                            {
                                roomproductids.Add(wallDto.WallMeshBDingXianID);
                            }
                        }

                        foreach (YaoXianDto yaoxian in wallDto.YaoXianList)
                        {
                            if (yaoxian.WallMeshName == "b")
                            {
                                RoomGroupYaoXianDto returnyaoxian = new RoomGroupYaoXianDto();

                                if (returnRoomGroup.RoomGroupYaoXianDtoList.Count == 0)
                                {
                                    returnyaoxian.DefaultYaoXian = 0;
                                }
                                else
                                {
                                    returnyaoxian.DefaultYaoXian = 1;
                                }
                                returnyaoxian.yaoXianDto = yaoxian;
                                returnRoomGroup.RoomGroupYaoXianDtoList.Add(returnyaoxian);

                                if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0)
                                {
                                    if (roomproductids.Contains(yaoxian.WallTex.ProductID) == false)
                                    {
                                        roomproductids.Add(yaoxian.WallTex.ProductID);
                                    }
                                }

                                if (yaoxian.YaoXianTex.ProductID != null && yaoxian.YaoXianTex.ProductID.Length > 0)
                                {
                                    if (roomproductids.Contains(yaoxian.YaoXianTex.ProductID) == false)
                                    {
                                        roomproductids.Add(yaoxian.YaoXianTex.ProductID);
                                    }
                                }
                            }
                        }
                    }
                }

                // Products is rebuilt after every wall, so once the loop ends it holds every id
                // gathered for the room, in the order first seen.
                _room.Products = string.Empty;
                for (int i = 0; i < roomproductids.Count; i++)
                {
                    if (i == roomproductids.Count - 1)
                        _room.Products += roomproductids[i];
                    else
                    {
                        _room.Products = _room.Products + roomproductids[i] + ",";
                    }

                }
                UnityEngine.Debug.Log("11111111111" + roomproductids.Count);
            }

            // The RoomGroupDto is serialized for every room that reaches this point. It is written
            // to disk only when RoomGroupProductJson was set above, under APP/ZuHeImages with that
            // name.
            string roomgrouppro = LitJson.JsonMapper.ToJson(returnRoomGroup);

            if(_room.RoomGroupProductJson!=null&&_room.RoomGroupProductJson.Length>0)
            {
            String gpath = Application.persistentDataPath + "/APP/ZuHeImages/" + _room.RoomGroupProductJson;
           
            ShareMethods.CreateU3dLogFile(gpath, roomgrouppro, 0);
            }

            //对房间中的组合和产品按真实组合和临时组合数据来


            if (isaddgrouppro == true)
            {
                // This step runs only when fnAddGroupOK changed the group count. If no ungrouped
                // product object was found, it falls back to the first product GUID of the first
                // non-deleted group in this room whose object exists.
                if (firstproObj == null)
                {
                    foreach (HouseGroupProduct ggg in ShareMethods.currentProgramData.groupProductList)
                    {
                        if (ggg.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (ggg.RoomDtoGUID == _room.gUID)
                        {
                            if (ggg.Products != null && ggg.Products.Length > 0)
                            {

                                // Only the first GUID of each group is tried. If it has no scene
                                // object, the next group is checked.
                                string[] ge = ggg.Products.Split(new char[] { ',' });
                                if (ge.Length > 0)
                                {
                                    firstproObj = ShareMethods.GetProductGObj(ge[0]);
                                    if (firstproObj != null)
                                        break;
                                }
                            }
                        }
                    }
                }
                // currentDrawLine2DProductObj is assigned before SplitGroup is called. If no
                // object was found, neither call happens.
                if (firstproObj != null)
                {
                    DrawLineTo2D.current.currentDrawLine2DProductObj = firstproObj;
                    CHouse2D.cHouse2D.SplitGroup();
                }

                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson room zuhe end");
            }
        }

        #endregion


        //上诉 删除假临时组合

        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteGroups");
              // Back on the returned copy, deleted groups and deleted proAround entries are
              // dropped in two steps.
              List<HouseGroupProduct> deleteGroups = new List<HouseGroupProduct>();

              foreach (HouseGroupProduct groupDto in returnProgramData.groupProductList)
              {
                  if (groupDto.DeleteStatus == 1)
                      deleteGroups.Add(groupDto);
              }
              foreach (HouseGroupProduct groupDto in deleteGroups)
              {
                  returnProgramData.groupProductList.Remove(groupDto);
              }
              ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteArounds");


              List<HouseProAround> deleteArounds = new List<HouseProAround>();
              foreach (HouseProAround temp in returnProgramData.proAroundList)
              {
                  if (temp.DeleteStatus == 1)
                      deleteArounds.Add(temp);
              }
              foreach (HouseProAround temp in deleteArounds)
              {
                  returnProgramData.proAroundList.Remove(temp);
              }


              ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deletebodaxian");

              // BoDaXian entries with DeleteStatus 1 are removed from each copy room. A room whose
              // BoDaXianList is null or empty is skipped.
              foreach (RoomDto room in returnProgramData.RoomList)
              {
                  List<BoDaXianDto> deleteBoDaXianList = new List<BoDaXianDto>();
                  if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                  {
                      foreach (BoDaXianDto boda in room.BoDaXianList)
                      {
                          if (boda.DeleteStatus == 1)
                          {
                              deleteBoDaXianList.Add(boda);
                          }
                          else
                          {
                              foreach (BoDaXianPointDto point in boda.BoDaXianPoints)
                              {
                                  // Every point of a kept entry gets its ParentGUID set to the
                                  // GUID of the BoDaXian that holds it.
                                  point.ParentGUID = boda.GUID;
                              }
                          }
                      }
                  }
                  if (deleteBoDaXianList.Count > 0)
                  {
                      foreach (BoDaXianDto dx in deleteBoDaXianList)
                      {
                          room.BoDaXianList.Remove(dx);
                      }
                  }
              }
              // isSaving is cleared here, before the JSON is built and sent, so a new call can
              // pass the guard from this point on. The loading indicator is reset with "0".
              isSaving = false;
              CUserInterface.fnSetLoading("0");

              // GaiaHouseSolutionDataString stores the ToString form of drawingEnginee on
              // AccurateDrawCreateGObj.current.
              returnProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();

              Debug.Log("returnProgramData.solutionTextures = " + returnProgramData.solutionTextures.Count);

              // The whole copy is serialized once. The same string goes to
              // fnEnterDecoSaveProgramData when isEnterDeco is true, and to
              // fnUserChickEventSaveProgramData otherwise.
              string jsonvalue = LitJson.JsonMapper.ToJson(returnProgramData);
              if (isEnterDeco == true)
              {
                  Debug.Log("11111111");
                  CSencesController.Instance.fnEnterDecoSaveProgramData(jsonvalue);

              }
              else
              {
                  Debug.Log("2222222");
                  CSencesController.Instance.fnUserChickEventSaveProgramData(jsonvalue);
              }

              // Only the local reference is dropped. The JSON string already holds everything that
              // was sent.
              returnProgramData = null;

              if (Application.platform == RuntimePlatform.OSXEditor)
              {
                  string path = ShareMethods.ReturnChoosePath("JSONDATA.txt", string.Empty);

                  path = path.Replace("file://", string.Empty);

                  ShareMethods.CreateU3dLogFile(path, jsonvalue, 0);
                  yield return 0;
              }

              ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson end");
          }
          else
          {
              // This branch is reached when the house has no walls or a save is already running.
              // In both cases the caller is told through fnUserHouseNull, and isSaving is left
              // unchanged.
              ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson fnUserHouseNull");

              CSencesController.Instance.fnUserHouseNull();

          }

      }


      

      #endregion


  }
