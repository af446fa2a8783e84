/*
 * Each edit is stored as a record of copies, and undo and redo replay that record by copying its
 * values into the live data objects, which keep their identity, while the values they replace go
 * back into the record. Because of this exchange the same record moves between the two lists and
 * always holds the state that the next replay should restore. InsertUndoAndRedo records steps that
 * are taken after the edit as if they had been taken before it, mostly by setting the copies'
 * DeleteStatus. isBeginUndoOrRedo is set while a replay runs, so nothing is recorded during it and
 * a second request is dropped. The internal static helpers (SwapDto, RefreshProduct, SwapDoor,
 * SetDeleted, ChangeDoorWinBack) are also called by the 3D undo component, so changing them
 * affects both views.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BrareNia;
using LitJson;

/// <summary>
/// 二维模式撤销恢复. Each 2D edit is kept as a My2DUndoAndRedoData whose DTOs are copies of the
/// edited items as they were before the edit. Undo and redo swap those copies with the live items
/// in ShareMethods.currentProgramData and bring the plan objects up to date, so one record serves
/// both directions. Free-draw steps are undone and redone by the drawing engine.
/// </summary>
public class CHouse2D_UndoAndRedo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that other scripts can reach the component. Each Awake overwrites it, so
    /// only the latest instance is reachable.
    /// </summary>
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo;

    /// <summary>
    /// 是否有未保存的修改
    /// </summary>
    public static bool isRecordHave2D = false;

    /// <summary>
    /// 正在撤销或恢复; no step is recorded meanwhile, and a second request is ignored.
    /// </summary>
    [HideInInspector]
    public bool isBeginUndoOrRedo = false;

    /// <summary>
    /// 撤销列表, newest last.
    /// </summary>
    public List<My2DUndoAndRedoData> _my2DUndoAndRedoList = new List<My2DUndoAndRedoData>();

    /// <summary>
    /// 恢复列表, newest last.
    /// </summary>
    private List<My2DUndoAndRedoData> _my2DRedoList = new List<My2DUndoAndRedoData>();

    void Awake()
    {
        cHouse2D_UndoAndRedo = this;
    }

    #region 记录
    /// <summary>
    /// 自由绘制的撤销记录. The engine holds the drawing itself; the record keeps the tapped points
    /// for the lone first point, which the engine does not know.
    /// </summary>
    public void InsertFreeDrawUndoAndRedo(UndoOrRedoType type, Vector3 firstPoint, Vector3 secondPoint, RoomWallDto wallDto)
    {
        // While a replay is running, every recording call returns here, so replaying a step can
        // neither add a record nor clear the redo list.
        if (isBeginUndoOrRedo)
        {
            return;
        }
        My2DUndoAndRedoData data = new My2DUndoAndRedoData();
        data.type = type;
        data.firstPoint = firstPoint;
        data.secondPoint = secondPoint;
        // Unlike InsertUndoAndRedo, this stores the wall by reference and does not clone it. Later
        // changes to that wall therefore appear in the record. FreeDrawUndoOrRedo reads only the
        // type and the tapped points.
        data.wallDto = wallDto;
        // The engine holds the drawing itself, so the record only needs enough to put the lone
        // first point back.
        AddRecord(data);
    }

    /// <summary>
    /// 添加撤销记录. The DTOs are copied at once, so later edits of the live items do not reach the
    /// record. Steps recorded after the edit (new or removed items) are turned into the state
    /// before it here.
    /// </summary>
    public void InsertUndoAndRedo(UndoOrRedoType type, RoomPointDto pointDto, RoomWallDto wallDto, RoomDto roomDto = null,
        RoomProductDto productDto = null, RoomWallDoorDto doorDto = null, RoomWallWindowDto winDto = null, RoomWallHoleDto holeDto = null,
        List<RoomPointDto> addPoints = null, YaoXianDto yaoXianDto = null, List<RoomWallDto> addWalls = null, List<RoomWallDto> delWalls = null,
        RoomDto currentRoomDto = null, RoomPointDto currentPointDto = null, RoomWallDto currentWallDto = null, List<RoomProductDto> onCurrentProducts = null,
        List<RoomProductDto> delProducts = null, List<RoomDto> currentRooms = null, List<BoDaXianDto> currentRoomBodaXian = null,
        RoomProductDto beddingDto = null, HouseGroupProduct houseGroupPro = null, HouseProAround houseProAround = null, List<HouseGroupProduct> houseGroupProList = null)
    {
        if (isBeginUndoOrRedo)
        {
            return;
        }
        My2DUndoAndRedoData data = new My2DUndoAndRedoData();
        data.type = type;
        // Clone is taken at call time and a null argument stays null. The copies can then be
        // edited below without touching the live items.
        data.pointDto = pointDto == null ? null : pointDto.Clone();
        data.currentPointDto = currentPointDto == null ? null : currentPointDto.Clone();
        data.wallDto = wallDto == null ? null : wallDto.Clone();
        data.currentWallDto = currentWallDto == null ? null : currentWallDto.Clone();
        data.roomDto = roomDto == null ? null : roomDto.Clone();
        data.currentRoomDto = currentRoomDto == null ? null : currentRoomDto.Clone();
        data.productDto = productDto == null ? null : productDto.Clone();
        data.beddingDto = beddingDto == null ? null : beddingDto.Clone();
        data.doorDto = doorDto == null ? null : doorDto.Clone();
        data.winDto = winDto == null ? null : winDto.Clone();
        data.holeDto = holeDto == null ? null : holeDto.Clone();
        data.houseGroupPro = houseGroupPro == null ? null : houseGroupPro.Clone();
        // This one is kept by reference, not cloned, so it follows any later changes to the object
        // passed in.
        data.houseProAround = houseProAround;
        if (addPoints != null)
        {
            // The lists are copied one element at a time. An empty or null list leaves the
            // record's list empty, which the swap loops simply skip.
            foreach (RoomPointDto item in addPoints)
            {
                data.addPoints.Add(item.Clone());
            }
        }
        if (addWalls != null)
        {
            foreach (RoomWallDto item in addWalls)
            {
                data.addWalls.Add(item.Clone());
            }
        }
        if (delWalls != null)
        {
            foreach (RoomWallDto item in delWalls)
            {
                data.delWalls.Add(item.Clone());
            }
        }
        if (onCurrentProducts != null)
        {
            foreach (RoomProductDto item in onCurrentProducts)
            {
                data.onCurrentProducts.Add(item.Clone());
            }
        }
        if (delProducts != null)
        {
            foreach (RoomProductDto item in delProducts)
            {
                data.delProducts.Add(item.Clone());
            }
        }
        if (currentRooms != null)
        {
            foreach (RoomDto item in currentRooms)
            {
                data.currentRooms.Add(item.Clone());
            }
        }
        if (currentRoomBodaXian != null)
        {
            foreach (BoDaXianDto item in currentRoomBodaXian)
            {
                data.currentRoomBodaXian.Add(item.Clone());
            }
        }
        if (houseGroupProList != null)
        {
            foreach (HouseGroupProduct item in houseGroupProList)
            {
                data.houseGroupProList.Add(item.Clone());
            }
        }

        // Each product is swapped once: the product and its bedding are not kept again among
        // the products on it.
        data.onCurrentProducts.RemoveAll(item => (data.productDto != null && item.gUID == data.productDto.gUID)
            || (data.beddingDto != null && item.gUID == data.beddingDto.gUID));

        // Each case rewrites copies that were taken after the edit so they hold the state from
        // before it. For DrawRoomPoint the new wall's copy gets DeleteStatus 1. Undo copies that 1
        // into the live wall, which hides it, and the record receives the live value 0. A later
        // redo then shows the wall again.
        switch (type)
        {
            case UndoOrRedoType.DrawRoomPoint:
                // Recorded after drawing: before it the new wall and the new point did not exist.
                SetDeleteStatus(data.wallDto, 1);
                // currentPointDto is the point this step created, so it did not exist before the
                // step.
                SetDeleteStatus(data.currentPointDto, 1);
                break;
            case UndoOrRedoType.DrawRectRoom:
                // Every point and wall that the rectangle added is marked as not existing before
                // the step.
                foreach (RoomPointDto item in data.addPoints)
                {
                    SetDeleteStatus(item, 1);
                }
                foreach (RoomWallDto item in data.addWalls)
                {
                    SetDeleteStatus(item, 1);
                }
                // The overlapped walls were replaced by the split ones.
                foreach (RoomWallDto item in data.delWalls)
                {
                    SetDeleteStatus(item, 0);
                }
                break;
            case UndoOrRedoType.SplitWall:
                // Recorded after the split: the centre point and the walls meeting at it are new,
                // the split wall was live.
                if (pointDto != null)
                {
                    // The walls are read from the live data after the split, so these are the
                    // walls that now start or end at the new centre point. Each is cloned and
                    // marked as absent before the split.
                    List<RoomWallDto> beginWalls, endWalls;
                    ShareMethods.GetWallsByPoint(pointDto, out beginWalls, out endWalls);
                    // Walls that begin and walls that end at the point are merged into one list,
                    // because both kinds were created by the split.
                    beginWalls.AddRange(endWalls);
                    foreach (RoomWallDto item in beginWalls)
                    {
                        RoomWallDto newWall = item.Clone();
                        SetDeleteStatus(newWall, 1);
                        data.addWalls.Add(newWall);
                    }
                }
                // pointDto is the centre point that the split created.
                SetDeleteStatus(data.pointDto, 1);
                // wallDto is the wall that was split, and it was live before the step.
                SetDeleteStatus(data.wallDto, 0);
                break;
            case UndoOrRedoType.DeletePoint:
                // Recorded after the merge: the point and wall a were live, and wall b ran to the
                // removed point instead of a's far end.
                SetDeleteStatus(data.pointDto, 0);
                SetDeleteStatus(data.wallDto, 0);
                if (data.pointDto != null && data.wallDto != null && data.currentWallDto != null)
                {
                    // otherGUID is the end of wall a that is not the removed point. For example,
                    // if wall a ran P to Q and P was removed, otherGUID is Q. Wall b, which now
                    // ends at Q, has that end set back to P in its copy.
                    string otherGUID = data.wallDto.BeginPointGUID == data.pointDto.gUID ? data.wallDto.EndPointGUID : data.wallDto.BeginPointGUID;
                    if (data.currentWallDto.BeginPointGUID == otherGUID)
                    {
                        data.currentWallDto.BeginPointGUID = data.pointDto.gUID;
                    }
                    else if (data.currentWallDto.EndPointGUID == otherGUID)
                    {
                        data.currentWallDto.EndPointGUID = data.pointDto.gUID;
                    }
                }
                break;
            case UndoOrRedoType.DeleteWall:
                // Recorded before the deletion, which may also remove the end points and hides
                // the products hung on the wall.
                if (wallDto != null)
                {
                    RoomPointDto beginPoint, endPoint;
                    // Copies of both end points are kept with their current status, so undo can
                    // bring back a point that the deletion removes.
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint, out endPoint);
                    if (beginPoint != null)
                    {
                        data.delPoints.Add(beginPoint.Clone());
                    }
                    if (endPoint != null)
                    {
                        data.delPoints.Add(endPoint.Clone());
                    }
                    foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        // The match on wallGUID is a substring match, so a product whose wallGUID
                        // holds this wall's GUID alongside other text is also kept. Products that
                        // are already hidden are left out.
                        if (item.DeleteStatus != 1 && item.wallGUID != null && item.wallGUID.Contains(wallDto.gUID))
                        {
                            data.delProducts.Add(item.Clone());
                        }
                    }
                }
                break;
            case UndoOrRedoType.AddFurniture:
                // The product was recorded after it was added, so before the step it did not
                // exist.
                SetDeleteStatus(data.productDto, 1);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                // The door, window or opening was added by this step, so its copy is marked as not
                // existing.
                SetDeleted(data.doorDto, data.winDto, data.holeDto);
                break;
            case UndoOrRedoType.CopyGroup:
                // The copy is new, with its sub groups and products.
                SnapshotGroup(data, houseGroupPro);
                if (data.houseGroupPro != null)
                {
                    data.houseGroupPro.DeleteStatus = 1;
                }
                foreach (HouseGroupProduct item in data.houseGroupProList)
                {
                    item.DeleteStatus = 1;
                }
                foreach (RoomProductDto item in data.delProducts)
                {
                    item.DeleteStatus = 1;
                }
                break;
            case UndoOrRedoType.DeleteGroup:
            // These steps are recorded before they happen, so the snapshot keeps each item's live
            // status unchanged.
            case UndoOrRedoType.SplitGroup:
                SnapshotGroup(data, houseGroupPro);
                break;
        }
        AddRecord(data);
    }

    /// <summary>
    /// Shared by both recording paths, so the redo list is cleared the same way for free-draw steps
    /// and for normal steps.
    /// </summary>
    private void AddRecord(My2DUndoAndRedoData data)
    {
        _my2DUndoAndRedoList.Add(data);
        // A new step makes the undone ones unreachable.
        _my2DRedoList.Clear();
        isRecordHave2D = true;
        // Sends the new button state right away, since canUndo has just become true.
        SetUndoRedoStatus();
    }

    /// <summary>
    /// 清空撤销恢复记录
    /// </summary>
    public void ClearUndoAndRedo()
    {
        // Clearing also releases the flag, so recording resumes at once. The status sent
        // afterwards can still show undo or redo through the engine history.
        _my2DUndoAndRedoList.Clear();
        _my2DRedoList.Clear();
        isBeginUndoOrRedo = false;
        SetUndoRedoStatus();
    }
    #endregion

    #region 撤销和恢复
    /// <summary>
    /// 撤销或恢复一步. When the list is empty in accurate drawing (provider type 2) the engine's
    /// own history is used, since those drawing steps are not recorded here.
    /// </summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        if (isBeginUndoOrRedo)
        {
            return;
        }
        // The record is moved to the other list before it is replayed. Because the replay
        // exchanges values, the same object later replays in the opposite direction. For example,
        // undo takes the last record of the undo list and appends it to the redo list.
        bool isUndo = status == UndoOrRedoStatus.UndoStatus;
        List<My2DUndoAndRedoData> fromList = isUndo ? _my2DUndoAndRedoList : _my2DRedoList;
        List<My2DUndoAndRedoData> toList = isUndo ? _my2DRedoList : _my2DUndoAndRedoList;
        if (fromList.Count > 0)
        {
            isBeginUndoOrRedo = true;
            My2DUndoAndRedoData data = fromList[fromList.Count - 1];
            fromList.RemoveAt(fromList.Count - 1);
            toList.Add(data);
            isRecordHave2D = true;
            StartCoroutine(UndoOrRedoRecord(data, isUndo));
        }
        else if (CanUseEngineHistory(isUndo))
        {
            isBeginUndoOrRedo = true;
            isRecordHave2D = true;
            StartCoroutine(EngineUndoOrRedo(isUndo));
        }
    }

    /// <summary>
    /// Returns true only for provider type 2 with an engine present, and then reports the engine's
    /// own canUndo or canRedo.
    /// </summary>
    private bool CanUseEngineHistory(bool isUndo)
    {
        if (ShareMethods.currentProgramData.ProviderType != 2 || AccurateDrawCreateGObj.current == null)
        {
            return false;
        }
        return isUndo ? AccurateDrawCreateGObj.current.canUndo : AccurateDrawCreateGObj.current.canRedo;
    }

    /// <summary>
    /// The engine step runs to completion before the drawing flag is read again. The current
    /// isDrawRoom value is passed in so the engine knows whether a room is being drawn.
    /// </summary>
    private IEnumerator EngineUndoOrRedo(bool isUndo)
    {
        if (isUndo)
        {
            yield return StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(DrawRoomScript.drawRoomScript.isDrawRoom));
        }
        else
        {
            yield return StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(DrawRoomScript.drawRoomScript.isDrawRoom));
        }
        // Drawing goes on while the engine's current room is open, e.g. after a close is undone.
        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
        DrawRoomScript.drawRoomScript.isDrawRoom = curRoom != null && !curRoom.IsClosed;
        SetUndoRedoStatus();
    }

    private IEnumerator UndoOrRedoRecord(My2DUndoAndRedoData data, bool isUndo)
    {
        // Free-draw steps are replayed by the engine through FreeDrawUndoOrRedo. Its coroutine is
        // awaited before the status is sent.
        switch (data.type)
        {
            case UndoOrRedoType.FreeDrawAddFirstPoint:
            case UndoOrRedoType.FreeDrawAddSecondPoint:
            case UndoOrRedoType.FreeDrawAddPoint:
            case UndoOrRedoType.FreeDrawBiHe:
            case UndoOrRedoType.FreeDrawDragWall:
            case UndoOrRedoType.FreeDrawChangeWallLength:
                yield return StartCoroutine(FreeDrawUndoOrRedo(data, isUndo));
                SetUndoRedoStatus();
                yield break;
            case UndoOrRedoType.MoveWall:
                // A wall move is replayed by nudging the wall again rather than by copying values,
                // so the products and openings on it move with it.
                MoveWallBack(data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                // A size change goes through the scaling action so the objects are resized as well
                // as the data.
                ChangeProductSizeBack(data);
                break;
            // AddGroup and SplitGroup are opposites. Undoing one does what redoing the other does:
            // split the group again, or rebuild it from the record.
            case UndoOrRedoType.AddGroup:
                if (isUndo)
                {
                    SplitGroupAgain(data);
                }
                else
                {
                    RegroupFromRecord(data);
                }
                break;
            case UndoOrRedoType.SplitGroup:
                if (isUndo)
                {
                    RegroupFromRecord(data);
                }
                else
                {
                    SplitGroupAgain(data);
                }
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
            case UndoOrRedoType.ChangeDoorOrWin:
                ChangeDoorWinBack(data);
                break;
            default:
                // All other types are handled by the generic exchange of every recorded copy.
                SwapRecord(data, isUndo);
                break;
        }
        // As in the engine path, the flag is released a frame later, once the objects are built.
        yield return new WaitForEndOfFrame();
        isBeginUndoOrRedo = false;
        SetUndoRedoStatus();
    }

    /// <summary>
    /// 自由绘制的撤销恢复: the engine step, and the lone first point that the engine does not hold.
    /// </summary>
    private IEnumerator FreeDrawUndoOrRedo(My2DUndoAndRedoData data, bool isUndo)
    {
        // The first point exists only in FreeDrawRoom and not in the engine. Undo therefore
        // removes its marker, and redo taps it again at the recorded position.
        if (data.type == UndoOrRedoType.FreeDrawAddFirstPoint)
        {
            if (isUndo)
            {
                RemoveFirstPoint();
            }
            else
            {
                FreeDrawRoom.current.onTapPoint(data.firstPoint);
            }
            // Drawing mode stays on in both directions, because a first point always belongs to a
            // room still being drawn.
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            yield return new WaitForEndOfFrame();
            isBeginUndoOrRedo = false;
            yield break;
        }

        // Sets the drawing flag the engine gets. Adding points keeps drawing on. For a close, undo
        // gives true and redo gives false. Any other type keeps the current flag.
        bool drawRoom = DrawRoomScript.drawRoomScript.isDrawRoom;
        if (data.type == UndoOrRedoType.FreeDrawAddPoint || data.type == UndoOrRedoType.FreeDrawAddSecondPoint)
        {
            drawRoom = true;
        }
        else if (data.type == UndoOrRedoType.FreeDrawBiHe)
        {
            // Undoing the close opens the room for drawing again.
            drawRoom = isUndo;
        }

        if (isUndo)
        {
            yield return StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(drawRoom));
            if (data.type == UndoOrRedoType.FreeDrawAddSecondPoint)
            {
                // Back to the lone first point, after the engine has cleared and redrawn the plan.
                FreeDrawRoom.current.haveSecondPoint = false;
                // The marker is recreated at the recorded first point, with the sprite name the
                // first point uses, once the engine has finished redrawing.
                FreeDrawRoom.current.firstPointGObj = AccurateDrawCreateGObj.current.createPointGObj(data.firstPoint);
                FreeDrawRoom.current.firstPointGObj.GetComponent<UISprite>().spriteName = "cheng";
                FreeDrawRoom.current.haveFirstPoint = true;
            }
        }
        else
        {
            if (data.type == UndoOrRedoType.FreeDrawAddSecondPoint)
            {
                // On redo the lone marker is removed before the engine redraws the two-point wall.
                // Both flags are set first, so FreeDrawRoom sees the second point as already
                // placed.
                RemoveFirstPoint();
                FreeDrawRoom.current.haveFirstPoint = true;
                FreeDrawRoom.current.haveSecondPoint = true;
            }
            yield return StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(drawRoom));
        }
    }

    /// <summary>
    /// Destroys the marker if there is one and always clears haveFirstPoint. An empty state
    /// therefore stays consistent.
    /// </summary>
    private void RemoveFirstPoint()
    {
        if (FreeDrawRoom.current.firstPointGObj != null)
        {
            Destroy(FreeDrawRoom.current.firstPointGObj);
            FreeDrawRoom.current.firstPointGObj = null;
        }
        FreeDrawRoom.current.haveFirstPoint = false;
    }

    /// <summary>
    /// Swaps every recorded DTO with its live item and refreshes what changed.
    /// </summary>
    private void SwapRecord(My2DUndoAndRedoData data, bool isUndo)
    {
        // Collects the live points and walls that were swapped, so the plan is redrawn once for
        // all of them.
        List<RoomPointDto> points = new List<RoomPointDto>();
        List<RoomWallDto> walls = new List<RoomWallDto>();

        // The bed whose old bedding was put aside by this step is named by the recorded product.
        string bedGUID = data.lastBeddingDto != null && data.productDto != null ? data.productDto.BeddingGUID : null;

        // bedGUID was read before the product swap further down, because that swap replaces
        // data.productDto with the values it displaces. Points and walls are exchanged before
        // RefreshPlan, which reads the live DeleteStatus.
        data.pointDto = SwapPoint(data.pointDto, points);
        data.currentPointDto = SwapPoint(data.currentPointDto, points);
        SwapPoints(data.addPoints, points);
        SwapPoints(data.delPoints, points);
        data.wallDto = SwapWall(data.wallDto, walls);
        data.currentWallDto = SwapWall(data.currentWallDto, walls);
        SwapWalls(data.addWalls, walls);
        SwapWalls(data.delWalls, walls);
        // The plan is redrawn only when a point or wall was actually found and swapped.
        if (points.Count > 0 || walls.Count > 0)
        {
            RefreshPlan(points, walls);
        }

        if (data.type == UndoOrRedoType.DrawRoomPoint)
        {
            // Drawing goes on from the wall's start when the step is undone, and from the new point
            // when it is redone; a closing wall ends the chain.
            RoomWallDto wall = data.wallDto == null ? null : ShareMethods.GetWallDataByGUID_UndoAndRedo(data.wallDto.gUID);
            if (isUndo)
            {
                DrawRoomScript.drawRoomScript.undoDrawPoint(wall == null ? null : ShareMethods.GetPointDataByGUID(wall.BeginPointGUID));
            }
            else
            {
                DrawRoomScript.drawRoomScript.undoDrawPoint(data.currentPointDto == null ? null : ShareMethods.GetPointDataByGUID(data.currentPointDto.gUID));
            }
        }

        // Each swap returns the values it displaced and stores them back in the same slot. The
        // record then holds the opposite state.
        data.houseGroupPro = SwapGroup(data.houseGroupPro);
        for (int i = 0; i < data.houseGroupProList.Count; i++)
        {
            data.houseGroupProList[i] = SwapGroup(data.houseGroupProList[i]);
        }

        data.productDto = SwapProduct(data.productDto);
        data.beddingDto = SwapProduct(data.beddingDto);
        for (int i = 0; i < data.onCurrentProducts.Count; i++)
        {
            data.onCurrentProducts[i] = SwapProduct(data.onCurrentProducts[i]);
        }
        for (int i = 0; i < data.delProducts.Count; i++)
        {
            data.delProducts[i] = SwapProduct(data.delProducts[i]);
        }

        // Runs after the products are swapped, so the live bed, old bedding and new bedding
        // already hold this direction's values.
        if (bedGUID != null)
        {
            SwapBedding(data, bedGUID, isUndo);
        }

        data.doorDto = SwapDoor(data.doorDto);
        data.winDto = SwapWindow(data.winDto);
        data.holeDto = SwapHole(data.holeDto);
    }

    /// <summary>
    /// The bedding the step took off the bed comes back on undo and goes again on redo.
    /// </summary>
    private void SwapBedding(My2DUndoAndRedoData data, string bedGUID, bool isUndo)
    {
        // The bed is found by the GUID saved before the swap, and the old bedding by
        // lastBeddingDto. If either is missing, nothing is relinked.
        RoomProductDto bed = ShareMethods.GetProductDataByGUID(bedGUID);
        RoomProductDto oldBedding = ShareMethods.GetProductDataByGUID(data.lastBeddingDto.gUID);
        if (bed == null || oldBedding == null)
        {
            return;
        }
        RoomProductDto newBedding = data.productDto == null ? null : ShareMethods.GetProductDataByGUID(data.productDto.gUID);
        // Taken before the status changes, so RefreshProduct can tell whether the usage count must
        // move.
        bool wasDeleted = oldBedding.DeleteStatus == 1;
        if (isUndo)
        {
            // On undo the old bedding is shown again and linked to the bed in both directions. The
            // new bedding is unlinked only if it still points at this bed.
            oldBedding.DeleteStatus = 0;
            oldBedding.BeddingGUID = bed.gUID;
            bed.BeddingGUID = oldBedding.gUID;
            if (newBedding != null && newBedding.BeddingGUID == bed.gUID)
            {
                newBedding.BeddingGUID = null;
            }
        }
        else
        {
            // On redo the old bedding is hidden again and the bed is linked to the new bedding in
            // both directions.
            oldBedding.DeleteStatus = 1;
            if (newBedding != null)
            {
                bed.BeddingGUID = newBedding.gUID;
                newBedding.BeddingGUID = bed.gUID;
            }
        }
        RefreshProduct(oldBedding, wasDeleted);
    }
    #endregion

    #region 墙体和点
    /// <summary>
    /// A null slot stays null. An item that can no longer be found is returned as recorded, so the
    /// record keeps it for the other direction.
    /// </summary>
    private RoomPointDto SwapPoint(RoomPointDto recorded, List<RoomPointDto> changed)
    {
        if (recorded == null)
        {
            return null;
        }
        RoomPointDto live = ShareMethods.GetPointDataByGUID(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        // The live object itself is collected, not the copy, because RefreshPlan works on live
        // data.
        changed.Add(live);
        return SwapDto(recorded, live, live.Clone());
    }

    private void SwapPoints(List<RoomPointDto> recorded, List<RoomPointDto> changed)
    {
        for (int i = 0; i < recorded.Count; i++)
        {
            // The results are written back in place, so the list keeps its order and now holds the
            // displaced values.
            recorded[i] = SwapPoint(recorded[i], changed);
        }
    }

    private RoomWallDto SwapWall(RoomWallDto recorded, List<RoomWallDto> changed)
    {
        if (recorded == null)
        {
            return null;
        }
        // Looked up through the undo-specific wall lookup, which is also used when drawing resumes
        // after DrawRoomPoint.
        RoomWallDto live = ShareMethods.GetWallDataByGUID_UndoAndRedo(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        // As with points, only walls that were found and swapped are passed on to be redrawn.
        changed.Add(live);
        return SwapDto(recorded, live, live.Clone());
    }

    private void SwapWalls(List<RoomWallDto> recorded, List<RoomWallDto> changed)
    {
        for (int i = 0; i < recorded.Count; i++)
        {
            recorded[i] = SwapWall(recorded[i], changed);
        }
    }

    /// <summary>
    /// Shows or hides the changed points and redraws the walls at them; the rooms are found again
    /// from the walls. In accurate draw the engine's own points and walls keep their drawing: its
    /// walls are only shown or hidden.
    /// </summary>
    private void RefreshPlan(List<RoomPointDto> points, List<RoomWallDto> walls)
    {
        // A deleted point only has its marker hidden and adds no walls. The walls at it are
        // redrawn only if they were swapped themselves.
        foreach (RoomPointDto point in points)
        {
            GameObject pointGObj = ShareMethods.GetPointGObj(point);
            if (point.DeleteStatus == 1)
            {
                if (pointGObj != null)
                {
                    pointGObj.SetActive(false);
                }
                continue;
            }
            if (pointGObj == null && !IsEngineObject(point.gUID))
            {
                // A missing marker is created at z -15 unless the engine draws the point. An
                // existing marker is shown and moved but keeps its own z.
                DrawHouseImage.current.CreatePointGObj(point, new Vector3(point.x, point.y, -15f), true);
            }
            else if (pointGObj != null)
            {
                pointGObj.SetActive(true);
                pointGObj.transform.localPosition = new Vector3(point.x, point.y, pointGObj.transform.localPosition.z);
            }
            List<RoomWallDto> beginWalls, endWalls;
            // Every wall that starts or ends at a changed point is added once, so walls whose ends
            // moved are redrawn even if they were not swapped.
            ShareMethods.GetWallsByPoint(point, out beginWalls, out endWalls);
            beginWalls.AddRange(endWalls);
            foreach (RoomWallDto wall in beginWalls)
            {
                if (!walls.Contains(wall))
                {
                    walls.Add(wall);
                }
            }
        }
        // FindAll returns a copy, so walls can be removed from the list inside the loop. Engine
        // walls are only shown or hidden, and the remaining walls are redrawn by ReloadAllWall.
        foreach (RoomWallDto wall in walls.FindAll(item => IsEngineObject(item.gUID)))
        {
            AccurateDrawShareMathods.current.get2DWallGObjByName(wall.gUID).SetActive(wall.DeleteStatus != 1);
            walls.Remove(wall);
        }
        DrawHouseImage.current.ReloadAllWall(true, true, walls);
    }

    /// <summary>
    /// A point or wall that the engine draws in accurate draw (ProviderVersion 2).
    /// </summary>
    private static bool IsEngineObject(string gUID)
    {
        // Both conditions must hold: the program is in provider version 2, and the engine knows a
        // point for this GUID.
        return ShareMethods.currentProgramData.ProviderVersion == 2 && AccurateDrawShareMathods.current.get2DWallPoint(gUID) != null;
    }

    /// <summary>
    /// 墙体微调的撤销恢复: the wall is nudged back by the same step, which also carries the
    /// products and openings on it.
    /// </summary>
    private void MoveWallBack(My2DUndoAndRedoData data)
    {
        // Both the point and the wall must still exist, and the wall must have a plan object,
        // because the nudge works on that object.
        if (data.pointDto == null || data.wallDto == null)
        {
            return;
        }
        RoomPointDto live = ShareMethods.GetPointDataByGUID(data.pointDto.gUID);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(data.wallDto.gUID);
        GameObject wallGObj = wall == null ? null : ShareMethods.GetWallGObj(wall);
        if (live == null || wallGObj == null)
        {
            return;
        }
        // The offset from the live position to the recorded one picks the direction. For example,
        // recorded x 120 and live x 100 with equal y give dx 20, which means right. When the two
        // offsets are equal in size, up or down is chosen.
        float dx = data.pointDto.x - live.x;
        float dy = data.pointDto.y - live.y;
        // A zero offset means there is nothing to replay, and the record is left as it is.
        if (dx == 0 && dy == 0)
        {
            return;
        }
        string tuningType;
        if (Mathf.Abs(dx) > Mathf.Abs(dy))
        {
            tuningType = dx > 0 ? "right" : "left";
        }
        else
        {
            tuningType = dy > 0 ? "up" : "down";
        }
        // The record takes the positions from before the nudge, so the next replay nudges back
        // toward them.
        data.pointDto = live.Clone();
        data.wallDto = wall.Clone();
        ChangeProduct.Instance.WallFineTuning(tuningType, wallGObj);
    }
    #endregion

    #region 产品
    private RoomProductDto SwapProduct(RoomProductDto recorded)
    {
        if (recorded == null)
        {
            return null;
        }
        // As for points, a product that cannot be found is kept as recorded.
        RoomProductDto live = ShareMethods.GetProductDataByGUID(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        // Read before the exchange, because RefreshProduct needs the status the product had before
        // this replay.
        bool wasDeleted = live.DeleteStatus == 1;
        RoomProductDto current = SwapDto(recorded, live, live.Clone());
        RefreshProduct(live, wasDeleted);
        return current;
    }

    /// <summary>
    /// Brings a product's 2D object, and its 3D model when there is one, in line with its data.
    /// A product shown again is counted as used and relinked to its bed or bedding.
    /// </summary>
    internal static void RefreshProduct(RoomProductDto live, bool wasDeleted)
    {
        GameObject obj2D = ShareMethods.GetProductGObj(live.gUID);
        GameObject obj3D = ShareMethods.GetProduct3DGObj(live.gUID);
        // A BeddingGUID of more than five characters counts as a link to a partner bed or bedding.
        RoomProductDto partner = live.BeddingGUID != null && live.BeddingGUID.Length > 5 ? ShareMethods.GetProductDataByGUID(live.BeddingGUID) : null;
        // A deleted product has its 2D object hidden and its model destroyed.
        if (live.DeleteStatus == 1)
        {
            // Deleted as DeleteFurniture does: the 2D object is hidden, the model goes.
            if (obj2D != null)
            {
                obj2D.SetActive(false);
            }
            if (obj3D != null)
            {
                Destroy(obj3D);
            }
            // The usage count is lowered and the partner unlinked only when the product was live
            // before. Hiding an item that was already hidden therefore changes nothing twice.
            if (!wasDeleted)
            {
                ShareMethods.shareMethods.removeProToUsed(live.productID);
                if (partner != null && partner.BeddingGUID == live.gUID)
                {
                    partner.BeddingGUID = null;
                }
            }
            return;
        }
        // A product shown again is counted as used once more. It is relinked only if its partner
        // is still live.
        if (wasDeleted)
        {
            ShareMethods.shareMethods.addProToUsed(live.productID);
            if (partner != null && partner.DeleteStatus != 1)
            {
                partner.BeddingGUID = live.gUID;
            }
        }
        // A missing 2D object is built only while the 2D view is showing and the product has a
        // position.
        if (obj2D == null && !ShareMethods.is3D && live.coordinate != null)
        {
            obj2D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(live);
        }
        // A product never mirrored has no flip status yet.
        string flipStatus = string.IsNullOrEmpty(live.FlipStatus) ? "00" : live.FlipStatus;
        if (obj2D != null && live.coordinate != null)
        {
            obj2D.SetActive(true);
            // The coordinate is "x_y". For example, "350_-120" puts the 2D object at x 350, y
            // -120, keeping its z.
            string[] coordinate = live.coordinate.Split('_');
            obj2D.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), obj2D.transform.localPosition.z);
            // The plan angle is used directly as the rotation about z.
            obj2D.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)live.angle));
            ChangeProduct.Instance.MirrorOverturn(flipStatus, obj2D, false, false);
        }
        if (live.RoomDtoGuid != null && live.RoomDtoGuid.Length > 0)
        {
            CHouse2D.cHouse2D.SetProductInRoomByGUID(live.gUID, live.RoomDtoGuid);
        }
        if (obj3D != null)
        {
            obj3D.SetActive(true);
        }
        // A product on a wall keeps the place its wall gives it.
        if (obj3D != null && live.coordinate != null && (live.wallGUID == null || live.wallGUID.Length <= 5))
        {
            string[] coordinate = live.coordinate.Split('_');
            // The 3D position divides the coordinate and the floor margin by exceptNum. For
            // example, "350_-120" with marginFloor 80 gives (350, 80, -120), each divided by
            // exceptNum.
            obj3D.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum,
                (float)live.marginFloor / ShareMethods.exceptNum,
                float.Parse(coordinate[1]) / ShareMethods.exceptNum);
            // Turned through the first child, as fnRotateProduct does.
            if (obj3D.transform.childCount > 0)
            {
                // The child turns by 180 minus the angle, so an angle of 90 gives 90 and an angle
                // of 0 gives 180.
                obj3D.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)live.angle + 180, 0);
            }
            ChangeProduct.Instance.MirrorOverturn(flipStatus, obj3D, true, false);
        }
    }

    /// <summary>
    /// 产品尺寸的撤销恢复, through Modification2DProductScale so the 2D and 3D sizes follow.
    /// </summary>
    private void ChangeProductSizeBack(My2DUndoAndRedoData data)
    {
        if (data.productDto == null)
        {
            return;
        }
        // Both the data and the 2D object must exist, because the scaling action works on the
        // object.
        RoomProductDto live = ShareMethods.GetProductDataByGUID(data.productDto.gUID);
        GameObject obj2D = ShareMethods.GetProductGObj(data.productDto.gUID);
        if (live == null || obj2D == null)
        {
            return;
        }
        // The exchange comes first, so realSize and marginFloor below are the values being
        // restored.
        data.productDto = SwapDto(data.productDto, live, live.Clone());
        // realSize is "length_width_height", and a missing height becomes 0. For example,
        // "1800_2000_450" gives length 1800, width 2000 and height 450.
        string[] size = live.realSize.Split('_');
        Params paramsAry = new Params();
        paramsAry.length = double.Parse(size[0]);
        paramsAry.width = double.Parse(size[1]);
        paramsAry.height = size.Length > 2 ? double.Parse(size[2]) : 0;
        // Modification2DProductScale stores margin / 10.
        paramsAry.margin = live.marginFloor * 10;
        ChangeProduct.Instance.Modification2DProductScale(paramsAry, obj2D, false);
    }
    #endregion

    #region 组合
    /// <summary>
    /// Keeps the group, its sub groups and every product under it.
    /// </summary>
    private void SnapshotGroup(My2DUndoAndRedoData data, HouseGroupProduct group)
    {
        // A null group leaves the record untouched.
        if (group == null)
        {
            return;
        }
        data.houseGroupPro = group.Clone();
        data.houseGroupProList.Clear();
        // The walk over the group's sub groups may return the group itself, which is skipped here.
        foreach (HouseGroupProduct item in ShareMethods.shareMethods.GetGroupSubGroups(group))
        {
            // Each item is swapped once, so the group itself is kept in houseGroupPro only.
            if (item.GUID != group.GUID)
            {
                data.houseGroupProList.Add(item.Clone());
            }
        }
        data.delProducts.Clear();
        // Empty GUIDs and GUIDs that no longer match a product are skipped, so delProducts holds
        // only products that were found.
        foreach (string guid in ShareMethods.shareMethods.GetGroupAllSubProduct(group))
        {
            RoomProductDto item = guid == string.Empty ? null : ShareMethods.GetProductDataByGUID(guid);
            if (item != null)
            {
                data.delProducts.Add(item.Clone());
            }
        }
    }

    private HouseGroupProduct SwapGroup(HouseGroupProduct recorded)
    {
        if (recorded == null)
        {
            return null;
        }
        // A group that can no longer be found is kept as recorded.
        HouseGroupProduct live = ShareMethods.shareMethods.GetHouseGroupProductByGUID(recorded.GUID);
        if (live == null)
        {
            return recorded;
        }
        // The group's objects are updated right after its data is restored.
        HouseGroupProduct current = SwapDto(recorded, live, live.Clone());
        RefreshGroup(live);
        return current;
    }

    /// <summary>
    /// Places the group's 2D node, and its 3D node when there is one, from the group data.
    /// </summary>
    private void RefreshGroup(HouseGroupProduct live)
    {
        // A deleted group has its 2D node hidden and its 3D node destroyed. Its products are
        // handled separately.
        GameObject node2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(live.GUID);
        GameObject node3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(live.GUID);
        if (live.DeleteStatus == 1)
        {
            if (node2D != null)
            {
                node2D.SetActive(false);
            }
            if (node3D != null)
            {
                Destroy(node3D);
            }
            return;
        }
        // The group's coordinate is "x_y". The 2D node is placed at z -6, and the 3D node is
        // placed on the floor, with both divided by exceptNum and turned the opposite way around
        // y.
        string[] coordinate = live.coordinate.Split('_');
        string flipStatus = string.IsNullOrEmpty(live.FlipStatus) ? "00" : live.FlipStatus;
        if (node2D != null)
        {
            node2D.SetActive(true);
            node2D.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), -6);
            node2D.transform.localEulerAngles = new Vector3(0, 0, (float)live.angel);
            ChangeProduct.Instance.MirrorOverturn(flipStatus, node2D, false, true);
        }
        if (node3D != null)
        {
            node3D.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, 0, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
            node3D.transform.localEulerAngles = new Vector3(0, -(float)live.angel, 0);
            ChangeProduct.Instance.MirrorOverturn(flipStatus, node3D, true, true);
        }
        if (node2D != null)
        {
            // Called only when the 2D node exists.
            ShareMethods.shareMethods.setHouseAroundMainPro(live);
        }
    }

    /// <summary>
    /// Takes the recorded group apart again the way 拆分 does, keeping it grouped in the record.
    /// </summary>
    private void SplitGroupAgain(My2DUndoAndRedoData data)
    {
        // The group must still exist and be live to be split again.
        HouseGroupProduct group = data.houseGroupPro == null ? null : ShareMethods.shareMethods.GetHouseGroupProductByGUID(data.houseGroupPro.GUID);
        if (group == null || group.DeleteStatus == 1)
        {
            return;
        }
        // The snapshot is taken again from the group as it is now, so a later regroup restores
        // this exact tree.
        SnapshotGroup(data, group);
        // SplitGroup works on the selected product of the group.
        GameObject proObj = null;
        // The first product that has a 2D object is chosen to stand for the group.
        foreach (RoomProductDto item in data.delProducts)
        {
            proObj = ShareMethods.GetProductGObj(item.gUID);
            if (proObj != null)
            {
                break;
            }
        }
        if (proObj == null)
        {
            return;
        }
        // The current 2D selection is replaced by that product and is not restored afterwards.
        DrawLineTo2D.current.currentDrawLine2DProductObj = proObj;
        CHouse2D.cHouse2D.SplitGroup();
    }

    /// <summary>
    /// Puts the recorded group back together and builds its 2D nodes and products again. The 3D
    /// models are dropped and built again when the 3D view is entered.
    /// </summary>
    private void RegroupFromRecord(My2DUndoAndRedoData data)
    {
        if (data.houseGroupPro == null)
        {
            return;
        }
        // Nothing is rebuilt if the group cannot be found.
        HouseGroupProduct group = ShareMethods.shareMethods.GetHouseGroupProductByGUID(data.houseGroupPro.GUID);
        if (group == null)
        {
            return;
        }
        // The group, its sub groups and its products all take their recorded values, and the
        // values they displace become the new record. Sub groups or products that cannot be found
        // stay as recorded.
        data.houseGroupPro = SwapDto(data.houseGroupPro, group, group.Clone());
        RemoveGroupNodes(group.GUID);
        for (int i = 0; i < data.houseGroupProList.Count; i++)
        {
            HouseGroupProduct live = ShareMethods.shareMethods.GetHouseGroupProductByGUID(data.houseGroupProList[i].GUID);
            if (live != null)
            {
                data.houseGroupProList[i] = SwapDto(data.houseGroupProList[i], live, live.Clone());
                RemoveGroupNodes(live.GUID);
            }
        }
        for (int i = 0; i < data.delProducts.Count; i++)
        {
            RoomProductDto live = ShareMethods.GetProductDataByGUID(data.delProducts[i].gUID);
            if (live != null)
            {
                data.delProducts[i] = SwapDto(data.delProducts[i], live, live.Clone());
                // Detached first: Destroy waits for the frame's end, and the group is rebuilt now.
                GameObject obj2D = ShareMethods.GetProductGObj(live.gUID);
                if (obj2D != null)
                {
                    obj2D.transform.parent = null;
                    Destroy(obj2D);
                }
                GameObject obj3D = ShareMethods.GetProduct3DGObj(live.gUID);
                if (obj3D != null)
                {
                    obj3D.transform.parent = null;
                    Destroy(obj3D);
                }
            }
        }
        // create2DGroupByData rebuilds the nodes and product objects from the restored data, but
        // only when the group is live.
        if (group.DeleteStatus != 1)
        {
            ShareMethods.shareMethods.create2DGroupByData(group);
        }
    }

    private void RemoveGroupNodes(string groupGUID)
    {
        GameObject node2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(groupGUID);
        if (node2D != null)
        {
            // The node is removed from the shared node list first, so later lookups cannot return
            // a destroyed node. It is detached because Destroy finishes only at the end of the
            // frame.
            ShareMethods.shareMethods.allGroupParentNodesIn2D.Remove(node2D);
            node2D.transform.parent = null;
            Destroy(node2D);
        }
        GameObject node3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(groupGUID);
        if (node3D != null)
        {
            ShareMethods.shareMethods.allGroupParentNodesIn3D.Remove(node3D);
            node3D.transform.parent = null;
            Destroy(node3D);
        }
    }
    #endregion

    #region 门窗
    /// <summary>
    /// The order matters. The status change acts on the live item before the exchange. The exchange
    /// follows. The item is then moved into its walls' lists, and the walls it left and the walls
    /// it is on are cut again. The old wall GUIDs come from current, which holds the displaced
    /// values. For example, for a door moved from W1 to W2, undo recuts both W2 and W1.
    /// </summary>
    internal static RoomWallDoorDto SwapDoor(RoomWallDoorDto recorded)
    {
        if (recorded == null)
        {
            return null;
        }
        RoomWallDoorDto live = FindDoor(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        // The product ID is read before the exchange, so it is the one the live item held.
        ChangeDoorWinStatus(recorded.DeleteStatus, live.DeleteStatus, live.gUID, live.doorProductID);
        RoomWallDoorDto current = SwapDto(recorded, live, live.Clone());
        PlaceInWalls(live, live.wallGUID, live.backWallGUID, w => w.WallDoorList);
        RebuildDoorWin(live, null, null, live.DeleteStatus, live.doorProductID, current.wallGUID, current.backWallGUID);
        return current;
    }

    /// <summary>
    /// Same steps as for doors. Windows use WallWindowList and the same product ID field.
    /// </summary>
    internal static RoomWallWindowDto SwapWindow(RoomWallWindowDto recorded)
    {
        if (recorded == null)
        {
            return null;
        }
        RoomWallWindowDto live = FindWindow(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        ChangeDoorWinStatus(recorded.DeleteStatus, live.DeleteStatus, live.gUID, live.doorProductID);
        RoomWallWindowDto current = SwapDto(recorded, live, live.Clone());
        PlaceInWalls(live, live.wallGUID, live.backWallGUID, w => w.WallWindowList);
        RebuildDoorWin(null, live, null, live.DeleteStatus, live.doorProductID, current.wallGUID, current.backWallGUID);
        return current;
    }

    /// <summary>
    /// Same steps as for doors. Openings use WallHoleList and are built by the opening builder in
    /// 3D.
    /// </summary>
    internal static RoomWallHoleDto SwapHole(RoomWallHoleDto recorded)
    {
        if (recorded == null)
        {
            return null;
        }
        RoomWallHoleDto live = FindHole(recorded.gUID);
        if (live == null)
        {
            return recorded;
        }
        ChangeDoorWinStatus(recorded.DeleteStatus, live.DeleteStatus, live.gUID, live.doorProductID);
        RoomWallHoleDto current = SwapDto(recorded, live, live.Clone());
        PlaceInWalls(live, live.wallGUID, live.backWallGUID, w => w.WallHoleList);
        RebuildDoorWin(null, null, live, live.DeleteStatus, live.doorProductID, current.wallGUID, current.backWallGUID);
        return current;
    }

    /// <summary>
    /// A door, window or opening to be deleted goes through delete_DoorAndWindow, which also hides
    /// its objects and closes the wall; one shown again is counted as used.
    /// </summary>
    internal static void ChangeDoorWinStatus(int recordedStatus, int liveStatus, string guid, string productID)
    {
        // Only a change of status acts here: going to deleted calls delete_DoorAndWindow on the
        // live item, and coming back counts the product as used. When both statuses match, nothing
        // is done.
        if (recordedStatus == 1 && liveStatus != 1)
        {
            ChangeDoorWin.changeDoorWin.delete_DoorAndWindow(guid, false);
        }
        else if (recordedStatus != 1 && liveStatus == 1)
        {
            ShareMethods.shareMethods.addProToUsed(productID);
        }
    }

    /// <summary>
    /// 门窗的镜像或尺寸的撤销恢复, through the same ChangeDoorWin actions.
    /// </summary>
    private void ChangeDoorWinBack(My2DUndoAndRedoData data)
    {
        RoomWallDoorDto doorDto = data.doorDto;
        RoomWallWindowDto winDto = data.winDto;
        RoomWallHoleDto holeDto = data.holeDto;
        ChangeDoorWinBack(data.type, ref doorDto, ref winDto, ref holeDto);
        data.doorDto = doorDto;
        data.winDto = winDto;
        data.holeDto = holeDto;
    }

    /// <summary>
    /// Only the first of door, window and opening that is found is exchanged. The values read back
    /// afterwards are the restored ones.
    /// </summary>
    internal static void ChangeDoorWinBack(UndoOrRedoType type, ref RoomWallDoorDto doorDto, ref RoomWallWindowDto winDto, ref RoomWallHoleDto holeDto)
    {
        string guid = null;
        string flipStatus = null;
        string realSize = null;
        double marginFloor = 0;
        if (doorDto != null && FindDoor(doorDto.gUID) != null)
        {
            RoomWallDoorDto live = FindDoor(doorDto.gUID);
            doorDto = SwapDto(doorDto, live, live.Clone());
            guid = live.gUID; flipStatus = live.FlipStatus; realSize = live.realSize; marginFloor = live.marginFloor;
        }
        else if (winDto != null && FindWindow(winDto.gUID) != null)
        {
            RoomWallWindowDto live = FindWindow(winDto.gUID);
            winDto = SwapDto(winDto, live, live.Clone());
            guid = live.gUID; flipStatus = live.FlipStatus; realSize = live.realSize; marginFloor = live.marginFloor;
        }
        else if (holeDto != null && FindHole(holeDto.gUID) != null)
        {
            RoomWallHoleDto live = FindHole(holeDto.gUID);
            holeDto = SwapDto(holeDto, live, live.Clone());
            guid = live.gUID; flipStatus = live.FlipStatus; realSize = live.realSize; marginFloor = live.marginFloor;
        }
        // A null guid means no recorded item was found, so no action is replayed.
        if (guid == null)
        {
            return;
        }
        if (type == UndoOrRedoType.MirrorDoorOrWin)
        {
            // A mirror replays the restored FlipStatus and does not apply a size.
            ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(flipStatus, guid, true, false);
            return;
        }
        // realSize must have at least three parts. The first is used as the width and the third as
        // the height. For example, "900_240_2100" gives width 900 and height 2100. With fewer
        // parts, only the data is restored.
        string[] size = realSize.Split('_');
        if (size.Length < 3)
        {
            return;
        }
        Params paramsData = new Params();
        paramsData.width = double.Parse(size[0]);
        paramsData.height = double.Parse(size[2]);
        // sure_doorAndWindow stores margin / 10.
        paramsData.margin = marginFloor * 10;
        ChangeDoorWin.changeDoorWin.sure_doorAndWindow(paramsData, guid);
    }

    /// <summary>
    /// Builds the 2D and 3D objects of a door, window or opening again from its data, in the view
    /// that showed them, and cuts the walls it left and the walls it is on.
    /// </summary>
    internal static void RebuildDoorWin(RoomWallDoorDto door, RoomWallWindowDto win, RoomWallHoleDto hole, int deleteStatus, string productID, string oldWallGUID, string oldBackWallGUID)
    {
        // The GUID is taken from whichever item was passed, with the opening as the last case.
        string guid = door != null ? door.gUID : win != null ? win.gUID : hole.gUID;
        GameObject obj2D = ShareMethods.GetWinAndDoor2DGObj(guid);
        GameObject obj3D = ShareMethods.GetWinAndDoor3DGObj(guid);
        // An object is rebuilt in a view if it had an object there or if that view is the one
        // showing.
        bool have2D = obj2D != null || !ShareMethods.is3D;
        bool have3D = obj3D != null || ShareMethods.is3D;
        // A deleted item is not rebuilt, because ChangeDoorWinStatus has already hidden it.
        if (deleteStatus != 1)
        {
            // Detached first, since Destroy waits for the frame's end.
            if (obj2D != null)
            {
                obj2D.transform.parent = null;
                Destroy(obj2D);
            }
            if (obj3D != null)
            {
                obj3D.transform.parent = null;
                Destroy(obj3D);
            }
            Products proDto = CSencesController.Instance.fnGetProducts(productID);
            if (have2D)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(door, win, hole, proDto);
            }
            if (have3D)
            {
                if (hole != null)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(hole, proDto));
                }
                else
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(door, win, proDto));
                }
            }
        }
        // The walls it left and the walls it is on are listed. GUIDs of five characters or fewer
        // are skipped, and repeats are cut only once. For example, W1, empty, W2, empty leads to
        // recutting W1 and W2.
        List<string> wallGUIDs = new List<string>();
        wallGUIDs.Add(oldWallGUID);
        wallGUIDs.Add(oldBackWallGUID);
        wallGUIDs.Add(door != null ? door.wallGUID : win != null ? win.wallGUID : hole.wallGUID);
        wallGUIDs.Add(door != null ? door.backWallGUID : win != null ? win.backWallGUID : hole.backWallGUID);
        List<string> doneGUIDs = new List<string>();
        foreach (string wallGUID in wallGUIDs)
        {
            if (wallGUID == null || wallGUID.Length <= 5 || doneGUIDs.Contains(wallGUID))
            {
                continue;
            }
            doneGUIDs.Add(wallGUID);
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(ShareMethods.GetWallDataByGUID(wallGUID));
        }
    }

    /// <summary>
    /// Keeps an item in the lists of the walls it is on, and only those; a move may have taken it
    /// to another wall.
    /// </summary>
    internal static void PlaceInWalls<T>(T item, string wallGUID, string backWallGUID, Func<RoomWallDto, List<T>> listOf) where T : class
    {
        // Every wall is visited. The item is added to the list of each wall it is on and removed
        // from every other list, so a moved item is found under its new wall only.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            List<T> list = listOf(wall);
            if (wall == null || list == null)
            {
                continue;
            }
            bool isOnWall = wall.gUID == wallGUID || wall.gUID == backWallGUID;
            if (isOnWall && !list.Contains(item))
            {
                list.Add(item);
            }
            else if (!isOnWall && list.Contains(item))
            {
                list.Remove(item);
            }
        }
    }

    /// <summary>
    /// Finds a door by GUID, deleted ones included (searchDoorFromData skips them).
    /// </summary>
    internal static RoomWallDoorDto FindDoor(string guid)
    {
        // Every wall is searched, and the first door with this GUID is returned.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.WallDoorList == null)
            {
                continue;
            }
            foreach (RoomWallDoorDto item in wall.WallDoorList)
            {
                if (item != null && item.gUID == guid)
                {
                    return item;
                }
            }
        }
        return null;
    }

    internal static RoomWallWindowDto FindWindow(string guid)
    {
        // Same search over the window lists, including deleted windows.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.WallWindowList == null)
            {
                continue;
            }
            foreach (RoomWallWindowDto item in wall.WallWindowList)
            {
                if (item != null && item.gUID == guid)
                {
                    return item;
                }
            }
        }
        return null;
    }

    internal static RoomWallHoleDto FindHole(string guid)
    {
        // Same search over the opening lists, including deleted openings.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.WallHoleList == null)
            {
                continue;
            }
            foreach (RoomWallHoleDto item in wall.WallHoleList)
            {
                if (item != null && item.gUID == guid)
                {
                    return item;
                }
            }
        }
        return null;
    }
    #endregion

    #region 公共
    /// <summary>
    /// Copies the recorded values into the live item, which keeps its place and references, and
    /// returns the values it had before (current, a copy of the live item).
    /// </summary>
    internal static T SwapDto<T>(T recorded, T live, T current) where T : class
    {
        // Every public instance field is copied from the record into the live item, followed by
        // every property that can be read and written and has no index. Values are assigned, not
        // cloned, so a list held by the record becomes the live item's own.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            field.SetValue(live, field.GetValue(recorded));
        }
        foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                property.SetValue(live, property.GetValue(recorded, null), null);
            }
        }
        // The caller's live.Clone() is evaluated before this method body runs, so current holds
        // the values from before the copy.
        return current;
    }

    /// <summary>
    /// Marks the copies of a door, window or opening that did not exist before the step.
    /// </summary>
    internal static void SetDeleted(RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto)
    {
        // Only the items that were passed in are marked. Null arguments are skipped.
        if (doorDto != null)
        {
            doorDto.DeleteStatus = 1;
        }
        if (winDto != null)
        {
            winDto.DeleteStatus = 1;
        }
        if (holeDto != null)
        {
            holeDto.DeleteStatus = 1;
        }
    }

    private static void SetDeleteStatus(RoomPointDto item, int deleteStatus)
    {
        // These overloads ignore null, so a step with no point, wall or product can call them
        // without checking first.
        if (item != null)
        {
            item.DeleteStatus = deleteStatus;
        }
    }

    private static void SetDeleteStatus(RoomWallDto item, int deleteStatus)
    {
        if (item != null)
        {
            item.DeleteStatus = deleteStatus;
        }
    }

    private static void SetDeleteStatus(RoomProductDto item, int deleteStatus)
    {
        if (item != null)
        {
            item.DeleteStatus = deleteStatus;
        }
    }

    /// <summary>
    /// 通知iOS撤销恢复按钮的状态
    /// </summary>
    private void SetUndoRedoStatus()
    {
        // The buttons also count the engine's history. For example, with empty lists under
        // provider type 2, undo shows as available if the engine can undo. The state is sent as
        // JSON through LitJson.
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        data.canUndo = _my2DUndoAndRedoList.Count > 0 || CanUseEngineHistory(true);
        data.canRedo = _my2DRedoList.Count > 0 || CanUseEngineHistory(false);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonMapper.ToJson(data));
    }
    #endregion
}
