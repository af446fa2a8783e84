/*
 * Holds shared helpers for a room-plan editor, plus a single MonoBehaviour instance that keeps
 * asset caches and state flags and flushes a buffered log to text. Most helpers search the current
 * program data (rooms, walls, points, products) by GUID, skip records whose DeleteStatus is 1, and
 * return rooms, walls, points or an ordered outline. RefreshFloor takes an ordered corner list,
 * such as one from CompositionRoomOrderPointList. It rebuilds a floor or ceiling mesh, sets its
 * UVs, places the 2D area and name labels, and then passes textured floors on to the 2D or 3D
 * floor refresh. Static helpers that use shareMethods depend on Awake having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BrareNia;

/// <summary>
/// 工具类
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 全局实例
    /// </summary>
    public static ShareMethods shareMethods;

    /// <summary>
    /// 所有下载的图集资源
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Texture2D> textureAssetDic = new Dictionary<string, Texture2D>();

    /// <summary>
    /// 所有下载的模型资源
    /// </summary>
    [HideInInspector]
    public Dictionary<string, UnityEngine.Object> loaderObjectDic = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// 所有下载的视频素材集合
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedShiPin = new Dictionary<string, Products>();

    /// <summary>
    /// 下载的情景方案里用到的模型集合
    /// </summary>
    [HideInInspector]
    public Dictionary<string, UsedProDto> _3DUsedPro = new Dictionary<string, UsedProDto>();

    /// <summary>
    /// 下载的情景方案里编辑过的模型集合
    /// </summary>
    public List<string> _2DModifyPro = new List<string>();

    /// <summary>
    /// 日志打印开关
    /// </summary>
    [HideInInspector]
    public bool isSaveLog = false;

    /// <summary>
    /// 百度转换控制开关
    /// </summary>
    [HideInInspector]
    public bool isAddProductGroup = false;

    /// <summary>
    /// 程序运行控制开关
    /// </summary>
    [HideInInspector]
    public bool isPauseUnity = false;

    /// <summary>
    ///  当前选中的背光
    /// </summary>
    [HideInInspector]
    public static GameObject curClickLight = null;

    /// <summary>
    /// SD卡加载资源的开关信号-2015-06-23
    /// </summary>
    [HideInInspector]
    public bool isBeginLoadSuDa = false;

    /// <summary>
    /// 清空unity场景的开关-2015-06-23
    /// </summary>
    [HideInInspector]
    public bool isClearAll3D = false;

    /// <summary>
    /// When true, FixedUpdate counts fixed steps and periodically flushes logStrList to text; when
    /// false, buffered lines just accumulate.
    /// </summary>
    [HideInInspector]
    public bool isU3DBeginWriteLog = false; // 2015-07-02

    /// <summary>
    /// 模型默认材质球设置-2015-06-25
    /// </summary>
    public Material furnitureDefMat;

    /// <summary>
    /// 写入内存日志的计时器-2015-07-02
    /// </summary>
    private int writeMemoryTimer = 0;

    [HideInInspector]
    public bool isWriteData;

    /// <summary>
    /// 是否保存日志信号-2015-07-02
    /// </summary>
    [HideInInspector]
    public bool isWriteTxtEnd = true;

    /// <summary>
    /// 所有要写的日志都放到这个集合里-2015-07-02
    /// </summary>
    [HideInInspector]
    public List<string> logStrList = new List<string>();

    /// <summary>
    /// 当前选中的组id
    /// </summary>
    [HideInInspector]
    public string currentGroupInRoomGUID = string.Empty;

    /// <summary>
    /// 当前选中的组颜色
    /// </summary>
    [HideInInspector]
    public Color currentClickGroupColor = Color.white;

    /// <summary>
    /// 当前点击产品是否在组里
    /// </summary>
    [HideInInspector]
    public List<GameObject> currentGroupObjs = new List<GameObject>();

    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn2D = new List<GameObject>();

    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn3D = new List<GameObject>();

    /// <summary>
    /// 保存的图片的质量
    /// </summary>
    [HideInInspector]
    public string curTextureQuality = "High";

    [HideInInspector]
    public bool isShowMarginWall = true; //是否显示设计边线

    public GameObject door;

    public Texture sunOpenImage;
    public Texture sunCloseImage;

    void Awake()
    {
        // Default highlight colour for a selected group, a light green given as 0–255 RGB
        // components scaled into Unity's 0–1 range.
        currentClickGroupColor = new Color(154f / 255f, 197f / 255f, 149f / 255f, 1f);
        // Set in Awake so that the static shareMethods reference is ready before any script's
        // Start or Update uses it.
        shareMethods = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 把每一句的日志存储起来，到一定数量时，再写到TXT里-2015-07-02
    /// </summary>
    void FixedUpdate()
    {
        // Nothing is counted or flushed until the log-writing flag is switched on.
        if (isU3DBeginWriteLog)
        {
            // The counter keeps rising while the other conditions fail, so the flush runs on the
            // first fixed step after they all hold.
            writeMemoryTimer++;
            // A flush needs three things: the previous write has finished (isWriteTxtEnd), more
            // than 150 fixed steps have passed (just over 3 seconds at the default 0.02 s step),
            // and all three DownloadManage queues are empty.
            if (isWriteTxtEnd && writeMemoryTimer > 150 && DownloadManage.downloadManage.dontDownloadList.Count == 0
                && DownloadManage.downloadManage.waitingLoadList.Count == 0 && DownloadManage.downloadManage.loadingList.Count == 0)
            {
                // Resetting before the write starts means an exception below still waits another
                // 150 steps before the next try.
                writeMemoryTimer = 0;
                try
                {
                    // The memory line is added before joining, so it goes out in this batch.
                    AddCurMemoryLogStrMessage();
                    // Lines are joined with no separator, so any line breaks must already be
                    // inside each buffered string.
                    string writeStr = string.Join(string.Empty, logStrList.ToArray());
                    // The buffer is cleared before the coroutine starts, so lines logged while the
                    // file is being written go into the next batch.
                    logStrList.Clear();
                    // 然后把当前内存写到TXT中
                    StartCoroutine(writeLogStrToTxt(writeStr));
                }
                catch (Exception ex)
                {
                    // The error text goes back into the buffer and is written out with the next
                    // batch.
                    shareMethods.AddLogStrMessage("writeLogStrToTxt catch error = " + ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// 设置当前平台
    /// return : true ios平台 , false 其他平台
    /// </summary>
    public static bool CheckPlatformIsiOS()
    {
        // Returns false only for the web players and the Windows and Mac editors; every other
        // platform, Android included, gives true.
        bool result = true;
        // Only these four runtime platforms clear the flag.
        if (Application.platform == RuntimePlatform.OSXWebPlayer ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// 判断是否是Ios和Android的平台
    /// </summary>
    /// <returns>false，Android平台</returns>
    public static bool isIOSandAndroid()
    {
        // Returns false only on Android and true on every other platform, editors included.
        bool result = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// ios的坐标系转换到U3D的坐标系
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector2 IosPositionToU3D(Vector2 pos)
    {
        // On Android only the Y axis is flipped, because touch Y counts from the top and Unity
        // screen Y counts from the bottom. With Screen.height 768, (100, 200) becomes (100, 568).
        if (!isIOSandAndroid())
        {
            return new Vector2(pos.x, Screen.height - pos.y);
        }
        // On other platforms the position is first scaled from the iOS default screen size to the
        // real screen, and then Y is flipped.
        return new Vector2(pos.x * (Screen.width / iOSDefScreenWidth), Screen.height - (pos.y * (Screen.height / iOSDefScreenHeight)));
    }

    /// <summary>
    /// 3D视图里打开检测脚本-试验
    /// </summary>
    public static void open3DScript()
    {
        // Turns orbit control, wall and object dragging, and wall-size drawing back on; the
        // scripts are not null-checked here.
        shareMethods.set3DCameraTBOrbitEnabled(true);
        CHouse3D_Drag.current.enabled = true;
        CHouse3D_DragObject.current.enabled = true;
        DrawWallSizeInfo.current.enabled = true;
    }

    /// <summary>
    /// 3D视图里关闭检测脚本-试验
    /// </summary>
    public static void close3DScript()
    {
        // Orbit is switched off only when the 3D camera exists and has a TBOrbit component.
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            shareMethods.set3DCameraTBOrbitEnabled(false);
        }
        CHouse3D_Drag.current.enabled = false;
        // The drag-object and wall-size scripts are null-checked because they may not exist yet.
        if (CHouse3D_DragObject.current != null)
        {
            CHouse3D_DragObject.current.enabled = false;
        }
        if (DrawWallSizeInfo.current != null)
        {
            DrawWallSizeInfo.current.enabled = false;
        }
    }

    /// <summary>
    /// 判断当前是否已经修改过户型结构，修改过则跳出此段代码不做其操作
    /// </summary>
    public static bool IsHaveModifyRecord()
    {
        // True if either the 2D or the 3D undo history holds a record.
        if (CHouse2D_UndoAndRedo.isRecordHave2D ||
            CHous3D_UndoAndRedo.isRecordHave3D)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测当前方案是否有墙
    /// </summary>
    /// <returns></returns>
    public static bool CurrentHouseIsHaveWall()
    {
        // A wall from either source is enough: a drawing-engine room that has walls, or any
        // non-deleted entry in WallList.
        bool result = false;
        foreach (GaiaRoom _room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (_room.GetWalls().Count > 0)
            {
                result = true;
                break;
            }
        }
        // This loop runs even when the first one already found a wall; it can only set the result
        // to true.
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            if (_wall.DeleteStatus == 1)
            {
                continue;
            }
            result = true;
            break;
        }
        return result;
    }

    /// <summary>
    /// 重置地表
    /// </summary>
    public static void RefreshFloor(GameObject myFloorObj, List<Vector2> cornerPoints, bool is3D)
    {
        // Fewer than three corners cannot form a polygon, so the mesh is left untouched.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        MeshFilter filter = (MeshFilter)myFloorObj.GetComponent(typeof(MeshFilter));
        Mesh mesh = filter.mesh;
        int num1 = 0;
        // Counts mesh vertices that lie within 0.01 of some corner point, comparing only X and Y,
        // so the check applies to the 2D X-Y layout.
        foreach (Vector3 _vector3 in mesh.vertices)
        {
            foreach (Vector2 _vector2 in cornerPoints)
            {
                if (Vector2.Distance(_vector2, new Vector2(_vector3.x, _vector3.y)) < 0.01f)
                {
                    num1++;
                    break;
                }
            }
        }
        // Skips the rebuild only in 2D, when every current vertex already matches a corner, no new
        // program is loading, and a point or wall drag is in progress.
        if (num1 == mesh.vertices.Length && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && isDragWallandPoint && DrawRoomScript.drawRoomScript.isMovePointOrWall && !is3D)
        {
            return;
        }
        //重置地表时，要将之前的uv和三角面及顶点都清空
        mesh.triangles = new int[0];
        // Triangles are cleared first so the vertex array can be swapped for one of a different
        // length without the old indices going past its end.
        mesh.vertices = new Vector3[0];
        // The corner list is copied into an array, which is what the triangulator takes.
        Vector2[] points = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 _point = cornerPoints[i];
            points[i] = new Vector2(_point.x, _point.y);
        }

        // 使用切割算法，获取三角集合
        int[] triangles = TriangleSubdivision.TriangulatePolygon(points);

        // 最终的顶点集合
        Vector3[] vertices = new Vector3[points.Length];
        // The 2D floor lies in the X-Y plane and the 3D floor in the X-Z plane, with the corner's
        // Y becoming Z.
        for (int _i = 0; _i < points.Length; _i++)
        {
            Vector2 point = points[_i];
            if (is3D)
            {
                vertices[_i] = new Vector3(point.x, 0, point.y);    
            }
            else
            {
                vertices[_i] = new Vector3(point.x, point.y, 0);
            }
        }

        // 赋值
        mesh.vertices = vertices;
        // Triangles are assigned after the vertices so that every index they hold is valid.
        mesh.triangles = triangles;
        // 最终UV
        Vector2[] resultUVs = new Vector2[vertices.Length];
        // UVs are the planar coordinates themselves, so one texture unit spans one world unit
        // until a later step rescales them.
        for (int _i = 0; _i < vertices.Length; _i++)
        {
            if (is3D)
            {
                resultUVs[_i] = new Vector2(vertices[_i].x, vertices[_i].z);
            }
            else
            {
                resultUVs[_i] = new Vector2(vertices[_i].x, vertices[_i].y);
            }
        }
        #region 设置地面的名称和面积
        // Bounding box of the corners; its centre is the first choice for the label position.
        float minX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;
        foreach (Vector2 _vector2 in cornerPoints)
        {
            if (_vector2.x < minX)
            {
                minX = _vector2.x;
            }
            if (_vector2.y > maxY)
            {
                maxY = _vector2.y;
            }
            if (_vector2.x > maxX)
            {
                maxX = _vector2.x;
            }
            if (_vector2.y < minY)
            {
                minY = _vector2.y;
            }
        }
        // For corners (0,0), (400,0), (400,300), (0,300) the label anchor is (200,150).
        Vector2 labelOffsetValue = new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
        // Labels and area are only updated for 2D floor objects; the object's name is used to look
        // up its room.
        if (myFloorObj.CompareTag("Floor") && !is3D)
        {
            RoomDto _room = GetRoomDtoDataByGUID(myFloorObj.name);
            if (_room != null)
            {
                // If the bounding-box centre fails this wall-based test (for example in an
                // L-shaped room), a position is chosen from corner midpoints instead.
                if (TriangleInPolygonOuterOther(_room.WallGUIDList, labelOffsetValue))
                {
                    labelOffsetValue = GetRoomCenterSetLabelLocation(_room, cornerPoints);
                }
                UILabel areaLabel = myFloorObj.transform.FindChild("AreaLabel").GetComponent<UILabel>();
                // The area label sits 12 units below the anchor and the name label 12 units above
                // it.
                areaLabel.gameObject.transform.localPosition = new Vector3(labelOffsetValue.x, labelOffsetValue.y - 12);
                float minusArea = 0;
                // For each wall of the room, thickness times length is added to the amount later
                // taken off the polygon area.
                for (int _i = 0; _i < _room.WallGUIDList.Count; _i++)
                {
                    RoomPointDto _point1 = null;
                    RoomPointDto _point2 = null;
                    RoomWallDto _wall = GetWallDataByGUID(_room.WallGUIDList[_i]);
                    if (_wall != null)
                    {
                        GetWallBeginAndEndPoint(_wall, out _point1, out _point2);
                        if (_point1 != null && _point2 != null)
                        {
                            float distance = Vector2.Distance(new Vector2((float)_point1.x, (float)_point1.y), new Vector2((float)_point2.x, (float)_point2.y));
                            minusArea += ((float)_wall.thickness * distance);
                        }
                    }
                }
                // Net area is the outline polygon's area minus the wall strips. The UVs are used
                // here because they still equal the planar corner coordinates.
                float area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(resultUVs) - minusArea;
                // The result is divided by exceptNum twice to turn squared plan units into square
                // metres, then 0.01 is added.
                area = area / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
                areaLabel.text = area.ToString("0.00") + "㎡";
                UILabel nameLabel = myFloorObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
                nameLabel.gameObject.transform.localPosition = new Vector3(labelOffsetValue.x, labelOffsetValue.y + 12);
                // The name label keeps its previous text when the room has no name.
                if (_room.name != null && _room.name != string.Empty && _room.name.Length > 0)
                {
                    nameLabel.text = _room.name;
                }
            }
        }
        #endregion
        // Floors keep world-unit UVs; ceilings then get UVs stretched across their bounding box so
        // one texture covers the whole room.
        mesh.uv = resultUVs;
        if (myFloorObj.CompareTag("Celling"))
        {
            mesh.uv = SetPolygonUV(resultUVs, (Texture2D)myFloorObj.GetComponent<Renderer>().material.mainTexture, points);
        }
        // Bounds and normals are recalculated after the geometry change so that culling and
        // lighting match the new shape.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        if (myFloorObj.CompareTag("Floor"))
        {
            RoomDto roomDto = GetRoomDtoDataByGUID(myFloorObj.name);
            if (roomDto != null)
            {
                //如果包含UV信息
                if (roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 0 && roomDto.floorTextureID != "0")
                {
                    // Only a floor product whose sort is the default floor type gets its tiling
                    // size set here.
                    Products _FloorProduct = CSencesController.Instance.fnGetProducts(roomDto.floorTextureID);
                    if (_FloorProduct.proSort == ProduceSortList.defaultDiBanID && roomDto != null)
                    {
                        float _uvW = ShareMethods.defFloorUVW;
                        float _uvH = ShareMethods.defFloorUVH;
                        // TexSize is read as "width_height"; for example "800_600" gives _uvW 800
                        // and _uvH 600. Any other format keeps the defaults.
                        if (roomDto.FloorTex != null && roomDto.FloorTex.TexSize != string.Empty && roomDto.FloorTex.TexSize != null
                            && roomDto.FloorTex.TexSize.Split('_').Length == 2)
                        {
                            _uvW = float.Parse(roomDto.FloorTex.TexSize.Split('_')[0]);
                            _uvH = float.Parse(roomDto.FloorTex.TexSize.Split('_')[1]);
                        }
                        if (!is3D)
                        {
                            Refresh2DFloorMesh(myFloorObj, _uvW, _uvH, true);
                        }
                        else
                        {
                            Refresh3DFloorMesh(myFloorObj, _uvW, _uvH, false, true);
                        }
                    }
                }
                else if (!is3D)
                {
                    // A 2D floor with no texture ID is refreshed with the default scale on both
                    // axes.
                    Refresh2DFloorMesh(myFloorObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);
                }
                else
                {
                    // The 3D refresh stores the size it is given as the floor's TexSize; the stored
                    // size is kept.
                    string texSize = roomDto.FloorTex.TexSize;
                    Refresh3DFloorMesh(myFloorObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false, false);
                    roomDto.FloorTex.TexSize = texSize;
                }
            }
        }
    }

    /// <summary>
    /// 获取房间的几何中心点，同时现设置面积和名称的中心点的位置
    /// </summary>
    /// <param name="cRoomDto"></param>
    /// <param name="cornerPoints"></param>
    /// <returns></returns>
    private static Vector2 GetRoomCenterSetLabelLocation(RoomDto cRoomDto, List<Vector2> cornerPoints)
    {
        // Starts at (0,0), which is returned only if there are no corners.
        Vector2 labelCenterPoint;
        labelCenterPoint = new Vector2();
        List<Vector2> cornerBackPoints = new List<Vector2>();
        List<Vector2> cornerForwardPoints = new List<Vector2>();
        // Splits the corners into even and odd positions. Six corners P0–P5 become P0,P2,P4
        // followed by P1,P3,P5.
        for (int _i = 0; _i < cornerPoints.Count; _i++)
        {
            if (_i % 2 == 0)
            {
                cornerForwardPoints.Add(cornerPoints[_i]);
            }
            else
            {
                cornerBackPoints.Add(cornerPoints[_i]);
            }
        }
        List<Vector2> cornerAllPoints = new List<Vector2>();
        cornerAllPoints.AddRange(cornerForwardPoints);
        cornerAllPoints.AddRange(cornerBackPoints);
        // Candidate positions are midpoints of consecutive points in that reordered list, with the
        // last paired with the first. P0–P2 and P2–P4 therefore give midpoints of chords that
        // cross the room.
        for (int _i = 0; _i < cornerAllPoints.Count; _i++)
        {
            if (_i == cornerAllPoints.Count - 1)
            {
                labelCenterPoint = (cornerAllPoints[_i] + cornerAllPoints[0]) / 2;
            }
            else
            {
                labelCenterPoint = (cornerAllPoints[_i] + cornerAllPoints[_i + 1]) / 2;
            }

            // Candidates that fail the wall-based test are passed over; if every candidate is
            // passed over, the last midpoint tried is returned.
            if (!TriangleInPolygonOuterOther(cRoomDto.WallGUIDList, labelCenterPoint))
            {
                bool isHave = false;
                // A candidate is also rejected if its perpendicular foot on any wall of the room
                // lies within 50 units, so the label does not sit on a wall.
                foreach (string _string in cRoomDto.WallGUIDList)
                {
                    RoomWallDto _wall = GetWallDataByGUID(_string);
                    RoomPointDto _point1 = null;
                    RoomPointDto _point2 = null;
                    if (_wall != null)
                    {
                        GetWallBeginAndEndPoint(_wall, out _point1, out _point2);
                    }
                    if (_point1 != null && _point2 != null)
                    {
                        bool _isOk = false;
                        Vector2 vP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)_point1.x, (float)_point1.y), new Vector2((float)_point2.x, (float)_point2.y), labelCenterPoint, out _isOk);
                        // Walls with no valid perpendicular intersection for this point are
                        // ignored.
                        if (!_isOk)
                        {
                            continue;
                        }
                        if (Vector2.Distance(labelCenterPoint, vP) < 50f)
                        {
                            isHave = true;
                            break;
                        }
                    }
                }
                // The first candidate that clears both tests is kept.
                if (!isHave)
                {
                    break;
                }
            }
        }
        return labelCenterPoint;
    }

    /// <summary>
    /// 计算并得到地表UV图集
    /// </summary>
    /// <returns></returns>
    public static Vector2[] SetPolygonUV(Vector2[] uvpoints, Texture2D tex, Vector2[] roomPoint)
    {
        // Bounding box of the room outline, used to move the UVs to start at the origin.
        Vector2 firstPoint = roomPoint[0];
        float minX = firstPoint.x;
        float maxX = firstPoint.x;
        float minY = firstPoint.y;
        float maxY = firstPoint.y;
        // 获得最大最小X和Y
        for (int _i = 0; _i < roomPoint.Length; _i++)
        {
            Vector2 _point = roomPoint[_i];
            if (minX > _point.x)
            {
                minX = _point.x;
            }
            if (maxX < _point.x)
            {
                maxX = _point.x;
            }
            if (minY > _point.y)
            {
                minY = _point.y;
            }
            if (maxY < _point.y)
            {
                maxY = _point.y;
            }
        }
        // Each UV is shifted by the minimum corner; any that end up negative are clamped to (0,0).
        for (int i = 0; i < uvpoints.Length; i++)
        {
            uvpoints[i] = new Vector2(uvpoints[i].x - minX,uvpoints[i].y - minY);
            if (uvpoints[i].x < 0 || uvpoints[i].y < 0)
            {
                uvpoints[i] = new Vector2(0,0);
            }
        }
        // Second pass: the largest shifted X and Y become the divisors.
        float localMinX = uvpoints[0].x;
	    float localMaxX = uvpoints[0].x;
        float localMinY = uvpoints[0].y;
        float localMaxY = uvpoints[0].y;
        for (int _i = 0; _i < uvpoints.Length; _i++)
        {
            Vector2 _point = uvpoints[_i];
            if (localMinX > _point.x)
            {
                localMinX = _point.x;
            }
            if (localMaxX < _point.x)
            {
                localMaxX = _point.x;
            }
            if (localMinY > _point.y)
            {
                localMinY = _point.y;
            }
            if (localMaxY < _point.y)
            {
                localMaxY = _point.y;
            }
        }
        
        // Dividing by the maxima maps the box to 0–1. For corners (100,50), (300,50), (300,250),
        // shifting gives (0,0), (200,0), (200,200), and the result is (0,0), (1,0), (1,1).
        for (int i = 0; i < uvpoints.Length; i++)
        {
            uvpoints[i] = new Vector2(uvpoints[i].x / localMaxX, uvpoints[i].y / localMaxY);
        }
        // The array passed in is overwritten in place and the same array is returned.
        return uvpoints;
    }

    /// <summary>
    /// 构建Mesh
    /// </summary>
    public static Mesh DrawMesh(Vector3[] vs, Vector2[] uvs, int[] ts)
    {
        // Vertices are set before triangles so the triangle indices refer to existing vertices;
        // bounds and normals are then derived from the finished geometry.
        Mesh mesh = new Mesh();
        mesh.vertices = vs;
        mesh.uv = uvs;
        mesh.triangles = ts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// 获取墙所在的左右房间nameSelf采用GUID-2014/11/2
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="meshAInRoom"></param>
    /// <param name="meshBInRoom"></param>
    public static void Get2DWallMeshInRoom(RoomWallDto _wall, out RoomDto meshAInRoom, out RoomDto meshBInRoom)
    {
        // Both outputs stay null when the wall or one of its end points cannot be resolved.
        meshAInRoom = null;
        meshBInRoom = null;
        if (_wall != null)
        {
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
            if (beginPoint != null && endPoint != null)
            {
                // getp builds the wall's outline at a width of 30 around the centre line. The
                // midpoints of its corner pairs (0,1) and (3,2) sample one point on each side of
                // the wall.
                Vector2[] wallCornerPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y), 30f);
                Vector2 cornerAFirst = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(wallCornerPoints[0], wallCornerPoints[1]);
                Vector2 cornerABack = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(wallCornerPoints[3], wallCornerPoints[2]);
                // Each sample is checked against the room interiors to find the GUID of the room
                // it falls in.
                string guidMeshAInRoom = GetLoactionInRoomInside(cornerAFirst);
                string guidMeshBInRoom = GetLoactionInRoomInside(cornerABack);
                if (guidMeshAInRoom != null)
                {
                    // The room found on the first side is returned as meshBInRoom, and the room on
                    // the other side as meshAInRoom.
                    meshBInRoom = GetRoomDtoDataByGUID(guidMeshAInRoom);
                }
                if (guidMeshBInRoom != null)
                {
                    meshAInRoom = GetRoomDtoDataByGUID(guidMeshBInRoom);
                }
            }
        }
    }

    /// <summary>
    /// 找房间包含墙的个数是否只有一个防止删除别的地方墙-2014/12/11
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="_wallMesh"></param>
    /// <returns></returns>
    public static RoomDto GetWallMeshInRoom(RoomWallDto _wall, GameObject _wallMesh)
    {
        RoomDto _roomDto = null;
        // Provider version 1 finds the room by casting a ray down from the wall mesh; other
        // versions look the wall up in the rooms' WallGUIDList.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            if (_wallMesh != null)
            {
                MeshFilter meshFilter = _wallMesh.GetComponent<MeshFilter>();
                Vector3 pointB = meshFilter.mesh.vertices[1];
                Vector3 pointE = meshFilter.mesh.vertices[0];
                // Moving half the distance from vertex 1 toward vertex 0 gives the midpoint of
                // that mesh edge.
                Vector3 midPoint = Vector3.MoveTowards(pointB, pointE, Vector3.Distance(pointB, pointE) / 2);
                RaycastHit[] _raycastHits = Physics.RaycastAll(midPoint, Vector3.down, 1000);
                for (int _i = 0; _i < _raycastHits.Length; _i++)
                {
                    if (_raycastHits[_i].collider.CompareTag("Floor"))
                    {
                        // A floor collider's name starts with its room GUID, so the text before
                        // the first '_' is used for the lookup. The first floor hit in the
                        // returned array wins.
                        _roomDto = GetRoomDtoDataByGUID(_raycastHits[_i].collider.name.Split('_')[0]);
                        break;
                    }
                }
            }
        }
        else
        {
            if (_wall != null)
            {
                // Where a wall is shared between rooms, the first room in RoomList order is
                // chosen.
                List<RoomDto> _rooms = GetWallInRoom(_wall.gUID);
                if (_rooms.Count > 0)
                {
                    _roomDto = _rooms[0];
                }
            }
        }
        return _roomDto;
    }

    /// <summary>
    /// 获取墙的提交线和顶线-2015-02-05
    /// note : 新添加的墙，提交线和顶线都没有，需要再生成墙的过程的中添加-2015-02-07
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="tiJiaoXianGObj"></param>
    /// <param name="dingXianGObj"></param>
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID, string meshName, out GameObject tiJiaoXianGObj, out GameObject dingXianGObj)
    {
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian begin");
        // Children match when their name contains "<wallGUID>_<meshName>" ignoring case. The first
        // match under each parent is returned, or null if there is none.
        string _name = wallGUID + "_" + meshName;
        tiJiaoXianGObj = null;
        dingXianGObj = null;
        // 提交线
        for (int _i = 0; _i < GlobalObject.tijiaoxianParent.transform.childCount; _i++)
        {
            Transform _childT = GlobalObject.tijiaoxianParent.transform.GetChild(_i);
            if (_childT != null && _childT.gameObject != null)
            {
                GameObject _childGO = _childT.gameObject;
                if (_childGO.name.ToLower().Contains(_name.ToLower()))
                {
                    tiJiaoXianGObj = _childGO;
                    break;
                }
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian tijiaoxianParent end");
        // 顶线
        for (int _i = 0; _i < GlobalObject.dingxianParent.transform.childCount; _i++)
        {
            Transform _childT = GlobalObject.dingxianParent.transform.GetChild(_i);
            if (_childT != null && _childT.gameObject != null)
            {
                GameObject _childGO = _childT.gameObject;
                if (_childGO.name.ToLower().Contains(_name.ToLower()))
                {
                    dingXianGObj = _childGO;
                    break;
                }
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian end");
    }

    /// <summary>
    /// 根据名称获取子物体（不区分大小写）
    /// </summary>
    /// <param name="parentGObj"></param>
    /// <param name="subName"></param>
    public static GameObject GetSubGameObjectBySubName(GameObject parentGObj, string subName)
    {
        GameObject _subObj = null;
        if (parentGObj != null)
        {
            for (int _i = 0; _i < parentGObj.transform.childCount; _i++)
            {
                // The whole name must match exactly, ignoring case; a substring is not enough.
                if (parentGObj.transform.GetChild(_i).name.ToLower() == subName.ToLower())
                {
                    _subObj = parentGObj.transform.GetChild(_i).gameObject;
                    break;
                }
            }
        }
        return _subObj;
    }

    /// <summary>
    /// 获取房间对应的3D天花板和地面-2014/11/21
    /// </summary>
    /// <param name="ceilGObj"></param>
    /// <param name="roomGUID"></param>
    public static void GetRoom3DCeilAnd3DFloorByRoomGUID(string roomGUID, out GameObject ceilGObj, out GameObject floorGObj)
    {
        ceilGObj = null;
        floorGObj = null;
        // A ceiling or floor matches when its name contains the room GUID. The first match in each
        // collection is returned; null entries are skipped.
        foreach (GameObject _ceil in CHouse3D.all3DCeilingParent)
        {
            if (_ceil != null && _ceil.name.Contains(roomGUID))
            {
                ceilGObj = _ceil;
                break;
            }
        }
        foreach (GameObject _floor in CHouse3D.all3DFloorParent)
        {
            if (_floor != null && _floor.name.Contains(roomGUID))
            {
                floorGObj = _floor;
                break;
            }
        }
    }

    /// <summary>
    /// 获取墙所在的左右房间点-2014/11/2
    /// </summary>
    /// <param name="GUID">当前墙GUID</param>
    /// <returns></returns>
    public static List<RoomDto> GetWallInRoom(string GUID)
    {
        List<RoomDto> result = new List<RoomDto>();
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            // Deleted rooms are not filtered here. A wall between two rooms usually gives two
            // entries.
            if (_room.WallGUIDList != null && _room.WallGUIDList.Count > 0 && _room.WallGUIDList.Contains(GUID))
            {
                result.Add(_room);
            }
        }
        return result;
    }

    /// <summary>
    /// 获取产品所在的房间
    /// </summary>
    /// <param name="GUID"></param>
    public static RoomDto GetRoomDtoDataByProduct(string GUID)
    {
        RoomDto _result = null;
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            // Deleted rooms are skipped. Because the loops never break, the last room with a
            // matching product entry is returned.
            if (_room.DeleteStatus == 1)
            {
                continue;
            }
            foreach (string _dtoGUID in _room.RoomProductDtoGUIDList)
            {
                // Matches when a stored product entry contains the given GUID as a substring.
                if (_dtoGUID.Contains(GUID))
                {
                    _result = _room;
                }
            }
        }
        return _result;
    }

    /// <summary>
    /// 获取房间的所有data数据-2014/11/3
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomDto GetRoomDtoDataByGUID(string GUID)
    {
        RoomDto _room = null;

        foreach (RoomDto _roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (_roomDto.DeleteStatus == 1)
            {
                continue;
            }
            // Matching is reversed compared with the product lookup: the argument must contain the
            // room GUID. An object name such as "<roomGUID>_suffix" therefore still finds its
            // room. A null or empty argument always gives null.
            if (GUID != null && GUID != string.Empty && GUID.Contains(_roomDto.gUID))
            {
                _room = _roomDto;
                break;
            }
        }
        return _room;
    }

    /// <summary>
    /// 获取点的所有data数据-2014/11/3
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomPointDto GetPointDataByGUID(string GUID)
    {
        RoomPointDto result = null;
        foreach (RoomPointDto _pointDto in ShareMethods.currentProgramData.PointList)
        {
            // Needs an exact GUID match; deleted points are not filtered.
            if (_pointDto != null && _pointDto.gUID == GUID)
            {
                result = _pointDto;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取产品的所有data数据-2014/11/3
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomProductDto GetProductDataByGUID(string GUID)
    {
        RoomProductDto result = null;
        foreach (RoomProductDto _roomProdoct in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Matches when the argument contains the product GUID, so a suffixed object name
            // resolves to its record.
            if (GUID.Contains(_roomProdoct.gUID))
            {
                result = _roomProdoct;
                // This lookup also changes the record: an empty or null PriceOptionDetailID is set
                // to "0".
                if (result.PriceOptionDetailID == null || result.PriceOptionDetailID.Length <= 0)
                {
                    result.PriceOptionDetailID = "0";
                }
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// 检测当前墙是否在与其他房间之间-2014/11/3
    /// </summary>
    /// <param name="_wall"></param>
    /// <returns></returns>
    public static int CheckWallInRoomNum(RoomWallDto _wall)
    {
        // Counts the non-deleted rooms that list this wall. A result of 2 means the wall divides
        // two rooms and 0 means it belongs to none.
        int result = 0;
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room.DeleteStatus == 1)
            {
                continue;
            }
            foreach (string _GUID in _room.WallGUIDList)
            {
                if (_GUID == _wall.gUID)
                {
                    result++;
                    // Leaving the inner loop after the first hit means a duplicate entry in one
                    // room is still counted once.
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 组成房间内墙顺序的点集合
    /// p1                                                        p2
    /// o---------dto_wall1  dto_wall2  dto_wall3  dto_wall4-----o
    /// </summary>
    /// <param name="wall"></param>
    public static List<Vector2> CompositionRoomOrderPointList(RoomWallDto wall, RoomDto room)
    {
        List<RoomWallDto> _wallDtoList = new List<RoomWallDto>();
        // With no room, or a room without a wall list, every wall in the program is used, deleted
        // walls included.
        if (room == null || room.WallGUIDList == null)
        {
            _wallDtoList = ShareMethods.currentProgramData.WallList;
        }
        else
        {
            foreach (string _wallGUID in room.WallGUIDList)
            {
                RoomWallDto _wall = GetWallDataByGUID(_wallGUID);
                if (_wall != null && _wall.DeleteStatus != 1)
                {
                    _wallDtoList.Add(_wall);
                }
            }
        }

        // The outline starts with the given wall's two end points, then follows connected walls
        // from the current end.
        List<RoomPointDto> orderPointlist = new List<RoomPointDto>();
        string _beginGUID = wall.BeginPointGUID;
        orderPointlist.Add(GetPointDataByGUID(_beginGUID));
        string _endGUID = wall.EndPointGUID;
        orderPointlist.Add(GetPointDataByGUID(_endGUID));

        int _timerI = 0;
        // A closed room with N walls has N corners, so the walk stops when the point count equals
        // the wall count. For walls A-B, B-C, C-A starting at A-B, it adds C and stops at three
        // points.
        while (orderPointlist.Count != _wallDtoList.Count)
        {
            foreach (RoomWallDto _wallDto in _wallDtoList)
            {
                // Walls whose two end points are both already in the list have been walked, or
                // would close the loop, so they are skipped.
                if (isHaveContainPoint(orderPointlist, _wallDto.BeginPointGUID, _wallDto.EndPointGUID))
                {
                    continue;
                }
                // Each wall can be stored in either direction, so both of its ends are checked
                // against the current end point.
                if (_wallDto.BeginPointGUID == _endGUID)
                {
                    orderPointlist.Add(GetPointDataByGUID(_wallDto.EndPointGUID));
                    _endGUID = _wallDto.EndPointGUID;
                    break;
                }
                else if (_wallDto.EndPointGUID == _endGUID)
                {
                    orderPointlist.Add(GetPointDataByGUID(_wallDto.BeginPointGUID));
                    _endGUID = _wallDto.BeginPointGUID;
                    break;
                }
            }
            if (orderPointlist.Count == _wallDtoList.Count)
            {
                break;
            }
            // Each pass adds at most one point. The cap of 100 passes ends the loop when the walls
            // do not form a single chain, and the partial list is returned.
            _timerI++;
            if (_timerI > 100)
            {
                break;
            }
        }
        List<Vector2> resultPointList = new List<Vector2>();
        foreach (RoomPointDto _pDto in orderPointlist)
        {
            // Coordinates are converted from the DTO's numeric fields to float for Unity vectors.
            resultPointList.Add(new Vector2((float)_pDto.x, (float)_pDto.y));
        }
        return resultPointList;
    }

    /// <summary>
    /// 判断 组成房间内墙的有顺序的点 
    /// </summary>
    /// <param name="orderPointlist"></param>
    /// <param name="beginguid"></param>
    /// <param name="endguid"></param>
    /// <returns></returns>
    private static bool isHaveContainPoint(List<RoomPointDto> orderPointlist, string beginguid, string endguid)
    {
        // True only when both GUIDs are found; a list that holds the same point twice can also
        // make the count reach 2.
        int _result = 0;
        foreach (RoomPointDto _pointDto in orderPointlist)
        {
            if (_pointDto.gUID == beginguid)
            {
                _result++;
            }
            if (_pointDto.gUID == endguid)
            {
                _result++;
            }
        }
        if (_result == 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取一面墙的点集合
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="beginPoint"></param>
    /// <param name="endPoint"></param>
    public static void GetWallBeginAndEndPointByWall(out RoomWallDto wall, RoomPointDto beginPoint, RoomPointDto endPoint)
    {
        wall = null;
        foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
        {
            if (_wall.DeleteStatus == 1)
            {
                continue;
            }
            // The wall matches in either direction, so swapping the two points finds the same
            // wall. Deleted walls are ignored; wall stays null if none matches.
            if ((_wall.BeginPointGUID == beginPoint.gUID && _wall.EndPointGUID == endPoint.gUID)
                || (_wall.BeginPointGUID == endPoint.gUID && _wall.EndPointGUID == beginPoint.gUID))
            {
                wall = _wall;
                break;
            }
        }
    }

    /// <summary>
    /// 获取墙长度
    /// </summary>
    /// <param name="_wall"></param>
    public static float GetWallLength(RoomWallDto _wall)
    {
        RoomPointDto _pointB = null;
        RoomPointDto _pointE = null;
        GetWallBeginAndEndPoint(_wall, out _pointB, out _pointE);
        Vector2 _vectorB = new Vector2((float)_pointB.x, (float)_pointB.y);
        Vector2 _vectorE = new Vector2((float)_pointE.x, (float)_pointE.y);
        // Plain straight-line distance between the end points, in plan units.
        float _distance = Vector2.Distance(_vectorB, _vectorE);
        return _distance;
    }

    /// <summary>
    /// 获取墙的角度
    /// </summary>
    /// <param name="_wall"></param>
    /// <returns></returns>
    public static float Get2DWallAngel(RoomWallDto _wall)
    {
        RoomPointDto _pointB = null;
        RoomPointDto _pointE = null;
        GetWallBeginAndEndPoint(_wall, out _pointB, out _pointE);
        Vector2 _vectorB = new Vector2((float)_pointB.x, (float)_pointB.y);
        Vector2 _vectorE = new Vector2((float)_pointE.x, (float)_pointE.y);
        // The angle from the shared maths helper has 180 added, so it is measured from the end
        // point toward the begin point.
        float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_vectorB, _vectorE) + 180;
        return _angle;
    }

    /// <summary>
    /// 拖动当前点获得另一个与之相连的点
    /// </summary>
    public static void GetDragPointObtainOtherPoint(RoomPointDto currPoint, out List<RoomPointDto> otherPointList)
    {
        // Always returns a list, empty when currPoint is null.
        otherPointList = new List<RoomPointDto>();
        if (currPoint != null)
        {
            foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
            {
                if (_wall == null || _wall.DeleteStatus == 1)
                {
                    continue;
                }
                // Each non-deleted wall touching the point adds its other end. Two walls leading
                // to the same neighbour add it twice, and a GUID with no point record adds null.
                if (_wall.BeginPointGUID == currPoint.gUID)
                {
                    RoomPointDto _pDto = GetPointDataByGUID(_wall.EndPointGUID);
                    otherPointList.Add(_pDto);
                }
                if (_wall.EndPointGUID == currPoint.gUID)
                {
                    RoomPointDto _pDto = GetPointDataByGUID(_wall.BeginPointGUID);
                    otherPointList.Add(_pDto);
                }
            }
        }
    }
}
