using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Draws the ceiling partitions (吊顶分区) of the chosen room in the 3D view. A partition is a
/// polygon of CeilingPartitionDto points in scene units (x, z); it is shown by a
/// "CeilingPartitionFloor" object named by the partition GUID and one "CeilingPartition" edge
/// object per point, named by the point GUID, all on layer 22 under CeilingPartitionParent.
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
    public static DrawCeilingPartition current;

    /// <summary>
    /// True while the ceiling drawing view is open (top view, only layer 22 is hit).
    /// </summary>
    public bool isDrawCeilingState = false;

    /// <summary>
    /// True while a drag draws a new partition instead of moving one.
    /// </summary>
    public bool isBeginDrawCeiling = false;

    /// <summary>
    /// The partition or edge object last double-tapped; the host's fine tuning and delete act on
    /// it.
    /// </summary>
    public GameObject currentChooseCeilingObj;

    // The partition being drawn and the corner where its drag began, in scene units.
    private CeilingPartitionDto drawingCeilingDto;
    private Vector2 drawBeginPoint;

    // Layer of the partition objects, the only one hit while drawing.
    private const int ceilingPartitionLayer = 22;
    // Width of an edge object, and the fine tuning step, in scene units.
    private const float edgeWidth = 0.05f;
    private const float fineTuningStep = 0.05f;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// "true" opens the drawing view if needed, and the next drag draws a new partition; "false"
    /// stops drawing new ones.
    /// </summary>
    public void BeingDrawCeilingPartition(string value)
    {
        if (value == "true")
        {
            if (!isDrawCeilingState)
            {
                setCeilingOpenDrawState(true);
            }
            isBeginDrawCeiling = true;
        }
        else
        {
            isBeginDrawCeiling = false;
        }
    }

    /// <summary>
    /// Opens or closes the drawing view: open, the 3D camera looks straight down orthographically
    /// on the chosen room and cannot orbit; a double tap then chooses a partition.
    /// </summary>
    public void setCeilingOpenDrawState(bool isDraw)
    {
        bool wasDraw = isDrawCeilingState;
        isDrawCeilingState = isDraw;
        if (!isDraw)
        {
            isBeginDrawCeiling = false;
            currentChooseCeilingObj = null;
            // Closing when the view is not open (as after building the 3D house) leaves the
            // camera alone.
            if (wasDraw)
            {
                GlobalObject.camera3D.orthographic = false;
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            }
            return;
        }
        GlobalObject.camera3D.orthographic = true;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        RoomDto room = getCurrentRoom();
        List<Vector2> points = room != null ? ShareMethods.ReturnRoomPointDto(room.PointGUIDList) : new List<Vector2>();
        if (points.Count > 0)
        {
            // Centred over the mean of the room's corners, above the ceiling.
            Vector2 center = Vector2.zero;
            foreach (Vector2 point in points)
            {
                center += point;
            }
            center = center / points.Count / ShareMethods.exceptNum;
            GlobalObject.camera3D.transform.position = new Vector3(center.x, ShareMethods.currentProgramData.houseHeight + 4f, center.y);
        }
        GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
    }

    /// <summary>
    /// A drag begins a new partition at the point of the ceiling under the finger, if that point
    /// lies in the chosen room.
    /// </summary>
    public void CreateCeilingBegin()
    {
        drawingCeilingDto = null;
        RoomDto room = getCurrentRoom();
        Vector2 point;
        if (room == null || !getCeilingPoint(out point))
        {
            return;
        }
        if (ShareMethods.isInPolygonOuterByVecs(ShareMethods.ReturnRoomPointDto(room.PointGUIDList), point * ShareMethods.exceptNum))
        {
            return;
        }
        drawBeginPoint = point;
        drawingCeilingDto = new CeilingPartitionDto();
        drawingCeilingDto.GUID = System.Guid.NewGuid().ToString();
        for (int i = 0; i < 4; i++)
        {
            CeilingPartitionPointDto pointDto = new CeilingPartitionPointDto();
            pointDto.GUID = System.Guid.NewGuid().ToString();
            pointDto.x = point.x;
            pointDto.y = point.y;
            drawingCeilingDto.CeilingPartitionPointList.Add(pointDto);
        }
    }

    /// <summary>
    /// The partition becomes the rectangle from the drag's start to the finger, as long as it
    /// stays in the room and off the other partitions.
    /// </summary>
    public void CreateCeilingUpDate()
    {
        RoomDto room = getCurrentRoom();
        Vector2 point;
        if (drawingCeilingDto == null || room == null || !getCeilingPoint(out point))
        {
            return;
        }
        // Points 0-1 run along x and 1-2 along z, the order the ceiling product's size is read
        // in.
        Vector2[] corners = new Vector2[]
        {
            drawBeginPoint,
            new Vector2(point.x, drawBeginPoint.y),
            point,
            new Vector2(drawBeginPoint.x, point.y)
        };
        List<Vector2> planCorners = new List<Vector2>();
        foreach (Vector2 corner in corners)
        {
            planCorners.Add(corner * ShareMethods.exceptNum);
        }
        if (ISContainsCeilingPartitions(drawingCeilingDto, room, planCorners))
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            drawingCeilingDto.CeilingPartitionPointList[i].x = corners[i].x;
            drawingCeilingDto.CeilingPartitionPointList[i].y = corners[i].y;
        }
        RefreshCeilingPartitionMesh(drawingCeilingDto);
    }

    /// <summary>
    /// A drawn rectangle with an area is added to the chosen room and the host is told; an empty
    /// one is dropped. Either way the next drag no longer draws.
    /// </summary>
    public void CreateCeilingEnd()
    {
        CeilingPartitionDto ceilingDto = drawingCeilingDto;
        drawingCeilingDto = null;
        isBeginDrawCeiling = false;
        RoomDto room = getCurrentRoom();
        if (ceilingDto == null || room == null)
        {
            return;
        }
        List<CeilingPartitionPointDto> points = ceilingDto.CeilingPartitionPointList;
        if (Mathf.Abs((float)(points[0].x - points[1].x)) < 0.01f || Mathf.Abs((float)(points[2].y - points[1].y)) < 0.01f)
        {
            destroyCeilingPartitionObjs(ceilingDto);
            return;
        }
        room.CeilingPartitionList.Add(ceilingDto);
        CSencesController.Instance.fnDrawCeilingPartitionEnd();
    }

    /// <summary>
    /// True when the partition ceilingDto may not take the points (plan units): a point or edge
    /// leaves the room, or the polygon overlaps another partition of the room. Touching the
    /// walls or a neighbour's edge is allowed.
    /// </summary>
    public bool ISContainsCeilingPartitions(CeilingPartitionDto ceilingDto, RoomDto room, List<Vector2> points)
    {
        if (room == null || points == null || points.Count < 3)
        {
            return true;
        }
        List<Vector2> roomPoints = ShareMethods.ReturnRoomPointDto(room.PointGUIDList);
        foreach (Vector2 point in points)
        {
            if (ShareMethods.isInPolygonOuterByVecs(roomPoints, point))
            {
                return true;
            }
        }
        if (isEdgesCross(points, roomPoints))
        {
            return true;
        }
        foreach (CeilingPartitionDto other in room.CeilingPartitionList)
        {
            if (other == null || other == ceilingDto || other.CeilingPartitionPointList.Count < 3)
            {
                continue;
            }
            List<Vector2> otherPoints = new List<Vector2>();
            foreach (CeilingPartitionPointDto point in other.CeilingPartitionPointList)
            {
                otherPoints.Add(new Vector2((float)point.x, (float)point.y) * ShareMethods.exceptNum);
            }
            if (isEdgesCross(points, otherPoints) || isPolygonInside(points, otherPoints) || isPolygonInside(otherPoints, points))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds or rebuilds the partition's objects: the polygon at ceiling height, facing up to
    /// the drawing camera, and a strip along each edge, inside the polygon.
    /// </summary>
    public void RefreshCeilingPartitionMesh(CeilingPartitionDto ceilingDto)
    {
        if (ceilingDto == null || ceilingDto.CeilingPartitionPointList.Count < 3)
        {
            return;
        }
        List<CeilingPartitionPointDto> pointDtos = ceilingDto.CeilingPartitionPointList;
        float height = ShareMethods.currentProgramData.houseHeight;
        Vector2[] points = new Vector2[pointDtos.Count];
        Vector3[] vertices = new Vector3[pointDtos.Count];
        Vector2[] uvs = new Vector2[pointDtos.Count];
        for (int i = 0; i < pointDtos.Count; i++)
        {
            points[i] = new Vector2((float)pointDtos[i].x, (float)pointDtos[i].y);
            vertices[i] = new Vector3(points[i].x, height, points[i].y);
            uvs[i] = points[i];
        }
        int[] triangles = TriangleSubdivision.TriangulatePolygon(points);
        if (triangles == null)
        {
            triangles = new int[0];
        }
        // Each triangle is turned clockwise seen from above, so it faces up.
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            Vector2 a = points[triangles[i]];
            Vector2 b = points[triangles[i + 1]];
            Vector2 c = points[triangles[i + 2]];
            if ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) > 0)
            {
                int temp = triangles[i + 1];
                triangles[i + 1] = triangles[i + 2];
                triangles[i + 2] = temp;
            }
        }
        GameObject floorObj = getCeilingPartitionObj(ceilingDto.GUID, "CeilingPartitionFloor");
        setObjMesh(floorObj, ShareMethods.DrawMesh(vertices, uvs, triangles));

        bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(points));
        for (int i = 0; i < pointDtos.Count; i++)
        {
            Vector2 begin = points[i];
            Vector2 end = points[(i + 1) % points.Length];
            Vector2 direction = end - begin;
            if (direction.magnitude > 0)
            {
                direction = direction / direction.magnitude;
            }
            // The inward side is on the right of a clockwise outline.
            Vector2 inward = isClockwise ? new Vector2(direction.y, -direction.x) : new Vector2(-direction.y, direction.x);
            inward = inward * edgeWidth;
            // Vertices 0 and 1 are the edge's ends: the double tap reads its direction from them.
            Vector3[] edgeVertices = new Vector3[]
            {
                new Vector3(begin.x, height + 0.005f, begin.y),
                new Vector3(end.x, height + 0.005f, end.y),
                new Vector3(end.x + inward.x, height + 0.005f, end.y + inward.y),
                new Vector3(begin.x + inward.x, height + 0.005f, begin.y + inward.y)
            };
            Vector2[] edgeUvs = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            int[] edgeTriangles = isClockwise ? new int[] { 0, 1, 2, 0, 2, 3 } : new int[] { 0, 2, 1, 0, 3, 2 };
            GameObject edgeObj = getCeilingPartitionObj(pointDtos[i].GUID, "CeilingPartition");
            setObjMesh(edgeObj, ShareMethods.DrawMesh(edgeVertices, edgeUvs, edgeTriangles));
        }
    }

    /// <summary>
    /// Moves the chosen partition, or its chosen edge, one step: "up"/"down" along z and
    /// "left"/"right" along x. An edge moves only across itself, and a move that would leave the
    /// room or overlap a partition is not made.
    /// </summary>
    public void FineTuningCeiling(string value)
    {
        RoomDto room = getCurrentRoom();
        if (currentChooseCeilingObj == null || room == null || value == null)
        {
            return;
        }
        Vector2 move = Vector2.zero;
        switch (value.Trim().ToLower())
        {
            case "up":
                move = new Vector2(0, fineTuningStep);
                break;
            case "down":
                move = new Vector2(0, -fineTuningStep);
                break;
            case "left":
                move = new Vector2(-fineTuningStep, 0);
                break;
            case "right":
                move = new Vector2(fineTuningStep, 0);
                break;
            default:
                return;
        }
        CeilingPartitionDto ceilingDto;
        int pointIndex;
        findCeilingPartition(room, currentChooseCeilingObj.name, out ceilingDto, out pointIndex);
        if (ceilingDto == null)
        {
            return;
        }
        List<CeilingPartitionPointDto> pointDtos = ceilingDto.CeilingPartitionPointList;
        List<CeilingPartitionPointDto> movePoints = new List<CeilingPartitionPointDto>();
        if (pointIndex < 0)
        {
            movePoints.AddRange(pointDtos);
        }
        else
        {
            CeilingPartitionPointDto begin = pointDtos[pointIndex];
            CeilingPartitionPointDto end = pointDtos[(pointIndex + 1) % pointDtos.Count];
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)begin.x, (float)begin.y), new Vector2((float)end.x, (float)end.y));
            // Same rule as the double tap: near-horizontal edges move in z, the others in x.
            if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
            {
                move.x = 0;
            }
            else
            {
                move.y = 0;
            }
            if (move == Vector2.zero)
            {
                return;
            }
            movePoints.Add(begin);
            movePoints.Add(end);
        }
        List<Vector2> planPoints = new List<Vector2>();
        foreach (CeilingPartitionPointDto point in pointDtos)
        {
            Vector2 vec = new Vector2((float)point.x, (float)point.y);
            if (movePoints.Contains(point))
            {
                vec += move;
            }
            planPoints.Add(vec * ShareMethods.exceptNum);
        }
        if (ISContainsCeilingPartitions(ceilingDto, room, planPoints))
        {
            return;
        }
        foreach (CeilingPartitionPointDto point in movePoints)
        {
            point.x += move.x;
            point.y += move.y;
        }
        RefreshCeilingPartitionMesh(ceilingDto);
    }

    /// <summary>
    /// Removes the partition that the object (the partition or one of its edges) belongs to, from
    /// the chosen room and from the scene.
    /// </summary>
    public void DeleteCeilingPartition(GameObject ceilingObj)
    {
        RoomDto room = getCurrentRoom();
        if (ceilingObj == null || room == null)
        {
            return;
        }
        CeilingPartitionDto ceilingDto;
        int pointIndex;
        findCeilingPartition(room, ceilingObj.name, out ceilingDto, out pointIndex);
        if (ceilingDto == null)
        {
            return;
        }
        ExitCeilingPartitionDelete();
        room.CeilingPartitionList.Remove(ceilingDto);
        destroyCeilingPartitionObjs(ceilingDto);
    }

    /// <summary>
    /// Leaves the choice of a partition: nothing is chosen any more.
    /// </summary>
    public void ExitCeilingPartitionDelete()
    {
        currentChooseCeilingObj = null;
        if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.layer == ceilingPartitionLayer)
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
    }

    /// <summary>
    /// Answers the host's request to leave drawing with the chosen room's partitions as JSON, and
    /// stops drawing new ones.
    /// </summary>
    public void ExitCeilingDrawFeedbackInformation()
    {
        isBeginDrawCeiling = false;
        RoomDto room = getCurrentRoom();
        List<CeilingPartitionDto> partitions = room != null ? room.CeilingPartitionList : new List<CeilingPartitionDto>();
        CSencesController.Instance.fnExitCeilingDrawFeedbackInformation(JsonMapper.ToJson(partitions));
    }

    /// <summary>
    /// The room the drawing works on: the clicked room, or the only room of the plan.
    /// </summary>
    private RoomDto getCurrentRoom()
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.currentProgramData.RoomList.Count == 1)
        {
            room = ShareMethods.currentProgramData.RoomList[0];
        }
        return room;
    }

    /// <summary>
    /// Where the ray under the finger meets the ceiling plane, in scene x and z.
    /// </summary>
    private bool getCeilingPoint(out Vector2 point)
    {
        point = Vector2.zero;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        if (Mathf.Abs(ray.direction.y) < 0.0001f)
        {
            return false;
        }
        float distance = (ShareMethods.currentProgramData.houseHeight - ray.origin.y) / ray.direction.y;
        if (distance < 0)
        {
            return false;
        }
        Vector3 hit = ray.origin + ray.direction * distance;
        point = new Vector2(hit.x, hit.z);
        return true;
    }

    /// <summary>
    /// True when an edge of one polygon crosses an edge of the other; touching does not count.
    /// </summary>
    private bool isEdgesCross(List<Vector2> first, List<Vector2> second)
    {
        for (int i = 0; i < first.Count; i++)
        {
            for (int j = 0; j < second.Count; j++)
            {
                if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(first[i], first[(i + 1) % first.Count], second[j], second[(j + 1) % second.Count]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when a corner, an edge middle or the centre of inner lies strictly inside outer.
    /// </summary>
    private bool isPolygonInside(List<Vector2> inner, List<Vector2> outer)
    {
        List<Vector2> probes = new List<Vector2>();
        Vector2 centre = Vector2.zero;
        for (int i = 0; i < inner.Count; i++)
        {
            probes.Add(inner[i]);
            probes.Add((inner[i] + inner[(i + 1) % inner.Count]) / 2f);
            centre += inner[i];
        }
        probes.Add(centre / inner.Count);
        foreach (Vector2 probe in probes)
        {
            if (ShareMethods.isInPolygonOuterByVecs(outer, probe))
            {
                continue;
            }
            bool isOnEdge = false;
            for (int j = 0; j < outer.Count; j++)
            {
                if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(outer[j], outer[(j + 1) % outer.Count], probe))
                {
                    isOnEdge = true;
                    break;
                }
            }
            if (!isOnEdge)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The partition of the room whose object has this name: the partition GUID (pointIndex -1)
    /// or the GUID of the point that begins the edge.
    /// </summary>
    private void findCeilingPartition(RoomDto room, string objName, out CeilingPartitionDto ceilingDto, out int pointIndex)
    {
        ceilingDto = null;
        pointIndex = -1;
        foreach (CeilingPartitionDto item in room.CeilingPartitionList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.GUID == objName)
            {
                ceilingDto = item;
                return;
            }
            for (int i = 0; i < item.CeilingPartitionPointList.Count; i++)
            {
                if (item.CeilingPartitionPointList[i] != null && item.CeilingPartitionPointList[i].GUID == objName)
                {
                    ceilingDto = item;
                    pointIndex = i;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The child of CeilingPartitionParent with this name, made with the tag on layer 22 when
    /// there is none.
    /// </summary>
    private GameObject getCeilingPartitionObj(string objName, string objTag)
    {
        Transform parent = GlobalObject.CeilingPartitionParent.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == objName)
            {
                return parent.GetChild(i).gameObject;
            }
        }
        GameObject obj = new GameObject();
        obj.name = objName;
        obj.tag = objTag;
        obj.layer = ceilingPartitionLayer;
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.AddComponent<MeshFilter>();
        obj.AddComponent<MeshRenderer>();
        obj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
        // The size display and its deselect read FurnitureInfo3D from the chosen object.
        FurnitureInfo3D furnitureInfo = obj.AddComponent<FurnitureInfo3D>();
        furnitureInfo.myProGUID = objName;
        return obj;
    }

    /// <summary>
    /// Puts the mesh on the object; the mesh collider follows it.
    /// </summary>
    private void setObjMesh(GameObject obj, Mesh mesh)
    {
        obj.GetComponent<MeshFilter>().mesh = mesh;
        if (obj.GetComponent<MeshCollider>() == null)
        {
            obj.AddComponent<MeshCollider>();
        }
    }

    private void destroyCeilingPartitionObjs(CeilingPartitionDto ceilingDto)
    {
        List<string> names = new List<string>();
        names.Add(ceilingDto.GUID);
        foreach (CeilingPartitionPointDto point in ceilingDto.CeilingPartitionPointList)
        {
            names.Add(point.GUID);
        }
        Transform parent = GlobalObject.CeilingPartitionParent.transform;
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            if (names.Contains(parent.GetChild(i).name))
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
}
