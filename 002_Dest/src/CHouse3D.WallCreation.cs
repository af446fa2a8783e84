/*
 * Builds or rebuilds the 3D form of one wall from its 2D outline: a quad for each outline edge,
 * plus a top cap and a bottom cap. Create3DWall reuses an existing wall parent and its WallMesh_A
 * and WallMesh_B children when they exist. It sends every edge to Create3DWallMesh. The edge that
 * matches the begin/end UV points becomes face A or face B, and the other pieces go to
 * ConsolidationMesh, which merges them into one child and destroys them. After the faces exist, it
 * recreates the TiJiaoXian/DingXian objects for the clicked room's side, along with window/door
 * meshes and YaoXian. The rest of the file places shadow objects at the face ends, splits walls
 * into outer and inner lists, and toggles ceiling products and partition-wall visibility; most
 * steps read ShareMethods.currentProgramData.houseHeight and the exceptNum/furnitureScale factors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 若没有特别指定，则用默认比例处理后的各个size值
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="v2"></param>
    public void Create3DWall(RoomWallDto wall, List<Vector2> v2, List<Vector2> beginUvPoints, List<Vector2> endUvPoints, bool v3Change)
    {
        // Index 0 and index 1 of both UV point lists are read when edges are matched to faces, so
        // with fewer than two points the method returns and leaves the scene unchanged.
        if (beginUvPoints.Count <= 1 || endUvPoints.Count <= 1)
        {
            return;
        }

        #region 墙面（WallMesh_A,WallMesh_B,WallMesh）
        // A parent found here means this call is a rebuild, not a first build.
        GameObject wallParent = ShareMethods.GetWall3DGObj(wall);
        bool isInit = false;
        GameObject wallA = null, wallB = null;
        int layer = 0;
        if (wallParent != null)
        {
            isInit = true;
            // Face A, face B and the merged mesh are kept so they can be refilled in place. Every
            // other child with a name shorter than 20 characters is destroyed, which removes the
            // old per-edge pieces and caps (for example "WallMesh_Top" has 12 characters).
            // "LeftShadow_WallMeshA" has exactly 20 characters and survives.
            for (int i = wallParent.transform.childCount - 1; i >= 0; i--)
            {
                GameObject childMeshGObj = wallParent.transform.GetChild(i).gameObject;
                if (childMeshGObj.name.Equals("WallMesh_A"))
                {
                    wallA = childMeshGObj;
                    // The face layer is later handed to ConsolidationMesh so the merged mesh
                    // matches it; on a first build it stays 0.
                    layer = wallA.layer;
                    continue;
                }
                else if (childMeshGObj.name.Equals("WallMesh_B"))
                {
                    wallB = childMeshGObj;
                    layer = wallB.layer;
                    continue;
                }
                else if(childMeshGObj.name.Equals("ConsolidationMesh"))
                {
                    continue;
                }
                if (childMeshGObj.name.Length < 20)
                    Destroy(childMeshGObj);
            }
        }
        if (wallA != null && wallB != null)
        {
            bool isRefresh = true;
            float wallHeight = 0;
            MeshFilter filter = wallA.GetComponent<MeshFilter>();
            wallHeight = filter.mesh.bounds.max.y;
            if (Mathf.Abs((float)ShareMethods.currentProgramData.houseHeight - wallHeight) < 0.001f)
            {//该检测没有发现相反的情况下也不会有影响
                isRefresh = false;
            }
            if (!isRefresh && v3Change)
            {}
        }
        // Only a newly created parent is registered in all3DWallParent, so rebuilds add no
        // duplicate entries.
        if (!isInit)
        {
            wallParent = new GameObject();
            all3DWallParent.Add(wallParent);
        }
        // Create3DWallMesh later finds the wall data through wallParent.name, so the GUID must be
        // assigned before any mesh is built.
        wallParent.name = wall.gUID;
        wallParent.tag = "WallParent";
        wallParent.transform.localPosition = new Vector3(0, 0, 0);
        List<Vector3> topList = new List<Vector3>();
        List<Vector3> bottomList = new List<Vector3>();
        List<GameObject> meshObjs = new List<GameObject>();
        // For each point, the cap lists take the point at the mirrored index Count-i-1, so the
        // caps list the outline in reverse order. The edge quad runs from point i to point i+1 and
        // wraps from the last point back to 0. For example, 4 points give 4 quads, and the last
        // quad joins v2[3] to v2[0].
        for (int i = 0; i < v2.Count; i++)
        {
            topList.Add(new Vector3(v2[v2.Count - i - 1].x / exceptNum, (float)ShareMethods.currentProgramData.houseHeight, v2[v2.Count - i - 1].y / exceptNum));
            bottomList.Add(new Vector3(v2[v2.Count - i - 1].x / exceptNum, 0, v2[v2.Count - i - 1].y / exceptNum));
            List<Vector3> temp = new List<Vector3>();
            Vector2 tPoint1 = new Vector2();
            Vector2 tPoint2 = new Vector2();
            // Quad vertex order is top-start, top-end, bottom-end, bottom-start.
            // Create3DWallMesh's default triangles and face UVs depend on this order.
            if (i == v2.Count - 1)
            {
                temp.Add(new Vector3(v2[i].x / exceptNum, (float)ShareMethods.currentProgramData.houseHeight, v2[i].y / exceptNum));
                temp.Add(new Vector3(v2[0].x / exceptNum, (float)ShareMethods.currentProgramData.houseHeight, v2[0].y / exceptNum));
                temp.Add(new Vector3(v2[0].x / exceptNum, 0f, v2[0].y / exceptNum));
                temp.Add(new Vector3(v2[i].x / exceptNum, 0f, v2[i].y / exceptNum));
                tPoint1 = v2[i];
                tPoint2 = v2[0];
            }
            else
            {
                temp.Add(new Vector3(v2[i].x / exceptNum, (float)ShareMethods.currentProgramData.houseHeight, v2[i].y / exceptNum));
                temp.Add(new Vector3(v2[i + 1].x / exceptNum, (float)ShareMethods.currentProgramData.houseHeight, v2[i + 1].y / exceptNum));
                temp.Add(new Vector3(v2[i + 1].x / exceptNum, 0f, v2[i + 1].y / exceptNum));
                temp.Add(new Vector3(v2[i].x / exceptNum, 0f, v2[i].y / exceptNum));
                tPoint1 = v2[i];
                tPoint2 = v2[i + 1];
            }
#region//*add 20131204
            // An edge is face A when its endpoints lie within 1 unit (unscaled 2D units) of
            // beginUvPoints[1] and endUvPoints[0], in either direction.
            if ((Vector2.Distance(tPoint1, beginUvPoints[1]) < 1 && Vector2.Distance(tPoint2, endUvPoints[0]) < 1) ||
                (Vector2.Distance(tPoint2, beginUvPoints[1]) < 1 && Vector2.Distance(tPoint1, endUvPoints[0]) < 1))
            {
                // minHeight starts at the house height converted into MarginFloor units (times
                // ShareMethods.exceptNum and furnitureScale). It then drops to the lowest
                // MarginFloor among non-deleted YaoXian on this side. Example: height 2.8,
                // exceptNum 100, scale 1 gives 280; a YaoXian at 240 brings the top vertices down
                // to 240/100/1 = 2.4.
                float minHeight = ((float)ShareMethods.currentProgramData.houseHeight) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yxDto in wall.YaoXianList)
                    {
                        if (yxDto.DeleteStatus == 1)
                            continue;
                        // The side is matched by substring, so any WallMeshName containing "a"
                        // counts toward face A here.
                        if (yxDto.WallMeshName.Contains("a"))
                        {
                            if (minHeight > yxDto.MarginFloor)
                            {
                                minHeight = (float)yxDto.MarginFloor;
                            }
                        }
                    }
                }
                // Only the top vertices (y above 0) are lowered; the bottom vertices stay on the
                // floor.
                for (int a = 0; a < temp.Count; a++)
                {
                    if (temp[a].y > 0)
                    {
                        temp[a] = new Vector3(temp[a].x, minHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, temp[a].z);
                    }
                }
                // The existing WallMesh_A object is passed in when one was found, so it is updated
                // in place. It is not added to meshObjs, so it stays a separate object with its
                // own texture.
                Create3DWallMesh(wallParent, "WallMesh_A", temp, false, wallA);
            }
            else if ((Vector2.Distance(tPoint1, beginUvPoints[0]) < 1 && Vector2.Distance(tPoint2, endUvPoints[1]) < 1) ||
                (Vector2.Distance(tPoint2, beginUvPoints[0]) < 1 && Vector2.Distance(tPoint1, endUvPoints[1]) < 1))
#endregion
            {
                float minHeight = ((float)ShareMethods.currentProgramData.houseHeight) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yxDto in wall.YaoXianList)
                    {
                        if (yxDto.DeleteStatus == 1)
                            continue;
                        if (yxDto.WallMeshName.Contains("b"))
                        {
                            if (minHeight > yxDto.MarginFloor)
                            {
                                minHeight = (float)yxDto.MarginFloor;
                            }
                        }
                    }
                }
                for (int a = 0; a < temp.Count; a++)
                {
                    if (temp[a].y > 0)
                    {
                        temp[a] = new Vector3(temp[a].x, minHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, temp[a].z);
                    }
                }
                Create3DWallMesh(wallParent, "WallMesh_B", temp, false, wallB);
            }
            else
            {
                // An edge that matches neither face gets its index in its name and is collected
                // for merging.
                GameObject tempObj = Create3DWallMesh(wallParent, "WallMesh" + i, temp, false, null);
                meshObjs.Add(tempObj);
            }
        }
        // The caps are triangulated as polygons because their isTopbottom flag is true; they are
        // merged along with the unmatched edges.
        GameObject topObj = Create3DWallMesh(wallParent, "WallMesh_Top", topList, true, null);
        meshObjs.Add(topObj);
        GameObject bottomObj = Create3DWallMesh(wallParent, "WallMesh_Bottom", bottomList, true, null);
        meshObjs.Add(bottomObj);
        // This runs after the faces are built, because it looks up the WallMesh_A and WallMesh_B
        // children to attach its objects.
        CreateTiJiaoXianAndDingXianByData(wall, wallParent);
        // The pieces in meshObjs are destroyed by this call, so nothing after it should use them.
        ConsolidationMesh(meshObjs, wallParent, layer);
        //复制窗户边框
        this.CreateWinAndDoorWallMesh(wall);
        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);
        #endregion
    }

    /// <summary>
    /// 合并物体
    /// </summary>
    /// <param name="meshObjs"></param>
    /// <param name="wallParent"></param>
    private void ConsolidationMesh(List<GameObject> meshObjs, GameObject wallParent,int layer)
    {
        // The meshes are concatenated, and each mesh's triangle indices are shifted by the number
        // of vertices gathered before it. Example: if the first mesh has 4 vertices, index 0 of
        // the second mesh becomes 4.
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        int offVertices = 0;
        foreach (GameObject cb in meshObjs)
        {
            MeshFilter meshFilter = cb.GetComponent<MeshFilter>();//获取每个设备对象的网络过滤器对象
            Mesh curMesh = meshFilter.mesh;//每个网格过滤器的网格
            foreach (Vector3 vin in curMesh.vertices)
            {//提取顶点数据。
                vertices.Add(vin);
            }
            foreach (int iin in curMesh.triangles)
            {//提取面数据。
                triangles.Add(iin + offVertices);
            }
            offVertices += curMesh.vertices.Length;
        }

        GameObject consolidationMesh = null;
        // The merged object from an earlier build is reused; otherwise a new one is created with a
        // renderer and a filter.
        GameObject co = ShareMethods.GetSubGameObjectBySubName(wallParent, "ConsolidationMesh");
        if (co != null)
        {//当前设备集对象的切片对象
            consolidationMesh = co;
        }
        else
        {
            consolidationMesh = new GameObject();
            consolidationMesh.AddComponent<MeshRenderer>();//添加网格渲染器
            consolidationMesh.AddComponent<MeshFilter>();//添加网格过滤器
        }
        Vector3[] ver = new Vector3[vertices.Count];
        // The UV array only matches the vertex count; every entry keeps its default value.
        Vector2[] uv = new Vector2[vertices.Count];
        MeshFilter sliceMeshFilter = consolidationMesh.GetComponent<MeshFilter>();//设备集对象的切片的网格过滤器组件
        for (int i = 0; i < vertices.Count; i++)
        {
            ver[i] = vertices[i];
        }
        sliceMeshFilter.mesh = ShareMethods.DrawMesh(ver, uv, triangles.ToArray());//设置设备集对象切片的网格过滤器的网格。
        consolidationMesh.name = "ConsolidationMesh";
        consolidationMesh.transform.parent = wallParent.transform;//把切片对象添加到设备集切片父对象上
        // The pieces are destroyed only after their vertices and triangles have been copied; Unity
        // carries out Destroy at the end of the frame.
        foreach (GameObject cb in meshObjs)
        {
            Destroy(cb);
        }
        // The material is loaded from Resources on every call.
        consolidationMesh.GetComponent<Renderer>().material = Resources.Load("WallOtherMat") as Material;
        // The layer comes from the A/B faces; it is 0 when no face existed before the build.
        consolidationMesh.layer = layer;/*使得consolidationMesh的layer和其他墙面一致*/
    }

    /// <summary>
    /// Removes both sides' TiJiaoXian and DingXian objects, then recreates them only for the side
    /// that faces the currently clicked room.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wallParent)
    {
        if (wall == null)
        {
            return;
        }
        // A null parent is looked up from the wall; if it still cannot be found, nothing is
        // removed or created.
        if (wallParent == null)
        {
            wallParent = ShareMethods.GetWallGObj(wall);
        }
        if (wallParent == null)
        {
            return;
        }
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_A");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_B");
        GameObject wallTiJiaoXian = null;
        GameObject wallDingXian = null;
        
        GameObject wallTiJiaoXian2 = null;
        GameObject wallDingXian2 = null;

        // Side "a" and side "b" are fetched separately so all four objects can be destroyed before
        // any is rebuilt.
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out wallTiJiaoXian, out wallDingXian);
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out wallTiJiaoXian2, out wallDingXian2);

        if (wallTiJiaoXian != null)
        {
            Destroy(wallTiJiaoXian);
        }
        if (wallDingXian != null)
        {
            Destroy(wallDingXian);
        }
        if (wallTiJiaoXian2 != null)
        {
            Destroy(wallTiJiaoXian2);
        }
        if (wallDingXian2 != null)
        {
            Destroy(wallDingXian2);
        }
        // aOrb is 1 when RoomA is the clicked room and 2 when RoomB is. It stays 0 when no room is
        // clicked or neither room matches, and then nothing is recreated.
        int aOrb = 0;
        if (ShareMethods.currentClickRoomGUID != string.Empty)
        {
            RoomDto RoomA = null, RoomB = null;
            ShareMethods.Get2DWallMeshInRoom(wall, out  RoomA, out RoomB);
            if (RoomA != null && RoomA.gUID == ShareMethods.currentClickRoomGUID)
            {
                aOrb = 1;
            }
            else if (RoomB != null && RoomB.gUID == ShareMethods.currentClickRoomGUID)
            {
                aOrb = 2;
            }
        }
        // The ID must be non-empty and parse to a positive integer. int.Parse throws a
        // FormatException on non-numeric text. The created object's name uses the wall GUID plus
        // "_a".
        if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshATiJiaoXianID) > 0 && aOrb == 1)
        {
            Products curProducts = CSencesController.Instance.fnGetProducts(wall.WallMeshATiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_a", wallMeshA, curProducts, wall.WallMeshATiJiaoXianHeight, out wallTiJiaoXian, false);
            // The texture download runs as a coroutine on this component, so the object shows
            // before its texture arrives.
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(curProducts, wallTiJiaoXian));
        }
        if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID.Length > 0 && int.Parse(wall.WallMeshADingXianID) > 0 && aOrb == 1)
        {
            Products curProducts = CSencesController.Instance.fnGetProducts(wall.WallMeshADingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_a", wallMeshA, curProducts, wall.WallMeshADingXianHeight, out wallDingXian, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(curProducts, wallDingXian));
        }
        if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshBTiJiaoXianID) > 0 && aOrb == 2)
        {
            Products curProducts = CSencesController.Instance.fnGetProducts(wall.WallMeshBTiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_b", wallMeshB, curProducts, wall.WallMeshBTiJiaoXianHeight, out wallTiJiaoXian2, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(curProducts, wallTiJiaoXian2));
        }
        if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID.Length > 0 && int.Parse(wall.WallMeshBDingXianID) > 0 && aOrb == 2)
        {
            Products curProducts = CSencesController.Instance.fnGetProducts(wall.WallMeshBDingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_b", wallMeshB, curProducts, wall.WallMeshBDingXianHeight, out wallDingXian2, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(curProducts, wallDingXian2));
        }
    }
    
    /// <summary>
    /// 创建3D墙面
    /// </summary>
    /// <param name="wallParent">要挂到的父对象</param>
    /// <param name="meshName">meshName=物体名称+下划线+序列，例如WallMesh_2，含有2的都是同一面墙</param>
    ///<param name="v2">空间坐标</param>
    private GameObject Create3DWallMesh(GameObject wallParent, string meshName, List<Vector3> v2, bool isTopbottom, GameObject meshGObj)
    {
        // Every pair of vertices is compared. If any two lie within 0.01 of each other, no
        // MeshCollider is added for this piece.
        bool isCreaterMeshCollider = true;
        for (int i = v2.Count - 1; i >= 0; i--)
        {
            Vector3 inV3 = v2[i];
            if (i - 1 >= 0)
                for (int j = i - 1; j >= 0; j--)
                {
                    Vector3 cV3 = v2[j];
                    if (Vector3.Distance(inV3, cV3) < 0.01f)
                    {
                        isCreaterMeshCollider = false;
                    }
                    if (!isCreaterMeshCollider)
                        break;
                }
            if (!isCreaterMeshCollider)
                break;
        }
        GameObject wallCollider = null;
        // A reused object keeps its existing renderer and material. A new object gets the default
        // wall material tinted white.
        if (meshGObj != null)
        {
            wallCollider = meshGObj;
        }
        else
        {
            wallCollider = new GameObject();
        }
        wallCollider.name = meshName;
        wallCollider.tag = "Wall";
        wallCollider.transform.parent = wallParent.transform;
        wallCollider.transform.localPosition = Vector3.zero;       //墙的偏移量

        MeshFilter filter = null;
        if (meshGObj != null)
        {
            filter = wallCollider.GetComponent<MeshFilter>();
        }
        else
        {
            filter = wallCollider.AddComponent<MeshFilter>();
            wallCollider.AddComponent<MeshRenderer>();
            wallCollider.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
            wallCollider.GetComponent<Renderer>().material.color = Color.white;
        }
        Vector3[] newVertices = new Vector3[v2.Count];
        Vector2[] newUV = new Vector2[v2.Count];
        Vector2[] tempuv = new Vector2[v2.Count];
        // The default triangles 0-1-2 and 0-2-3 assume exactly four vertices in the quad order
        // Create3DWall supplies.
        int[] newTri = new int[] { 0, 1, 2, 0, 2, 3 };
        RoomWallDto wall;//*add

        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = v2[i].x;
            newVertices[i].y = v2[i].y;
            newVertices[i].z = v2[i].z;
            // tempuv keeps only the x/z footprint; it is used only to triangulate the caps.
            tempuv[i] = new Vector2(v2[i].x, v2[i].z);
        }
        // The wall data is found through the parent's name, which Create3DWall set to the GUID.
        wall = ShareMethods.GetWallDataByGUID(wallParent.name);
        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            // Only the faces get UVs spanning 0 to 1: top-start (0,1), top-end (1,1), bottom-end
            // (1,0), bottom-start (0,0). All other pieces keep default UVs.
            newUV[3] = new Vector2(0, 0);
            newUV[2] = new Vector2(1f, 0);
            newUV[1] = new Vector2(1f, 1f);
            newUV[0] = new Vector2(0, 1f);
        }
        if (isTopbottom)
        {
            newTri = TriangleSubdivision.TriangulatePolygon(tempuv);//顶面和底面用多边形切割方式
        }
        // The bottom cap swaps the second and third index of each triangle, for example 0,1,2
        // becomes 0,2,1. This flips its winding relative to the top cap, which uses the same
        // vertex order.
        if (meshName == "WallMesh_Bottom")
        {
            for (int i = 0; i < newTri.Length / 3; i++)
            {
                int tempInt = newTri[i * 3 + 1];
                newTri[i * 3 + 1] = newTri[i * 3 + 2];
                newTri[i * 3 + 2] = tempInt;
            }
        }

        filter.mesh = ShareMethods.DrawMesh(newVertices, newUV, newTri);
        // Old colliders are removed first so a reused face does not keep a collider built from its
        // previous shape.
        if (wallCollider.GetComponent<MeshCollider>() != null)
        {
            var collides = wallCollider.GetComponents<MeshCollider>();
            foreach (MeshCollider collider in collides) {
                if (collider != null) {
                    Destroy(collider);
                }
            }
        }
        if (isCreaterMeshCollider)
        {
            wallCollider.AddComponent<MeshCollider>();
        }

        // The lowercase name test also matches "wallmesh_bottom" through "_b", so the bottom cap
        // gets a WallMeshInfo as well. The stored points are replaced with this call's vertices.
        if(wallCollider.name.ToLower().Contains("_a") || wallCollider.name.ToLower().Contains("_b"))
        {
            WallMeshInfo wmi = wallCollider.GetComponent<WallMeshInfo>();
            if(wmi==null)
            {
                wmi= wallCollider.AddComponent<WallMeshInfo>();
            }
            else
            {
                wmi.points.Clear();
            }
            wmi.points.AddRange(v2);
        }
        
        // tempHeight is the house height in scene units, lowered to the smallest scaled
        // MarginFloor among non-deleted YaoXian whose WallMeshName equals the letter after the
        // underscore, ignoring case.
        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            float tempHeight = ((float)ShareMethods.currentProgramData.houseHeight);
            if (wall != null && wall.YaoXianList != null)
            {
                foreach (YaoXianDto yxDto in wall.YaoXianList)
                {
                    if(yxDto.DeleteStatus == 1)
                        continue;
                    if (meshName.Split('_')[1].ToLower()== yxDto.WallMeshName.ToLower())
                    {
                        if (yxDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < tempHeight)
                        {
                            tempHeight = (float)yxDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                        }
                    }
                }
            }
            // Only a face whose material already has a main texture is re-textured to tempHeight.
            if (wallCollider.GetComponent<Renderer>().material.mainTexture != null)
            {
                ShareMethods.Refresh3DWallMesh(wallCollider, wallCollider.GetComponent<Renderer>().material.mainTexture, tempHeight, true, null);//切完门和窗后刷新贴图
            }

        }
        return wallCollider;
    }
     
    /// <summary>
    /// 设置墙面阴影
    /// </summary>
    /// <param name="wallParent"></param>
    public void SetWallShadowSclie(String meshName, GameObject wallParent, Vector3[] vers)
    {
        // For face A or face B, creates or updates two shadow objects at vers[0] and vers[1]. Each
        // is centred at half the house height and scaled to its full height. Its yaw comes from
        // the angle of vers[0]→vers[1]: A left uses 360-f, A right adds a 180 z-roll, B left uses
        // -f, and B right uses (180, 180-f, 0). Other names do nothing, and vers needs at least
        // two entries.
        if (meshName.Equals("WallMesh_A"))
        {
            if (!IsHaveShadowSclie("LeftShadow_WallMeshA", wallParent))
            {
                // The name set below lets IsHaveShadowSclie find this object on the next call. Its
                // 20+ characters also keep it through Create3DWall's child cleanup.
                GameObject item = (GameObject)Instantiate(GlobalObject.shadowsclieItem);
                item.transform.parent = wallParent.transform;
                item.transform.localPosition = new Vector3(vers[0].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[0].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, 360 - f, 0);
                item.name = "LeftShadow_WallMeshA";
            }
            else
            {
                GameObject item = GetShadowSclie("LeftShadow_WallMeshA", wallParent);
                item.transform.localPosition = new Vector3(vers[0].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[0].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, 360 - f, 0);
            }
            if (!IsHaveShadowSclie("RightShadow_WallMeshA", wallParent))
            {
                GameObject item = (GameObject)Instantiate(GlobalObject.shadowsclieItem);
                item.transform.parent = wallParent.transform;
                item.transform.localPosition = new Vector3(vers[1].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[1].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, 360 - f, 180);
                item.name = "RightShadow_WallMeshA";
            }
            else
            {
                GameObject item = GetShadowSclie("RightShadow_WallMeshA", wallParent);
                item.transform.localPosition = new Vector3(vers[1].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[1].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, 360 - f, 180);
            }
        }
        else if (meshName.Equals("WallMesh_B"))
        {
            if (!IsHaveShadowSclie("LeftShadow_WallMeshB", wallParent))
            {
                GameObject item = (GameObject)Instantiate(GlobalObject.shadowsclieItem);
                item.transform.parent = wallParent.transform;
                item.transform.localPosition = new Vector3(vers[0].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[0].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, -f, 0);
                item.name = "LeftShadow_WallMeshB";
            }
            else
            {
                GameObject item = GetShadowSclie("LeftShadow_WallMeshB", wallParent);
                item.transform.localPosition = new Vector3(vers[0].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[0].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(0, -f, 0);
            }
            if (!IsHaveShadowSclie("RightShadow_WallMeshB", wallParent))
            {
                GameObject item = (GameObject)Instantiate(GlobalObject.shadowsclieItem);
                item.transform.parent = wallParent.transform;
                item.transform.localPosition = new Vector3(vers[1].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[1].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(180, 180 - f, 0);
                item.name = "RightShadow_WallMeshB";
            }
            else
            {
                GameObject item = GetShadowSclie("RightShadow_WallMeshB", wallParent);
                item.transform.localPosition = new Vector3(vers[1].x, (float)ShareMethods.currentProgramData.houseHeight / 2, vers[1].z);
                item.transform.localScale = new Vector3(1, (float)ShareMethods.currentProgramData.houseHeight, 1);
                float f = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                item.transform.localEulerAngles = new Vector3(180, 180 - f, 0);
            }
        }
    }
    /// <summary>
    /// Scans only the direct children and requires an exact name match.
    /// </summary>
    private bool IsHaveShadowSclie(String shadowname, GameObject parentObj)
    {
        bool b = false;
        for (int i = 0; i < parentObj.transform.childCount; i++)
        {
            if (parentObj.transform.GetChild(i).name == shadowname)
            {
                b = true;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// Returns the first direct child with the exact name, or null. SetWallShadowSclie calls it
    /// only after IsHaveShadowSclie has found a match.
    /// </summary>
    private GameObject GetShadowSclie(String shadowname, GameObject parentObj)
    {
        GameObject item = null;
        for (int i = 0; i < parentObj.transform.childCount; i++)
        {
            if (parentObj.transform.GetChild(i).name == shadowname)
            {
                item = parentObj.transform.GetChild(i).gameObject;
                break;
            }
        }
        return item;
    }
    /*判断里面外面的墙编号*/
    public void refreshOuterWall()
    {
        // Both lists are cleared and refilled from scratch, and deleted walls are skipped. A wall
        // whose CheckWallInRoomNum is 1 counts as outer; any other count, including 0 or 2, puts
        // it in the inner list.
        ShareMethods._outerWall.Clear();
        ShareMethods._interWall.Clear();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall.DeleteStatus == 1)
                continue;
            if (ShareMethods.CheckWallInRoomNum(wall) == 1)
            {
                ShareMethods._outerWall.Add(wall);
            }
            else
            {
                ShareMethods._interWall.Add(wall);
            }
        }
    }

    /// <summary>
    /// 显示/隐藏房内的吊灯灯光
    /// </summary>
    /// <param name="bl"></param>
    private void showCeilingObject(bool bl)
    {
        // Does nothing unless isSetCloudLight is set. It then shows or hides products in the
        // clicked room whose categoryID is one of the five listed values, skipping null or deleted
        // entries and products with no 3D object.
        if (isSetCloudLight)
        {
            foreach (RoomProductDto roomproduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (roomproduct == null || roomproduct.DeleteStatus == 1)
                    continue;
                if (roomproduct.RoomDtoGuid == ShareMethods.currentClickRoomGUID)
                {
                    if (roomproduct.categoryID == 7333 || roomproduct.categoryID == 3305 || roomproduct.categoryID == 10110 || roomproduct.categoryID == 7396 || roomproduct.categoryID == 22390)
                    {
                        GameObject item = ShareMethods.GetProduct3DGObj(roomproduct.gUID);
                        if (item != null)
                        {
                            item.SetActive(bl);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示或隐藏隔断墙
    /// </summary>
    /// <param name="state"></param>
    public void ShowHideInterWall(string state)
    {
        // Any text other than "show" or "hide" leaves the flag unchanged, but the walls are still
        // refreshed.
        if (state=="show")
        {
            isShowHideInterWall = true;
        }
        else if(state=="hide")
        {
            isShowHideInterWall = false;
        }
        RefulshWall();
    }
}
