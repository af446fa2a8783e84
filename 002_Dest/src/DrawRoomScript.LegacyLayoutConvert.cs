/*
 * Converts the rooms in ShareMethods.currentProgramData into rooms drawn by the drawing engine
 * held by AccurateDrawCreateGObj.current, then rewrites the old point, wall and room records so
 * they refer to the engine's new objects. It first snapshots the live points and walls. For each
 * eligible room it insets the outline, gathers the old walls in the same order the new room will
 * be drawn, and draws the room point by point. Each new wall then gets a record cloned from its
 * paired old wall, carrying surface data, openings and attached items across. After all rooms, the
 * engine state is serialized with old room GUIDs restored, the snapshot GUIDs are purged from the
 * lists, and the data is marked as version 2.
 */
using UnityEngine;

using System.Collections.Generic;


using Dest.Math;

using System;

using BrareNia;
using BrareNia.ActionResults;

using System.Security.Cryptography;



public partial class DrawRoomScript : MonoBehaviour
{
/// <summary>
/// 转换旧版本的房屋数据，按照房间将相关的生成我们新的RoomLayout数据
/// </summary>
    private void transformationOldHouseLayoutToGaiaHouseLayout()
    {   
        //房间绘制处理
        bool isFirstCreateNewRoom = true;
        //保存的所有的旧点GUID的Clone集合
        List<RoomPointDto> oldRoomPointCloneList = new List<RoomPointDto>();
        
        //循环有用的点添加到克隆集合
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            // Null entries and points flagged DeleteStatus 1 are left out of the snapshot; every
            // other point is cloned, whatever its other status values.
            if(point == null || point.DeleteStatus == 1)
            {
                continue;
            }
            // Cloning fixes the set of old GUIDs before the room loop appends new records, so the
            // final purge by these gUIDs never touches points created during conversion.
            oldRoomPointCloneList.Add(point.Clone());
        }

        //保存的所有的旧墙GUID的Clone集合
        List<RoomWallDto> oldRoomWallCloneList = new List<RoomWallDto>();
        //循环有用的墙添加到克隆集合
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if(wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            // Walls follow the same snapshot rule; any old wall not removed during its room's
            // conversion is still purged by these gUIDs at the end.
            oldRoomWallCloneList.Add(wall.Clone());
        }

