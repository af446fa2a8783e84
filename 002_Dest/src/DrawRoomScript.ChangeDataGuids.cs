/*
 * Gives a loaded house layout a fresh set of identities so it can be saved as a new scheme, and
 * gathers the product IDs the layout uses. ChangeCurDataGUID drives the rewrite. Rooms, points,
 * walls with their doors, windows and holes, products, groups and rows, and screenshots each get
 * new GUIDs. Every reference to an old GUID in the shared ShareMethods.currentProgramData is
 * swapped before the owner's own GUID changes, and AccurateDrawCreateGObj.current.ChangeGaiaGUID
 * receives each old/new pair for the scene objects. addHouseLayoutProductIDToList rebuilds
 * houseLayoutProIDs from non-deleted rooms, walls and products, while smaller helpers query
 * scanned point/wall data and clear scanned layout data with its scene objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 保存方案成功
    /// </summary>
    public void SaveProgramDataSuccess()
    {
        // Both undo/redo record flags are reset once a save has succeeded.
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        // The snapshot is a new list, so later adds or removals on solutionTextures do not change
        // it, though the entries themselves are the same objects.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);
    }

    /// <summary>
    /// 改变GUID（当户型非从本地加载时重新以新的GUID保存方案）
    /// </summary>
    void ChangeCurDataGUID()
    {
        // The room pass must run while the program still has its old GUID, because it fetches the
        // scene controller's screenshots by that GUID. It must also run before the screenshot
        // pass, because it matches screenshots by their unchanged GUIDs. That is why the program
        // GUID is replaced only after all six passes.
        ChangeCurDataRoomGUID();
        ChangeCurDataPointGUID();
        ChangeCurDataWallGUID();
        ChangeCurDataProductGUID();
        ChangeCurDataGroupAroundGUID();
        ChangeCurDataScreenshotGUID();

        // ChangeGaiaGUID gets the old program GUID before it is overwritten on the next lines, so
        // the scene object tied to the old value can be updated.
        string guid = Guid.NewGuid().ToString();
        AccurateDrawCreateGObj.current.ChangeGaiaGUID(ShareMethods.currentProgramData.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性
        // An id of 0 goes with the new GUID, as it does for rooms, points, walls, openings,
        // products and screenshots in the passes above.
        ShareMethods.currentProgramData.id = 0;
        ShareMethods.currentProgramData.gUID = guid;
        // Group products and screenshots carry the owning layout's GUID, so they are pointed at
        // the new one here.
        foreach (var groupProduct in ShareMethods.currentProgramData.groupProductList)
        {
            groupProduct.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        }
        for (int i = ShareMethods.currentProgramData.solutionTextures.Count - 1; i >= 0; i--)
        {
            // Null entries are skipped; every other screenshot takes the new layout GUID.
            D3ProductScreenshotRelationshipDto scrshotRalation = ShareMethods.currentProgramData.solutionTextures[i];
            if (scrshotRalation != null)
            {
                scrshotRalation.houseGUID = ShareMethods.currentProgramData.gUID;
            }
        }
    }

    /// <summary>
    /// 改变截图数据的ID
    /// </summary>
    void ChangeCurDataScreenshotGUID()
    {
        // Only screenshots that already have a non-empty GUID get a new one; null entries and ones
        // without a GUID keep what they have.
        for (int i = ShareMethods.currentProgramData.solutionTextures.Count - 1; i >= 0; i--)
        {
            D3ProductScreenshotRelationshipDto scrshotRalation = ShareMethods.currentProgramData.solutionTextures[i];
            if (scrshotRalation != null && scrshotRalation.gUID != null && scrshotRalation.gUID.Length > 0)
            {
                string guid = Guid.NewGuid().ToString();
                scrshotRalation.id = "0";
                scrshotRalation.gUID = guid;
            }
        }
    }
    /// <summary>
    /// 改变产品的ID
    /// </summary>
    void ChangeCurDataProductGUID()
    {
        // Each product's new GUID is pushed into every place that can name it before the product's
        // own gUID changes at the end, because every match below compares against the old
        // product.gUID. Exact-match fields are replaced whole. Fields that hold several GUIDs in
        // one string, such as OnProductsGUID, group Products and SubProGUIDs, have only this
        // product's GUID swapped with String.Replace: a string holding GUIDs P and Q, while P is
        // processed, keeps Q and turns P into P's new value.
        foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            string guid = Guid.NewGuid().ToString();
            //修改绑定的
            foreach (var product2 in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product2.UpProductGUID != null && product2.UpProductGUID == product.gUID)
                {
                    product2.UpProductGUID = guid;
                }
                if (product2.OnProductsGUID != null && product2.OnProductsGUID.Contains(product.gUID))
                {
                    product2.OnProductsGUID = product2.OnProductsGUID.Replace(product.gUID, guid);
                }
                if (product2.BeddingGUID != null && product2.BeddingGUID.Contains(product.gUID))
                {
                    product2.BeddingGUID = guid;
                }
            }
            //修改房间里的产品依赖的
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.RoomProductDtoGUIDList.Contains(product.gUID))
                {
                    // IndexOf finds the first matching entry, so only that position in the room's
                    // list is rewritten.
                    int index = room.RoomProductDtoGUIDList.IndexOf(product.gUID);
                    room.RoomProductDtoGUIDList[index] = guid;
                }
            }
            //修改编组家具
            foreach (var groupProduct in ShareMethods.currentProgramData.groupProductList)
            {
                // Null or empty Products strings are skipped before Contains, which would throw on
                // a null string.
                if (groupProduct.Products != null && groupProduct.Products.Length > 0 && groupProduct.Products.Contains(product.gUID))
                {
                    groupProduct.Products = groupProduct.Products.Replace(product.gUID, guid);
                }
            }
            //整排相关
            foreach (var aroundProduct in ShareMethods.currentProgramData.proAroundList)
            {
                if (aroundProduct.SubProGUIDs.Contains(product.gUID))
                {
                    aroundProduct.SubProGUIDs = aroundProduct.SubProGUIDs.Replace(product.gUID, guid);
                }
                // The row's main product is an exact match, so it is replaced whole.
                if (aroundProduct.MainProductGUID == product.gUID)
                {
                    aroundProduct.MainProductGUID = guid;
                }
            }
            //额外灯光
            foreach (string item in ShareMethods.currentProgramData.addedDefLightProGUID)
            {
                // Leaving the loop right after Remove and Add keeps the foreach from going on over
                // a collection it has just changed. Only the first matching light entry is
                // swapped.
                if (item == product.gUID)
                {
                    ShareMethods.currentProgramData.addedDefLightProGUID.Remove(item);
                    ShareMethods.currentProgramData.addedDefLightProGUID.Add(guid);
                    break;
                }
            }
            // ChangeGaiaGUID takes the old GUID first, so this call has to come before
            // product.gUID is overwritten on the last line of the loop.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(product.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性
            product.id = "0";
            product.gUID = guid;
        }
    }

    /// <summary>
    /// 改变编组整排的GUID
    /// </summary>
    void ChangeCurDataGroupAroundGUID()
    {
        // Groups are remapped the same way as products. Product GroupGUID and child ParentGUID are
        // exact matches, while key may hold the group GUID inside a longer string and has just
        // that part replaced. A group's own GUID is set last so every comparison above still sees
        // the old value.
        foreach (var groupProduct in ShareMethods.currentProgramData.groupProductList)
        {
            string guid = Guid.NewGuid().ToString();
            foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product.GroupGUID == groupProduct.GUID)
                {
                    product.GroupGUID = guid;
                }
            }
            foreach (var groupProduct2 in ShareMethods.currentProgramData.groupProductList)
            {
                if (groupProduct2.ParentGUID == groupProduct.GUID)
                {
                    groupProduct2.ParentGUID = guid;
                }
                if (groupProduct2.key.Contains(groupProduct.GUID))
                {
                    groupProduct2.key = groupProduct2.key.Replace(groupProduct.GUID, guid);
                }
            }
            groupProduct.GUID = guid;
        }
        // proAround entries just take a fresh GUID; this method rewrites no references to their
        // old ones.
        foreach (var proAround in ShareMethods.currentProgramData.proAroundList)
        {
            string guid = Guid.NewGuid().ToString();
            proAround.GUID = guid;
        }
    }
    /// <summary>
    /// 改变房间ID
    /// </summary>
    void ChangeCurDataRoomGUID()
    {
        // Fetched with the program's not-yet-replaced GUID. Room links from the scene controller's
        // screenshot list are copied onto matching solutionTextures entries by screenshot GUID, so
        // the room loop below remaps screenshots against current RoomGUID values.
        List<D3ProductScreenshotRelationshipDto> screenList = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);
        for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
        {
            D3ProductScreenshotRelationshipDto scrshotRalation = ShareMethods.currentProgramData.solutionTextures[i];
            for (int j = 0; j < screenList.Count; j++)
            {
                D3ProductScreenshotRelationshipDto D3RelationshipDto = screenList[j];
                if (scrshotRalation.gUID == D3RelationshipDto.gUID)
                {
                    scrshotRalation.RoomGUID = D3RelationshipDto.RoomGUID;
                }
            }
        }
        // For each room, every reference is switched before room.gUID itself is replaced at the
        // end. Products, points and group products are matched on their room GUID, screenshots on
        // RoomGUID, and CPortRoomGUID on equality. ChangeGaiaGUID is also given the old/new pair.
        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            string guid = Guid.NewGuid().ToString();
            //房间内所有的物体引用修改
            foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product.RoomDtoGuid != null && product.RoomDtoGuid == room.gUID)
                {
                    product.RoomDtoGuid = guid;
                }
            }
            foreach (var point in ShareMethods.currentProgramData.PointList)
            {
                if (point.RoomDtoGuid != null && point.RoomDtoGuid == room.gUID)
                {
                    point.RoomDtoGuid = guid;
                }
            }
            // Entries in this room's own BoDaXianList take the new GUID without any comparison
            // against their old RoomGUID.
            if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
            {
                for (int i = 0; i < room.BoDaXianList.Count; i++)
                {
                    room.BoDaXianList[i].RoomGUID = guid;
                }
            }
            foreach (var groupProduct in ShareMethods.currentProgramData.groupProductList)
            {
                if (groupProduct.RoomDtoGUID != null && groupProduct.RoomDtoGUID == room.gUID)
                {
                    groupProduct.RoomDtoGUID = guid;
                }
            }
            // Screenshots with a null or empty RoomGUID are never touched; the rest switch only
            // when they name this room.
            for (int i = ShareMethods.currentProgramData.solutionTextures.Count - 1; i >= 0; i--)
            {
                D3ProductScreenshotRelationshipDto scrshotRalation = ShareMethods.currentProgramData.solutionTextures[i];
                if (scrshotRalation != null && scrshotRalation.RoomGUID != null && scrshotRalation.RoomGUID.Length > 0 && scrshotRalation.RoomGUID == room.gUID)
                {
                    scrshotRalation.RoomGUID = guid;
                }
            }

            AccurateDrawCreateGObj.current.ChangeGaiaGUID(room.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

            //修改引用
            if (ShareMethods.currentProgramData.CPortRoomGUID == room.gUID)
            {
                // The program-level reference to this room follows the room's new GUID.
                ShareMethods.currentProgramData.CPortRoomGUID = guid;
            }
            //修改自身
            room.id = "0";
            room.gUID = guid;
        }
    }
    /// <summary>
    /// 改变点的ID
    /// </summary>
    void ChangeCurDataPointGUID()
    {
        // A point can be the begin or end of several walls and can appear more than once in a
        // room's PointGUIDList, so every match is rewritten, not only the first. The point's own
        // GUID changes last, after the scene object update.
        foreach (var point in ShareMethods.currentProgramData.PointList)
        {
            string guid = Guid.NewGuid().ToString();
            //墙的引用点修改
            foreach (var wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall.BeginPointGUID == point.gUID)
                {
                    wall.BeginPointGUID = guid;
                }
                if (wall.EndPointGUID == point.gUID)
                {
                    wall.EndPointGUID = guid;
                }
            }
            //房间的引用点修改
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                // Contains is a quick filter; the inner loop then replaces every occurrence of the
                // point in the list.
                if (room.PointGUIDList.Contains(point.gUID))
                {
                    for (int i = 0; i < room.PointGUIDList.Count; i++)
                    {
                        if (room.PointGUIDList[i] == point.gUID)
                        {
                            room.PointGUIDList[i] = guid;
                        }
                    }
                }
            }
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(point.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性
            //自己的GUID
            point.id = "0";
            point.gUID = guid;
        }
    }
    /// <summary>
    /// 改变墙的ID
    /// </summary>
    void ChangeCurDataWallGUID()
    {
        // Maps an opening's old GUID to its new one across all walls. An opening with the same old
        // GUID, met in more than one wall's list, is given the same new GUID each time: a door
        // with GUID D listed under walls W1 and W2 gets new GUID D2 on W1 and the same D2 again on
        // W2.
        Dictionary<string, string> ElementsOldNewGUID = new Dictionary<string, string>();
        // Every wall gets its new GUID first, so a door, window or opening can remap both its
        // front and its back wall whichever wall's list it is met in.
        Dictionary<string, string> wallOldNewGUID = new Dictionary<string, string>();
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            wallOldNewGUID[wall.gUID] = Guid.NewGuid().ToString();
        }
        //先改墙的
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            // Taken from the map filled above rather than generated here. This way, this wall's
            // new GUID matches what openings on other walls have already written into their
            // wallGUID and backWallGUID.
            string wallGUID = wallOldNewGUID[wall.gUID];
            //引用墙的改下
            foreach (var product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Products hanging on this wall are matched by exact GUID and pointed at the
                // wall's new one.
                if (product.wallGUID != null && product.wallGUID == wall.gUID)
                {
                    product.wallGUID = wallGUID;
                }
            }
            foreach (var wallDoor in wall.WallDoorList)
            {
                //自己的GUID
                wallDoor.id = "0";
                if (!ElementsOldNewGUID.ContainsKey(wallDoor.gUID))
                {
                    string doorGUID = Guid.NewGuid().ToString();
                    ElementsOldNewGUID.Add(wallDoor.gUID, doorGUID);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallDoor.gUID, doorGUID);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    wallDoor.gUID = doorGUID;
                }
                else
                {
                    string doorGUID = ElementsOldNewGUID[wallDoor.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallDoor.gUID, doorGUID);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    wallDoor.gUID = doorGUID;
                }


                //关联墙的修改
                if (wallDoor.wallGUID != null && wallOldNewGUID.ContainsKey(wallDoor.wallGUID))
                {
                    // Wall references that are not among the old wall GUIDs are left as they are.
                    wallDoor.wallGUID = wallOldNewGUID[wallDoor.wallGUID];
                }
                if (wallDoor.backWallGUID != null && wallOldNewGUID.ContainsKey(wallDoor.backWallGUID))
                {
                    wallDoor.backWallGUID = wallOldNewGUID[wallDoor.backWallGUID];
                }
            }
            // Windows follow the same steps as doors and share the same ElementsOldNewGUID map, so
            // a GUID seen on a door and a window would map to one new value.
            foreach (var wallWin in wall.WallWindowList)
            {
                //自己的GUID
                wallWin.id = "0";
                if (!ElementsOldNewGUID.ContainsKey(wallWin.gUID))
                {
                    string doorGUID = Guid.NewGuid().ToString();
                    ElementsOldNewGUID.Add(wallWin.gUID, doorGUID);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallWin.gUID, doorGUID);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    wallWin.gUID = doorGUID;
                }
                else
                {
                    string doorGUID = ElementsOldNewGUID[wallWin.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallWin.gUID, doorGUID);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    wallWin.gUID = doorGUID;
                }
                //关联墙的修改
                if (wallWin.wallGUID != null && wallOldNewGUID.ContainsKey(wallWin.wallGUID))
                {
                    wallWin.wallGUID = wallOldNewGUID[wallWin.wallGUID];
                }
                if (wallWin.backWallGUID != null && wallOldNewGUID.ContainsKey(wallWin.backWallGUID))
                {
                    wallWin.backWallGUID = wallOldNewGUID[wallWin.backWallGUID];
                }
            }

            // Holes go through the same remapping as doors and windows.
            foreach (var item in wall.WallHoleList)
            {
                //自己的GUID
                item.id = "0";
                if (!ElementsOldNewGUID.ContainsKey(item.gUID))
                {
                    string guid = Guid.NewGuid().ToString();
                    ElementsOldNewGUID.Add(item.gUID, guid);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    item.gUID = guid;
                }
                else
                {
                    string guid = ElementsOldNewGUID[item.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, guid);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性

                    item.gUID = guid;
                }
                //关联墙的修改
                if (item.wallGUID != null && wallOldNewGUID.ContainsKey(item.wallGUID))
                {
                    item.wallGUID = wallOldNewGUID[item.wallGUID];
                }
                if (item.backWallGUID != null && wallOldNewGUID.ContainsKey(item.backWallGUID))
                {
                    item.backWallGUID = wallOldNewGUID[item.backWallGUID];
                }
            }

            //要线
            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                // Every YaoXianList entry on this wall takes the wall's new GUID directly, without
                // checking its old value.
                for (int i = 0; i < wall.YaoXianList.Count; i++)
                {
                    wall.YaoXianList[i].WallGUID = wallGUID;
                }
            }

            //房间连接的墙
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                // Contains filters rooms that use this wall; the inner loop rewrites every
                // occurrence in the room's WallGUIDList.
                if (room.WallGUIDList.Contains(wall.gUID))
                {
                    for (int i = 0; i < room.WallGUIDList.Count; i++)
                    {
                        if (room.WallGUIDList[i] == wall.gUID)
                        {
                            room.WallGUIDList[i] = wallGUID;
                        }
                    }
                }
            }

            foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                // A custom image whose WallGUID contains this wall's old GUID has its whole
                // WallGUID set to the new wall GUID.
                if (item.WallGUID.Contains(wall.gUID))
                {
                    item.WallGUID = wallGUID;
                }
            }

            // All comparisons above used the old wall.gUID, so the scene object update and the
            // wall's own GUID change come last.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(wall.gUID, wallGUID);//2020-08-19 同时修改Gaia的GameObject对象的GUID属性
            //自己的GUID
            wall.id = "0";
            wall.gUID = wallGUID;

        }
    }

    /// <summary>
    /// 设置方案的房主ID
    /// </summary>
    /// <param name="ownerRequestID"></param>
    public void SetHouseOwnerRequestID(string ownerRequestID)
    {
        HouseOwnerRequestID = ownerRequestID;
    }
    /// <summary>
    /// 将方案中所有的产品ID添加到数组列表中，用方便其它平台引用该方案中的产品信息
    /// </summary>
    void addHouseLayoutProductIDToList()
    {
        // Rebuilt from scratch on each call. The list is filled from non-deleted rooms (ceiling,
        // floor, BoDaXianList entries, the wall side facing each room and its YaoXianList
        // entries), from non-deleted walls' doors, windows and holes, and from non-deleted
        // products. The Contains checks keep each ID in the list once, while createProToUsed is
        // called on every encounter, so an ID used in several places reaches it several times.
        ShareMethods.currentProgramData.houseLayoutProIDs.Clear();
        foreach (var item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
                continue;
            // A texture ID counts only if it is non-null, non-empty and not "0"; the same test
            // guards the room, wall-side and YaoXian IDs below.
            if (item.CeilingTex != null && item.CeilingTex.ProductID != null
                && item.CeilingTex.ProductID != string.Empty && item.CeilingTex.ProductID != "0")
            {
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.CeilingTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.CeilingTex.ProductID);
                }
                ShareMethods.shareMethods.createProToUsed(item.CeilingTex.ProductID);

            }
            if (item.FloorTex != null && item.FloorTex.ProductID != null
                && item.FloorTex.ProductID != string.Empty && item.FloorTex.ProductID != "0")
            {
                ShareMethods.shareMethods.createProToUsed(item.FloorTex.ProductID);
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.FloorTex.ProductID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.FloorTex.ProductID);
                }
            }
            if (item.BoDaXianList != null && item.BoDaXianList.Count > 0)
            {
                foreach (var xiu in item.BoDaXianList)
                {
                    // Null or deleted BoDaXianList entries add nothing.
                    if (xiu == null || xiu.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (xiu.BoDaXianTex.ProductID != null && xiu.BoDaXianTex.ProductID != string.Empty && xiu.BoDaXianTex.ProductID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(xiu.BoDaXianTex.ProductID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(xiu.BoDaXianTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(xiu.BoDaXianTex.ProductID);
                        }
                    }
                    if (xiu.FloorTex != null && xiu.FloorTex.ProductID != null && xiu.FloorTex.ProductID != string.Empty && xiu.FloorTex.ProductID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(xiu.FloorTex.ProductID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(xiu.FloorTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(xiu.FloorTex.ProductID);
                        }
                    }
                }
            }
            // A wall is listed in each room that uses it, so a shared wall is visited once per
            // room. Get2DWallMeshInRoom reports the rooms on the wall's left and right, and only
            // the side facing the current room counts. LRflag 1 (left, checked first) takes the
            // WallMeshA fields and "a" YaoXian entries. 2 (right) takes the WallMeshB fields and
            // "b" entries. 0, when the room is on neither side, adds nothing. For example, a wall
            // with a bedroom on its left and a hall on its right gives its A fields on the
            // bedroom's visit and its B fields on the hall's.
            foreach (var item2 in item.WallGUIDList)
            {
                // Wall GUIDs that no longer resolve to a wall are skipped.
                var wall = ShareMethods.GetWallDataByGUID(item2);
                if (wall == null)
                {
                    continue;
                }
                RoomDto roomLeft = null; RoomDto roomRight = null;
                ShareMethods.Get2DWallMeshInRoom(wall, out roomLeft, out roomRight);
                int LRflag = 0;
                if (roomLeft != null && roomLeft.gUID == item.gUID)
                {
                    LRflag = 1;
                }
                else if (roomRight != null && roomRight.gUID == item.gUID)
                {
                    LRflag = 2;
                }
                if (LRflag == 1)
                {
                    if (wall.WallMeshATex != null && wall.WallMeshATex.ProductID != null
                        && wall.WallMeshATex.ProductID != string.Empty && wall.WallMeshATex.ProductID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshATex.ProductID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshATex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshATex.ProductID);
                        }
                    }
                    if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID != string.Empty && wall.WallMeshATiJiaoXianID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshATiJiaoXianID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshATiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshATiJiaoXianID);
                        }
                    }
                    if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID != string.Empty && wall.WallMeshADingXianID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshADingXianID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshADingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshADingXianID);
                        }
                    }
                }
                else if (LRflag == 2)
                {
                    if (wall.WallMeshBTex != null && wall.WallMeshBTex.ProductID != null
                        && wall.WallMeshBTex.ProductID != string.Empty && wall.WallMeshBTex.ProductID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshBTex.ProductID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshBTex.ProductID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshBTex.ProductID);
                        }
                    }
                    if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID != string.Empty && wall.WallMeshBTiJiaoXianID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshBTiJiaoXianID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshBTiJiaoXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshBTiJiaoXianID);
                        }
                    }
                    if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID != string.Empty && wall.WallMeshBDingXianID != "0")
                    {
                        ShareMethods.shareMethods.createProToUsed(wall.WallMeshBDingXianID);
                        if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(wall.WallMeshBDingXianID))
                        {
                            ShareMethods.currentProgramData.houseLayoutProIDs.Add(wall.WallMeshBDingXianID);
                        }
                    }
                }
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (var yao in wall.YaoXianList)
                    {
                        if (yao.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // YaoXian entries are tied to a side by WallMeshName, compared after
                        // ToLower: "a" counts only on a left-side visit and "b" only on a
                        // right-side visit.
                        if (yao.WallMeshName.ToLower() == "a" && LRflag == 1)
                        {
                            if (yao.YaoXianTex.ProductID != null && yao.YaoXianTex.ProductID != string.Empty && yao.YaoXianTex.ProductID != "0")
                            {
                                ShareMethods.shareMethods.createProToUsed(yao.YaoXianTex.ProductID);
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yao.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yao.YaoXianTex.ProductID);
                                }
                            }
                            if (yao.WallTex != null && yao.WallTex.ProductID != null && yao.WallTex.ProductID != string.Empty && yao.WallTex.ProductID != "0")
                            {
                                ShareMethods.shareMethods.createProToUsed(yao.WallTex.ProductID);
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yao.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yao.WallTex.ProductID);
                                }
                            }
                        }
                        if (yao.WallMeshName.ToLower() == "b" && LRflag == 2)
                        {
                            if (yao.YaoXianTex.ProductID != null && yao.YaoXianTex.ProductID != string.Empty && yao.YaoXianTex.ProductID != "0")
                            {
                                ShareMethods.shareMethods.createProToUsed(yao.YaoXianTex.ProductID);
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yao.YaoXianTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yao.YaoXianTex.ProductID);
                                }
                            }
                            if (yao.WallTex != null && yao.WallTex.ProductID != null && yao.WallTex.ProductID != string.Empty && yao.WallTex.ProductID != "0")
                            {
                                ShareMethods.shareMethods.createProToUsed(yao.WallTex.ProductID);
                                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(yao.WallTex.ProductID))
                                {
                                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(yao.WallTex.ProductID);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Deleted walls contribute nothing, and within the remaining walls deleted doors, windows
        // and holes are skipped. All three kinds read their product from doorProductID.
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)
                continue;
            if (item.WallDoorList != null && item.WallDoorList.Count > 0)
            {
                foreach (var item2 in item.WallDoorList)
                {
                    if (item2.DeleteStatus == 1)
                        continue;
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.doorProductID);
                    }
                    ShareMethods.shareMethods.createProToUsed(item2.doorProductID);
                }
            }
            /* 添加窗体的产品信息到方案产品列表中 */
            if (item.WallWindowList != null && item.WallWindowList.Count > 0)
            {
                foreach (var item2 in item.WallWindowList)
                {
                    if (item2.DeleteStatus == 1)
                        continue;
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.doorProductID);
                    }
                    ShareMethods.shareMethods.createProToUsed(item2.doorProductID);
                }
            }
            /* 添加洞体的产品信息到方案产品列表中 */
            if (item.WallHoleList != null && item.WallHoleList.Count > 0)
            {
                foreach (var item2 in item.WallHoleList)
                {
                    if (item2.DeleteStatus == 1)
                        continue;
                    if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item2.doorProductID))
                    {
                        ShareMethods.currentProgramData.houseLayoutProIDs.Add(item2.doorProductID);
                    }
                    ShareMethods.shareMethods.createProToUsed(item2.doorProductID);
                }
            }
        }
        // Furniture products use the same non-null, non-empty, not-"0" test on productID as the
        // textures above.
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus == 1)
                continue;
            if (item.productID != null && item.productID != string.Empty && item.productID != "0")
            {
                ShareMethods.shareMethods.createProToUsed(item.productID);
                if (!ShareMethods.currentProgramData.houseLayoutProIDs.Contains(item.productID))
                {
                    ShareMethods.currentProgramData.houseLayoutProIDs.Add(item.productID);
                }
            }
        }
    }

    /// <summary>
    /// 根据guid获取ScanningPointDto
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    ScanningPointDto GetScanningPointDtoByGUID(ScanningDto scaningDto, string guid)
    {
        // The loop has no early exit, so if several points share the GUID the last one wins; null
        // comes back when none matches or the list is empty.
        ScanningPointDto scanningPoint = null;
        foreach (var point in scaningDto.PointList)
        {
            if (point.gUID == guid)
            {
                scanningPoint = point;
            }
        }
        return scanningPoint;
    }

    /// <summary>
    /// Counts walls that start or end at the point. A wall whose begin and end are both this point
    /// counts once, since the two tests are joined by ||.
    /// </summary>
    int GetScanningPointUsedWallNum(ScanningDto scaningDto, string pointGUID)
    {
        int num = 0;
        foreach (var wall in scaningDto.WallList)
        {
            if (wall.BeginPointGUID == pointGUID || wall.EndPointGUID == pointGUID)
            {
                num++;
            }
        }
        return num;
    }
    /// <summary>
    /// Uses the same test as the count above but returns the walls themselves, so its Count equals
    /// GetScanningPointUsedWallNum for the same arguments.
    /// </summary>
    List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scaningDto, string pointGUID)
    {
        List<ScanningWallDto> list = new List<ScanningWallDto>();
        foreach (var wall in scaningDto.WallList)
        {
            if (wall.BeginPointGUID == pointGUID || wall.EndPointGUID == pointGUID)
            {
                list.Add(wall);
            }
        }
        return list;
    }
    /// <summary>
    /// 清除数据用到了OpenCV扫描户型数据
    /// </summary>
    public void clearOpenCVData()
    {
        // Only the wall, point and room lists are emptied; products and the other lists in
        // currentProgramData stay.
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.PointList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();
        // Unity's Object.Destroy takes effect at the end of the frame, so childCount and the child
        // indices stay stable while these loops run. In each container, only children whose name
        // is longer than 20 characters are destroyed.
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject itemObj = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (itemObj.name.Length > 20)
            {
                GameObject.Destroy(itemObj);
                itemObj = null;
            }
        }
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject itemObj = GlobalObject.points.transform.GetChild(i).gameObject;
            if (itemObj.name.Length > 20)
            {
                // DefGObj_horizontalLine is 22 characters long, so it passes the length test and
                // needs this explicit exclusion to stay in the scene.
                if (itemObj.name != "DefGObj_horizontalLine")
                {
                    GameObject.Destroy(itemObj);
                    itemObj = null;
                }
            }
        }
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject itemObj = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (itemObj.name.Length > 20)
            {
                GameObject.Destroy(itemObj);
                itemObj = null;
            }
        }
    }
}
