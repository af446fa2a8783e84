/*
 * Handles one- and two-finger drag gestures on the 2D floor plan, and the wall edits the plan
 * offers: delete, change thickness, split and fine-tune. OnDrag applies a row of global guards and
 * then routes each gesture phase. For ProviderType 2 it only forwards to
 * MyDragBegin/MyDragMove/MyDragEnd and the accurate-draw handlers. For other providers, the first
 * Updated frame decides whether the gesture drags a wall (DragPoingOrWall) or a product
 * (DragFurnitureOrDoorWin). That choice is stored in isBeginDrag, isDragWall and isDragFurniture,
 * which the later Updated and Ended phases read back. Deletions only set DeleteStatus = 1 and
 * deactivate objects, and then ReloadAllWall redraws the affected walls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Every early return below leaves isBeginDrag, isDragWall and isDragFurniture as they were, so
    /// a blocked gesture neither starts nor ends a drag.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        // When CurUsePort is 1 and setOnTap is set, the whole gesture is dropped before
        // isShowMarginWall is touched.
        if (ShareMethods.currentProgramData.CurUsePort == 1)
        {
            if (ToCSpriteShareMethods.current.setOnTap)
            {
                return;
            }
        }

        // Set for every drag that passes the first check, even if one of the guards below then
        // returns.
        ShareMethods.shareMethods.isShowMarginWall = true;
        if (AccurateDrawRoom.current.isHelp)
        {
            return;
        }
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        // The gesture is handled only while user control is on and neither a linmo drag nor a
        // camera-location drag is running.
        if (!IsUserCntrol || isLinmoDrag || isDragCameraLocation)
        {
            return;
        }
        // Every phase also requires !isDoubleDrag, so while a two-finger drag is active the
        // single-finger handling is suppressed.
        if (gesture.Phase == ContinuousGesturePhase.Started && !isDoubleDrag)
        {
            // The ProviderType 2 path skips all wall and product selection below; the Updated and
            // Ended branches have the same split.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            { 
                MyDragBegin(1, gesture.Position);

                AccurateDrawShareMathods.current.accurateDrawOnDragBegin(gesture);
            }
            else
            {
                if (!ShareMethods.shareMethods.isAddProductGroup)
                {
                    // isBeginDrag is first set in the Updated branch, so at Started it is normally
                    // still false and only the 2D line drag is prepared here.
                    if (!isBeginDrag)
                    {
                        if (CHouse3D.cHouse3D.isSetCloudLight)
                        {
                        }
                        else
                        {
                            Vector2 dragPointPos = Vector2.zero;
                            // When userFingerDownV2 is set, the stored finger-down position is
                            // used as the drag start instead of the position the gesture reports.
                            if (userFingerDownV2)
                            {
                                dragPointPos = fingerDownV2;
                            }
                            else
                            {
                                dragPointPos = gesture.Position;
                            }

                            // The line drag is restarted only when the start lies farther than
                            // tapPointDistanceNum from the last tap; with a threshold of 10 and a
                            // distance of 4, nothing happens and the touch stays a tap. A restart
                            // ends any running line drag before beginning a new one of type
                            // My2DDrag.
                            if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, dragPointPos) > ShareMethods.tapPointDistanceNum)
                            {
                                DrawLineTo2D.current.OnDragMoveEnd(1, dragPointPos);
                                DrawLineTo2D.current.OnDragMoveBegin(1, dragPointPos, My2DFingerGestureType.My2DDrag);
                            }



                        }
                    }
                }
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated && !isDoubleDrag)
        {
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragMove(1, gesture.Position, gesture.DeltaMove);
                AccurateDrawShareMathods.current.accurateDrawOnDragUpdate(gesture);
            }
            else
            {
                // Once isBeginDrag is true, the target was chosen on an earlier frame, and each
                // frame only forwards movement to MyDragMove and the line drawer.
                if (isBeginDrag)
                {
                    MyDragMove(1, gesture.Position, gesture.DeltaMove);
                    DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);

                    if (CHouse3D.cHouse3D.isSetCloudLight)
                    {
                    }

                    else
                    {
                        if (!ShareMethods.shareMethods.isAddProductGroup)
                        {
                            // The wall is moved only while isDragWall is set without
                            // isDragFurniture, and only while fast load, facsimile scanning, the
                            // wall/point lock and rect-room mode are all off. The Ended branch
                            // checks the same conditions before calling OnDragEnd.
                            if (isDragWall && !isDragFurniture)
                            {
                                if (!FastLoadShowRoom.current.isFastLoad)
                                {
                                    if (!isBeginFacsimileScanning)
                                    {
                                        if (!lockWallAndPoint)
                                        {
                                            if (!isDrawRectRoom)
                                            {
                                                DragPoingOrWall.current.OnDragUpDate(gesture.Position);
                                            }
                                        }
                                    }
                                }
                            }


                            // This is the exclusive counterpart of the wall branch: a product drag
                            // moves only when no wall drag is active.
                            if (!isDragWall && isDragFurniture)
                            {
                                DragFurnitureOrDoorWin.current.OnUpDateDrag();
                            }
                        }
                    }
                }
                else
                {
                    // The first Updated frame marks the drag as begun. The target is chosen here
                    // rather than at Started, so the choice uses UICamera.lastHit as it stands
                    // now.
                    isBeginDrag = true;
                    MyDragBegin(1, gesture.Position);

                    if (CHouse3D.cHouse3D.isSetCloudLight)
                    {
                        // In cloud-light mode the method returns after MyDragBegin, so neither a
                        // wall nor a product drag starts. isBeginDrag stays true, so later frames
                        // only reach MyDragMove and the line drawer.
                        return;
                    }

                    if (!ShareMethods.shareMethods.isAddProductGroup)
                    {
                        if (!isDrawRectRoom)
                        {
                            if (!isDragFurniture)
                            {
                                if (!FastLoadShowRoom.current.isFastLoad)
                                {
                                    if (!isBeginFacsimileScanning)
                                    {
                                        if (!lockWallAndPoint)
                                        {
                                            // A wall drag needs the last UI raycast hit to be a
                                            // collider tagged Wall.
                                            if (UICamera.lastHit.collider != null)
                                            {
                                                if (UICamera.lastHit.collider.CompareTag("Wall"))
                                                {
                                                    GameObject dragWallObj = null;
                                                    // Colliders whose names contain "Sprite_" or "BOX"
                                                    // sit under the wall object, so their parent is
                                                    // taken as the wall. A hit on "Sprite_1" under a
                                                    // wall named "abc" gives "abc", while any other
                                                    // collider is itself the wall.
                                                    if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
                                                    {
                                                        dragWallObj = UICamera.lastHit.collider.transform.parent.gameObject;
                                                    }
                                                    else
                                                    {
                                                        dragWallObj = UICamera.lastHit.collider.gameObject;
                                                    }
                                                    // Only the wall already tapped (ontapGObj) can be
                                                    // dragged. When isquzhuangxiu is set, the drag does
                                                    // not start and isDragWall is left unchanged.
                                                    if (dragWallObj == ontapGObj)
                                                    {
                                                        if (!isquzhuangxiu)
                                                        {
                                                            DragPoingOrWall.current.OnDragBeing(dragWallObj, gesture.Position);
                                                            this.isDragWall = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A hit on a wall other than the tapped object
                                                        // resets isBeginDrag, so the next Updated frame runs
                                                        // this selection again. If nothing is tapped,
                                                        // isBeginDrag stays true.
                                                        this.isDragWall = false;
                                                        if (ontapGObj != null)
                                                        {
                                                            isBeginDrag = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Product selection runs whenever the wall branch did not set isDragWall,
                        // including on frames where the wall checks above were skipped.
                        if (!isDragWall)
                        {
                            GameObject findObj = null;

                            // A product held by the 2D line drawer takes priority over a hit test
                            // at the gesture position.
                            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                            {
                                findObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                            }
                            else
                            {
                                findObj = ShareMethods.OverlapProductSuperstratum(gesture.Position);
                            }

                            // Both a found object and a tapped object are required; otherwise the
                            // else branch clears the selection.
                            if (findObj != null && ontapGObj != null)
                            {
                                if (findObj.CompareTag("Furniture") || findObj.CompareTag("Door") || findObj.CompareTag("Window") || findObj.CompareTag("Hole"))
                                {
                                    HouseGroupProduct ontapPro;
                                    HouseGroupProduct ontapProLevel1Group;
                                    // If the tapped product belongs to a level-1 group, any
                                    // product in the same group (matched by GUID) can start the
                                    // drag, not only the tapped one.
                                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(ontapGObj.name, out ontapPro, out ontapProLevel1Group);

                                    if (ontapProLevel1Group != null)
                                    {
                                        UnityEngine.Debug.Log("1111");
                                        HouseGroupProduct findProduct;
                                        HouseGroupProduct findProductLevel1Group;
                                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(findObj.name, out findProduct, out findProductLevel1Group);

                                        if (findProductLevel1Group != null && ontapProLevel1Group.GUID == findProductLevel1Group.GUID)
                                        {
                                            DragFurnitureOrDoorWin.current.OnBeingDrag(findObj);
                                            isDragFurniture = true;
                                        }
                                        else
                                        {
                                            // A product from another group clears the selection,
                                            // but isBeginDrag stays true, so this gesture drags no
                                            // product; MyDragMove can still pan the plan.
                                            ontapGObj = null;
                                            DrawLineTo2D.current.clearCurDrawLine2DProduct();
                                        }
                                    }
                                    else if (findObj == ontapGObj)
                                    {
                                        // An ungrouped tapped product drags only itself, and
                                        // moveProPosition keeps its local position at drag start.
                                        UnityEngine.Debug.Log("2222");
                                        DragFurnitureOrDoorWin.current.OnBeingDrag(findObj);
                                        UnityEngine.Debug.Log("currentObj =" + findObj.transform.localPosition);
                                        moveProPosition = findObj.transform.localPosition;

                                        isDragFurniture = true;
                                    }
                                    else
                                    {
                                        // A different ungrouped product resets every flag,
                                        // including isBeginDrag, so the next Updated frame tries
                                        // the selection again.
                                        UnityEngine.Debug.Log("333");
                                        isDragFurniture = false;
                                        isBeginDrag = false;
                                        findObj = null;
                                        ontapGObj = null;
                                        DrawLineTo2D.current.clearCurDrawLine2DProduct();

                                    }
                                }
                            }
                            else
                            {
                                // With no product under the finger, a tapped object other than a
                                // wall or a point is deselected, while tapped walls and points
                                // keep their selection.
                                if (ontapGObj != null)
                                {
                                    if (!ontapGObj.CompareTag("Wall") && !ontapGObj.CompareTag("Point"))
                                    {
                                        ontapGObj = null;
                                    }
                                }
                                DrawLineTo2D.current.clearCurDrawLine2DProduct();

                            }
                        }
                    }
                }
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended && !isDoubleDrag)
        {
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragEnd(1, gesture.Position);

                AccurateDrawShareMathods.current.accurateDrawOnDragEnd(gesture);
            }
            else
            {
                // Moves both point selection markers to fixed positions at the end of every
                // non-ProviderType-2 drag.
                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
                // Cleared first, so the next gesture goes through target selection again from its
                // first Updated frame.
                isBeginDrag = false;
                MyDragEnd(1, gesture.Position);

                if (CHouse3D.cHouse3D.isSetCloudLight)
                {
                }

                else
                {
                    if (!ShareMethods.shareMethods.isAddProductGroup)
                    {
                        // Uses the same conditions as the Updated branch. isDragWall is cleared
                        // only inside them, and in rect-room mode it is cleared without OnDragEnd
                        // being called.
                        if (isDragWall && !isDragFurniture)
                        {
                            if (!FastLoadShowRoom.current.isFastLoad)
                            {
                                if (!isBeginFacsimileScanning)
                                {
                                    if (!lockWallAndPoint)
                                    {
                                        if (!isDrawRectRoom)
                                        {
                                            DragPoingOrWall.current.OnDragEnd(gesture.Position);
                                        }
                                        this.isDragWall = false;
                                    }
                                }
                            }
                        }
                        // Evaluated after the wall branch has cleared isDragWall, so a product
                        // drag ends only when isDragFurniture was the flag set for this gesture.
                        if (!isDragWall && isDragFurniture)
                        {
                            DragFurnitureOrDoorWin.current.OnEndDrag();
                            this.isDragFurniture = false;
                        }
                    }

                }
                // The magnifier is hidden at the end of each non-ProviderType-2 drag.
                if (magnifierObj.activeSelf)
                {
                    magnifierObj.SetActive(false);
                }

            }
        }

    }

    /// <summary>
    /// Two-finger drags are ignored entirely during fast load. Started only ends any running 2D
    /// line drag. The first Updated frame sets isDoubleDrag and calls MyDragBegin(2), and later
    /// frames call MyDragMove(2). Ended calls MyDragEnd and clears isDoubleDrag, which lets OnDrag
    /// handle one finger again.
    /// </summary>
    void OnDoubleDrag(DragGesture gesture)
    {
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            DrawLineTo2D.current.OnDragMoveEnd(1, gesture.Position);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (isDoubleDrag)
            {
                MyDragMove(2, gesture.Position, gesture.DeltaMove);

            }
            else
            {
                isDoubleDrag = true;
                MyDragBegin(2, gesture.Position);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            MyDragEnd(2, gesture.Position);
            isDoubleDrag = false;
        }

    }


    /// <summary>
    /// fingerIndex 1 is a one-finger drag and 2 a two-finger drag. fnTwoClickCloseIOSUI("2") is
    /// called only when facsimile, fast load, room drawing, product-group adding and cloud-light
    /// mode are all off.
    /// </summary>
    void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {

        if (!facsimileStart && !FastLoadShowRoom.current.isFastLoad && !isDrawRoom && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }


        // A two-finger drag records its start point and sets isMove. In MyDragMove, isMove blocks
        // one-finger drawing for the rest of the gesture.
        if (fingerIndex == 2)//右键 平移
        {
            CSencesController.Instance.fnSlideIn2DRoom();
            mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0f);
            isMove = true;
        }
        else if (fingerIndex == 1)//左键 
        {

        }

        // Grabbing the rotate handle stores facsimileAngle as the angle from anglefromLine minus
        // the image's current z rotation, so MyDragMove rotates by the difference without a jump.
        // With the pointer at 30 and the image at 10, facsimileAngle is 20; moving the pointer to
        // 50 then gives a rotation of 50 - 20 = 30.
        if (UICamera.lastHit.collider != null)
        {
            if (UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
            {
                Vector2 facsimilePos = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
                Vector3 currentLocalPos3 = new Vector3();

                Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // If the physics raycast hits nothing, currentLocalPos3 stays the zero vector and
                // the angle is measured from the local origin.
                if (Physics.Raycast(ray, out hit))
                {
                    currentLocalPos3 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(hit.point);
                }
                facsimileAngle = (float)shareMathD.anglefromLine(new Vector2(currentLocalPos3.x, currentLocalPos3.y), facsimilePos) - GlobalObject.RotateFacsimile.transform.localEulerAngles.z;
            }
        }


        // The 3D orbit camera is disabled at the start of every drag, whatever the finger count.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
    }

    /// <summary>
    /// The whole body is skipped during a pinch, a product move, the 3D view or a wall/point drag.
    /// </summary>
    void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        //切换场景时候计算量过大 限制
        if (!isPinch && !ShareMethods.isMoveProduct && !ShareMethods.is3D && (!ShareMethods.isDragWallandPoint))
        {
            // Two-finger panning works only when the last hit is the background, a "_myFloor"
            // object or an area tagged boDaXianFenQu, and only while isOutBGBorder allows it. The
            // screen delta is divided by ScreenWidthScale, so a delta of (20, 0) at scale 2 moves
            // houseParent by 10 local units.
            if (fingerIndex == 2)
            {
                Debug.Log("移动2d");
                CSencesController.Instance.fnSlideIn2DRoom();

                if (UICamera.lastHit.collider != null)
                {
                    if (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor") || UICamera.lastHit.collider.CompareTag("boDaXianFenQu"))
                    {
                        if (isOutBGBorder(houseParent.transform.localScale.x, true))
                        {
                            Vector3 newPosition = houseParent.transform.localPosition + new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;
                            houseParent.transform.localPosition = newPosition;
                            isMove = true;
                        }
                    }
                }
            }
            else if (fingerIndex == 1)
            {
                // One finger draws only when no pan has started in this gesture. In room-drawing
                // mode the follow object tracks the mouse in world space and the snapping check
                // runs; in rect-room mode the rectangle is updated instead.
                if (!isMove)
                {
                    if (isDrawRoom)
                    {
                        Vector3 mousePosition = Input.mousePosition;
                        Vector3 currentPoint = cam.ScreenToWorldPoint(mousePosition);
                        followMouseGObj.transform.position = currentPoint;

                        CheckPointOverlapAndHorizontalAndVertical();
                    }
                    else if (isDrawRectRoom)
                    {
                        DrawHouseImage.current.UpDateRectRoom();
                    }
                }
            }
            // Outside rect-room mode and without a product drag, a one-finger drag on the
            // background or floor pans like two fingers, except on the floor in cloud-light mode.
            // It sets isMove, so the drawing branch above stops on later frames.
            if (!isDrawRectRoom)
            {
                if (!isDragFurniture)
                {
                    if (fingerIndex == 1)
                    {
                        if (UICamera.lastHit.collider != null)
                        {
                            if (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor"))
                            {
                                if (UICamera.lastHit.collider.name.Contains("_myFloor") && CHouse3D.cHouse3D.isSetCloudLight)
                                {

                                }
                                else
                                {
                                    // When CurUsePort is 1, lastDraw2DProductObjGreen is called
                                    // before the pan is attempted.
                                    if (ShareMethods.currentProgramData.CurUsePort == 1)
                                    {
                                        ToCSpriteShareMethods.current.lastDraw2DProductObjGreen();
                                    }

                                    if (isOutBGBorder(houseParent.transform.localScale.x, true))
                                    {
                                        //长按左键平移
                                        Vector3 pos = new Vector3(fingerPos.x, fingerPos.y, 0f);

                                        Vector3 newPosition = houseParent.transform.localPosition + new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;
                                        houseParent.transform.localPosition = newPosition;
                                        mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0f);
                                        isMove = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The facsimile rotation is applied on every move frame while the last hit is the
            // rotate handle.
            if (UICamera.lastHit.collider != null)
            {
                if (UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
                {
                    Vector2 facsimilePos = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
                    Vector3 currentLocalPos3 = new Vector3();
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        currentLocalPos3 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(hit.point);
                    }

                    float angle = (float)shareMathD.anglefromLine(new Vector2(currentLocalPos3.x, currentLocalPos3.y), facsimilePos) - facsimileAngle;
                    GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, angle);
                    GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, angle);

                    // Storing the angle in houseLayoutSolutionDiagramDto keeps it in the program
                    // data as well as on the two rotated objects.
                    ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle = angle;
                }

            }
        }
    }

    /// <summary>
    /// Nothing is done during a pinch. isMove is always cleared here, so the next gesture can draw
    /// again.
    /// </summary>
    void MyDragEnd(int fingerIndex, Vector2 fingerPos)
    {

        if (!isPinch)
        {
            if (isMovePointOrWall)
            {
                // After a point or wall move, the follow object and its line are removed.
                RemoveFollowMouseGObjAndLine();
            }

            //如果是ios app本身有一套逻辑 无需该接口 直接退出
            isMove = false;

            // A pending creation is reported as "<_2DTestProID>_x_y", with y flipped to
            // Screen.height - y: on a 1080-pixel-high screen, y = 80 becomes 1000. On iOS the
            // method returns before the report, and isCreate stays true.
            if (isCreate)
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    return;
                }
                CSencesController.Instance.fnUserReleaseEvent2D(_2DTestProID + "_" + fingerPos.x + "_" + (Screen.height - fingerPos.y));
                isCreate = false;
            }
        }
    }


    /// <summary>
    /// Deletes the last entry of WallList with no undo entry and reloads the walls, then clears
    /// _lastPoint.
    /// </summary>
    public void DeleteBiLiChiWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  start");
        GameObject deleteWallObj = ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[ShareMethods.currentProgramData.WallList.Count - 1]);
        DeleteWall(deleteWallObj, false, true);
        _lastPoint = null;

        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  end");
    }

    /// <summary>
    /// Sets _lastPoint to the given point, or to null when none is given.
    /// </summary>
    public void undoDrawPoint(RoomPointDto cPoint)
    {
        if (cPoint != null)
        {
            _lastPoint = cPoint;
        }
        else
        {
            _lastPoint = null;
        }
    }


    /// <summary>
    /// Does nothing without a chosen wall. The undo entry is recorded before the thickness changes,
    /// and only the chosen wall is reloaded afterwards.
    /// </summary>
    public void ChangeWallThickness(float value, bool isInsertUndoAndRedo)
    {
        if (currentChooseWall == null)
        {
            return;
        }
        RoomWallDto currentChooseWallDto = ShareMethods.GetWallDataByGUID(currentChooseWall.name);
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeThickness, null, currentChooseWallDto);
        }
        if (currentChooseWallDto != null)
        {
            // The new thickness is written only when the current one lies strictly between 0 and
            // 500. The input is divided by 10, so a value of 240 is stored as 24.
            if (currentChooseWallDto.thickness > 0)
            {
                if (currentChooseWallDto.thickness < 500)
                {
                    currentChooseWallDto.thickness = value / 10f;
                }
            }
        }

        List<RoomWallDto> wallList = new List<RoomWallDto>();
        wallList.Add(currentChooseWallDto);


        DrawHouseImage.current.ReloadAllWall(true, true, wallList);
    }

    /// <summary>
    /// Deletion is soft: the wall, its lonely endpoints and every item attached to it are marked
    /// deleted and deactivated, and none of them is removed from the lists. Passing reloadAllWall =
    /// false leaves the redraw to the caller.
    /// </summary>
    public void DeleteWall(GameObject deleteWall, bool isInsertUndoAndRedo, bool reloadAllWall)
    {
        if (deleteWall == null)
        {
            return;
        }
        List<RoomWallDto> deleteWallList = new List<RoomWallDto>();
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 start");
        CSencesController.Instance.fnUserDrawPoint();

        // Room drawing mode ends, the origin point sprite is reset to "hei" at vecSpriteSize, and
        // the room points are hidden.
        isDrawRoom = false;
        if (gaOrigenPoint != null)
        {
            UISprite sprite = gaOrigenPoint.GetComponent<UISprite>();
            sprite.spriteName = "hei";
            sprite.width = (int)vecSpriteSize.x;
            sprite.height = (int)vecSpriteSize.y;
            gaOrigenPoint = null;
        }
        ShareMethods.showOrHidden2DRoomPoint(false);

        RoomWallDto deleteWallDto = ShareMethods.GetWallDataByGUID(deleteWall.name);
        deleteWallList.Add(deleteWallDto);
        if (deleteWallDto != null)
        {
            if (isInsertUndoAndRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteWall, null, deleteWallDto);
            }

            RoomPointDto beginPointDto, endPointDto;
            ShareMethods.GetWallBeginAndEndPoint(deleteWallDto, out beginPointDto, out endPointDto);
            List<RoomPointDto> beginOverlapPointDtoList;
            List<RoomPointDto> endOverlapPointDtoList;
            ShareMethods.GetDragPointObtainOtherPoint(beginPointDto, out beginOverlapPointDtoList);
            ShareMethods.GetDragPointObtainOtherPoint(endPointDto, out endOverlapPointDtoList);
            // A list with a single entry means no other wall shares that endpoint. Only such an
            // endpoint is hidden and marked deleted, and the begin point also clears _lastPoint;
            // endpoints shared with other walls are kept.
            if (beginOverlapPointDtoList.Count == 1)//自己点
            {
                GameObject beginPointGObj = ShareMethods.GetPointGObj(beginPointDto);
                if (beginPointGObj != null)
                {
                    beginPointGObj.SetActive(false);
                }
                beginPointDto.DeleteStatus = 1;
                _lastPoint = null;
            }
            if (endOverlapPointDtoList.Count == 1)
            {
                GameObject endPointGObj = ShareMethods.GetPointGObj(endPointDto);
                if (endPointGObj != null)
                {
                    endPointGObj.SetActive(false);
                }
                endPointDto.DeleteStatus = 1;
            }
            GameObject deleteWallGObj = ShareMethods.GetWallGObj(deleteWallDto);
            if (deleteWallGObj != null)
            {
                deleteWallGObj.SetActive(false);
            }

            deleteWallDto.DeleteStatus = 1;

            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 隐藏完");
            //墙上有装修 装修隐藏
            foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // The match is a substring test on wallGUID, so a product listing several wall
                // GUIDs is also caught. Its "<gUID>_3D" object is the one hidden.
                if (productDto.wallGUID != null && productDto.wallGUID.Contains(deleteWallDto.gUID))
                {

                    productDto.DeleteStatus = 1;
                    GameObject _gobj = ShareMethods.GetProduct3DGObj(productDto.gUID + "_3D");//生成的 物体

                    if (_gobj != null)
                    {
                        _gobj.SetActive(false);
                    }

                }
            }
            // Images already at State 1 are skipped. Matching images are set to State 1, and only
            // those shown as JuZhong have an object, found by GameObject.Find on their gUID, to
            // hide.
            foreach (HouseUsedCustomImage hucd in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (hucd.State == 1)
                    continue;

                if (hucd.WallGUID == deleteWallDto.gUID)
                {
                    hucd.State = 1;
                    if (hucd.ShowType == CustomImageType.JuZhong)
                    {
                        if (GameObject.Find(hucd.gUID) != null)
                        {
                            GameObject _gobj = GameObject.Find(hucd.gUID);
                            if (_gobj != null)
                            {
                                _gobj.SetActive(false);
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 照片墙");

            // The tijiaoXian and dingXian objects are fetched and hidden for side "a" and then for
            // side "b".
            GameObject tijiaoXian = null, dingXian = null;
            ShareMethods.GetWallTiJiaoXianAndDingXian(deleteWallDto.gUID, "a", out tijiaoXian, out dingXian);
            if (tijiaoXian != null)
            {
                tijiaoXian.SetActive(false);
            }
            if (dingXian != null)
            {
                dingXian.SetActive(false);
            }
            ShareMethods.GetWallTiJiaoXianAndDingXian(deleteWallDto.gUID, "b", out tijiaoXian, out dingXian);
            if (tijiaoXian != null)
            {
                tijiaoXian.SetActive(false);
            }
            if (dingXian != null)
            {
                dingXian.SetActive(false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 踢脚线顶线");
            //隐藏腰线

            if (deleteWallDto.YaoXianList != null && deleteWallDto.YaoXianList.Count > 0)
            {

                // Each YaoXian entry is marked deleted, and both its own object and its WallTex
                // object are hidden.
                foreach (YaoXianDto yDto in deleteWallDto.YaoXianList)
                {

                    yDto.DeleteStatus = 1;


                    RoomWallDto yWallDto = ShareMethods.GetWallDataByGUID(yDto.WallGUID);

                    GameObject yGameObj = ShareMethods.GetProduct3DGObj(yDto.GUID);

                    GameObject yTextureGameObj = ShareMethods.GetProduct3DGObj(yDto.WallTex.GUID);

                    if (yGameObj != null)
                    {
                        yGameObj.SetActive(false);
                    }
                    if (yTextureGameObj != null)
                    {
                        yTextureGameObj.SetActive(false);
                    }

                }
            }

            // The wall selection markers are moved to fixed positions, as the point markers are at
            // the end of a drag.
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000f, 0f, 0f);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end");
        // Cleared even when no wall data matched the object's name.
        currentChooseWall = null;

        if (reloadAllWall)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, deleteWallList);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end 222222");

    }



    /// <summary>
    /// 微调切换
    /// </summary>
    /// <param name="changetype"></param>
    public void OnClickFineTuning(string changetype)
    {
        //切换时
        if (isFineTuningWallAndPoint)
        {
            // isFineTuningWallAndPoint selects whether the chosen wall or the chosen point
            // receives the step.
            FineTuningWall(currentChooseWall, changetype);
        }
        else
        {
            FineTuningPoint(currentChoosePoint, changetype);
        }
    }
    /// <summary>
    /// 墙的红点微调
    /// </summary>
    /// <param name="fineTuningWall"></param>
    /// <param name="fineTuningType"></param>
    public void FineTuningWall(GameObject fineTuningWall, string fineTuningType)
    {
        if (fineTuningWall != null)
        {
            // A fine-tune step is run as one complete drag of the wall: a begin at Vector2.zero
            // with the flag true, one MoveFineTuningWall step, then an end.
            DragPoingOrWall.current.OnDragBeing(fineTuningWall, Vector2.zero, true);
            DragPoingOrWall.current.MoveFineTuningWall(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(Vector2.zero, true);
        }
    }

    /// <summary>
    /// 点红点微调
    /// </summary>
    /// <param name="fineTuningPoint"></param>
    public void FineTuningPoint(GameObject fineTuningPoint, string fineTuningType)
    {
        if (fineTuningPoint != null)
        {

        }
    }

    /// <summary>
    /// Differs from DeleteWall: endpoints and custom images are left alone, YaoXian entries go
    /// through deleteYaoXian, product objects are looked up by plain gUID, and no reload happens
    /// here.
    /// </summary>
    public void SplitDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall begin ");
        GameObject gobj = ShareMethods.GetWallGObj(_wall);
        if (gobj != null)
        {
            gobj.SetActive(false);
        }

        foreach (YaoXianDto yDto in _wall.YaoXianList)
        {

            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yDto);

        }
        _wall.DeleteStatus = 1;

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian ");
        //墙上有装修 装修隐藏
        foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Products attached to the wall are matched by the same substring test on wallGUID as
            // in DeleteWall.
            if (productDto.wallGUID != null && productDto.wallGUID.Contains(_wall.gUID))
            {
                if (productDto == null)
                {
                    continue;
                }
                productDto.DeleteStatus = 1;
                GameObject _gobj = ShareMethods.GetProduct3DGObj(productDto.gUID);//生成的 物体

                if (_gobj != null)
                {
                    _gobj.SetActive(false);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian end");

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian");
        GameObject tijiaoXian = null, dingXian = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out tijiaoXian, out dingXian);
        if (tijiaoXian != null)
        {
            tijiaoXian.SetActive(false);
        }
        if (dingXian != null)
        {
            dingXian.SetActive(false);
        }

        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out tijiaoXian, out dingXian);

        if (tijiaoXian != null)
        {
            tijiaoXian.SetActive(false);
        }
        if (dingXian != null)
        {
            dingXian.SetActive(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian end");

    }

    /// <summary>
    /// Replaces a wall with two walls meeting at its midpoint. A missing begin point returns before
    /// any change or reload. If the wall data is not found, ReloadAllWall is still called, with an
    /// empty list.
    /// </summary>
    public void SplitWall(GameObject splitWall, bool isInsertUndoAndRedo)
    {
        if (splitWall == null)
        {
            return;
        }
        List<RoomWallDto> deleteWallList = new List<RoomWallDto>();
        RoomWallDto deleteWallDto = ShareMethods.GetWallDataByGUID(splitWall.name);

        if (deleteWallDto != null)
        {
            deleteWallList.Add(deleteWallDto);
            RoomPointDto beginPointDto, endPointDto;
            ShareMethods.GetWallBeginAndEndPoint(deleteWallDto, out beginPointDto, out endPointDto);
            if (beginPointDto == null)
            {
                return;
            }
            SplitDeleteWall(deleteWallDto);
            RoomPointDto centerPoint = null;
            //添加中心点
            for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
            {
                // Deleted points are skipped, and the index of the wall's begin point among
                // PointList is passed to AddCenterPointByVector3. If the begin point is not found,
                // centerPoint stays null.
                if (ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                {
                    continue;
                }
                if (beginPointDto.gUID == ShareMethods.currentProgramData.PointList[i].gUID)
                {
                    // The midpoint of (0, 0) and (400, 200) is (200, 100).
                    Vector2 centerV2 = new Vector2(((float)beginPointDto.x + (float)endPointDto.x) / 2f, ((float)beginPointDto.y + (float)endPointDto.y) / 2f);
                    centerPoint = DrawHouseImage.current.AddCenterPointByVector3(new Vector3(centerV2.x, centerV2.y, 0), i, beginPointDto, endPointDto, false);
                    break;
                }
            }
            List<RoomWallDto> reloadWall_beginwallList, reloadWall_endwallList;
            // The walls at the new center point are added to the reload list and given the removed
            // wall's thickness, so both halves keep it.
            ShareMethods.GetWallsByPoint(centerPoint, out reloadWall_beginwallList, out reloadWall_endwallList);
            deleteWallList.AddRange(reloadWall_beginwallList);
            deleteWallList.AddRange(reloadWall_endwallList);

            foreach (RoomWallDto dto in reloadWall_beginwallList)
            {
                dto.thickness = deleteWallDto.thickness;
            }
            foreach (RoomWallDto dto in reloadWall_endwallList)
            {
                dto.thickness = deleteWallDto.thickness;
            }

            if (isInsertUndoAndRedo)
            {
                // The undo entry records the new center point together with the removed wall.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitWall, centerPoint, deleteWallDto, null);
            }

            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000f, 0f, 0f);
        }
        // Redraws the removed wall and the walls touching the new center point in one call.
        DrawHouseImage.current.ReloadAllWall(true, true, deleteWallList);
        splitWall = null;

    }

}
