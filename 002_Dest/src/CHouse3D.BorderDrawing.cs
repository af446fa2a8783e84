/*
 * Counts the triangles of the scene's products and wall openings into an NGUI list, and lets the
 * user draw a closed strip outline inside the clicked room. While drawing, each call to
 * CreateBoDaXianDto snaps and filters one point and appends it to the shared boDaXianPointList. It
 * also places a corner marker and adds a quad segment to boDaXianWallList, then joins that quad to
 * the previous one by rewriting the previous segment's mesh. Once there are at least three points,
 * an input within 30 units of the first point turns the temporary points into a BoDaXianDto on the
 * room, swaps the temporary objects for the built one and leaves drawing mode.
 * setBoDaXianOpenDrawState switches the locked top-down orthographic camera and the room
 * furniture's clickability on or off, and temporary scene objects are found again by name under
 * GlobalObject.boDaXianParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 显示模型面数
    /// </summary>
    public void ShowModelMeshList()
    {
        // allFaceCount is a field, so it is reset here even when the list stays hidden, and it
        // holds the full total only after all the loops below finish.
        allFaceCount = 0;
        // Unity's Destroy is deferred to the end of the frame, so the children stay in place while
        // this loop walks them by index, and every old row is removed.
        for (int i = 0; i < GlobalObject.faceMeshParentObj.transform.childCount; i++)
        {
            GameObject oldObj = GlobalObject.faceMeshParentObj.transform.GetChild(i).gameObject;
            Destroy(oldObj);
        }
        // meshNum counts the rows actually added, and the first summary row displays it.
        int meshNum = 0;
        if (isShowModelFace)
        {
            // Rows stack downward from y = 160 in 30-unit steps. The first row sits at 160 and the
            // second at 130, so after n rows the two summary rows sit at 160 - 30n and 160 - 30(n
            // + 1).
            int height = 160;
            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Products with DeleteStatus 1 are skipped and produce no row.
                if(item.DeleteStatus == 1)
                {
                    continue;
                }
                // Products with no 3D object in the scene get no row either.
                GameObject gObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (gObj == null)
                {
                    continue;
                }
                int triCount = 0;//三角面片数
                // The row is created before counting, so a product whose object has no children
                // still gets a row showing 0.
                GameObject tObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
                tObj.transform.localPosition = new Vector3(0, height, 0);
                // Only MeshFilters on direct children of the object's first child are counted.
                // Meshes placed deeper, or under other children, are not included.
                if (gObj.transform.childCount > 0)
                {
                    for (int j = 0; j < gObj.transform.GetChild(0).childCount; j++)
                    {
                        GameObject jGObj = gObj.transform.GetChild(0).GetChild(j).gameObject;
                        MeshFilter mef = jGObj.GetComponent<MeshFilter>();
                        if (mef != null)
                        {
                            
                            // Each triangle uses three indices, so the index count divided by 3 is
                            // the triangle count; for example, 36 indices give 12 triangles.
                            triCount += mef.mesh.triangles.Length / 3;
                        }
                    }
                }
                height -= 30;
                // The displayed name comes from the product lookup by productID, not from the
                // scene object.
                Products product = CSencesController.Instance.fnGetProducts(item.productID);
                tObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = product.Name;
                tObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = triCount.ToString();
                allFaceCount += triCount;
                meshNum++;
            }
            // After all products, the doors, windows and holes of each non-deleted wall are
            // listed. Each uses the same counting as above and is named by its doorProductID.
            foreach (var item in ShareMethods.currentProgramData.WallList)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                if (item.WallDoorList != null && item.WallDoorList.Count > 0)
                {
                    foreach (var doorItem in item.WallDoorList)
                    {
                        //门窗洞
                        int triCount = 0;//三角面片数
                        // Openings are looked up by their own gUID, and one without a scene object
                        // is skipped before any row is made.
                        GameObject doorGObj = ShareMethods.GetWinAndDoor3DGObj(doorItem.gUID);
                        string doorPID = doorItem.doorProductID;

                        if (doorGObj == null)
                        {
                            continue;
                        }
                        GameObject doorTObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
                        doorTObj.transform.localPosition = new Vector3(0, height, 0);

                        if (doorGObj.transform.childCount > 0)
                        {
                            for (int j = 0; j < doorGObj.transform.GetChild(0).childCount; j++)
                            {
                                GameObject jGObj = doorGObj.transform.GetChild(0).GetChild(j).gameObject;
                                MeshFilter mef = jGObj.GetComponent<MeshFilter>();
                                if (mef != null)
                                {
                                    triCount += mef.mesh.triangles.Length / 3;
                                }
                            }
                        }
                        height -= 30;
                        Products product = CSencesController.Instance.fnGetProducts(doorPID);
                        doorTObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = product.Name;
                        doorTObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = triCount.ToString();
                        allFaceCount += triCount;
                        meshNum++;
                    }
                }
                // Windows use the same lookup and the same doorProductID field as doors.
                if (item.WallWindowList != null && item.WallWindowList.Count > 0)
                {
                    foreach (var doorItem in item.WallWindowList)
                    {
                        //门窗洞
                        int triCount = 0;//三角面片数
                        GameObject doorGObj = ShareMethods.GetWinAndDoor3DGObj(doorItem.gUID);
                        string doorPID = doorItem.doorProductID;

                        if (doorGObj == null)
                        {
                            continue;
                        }
                        GameObject doorTObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
                        doorTObj.transform.localPosition = new Vector3(0, height, 0);

                        if (doorGObj.transform.childCount > 0)
                        {
                            for (int j = 0; j < doorGObj.transform.GetChild(0).childCount; j++)
                            {
                                GameObject jGObj = doorGObj.transform.GetChild(0).GetChild(j).gameObject;
                                MeshFilter mef = jGObj.GetComponent<MeshFilter>();
                                if (mef != null)
                                {
                                    triCount += mef.mesh.triangles.Length / 3;
                                }
                            }
                        }
                        height -= 30;
                        Products product = CSencesController.Instance.fnGetProducts(doorPID);
                        doorTObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = product.Name;
                        doorTObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = triCount.ToString();
                        allFaceCount += triCount;
                        meshNum++;
                    }
                }
                // Holes are handled the same way. Each of the three lists may be null or empty and
                // is then skipped.
                if (item.WallHoleList != null && item.WallHoleList.Count > 0)
                {
                    foreach (var doorItem in item.WallHoleList)
                    {
                        //门窗洞
                        int triCount = 0;//三角面片数
                        GameObject doorGObj = ShareMethods.GetWinAndDoor3DGObj(doorItem.gUID);
                        string doorPID = doorItem.doorProductID;

                        if (doorGObj == null)
                        {
                            continue;
                        }
                        GameObject doorTObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
                        doorTObj.transform.localPosition = new Vector3(0, height, 0);

                        if (doorGObj.transform.childCount > 0)
                        {
                            for (int j = 0; j < doorGObj.transform.GetChild(0).childCount; j++)
                            {
                                GameObject jGObj = doorGObj.transform.GetChild(0).GetChild(j).gameObject;
                                MeshFilter mef = jGObj.GetComponent<MeshFilter>();
                                if (mef != null)
                                {
                                    triCount += mef.mesh.triangles.Length / 3;
                                }
                            }
                        }
                        height -= 30;
                        Products product = CSencesController.Instance.fnGetProducts(doorPID);
                        doorTObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = product.Name;
                        doorTObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = triCount.ToString();
                        allFaceCount += triCount;
                        meshNum++;
                    }
                }
            }
            // The first summary row shows how many rows were listed, and the second shows the
            // summed triangle count.
            GameObject allObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
            allObj.transform.localPosition = new Vector3(0, height, 0);
            allObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "All Pro Num : ";
            allObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = meshNum.ToString();
            height -= 30;
            GameObject allMeshiObj = NGUITools.AddChild(GlobalObject.faceMeshParentObj, GlobalObject.faceMeshItemObj);
            allMeshiObj.transform.localPosition = new Vector3(0, height, 0);
            allMeshiObj.transform.FindChild("NameLabel").GetComponent<UILabel>().text = "All Mesh : ";
            allMeshiObj.transform.FindChild("NumberLabel").GetComponent<UILabel>().text = allFaceCount.ToString();
        }
    }

    #region  勾刀线模块
    /// <summary>
    /// 创建勾刀线节点信息
    /// </summary>
    /// <param name="isUI">是ui点击还是画线</param>
    private void CreateBoDaXianDto(Vector3 vec, bool isUI)
    {
        // Drawing happens on the ground plane: the world z of vec becomes the point's Y. Both x
        // and y may be replaced below by snapped values.
        float x = vec.x;
        float y = vec.z;
        if (boDaXianPointList.Count > 0)
        {
            // Angle and distance are measured from the last stored point to the raw input.
            float uiAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y), new Vector2(vec.x, vec.z));
            float uiLength = Vector2.Distance(new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y), new Vector2(vec.x, vec.z));
            // Within 20 degrees of vertical, the segment is snapped vertical: X is copied from the
            // last point and Y comes from the distance and angle, with 0.017453292 converting
            // degrees to radians. For example, last point (0, 0), angle 85 and length 100 give x =
            // 0 and y = -99.6.
            if (Mathf.Abs(uiAngle - 270) < 20 || Mathf.Abs(uiAngle - 90) < 20)
            {
                //y的值变
                y = boDaXianPointList[boDaXianPointList.Count - 1].Y - (uiLength * Mathf.Sin(0.017453292f * uiAngle));
                x = boDaXianPointList[boDaXianPointList.Count - 1].X;
            }
            else if (Mathf.Abs(uiAngle) < 20 || Mathf.Abs(uiAngle - 180) < 20)
            {
                x = boDaXianPointList[boDaXianPointList.Count - 1].X - (uiLength * Mathf.Cos(0.017453292f * uiAngle));
                y = boDaXianPointList[boDaXianPointList.Count - 1].Y;
            }
        }

        // With two or more points, a candidate lying back on the last segment is rejected, because
        // wai is near 0 when the candidate sits between the two previous points. For example,
        // points (0, 0) and (100, 0) with candidate (50, 2) give 100 - 50.04 - 50.04 = -0.08,
        // which is under 5, so nothing is added.
        if (boDaXianPointList.Count > 1)
        {
            Vector2 currentVec2 = new Vector2(x, y);
            Vector2 pointVec = new Vector2(boDaXianPointList[boDaXianPointList.Count - 2].X, boDaXianPointList[boDaXianPointList.Count - 2].Y);
            Vector2 lineVec = new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y);
            float wai = Vector2.Distance(pointVec, lineVec) - Vector2.Distance(pointVec, currentVec2) - Vector2.Distance(currentVec2, lineVec);
            if (Mathf.Abs(wai) < 5)
            {
                return;
            }
        }
        //画线约束点是否和线相交
        string roomGUID = string.Empty;
        // Every outline drawn here gets this fixed wall distance and width; the width also sets
        // the corner marker scale and the segment thickness below. roomGUID stays empty unless the
        // shape is closed, and that path returns, so temporary points and segments always get an
        // empty ParentGUID.
        float boDaXianDistanceWall = 80f;
        float boDaXianWidth = 150f;
        // The closing and crossing checks need at least three existing points, that is, two
        // segments.
        if (boDaXianPointList.Count > 2)
        {
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // Closing compares the raw input, not the snapped point, with the first point. Within
            // 30 units the shape is finished, and the input itself is not added as a point.
            float pointDistance = Vector2.Distance(new Vector2(boDaXianPointList[0].X, boDaXianPointList[0].Y), new Vector2(vec.x, vec.z));
            if (pointDistance < 30)
            {
                Vector2 firstVec = new Vector2(boDaXianPointList[0].X, boDaXianPointList[0].Y);
                Vector2 secondVec = new Vector2(boDaXianPointList[1].X, boDaXianPointList[1].Y);
                Vector2 currentVec = new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y);
                bool isBeVertical = false;
                //第一个点在其他点的延长线所做垂线的交点
                Vector2 newFirstVec = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(firstVec, secondVec, currentVec, out isBeVertical);
                boDaXianPointList[0].X = newFirstVec.x;
                boDaXianPointList[0].Y = newFirstVec.y;
                BoDaXianDto newBoDaXianDto = new BoDaXianDto();
                // The finished outline gets a fresh GUID and the current room's GUID, and each
                // temporary point is added through Clone().
                newBoDaXianDto.GUID = System.Guid.NewGuid() + "";
                newBoDaXianDto.RoomGUID = currentRoom.gUID;
                roomGUID = newBoDaXianDto.GUID;
                newBoDaXianDto.DeleteStatus = 0;
                newBoDaXianDto.MyType = 0;
                newBoDaXianDto.Width = boDaXianWidth;
                newBoDaXianDto.DistanceWall = boDaXianDistanceWall;
                newBoDaXianDto.BoDaXianPoints = new List<BoDaXianPointDto>();
                foreach (var item in boDaXianPointList)
                {
                    newBoDaXianDto.BoDaXianPoints.Add(item.Clone());
                }
                // The stored Area is computed from the point vectors that getBoDaXianPointsVec
                // returns for the cloned points.
                List<Vector2> boDaXianPointsVecList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(newBoDaXianDto.BoDaXianPoints, true);
                float newArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(boDaXianPointsVecList.ToArray());
                newBoDaXianDto.Area = newArea;
                // One segment is made per point, joining it to the next, and the last one joins
                // back to the first, so n points give n segments in a closed ring. For example,
                // points A, B, C, D give A-B, B-C, C-D and D-A.
                for (int i = 0; i < newBoDaXianDto.BoDaXianPoints.Count; i++)
                {
                    BoDaXianPointDto firPoint = newBoDaXianDto.BoDaXianPoints[i];
                    BoDaXianPointDto endPoint = new BoDaXianPointDto();
                    if (i == newBoDaXianDto.BoDaXianPoints.Count - 1)
                    {
                        endPoint = newBoDaXianDto.BoDaXianPoints[0];
                    }
                    else
                    {
                        endPoint = newBoDaXianDto.BoDaXianPoints[i + 1];
                    }
                    BoDaXianWallDto newBoDaXianWallDto = new BoDaXianWallDto();
                    newBoDaXianWallDto.BeginPointGUID = firPoint.GUID;
                    newBoDaXianWallDto.EndPointGUID = endPoint.GUID;
                    newBoDaXianWallDto.DeleteStatus = 0;
                    newBoDaXianWallDto.GUID = System.Guid.NewGuid() + "";
                    newBoDaXianWallDto.ParentGUID = newBoDaXianDto.GUID;
                    if (newBoDaXianDto.BoDaXianWalls == null)
                    {
                        newBoDaXianDto.BoDaXianWalls = new List<BoDaXianWallDto>();
                    }
                    newBoDaXianDto.BoDaXianWalls.Add(newBoDaXianWallDto);
                }
                if (newBoDaXianDto.BoDaXianTex == null)
                {
                    newBoDaXianDto.BoDaXianTex = new MyTextureDto();
                }
                // The strip texture's URL, product ID and corner URL come from the
                // boDaXianProductDto held by DownloadAndCreateAssect.
                newBoDaXianDto.BoDaXianTex.GUID = System.Guid.NewGuid() + "";
                newBoDaXianDto.BoDaXianTex.ProductTexURL = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.FloorTexturedownloadURL;
                newBoDaXianDto.BoDaXianTex.ProductID = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.ID;
                newBoDaXianDto.BoDaXianTex.AroundCornerURL = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.AroundCornerURL;
                newBoDaXianDto.BoDaXianTex.ParentGUID = newBoDaXianDto.GUID;

                if (newBoDaXianDto.FloorTex == null)
                {
                    newBoDaXianDto.FloorTex = new MyTextureDto();
                }
                // When the room's floor texture ID is null or empty, the floor texture is marked
                // "default" with an empty product ID; otherwise it copies the room's floor texture
                // ID and URL. In both cases TexSize becomes "150_150" when it is empty.
                if (currentRoom.floorTextureID == null || currentRoom.floorTextureID == string.Empty)
                {
                    newBoDaXianDto.FloorTex.ProductID = string.Empty;
                    newBoDaXianDto.FloorTex.ProductTexURL = "default";
                    newBoDaXianDto.FloorTex.GUID = System.Guid.NewGuid() + "";
                    if (newBoDaXianDto.FloorTex.TexSize == string.Empty || newBoDaXianDto.FloorTex.TexSize == null)
                    {
                        newBoDaXianDto.FloorTex.TexSize = "150_150";
                    }
                }
                else
                {
                    newBoDaXianDto.FloorTex.ProductID = currentRoom.floorTextureID;
                    newBoDaXianDto.FloorTex.ProductTexURL = currentRoom.floorTextureDownloadURL;
                    newBoDaXianDto.FloorTex.GUID = System.Guid.NewGuid() + "";
                    if (newBoDaXianDto.FloorTex.TexSize == string.Empty || newBoDaXianDto.FloorTex.TexSize == null)
                    {
                        newBoDaXianDto.FloorTex.TexSize = "150_150";
                    }
                }

                if (currentRoom.BoDaXianList == null)
                {
                    currentRoom.BoDaXianList = new List<BoDaXianDto>();
                }
                //把所有创建的临时节点加到房间
                currentRoom.BoDaXianList.Add(newBoDaXianDto);
                // The temporary segment and corner objects are found by name (segment GUID, point
                // temporaryGUID) and destroyed before the finished outline object is built.
                foreach (var item in boDaXianWallList)
                {
                    GameObject obj = getBoDaXianObj(item.GUID);
                    if (obj != null)
                    {
                        Destroy(obj);
                    }
                }
                foreach (var item in boDaXianPointList)
                {
                    GameObject obj = getBoDaXianObj(item.temporaryGUID);
                    if (obj != null)
                    {
                        Destroy(obj);
                    }
                }
                // The completed outline object is built from the DTO, drawing mode is switched
                // off, and completion is reported with "1".
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(newBoDaXianDto, true);
                isBeginDrawBoDaXian = false;
                setBoDaXianOpenDrawState(isBeginDrawBoDaXian);
                //发送完成消息

                CSencesController.Instance.fnHandBoDaXianComplete("1");
                return;
            }

            // Every earlier segment except the last one is tested against the new segment from the
            // last point to (x, y), since the last one shares that point. Any crossing rejects the
            // input; with four points, segments 0-1 and 1-2 are tested.
            for (int i = 0; i < boDaXianPointList.Count - 2; i++)
            {
                Vector2 firstVec = new Vector2(boDaXianPointList[i].X, boDaXianPointList[i].Y);
                Vector2 secondVec = new Vector2(boDaXianPointList[i + 1].X, boDaXianPointList[i + 1].Y);
                //判断约束的每条线是否与其他线相交
                bool isIntersection = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(firstVec, secondVec, new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y), new Vector2(x, y));
                if (isIntersection == true)
                {
                    return;
                }
            }
        }
        // The accepted point gets a permanent GUID, which segments reference, and a temporaryGUID
        // used only to name its corner marker.
        BoDaXianPointDto newBoDaXianPointDto = new BoDaXianPointDto();
        newBoDaXianPointDto.GUID = System.Guid.NewGuid().ToString();
        newBoDaXianPointDto.X = x;
        newBoDaXianPointDto.Y = y;
        newBoDaXianPointDto.ParentGUID = roomGUID;
        newBoDaXianPointDto.temporaryGUID = System.Guid.NewGuid().ToString();
        boDaXianPointList.Add(newBoDaXianPointDto);
        GameObject cornerObjClone = GameObject.Instantiate(GlobalObject.tijiaoxian);
        // Dividing by ShareMethods.exceptNum converts drawing units to scene units. Assigning
        // transform.parent afterwards keeps the world position, so this value acts as a world
        // position.
        cornerObjClone.transform.localPosition = new Vector3(newBoDaXianPointDto.X / ShareMethods.exceptNum, 0.1f, newBoDaXianPointDto.Y / ShareMethods.exceptNum);
        // The marker scale is the outline width in scene units divided by furnitureScale.
        float scal = boDaXianWidth / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        cornerObjClone.transform.localScale = new Vector3(scal, scal, scal);
        cornerObjClone.transform.parent = GlobalObject.boDaXianParent.transform;
        cornerObjClone.name = newBoDaXianPointDto.temporaryGUID;
        cornerObjClone.GetComponent<BoxCollider>().enabled = false;
        cornerObjClone.GetComponent<Renderer>().material.mainTexture = GlobalObject.boDaXianCornerTex;
        // From the second point on, a segment joins the previous point to this one.
        if (boDaXianPointList.Count > 1)
        {
            BoDaXianWallDto newBoDaXianWallDto = new BoDaXianWallDto();
            newBoDaXianWallDto.GUID = System.Guid.NewGuid().ToString();
            newBoDaXianWallDto.BeginPointGUID = boDaXianPointList[boDaXianPointList.Count - 2].GUID;
            newBoDaXianWallDto.EndPointGUID = boDaXianPointList[boDaXianPointList.Count - 1].GUID;
            newBoDaXianWallDto.ParentGUID = roomGUID;
            boDaXianWallList.Add(newBoDaXianWallDto);
            // The segment object is named by its GUID so getBoDaXianObj can find it later, and it
            // is lifted to y = 0.02.
            GameObject boDaXianWallObj = new GameObject();
            boDaXianWallObj.transform.parent = GlobalObject.boDaXianParent.transform;
            boDaXianWallObj.name = newBoDaXianWallDto.GUID;
            boDaXianWallObj.transform.localPosition = new Vector3(0, 0.02f, 0);
            Vector2 vecBegin = new Vector2(boDaXianPointList[boDaXianPointList.Count - 2].X, boDaXianPointList[boDaXianPointList.Count - 2].Y);
            Vector2 vecEnd = new Vector2(boDaXianPointList[boDaXianPointList.Count - 1].X, boDaXianPointList[boDaXianPointList.Count - 1].Y);
            // getp receives half the width divided by furnitureScale and returns four corners.
            // These are used as a quad in drawing units, with corners 0-1 and 3-2 as the side
            // edges that the joining below works on.
            Vector2[] twoWallPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(vecBegin, vecEnd, boDaXianWidth / ShareMethods.furnitureScale / 2f);
            // When a previous segment exists, the two quads are joined at the shared point. Each
            // side edge of the new quad is intersected with the matching side edge of the previous
            // quad, whose corners are read back from its mesh and multiplied by exceptNum.
            if (boDaXianWallList.Count > 1)
            {
                GameObject newLastBoDaXianWallObj = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 2].GUID);
                Mesh lastMesh = newLastBoDaXianWallObj.GetComponent<MeshFilter>().mesh;
                var lastBoDaXianMeshVertices = lastMesh.vertices;
                twoWallPoints[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(twoWallPoints[0], twoWallPoints[1],
                    new Vector2(lastBoDaXianMeshVertices[0].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[0].z * ShareMethods.exceptNum), new Vector2(lastBoDaXianMeshVertices[1].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[1].z * ShareMethods.exceptNum));
                twoWallPoints[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(twoWallPoints[3], twoWallPoints[2],
                    new Vector2(lastBoDaXianMeshVertices[3].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[3].z * ShareMethods.exceptNum), new Vector2(lastBoDaXianMeshVertices[2].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[2].z * ShareMethods.exceptNum));
                // When GetSegmentIntersection yields NaN, the new start corner falls back to the
                // previous quad's matching end corner, so the new quad still starts where the old
                // one ends.
                if (float.IsNaN(twoWallPoints[0].x) || float.IsNaN(twoWallPoints[0].y))
                {
                    twoWallPoints[0] = new Vector2(lastBoDaXianMeshVertices[1].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[1].z * ShareMethods.exceptNum);
                }
                if (float.IsNaN(twoWallPoints[3].x) || float.IsNaN(twoWallPoints[3].y))
                {
                    twoWallPoints[3] = new Vector2(lastBoDaXianMeshVertices[2].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[2].z * ShareMethods.exceptNum);
                }

                //修改之前的数值
                lastBoDaXianMeshVertices[1] = new Vector3(twoWallPoints[0].x / ShareMethods.exceptNum, 0, twoWallPoints[0].y / ShareMethods.exceptNum);
                // The previous quad's end corners 1 and 2 are moved to the new quad's start
                // corners 0 and 3, so the two meshes share those corners.
                lastBoDaXianMeshVertices[2] = new Vector3(twoWallPoints[3].x / ShareMethods.exceptNum, 0, twoWallPoints[3].y / ShareMethods.exceptNum);
                // Despite its name, uvsnew holds the previous quad's updated corners converted
                // back to drawing units, and its mesh is rebuilt from them. Every quad made here
                // has four vertices, which setBoDaXianGObjMesh needs.
                Vector2[] uvsnew = new Vector2[lastBoDaXianMeshVertices.Length];
                for (int i = 0; i < uvsnew.Length; i++)
                {
                    uvsnew[i] = new Vector2(lastBoDaXianMeshVertices[i].x * ShareMethods.exceptNum, lastBoDaXianMeshVertices[i].z * ShareMethods.exceptNum);
                }

                setBoDaXianGObjMesh(newLastBoDaXianWallObj, uvsnew);
            }
            setBoDaXianGObjMesh(boDaXianWallObj, twoWallPoints);
            // The new segment gets the Diffuse shader, the drawing script's default wall colour
            // and a single texture repeat.
            boDaXianWallObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            boDaXianWallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            //材质的横向和纵向的重复度
            boDaXianWallObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
            // Only UI-driven calls report the segment length, multiplied by 10: a 120-unit segment
            // sends "1200". SetCurrentBoDaXianLength divides by 10 and passes false here.
            if (isUI)
            {
                CSencesController.Instance.fnBoDaXianMessage((Vector2.Distance(vecBegin, vecEnd) * 10).ToString());

            }
        }
    }

    /// <summary>
    /// 改变当前勾刀线的长度
    /// </summary>
    public void SetCurrentBoDaXianLength(float length)
    {
        // Needs at least two points and one segment, because it rebuilds the last segment from the
        // second-last point with the requested length.
        Vector2 beginPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X, (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
        Vector2 endPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
        // length is in the ×10 units reported by CreateBoDaXianDto, so the new segment is length /
        // 10 drawing units long; for example, 1200 gives 120.
        float currentAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginPoint, endPoint);
        float newX = 0, newY = 0;
        // Each branch places the new end length / 10 from the start, using the cosine and sine of
        // the current angle; the branch taken sets the sign of each term.
        if ((currentAngle > 135f && currentAngle < 225f) || (currentAngle > 315 && currentAngle < 45f))
        {
            if (endPoint.x < beginPoint.x)
            {
                newX = beginPoint.x + length / 10 * Mathf.Cos(0.017453292f * currentAngle);
            }
            else
            {
                newX = beginPoint.x - length / 10 * Mathf.Cos(0.017453292f * currentAngle);
            }
            if (endPoint.y > beginPoint.y)
            {
                newY = beginPoint.y - length / 10 * Mathf.Sin(0.017453292f * currentAngle);
            }
            else
            {
                newY = beginPoint.y - length / 10 * Mathf.Sin(0.017453292f * currentAngle); ;
            }
        }
        else
        {
            if (endPoint.x > beginPoint.x)
            {
                newX = beginPoint.x - length / 10 * Mathf.Cos(0.017453292f * currentAngle);
            }
            else
            {
                newX = beginPoint.x - length / 10 * Mathf.Cos(0.017453292f * currentAngle);
            }
            if (endPoint.y > beginPoint.y)
            {
                newY = beginPoint.y - length / 10 * Mathf.Sin(0.017453292f * currentAngle);
            }
            else
            {
                newY = beginPoint.y - length / 10 * Mathf.Sin(0.017453292f * currentAngle);
            }
        }
        // The new end is passed as (x, 0, y) because CreateBoDaXianDto reads Y from z.
        Vector3 newVec = new Vector3(newX, 0, newY);
        // The last segment and last point are removed together with their scene objects.
        // CreateBoDaXianDto then re-adds the point against the second-last point, applying its
        // usual snapping and rejection checks.
        GameObject obj1 = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 1].GUID);
        if (obj1 != null)
        {
            Destroy(obj1);
        }
        boDaXianWallList.RemoveAt(boDaXianWallList.Count - 1);
        GameObject obj2 = getBoDaXianObj(boDaXianPointList[boDaXianPointList.Count - 1].temporaryGUID);
        if (obj2 != null)
        {
            Destroy(obj2);
        }
        boDaXianPointList.RemoveAt(boDaXianPointList.Count - 1);
        CreateBoDaXianDto(newVec, false);
    }


    /// <summary>
    /// Builds or rebuilds a flat quad mesh on boDaXianGObj from four corners in drawing units,
    /// given in order around the quad. It adds a MeshFilter, MeshRenderer and MeshCollider when
    /// missing and removes any BoxCollider.
    /// </summary>
    public void setBoDaXianGObjMesh(GameObject boDaXianGObj, Vector2[] boLine)
    {
        List<Vector3> vertices = new List<Vector3>();
        // Corners are converted to scene units on local y = 0. The winding check that follows
        // leaves clockwise corners unscaled and mirrors the others with y scale -1, which keeps
        // vertex positions because they all lie at y = 0.
        vertices.Add(new Vector3((float)boLine[0].x / ShareMethods.exceptNum, 0f, (float)boLine[0].y / ShareMethods.exceptNum));
        vertices.Add(new Vector3((float)boLine[1].x / ShareMethods.exceptNum, 0f, (float)boLine[1].y / ShareMethods.exceptNum));
        vertices.Add(new Vector3((float)boLine[2].x / ShareMethods.exceptNum, 0f, (float)boLine[2].y / ShareMethods.exceptNum));
        vertices.Add(new Vector3((float)boLine[3].x / ShareMethods.exceptNum, 0f, (float)boLine[3].y / ShareMethods.exceptNum));
        //重新排序
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(boLine)))
        {
            //如果是顺时针
            boDaXianGObj.transform.localScale = new Vector3(1f, 1f, 1f);

        }
        else
        {
            //如果是逆时针
            boDaXianGObj.transform.localScale = new Vector3(1f, -1f, 1f);
        }



        Vector2[] uvs = new Vector2[vertices.Count];
        // Two triangles fan out from corner 0: 0-1-2 and 0-2-3.
        int[] triangles = new int[] { 0, 1, 2, 0, 2, 3 };

        // The whole texture is stretched once over the quad: corner 3 gets (0, 0), corner 2 gets
        // (1, 0), corner 1 gets (1, 1) and corner 0 gets (0, 1).
        uvs[3] = new Vector2(0, 0);
        uvs[2] = new Vector2(1, 0);
        uvs[1] = new Vector2(1, 1);
        uvs[0] = new Vector2(0, 1);
        MeshFilter myMeshFilter = null;
        if (boDaXianGObj.GetComponent<MeshFilter>() == null)
        {
            myMeshFilter = boDaXianGObj.AddComponent<MeshFilter>();
        }
        else
        {
            myMeshFilter = boDaXianGObj.GetComponent<MeshFilter>();
        }
        if (boDaXianGObj.GetComponent<MeshRenderer>() == null)
        {
            boDaXianGObj.AddComponent<MeshRenderer>();
        }

        // Any BoxCollider is destroyed and a MeshCollider is added in its place when none exists.
        if (boDaXianGObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boDaXianGObj.GetComponent<BoxCollider>());
        }
        if (boDaXianGObj.GetComponent<MeshCollider>() == null)
        {
            boDaXianGObj.AddComponent<MeshCollider>();
        }
        // ShareMethods.DrawMesh builds the mesh from these arrays, and it replaces the filter's
        // current mesh.
        myMeshFilter.mesh = ShareMethods.DrawMesh(vertices.ToArray(), uvs, triangles);
    }

    /// <summary>
    /// 获取勾刀线物体
    /// </summary>
    private GameObject getBoDaXianObj(string name)
    {
        // Linear search over the direct children of boDaXianParent by name, returning the first
        // match or null; the names are segment GUIDs or point temporaryGUIDs. An object passed to
        // Destroy earlier in the same frame is still found until the frame ends.
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            if (GlobalObject.boDaXianParent.transform.GetChild(i).name == name)
            {
                return GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置画线状态
    /// </summary>
    public void setBoDaXianOpenDrawState(bool isDraw)
    {
        // Turning drawing on switches to an orthographic camera facing straight down (yaw 0, pitch
        // 90), locks 2D/3D switching and disables orbiting. Turning it off undoes the projection,
        // lock and orbit changes but keeps the downward yaw, pitch and rotation.
        GlobalObject.camera3D.GetComponent<Camera>().orthographic = isDraw;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90;
        CSencesController.Instance.IsLock2Dand3D = isDraw;//锁定2d与3d
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(isDraw == true ? false : true);//设置3d相机是否可动
        if (isDraw)
        {
            //设置相机正对当前房间的中间部分
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // When the program has only one room, that room is used no matter which room was
            // clicked.
            if (ShareMethods.currentProgramData.RoomList.Count == 1)
            {
                room = ShareMethods.currentProgramData.RoomList[0];
            }
            // The camera is placed 4 units above the average of the room's corner points, each
            // divided by exceptNum; for example, corners (0,0), (400,0), (400,300) and (0,300)
            // centre it at (200, 150) / exceptNum.
            float x = 0, y = 0;
            foreach (var item in room.PointGUIDList)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(item);
                if (point != null)
                {
                    x += (float)point.x / ShareMethods.exceptNum;
                    y += (float)point.y / ShareMethods.exceptNum;
                }

            }
            x = x / room.PointGUIDList.Count;
            y = y / room.PointGUIDList.Count;
            GlobalObject.camera3D.transform.position = new Vector3(x, 4, y);
        }
        // The rotation is set to look straight down in both modes.
        GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
        // The temporary point and segment lists are cleared only when the isBeginDrawBoDaXian
        // field is set, independent of isDraw.
        if (isBeginDrawBoDaXian)
        {
            boDaXianWallList.Clear();
            boDaXianPointList.Clear();
        }
        //设置当前房间家具显示隐藏
        foreach (var item in FurnitureInfoList)
        {
            if (item == null)
            {
                continue;
            }
            // Only House-type items whose product is not deleted and whose RoomDtoGuid is
            // contained in currentClickRoomGUID are changed.
            if (item.myType == (int)FurnitureType.House)
            {
                RoomProductDto room = item.GetMyProductDto();
                if (room != null && room.DeleteStatus == 0 && room.RoomDtoGuid != null && ShareMethods.currentClickRoomGUID.Contains(room.RoomDtoGuid))
                {
                    // Every transform in the furniture hierarchy is processed, root included.
                    // While drawing, the first MeshCollider found in it or its children is
                    // disabled and it moves to layer 15; otherwise that collider is re-enabled and
                    // it goes to layer 0, whatever its earlier layer was.
                    foreach (Transform childGObjTransform in item.furniture.GetComponentsInChildren<Transform>())
                    {
                        if (isDraw == false)
                        {
                            if (childGObjTransform.gameObject.GetComponentInChildren<MeshCollider>() != null)
                            {
                                childGObjTransform.gameObject.GetComponentInChildren<MeshCollider>().enabled = true;
                            }
                            childGObjTransform.gameObject.layer = 0;
                        }
                        else
                        {
                            if (childGObjTransform.gameObject.GetComponentInChildren<MeshCollider>() != null)
                            {
                                childGObjTransform.gameObject.GetComponentInChildren<MeshCollider>().enabled = false;
                            }
                            childGObjTransform.gameObject.layer = 15;
                        }
                    }
                }
            }
        }

    }

    #endregion
}
