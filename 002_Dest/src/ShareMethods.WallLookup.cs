/*
 * Looks up walls, points, doors, windows, holes, products, floors and rooms in the shared
 * currentProgramData lists, and finds the scene objects that show them, mostly by matching a GUID
 * against a GameObject name, either exactly or as a substring. RefreshAllWall rewrites WallList:
 * when several walls join the same two points, it keeps one and hides and marks the rest as
 * deleted. GetWallVertexs drives the outline geometry. GetPerPointVertexs gets the live walls at a
 * joint from GetWallsByPoint, sorts them by angle with GetOrderlyArrange, and finds corners by
 * intersecting edge segments of the wall with those of its two angular neighbours. Most lookups
 * skip entries whose DeleteStatus is 1 and return null or an empty list when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;


public partial class ShareMethods : MonoBehaviour {
    /// <summary>
    /// 整理墙数据(删除痕迹数据)
    /// </summary>
    public static void RefreshAllWall()
    {
        // Walls to keep, at most one for each unordered pair of point GUIDs; the first wall met
        // for a pair wins.
        List<RoomWallDto> currentReach = new List<RoomWallDto>();
        // Walls already marked deleted are set aside untouched and appended after the kept walls
        // when the list is rebuilt.
        List<RoomWallDto> deleteStatusReach = new List<RoomWallDto>();
        // Live walls that join the same two points as a wall already kept; these get hidden and
        // marked deleted below.
        List<RoomWallDto> traceReach = new List<RoomWallDto>();

        foreach (RoomWallDto people in currentProgramData.WallList)
        {
            if (people.DeleteStatus == 1)
            {
                deleteStatusReach.Add(people);
                continue;
            }
            // Counts kept walls that share both endpoints in either direction. For example, with
            // W1 = A→B already kept, a later W2 = B→A matches through the reversed test, so the
            // count is 1 and W2 goes to traceReach.
            int transferRename = 0 ;
            foreach (RoomWallDto reach in currentReach)
            {
                if ((people.BeginPointGUID == reach.BeginPointGUID && people.EndPointGUID == reach.EndPointGUID)
                    || (people.BeginPointGUID == reach.EndPointGUID && people.EndPointGUID == reach.BeginPointGUID))
                {
                    transferRename++;
                }
            }

            if(transferRename == 0)
            {
                currentReach.Add(people);
            }
            else
            {
                traceReach.Add(people);
            }
        }

        foreach (RoomWallDto people in traceReach)
        {
            if (people.DeleteStatus != 1)
            {
                // Both the 2D line object and the 3D wall object are hidden, not destroyed, so the
                // repeated wall vanishes from both views while its object stays in the hierarchy.
                GameObject go = GetWallGObj(people);
                
                if (go != null)
                {
                    go.SetActive(false);
                }

                // Setting the flag here makes the wall count as deleted for every later lookup
                // that filters on DeleteStatus.
                people.DeleteStatus = 1;

                if (getWallObjectByGUID(people.gUID) != null)
                {
                    GameObject _3DgameObj = getWallObjectByGUID(people.gUID);
                    if (_3DgameObj != null)
                    {
                        _3DgameObj.SetActive(false);
                    }
                }
            }
        }
        
        // The list is rebuilt as kept walls first, then previously deleted ones. Walls marked
        // deleted in this pass are not added back, so they leave WallList completely.
        currentProgramData.WallList.Clear();
        currentProgramData.WallList.AddRange(currentReach);
        currentProgramData.WallList.AddRange(deleteStatusReach);    
    }

     /// <summary>
    /// 通过点 找2条出和入对应之墙
    /// </summary>
    public static void GetWallsByPoint(RoomPointDto point, out List<RoomWallDto> beginPointWalls, out List<RoomWallDto> endPointWalls)
    {
        // Both lists are created before the null check, so callers always get non-null lists, and
        // they are empty when point is null.
        beginPointWalls = new List<RoomWallDto>();
        endPointWalls = new List<RoomWallDto>();
        if (point != null)
        {
            foreach (RoomWallDto people in currentProgramData.WallList)
            {
                if (people != null)
                {
                    if (people.DeleteStatus != 1)
                    {
                        // Because of the else-if, a wall whose begin and end are both this point
                        // lands only in beginPointWalls.
                        if (people.BeginPointGUID == point.gUID)
                        {
                            // The far end must resolve to a point with DeleteStatus 0. Walls
                            // leading to a missing or deleted point are left out of both lists.
                            RoomPointDto _endPoint = GetPointDataByGUID(people.EndPointGUID);

                            if (_endPoint != null && _endPoint.DeleteStatus == 0) { 
                                beginPointWalls.Add(people);
                            }
                        }
                        else if (people.EndPointGUID == point.gUID)
                        {
                            RoomPointDto _beginPoint = GetPointDataByGUID(people.BeginPointGUID);

                            if (_beginPoint != null && _beginPoint.DeleteStatus == 0)
                            {
                                endPointWalls.Add(people);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 墙向右或左偏移 GUIDE点位置
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="dislocation"></param>
    /// <returns></returns>
    public static Vector2 GetDisStartPointLocation(string wallGUID, double dislocation)
    {
        // GetWallDataByGUID matches by substring and skips deleted walls, so a deleted or unknown
        // GUID leaves start and end null and the method returns the zero vector.
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomPointDto start, end;
        GetWallBeginAndEndPoint(wall, out start, out end);
        Vector2 location = new Vector2();
        if (start != null && end != null)
        {
            // Point coordinates are stored as double and narrowed to float here, as is the offset
            // distance.
            location = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)start.x, (float)start.y), new Vector2((float)end.x, (float)end.y), (float)dislocation);
        }  
        return location;
    }
    /// <summary>
    /// 获取墙开始点与结束点
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="beginPoint"></param>
    /// <param name="endPoint"></param>
    public static void GetWallBeginAndEndPoint(RoomWallDto wall,out RoomPointDto beginPoint,out RoomPointDto endPoint)
    {
        // Both outputs are null when wall is null. Otherwise each one is null on its own when
        // GetPointDataByGUID finds no point for that GUID.
        beginPoint = null;
        endPoint = null;
        if (wall != null)
        {
            beginPoint = GetPointDataByGUID(wall.BeginPointGUID);
            endPoint = GetPointDataByGUID(wall.EndPointGUID);
   
        }
    }
    /// <summary>
    /// 获取墙开始点与结束点
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="beginPoint"></param>
    /// <param name="endPoint"></param>
    public static void GetWallBeginAndEndPoint_UndoAndRedo(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        beginPoint = null;
        endPoint = null;
        // Scans PointList directly with no DeleteStatus test, so deleted points are returned as
        // well. The loop stops as soon as both ends are found.
        foreach (RoomPointDto _point in currentProgramData.PointList)
        {
            if (wall.BeginPointGUID == _point.gUID)
            {
                beginPoint = _point;
            }

            if (wall.EndPointGUID == _point.gUID)
            {
                endPoint = _point;
            }

            if (beginPoint != null && endPoint != null)
            {
                break;
            }
        }
    }
    /// <summary>
    /// 通过墙GUID查询墙
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomWallDto GetWallDataByGUID_UndoAndRedo(string GUID)
    {
        RoomWallDto dto = null;
      
        foreach (RoomWallDto _wallDto in currentProgramData.WallList)
        {
            // Substring match: returns the first wall, deleted ones included, whose gUID occurs
            // anywhere inside the argument. For example, "w1_3D" matches a wall whose gUID is
            // "w1".
            if (GUID.Contains(_wallDto.gUID))
            {
                dto = _wallDto;
                break;
            }
        }
        return dto;
    }

    /// <summary>
    /// 通过点 返回以该点为结束的墙开始的点
    /// </summary>
    /// <returns></returns>
    public static void GetWallBeginPointByEndPoint(RoomPointDto endPoint, out RoomPointDto beginPoint)
    {
        beginPoint = null;
        string guid = null;
        // Takes the first non-deleted wall that ends at the given point. Other walls ending there
        // are ignored.
        foreach (RoomWallDto people in currentProgramData.WallList)
        {
            if(people.DeleteStatus == 1)
            {
                continue; 
            }

            if (people.EndPointGUID == endPoint.gUID)
            {
                guid = people.BeginPointGUID;
                break;
            }
        }

        // guid stays null when no live wall ends at the point, and beginPoint is then null as
        // well.
        if (guid != null)
        {
            beginPoint = GetPointDataByGUID(guid);
        }
    }

    /// <summary>
    /// 通过开始点 获取该墙结束点
    /// </summary>
    public static void GetWallEndPointByBeginPoint(RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        endPoint = null;
        string guid = null;

        // Mirror of GetWallBeginPointByEndPoint: the first non-deleted wall that starts at
        // beginPoint decides the result.
        foreach (RoomWallDto people in currentProgramData.WallList)
        {
            if (people.DeleteStatus == 1)
            {
                continue;
            }

            if (people.BeginPointGUID == beginPoint.gUID)
            {
                guid = people.EndPointGUID;
                break;
            }
        }

        if (guid != null)
        {
            endPoint = GetPointDataByGUID(guid);
        }
    }
    /// <summary>
    /// 返回点
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public static GameObject GetPointGObj(RoomPointDto point)
    {
        if (point == null)
        {
            return null;
        }

        GameObject res = null;

        // Exact name equality against the direct children of GlobalObject.points; the first match
        // wins.
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject go = GlobalObject.points.transform.GetChild(i).gameObject;
            if (go.name == point.gUID)
            {
                res = go;
                break;
            }
        }
        return res;
    }
    /// <summary>
    /// 返回线
    /// </summary>
    /// <param name="wall"></param>
    /// <returns></returns>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        // A null wall never satisfies the name checks below, so the result is null.
        GameObject res = null;

        // With ProviderVersion 2 the accurate-draw walls are looked up first; GlobalObject.lines
        // (which also holds a dragged rectangle room's walls) comes next. The child name must
        // equal the wall gUID exactly.
        if (currentProgramData.ProviderVersion == 2)
        {
            if (res == null)
            {
                if (AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount > 0)
                {
                    for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
                    {
                        GameObject go = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
                        if (go != null)
                        {
                            if (wall != null && go.name == wall.gUID)
                            {
                                res = go;
                                break;
                            }
                        }
                    }
                }
            }
        }
        if (res == null)
        {
            if (GlobalObject.lines != null)
            {
                if (GlobalObject.lines.transform.childCount > 0)
                {
                    for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
                    {
                        GameObject go = GlobalObject.lines.transform.GetChild(i).gameObject;
                        if (go != null)
                        {
                            if (wall != null && go.name == wall.gUID)
                            {
                                res = go;
                                break;
                            }
                        }
                    }
                }
            }
        }

        return res;
    }
    /// <summary>
    /// 返回3d线
    /// </summary>
    /// <param name="wall"></param>
    /// <returns></returns>
    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        GameObject res = null;

        // Substring match on each 3D wall parent's name. The first non-null parent whose name
        // contains the wall gUID is returned.
        foreach (GameObject wallCObj in CHouse3D.all3DWallParent)
        {
            if (wallCObj != null)
            {
                if (wallCObj.name.Contains(wall.gUID))
                {
                    res = wallCObj;
                    break;
                }
            }
        }
        return res;
    }
    /// <summary>
    /// 返回3d线
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <returns></returns>
    public static GameObject GetWall3DGObjByWallGUID(string wallGUID)
    {
        GameObject res = null;

        // Same search as GetWall3DGObj, but it takes the GUID string directly.
        foreach (GameObject wallCObj in CHouse3D.all3DWallParent)
        {
            if (wallCObj != null)
            {
                if (wallCObj.name.Contains(wallGUID))
                {
                    res = wallCObj;
                    break;
                }
            }
        }
        return res;
    }
    /// <summary>
    /// 通过名称返回产品
    /// </summary>
    /// <param name="productName"></param>
    /// <returns></returns>
    public static GameObject GetProductGObj(string productName)
    {
        GameObject res = null;

        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject go = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;

            // The test is reversed from most lookups: a direct child of houseAnchor matches when
            // its name appears inside productName.
            if (productName.Contains(go.name))
            {
                res = go;
                break;
            }
        }

        // Fallback for products placed inside a group. It resolves the product data, finds its
        // group, and runs the same substring test over the children of that group's 2D node.
        if(res == null)
        {
            RoomProductDto _pro = GetProductDataByGUID(productName);

            if(_pro != null)
            {
                HouseGroupProduct _group = null, _level1Group = null;
                shareMethods.GetProductInGroupAndLevel1Group(_pro.gUID, out _group, out _level1Group);    
                if(_group != null && _group.GUID != null)
                {
                    GameObject _gObj = shareMethods.getGroupNodeObjIn2D(_group.GUID);
                    if(_gObj != null)
                    {
                        for (int i = 0; i < _gObj.transform.childCount; i++)
                        {
                            GameObject go = _gObj.transform.GetChild(i).gameObject;

                            if (productName.Contains(go.name))
                            {
                                res = go;
                                break;
                            }
                        }
                    }
                }
            }     
        }
        return res;
    }

    /// <summary>
    /// 通过2d门窗名称返回门窗3D物体
    /// </summary>
    /// <param name="_2dname"></param>
    /// <returns></returns>
    public static GameObject GetWinAndDoor3DGObj(string _2dname)
    {
        GameObject res = null;

        // Searches the direct children of every 3D wall parent and takes the first child whose
        // name contains _2dname. The outer break stops the scan once a match is found.
        foreach (GameObject wallCObj in CHouse3D.all3DWallParent)
        {
            for (int i = 0; i < wallCObj.transform.childCount; i++)
            {
                GameObject go = wallCObj.transform.GetChild(i).gameObject;

                if (go.name.Contains(_2dname))
                {
                    res = go;
                    break;
                }
            }

            if (res != null)
            {
                break;
            }
        }

        // Fallback by the global name _2dname + "_3D". Unity's GameObject.Find only returns active
        // objects, so a hidden object is not found this way.
        if (res == null)
        {
            if(GameObject.Find(_2dname + "_3D") != null){
                res = GameObject.Find(_2dname + "_3D");
            }
          
        }

        return res;
    }
    /// <summary>
    /// 通过3D门窗名称返回2D门窗物体
    /// </summary>
    /// <param name="_3dname"></param>
    /// <returns></returns>
    public static GameObject GetWinAndDoor2DGObj(string _3dname)
    {
        GameObject res = null;

        // Walks the 2D objects of every live wall and searches their direct children.
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            if(_wall != null && _wall.DeleteStatus != 1) { 
                GameObject _wallGObj = GetWallGObj(_wall);

                if (_wallGObj != null && _wallGObj.transform.childCount > 0)
                {
                    for (int i = 0; i < _wallGObj.transform.childCount; i++)
                    {
                        if (_wallGObj.transform.GetChild(i) != null && _wallGObj.transform.GetChild(i).name != null)
                        {
                           // Children whose first child is named "Cube" are skipped and never
                           // returned.
                           if(_wallGObj.transform.GetChild(i).childCount > 0 && _wallGObj.transform.GetChild(i).GetChild(0).name == "Cube") { 
                                continue;
                           }
                            // The child's name must appear inside _3dname. The break leaves only
                            // the child loop, so later walls are still scanned and a match on a
                            // later wall replaces an earlier one.
                            if (_3dname.Contains(_wallGObj.transform.GetChild(i).name))
                            {
                                res = _wallGObj.transform.GetChild(i).gameObject;
                                break;
                            }
                        }
                    }
                }
            }
        }

        return res;
    }

    public static GameObject GetProduct3DGObj(string _Name)
    {
        string tempName = _Name;

        // Uses the text before the first underscore. For example, "p1_3D" gives "p1". A name
        // without an underscore is used whole.
        if (_Name.Contains("_"))
        {
            tempName = _Name.Split('_')[0];
        }

        GameObject res = null;

        foreach (FurnitureInfo3D furnInfo in CHouse3D.FurnitureInfoList)
        {
            if (furnInfo != null)
            {
                // Substring match on myProGUID. The furniture object of the first FurnitureInfo3D
                // that matches is returned.
                if (furnInfo.myProGUID != null && furnInfo.myProGUID.Contains(tempName))
                {
                    res = furnInfo.furniture;
                    break;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// 返回地面
    /// </summary>
    /// <param name="floorName">地面名称;</param>
    public static GameObject GetFloorGObj(string floorName)
    {
        GameObject res = null;

        // A null name returns null. Otherwise the first child of GlobalObject.flools whose name
        // contains floorName is returned.
        if (floorName != null)
        {
            for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
            {
                GameObject floorGObj = GlobalObject.flools.transform.GetChild(i).gameObject;
                if (floorGObj.name.Contains(floorName))
                {
                    res = floorGObj;
                    break;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// 查找窗户所在墙，以及附带的窗户数据
    /// </summary>
    /// <param name="winName"></param>
    /// <param name="_wall"></param>
    /// <param name="_win"></param>
    public static void GetWindowInWall(string winName, out RoomWallDto _wall, out RoomWallWindowDto _win)
    {
        _win = null;
        _wall = null;

        // Exact gUID match. It returns at the first window found on a live wall, and both outputs
        // stay null when none matches.
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }

            if(wall.WallWindowList == null)
            {
                continue;
            }

            foreach (RoomWallWindowDto win in wall.WallWindowList)
            {
                if (win == null)
                {
                    continue;
                }

                if (win.gUID == winName)
                {
                    _wall = wall;
                    _win = win;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 查找门所在墙，以及附带的门数据
    /// </summary>
    /// <param name="winName"></param>
    /// <param name="_wall"></param>
    /// <param name="_door"></param>
    public static void GetDoorInWall(string winName, out RoomWallDto _wall, out RoomWallDoorDto _door)
    {
        _door = null;
        _wall = null;

        // Same search as GetWindowInWall, over each live wall's WallDoorList.
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            if (wall.DeleteStatus == 1)
            {
                continue;
            }

            if (wall.WallDoorList == null)
            {
                continue;
            }

            foreach (RoomWallDoorDto door in wall.WallDoorList)
            {
                if (door == null)
                {
                    continue;
                }

                if (door.gUID == winName)
                {
                    _wall = wall;
                    _door = door;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 查找房间 通过点
    /// </summary>
    /// <param name="points"></param>
    public static string GetPointWhetherTheCurrentRoom(List<RoomPointDto> points)
    {
        // An empty list returns string.Empty, the same value as "no room found".
        if (points.Count <= 0)
        {
            return string.Empty;
        }

        foreach (RoomDto room in currentProgramData.RoomList)
        {
            int num = 0;

            if (room.DeleteStatus == 1)
            {
                continue;
            }

            // num counts every equal pair between the room's point GUIDs and the given points, so
            // a GUID listed twice counts twice.
            foreach (string roomPointsGUID in room.PointGUIDList)
            {
                foreach (RoomPointDto pointsStirng in points)
                {
                    if (roomPointsGUID == pointsStirng.gUID)
                    {
                        num++;
                    }
                }
            }

            // The room may hold more points than given. For example, points {A,B} against a room
            // with {A,B,C} gives num 2 = Count, so that room's gUID is returned. The first such
            // live room wins.
            if (num == points.Count)
            {
                return room.gUID;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 查找洞所在墙，以及附带的洞数据
    /// </summary>
    /// <param name="winName"></param>
    /// <param name="_wall"></param>
    /// <param name="_win"></param>
    public static void GetHoleInWall(string winName, out RoomWallDto _wall, out RoomWallHoleDto _win)
    {
        _win = null;
        _wall = null;

        // Same search as GetWindowInWall, over each live wall's WallHoleList.
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            if (wall.DeleteStatus == 1)
            {
                continue;
            }

            if (wall.WallHoleList == null)
            {
                continue;
            }

            foreach (RoomWallHoleDto win in wall.WallHoleList)
            {
                if (win == null)
                {
                    continue;
                }

                if (win.gUID == winName)
                {
                    _wall = wall;
                    _win = win;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 清除空墙对象
    /// </summary>
    public static void clearNullWallObject()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited. Unity's == null is
        // also true for destroyed objects, so those are removed too.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            if (CHouse3D.all3DWallParent[i] == null)
            {
                CHouse3D.all3DWallParent.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 通过GUID 获得3D墙对象
    /// </summary>
    public static GameObject getWallObjectByGUID(string guid)
    {
        // Purging first keeps the name check below from reading a destroyed or null entry.
        clearNullWallObject();

        for (int i = 0; i < CHouse3D.all3DWallParent.Count; i++)
        {
            // Substring match: returns the first 3D wall whose name contains guid.
            if (CHouse3D.all3DWallParent[i].name.Contains(guid))
            {
                return CHouse3D.all3DWallParent[i];
            }
        }

        return null;
    }
    /// <summary>
    /// 通过墙名称查询墙
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomWallDto GetWallDataByGUID(string GUID)
    {
        RoomWallDto dto = null;

        foreach (RoomWallDto _wallDto in currentProgramData.WallList)
        {
            // Skips null and deleted walls, then uses the same reversed substring test as
            // GetWallDataByGUID_UndoAndRedo: the wall gUID must occur inside the argument.
            if (_wallDto == null || _wallDto.DeleteStatus == 1) { 
                continue;
            }
            if(GUID.Contains(_wallDto.gUID))
            {
                dto = _wallDto;
                break;
            }
        }
        return dto;
    }
    /// <summary>
    /// 通过墙名称查询删除的墙
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomWallDto GetDeleteWallDataByGUID(string GUID)
    {
        RoomWallDto dto = null;

        foreach (RoomWallDto _wallDto in currentProgramData.WallList)
        {
            // Only walls marked deleted are considered, which makes this the counterpart of
            // GetWallDataByGUID.
            if (_wallDto.DeleteStatus != 1) { 
                continue;
            }
            if(GUID.Contains(_wallDto.gUID))
            {
                dto = _wallDto;
                break;
            }
        }
        return dto;
    }

    /// <summary>
    /// 通过图片GUID查询图片
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static HouseUsedCustomImage GetUserCustomImageDataByGUID(string GUID)
    {
        HouseUsedCustomImage dto = null;

        foreach (HouseUsedCustomImage _wallDto in currentProgramData.HouseUsedCustomImage)
        {
            // Entries with State 1 are skipped. The rest are matched by the same reversed
            // substring test as the wall lookups.
            if (_wallDto.State == 1)
            {
                continue;
            }

            if (GUID.Contains(_wallDto.gUID))
            {
                dto = _wallDto;
                break;
            }
        }
        return dto;
    }

    /// <summary>
    /// 返回3D墙的指定子对象
    /// </summary>     
    public static GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        foreach (GameObject wallObj in CHouse3D.all3DWallParent)
        {
            // Wall names are matched by substring and child names exactly. A wall without the
            // named child is passed over, and the search goes on to the next wall.
            if (wallObj.name.Contains(wallname))
            {
                for (int i = 0; i < wallObj.transform.childCount; i++)
                {
                    if (wallObj.transform.GetChild(i).name == wallchildname)
                    {
                        return wallObj.transform.GetChild(i).gameObject;
                    }
                }
            }
        }
        return null;
    }

    public static List<Vector2> GetWallVertexs(RoomWallDto _wall, out List<Vector2> beginUvPoints, out List<Vector2> endUvPoints)
    {
        // Both out lists start empty and stay empty, like the returned list, when either endpoint
        // is missing or deleted.
        beginUvPoints = new List<Vector2>();
        endUvPoints = new List<Vector2>();
        List<Vector2> points = new List<Vector2>();
        RoomPointDto _beginPoint = null, _endPoint = null;

        GetWallBeginAndEndPoint(_wall, out _beginPoint, out _endPoint);

        if (_beginPoint != null && _endPoint != null && _beginPoint.DeleteStatus == 0 && _endPoint.DeleteStatus == 0)
        {
            // getp builds the wall's corner array from the centre line and thickness. Indices 0 to
            // 3 are used below: [0]-[1] and [2]-[3] serve as the two edge segments in the joint
            // intersections.
            Vector2[] vector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_beginPoint.x, (float)_beginPoint.y), new Vector2((float)_endPoint.x, (float)_endPoint.y), (float)_wall.thickness);
            beginUvPoints = GetPerPointVertexs(_wall, _beginPoint, vector2s, true);
            endUvPoints = GetPerPointVertexs(_wall, _endPoint, vector2s, false);
            // The lists are appended before trimming, so the returned list keeps any joint point
            // that the out lists lose below.
            points.AddRange(beginUvPoints);
            points.AddRange(endUvPoints);

            // A three-entry list holds, in order, the last-neighbour corner, the joint point and
            // the next-neighbour corner. Removing index 1 leaves just the two corners in the out
            // list.
            if (beginUvPoints.Count == 3)
            {
                beginUvPoints.RemoveAt(1);
            }
            if (endUvPoints.Count == 3)
            {
                endUvPoints.RemoveAt(1);
            }
        }
        return points;
    }

    public static List<Vector2> GetPerPointVertexs(RoomWallDto _wall, RoomPointDto _point, Vector2[] currentWall, bool islocation)
    {
        List<Vector2> points = new List<Vector2>();
        List<RoomWallDto> _beginWallList = null, _endWallList = null;
        // Collects every live wall at the joint, this wall included, and sorts them by angle so
        // the walls next to this one can be found.
        GetWallsByPoint(_point, out _beginWallList, out _endWallList);
        var sortedLst = GetOrderlyArrange(_point, _beginWallList, _endWallList);

        // With two or more walls at the joint, the corners come from neighbour intersections. With
        // only this wall, the else branch uses the wall's own corners.
        if (sortedLst.Count > 1)
        {
            for (int i = 0; i < sortedLst.Count; i++)
            {
                if (sortedLst[i].gUID == _wall.gUID)
                {
                    RoomWallDto _nextWall = null, _lastWall = null;
                    // Neighbours wrap around the sorted list. With walls [W0, W1, W2], W0 gets
                    // last = W2 and next = W1, and W2 gets last = W1 and next = W0.
                    if (i == 0)
                    {
                        _lastWall = sortedLst[sortedLst.Count - 1];
                        _nextWall = sortedLst[i + 1];
                    }
                    else if (i == sortedLst.Count - 1)
                    {
                        _lastWall = sortedLst[i - 1];
                        _nextWall = sortedLst[0];
                    }
                    else
                    {
                        _lastWall = sortedLst[i - 1];
                        _nextWall = sortedLst[i + 1];
                    }


                    if (_lastWall != null)
                    {
                        RoomPointDto _bPoint = null, _ePoint = null;
                        GetWallBeginAndEndPoint(_lastWall, out _bPoint, out _ePoint);

                        // This continue skips everything left for this index, including the joint
                        // point and the next-neighbour corner. Only corners already added remain.
                        if (_bPoint == null || _bPoint.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_ePoint == null || _ePoint.DeleteStatus == 1)
                        {
                            continue;
                        }

                        Vector2[] _lastWallVector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_bPoint.x, (float)_bPoint.y),
                            new Vector2((float)_ePoint.x, (float)_ePoint.y), (float)_lastWall.thickness);
                        Vector2 location = new Vector2();

                        // Which edges are intersected depends on two things: whether the neighbour
                        // starts or ends at the joint, and whether this is the wall's begin end
                        // (islocation). The current wall uses [0]-[1] at its begin and [2]-[3] at
                        // its end against the last neighbour.
                        if (_lastWall.BeginPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], _lastWallVector2s[2], _lastWallVector2s[3]);
                            }
                            else
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], _lastWallVector2s[2], _lastWallVector2s[3]);
                            }
                        }

                        if (_lastWall.EndPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], _lastWallVector2s[0], _lastWallVector2s[1]);
                            }
                            else
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], _lastWallVector2s[0], _lastWallVector2s[1]);
                            }
                        }

                        // A corner is kept only if neither coordinate is NaN or above 100000. Very
                        // negative values and infinities are caught by the final scan instead.
                        if (!(float.IsNaN(location.x) || float.IsNaN(location.y) || location.x > 100000 || location.y > 100000))
                        {
                            points.Add(location);
                        }
                    }

                    // With exactly two walls at the joint, last and next are the same wall, so the
                    // joint point is not added. With three or more walls it is added between the
                    // two corners.
                    if (_lastWall.gUID != _nextWall.gUID)
                    {
                        float x = (float)_point.x;
                        float y = (float)_point.y;

                        if (!(float.IsNaN(x) || float.IsNaN(y) || x > 100000 || y > 100000))
                        {
                            points.Add(new Vector2(x, y));
                        }
                    }

                    if (_nextWall != null)
                    {
                        RoomPointDto _bPoint = null, _ePoint = null;
                        GetWallBeginAndEndPoint(_nextWall, out _bPoint, out _ePoint);

                        if (_bPoint == null || _bPoint.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_ePoint == null || _ePoint.DeleteStatus == 1)
                        {
                            continue;
                        }

                        Vector2[] _nextWallVector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_bPoint.x, (float)_bPoint.y),
                              new Vector2((float)_ePoint.x, (float)_ePoint.y), (float)_nextWall.thickness);
                        Vector2 location = new Vector2();
                        // Against the next neighbour, the current wall uses the opposite edge from
                        // the one used for the last neighbour: [2]-[3] at its begin and [0]-[1] at
                        // its end.
                        if (_nextWall.BeginPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], _nextWallVector2s[0], _nextWallVector2s[1]);
                            }
                            else
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], _nextWallVector2s[0], _nextWallVector2s[1]);
                            }
                        }

                        if (_nextWall.EndPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], _nextWallVector2s[2], _nextWallVector2s[3]);
                            }
                            else
                            {
                                location = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], _nextWallVector2s[2], _nextWallVector2s[3]);
                            }
                        }
                        // A corner outside the range is dropped. This is the last step for the
                        // index, so continue only ends this iteration.
                        if (float.IsNaN(location.x) || float.IsNaN(location.y) || location.x > 100000 || location.y > 100000)
                        {
                            continue;
                        }

                        points.Add(location);

                    }
                }
            }
        }
        else
        {
            // A free end with no neighbours uses the wall's own corners: [0] then [3] at the
            // begin, [2] then [1] at the end. Nothing is added if either is NaN or above 100000.
            if (islocation)
            {
                if (float.IsNaN(currentWall[0].x) || float.IsNaN(currentWall[0].y) || float.IsNaN(currentWall[3].x) || float.IsNaN(currentWall[3].y) || currentWall[0].x > 100000 || currentWall[0].y > 100000 || currentWall[3].x > 100000 || currentWall[3].y > 100000)
                {

                }
                else
                {
                    points.Add(currentWall[0]);
                    points.Add(currentWall[3]);
                }
            }
            else
            {
                if (float.IsNaN(currentWall[1].x) || float.IsNaN(currentWall[1].y) || float.IsNaN(currentWall[2].x) || float.IsNaN(currentWall[2].y) || currentWall[1].x > 100000 || currentWall[1].y > 100000 || currentWall[2].x > 100000 || currentWall[2].y > 100000)
                {
                     
                }
                else {
                    points.Add(currentWall[2]);
                    points.Add(currentWall[1]);
                }
               
            }
        }
        // A final scan for NaN or infinity, for example a large negative value that passed the
        // upper bound checks. Any bad point discards all computed corners and falls back to the
        // wall's own corner pair.
        bool isNaN = false;
        for (int i = 0; i < points.Count; i++)
        {
            if (float.IsInfinity(points[i].x) || float.IsNaN(points[i].x) || float.IsInfinity(points[i].y) ||
           float.IsNaN(points[i].y))
            {
                isNaN = true;
                break;
            }
        }
        if (isNaN)
        {
            points.Clear();
            if (islocation)
            {
                if (float.IsNaN(currentWall[0].x) || float.IsNaN(currentWall[0].y) || float.IsNaN(currentWall[3].x) || float.IsNaN(currentWall[3].y) || currentWall[0].x > 100000 || currentWall[0].y > 100000 || currentWall[3].x > 100000 || currentWall[3].y > 100000)
                {

                }
                else
                {
                    points.Add(currentWall[0]);
                    points.Add(currentWall[3]);
                }
            }
            else
            {
                if (float.IsNaN(currentWall[1].x) || float.IsNaN(currentWall[1].y) || float.IsNaN(currentWall[2].x) || float.IsNaN(currentWall[2].y) || currentWall[1].x > 100000 || currentWall[1].y > 100000 || currentWall[2].x > 100000 || currentWall[2].y > 100000)
                {
                     
                }
                else {
                    points.Add(currentWall[2]);
                    points.Add(currentWall[1]);
                }
               
            }
        }
        return points;
    }
    /// <summary>
    /// 按照顺时针排序
    /// </summary>
    /// <param name="_beginWallList"></param>
    /// <param name="_endWallList"></param>
    /// <returns></returns>
    public static List<RoomWallDto> GetOrderlyArrange(RoomPointDto _point, List<RoomWallDto> _beginWallList, List<RoomWallDto> _endWallList)
    {
        // Begin-side walls come first, then end-side walls. Both lists come from GetWallsByPoint,
        // so they already exclude deleted walls.
        List<RoomWallDto> _list = new List<RoomWallDto>();
        _list.AddRange(_beginWallList);
        _list.AddRange(_endWallList);

        if (_point != null)
        {
            // An in-place bubble sort of adjacent pairs. Each wall's angle is taken from the joint
            // outward: walls that end at the joint have their direction reversed before
            // anglefromLine is called.
            for (int i = 0; i < _list.Count; i++)
            {
                for (int j = 0; j < _list.Count - i; j++)
                {
                    if ((j + 1) == _list.Count)
                    {
                        continue;
                    }

                    // Pairs whose right wall is deleted, or where either wall has a missing
                    // endpoint, are left unswapped in that pass.
                    if(_list[j + 1].DeleteStatus == 1)
                    {
                        continue;
                    }

                    RoomWallDto oneWall = _list[j + 1];
                    RoomWallDto twoWall = _list[j];

                    if (oneWall == null || twoWall == null)
                    {
                        continue;
                    }

                    RoomPointDto oneBeginPoint = null, oneEndPoint = null;
                    GetWallBeginAndEndPoint(oneWall, out oneBeginPoint, out oneEndPoint);

                    if (oneBeginPoint == null || oneEndPoint == null)
                    {
                        continue;
                    }

                    float oneAngle = 0;
                    if (oneWall.BeginPointGUID == _point.gUID)
                    {
                        oneAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)oneBeginPoint.x, (float)oneBeginPoint.y), new Vector2((float)oneEndPoint.x, (float)oneEndPoint.y));
                    }
                    else if (oneWall.EndPointGUID == _point.gUID)
                    {
                        oneAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)oneEndPoint.x, (float)oneEndPoint.y), new Vector2((float)oneBeginPoint.x, (float)oneBeginPoint.y));
                    }

                    RoomPointDto twoBeginPoint = null, twoEndPoint = null;
                    GetWallBeginAndEndPoint(twoWall, out twoBeginPoint, out twoEndPoint);

                    if (twoBeginPoint != null && twoEndPoint != null)
                    {
                        float twoAngle = 0;

                        if (twoWall.BeginPointGUID == _point.gUID)
                        {
                            twoAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)twoBeginPoint.x, (float)twoBeginPoint.y), new Vector2((float)twoEndPoint.x, (float)twoEndPoint.y));
                        }
                        else if (twoWall.EndPointGUID == _point.gUID)
                        {
                            twoAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)twoEndPoint.x, (float)twoEndPoint.y), new Vector2((float)twoBeginPoint.x, (float)twoBeginPoint.y));
                        }

                        // Swaps when the left angle is smaller, so the list ends in descending
                        // angle order. For example, adjacent angles [30, 90] become [90, 30].
                        if (twoAngle < oneAngle)
                        {
                            RoomWallDto temp = _list[j];
                            _list[j] = _list[j + 1];
                            _list[j + 1] = temp;
                        }
                    }
                }
            }
        }
        return _list;
    }

    public static string GetLoactionInRoomInside(Vector2 vec)
    {
        // Returns null when no room matches, unlike GetPointWhetherTheCurrentRoom, which returns
        // string.Empty.
        string roomGUID = null;

        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room.DeleteStatus == 1)
            {
                continue;
            }

            // The first non-deleted room for which TriangleInPolygonOuterOther returns false on
            // its wall list is taken as the room that contains vec.
            if (!TriangleInPolygonOuterOther(room.WallGUIDList, vec))
            {
                roomGUID = room.gUID;
                break;
            }
        }

        return roomGUID;
    }

}
