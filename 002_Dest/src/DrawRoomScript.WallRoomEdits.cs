/*
 * Edits the 2D floor plan kept in ShareMethods.currentProgramData by changing its point, wall,
 * room and product DTOs in place. Where a point moves, its GameObject is also moved, at z -15. The
 * edit then hands the affected walls to DrawHouseImage.current.ReloadAllWall to be rebuilt.
 * Several entry points take JSON that LitJson maps into a ChangeType whose paramsAry carries
 * lengths, angles and sizes; EndDrawRectRoomMessage instead serializes one for CSencesController.
 * Removal here means setting DeleteStatus to 1 and hiding objects, so the loops skip entries with
 * that status. The ruler methods set IsLengthShow or IsAreaShow, then toggle and rewrite each
 * wall's Sprite_B label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// 绘制房间操作类
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    //墙体标注线枚举，外墙标注线、内墙标注线、中墙标注线
    public enum WallMarkingLine
    {
        ExteriorWall = 0,
        InteriorWall = 1,
        CenterWall = 2
    }
    private static int curJsonNum = 1;
    /// <summary>
    /// 设置墙的长度、宽度和角度
    /// </summary>
    public void SetWallLengthThinknessAngle(string jsonvalue)
    {
        ChangeType ct = new ChangeType();

        // paramsAry supplies Thickness, angle and length: Thickness is divided by 10 before it is
        // stored on the wall, and length is divided by the plan Scale before it is used as a
        // distance.
        ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        List<RoomWallDto> changeWallList = new List<RoomWallDto>();
        // Only the wall that ends at _lastPoint is edited. With no last point nothing moves, and
        // ReloadAllWall is called with an empty list.
        if (_lastPoint != null)
        {
            RoomPointDto point = null;

            // The begin point is found from _lastPoint, then the wall joining the two. The begin
            // point stays where it is and only _lastPoint is moved.
            ShareMethods.GetWallBeginPointByEndPoint(_lastPoint,out point);
            RoomWallDto changeWall = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out changeWall, point, _lastPoint);
            changeWallList.Add(changeWall);
            changeWall.thickness = ct.paramsAry.Thickness / 10d;

            float movex = 0;
            float movey = 0;
            float angle = shareMathD.anglefromLine(new Vector2((float)point.x, (float)point.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y));
            // Angles are truncated to whole degrees and wrapped into 0..359. The request is put in
            // the same terms as the current angle: the else branch below turns the wall so that its
            // end-to-begin direction is 180 - angle when it runs right, and -angle otherwise.
            int startAngle = ((int)angle % 360 + 360) % 360;
            int endAngle = (((_lastPoint.x > point.x ? 180 : 0) - (int)ct.paramsAry.angle) % 360 + 360) % 360;
            // Example: asking for 30 degrees on a wall that runs right gives endAngle 180 - 30 =
            // 150. If startAngle is within 3 of that, or the two differ by more than 357 (so 359
            // against 1 also matches), the wall keeps its direction and only its length changes.
            if (Mathf.Abs(startAngle - endAngle) < 3 || Mathf.Abs(startAngle - endAngle)>357)
            {
                // Same direction: the new end comes from GetPointByMarginSegmentBeginPointTo2D
                // with the begin point, the old end and the distance length / Scale. For example,
                // a length of 3000 with Scale 10 gives 300 plan units.
                Vector2 point2 = shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)point.x, (float)point.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y), (float)ct.paramsAry.length / (float)ShareMethods.currentProgramData.Scale);
                movex = point2.x;
                movey = point2.y;
            }
            else
            {
                // New direction: the angle is turned into radians and the offset is (+cos, -sin)
                // when the wall runs right, or (-cos, +sin) otherwise, times length / Scale.
                // Example: angle 0, length 3000, Scale 10 and a wall running right give (point.x +
                // 300, point.y).
                float angleie = (float)ct.paramsAry.angle * Mathf.PI / 180;
                float scal = ((float)ShareMethods.currentProgramData.Scale);
                if (angleie > 0)
                {
                    if (_lastPoint.x > point.x)
                    {
                        movex = (float)point.x + Mathf.Cos(angleie) * (float)ct.paramsAry.length / scal;
                        movey = (float)point.y - Mathf.Sin(angleie) * (float)ct.paramsAry.length / scal;
                    }
                    else
                    {
                        movex = (float)point.x - Mathf.Cos(angleie) * (float)ct.paramsAry.length / scal;
                        movey = (float)point.y + Mathf.Sin(angleie) * (float)ct.paramsAry.length / scal;
                    }
                }
                else
                {
                    if (_lastPoint.x > point.x)
                    {
                        movex = (float)point.x + Mathf.Cos(angleie) * (float)ct.paramsAry.length / scal;
                        movey = (float)point.y - Mathf.Sin(angleie) * (float)ct.paramsAry.length / scal;
                    }
                    else
                    {
                        movex = (float)point.x - Mathf.Cos(angleie) * (float)ct.paramsAry.length / scal;
                        movey = (float)point.y + Mathf.Sin(angleie) * (float)ct.paramsAry.length / scal;
                    }
                }
            }
            // The edit is refused if the new end would land on any other live wall. The method
            // then returns before moving the point or reloading. A hit means the distances from
            // that wall's begin to the candidate and from the candidate to its end add up to
            // within 5 of the wall length. Example: wall (0,0)-(100,0) and candidate (50,3) give
            // 100.18 - 100 = 0.18, which is under 5.
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall.DeleteStatus == 1 || changeWall.gUID == wall.gUID) continue;

                RoomPointDto begin;
                RoomPointDto end;
                ShareMethods.GetWallBeginAndEndPoint(wall,out begin,out end);
                if (begin == null || begin.DeleteStatus == 1) continue;
                if (end == null || end.DeleteStatus == 1) continue;
                Vector2 beg = new Vector2((float)begin.x, (float)begin.y);
                Vector2 endPos = new Vector2((float)end.x, (float)end.y);
                if (Mathf.Abs(Vector2.Distance(beg, endPos) - Vector2.Distance(beg, new Vector2(movex, movey)) - Vector2.Distance(new Vector2(movex, movey), endPos)) < 5)//两个点之间相等
                {
                    return;
                }
            }
            // The edit is also refused if any other live point lies on the segment from the fixed
            // begin point to the candidate, using the same 5-unit tolerance, because the stretched
            // wall would pass through it.
            foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
            {
                if (p.DeleteStatus == 1) continue;

                if (p.gUID == _lastPoint.gUID || p.gUID == point.gUID) continue;

                Vector2 p1 = new Vector2((float)p.x, (float)p.y);
                Vector2 p2 = new Vector2((float)_lastPoint.x, (float)_lastPoint.y);
                if (Mathf.Abs(Vector2.Distance(new Vector2((float)point.x, (float)point.y), new Vector2(movex, movey)) - Vector2.Distance(p1, new Vector2(movex, movey)) - Vector2.Distance(new Vector2((float)point.x, (float)point.y), p1)) < 5)//两个点之间相等
                {
                    return;
                }
            }

            // Only the point DTO and its GameObject are moved here; the wall meshes are rebuilt by
            // the ReloadAllWall call below.
            _lastPoint.x = movex;
            _lastPoint.y = movey;
            GameObject tObj = ShareMethods.GetPointGObj(_lastPoint);
            tObj.transform.localPosition = new Vector3(movex, movey, -15);
        }
        DrawHouseImage.current.ReloadAllWall(true, true, changeWallList);
    }
    /// <summary>
    /// 删除单个顶点
    /// </summary>
    /// <param name="_2dObj">点对象</param>
    public void DeleteSinglePoint(GameObject _2dObj,bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint begin");
        // A null object returns here, before the end log entry and without any reload.
        if (_2dObj == null) return;

        List<RoomWallDto> changeWallList = new List<RoomWallDto>();
        // A point is removed only when exactly two walls meet at it and it lies on the straight
        // line between their far ends. In that case one wall is dropped and the other is stretched
        // across the gap. Otherwise nothing is removed, but the touching walls are still reloaded.
        for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
        {
            if (ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1) continue;
            // Points are matched by the GameObject's name, which holds the point's gUID.
            if (ShareMethods.currentProgramData.PointList[i].gUID == _2dObj.name)
            {
                List<RoomWallDto> beginWall = null;
                List<RoomWallDto> endWall = null;
                ShareMethods.GetWallsByPoint(ShareMethods.currentProgramData.PointList[i], out beginWall, out endWall);
                // Every wall touching the point is queued for reload, even when the point is not
                // removed.
                changeWallList.AddRange(beginWall); changeWallList.AddRange(endWall);
                // The two walls can both start at the point, both end there, or one start and one
                // end there; the branches below take a and b from whichever lists hold them.
                if (beginWall.Count + endWall.Count == 2)
                {
                    RoomWallDto a = null;
                    RoomWallDto b = null;
                    if (beginWall.Count == 0)
                    {
                        a = endWall[0];
                        b = endWall[1];
                    }
                    else if (endWall.Count == 0)
                    {
                        a = beginWall[0];
                        b = beginWall[1];
                    }
                    else
                    {
                        a = beginWall[0];
                        b = endWall[0];
                    }
                    RoomPointDto ai = null;
                    RoomPointDto bi = null;
                    // ai and bi are the ends of walls a and b that lie away from the point.
                    ShareMethods.GetWallAndFindAnotherPoint(a, ShareMethods.currentProgramData.PointList[i], out ai);
                    ShareMethods.GetWallAndFindAnotherPoint(b, ShareMethods.currentProgramData.PointList[i], out bi);
                    Vector2 pointa = new Vector2((float)ai.x, (float)ai.y);
                    Vector2 pointb = new Vector2((float)bi.x, (float)bi.y);
                    Vector2 point = new Vector2((float)ShareMethods.currentProgramData.PointList[i].x, (float)ShareMethods.currentProgramData.PointList[i].y);
                    // Collinearity test with a 1-unit tolerance. With ai (0,0) and bi (200,0), a
                    // point at (100,0.5) gives 200.0025 - 200, which is under 1, so it is removed.
                    // A bent corner such as (100,50) gives about 23.6 and is kept.
                    if (Mathf.Abs(Vector2.Distance(pointa, pointb) - Vector2.Distance(pointa, point) - Vector2.Distance(pointb, point)) < 1)
                    {
                        ShareMethods.currentProgramData.PointList[i].DeleteStatus = 1;
                        _2dObj.SetActive(false);
                        // Wall a is marked deleted and hidden. Wall b is then rewired so that it
                        // spans ai to bi and replaces both walls.
                        a.DeleteStatus = 1;
                        GameObject _2dWallObj = ShareMethods.GetWallGObj(a);
                        if (_2dWallObj != null) _2dWallObj.SetActive(false);
                        // b runs between the point and bi, so normally only the second pair of
                        // checks matches; it replaces b's end at the point with ai.
                        if (b.BeginPointGUID == ai.gUID) b.EndPointGUID = bi.gUID;
                        else if (b.EndPointGUID == ai.gUID) b.BeginPointGUID = bi.gUID;
                        if (b.BeginPointGUID == bi.gUID) b.EndPointGUID = ai.gUID;
                        else if (b.EndPointGUID == bi.gUID) b.BeginPointGUID = ai.gUID;

                        // Products whose wallGUID is wall a are moved to wall b, so they keep a
                        // live host wall.
                        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (pro.DeleteStatus == 1) continue;
                            if (pro.wallGUID == a.gUID) pro.wallGUID = b.gUID;
                        }
                        // The magnifier is hidden and both selection markers are parked far
                        // off-screen, so no marker stays on the removed point.
                        magnifierObj.SetActive(false);
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0f, 0);
                        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                        // The undo record carries the removed point, the deleted wall a and the
                        // stretched wall b.
                        if (isInsertUndoAndRedo)
                        {
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeletePoint, ShareMethods.currentProgramData.PointList[i], a, (RoomDto)null, (RoomProductDto)null, (RoomWallDoorDto)null, (RoomWallWindowDto)null, (RoomWallHoleDto)null, (List<RoomPointDto>)null, (YaoXianDto)null, null, null, null, null, b, null, null, null, null, null, null, null, null);
                        }
                    }
                    // The loop stops at the first matching point that has exactly two walls,
                    // whether or not that point was removed.
                    break;
                }
            }
        }
        _2dObj = null;
        // The reload list holds both walls, including wall a, which is now marked deleted.
        DrawHouseImage.current.ReloadAllWall(true, true, changeWallList);
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint end");
    }
    /// <summary>
    /// 修改房间名
    /// </summary>
    public void ModificationRoomName(Params paramsArr)
    {
        // Acts on the currently chosen room object, whose name is the room's gUID.
        if (currentChooseRoom == null) return;
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);
        room.roomStyleID = paramsArr.roomStyleID;
        room.name = paramsArr.RoomName;
        // romeTypeCode is stored in its string form.
        room.romeTypeCode = paramsArr.romeTypeCode.ToString();

        // The on-screen name is the UILabel on the room object's NameLabel child.
        currentChooseRoom.transform.FindChild("NameLabel").GetComponent<UILabel>().text = paramsArr.RoomName;
        // Renaming also applies paramsArr.height to the whole house through SetAllRoomHeight.
        SetAllRoomHeight((float)paramsArr.height);
    }
    //------------------------------------------------------------------
    /// <summary>
    /// 设置所有房间高度
    /// </summary>
    /// <param name="height">高度</param>
    public void SetAllRoomHeight(float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin");
        // The height is stored as height / exceptNum / furnitureScale. changeHeight is the new
        // stored value minus the old one; for example, an old value of 28 and a new one of 30 give
        // 2, so matching loaded products rise by 2.
        float changeHeight = (height / ShareMethods.exceptNum) / ShareMethods.furnitureScale - (float)ShareMethods.currentProgramData.houseHeight;
        ShareMethods.currentProgramData.houseHeight = (height / ShareMethods.exceptNum) / ShareMethods.furnitureScale;
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)//遍历所有房间商品dto，若有移动的吊顶，则移动someProduct.y，没有则，修改marginFloor
        {
            if (pro.DeleteStatus == 1) continue;
            // For a product with a 3D object, the root from CHouse3D_Drag.getXNT carries
            // FurnitureInfo3D. Only the sorts defaultDiaoDing, defaultDiaoDengID and defaultLiang
            // are shifted by changeHeight, and their marginFloor becomes the new local y times
            // exceptNum.
            GameObject obj = ShareMethods.GetProduct3DGObj(pro.gUID);
            if (obj != null)
            {
                GameObject xnt = CHouse3D_Drag.getXNT(obj);
                FurnitureInfo3D fi3d = xnt.GetComponent<FurnitureInfo3D>();
                if (fi3d.dtoParms.proSort == ProduceSortList.defaultDiaoDing || fi3d.dtoParms.proSort == ProduceSortList.defaultDiaoDengID || fi3d.dtoParms.proSort == ProduceSortList.defaultLiang)
                {
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + changeHeight, obj.transform.localPosition.z);
                    pro.marginFloor = obj.transform.localPosition.y * ShareMethods.exceptNum;
                }
            }
            else//没下载的数据处理--离地距离
            {
                // Products with no 3D object are looked up by productID. Those of the same three
                // sorts get marginFloor set directly to height / furnitureScale instead of being
                // derived from a position.
                Products nullPro = CSencesController.Instance.fnGetProducts(pro.productID);
                if (nullPro.proSort == ProduceSortList.defaultDiaoDing || nullPro.proSort == ProduceSortList.defaultDiaoDengID || nullPro.proSort == ProduceSortList.defaultLiang)
                {
                    pro.marginFloor = height / ShareMethods.furnitureScale;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight end");        
    }
    //---------------------------------------------------
    /// <summary>
    /// 删除房间
    /// </summary>
    public void DeleteSingleRoom()
    {
        // Starts the CHouse3D.ClearCurrentProgramData coroutine with false; as a coroutine, it can
        // still be running after this method returns.
        StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(false));
    }

    /// <summary>
    /// 删除其他房间包含次墙对应的3D墙体元素
    /// </summary>
    /// <param name="deleteRoom"></param>
    /// <param name="_wall"></param>
    public void DeleteInOtherWallObj(RoomDto deleteRoom, RoomWallDto _wall)
    {
        RoomDto roomA = null; RoomDto roomB = null;
        // Get2DWallMeshInRoom gives the rooms on the wall's A and B sides. Only a side whose room
        // is deleteRoom is cleared, so a neighbouring room sharing the wall keeps its finishes on
        // its own side.
        ShareMethods.Get2DWallMeshInRoom(_wall,out roomA,out roomB);

        bool isDeleteYaoXianA = false; bool isDeleteYaoXianB = false;
        // A room gUID of 5 characters or fewer never counts as a match.
        if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == deleteRoom.gUID) isDeleteYaoXianA = true;
        if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == deleteRoom.gUID) isDeleteYaoXianB = true;

        //删除墙纸
        if (isDeleteYaoXianA)
        {
            // A texture ID that is null, empty or "0" is left alone. Otherwise both the ID and
            // WallMeshATex.ProductID are cleared.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0")
            {
                _wall.WallmeshATextureID = string.Empty;
                _wall.WallMeshATex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                // Side A clears every live YaoXian whose WallMeshName, in lower case, contains no
                // "b". Each one is marked deleted and passed to deleteYaoXian. Only item fields
                // change, so the foreach over the list stays valid.
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if (yaoxian.DeleteStatus == 1) continue;
                    if (yaoxian.WallMeshName.ToLower().Contains("b")) continue;

                    yaoxian.DeleteStatus = 1;
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian);
                }
            }
            // These ID strings go through int.Parse, which throws a FormatException for
            // non-numeric text. A value that parses to 0 is left in place.
            if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0)
            {
                _wall.WallMeshATiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0)
            {
                _wall.WallMeshADingXianID = string.Empty;
            }
        }

        // Side B mirrors side A, but skips YaoXian whose lower-case WallMeshName contains "a".
        if (isDeleteYaoXianB)
        {
            if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0")
            {
                _wall.WallmeshBTextureID = string.Empty;
                _wall.WallMeshBTex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if (yaoxian.DeleteStatus == 1) continue;
                    if (yaoxian.WallMeshName.ToLower().Contains("a")) continue;

                    yaoxian.DeleteStatus = 1;
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian);
                }
            }
            if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0)
            {
                _wall.WallMeshBTiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0)
            {
                _wall.WallMeshBDingXianID = string.Empty;
            }
        }
    }
    //完成绘制矩形房间消息，计算房间宽高并通知界面
    public void EndDrawRectRoomMessage()
    {
        // EndRectDrawRoom runs first. The message is built only if drawRoomFourPointList then
        // holds exactly four corners; otherwise nothing is sent.
        EndRectDrawRoom();

        if (drawRoomFourPointList.Count != 4) return;

        //1、得到正方向上的房间宽高.
        RoomWallDto roomWallWidth = null;
        // Width is the wall from corner 0 to corner 1 and height is the wall from corner 1 to
        // corner 2. If either wall is missing, the UI receives null.
        ShareMethods.GetWallBeginAndEndPointByWall(out roomWallWidth, drawRoomFourPointList[0], drawRoomFourPointList[1]);
        RoomWallDto roomWallHeigth = null;
        ShareMethods.GetWallBeginAndEndPointByWall(out roomWallHeigth, drawRoomFourPointList[1], drawRoomFourPointList[2]);
        if (roomWallWidth == null || roomWallHeigth == null) { CSencesController.Instance.fnUserDrawRectRoomEnd(null); return; }

        GameObject _2dWallObj = ShareMethods.GetWallGObj(roomWallWidth); 
        GameObject _2dWallObjm = ShareMethods.GetWallGObj(roomWallHeigth);
        List<Vector2> vertexs2 = new List<Vector2>();
        // Each length is measured by flattening the wall mesh's vertices to 2D and passing them,
        // with the wall's endpoints and a clockwise flag of true, to GetWallLength.
        Vector3[] vertics = _2dWallObj.GetComponent<MeshFilter>().mesh.vertices;
        foreach (Vector3 v in vertics)
        {
            vertexs2.Add(new Vector2(v.x, v.y));
        }
        //得到宽
        RoomPointDto point;
        RoomPointDto point1;
        ShareMethods.GetWallBeginAndEndPoint(roomWallWidth,out point,out point1);
        float drawWidth = DrawHouseImage.current.GetWallLength(vertexs2, point, point1, true);
        vertexs2.Clear();
        vertics = _2dWallObjm.GetComponent<MeshFilter>().mesh.vertices;
        foreach (Vector3 v in vertics)
        {
            vertexs2.Add(new Vector2(v.x, v.y));
        }
        ShareMethods.GetWallBeginAndEndPoint(roomWallHeigth, out point,out point1);
        float drawHeight = DrawHouseImage.current.GetWallLength(vertexs2, point, point1, true);
        //房间宽高.
        ChangeType roomInfo = new ChangeType();
        roomInfo.methodType = "EndDrawRectRoom";
        // Width and height are multiplied by furnitureScale. RoomHeight multiplies houseHeight by
        // exceptNum and furnitureScale, which undoes SetAllRoomHeight's division and gives the
        // units SetAllRoomHeight takes.
        roomInfo.paramsAry.width = (int)drawWidth * ShareMethods.furnitureScale;
        roomInfo.paramsAry.height = (int)drawHeight * ShareMethods.furnitureScale;
        roomInfo.paramsAry.RoomHeight = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        // The ChangeType is serialized with LitJson and sent under methodType EndDrawRectRoom.
        string rectMessage = LitJson.JsonMapper.ToJson(roomInfo);
        CSencesController.Instance.fnUserDrawRectRoomEnd(rectMessage);
    }
    /// <summary>
    /// 挪用房间的位置.--完全实验特意做的方法.
    /// </summary>
    public void SetRoomLocation(string jsonvalue)
    {
        // Works on the room last recorded by DrawHouseImage. It stretches or shrinks the room
        // about the centre of its bounding box to paramsAry.width and height, each divided by 10.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(DrawHouseImage.current._lastRoomGuid);
        if (room == null) return;
        ChangeType ct = new ChangeType();
        ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        List<RoomPointDto> changePointList = new List<RoomPointDto>();
        // -10000 marks each of the four bounds as not yet set.
        float mixPointX = -10000;   float maxPointX = -10000;
        float mixPointY = -10000;   float maxPointY = -10000;
        foreach (string s in room.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(s);
            changePointList.Add(point);
            if (mixPointX == -10000 || mixPointX > point.x) mixPointX = (float)point.x;
            if (maxPointX == -10000 || maxPointX < point.x) maxPointX = (float)point.x;
            if (mixPointY == -10000 || mixPointY > point.y) mixPointY = (float)point.y;
            if (maxPointY == -10000 || maxPointY < point.y) maxPointY = (float)point.y;
        }
        Vector2 origineLocati = new Vector2((mixPointX + maxPointX) / 2, (mixPointY + maxPointY) / 2);
        // movex and movey are half the difference between the target size and the current box.
        // Example: a box with x from 0 to 300 and a width of 4000 gives a target of 400 and movex
        // 50. Points right of the centre (150) move +50 and the rest move -50, so 0 becomes -50
        // and 300 becomes 350, a width of 400.
        float movex = (float)(ct.paramsAry.width / 10d - (maxPointX - mixPointX)) / 2;
        float movey = (float)(ct.paramsAry.height / 10d - (maxPointY - mixPointY)) / 2;
        if (changePointList != null && changePointList.Count > 0)
            foreach (RoomPointDto rp in changePointList)
            {
                if (rp.DeleteStatus == 1) continue;

                // Points exactly on a centre line are moved to the minus side.
                if (rp.x > origineLocati.x)
                    rp.x = rp.x + movex;
                else
                    rp.x = rp.x - movex;
                if (rp.y > origineLocati.y)
                    rp.y = rp.y + movey;
                else
                    rp.y = rp.y - movey;
                GameObject o = ShareMethods.GetPointGObj(rp);
                o.transform.localPosition = new Vector3((float)rp.x, (float)rp.y, -15); 
            }
        // Only walls listed in the room's WallGUIDList, and found by their gUID, are passed to
        // ReloadAllWall.
        List<RoomWallDto> walls = new List<RoomWallDto>();
        for (int i = 0; i < room.WallGUIDList.Count; i++)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(room.WallGUIDList[i]);
            if (wall != null)
            {
                walls.Add(wall); 
            }
        }
        DrawHouseImage.current.ReloadAllWall(true, true, walls);
        // A RoomHeight of zero or less leaves the house height unchanged.
        if (ct.paramsAry.RoomHeight > 0)
        {
            SetAllRoomHeight((float)ct.paramsAry.RoomHeight);
        }
    }
    /// <summary>
    /// 设置墙的位置和长度
    /// </summary>
    public void SetWallLocation(GameObject currentWallObj, double length)
    {
        // Plans with ProviderVersion 2 hand the length, truncated to int, to
        // AccurateDrawShareMathods together with ontapGObj instead of currentWallObj.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            AccurateDrawShareMathods.current.setTheLengthOfTheWall((int)length, ontapGObj, true);
        }
        else
        {
            if (currentWallObj != null)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentWallObj.name); 
                RoomPointDto startPoint = null;//起点
                RoomPointDto endPoint = null;//终点
                if(wall!=null)ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);
                if (startPoint == null || endPoint == null) return;
                Vector2 startPosition = new Vector2((float)startPoint.x, (float)startPoint.y);
                Vector2 endPosition = new Vector2((float)endPoint.x, (float)endPoint.y);
                // length / furnitureScale turns the requested length into plan units. changeLength
                // is the current length minus the requested one, so it is positive when the wall
                // gets shorter.
                float changeLength = Vector2.Distance(startPosition, endPosition) - (float)length / ShareMethods.furnitureScale;
                // whichOne stays true unless the start lies more than 3 units to the right of the
                // end. In both cases the left endpoint (or the start, for a near-vertical wall)
                // stays fixed as originePoint, and the other endpoint moves.
                bool whichOne = true;
                if (startPoint.x > endPoint.x && Mathf.Abs(((float)(startPoint.x - endPoint.x)))>3)
                {
                    whichOne = false;
                }
                Vector2 origineLocati = new Vector2();
                Vector2 originePoint = new Vector2();
                float movex=0;
                float movey=0;
                if (whichOne)
                {
                    // origineLocati is the new position of the moving end, found from the fixed
                    // end along the wall at the requested length. movex and movey are how far that
                    // end travels.
                    origineLocati = shareMathD.GetPointByMarginSegmentBeginPointTo2D(startPosition, endPosition, (float)length / ShareMethods.furnitureScale);
                    movex = origineLocati.x - endPosition.x;
                    movey = origineLocati.y - endPosition.y;
                    originePoint = startPosition;
                }
                else
                {
                    origineLocati = shareMathD.GetPointByMarginSegmentBeginPointTo2D(endPosition, startPosition, (float)length / ShareMethods.furnitureScale);
                    movex = origineLocati.x - startPosition.x;
                    movey = origineLocati.y - startPosition.y;
                    originePoint = endPosition;
                }
                // When shortening, the edit is abandoned if any live wall straddles the fixed
                // point on an axis but is shorter on that axis than the shift. Straddling means it
                // spans more than 1 unit there and has originePoint strictly between its ends.
                // Example: movex -50 and a wall from x 80 to x 120 around originePoint.x 100 spans
                // 40, which is under 50, so the method returns.
                if (changeLength > 0) //如果相邻房间无变化的缩短
                {
                    foreach (RoomWallDto wa in ShareMethods.currentProgramData.WallList)
                    {
                        if (wa.DeleteStatus == 1) continue;

                        RoomPointDto waBegin;
                        RoomPointDto waEnd;
                        ShareMethods.GetWallBeginAndEndPoint(wa,out waBegin,out waEnd);
                        if (waBegin == null || waEnd == null) continue;
                        float waMovex = Mathf.Abs((float)(waBegin.x - waEnd.x));
                        float waMovey = Mathf.Abs((float)(waBegin.y - waEnd.y));
                        if (waMovex > 1)
                        {
                            bool isCan = false;
                            if (waBegin.x > originePoint.x && originePoint.x > waEnd.x || waBegin.x < originePoint.x && originePoint.x < waEnd.x)
                            {
                                isCan = true;
                            }
                            if (isCan && waMovex < Mathf.Abs(movex))
                            {
                                return;
                            }
                        }
                        if (waMovey > 1)
                        {
                            bool isCan = false;
                            if (waBegin.y > originePoint.y && originePoint.y > waEnd.y || waBegin.y < originePoint.y && originePoint.y < waEnd.y)
                            {
                                isCan = true;
                            }
                            if (isCan && waMovey < Mathf.Abs(movey))
                            {
                                return;
                            }
                        }
                    }
                }
                // Only the chosen end's DTO and its point object are moved here; the other end
                // stays fixed.
                if (whichOne)
                {
                    endPoint.x = origineLocati.x;
                    endPoint.y = origineLocati.y;
                    GameObject _endPointObj = ShareMethods.GetPointGObj(endPoint);
                    if (_endPointObj != null)
                        _endPointObj.transform.localPosition = new Vector3((float)endPoint.x, (float)endPoint.y, -15);
                }
                else
                {
                    startPoint.x = origineLocati.x;
                    startPoint.y = origineLocati.y;
                    GameObject _startPointObj = ShareMethods.GetPointGObj(startPoint);
                    if (_startPointObj != null)
                        _startPointObj.transform.localPosition = new Vector3((float)startPoint.x, (float)startPoint.y, -15);
                }
                //移动点的位置
                if (startPoint.y > endPoint.y && whichOne || startPoint.y < endPoint.y && !whichOne)
                {
                    foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
                    {
                        if (p.DeleteStatus == 1) continue;

                        if (p.gUID == startPoint.gUID || p.gUID == endPoint.gUID) continue;
                        if (p.x > originePoint.x && Mathf.Abs((float)p.x - originePoint.x) > 3) { p.x = p.x + movex; }
                        if (p.y < originePoint.y && Mathf.Abs((float)p.y - originePoint.y) > 3) { p.y = p.y + movey; }
                        GameObject _pObj = ShareMethods.GetPointGObj(p);
                        if (_pObj != null) _pObj.transform.localPosition = new Vector3((float)p.x, (float)p.y, -15);
                    }
                }
                else
                {
                    foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
                    {
                        if (p.DeleteStatus == 1) continue;
                        if (p.gUID == startPoint.gUID || p.gUID == endPoint.gUID) continue;
                        if (p.x > originePoint.x && Mathf.Abs((float)p.x - originePoint.x) > 3) { p.x = p.x + movex; }
                        if (p.y > originePoint.y && Mathf.Abs((float)p.y - originePoint.y) > 3) { p.y = p.y + movey; }
                        GameObject _pObj = ShareMethods.GetPointGObj(p);
                        if (_pObj != null) _pObj.transform.localPosition = new Vector3((float)p.x, (float)p.y, -15);
                    }
                }
                // ChooseWallSetState is applied to the edited wall. Every wall is then reloaded,
                // because any point may have moved.
                ChooseWallSetState(currentWallObj);
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }
        }
    }
    /// <summary>
    /// 显示尺寸.
    /// </summary>
    public void ShowRulers()
    {
        // Each active child of GlobalObject.lines has its Sprite_B sprite and label enabled when
        // length or area display is on, and disabled when both are off. The label text itself is
        // written by ReloadWallMarkingLine.
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject _childObj = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (_childObj.activeSelf == false) continue;
            Transform _2dTFObjA = null;//2d对象的A面
            Transform _2dTFObjB = null;//2d对象的B面
            UISprite _2dObjA = null;
            UISprite _2dObjB = null;
            UILabel _2dObjAText = null;
            UILabel _2dObjBText = null;

            _2dTFObjB = _childObj.transform.FindChild("Sprite_B");
            _2dTFObjA = _childObj.transform.FindChild("Sprite_A");
            if (_2dTFObjB != null)
            {
                _2dObjB = _2dTFObjB.GetComponent<UISprite>();
                _2dObjBText = _2dTFObjB.GetComponentInChildren<UILabel>();
                if (IsAreaShow || IsLengthShow)
                {
                    _2dObjB.enabled = true;
                    _2dObjBText.enabled = true;
                }
                else
                {
                    _2dObjB.enabled = false;
                    _2dObjBText.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// 规则弹出时刷新墙体标注线――――从面积中获取墙体轮廓――画出墙体标注线
    /// </summary>
    public void ReloadWallMarkingLine()
    {
        ShareMethods.shareMethods.AddLogStrMessage("ReloadWallMarkingLine");
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            // Rooms that are null, have no points or are marked deleted are skipped.
            if (_room == null || _room.PointGUIDList.Count <= 0 || _room.DeleteStatus == 1) continue;
            Vector2[] vertexs = new Vector2[_room.PointGUIDList.Count];
            for (int f = 0; f < _room.PointGUIDList.Count; f++)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[f]);
                vertexs[f] = new Vector2((float)point.x, (float)point.y);
            }
            // The winding of the room's point order is computed once and passed to GetWallLength
            // for every wall of that room.
            bool isClockWise = TriangleSubdivision.JudgeClockwise(vertexs);
            for (int i = 0; i < _room.WallGUIDList.Count; i++)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(_room.WallGUIDList[i]);
                List<Vector2> vertexsIn, vertexsOut;
                List<Vector2> vertexs2 = ShareMethods.GetWallVertexs(wall, out vertexsIn, out vertexsOut);
                GameObject _2dWallObj = ShareMethods.GetWallGObj(wall); 
                if (_2dWallObj == null) continue;
                //求边长
                RoomPointDto point;RoomPointDto point1;
                ShareMethods.GetWallBeginAndEndPoint(wall,out point,out point1);
                if (point == null || point1 == null) continue;
                int drawLength = DrawHouseImage.current.GetWallLength(vertexs2, point, point1, isClockWise);
                //求suf
                Transform _3d2s = null;
                foreach (GameObject g in CHouse3D.all3DWallParent)
                {
                    if (g != null && g.name.Contains(wall.gUID))
                    {
                        _3d2s = g.transform.FindChild("WallMesh_B"); break;
                    }
                }
                string wallType = string.Empty;
                if (_3d2s)
                {
                    wallType = _3d2s.GetComponent<Renderer>().material.name.Contains("Paper") ? "墙纸:" : "墙漆:";
                }
                else
                {
                    wallType = "墙漆:";
                }
                wallType = string.Empty;
                float winDoorHoleArea = ShareMethods.GetWinDoorHoleAreaInWall(wall);
                // The area is drawLength * houseHeight / 100, minus the window, door and hole area
                // on the wall. For example, 300 * 28 / 100 - 2.5 = 81.5, shown in fixed-point
                // format.
                float suf = (drawLength) * (float)(ShareMethods.currentProgramData.houseHeight) / 100 - winDoorHoleArea;
                string sufMessage = string.Format("{0:F}", suf);
                UISprite _sprite = _2dWallObj.transform.FindChild("Sprite_B").GetComponent<UISprite>();
                if (_sprite != null)
                {
                    // GetComponentInChildren also checks the sprite's own GameObject, so the
                    // widget resized to drawLength may be the sprite itself.
                    if (_sprite.GetComponentInChildren<UIWidget>() != null)
                        _sprite.GetComponentInChildren<UIWidget>().width = drawLength;
                    UILabel _label = _sprite.GetComponentInChildren<UILabel>();
                    if (_label != null)
                    {
                        // The label shows the length (drawLength * furnitureScale, in mm), the
                        // area, or both. With both flags off, the text is left as it was, since
                        // ShowRulers has hidden the label.
                        if (drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                        {
                            _label.text = (drawLength * ShareMethods.furnitureScale) + "mm," + wallType + sufMessage + "m²";
                        }
                        else if (!drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                        {
                            _label.text = (drawLength * ShareMethods.furnitureScale) + "mm";
                        }
                        else if (drawRoomScript.IsAreaShow && !drawRoomScript.IsLengthShow)
                            _label.text = wallType + sufMessage + "m²";
                        // Labels on a sprite rotated into (0, 90] or [270, 360] degrees stay at 0.
                        // Other angles, such as 120, get a 180-degree turn so the text does not
                        // read upside down.
                        float chooseAnlge = _sprite.transform.localEulerAngles.z;
                        if (chooseAnlge <= 90 && chooseAnlge > 0 || chooseAnlge <= 360 && chooseAnlge >= 270)
                        {
                            _label.transform.localEulerAngles = Vector3.zero;
                        }
                        else
                        {
                            _label.transform.localEulerAngles = new Vector3(0, 0, 180);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ReloadWallMarkingLine end");
    }
    /// <summary>
    /// 别处操作此函数显示长度标注
    /// </summary>
    public void ShowLengthRulers()
    {
        // Each toggle sets its flag first. ShowRulers then shows or hides the Sprite_B labels, and
        // ReloadWallMarkingLine rewrites their text from both flags.
        IsLengthShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }
    /// <summary>
    /// 别处操作此函数隐藏长度标注
    /// </summary>
    public void HideLengthRulers()
    {
        // Length labels go off, but area text stays while IsAreaShow is still on.
        IsLengthShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }
    /// <summary>
    /// 别处操作此函数显示面积标注
    /// </summary>
    public void ShowAreaRulers()
    {
        IsAreaShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }
    /// <summary>
    /// 别处操作此函数隐藏面积标注
    /// </summary>
    public void HideAreaRulers()
    {
        // Area text goes off, but length labels stay while IsLengthShow is still on.
        IsAreaShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }
}