        //旧有的RoomGUID对应新的gaiaRoomGUID集合
        Dictionary<string, string> oldRoomGUID_gaiaRoomGUID_Dic = new Dictionary<string, string>();
        //循环每个房间
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            // Null or deleted rooms get no new geometry and no entry in the GUID mapping.
            if(room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            //只计算甲户型的b端数据
            if (ShareMethods.currentProgramData.CurUsePort == 1)
            {//乙户型
                // When CurUsePort is 1, only the one room whose gUID equals CPortRoomGUID is
                // converted and every other room is skipped.
                if (room.gUID != ShareMethods.currentProgramData.CPortRoomGUID)
                {
                    continue;
                }
            }
            //房间必须有墙
            if (room.WallGUIDList != null && room.WallGUIDList.Count > 0)
            {
                //内缩墙的顶点列
                List<string> oldPointGUIDList = new List<string>();
                //当前房间墙体的点
                List<Vector2> currentRoomAllPointList = new List<Vector2>();
                //循环房间绑定的点
                foreach (string pointGUID in room.PointGUIDList)
                {
                    // Points are looked up in the live list, and any that are missing or not
                    // DeleteStatus 0 are dropped, so the coordinate list and the GUID list stay
                    // the same length and index-aligned.
                    RoomPointDto roomPointDto = ShareMethods.GetPointDataByGUID(pointGUID);
                    if(roomPointDto != null && roomPointDto.DeleteStatus == 0)
                    {
                        Vector2 v2 = new Vector2((float)roomPointDto.x, (float)roomPointDto.y);
                        currentRoomAllPointList.Add(v2);
                        oldPointGUIDList.Add(pointGUID);
                    }
                }
                
                //获取内缩墙的房间顶点（墙体内表面）
                Polygon2 outPoly = null;
                // The rest of the method treats interior vertex j as the inset of old point j:
                // wall entry i is paired with engine wall i, and interior edges j to j+1 are
                // compared against old wall ends.
                List<Vector2> currentRoomInteriorAllPointList = GetInteriorWallPointByRoomAndPoint(currentRoomAllPointList, out outPoly);

                //检查该房间数据是否合法
                if (currentRoomInteriorAllPointList.Count >= 3)
                {
                    // This one orientation flag picks both the order the old walls are gathered in
                    // and the order the new room is drawn, which keeps the two sequences aligned.
                    bool clockwise = shareMathD.JudgeClockwise(currentRoomInteriorAllPointList);

                    #region 寻找当前房间墙体的顺序列表（按照逆时针，或者顺时针）
                    //当前房间按逆时针墙体的顺序列表
                    List<RoomWallDto> currentRoomAllWallListByCounterClockwise = new List<RoomWallDto>();
                    if (clockwise)
                    {
                        // Clockwise case: entry i is the wall joining old point i to old point
                        // i+1, and the last point wraps to index 0. With four points P0..P3 the
                        // entries are P0-P1, P1-P2, P2-P3, P3-P0.
                        for (int i = 0; i < oldPointGUIDList.Count; i++)
                        {
                            string pointA = oldPointGUIDList[i];

                            string pointB = null;
                            // The wrap test uses currentRoomAllPointList.Count, which equals
                            // oldPointGUIDList.Count because both lists were filled in the same
                            // step.
                            if (i == 0)
                            {
                                pointB = oldPointGUIDList[i + 1];
                            }
                            else if (i == currentRoomAllPointList.Count - 1)
                            {
                                pointB = oldPointGUIDList[0];
                            }
                            else
                            {
                                pointB = oldPointGUIDList[i + 1];
                            }


                            // The old points are still in the live list here because they are only
                            // purged after every room has been converted.
                            RoomPointDto roomPointDto_A = ShareMethods.GetPointDataByGUID(pointA);
                            RoomPointDto roomPointDto_B = ShareMethods.GetPointDataByGUID(pointB);
                            RoomWallDto wallAB = null;
                            //根据点获取两点所在的墙
                            ShareMethods.GetWallBeginAndEndPointByWall(out wallAB, roomPointDto_A, roomPointDto_B);

                            // The lookup result is added without a check, so the list keeps
                            // exactly one entry per point and index i stays aligned with the
                            // drawing order.
                            currentRoomAllWallListByCounterClockwise.Add(wallAB);
                        }
                    }
                    else
                    {
                        // Other orientation: the points are walked backwards, so four points give
                        // P3-P2, P2-P1, P1-P0, P0-P3, matching the reversed drawing order used
                        // below.
                        for (int i = oldPointGUIDList.Count - 1; i >= 0; i--)
                        {
                            string pointA = oldPointGUIDList[i];

                            string pointB = null;
                            if (i == 0)
                            {
                                // At index 0 the edge wraps to the last point, closing the loop.
                                pointB = oldPointGUIDList[oldPointGUIDList.Count - 1];
                            }
                            else
                            {
                                pointB = oldPointGUIDList[i - 1];
                            }


                            RoomPointDto roomPointDto_A = ShareMethods.GetPointDataByGUID(pointA);
                            RoomPointDto roomPointDto_B = ShareMethods.GetPointDataByGUID(pointB);
                            RoomWallDto wallAB = null;
                            //根据点获取两点所在的墙
                            ShareMethods.GetWallBeginAndEndPointByWall(out wallAB, roomPointDto_A, roomPointDto_B);

                            currentRoomAllWallListByCounterClockwise.Add(wallAB);
                        }
                    }


                    #endregion






                    #region 取两点建立房间
                    if (clockwise)
                    {//顺时针的处理
                        // Clockwise drawing starts with interior vertices 0 and 1, so engine wall
                        // 0 lines up with wall entry 0 (P0-P1).
                        Vector2 point1 = currentRoomInteriorAllPointList[0];
                        Vector2 point2 = currentRoomInteriorAllPointList[1];
                        List<Vector3> otherWallPointList = new List<Vector3>();
                        otherWallPointList.Add(new Vector3(-1000000, -1000000, -1000000));

                        Vector3 firstPointV3 = new Vector3(point1.x, 0, point1.y);
                        Vector3 secondPointV3 = new Vector3(point2.x, 0, point2.y);

                        //第一次并且历史没有创建建房间的已经需要进行原始绘制
                        if (isFirstCreateNewRoom)
                        {
                            // The flag is cleared before the call, so if Start fails for the first
                            // room the next room goes through TransformationCreateNewRoom.
                            isFirstCreateNewRoom = false;

                            // Only the first converted room uses Start. A failed call skips the
                            // room, which then gets no mapping and no new walls, while its old
                            // walls are still purged at the end through the snapshot.
                            StartDrawingResult result = AccurateDrawCreateGObj.current.drawingEnginee.Start(firstPointV3, secondPointV3, otherWallPointList);
                            if (!result.IsSuccess)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.TransformationCreateNewRoom(firstPointV3, secondPointV3, otherWallPointList);
                            if (!result.IsSuccess)
                            {
                                continue;
                            }
                        }

                        // The room is taken from getCurRoom right after creation, and every add
                        // and close call below is made on it.
                        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();

                        //剩余点集绘制
                        for (int i = 2; i < currentRoomInteriorAllPointList.Count; i++)
                        {
                            // Vertices 2 through n-2 are appended and the last one closes the
                            // room. With four interior vertices: start 0-1, add 2, close with 3.
                            Vector3 newPointV3 = new Vector3(currentRoomInteriorAllPointList[i].x, 0, currentRoomInteriorAllPointList[i].y);
                            if (i == currentRoomInteriorAllPointList.Count - 1)
                            {//最后一个点关闭房间
                                CommonActionResult clostRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.CloseRoom(gaiaRoom, gaiaRoom.GetLastPoint(), newPointV3);
                                if (!clostRoomResult.IsSuccess)
                                {
                                }
                            }
                            else
                            {//中间点直接添加
                                AddPointToLineActionResult addPointtoLineResult = AccurateDrawCreateGObj.current.drawingEnginee.TransformationAddPointToRoom(gaiaRoom, gaiaRoom.GetLastPoint(), newPointV3);
                                if (!addPointtoLineResult.IsSuccess)
                                {
                                }
                            }
                        }

                        // The room's old point GUIDs are replaced by the engine's point GUIDs, and
                        // one new point record is appended per engine point. Engine X maps to
                        // record x and engine Z to record y, the reverse of the (x, 0, y) vectors
                        // used for drawing.
                        List<GaiaPoint> points = gaiaRoom.GetPoints();
                        //房间添加点
                        room.PointGUIDList.Clear();
                        //更新新的点guid数据到旧数据
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint point = points[i];
                            room.PointGUIDList.Add(point.GUID);

                            RoomPointDto pointDto = new RoomPointDto();
                            pointDto.gUID = point.GUID;
                            ShareMethods.currentProgramData.PointList.Add(pointDto);

                            pointDto.x = point.X;
                            pointDto.y = point.Z;
                        }
                        //墙清除
                        room.WallGUIDList.Clear();
                        // Engine wall i is paired with wall entry i by index. The engine's walls
                        // must therefore come in drawing order, and if there are more of them than
                        // entries, the list indexer throws ArgumentOutOfRangeException.
                        List<GaiaWall> walls = gaiaRoom.GetWalls();
                        for (int i = 0; i < walls.Count; i++)
                        {//为每个新墙设置旧数据
                            GaiaWall gaiaWall = walls[i];

                            room.WallGUIDList.Add(gaiaWall.GUID);
                            //对应原始的旧墙数据
                            RoomWallDto oldRoomWall = currentRoomAllWallListByCounterClockwise[i];
                            // The clone keeps the old wall's gUID and point GUIDs until the end of
                            // this iteration, because the product and custom-image matching below
                            // compares against the old gUID.
                            RoomWallDto newRoomWall = oldRoomWall.Clone();

                            //计算该墙的点
                            RoomPointDto wallPointAp = null;
                            RoomPointDto wallPointBp = null;

                            // The begin and end points are resolved from the clone's old point
                            // GUIDs, which still exist in the live list at this stage.
                            ShareMethods.GetWallBeginAndEndPoint(newRoomWall, out wallPointAp, out wallPointBp);

                            Vector2 v2_p_1 = new Vector2((float)wallPointAp.x, (float)wallPointAp.y);
                            Vector2 v2_p_2 = new Vector2((float)wallPointBp.x, (float)wallPointBp.y);

                            // ischange decides whether the old A side stays the new wall's A side.
                            // It starts true, so a wall whose begin point is not within 10 units
                            // of any interior vertex keeps its A side.
                            bool ischange = true;

                            for (int j = 0; j < currentRoomInteriorAllPointList.Count; j++)
                            {
                                Vector2 itemPoint = currentRoomInteriorAllPointList[j];
                                // The loop finds the first interior vertex within 10 units of the
                                // old begin point, then tests whether the following vertex lies
                                // within 10 units of the old end point. Example: begin (0,0), end
                                // (300,0), vertices (5,5) then (295,5): both gaps are about 7.07,
                                // so the wall runs with the drawing direction.
                                if (Vector2.Distance(itemPoint, v2_p_1) < 10f)
                                {

                                    Vector2 tempP = Vector2.zero;
                                    // The next vertex after the last one wraps to index 0, so the
                                    // closing edge is tested too.
                                    if (j == currentRoomInteriorAllPointList.Count - 1)
                                    {
                                        tempP = currentRoomInteriorAllPointList[0];
                                    }
                                    else
                                    {
                                        tempP = currentRoomInteriorAllPointList[j + 1];
                                    }

                                    // In the clockwise branch a matching next vertex keeps
                                    // ischange true. Otherwise it becomes false and the B-side
                                    // data is moved onto the A side.
                                    if (Vector2.Distance(tempP, v2_p_2) < 10f)
                                    {
                                        ischange = true;
                                    }
                                    else
                                    {
                                        ischange = false;
                                    }
                                    break;
                                }
                            }

                            //ischange = true;如果一个是a面向内，则始终a做新墙的A面，b做B面
                            if (ischange)
                            {//AB顺序
                                // AB order: only the A-side fields are written, and the B-side
                                // fields stay as cloned. WallMeshATex is copied through its Clone
                                // method, while the other fields are assigned directly.
                                newRoomWall.WallmeshAArea = oldRoomWall.WallmeshAArea;
                                newRoomWall.WallmeshAcolor = oldRoomWall.WallmeshAcolor;

                                newRoomWall.WallMeshADingXianArea = oldRoomWall.WallMeshADingXianArea;
                                newRoomWall.WallMeshADingXianHeight = oldRoomWall.WallMeshADingXianHeight;
                                newRoomWall.WallMeshADingXianID = oldRoomWall.WallMeshADingXianID;
                                newRoomWall.WallMeshATex = oldRoomWall.WallMeshATex.Clone();
                                newRoomWall.WallmeshATextureID = oldRoomWall.WallmeshATextureID;
                                newRoomWall.WallMeshATiJiaoXianArea = oldRoomWall.WallMeshATiJiaoXianArea;
                                newRoomWall.WallMeshATiJiaoXianHeight = oldRoomWall.WallMeshATiJiaoXianHeight;
                                newRoomWall.WallMeshATiJiaoXianID = oldRoomWall.WallMeshATiJiaoXianID;
                            }
                            else
                            {//BA顺序

                                // BA order: each old B-side value goes into the matching A-side
                                // field, while the new wall's B-side fields still hold the old B
                                // values from the clone.
                                newRoomWall.WallmeshAArea = oldRoomWall.WallmeshBArea;
                                newRoomWall.WallmeshAcolor = oldRoomWall.WallmeshBcolor;

                                newRoomWall.WallMeshADingXianArea = oldRoomWall.WallMeshBDingXianArea;
                                newRoomWall.WallMeshADingXianHeight = oldRoomWall.WallMeshBDingXianHeight;
                                newRoomWall.WallMeshADingXianID = oldRoomWall.WallMeshBDingXianID;
                                newRoomWall.WallMeshATex = oldRoomWall.WallMeshBTex.Clone();
                                newRoomWall.WallmeshATextureID = oldRoomWall.WallmeshBTextureID;
                                newRoomWall.WallMeshATiJiaoXianArea = oldRoomWall.WallMeshBTiJiaoXianArea;
                                newRoomWall.WallMeshATiJiaoXianHeight = oldRoomWall.WallMeshBTiJiaoXianHeight;
                                newRoomWall.WallMeshATiJiaoXianID = oldRoomWall.WallMeshBTiJiaoXianID;

                            }

                            //更换户型图中的墙面guid就自动处理了
                            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                // Products still carry the old wall gUID here, since
                                // newRoomWall.gUID changes only at the end of the iteration. The
                                // coordinate is read as an x_y string such as 120.5_300. The
                                // product moves only if GetLoactionInRoomInside places that point
                                // in this room, so on a shared wall, products of the other room
                                // keep the old GUID.
                                if (item.wallGUID != null && item.wallGUID == newRoomWall.gUID)
                                {//该产品使用该墙体，需要纠正墙体的名称
                                    string[] locs = item.coordinate.Split('_');
                                    float x = float.Parse(locs[0]);
                                    float y = float.Parse(locs[1]);

                                    Vector2 curpoint = new Vector2(x, y);
                                    string curroomGuid = ShareMethods.GetLoactionInRoomInside(curpoint);

                                    if (curroomGuid == room.gUID)
                                    {
                                        item.wallGUID = gaiaWall.GUID;
                                    }
                                }
                            }

                            //门窗洞口处理
                            foreach (RoomWallDoorDto item in newRoomWall.WallDoorList)
                            {
                                // Openings are moved to the new wall and their FlipStatus is reset
                                // to 00.
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";

                                // When the side order flips, the offset is measured from the other
                                // end. MoveTowards walks distanceFromStart from the end point
                                // toward the begin point, and the distance back to the begin point
                                // is stored. On a 400-long wall an offset of 100 becomes 300; an
                                // offset longer than the wall stops at the begin point and gives
                                // 0.
                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }
                            }
                            // Windows get the same move, flip reset and offset mirroring as doors.
                            foreach (RoomWallWindowDto item in newRoomWall.WallWindowList)
                            {
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";

                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }
                            }
                            // Holes follow the same rule as doors and windows.
                            foreach (RoomWallHoleDto item in newRoomWall.WallHoleList)
                            {
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";

                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }
                            }

