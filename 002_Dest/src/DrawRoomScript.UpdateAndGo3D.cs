/*
 * Handles per-frame input for the room drawing scene, builds preset room outlines, and switches
 * the scene to 3D. Update toggles the margin-wall flag, polls the download queue to finish a house
 * load once, tracks mouse buttons while a product is being placed, and either follows the cursor
 * while drawing or moves hover markers onto the wall or point under it.
 * CreateDefaultRoomByRoomType either enters free drawing or hands a fixed outline to FreeDrawRoom.
 * Goto3DClickDown picks a 3D path by ProviderVersion; AccurateDrawGo3D checks the drawing state,
 * picks one room, clears unused products and starts the asynchronous 3D build. Shared flags such
 * as beginLoad, isCreate, isDrawRoom and setOnTap link these steps across frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour {
    /// <summary>
    /// Runs every frame in a fixed order: hotkey toggle, load completion check, mouse button flags,
    /// product placement, then drawing or hover feedback.
    /// </summary>
    private void Update()
    {
        // The A key is read only off iOS. setProSizePoint runs only when the flag is true before
        // the toggle, so it fires on the true-to-false change.
        if (!ShareMethods.CheckPlatformIsiOS() && Input.GetKeyUp(KeyCode.A))
        {
            if (ShareMethods.shareMethods.isShowMarginWall)
            {
                DrawLineTo2D.current.setProSizePoint();
            }
            ShareMethods.shareMethods.isShowMarginWall = !ShareMethods.shareMethods.isShowMarginWall;
            Debug.Log("ShareMethods.shareMethods.isShowMarginWall = " + ShareMethods.shareMethods.isShowMarginWall);
        }
        // beginLoad is polled until the waiting download dictionary has no keys. Clearing
        // beginLoad inside the block makes the completion steps run once per load.
        if (beginLoad)
        {
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys == null || DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count <= 0)
            {
                ShareMethods.currentProgramData.CrashGUID = null;
                ToCSpriteShareMethods.current.setOnTap = false;
                beginLoad = false;
                isLoadHouseFromData = false;

                // Only when loadScene is set is the host told the house has loaded. In 3D the
                // loading indicator goes back to "0" and the 3D group level coroutine starts; the
                // 2D group level is set either way.
                if (loadScene)
                {
                    ShareMethods.shareMethods.AddLogStrMessage(@"加载完成回调iOS方法 fnLoadHouseEnd");
                    CSencesController.Instance.fnLoadHouseEnd();
                    if (ShareMethods.is3D)
                    {
                        Debug.Log("加载完成回调iOS方法");
                        ShareMethods.shareMethods.AddLogStrMessage(@"加载完成回调iOS方法 ShareMethods.is3D fnSetLoading");
                        CUserInterface.fnSetLoading("0");
                        StartCoroutine(setGroupLevel3D(true));
                    }
                    setGroupLevel2D(true);
                }
            }
        }

        // Left release sets the flag and right release clears it. If both are released in one
        // frame, the right-button check runs last, so the flag ends false.
        if (Input.GetMouseButtonUp(0))
        {
            isMouseLeftBtnClick = true;
        }
        if (Input.GetMouseButtonUp(1))
        {
            isMouseLeftBtnClick = false;
        }
        // While a product is being created, holding the middle button drags it to the mouse each
        // frame. Holding the right button or pressing Y ends creation and reports "id_x_y" with
        // screen coordinates, e.g. id 12 at (300, 200) gives "12_300_200".
        if (isCreate)
        {
            if (Input.GetMouseButton(2))
            {
                DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, false);
            }
            if (Input.GetMouseButton(1))
            {
                isCreate = false;
                CSencesController.Instance.fnUserReleaseEvent2D(string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y));
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                isCreate = false;
                CSencesController.Instance.fnUserReleaseEvent2D(string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y));
            }
        }
        // Overlap and wall-adsorption state is cleared each frame before
        // CheckPointOverlapAndHorizontalAndVertical recomputes it. Without the reset, a snap from
        // an earlier frame would carry over. The follow object is moved to the cursor's world
        // position first so the check sees the current position.
        if (isDrawRoom || isDrawRectRoom)
        {
            isOverlapPoint = false;
            overlapPoint = null;
            isAdsorbsWall = false;
            if (!ShareMethods.CheckPlatformIsiOS())
            {
                Vector3 screenPos = Input.mousePosition;

                Vector3 vec = cam.ScreenToWorldPoint(screenPos);
                followMouseGObj.transform.position = vec;

                CheckPointOverlapAndHorizontalAndVertical();
            }
            else
            {
                Vector3 screenPos = Input.mousePosition;

                Vector3 vec = cam.ScreenToWorldPoint(screenPos);
                followMouseGObj.transform.position = vec;

                CheckPointOverlapAndHorizontalAndVertical();
            }
        }
        else
        {
            // Hover feedback is shown only when no wall or point is being dragged, and only off
            // iOS. Moving a marker to (10000, 10000, 10000) is how it is hidden.
            if (!ShareMethods.isDragWallandPoint)
            {
                if (!ShareMethods.CheckPlatformIsiOS())
                {
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider != null)
                        {
                            Vector3 vectorPoint = new Vector3();
                            // For a wall, the hit point is taken into the lines object's local
                            // space and the marker is turned to the wall's angle plus 90. If the
                            // wall data or its start point is missing, both endpoints stay at
                            // (0,0) and the angle comes from that zero-length line.
                            if (hit.collider.CompareTag("Wall"))
                            {
                                vectorPoint = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
                                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(hit.collider.name);
                                Vector2 fromPointPos = new Vector2();
                                Vector2 toPointPos = new Vector2();
                                if (wallData != null)
                                {
                                    RoomPointDto fromPointDto = null;
                                    RoomPointDto toPointDto = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wallData, out fromPointDto, out toPointDto);
                                    if (fromPointDto != null)
                                    {
                                        fromPointPos = new Vector2((float)fromPointDto.x, (float)fromPointDto.y);
                                        toPointPos = new Vector2((float)toPointDto.x, (float)toPointDto.y);
                                    }
                                }
                                float rotate = shareMathD.anglefromLine(fromPointPos, toPointPos);
                                GlobalObject.wall_choosestate.transform.localPosition = new Vector3(vectorPoint.x, vectorPoint.y, -8);
                                GlobalObject.wall_choosestate.transform.localEulerAngles = new Vector3(0, 0, rotate + 90);
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            }
                            else if (hit.collider.CompareTag("Point"))
                            {
                                vectorPoint = GlobalObject.points.transform.InverseTransformPoint(hit.point);
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(vectorPoint.x, vectorPoint.y, -8);
                                GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            }
                            else
                            {
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                                GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            }
                        }
                        else
                        {
                            GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the anchor to the origin and turns on 2D undo recording before anything is drawn. The
    /// free-draw type returns early so the user draws by hand. Every other type builds a fixed
    /// point list for FreeDrawRoom.CreateRoomByPoints; a type matched by no case passes an empty
    /// list.
    /// </summary>
    public void CreateDefaultRoomByRoomType(CreateRoomType roomType)
    {
        // Cleared on the drawRoomScript instance, not through this object's members.
        drawRoomScript.isquzhuangxiu = false;
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;

        if (roomType == CreateRoomType.RoomTypeDraw)
        {
            // Free drawing turns off accurate drawing, so the later 3D switch depends on
            // ProviderVersion alone.
            isAccurateDrawRoom = false;
            isDrawRoom = true;
            isFreeDraw = true;
            return;
        }
        isDrawRoom = true;
        isFreeDraw = false;
        List<Vector2> roomPoints = new List<Vector2>();
        switch (roomType)
        {
            case CreateRoomType.RoomTypeRect:
                {
                    // A 500 by 500 square centred on the origin, given as three of its corners.
                    roomPoints.AddRange(new Vector2[] { new Vector2(250, -250), new Vector2(-250, -250), new Vector2(-250, 250) });
                    break;
                }
            case CreateRoomType.RoomTypeL:
                {
                    // The rectangle outline with a corner cut at (0,0), listed as five points.
                    roomPoints.AddRange(new Vector2[] { new Vector2(250, -250), new Vector2(-250, -250), new Vector2(-250, 250), new Vector2(0, 250), new Vector2(0, 0) });
                    break;
                }
            case CreateRoomType.RoomTypeConvex:
                {
                    // A 600-wide base from y -300 to 100, with a 200-wide bump from x -100 to 100
                    // reaching y 300.
                    roomPoints.AddRange(new Vector2[] { new Vector2(300, -300), new Vector2(-300, -300), new Vector2(-300, 100), new Vector2(-100, 100), new Vector2(-100, 300), new Vector2(100, 300), new Vector2(100, 100) });
                    break;
                }
            case CreateRoomType.RoomTypeLMirror:
                {
                    roomPoints.AddRange(new Vector2[] { new Vector2(250, -250), new Vector2(-250, -250), new Vector2(-250, 0), new Vector2(0, 0), new Vector2(0, 250) });
                    break;
                }
            case CreateRoomType.RoomTypeConvexMirror:
                {
                    // The convex shape in another orientation: the 200-wide part sits between x
                    // 100 and -100 at the bottom.
                    roomPoints.AddRange(new Vector2[] { new Vector2(300, -100), new Vector2(100, -100), new Vector2(100, -300), new Vector2(-100, -300), new Vector2(-100, -100), new Vector2(-300, -100), new Vector2(-300, 300) });
                    break;
                }
            case CreateRoomType.RoomTypeConcave:
                {
                    // A 600 by 600 square with a 200-wide notch from x -100 to 100 that goes down
                    // to y 100.
                    roomPoints.AddRange(new Vector2[] { new Vector2(300, -300), new Vector2(-300, -300), new Vector2(-300, 300), new Vector2(-100, 300), new Vector2(-100, 100), new Vector2(100, 100), new Vector2(100, 300) });
                    break;
                }
            case CreateRoomType.RoomTypeCross:
                {
                    // A cross whose arms are 200 wide and reach 300 from the centre, listed as
                    // eleven points.
                    roomPoints.AddRange(new Vector2[] { new Vector2(300, -100), new Vector2(100, -100), new Vector2(100, -300), new Vector2(-100, -300), new Vector2(-100, -100), new Vector2(-300, -100), new Vector2(-300, 100), new Vector2(-100, 100), new Vector2(-100, 300), new Vector2(100, 300), new Vector2(100, 100) });
                    break;
                }
        }
        FreeDrawRoom.current.CreateRoomByPoints(roomPoints);
    }

    /// <summary>
    /// ProviderVersion 1 uses Go3D(true); any other value uses the accurate-drawing path.
    /// </summary>
    public void Goto3DClickDown()
    {
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            Go3D(true);
        }
        else
        {
            AccurateDrawGo3D();
        }
    }
    /// <summary>
    /// The guards run in order: no rooms, tracing underlay being set, still drawing, product group
    /// being set. Each shows an alert and returns before any state changes.
    /// </summary>
    private void AccurateDrawGo3D()
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D  begin");
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            CSencesController.Instance.fnAlertMessage("请先画房间.");
            return;
        }
        if (facsimileStart)
        {
            CSencesController.Instance.fnAlertMessage("正在设置临摹底图.");
            return;
        }
        if (isDrawRoom)
        {
            CSencesController.Instance.fnAlertMessage("请先画房间.");
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            CSencesController.Instance.fnAlertMessage("正在设置组合.");
            return;
        }
        // Despite its name, isClosedRoom becomes true as soon as any room is not closed, and the
        // loop stops at the first one.
        bool isClosedRoom = false;
        foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!room.IsClosed)
            {
                isClosedRoom = true;
                break;
            }
        }
        if (isClosedRoom)
        {
            CSencesController.Instance.fnAlertMessage("请先闭合房间.");
            return;
        }
        // setOnTap is set before room selection, so the return at the selection check below leaves
        // it true. Update sets it back to false after a load finishes.
        ToCSpriteShareMethods.current.setOnTap = true;
        BrareNia.GaiaRoom room3D = null;
        System.Boolean isClear3DDisplayRoom = true;
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1)
        {
            // With ProviderType 1, a single room is picked automatically. With several rooms the
            // clicked GUID must not be empty; a null GUID still passes that comparison, and then
            // no room matches. cur3DDisplayRoom remembers the room last shown; picking the same
            // room again skips clearing.
            if (ShareMethods.currentProgramData.ProviderType == 1)
            {
                if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count > 1 && ShareMethods.currentClickRoomGUID == string.Empty)
                {
                    CSencesController.Instance.fnAlertMessage("需选中一间房间!");
                    return;
                }
                else if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count == 1)
                {
                    ShareMethods.currentClickRoomGUID = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0].GUID;
                    room3D = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0];
                }
                else
                {
                    foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                    {
                        if (room.GUID == ShareMethods.currentClickRoomGUID)
                        {
                            room3D = room;
                            break;
                        }
                    }
                }
                if (AccurateDrawCreateGObj.current.cur3DDisplayRoom != null)
                {
                    if (AccurateDrawCreateGObj.current.cur3DDisplayRoom == ShareMethods.currentClickRoomGUID)
                    {
                        isClear3DDisplayRoom = false;
                    }
                    else
                    {
                        AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                    }
                }
                else
                {
                    AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                }
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2 && ShareMethods.currentClickRoomGUID != null)
            {
                foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                {
                    if (room.GUID == ShareMethods.currentClickRoomGUID)
                    {
                        room3D = room;
                        break;
                    }
                }
            }
        }
        // A CPortRoomGUID longer than 10 characters overrides the selection when it matches a
        // room; with no match, the earlier room3D is kept.
        if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 10)
        {
            foreach (BrareNia.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (room.GUID == ShareMethods.currentProgramData.CPortRoomGUID)
                {
                    room3D = room;
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);
        CUserInterface.fnSetLoading("1");
        // Clearing runs only when the displayed room changed. Unused 2D products go first; then,
        // if a room was found, it is marked for 3D rendering and products removed from that room
        // are cleared.
        if (isClear3DDisplayRoom)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isClear3DDisplayRoom");
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            if (room3D != null)
            {
                RoomDto room3DDto = ShareMethods.GetRoomDtoDataByGUID(room3D.GUID);
                Set3DGObjRendered(room3DDto);
                ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(room3DDto), room3DDto);
            }
        }
        ShareMethods.clearNullWallObject();
        // Products are gathered for room3D, which may be null. The count is reported to the host,
        // and the build continues in the asynchronous coroutine.
        ShareMethods.shareMethods.getNy3DAllProducts(room3D);
        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
        StartCoroutine(AccurateDrawGo3DByAsynchronous(room3D));
    }
}
