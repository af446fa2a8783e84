/*
 * Builds and refreshes two kinds of decoration: flat border-zone meshes laid on the floor from a
 * polygon of points, and horizontal wall bands that are added to a wall side and then built by a
 * coroutine. createBoDaXianFenQuObj turns a BoDaXianDto into a child of
 * GlobalObject.boDaXianParent and meshes it through RefreshBoDaXianFenQu. It then applies the
 * texture, colour and custom images. RefulshBoDaXianLayer orders a room's border zones by area and
 * gives each group a small height offset so overlapping zones do not share a plane. Wall bands go
 * from a drag (CreateYaoxianAllOrSingle) through CreateYaoXianData and NewYaoXianDto into the
 * wall's YaoXianList, and the RefulshYaoXian overloads rebuild existing bands from their DTOs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Linq;


public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 波打线的3D生成部分
    /// <summary>
    /// 创建波打线的分区
    /// </summary>
    /// <param name="boDaXianDto"></param>
    /// <returns></returns>
    public IEnumerator createBoDaXianFenQuObj(BoDaXianDto boDaXianDto)
    {
        // Coroutine. It only does work when boDaXianParent has no child named after this DTO's
        // GUID; if one already exists, nothing is rebuilt or retextured.
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj");
        GameObject fenquObj = null;
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID) == null)
        {
            #region     创建物体      根据点创建平面

            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID) != null)
            {
                fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID);
            }
            else
            {
                // The new object is named by the DTO GUID so the lookup above finds it next time,
                // and it carries the DTO in FurnitureInfo3D, which RefreshBoDaXianFenQu and
                // getBoDaXianGroupObjs read back.
                fenquObj = new GameObject();
                fenquObj.name = boDaXianDto.GUID;
                fenquObj.tag = "boDaXianFenQu";
                fenquObj.transform.parent = GlobalObject.boDaXianParent.transform;
                fenquObj.AddComponent<MeshFilter>();
                fenquObj.AddComponent<MeshRenderer>();
                fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

                FurnitureInfo3D fur = fenquObj.AddComponent<FurnitureInfo3D>();
                fur.boDaXianDto = boDaXianDto;
            }

            // Points are scaled by exceptNum (is3D = true) so the mesh is in scene units on the XZ
            // plane.
            List<Vector2> pointList = this.getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, true);
            this.RefreshBoDaXianFenQu(fenquObj, pointList, true, true);

            // RefreshBoDaXianFenQu only swaps a collider that already exists, so any MeshColliders
            // are cleared here and one fresh collider is added after the mesh is built, so the
            // collider matches the new polygon.
            if (fenquObj.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] mcs = fenquObj.GetComponents<MeshCollider>();
                foreach (MeshCollider mc in mcs)
                {
                    Destroy(mc);
                }

            }
            MeshCollider fenquObjCollider = fenquObj.AddComponent<MeshCollider>();
            // This sets the local position and scale of the whole object, because a collider
            // shares its GameObject's transform, which lifts the zone 0.001 above its parent.
            fenquObjCollider.transform.localPosition = new Vector3(0, 0.001f, 0);
            fenquObjCollider.transform.localScale = new Vector3(1, 1, 1);
            {//刷贴图
                // Starts from the default wall material; the branches below then replace UVs or
                // colour, depending on FloorTex and BoDaXianTex.
                fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                

                // FloorTex is checked for null before ProductTexURL is read, so a null FloorTex
                // falls through to the colour branch.
                if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
                {
                    // The URL "default" means no product texture, so only the default UV scale is
                    // applied.
                    ShareMethods.Refresh3DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true, false);
                }
                else if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL!=string.Empty && boDaXianDto.FloorTex.ProductTexURL.Length>0)
                {
                    // yield return on StartCoroutine suspends this coroutine until the loading box
                    // coroutine finishes, so the product branches below run after it.
                    Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                    yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj));
                    // Floor-board products only get the default UV scale; tile products with an ID
                    // above newDizhuanID take the offset, size and angle path below.
                    if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)//地板
                    {
                        
                        ShareMethods.Refresh3DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true, true);
                    }
                    else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID) > ShareMethods.newDizhuanID)//砖
                    {
                        //进行贴图替换                        
                        if (!this.isNewAndProgram)
                        {
                            // Unless isNewAndProgram is set, the tile size is taken from the
                            // owning room's floor texture, so the border matches the room's tile
                            // scale.
                            if (ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID) != null && ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID).FloorTex != null)
                            {
                                boDaXianDto.FloorTex.TexSize = ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID).FloorTex.TexSize;
                            }
                        }
                        
                        if (boDaXianDto.FloorTex.TexOffset != null && boDaXianDto.FloorTex.TexOffset.Length > 0)
                        {
                            // Each call passes a prefixed string: "0_" for offset, "1_" for size
                            // and "2_" for angle, followed by the stored "x_y" text or the angle
                            // value.
                            ShareMethods.SetNewFloorUVMeshChange(fenquObj, "0_" + boDaXianDto.FloorTex.TexOffset);
                        }
                        if (boDaXianDto.FloorTex.TexSize != null && boDaXianDto.FloorTex.TexSize.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(fenquObj, "1_" + boDaXianDto.FloorTex.TexSize);
                        }
                        // The angle is always applied, even when offset and size are empty.
                        ShareMethods.SetNewFloorUVMeshChange(fenquObj, "2_" + boDaXianDto.FloorTex.TexAngle);
                    }
                }
                else if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != string.Empty)
                {
                    // TexColor is stored as "r_g_b" floats; for example "1_1_1" parses to Color(1,
                    // 1, 1), which is white.
                    string[] mycolorArry = boDaXianDto.BoDaXianTex.TexColor.Split(new char[] { '_' });
                    fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(mycolorArry[0]), float.Parse(mycolorArry[1]), float.Parse(mycolorArry[2]));
                }
            }

            #endregion

            #region 加载房屋自定义图片
            // Finds a custom image bound to this zone's room: State 1 entries are skipped, and if
            // several WallGUIDs contain the RoomGUID, the last one in the list is the one cloned.
            HouseUsedCustomImage _newCustomImage = null;
            foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (item.State == 1)
                {
                    continue;
                }

                if (item.WallGUID.Contains(boDaXianDto.RoomGUID))
                {
                    _newCustomImage = item.Clone();
                }
            }

            // The clone gets a new GUID and is rebound to this zone's object name, so the room's
            // image is repeated on the border zone; this step is skipped when isNewAndProgram is
            // set.
            if (_newCustomImage != null && !this.isNewAndProgram)
            {
                #region 复制
                _newCustomImage.gUID = Guid.NewGuid().ToString();
                _newCustomImage.WallGUID = fenquObj.name;
                _newCustomImage.BelongCategory = "bodaxianfenqu";

                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(_newCustomImage);
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_newCustomImage, true));


                // Width, height and exactly one show-type flag (centred, tiled or stretched, per
                // the enum value) are passed on so the image is laid out on fenquObj.
                Params param = new Params();

                param.width = _newCustomImage.Width;
                param.height = _newCustomImage.Height;

                if (_newCustomImage.ShowType == CustomImageType.JuZhong)
                {
                    param.isJuZhong = 1;
                }
                if (_newCustomImage.ShowType == CustomImageType.PingPu)
                {
                    param.isPingPu = 1;
                }
                if (_newCustomImage.ShowType == CustomImageType.ZhengPu)
                {
                    param.isZhengPu = 1;
                }

                CHouse3D.cHouse3D.ModificationCustomImageData(param, fenquObj);
                #endregion
            }

            // Displays every image whose WallGUID equals this object's name and whose State is not
            // 1, including an image added by the step above.
            foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (item.State == 1)
                {
                    continue;
                }

                if (item.WallGUID == fenquObj.name)
                {
                    StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
                }
            }

            #endregion
        }
    }


    /// <summary>
    /// 刷新波打线的分区
    /// </summary>
    /// <param name="fenquObj"></param>
    /// <param name="cornerPoints"></param>
    /// <param name="isCreate"></param>
    public void RefreshBoDaXianFenQu(GameObject fenquObj, List<Vector2> cornerPoints, bool isCreate, bool is3D)
    {
        // Triangulation needs at least three corners; with fewer, the existing mesh and collider
        // are left unchanged.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        //获取MeshFilter组件
        MeshFilter mf = fenquObj.GetComponent<MeshFilter>();

        //将角落点转化为Vector2列表
        Vector2[] roompoints;
        roompoints = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 cPoint = cornerPoints[i];
            roompoints[i] = new Vector2(cPoint.x, cPoint.y);
        }
        //产生三角形角落点顺序
        int[] indices = TriangleSubdivision.TriangulatePolygon(roompoints);

        Vector3[] vertices = new Vector3[roompoints.Length];
        for (int i = 0; i < roompoints.Length; i++)
        {
            Vector2 cV = roompoints[i];
            if (is3D)
            {
                // 3D zones lie flat on the XZ plane at y = 0 (height comes from the object's
                // position); 2D zones lie on the XY plane.
                vertices[i] = new Vector3(cV.x, 0, cV.y);
            }
            else
            {
                vertices[i] = new Vector3(cV.x, cV.y, 0);
            }
        }

        #region 计算包围盒
        float maxX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float minX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;

        foreach (Vector2 point in cornerPoints)
        {
            if (point.x < maxX)
            {
                maxX = point.x;
            }
            if (point.y > maxY)
            {
                maxY = point.y;
            }
            if (point.x > minX)
            {
                minX = point.x;
            }
            if (point.y < minY)
            {
                minY = point.y;
            }
        }
        #endregion
        // UVs start as the vertex's planar coordinates, so one texture unit spans one scene unit
        // before any UV scaling.
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            if (is3D)
            {
                uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
            }
            else
            {
                uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
            }
        }

        #region 计算包围盒
        // Despite the names, this loop keeps the smallest u and v in maxU and maxV; subtracting
        // them below moves the polygon's lowest corner to UV origin.
        float maxU = uvs[0].x;
        float maxV = uvs[0].y;
        float minU = uvs[0].x;
        float minV = uvs[0].y;

        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < maxU)
            {
                maxU = uvs[i].x;
            }
            if (uvs[i].y < maxV)
            {
                maxV = uvs[i].y;
            }
        }
        #endregion

        // Requires a FurnitureInfo3D component carrying a BoDaXianDto on fenquObj; the texture
        // offset is read from there.
        BoDaXianDto cBoDto = fenquObj.GetComponent<FurnitureInfo3D>().boDaXianDto;

        float curOffsetX = 0;
        float curOffsetY = 0;
        // The offset is only used when the product ID resolves to a product and TexOffset holds an
        // "x_y" pair; otherwise it stays (0, 0).
        if (cBoDto.FloorTex != null && cBoDto.FloorTex.ProductID != null)
        {
            Products cPro = CSencesController.Instance.fnGetProducts(cBoDto.FloorTex.ProductID);

            if (cPro != null)
            {
                if (cBoDto.FloorTex != null && cBoDto.FloorTex.TexOffset != null)
                {
                    if (cBoDto.FloorTex.TexOffset.Contains("_"))
                    {
                        string[] curArr = cBoDto.FloorTex.TexOffset.Split(new char[] { '_' });

                        curOffsetX = float.Parse(curArr[0]);
                        curOffsetY = float.Parse(curArr[1]);
                    }

                }

            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            // Example: corners (2,3), (5,3), (5,7) give smallest u = 2 and v = 3, so UVs become
            // (0,0), (3,0), (3,4); with TexOffset "0.5_0" they become (0.5,0), (3.5,0), (3.5,4).
            uvs[i] = new Vector2(uvs[i].x - maxU + curOffsetX, uvs[i].y - maxV + curOffsetY);
        }
        //绘制Mesh平面，传入参数为：平面顶点、UV坐标值以及Mesh模型的三角形角落点顺序
        mf.mesh = ShareMethods.DrawMesh(vertices, uvs, indices);

        // 先削皮，再开面
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            // The collider is replaced so it is built from the new mesh; when no collider exists,
            // none is added here.
            GameObject.Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
    }

    /// <summary>
    /// 刷新波打线图层
    /// </summary>
    public void RefulshBoDaXianLayer(RoomDto cRoomDto)
    {
        // Stacks a room's border groups by height and then assigns marginFloor to category 7390
        // products, using an order counter that moves as groups are placed.
        ShareMethods.shareMethods.AddLogStrMessage("RefulshBoDaXianLayer");
        float curY = 0.0011f;
        float curOderInLayer = 1;
        // Layering only runs when the room has two or more border zones (deleted ones included in
        // the count).
        if (cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 1)
        {
            // Sorts largest area first, so the largest zone is placed first and gets the lowest
            // height.
            this.SortBoDaXian(cRoomDto.BoDaXianList);
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                if (cRoomDto.BoDaXianList[i].DeleteStatus == 1)
                {
                    continue;
                }
                List<GameObject> boDaXianGroup = this.getBoDaXianGroupObjs(cRoomDto.BoDaXianList[i], false);

                for (int j = 0; j < boDaXianGroup.Count; j++)
                {
                    if (boDaXianGroup[j].CompareTag("boDaXianFenQu"))
                    {
                        // Within a group, zone meshes sit 0.0003 below curY, border lines at curY,
                        // and every other child 0.0002 above it.
                        boDaXianGroup[j].transform.localPosition = new Vector3(boDaXianGroup[j].transform.localPosition.x, curY - 0.0003f, boDaXianGroup[j].transform.localPosition.z);
                    }
                    else if (boDaXianGroup[j].CompareTag("boDaXian"))
                    {
                        boDaXianGroup[j].transform.localPosition = new Vector3(boDaXianGroup[j].transform.localPosition.x, curY, boDaXianGroup[j].transform.localPosition.z);
                    }
                    else
                    {
                        boDaXianGroup[j].transform.localPosition = new Vector3(boDaXianGroup[j].transform.localPosition.x, curY + 0.0002f, boDaXianGroup[j].transform.localPosition.z);
                    }
                }

                // curY only rises while it is below 0.0014: the first non-deleted group uses
                // 0.0011 and later groups use 0.0017 (0.0011 + 0.0006). The order counter goes
                // from 1 to 3 at the same step.
                if (curY < 0.0014f)
                {
                    curY = curY + 0.0006f;
                    curOderInLayer = curOderInLayer + 2;
                }
            }
        }
        //pin hua//
        if (cRoomDto.RoomProductDtoGUIDList != null && cRoomDto.RoomProductDtoGUIDList.Count > 0)
        {

            #region 偶数个的先刷
            int asdCount = 0;
            for (int i = 0; i < cRoomDto.RoomProductDtoGUIDList.Count; i++)
            {
                // Products that are missing, deleted, not category 7390 or without a 3D object are
                // skipped and do not move the counter.
                RoomProductDto cRPDto = ShareMethods.GetProductDataByGUID(cRoomDto.RoomProductDtoGUIDList[i]);
                if (cRPDto == null)
                {
                    continue;
                }
                if (cRPDto.DeleteStatus == 0 && cRPDto.categoryID == 7390)
                {
                    GameObject curGObj = ShareMethods.GetProduct3DGObj(cRPDto.gUID);
                    if (curGObj != null)
                    {
                        // The first matched product gets the current counter (3 after at least one
                        // border group, otherwise 1); the counter then rises by 4 once, so every
                        // later product gets that higher value.
                        cRPDto.marginFloor = curOderInLayer;
                        //尺寸
                        float xS = float.Parse(cRPDto.realSize.Split(new char[] { '_' })[0]) / ShareMethods.furnitureScale;
                        float yS = float.Parse(cRPDto.realSize.Split(new char[] { '_' })[1]) / ShareMethods.furnitureScale;
                        //坐标
                        float xP = float.Parse(cRPDto.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum;
                        float yP = float.Parse(cRPDto.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum;


                        // The half extents give a rectangle centred on the origin, which
                        // RefreshPinHuaMesh uses to rebuild the product mesh.
                        List<Vector2> myPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), xS / ShareMethods.exceptNum / 2, yS / ShareMethods.exceptNum / 2);
                        RefreshPinHuaMesh(curGObj, myPoints, cRPDto);
                        asdCount = asdCount + 1;
                        if (asdCount < 2)
                        {
                            curOderInLayer = curOderInLayer + 4;
                        }
                    }
                }
            }
            #endregion

        }


    }

    /// <summary>
    /// 根据最外层的墙体GUID获取波打线的墙体
    /// </summary>
    /// <param name="wGuid"></param>
    /// <param name="cBoDto"></param>
    /// <returns></returns>
    public BoDaXianWallDto getBoDaXianWallDto(string wGuid, BoDaXianDto cBoDto)
    {
        // Returns the first wall whose GUID occurs inside wGuid (substring match, not equality),
        // or null when none matches.
        BoDaXianWallDto curBoDaXianW = null;
        for (int i = 0; i < cBoDto.BoDaXianWalls.Count; i++)
        {
            if (wGuid.Contains(cBoDto.BoDaXianWalls[i].GUID))
            {
                curBoDaXianW = cBoDto.BoDaXianWalls[i];
                break;
            }
        }
        return curBoDaXianW;
    }

    /// <summary>
    /// 根据GUID获取波打线的点
    /// </summary>
    /// <param name="boPGuid"></param>
    /// <param name="cBoDto"></param>
    /// <returns></returns>
    public BoDaXianPointDto getBoDaXianPointDto(string boPGuid, BoDaXianDto cBoDto)
    {
        // Same substring lookup as getBoDaXianWallDto, over the border's points; null when no
        // point GUID occurs in boPGuid.
        BoDaXianPointDto curBoDaXianW = null;
        for (int i = 0; i < cBoDto.BoDaXianPoints.Count; i++)
        {
            if (boPGuid.Contains(cBoDto.BoDaXianPoints[i].GUID))
            {
                curBoDaXianW = cBoDto.BoDaXianPoints[i];
                break;
            }
        }
        return curBoDaXianW;
    }

    /// <summary>
    /// 获取一组波打线的组
    /// </summary>
    /// <param name="cBoDto"></param>
    /// <returns></returns>
    public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto cBoDto,bool isUndoOrRedo)
    {
        // Collects every child of boDaXianParent whose FurnitureInfo3D refers to a border with the
        // same GUID, e.g. the zone mesh and its border lines. Inactive children are skipped unless
        // isUndoOrRedo is true.
        List<GameObject> myList = new List<GameObject>();
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            if (!isUndoOrRedo)
            {
                if (!go.activeSelf)
                {
                    continue;
                }
            }
            FurnitureInfo3D curFur = go.GetComponent<FurnitureInfo3D>();
            if (curFur != null && curFur.boDaXianDto != null && curFur.boDaXianDto.GUID == cBoDto.GUID)
            {
                myList.Add(go);
            }
        }
        return myList;
    }

    /// <summary>
    /// Same grouping as getBoDaXianGroupObjs, but over the children of BoDaXianParent_2D.
    /// </summary>
    public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto cBoDto, bool isUndoOrRedo)
    {
        List<GameObject> myList = new List<GameObject>();
        for (int i = 0; i < GlobalObject.BoDaXianParent_2D.transform.childCount; i++)
        {
            GameObject go = GlobalObject.BoDaXianParent_2D.transform.GetChild(i).gameObject;
            if (!isUndoOrRedo)
            {
                if (!go.activeSelf)
                {
                    continue;
                }
            }
            FurnitureInfo3D curFur = go.GetComponent<FurnitureInfo3D>();
            if (curFur != null && curFur.boDaXianDto != null && curFur.boDaXianDto.GUID == cBoDto.GUID)
            {
                myList.Add(go);
            }
        }
        return myList;
    }




    /// <summary>
    /// 根据面积进行冒泡排序从大到小排列
    /// </summary>
    /// <param name="cList"></param>
    public void SortBoDaXian(List<BoDaXianDto> cList)
    {
        // Bubble sort in place by Area, descending; bFlag stops early once a pass makes no swap.
        // Example: areas [2,5,3] become [5,3,2] after the first pass, and the second pass makes no
        // swap, so it ends.
        bool bFlag = false;
        for (int j = 1; j < cList.Count && !bFlag; ++j)
        {
            bFlag = true;
            for (int k = 0; k < cList.Count - j; ++k)
            {
                // Strict less-than leaves equal areas unswapped, so ties keep their input order.
                if (cList[k].Area < cList[k + 1].Area)
                {
                    bFlag = false;
                    BoDaXianDto tarBo = cList[k];
                    cList[k] = cList[k + 1];
                    cList[k + 1] = tarBo;
                }
            }
        }
    }


    /// <summary>
    /// 获取波打线点列表，给Vector2列表
    /// </summary>
    /// <param name="points"></param>
    /// <returns></returns>
    public List<Vector2> getBoDaXianPoints(List<string> points)
    {
        // Each string is "x_y"; both parts are divided by exceptNum. An empty list gives an empty
        // result.
        List<Vector2> curPoints = new List<Vector2>();
        for (int i = 0; i < points.Count; i++)
        {
            string[] cPDtoArr = points[i].Split(new char[] { '_' });
            Vector2 curDto = new Vector2(float.Parse(cPDtoArr[0]) / ShareMethods.exceptNum, float.Parse(cPDtoArr[1]) / ShareMethods.exceptNum);
            curPoints.Add(curDto);
        }
        return curPoints;
    }

    /// <summary>
    /// 获取波打线点列表,给DTO列表
    /// </summary>
    /// <param name="points"></param>
    /// <param name="cBoDaXianD"></param>
    /// <returns></returns>
    public List<BoDaXianPointDto> getBoDaXianPointsDto(List<string> points, BoDaXianDto cBoDaXianD)
    {
        // Unlike getBoDaXianPoints, values are kept unscaled; each point gets a new GUID and is
        // parented to the given border's GUID.
        List<BoDaXianPointDto> curPoints = new List<BoDaXianPointDto>();
        for (int i = 0; i < points.Count; i++)
        {
            string[] cPDtoArr = points[i].Split(new char[] { '_' });
            BoDaXianPointDto curDto = new BoDaXianPointDto();
            curDto.X = (float)double.Parse(cPDtoArr[0]);
            curDto.Y = (float)double.Parse(cPDtoArr[1]);
            curDto.GUID = Guid.NewGuid() + string.Empty;
            curDto.ParentGUID = cBoDaXianD.GUID;
            curPoints.Add(curDto);
        }

        return curPoints;
    }

    /// <summary>
    /// 获取波打线点列表，给Vector2列表
    /// </summary>
    /// <param name="cPointsDto"></param>
    /// <returns></returns>
    public List<Vector2> getBoDaXianPointsVec(List<BoDaXianPointDto> cPointsDto, bool is3D)
    {
        // With is3D the stored coordinates are divided by exceptNum into scene units; otherwise
        // they are passed through unchanged.
        List<Vector2> curPoints = new List<Vector2>();
        for (int i = 0; i < cPointsDto.Count; i++)
        {
            Vector2 curDto = new Vector2();
            if (is3D)
            {
                curDto = new Vector2((float)cPointsDto[i].X / ShareMethods.exceptNum, (float)cPointsDto[i].Y / ShareMethods.exceptNum);
            }
            else
            {
                curDto = new Vector2((float)cPointsDto[i].X, (float)cPointsDto[i].Y);
            }
            curPoints.Add(curDto);
        }
        return curPoints;
    }


    #endregion

    #region 腰线

    /// <summary>
    /// 为当前墙面或拖拽经过的所有墙面生成同一组腰线
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="is3D"></param>
    /// <param name="curHitObj"></param>
    /// <param name="curHitPoint"></param>
    private void CreateYaoxianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // If the drag passed over no walls, one band is created on the hit object; otherwise one
        // band goes on each wall mesh in lastoverList, all sharing one group GUID.
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoxianAllOrSingle");
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count == 0)
        {
            string curYaoxianGroupGuid = Guid.NewGuid().ToString();
            CreateYaoXianData(proDto, is3D, curHitObj, curHitPoint, curYaoxianGroupGuid);
        }
        else
        {
            //先生成一整组腰线的GUID
            string curYaoxianGroupGuid = Guid.NewGuid().ToString();

            foreach (GameObject go in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                // Every wall in the list gets the same hit point, so a height taken from it (when
                // a wall already has one band) comes from the drop position. The list is cleared
                // afterwards so the next drag starts empty.
                CreateYaoXianData(proDto, is3D, go, curHitPoint, curYaoxianGroupGuid);
            }
            DragProductToU3D.dragProductToU3D.lastoverList.Clear();
        }
    }

    /// <summary>
    /// 生成腰线数据
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="is3D"></param>
    /// <param name="curHitObj"></param>
    /// <param name="curHitPoint"></param>
    public void CreateYaoXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {

        // A null hit tells the scene controller not to add the dragged product; any hit clears
        // that flag before the checks below.
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);

        // The hit object's parent name is taken as the wall GUID.
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);



        GameObject curWallMesh = curHitObj;
        // When the hit is an existing band zone, the wall and side come from that band's DTO, and
        // the side is chosen by whether WallMeshName contains "a".
        if (curHitObj.CompareTag("yaoxianfenqu"))
        {
            //yaoxian fenqu
            YaoXianDto curYaoxian = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            curWall = ShareMethods.GetWallDataByGUID(curYaoxian.WallGUID);
            GameObject curWallObj = ShareMethods.GetWall3DGObj(curWall);
            if (curYaoxian.WallMeshName.Contains("a"))
            {
                curWallMesh = ShareMethods.GetSubGameObjectBySubName(curWallObj, "WallMesh_A");
            }
            else
            {
                curWallMesh = ShareMethods.GetSubGameObjectBySubName(curWallObj, "WallMesh_B");
            }
        }

        RoomDto curRoom = ShareMethods.GetWallMeshInRoom(curWall, curWallMesh);

        // Counts this wall side's existing bands in the room; at two or more, the user is alerted
        // and nothing is added.
        List<YaoXianDto> curWallYaoxians = ShareMethods.ReturnCurWallYaoXianNum(null, curWall, curRoom.gUID);


        if (curWallYaoxians.Count >= 2)
        {
            string s = "MoreYaoXian";

            CSencesController.Instance.fnAlertMessage(s);
            return;
        }

        //检查房间的所有腰线，是否两个面都有腰线，如果有，那么这个地方下的腰线都不是整体腰线
        bool isCreateAllWall = ShareMethods.CheckYaoXianIsCreateAllWall(curRoom);

        //默认腰线高度1m
        float marginFloor = 1000;


        if (curWallYaoxians.Count == 1)
        {
            YaoXianDto cY = curWallYaoxians[0];
            // With one existing band, the new one goes at half its height if the existing band is
            // above the hit point. Otherwise it goes at the hit height converted back to stored
            // units. Example: existing 1000 above the hit gives 500.
            if ((cY.MarginFloor / ShareMethods.exceptNum) / ShareMethods.furnitureScale > curHitPoint.y)
            {
                marginFloor = (float)cY.MarginFloor / 2;

            }
            else
            {
                marginFloor = curHitPoint.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            }
        }

        YaoXianDto curYaozhuanD = NewYaoXianDto(curRoom, curWall, proDto, groupGUID, marginFloor);
        // The DTO is added to the wall before the build coroutine starts; that coroutine is not
        // awaited here.
        curWall.YaoXianList.Add(curYaozhuanD);

        StartCoroutine(CreateYaoXianGObj(curWall, curYaozhuanD, proDto, null, null, isCreateAllWall, true));
    }

    /// <summary>
    /// 生成新增腰线
    /// </summary>
    /// <param name="_room"></param>
    /// <param name="wall"></param>
    /// <returns></returns>
    public YaoXianDto NewYaoXianDto(RoomDto _room, RoomWallDto wall, Products proDto, string groupGUID, float marginFloor)
    {
        // Builds a band DTO for the side of the wall that faces _room; the wall side's current
        // texture is used as the source for the band's WallTex.
        MyTextureDto curMyTexture = new MyTextureDto();


        YaoXianDto curYaoD = new YaoXianDto();
        GameObject curWall = ShareMethods.getWallObjectByGUID(wall.gUID);
        GameObject curWallMeshA = ShareMethods.GetSubGameObjectBySubName(curWall, "wallmesh_a");
        GameObject curWallMeshB = ShareMethods.GetSubGameObjectBySubName(curWall, "wallmesh_b");
        RoomDto roomA = ShareMethods.GetWallMeshInRoom(wall, curWallMeshA);
        RoomDto roomB = ShareMethods.GetWallMeshInRoom(wall, curWallMeshB);
        curYaoD.GUID = Guid.NewGuid().ToString();
        curYaoD.RoomGUID = _room.gUID;
        curYaoD.WallGUID = wall.gUID;
        bool isA = false;
        // Side A wins when both sides face the same room. If neither side matches, WallMeshName is
        // not set and the B-side values are read into the fresh empty texture.
        if (roomA != null && roomA.gUID == _room.gUID)
        {
            curYaoD.WallMeshName = "a";
            curMyTexture = wall.WallMeshATex;
            isA = true;
        }
        else if (roomB != null && roomB.gUID == _room.gUID)
        {
            curYaoD.WallMeshName = "b";
            curMyTexture = wall.WallMeshBTex;
            isA = false;
        }
        // New bands start 100 wide, with a white "1_1_1" colour, 100_100 size, zero offset and
        // angle, and the dragged product's texture URL.
        curYaoD.Width = 100;


        curYaoD.MarginFloor = marginFloor;
        curYaoD.DeleteStatus = 0;
        curYaoD.MyGroupGUID = groupGUID;
        curYaoD.YaoXianTex = new MyTextureDto();
        curYaoD.YaoXianTex.GUID = Guid.NewGuid().ToString();
        curYaoD.YaoXianTex.TexColor = "1_1_1";
        curYaoD.YaoXianTex.ParentGUID = curYaoD.GUID;
        curYaoD.YaoXianTex.ProductID = proDto.ID;
        curYaoD.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
        curYaoD.YaoXianTex.TexSize = "100_100";
        curYaoD.YaoXianTex.TexOffset = "0_0";
        curYaoD.YaoXianTex.TexAngle = 0;
        // Every new DTO is also recorded in allYaoXianDtoList, whether or not the caller keeps it.
        allYaoXianDtoList.Add(curYaoD);

        if (isA)
        {
            // The wall's separate colour and texture ID fields, when non-empty, take priority over
            // the values already on the side texture.
            if (wall.WallmeshAcolor != null && wall.WallmeshAcolor != string.Empty)
            {
                curMyTexture.TexColor = wall.WallmeshAcolor;
            }

            if (wall.WallmeshATextureID != null && wall.WallmeshATextureID != string.Empty)
            {
                curMyTexture.ProductID = wall.WallmeshATextureID;
                Products cPro = CSencesController.Instance.fnGetProducts(wall.WallmeshATextureID);
                if (cPro != null)
                {
                    curMyTexture.ProductTexURL = cPro.FloorTexturedownloadURL;
                }
            }
        }
        else//b线
        {
            if (wall.WallmeshBcolor != null && wall.WallmeshBcolor != string.Empty)
            {
                curMyTexture.TexColor = wall.WallmeshBcolor;
            }

            if (wall.WallmeshBTextureID != null && wall.WallmeshBTextureID != string.Empty)
            {
                curMyTexture.ProductID = wall.WallmeshBTextureID;
                Products cPro = CSencesController.Instance.fnGetProducts(wall.WallmeshBTextureID);
                if (cPro != null)
                {
                    curMyTexture.ProductTexURL = CSencesController.Instance.fnGetD3ProductTexDownloadURLByProID(long.Parse(wall.WallmeshBTextureID));
                }
            }
        }


        curYaoD.WallTex = new MyTextureDto();
        curYaoD.WallTex.GUID = Guid.NewGuid().ToString();
        if (curMyTexture != null && curMyTexture.TexColor != null && curMyTexture.TexColor != string.Empty)
        {
            curYaoD.WallTex.TexColor = curMyTexture.TexColor;
        }

        curYaoD.WallTex.ParentGUID = curYaoD.GUID;
        if (curMyTexture != null && curMyTexture.ProductID != null && curMyTexture.ProductID != string.Empty)
        {
            curYaoD.WallTex.ProductID = curMyTexture.ProductID;
        }

        if (curMyTexture != null && curMyTexture.ProductTexURL != null && curMyTexture.ProductTexURL != string.Empty)
        {
            curYaoD.WallTex.ProductTexURL = curMyTexture.ProductTexURL;
        }
        else
        {
            // Without a texture URL the wall part falls back to "default".
            curYaoD.WallTex.ProductTexURL = "default";
        }


        // Size is the stored "w_h" pair, and each part is replaced by the product's own dimension
        // when the lookup changes it from -10. Example: "600_600" with width 800 and height
        // unchanged gives "800_600".
        if (curMyTexture != null && curMyTexture.TexSize != null && curMyTexture.TexSize != string.Empty && curMyTexture != null && curMyTexture.ProductID != null)
        {
            string w = curMyTexture.TexSize.Split(new char[] { '_' })[0];
            string h = curMyTexture.TexSize.Split(new char[] { '_' })[1];

            double width = -10;
            double height = -10;
            CSencesController.Instance.fnGetTextureWidthHeight(curMyTexture.ProductID, out width, out height);
            if (width != -10)
            {
                w = width.ToString();
            }
            if (height != -10)
            {
                h = height.ToString();
            }

            curYaoD.WallTex.TexSize = w + "_" + h;
        }


        if (curMyTexture != null && curMyTexture.TexOffset != null && curMyTexture.TexOffset != string.Empty)
        {
            curYaoD.WallTex.TexOffset = curMyTexture.TexOffset;
        }
        // The angle is copied whatever its value; offset is copied only when non-empty.
        curYaoD.WallTex.TexAngle = curMyTexture.TexAngle;

        return curYaoD;
    }

    /// <summary>
    /// 刷新腰线
    /// </summary>
    /// <param name="cWall"></param>
    /// <param name="isDownloadTex"></param>
    public void RefulshYaoXian(RoomWallDto cWall, bool isDownloadTex)
    {
        // Rebuilds only the non-deleted bands on the side of the wall facing the currently clicked
        // room.
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian begin");
        if (cWall.YaoXianList != null && cWall.YaoXianList.Count > 0)
        {
            for (int i = 0; i < cWall.YaoXianList.Count; i++)
            {
                YaoXianDto curYaoxianDto = cWall.YaoXianList[i];
                if (curYaoxianDto.DeleteStatus == 0)
                {
                    // k is 1 for side A and 2 for side B; it stays 0 when no room is clicked or
                    // neither side's room GUID occurs in currentClickRoomGUID, and then no band is
                    // rebuilt.
                    int k = 0;
                    if (ShareMethods.currentClickRoomGUID != string.Empty)
                    {
                        RoomDto waA = null, waB = null;
                        ShareMethods.Get2DWallMeshInRoom(cWall, out waA, out waB);

                        if (waA != null && ShareMethods.currentClickRoomGUID.Contains(waA.gUID))
                        {
                            k = 1;
                        }
                        else if (waB != null && ShareMethods.currentClickRoomGUID.Contains(waB.gUID))
                        {
                            k = 2;
                        }
                    }
                    bool isCan = false;
                    // WallMeshName is compared without case, so "A" and "a" both match side A.
                    if (curYaoxianDto.WallMeshName.ToLower() == "a" && k == 1)
                    {
                        isCan = true;
                    }
                    else if (curYaoxianDto.WallMeshName.ToLower() == "b" && k == 2)
                    {
                        isCan = true;
                    }

                    if (isCan)
                    {
                        //刷新点击房间所在面的腰线
                        GameObject yaoxianObj = ShareMethods.GetProduct3DGObj(curYaoxianDto.GUID);
                        GameObject curWallMeshObj = ShareMethods.GetProduct3DGObj(curYaoxianDto.WallTex.GUID);
                        Products cPro = CSencesController.Instance.fnGetProducts(curYaoxianDto.YaoXianTex.ProductID);
                        StartCoroutine(CreateYaoXianGObj(cWall, curYaoxianDto, cPro, yaoxianObj, curWallMeshObj, false, isDownloadTex));
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian end");
    }

    /// <summary>
    /// 根据腰线DTO刷新
    /// </summary>
    /// <param name="cYaoXianDto"></param>
    /// <param name="isDownloadTex"></param>
    public void RefulshYaoXian(YaoXianDto cYaoXianDto, bool isDownloadTex)
    {
        // Rebuilds one band directly from its DTO without checking the clicked room or
        // DeleteStatus, reusing objects found by its GUID and its WallTex GUID.
        RoomWallDto curWall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        GameObject yaoxianObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        GameObject curWallMeshObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);
        Products cPro = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
        StartCoroutine(CreateYaoXianGObj(curWall, cYaoXianDto, cPro, yaoxianObj, curWallMeshObj, false, isDownloadTex));
    }



    #endregion

}