                            //腰线处理
                            if (newRoomWall.YaoXianList != null && newRoomWall.YaoXianList.Count > 0)
                            {//a面和ischange=true，就处理自己
                                //b面ischange=true，就要自己由b面，转变为a面
                                //b面ischange=fasle，就要自己由a面，转变为b面
                                foreach (YaoXianDto item in newRoomWall.YaoXianList)
                                {
                                    // The side is read from the lowercased mesh name. When the
                                    // order is unchanged, an A-side entry only gets the new GUID;
                                    // when it flips, a B-side entry is renamed A and moved. Any
                                    // other combination keeps its old WallGUID and name.
                                    if (item.WallMeshName.ToLower().Contains("a") && ischange == true)
                                    {
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                    else if (item.WallMeshName.ToLower().Contains("b") && ischange == false)
                                    {
                                        item.WallMeshName = "A";
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                }
                            }

                            //定制面处理
                            foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                            {
                                // Custom images are matched by a substring test on WallGUID rather
                                // than by equality, then moved with the same side rules as the
                                // YaoXian entries.
                                if (item.WallGUID.Contains(newRoomWall.gUID))
                                {//这个定制模型的墙体就是这个
                                    //a面和ischange=true，就处理自己
                                    //b面ischange=true，就要自己由b面，转变为a面
                                    //b面ischange=fasle，就要自己由a面，转变为b面
                                    if (item.WallMeshName.ToLower().Contains("a") && ischange == true)
                                    {
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                    else if (item.WallMeshName.ToLower().Contains("b") && ischange == false)
                                    {
                                        item.WallMeshName = "A";
                                        item.WallGUID = gaiaWall.GUID;
                                    }

                                }

                            }


                            //最后执行
                            newRoomWall.gUID = gaiaWall.GUID;

                            // The GUID and endpoint switch comes last because every matching step
                            // above needs the old wall gUID. The record is then bound to the
                            // engine wall and its two points and appended to the live wall list.
                            newRoomWall.BeginPointGUID = gaiaWall.StartingPoint.GUID;
                            newRoomWall.EndPointGUID = gaiaWall.EndingPoint.GUID;

                            ShareMethods.currentProgramData.WallList.Add(newRoomWall);
                        }

                        // Dictionary.Add throws if the same old room GUID is mapped twice. The
                        // mapping is used after all rooms are drawn to put the old room GUIDs back
                        // into the serialized engine data.
                        oldRoomGUID_gaiaRoomGUID_Dic.Add(room.gUID, gaiaRoom.GUID);
                    }
                    else
                    {
                        // Non-clockwise drawing starts at the last interior vertex, moves to the
                        // one before, and then walks down to index 0. With four vertices: start
                        // 3-2, add 1, close with 0, matching wall entries P3-P2, P2-P1, P1-P0,
                        // P0-P3.
                        Vector2 point1 = currentRoomInteriorAllPointList[currentRoomInteriorAllPointList.Count - 1];
                        Vector2 point2 = currentRoomInteriorAllPointList[currentRoomInteriorAllPointList.Count - 2];
                        List<Vector3> otherWallPointList = new List<Vector3>();
                        otherWallPointList.Add(new Vector3(-1000000, -1000000, -1000000));

                        Vector3 firstPointV3 = new Vector3(point1.x, 0, point1.y);
                        Vector3 secondPointV3 = new Vector3(point2.x, 0, point2.y);

                        //第一次并且历史没有创建建房间的已经需要进行原始绘制
                        if (isFirstCreateNewRoom)
                        {
                            isFirstCreateNewRoom = false;

                            // The first-room rule is the same as in the clockwise branch: Start
                            // once, TransformationCreateNewRoom afterwards, and a failed call
                            // skips the room.
                            StartDrawingResult result = AccurateDrawCreateGObj.current.drawingEnginee.Start(firstPointV3, secondPointV3, otherWallPointList);
                            if (!result.IsSuccess)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.TransformationCreateNewRoom(firstPointV3, secondPointV3, otherWallPointList);
                            if (!result.IsSuccess)
                            {
                                continue;
                            }
                        }

                        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();

                        //剩余点集绘制
                        for (int i = currentRoomInteriorAllPointList.Count - 3; i >= 0; i--)
                        {
                            // The loop runs from index n-3 down to 1 adding points, and index 0
                            // closes the room. With three vertices the loop only performs the
                            // close.
                            Vector3 newPointV3 = new Vector3(currentRoomInteriorAllPointList[i].x, 0, currentRoomInteriorAllPointList[i].y);
                            if (i == 0)
                            {//最后一个点关闭房间
                                CommonActionResult clostRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.CloseRoom(gaiaRoom, gaiaRoom.GetLastPoint(), newPointV3);
                                if (!clostRoomResult.IsSuccess)
                                {
                                }
                            }
                            else
                            {//中间点直接添加
                                AddPointToLineActionResult addPointtoLineResult = AccurateDrawCreateGObj.current.drawingEnginee.TransformationAddPointToRoom(gaiaRoom, gaiaRoom.GetLastPoint(), newPointV3);
                                if (!addPointtoLineResult.IsSuccess)
                                {
                                }
                            }
                        }

                        // Point records are rebuilt exactly as in the clockwise branch.
                        List<GaiaPoint> points = gaiaRoom.GetPoints();
                        //房间添加点
                        room.PointGUIDList.Clear();
                        //更新新的点guid数据到旧数据
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint point = points[i];
                            room.PointGUIDList.Add(point.GUID);

                            RoomPointDto pointDto = new RoomPointDto();
                            pointDto.gUID = point.GUID;
                            ShareMethods.currentProgramData.PointList.Add(pointDto);

                            pointDto.x = point.X;
                            pointDto.y = point.Z;
                        }
                        //墙清除
                        room.WallGUIDList.Clear();
                        List<GaiaWall> walls = gaiaRoom.GetWalls();
                        for (int i = 0; i < walls.Count; i++)
                        {//为每个新墙设置旧数据
                            GaiaWall gaiaWall = walls[i];

                            room.WallGUIDList.Add(gaiaWall.GUID);
                            //对应原始的旧墙数据
                            RoomWallDto oldRoomWall = currentRoomAllWallListByCounterClockwise[i];
                            RoomWallDto newRoomWall = oldRoomWall.Clone();

                            //计算该墙的点
                            RoomPointDto wallPointAp = null;
                            RoomPointDto wallPointBp = null;

                            ShareMethods.GetWallBeginAndEndPoint(newRoomWall, out wallPointAp, out wallPointBp);

                            Vector2 v2_p_1 = new Vector2((float)wallPointAp.x, (float)wallPointAp.y);
                            Vector2 v2_p_2 = new Vector2((float)wallPointBp.x, (float)wallPointBp.y);

                            // ischange starts true here as well, so a wall with no interior vertex
                            // near its begin point keeps its A side.
                            bool ischange = true;

                            for (int j = 0; j < currentRoomInteriorAllPointList.Count; j++)
                            {
                                Vector2 itemPoint = currentRoomInteriorAllPointList[j];
                                if (Vector2.Distance(itemPoint, v2_p_1) < 10f)
                                {

                                    Vector2 tempP = Vector2.zero;
                                    if (j == currentRoomInteriorAllPointList.Count - 1)
                                    {
                                        tempP = currentRoomInteriorAllPointList[0];
                                    }
                                    else
                                    {
                                        tempP = currentRoomInteriorAllPointList[j + 1];
                                    }

                                    // This test is the inverse of the clockwise one. Drawing runs
                                    // in decreasing index order here, so an old wall running from
                                    // vertex j to vertex j+1 runs against the drawing direction
                                    // and gets ischange false. Example: begin near vertex 1 and
                                    // end near vertex 2 gives BA order.
                                    if (Vector2.Distance(tempP, v2_p_2) < 10f)
                                    {
                                        ischange = false;
                                    }
                                    else
                                    {
                                        ischange = true;
                                    }
                                    break;
                                }
                            }

                            //ischange = false;如果一个是a面向内，则始终a做新墙的A面，b做B面
                            if (ischange)
                            {//AB顺序
                                // The field copying and every step below match the clockwise
                                // branch; only the way ischange is derived differs.
                                newRoomWall.WallmeshAArea = oldRoomWall.WallmeshAArea;
                                newRoomWall.WallmeshAcolor = oldRoomWall.WallmeshAcolor;

                                newRoomWall.WallMeshADingXianArea = oldRoomWall.WallMeshADingXianArea;
                                newRoomWall.WallMeshADingXianHeight = oldRoomWall.WallMeshADingXianHeight;
                                newRoomWall.WallMeshADingXianID = oldRoomWall.WallMeshADingXianID;
                                newRoomWall.WallMeshATex = oldRoomWall.WallMeshATex.Clone();
                                newRoomWall.WallmeshATextureID = oldRoomWall.WallmeshATextureID;
                                newRoomWall.WallMeshATiJiaoXianArea = oldRoomWall.WallMeshATiJiaoXianArea;
                                newRoomWall.WallMeshATiJiaoXianHeight = oldRoomWall.WallMeshATiJiaoXianHeight;
                                newRoomWall.WallMeshATiJiaoXianID = oldRoomWall.WallMeshATiJiaoXianID;
                            }
                            else
                            {//BA顺序

                                newRoomWall.WallmeshAArea = oldRoomWall.WallmeshBArea;
                                newRoomWall.WallmeshAcolor = oldRoomWall.WallmeshBcolor;

                                newRoomWall.WallMeshADingXianArea = oldRoomWall.WallMeshBDingXianArea;
                                newRoomWall.WallMeshADingXianHeight = oldRoomWall.WallMeshBDingXianHeight;
                                newRoomWall.WallMeshADingXianID = oldRoomWall.WallMeshBDingXianID;
                                newRoomWall.WallMeshATex = oldRoomWall.WallMeshBTex.Clone();
                                newRoomWall.WallmeshATextureID = oldRoomWall.WallmeshBTextureID;
                                newRoomWall.WallMeshATiJiaoXianArea = oldRoomWall.WallMeshBTiJiaoXianArea;
                                newRoomWall.WallMeshATiJiaoXianHeight = oldRoomWall.WallMeshBTiJiaoXianHeight;
                                newRoomWall.WallMeshATiJiaoXianID = oldRoomWall.WallMeshBTiJiaoXianID;

                            }

                            //更换户型图中的墙面guid就自动处理了
                            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                // Products are moved the same way as above, matched on the old
                                // gUID the clone still holds.
                                if (item.wallGUID != null && item.wallGUID == newRoomWall.gUID)
                                {//该产品使用该墙体，需要纠正墙体的名称
                                    string[] locs = item.coordinate.Split('_');
                                    float x = float.Parse(locs[0]);
                                    float y = float.Parse(locs[1]);

                                    Vector2 curpoint = new Vector2(x, y);
                                    string curroomGuid = ShareMethods.GetLoactionInRoomInside(curpoint);

                                    if (curroomGuid == room.gUID)
                                    {
                                        item.wallGUID = gaiaWall.GUID;
                                    }
                                }
                            }

                            //门窗洞口处理
                            foreach (RoomWallDoorDto item in newRoomWall.WallDoorList)
                            {
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";
                                // BA offsets are mirrored along the old wall exactly as in the
                                // clockwise branch.
                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }

                            }
                            foreach (RoomWallWindowDto item in newRoomWall.WallWindowList)
                            {
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";

                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }
                            }
                            foreach (RoomWallHoleDto item in newRoomWall.WallHoleList)
                            {
                                item.wallGUID = gaiaWall.GUID;
                                item.FlipStatus = "00";
                                if (ischange == false)
                                {//BA顺序
                                    Vector2 newPoint = Vector2.MoveTowards(v2_p_2, v2_p_1, (float)item.distanceFromStart);
                                    item.distanceFromStart = Vector2.Distance(v2_p_1, newPoint);
                                }
                            }

                            //腰线处理
                            if (newRoomWall.YaoXianList != null && newRoomWall.YaoXianList.Count > 0)
                            {//a面和ischange=true，就处理自己
                                //b面ischange=true，就要自己由b面，转变为a面
                                //b面ischange=fasle，就要自己由a面，转变为b面
                                foreach (YaoXianDto item in newRoomWall.YaoXianList)
                                {
                                    // Same side rules for YaoXian entries as in the clockwise
                                    // branch.
                                    if (item.WallMeshName.ToLower().Contains("a") && ischange == true)
                                    {
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                    else if (item.WallMeshName.ToLower().Contains("b") && ischange == false)
                                    {
                                        item.WallMeshName = "A";
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                }
                            }

                            //定制面处理
                            foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                            {
                                // Custom images again use the substring test and the same side
                                // rules.
                                if (item.WallGUID.Contains(newRoomWall.gUID))
                                {//这个定制模型的墙体就是这个
                                    //a面和ischange=true，就处理自己
                                    //b面ischange=true，就要自己由b面，转变为a面
                                    //b面ischange=fasle，就要自己由a面，转变为b面
                                    if (item.WallMeshName.ToLower().Contains("a") && ischange == true)
                                    {
                                        item.WallGUID = gaiaWall.GUID;
                                    }
                                    else if (item.WallMeshName.ToLower().Contains("b") && ischange == false)
                                    {
                                        item.WallMeshName = "A";
                                        item.WallGUID = gaiaWall.GUID;
                                    }

                                }

                            }

                            //最后执行 首先修改新墙体的数据
                            newRoomWall.gUID = gaiaWall.GUID;

                            // The old GUID stays on the clone until here so the matching above
                            // works; then the record is bound to the engine wall and its endpoints
                            // and appended.
                            newRoomWall.BeginPointGUID = gaiaWall.StartingPoint.GUID;
                            newRoomWall.EndPointGUID = gaiaWall.EndingPoint.GUID;

                            ShareMethods.currentProgramData.WallList.Add(newRoomWall);
                        }


                        //修改guid
                        oldRoomGUID_gaiaRoomGUID_Dic.Add(room.gUID, gaiaRoom.GUID);
                    }
                    //删除当前房间相关的墙体信息重复
                    foreach (RoomWallDto wall in currentRoomAllWallListByCounterClockwise)
                    {
                        // The old wall instances gathered for this room are removed by reference,
                        // not by GUID. Any old wall left over is caught by the snapshot purge
                        // after the loop.
                        if (ShareMethods.currentProgramData.WallList.Contains(wall))
                        {
                            ShareMethods.currentProgramData.WallList.Remove(wall);
                        }
                    }
                    #endregion

                }
                else
                {
                    // Rooms whose interior outline has fewer than three vertices are skipped with
                    // no drawing and no mapping.
                    continue;
                }
            }
            else
            {
                // Rooms without walls are skipped too, and their point GUID lists are left
                // unchanged.
                continue;
            }
        }

        //获取到绘制的覆写数据
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();

        //guid对应写入
        foreach (string oldRoomGuid in oldRoomGUID_gaiaRoomGUID_Dic.Keys)
        {
            // The engine state is serialized once after all rooms are drawn, and each new room
            // GUID in that text is replaced by its old room GUID so saved rooms keep their
            // original identifiers. Replace is plain text substitution, so every occurrence of the
            // string changes.
            string gaiaRoomGuid = oldRoomGUID_gaiaRoomGUID_Dic[oldRoomGuid];
            ShareMethods.currentProgramData.GaiaHouseSolutionDataString = ShareMethods.currentProgramData.GaiaHouseSolutionDataString.Replace(gaiaRoomGuid, oldRoomGuid);
        }
        //清除之前历史数据
        //循环点集删除
        
        foreach (RoomPointDto p in oldRoomPointCloneList)
        {
            // Old points are purged by the gUIDs captured in the snapshot; RemoveAll drops every
            // entry with a matching gUID, duplicates included.
            ShareMethods.currentProgramData.PointList.RemoveAll(item => item.gUID == p.gUID);
        }
        // Old walls are purged the same way. After that, ResetAccurateSettings is called and
        // ProviderVersion is set to 2 to mark the data as converted.
        foreach (RoomWallDto w in oldRoomWallCloneList)
        {
            ShareMethods.currentProgramData.WallList.RemoveAll(item => item.gUID == w.gUID);
        }

        //让精细化绘制重新加载我们的数据
        AccurateDrawCreateGObj.current.ResetAccurateSettings();

        //更改数据结构标记为新的

        ShareMethods.currentProgramData.ProviderVersion = 2;
    }

    /// <summary>
    /// Appends one record pairing an original GUID with the engine's GUID to transformationGUIDs,
    /// with no duplicate check.
    /// </summary>
    private void addTransformationGUID(string originalGUID, string gaiaGUID)
    {
        TransformationHouseLayoutData data = new TransformationHouseLayoutData();
        data.originalGUID = originalGUID;
        data.gaiaNewGUID = gaiaGUID;
        transformationGUIDs.Add(data);
    }
}
