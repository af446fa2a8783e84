using System.Collections.Generic;
using UnityEngine;
using BrareNia;
using BrareNia.ActionResults;

/// <summary>
/// Free drawing of a room by taps, and the preset room shapes. The first tap shows a lone point,
/// the second starts the room in the drawing engine, later taps add walls; the room is closed
/// through AccurateDrawShareMathods.biHeRoom.
/// </summary>
public class FreeDrawRoom : MonoBehaviour
{
    public static FreeDrawRoom current = null;

    /// <summary>
    /// 第一个点的显示对象,第二个点画下后由引擎的点代替
    /// </summary>
    [HideInInspector]
    public GameObject firstPointGObj = null;
    [HideInInspector]
    public bool haveFirstPoint = false;
    [HideInInspector]
    public bool haveSecondPoint = false;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 自由绘制点击添加点
    /// </summary>
    /// <param name="v3">Tap position in the plan's local space.</param>
    public void onTapPoint(Vector3 v3)
    {
        // Old-format houses draw on the DTOs, from the point following the cursor.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            DrawHouseImage.current.ClickedCreatePoint();
            return;
        }
        // An open room takes the tap as its next corner, also when an undo has reopened it.
        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
        if (curRoom != null && !curRoom.IsClosed)
        {
            AccurateDrawShareMathods.current.addPoint(v3, true);
            return;
        }
        // Once the room is closed the next tap begins a new room.
        if (haveSecondPoint)
        {
            haveFirstPoint = false;
            haveSecondPoint = false;
        }

        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            if (AccurateDrawRoom.current.helpCurTap == 3)
                return;
            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + string.Empty);
            AccurateDrawRoom.current.helpCurTap = AccurateDrawRoom.current.helpCurTap + 1;
        }

        if (!haveFirstPoint)
        {
            firstPointGObj = AccurateDrawCreateGObj.current.createPointGObj(v3);
            // The newest point of an open room is orange.
            firstPointGObj.GetComponent<UISprite>().spriteName = "cheng";
            haveFirstPoint = true;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddFirstPoint, v3, Vector3.zero, null);
            return;
        }

        Vector3 firstV3 = firstPointGObj.transform.localPosition;
        // As in addPoint, a tap next to the first point makes no wall.
        if (Vector2.Distance(new Vector2(firstV3.x, firstV3.y), new Vector2(v3.x, v3.y)) < 10.0F)
        {
            return;
        }
        if (!startRoom(new Vector3(firstV3.x, 0, firstV3.y), new Vector3(v3.x, 0, v3.y)))
        {
            return;
        }
        // The engine's own point object now stands for the first point.
        Destroy(firstPointGObj);
        firstPointGObj = null;
        AccurateDrawCreateGObj.current.RenderCurrentRoom();
        AddPointToLineActionResult actionResult = AccurateDrawCreateGObj.current.drawingEnginee.GetSuggestionClosingPoints(AccurateDrawCreateGObj.current.getCurRoom());
        if (actionResult.IsSuccess)
        {
            AccurateDrawCreateGObj.current.createSuggestionClisingPoints(actionResult.SuggestionClosingPoints);
        }
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddSecondPoint, firstV3, v3, null);
    }

    /// <summary>
    /// 根据点集创建默认房间
    /// </summary>
    /// <param name="points">Corners in plan units, all but the one that closes the room.</param>
    public void CreateRoomByPoints(List<Vector2> points)
    {
        // A room type without a preset shape gives no points.
        if (points.Count < 2)
        {
            return;
        }
        if (!startRoom(new Vector3(points[0].x, 0, points[0].y), new Vector3(points[1].x, 0, points[1].y)))
        {
            return;
        }
        DrawingEnginee drawingEnginee = AccurateDrawCreateGObj.current.drawingEnginee;
        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();
        bool isAllAdded = true;
        for (int i = 2; i < points.Count; i++)
        {
            AddPointToLineActionResult addResult = drawingEnginee.AddPointToRoom(gaiaRoom, gaiaRoom.GetLastPoint(), new Vector3(points[i].x, 0, points[i].y));
            if (!addResult.IsSuccess)
            {
                Debug.Log(addResult.ErrorMessage);
                isAllAdded = false;
                break;
            }
        }
        // The last corner is the engine's first closing suggestion, as the close button offers it.
        if (isAllAdded)
        {
            AddPointToLineActionResult actionResult = drawingEnginee.GetSuggestionClosingPoints(gaiaRoom);
            if (actionResult.IsSuccess && actionResult.SuggestionClosingPoints.Count > 0)
            {
                CommonActionResult closeResult = drawingEnginee.CloseRoom(gaiaRoom, gaiaRoom.GetLastPoint(), actionResult.SuggestionClosingPoints[0]);
                if (closeResult.IsSuccess)
                {
                    DrawRoomScript.drawRoomScript.isDrawRoom = false;
                }
                else
                {
                    Debug.Log(closeResult.ErrorMessage);
                }
            }
        }
        AccurateDrawCreateGObj.current.RenderCurrentRoom();
    }

    /// <summary>
    /// Starts a room from its first wall: the plan's first room starts the engine, later rooms
    /// are added beside the closed ones.
    /// </summary>
    private bool startRoom(Vector3 from, Vector3 to)
    {
        // A far-off flag point, so the room may close on either side of its first wall.
        List<Vector3> closingFlagPoints = new List<Vector3>();
        closingFlagPoints.Add(new Vector3(-1000000, -1000000, -1000000));
        CommonActionResult result;
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            result = AccurateDrawCreateGObj.current.drawingEnginee.Start(from, to, closingFlagPoints);
        }
        else
        {
            result = AccurateDrawCreateGObj.current.drawingEnginee.TransformationCreateNewRoom(from, to, closingFlagPoints);
        }
        if (!result.IsSuccess)
        {
            Debug.Log(result.ErrorMessage);
            return false;
        }
        haveFirstPoint = true;
        haveSecondPoint = true;
        return true;
    }
}
