/*
 * Builds and refreshes the geometry for a BoDaXian border described by a BoDaXianDto, which holds
 * an ordered point list, walls that reference points by GUID, a width and textures.
 * RefulshBoDaXianLineMesh turns one wall into a four-vertex quad whose ends are mitred against the
 * neighbouring edges of the closed point loop. createBoDaXianPointObj and createBoDaXianPointObj2D
 * walk the walls in order and test the turn at each wall's begin point. At each such point they
 * create, show or hide a corner object named by the point's GUID, under either the 3D or the 2D
 * parent. createBoDaXianFenQuObj2D is a coroutine that finds or creates the 2D zone object by the
 * DTO's GUID, rebuilds its mesh and material, waits for any floor download, and then attaches
 * custom images. Corner rotation comes from getCurrentCornerAngle, which first snaps both wall
 * angles to 0, 90, 180 or 270 through betweenTwoNumbersValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
public partial class DownloadAndCreateAssect : MonoBehaviour
{

    #region 所有自定义界面相关（如墙体，吊顶，踢脚线等）
    /// <summary>
    /// 刷新 波打线直线
    /// </summary>
    public void RefulshBoDaXianLineMesh(GameObject boLineObj, BoDaXianWallDto cBoWallDto, BoDaXianDto boDto)
    {
        // Both endpoints are looked up by GUID and their X and Y are read with no null check, so
        // both GUIDs of the wall are expected to resolve within boDto.
        BoDaXianPointDto beginBoDaXianPoint = getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDto);
        BoDaXianPointDto endBoDaXianPoint = getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDto);

        Vector2 topPoint = new Vector2((float)beginBoDaXianPoint.X, (float)beginBoDaXianPoint.Y);
        Vector2 buttonPoint = new Vector2((float)endBoDaXianPoint.X, (float)endBoDaXianPoint.Y);

        //新概念是对象自身的uv不再动   眼睛看到的东西便是缩放以后再乘以 动态物体的那个数据因子（这个数据因子是相机决定的）  这就  实现了所有的都是等比缩放的了 
        float distance = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(topPoint.x, topPoint.y), new Vector2(buttonPoint.x, buttonPoint.y));

        // These four points form a window on the closed loop around the wall's begin point:
        // first→second is the preceding edge, second→three is the wall itself and three→four is
        // the following edge.
        BoDaXianPointDto firstBoDto = null;
        BoDaXianPointDto secondBoDto = null;
        BoDaXianPointDto threeBoDto = null;
        BoDaXianPointDto fourBoDto = null;
        // getp gets half the border width converted by furnitureScale; for example, Width 200 with
        // a furnitureScale of 10 would give an offset of 10 on each side of the wall line.
        Vector2[] pointArray = DrawRoomScript.drawRoomScript.shareMathD.getp(topPoint, buttonPoint, (float)(boDto.Width / ShareMethods.furnitureScale / 2.0f));

        // The loop does not break on a match, so if two points shared a GUID, the later index
        // would decide the window.
        for (int i = 0; i < boDto.BoDaXianPoints.Count; i++)
        {
            //启始点的逻辑
            if (beginBoDaXianPoint.GUID == boDto.BoDaXianPoints[i].GUID)
            {
                // The begin point is first in the list, so the preceding edge wraps to the last
                // point; with 4 points the window is 3,0,1,2. With fewer than 3 points, three and
                // four stay null and the method returns early.
                if (0 == i)
                {
                    firstBoDto = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    secondBoDto = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 3)
                    {
                        threeBoDto = boDto.BoDaXianPoints[1];
                        fourBoDto = boDto.BoDaXianPoints[2];
                    }
                }
                else if (boDto.BoDaXianPoints.Count - 1 == i)
                {
                    if ((boDto.BoDaXianPoints.Count - 2) >= 0)
                    {
                        firstBoDto = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 2];
                        secondBoDto = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    }
                    threeBoDto = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 2)
                    {
                        fourBoDto = boDto.BoDaXianPoints[1];
                    }
                }
                else if (boDto.BoDaXianPoints.Count - 2 == i)
                {
                    if (i - 1 >= 0)
                    {
                        firstBoDto = boDto.BoDaXianPoints[i - 1];
                    }
                    secondBoDto = boDto.BoDaXianPoints[i];
                    if (boDto.BoDaXianPoints.Count > i + 1)
                    {
                        threeBoDto = boDto.BoDaXianPoints[i + 1];
                    }
                    fourBoDto = boDto.BoDaXianPoints[0];
                }
                else
                {
                    if (i - 1 >= 0)
                    {
                        firstBoDto = boDto.BoDaXianPoints[i - 1];
                    }
                    secondBoDto = boDto.BoDaXianPoints[i];
                    if (boDto.BoDaXianPoints.Count > i + 1)
                    {
                        threeBoDto = boDto.BoDaXianPoints[i + 1];
                    }
                    if (boDto.BoDaXianPoints.Count > i + 2)
                    {
                        fourBoDto = boDto.BoDaXianPoints[i + 2];
                    }
                }
            }
        }
        // If any neighbour is missing, the method leaves the existing mesh, collider and tiling
        // untouched.
        if (firstBoDto == null || secondBoDto == null || threeBoDto == null || fourBoDto == null)
        {
            return;
        }

        Vector2 topFirstPoint = new Vector2((float)firstBoDto.X, (float)firstBoDto.Y);
        Vector2 topSecondPoint = new Vector2((float)secondBoDto.X, (float)secondBoDto.Y);
        Vector2 topThreePoint = new Vector2((float)threeBoDto.X, (float)threeBoDto.Y);
        Vector2 topFourPoint = new Vector2((float)fourBoDto.X, (float)fourBoDto.Y);

        // The preceding and following edges are offset by the same half width, so their side lines
        // can be intersected with the wall's side lines to form mitred joints.
        Vector2[] pointFirstArray = DrawRoomScript.drawRoomScript.shareMathD.getp(topFirstPoint, topSecondPoint, (float)(boDto.Width / ShareMethods.furnitureScale / 2.0f));
        Vector2[] pointFourArray = DrawRoomScript.drawRoomScript.shareMathD.getp(topThreePoint, topFourPoint, (float)(boDto.Width / ShareMethods.furnitureScale / 2.0f));

        // The begin-side corners are moved to where the wall's two offset sides (0→1 and 3→2) meet
        // the preceding edge's matching sides.
        pointArray[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(pointArray[0], pointArray[1], pointFirstArray[0], pointFirstArray[1]);
        pointArray[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(pointArray[3], pointArray[2], pointFirstArray[3], pointFirstArray[2]);

        // When an intersection comes back as NaN, the corner falls back to the preceding edge's
        // own offset end point instead of the mitre.
        if (float.IsNaN(pointArray[0].x) || float.IsNaN(pointArray[0].y))
        {
            pointArray[0] = pointFirstArray[1];
        }
        if (float.IsNaN(pointArray[3].x) || float.IsNaN(pointArray[3].y))
        {
            pointArray[3] = pointFirstArray[2];
        }
        // The end-side intersections use segments that start from the already-adjusted begin
        // corners, so the begin side has to be processed first.
        pointArray[1] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(pointArray[0], pointArray[1], pointFourArray[0], pointFourArray[1]);

        pointArray[2] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(pointArray[3], pointArray[2], pointFourArray[3], pointFourArray[2]);

        // The same NaN fallback applies at the end side, using the following edge's offset start
        // points.
        if (float.IsNaN(pointArray[1].x) || float.IsNaN(pointArray[1].y))
        {
            pointArray[1] = pointFourArray[0];
        }
        if (float.IsNaN(pointArray[2].x) || float.IsNaN(pointArray[2].y))
        {
            pointArray[2] = pointFourArray[3];
        }
        // Plan coordinates are divided by exceptNum and placed in the XZ plane at y = 0, so plan Y
        // becomes world Z.
        List<Vector3> verticesList = new List<Vector3>();
        verticesList.Add(new Vector3(pointArray[0].x / ShareMethods.exceptNum, 0, pointArray[0].y / ShareMethods.exceptNum));
        verticesList.Add(new Vector3(pointArray[1].x / ShareMethods.exceptNum, 0, pointArray[1].y / ShareMethods.exceptNum));
        verticesList.Add(new Vector3(pointArray[2].x / ShareMethods.exceptNum, 0, pointArray[2].y / ShareMethods.exceptNum));
        verticesList.Add(new Vector3(pointArray[3].x / ShareMethods.exceptNum, 0, pointArray[3].y / ShareMethods.exceptNum));

        // The triangle order below is fixed, so when JudgeClockwise returns false for the corner
        // order, the object is mirrored with a Y scale of -1 instead of reordering the vertices.
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(pointArray)))
        {
            boLineObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            boLineObj.transform.localScale = new Vector3(1, -1, 1);
        }

        // Triangles 0-1-2 and 0-2-3 cover the quad; the UVs map corner 0 to (0,1), corner 1 to
        // (1,1), corner 2 to (1,0) and corner 3 to (0,0).
        Vector2[] uvs = new Vector2[verticesList.Count];
        int[] indexArray = { 0, 1, 2, 0, 2, 3 };
        //右下  右上  左上  左下   以后3DS导入Unity  场景旋转180度  这样数据才是正确的
        uvs[3] = new Vector2(0, 0);
        uvs[2] = new Vector2(1, 0);
        uvs[1] = new Vector2(1, 1);
        uvs[0] = new Vector2(0, 1);

        MeshFilter mf = null;
        // The object must already carry a MeshFilter; the whole mesh is replaced rather than
        // edited.
        mf = boLineObj.GetComponent<MeshFilter>();
        mf.mesh = ShareMethods.DrawMesh(verticesList.ToArray(), uvs, indexArray);

        // Only an object that already has a BoxCollider gets a new one, which Unity fits to the
        // rebuilt mesh when it is added; objects without one stay without one.
        if (boLineObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boLineObj.GetComponent<BoxCollider>());
            boLineObj.AddComponent<BoxCollider>();
        }

        // U tiling follows the wall length: the int-truncated distance is scaled back by
        // furnitureScale, divided by boDaXianDefUVW and then halved by widthTotal. For example, a
        // timeDistance of 6 gives a U scale of 3, while V always stays 1.
        float timeDistance = (distance * ShareMethods.furnitureScale) / ShareMethods.boDaXianDefUVW;
        float widthDistance = 1.0f;
        float widthTotal = 2.0f;

        //长  宽   

        boLineObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(timeDistance / widthTotal, widthDistance);
    }
    /// <summary>
    /// 2D counterpart of createBoDaXianPointObj: same turn test, but corners are placed in plan
    /// coordinates under BoDaXianParent_2D and rotated about Z.
    /// </summary>
    public void createBoDaXianPointObj2D(BoDaXianDto boDaXianDto)
    {
        // Nothing happens unless the DTO exists, has DeleteStatus 0 and has a corner texture URL
        // longer than 5 characters; with no URL, existing corners are neither shown nor hidden.
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == 0 && boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
        {
            BoDaXianWallDto cBoWallDto = null;
            BoDaXianWallDto lastBoWallDto = null;
            for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
            {
                // lastBoWallDto is wall i and cBoWallDto is the wall before it, wrapping to the
                // last wall when i is 0, so each wall's begin point is treated as the corner it
                // shares with the previous wall.
                lastBoWallDto = boDaXianDto.BoDaXianWalls[i];
                if (i == 0)
                {
                    cBoWallDto = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                }
                else
                {
                    cBoWallDto = boDaXianDto.BoDaXianWalls[i - 1];
                }
                BoDaXianPointDto cBoWallPointDto = downloadAndCreateAssect.getBoDaXianPointDto(lastBoWallDto.BeginPointGUID, boDaXianDto);
                if (cBoWallPointDto != null)
                {
                    BoDaXianPointDto cBoWallDtoTwo = downloadAndCreateAssect.getBoDaXianPointDto(lastBoWallDto.EndPointGUID, boDaXianDto);
                    float currWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)cBoWallPointDto.X, (float)cBoWallPointDto.Y), new Vector2((float)cBoWallDtoTwo.X, (float)cBoWallDtoTwo.Y));

                    BoDaXianPointDto lastWallPointStart = downloadAndCreateAssect.getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDaXianDto);
                    BoDaXianPointDto lastWallPointEnd = downloadAndCreateAssect.getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDaXianDto);
                    float lastWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)lastWallPointStart.X, (float)lastWallPointStart.Y), new Vector2((float)lastWallPointEnd.X, (float)lastWallPointEnd.Y));
                    // The difference of the absolute angles flags a right-angle turn; for example,
                    // current 90 and previous 0 give 90, and current -90 and previous 180 give
                    // -90. Only results strictly within 1 degree of ±90 or ±270 count, so straight
                    // joins and oblique turns hide the corner.
                    float angleAssign = Mathf.Abs(currWallAngle) - Mathf.Abs(lastWallAngle);

                    if (betweenTwoNumbers(angleAssign, 89, 91) || betweenTwoNumbers(angleAssign, -91, -89) || betweenTwoNumbers(angleAssign, 269, 271) || betweenTwoNumbers(angleAssign, -271, -269))
                    {
                        // Corners are looked up by point GUID under the 2D parent, so each point
                        // has at most one corner object; an existing one is only re-activated.
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, cBoWallPointDto.GUID) == null)
                        {
                            GameObject cWallObjParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, lastBoWallDto.GUID);

                            // NGUITools.AddChild creates the prefab under the 2D parent, and the
                            // object is placed at the raw plan X and Y with z -16, without the
                            // exceptNum division used in 3D.
                            GameObject cCornerObj = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.boDaXianZhuanJiao);
                            cCornerObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform;

                            cCornerObj.name = cBoWallPointDto.GUID;
                            cCornerObj.transform.localPosition = new Vector3((float)cBoWallPointDto.X, (float)cBoWallPointDto.Y, -16);
                            // In 2D the scale is the width divided by furnitureScale only, while
                            // the 3D version also divides by exceptNum.
                            float scale_except = (float)boDaXianDto.Width / ShareMethods.furnitureScale;

                            cCornerObj.transform.localScale = new Vector3(scale_except, scale_except, scale_except);

                            // In the 2D plane the corner turns about Z by cAngle + 180, with a
                            // fixed 180 on Y.
                            float cAngle = getCurrentCornerAngle(currWallAngle, lastWallAngle);

                            cCornerObj.transform.localEulerAngles = new Vector3(cCornerObj.transform.localEulerAngles.x,
                                180, cAngle + 180);

                            // Each corner gets its own new Diffuse material, which the texture
                            // download requested below targets through the corner object.
                            cCornerObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

                            // FurnitureInfo3D links the corner back to its BoDaXianDto.
                            FurnitureInfo3D furnitureInfo = cCornerObj.AddComponent<FurnitureInfo3D>();
                            furnitureInfo.boDaXianDto = boDaXianDto;

                            cCornerObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                            // The four square vertices, each side Width / 10, around the corner
                            // point are copied as-is in 2D, whereas the 3D version divides them by
                            // exceptNum.
                            List<Vector2> boDaxianPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(((float)boDaXianDto.Width / 10f), ((float)boDaXianDto.Width / 10f), new Vector2((float)cBoWallPointDto.X, (float)cBoWallPointDto.Y), 0);

                            List<Vector2> boDaxianPointList = new List<Vector2>();
                            for (int n = 0; n < boDaxianPoints.Count; n++)
                            {
                                Vector2 boDaxianPoint = new Vector2(boDaxianPoints[n].x, boDaxianPoints[n].y);
                                boDaxianPointList.Add(boDaxianPoint);
                            }

                            if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
                            {
                                // The corner texture is requested with
                                // DownLoadWallTextureCallBacks as the callback and the new corner
                                // object as its target.
                                addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, cCornerObj);
                                DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL, 0, null, 0, DownLoadWallTextureCallBacks, cCornerObj, boDaXianProductDto);
                            }
                        }
                        else
                        {
                            GameObject objInfo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, cBoWallPointDto.GUID);

                            if (objInfo.activeSelf == false)
                            {
                                objInfo.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // A corner that is no longer a right angle is only deactivated, not
                        // destroyed, so a later refresh with a right-angle turn re-activates the
                        // same object.
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, cBoWallPointDto.GUID) != null)
                        {
                            GameObject objInfo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, cBoWallPointDto.GUID);

                            if (objInfo.activeSelf == true)
                            {
                                objInfo.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 3D version of the corner pass: corners go under boDaXianParent, are positioned in
    /// exceptNum-scaled world units and turn about Y.
    /// </summary>
    public void createBoDaXianPointObj(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj");
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == 0 && boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
        {
            BoDaXianWallDto cBoWallDto = null;
            BoDaXianWallDto lastBoWallDto = null;
            for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
            {
                lastBoWallDto = boDaXianDto.BoDaXianWalls[i];
                if (i == 0)
                {
                    cBoWallDto = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                }
                else
                {
                    cBoWallDto = boDaXianDto.BoDaXianWalls[i - 1];
                }
                BoDaXianPointDto cBoWallPointDto = downloadAndCreateAssect.getBoDaXianPointDto(lastBoWallDto.BeginPointGUID, boDaXianDto);
                if (cBoWallPointDto != null)
                {
                    BoDaXianPointDto cBoWallDtoTwo = downloadAndCreateAssect.getBoDaXianPointDto(lastBoWallDto.EndPointGUID, boDaXianDto);
                    float currWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)cBoWallPointDto.X, (float)cBoWallPointDto.Y), new Vector2((float)cBoWallDtoTwo.X, (float)cBoWallDtoTwo.Y));

                    BoDaXianPointDto lastWallPointStart = downloadAndCreateAssect.getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDaXianDto);
                    BoDaXianPointDto lastWallPointEnd = downloadAndCreateAssect.getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDaXianDto);
                    float lastWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)lastWallPointStart.X, (float)lastWallPointStart.Y), new Vector2((float)lastWallPointEnd.X, (float)lastWallPointEnd.Y));
                    float angleAssign = Mathf.Abs(currWallAngle) - Mathf.Abs(lastWallAngle);//0  90  180  270


                    if (betweenTwoNumbers(angleAssign, 89, 91) || betweenTwoNumbers(angleAssign, -91, -89) || betweenTwoNumbers(angleAssign, 269, 271) || betweenTwoNumbers(angleAssign, -271, -269))
                    {
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cBoWallPointDto.GUID) == null)
                        {
                            GameObject cWallObjParent = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, lastBoWallDto.GUID);

                            // Unlike the 2D path, the prefab is instantiated and then re-parented
                            // by hand.
                            GameObject cCornerObj = (GameObject)Instantiate(GlobalObject.boDaXianZhuanJiao);
                            cCornerObj.transform.parent = GlobalObject.boDaXianParent.transform;

                            cCornerObj.name = cBoWallPointDto.GUID;
                            // Height is taken from the wall object named by the current wall's
                            // GUID, plus 0.0002 so the corner sits just above it; that wall object
                            // must already exist under boDaXianParent or this line throws.
                            cCornerObj.transform.localPosition = new Vector3((float)cBoWallPointDto.X / ShareMethods.exceptNum,
                                cWallObjParent.transform.localPosition.y + 0.0002f, (float)cBoWallPointDto.Y / ShareMethods.exceptNum);

                            // The width is converted the same way as the wall quads' vertices,
                            // through exceptNum and then furnitureScale.
                            float scale_except = ((float)boDaXianDto.Width / ShareMethods.exceptNum) / ShareMethods.furnitureScale;
                            cCornerObj.transform.localScale = new Vector3(scale_except, scale_except, scale_except);

                            float cAngle = getCurrentCornerAngle(currWallAngle, lastWallAngle);

                            // Only the Y rotation is replaced by cAngle; the prefab's X and Z
                            // rotations are kept.
                            cCornerObj.transform.localEulerAngles = new Vector3(cCornerObj.transform.localEulerAngles.x,
                                cAngle, cCornerObj.transform.localEulerAngles.z);

                            cCornerObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

                            FurnitureInfo3D furnitureInfo = cCornerObj.AddComponent<FurnitureInfo3D>();
                            furnitureInfo.boDaXianDto = boDaXianDto;

                            cCornerObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                            List<Vector2> boDaxianPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(((float)boDaXianDto.Width / 10f),
                                ((float)boDaXianDto.Width / 10f), new Vector2((float)cBoWallPointDto.X, (float)cBoWallPointDto.Y), 0);

                            List<Vector2> boDaxianPointList = new List<Vector2>();
                            for (int n = 0; n < boDaxianPoints.Count; n++)
                            {
                                Vector2 boDaxianPoint = new Vector2(boDaxianPoints[n].x / ShareMethods.exceptNum, boDaxianPoints[n].y / ShareMethods.exceptNum);
                                boDaxianPointList.Add(boDaxianPoint);
                            }

                            if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
                            {
                                addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, cCornerObj);
                                DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL, 0, null, 0, DownLoadWallTextureCallBacks, cCornerObj, boDaXianProductDto);
                            }

                        }
                        else
                        {
                            GameObject objInfo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cBoWallPointDto.GUID);

                            if (objInfo.activeSelf == false)
                            {
                                objInfo.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cBoWallPointDto.GUID) != null)
                        {
                            GameObject objInfo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cBoWallPointDto.GUID);

                            if (objInfo.activeSelf == true)
                            {
                                objInfo.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取 波打线转角 正确朝向
    /// </summary>
    /// <param name="currWallAngle"></param>
    /// <param name="lastWallAngle"></param>
    /// <returns></returns>
    private float getCurrentCornerAngle(float currWallAngle, float lastWallAngle)
    {
        // Both angles are snapped first, so the exact comparisons below only ever see 0, 90, 180
        // or 270. Eight pairs map to 90, -180, 0 or -90; any other pair, such as both 0, falls
        // through to 0. For example, current 90 with previous 0 gives 90.
        float cAngle = 0;
        currWallAngle = betweenTwoNumbersValue(currWallAngle);
        lastWallAngle = betweenTwoNumbersValue(lastWallAngle);

        if ((currWallAngle == 180 && lastWallAngle == 270) || (currWallAngle == 90 && lastWallAngle == 0))
        {
            cAngle = 90;
        }
        else if ((currWallAngle == 90 && lastWallAngle == 180) || (currWallAngle == 0 && lastWallAngle == 270))
        {
            cAngle = -180;
        }
        else if ((currWallAngle == 180 && lastWallAngle == 90) || (currWallAngle == 270 && lastWallAngle == 0))
        {
            cAngle = 0;
        }
        else if ((currWallAngle == 0 && lastWallAngle == 90) || (currWallAngle == 270 && lastWallAngle == 180))
        {
            cAngle = -90;
        }
        return cAngle;
    }
    /// <summary>
    /// 角度计算
    /// </summary>
    /// <param name="valueAngle"></param>
    /// <returns></returns>
    private float betweenTwoNumbersValue(float valueAngle)
    {
        // Each band is ±1 degree with open bounds: 90 and -270 become 90, -90 and 270 become 270,
        // and ±180 becomes 180. Anything else, including 0, 45 or exactly 91, becomes 0.
        float returnAngle = 0;
        if (betweenTwoNumbers(valueAngle, 89, 91) || betweenTwoNumbers(valueAngle, -271, -269))
        {
            returnAngle = 90;

        }
        else if (betweenTwoNumbers(valueAngle, -91, -89) || betweenTwoNumbers(valueAngle, 269, 271))
        {
            returnAngle = 270;
        }
        else if (betweenTwoNumbers(valueAngle, 179, 181) || betweenTwoNumbers(valueAngle, -181, -179))
        {
            returnAngle = 180;
        }
        else
        {
            returnAngle = 0;
        }
        return returnAngle;
    }
    /// <summary>
    /// 比较数值之间
    /// </summary>
    /// <param name="value"></param>
    /// <param name="minNum"></param>
    /// <param name="maxNum"></param>
    /// <returns></returns>
    private bool betweenTwoNumbers(float value, float minNum, float maxNum)
    {
        // Both bounds are exclusive, so betweenTwoNumbers(89, 89, 91) is false.
        if (value > minNum && value < maxNum) return true;
        return false;
    }
    /// <summary>
    /// 刷新 波打线 分区
    /// </summary>
    /// <param name="fenquObj"></param>
    /// <param name="cornerPoints"></param>
    public void RefreshCornerMesh(GameObject fenquObj, List<Vector2> cornerPoints)
    {
        // A null object or fewer than 3 points returns without touching the mesh, since at least
        // three points are needed to form one triangle.
        if (fenquObj == null)
        {
            return;
        }
        if (cornerPoints.Count < 3)
        {
            return;
        }

        MeshFilter mf = (MeshFilter)fenquObj.GetComponent(typeof(MeshFilter));
        Mesh cMesh = mf.mesh;
        // Triangles are cleared before vertices so that the old indices never point past a shorter
        // vertex array, which Unity rejects.
        cMesh.triangles = new int[0];
        cMesh.vertices = new Vector3[0];
        //把传入进的Vector2转换为以定的格式
        Vector2[] tmp1 = new Vector2[cornerPoints.Count];


        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 t1 = cornerPoints[i];
            tmp1[i] = new Vector2(t1.x, t1.y);
        }

        //对凹型多边形的点进行处理
        int[] trianges = TriangleSubdivision.TriangulatePolygon(tmp1);

        //将处理后的点转换为三为点
        Vector3[] vertices = new Vector3[tmp1.Length];
        // Each polygon point becomes a vertex at y = 0 in the same order, so the triangulation
        // indices stay valid for the vertex array.
        for (int j = 0; j < tmp1.Length; j++)
        {
            Vector2 tmp = tmp1[j];
            vertices[j] = new Vector3(tmp.x, 0, tmp.y);
        }

        // Vertices are assigned before triangles so that every triangle index refers to an
        // existing vertex.
        cMesh.vertices = vertices;
        cMesh.triangles = trianges;


        //以下处理地面UV贴图
        float maxX = cornerPoints[0].x;
        float maxZBot = cornerPoints[0].y;

        float minX = cornerPoints[0].x;
        float minZBot = cornerPoints[0].y;

        foreach (Vector2 tmp in cornerPoints)
        {
            if (tmp.x < maxX)
            {
                maxX = tmp.x;
            }

            if (tmp.y > maxZBot)
            {
                maxZBot = tmp.y;
            }

            if (tmp.x > minX)
            {
                minX = tmp.x;
            }

            if (tmp.y < minZBot)
            {
                minZBot = tmp.y;
            }
        }

        //根据处理后的点重新生成UV贴图
        Vector2[] uvArr = new Vector2[vertices.Length];

        // UVs are the raw X and Z of each vertex, so the texture is laid out in plan coordinates
        // rather than stretched to the polygon.
        for (int i = 0; i < vertices.Length; i++)
        {
            uvArr[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        cMesh.uv = uvArr;
        // Bounds and normals are recomputed because the vertex set was replaced.
        cMesh.RecalculateBounds();
        cMesh.RecalculateNormals();
    }
    /// <summary>
    /// Reuses the zone object found by the DTO's GUID under BoDaXianParent_2D, or creates one, and
    /// refreshes it on every call.
    /// </summary>
    public IEnumerator createBoDaXianFenQuObj2D(BoDaXianDto boDaXianDto)
    {
        GameObject fenquObj = null;
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID) != null)
        {
            fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID);
        }
        else
        {
            fenquObj = new GameObject();
            fenquObj.name = boDaXianDto.GUID;
            // New zone objects get the boDaXianFenQu tag, layer 20, a MeshFilter, a MeshRenderer
            // and a Diffuse material before their first refresh.
            fenquObj.tag = "boDaXianFenQu";
            fenquObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform;

            fenquObj.layer = 20;
            fenquObj.AddComponent<MeshFilter>();
            fenquObj.AddComponent<MeshRenderer>();
            fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

            FurnitureInfo3D furnitureInfo = fenquObj.AddComponent<FurnitureInfo3D>();
            furnitureInfo.boDaXianDto = boDaXianDto;


            // A new zone sits at z -5 under the 2D parent with unit scale.
            fenquObj.transform.localPosition = new Vector3(0, 0, -5f);
            fenquObj.transform.localScale = new Vector3(1, 1, 1);
        }
        {
            // The mesh is rebuilt from the DTO's points on every call, whether the object was
            // reused or newly created.
            List<Vector2> pointList = getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, false);
            RefreshBoDaXianFenQu(fenquObj, pointList, true, false);
            // Every MeshCollider on the zone is destroyed, not just the first.
            if (fenquObj.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] meshCollierArray = fenquObj.GetComponents<MeshCollider>();
                foreach (MeshCollider meshCollier in meshCollierArray)
                {
                    Destroy(meshCollier);
                }
            }
            //地面代码 
            fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            // A floor texture URL of "default" only resets the UVs to the default scale.
            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
            {
                ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);
            }
            else
            {
                // 颜色 拼贴
                ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);
                // Otherwise the UVs are first reset to the default scale, and a floor product, if
                // one is set, takes priority over a plain colour.
                if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL != string.Empty && boDaXianDto.FloorTex.ProductTexURL.Length > 0)
                {
                    // The yield waits for the shared floor download coroutine to finish before the
                    // UV scale is chosen.
                    Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                    //共用地板下载代码
                    yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj));
                    // A product sorted as defaultDiBanID returns to the default scale; the
                    // tile-size branch below needs defaultDiZhuanID, an ID above newDizhuanID and
                    // a non-empty TexSize.
                    if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)
                    {
                        ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);
                    }
                    else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID) > ShareMethods.newDizhuanID && boDaXianDto.FloorTex.TexSize != null && boDaXianDto.FloorTex.TexSize.Length > 0)
                    {
                        // TexSize is split on '_' and parsed with the invariant culture; for
                        // example, "600_300" passes 600 and 300 as the two UV scales.
                        string[] tex_require_Array = boDaXianDto.FloorTex.TexSize.Split('_');
                        ShareMethods.Refresh2DFloorMesh(fenquObj, (float)System.Convert.ToDouble(tex_require_Array[0], System.Globalization.CultureInfo.InvariantCulture), (float)System.Convert.ToDouble(tex_require_Array[1], System.Globalization.CultureInfo.InvariantCulture), true);
                    }
                }
                else if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != string.Empty)
                {

                    // The colour is read from BoDaXianTex.TexColor as three '_'-separated floats;
                    // for example, "1_0.5_0" gives Color(1, 0.5, 0) with alpha 1.
                    string[] tex_color_Array = boDaXianDto.BoDaXianTex.TexColor.Split('_');
                    fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(tex_color_Array[0], System.Globalization.CultureInfo.InvariantCulture),
                        float.Parse(tex_color_Array[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(tex_color_Array[2], System.Globalization.CultureInfo.InvariantCulture));
                }
            }


        }
        // Among custom images that are not marked deleted, a clone is kept of the last one whose
        // WallGUID contains the room GUID.
        HouseUsedCustomImage _newCustomImage = null;
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == CustomImageStatus.DELECT) continue;
            if (item.WallGUID.Contains(boDaXianDto.RoomGUID))
            {
                _newCustomImage = item.Clone();
            }
        }
        // The image is copied only when the isNewAndProgram flag is false and the zone has no
        // image yet; the copy gets a new GUID and is bound to this zone.
        if (_newCustomImage != null && !this.isNewAndProgram && !ShareMethods.currentProgramData.HouseUsedCustomImage.Any(x => x.WallGUID == fenquObj.name))
        {
            // The copy gets a fresh GUID, takes the zone's name (the DTO GUID) as its WallGUID and
            // is categorised as bodaxianfenqu before it is stored.
            _newCustomImage.gUID = System.Guid.NewGuid().ToString() + "";
            _newCustomImage.WallGUID = fenquObj.name;
            _newCustomImage.BelongCategory = "bodaxianfenqu";
            ShareMethods.currentProgramData.HouseUsedCustomImage.Add(_newCustomImage);
            StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_newCustomImage, true));
            // The Params flags mirror the copy's ShowType, with at most one of the three set to 1,
            // before the zone's image data is modified.
            Params p = new Params();
            p.width = _newCustomImage.Width;
            p.height = _newCustomImage.Height;
            if (_newCustomImage.ShowType == CustomImageType.JuZhong)
                p.isJuZhong = 1;
            if (_newCustomImage.ShowType == CustomImageType.PingPu)
                p.isPingPu = 1;
            if (_newCustomImage.ShowType == CustomImageType.ZhengPu)
                p.isZhengPu = 1;
            CHouse3D.cHouse3D.ModificationCustomImageData(p, fenquObj);
        }
        // Every image bound to this zone that is not marked deleted is drawn, including a copy
        // added just above.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == CustomImageStatus.DELECT) continue;
            if (item.WallGUID == fenquObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
            }
        }
    }
    #endregion

}
