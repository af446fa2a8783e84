/*
 * Handles point dragging in the floor-plan editor and the reference images shown behind the plan.
 * A downloaded plan image is scaled by the layout's scale and laid on a quad mesh; showing or
 * hiding it then recolors floors, walls and open-ended points. While a wall is being drawn, the
 * cursor marker snaps to nearby points, onto walls, and into horizontal or vertical alignment with
 * existing points. While a point is dragged, MovePoint snaps it, writes its position into the
 * point DTO and redraws its walls. On release, MovePointEnd either merges an open end into the
 * point it snapped to or splits a wall it was dropped on, using the overlapPoint and
 * isOverlapPoint fields left by the drag calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 加载平面图背景图
    /// </summary>
    /// <param name="texture">图片材质</param>
    /// <param name="obj">背景图GameObject</param>
    /// <param name="prodto">未使用参数，预留</param>
    /// <param name="downloadURL">未使用参数，预留</param>
    public void DownLoadMainTextureCallBack(Texture2D texture, GameObject obj, Products prodto, string downloadURL)
    {
        // Both null checks guard the whole load; if either is missing, nothing changes and the
        // image keeps its current shown or hidden state.
        if (texture != null && obj != null)
        {
            //边界情况判断，如果比例值为0则默认比例为1
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale < 0.0001f)
            {
                // Any scale below 0.0001, including zero or a negative value, is replaced by 1 and
                // written back into the layout data, so later readers see 1 as well; without this
                // the quad would collapse to nothing.
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = 1;
            }
            //计算出背景图片真正的宽度和高度
            float imgWidth = texture.width * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            // Example: an 800 by 600 pixel image with scale 0.5 gives a 400 by 300 quad in local
            // units.
            float imgHeight = texture.height * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            // The unscaled pixel size is kept in the facsimile fields, separate from the scaled
            // quad size passed to the mesh below.
            facsimileImgWidth = texture.width;
            // SetFacsimileImageUV runs before the show call because it adds the MeshFilter and
            // MeshRenderer to obj, and ShowHideFacsimileImage returns early when
            // GlobalObject.facsimileTexture lacks those components.
            facsimileImgHeight = texture.height;
            //设置图片UV坐标
            SetFacsimileImageUV(obj, imgWidth, imgHeight);
            //赋值图片
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            //显示图片
            ShowHideFacsimileImage("show");
        }
    }


    /// <summary>
    /// 设置图片UV坐标
    /// </summary>
    /// <param name="obj">GameObject</param>
    /// <param name="width">宽度</param>
    /// <param name="height">高度</param>
    public void SetBilichiImageUV(GameObject obj, float width, float height)
    {
        // The four corners are centred on the object's origin in the z = 0 plane, clockwise from
        // top-left; a width of 400 and a height of 300 put the corners at (±200, ±150).
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[6];
        vertices[0] = new Vector3(-width / 2, height / 2, 0);
        vertices[1] = new Vector3(width / 2, height / 2, 0);
        vertices[2] = new Vector3(width / 2, -height / 2, 0);
        vertices[3] = new Vector3(-width / 2, -height / 2, 0);

        // An existing MeshFilter is reused and a missing one is added, so repeated calls replace
        // the mesh instead of stacking components; a MeshRenderer is added only when absent.
        MeshFilter mesh = null;
        if (obj.GetComponent<MeshFilter>() == null)
        {
            mesh = obj.AddComponent<MeshFilter>();
        }
        else
        {
            mesh = obj.GetComponent<MeshFilter>();
        }
        if (obj.GetComponent<MeshRenderer>() == null)
        {
            obj.AddComponent<MeshRenderer>();
        }

        // The two triangles share the diagonal from corner 0 to corner 2 and together cover the
        // quad.
        triangles = new int[] { 0, 1, 2, 2, 3, 0 };

        // The material gets the Diffuse shader, a unit texture scale and
        // GlobalObject.bilichiTexture; the u coordinates below read that texture's width, so the
        // texture must be assigned first.
        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
        obj.GetComponent<Renderer>().material.mainTexture = GlobalObject.bilichiTexture;

        // u runs from 0 to width divided by the texture's pixel width, while v stays 0 to 1. For
        // example, a 500-unit quad on a 100-pixel-wide texture gets u up to 5, so the texture is
        // laid across it five times when it wraps.
        uv[3] = new Vector2(0, 0);
        uv[2] = new Vector2(width / obj.GetComponent<Renderer>().material.mainTexture.width, 0);
        uv[1] = new Vector2(width / obj.GetComponent<Renderer>().material.mainTexture.width, 1);
        uv[0] = new Vector2(0, 1);

        // ShareMethods.DrawMesh builds the mesh from the three arrays, and the result replaces
        // whatever mesh the filter held.
        mesh.mesh = ShareMethods.DrawMesh(vertices, uv, triangles);

        #region
        // The collider is sized on GlobalObject.bilichiObj rather than on obj, with the quad's
        // width and height and zero depth; an existing collider is resized rather than duplicated.
        if (GlobalObject.bilichiObj.GetComponent<BoxCollider>() == null)
        {
            BoxCollider boxCollider = GlobalObject.bilichiObj.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(width, height);
        }
        else
        {
            BoxCollider boxCollider = GlobalObject.bilichiObj.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(width, height);
        }
        #endregion
    }

    /// <summary>
    /// Builds the same centred quad as SetBilichiImageUV but maps the whole texture once (u and v
    /// from 0 to 1), so the image stretches to the given width and height. It assigns no texture
    /// and adds no collider; DownLoadMainTextureCallBack assigns the texture right after calling
    /// it.
    /// </summary>
    public void SetFacsimileImageUV(GameObject obj, float width, float height)
    {
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] triangles = new int[6];
        vertices[0] = new Vector3(-width / 2, height / 2, 0);
        vertices[1] = new Vector3(width / 2, height / 2, 0);
        vertices[2] = new Vector3(width / 2, -height / 2, 0);
        vertices[3] = new Vector3(-width / 2, -height / 2, 0);
        // uv[0] to uv[3] match the vertices top-left, top-right, bottom-right and bottom-left, so
        // the image appears upright with its bottom-left pixel at the bottom-left corner.
        uv[3] = new Vector2(0, 0);
        uv[2] = new Vector2(1, 0);
        uv[1] = new Vector2(1, 1);
        uv[0] = new Vector2(0, 1);

        MeshFilter mesh = null;
        if (obj.GetComponent<MeshFilter>() == null)
        {
            mesh = obj.AddComponent<MeshFilter>();
        }
        else
        {
            mesh = obj.GetComponent<MeshFilter>();
        }
        if (obj.GetComponent<MeshRenderer>() == null)
        {
            obj.AddComponent<MeshRenderer>();
        }

        triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        mesh.mesh = ShareMethods.DrawMesh(vertices, uv, triangles);

        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
    }

    /// <summary>
    /// 修改名称和地址，两项以下划线分隔传递
    /// </summary>
    /// <param name="name_address"></param>
    public void ChangeNameAndAddress(string name_address)
    {
        // Only the first two pieces are used. "Home_Road 5" sets the name "Home" and the address
        // "Road 5", and "A_B_C" drops "C". A string without '_' throws IndexOutOfRangeException on
        // the address line, after the name has already been set.
        string[] name_addrStr = name_address.Split('_');
        ShareMethods.currentProgramData.name = name_addrStr[0];
        ShareMethods.currentProgramData.HouseLayoutSolutionAddress = name_addrStr[1];
    }

    /// <summary>
    /// 显示隐藏效果图背景图片
    /// </summary>
    /// <param name="state"></param>
    public void ShowHideFacsimileImage(string state)
    {
        // Without a MeshFilter or MeshRenderer on the facsimile object, the call does nothing and
        // floors, walls and points keep their colors.
        if (GlobalObject.facsimileTexture.GetComponent<MeshFilter>() == null)
            return;
        if (GlobalObject.facsimileTexture.GetComponent<MeshRenderer>() == null)
            return;
        //show代表显示，那么需要设置一些组件的颜色
        if (state == "show")
        {
            // facsimileState records the mode. A state other than "show" or "hide" leaves both it
            // and the object's active flag untouched, but the floor recoloring below still runs
            // from the stored state.
            facsimileState = true;
            //显示效果图图片
            GlobalObject.facsimileTexture.SetActive(true);
        }
        else if (state == "hide")//hide代表隐藏，那么需要设置一些组件的颜色
        {
            facsimileState = false;
            //隐藏效果图图片
            GlobalObject.facsimileTexture.SetActive(false);
        }
        //地板,天花板设置颜色
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            var fGObj = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (!facsimileState)
            {
                fGObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            }
            else
            {
                fGObj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                fGObj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, .5f);
            }
        }

        // Walls and points are recolored after the floors, with the same state string.
        SetWallOrPointColor(state);
    }

    /// <summary>
    /// 设置点和墙体的颜色
    /// </summary>
    /// <param name="state">show改成平面图模式，hide改成正常户型图模式</param>
    public void SetWallOrPointColor(string state)
    {
        //墙
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            // Walls and points with DeleteStatus 1 stay in the lists as soft-deleted entries and
            // are skipped.
            if (wall.DeleteStatus == 1)
            {
                continue;
            }
            // A wall whose GameObject cannot be found is skipped, and any state other than "show"
            // or "hide" leaves wall colors as they are.
            GameObject wallObj = ShareMethods.GetWallGObj(wall);
            if (wallObj != null)
            {
                if (state == "show")
                {
                    // Accurate-draw walls are NGUI UITextures, the others (also a template or
                    // rectangle room's walls in a ProviderVersion 2 house) mesh renderers.
                    if (wallObj.GetComponent<UITexture>() != null)
                    {
                        wallObj.GetComponent<UITexture>().color = facsimileWallColor;
                    }
                    else
                    {
                        wallObj.GetComponent<Renderer>().material.color = facsimileWallColor;
                    }
                }
                else if (state == "hide")
                {
                    if (wallObj.GetComponent<UITexture>() != null)
                    {
                        wallObj.GetComponent<UITexture>().color = defaultWallColor;
                    }
                    else
                    {
                        wallObj.GetComponent<Renderer>().material.color = defaultWallColor;
                    }
                }
            }
        }
        //点
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            if (point.DeleteStatus == 1)
            {
                continue;
            }
            List<RoomWallDto> beginWallList = null;
            List<RoomWallDto> endWallList = null;
            // The point's walls come back in two lists, the begin walls and the end walls.
            ShareMethods.GetWallsByPoint(point, out beginWallList, out endWallList);
            GameObject pointObj = ShareMethods.GetPointGObj(point);
            if (pointObj != null)
            {
                // A point with exactly one wall is an open end of a wall chain: it turns red in
                // image mode and white again in normal mode. Every other live point is set white
                // whatever the state.
                if ((beginWallList.Count + endWallList.Count) == 1)
                {
                    if (state == "show")
                    {
                        pointObj.GetComponent<UISprite>().color = new Color(1f, 0f, 0f);
                    }
                    else if (state == "hide")
                    {
                        pointObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    }
                }
                else
                {
                    pointObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                }
            }
        }
    }

    /// <summary>
    /// 画墙的时候检查是否点与点吸附，如果吸附则跟随鼠标的GameObject跳到吸附点的位置
    /// 画墙的时候检查是否点与墙吸附，如果吸附则跟随鼠标的GameObject跳到吸附墙的位置
    /// 画墙的时候检查是否有水平线和垂直线出现
    /// </summary>
    private void CheckPointOverlapAndHorizontalAndVertical()
    {
        // The marker is hidden and both guide lines moved away first, so each call starts without
        // snap feedback; any snap below makes the marker visible again at alpha 0.2.
        RemoveFollowMouseGObjAndLine();
        //遍历每一个点，如果点与点重叠则设置点与点吸附
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            if (point == null || point.DeleteStatus == 1)
                continue;
            bool isOverlap;
            // The cursor marker's local position is compared with each live point. The first point
            // closer than overlapDifference wins: the marker jumps onto it, overlapPoint records
            // it and the loop stops.
            CheckPointIsOverlap(new Vector2((float)point.x, (float)point.y), new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y), out isOverlap);
            if (isOverlap)
            {
                isOverlapPoint = true;
                overlapPoint = point;
                followMouseGObj.transform.localPosition = new Vector3((float)point.x, (float)point.y, followMouseGObj.transform.localPosition.z);
                followMouseGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.2f);
                break;
            }
        }
        //遍历每一个墙，如果点距离墙的直线距离小于一定值则证明点与墙吸附在一起
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
                continue;
            RoomPointDto beginPoint;
            RoomPointDto endPoint;
            // Wall snapping runs after point snapping and starts from the marker position as it
            // stands, possibly already moved. GetPointIsAdsorbsSegment, given the same
            // overlapDifference tolerance, reports whether the marker is close enough to the
            // segment and returns the position to move it to.
            ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
            if (beginPoint != null && endPoint != null)
            {
                var p1 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                var p2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                Vector2 newpos = new Vector2(0f, 0f);
                bool isAdsorb = false;
                shareMathD.GetPointIsAdsorbsSegment(p1, p2, new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y)
                    , overlapDifference, out newpos, out isAdsorb);
                if (isAdsorb)
                {
                    isAdsorbsWall = true;
                    adsorbsWallObj = ShareMethods.GetWallGObj(wall);
                    // When the wall has no GameObject the flag is cleared again, but the marker
                    // still moves to the snapped position and the loop still stops.
                    if (adsorbsWallObj == null)
                    {
                        isAdsorbsWall = false;
                    }
                    followMouseGObj.transform.localPosition = new Vector3(newpos.x, newpos.y, followMouseGObj.transform.localPosition.z);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.2f);
                    break;
                }
            }
        }
        //创建房间的时候点与点不需要水平线和垂直线
        if (ShareMethods.isDragWallandPoint)
        {
            // Alignment guides run only while ShareMethods.isDragWallandPoint is set. Each live
            // point can pull the marker's y onto its row or its x onto its column, and later
            // points override earlier ones. Each point either places or moves away each guide
            // line, so the lines end up reflecting the last point checked.
            foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
            {
                if (point == null || point.DeleteStatus == 1)
                    continue;
                bool isHorizontal;
                bool isVertical;
                shareMathD.CheckPointHorizontalAndVertical(new Vector2((float)point.x, (float)point.y), new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y)
                    , out isHorizontal, out isVertical);
                if (isHorizontal)
                {
                    followMouseGObj.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, (float)point.y, followMouseGObj.transform.localPosition.z);
                    horizontalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -9f);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.2f);
                }
                else
                {
                    // Moving a guide line to (10000, 10000) takes it away from the drawing without
                    // deactivating it.
                    horizontalLine.transform.localPosition = new Vector3(10000, 10000, -9);
                }
                if (isVertical)
                {
                    followMouseGObj.transform.localPosition = new Vector3((float)point.x, followMouseGObj.transform.localPosition.y, followMouseGObj.transform.localPosition.z);
                    verticalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -15f);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.2f);
                }
                else
                {
                    verticalLine.transform.localPosition = new Vector3(10000, 10000, -10);
                }
            }
        }
    }

    /// <summary>
    /// 两个点进行判断它们是否重叠
    /// </summary>
    /// <param name="p1">点1</param>
    /// <param name="p2">点2</param>
    /// <param name="isOverlap">是否重叠</param>
    private void CheckPointIsOverlap(Vector2 p1, Vector2 p2, out bool isOverlap)
    {
        // Overlap requires the DistanceLine result to be strictly below overlapDifference. With a
        // tolerance of 10, for example, a distance of exactly 10 does not overlap but 9.9 does.
        isOverlap = false;
        var distance = shareMathD.DistanceLine(p1, p2);
        if (distance < overlapDifference)
        {
            isOverlap = true;
        }
    }

    /// <summary>
    /// 移除画墙的时候跟随鼠标的GameObject
    /// </summary>
    public void RemoveFollowMouseGObjAndLine()
    {
        // Alpha 0 hides the marker sprite without deactivating it, so followMouseGObj keeps
        // receiving positions; both guide lines move to (10000, 10000, 10000).
        followMouseGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
        horizontalLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        verticalLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
    }

    /// <summary>
    /// 点的移动处理功能
    /// </summary>
    /// <param name="curMovePointGObj">正在移动的点的GameObject</param>
    /// <param name="isUndoOrReDo">是否撤销或者重做过程中调用该方法</param>
    public void MovePoint(GameObject curMovePointGObj, bool isUndoOrReDo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint begin");
        RoomPointDto point = null;
        // The dragged point is found by matching its GameObject name against each live point's
        // gUID; without a match the method returns before anything is moved or redrawn.
        foreach (RoomPointDto point1 in ShareMethods.currentProgramData.PointList)
        {
            if (point1.DeleteStatus == 1)
            {
                continue;
            }
            if (point1.gUID == curMovePointGObj.name)
            {
                point = point1;
                break;
            }
        }
        if (point == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint PointList");
        // The dragged object's current position is tested against every other live point for a
        // merge. Each non-overlap resets isOverlapPoint, so it ends false when nothing matches;
        // the first accepted overlap sets it, records overlapPoint and stops the loop.
        foreach (RoomPointDto overlapPointObj in ShareMethods.currentProgramData.PointList)
        {
            if (overlapPointObj == null || overlapPointObj.DeleteStatus == 1 || overlapPointObj.gUID == curMovePointGObj.name)
            {
                continue;
            }
            bool isOverlap = false;
            CheckPointIsOverlap(new Vector2((float)overlapPointObj.x, (float)overlapPointObj.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isOverlap);
            List<RoomWallDto> beginWallList = new List<RoomWallDto>();
            List<RoomWallDto> endWallList = new List<RoomWallDto>();
            if (point != null)
            {
                ShareMethods.GetWallsByPoint(point, out beginWallList, out endWallList);
                // A point joined to two or more walls is never merged into another point; only a
                // point with one wall or none can be.
                if ((beginWallList.Count + endWallList.Count) > 1)
                {
                    isOverlap = false;
                }
                else
                {
                    List<RoomWallDto> beginWallList1 = null;
                    List<RoomWallDto> endWallList1 = null;
                    // For such a point, the walls at the candidate point are checked against the
                    // points that GetDragPointObtainOtherPoint returns for the dragged point.
                    ShareMethods.GetWallsByPoint(overlapPointObj, out beginWallList1, out endWallList1);

                    List<RoomPointDto> otherPointList = new List<RoomPointDto>();
                    ShareMethods.GetDragPointObtainOtherPoint(point, out otherPointList);

                    foreach (RoomWallDto wall in beginWallList1)
                    {
                        if (wall == null || wall.DeleteStatus == 1)
                        {
                            continue;
                        }
                        RoomPointDto beginPoint;
                        RoomPointDto endPoint;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                        if (beginPoint != null && endPoint != null)
                        {
                            foreach (RoomPointDto point1 in otherPointList)
                            {
                                if (point1 == null || point1.DeleteStatus == 1)
                                {
                                    continue;
                                }

                                // For each begin wall of the candidate, shareMathD.Angle is given
                                // the wall's begin point, then the other point, then the wall's
                                // end point. A NaN result counts as 0, and any value below
                                // shareMathD.twolineAngle cancels the merge and ends both loops.
                                float angle = shareMathD.Angle(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)point1.x, (float)point1.y), new Vector2((float)endPoint.x, (float)endPoint.y));
                                if (float.IsNaN(angle))
                                {
                                    angle = 0;
                                }
                                if (angle < shareMathD.twolineAngle)
                                {
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (!isOverlap)
                            {
                                break;
                            }
                        }
                    }



                    foreach (RoomWallDto wall in endWallList1)
                    {
                        if (wall == null || wall.DeleteStatus == 1)
                        {
                            continue;
                        }
                        RoomPointDto beginPoint;
                        RoomPointDto endPoint;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                        if (beginPoint != null && endPoint != null)
                        {
                            foreach (RoomPointDto point1 in otherPointList)
                            {
                                if (point1.DeleteStatus == 1)
                                {
                                    continue;
                                }

                                // The candidate's end walls get the same test with the wall's end
                                // and begin points passed in reverse order.
                                float angle = shareMathD.Angle(new Vector2((float)endPoint.x, (float)endPoint.y), new Vector2((float)point1.x, (float)point1.y), new Vector2((float)beginPoint.x, (float)beginPoint.y));
                                if (float.IsNaN(angle))
                                {
                                    angle = 0;
                                }
                                if (angle < shareMathD.twolineAngle)
                                {
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (!isOverlap)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (isOverlap)
            {
                isOverlapPoint = true;
                overlapPoint = overlapPointObj;
                // The dragged object jumps exactly onto the candidate's coordinates and keeps its
                // own z.
                curMovePointGObj.transform.localPosition = new Vector3((float)overlapPointObj.x, (float)overlapPointObj.y, curMovePointGObj.transform.localPosition.z);
                break;
            }
            else
            {
                isOverlapPoint = false;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo");
        // During undo or redo the mouse is ignored: only the merge snap above applies, and the
        // object's position is otherwise used as it is.
        if (!isUndoOrReDo)
        {
            Vector3 mousePosPoint = new Vector3();
            // The mouse is raycast from the NGUI camera, and the hit is converted into
            // GlobalObject.points local space. On a miss, mousePosPoint stays at the origin and
            // alignment is tested against (0, 0).
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                mousePosPoint = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }
            bool isHorizontal = false;
            Vector3 horizontalLinePos = Vector3.zero;
            bool isVertical = false;
            Vector3 verticalLinePos = Vector3.zero;

            // newPos starts from the object's current position, which may already be
            // merge-snapped, and OriginalPos keeps a copy to fall back on.
            Vector3 newPos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, curMovePointGObj.transform.localPosition.z);
            var OriginalPos = newPos;

            foreach (RoomPointDto point1 in ShareMethods.currentProgramData.PointList)
            {
                if (point1.DeleteStatus == 1 || (point1.gUID == curMovePointGObj.name))
                {
                    continue;
                }
                bool boolHorizontal;
                bool boolVertical;
                // Alignment is judged from the mouse position, not the object's position, but only
                // the aligned coordinate of newPos is replaced. A point can align both axes, and
                // later points override earlier ones.
                shareMathD.CheckPointHorizontalAndVertical(new Vector2((float)point1.x, (float)point1.y),
                                                           new Vector2(mousePosPoint.x, mousePosPoint.y), out boolHorizontal, out boolVertical);
                if (boolHorizontal)
                {
                    isHorizontal = true;
                    newPos = new Vector3(newPos.x, (float)point1.y, newPos.z);
                    // Guide lines are placed at the object's position before alignment, at z -15.
                    horizontalLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                }
                if (boolVertical)
                {
                    isVertical = true;
                    newPos = new Vector3((float)point1.x, newPos.y, newPos.z);
                    verticalLinePos = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                }
            }
            var nowPoint = new Vector2(newPos.x, newPos.y);

            //如果距离拖拽中的点太近了，就不判断了
            List<RoomPointDto> otherPointList = new List<RoomPointDto>();
            // If the aligned position comes within 25 units of any point from
            // GetDragPointObtainOtherPoint, the whole alignment is dropped. For example, a
            // neighbour at (100, 0) and an aligned position of (110, 0) are 10 apart, so newPos
            // returns to OriginalPos.
            ShareMethods.GetDragPointObtainOtherPoint(point, out otherPointList);
            foreach (var item in otherPointList)
            {
                if (Vector2.Distance(new Vector2((float)item.x, (float)item.y), nowPoint) < 25f)
                {
                    newPos = OriginalPos;
                }
            }

            //如果点落在其他墙体上，则恢复原来的位置
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall.DeleteStatus == 1)
                    continue;
                //不判断自己关联的墙
                if (point.gUID == wall.BeginPointGUID || point.gUID == wall.EndPointGUID)
                {
                    continue;
                }
                RoomPointDto beginPoint;
                RoomPointDto endPoint;
                ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                if (beginPoint != null && endPoint != null)
                {
                    Vector2 wall1 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                    Vector2 wall2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    // A point lies on the segment when its distances to the two ends add up to the
                    // wall's length, within 3 units. With ends (0, 0) and (100, 0), a point at
                    // (50, 1) gives 50.01 + 50.01 - 100 = 0.02, so the position is rejected; at
                    // (50, 20) the gap is about 7.7, so it stands.
                    if (Mathf.Abs(Vector2.Distance(wall1, wall2) - Vector2.Distance(wall1, nowPoint) - Vector2.Distance(wall2, nowPoint)) < 3)
                    {
                        newPos = OriginalPos;
                    }
                }
            }

            // The object is written with z -15 regardless of its previous z, and each guide line
            // is shown only when its axis aligned.
            curMovePointGObj.transform.localPosition = new Vector3(newPos.x, newPos.y, -15f);
            if (isHorizontal)
            {
                horizontalLine.transform.localPosition = horizontalLinePos;
            }
            else
            {
                horizontalLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
            }

            if (isVertical)
            {
                verticalLine.transform.localPosition = verticalLinePos;
            }
            else
            {
                verticalLine.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
            }
        }
        //以上是吸附判断

        point.x = curMovePointGObj.transform.localPosition.x;
        // The DTO takes its coordinates from the object after all snapping, so the stored point
        // matches what is drawn in drags, undo and redo alike.
        point.y = curMovePointGObj.transform.localPosition.y;

        List<RoomWallDto> beginWallList111 = null;
        List<RoomWallDto> endWallList111 = null;
        // Doors and windows on every wall attached to the point are repositioned for the new
        // geometry, and only those walls are redrawn, here with both ReloadAllWall flags false.
        ShareMethods.GetWallsByPoint(point, out beginWallList111, out endWallList111);
        foreach (RoomWallDto wall in beginWallList111)
        {
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall);
        }
        foreach (RoomWallDto wall in endWallList111)
        {
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall);
        }

        var updatalist = new List<RoomWallDto>();
        updatalist.AddRange(beginWallList111);
        updatalist.AddRange(endWallList111);
        DrawHouseImage.current.ReloadAllWall(false, false, updatalist);

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint end");
    }

    /// <summary>
    /// 点鼠标左键抬起的时候起作用的功能
    /// </summary>
    public void MovePointEnd(GameObject curMovePointGObj)
    {
        // A null object, or one whose name matches no live point's gUID, ends the release without
        // any redraw.
        if (curMovePointGObj == null)
        {
            return;
        }
        List<RoomWallDto> updateOtherKnifePointWall = new List<RoomWallDto>();
        RoomPointDto point = null;
        foreach (RoomPointDto point1 in ShareMethods.currentProgramData.PointList)
        {
            if (point1 == null || point1.DeleteStatus == 1)
            {
                continue;
            }
            if (point1.gUID == curMovePointGObj.name)
            {
                point = point1;
                break;
            }
        }
        if (point == null)
        {
            return;
        }
        List<RoomWallDto> beginWallList = null;
        List<RoomWallDto> endWallList = null;
        // For each wall at the dragged point, the point at its far end is looked up by GUID and
        // all walls at that far point are gathered, so neighbouring walls are redrawn too; the
        // same wall can be added more than once.
        ShareMethods.GetWallsByPoint(point, out beginWallList, out endWallList);
        bool isPointUnDoOrReDo = true;
        // 遍历拖动点的开始墙体索引
        foreach (RoomWallDto wall in beginWallList)
        {
            RoomPointDto walletPoint = null;
            if (wall.BeginPointGUID == point.gUID)
            {
                // 获取墙体的末端顶点数据
                walletPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
            }
            else
            {
                // 获取墙体的开始顶点数据
                walletPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
            }
            if (walletPoint == null)
                continue;
            List<RoomWallDto> beginWallList1222 = null;
            List<RoomWallDto> endWallList222 = null;
            ShareMethods.GetWallsByPoint(walletPoint, out beginWallList1222, out endWallList222);
            updateOtherKnifePointWall.AddRange(beginWallList1222);
            updateOtherKnifePointWall.AddRange(endWallList222);
        }

        // 索引点作为末尾墙段连接的他墙的索引集合
        foreach (RoomWallDto wall in endWallList)
        {
            RoomPointDto walletPoint = null;
            if (wall.BeginPointGUID == point.gUID)
            {
                // 获取墙体的末端顶点数据
                walletPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
            }
            else
            {
                // 获取墙体的开始顶点数据
                walletPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
            }
            if (walletPoint == null)
                continue;

            List<RoomWallDto> beginWallList114 = null;
            List<RoomWallDto> endWallList114 = null;
            ShareMethods.GetWallsByPoint(walletPoint, out beginWallList114, out endWallList114);
            updateOtherKnifePointWall.AddRange(beginWallList114);
            updateOtherKnifePointWall.AddRange(endWallList114);
        }

        // overlapPoint is a field set during dragging and not cleared here. A merge also needs
        // isOverlapPoint, a distance below shareMathD.twoPointDis, a different point, and exactly
        // one wall at the dragged point.
        if (overlapPoint != null)
        {
            float pointDis = Vector2.Distance(new Vector2((float)overlapPoint.x, (float)overlapPoint.y), new Vector2((float)point.x, (float)point.y));
            if (isOverlapPoint && pointDis < shareMathD.twoPointDis && overlapPoint.gUID != point.gUID && point != null && (beginWallList.Count + endWallList.Count) == 1)
            {
                // Merge: the single wall is re-pointed to overlapPoint at the same end, matched by
                // gUID in WallList. The dragged point is then soft-deleted and its object hidden,
                // and the split step below is skipped.
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    foreach (RoomWallDto wall1 in beginWallList)
                    {
                        if (wall.gUID == wall1.gUID)
                        {
                            wall.BeginPointGUID = overlapPoint.gUID;
                        }
                    }
                    foreach (RoomWallDto wall1 in endWallList)
                    {
                        if (wall.gUID == wall1.gUID)
                        {
                            wall.EndPointGUID = overlapPoint.gUID;
                        }
                    }
                }
                foreach (RoomPointDto point1 in ShareMethods.currentProgramData.PointList)
                {
                    if (point1 == null || point1.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (point1.gUID == curMovePointGObj.name)
                    {
                        point1.DeleteStatus = 1;
                        curMovePointGObj.SetActive(false);
                        break;
                    }
                }
                isPointUnDoOrReDo = false;
            }
        }

        // An open end that was not merged can instead land on another wall, which is then split at
        // the point.
        if (isPointUnDoOrReDo && (beginWallList.Count + endWallList.Count) == 1)
        {
            // The ray goes from the camera through the point's own screen position, not the mouse
            // position. Colliders whose names contain Sprite_ or BOX stand for their parent wall
            // object.
            var mousePosPoint = UICamera.mainCamera.WorldToScreenPoint(curMovePointGObj.transform.position);
            GameObject wallGObj = null;
            Ray ray = UICamera.mainCamera.ScreenPointToRay(mousePosPoint);
            RaycastHit[] hitArray = Physics.RaycastAll(ray, Mathf.Infinity);
            int totalNum = hitArray.Length;
            for (int i = 0; i < totalNum; ++i)
            {
                if (hitArray[i].collider != null &&
                    hitArray[i].collider.CompareTag("Wall"))
                {

                    GameObject curObj = null;
                    if (hitArray[i].collider.name.Contains("Sprite_") || hitArray[i].collider.name.Contains("BOX"))
                    {
                        curObj = hitArray[i].collider.transform.parent.gameObject;
                    }
                    else
                    {
                        curObj = hitArray[i].collider.gameObject;
                    }
                    // Because the point has exactly one wall, exactly one of these loops runs
                    // once. A hit on any other wall-tagged object is taken, a hit on the point's
                    // own wall is ignored, and the last qualifying hit in the array wins.
                    foreach (RoomWallDto wall in beginWallList)
                    {
                        if (curObj.name == wall.gUID)
                            continue;
                        wallGObj = curObj;
                    }
                    foreach (RoomWallDto wall in endWallList)
                    {
                        if (curObj.name == wall.gUID)
                            continue;
                        wallGObj = curObj;
                    }
                }
            }
            if (wallGObj == null)
            {
                //检测射线没检测出来墙吸附，那么就使用计算吸附墙的方式
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    // This fallback skips soft-deleted walls and the point's own walls, and takes
                    // the first wall that has a perpendicular foot and passes the distance test
                    // below.
                    if (wall == null || wall.DeleteStatus == 1 || beginWallList.Contains(wall) || endWallList.Contains(wall))
                    {
                        continue;
                    }

                    RoomPointDto beginPoint;
                    RoomPointDto endPoint;
                    ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                    if (beginPoint != null)
                    {
                        bool isHaveFootPoint = false;
                        var resutlPos = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y),
                                                                                 new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isHaveFootPoint);
                        // This fallback uses the point's local position against local wall
                        // coordinates. Its 20-unit test applies in those local units.
                        if (isHaveFootPoint && Vector2.Distance(resutlPos, new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y)) < 20)
                        {
                            wallGObj = ShareMethods.GetWallGObj(wall);
                            break;
                        }
                    }
                }
            }

            // Splitting is skipped while isDrawRoom is set. Otherwise the hit wall is
            // soft-deleted, its GameObject destroyed and the wall added to the redraw list, while
            // its end points are kept for the two replacement walls.
            if (wallGObj != null && !isDrawRoom)
            {
                RoomPointDto lastPointWhenDragPoint = null;
                RoomPointDto nextPointWhenDragPoint = null;
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (wall.gUID == wallGObj.name)
                    {
                        ShareMethods.GetWallBeginAndEndPoint(wall, out lastPointWhenDragPoint, out nextPointWhenDragPoint);
                        wall.DeleteStatus = 1;
                        Destroy(wallGObj);
                        updateOtherKnifePointWall.Add(wall);
                        break;
                    }
                }
                _lastPoint = null;
                for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
                {
                    if (ShareMethods.currentProgramData.PointList[i] == null || ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    // If the split wall's end points were not found, every point is skipped and no
                    // replacement walls are made.
                    if (lastPointWhenDragPoint == null)
                    {
                        continue;
                    }
                    if (ShareMethods.currentProgramData.PointList[i].gUID == curMovePointGObj.name)
                    {
                        bool result;
                        // The position GetVerticalIntersectionPoint returns for the old wall's
                        // ends is written to both the DTO and the object. For example, a point at
                        // (80, 0) on a wall from A (0, 0) to B (200, 0) becomes the joint of a
                        // wall from A to the point and a wall from the point to B.
                        var pos = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)lastPointWhenDragPoint.x, (float)lastPointWhenDragPoint.y), new Vector2((float)nextPointWhenDragPoint.x, (float)nextPointWhenDragPoint.y),
                                                                           new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out result);
                        ShareMethods.currentProgramData.PointList[i].x = pos.x;
                        ShareMethods.currentProgramData.PointList[i].y = pos.y;
                        curMovePointGObj.transform.localPosition = new Vector3(pos.x, pos.y, curMovePointGObj.transform.localPosition.z);
                        // Each new wall gets a fresh GUID, DeleteStatus 0 and
                        // ShareMethods.lineWidth as thickness; no other field of the removed wall
                        // is carried over.
                        RoomWallDto wall = new RoomWallDto();
                        wall.gUID = Guid.NewGuid().ToString();
                        wall.BeginPointGUID = lastPointWhenDragPoint.gUID;
                        wall.EndPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        wall.DeleteStatus = 0;
                        wall.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(wall);
                        updateOtherKnifePointWall.Add(wall);
                        RoomWallDto wall1 = new RoomWallDto();
                        wall1.gUID = Guid.NewGuid().ToString();
                        wall1.BeginPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        wall1.EndPointGUID = nextPointWhenDragPoint.gUID;
                        wall1.DeleteStatus = 0;
                        wall1.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(wall1);
                        updateOtherKnifePointWall.Add(wall1);
                        break;
                    }
                }
            }
        }
        // Everything gathered (neighbouring walls, the deleted wall and any new walls) is redrawn
        // with both flags true before ChangeWallCustomImageScale runs.
        DrawHouseImage.current.ReloadAllWall(true, true, updateOtherKnifePointWall);
        ChangeWallCustomImageScale();
    }
}
