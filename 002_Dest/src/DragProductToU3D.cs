/*
 * Tracks a product that is dragged from the UI into the 2D plan or the 3D scene. On each pointer
 * move it raycasts from the matching camera and picks the target object and hit point allowed for
 * the dragged product sort. It tints that target and puts back the colour of the one before. The
 * calls run in order: beginDrag stores the sort and stops camera orbit; moveDrag is called over
 * and over and writes curHitObj, curHitPoint and the tint state held in lastover, oldColor,
 * lastoverList and oldColorList; then one of endDrag, endDragZuHe or endDragMark restores the
 * tints, passes the last target and point to the code that creates objects, and turns orbit back
 * on. A separate pair of QuickCopy methods highlights the room under the pointer and passes that
 * room and the drop position to FastLoadShowRoom.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BrareNia.Attachment;

/// <summary>
/// @brief 拖动产品进U3D场景
/// 
/// @date 2014/09/23
/// </summary>
public class DragProductToU3D : MonoBehaviour {

    /// <summary>
    /// @brief 当前拖动的产品类型
    /// </summary>
    private ProduceSortList curDragProSort;

    /// <summary>
    /// @brief u3d碰撞点
    /// </summary>
    private Vector3 curHitPoint = Vector3.zero;

    /// <summary>
    /// @brief u3d碰撞对象
    /// </summary>
    private GameObject curHitObj;

    /// <summary>
    /// @brief 上一次碰撞的物体
    /// </summary>
    private GameObject lastover;

    /// <summary>
    /// Objects tinted as a group in 3D, such as every child of a beam or column, or every
    /// WallMesh_A of a room. Each is restored from oldColorList by looking up the name of its
    /// parent. The list is emptied only by moveDragOn3D, after it has restored the objects.
    /// </summary>
    public List<GameObject> lastoverList = new List<GameObject>();

    /// <summary>
    /// Original colours keyed by the name of the parent object, not by the object itself, so all
    /// children under one parent get back the same colour. That colour is the one read from the
    /// first child or the first mesh seen. ContainsKey guards every Add, because Dictionary.Add
    /// throws on a duplicate key.
    /// </summary>
    public Dictionary<string, Color> oldColorList = new Dictionary<string, Color>();

    //上一次碰撞物体的颜色
    private Color oldColor = Color.white;

    //射线tag
    private string raytag = string.Empty;

    /// <summary>
    /// GUID of the room that QuickCopyShowroomDragUpDate last highlighted, taken from the name of a
    /// Floor collider. Null means no room is tinted and there is nothing to restore.
    /// </summary>
    private string rayRoom;

    /// <summary>
    /// Static handle that other scripts use to reach this component. Awake assigns it, so if
    /// several instances exist, the last one to wake is the one other scripts get.
    /// </summary>
    public static DragProductToU3D dragProductToU3D;

    void Awake()
    {
        dragProductToU3D = this;
    }

    #region public

    /// <summary>
    /// @brief 开始拖动
    /// 
    /// @param parms 拖动产品的类型
    /// </summary>
    public void beginDrag(ProduceSortList parms)
    {
        // Clears the previous highlight reference, so the first move of this drag does not restore
        // a colour onto an object from an earlier drag. curHitObj and curHitPoint are not reset
        // here; they keep whatever the last moveDrag call left until a new move overwrites them.
        lastover = null;
        raytag = string.Empty;
        // The stored sort decides, in both move paths, which tags and objects count as a valid
        // drop target, so beginDrag must run before the first moveDrag.
        curDragProSort = parms;

        // Turns the 3D camera orbit off for the whole drag, so pointer movement drags the product
        // instead of turning the view. Each end method turns it back on as its last step.
        this.fingerDownEvent();
    }

    private void fingerDownEvent() {
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
    }

    /// <summary>
    /// @brief 拖动到的位置
    /// 
    /// @param pos 位置
    /// </summary>
    public void moveDrag(Vector2 pos, bool is3D )
    {
        // Raises the shared pause flag on every move. The QuickCopy end method is the only place
        // in this class that lowers it again.
        ShareMethods.shareMethods.isPauseUnity = true;
        // On iOS the incoming point must be changed by to3DPoint before it is used as a screen
        // position for ScreenPointToRay.
        if (ShareMethods.CheckPlatformIsiOS()) {
            //序列中的坐标需要转换
            pos = ShareMethods.to3DPoint(pos);
        }

        // The caller's is3D flag picks the camera and the rules. The 3D path uses camera3D with a
        // 100-unit ray, and the 2D path uses camera2D with a 50-unit ray.
        if (is3D)
        {
            moveDragOn3D(pos);
        }
        else
        {
            moveDragOn2D(pos);
        }
    }

    /// <summary>
    /// Ends a drag of a group, identified by zuheGUID. It restores the tints, then asks
    /// DownloadAndCreateAssect to build the group at the target and point left by the last move.
    /// </summary>
    public void endDragZuHe(string zuheGUID, Vector2 vec, bool is3D)
    {
        if (is3D)
        {
            // In 3D, lastover gets back the single colour saved in oldColor when it was tinted.
            if (lastover != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }

            // Group-tinted objects are restored through the colour stored under their parent's
            // name. An entry whose parent name has no key keeps its tinted colour.
            if (lastoverList.Count > 0)
            {
                foreach (GameObject o in lastoverList)
                {
                    if (o.transform.parent != null)
                    {
                        if (oldColorList.ContainsKey(o.transform.parent.name))
                        {
                            CHouse3D_Drag.setObjectColorWithChild(o, oldColorList[o.transform.parent.name]);
                        }
                    }
                }

                // Only the colour map is emptied here; the list itself is emptied by the next
                // moveDragOn3D call.
                oldColorList.Clear();
            }
        }
        else
        {
            if (lastover != null)
            {
                // In 2D the tinted wall is reset to defaultWallColor whatever facsimileState is.
                // When ProviderVersion is 2 the wall is coloured through its UITexture component;
                // otherwise it is coloured through its Renderer material.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
                else
                {
                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
        }
        // Clearing lastover means a later restore cannot repaint this wall with a colour that is
        // out of date.
        lastover = null;

        if (ShareMethods.CheckPlatformIsiOS())
        {
            vec = ShareMethods.to3DPoint(vec);
        }

        // curHitObj may be null here, for example when the last move hit nothing valid, and
        // curHitPoint may still hold the point from an earlier move.
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragZuHe(zuheGUID, is3D, curHitObj, curHitPoint);

        // Turning orbit back on matches the call in beginDrag, so the camera responds to the
        // pointer again after the drop.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }

    /// <summary>
    /// Ends a drag of a mark. Its restore steps are the same as in endDrag, and the last target and
    /// point are then passed to AccurateDrawShareMathods.addMarkByData.
    /// </summary>
    public void endDragMark(AddMarkData markData, Vector2 vec, bool is3D)
    {
        if (is3D)
        {
            if (lastover != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }

            if (lastoverList.Count > 0)
            {
                foreach (GameObject o in lastoverList)
                {
                    if (o != null && o.transform.parent != null)
                    {
                        if (oldColorList.ContainsKey(o.transform.parent.name))
                        {
                            CHouse3D_Drag.setObjectColorWithChild(o, oldColorList[o.transform.parent.name]);
                        }
                    }
                }

                oldColorList.Clear();
            }
        }
        else
        {
            if (lastover != null)
            {
                // In 2D the restore colour depends on facsimileState: facsimileWallColor when it
                // is set, otherwise defaultWallColor. Within each choice, the component written
                // depends on ProviderVersion.
                if (DrawRoomScript.drawRoomScript.facsimileState)
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                }
                else
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                }
            }
        }
        lastover = null;

        if (ShareMethods.CheckPlatformIsiOS())
        {
            vec = ShareMethods.to3DPoint(vec);
        }

        // The hit point comes before the hit object in this call, which is the reverse of the
        // order used by the create methods for groups and products.
        AccurateDrawShareMathods.current.addMarkByData(markData, curHitPoint, curHitObj);

        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }

    /// <summary>
    /// @brief 拖动结束
    /// 
    /// @param proDto 拖到产品的信息
    /// </summary>
	public void endDrag(Products proDto , Vector2 vec, bool is3D )
	{
        // Reading proDto.ID here means a null proDto throws before any restore step runs, so the
        // highlight and the disabled orbit would both remain.
        Debug.Log("proDto =" + proDto.ID);
        Debug.Log("vec =" + vec);
        Debug.Log("is3D =" + is3D);

        // The restore steps match those in endDragMark except for one 2D case below.
        if (is3D)
        {
            if (lastover != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
            }

            if (lastoverList.Count > 0)
            {
                foreach (GameObject o in lastoverList)
                {
                    if (o != null && o.transform.parent != null)
                    {
                        if (oldColorList.ContainsKey(o.transform.parent.name))
                        {
                            CHouse3D_Drag.setObjectColorWithChild(o, oldColorList[o.transform.parent.name]);
                        }
                    }
                }

                oldColorList.Clear();
            }
        }
        else
        {
            if (lastover != null)
            {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                }
                else
                {
                    // Without facsimile, a UITexture wall reverts to plain white when CurUsePort
                    // is 1 and to defaultWallColor otherwise. Renderer walls always revert to
                    // defaultWallColor.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        if (ShareMethods.currentProgramData.CurUsePort == 1)
                        {
                            lastover.GetComponent<UITexture>().color = Color.white;
                        }
                        else
                        {
                            lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                        }
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                }
            }
        }
        lastover = null;

        if (ShareMethods.CheckPlatformIsiOS())
        {
            vec = ShareMethods.to3DPoint(vec);
        }

        // This flag decides between creating the product and calling fnDragProDataError. Either
        // way, orbit is turned back on at the end of the method.
        bool canDownLoadAndCreateAssect = true;

        // A product with no model, or whose first model has a null or empty ID, is only logged. It
        // is not created, and fnDragProDataError is reported instead. A plain colour (ID "0") has
        // no model and is created.
        if (proDto.ModelList.Count <= 0)
        {
            canDownLoadAndCreateAssect = proDto.ID == "0";
            ShareMethods.shareMethods.AddLogStrMessage("proDto.id = "+proDto.ID + " proDto.ModelList.Count <= 0");
        }
        else
        {
            ProductModels model = proDto.ModelList[0];
            if (model.ID == null || model.ID == string.Empty)
            {
                canDownLoadAndCreateAssect = false;
                ShareMethods.shareMethods.AddLogStrMessage("proDto.id = " + proDto.ID + " model.ID == null");
            }
        }

        if (canDownLoadAndCreateAssect)
        {
            // The branch follows the global ShareMethods.is3D, while CreateDragProduct below gets
            // the is3D argument. The two are assumed to agree.
            if (ShareMethods.is3D)
            {   //3D
                // In 3D the product ID is registered as used, and the file URLs of its first model
                // (index 0) are checked, before the creation call.
                ShareMethods.shareMethods.createProToUsed(proDto.ID);

                ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto,0);

                // currentClickRoomGUID may have been set by moveDragOn3D when the pointer crossed
                // a boDaXianFenQu object. Otherwise it holds whatever room was selected last.
                RoomDto rroom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (rroom != null)
                {
                    // Unused products are cleared only while useMemoryInPadValue is below
                    // maxMemory. If the value is equal to or above the limit, this step is
                    // skipped.
                    if (ShareMethods.useMemoryInPadValue < ShareMethods.maxMemory)
                    {
                        ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(rroom), rroom);
                    }
                }
            }
            else
            {   //2D
                // In 2D there is no room scope, so null is passed for both the ID list and the
                // room.
                if (ShareMethods.useMemoryInPadValue < ShareMethods.maxMemory)
                {
                    ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
                }
            }
            // The drop target and point are those left by the last moveDrag call, not values taken
            // from vec.
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(proDto, is3D, curHitObj, curHitPoint);
        }
        else
        {
            // The error callback replaces creation when the product has no usable model ID. The
            // tints were already restored above.
            CSencesController.Instance.fnDragProDataError();
        }

		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
	}

    /// <summary>
    /// @brief 在2D场景中拖动
    /// 
    /// @param pos 拖动的位置
    /// </summary>
    private void moveDragOn2D(Vector2 pos)
    {
        // When exactly one room is chosen in the plan, it is unselected before a product is
        // dragged over it.
        if (DrawRoomScript.drawRoomScript.currentRoomChooseNumber == 1)
        {
            DrawRoomScript.drawRoomScript.UnselectedRoom();
        }

        //拖动过程中产品跟随射线点
        curHitObj = null;

        // These five sorts are the ones that go into a wall opening. Only they use the Wall and
        // opening tag logic; every other sort only tracks Floor hits.
        bool canHole = false;
        if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
        {
            canHole = true;
        }

        // z is 0 because ScreenPointToRay only needs the screen x and y. The ray is limited to 50
        // units.
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(new Vector3(pos.x, pos.y, 0));
        RaycastHit[] hits = Physics.RaycastAll(ray, 50);
        // When nothing is hit and CurUsePort is not 1, the previous wall gets its colour back but
        // lastover keeps its reference and curHitPoint keeps its old value. With CurUsePort 1, an
        // empty hit array just skips the loop.
        if (ShareMethods.currentProgramData.CurUsePort != 1 && hits.Length == 0)
        {
            if (lastover != null)
            {
                if (DrawRoomScript.drawRoomScript.facsimileState)
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                }
                else
                {
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                    else
                    {
                        lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                }
            }
            return;
        }

        // Hits are handled in array order. Several branches do not break, so a later hit in the
        // same array can overwrite the target picked by an earlier one.
        foreach (RaycastHit hit in hits)
        {
            if (canHole)
            {
                // A Wall hit is split by collider name: names containing BOX, Sprite_A or Sprite_B
                // stand for the wall through their parent object, and any other name stands for
                // itself.
                if (hit.collider.CompareTag("Wall"))
                {
                    if (hit.collider.name.Contains("BOX") || hit.collider.name.Contains("Sprite_A") || hit.collider.name.Contains("Sprite_B"))
                    {
                        // The previous wall is restored only when its name differs from the new
                        // parent's name. The same wall stays tinted without flicker.
                        if (lastover != null && lastover.name != hit.collider.transform.parent.name)
                        {
                            if (DrawRoomScript.drawRoomScript.facsimileState)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                            }
                            else
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                            }
                            
                        }

                        // The parent, not the named collider, becomes both the highlight and the
                        // drop target. It must have a UITexture, because it is tinted through that
                        // component with no check on ProviderVersion.
                        lastover = hit.collider.transform.parent.gameObject;
                        lastover.GetComponent<UITexture>().color = Color.green;
                        curHitObj = hit.collider.transform.parent.gameObject;
                    }
                    else {


                        // Here the previous highlight is restored every time, even when it is this
                        // same object; it is tinted again just below.
                        if (lastover != null)
                        {
                            if (DrawRoomScript.drawRoomScript.facsimileState)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                            }
                            else
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                            }
                          
                        }

                        lastover = hit.collider.gameObject;

                        // With CurUsePort 1 the hover tint is a mid grey, 150/255 on each channel;
                        // otherwise it is green.
                        if (ShareMethods.currentProgramData.CurUsePort == 1)
                        {
                            lastover.GetComponent<UITexture>().color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
                        }
                        else {
                            lastover.GetComponent<UITexture>().color = Color.green;
                        }
                        curHitObj = hit.collider.gameObject;
                    }
                    

                    // The point is taken from the wall hit itself, even when the target is the
                    // wall's parent object.
                    curHitPoint = hit.point;

                    // When basicsProviderType is 2 and ProviderType is 1, the loop goes on after a
                    // wall hit, so a later Wall hit in the array replaces target, tint and point.
                    // In every other case the first Wall hit wins.
                    if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1)  //分布式款式没有墙面孔洞
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // For sorts that take an opening, a hit on an existing door, window, opening
                    // or hole collider becomes the target as it is, and the search stops. No tint
                    // is applied.
                    if (hit.collider.CompareTag("2DDefaultDoorTag"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (hit.collider.CompareTag("2DDefaultWinTag"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (hit.collider.CompareTag("2DDefaultYaKouTag"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (hit.collider.CompareTag("Door"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (hit.collider.CompareTag("Hole"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (hit.collider.CompareTag("Window"))
                    {
                        curHitObj = hit.collider.transform.gameObject;
                        curHitPoint = hit.point;

                        break;
                    }
                    else if (ShareMethods.currentProgramData.CurUsePort == 1)
                    {
                        // With CurUsePort 1, hitting the floor or drawing background snaps the
                        // target to the nearest wall, so an opening can be dropped without aiming
                        // exactly at a wall.
                        if (hit.collider.CompareTag("Floor") || hit.collider.CompareTag("DrawBG"))
                        {
                            //获取当前场景画布对象上的坐标
                            Vector3 roomPosition2d = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(hit.point);
                            // The hit point is turned into the local space of the accurate-draw
                            // parent, so it can be compared with the x and y of the wall end
                            // points.
                            Vector2 roomPosition = new Vector2(roomPosition2d.x, roomPosition2d.y);

                            //获取离最近的墙面
                            if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
                            {
                                // cPoint starts at -1 to mean that no wall has been measured yet.
                                // The first measured distance always replaces it.
                                float cPoint = -1;
                                RoomWallDto findWall = null;

                                // Deleted walls (DeleteStatus 1), null entries and walls without
                                // both end points are skipped. If all walls are skipped, findWall
                                // stays null.
                                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                                {
                                    if (wall == null || wall.DeleteStatus == 1)
                                    {
                                        continue;
                                    }
                                    RoomPointDto startPoint = null, endPoint = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wall, out startPoint, out endPoint);

                                    if (startPoint == null || endPoint == null)
                                    {
                                        continue;
                                    }

                                    Vector2 spVec = new Vector2((float)startPoint.x, (float)startPoint.y);
                                    Vector2 epVec = new Vector2((float)endPoint.x, (float)endPoint.y);
                                    Vector2 dmPoint = new Vector2(roomPosition.x, roomPosition.y);
                                    bool isOnSegment;
                                    // The foot of the perpendicular may lie on the wall's
                                    // extension. In that case the distance is taken to the nearer
                                    // end point of the wall instead.
                                    Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(spVec, epVec, dmPoint, out isOnSegment);

                                    // Example, taking DistanceLine as the distance between two
                                    // points, with the pointer at (5,2): a wall from (0,0) to
                                    // (10,0) has its foot at (5,0) on the segment, giving 2. A
                                    // wall from (0,5) to (0,10) has its foot off the segment,
                                    // giving the nearer end point's distance, √34 ≈ 5.83. The
                                    // first wall is chosen.
                                    float will_line = isOnSegment
                                        ? DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(v2, dmPoint)
                                        : Mathf.Min(Vector2.Distance(spVec, dmPoint), Vector2.Distance(epVec, dmPoint));
                                    // The strict less-than keeps the earlier wall when two
                                    // distances are equal.
                                    if (cPoint == -1 || will_line < cPoint)
                                    {
                                        findWall = wall;
                                        cPoint = will_line;
                                    }
                                }

                                // The old highlight is compared with the name of the floor hit's
                                // parent, not with the nearest wall.
                                if (lastover != null && lastover.name != hit.collider.transform.parent.name)
                                {
                                    if (DrawRoomScript.drawRoomScript.facsimileState)
                                    {
                                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                        {
                                            lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                        }
                                        else
                                        {
                                            lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                        }
                                    }
                                    else
                                    {
                                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                        {
                                            lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                        }
                                        else
                                        {
                                            lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                        }
                                    }
                                   
                                }
                                // The found wall's object becomes both the green highlight and the
                                // drop target. It is tinted through its UITexture.
                                GameObject findWallObj = ShareMethods.GetWallGObj(findWall);
                                lastover = findWallObj;
                                lastover.GetComponent<UITexture>().color = Color.green;

                                curHitObj = findWallObj;
                            }

                            // The drop point stays at the floor hit; only the target object snaps
                            // to the wall.
                            curHitPoint = hit.point;
                        }
                    }
                    else
                    {
                        //其他location

                        if (lastover != null)
                        {
                            
                            if (DrawRoomScript.drawRoomScript.facsimileState)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                }
                            }
                            else
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                else
                                {
                                    lastover.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                            }
                            // Any other tag clears both the highlight and the target, so a drop
                            // here gets a null curHitObj. This only happens when something was
                            // highlighted before.
                            curHitObj = null;
                            lastover = null;
                        }
                    }


                }
            }
            else if (hit.collider.CompareTag("Floor"))
            {
                // For sorts that do not take an opening, only Floor hits count, and the loop does
                // not break, so the last Floor hit in the array is used.
                curHitObj = hit.collider.gameObject;
                curHitPoint = hit.point;
            }
        }
    }

    /// <summary>
    /// @brief 在3D场景中拖动
    /// 
    /// @param pos 拖动的位置
    /// </summary>
    private void moveDragOn3D(Vector2 pos)
    {
        // Each 3D move first undoes the previous move's tint, so at most one target, or one group,
        // stays highlighted between moves.
        if (lastover != null)
            CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);

        // Group members are restored through their parent's name. The list and the map are emptied
        // together only when the list has entries, so map entries added without list entries stay
        // until then.
        if (lastoverList.Count > 0)
        {
            foreach (GameObject o in lastoverList)
            {
                if (o != null && o.transform.parent != null)
                {
                    if (oldColorList.ContainsKey(o.transform.parent.name))
                    {
                        CHouse3D_Drag.setObjectColorWithChild(o, oldColorList[o.transform.parent.name]);
                    }
                }
            }

            lastoverList.Clear();
            oldColorList.Clear();
        }

        // The target is cleared before the checks below. If none of them matches, a drop gets
        // null.
        curHitObj = null;

        //拖动过程中产品跟随射线点
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        // RaycastAll collects every collider along the ray for the fallback search. The single
        // Raycast in each condition below sees only the nearest hit.
        RaycastHit[] hits = Physics.RaycastAll(ray, 100);
        RaycastHit hit;

        // The nearest hit must carry the yaoxianfenqu tag and be accepted by TypeManager.checkType
        // for the dragged sort.
        if (Physics.Raycast(ray, out hit, 100f) && hit.collider != null && hit.collider.CompareTag("yaoxianfenqu") && TypeManager.checkType(curDragProSort, hit.collider.tag, string.Empty))
        {
            // Objects on layer 15 are never highlighted, here or in any branch that checks the
            // layer.
            if (hit.transform.gameObject.layer != 15)
            {
                GameObject obj = hit.transform.gameObject;

                // The colour is copied channel by channel into oldColor, so it can be put back
                // when the next move or the drop restores lastover.
                oldColor = new Color(obj.GetComponent<Renderer>().material.color.r, obj.GetComponent<Renderer>().material.color.g, obj.GetComponent<Renderer>().material.color.b, obj.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(obj, CHouse3D_Drag.overColor);

                lastover = obj;
                curHitObj = obj;
                curHitPoint = hit.point;
                // For sorts other than QiangZhi and QiangZhuan, the drop target moves from the hit
                // object to a mesh of the wall it belongs to. lastover and curHitPoint stay on the
                // hit object.
                if (curDragProSort != ProduceSortList.defaultQiangZhiID
                    && curDragProSort != ProduceSortList.defaultQiangZhuanID)
                {

                    YaoXianDto hityaoxian = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    GameObject hitWall = ShareMethods.getWallObjectByGUID(hityaoxian.WallGUID);

                    // The test is a case-sensitive substring check: a lowercase "a" anywhere in
                    // WallMeshName selects wallmesh_a, and any other name selects wallmesh_b.
                    if (hityaoxian.WallMeshName.Contains("a"))
                    {
                        curHitObj = ShareMethods.GetSubGameObjectBySubName(hitWall, "wallmesh_a");
                    }
                    else
                    {
                        curHitObj = ShareMethods.GetSubGameObjectBySubName(hitWall, "wallmesh_b");
                    }
                }
               
            }
        }
        else if (Physics.Raycast(ray, out hit, 100f) && hit.collider != null && hit.collider.CompareTag("boDaXianFenQu") && TypeManager.checkType(curDragProSort, hit.collider.tag, string.Empty))
        {
            // This branch is reached only when the nearest hit failed the first test. The repeated
            // Raycast gives the same nearest hit for the same ray.
            if (hit.transform.gameObject.layer != 15)
            {
                String colliderTag = hit.collider.tag.ToLower();

                GameObject objs = hit.transform.gameObject;

                // The sort is checked again with the lowercased tag, so the object is highlighted
                // only if checkType accepts both spellings of the tag.
                if (TypeManager.checkType(curDragProSort, colliderTag, string.Empty))
                {
                    oldColor = new Color(objs.GetComponent<Renderer>().material.color.r, objs.GetComponent<Renderer>().material.color.g, objs.GetComponent<Renderer>().material.color.b, objs.GetComponent<Renderer>().material.color.a);
                    CHouse3D_Drag.setObjectColor(objs, CHouse3D_Drag.overColor);

                    lastover = objs;
                    curHitObj = objs;
                    curHitPoint = hit.point;
                    // Changes the shared room GUID that endDrag later reads to pick the room whose
                    // unused products are cleared.
                    ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hit.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                }
            }
        }
        else if (hit.collider != null && hit.collider.CompareTag("Furniture")
            && (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID || curDragProSort==ProduceSortList.defaultDingQi))
        {
            // The nearest Furniture hit is used only for the sorts in the condition above, and
            // only when the furniture is a beam or column sort.
            FurnitureInfo3D hitFurniture = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();
            if (hitFurniture != null && hitFurniture.myProSort == ProduceSortList.defaultLiang)
            {
                // The highlight covers the whole parent. Every child is tinted and listed, and the
                // first child's colour is stored once under the parent's name for all of them.
                GameObject obj = hit.transform.parent.gameObject;
                GameObject objCol = obj.transform.GetChild(0).gameObject;
                String colliderTag = objCol.tag.ToLower();
                oldColor = new Color(objCol.GetComponent<Renderer>().material.color.r, objCol.GetComponent<Renderer>().material.color.g, objCol.GetComponent<Renderer>().material.color.b, objCol.GetComponent<Renderer>().material.color.a);

                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    GameObject childObj = obj.transform.GetChild(i).gameObject;
                    CHouse3D_Drag.setObjectColor(childObj, CHouse3D_Drag.overColor);

                    lastoverList.Add(childObj);

                    // This check stops the second and later children from adding a duplicate key
                    // for the same parent.
                    if (!oldColorList.ContainsKey(obj.name))
                        oldColorList.Add(obj.name, oldColor);
                }
                // The first child is both lastover and target. At the next move it gets oldColor
                // back, and its siblings get the same colour through oldColorList.
                lastover = objCol;
                curHitObj = objCol;
                curHitPoint = hit.point;
            }
            else if (hitFurniture != null && hitFurniture.myProSort == ProduceSortList.defaultZhuZi && curDragProSort != ProduceSortList.defaultDingQi)
            {
                GameObject obj = hit.transform.parent.gameObject;
                GameObject objCol = obj.transform.GetChild(0).gameObject;
                oldColor = new Color(objCol.GetComponent<Renderer>().material.color.r, objCol.GetComponent<Renderer>().material.color.g, objCol.GetComponent<Renderer>().material.color.b, objCol.GetComponent<Renderer>().material.color.a);

                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    GameObject childObj = obj.transform.GetChild(i).gameObject;
                    CHouse3D_Drag.setObjectColor(childObj, CHouse3D_Drag.overColor);

                    lastoverList.Add(childObj);

                    if (!oldColorList.ContainsKey(obj.name))
                        oldColorList.Add(obj.name, oldColor);
                }
                lastover = objCol;
                curHitObj = objCol;
                curHitPoint = hit.point;
            }
        }
        else if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultLiang && ShareMethods.currentProgramData.ProviderType == 1)    //分布式梁拖动逻辑
        {
            // The nearest hit must carry 3DBeamTag. Any other hit leaves nothing highlighted, and
            // the RaycastAll search is not tried.
            if (hit.collider != null && hit.collider.CompareTag("3DBeamTag"))
            {
                GameObject obj = hit.transform.parent.gameObject;
                GameObject objCol = hit.transform.gameObject;
                oldColor = new Color(objCol.GetComponent<Renderer>().material.color.r, objCol.GetComponent<Renderer>().material.color.g, objCol.GetComponent<Renderer>().material.color.b, objCol.GetComponent<Renderer>().material.color.a);
                CHouse3D_Drag.setObjectColor(objCol, CHouse3D_Drag.overColor);

                // The colour is also stored under the parent's name, but the object is not added
                // to lastoverList. It is restored through lastover and oldColor.
                if (!oldColorList.ContainsKey(obj.name))
                {
                    oldColorList.Add(obj.name, oldColor);
                }

                lastover = objCol;
                curHitObj = objCol;
                curHitPoint = hit.point;
            }
        }
        else if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultZhuZi && ShareMethods.currentProgramData.ProviderType == 1)    //分布式柱子可以拖到梁下
        {
            if (hit.collider != null && hit.collider.CompareTag("3DFloorMarkTag"))
            {
                // The hit must carry a FloorMarkData component, and only marks of type Beam are
                // accepted as a target for a column.
                RoomFloorMark r = hit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

                if (r != null && r.RoomFloorMarkType == RoomFloorMarkType.Beam)
                {
                    GameObject obj = hit.transform.parent.gameObject;
                    GameObject objCol = hit.transform.gameObject;
                    oldColor = new Color(objCol.GetComponent<Renderer>().material.color.r, objCol.GetComponent<Renderer>().material.color.g, objCol.GetComponent<Renderer>().material.color.b, objCol.GetComponent<Renderer>().material.color.a);
                    CHouse3D_Drag.setObjectColor(objCol, CHouse3D_Drag.overColor);

                    if (!oldColorList.ContainsKey(obj.name))
                    {
                        oldColorList.Add(obj.name, oldColor);
                    }

                    lastover = objCol;
                    curHitObj = objCol;
                    curHitPoint = hit.point;
                }
            }
        }
        else
        {
            // When basicsProviderType is 2 and ProviderType is 1 and the sort takes an opening,
            // only this nearest-hit test runs. The RaycastAll fallback below is skipped for these
            // sorts.
            if (hit.collider != null && ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1
                && (curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai|| curDragProSort == ProduceSortList.defaultWallHole))
            {
                // An opening is accepted when the nearest hit is the default placeholder tag for
                // that sort, or furniture of the same kind already placed.
                bool canFindHole = false;
                FurnitureInfo3D hitFurniture = null;
                if (hit.collider.CompareTag("Furniture"))
                {
                    hitFurniture = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();
                }

                // Doors match door placeholders or door furniture. The three window-like sorts
                // accept one another's furniture. Wall holes match opening placeholders or
                // wall-hole furniture.
                if (hit.collider != null && curDragProSort == ProduceSortList.defaultMenID)
                {
                    if (hit.collider.CompareTag("3DDefaultDoorTag"))
                    {
                        canFindHole = true;
                    }
                    else if (hitFurniture != null && hitFurniture.myProSort == ProduceSortList.defaultMenID)
                    {
                        canFindHole = true;
                    }
                }
                else if (hit.collider != null && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai))
                {
                    if (hit.collider.CompareTag("3DDefaultWinTag"))
                    {
                        canFindHole = true;
                    }
                    else if (hitFurniture != null && (hitFurniture.myProSort == ProduceSortList.defaultChuangID || hitFurniture.myProSort == ProduceSortList.defaultLuoDiChuangID || hitFurniture.myProSort == ProduceSortList.defultYangTai))
                    {
                        canFindHole = true;
                    }
                }
                else if (hit.collider != null && curDragProSort == ProduceSortList.defaultWallHole)
                {
                    if (hit.collider.CompareTag("3DDefaultYaKouTag"))
                    {
                        canFindHole = true;
                    }
                    else if (hitFurniture != null && hitFurniture.myProSort == ProduceSortList.defaultWallHole)
                    {
                        canFindHole = true;
                    }
                }

                if (canFindHole)
                {
                    // hit.transform must have a parent, because the parent's name is the key for
                    // the stored colour.
                    GameObject obj = hit.transform.parent.gameObject;
                    GameObject objCol = hit.transform.gameObject;
                    oldColor = new Color(objCol.GetComponent<Renderer>().material.color.r, objCol.GetComponent<Renderer>().material.color.g, objCol.GetComponent<Renderer>().material.color.b, objCol.GetComponent<Renderer>().material.color.a);
                    CHouse3D_Drag.setObjectColor(objCol, CHouse3D_Drag.overColor);

                    if (!oldColorList.ContainsKey(obj.name))
                    {
                        oldColorList.Add(obj.name, oldColor);
                    }

                    lastover = objCol;
                    curHitObj = objCol;
                    curHitPoint = hit.point;
                }
            }
            else if (hits.Length > 0)
            {
                //是否是吊顶
                bool isCelling = false;
                // For the ceiling sort, finding any CeilingPartitionFloor along the ray later
                // makes the search pass over Celling hits, so the partition floor can be chosen
                // instead.
                if (curDragProSort == ProduceSortList.defaultDiaoDing)
                {
                    //是否包含CeilingPartitionFloor
                    foreach (var hit2 in hits)
                    {
                        if (hit2.collider.CompareTag("CeilingPartitionFloor"))
                        {
                            isCelling = true;
                            break;
                        }
                    }
                }

                bool over = false;
                // QiangZhi and QiangZhuan first look along the whole ray for an SGXFloor that
                // checkType accepts. The first one found becomes the target, and the method
                // returns at once.
                if (curDragProSort == ProduceSortList.defaultQiangZhiID
                    || curDragProSort == ProduceSortList.defaultQiangZhuanID)
                {
                    foreach (var hit2 in hits)
                    {
                        if (hit2.collider.CompareTag("SGXFloor")
                            && TypeManager.checkType(curDragProSort, hit2.collider.tag, string.Empty)
                            && hit2.transform.gameObject.layer != 15)
                        {
                            GameObject obj = hit2.transform.gameObject;

                            oldColor = new Color(obj.GetComponent<Renderer>().material.color.r, obj.GetComponent<Renderer>().material.color.g, obj.GetComponent<Renderer>().material.color.b, obj.GetComponent<Renderer>().material.color.a);
                            CHouse3D_Drag.setObjectColor(obj, CHouse3D_Drag.overColor);

                            lastover = obj;
                            curHitObj = obj;
                            curHitPoint = hit2.point;
                            over = true;
                            break;
                        }
                    }
                }

                if (over)
                {
                    return;
                }



                // Fallback search in array order. The first hit that passes the tag, layer,
                // visibility and sort checks ends the loop.
                foreach (var hit2 in hits)
                {
                    if (hit2.transform.gameObject == null)
                    {
                        continue;
                    }

                    GameObject obj = hit2.transform.gameObject;
                    String colliderTag = obj.tag.ToLower();

                    if (obj.layer == 15) { continue; }
                    // Wall meshes whose names contain _a or _b are passed over when their Renderer
                    // is disabled, so products cannot land on hidden wall faces.
                    if (colliderTag == "wall" && (obj.name.ToLower().Contains("_a") || obj.name.ToLower().Contains("_b")))  //标准版没有区分_a _b
                    {
                        if (!hit2.collider.GetComponent<Renderer>().enabled) continue;//3D下拖动产品到墙上，hit.collider.enable = false的墙不能放产品上去
                    }

                    // Only ceiling, floor, ceiling-partition floor and _a/_b wall meshes are
                    // candidates. The tag is lowercased before it is compared.
                    if (colliderTag == "celling" || colliderTag == "floor" || colliderTag == "ceilingpartitionfloor"
                        || (colliderTag == "wall" && (obj.name.ToLower().Contains("_a") || obj.name.ToLower().Contains("_b"))))
                    {
                        // This DingDi floor rule runs only in the Windows or macOS editor. There
                        // the first floor hit is taken before checkType is asked.
                        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)//吊顶预览不能移到地面显示
                        {
                            if (curDragProSort == ProduceSortList.defaultDingDi)
                            {
                                if (colliderTag == "floor")
                                {
                                    oldColor = new Color(obj.GetComponent<Renderer>().material.color.r, obj.GetComponent<Renderer>().material.color.g, obj.GetComponent<Renderer>().material.color.b, obj.GetComponent<Renderer>().material.color.a);
                                    CHouse3D_Drag.setObjectColor(obj, CHouse3D_Drag.overColor);
                                    lastover = obj;
                                    curHitObj = obj;
                                    curHitPoint = hit2.point;
                                    break;
                                }
                            }
                        }
                        if (TypeManager.checkType(curDragProSort, colliderTag, string.Empty))
                        {
                            // CompareTag matches the exact tag Celling. Skipped ceilings let the
                            // search reach the partition floor found earlier.
                            if (isCelling && hit2.collider.CompareTag("Celling"))
                            {
                                continue;
                            }

                            oldColor = new Color(obj.GetComponent<Renderer>().material.color.r, obj.GetComponent<Renderer>().material.color.g, obj.GetComponent<Renderer>().material.color.b, obj.GetComponent<Renderer>().material.color.a);
                            CHouse3D_Drag.setObjectColor(obj, CHouse3D_Drag.overColor);
                            lastover = obj;
                            curHitObj = obj;
                            curHitPoint = hit2.point;

                            break;
                        }
                        else if (curDragProSort == ProduceSortList.defaultQiangZhiID
                            || curDragProSort == ProduceSortList.defaultQiangZhuanID)
                        {
                            // For these sorts a rejected ceiling or floor tints every wall of its
                            // room instead. The floor or ceiling object's name is used as the room
                            // GUID. No target is set, so a drop here gets a null curHitObj.
                            if (colliderTag == "celling" || colliderTag == "floor")
                            {
                                RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(obj.name);
                                SetCurrentRoomAllWallsColor(rdto);
                                break;
                            }
                        }
                        else if (curDragProSort == ProduceSortList.defaultTiJiaoXian
                            || curDragProSort == ProduceSortList.defaultDingXian)
                        {
                            if (colliderTag == "celling" || colliderTag == "floor")
                            {
                                RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(obj.name);
                                SetCurrentRoomAllWallsColor(rdto);
                                break;
                            }
                        }
                        else if (curDragProSort == ProduceSortList.defaultYaoXian)
                        {
                            if (colliderTag == "celling" || colliderTag == "floor")
                            {
                                RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(obj.name);
                                SetCurrentRoomAllWallsColor(rdto);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tints the WallMesh_A child of each live wall in the room and saves its colour for the next
    /// restore. It expects a non-null room and a WallMesh_A child under each wall object it finds.
    /// </summary>
    private void SetCurrentRoomAllWallsColor(RoomDto room)
    {
        // Walls that are missing, deleted (DeleteStatus 1) or without an object are skipped, so
        // only drawn walls are tinted.
        foreach (string wguid in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wguid);
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }

            GameObject wallObj = ShareMethods.getWallObjectByGUID(wall.gUID);
            if (wallObj == null)
            {
                continue;
            }

            GameObject childObjj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");

            Color oldColorr = new Color(childObjj.GetComponent<Renderer>().material.color.r, childObjj.GetComponent<Renderer>().material.color.g, childObjj.GetComponent<Renderer>().material.color.b, childObjj.GetComponent<Renderer>().material.color.a);
            CHouse3D_Drag.setObjectColor(childObjj, CHouse3D_Drag.overColor);

            // Each mesh joins lastoverList, so the next moveDragOn3D puts its colour back and then
            // empties the list.
            lastoverList.Add(childObjj);

            // The key is the wall object's name, because the restore looks up
            // o.transform.parent.name.
            if (!oldColorList.ContainsKey(childObjj.transform.parent.name))
                oldColorList.Add(childObjj.transform.parent.name, oldColorr);
        }
    }

    /// <summary>
    /// Called on each move of a quick-copy drag. It moves the room highlight from the previously
    /// hovered room to the one whose Floor is now under the pointer.
    /// </summary>
    public void QuickCopyShowroomDragUpDate(Vector2 pos) {
        ShareMethods.shareMethods.isPauseUnity = true;
        RaycastHit hit;
        bool isResult = false;
        // The 3D ray reaches 100 units and the 2D ray only 10.
        if (ShareMethods.is3D)
        {
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
            isResult = Physics.Raycast(ray, out hit, 100f);

        }
        else {
            Ray ray = GlobalObject.camera2D.ScreenPointToRay(pos);
            isResult = Physics.Raycast(ray, out hit, 10f); 
        }

        // When the ray hits nothing, the method returns before the restore step, so the previous
        // room stays highlighted.
        if (hit.collider == null) { return; }

        // The old highlight is removed before the new one is applied, so only one room is tinted
        // at a time. In 3D only the floor was tinted, and it goes back to white.
        if (rayRoom != null)
        {
            if (ShareMethods.is3D)
            {
                GameObject room3dCeiling = null;
                GameObject room3dFloor = null;
                // The floor and ceiling are looked up by room GUID. Only the floor is used, and a
                // missing floor is ignored.
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out room3dCeiling, out room3dFloor);
                if (room3dFloor != null)
                {
                    room3dFloor.GetComponent<Renderer>().material.color = Color.white;
                }
            }
            else
            {
                RoomDto roomd = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
                if (roomd != null)
                {
                    foreach (string wguid in roomd.WallGUIDList)
                    {
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wguid);

                        if (wall != null)
                        {
                            GameObject wallObj = ShareMethods.GetWallGObj(wall);
                            if (wallObj != null)
                            {
                                // Each wall is first set to defaultWallColor and then, when
                                // facsimileState is set, to facsimileWallColor, so the later write
                                // wins.
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                else
                                {
                                    wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                if (DrawRoomScript.drawRoomScript.facsimileState)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                    {
                                        wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                    }
                                    else
                                    {
                                        wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (isResult)
        {
            // Only a Floor hit changes the highlight. Other hits leave rayRoom as it is, so its
            // restore runs again on the next call.
            if (hit.collider.CompareTag("Floor"))
            {
                if (ShareMethods.is3D)
                {
                    hit.collider.GetComponent<Renderer>().material.color = Color.green;
                }
                else
                {
                    // In 2D the Floor collider's name is used as the room GUID, and that room's
                    // walls are tinted green rather than the floor.
                    RoomDto room = ShareMethods.GetRoomDtoDataByGUID(hit.collider.name);
                    if (room != null)
                    {
                        foreach (string wguid in room.WallGUIDList)
                        {
                            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wguid);

                            if (wall != null)
                            {
                                GameObject wallObj = ShareMethods.GetWallGObj(wall);
                                if (wallObj != null)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                    {
                                        wallObj.GetComponent<UITexture>().color = Color.green;
                                    }
                                    else
                                    {
                                        wallObj.GetComponent<Renderer>().material.color = Color.green;
                                    }
                                }
                            }
                        }
                    }
                }
                // The name is stored so the next call can undo this tint.
                rayRoom = hit.collider.name;
            }
        }
    }

    /// <summary>
    /// Drop position in plan coordinates. QuickCopyShowroomDragEnd computes it and passes it to
    /// FastLoadShowRoom.setRoomAndPos.
    /// </summary>
    Vector2 endPos = new Vector2();
 
    /// <summary>
    /// Finishes a quick-copy drag. A Floor hit starts loading the showroom into that room at
    /// endPos; any other result reports "true" to fnCheckQuickCopyIsInRoom and loads nothing.
    /// </summary>
    public void QuickCopyShowroomDragEnd(Vector2 pos) {
        RaycastHit hit;
        bool isResult = false;
        if (ShareMethods.is3D)
        {
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
            isResult = Physics.Raycast(ray, out hit, 100f);
            // The 3D point is scaled by exceptNum and its height is dropped. For example, a hit at
            // (1.5, 0, 2) gives (1.5·exceptNum, 2·exceptNum).
            Vector3 end3Dpoint = (hit.point) * ShareMethods.exceptNum;
            endPos = new Vector2(end3Dpoint.x, end3Dpoint.z);
        }
        else
        {
            Ray ray = GlobalObject.camera2D.ScreenPointToRay(pos);
            isResult = Physics.Raycast(ray, out hit, 10f);
            // In 2D the point is turned into houseAnchor's local space, and the cast to Vector2
            // drops z.
            endPos = (Vector2)GlobalObject.houseAnchor.transform.InverseTransformPoint(hit.point);

        }

        if (isResult)
        {
            if (hit.collider.CompareTag("Floor"))
            {
                // Shows loading with "1" and lowers the pause flag that the move calls had raised,
                // before the load starts.
                CUserInterface.fnSetLoading("1");
                ShareMethods.shareMethods.isPauseUnity = false;
                rayRoom = hit.collider.name;
                // The Floor collider's name is passed as the room GUID, together with the drop
                // position computed above.
                FastLoadShowRoom.current.setRoomAndPos(rayRoom, endPos);

                // A Floor drop reports "false"; a non-Floor hit or a miss reports "true".
                CSencesController.Instance.fnCheckQuickCopyIsInRoom("false");

                // The room under the pointer is restored just as QuickCopyShowroomDragUpDate
                // restores it: the 3D floor goes back to white, and the 2D walls go back to the
                // default or facsimile colour.
                if (ShareMethods.is3D)
                {
                    GameObject room3dCeiling = null;
                    GameObject room3dFloor = null;
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out room3dCeiling, out room3dFloor);
                    if (room3dFloor != null)
                    {
                        room3dFloor.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
                else
                {
                    RoomDto roomd = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
                    if (roomd != null)
                    {
                        foreach (string wguid in roomd.WallGUIDList)
                        {
                            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wguid);

                            if (wall != null)
                            {
                                GameObject wallObj = ShareMethods.GetWallGObj(wall);
                                if (wallObj != null)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                    {
                                        wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                    }
                                    else
                                    {
                                        wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                    }
                                    if (DrawRoomScript.drawRoomScript.facsimileState)
                                    {
                                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                        {
                                            wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                        }
                                        else
                                        {
                                            wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Clearing rayRoom means the next drag starts with nothing to restore.
                rayRoom = null;
            }
            else {
                // The pointer hit something other than a floor, so no load starts and the
                // highlight from the last move stays.
                CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
            }
        }
        else
        {
            CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
        }
    }

    #endregion
}
