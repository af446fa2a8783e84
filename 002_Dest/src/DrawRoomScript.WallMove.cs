/*
 * Edits a 2D floor plan while a wall is dragged, and zooms the plan with a pinch. MovePointBegin
 * records how far each active custom image sits from its wall mesh's minimum bounds corner,
 * storing the result in customImageDic. MoveWall_New runs on each drag step: it shifts both
 * endpoint DTOs by the drag delta unless an endpoint would land within 20 units of a neighbouring
 * wall's far point, then CheckWallOverlap snaps the wall onto nearby walls. MoveWallEnd merges
 * points that now coincide, redraws the wall and calls ChangeWallCustomImageScale, which reads
 * customImageDic back to re-place those images. DeleteOverlapWall replaces two collinear
 * overlapping walls with walls rebuilt from their four points. OnPinch, MyOnPinchMove,
 * setCurHouseAnParentScale and isOutBGBorder share curScaleSize and the houseAnParent/houseParent
 * transforms.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 开始拖动点，获取相对坐标
    /// </summary>
    /// <param name="curMoverPointGObj"></param>
    public void MovePointBegin(GameObject curMoverPointGObj)
    {
        if (curMoverPointGObj == null)
        {
            return;
        }
        // The clear drops distances from an earlier drag, so only images on walls touching this
        // point are re-placed later. A null GameObject returns before this line, which leaves the
        // old entries in place.
        customImageDic.Clear();

        // The dragged point's GameObject name is used as its point GUID.
        var curPointData = ShareMethods.GetPointDataByGUID(curMoverPointGObj.name);

        List<RoomWallDto> beginWall;
        List<RoomWallDto> endWall;
        // The out lists hold the walls that begin at the point and the walls that end at it.
        // curPointData is passed here before its null check on the next line.
        ShareMethods.GetWallsByPoint(curPointData, out beginWall, out endWall);
        if (curPointData == null || beginWall == null || endWall == null)
        {
            return;
        }
        // A wall that both begins and ends at this point would be visited twice, which reaches the
        // Add below twice for its images.
        List<RoomWallDto> allWall = new List<RoomWallDto>();
        allWall.AddRange(beginWall);
        allWall.AddRange(endWall);
        foreach (var data in allWall)
        {
            foreach (var customImageData in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                // Images whose State is 1 are skipped, the same filter ChangeWallCustomImageScale
                // uses.
                if (customImageData.State == 1)
                {
                    continue;
                }
                // This is a substring test on the wall GUID, not an equality test. Any wall whose
                // gUID contains the image's WallGUID is treated as its wall.
                if (data.gUID.Contains(customImageData.WallGUID))
                {
                    // Looks up the wall's child mesh object named by WallMeshName. The image is
                    // only measured if that object exists.
                    GameObject goTarget = CHouse3D_DragObject.current.returnWallChildObj(customImageData.WallGUID, customImageData.WallMeshName);
                    if (goTarget == null)
                    {
                        continue;
                    }
                    // The reference is the (x, z) of the mesh's minimum bounds corner, taken in
                    // the mesh's own space. ChangeWallCustomImageScale measures from this same
                    // corner after the move.
                    Vector2 vTarget = new Vector2(goTarget.GetComponent<MeshFilter>().mesh.bounds.min.x, goTarget.GetComponent<MeshFilter>().mesh.bounds.min.z);
                    //切割自定义贴图之前X值对应的最小值
                    string[] tempCoordinateArr = customImageData.coordinate.Split('_');
                    float oldX = float.Parse(tempCoordinateArr[0]);
                    float oldY = float.Parse(tempCoordinateArr[1]);
                    float oldZ = float.Parse(tempCoordinateArr[2]);
                    // Worked example: with a min corner of (100, 0) and an image at x 350, z 0,
                    // the distance is 250. That 250 is later measured off along the resized wall.
                    float distance = Vector2.Distance(vTarget, new Vector2(oldX, oldZ));
                    // Dictionary.Add throws if this image GUID was already added during the same
                    // call, for example when its wall is visited twice.
                    customImageDic.Add(customImageData.gUID, distance);
                }
            }
        }
    }

    /// <summary>
    /// set旧的墙体纹理
    /// </summary>
    /// <param name="wall"></param>
    void SetOldTextDic(RoomWallDto wall)
    {
        // For each side of the wall (mesh A and mesh B), the room on that side receives a copy of
        // that side's texture, colour, TiJiaoXian and DingXian settings. The copy is keyed by the
        // room's GUID in oldWallTex.
        var go = ShareMethods.getWallObjectByGUID(wall.gUID);
        GameObject wallMesh_A = ShareMethods.GetSubGameObjectBySubName(go, "WallMesh_A");
        GameObject wallMesh_B = ShareMethods.GetSubGameObjectBySubName(go, "WallMesh_B");
        //获取当前A、B面所在的房间
        RoomDto aRoom = ShareMethods.GetWallMeshInRoom(wall, wallMesh_A);
        RoomDto bRoom = ShareMethods.GetWallMeshInRoom(wall, wallMesh_B);
        //临时存储当前墙体在旧房子中的材质数据
        if (aRoom != null && aRoom.gUID.Length > 5 && !oldWallTexkeyStr.Contains(aRoom.gUID))
        {
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic.Add("WallmeshTextureID", wall.WallmeshATextureID);
            tempDic.Add("Wallmeshcolor", wall.WallmeshAcolor);
            //踢脚线
            tempDic.Add("WallMeshTiJiaoXianID", wall.WallMeshATiJiaoXianID);
            // Heights are turned into strings by concatenation, because the inner dictionary holds
            // only strings.
            tempDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshATiJiaoXianHeight + "");
            //顶线
            tempDic.Add("WallMeshDingXianID", wall.WallMeshADingXianID);
            tempDic.Add("WallMeshDingXianHeight", wall.WallMeshADingXianHeight + "");
            // oldWallTex.Add would throw on a repeated room GUID. The oldWallTexkeyStr check above
            // prevents this as long as both collections are filled together, as they are here.
            oldWallTex.Add(aRoom.gUID, tempDic);
            oldWallTexkeyStr.Add(aRoom.gUID);
        }
        // Same as the A side, but reading the B-side fields for the room found on mesh B.
        if (bRoom != null && bRoom.gUID.Length > 5 && !oldWallTexkeyStr.Contains(bRoom.gUID))
        {
            Dictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic.Add("WallmeshTextureID", wall.WallmeshBTextureID);
            tempDic.Add("Wallmeshcolor", wall.WallmeshBcolor);
            //踢脚线
            tempDic.Add("WallMeshTiJiaoXianID", wall.WallMeshBTiJiaoXianID);
            tempDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshBTiJiaoXianHeight + "");
            //顶线
            tempDic.Add("WallMeshDingXianID", wall.WallMeshBDingXianID);
            tempDic.Add("WallMeshDingXianHeight", wall.WallMeshBDingXianHeight + "");
            oldWallTex.Add(bRoom.gUID, tempDic);
            oldWallTexkeyStr.Add(bRoom.gUID);
        }
    }

    /// <summary>
    /// 移动墙体，重新布置，《new方法》
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    /// <param name="moveDistance"></param>
    public void MoveWall_New(GameObject curMoverWallGObj, Vector3 moveDistance)
    {
        // Runs before the null check, so the mouse-follow object and line are removed even when no
        // wall is given.
        RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        // The wall GameObject's name is its wall GUID.
        var curMoveWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);

        List<RoomWallDto> tempAllWall = new List<RoomWallDto>();
        if (curMoveWallData != null)
        {
            RoomPointDto curMoveLastBeginPoint;
            RoomPointDto curMoveLastEndPoint;
            ShareMethods.GetWallBeginAndEndPoint(curMoveWallData, out curMoveLastBeginPoint, out curMoveLastEndPoint);

            if (curMoveLastBeginPoint != null && curMoveLastEndPoint != null)
            {
                // isMove starts true, and any neighbour check can veto the whole move. noMove is
                // the minimum distance, in plan units, that a proposed endpoint must keep from a
                // neighbouring wall's other end.
                bool isMove = true;
                float noMove = 20f;
                // This is the proposed new begin position. The DTO's y is the plan's second axis,
                // and moveDistance.z is ignored.
                float tempBeginX = curMoveLastBeginPoint.x + moveDistance.x;
                float tempBeginY = curMoveLastBeginPoint.y + moveDistance.y;
                List<RoomWallDto> tempBeginWall;
                List<RoomWallDto> tempEndWall;
                ShareMethods.GetWallsByPoint(curMoveLastBeginPoint, out tempBeginWall, out tempEndWall);
                tempAllWall.AddRange(tempBeginWall);
                tempAllWall.AddRange(tempEndWall);
                // For walls that start at the begin point, the far end is their EndPointGUID. The
                // move is refused if the proposed position comes within 20 of that far end.
                foreach (var item in tempBeginWall)
                {
                    // The dragged wall itself is skipped, since it also starts at this point.
                    if (item.gUID == curMoverWallGObj.name)
                    {
                        continue;
                    }
                    // Walls without a drawn GameObject are left out of the check.
                    if (ShareMethods.GetWallGObj(item) == null)
                    {
                        continue;
                    }
                    var tempPoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                    // Worked example: begin at (0,0), a neighbour's far end at (0,300) and a drag
                    // of (0,285) give a proposed point (0,285). The distance is 15, which is
                    // within 20, so nothing moves.
                    float distance = Vector2.Distance(new Vector2(tempBeginX, tempBeginY), new Vector2(tempPoint.x, tempPoint.y));
                    if (Mathf.Abs(distance) <= noMove)
                    {
                        isMove = false;
                        break;
                    }
                }
                if (isMove)
                {
                    // For walls that end at the begin point, the far end is their BeginPointGUID.
                    foreach (var item in tempEndWall)
                    {
                        if (item.gUID == curMoverWallGObj.name)
                        {
                            continue;
                        }
                        if (ShareMethods.GetWallGObj(item) == null)
                        {
                            continue;
                        }
                        var tempPoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                        float distance = Vector2.Distance(new Vector2(tempBeginX, tempBeginY), new Vector2(tempPoint.x, tempPoint.y));
                        if (Mathf.Abs(distance) <= noMove)
                        {
                            isMove = false;
                            break;
                        }
                    }
                }

                if (isMove)
                {
                    // The end-point checks run only when the begin point passed. They repeat the
                    // same test using the proposed end position.
                    float tempEndX = curMoveLastEndPoint.x + moveDistance.x;
                    float tempEndY = curMoveLastEndPoint.y + moveDistance.y;
                    tempBeginWall = null;
                    tempEndWall = null;
                    ShareMethods.GetWallsByPoint(curMoveLastEndPoint, out tempBeginWall, out tempEndWall);
                    tempAllWall.AddRange(tempBeginWall);
                    tempAllWall.AddRange(tempEndWall);
                    foreach (var item in tempBeginWall)
                    {
                        if (item.gUID == curMoverWallGObj.name)
                        {
                            continue;
                        }
                        if (ShareMethods.GetWallGObj(item) == null)
                        {
                            continue;
                        }
                        var tempPoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                        float distance = Vector2.Distance(new Vector2(tempEndX, tempEndY), new Vector2(tempPoint.x, tempPoint.y));
                        if (Mathf.Abs(distance) <= noMove)
                        {
                            isMove = false;
                            break;
                        }
                    }
                    if (isMove)
                    {
                        foreach (var item in tempEndWall)
                        {
                            if (item.gUID == curMoverWallGObj.name)
                            {
                                continue;
                            }
                            if (ShareMethods.GetWallGObj(item) == null)
                            {
                                continue;
                            }
                            var tempPoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                            float distance = Vector2.Distance(new Vector2(tempEndX, tempEndY), new Vector2(tempPoint.x, tempPoint.y));
                            if (Mathf.Abs(distance) <= noMove)
                            {
                                isMove = false;
                                break;
                            }
                        }
                    }
                }

                // Both endpoints shift by the same delta, so the wall keeps its length and
                // direction. The DTOs are changed in place, so every other wall that shares these
                // points stretches with them.
                if (isMove)
                {
                    GameObject beginG = ShareMethods.GetPointGObj(curMoveLastBeginPoint);
                    curMoveLastBeginPoint.x += moveDistance.x;
                    curMoveLastBeginPoint.y += moveDistance.y;
                    if (beginG != null)
                    {
                        // Point markers are placed at local z -15, the same depth used in
                        // CheckWallOverlap.
                        beginG.transform.localPosition = new Vector3(curMoveLastBeginPoint.x, curMoveLastBeginPoint.y, -15);
                    }
                    GameObject endG = ShareMethods.GetPointGObj(curMoveLastEndPoint);
                    curMoveLastEndPoint.x += moveDistance.x;
                    curMoveLastEndPoint.y += moveDistance.y;
                    if (endG != null)
                    {
                        endG.transform.localPosition = new Vector3(curMoveLastEndPoint.x, curMoveLastEndPoint.y, -15);
                    }
                }

                // Snapping and door/window refresh run even when the move was refused, so snapping
                // can still adjust the unmoved wall.
                CheckWallOverlap(curMoverWallGObj);
                 ShareMethods.RefreshDoorAndWinLocationTo2D(curMoveWallData);
            }
        }
    }
    /// <summary>
    /// 删除遮盖的墙体
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    public void DeleteOverlapWall(GameObject curMoverWallGObj)
    {
        // curMoverWallGObj is not null-checked here; its name is taken as the wall GUID.
        var curMoveWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);

        List<RoomProductDto> roomProductList = new List<RoomProductDto>();
        // Collects live products attached to the moving wall. Products found here are deleted if
        // any overlap is resolved.
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            if (item.wallGUID != null && item.wallGUID == curMoverWallGObj.name)
            {
                roomProductList.Add(item);
            }
        }

        List<RoomWallDto> tempNewWall = new List<RoomWallDto>();
        RoomPointDto curMoveLastBeginPoint;
        RoomPointDto curMoveLastEndPoint;
        ShareMethods.GetWallBeginAndEndPoint(curMoveWallData, out curMoveLastBeginPoint, out curMoveLastEndPoint);

        if (curMoveLastBeginPoint != null)
        {
            bool removeWall = false;

            // Every other live wall is tested against the moving wall's current endpoints.
            foreach (var item in ShareMethods.currentProgramData.WallList)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                if (item.gUID != curMoveWallData.gUID)
                {
                    RoomPointDto beginPoint;
                    RoomPointDto endPoint;
                    ShareMethods.GetWallBeginAndEndPoint(item, out beginPoint, out endPoint);

                    if (beginPoint != null)
                    {
                        int tempOverlapType = 0;
                        // Type 1 applies when the begin x values and the end x values of the two
                        // walls each differ by less than overlapDifference, and their y spans
                        // overlap. The y spans overlap when any endpoint lies strictly between the
                        // other wall's two endpoints. Example: (0,0)-(0,400) against
                        // (5,300)-(5,800) qualifies when overlapDifference exceeds 5, because y
                        // 400 lies between 300 and 800. Spans that only touch at an equal y do not
                        // count.
                        if (Mathf.Abs(curMoveLastBeginPoint.x - beginPoint.x) < overlapDifference
                            && Mathf.Abs(curMoveLastEndPoint.x - endPoint.x) < overlapDifference)
                        {
                            if (
                                 (curMoveLastBeginPoint.y > beginPoint.y && curMoveLastBeginPoint.y < endPoint.y)
                                 || (curMoveLastBeginPoint.y < beginPoint.y && curMoveLastBeginPoint.y > endPoint.y)
                                 || (curMoveLastEndPoint.y > beginPoint.y && curMoveLastEndPoint.y < endPoint.y)
                                 || (curMoveLastEndPoint.y < beginPoint.y && curMoveLastEndPoint.y > endPoint.y)
                                 || (beginPoint.y > curMoveLastBeginPoint.y && beginPoint.y < curMoveLastEndPoint.y)
                                 || (beginPoint.y < curMoveLastBeginPoint.y && beginPoint.y > curMoveLastEndPoint.y)
                                 || (endPoint.y > curMoveLastBeginPoint.y && endPoint.y < curMoveLastEndPoint.y)
                                 || (endPoint.y < curMoveLastBeginPoint.y && endPoint.y > curMoveLastEndPoint.y)
                              )
                            {
                                tempOverlapType = 1;
                            }
                        }

                        // Type 2 is the same test with x and y swapped. It runs after type 1, so
                        // if both hold, type 2 wins.
                        if (Mathf.Abs(curMoveLastBeginPoint.y - beginPoint.y) < overlapDifference
                            && Mathf.Abs(curMoveLastEndPoint.y - endPoint.y) < overlapDifference
                            )
                        {
                            if (
                                 (curMoveLastBeginPoint.x > beginPoint.x && curMoveLastBeginPoint.x < endPoint.x)
                                 || (curMoveLastBeginPoint.x < beginPoint.x && curMoveLastBeginPoint.x > endPoint.x)
                                 || (curMoveLastEndPoint.x > beginPoint.x && curMoveLastEndPoint.x < endPoint.x)
                                 || (curMoveLastEndPoint.x < beginPoint.x && curMoveLastEndPoint.x > endPoint.x)
                                 || (beginPoint.x > curMoveLastBeginPoint.x && beginPoint.x < curMoveLastEndPoint.x)
                                 || (beginPoint.x < curMoveLastBeginPoint.x && beginPoint.x > curMoveLastEndPoint.x)
                                 || (endPoint.x > curMoveLastBeginPoint.x && endPoint.x < curMoveLastEndPoint.x)
                                 || (endPoint.x < curMoveLastBeginPoint.x && endPoint.x > curMoveLastEndPoint.x)
                              )
                            {
                                tempOverlapType = 2;
                            }
                        }
                        if (tempOverlapType != 0)//需要删除自动合并墙体，墙体重复
                        {
                            foreach (var item1 in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                if (item1.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                if (item1.wallGUID != null && item1.wallGUID == item.gUID)
                                {
                                    // Products on the other wall are also collected, so both
                                    // walls' products are removed after the merge. A product can
                                    // be added more than once when several overlaps occur.
                                    roomProductList.Add(item1);//移动墙后重新处理墙体自动合并集合中的商品
                                }
                            }

                            removeWall = true;
                            // Before the other wall is deleted, its side materials are saved per
                            // room in oldWallTex.
                            SetOldTextDic(item);
                            GameObject tempOverlapWall = ShareMethods.GetWallGObj(item);
                            if (tempOverlapWall != null)
                            {
                                tempOverlapWall.SetActive(false);
                            }
                            // Both walls are hidden and marked deleted. The loop keeps comparing
                            // later walls against the moving wall's points, so several overlaps
                            // each contribute new walls.
                            item.DeleteStatus = 1;

                            GameObject curMoverWall = ShareMethods.GetWallGObj(curMoveWallData);
                            if (curMoverWall != null)
                            {
                                curMoverWall.SetActive(false);
                            }
                            curMoveWallData.DeleteStatus = 1;

                            List<RoomPointDto> allPoint = new List<RoomPointDto>();
                            allPoint.Add(curMoveLastBeginPoint);
                            allPoint.Add(curMoveLastEndPoint);
                            allPoint.Add(beginPoint);
                            allPoint.Add(endPoint);
                            // The four endpoints and the overlap type go to
                            // OverlapPointSortCreateWall. The walls it returns are gathered in
                            // tempNewWall.
                            tempNewWall.AddRange(DrawHouseImage.current.OverlapPointSortCreateWall(allPoint, tempOverlapType));
                        }
                    }
                }
            }
            if (removeWall)
            {
                // Removes duplicates by endpoint GUID pair, in either direction, and the first
                // wall kept wins. Example: A→B followed by B→A keeps only A→B. The check covers
                // this batch only, not walls already in WallList.
                List<RoomWallDto> tempNewAddWall = new List<RoomWallDto>();
                foreach (var newAdd in tempNewWall)
                {
                    int ifContens = 0;
                    foreach (var old in tempNewAddWall)
                    {
                        if ((newAdd.BeginPointGUID == old.BeginPointGUID && newAdd.EndPointGUID == old.EndPointGUID) || (newAdd.BeginPointGUID == old.EndPointGUID && newAdd.EndPointGUID == old.BeginPointGUID))
                        {
                            ifContens++;
                        }
                    }
                    if (ifContens == 0)
                    {
                        tempNewAddWall.Add(newAdd);
                    }
                }
                ShareMethods.currentProgramData.WallList.AddRange(tempNewAddWall);
                List<RoomWallDto> allDrawWall = new List<RoomWallDto>();
                // The deleted moving wall is passed along with the new walls, so the reload can
                // deal with both.
                allDrawWall.Add(curMoveWallData);
                allDrawWall.AddRange(tempNewAddWall);
                DrawHouseImage.current.ReloadAllWall(true, true, allDrawWall);

                // Each collected product is marked deleted and its 3D object hidden. Repeats in
                // the list only repeat the same assignments.
                foreach (var reloadProduct in roomProductList)
                {
                    GameObject tempProduct = ShareMethods.GetProduct3DGObj(reloadProduct.gUID);
                    reloadProduct.DeleteStatus = 1;
                    if (tempProduct != null)
                    {
                        tempProduct.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 检查墙壁重叠
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    void CheckWallOverlap(GameObject curMoverWallGObj)
    {
        // isChangeScr is set when any snap changed a point. Only then are the point markers
        // repositioned.
        bool isChangeScr = false;  //根据这个值来设置墙的起始坐标
        //获取当前鼠标位置
        Vector3 mousePosition = GlobalObject.points.transform.InverseTransformPoint(followMouseGObj.transform.position);

        RoomWallDto curMoverWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto curBeginPoint;
        RoomPointDto curEndPoint;
        ShareMethods.GetWallBeginAndEndPoint(curMoverWallData, out curBeginPoint, out curEndPoint);
        if (curBeginPoint != null)
        {
            //获取要验证的墙集合
            List<string> aloneWallList = new List<string>();
            // Gathers the GUIDs of every wall that shares a live room with the moving wall. Those
            // walls are excluded so the wall is not snapped onto its own room's walls.
            foreach (var aloneRoom in ShareMethods.currentProgramData.RoomList)
            {
                if (aloneRoom == null || aloneRoom.DeleteStatus == 1)
                {
                    continue;
                }
                if (aloneRoom.WallGUIDList != null && aloneRoom.WallGUIDList.Contains(curMoverWallGObj.name))
                {
                    foreach (var wallInRoom in aloneRoom.WallGUIDList)
                    {
                        if (!aloneWallList.Contains(wallInRoom) && wallInRoom != curMoverWallGObj.name)
                        {
                            aloneWallList.Add(wallInRoom);
                        }
                    }
                }
            }

            // noOverlap is the snap tolerance on endpoint coordinates. Four times this value, 80,
            // is the tolerance between the mouse and the point returned for the other wall.
            int noOverlap = 20;
            foreach (var item in ShareMethods.currentProgramData.WallList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (item.gUID != curMoverWallData.gUID && !aloneWallList.Contains(item.gUID))
                    {
                        RoomPointDto beginPoint;
                        RoomPointDto endPoint;
                        ShareMethods.GetWallBeginAndEndPoint(item, out beginPoint, out endPoint);
                        if (beginPoint != null && endPoint != null)
                        {
                            bool isCheck = false;
                            // vTemp is the point returned for the mouse against the other wall's
                            // begin-end line. It is compared with the mouse position to gate
                            // snapping.
                            var vTemp = shareMathD.GetVerticalIntersectionPoint(new Vector2(beginPoint.x, beginPoint.y), new Vector2(endPoint.x, endPoint.y), new Vector2(mousePosition.x, mousePosition.y), out isCheck);
                            //竖轴
                            if (Mathf.Abs(curBeginPoint.x - beginPoint.x) < noOverlap && Mathf.Abs(curEndPoint.x - endPoint.x) < noOverlap && Mathf.Abs(vTemp.y - mousePosition.y) < noOverlap * 4)
                            {
                                isChangeScr = true;
                                curBeginPoint.x = beginPoint.x;
                                curEndPoint.x = beginPoint.x;
                            }
                            //横轴
                            if (Mathf.Abs(curBeginPoint.y - beginPoint.y) < noOverlap && Mathf.Abs(curEndPoint.y - endPoint.y) < noOverlap && Mathf.Abs(vTemp.x - mousePosition.x) < noOverlap * 4)
                            {
                                isChangeScr = true;

                                curBeginPoint.y = beginPoint.y;
                                curEndPoint.y = beginPoint.y;
                            }
                        }
                    }
                }
            }
            // The DTOs were already changed above. This step moves the visible point markers to
            // match.
            if (isChangeScr)
            {
                //先修改点的位置（自动吸附）
                if (curBeginPoint != null)
                {
                    GameObject beginG = ShareMethods.GetPointGObj(curBeginPoint);
                    if (beginG != null)
                    {
                        beginG.transform.localPosition = new Vector3(curBeginPoint.x, curBeginPoint.y, -15);
                    }
                }
                if (curEndPoint != null)
                {
                    GameObject endG = ShareMethods.GetPointGObj(curEndPoint);
                    if (endG != null)
                    {
                        endG.transform.localPosition = new Vector3(curEndPoint.x, curEndPoint.y, -15);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 触发移动墙体（结束移动墙体）
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    public void MoveWallEnd(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin!!");
        // Clears the drag-tracking flags and the last begin/end points first, so the next drag
        // starts fresh even when no wall is given.
        moveWallCreatBeginPoint = true;
        moveWallCreatEndPoint = true;
        _curMoveWallLastBeginPoint = null;
        _curMoveWallLastEndPoint = null;
        if (curMoverWallGObj != null)
        {

            // Merges coincident points before the wall is redrawn, so the redraw uses the merged
            // point references.
            MoveWallEndCheckOverlapPoint(curMoverWallGObj);
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 222222!!");
            List<RoomWallDto> allDrawImageWall = new List<RoomWallDto>();
            RoomWallDto curWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
            allDrawImageWall.Add(curWall);
            DrawHouseImage.current.ReloadAllWall(true, true, allDrawImageWall);
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 3333333!!");
        }
        // Recentres the 3D camera target on all plan points. This runs whether or not a wall was
        // given.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);

        /******************Start************** 改变墙体拖动后的大小（自定义贴图）********************/
        ChangeWallCustomImageScale();
        /********************  改变墙体拖动后的大小（自定义贴图）End  ********************/
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd end!!");
    }

    /// <summary>
    /// 改变所选墙体的所有的自定义贴图的拖动后的大小
    /// </summary>
    public void ChangeWallCustomImageScale()
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale begin");
        // This is a walls × images scan. Only active images whose WallGUID exactly equals a live
        // wall's GUID are refreshed.
        foreach (var wallData in ShareMethods.currentProgramData.WallList)
        {
            if (wallData.DeleteStatus == 1)
            {
                continue;
            }
            foreach (var customImageData in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImageData.State == 1)
                {
                    continue;
                }
                if (wallData.gUID == customImageData.WallGUID)
                {
                    GameObject go = null;
                    // The image's display object is the first furniturePanel child whose name
                    // contains the image GUID. Images without one are skipped.
                    for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
                    {
                        if (GlobalObject.furniturePanel.transform.GetChild(i).name.Contains(customImageData.gUID))
                        {
                            go = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
                            break;
                        }
                    }
                    if (go == null)
                    {
                        continue;
                    }
                    
                    // Only images measured at drag start are re-placed. Others are refreshed with
                    // their unchanged coordinate.
                    if (customImageDic.ContainsKey(customImageData.gUID))//在位置修改的时候设置的当前拖动墙中的所有自定义图片坐标
                    {
                        GameObject goTarget = CHouse3D_DragObject.current.returnWallChildObj(customImageData.WallGUID, customImageData.WallMeshName);
                        if (goTarget != null && goTarget.GetComponent<MeshFilter>() != null)
                        {
                            // vBegin and vEnd are the (x, z) minimum and maximum corners of the
                            // wall mesh bounds after the move. The stored distance is passed with
                            // them to find the new position.
                            Vector2 vBegin = new Vector2(goTarget.GetComponent<MeshFilter>().mesh.bounds.min.x, goTarget.GetComponent<MeshFilter>().mesh.bounds.min.z);
                            Vector2 vEnd = new Vector2(goTarget.GetComponent<MeshFilter>().mesh.bounds.max.x, goTarget.GetComponent<MeshFilter>().mesh.bounds.max.z);
                            //计算当前的X坐标
                            Vector2 vReturn = shareMathD.GetPointByMarginSegmentBeginPointTo2D(vBegin, vEnd, customImageDic[customImageData.gUID]);
                            // The returned point becomes the new x and z, and the original y is
                            // parsed and kept. Example: a return of (340, 0) with y 120 gives
                            // "340_120_0".
                            string[] tempCoordinateArr = customImageData.coordinate.Split('_');
                            float newY = float.Parse(tempCoordinateArr[1]);
                            customImageData.coordinate = vReturn.x + "_" + newY + "_" + vReturn.y;
                        }
                    }
                    Params parmas = new Params();

                    // Exactly one display flag is set. JuZhong and ZhengPu map to their own flags,
                    // and every other ShowType falls through to isPingPu.
                    if (customImageData.ShowType == CustomImageType.JuZhong)
                    {
                        parmas.isJuZhong = 1;
                    }
                    else if (customImageData.ShowType == CustomImageType.ZhengPu)
                    {
                        parmas.isZhengPu = 1;
                    }
                    else
                    {
                        parmas.isPingPu = 1;
                    }

                    parmas.width = customImageData.Width;
                    parmas.height = customImageData.Height;
                    // The image's stored width and height are reapplied to its display object
                    // together with the flags.
                    cHouse3D.ModificationCustomImageData(parmas, go);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale end");
    }


    /// <summary>
    /// 结束移动墙体后检查墙体重叠点并处理 2D原有
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    private void MoveWallEndCheckOverlapPoint(GameObject curMoverWallGObj)
    {
        if (curMoverWallGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint begin!!");
        RoomWallDto currentUseWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto curBeginPoint;
        RoomPointDto curEndPoint;
        if (currentUseWall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(currentUseWall, out curBeginPoint, out curEndPoint);
            if (curBeginPoint != null && curEndPoint != null)
            {
                Vector2 beginPoint = new Vector2(curBeginPoint.x, curBeginPoint.y);
                Vector2 endPoint = new Vector2(curEndPoint.x, curEndPoint.y);
                // Each other live point is compared with the moved wall's begin point first, and
                // then with its end point. A point close to both is merged only into the begin
                // point.
                foreach (var pointItem in ShareMethods.currentProgramData.PointList)//所有点
                {
                    if (pointItem == null || pointItem.DeleteStatus == 1 || pointItem.gUID == curBeginPoint.gUID || pointItem.gUID == curEndPoint.gUID)
                    {
                        continue;
                    }
                    Vector2 xTemp = new Vector2(pointItem.x, pointItem.y);
                    // The merge radius is half of twoPointDis. Example: with twoPointDis 40,
                    // points closer than 20 units merge.
                    if (Vector2.Distance(beginPoint, xTemp) < shareMathD.twoPointDis / 2)//当前拖动墙的开始点到点的距离值
                    {
                        List<RoomWallDto> tempPointBeginWall;
                        List<RoomWallDto> tempPointEndWall;
                        ShareMethods.GetWallsByPoint(pointItem, out tempPointBeginWall, out tempPointEndWall);
                        // A nearby point is merged only when more than one wall uses it. Points
                        // used by none or one wall are left alone.
                        if (tempPointBeginWall.Count + tempPointEndWall.Count > 1)
                        {
                            //修改点所在墙体引用
                            foreach (var wallItem in ShareMethods.currentProgramData.WallList)
                            {
                                if (wallItem == null || wallItem.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                foreach (var begin in tempPointBeginWall)
                                {
                                    if (wallItem.gUID == begin.gUID)
                                    {
                                        wallItem.BeginPointGUID = curBeginPoint.gUID;
                                    }
                                }
                                foreach (var end in tempPointEndWall)
                                {
                                    if (wallItem.gUID == end.gUID)
                                    {
                                        wallItem.EndPointGUID = curBeginPoint.gUID;
                                    }
                                }
                            }
                            //修改DTO
                            foreach (var item in ShareMethods.currentProgramData.PointList)
                            {
                                if (item == null || item.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                if (item.gUID == pointItem.gUID)
                                {
                                    item.DeleteStatus = 1;
                                    //修改CObject
                                    GameObject tempGo = ShareMethods.GetPointGObj(pointItem);
                                    if (tempGo != null)
                                    {
                                        GameObject.Destroy(tempGo);
                                    }
                                    break;
                                }

                            }
                        }
                    }
                    else if (Vector2.Distance(endPoint, xTemp) < shareMathD.twoPointDis / 2)
                    {
                        List<RoomWallDto> tempPointBeginWall;
                        List<RoomWallDto> tempPointEndWall;

                        ShareMethods.GetWallsByPoint(pointItem, out tempPointBeginWall, out tempPointEndWall);
                        if (tempPointBeginWall.Count + tempPointEndWall.Count > 1)
                        {
                            //修改点所在墙体引用
                            foreach (var wallItem in ShareMethods.currentProgramData.WallList)
                            {
                                if (wallItem == null || wallItem.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                foreach (var begin in tempPointBeginWall)
                                {
                                    if (wallItem.gUID == begin.gUID)
                                    {
                                        wallItem.BeginPointGUID = curEndPoint.gUID;
                                    }
                                }
                                foreach (var end in tempPointEndWall)
                                {
                                    if (wallItem.gUID == end.gUID)
                                    {
                                        wallItem.EndPointGUID = curEndPoint.gUID;
                                    }
                                }
                            }
                            //修改DTO
                            foreach (var item in ShareMethods.currentProgramData.PointList)
                            {
                                if (item == null || item.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                if (item.gUID == pointItem.gUID)
                                {
                                    item.DeleteStatus = 1;
                                    //修改CObject
                                    GameObject tempGo = ShareMethods.GetPointGObj(pointItem);
                                    if (tempGo != null)
                                    {
                                        GameObject.Destroy(tempGo);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint end!!");
    }

    /// <summary>
    /// Pinching is ignored while CurUsePort is 1 with setOnTap set, while Unity is paused, or in 3D
    /// view.
    /// </summary>
    void OnPinch(PinchGesture gesture)
    {
        if (ShareMethods.currentProgramData.CurUsePort == 1 && ToCSpriteShareMethods.current.setOnTap)
        {
            return;
        }
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (ShareMethods.is3D)
        {
            return;
        }
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            //开启2D缩放
            Ray ray = this.cam.ScreenPointToRay(gesture.Position);
            RaycastHit[] hits;
            hits = Physics.RaycastAll(ray, Mathf.Infinity);
            foreach (var item in hits)
            {
                if (item.transform.CompareTag("DrawBG"))
                {
                    this.houseAnParent.position = item.point;
                }
            }
            //锚点大小缩放
            this.houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;//当前背景图的大小等于锚点大小
            //使锚点作为houseAnParent的子对象
            GlobalObject.houseAnchor.transform.parent = houseAnParent;
            this.isPinch = true;
            this.isMove = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            MyOnPinchMove(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            //关闭2D缩放
            houseParent.transform.parent = cam.transform;
            this.isPinch = false;
            this.isMove = false;
        }
    }

    void MyOnPinchMove(PinchGesture gesture)
    {
        // fnZoomIn2DRoom runs before the guards below, so it is called even when the pinch step is
        // ignored.
        CSencesController.Instance.fnZoomIn2DRoom();
        if (ShareMethods.currentProgramData.CurUsePort == 1 && ToCSpriteShareMethods.current.setOnTap)
        {
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)//是否禁用缩小放大 ，当为TRUE 的时候就禁用
        {
            return;
        }
        // A positive Delta grows curScaleSize by scaleChangeNum, clamped to maxScaleSize. Any
        // other Delta, zero included, shrinks it, clamped to minScaleSize. Example: 0.9 plus a
        // step of 0.2 against a max of 1.0 becomes 1.0.
        if (gesture.Delta > 0)
        {
            if (curScaleSize + scaleChangeNum >= maxScaleSize)
            {
                curScaleSize = maxScaleSize;
            }
            else
            {
                curScaleSize += scaleChangeNum;
            }
        }
        else
        {
            if (curScaleSize - scaleChangeNum <= minScaleSize)
            {
                curScaleSize = minScaleSize;
            }
            else
            {
                curScaleSize -= scaleChangeNum;
            }
        }
        // The scale is applied only while houseParent is inside the bounds. curScaleSize has
        // already changed even when it is not applied.
        if (isOutBGBorder(curScaleSize, false))
        {
            this.setCurHouseAnParentScale();
        }
    }

    /// <summary>
    /// 2D平面图缩放(滑动滚轮、双指捏合)
    /// </summary>
    private void setCurHouseAnParentScale()
    {
        // Uniform scale on all three axes. textScal is its inverse, so wall-length labels keep a
        // constant on-screen size.
        houseAnParent.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);
        float textScal = 1f / houseAnParent.localScale.x;
        for (int j = 0; j < GlobalObject.lines.transform.childCount; j++)
        {
            GameObject go = GlobalObject.lines.transform.GetChild(j).gameObject;
            // The two wall-selection indicator objects and inactive children are skipped. Every
            // other child is expected to have a Sprite_B child holding a UILabel.
            if (go.name == "wall_choosestate" || !go.activeSelf || go.name == "ChooesWallState")
            {
                continue;
            }
            UILabel wallLength = (UILabel)go.transform.FindChild("Sprite_B").GetComponentInChildren<UILabel>();
            // A negative y scale is preserved, so labels that were flipped stay flipped.
            if (wallLength.transform.localScale.y < 0)
            {
                wallLength.transform.localScale = new Vector3(textScal, -textScal, textScal);
            }
            else
            {
                wallLength.transform.localScale = new Vector3(textScal, textScal, textScal);
            }
        }
        // The scale bar's width follows the zoom, truncated to an int. Its height is 27 times the
        // scale. Example: a scale of 2 gives textScal 0.5, labels at 0.5 and a height of 54.
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)(curScaleSize * ShareMethods.exceptNum);
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27 / textScal);
        GameObject text = GlobalObject.bilichiBar.transform.GetChild(0).gameObject;
        // The bar's first child is shifted left by half of the width minus 55. Example: a width of
        // 200 places it at x -72.5.
        text.transform.localPosition = new Vector3(-(GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width - 55) / 2f, text.transform.localPosition.y, text.transform.localPosition.z);
    }

    /// <summary>
    /// 判断背景图是否超出边界
    /// </summary>
    /// <param name="isMove">是否改变背景图的位置</param>
    public bool isOutBGBorder(float cScaleSize, bool isMove)
    {
        // The allowed range grows linearly as the scale rises above minScaleSize. At minScaleSize,
        // x and y may range from -6000 to 6500. At minScaleSize + 0.1, the range is -10500 to
        // 11013.5.
        float maxX = ((cScaleSize - minScaleSize) * 45135) + 6500;
        float minX = ((cScaleSize - minScaleSize) * -45000) + -6000;
        float minY = ((cScaleSize - minScaleSize) * -45000) + -6000;
        float maxY = ((cScaleSize - minScaleSize) * 45135) + 6500;
        // Checks run in a fixed order: x at or above max, x below min, y at or above max, y at or
        // below min. Only the first violation is handled. When isMove is set, that axis is pulled
        // 100 units back inside.
        if (this.houseParent.transform.localPosition.x >= maxX)
        {
            if (isMove)
            {
                this.houseParent.transform.localPosition = new Vector3(maxX - 100, this.houseParent.transform.localPosition.y, this.houseParent.transform.localPosition.z);
            }
            return false;
        }
        else if (this.houseParent.transform.localPosition.x < minX)
        {
            if (isMove)
            {
                this.houseParent.transform.localPosition = new Vector3(minX + 100, this.houseParent.transform.localPosition.y, this.houseParent.transform.localPosition.z);
            }
            return false;
        }
        else if (this.houseParent.transform.localPosition.y >= maxY)
        {
            if (isMove)
            {
                this.houseParent.transform.localPosition = new Vector3(this.houseParent.transform.localPosition.x, maxY - 100, this.houseParent.transform.localPosition.z);
            }
            return false;
        }
        else if (this.houseParent.transform.localPosition.y <= minY)
        {
            if (isMove)
            {
                this.houseParent.transform.localPosition = new Vector3(this.houseParent.transform.localPosition.x, minY + 100, this.houseParent.transform.localPosition.z);
            }
            return false;
        }

        // Returns true only when houseParent's local position is inside all four limits. Otherwise
        // it returns false.
        return true;
    }
}
