/*
 * Builds point lists and face data for a cloud render request from the 3D house scene. Wall
 * outlines are written as floor-plane points, with world x as X and world z as Y, taken from
 * WallMeshInfo corners 2 and 3. The tile-band and skirting helpers split the segment between those
 * corners at each door, window or hole that matters at their height, so each opening becomes a
 * pair of edge points between the two corners. CheckWallInRoom tests wall membership by raycasting
 * down from a wall endpoint onto the room's floor object. The beam/column method turns a face mesh
 * into world-space vertices, detaching the face and then parenting it under parentObj.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class CHouse3D : MonoBehaviour
{
    
    /// <summary>
    /// 图片枪墙体
    /// </summary>
    /// <param name="points">输出列表</param>
    /// <param name="wmiA">A墙</param>
    /// <param name="wmiB">B墙</param>
    /// <param name="isMeshA">是否是墙体贴图A</param>
    private void SetGeQiangMeshPoints(List<CloudRenderPointDto> points, WallMeshInfo wmiA, WallMeshInfo wmiB, bool isMeshA)
    {
        // isMeshA picks which wall's corners stay exact: for A, both of A's corners are used as
        // they are and B's corners are pulled toward A's; otherwise only B's corner 3 stays exact.
        // The four points go corner 3, corner 2, then the other wall's corner 2 and corner 3, so
        // they form one closed loop.
        if (isMeshA)
        {
            CloudRenderPointDto xiaDian1 = new CloudRenderPointDto();
            xiaDian1.X = wmiA.points[3].x;//左交线
            xiaDian1.Y = wmiA.points[3].z;//左交线
            points.Add(xiaDian1);
            CloudRenderPointDto xiaDian2 = new CloudRenderPointDto();
            xiaDian2.X = wmiA.points[2].x; //左基线
            xiaDian2.Y = wmiA.points[2].z; //左基线
            points.Add(xiaDian2);
            CloudRenderPointDto xiaDian3 = new CloudRenderPointDto();
            // MoveTowards shifts by at most 0.001 along the line to the target and returns the
            // target itself if it is closer than that; e.g. B corner 2 at (5,0,0) toward A corner
            // 2 at (0,0,0) gives (4.999,0,0), and its x and z become X and Y.
            Vector3 v3 = Vector3.MoveTowards(wmiB.points[2], wmiA.points[2], 0.001f);//右基线 考虑了墙厚
            xiaDian3.X = v3.x;
            xiaDian3.Y = v3.z;
            points.Add(xiaDian3);
            CloudRenderPointDto xiaDian4 = new CloudRenderPointDto();
            v3 = Vector3.MoveTowards(wmiB.points[3], wmiA.points[3], 0.001f);//右交线 考虑了墙厚
            xiaDian4.X = v3.x;
            xiaDian4.Y = v3.z;
            points.Add(xiaDian4);
        }
        else
        {
            CloudRenderPointDto xiaDian1 = new CloudRenderPointDto();
            xiaDian1.X = wmiB.points[3].x;//右交线
            xiaDian1.Y = wmiB.points[3].z;//右交线
            points.Add(xiaDian1);
            CloudRenderPointDto xiaDian2 = new CloudRenderPointDto();
            // On the B side, B's corner 2 is nudged toward B's own corner 3 rather than toward
            // wall A, while both of A's corners are nudged toward B.
            Vector3 v3 = Vector3.MoveTowards(wmiB.points[2], wmiB.points[3], 0.001f);//右基线 考虑了墙厚
            xiaDian2.X = v3.x;
            xiaDian2.Y = v3.z;
            points.Add(xiaDian2);
            CloudRenderPointDto xiaDian3 = new CloudRenderPointDto();
            v3 = Vector3.MoveTowards(wmiA.points[2], wmiB.points[2], 0.001f);//左基线 考虑了墙厚
            xiaDian3.X = v3.x;
            xiaDian3.Y = v3.z;
            points.Add(xiaDian3);
            CloudRenderPointDto xiaDian4 = new CloudRenderPointDto();
            v3 = Vector3.MoveTowards(wmiA.points[3], wmiB.points[3], 0.001f);//左交线 考虑了墙厚
            xiaDian4.X = v3.x;
            xiaDian4.Y = v3.z;
            points.Add(xiaDian4);
        }
    }

    /// <summary>
    /// 铺砖腰线点
    /// </summary>
    /// <param name="wallDto"></param>
    /// <param name="v3s"></param>
    /// <returns></returns>
    private List<CloudRenderPointDto> GetYaoXianPoint(RoomWallDto wallDto, Vector3[] v3s, bool isMeshA, float marginFloor)
    {
        // The result always starts with corner 3 and ends with corner 2, with two edge points per
        // remaining opening between them; every point carries the same Z, the band height
        // marginFloor / exceptNum / furnitureScale.
        List<CloudRenderPointDto> result = new List<CloudRenderPointDto>();
        CloudRenderPointDto xiaDian1 = new CloudRenderPointDto();
        xiaDian1.X = v3s[3].x;//左交线
        xiaDian1.Y = v3s[3].z;//左交线
        xiaDian1.Z = marginFloor / ShareMethods.exceptNum/ ShareMethods.furnitureScale;//底部还是左交距地高度
        result.Add(xiaDian1);

        //获取墙上门窗洞的位置
        if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0 ||
            wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0 ||
            wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
        {
            List<MyDoorWinInWall> dws = null;
            // isMeshA is forwarded unchanged to select which side's openings are listed.
            if (isMeshA)
            {
                cHouse3D.GetDoorWinListByWall(wallDto, out dws, true);
            }
            else
            {
                cHouse3D.GetDoorWinListByWall(wallDto, out dws, false);
            }
            // Iterating backwards lets items be removed from dws without skipping elements that
            // have not been visited yet.
            for (int i = dws.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall dw = dws[i];
                float margin = 0;
                float length = 0;
                if (dw._myDoor != null)
                {
                    // realSize is split on '_': part 2 gives the opening's vertical extent here,
                    // and part 0 gives its width in the next loop; a string with fewer than three
                    // parts would throw on the index.
                    string[] sizeArr = dw._myDoor.realSize.Split('_');
                    margin = dw._myDoor.marginFloor / ShareMethods.exceptNum;//门 距离地面高度
                    length = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//门厚度
                }
                else if (dw._myWin != null)
                {
                    string[] sizeArr = dw._myWin.realSize.Split('_');
                    margin = dw._myWin.marginFloor / ShareMethods.exceptNum;//窗 距离地面高度
                    length = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//窗厚度
                }
                else if (dw._myHole != null)
                {
                    string[] sizeArr = dw._myHole.realSize.Split('_');
                    margin = dw._myHole.marginFloor / ShareMethods.exceptNum;//洞 距离地面高度
                    length = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//洞厚度
                }
                // An opening stays only if the band height lies inside its vertical span,
                // inclusive at both ends; e.g. band 1.0 with margin 0.9 and length 1.2 gives 0.9 ≤
                // 1.0 ≤ 2.1, so it stays, while an opening with margin 1.5 is removed.
                if (margin <= marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale && (marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) <= (margin + length))
                {//腰线高度在门窗洞范围内 则不被移除
                    continue;
                }
                dws.Remove(dw);//剩余的门窗为影响铺砖的门窗
            }
            // Only indices 0 and 1 are read later, so every opening edge is measured from corner 3
            // along the same corner-3-to-corner-2 segment, however many points are appended.
            List<Vector3> v3sList = new List<Vector3>(); v3sList.Add(v3s[3]); v3sList.Add(v3s[2]);//第一个点为左交线 第二个点为左基线
            for (int j = 0; j < dws.Count; j++)
            {
                MyDoorWinInWall dw = dws[j];
                float width = 0;
                if (dw._myDoor != null)
                {
                    string[] sizeArr = dw._myDoor.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//门宽度
                }
                else if (dw._myWin != null)
                {
                    string[] sizeArr = dw._myWin.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//窗宽度
                }
                else if (dw._myHole != null)
                {
                    string[] sizeArr = dw._myHole.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//洞宽度
                }
                // marginLeft is taken as the opening's centre; e.g. marginLeft / exceptNum = 2.0
                // and width 0.8 put the edges at 1.6 and 2.4.
                float margin = (float)dw.marginLeft / ShareMethods.exceptNum - width / 2f;//门窗洞与梁面左交线距离(第一个门窗洞画的左交线位置)
                float marginNext = (float)dw.marginLeft / ShareMethods.exceptNum + width / 2f;//(第一个门窗洞画的右交线位置)
                // Edge points are emitted in the order dws is returned; nothing here sorts them by
                // distance along the wall.
                Vector3 v31 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(v3sList[0], v3sList[1], margin);//起点为左交线
                v3sList.Add(v31);
                CloudRenderPointDto xiaDian11 = new CloudRenderPointDto();
                xiaDian11.X = v31.x; //左基线
                xiaDian11.Y = v31.z; //左基线
                xiaDian11.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                result.Add(xiaDian11);

                Vector3 v32 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(v3sList[0], v3sList[1], marginNext);
                v3sList.Add(v32);
                CloudRenderPointDto xiaDian13 = new CloudRenderPointDto();
                xiaDian13.X = v32.x; //左基线
                xiaDian13.Y = v32.z; //左基线
                xiaDian13.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                result.Add(xiaDian13);
            }
        }

        // The closing corner 2 point is added even when no opening is present, so a wall without
        // openings yields exactly two points.
        CloudRenderPointDto xiaDian2 = new CloudRenderPointDto();
        xiaDian2.X = v3s[2].x; //左基线
        xiaDian2.Y = v3s[2].z; //左基线
        xiaDian2.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;//底部还是左交距地高度
        result.Add(xiaDian2);
        return result;
    }

    /// <summary>
    /// 判断是否包含墙
    /// </summary>
    /// <param name="_roomWall"></param>
    /// <param name="_room"></param>
    /// <returns></returns>
    private bool CheckWallInRoom(RoomWallDto _roomWall, RoomDto _room)
    {
        // A wall is checked only when at least one endpoint is in the room's point list; otherwise
        // the result is false without any raycast.
        bool isIn = false;
        if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID) || _room.PointGUIDList.Contains(_roomWall.EndPointGUID))
        {
            RaycastHit[] chitss = null;
            //由线的一个点向另一端点其发射射线，如果射线能与该线的FloorGUID的线相交（即交点处FloorGUID相等）那么该墙属于该房间之中；
            if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID))
            {
                RoomPointDto point1 = ShareMethods.GetPointDataByGUID(_roomWall.EndPointGUID);
                float posX1 = (float)point1.x / exceptNum;
                float posZ1 = (float)point1.y / exceptNum;
                chitss = Physics.RaycastAll(new Vector3(posX1, 1, posZ1), -Vector3.up, 10000);
            }
            else if (_room.PointGUIDList.Contains(_roomWall.EndPointGUID))
            {
                RoomPointDto point2 = ShareMethods.GetPointDataByGUID(_roomWall.BeginPointGUID);
                float posX2 = (float)point2.x / exceptNum;
                float posZ2 = (float)point2.y / exceptNum;
                chitss = Physics.RaycastAll(new Vector3(posX2, 1, posZ2), -Vector3.up, 10000);
            }
            // The first hit whose object name contains both "_3DFloor" and the room's gUID marks
            // the wall as inside; any other hits are ignored.
            if (chitss.Length > 0)
            {
                for (int i = 0; i < chitss.Length; i++)
                {
                    RaycastHit _rhit = chitss[i];
                    if (_rhit.transform.name.Contains("_3DFloor") && _rhit.transform.name.Contains(_room.gUID))
                    {
                        isIn = true;
                        break;
                    }
                }
            }
        }
        return isIn;
    }
    /// <summary>
    /// 获取相对梁面剔除门洞窗洞之后的坐标
    /// </summary>
    /// <param name="wallDto"></param>
    /// <param name="v3s"></param>
    /// <returns></returns>
    private List<CloudRenderPointDto> GetWallTiJiaoXianPoint(RoomWallDto wallDto, WallMeshInfo wmi, bool isMeshA, float jiaoXianHeight)
    {
        // Same shape as the tile-band list but without Z: corner 3 first, corner 2 last, and
        // opening edge pairs between them.
        List<CloudRenderPointDto> result = new List<CloudRenderPointDto>();
        CloudRenderPointDto xiaDian1 = new CloudRenderPointDto();
        xiaDian1.X = wmi.points[3].x;//左交线
        xiaDian1.Y = wmi.points[3].z;//左交线
        result.Add(xiaDian1);

        //获取墙上门窗洞的位置
        if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0 ||
            wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0 ||
            wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
        {
            List<MyDoorWinInWall> dws = null;
            if (isMeshA)
            {

                cHouse3D.GetDoorWinListByWall(wallDto, out dws, true);
            }
            else
            {
                cHouse3D.GetDoorWinListByWall(wallDto, out dws, false);
            }
            // Iterates backwards so removals from dws do not skip entries.
            for (int i = dws.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall dw = dws[i];
                float sml = 0;
                if (dw._myDoor != null)
                {
                    sml = (float)dw._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (dw._myWin != null)
                {
                    sml = (float)dw._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (dw._myHole != null)
                {
                    sml = (float)dw._myHole.marginFloor / ShareMethods.exceptNum;
                }
                // Openings whose floor clearance is strictly above jiaoXianHeight / exceptNum are
                // dropped, and equal heights are kept; e.g. with a limit of 0.1, a door at 0 stays
                // and a window at 0.9 is removed.
                if (sml > jiaoXianHeight / ShareMethods.exceptNum)
                {//门窗洞离地高度 比提交线距离地面高度 高 则 无影响力
                    dws.Remove(dw);
                }
            }
            // As in the tile-band method, only the first two entries are read, so every edge is
            // measured from corner 3 toward corner 2.
            List<Vector3> v3sList = new List<Vector3>(); v3sList.Add(wmi.points[3]); v3sList.Add(wmi.points[2]);//第一个点为左交线 第二个点为左基线
            for (int j = 0; j < dws.Count; j++)
            {
                MyDoorWinInWall dw = dws[j];
                float width = 0;
                if (dw._myDoor != null)
                {
                    string[] sizeArr = dw._myDoor.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//门宽度
                }
                else if (dw._myWin != null)
                {
                    string[] sizeArr = dw._myWin.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//窗宽度
                }
                else if (dw._myHole != null)
                {
                    string[] sizeArr = dw._myHole.realSize.Split('_');
                    width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;//洞宽度
                }
                // Edges lie at centre ± width / 2 along the wall; e.g. centre 3.0 and width 1.0
                // give 2.5 and 3.5.
                float margin = (float)dw.marginLeft / ShareMethods.exceptNum - width / 2f;//门窗洞与梁面左交线距离(第一个门窗洞画的左交线位置)
                float marginNext = (float)dw.marginLeft / ShareMethods.exceptNum + width / 2f;//(第一个门窗洞画的右交线位置)
                Vector3 v31 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(v3sList[0], v3sList[1], margin);//起点为左交线
                v3sList.Add(v31);
                CloudRenderPointDto xiaDian11 = new CloudRenderPointDto();
                xiaDian11.X = v31.x; //左基线
                xiaDian11.Y = v31.z; //左基线
                result.Add(xiaDian11);

                Vector3 v32 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(v3sList[0], v3sList[1], marginNext);
                v3sList.Add(v32);
                CloudRenderPointDto xiaDian13 = new CloudRenderPointDto();
                xiaDian13.X = v32.x; //左基线
                xiaDian13.Y = v32.z; //左基线
                result.Add(xiaDian13);
            }
        }
        CloudRenderPointDto xiaDian2 = new CloudRenderPointDto();
        xiaDian2.X = wmi.points[2].x;//左基线
        xiaDian2.Y = wmi.points[2].z;//左基线
        result.Add(xiaDian2);
        return result;
    }

    /// <summary>
    /// 梁柱面设置数据
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_proData"></param>
    /// <param name="parentObj"></param>
    /// <param name="mianGObj"></param>
    /// <param name="proType"></param>
    /// <param name="textureID"></param>
    private void SetCloudRenderResultLiangOrZhuMianData(CloudRenderResult cloudRender, RoomProductDto _proData, GameObject parentObj, GameObject mianGObj, CloudRenderProType proType,long textureID)
    {
        // Without either object there is no face to read, so nothing is added to cloudRender.
        if (parentObj == null ||mianGObj==null)
        {
            return;
        }


        CloudRenderLiangOrZhuMianDto liangOrZhu23 = new CloudRenderLiangOrZhuMianDto();
        liangOrZhu23.Width = _proData.liangZhuTexProTexWidth;
        liangOrZhu23.Height = _proData.liangZhuTexProTexHeight;
        // If realSize does not have exactly three parts, all three values stay 0; a part that
        // fails to parse becomes 0, and the parts after it are not parsed because of
        // short-circuiting, so they stay 0.
        string[] realSizes = _proData.realSize.Split('_');
        float rXPos = 0;
        float rYPos = 0;
        float rZPos = 0;
        if (realSizes.Length == 3 && float.TryParse(realSizes[0], out rXPos) && float.TryParse(realSizes[1], out rYPos) && float.TryParse(realSizes[2], out rZPos))
        { }

        // The face name picks which two size values become width and height, and beams and columns
        // map the same names differently; e.g. a beam with realSize "300_200_400" and face
        // furniture03 gets width 300 and height 200. Names outside furniture01–06 leave both
        // fields unset.
        if (proType == CloudRenderProType.Liang)
        {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                liangOrZhu23.mianWidth = rXPos;
                liangOrZhu23.mianHigh = rZPos;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                liangOrZhu23.mianWidth = rXPos;
                liangOrZhu23.mianHigh = rYPos;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                liangOrZhu23.mianWidth = rYPos;
                liangOrZhu23.mianHigh = rZPos;
            }
        }
        else if (proType == CloudRenderProType.ZhuZi)
        {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                liangOrZhu23.mianWidth = rXPos;
                liangOrZhu23.mianHigh = rZPos;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                liangOrZhu23.mianWidth = rYPos;
                liangOrZhu23.mianHigh = rZPos;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                liangOrZhu23.mianWidth = rXPos;
                liangOrZhu23.mianHigh = rYPos;
            }
        }

        liangOrZhu23.textureID = textureID;
        // After the vertices are read, the face is parented under parentObj, whatever parent it
        // had before.
        mianGObj.transform.parent = null;
        MeshFilter _mf = mianGObj.GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this object its own mesh instance; its local vertices are turned
        // into world positions with TransformPoint.
        Mesh _mesh = _mf.mesh;
        for (int j = 0; j < _mesh.vertices.Length; j++)
        {
            Vector3 _v3 = _mesh.vertices[j];
            Vector3 wPos = mianGObj.transform.TransformPoint(_v3);
            CloudRenderPointDto point11 = new CloudRenderPointDto();
            // Unlike the wall points, these keep world x, y and z as X, Y and Z, so face points
            // are full 3D positions.
            point11.X = wPos.x;
            point11.Y = wPos.y;
            point11.Z = wPos.z;
            liangOrZhu23.points.Add(point11);
        }
        mianGObj.transform.parent = parentObj.transform;
        cloudRender.liangOrZhuMians.Add(liangOrZhu23);
    }


}
