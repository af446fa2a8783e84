/*
 * Loads a saved house layout from JSON into the drawing room, then paints walls, floors and
 * ceilings with textures, colours and custom images. CreateCurrentScene deserializes the layout
 * into the shared ShareMethods.currentProgramData, which every other method here then reads. It
 * optionally places a facsimile underlay image through facsimileImageFilePath2 and
 * facsimileChooseProportion. It then rebuilds points and walls, picks the clicked room, switches
 * to 3D, calls SetAll2DFloorTexture, queues doors, windows, holes and products, and points the
 * camera at the chosen room. The coroutines hand work to DownloadAndCreateAssect and
 * DownloadManage and yield single frames between stages.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Draw room main script.
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Create current scene.
    /// </summary>
    /// <returns>The current scene.</returns>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public IEnumerator CreateCurrentScene(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene begin");

        // Set before anything is cleared or rebuilt, and this method never sets it back to false.
        isLoadHouseFromData = true;

        CHouse3D.cHouse3D.InitAllClearedDicAndList();

        // Replaces the shared layout object. Every later step, and every other method in this
        // file, reads this object, so this line must run first. Malformed JSON throws here, which
        // ends the coroutine before loadScene is set.
        ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(jsonvalue);

        // Heights below 0.01, including the 0 left by a missing field, fall back to 2.8. For
        // example, 0 or 0.005 becomes 2.8, while 2.6 is kept.
        if(ShareMethods.currentProgramData.houseHeight < 0.01f)
        {
            ShareMethods.currentProgramData.houseHeight = 2.8f;
        }

        // The underlay is only loaded when a download URL is present.
        // houseLayoutSolutionDiagramDto itself must exist for this test to run.
        if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0)
        {
            // Waits for the underlay with displayBiLiChi false, so the ruler and drag points stay
            // hidden. isLoadScene is true, so fnLoadFacsimileImageEnd is not called.
            yield return StartCoroutine(facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl, false, true));
            float diagramImageScale = (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            // The saved scale is passed as proportionNum. facsimileChooseProportion uses any
            // nonzero proportionNum directly and ignores the "0" scale string and the drag-point
            // distance. A saved scale of 0 falls back to 0 divided by that distance.
            this.facsimileChooseProportion("0", diagramImageScale, false);

            // facsimileState is set true at the end of facsimileImageFilePath2.
            // facsimileChooseProportion sets it false when the underlay has no Renderer.
            if (this.facsimileState)
            {
                this.ShowHideFacsimileImage("show");
            }
            else
            {
                this.ShowHideFacsimileImage("hide");
            }
        }

        // Yielding 0 resumes the coroutine on the next frame.
        yield return 0;

        ShareMethods.Goto3DSetHouseCenterPoint(null);
        // The camera target is computed from the whole PointList, deleted points included, while
        // the loop below skips them. Later in this method it is retargeted to the chosen room.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);

        // One point object is created at (x, y, 0) for each point whose DeleteStatus is not 1. The
        // points are created before ReloadAllWall runs on the wall list.
        foreach (RoomPointDto pointData in ShareMethods.currentProgramData.PointList)
        {
            if (pointData.DeleteStatus == 1)
                continue;

            DrawHouseImage.current.CreatePointGObj(pointData, new Vector3((float)pointData.x, (float)pointData.y, 0), true);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene ReloadAllWall");

        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene get room");

        // Chooses the room to focus. With exactly one room, that room's GUID is used. Otherwise
        // each room's point GUIDs are joined with commas and compared with currentClickRoomPoints,
        // so ["a","b","c"] matches only "a,b,c", in that order. A later match overwrites an
        // earlier one. If nothing matches, or the list is empty, currentClickRoomGUID keeps its
        // previous value.
        if (ShareMethods.currentProgramData.RoomList.Count == 1)
        {
            ShareMethods.currentClickRoomGUID = ShareMethods.currentProgramData.RoomList[0].gUID;            
        }
        else if (ShareMethods.currentClickRoomPoints != null)
        {
            foreach (RoomDto roomdata in ShareMethods.currentProgramData.RoomList)
            {
                if (roomdata != null && roomdata.PointGUIDList != null && roomdata.PointGUIDList.Count > 0)
                {
                    string sz = string.Join(",", roomdata.PointGUIDList.ToArray());
                    if (sz == ShareMethods.currentClickRoomPoints)
                    {
                        ShareMethods.currentClickRoomGUID = roomdata.gUID;
                    }
                }
            }        
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene Go3D");

        // The switch to 3D happens before the 2D floor textures and before the door, window and
        // product loading boxes are queued.
        Go3D(false);

        SetAll2DFloorTexture();

        // Raised while doors, windows and products are queued below. It is lowered again after the
        // following one-frame yield.
        CHouse3D_DragObject.isSolution = true;

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene WallList");

        // Walls with DeleteStatus 1 are skipped together with all of their openings.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto wall = ShareMethods.currentProgramData.WallList[i];

            if (wall.DeleteStatus == 1)
                continue;

            // One call handles doors, windows and holes alike. Exactly one of its first three
            // arguments is non-null, and that argument tells the call which kind of opening it
            // has. Openings with DeleteStatus 1 are skipped.
            if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
            {
                for (int l = 0; l < wall.WallDoorList.Count; l++)
                {
                    if (wall.WallDoorList[l].DeleteStatus == 1)
                        continue;

                    Products door = CSencesController.Instance.fnGetProducts(wall.WallDoorList[l].doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(wall.WallDoorList[l], null, null, door);
                }
            }

            if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
            {
                for (int l = 0; l < wall.WallWindowList.Count; l++)
                {
                    if (wall.WallWindowList[l].DeleteStatus == 1)
                        continue;

                    // Windows and holes are also looked up through their doorProductID field.
                    Products window = CSencesController.Instance.fnGetProducts(wall.WallWindowList[l].doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, wall.WallWindowList[l], null, window);
                }
            }

            if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
            {
                for (int l = 0; l < wall.WallHoleList.Count; l++)
                {
                    if (wall.WallHoleList[l].DeleteStatus == 1)
                        continue;

                    Products hole = CSencesController.Instance.fnGetProducts(wall.WallHoleList[l].doorProductID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, wall.WallHoleList[l], hole);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene setGroupLevel2D");
        
        setGroupLevel2D(false);

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene RoomProductDtoList");

        // beginLoad ends up true in both branches, whether or not any products exist.
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto roomPro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (roomPro.DeleteStatus == 1)
                    continue;                
                // A wallGUID longer than 5 characters that contains "Floor" or "Ceil" is cleared,
                // for example "Floor_ab12" becomes "". The DTO is changed in place, so the cleared
                // value stays in currentProgramData.
                if (roomPro.wallGUID != null && roomPro.wallGUID.Length > 5)
                {
                    if (roomPro.wallGUID.Contains("Floor") || roomPro.wallGUID.Contains("Ceil"))
                    {
                        roomPro.wallGUID = string.Empty;
                    }
                }

                // Products whose category isOnlyCreateIn3D accepts get no 2D loading box. They are
                // still linked to their room below.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(roomPro.categoryID))
                {
                    Products localProduct = CSencesController.Instance.fnGetProducts(roomPro.productID);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(roomPro, localProduct, false);
                }

                // The product is linked only when RoomDtoGuid names a room that
                // GetRoomDtoDataByGUID can find.
                if (roomPro.RoomDtoGuid != null && roomPro.RoomDtoGuid != string.Empty)
                {
                    RoomDto setRoomData = ShareMethods.GetRoomDtoDataByGUID(roomPro.RoomDtoGuid);
                    if (setRoomData != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(roomPro.gUID, setRoomData.gUID);
                    }
                }
            }
            this.beginLoad = true;
        }
        else
        {
            this.beginLoad = true;
        }
        yield return 0;
        
        // Lowered one frame after the products were queued.
        CHouse3D_DragObject.isSolution = false;

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene ShareMethods.currentClickRoomGUID!=\"\"");

        // The camera is moved to the selected room's undeleted corners, and that room is rendered
        // in 3D. Nothing is done when no room matches the GUID.
        if(!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            // A room found with no points is not given a camera target, but it is still rendered
            // below.
            RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

            List<RoomPointDto> roomPoints = new List<RoomPointDto>();
            if (roomData != null && roomData.PointGUIDList != null && roomData.PointGUIDList.Count > 0)
            {
                foreach (string pointguid in roomData.PointGUIDList)
                {
                    RoomPointDto pointData = ShareMethods.GetPointDataByGUID(pointguid);
                    if (pointData != null)
                    {
                        if (pointData.DeleteStatus != 1)
                        {
                            roomPoints.Add(pointData);
                        }
                    }
                }
                // Also set unconditionally further down, so it is 1 when the coroutine finishes
                // either way.
                this.currentRoomChooseNumber = 1;
                // Overrides the whole-house target set earlier. Only the room's corners that are
                // not deleted are used; if all are deleted, an empty list is passed.
                this.cHouse3D_Set3DCam.SetCameraTargetPosition(roomPoints, 2800);
            }

            if (roomData != null)
                Set3DGObjRendered(roomData);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene showOrHidden2DRoomPoint");

        // Hides the 2D room points once the 3D scene is built.
        ShareMethods.showOrHidden2DRoomPoint(false);
        yield return 0;

        this.currentRoomChooseNumber = 1;

        ShareMethods.shareMethods.AddLogStrMessage("CreateCurrentScene end");

        // Set only when every step above completed. An exception anywhere earlier leaves it
        // unchanged.
        this.loadScene = true;
    }


    /// <summary>
    /// Sets all wall texture.
    /// </summary>
    /// <returns>The all wall texture.</returns>
    /// <param name="setTexWalls">Set tex walls.</param>
    public IEnumerator SetAllWallTexture(List<RoomWallDto> setTexWalls)
    {
        // Walls are processed one at a time, side A and then side B, and each download coroutine
        // is awaited before the next step. Walls with DeleteStatus 1 are skipped.
        foreach (RoomWallDto _wall in setTexWalls)
        {
            if (_wall.DeleteStatus == 1)
                continue;

            // meshA is used below without a null check, so each listed wall object needs a
            // WallMesh_A child. meshB is optional and is checked.
            GameObject _wallGObj = ShareMethods.getWallObjectByGUID(_wall.gUID);
            GameObject meshA = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "WallMesh_A");
            GameObject meshB = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "WallMesh_B");

            // A texture ID that is present and not "0" takes priority over a colour. After the
            // wall loading box finishes, UV changes are applied with the prefixes 0_ for offset,
            // 1_ for size and 2_ for angle. Offset and size are skipped when empty, but the angle
            // is always applied.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0")
            {
                Products proLocal = CSencesController.Instance.fnGetProducts(_wall.WallmeshATextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl, proLocal);
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshA, proLocal, _wall, 2));
                if (_wall.WallMeshATex.TexOffset != null && _wall.WallMeshATex.TexOffset.Length > 0)
                {
                    ShareMethods.SetYaoxianUVMeshChange(meshA, "0_" + _wall.WallMeshATex.TexOffset);
                }
                if (_wall.WallMeshATex.TexSize != null && _wall.WallMeshATex.TexSize.Length > 0)
                {
                    ShareMethods.SetYaoxianUVMeshChange(meshA, "1_" + _wall.WallMeshATex.TexSize);
                }
                ShareMethods.SetYaoxianUVMeshChange(meshA, "2_" + _wall.WallMeshATex.TexAngle);
            }
            else if (_wall.WallmeshAcolor != null && _wall.WallmeshAcolor.Length > 0)
            {
                // The colour string must have exactly three underscore-separated parts, for
                // example "1_0.5_0" gives Color(1, 0.5, 0). Any other count leaves the mesh
                // unchanged. Side A also clears mainTexture so that the plain colour shows.
                string[] colorStrs = _wall.WallmeshAcolor.Split(new char[] { '_' });
                if (colorStrs.Length == 3)
                {
                    Color setColor = new Color(float.Parse(colorStrs[0]), float.Parse(colorStrs[1]), float.Parse(colorStrs[2]));
                    meshA.GetComponent<Renderer>().material.color = setColor;
                    meshA.GetComponent<Renderer>().material.mainTexture = null;
                }
            }

            // Custom images with State 1 are skipped. An image is applied when its WallGUID equals
            // this wall's GUID and the mesh name contains its WallMeshName. Each match is awaited
            // in list order.
            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms.State == 1)
                    continue;
                if (parms.WallGUID == _wall.gUID && meshA.name.Contains(parms.WallMeshName))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }

            if (meshB != null)
            {
                if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0")
                {
                    Products proLocal = CSencesController.Instance.fnGetProducts(_wall.WallmeshBTextureID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl, proLocal);
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshB, proLocal, _wall, 2));
                    if (_wall.WallMeshBTex.TexOffset != null && _wall.WallMeshBTex.TexOffset.Length > 0)
                    {
                        ShareMethods.SetYaoxianUVMeshChange(meshB, "0_" + _wall.WallMeshBTex.TexOffset);
                    }
                    if (_wall.WallMeshBTex.TexSize != null && _wall.WallMeshBTex.TexSize.Length > 0)
                    {
                        ShareMethods.SetYaoxianUVMeshChange(meshB, "1_" + _wall.WallMeshBTex.TexSize);
                    }
                    ShareMethods.SetYaoxianUVMeshChange(meshB, "2_" + _wall.WallMeshBTex.TexAngle);
                }
                else if (_wall.WallmeshBcolor != null && _wall.WallmeshBcolor.Length > 0)
                {            
                    // Unlike side A, this branch only sets the colour and leaves mainTexture as it
                    // is.
                    string[] colorStrs = _wall.WallmeshBcolor.Split(new char[] { '_' });
                    if (colorStrs.Length == 3)
                    {
                        Color setColor = new Color(float.Parse(colorStrs[0]), float.Parse(colorStrs[1]), float.Parse(colorStrs[2]));
                        meshB.GetComponent<Renderer>().material.color = setColor;
                    }
                }
                foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (parms.State == 1)
                        continue;
                    if (parms.WallGUID == _wall.gUID && meshB.name.Contains(parms.WallMeshName))
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works in two passes over the rooms, and both passes skip deleted rooms and apply the same
    /// room filter. The first pass collects product IDs. The second pass queues 2D floor boxes,
    /// applies floor custom images and creates the BoDaXian objects.
    /// </summary>
    public void SetAll2DFloorTexture()
    {
        List<string> needDownLoadProIDs = new List<string>();

        foreach (RoomDto roomd in ShareMethods.currentProgramData.RoomList)
        {
            if (roomd.DeleteStatus == 1)
                continue;
            // When CPortRoomGUID is non-empty, only the room with that GUID is handled in both
            // passes. Every other room is skipped.
            if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 0)
            {
                if (roomd.gUID != ShareMethods.currentProgramData.CPortRoomGUID)
                    continue;
            }

            // IDs are added only if they parse as a nonzero int, and Contains keeps each ID once.
            // For example, two rooms that both use "105" add it once. A non-numeric ID makes
            // int.Parse throw a FormatException.
            if (roomd.floorTextureID != string.Empty && roomd.floorTextureID != null && int.Parse(roomd.floorTextureID) != 0)
            {
                if (!needDownLoadProIDs.Contains(roomd.floorTextureID))
                {
                    needDownLoadProIDs.Add(roomd.floorTextureID);
                }
            }

            if (roomd.BoDaXianList != null && roomd.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boda in roomd.BoDaXianList)
                {
                    if (boda.DeleteStatus == 1)
                        continue;
                    if (boda.BoDaXianTex.ProductID != null && boda.BoDaXianTex.ProductID != string.Empty && int.Parse(boda.BoDaXianTex.ProductID) != 0)
                    {
                        if (!needDownLoadProIDs.Contains(boda.BoDaXianTex.ProductID))
                        {
                            needDownLoadProIDs.Add(boda.BoDaXianTex.ProductID);
                        }
                    }

                    if (boda.FloorTex.ProductID != string.Empty && boda.FloorTex.ProductID != null && int.Parse(boda.FloorTex.ProductID) != 0)
                    {
                        if (!needDownLoadProIDs.Contains(boda.FloorTex.ProductID))
                        {
                            needDownLoadProIDs.Add(boda.FloorTex.ProductID);
                        }
                    }
                }
            }
        }

        foreach (RoomDto roomd in ShareMethods.currentProgramData.RoomList)
        {
            if (roomd.DeleteStatus == 1)
                continue;
            if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 0)
            {
                if (roomd.gUID != ShareMethods.currentProgramData.CPortRoomGUID)
                    continue;
            }

            // The floor product is looked up even when floorTextureID is empty or "0". Whether the
            // product has a FloorTexturedownloadURL decides between a 2D floor loading box and the
            // custom-image path.
            Products proLocal = CSencesController.Instance.fnGetProducts(roomd.floorTextureID);

            if (proLocal.FloorTexturedownloadURL != null && proLocal.FloorTexturedownloadURL.Length > 0)
            {
                DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl, proLocal);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(roomd, null);                        
            }
            else
            {
                foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (parms.State == 1)
                        continue;
                    // Floor images match when WallGUID contains the room GUID as a substring,
                    // which differs from the exact match used for walls. A match resets the floor
                    // to the default material, resizes the 2D floor mesh to the image Width and
                    // Height, and then downloads the texture, which is applied through the
                    // callback onto floorObj.
                    if (parms.WallGUID.Contains(roomd.gUID))
                    {

                        GameObject floorObj = ShareMethods.GetFloorGObj(roomd.gUID);
                        if (floorObj != null)
                        {
                            floorObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;

                            GameObject floorGObj = ShareMethods.GetFloorGObj(roomd.gUID);
                            ShareMethods.Refresh2DFloorMesh(floorGObj, (float)parms.Width, (float)parms.Height, false);
                            

                            UserCustomImage item = CSencesController.Instance.fnGetUserCustomImageLocal(parms.ImageGUID);
                            DownloadManage.downloadManage.downloadCustomTestureAsset2(item.DownloadUrl, new DownloadManage.DownLoadCustomTextureCallBack(CHouse3D_DragObject.current.DownLoadCustomTextureCallBack), floorObj);
                        }
                    }
                }     
            }

            // For each BoDaXian entry that is not deleted, the button images of its line product
            // and of its floor product are requested. The floor product is requested only when it
            // is found. The object is then created with false.
            if (roomd.BoDaXianList != null && roomd.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boda in roomd.BoDaXianList)
                {
                    if (boda.DeleteStatus == 1)
                        continue;
                    Products lineLocal = CSencesController.Instance.fnGetProducts(boda.BoDaXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(lineLocal.ButtonImageUrl, lineLocal);
                    Products floorLocal = CSencesController.Instance.fnGetProducts(boda.FloorTex.ProductID);
                    if (floorLocal != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(floorLocal.ButtonImageUrl, floorLocal);

                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(boda, false);
                }
            }

        }
    }

    /// <summary>
    /// Sets the ceiling and floor texture.
    /// </summary>
    /// <returns>The ceiling and floor texture.</returns>
    IEnumerator SetChoose3DCeilingFloorTexture(RoomDto _room)
    {
        // Handles one room. It proceeds when either the 3D ceiling or the 3D floor exists. The
        // custom-image loop below reads floorGObj.name, so the floor object is needed there.
        GameObject ceilGObj = null;
        GameObject floorGObj = null;

        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);

        if (ceilGObj != null || floorGObj != null)
        {
            Products ceilingProLocal = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
            DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl, ceilingProLocal);
            // A ceiling texture ID that is set but whose product has no download URL leaves the
            // ceiling untouched. The colour branch is used only when the ID is null, empty or "0".
            if (_room.ceilingTextureID != null && _room.ceilingTextureID != string.Empty && _room.ceilingTextureID != "0")
            {
                if (ceilingProLocal.FloorTexturedownloadURL != null && ceilingProLocal.FloorTexturedownloadURL.Length > 0)
                {
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, null));
                }
            }
            else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != string.Empty)
            {
                setCeilingColor(ceilGObj, _room.ceilingTextureColor);
            }

            Products floorProLocal = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
            DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl, floorProLocal);

            if (floorProLocal.FloorTexturedownloadURL != null && floorProLocal.FloorTexturedownloadURL.Length > 0)
            {
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, null));
            }

            if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                // Only the angle is applied here, and only when it is positive and the product ID
                // parses to a number above ShareMethods.newDizhuanID. SetAllCeilAndFloorTexture
                // also applies offset and size.
                if (_room.FloorTex.TexAngle > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle);
                }
            }


            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boda in _room.BoDaXianList)
                {
                    if (boda.DeleteStatus == 1)
                        continue;
                    Products lineLocal = CSencesController.Instance.fnGetProducts(boda.BoDaXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(lineLocal.ButtonImageUrl, lineLocal);
                    Products floorLocal = CSencesController.Instance.fnGetProducts(boda.FloorTex.ProductID);
                    if (floorLocal != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(floorLocal.ButtonImageUrl, floorLocal);
                }
            }


            // Floor custom images match when their WallGUID equals the 3D floor object's name
            // exactly. Each match is awaited in list order.
            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms.State == 1)
                    continue;
                if (parms.WallGUID == floorGObj.name)
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }

            // The room's BoDaXian is built after the floor texture and images, and then one frame
            // is yielded.
            createCurrentRoomBoDaXian(_room, false);
            yield return 0;
        }
    }

    /// <summary>
    /// Sets all celing and floor texture.
    /// </summary>
    /// <returns>The all celing and floor texture.</returns>
    public IEnumerator SetAllCeilAndFloorTexture()
    {     
      
        // Rooms are not filtered by DeleteStatus here. A room is skipped only when its 3D ceiling
        // or its 3D floor is missing, so both objects must exist, unlike in the single-room
        // variant.
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            GameObject ceilGObj = null;
            GameObject floorGObj = null;

            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);

            if (ceilGObj == null || floorGObj == null)
                continue;

            Products ceilingProLocal = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
            DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl, ceilingProLocal);
            // Same ceiling rule as the single-room variant. A texture ID with no download URL
            // applies neither a texture nor a colour.
            if (_room.ceilingTextureID != null && _room.ceilingTextureID != string.Empty && _room.ceilingTextureID != "0")
            {
                if (ceilingProLocal.FloorTexturedownloadURL != null && ceilingProLocal.FloorTexturedownloadURL.Length > 0)
                {
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, null));
                }
            }
            else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != string.Empty)
            {
                setCeilingColor(ceilGObj, _room.ceilingTextureColor);
            }

            Products floorProLocal = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
            DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl, floorProLocal);

            if (floorProLocal.FloorTexturedownloadURL != null && floorProLocal.FloorTexturedownloadURL.Length > 0)
            {
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, null));
            }

            // The floor UV changes are applied in the order offset (0_), size (1_), angle (2_).
            // Each one requires the product ID to parse to a number above
            // ShareMethods.newDizhuanID. The angle must also be positive.
            if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "0_" + _room.FloorTex.TexOffset);
                }
                if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "1_" + _room.FloorTex.TexSize);
                }
                if (_room.FloorTex.TexAngle > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle);
                }
            }


            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boda in _room.BoDaXianList)
                {
                    if (boda.DeleteStatus == 1)
                        continue;
                    Products lineLocal = CSencesController.Instance.fnGetProducts(boda.BoDaXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(lineLocal.ButtonImageUrl, lineLocal);
                    Products floorLocal = CSencesController.Instance.fnGetProducts(boda.FloorTex.ProductID);
                    if (floorLocal != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(floorLocal.ButtonImageUrl, floorLocal);
                }
            }

            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms.State == 1)
                    continue;
                if (parms.WallGUID == floorGObj.name)
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }

            createCurrentRoomBoDaXian(_room, false);
            // Yields one frame per room, which spreads the work for large houses over several
            // frames.
            yield return 0;
        }
    }

    /// <summary>
    /// Sets the room color.
    /// </summary>
    /// <param name="cObj">C object.</param>
    /// <param name="ceilingColor">Ceiling color.</param>
    public void setCeilingColor(GameObject cObj, string ceilingColor)
    {
        // Expects "r_g_b" with exactly three parts, for example "0.9_0.9_0.85" gives Color(0.9,
        // 0.9, 0.85). Other formats are ignored. cObj must have a Renderer. Renderer.material
        // gives this object its own material instance, so other objects are not recoloured.
        if (ceilingColor.Split(new char[] { '_' }).Length == 3)
        {
            float r = float.Parse(ceilingColor.Split(new char[] { '_' })[0]);
            float g = float.Parse(ceilingColor.Split(new char[] { '_' })[1]);
            float b = float.Parse(ceilingColor.Split(new char[] { '_' })[2]);
            cObj.GetComponent<Renderer>().material.color = new Color(r, g, b);
        }
    }

    /// <summary>
    /// Facsimile path.
    /// </summary>
    /// <returns>The image file path2.</returns>
    /// <param name="path">Path.</param>
    /// <param name="displayBiLiChi">If set to <c>true</c> display bi li chi.</param>
    /// <param name="isLoadScene">If set to <c>true</c> is load scene.</param>
    public IEnumerator facsimileImageFilePath2(string path, bool displayBiLiChi, bool isLoadScene)
    {
        // The ruler and both drag points are shown only when displayBiLiChi is true.
        // CreateCurrentScene passes false.
        if (displayBiLiChi)
        {
            GlobalObject.bilichiObj.SetActive(true);
            //给拖动点赋值正常状态 防止之前显示过用其他状态给覆盖了
            GlobalObject.leftDragPointObj.SetActive(true);
            GlobalObject.rightDragPointObj.SetActive(true);
        }

        // The initial position.
        // 初始位置  每次重新放图片的时候这个位置不会改变  一直都是旋转在这个位置
        GlobalObject.facsimileTexture.transform.localPosition = new Vector3(0, 0, 0);
        string newPath = ShareMethods.ReturnChoosePath(path, string.Empty);
        FileInfo sourceFile = new FileInfo(newPath.Replace("file://", string.Empty));
        newPath = newPath.Replace("/Furnitures/", "/LinMo/");
        if (sourceFile.Exists)
        {
            string linMoPath = newPath.Replace("file://", string.Empty);
            FileInfo linMoFile = new FileInfo(linMoPath);
            if (!linMoFile.Exists)
            {
                File.Copy(sourceFile.FullName, linMoPath);
            }
        }

        yield return 0;

        // The texture load is started from the LinMo path even when no local source existed, and
        // its result arrives through DownLoadMainTextureCallBack. The method yields one frame and
        // does not wait on the callback.
        DownloadManage.downloadManage.downloadLinMoTestureAsset(newPath, new DownloadManage.DownLoadTextureCallBack(this.DownLoadMainTextureCallBack), GlobalObject.facsimileTexture);
        yield return 0;

        // The GUID is the last path segment up to its first dot, so ".../plan.v2.png" gives
        // "plan". The path is stored both as the image name and as the download URL.
        string[] urls = path.Split(new char[] { '/' });
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = path;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = path;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.gUID = urls[urls.Length - 1].Split(new char[] { '.' })[0];
        this.facsimileStart = true;

        //房子全部价格至最中间
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(0, 0, 0);

        // The end-of-load notification is sent only when the image was placed interactively, not
        // during scene loading.
        if (!isLoadScene)
        {
            CSencesController.Instance.fnLoadFacsimileImageEnd();
        }
        //开启平等反向旋转的辅助线的显示

        GlobalObject.RotateFacsimile.SetActive(true);

        // Read by CreateCurrentScene to decide whether to show or hide the underlay.
        this.facsimileState = true;

        // These are the ruler texture's own pixel sizes. They are used only when the ruler is
        // shown.
        float u0 = (float)GlobalObject.bilichiTexture.width;
        float u1 = (float)GlobalObject.bilichiTexture.height;

        if (displayBiLiChi)
        {
            this.SetBilichiImageUV(GlobalObject.bilichiObj, u0, u1);
        }

        //居中显示图片  调节缩放
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        //图片伸缩的支点 永远是图片的中心
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        //图片不伸缩了！ 所有伸缩都会造成图片和图片上的线不贴合  为了目前不需要升级施工图  必须确保图片和线的严格重合
        GlobalObject.houseAnchor.transform.localScale = new Vector3(1, 1, 1);
    }


    /// <summary>
    /// Facsimiles the choose proportion. 
    /// 比例尺
    /// </summary>
    public void facsimileChooseProportion(string scale, float proportionNum, bool createEntranceDoor)
    {
        // The rotation helper is hidden and facsimileStart cleared before anything else, so both
        // stay that way even if the early return below is taken.
        GlobalObject.RotateFacsimile.SetActive(false);
        
        this.facsimileStart = false;

        // The real length typed for the ruler is divided by 10 and then by the on-screen distance
        // between the drag points. For example, "5000" becomes 500, and with points 250 apart the
        // result is 2. A distance of 0 gives Infinity or NaN, because float division does not
        // throw. A nonzero proportionNum replaces this value entirely.
        float getScale = shareMathD.StringToFloat(scale) / 10;
        Vector2 p0 = new Vector2(GlobalObject.leftDragPointObj.transform.localPosition.x, GlobalObject.leftDragPointObj.transform.localPosition.y);
        Vector2 p1 = new Vector2(GlobalObject.rightDragPointObj.transform.localPosition.x, GlobalObject.rightDragPointObj.transform.localPosition.y);
        float dis = Vector2.Distance(p0, p1);
        // Conversion number
        // 比例系数
        float finalScale = getScale / dis;
        if (proportionNum != 0)
        {
            finalScale = proportionNum;
        }
     
        // Without a Renderer the method marks the underlay as not shown and stops. The texture
        // settings, the stored scale and the notification below are then all skipped. mainTexture
        // must be loaded for the lines that follow.
        if(GlobalObject.facsimileTexture.GetComponent<Renderer>() == null)
        {
            facsimileState = false;
            return;
        }

        // The width and height of the original image.
        // 原始图片的宽高

        this.facsimileImgWidth = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        this.facsimileImgHeight = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;
        // The width and height of the actual relationship.
        // 实际关系的宽高
        float u0 = finalScale * (float)GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        // The world size is the pixel size times the scale, for example a 1000×800 image at 2
        // gives 2000×1600.
        float u1 = finalScale * (float)GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;

        this.SetFacsimileImageUV(GlobalObject.facsimileTexture, u0, u1);
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);

        // Undo and redo history is cleared once the scale is fixed.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        // Storing finalScale here lets CreateCurrentScene pass it back as proportionNum when the
        // layout is reloaded.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = finalScale;

        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        //图片伸缩的支点 永远是图片的中心
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);

        // The URL, width and height are serialized to JSON and passed to fnFacsimileRealScaleEnd.
        FacsimileRealScaleEndReturnData reData = new FacsimileRealScaleEndReturnData();
        reData.url = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl;
        reData.width = u0;
        reData.height = u1;
        string retMessage = JsonMapper.ToJson(reData);
        CSencesController.Instance.fnFacsimileRealScaleEnd(retMessage);

        // CreateCurrentScene passes false, so no entrance door is created while a saved layout is
        // loading.
        if (createEntranceDoor)
        {
            AccurateDrawRoom.current.createEntranceDoor();
        }
    }
}
