/*
 * Builds and keeps up to date the Unity scene objects that mirror the room model held by a
 * DrawingEnginee. In 2D these are NGUI widgets for walls, corner points, doors, windows, passes,
 * floor marks and comments under accurateDraw2DParent. In 3D they are meshes and prefabs for
 * walls, floors, ceilings, wall marks, floor marks, beams and attachments. Render passes read the
 * engine's Result, name each new object after its model GUID, and record that GUID in a 2D or 3D
 * render list so later passes skip it; clear and delete paths destroy by the same names and drop
 * the GUIDs. Edits go to the engine first, and on failure they either return early or move the
 * object back to where it was. Undo and redo run as coroutines that clear every object, step the
 * engine and rebuild the scene, while the edit methods rely on the cur* selection fields being set
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using LitJson;
using BrareNia;
using BrareNia.ActionResults;
using BrareNia.Attachment;

/// <summary>
/// A single scene component. Awake stores it in the static current field, and many methods here and
/// elsewhere reach it through AccurateDrawCreateGObj.current instead of a direct reference.
/// </summary>
public class AccurateDrawCreateGObj : MonoBehaviour {

    /// <summary>
    /// Engine that owns the room model and the undo history. Start creates it and
    /// weakupDrawingEnginee replaces it, and every render, edit and delete method reads or changes
    /// its Result.
    /// </summary>
    [HideInInspector]
    public DrawingEnginee drawingEnginee;

    /// <summary>
    /// Last undo/redo status pushed by the engine through RedoUndoChanged. It stays null until the
    /// first callback, and while it is null canUndo and canRedo both report false.
    /// </summary>
    private IReDoUndoStatus ObjRedoUndoStatus;

    [HideInInspector]
    public DeclareAot declareAOT = new DeclareAot();

    /// <summary>
    /// Root of the 2D plan. Walls, points, attachments, floor marks and comment parts are added
    /// under it and found again by GUID name. Its transform also turns world positions into plan
    /// coordinates for the edge-point and click calculations.
    /// </summary>
    public GameObject accurateDraw2DParent;
    /// <summary>
    /// Wall line prefab for non-TOC ports, also used for the faint preview lines of
    /// createClosingWall. When the port is TOC, real walls use MyToCLinePrefab instead.
    /// </summary>
    public GameObject LinePrefab;
    public GameObject MyToCLinePrefab;
    /// <summary>
    /// Door, window and pass prefabs, chosen by AttachmentType in create2DDoubleFaceAttachments.
    /// The door prefab also serves for create2DDoor, createTempDoor and createEntranceDoor, so it
    /// must carry rightpoint, leftpoint and closingfalngpoint children.
    /// </summary>
    public GameObject AccurateDrawDoorPrefab;
    public GameObject AccurateDrawWinPrefab;
    public GameObject AccurateDrawHolePrefab;
    /// <summary>
    /// 2D floor mark prefab. It must have FloorMarkData, UISprite and BoxCollider components and a
    /// child named BoxSize, which CreateFloorMarkGobjByFloorMark and getCurMoveFloorMarkBoxPoints
    /// look up.
    /// </summary>
    public GameObject FloorMark_2DPrefab;
    /// <summary>
    /// Comment prefabs: anchor, connecting line and text label. create2DComment names their
    /// instances GUID plus "_2DAnchor", "_2DBiaoZhuLine" and "_2DInput", and every later lookup
    /// depends on those suffixes.
    /// </summary>
    public GameObject BeiZhuAnchorPrefab;
    public GameObject BeiZhuLinePrefab;
    public GameObject BeiZhuLabelPrefab;
    /// <summary>
    /// The first material highlights one 3D dimension line in my3DlineGreen, and the second is the
    /// normal state restored on all four lines. Both go onto the "Marking3DLine" child.
    /// </summary>
    public Material my3DMarkLineGreen;
    public Material my3DMarkLinebai;
    /// <summary>
    /// Four reusable 2D dimension lines, filled in result order by displayCurFloorMarkRelatedWall,
    /// so one floor mark shows at most four. my2DfloorMarkWallDisplay hides them and turns them
    /// white again.
    /// </summary>
    public GameObject MarkingLine1;
    public GameObject MarkingLine2;
    public GameObject MarkingLine3;
    public GameObject MarkingLine4;
    /// <summary>
    /// Two 2D dimension lines that display2DDoorLine draws from the wall's ends to the selected
    /// attachment's edges. SetDoorMarkingLineDisplay hides them.
    /// </summary>
    public GameObject DoorMarkingLine1;
    public GameObject DoorMarkingLine2;
    /// <summary>
    /// Four reusable 3D dimension lines. Their transform is sized and rotated per use, and their
    /// "Marking3DLine" child carries the renderer and collider that are adjusted.
    /// </summary>
    public GameObject Marking3DLineLeft;
    public GameObject Marking3DLineRight;
    public GameObject Marking3DLineUp;
    public GameObject Marking3DLineDown;
    /// <summary>
    /// 3D prefabs are instantiated at the scene root and named GUID plus a suffix (_3DWallMark,
    /// _3DFloorMark, _3DBeam, _3D), so they can be found again with GameObject.Find.
    /// </summary>
    public GameObject my3DWallMarkPrefab;
    public GameObject my3DFloorMarkPrefab;
    public GameObject my3DBeamPrefab;
    public GameObject my3DDoorPrefab;
    public GameObject my3DWindowPrefab;
    public GameObject my3DPassPrefab;
    //mark碰撞拼接用
    public GameObject biHePoint1;
    public GameObject biHePoint2;
    public GameObject biHeBtn;
    //marking间碰撞拼接用
    public GameObject biHePoint11;
    public GameObject biHePoint22;
    public GameObject biHeBtn1;
    /// <summary>
    /// Floor mark textures, picked by RoomFloorMarkType in createFloorMark3DGobjByRoom. zhuzi3D is
    /// also applied to every beam in create3DBeam.
    /// </summary>
    public Texture2D xiashuiwei;
    public Texture2D matongwei;
    public Texture2D dilou;
    public Texture2D shangshuiwei;
    public Texture2D zhuzi3D;
    /// <summary>
    /// Wall mark textures, picked by WallMarkType in create3DWallMark. A type with no case leaves
    /// the material texture null.
    /// </summary>
    public Texture2D bigualu;
    public Texture2D kaiguan;
    public Texture2D kongtiaokong;
    public Texture2D nuanqipian;
    public Texture2D qiangdianxiang;
    public Texture2D ranqibiao;
    public Texture2D ruodianxiang;
    public Texture2D sankong;
    public Texture2D shuibiao;
    public Texture2D wangkou;
    public Texture2D wukong;
    public Texture2D youxian;

    [HideInInspector]
    public string cur3DDisplayRoom = null;

    /// <summary>
    /// Helper transform created in Start. displayCur3DWallMarkRelatedWall copies a mark's rotation
    /// and position onto it and uses Translate to find edge points in the mark's own axes, so Start
    /// must have run first.
    /// </summary>
    private GameObject drawWallMarkTempGObj;//存放3D墙饰中间点坐标
    [HideInInspector]
    public GameObject cur3DDragMarkObj = null;
    [HideInInspector]
    public GameObject cur2DDragObj = null;
    [HideInInspector]
    public GameObject curTapObj = null;
    //当前点击的踢脚线对象.
    [HideInInspector]
    public RoomFloorMark curfloorMark = null;
    /// <summary>
    /// Selected door, window or pass model. It is read by the position, size, delete and door-line
    /// methods, which do not check it for null, except display2DDoorLine.
    /// </summary>
    [HideInInspector]
    public DoubleFaceAttachment curDoubleFaceAttachment = null;
    /// <summary>
    /// Selected wall mark model. The 3D wall-mark update, move and delete methods read it, and it
    /// must pair with curTapObj.
    /// </summary>
    [HideInInspector]
    public WallMark curWallMark = null;
    /// <summary>
    /// Selected beam model. The beam move, update and delete methods read it, and it must pair with
    /// curTapObj.
    /// </summary>
    [HideInInspector]
    public Beam curBeam = null;
    /*当前拖拽标记:0 为拖尺寸.1:位置*/
    [HideInInspector]
    public int _2DDragTag = 0;
    [HideInInspector]
    public TapMarkLineData curTapMarkingLineData = null;

    public GameObject weizhi;

    private BrareNia.Attachment.Comment curDrangCommentData = null;
    [HideInInspector]
    public static AccurateDrawCreateGObj current = null;

    /// <summary>
    /// GUIDs whose 2D objects exist. Render passes test it to avoid duplicates, each delete path
    /// removes its entry, and Clear2DAnd3DAllGObj empties it at the end.
    /// </summary>
    private List<string> mHasRenderGUID = new List<string>();
    /// <summary>
    /// GUIDs whose 3D objects exist, kept apart from the 2D list so one model item can be drawn in
    /// both views independently.
    /// </summary>
    private List<string> mHasRenderGUID_3D = new List<string>();
    //创建suggestionClosingPoints时创的gobj集合,在accurateDraw2DParent节点下面.
    private List<GameObject> closingGObjs = new List<GameObject>();

    /// <summary>
    /// Model size at which floor mark and beam prefabs have scale 1. For example, a spec Length of
    /// 40 gives an x scale of 40/20 = 2, and a Height of 10 gives a y scale of 0.5.
    /// </summary>
    private int floorMarkDefaultLength = 20;
    private int floorMarkDefaultWidth = 20;
    private int floorMarkDefaultHeight = 20;

    /// <summary>
    /// Model size at which the wall mark prefab has scale 1. A mark with Length 40, Width 2 and
    /// Height 20 therefore gets scale (2, 1, 1).
    /// </summary>
    private int wallMarkDefaultLength = 20; //门宽
    private int wallMarkDefaultWidth = 2;  //墙厚
    private int wallMarkDefaultHeight = 20;  //门高

    /// <summary>
    /// Base door and pass size used as scale divisors in create3DDoubleFaceAttachment. A door with
    /// Length 82, Height 218 and Width 20 keeps scale (1, 1, 1).
    /// </summary>
    private int my3DDoorLength = 82; //门宽
    private int my3DDoorWidth = 20;  //墙厚
    private int my3DDoorHeight = 218;  //门高
    /// <summary>
    /// Base window size used as scale divisors. A window with Length 134, Height 99 and Width 10
    /// gets scale (2, 1, 1).
    /// </summary>
    private int my3DwinLength = 67;  //窗台宽
    private int my3DwinWidth = 10;  //窗台深度
    private int my3DwinHeight = 99;  //窗台高度

    /// <summary>
    /// Length at which a 3D dimension line has scale 1 along its long axis. The scale is distance ×
    /// exceptNum / 20, so a span of 40 model units gives a scale of 2.
    /// </summary>
    public int default3DMarkLineSize = 20;
    [HideInInspector]
    public Vector2 biheBtnPos1 = Vector2.zero;//拼接处第一个
    [HideInInspector]
    public Vector2 biheBtnPos2 = Vector2.zero; //拼接处第二个
    
    public AccurateDrawCreateGObj()
    {

    }

    void Awake()
    {
        // Set in Awake rather than Start, so other components' Start methods can already use
        // current.
        current = this;
    }
    
    void Start()
    {
        // Creates the helper object for wall-mark edge calculations before any 3D mark can be
        // selected.
        drawWallMarkTempGObj = new GameObject();
        drawWallMarkTempGObj.name = "drawWallMarkTempGObj";
        // Creates an empty engine and passes three callbacks: file logging, console logging, and
        // RedoUndoChanged, which keeps canUndo and canRedo current.
        drawingEnginee = DrawingEnginee.CreateInstance(writeLogStr, printLogStr, RedoUndoChanged);
    }
    
    public void weakupDrawingEnginee(string xmlStr)
    {
        // Replaces the engine with one restored from the given XML, using the same three
        // callbacks. Scene objects are not rebuilt here, so a render call must follow.
        drawingEnginee = DrawingEnginee.Wakeup(xmlStr, writeLogStr, printLogStr, RedoUndoChanged);
    }

    public void ChangeGaiaGUID(string guid,string newGUID)
    {
        // Only when ProviderVersion is 2 is the stored solution XML rewritten. For any other
        // version, or when the replace fails, the string stays unchanged.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            string gaiaHouseData = ShareMethods.currentProgramData.GaiaHouseSolutionDataString;
            // ReplaceGUID is a static call that works on the stored XML text only, not on the live
            // engine model.
            ReplaceGUIDActionResult replaceGUIDActionResult = DrawingEnginee.ReplaceGUID(gaiaHouseData, guid, newGUID);
            if (replaceGUIDActionResult.IsSuccess)
            {
                ShareMethods.currentProgramData.GaiaHouseSolutionDataString = replaceGUIDActionResult.NewDataContextXmlString;
            }
        }
    }

    #region 处理已经渲染gameObject的集合
    /// <summary>
    /// 设置gameObject已经渲染
    /// </summary>
    public void SetHasRender(string guid)
    {
        // The Contains check keeps duplicates out, so one RemoveHasRender call fully forgets a
        // GUID.
        if ( !mHasRenderGUID.Contains(guid) )
        {
            mHasRenderGUID.Add(guid);
        }
    }

    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="guid"></param>
    public void RemoveHasRender(string guid)
    {
        // List.Remove drops the first match and ignores a GUID that is not present.
        mHasRenderGUID.Remove(guid);
    }

    /// <summary>
    /// 查询是否已经渲染
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public bool GetHasRender(string guid)
    {
        return mHasRenderGUID.Contains(guid);
    }
    /// <summary>
    /// 设置3Dgameobject已经渲染
    /// </summary>
    /// <param name="guid"></param>
    public void SetHasRender3D(string guid)
    {
        // The same duplicate rule as SetHasRender, applied to the 3D list.
        if ( !mHasRenderGUID_3D.Contains(guid) )
        {
            mHasRenderGUID_3D.Add(guid);
        }
    }

    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="guid"></param>
    public void RemoveHasRender3D(string guid)
    {
        mHasRenderGUID_3D.Remove(guid);
    }

    /// <summary>
    /// 查询是否已经渲染
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public bool GetHasRender3D(string guid)
    {
        return mHasRenderGUID_3D.Contains(guid);
    }
    #endregion

    private void writeLogStr(string str)
    {
        // The engine's file log is written only on web player and editor platforms, and on every
        // other platform the text is dropped.
        if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer||Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            string pathStr= Application.dataPath + "/MyLog.txt";
            StreamWriter sw;
            FileInfo fileInfo = new FileInfo(pathStr);
            // AppendText creates MyLog.txt if it is missing. WriteLine adds its own line end after
            // the extra "\n", which leaves a blank line between entries.
            sw = fileInfo.AppendText();
            sw.WriteLine(str+"\n");
            sw.Close();
            sw.Dispose();
        }
    }

    public void printLogStr(string str)
    {
        Debug.Log("printLogStr=" + str);
    }

    /// <summary>
    /// 判断GaiaObj是否可以撤销.
    /// </summary>
    public bool canUndo
    {
        // Reports false until the engine has pushed a status.
        get { return ObjRedoUndoStatus == null ? false : ObjRedoUndoStatus.CanUnDo; }
    }

    /// <summary>
    /// 判断GaiaObj是否可以重做
    /// </summary>
    public bool canRedo
    {
        get { return ObjRedoUndoStatus == null ? false : ObjRedoUndoStatus.CanReDo; }
    }
    /// <summary>
    /// Redo_Undo_行为发生改变触发的事件.
    /// </summary>
    /// <param name="status">Status.</param>
    private void RedoUndoChanged(IReDoUndoStatus status)
    {
        // Engine callback: the status is cached first, so the canUndo and canRedo values read by
        // setUndoRedoStatus are already the new ones.
        ObjRedoUndoStatus = status;
        setUndoRedoStatus();
    }

    public void setUndoRedoStatus()
    {
        // The host UI is told only when ProviderType is 2, as JSON with canUndo and canRedo
        // fields. Any other type sends nothing.
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            string temp = JsonMapper.ToJson(new UndoRedoDisplayStatusData {
                canUndo = canUndo,
                canRedo = canRedo
            });
            CSencesController.Instance.fnUndoOrRedoDisplayStatus(temp);
        }
    }

    /// <summary>
    /// 撤销动作.
    /// </summary>
    /// <param name="drawRoom">If set to <c>true</c> draw room.</param>
    public IEnumerator accurateDrawRoomUndoAction(bool drawRoom)
    {
        // When nothing can be undone, the coroutine still waits one frame and resets
        // isBeginUndoOrRedo, so the caller's in-progress flag is always released.
        if (canUndo)
        {
            // Clearing runs before Undo because Clear2DAnd3DAllGObj finds objects by walking the
            // model's rooms, walls and marks, and these must still match what is drawn.
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
            drawingEnginee.Undo();
            // The draw flag is set before RenderAllRoom, which may set it back to true if any room
            // is still open.
            DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
            // Both render lists are empty after the clear, so RenderAllRoom recreates every object
            // from the undone model.
            RenderAllRoom();
            GaiaRoom curRoom = getCurRoom();
            if(curRoom!=null)
            {
                // Suggested closing points are fetched again for the restored current room so the
                // markers and preview lines match the undone state.
                AddPointToLineActionResult actionResult = drawingEnginee.GetSuggestionClosingPoints(getCurRoom());
                if (!actionResult.IsSuccess)
                {
                    Debug.Log("accurateDrawRoomUndoAction get suggestion error");
                }
                else
                {
                    createSuggestionClisingPoints(actionResult.SuggestionClosingPoints);
                }
            }
            // Once the last step has been undone and ProviderType is 2, the entrance door
            // placeholder is created again. The redo path removes it before stepping forward.
            if(!canUndo && ShareMethods.currentProgramData.ProviderType ==2)
            {
                AccurateDrawRoom.current.createEntranceDoor();
            }
        }
        // The flag is released only after the frame ends, so input that checks it waits until the
        // rebuild frame is over.
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }
    /// <summary>
    /// 重做动作
    /// </summary>
    /// <param name="drawRoom">If set to <c>true</c> draw room.</param>
    public IEnumerator accurateDrawRoomRedoAction(bool drawRoom)
    {
        if (canRedo)
        {
            // Before redoing from the first state (nothing to undo) with ProviderType 2, the
            // entrance door placeholder added by undo is removed.
            if (!canUndo && ShareMethods.currentProgramData.ProviderType == 2)
            {
                AccurateDrawRoom.current.clearEntranceDoor();
            }

            // The same clear, step, render and suggest sequence as undo, with Redo as the step.
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
            drawingEnginee.Redo();
            DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
            RenderAllRoom();

            // Unlike the undo path, no null check on getCurRoom comes before the suggestion
            // request here.
            AddPointToLineActionResult actionResult = drawingEnginee.GetSuggestionClosingPoints(getCurRoom());
            if (!actionResult.IsSuccess)
            {
                Debug.Log("accurateDrawRoomRedoAction get suggestion error");
            }
            else
            {
                createSuggestionClisingPoints(actionResult.SuggestionClosingPoints);
            }
        }
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }

    /// <summary>
    /// 获取当前数据模型中的GaiaObj.CurrentRoom属性.
    /// </summary>
    /// <returns>The cur room.</returns>
    public GaiaRoom getCurRoom()
    {
        // Returns the engine's CurrentRoom, which can be null; RenderCurrentRoom and the undo path
        // check for that.
        var drawingResult = drawingEnginee.Result;
        return drawingResult.CurrentRoom;
    }

    /// <summary>
    /// 根据数据模型里面包含的所有Room数据,创建一遍所有的UI元素
    /// </summary>
    public void ClearAllAndRenderRoom()
    {
        // Forces a full 2D redraw. For every room it destroys the wall lines, corner points and
        // attachment widgets that are marked as rendered, drops their GUIDs, does the same for
        // floor marks, and then calls RenderAllRoom.
        List<GaiaRoom> rooms = drawingEnginee.Result.DataContext.GetRooms();
        foreach (var room in rooms)
        {

            // Refreshes the room's DTO before its walls are looked up by GUID below.
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(room);

            List<GaiaWall> walls = room.GetWalls();
            foreach (var wall in walls)
            {
                if (GetHasRender(wall.GUID))
                {
                    // The wall line is a direct child named after the wall GUID. It exists
                    // whenever the GUID is in the render list, otherwise .gameObject would fail.
                    GameObject wallObj = accurateDraw2DParent.transform.FindChild(wall.GUID).gameObject;
                    //重挂载门，门洞都需要
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
                    // changeWallGObjByGaiaWall reparents door, pass and window widgets under the
                    // wall line. Each one is moved back under the wall's parent first, because
                    // Destroy on the wall would take its children with it.
                    if(wallDto!=null)
                    {
                        //门
                        foreach (var door in wallDto.WallDoorList)
                        {
                            if(door!=null)
                            {
                                GameObject doorObj = wallObj.transform.Find(door.gUID).gameObject;
                                doorObj.transform.parent = wallObj.transform.parent;
                            }
                        }
                        //门洞
                        foreach (var hole in wallDto.WallHoleList)
                        {
                            if (hole != null)
                            {
                                GameObject holeObj = wallObj.transform.Find(hole.gUID).gameObject;
                                holeObj.transform.parent = wallObj.transform.parent;
                            }
                        }
                        //窗户
                        foreach (var window in wallDto.WallWindowList)
                        {
                            if (window != null)
                            {
                                GameObject windowObj = wallObj.transform.Find(window.gUID).gameObject;
                                windowObj.transform.parent = wallObj.transform.parent;
                            }
                        }
                    }
                    //移除墙体
                    Destroy(wallObj);
                    RemoveHasRender(wall.GUID);
                }
                
                //拐点
                if (GetHasRender(wall.StartingPoint.GUID))
                {
                    GameObject wallObj = accurateDraw2DParent.transform.Find(wall.StartingPoint.GUID).gameObject;
                    Destroy(wallObj);
                    RemoveHasRender(wall.StartingPoint.GUID);
                }
                
                if (GetHasRender(wall.EndingPoint.GUID))
                {
                    GameObject wallObj = accurateDraw2DParent.transform.Find(wall.EndingPoint.GUID).gameObject;
                    Destroy(wallObj);
                    RemoveHasRender(wall.EndingPoint.GUID);
                }
                // The attachment widgets moved out above are now direct children of
                // accurateDraw2DParent, so this lookup finds them and they are destroyed and
                // redrawn too.
                List<DoubleFaceAttachment> doubleFaceAttachments = wall.GetDoubleFaceAttachments();
                if(doubleFaceAttachments!=null&&doubleFaceAttachments.Count>0)
                {
                    foreach (var item in doubleFaceAttachments)
                    {
                        GameObject doubleFaceAttachmentObj = accurateDraw2DParent.transform.Find(item.GUID).gameObject;
                        Destroy(doubleFaceAttachmentObj);
                        RemoveHasRender(item.GUID);
                    }
                }
              
            }
        }
        //重绘地面Mark
        List<RoomFloorMark> roomFloorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        // GetSubGameObjectBySubName may return null here; the GUID is dropped either way so
        // RenderAllRoom can draw the mark.
        foreach (var roomFloorMark in roomFloorMarks)
        {
            GameObject roomFloorMarkObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent,roomFloorMark.GUID);
            if (roomFloorMarkObj != null)
            {
                Destroy(roomFloorMarkObj);
            }
            RemoveHasRender(roomFloorMark.GUID);
        }
        RenderAllRoom();
    }
    /// <summary>
    /// 创建或修改当前room的2DGObj对象.
    /// </summary>
    /// <param name="curRoom">Current room.</param>
    public void RenderCurrentRoom(GaiaRoom curRoom = null)
    {
        // With no argument the engine's current room is used. If that is also null, only the floor
        // mark and comment passes at the end run.
        if (curRoom == null)
        {
            curRoom = getCurRoom();
        }
        
        if (curRoom != null)
        {
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(curRoom);
            List<GaiaWall> walls = curRoom.GetWalls();
            foreach (var wall in walls)
            {
                // Only walls not yet in the render list get new objects. An already drawn wall is
                // not updated here, so its GUID must be removed first to redraw it.
                if (!GetHasRender(wall.GUID))
                {
                    SetHasRender(wall.GUID);
                    bool hasBoxCollider = true;
                    // In a closed room the last two walls in the list are drawn with
                    // hasBoxCollider false, which gives a gray length label. For a four-wall room
                    // that means walls[3] and walls[2].
                    if (curRoom.IsClosed)
                    {
                        if (walls.Count - 1 >= 0 && wall == walls[walls.Count - 1])
                        {
                            hasBoxCollider = false;
                        }
                        else if (walls.Count - 2 >= 0 && wall == walls[walls.Count - 2])
                        {
                            hasBoxCollider = false;
                        }
                    }
                    create2DWallGObj(wall, hasBoxCollider);
                }
                
                //拐点
                if (!GetHasRender(wall.StartingPoint.GUID))
                {
                    SetHasRender(wall.StartingPoint.GUID);
                    createPointGObjByGaiaPoint(wall.StartingPoint);
                }
                // The end point widget is either made now or looked up, because its sprite is set
                // in both cases.
                GameObject endPointGOboj = null;
                if (!GetHasRender(wall.EndingPoint.GUID))
                {
                    SetHasRender(wall.EndingPoint.GUID);
                    endPointGOboj = createPointGObjByGaiaPoint(wall.EndingPoint);
                }
                else
                {
                    endPointGOboj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.EndingPoint.GUID);
                }
                // While the current room is open, the end point that equals the room's last point
                // gets sprite "cheng" and every other end point gets "hei". When the room is
                // closed, or there is no current room, all end points get "hei".
                if (getCurRoom() != null && getCurRoom().GetLastPoint() != null && !getCurRoom().IsClosed)
                {
                    if (wall.EndingPoint.GUID == getCurRoom().GetLastPoint().GUID && endPointGOboj != null)
                    {
                        endPointGOboj.GetComponent<UISprite>().spriteName = "cheng";
                    }
                    else
                    {
                        endPointGOboj.GetComponent<UISprite>().spriteName = "hei";
                    }
                }
                else if (endPointGOboj != null)
                {
                    endPointGOboj.GetComponent<UISprite>().spriteName = "hei";
                }
                //画门
                List<DoubleFaceAttachment> doubleFaceAttachments = wall.GetDoubleFaceAttachments();
                // New attachments get a widget. Attachments that are already drawn only have their
                // BeginPoint child hidden when a face wall GUID is set.
                if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
                {
                    foreach (var item in doubleFaceAttachments)
                    {
                        if (!GetHasRender(item.GUID))
                        {
                            SetHasRender(item.GUID);
                            create2DDoubleFaceAttachments(item, wall);
                        }
                        else
                        {
                            GameObject attachmentObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, item.GUID);
                            // Throughout this file, a wall GUID of five characters or fewer is
                            // treated as not set.
                            if (item.AttachedWallFaceGUID != null && item.AttachedWallFaceGUID.Length > 5)
                            {
                                GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(attachmentObj, "leftpoint");
                                GameObject beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
                                if (beginPointObj != null)
                                {
                                    beginPointObj.SetActive(false);//电源的起点隐藏
                                }
                            }
                        }

                    }
                }
            }
            //方形创建地面
            if (curRoom.IsClosed)
            {
                createRoom2DFloor(curRoom);
            }
            else
            {
                //不让创建地面
                GameObject floor = ShareMethods.GetFloorGObj(curRoom.GUID);
                if (floor != null)
                {
                    Destroy(floor);
                }
            }

            // For a closed room on the TOC port, its GUID is stored as CPortRoomGUID.
            // RenderAllRoom then draws only that room.
            if (ShareMethods.currentProgramData.CurUsePort == (int)CompanyType.TOC && curRoom.IsClosed == true)
            {
                ShareMethods.currentProgramData.CPortRoomGUID = current.getCurRoom().GUID;
            }
        }
        //地面mark
        List<RoomFloorMark> roomFloorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        // Every floor mark in the model is checked, not just those of this room.
        // CreateFloorMarkGobjByFloorMark registers the GUID itself.
        foreach (var item in roomFloorMarks)
        {
            if (!GetHasRender(item.GUID))
            {
                CreateFloorMarkGobjByFloorMark(item);
            }
        }
        //批注创建
        List<Comment> comments = drawingEnginee.Result.DataContext.GetComments();
        // Comments are model-wide, so each one not yet drawn is created here whatever room is
        // being rendered.
        foreach (var item in comments)
        {
            if (!GetHasRender(item.GUID))
            {
                SetHasRender(item.GUID);
                create2DComment(item);
            }
        }

    }
    /// <summary>
    /// 渲染所有房间.
    /// </summary>
    public void RenderAllRoom()
    {
        // Does the same per-wall work as RenderCurrentRoom, but over every room in Result.Rooms.
        // It adds a room filter, an open-room draw flag, a ProviderType condition on attachments
        // and a product filter on floor marks.
        foreach (var room in drawingEnginee.Result.Rooms)
        {
            // When CPortRoomGUID holds a non-empty value, every other room is skipped.
            if(ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length>0)
            {
                if (room.GUID != ShareMethods.currentProgramData.CPortRoomGUID)
                    continue;
            }            
            

            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(room);
            // Any open room switches the draw flag on, overriding the value set by the undo and
            // redo callers.
            if(room.IsClosed == false)
            {
                DrawRoomScript.drawRoomScript.isDrawRoom = true;
            }
            List<GaiaWall> walls = room.GetWalls();
            foreach (var wall in walls)
            {
                // The same wall, collider-flag and point logic as in RenderCurrentRoom.
                if (!GetHasRender(wall.GUID))
                {
                    SetHasRender(wall.GUID);
                    bool hasBoxCollider = true;
                    if (room.IsClosed)
                    {
                        if (walls.Count - 1 >= 0 && wall == walls[walls.Count - 1])
                        {
                            hasBoxCollider = false;
                        }
                        else if (walls.Count - 2 >= 0 && wall == walls[walls.Count - 2])
                        {
                            hasBoxCollider = false;
                        }
                    }
                    create2DWallGObj(wall, hasBoxCollider);
                }

                if (!GetHasRender(wall.StartingPoint.GUID))
                {
                    SetHasRender(wall.StartingPoint.GUID);
                    createPointGObjByGaiaPoint(wall.StartingPoint);
                }
                GameObject endPointGOboj = null;
                if (!GetHasRender(wall.EndingPoint.GUID))
                {
                    SetHasRender(wall.EndingPoint.GUID);
                    endPointGOboj = createPointGObjByGaiaPoint(wall.EndingPoint);
                }
                else
                {
                    endPointGOboj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.EndingPoint.GUID);
                }
                // The current room's open state decides the end point sprites for every room
                // drawn, not only for the current one.
                if (getCurRoom() != null && getCurRoom().GetLastPoint() != null && !getCurRoom().IsClosed)
                {
                    if (wall.EndingPoint.GUID == getCurRoom().GetLastPoint().GUID && endPointGOboj!=null)
                    {
                        endPointGOboj.GetComponent<UISprite>().spriteName = "cheng";
                    }
                    else
                    {
                        endPointGOboj.GetComponent<UISprite>().spriteName = "hei";
                    }
                }
                else if(endPointGOboj!=null)
                {
                    endPointGOboj.GetComponent<UISprite>().spriteName = "hei";
                }
                //画门
                List<DoubleFaceAttachment> doubleFaceAttachments = wall.GetDoubleFaceAttachments();
                if(doubleFaceAttachments!=null&&doubleFaceAttachments.Count>0)
                {
                    foreach (var item in doubleFaceAttachments)
                    {
                        // New attachment widgets are created here only when ProviderType is 2.
                        // With any other type the else branch runs and only hides BeginPoint on a
                        // widget that already exists.
                        if (!GetHasRender(item.GUID)&& ShareMethods.currentProgramData.ProviderType == 2)
                        {
                            SetHasRender(item.GUID);
                            create2DDoubleFaceAttachments(item,wall);
                        }
                        else
                        {
                            GameObject attachmentObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, item.GUID);
                            if(item.AttachedWallFaceGUID!=null&&item.AttachedWallFaceGUID.Length>5)
                            {
                                GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(attachmentObj, "leftpoint");
                                GameObject beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
                                if (beginPointObj != null)
                                {
                                    beginPointObj.SetActive(false);//电源的起点隐藏
                                }
                            }
                            
                        }
                       
                    }
                }
            }
            // The same closed/open floor rule as in RenderCurrentRoom.
            if (room.IsClosed)
            {
                createRoom2DFloor(room);
            }
            else
            {
                //不让创建地面
                GameObject floor = ShareMethods.GetFloorGObj(room.GUID);
                if (floor != null)
                {
                    Destroy(floor);
                }
            }
        }

        List<RoomFloorMark> roomFloorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        foreach (var item in roomFloorMarks)
        {
            // Floor marks that belong to a product DTO are skipped, and so are marks whose product
            // data has a productID that parses to anything but 0. int.Parse throws if productID is
            // not an integer string.
            if (!GetHasRender(item.GUID) && ShareMethods.GetRoomDtoDataByProduct(item.GUID) == null)
            {
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(item.GUID);
                if (roomProductDto != null && int.Parse(roomProductDto.productID) != 0)
                {
                    //不绘制
                    continue;
                }
                CreateFloorMarkGobjByFloorMark(item);
            }
        }

        //批注创建
        List<Comment> comments = drawingEnginee.Result.DataContext.GetComments();
        foreach (var item in comments)
        {
            if (!GetHasRender(item.GUID))
            {
                SetHasRender(item.GUID);
                create2DComment(item);
            }
        }
    }

    /// <summary>
    /// 创建入户门
    /// </summary>
    /// <param name="point">Point.</param>
    public void createEntranceDoorGObjByPoint(Vector3 point)
    {
    }


    /// <summary>
    /// 通过一条线段的起始点画出墙的UI元素.
    /// </summary>
    /// <param name="wall">墙元素.</param>
    /// <param name="haveBoxCollider">是否有碰撞器,开始链尾的线是没有碰撞器的.</param>
    public void create2DWallGObj(GaiaWall wall, bool haveBoxCollider)
    {
        // Registers the wall itself, so a caller that already called SetHasRender causes no
        // duplicate entry.
        SetHasRender(wall.GUID);
        GameObject lineObj = null;
        // The TOC port uses its own line prefab; changeWallGObjByGaiaWall also gives it a thicker
        // collider.
        if (ShareMethods.currentProgramData.CurUsePort == (int)CompanyType.TOC)
        {
            //墙体粗样式
            lineObj = NGUITools.AddChild(accurateDraw2DParent, MyToCLinePrefab);
        }
        else
        {
            lineObj = NGUITools.AddChild(accurateDraw2DParent, LinePrefab);
        }
        // The "Wall" tag and the GUID name are what other code searches for.
        lineObj.tag = "Wall";
        lineObj.name = wall.GUID;
        // Geometry and attached widgets are set before the label colour, because the label text is
        // written inside that call.
        changeWallGObjByGaiaWall(lineObj, wall);
        GameObject Sprite_B = lineObj.transform.FindChild("Sprite_B").gameObject;
        UILabel UILabel = Sprite_B.GetComponentInChildren<UILabel>();
        // The flag only picks the label colour: black when true, gray when false.
        if (haveBoxCollider)
        {
            UILabel.color = Color.black;
        }
        else
        {
            UILabel.color = Color.gray;
        }
        // If any attachment names this wall as its face wall, Sprite_B (the length line and its
        // label) is scaled to zero, which hides the dimension.
        foreach (var item in wall.GetDoubleFaceAttachments())
        {
            if (item.AttachedWallFaceGUID == wall.GUID)
            {
                Sprite_B.transform.localScale = new Vector3(0, 0, 0);
            }
        }
    }
    /// <summary>
    /// change墙体gameObj的UI位置及碰撞检测器的尺寸.
    /// </summary>
    /// <param name="wallGObj">墙体GameObject.</param>
    /// <param name="wall">墙体GaiaWall.</param>
    private void changeWallGObjByGaiaWall(GameObject wallGObj, GaiaWall wall)
    {
        // Model X/Z become plan x/y. The line starts at the start point, its width is the wall
        // length, and it is rotated by the start-to-end angle plus 180. For start (0,0) and end
        // (300,400), the width is 500 and the collider is 500 wide, centred at x 250.
        Vector2 sV2 = new Vector2(wall.StartingPoint.X,wall.StartingPoint.Z);
        Vector2 eV2 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
        wallGObj.transform.localPosition = new Vector3(sV2.x,sV2.y);
        float distance = Vector2.Distance(sV2, eV2);
		((wallGObj.GetComponent<UITexture>()).GetComponent<UIWidget>()).width = (int)distance;
        
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sV2,eV2);
        wallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,angle+180));
        if (ShareMethods.currentProgramData.CurUsePort == (int)CompanyType.TOC)
        {
            // The collider is 60 thick on the TOC port and 20 thick on other ports.
            wallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distance, 60);
        }
        else
        {
            wallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distance, 20);
        }
        wallGObj.GetComponent<BoxCollider>().center = new Vector3(distance/2,0);

        GameObject sprite_b = wallGObj.transform.FindChild("Sprite_B").gameObject;
		(sprite_b.GetComponent<UISprite> ().GetComponentInChildren<UIWidget>()).width = (int)distance;
        UILabel label = sprite_b.GetComponentInChildren<UILabel>();

        // Both the distance and furnitureScale are truncated before multiplying. With a scale of
        // 10, a wall of 500.7 reads 5000.
        int testIntt = (int)distance * (int)ShareMethods.furnitureScale;
        label.text = testIntt.ToString();
        // The label sits at the middle of the line, 10 units off it.
        label.transform.localPosition = new Vector3(distance/2,10);

        // The DTO gives this wall's windows, doors and passes. Each one that has a widget is moved
        // to its place on the wall and reparented under the line.
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
        if(wallDto!=null)
        {
            //门窗UI绘制
            foreach (var window in wallDto.WallWindowList)
            {
                if (window != null )
                {
                    GameObject windowObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, window.gUID);
                    if (window != null && windowObj!=null)
                    {
                        //门窗UI设置Y轴位置的
                        float windowDistance = 0;
                        // The distance along the wall comes from the back-wall fields when
                        // backWallGUID is set, and otherwise from the face-wall fields. With
                        // neither set it stays 0, so the widget sits at the start point.
                        bool isFrontWall = true;
                        if (window.backWallGUID != null && window.backWallGUID.Length > 5)
                        {
                            //门窗开关在背面
                            isFrontWall = false;
                            windowDistance = (float)window.backWallDistanceFromStart;
                        }
                        else if (window.wallGUID != null && window.wallGUID.Length > 5)
                        {
                            //门窗开关在正面
                            isFrontWall = true;
                            windowDistance = (float)window.distanceFromStart;
                        }
                        // MoveTowards walks from start toward end by the distance and stops at the
                        // end point. A distance longer than the wall therefore puts the widget at
                        // the end.
                        Vector3 pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), windowDistance);
                        windowObj.transform.localPosition = new Vector3(pointPosition.x, pointPosition.z, -5);

                        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                        angle = 0;
                        if (isFrontWall)
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
                        }
                        else
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BPosition, APosition);
                        }
                        // Reparenting keeps the world position, so the widget now follows the wall
                        // line. ClearAllAndRenderRoom relies on this when it moves these widgets
                        // back out.
                        windowObj.transform.parent = wallGObj.transform;

                        string[] sizePar = null;
                        // realSize is split on "_" and the second field gives the height,
                        // truncated and divided by 10. "900_2100" gives 210, and the widget then
                        // moves 105 along the line's local y, across the wall. Fewer than two
                        // fields throws.
                        sizePar = window.realSize.Split(new[] { '_' });
                        int windowHight = (int)Convert.ToDouble(sizePar[1]) / 10;
                        windowObj.transform.localPosition = new Vector3(windowObj.transform.localPosition.x, windowObj.transform.localPosition.y + windowHight / 2, -10);
                    }
                }

            }
            //门UI绘制
            foreach (var door in wallDto.WallDoorList)
            {
                if (door != null)
                {
                    GameObject doorObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, door.gUID);
                    if (door != null && doorObj!=null)
                    {
                        //门UI设置Y轴位置的
                        float doorDistance = 0;
                        bool isFrontWall = true;
                        // Doors use the same back-then-face choice of distance as windows.
                        if (door.backWallGUID != null && door.backWallGUID.Length > 5)
                        {
                            //门开关在背面
                            isFrontWall = false;
                            doorDistance = (float)door.backWallDistanceFromStart;
                        }
                        else if (door.wallGUID != null && door.wallGUID.Length > 5)
                        {
                            isFrontWall = true;
                            doorDistance = (float)door.distanceFromStart;
                        }
                        // The same placement, reparenting and realSize offset as for windows.
                        Vector3 pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), doorDistance);
                        doorObj.transform.localPosition = new Vector3(pointPosition.x, pointPosition.z, -5);

                        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                        angle = 0;
                        if(isFrontWall)
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
                        }
                        else
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BPosition, APosition);
                        }
                        doorObj.transform.parent = wallGObj.transform;
                        string[] sizePar = null;
                        sizePar = door.realSize.Split(new[] { '_' });
                        int doorHight = (int)Convert.ToDouble(sizePar[1]) / 10;
                        doorObj.transform.localPosition = new Vector3(doorObj.transform.localPosition.x, doorObj.transform.localPosition.y + doorHight/2, -10);
                    }
                }

            }
            //门洞UI绘制
            foreach (var hole in wallDto.WallHoleList)
            {
                if (hole != null)
                {
                    GameObject holeObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, hole.gUID);
                    if (hole != null && holeObj != null)
                    {
                        //门洞设置Y轴位置的
                        float holeDistance = 0;
                        bool isFrontWall = true;
                        // Passes use the same back-then-face choice of distance.
                        if (hole.backWallGUID != null && hole.backWallGUID.Length > 5)
                        {
                            //在背面
                            isFrontWall = false;
                            holeDistance = (float)hole.backWallDistanceFromStart;
                        }
                        else if (hole.wallGUID != null && hole.wallGUID.Length > 5)
                        {
                            //在正面
                            isFrontWall = true;
                            holeDistance = (float)hole.distanceFromStart;
                        }
                        // The same placement, reparenting and realSize offset as for windows.
                        Vector3 pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), holeDistance);
                        holeObj.transform.localPosition = new Vector3(pointPosition.x, pointPosition.z, -5);

                        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                        angle = 0;
                        if (isFrontWall)
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
                        }
                        else
                        {
                            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BPosition, APosition);
                        }
                        holeObj.transform.parent = wallGObj.transform;
                        string[] sizePar = null;
                        sizePar = hole.realSize.Split(new[] { '_' });
                        int holeHight = (int)Convert.ToDouble(sizePar[1]) / 10;
                        holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + holeHight / 2, -10);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 根据GaiaPoint数据创建UI
    /// </summary>
    /// <returns>The point gobj by gaia point.</returns>
    /// <param name="point">Point.</param>
    private GameObject createPointGObjByGaiaPoint(GaiaPoint point)
    {
        // Registers the point, then creates its widget at model (X, Z) in plan space. The name is
        // the GUID and the tag is "Point"; the scale is reset to 1 after AddChild.
        SetHasRender(point.GUID);
        GameObject pointObj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);
        pointObj.transform.localPosition = new Vector3(point.X, point.Z, 0);
        pointObj.name = point.GUID;
        pointObj.transform.localScale = new Vector3(1, 1, 1);
        pointObj.tag = "Point";
        return pointObj;
    }
    /// <summary>
    /// 根据传入的Vector3创建UI
    /// </summary>
    /// <returns>The point gobj.</returns>
    /// <param name="v3">V3.</param>
    public GameObject createPointGObj(Vector3 v3)
    {
        // Creates a point widget that is not registered, named or tagged. v3.x and v3.y are taken
        // as plan coordinates already, unlike model points, which use X and Z.
        GameObject gObj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);
        gObj.transform.localPosition = new Vector3(v3.x, v3.y, 0);
        return gObj;
    }
    /// <summary>
    /// 创建当前闭合路线上第二步捕捉点.
    /// </summary>
    /// <param name="SuggestionClosingPoints">Suggestion closing points.</param>
    public void createSuggestionClisingPoints(List<Vector3> SuggestionClosingPoints)
    {
        // Every call first hides all markers and destroys the previous preview lines, so repeated
        // calls do not stack previews.
        clearBiHeGObj();
        if (SuggestionClosingPoints.Count > 0)
        {
            // In free-draw mode the host is told how many suggestions there are: "1" here, "2"
            // below, "0" when the list is empty.
            if(DrawRoomScript.drawRoomScript.isFreeDraw)
            {
                CSencesController.Instance.fncloseRoomInFreedDraw("1");
            }
                
            // The first suggestion's X/Z become the marker's plan position. Two preview lines are
            // then drawn, from the room's last point to the marker and from the marker to the
            // room's first point.
            Vector3 firstPoint = SuggestionClosingPoints[0];
            biHePoint1.SetActive(true);
            biHePoint1.transform.localPosition = new Vector3(firstPoint.x, firstPoint.z, 0);

            biHePoint2.SetActive(false);

            biHeBtn.transform.localPosition = biHePoint1.transform.localPosition;
            biheBtnPos1 = new Vector2(biHeBtn.transform.localPosition.x, biHeBtn.transform.localPosition.y);

            // getCurRoom(), its last point and its first point are used without null checks, so
            // this method is only valid while a current room exists.
            GaiaPoint lastPoint = current.getCurRoom().GetLastPoint();
            Vector2 sV2 = new Vector2(lastPoint.ToVector3().x, lastPoint.ToVector3().z);
            Vector2 eV2 = new Vector2(biHePoint1.transform.localPosition.x, biHePoint1.transform.localPosition.y);
            createClosingWall(sV2, eV2);

            Vector2 sV2b = new Vector2(biHePoint1.transform.localPosition.x, biHePoint1.transform.localPosition.y);
            Vector2 eV2b = new Vector2(getCurRoom().FirstProint.ToVector3().x, getCurRoom().FirstProint.ToVector3().z);
            createClosingWall(sV2b, eV2b);
            // After its spot is saved in biheBtnPos1, the button moves onto the room's first
            // point.
            biHeBtn.transform.localPosition = new Vector2(getCurRoom().FirstProint.ToVector3().x, getCurRoom().FirstProint.ToVector3().z);
            // A second suggestion repeats the same steps with the second marker set. Its button
            // ends up 100 right of and 40 below the first point.
            if (SuggestionClosingPoints.Count == 2)
            {
                if (DrawRoomScript.drawRoomScript.isFreeDraw)
                {
                    CSencesController.Instance.fncloseRoomInFreedDraw("2");
                }
                Vector3 secondPoint = SuggestionClosingPoints[1];
                biHePoint2.SetActive(true);
                biHePoint2.transform.localPosition = new Vector3(secondPoint.x, secondPoint.z, 0);

                biHePoint22.SetActive(false);

                biHeBtn1.transform.localPosition = biHePoint2.transform.localPosition;
                biheBtnPos2 = new Vector2(biHeBtn1.transform.localPosition.x, biHeBtn1.transform.localPosition.y);

                GaiaPoint lastPoint1 = current.getCurRoom().GetLastPoint();
                Vector2 sV2b1 = new Vector2(lastPoint1.ToVector3().x, lastPoint1.ToVector3().z);
                Vector2 eV2b1 = new Vector2(biHeBtn1.transform.localPosition.x, biHeBtn1.transform.localPosition.y);
                createClosingWall(sV2b1, eV2b1);

                Vector2 sV2b2 = new Vector2(biHeBtn1.transform.localPosition.x, biHeBtn1.transform.localPosition.y);
                Vector2 eV2b2 = new Vector2(getCurRoom().FirstProint.ToVector3().x, getCurRoom().FirstProint.ToVector3().z);
                createClosingWall(sV2b2, eV2b2);

                biHeBtn1.transform.localPosition = new Vector2(getCurRoom().FirstProint.ToVector3().x+100, getCurRoom().FirstProint.ToVector3().z-40);
            }

        }
        else
        {
            // With no suggestions, every marker and button is hidden, and free-draw mode is told
            // "0".
            if (DrawRoomScript.drawRoomScript.isFreeDraw)
            {
                CSencesController.Instance.fncloseRoomInFreedDraw("0");
            }
            biHeBtn.SetActive(false);
            biHePoint1.SetActive(false);
            biHePoint2.SetActive(false);

            biHeBtn1.SetActive(false);
            biHePoint11.SetActive(false);
            biHePoint22.SetActive(false);
        }
    }

    /// <summary>
    /// 修改距离
    /// </summary>
    /// <param name="markLineData">拖动的长度</param>
    public void modified2DDoubleFaceAttachmentPosition(TapMarkLineData markLineData)
    {
        // Doors and passes can only move while no face wall is set, and windows only while no back
        // wall is set. Each refusal shows an alert and changes nothing.
        if (curDoubleFaceAttachment.AttachedWallFaceGUID != null && curDoubleFaceAttachment.Type != AttachmentType.Window)
        {
            CSencesController.Instance.fnAlertMessage("已经创建房间,不能修改位置.");
            return;
        }
        if (curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.Type == AttachmentType.Window)
        {
            CSencesController.Instance.fnAlertMessage("两侧都有房间,不能修改位置.");
            return;
        }
        // changedLength arrives ten times larger than plan units. After dividing by 10, anything
        // below 1 is refused; an input of 9 gives 0.
        int changedLength = markLineData.changedLength / 10;
        if (changedLength < 1)
        {
            CSencesController.Instance.fnAlertMessage("修改尺寸不能为0");
            return;
        }
        GaiaWall wallRefrence = null;

        // Windows are measured against their face wall, and doors and passes against their back
        // wall, matching the two guards above.
        if (curDoubleFaceAttachment.Type == AttachmentType.Window)
        {
            wallRefrence = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
        }
        else
        {
            wallRefrence = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);            
        }
        Vector2 A = new Vector2(wallRefrence.StartingPoint.ToVector3().x, wallRefrence.StartingPoint.ToVector3().z);
        Vector2 B = new Vector2(wallRefrence.EndingPoint.ToVector3().x, wallRefrence.EndingPoint.ToVector3().z);
        float distance = Vector2.Distance(A, B);
        // The upper bound is the wall length minus the attachment's Length. A 400 wall with a 90
        // attachment allows at most 310, so 320 is refused.
        int maxLength = (int)distance - curDoubleFaceAttachment.Specification.Length;
        if (changedLength > maxLength)
        {
            CSencesController.Instance.fnAlertMessage("尺寸输入错误.不能超出墙壁");
            return;
        }
        // The change (new minus current dimension) is added to the stored start offset for type 1
        // and subtracted for type 2. With offset 100, current 50 and new 80, type 1 sends 130 and
        // type 2 sends 70; any other type sends the bare change of 30.
        bool isFace = false;
        int curLength = markLineData.curLength;
        int totleLength = changedLength - curLength;
        if (curDoubleFaceAttachment.Type == AttachmentType.Window)
        {
            isFace = true;
            if (markLineData.type == 1)
            {
                totleLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint + totleLength;
            }
            else if (markLineData.type == 2)
            {
                totleLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint - totleLength;
            }
        }
        else
        {
            if (markLineData.type == 1)
            {
                totleLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint + totleLength;
            }
            else if (markLineData.type == 2)
            {
                totleLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint - totleLength;
            }
        }

        // isFace is true for windows, telling the engine which wall side the offset belongs to.
        CommonActionResult result = current.drawingEnginee.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(curDoubleFaceAttachment, totleLength, isFace);
        if (!result.IsSuccess)
        {
            Debug.Log("deleteRoomFloorMark=" + result.ErrorMessage);
            return;
        }
        // Only on success are the widget rebuilt from the model and the door dimension lines
        // redrawn.
        changeDoubleFaceAttachmentSize(curDoubleFaceAttachment);
        display2DDoorLine();
    }
    /// <summary>
    /// 修改平面图mark的尺寸
    /// </summary>
    /// <param name="markLineData">Mark line data.</param>
    public void modified2DFloorMarkPosition(TapMarkLineData markLineData)
    {
        // Moves the tapped 2D floor mark so the chosen dimension reaches the typed value. The
        // shift is current minus new: type 1 moves +y, 2 moves −y, 3 moves −x, 4 moves +x. With
        // current 120 and typed 1000 (new 100), type 3 moves it 20 left.
        GameObject selectGObj = curTapObj;
        int length = markLineData.curLength;
        int changedLength = markLineData.changedLength / 10;
        int totleLength = length - changedLength;
        Vector3 oldPosition = new Vector3(selectGObj.transform.localPosition.x,selectGObj.transform.localPosition.y,0);
        switch (markLineData.type)
        {
            case 1 :
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y+ totleLength , selectGObj.transform.localPosition.z);
                break;
            case 2 :
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y - totleLength, selectGObj.transform.localPosition.z);
                break;
            case 3:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x - totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
            case 4:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x + totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
            default:
                break;
        }
        // Plan (x, y) is sent to the engine as model (x, 0, z).
        Vector3 position = new Vector3(selectGObj.transform.localPosition.x,0,selectGObj.transform.localPosition.y);
        CommonActionResult result = drawingEnginee.MoveMark(curfloorMark.Room, curfloorMark, position);
        if (!result.IsSuccess)
        {
            // If the engine refuses the move, the widget goes back to where it was.
            selectGObj.transform.localPosition = oldPosition;
        }
        // The lines are redrawn in both cases, so they show the restored position after a refusal.
        displayCurFloorMarkRelatedWall();
    }
    /// <summary>
    /// 修改3D尺寸位置mark
    /// </summary>
    /// <param name="markLineData"></param>
    public void modified3DFloorMarkPosition(TapMarkLineData markLineData)
    {
        // The 3D version of the floor mark move. 3D objects sit at model position / exceptNum, so
        // the shift is divided by exceptNum here and the position is multiplied back before it
        // goes to the engine.
        GameObject selectGObj = curTapObj;
        Vector3 oldPosition = selectGObj.transform.localPosition;
        float length = markLineData.curLength;
        // The division by 10 happens on the integer before it becomes a float, so 1009 becomes
        // 100.
        float changedLength = markLineData.changedLength / 10;
        float totleLength = (length - changedLength) / ShareMethods.exceptNum;
        // Types 1 and 2 move along z, type 3 along −x and type 4 along +x.
        switch (markLineData.type)
        {
            case 1:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z + totleLength);
                break;
            case 2:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z - totleLength);
                break;
            case 3:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x - totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
            case 4:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x + totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
        }
        CommonActionResult result = drawingEnginee.MoveMark(curfloorMark.Room, curfloorMark, selectGObj.transform.localPosition*ShareMethods.exceptNum);
        if (!result.IsSuccess)
        {
            selectGObj.transform.localPosition = oldPosition;
        }
        disolayCur3DFloorMarkRelatedFloor(selectGObj);
    }
    /// <summary>
    /// 修改3D尺寸位置梁
    /// </summary> 
    public void modified3DBeamPosition(TapMarkLineData markLineData)
    {
        // The same as the 3D floor mark move, except that here type 3 moves +x and type 4 moves
        // −x.
        GameObject selectGObj = curTapObj;
        Vector3 oldPosition = selectGObj.transform.localPosition;
        float length = markLineData.curLength;
        float changedLength = markLineData.changedLength / 10;
        float totleLength = (length - changedLength) / ShareMethods.exceptNum;
        switch (markLineData.type)
        {
            case 1:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z + totleLength);
                break;
            case 2:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z - totleLength);
                break;
            case 3:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x + totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
            case 4:
                selectGObj.transform.localPosition = new Vector3(selectGObj.transform.localPosition.x - totleLength, selectGObj.transform.localPosition.y, selectGObj.transform.localPosition.z);
                break;
        }
        Vector3 position = selectGObj.transform.localPosition;
        if (selectGObj != null)
        {
            CommonActionResult result = drawingEnginee.MoveBeam(curBeam.Room, curBeam, selectGObj.transform.localPosition * ShareMethods.exceptNum);
            if (!result.IsSuccess)
            {
                selectGObj.transform.localPosition = oldPosition;
            }
        }
        // The beam's dimension lines are drawn from its new or restored position.
        disolayCur3DBeamRelatedCeil(selectGObj);
    }
    /// <summary>
    /// 修改3DMark的尺寸
    /// </summary>
    /// <param name="markLineData">Mark line data.</param>
    public void modified3DWallMarkPosition(TapMarkLineData markLineData)
    {
        // Does nothing when no mark is tapped. Translate moves in the mark's own rotated axes, so
        // types 1 and 2 slide it along its wall and types 3 and 4 move it vertically.
        if (curTapObj != null)
        {
            Vector3 oldPosition = new Vector3(curTapObj.transform.localPosition.x, curTapObj.transform.localPosition.y, curTapObj.transform.localPosition.z);

            float curLength =  markLineData.curLength;
            float changedLength =  markLineData.changedLength/10;
            // Each case moves by minus the shift along the named axis. A shift of 0.2 with type 1
            // (left) moves the mark 0.2 toward its local right.
            float totleLength = (curLength - changedLength)/ShareMethods.exceptNum;
            switch (markLineData.type)
            {
                case 1:
                    curTapObj.transform.Translate(Vector3.left * -totleLength);
                    break;
                case 2:
                    curTapObj.transform.Translate(Vector3.right * -totleLength);
                    break;
                case 3:
                    curTapObj.transform.Translate(Vector3.up * -totleLength);
                    break;
                case 4:
                    curTapObj.transform.Translate(Vector3.down * -totleLength);
                    break;
                default:
                    
                    break;
            }

            // On refusal the mark goes back and the engine's error text is shown to the user.
            CommonActionResult result = current.drawingEnginee.MoveMark(current.getCurRoom(), curWallMark, curTapObj.transform.localPosition*ShareMethods.exceptNum);
            if (!result.IsSuccess)
            {
                curTapObj.transform.localPosition = oldPosition;
                CSencesController.Instance.fnAlertMessage(result.ErrorMessage);
            }
            displayCur3DWallMarkRelatedWall(curTapObj);
        }
    }
    /// <summary>
    /// 显示2DfloorMark 相关的水平墙线及垂直墙线
    /// </summary>
    public void displayCurFloorMarkRelatedWall()
    {
        // Measures the dragged object if there is one, otherwise the tapped one. curfloorMark must
        // be set and one of the two objects must exist.
        GameObject gObj = null;
        if (cur2DDragObj != null)
        {
            gObj = cur2DDragObj;
        }
        else if (curTapObj != null)
        {
            gObj = curTapObj;
        }

        GaiaRoom _curRoom = curfloorMark.Room;
        List<BoxPoint> boxPointList =  getCurMoveFloorMarkBoxPoints(gObj);
        // For the mark's four box points, the engine returns matching points on the room's walls.
        // Results go in order onto MarkingLine1 to MarkingLine4, and any beyond four are ignored.
        GetRelatedWallsResult actionResult = drawingEnginee.GetRoomFloowMarkRelatedWalls(_curRoom, curfloorMark, boxPointList);
        if (!actionResult.IsSuccess)
        {
            Debug.Log("displayCurFloorMarkRelatedWall=" + actionResult.ErrorMessage);
            return;
        }
        // All four lines are hidden and turned white first, so a line with no result stays hidden.
        my2DfloorMarkWallDisplay();
        for (int i = 0; i < actionResult.Results.Count; i++)
        {
            BoxPointToLine boxPointToLine = actionResult.Results[i];
            GameObject _marking = null;

            switch (i)
            {
                case 0:
                    _marking = MarkingLine1;
                    break;
                case 1:
                    _marking = MarkingLine2;
                    break;
                case 2:
                    _marking = MarkingLine3;
                    break;
                case 3:
                    _marking = MarkingLine4;
                    break;
                default:
                    
                    break;
            }

            if (_marking != null)
            {
                _marking.SetActive(true);
                // Each line starts at the box point and points toward the wall point, with angle +
                // 180 as for walls. Its width equals the distance, and its label, at mid-length,
                // shows the truncated distance × furnitureScale.
                _marking.transform.localPosition = new Vector3(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z, gObj.transform.localPosition.z);
                Vector2 P = new Vector2(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z);
                Vector2 L = new Vector2(boxPointToLine.LinePoint.x, boxPointToLine.LinePoint.z);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(P, L);
                float distance = Vector2.Distance(P, L);
                _marking.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
                _marking.GetComponent<UITexture>().width = (int)Vector2.Distance(P, L);
                GameObject sprite_B = _marking.transform.GetChild(0).gameObject;
                sprite_B.GetComponent<UISprite>().spriteName = null;
                UILabel UILabel = sprite_B.GetComponentInChildren<UILabel>();
                int testIntt = (int)distance * (int)ShareMethods.furnitureScale;
                UILabel.text = testIntt.ToString();
                
                UILabel.transform.localPosition = new Vector3(distance / 2, 25, 0);
                // The collider is 30 high and centred along the line, so the dimension can be
                // tapped for editing.
                _marking.GetComponent<BoxCollider>().size = new Vector3((int)distance, 30, 0);
                _marking.GetComponent<BoxCollider>().center = new Vector3(distance / 2, 10, 0);
            }
        }
    }

    /// <summary>
    /// Mark线段状态设置成白色
    /// </summary>
    public void my2DfloorMarkWallDisplay()
    {
        // Hides the four 2D lines, resets their colour, and clears the highlighted-line reference,
        // so LineGreen cannot re-highlight a line from an earlier selection.
        Color colorHui = new Color(255, 255, 255);
        MarkingLine1.SetActive(false);
        MarkingLine2.SetActive(false);
        MarkingLine3.SetActive(false);
        MarkingLine4.SetActive(false);
        MarkingLine1.GetComponent<UITexture>().color = colorHui;
        MarkingLine2.GetComponent<UITexture>().color = colorHui;
        MarkingLine3.GetComponent<UITexture>().color = colorHui;
        MarkingLine4.GetComponent<UITexture>().color = colorHui;
        AccurateDrawShareMathods.current.LineGreen = null;

    }

    /// <summary>
    /// 墙饰mark线段状态设置成白色
    /// </summary>
    public void my3DfloorMarkWallDisplay()
    {
        // Turns off bounds display and empties the shared wallSizeLines list before hiding the
        // four 3D lines and resetting their material. Callers that draw new lines run this first,
        // so the list holds only the current lines.
        DrawWallSizeInfo.accurateShowObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        Marking3DLineLeft.SetActive(false);
        Marking3DLineRight.SetActive(false);
        Marking3DLineUp.SetActive(false);
        Marking3DLineDown.SetActive(false);
        Marking3DLineLeft.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineRight.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineUp.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineDown.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
    }

    /// <summary>
    /// 隐藏门的Mark线段
    /// </summary>
    public void SetDoorMarkingLineDisplay()
    {
        // This shares wallSizeLines with the 3D dimension lines, so hiding the door lines also
        // drops any recorded 3D size lines.
        DrawWallSizeInfo.accurateShowObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        DoorMarkingLine1.SetActive(false);
        DoorMarkingLine2.SetActive(false);
    }

    public void displayCur3DWallMarkRelatedWall(GameObject gObj)
    {
        // Resets the four 3D lines, then draws up to four from the selected wall mark to the edges
        // of its wall's face.
        my3DfloorMarkWallDisplay();
        DrawWallSizeInfo.accurateShowObjectBounds = true;
        // The wall face is a rectangle from y 0 to houseHeight between the wall's ends, scaled by
        // 1/exceptNum. Its four sides are built as Segment3s.
        Vector3 A = curWallMark.Wall.StartingPoint.ToVector3() / ShareMethods.exceptNum;
        Vector3 B = curWallMark.Wall.EndingPoint.ToVector3() / ShareMethods.exceptNum;
        float height = (float)ShareMethods.currentProgramData.houseHeight;
        Vector3 Ahigh = new Vector3(A.x, height, A.z);
        Vector3 Bhigh = new Vector3(B.x, height, B.z);
        Vector3 Alow = new Vector3(A.x, 0, A.z);
        Vector3 Blow = new Vector3(B.x, 0, B.z);

        Dest.Math.Segment3 wallLineLeft = new Dest.Math.Segment3(Alow, Ahigh);
        Dest.Math.Segment3 wallLineRight = new Dest.Math.Segment3(Bhigh, Blow);
        Dest.Math.Segment3 wallLineUp = new Dest.Math.Segment3(Ahigh, Bhigh);
        Dest.Math.Segment3 wallLineDown = new Dest.Math.Segment3(Blow, Alow);

        List<BoxPoint> boxPointList = new List<BoxPoint>();
        GameObject boxPointUpDown = ShareMethods.GetSubGameObjectBySubName(gObj, "3DWallMark");
        GameObject boxPointLeftRight = ShareMethods.GetSubGameObjectBySubName(boxPointUpDown, "BoxSize");

        // The centre of the BoxCollider under 3DWallMark/BoxSize is projected onto each side. The
        // nearest points found become the far ends of the four lines.
        Vector3 boxPointUpDownCenter = boxPointLeftRight.GetComponentInChildren<BoxCollider>().bounds.center;
        Vector3 boxPointUp = Vector3.zero;
        Dest.Math.Distance.Point3Segment3(ref boxPointUpDownCenter, ref wallLineUp, out boxPointUp);

        Vector3 boxPointDown = Vector3.zero;
        Dest.Math.Distance.Point3Segment3(ref boxPointUpDownCenter, ref wallLineDown, out boxPointDown);

        Vector3 boxPointLeft = Vector3.zero;
        Dest.Math.Distance.Point3Segment3(ref boxPointUpDownCenter, ref wallLineLeft, out boxPointLeft);

        Vector3 boxPointRight = Vector3.zero;
        Dest.Math.Distance.Point3Segment3(ref boxPointUpDownCenter, ref wallLineRight, out boxPointRight);


        //先使用缩比得到定位点
        float length = curWallMark.Specification.Height / ShareMethods.exceptNum;
        float width = (curWallMark.Specification as Specification2).Length / ShareMethods.exceptNum;
        Vector3 Postion = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
        //然后移除坐标数据,临时移动
        drawWallMarkTempGObj.transform.localRotation = gObj.transform.localRotation;
        drawWallMarkTempGObj.transform.localPosition = Postion;
        drawWallMarkTempGObj.transform.Translate(Vector3.up * length/2);
        Vector3 boxPointUp1 = drawWallMarkTempGObj.transform.localPosition;
        drawWallMarkTempGObj.transform.localPosition = Postion;
        drawWallMarkTempGObj.transform.Translate(Vector3.down * length/2);
        Vector3 boxPointDown1 = drawWallMarkTempGObj.transform.localPosition;
        drawWallMarkTempGObj.transform.localPosition = Postion;
        drawWallMarkTempGObj.transform.Translate(Vector3.right * width /2);
        Vector3 boxPointLeft1 = new Vector3(drawWallMarkTempGObj.transform.localPosition.x, boxPointUpDownCenter.y, drawWallMarkTempGObj.transform.localPosition.z);
        drawWallMarkTempGObj.transform.localPosition = Postion;
        drawWallMarkTempGObj.transform.Translate(Vector3.left * width /2);
        Vector3 boxPointRight1 = new Vector3(drawWallMarkTempGObj.transform.localPosition.x, boxPointUpDownCenter.y, drawWallMarkTempGObj.transform.localPosition.z);
        //左
        float dLeft = Vector3.Distance(boxPointLeft1, boxPointLeft);
        // A side less than 0.01 units away is hidden. Otherwise the line is centred between its
        // two points, scaled by distance × exceptNum / default3DMarkLineSize, rotated like the
        // mark, and recorded in wallSizeLines.
        if (dLeft < 0.01)
        {
            Marking3DLineLeft.SetActive(false);
        }
        else
        {
            Vector3 centerPointLeft = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boxPointLeft1, boxPointLeft);
            float distanceLeft = Mathf.Abs(Vector3.Distance(boxPointLeft1, boxPointLeft));
            Marking3DLineLeft.SetActive(true);
            Marking3DLineLeft.transform.localPosition = centerPointLeft;
            // Side lines stretch along x, while the top and bottom lines below stretch along y.
            Marking3DLineLeft.transform.localScale = new Vector3(distanceLeft * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f, 0.2f);
            Marking3DLineLeft.transform.localRotation = gObj.transform.localRotation;
            GameObject my3DLineZhongJian = ShareMethods.GetSubGameObjectBySubName(Marking3DLineLeft, "Marking3DLine");
            my3DLineZhongJian.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);
            LineJoint lineA = new LineJoint(boxPointLeft1, boxPointLeft, true);
            DrawWallSizeInfo.wallSizeLines.Add(lineA);
        }
        //右
        float dRight = Vector3.Distance(boxPointRight1, boxPointRight);
        // The right side uses the same rules as the left.
        if (dRight < 0.01)
        {
            Marking3DLineRight.SetActive(false);
        }
        else
        {
            Vector3 centerPointRight = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boxPointRight1, boxPointRight);
            float distanceRight = Mathf.Abs(Vector3.Distance(boxPointRight1, boxPointRight));
            Marking3DLineRight.SetActive(true);
            Marking3DLineRight.transform.localPosition = centerPointRight;
            Marking3DLineRight.transform.localScale = new Vector3(distanceRight * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f, 0.2f);
            Marking3DLineRight.transform.localRotation = gObj.transform.localRotation;
            GameObject my3DLineZhongJian = ShareMethods.GetSubGameObjectBySubName(Marking3DLineRight, "Marking3DLine");
            my3DLineZhongJian.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);
            LineJoint lineB = new LineJoint(boxPointRight1, boxPointRight, true);
            DrawWallSizeInfo.wallSizeLines.Add(lineB);
        }
        //上
        float dUp = Vector3.Distance(boxPointUp1, boxPointUp);
        // The top line uses the same rules, but stretches along its y axis and uses a collider
        // with its long side in y.
        if (dUp < 0.01)
        {
            Marking3DLineUp.SetActive(false);
        }
        else
        {
            Vector3 centerPointUp = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boxPointUp1, boxPointUp);
            float distanceUp = Mathf.Abs(Vector3.Distance(boxPointUp1, boxPointUp));
            Marking3DLineUp.SetActive(true);
            Marking3DLineUp.transform.localPosition = centerPointUp;
            Marking3DLineUp.transform.localScale = new Vector3(0.2f, distanceUp * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f);
            Marking3DLineUp.transform.localRotation = gObj.transform.localRotation;
            GameObject my3DLineZhongJian = ShareMethods.GetSubGameObjectBySubName(Marking3DLineUp, "Marking3DLine");
            my3DLineZhongJian.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);
            LineJoint lineC = new LineJoint(boxPointUp1, boxPointUp, true);
            DrawWallSizeInfo.wallSizeLines.Add(lineC);
        }
        //下
        float dDown = Vector3.Distance(boxPointDown1, boxPointDown);
        // The bottom line uses the same rules as the top.
        if (dDown < 0.01)
        {
            Marking3DLineDown.SetActive(false);
        }
        else
        {
            Vector3 centerPointDown = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boxPointDown1, boxPointDown);
            float distanceDown = Mathf.Abs(Vector3.Distance(boxPointDown1, boxPointDown));
            Marking3DLineDown.SetActive(true);
            Marking3DLineDown.transform.localPosition = centerPointDown;
            Marking3DLineDown.transform.localScale = new Vector3(0.2f, distanceDown * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f);
            Marking3DLineDown.transform.localRotation = gObj.transform.localRotation;
            GameObject my3DLineZhongJian = ShareMethods.GetSubGameObjectBySubName(Marking3DLineDown, "Marking3DLine");
            my3DLineZhongJian.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);
            LineJoint lineD = new LineJoint(boxPointDown1, boxPointDown, true);
            DrawWallSizeInfo.wallSizeLines.Add(lineD);

        }

    }

    public void disolayCur3DFloorMarkRelatedFloor(GameObject gObj)
    {
        // Syncs the 3D floor mark's 2D widget first. The 3D x/z multiplied by exceptNum become its
        // plan x/y, and the 2D box-point query then measures from the moved widget.
        Vector3 position = gObj.transform.localPosition;//这个数据已经按缩比计算,所以不用在进行运行缩比的运算.
        //拿到gameObj然后updateFloorMaker
        GameObject _3DWallMark = ShareMethods.GetSubGameObjectBySubName(gObj, "FloorMakr_3DPrefab");
        GameObject _2DFloorMark = null;
        // The FloorMarkData on the child "FloorMakr_3DPrefab" links the 3D object back to its
        // model GUID.
        string mgaiaFloorMarkGUID = _3DWallMark.GetComponent<FloorMarkData>().myRoomFloorMark.GUID;
        _2DFloorMark = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, mgaiaFloorMarkGUID);
        _2DFloorMark.transform.localPosition = new Vector3(position.x * ShareMethods.exceptNum, position.z * ShareMethods.exceptNum, 0);
        GaiaRoom _curRoom = curfloorMark.Room;
        List<BoxPoint> boxPointList = getCurMoveFloorMarkBoxPoints(_2DFloorMark);
        GetRelatedWallsResult actionResult = drawingEnginee.GetRoomFloowMarkRelatedWalls(_curRoom, curfloorMark, boxPointList);
        if (!actionResult.IsSuccess)
        {
            Debug.Log("displayCurFloorMarkRelatedWall=" + actionResult.ErrorMessage);
            return;
        }

        my3DfloorMarkWallDisplay();
        DrawWallSizeInfo.accurateShowObjectBounds = true;
        // Results 0 to 3 go to the Up, Down, Left and Right 3D lines, matching the order in which
        // getCurMoveFloorMarkBoxPoints returns box points.
        for (int i = 0; i < actionResult.Results.Count; i++)
        {
            BoxPointToLine boxPointToLine = actionResult.Results[i];
            GameObject _mark3D = null;

            switch (i)
            {
                case 0:
                    _mark3D = Marking3DLineUp;
                    break;
                case 1:
                    _mark3D = Marking3DLineDown;
                    break;
                case 2:
                    _mark3D = Marking3DLineLeft;
                    break;
                case 3:
                    _mark3D = Marking3DLineRight;
                    break;
                default:
                    break;
            }

            if (_mark3D != null)
            {
                _mark3D.transform.localPosition = new Vector3(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z, gObj.transform.localPosition.z);
                // The box and wall points are divided by 100 and laid on y 0 to place the line on
                // the floor.
                Vector3 P = new Vector3(boxPointToLine.BoxPoint.x, 0, boxPointToLine.BoxPoint.z)/100;
                Vector3 L = new Vector3(boxPointToLine.LinePoint.x, 0, boxPointToLine.LinePoint.z)/100;
                float distance = Vector3.Distance(P, L);
                if (distance<0.01)
                {
                    _mark3D.SetActive(false);
                }
                else
                {
                    Vector3 centerPointLeft = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(P, L);
                    float distanceLeft = Mathf.Abs(Vector3.Distance(P, L));
                    _mark3D.SetActive(true);
                    _mark3D.transform.localPosition = centerPointLeft;
                    _mark3D.transform.localScale = new Vector3(distanceLeft * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f, 0.5f);
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine((Vector2)P, (Vector2)L);
                    // The line is turned −90 about x so it lies flat, and about y by the plan
                    // angle + 180.
                    _mark3D.transform.localRotation = Quaternion.Euler(new Vector3(-90, angle + 180, 0));
                    GameObject my3DLineZhongJian = ShareMethods.GetSubGameObjectBySubName(_mark3D, "Marking3DLine");
                    my3DLineZhongJian.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.5f);
                    LineJoint lineA = new LineJoint(P, L, true);
                    DrawWallSizeInfo.wallSizeLines.Add(lineA);
                }
                
            }
        }

    }
    public void disolayCur3DBeamRelatedCeil(GameObject gObj)
    {
        // The beam version works at ceiling height. Box points come from the beam's 3D bounds and
        // the query is made without a floor mark.
        Vector3 position = gObj.transform.localPosition;
        GaiaRoom _curRoom = curBeam.Room;
        List<BoxPoint> boxPointList = getCurMoveBeamBoxPoints(gObj);
        // Passing null as the mark means the engine measures only from the given box points.
        GetRelatedWallsResult actionResult = drawingEnginee.GetRoomFloowMarkRelatedWalls(_curRoom, null, boxPointList);
        if (!actionResult.IsSuccess)
        {
            Debug.Log("displayCurFloorMarkRelatedWall=" + actionResult.ErrorMessage);
            return;
        }
        my3DfloorMarkWallDisplay();
        DrawWallSizeInfo.accurateShowObjectBounds = true;
        for (int i = 0; i < actionResult.Results.Count; i++)
        {
            BoxPointToLine boxPointToLine = actionResult.Results[i];
            GameObject _mark3D = null;

            switch (i)
            {
                case 0:
                    _mark3D = Marking3DLineUp;
                    break;
                case 1:
                    _mark3D = Marking3DLineDown;
                    break;
                case 2:
                    _mark3D = Marking3DLineLeft;
                    break;
                case 3:
                    _mark3D = Marking3DLineRight;
                    break;
                default:

                    break;
            }

            if (_mark3D != null)
            {
                _mark3D.transform.localPosition = new Vector3(boxPointToLine.BoxPoint.x, boxPointToLine.BoxPoint.z, gObj.transform.localPosition.z);
                // Both ends sit at houseHeight / 100.
                Vector3 P = new Vector3(boxPointToLine.BoxPoint.x, (float)ShareMethods.currentProgramData.houseHeight, boxPointToLine.BoxPoint.z) / 100;
                Vector3 L = new Vector3(boxPointToLine.LinePoint.x, (float)ShareMethods.currentProgramData.houseHeight, boxPointToLine.LinePoint.z) / 100;
                float distance = Vector3.Distance(P, L);
                if (distance < 0.01)
                {
                    _mark3D.SetActive(false);
                }
                else
                {
                    Vector3 centerPointLeft = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(P, L);
                    float distanceLeft = Mathf.Abs(Vector3.Distance(P, L));
                    _mark3D.SetActive(true);
                    // The line takes its height from the beam's own y, not from houseHeight, and
                    // is scaled thin (0.05) in y.
                    _mark3D.transform.localPosition = new Vector3(centerPointLeft.x, gObj.transform.localPosition.y, centerPointLeft.z);
                    _mark3D.transform.localScale = new Vector3(distanceLeft * ShareMethods.exceptNum / default3DMarkLineSize, 0.05f, 1);
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine((Vector2)P, (Vector2)L);
                    _mark3D.transform.localRotation = Quaternion.Euler(new Vector3(0, angle + 180, 0));
                    LineJoint lineA = new LineJoint(P, L, true);
                    DrawWallSizeInfo.wallSizeLines.Add(lineA);

                }

            }
        }

    }
    /// <summary>
    /// 获取SDK线段最大及最小的顶点
    /// </summary>
    /// <param name="gObj"></param>
    /// <returns></returns>
    private List<BoxPoint> getCurMoveFloorMarkBoxPoints(GameObject gObj)
    {
        // Returns the midpoints of the four sides of the BoxSize collider, in Up, Down, Left,
        // Right order. Plan y becomes model z.
        List<BoxPoint> boxPointList = new List<BoxPoint>();

        GameObject getBoxObj = ShareMethods.GetSubGameObjectBySubName(gObj, "BoxSize");
        Vector3 getBoxPoint = getBoxObj.GetComponent<BoxCollider>().bounds.min;
        Vector3 getBoxPoint1 = getBoxObj.GetComponent<BoxCollider>().bounds.max;
        // The world bounds are converted into plan space to get the box's x and y extent, whatever
        // the parent's scale.
        Vector3 A = accurateDraw2DParent.transform.InverseTransformPoint(getBoxPoint);
        Vector3 B = accurateDraw2DParent.transform.InverseTransformPoint(getBoxPoint1);
        float AB_X = Mathf.Abs(A.x - B.x);
        float AB_Z = Mathf.Abs(A.y - B.y);
        Vector3 offset = new Vector3(AB_X, 0, AB_Z);//计算XZ的缩放尺寸，用在四边点寻找的计算吧

        // A widget at (100, 50) with a 40×20 box gives Up (100, 0, 60), Down (100, 0, 40), Left
        // (80, 0, 50) and Right (120, 0, 50).
        Vector3 mobanCenter = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y);
        Vector3 boxTop = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y + offset.z / 2);
        Vector3 boxBottom = mobanCenter + new Vector3(0, 0, -offset.z / 2);
        Vector3 boxLeft = mobanCenter + new Vector3(-offset.x / 2, 0, 0);
        Vector3 boxRight = mobanCenter + new Vector3(offset.x / 2, 0, 0);

        BoxPoint topBoxPoint = new BoxPoint
        {
            Point = boxTop,
            PositionType = DirectionType.Up
        };
        boxPointList.Add(topBoxPoint);

        BoxPoint bottomBoxPoint = new BoxPoint
        {
            Point = boxBottom,
            PositionType = DirectionType.Donw
        };
        boxPointList.Add(bottomBoxPoint);

        BoxPoint leftBoxPoint = new BoxPoint
        {
            Point = boxLeft,
            PositionType = DirectionType.Left
        };
        boxPointList.Add(leftBoxPoint);

        BoxPoint rightBoxPoint = new BoxPoint
        {
            Point = boxRight,
            PositionType = DirectionType.Right
        };
        boxPointList.Add(rightBoxPoint);
        return boxPointList;
    }

    /// <summary>
    /// 获取SDK线段最大及最小的顶点
    /// </summary>
    /// <param name="gObj"></param>
    /// <returns></returns>
    private List<BoxPoint> getCurMoveBeamBoxPoints(GameObject gObj)
    {
        List<BoxPoint> boxPointList = new List<BoxPoint>();

        // Beam bounds are in 3D space, so they are multiplied by exceptNum to reach model units.
        // Bounds x and z give the extent.
        Vector3 getBoxPoint = gObj.GetComponentInChildren<BoxCollider>().bounds.min*ShareMethods.exceptNum;
        Vector3 getBoxPoint1 = gObj.GetComponentInChildren<BoxCollider>().bounds.max*ShareMethods.exceptNum;

        Vector3 A = new Vector3(getBoxPoint.x,getBoxPoint.z,0);
        Vector3 B = new Vector3(getBoxPoint1.x, getBoxPoint1.z, 0);
        float AB_X = Mathf.Abs(A.x - B.x);
        float AB_Z = Mathf.Abs(A.y - B.y);
        Vector3 offset = new Vector3(AB_X, 0, AB_Z);//计算XZ的缩放尺寸，用在四边点寻找的计算吧

        // The centre is the beam's local x and z multiplied by exceptNum. The side points follow
        // the same layout and order as for floor marks.
        Vector3 mobanCenter = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z * ShareMethods.exceptNum);
        Vector3 boxTop = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z * ShareMethods.exceptNum + offset.z / 2);
        Vector3 boxBottom = mobanCenter + new Vector3(0, 0, -offset.z / 2);
        Vector3 boxLeft = mobanCenter + new Vector3(-offset.x / 2, 0, 0);
        Vector3 boxRight = mobanCenter + new Vector3(offset.x / 2, 0, 0);

        BoxPoint topBoxPoint = new BoxPoint
        {
            Point = boxTop,
            PositionType = DirectionType.Up
        };
        boxPointList.Add(topBoxPoint);

        BoxPoint bottomBoxPoint = new BoxPoint
        {
            Point = boxBottom,
            PositionType = DirectionType.Donw
        };
        boxPointList.Add(bottomBoxPoint);

        BoxPoint leftBoxPoint = new BoxPoint
        {
            Point = boxLeft,
            PositionType = DirectionType.Left
        };
        boxPointList.Add(leftBoxPoint);

        BoxPoint rightBoxPoint = new BoxPoint
        {
            Point = boxRight,
            PositionType = DirectionType.Right
        };
        boxPointList.Add(rightBoxPoint);
        return boxPointList;
    }
    /// <summary>
    /// 修改地面标识的属性
    /// </summary>
    /// <param name="length">宽度.</param>
    /// <param name="width">深度.</param>
    /// <param name="height">高度(只有3D标识).</param>
    public void updateRoomFloorMark(int length, int width, int height)
    {
        // Sends the new size to the engine. The scene changes only if the tapped object exists and
        // the update succeeds.
        Specification3 spec = new Specification3
        {
            Length = length,
            Width = width,
            Height = height
        };
        if (curTapObj != null)
        {
            ManagerRoomFloorMarkResult actionResult = drawingEnginee.UpdateRoomFloorMark(curfloorMark, spec);
            if (!actionResult.IsSuccess)
            {
                Debug.Log("updateRoomFloorMark=" + actionResult.ErrorMessage);
            }
            else
            {
                // In 3D the tapped object is the 3D mark: its scale becomes spec / default size,
                // and then the matching 2D widget, found by GUID, is resized too.
                if(ShareMethods.is3D)
                {
                    //缩放
                    float xScale = (float)((Specification2)curfloorMark.Specification).Length / (float)floorMarkDefaultLength;
                    float yScale = (float)curfloorMark.Specification.Height / (float)floorMarkDefaultHeight;
                    float zScale = (float)((Specification2)curfloorMark.Specification).Width / (float)floorMarkDefaultWidth;
                    curTapObj.transform.localScale = new Vector3(xScale, yScale, zScale);
                    GameObject _3DWallMark = ShareMethods.GetSubGameObjectBySubName(curTapObj, "FloorMakr_3DPrefab");
                    GameObject _2DFloorMark = null;
                    string mgaiaFloorMarkGUID = _3DWallMark.GetComponent<FloorMarkData>().myRoomFloorMark.GUID;
                    _2DFloorMark = GameObject.Find(mgaiaFloorMarkGUID);
                    if (_2DFloorMark != null)
                    {
                        _2DFloorMark.GetComponent<BoxCollider>().size = new Vector3(((Specification2)curfloorMark.Specification).Length, ((Specification2)curfloorMark.Specification).Width);
                        UISprite uiSprite = _2DFloorMark.GetComponent<UISprite>();
                        UIWidget _2DFloor = uiSprite.GetComponent<UIWidget>();
                        _2DFloor.width = ((Specification2)curfloorMark.Specification).Length;
                        _2DFloor.height = ((Specification2)curfloorMark.Specification).Width;

                        int tempLength = ((Specification2)curfloorMark.Specification).Length;
                        int tempWidth = ((Specification2)curfloorMark.Specification).Width;
                        // The tap collider is kept at least 40 on each side, while the BoxSize
                        // child keeps the exact size used for the dimension lines.
                        if (tempLength < 40)
                            tempLength = 40;
                        if (tempWidth < 40)
                            tempWidth = 40;
                        _2DFloorMark.GetComponent<BoxCollider>().size = new Vector3(tempLength,tempWidth, 5);
                        GameObject _2DFloorMarkBoxObj = ShareMethods.GetSubGameObjectBySubName(_2DFloorMark, "BoxSize");
                        _2DFloorMarkBoxObj.GetComponent<BoxCollider>().size = new Vector3(((Specification2)curfloorMark.Specification).Length, ((Specification2)curfloorMark.Specification).Width, 0);
                        // The dragged field is set only for this call because
                        // displayCurFloorMarkRelatedWall prefers it over curTapObj, which here is
                        // the 3D object.
                        cur2DDragObj = _2DFloorMark;//单纯设置一下可以,不会发生实际拖拽,用于更新地面Mark的连接线.
                        displayCurFloorMarkRelatedWall();
                        cur2DDragObj = null;

                    }
                    //刷新连接线的状态:
                    my3DfloorMarkWallDisplay();
                    // The 3D lines are then redrawn from the resized 3D object.
                    disolayCur3DFloorMarkRelatedFloor(curTapObj);
                }
                else
                {
                    // In 2D the tapped object is the widget itself, so only its sprite and
                    // colliders change.
                    curTapObj.GetComponent<BoxCollider>().size = new Vector3(((Specification2)curfloorMark.Specification).Length, ((Specification2)curfloorMark.Specification).Width);
                    UISprite uiSprite = curTapObj.GetComponent<UISprite>();
                    UIWidget _2DFloor = uiSprite.GetComponent<UIWidget>();
                    _2DFloor.width = ((Specification2)curfloorMark.Specification).Length;
                    _2DFloor.height = ((Specification2)curfloorMark.Specification).Width;

                    int tempLength = ((Specification2)curfloorMark.Specification).Length;
                    int tempWidth = ((Specification2)curfloorMark.Specification).Width;
                    if (tempLength < 40)
                        tempLength = 40;
                    if (tempWidth < 40)
                        tempWidth = 40;
                    curTapObj.GetComponent<BoxCollider>().size = new Vector3(tempLength, tempWidth, 5);
                    GameObject _2DFloorMarkBoxObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "BoxSize");
                    _2DFloorMarkBoxObj.GetComponent<BoxCollider>().size = new Vector3(((Specification2)curfloorMark.Specification).Length, ((Specification2)curfloorMark.Specification).Width, 0);
                    displayCurFloorMarkRelatedWall();
                }
            }
        }
    }
    /// <summary>
    /// 删除floorMark.
    /// </summary>
    public void deleteRoomFloorMark()
    {
        GameObject _3DGobj = null, _2DGobj = null;
        // Both views are resolved before deleting. In 3D the tapped object is the 3D mark and the
        // 2D widget is found by GUID; in 2D it is the other way round, using the name GUID +
        // "_3DFloorMark".
        if (ShareMethods.is3D)
        {
            _3DGobj = curTapObj;
            _2DGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, curfloorMark.GUID);
        }
        else
        {
            _3DGobj = GameObject.Find(curfloorMark.GUID + "_3DFloorMark");
            _2DGobj = curTapObj;
            
        }
        // Nothing is destroyed unless the engine delete succeeds.
        ManagerRoomFloorMarkResult actionResult = drawingEnginee.DeleteRoomFloorMark(curfloorMark);
        if (!actionResult.IsSuccess)
        {
            Debug.Log("deleteRoomFloorMark=" + actionResult.ErrorMessage);
            return;
        }
        //delete GGobj
        if (_2DGobj != null)
        {
            Destroy(_2DGobj);
            RemoveHasRender(curfloorMark.GUID);
        }
        if (_3DGobj != null)
        {
            Destroy(_3DGobj);
            RemoveHasRender3D(curfloorMark.GUID);
        }
        
        // The dimension lines of both views are reset, and then the selection is cleared.
        my3DfloorMarkWallDisplay();
        my2DfloorMarkWallDisplay();

        curTapObj = null;
        cur2DDragObj = null;
        curfloorMark = null;
    }

    /// <summary>
    /// 删除当前点击的批注
    /// </summary>
    public void deleteRoomComment()
    {
        Comment _curComment = null;
        // The comment comes from DrawRoomScript's tapped object, which must exist and carry
        // CommentData.
        if (DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment != null)
        {
            _curComment = DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment;
        }
        if (_curComment != null)
        {
            ManagerCommentResult result = drawingEnginee.DeleteComment(_curComment);
            if (!result.IsSuccess)
            {
                return;
            }
            RemoveHasRender3D(_curComment.GUID);
            //delete GGobj
            GameObject curCommentBox = GameObject.Find(_curComment.GUID + "_2DInput");
            GameObject curCommentAnchors = GameObject.Find(_curComment.GUID + "_2DAnchor");
            GameObject curCommentLine = GameObject.Find(_curComment.GUID + "_2DBiaoZhuLine");
            Destroy(curCommentBox);
            Destroy(curCommentAnchors);
            Destroy(curCommentLine);
        }

    }
    /// <summary>
    /// 修改梁3D属性
    /// </summary>
    /// <param name="length">Length.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    /// <param name="marginfloor">离地高度.</param>
    public void updateBeam3DSizeAndMarginFloor(int length, int width, int height, int marginfloor)
    {
        Specification3 spec = new Specification3
        {
            Length = length,
            Width = width,
            Height = height
        };

        if (curTapObj != null)
        {
            // The engine receives y = marginfloor + height. For a margin of 240 and a height of
            // 30, that is 270.
            Vector3 vec = new Vector3(curBeam.Position.x, marginfloor+height, curBeam.Position.z);
            ManagerBeamResult actionResult = drawingEnginee.UpdateBeam(curBeam, spec,vec);
            if (!actionResult.IsSuccess)
            {
                Debug.Log("updateWallMark3DSize=" + actionResult.ErrorMessage);
            }
            else
            {
                // Beams scale against the floor mark base sizes, and after success their position
                // is read back from the model.
                float xScale = (float)length / (float)floorMarkDefaultLength;
                float yScale = (float)height / (float)floorMarkDefaultHeight;
                float zScale = (float)width / (float)floorMarkDefaultWidth;
                curTapObj.transform.localScale = new Vector3(xScale, yScale, zScale);
                curTapObj.transform.localPosition = curBeam.Position / ShareMethods.exceptNum;
            }
        }

    }
    
    /// <summary>
    /// 修改墙饰3D属性
    /// </summary>
    /// <param name="length">Length.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    /// <param name="marginfloor">离地高度.</param>
    public void updateWallMark3DSizeAndMarginFloor(int length, int width, int height,int marginfloor)
    {
        Specification3 spec = new Specification3
        {
            Length = length,
            Width = width,
            Height = height
        };

        if (curTapObj != null)
        {
            // The engine receives y = marginfloor + height / 2, using integer division. A margin
            // of 100 and a height of 31 give 115.
            Vector3 vec = new Vector3(curWallMark.Position.x,marginfloor + height/2, curWallMark.Position.z);
            ManagerWallMarkResult actionResult = drawingEnginee.UpdateWallMark(curWallMark, spec, vec);
            if (!actionResult.IsSuccess)
            {
                Debug.Log("updateWallMark3DSize=" + actionResult.ErrorMessage);
            }
            else
            {
                // On success the scale and position come from the new spec and model position, and
                // the dimension lines are redrawn.
                float xScale = (float)length / (float)wallMarkDefaultLength;
                float yScale = (float)height / (float)wallMarkDefaultHeight;
                float zScale = (float)width / (float)wallMarkDefaultWidth;
                curTapObj.transform.localScale = new Vector3(xScale, yScale, zScale);
                curTapObj.transform.localPosition = curWallMark.Position / ShareMethods.exceptNum;
                my3DfloorMarkWallDisplay();
                displayCur3DWallMarkRelatedWall(curTapObj);

            }
        }

    }
    /// <summary>
    /// 删除墙饰
    /// </summary>
    public void deleteRoomWallMark3D()
    {
        // Does nothing when no wall mark is selected. After a successful delete it clears both
        // this class's selection and DrawRoomScript's tapped object.
        if(curWallMark != null)
        {
            ManagerWallMarkResult actionResult = drawingEnginee.DeleteWallMark(curWallMark);
            if (!actionResult.IsSuccess)
            {
                Debug.Log("deleteWallFloorMark actionResult.ErrorMessage =" + actionResult.ErrorMessage);
                return;
            }
            RemoveHasRender3D(curWallMark.GUID);
            Destroy(curTapObj);
            curTapObj = null;
            cur3DDragMarkObj = null;
            my3DfloorMarkWallDisplay();
            curWallMark = null;
            DrawRoomScript.drawRoomScript.ontapGObj = null;
        }      
    }

    public void deleteBeam3D()
    {
        // Does nothing when no beam is selected. It clears the same selection state as
        // deleteRoomWallMark3D after a successful delete.
        if (curBeam != null)
        {
            ManagerBeamResult actionResult = drawingEnginee.DeleteBeam(curBeam);
            if (!actionResult.IsSuccess)
            {
                Debug.Log("deleteWallFloorMark actionResult.ErrorMessage =" + actionResult.ErrorMessage);
                return;
            }
            RemoveHasRender3D(current.curBeam.GUID);
            Destroy(curTapObj);
            curTapObj = null;
            cur3DDragMarkObj = null;
            my3DfloorMarkWallDisplay();
            curBeam = null;
            DrawRoomScript.drawRoomScript.ontapGObj = null;
        }
    }

    /// <summary>
    /// 在SuggestionClosingPoints图片关闭时创建墙线
    /// </summary>
    /// <param name="sV2">S v2.开始点</param>
    /// <param name="eV2">E v2.结束点</param>
    private void createClosingWall(Vector2 sV2, Vector2 eV2)
    {
        // A preview line built like a wall: it is gray at alpha 0.2, has no label text, and is not
        // put into the render list. Only closingGObjs tracks it.
        GameObject lineObj = NGUITools.AddChild(accurateDraw2DParent, LinePrefab);
        lineObj.transform.localPosition = new Vector3(sV2.x, sV2.y, 0);
        float distance = Vector2.Distance(sV2, eV2);

        lineObj.GetComponent<UITexture>().color = new Color(0.60784316f,0.60784316f,0.60784316f, 0.2f);
		(lineObj.GetComponent<UITexture>().GetComponent<UIWidget>()).width = (int)distance;
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sV2, eV2);
        lineObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
        GameObject Sprite_B = lineObj.transform.GetChild(0).gameObject;
        (Sprite_B.GetComponent<UISprite> ().GetComponentInChildren<UIWidget>()).width = (int)distance;
        UILabel label = Sprite_B.GetComponentInChildren<UILabel>();

        int testIntt = (int)(distance * ShareMethods.furnitureScale);
        label.text = null;

        label.transform.localPosition = new Vector3(distance / 2, 25, 0);

        closingGObjs.Add(lineObj);
    }

    /// <summary>
    /// 销毁捕捉到的绿色点、虚线和文本
    /// </summary>
    public void clearBiHeGObj()
    {
        // Hides both marker sets and destroys every preview line.
        biHeBtn.SetActive(false);
        biHePoint1.SetActive(false);
        biHePoint2.SetActive(false);
        biHeBtn1.SetActive(false);
        biHePoint11.SetActive(false);
        biHePoint22.SetActive(false);
        for (int i = closingGObjs.Count-1; i >= 0; i--)
        {
            Destroy(closingGObjs[i]);
        }
    }

    /// <summary>
    /// 创建房间的2D地板
    /// </summary>
    /// <param name="room">Room.</param>
    public void createRoom2DFloor(GaiaRoom room)
    {
        // Fewer than three points cannot form a polygon, so no floor is built.
        if (room.GetPoints().Count < 3)
        {
            return;
        }
        //地板初始化
        GameObject floor = ShareMethods.GetFloorGObj(room.GUID);
        // A floor is created once per room, under DrawRoomScript.floors and named GUID +
        // "_myFloor". The TOC port gives it floorHuiSe, and when facsimileState is true it gets a
        // half-transparent shader.
        if (floor == null)
        {
            floor = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
            floor.name = room.GUID + "_myFloor";
            floor.transform.localScale = new Vector3(1, 1, 1);
            floor.tag = "Floor";
            floor.transform.localPosition = new Vector3(0, 0, 0);
            if (ShareMethods.currentProgramData.CurUsePort == (int)CompanyType.TOC)
            {
                floor.GetComponent<Renderer>().material = GlobalObject.floorHuiSe;
            }
            if (DrawRoomScript.drawRoomScript.facsimileState == false)
            {
                floor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            }
            else
            {
                floor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                floor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
            }

        }

        List<Vector2> P = new List<Vector2>();
        foreach (var point in room.GetPoints())
        {
            P.Add(new Vector2(point.X, point.Z));
        }
        MeshFilter meshFilter = (MeshFilter)floor.GetComponent(typeof(MeshFilter));
        Mesh mesh = meshFilter.mesh;
        int verticesLength = 0;
        foreach (var item in mesh.vertices)
        {
            foreach (var item2 in P)
            {
                if (Vector2.Distance(item2, new Vector2(item.x, item.y)) < 0.01f)
                {
                    verticesLength++;
                    break;
                }
            }
        }
        // Triangles are cleared before the vertices are replaced, because Unity rejects a vertex
        // array smaller than the indices still in use.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];
        Vector2[] vertices2 = new Vector2[P.Count];
        for (int i = 0; i < P.Count; i++)
        {
            Vector2 v = P[i];
            vertices2[i] = new Vector2(v.x, v.y);
        }

        // TriangulatePolygon returns indices into vertices2. The room's X/Z become mesh x/y at z
        // 0, since the plan lies in the x/y plane.
        int[] triangleInt = TriangleSubdivision.TriangulatePolygon(vertices2);
        Vector3[] vertices = new Vector3[vertices2.Length];
        for (int i = 0; i < vertices2.Length; i++)
        {
            Vector2 tV2 = vertices2[i];
            vertices[i] = new Vector3(tV2.x, tV2.y, 0);
        }

        mesh.vertices = vertices;
        mesh.triangles = triangleInt;

        Vector2[] vArray = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vArray[i] = new Vector2(vertices[i].x, vertices[i].y);
        }

        float MinVX = P[0].x;
        float MinVY = P[0].y;
        float MaxVX = P[0].x;
        float MaxVY = P[0].y;
        foreach (var point in P)
        {
            if (point.x < MinVX)
            {
                MinVX = point.x;
            }

            if (point.y > MinVY)
            {
                MinVY = point.y;
            }

            if (point.x > MaxVX)
            {
                MaxVX = point.x;
            }

            if (point.y < MaxVY)
            {
                MaxVY = point.y;
            }
        }

        Vector2 center = new Vector2((MinVX + MaxVX) / 2, (MaxVY + MinVY) / 2);
        UILabel AreaLabel = floor.transform.FindChild("AreaLabel")
                                 .GetComponent<UILabel>();
        AreaLabel.gameObject.transform.localPosition =
            new Vector3(center.x, center.y - 12);

        // Area label: the polygon area is divided by exceptNum twice, to turn square plan units
        // into square display units, and 0.01 is added. It is shown with two decimals and ㎡.
        float textScale = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(vArray) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        AreaLabel.text = textScale.ToString("0.00") + "㎡";

        UILabel NameLabel = floor.transform.FindChild("NameLabel")
                                 .GetComponent<UILabel>();
        NameLabel.gameObject.transform.localPosition =
            new Vector3(center.x, center.y + 12);

        //地面
        mesh.uv = vArray;
        if (floor.CompareTag("Celling"))
        {
            mesh.uv = ShareMethods.SetPolygonUV(vArray, (Texture2D)floor.GetComponent<Renderer>().material.mainTexture, vertices2);
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
        }
        else if (floor.CompareTag("Floor"))
        {
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            ShareMethods.Refresh2DFloorMesh(floor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);
        }

        {
            // Old MeshColliders are removed and a new one is added, so the collider takes the new
            // mesh.
            if (floor.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] meshColliders = floor.GetComponents<MeshCollider>();
                foreach (var meshCollider in meshColliders)
                {
                    Destroy(meshCollider);
                }
            }
            floor.AddComponent<MeshCollider>();
        }
    }

    public void createFloorMater(bool returnIsZhiNengBaiFang)
    {
        // When the flag is true, the intelligent-placement state is reset first.
        if (returnIsZhiNengBaiFang)
        {
            IntelligenceIsPut.current.returnIszhinengbaifang();
        }
        //生成地面
        GameObject floor = null;
        GaiaRoom _curRoom = current.getCurRoom();
        if (_curRoom != null)
        {
            floor = ShareMethods.GetFloorGObj(_curRoom.GUID);
        }
        if (floor != null)
        {
            // With RoomType 0 and RoomStyle 0, defWallMat is set here. Style 0 then enters the
            // next branch, but type 0 matches none of its cases, so defWallMat stays.
            if (ShareMethods.currentProgramData.RoomType == 0 && ShareMethods.currentProgramData.RoomStyle == 0)//ToC经典瓷砖
            {
                floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            }


            // Style and type pairs not listed here keep the floor's current material.
            if (ShareMethods.currentProgramData.RoomStyle == 0 || ShareMethods.currentProgramData.RoomStyle == 100)//仿古
            {
                if (ShareMethods.currentProgramData.RoomType == 101
                    || ShareMethods.currentProgramData.RoomType == 102
                    || ShareMethods.currentProgramData.RoomType == 110
                    || ShareMethods.currentProgramData.RoomType == 104
                    || ShareMethods.currentProgramData.RoomType == 100
                    || ShareMethods.currentProgramData.RoomType == 115
                    )
                {//客厅【米色】,卧室,餐厅,灰色,书房,其他          
                    floor.GetComponent<Renderer>().material = GlobalObject.floor52856;
                }
                else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120)
                {//厨房卫生间【米白土黄】
                    floor.GetComponent<Renderer>().material = GlobalObject.floor52838;
                }
            }
            else if (ShareMethods.currentProgramData.RoomStyle == 101 || ShareMethods.currentProgramData.RoomStyle == 102)//现代
            {
                if (ShareMethods.currentProgramData.RoomType == 101
                    || ShareMethods.currentProgramData.RoomType == 102
                    || ShareMethods.currentProgramData.RoomType == 110
                    || ShareMethods.currentProgramData.RoomType == 104
                    || ShareMethods.currentProgramData.RoomType == 100
                    || ShareMethods.currentProgramData.RoomType == 115
                    )
                {//客厅【灰色】,卧室,餐厅,灰色,书房,其他
                    floor.GetComponent<Renderer>().material = GlobalObject.floor52855;
                }
                else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120)
                {//厨房卫生间【米白土黄】
                    floor.GetComponent<Renderer>().material = GlobalObject.floor52838;
                }
            }



        }
    }
    /// <summary>
    /// 创建地面标记3D信息
    /// </summary>
    public void createFloorMark3DGobjByRoom(GaiaRoom _curRoom)
    {
        // With a room given, marks in other rooms lose their 3D objects. With null, every mark is
        // shown.
        List<RoomFloorMark> floorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        foreach (var floorMark in floorMarks)
        {
            bool isOnTap = true;
            if (_curRoom != null && floorMark.Room.GUID != _curRoom.GUID)
            {
                isOnTap = false;
            }
            Texture2D tex = null;
            switch (floorMark.RoomFloorMarkType)
            {
                case RoomFloorMarkType.Pillar:
                    tex = zhuzi3D;

                    break;
                case RoomFloorMarkType.Toilet:
                    tex = matongwei;
                    break;
                case RoomFloorMarkType.Drain:
                    tex = dilou;
                    break;
                case RoomFloorMarkType.UpWaterLevel:
                    tex = shangshuiwei;
                    break;
                case RoomFloorMarkType.LowWaterLevel:
                    tex = xiashuiwei;
                    break;
                default:
                    break;
            }
            if (isOnTap)
            {

                // Product floor marks are skipped, by the same test as in RenderAllRoom.
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(floorMark.GUID);
                if (roomProductDto != null && int.Parse(roomProductDto.productID) != 0)
                {
                    //不绘制
                    continue;
                }

                GameObject _3DWallMark = null;
                // An object is created only on the first pass. Later passes find it by name and
                // update its position, scale and texture.
                if (!GetHasRender3D(floorMark.GUID))
                {
                    SetHasRender3D(floorMark.GUID);
                    _3DWallMark = GameObject.Instantiate(my3DFloorMarkPrefab);
                    _3DWallMark.name = floorMark.GUID + "_3DFloorMark";
                }
                else
                {
                    _3DWallMark = GameObject.Find(floorMark.GUID + "_3DFloorMark");
                }

                // The position is model position / exceptNum, and the scale is spec / floor mark
                // base size.
                _3DWallMark.transform.localPosition = (floorMark.Position / ShareMethods.exceptNum);
                float xScale = (float)((Specification2)floorMark.Specification).Length / (float)floorMarkDefaultLength;
                float yScale = (float)floorMark.Specification.Height / (float)floorMarkDefaultHeight;
                float zScale = (float)((Specification2)floorMark.Specification).Width / (float)floorMarkDefaultWidth;
                _3DWallMark.transform.localScale = new Vector3(xScale, yScale, zScale);
                GameObject mesh = _3DWallMark.transform.FindChild("FloorMakr_3DPrefab").gameObject;
                mesh.AddComponent<FloorMarkData>().myRoomFloorMark = floorMark;
                mesh.GetComponent<Renderer>().material.mainTexture = tex;
                float xScale1 = xScale;
                float zScale1 = zScale;
                if (xScale1 < 0.4f)
                {
                    xScale1 = 0.6f;
                    mesh.GetComponent<BoxCollider>().size = new Vector3(xScale1, yScale, zScale1);
                }
                if (zScale1 < 0.4f)
                {
                    zScale1 = 0.6f;
                    mesh.GetComponent<BoxCollider>().size = new Vector3(xScale1, yScale, zScale1);
                }
                if (xScale1 > 0.4f || zScale1 > 0.4f)
                {
                    mesh.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                }
                GameObject my3Dsize = ShareMethods.GetSubGameObjectBySubName(mesh, "BoxSize");
                my3Dsize.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.001f, 0.2f);
            }
            else
            {
                if (GetHasRender3D(floorMark.GUID))
                {
                    RemoveHasRender3D(floorMark.GUID);
                    GameObject _3Dgobj = GameObject.Find(floorMark.GUID + "_3DFloorMark");
                    Destroy(_3Dgobj);
                }

            }
        }
    }

    public void addNewRoomByDoubleFace(GameObject point)
    {
        GameObject trueItem = point.transform.parent.parent.parent.gameObject;
    }

    /// <summary>
    /// 根据数据模型创建3DmarkGameobj
    /// </summary>
    /// <param name="_curRoom">指定的房间.如果不是null.那么就只创建指定房间的梁和墙饰</param>
    public void createWallMark3DGobjByRoom(GaiaRoom _curRoom, bool isGo3D)
    {
        // For a given room, this gathers the GUIDs of its walls' marks and of its beams. Items in
        // those sets, or all items when the room is null, get a 3D object if they have none yet.
        List<WallMark> wallMarks = drawingEnginee.Result.DataContext.GetWallMarks();
        List<Beam> beams = drawingEnginee.Result.DataContext.GetBeams();
        List<string> wallMarkGUIDs = new List<string>();
        List<string> beamGUIDs = new List<string>();
        if (_curRoom != null)
        {

            List<GaiaWall> walls = _curRoom.GetWalls();
            foreach (var item in walls)
            {
                List<WallMark> itemWallMarks = item.GetRoomWallMarks();
                if (itemWallMarks.Count > 0)
                {
                    foreach (var item2 in itemWallMarks)
                    {
                        wallMarkGUIDs.Add(item2.GUID);
                    }
                }
            }
            List<Beam> itemBeams = _curRoom.GetBeams();
            if (itemBeams.Count > 0)
            {
                foreach (var item in itemBeams)
                {
                    beamGUIDs.Add(item.GUID);
                }
            }
        }
        if (wallMarks != null && wallMarks.Count > 0)
        {
            foreach (var mark in wallMarks)
            {

                bool isOnTap = true;
                if (_curRoom != null && !wallMarkGUIDs.Contains(mark.GUID))
                {
                    isOnTap = false;
                }
                if (isOnTap)
                {
                    if (!GetHasRender3D(mark.GUID))
                    {
                        create3DWallMark(mark);
                    }

                }
                else
                {
                    if (isGo3D)
                    {
                        RemoveHasRender3D(mark.GUID);
                        GameObject _3Dgobj = GameObject.Find(mark.GUID + "_3DWallMark");
                        Destroy(_3Dgobj);
                    }
                }
            }
        }

        if (beams != null && beams.Count > 0)
        {
            foreach (var beam in beams)
            {

                bool isOnTap = true;
                if (_curRoom != null && !beamGUIDs.Contains(beam.GUID))
                {
                    isOnTap = false;
                }
                if (isOnTap)
                {
                    // Beams that belong to a product DTO are not drawn.
                    if (!GetHasRender3D(beam.GUID) && ShareMethods.GetRoomDtoDataByProduct(beam.GUID) == null)
                    {
                        create3DBeam(beam);
                    }

                }
                else
                {
                    if (isGo3D)
                    {
                        RemoveHasRender3D(beam.GUID);
                        GameObject _3Dgobj = GameObject.Find(beam.GUID + "_3DBeam");
                        Destroy(_3Dgobj);
                    }
                }
            }
        }
    }

    private void create3DBeam(Beam beam)
    {
        // Every beam uses the zhuzi3D texture and the floor mark base sizes. The first child gets
        // BeamData, which links it back to its model.
        Texture2D tex = zhuzi3D;
        SetHasRender3D(beam.GUID);
        GameObject _3Dmark = GameObject.Instantiate(my3DBeamPrefab);
        GameObject mesh = _3Dmark.transform.GetChild(0).gameObject;
        mesh.AddComponent<BeamData>().myBeam = beam;
        _3Dmark.name = beam.GUID + "_3DBeam";
        mesh.GetComponent<Renderer>().material.mainTexture = tex;
        _3Dmark.transform.localPosition = beam.Position / ShareMethods.exceptNum;
        _3Dmark.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        float xScale = (float)((Specification2)beam.Specification).Length / (float)floorMarkDefaultLength;
        float yScale = (float)beam.Specification.Height / (float)floorMarkDefaultHeight;
        float zScale = (float)((Specification2)beam.Specification).Width / (float)floorMarkDefaultWidth;
        _3Dmark.transform.localScale = new Vector3(xScale, yScale, zScale);
    }

    /// <summary>
    /// 创建3D的墙饰mesh
    /// </summary>
    /// <param name="wallMark">Wall mark.</param>
    private void create3DWallMark(WallMark wallMark)
    {
        Texture2D tex = null;
        // The texture follows the mark type. The child "3DWallMark" also gets WallMarkData, which
        // links it to its model.
        switch (wallMark.WallMarkType)
        {
            case WallMarkType.HangingStove:
                tex = bigualu;
                break;
            case WallMarkType.Switch:
                tex = kaiguan;
                break;
            case WallMarkType.AirConditionVent:
                tex = kongtiaokong;
                break;
            case WallMarkType.Radiator:
                tex = nuanqipian;
                break;
            case WallMarkType.ForceElectricityBox:
                tex = qiangdianxiang;
                break;
            case WallMarkType.NaturalGasMeter:
                tex = ranqibiao;
                break;
            case WallMarkType.WeekElectricityBox:
                tex = ruodianxiang;
                break;
            case WallMarkType.ThreeHoles:
                tex = sankong;
                break;
            case WallMarkType.WaterMeter:
                tex = shuibiao;
                break;
            case WallMarkType.NetWorkSocket:
                tex = wangkou;
                break;
            case WallMarkType.FineHoles:
                tex = wukong;
                break;
            case WallMarkType.CableTV:
                tex = youxian;
                break;
            default:
                break;
        }
        SetHasRender3D(wallMark.GUID);
        GameObject _3DWallMark = GameObject.Instantiate(my3DWallMarkPrefab);
        GameObject mesh = _3DWallMark.transform.FindChild("3DWallMark").gameObject;
        mesh.AddComponent<WallMarkData>().myWallMark = wallMark;
        _3DWallMark.name = wallMark.GUID + "_3DWallMark";
        GameObject _3DmarkScale = _3DWallMark.transform.FindChild("3DWallMark").gameObject;
        _3DmarkScale.GetComponent<Renderer>().material.mainTexture = tex;
        // The position is model position / exceptNum, and the mark is turned about y by the
        // negative of its wall's plan angle.
        _3DWallMark.transform.localPosition = wallMark.Position / ShareMethods.exceptNum;

        Vector2 APosition = new Vector2(wallMark.Wall.StartingPoint.ToVector3().x, wallMark.Wall.StartingPoint.ToVector3().z);
        Vector2 BPosition = new Vector2(wallMark.Wall.EndingPoint.ToVector3().x, wallMark.Wall.EndingPoint.ToVector3().z);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
        _3DWallMark.transform.localRotation = Quaternion.Euler(new Vector3(0, -angle, 0));

        // The scale is spec / wall mark base size. Length 40, Height 20 and Width 2 give (2, 1,
        // 1).
        float xScale = (float)((Specification2)wallMark.Specification).Length / (float)wallMarkDefaultLength;
        float yScale = (float)wallMark.Specification.Height / (float)wallMarkDefaultHeight;
        float zScale = (float)((Specification2)wallMark.Specification).Width / (float)wallMarkDefaultWidth;
        float xScale1 = 0.2f;
        float zScale1 = 0.2f;
        if (xScale < 0.6f)
        {
            xScale1 = 0.6f;
        }
        if (yScale < 0.6f)
        {
            zScale1 = 0.6f;
        }
        _3DWallMark.transform.localScale = new Vector3(xScale, yScale, zScale);
        GameObject my3DSize = ShareMethods.GetSubGameObjectBySubName(_3DWallMark, "3DWallMark");
        my3DSize.GetComponent<BoxCollider>().size = new Vector3(xScale1, 0.2f, zScale1);
        GameObject my3Dsize = ShareMethods.GetSubGameObjectBySubName(my3DSize, "BoxSize");
        my3Dsize.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.2f);

    }
    /// <summary>
    /// 根据数据模型创建DoubleFaceAttachmentGameobj
    /// </summary>
    /// <param name="_curRoom"></param>
    public void createDoubleFaceAttachment3DGobjByRoom(GaiaRoom _curRoom)
    {
        // An attachment belongs to the room when its face wall or its back wall is one of the
        // room's walls. With a null room, every attachment counts.
        List<GaiaWall> walls = new List<GaiaWall>();
        if( _curRoom !=null)
        {
             walls = _curRoom.GetWalls();
        }
        List<DoubleFaceAttachment> doubleFaceAttachments = current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
        {
            foreach (var item in doubleFaceAttachments)
            {
                bool isOnTap = false;
                if(_curRoom != null)
                {
                    if (item.AttachedWallFaceGUID != null)
                    {
                        GaiaWall WallA = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(item.AttachedWallFaceGUID);
                        if (walls.Contains(WallA))
                        {
                            isOnTap = true;
                        }
                    }

                    if (item.AttachedWallBackGUID != null)
                    {
                        GaiaWall WallB = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(item.AttachedWallBackGUID);
                        if (walls.Contains(WallB))
                        {
                            isOnTap = true;
                        }
                    }
                }
                else if(_curRoom == null)
                {
                    isOnTap = true;
                }
                if (isOnTap)
                {
                    if (!GetHasRender3D(item.GUID))
                    {
                        SetHasRender3D(item.GUID);
                        create3DDoubleFaceAttachment(item);
                    }
                    
                }
                else
                {
                    // Attachments outside the room are forgotten in the 3D list and destroyed by
                    // the name GUID + "_3D".
                    RemoveHasRender3D(item.GUID);
                    GameObject _3Dgobj = GameObject.Find(item.GUID + "_3D");
                    Destroy(_3Dgobj);
                }
            }
        }

    }
    public void create3DDoubleFaceAttachment(DoubleFaceAttachment attachment)
    {
        GameObject _3DAttachment = null;
        // A null attachment returns at once.
        if (attachment == null)
        {
            return;
        }
        if (attachment.Type == AttachmentType.Door)
        {
            _3DAttachment = GameObject.Instantiate(my3DDoorPrefab);
        }
        else if (attachment.Type == AttachmentType.Window)
        {
            _3DAttachment = GameObject.Instantiate(my3DWindowPrefab);
        }
        else if (attachment.Type == AttachmentType.Pass)
        {
            _3DAttachment = GameObject.Instantiate(my3DPassPrefab);
        }
        _3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));  
        _3DAttachment.transform.localScale = new Vector3(1, 1, 1);
        
        // HeightFromGround must hold a value. Divided by exceptNum, it becomes the object's y.
        float height = (float)attachment.HeightFromGround.Value / ShareMethods.exceptNum;
        // When both walls are set, the face wall and OffsetOfFaceWallLineStartingPoint win.
        // Windows scale against the window base sizes, and doors and passes against the door base
        // sizes.
        if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 0)
        {
            GaiaWall wallA = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
            Vector2 APosition = new Vector2(wallA.StartingPoint.ToVector3().x, wallA.StartingPoint.ToVector3().z);
            Vector2 BPosition = new Vector2(wallA.EndingPoint.ToVector3().x, wallA.EndingPoint.ToVector3().z);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
            Vector3 pointPosition = Vector3.MoveTowards(wallA.StartingPoint.ToVector3(), wallA.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);
            if (attachment.Type == AttachmentType.Window)
            {
                float xWindowScale = (float)((Specification2)attachment.Specification).Length / (float)my3DwinLength;
                float yWindowScale = (float)attachment.Specification.Height / (float)my3DwinHeight;
                float zWindowScale = (float)((Specification2)attachment.Specification).Width / (float)my3DwinWidth;
                _3DAttachment.transform.localScale = new Vector3(xWindowScale, yWindowScale, zWindowScale);
            }
            else
            {
                float xDoorScale = (float)((Specification2)attachment.Specification).Length / (float)my3DDoorLength;
                float yDoorScale = (float)attachment.Specification.Height / (float)my3DDoorHeight;
                float zDoorScale = (float)((Specification2)attachment.Specification).Width / (float)my3DDoorWidth;
                _3DAttachment.transform.localScale = new Vector3(xDoorScale, yDoorScale, zDoorScale);
            }

            // The object is placed at the offset point, turned to the wall, and then moved half
            // its Width back along its own −z axis.
            float depth = (float)((Specification2)attachment.Specification).Width / ShareMethods.exceptNum;
            _3DAttachment.name = attachment.GUID + "_3D";
            _3DAttachment.transform.localPosition = new Vector3(pointPosition.x / ShareMethods.exceptNum, height, pointPosition.z / ShareMethods.exceptNum);
            _3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0, -angle, 0));
            _3DAttachment.transform.Translate(Vector3.back * depth/2);
            // The 3D wall object becomes the parent, with the face wall tried first and then the
            // back wall. If neither exists, the object stays at the root.
            GameObject _3dWallA = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
            if(_3dWallA == null)
            {
                _3dWallA = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
            }
            if(_3dWallA!= null)
            {
                _3DAttachment.transform.parent = _3dWallA.transform;
            }
        }
        else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 0)
        {
            GaiaWall wallB = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
            Vector2 APosition = new Vector2(wallB.StartingPoint.ToVector3().x, wallB.StartingPoint.ToVector3().z);
            Vector2 BPosition = new Vector2(wallB.EndingPoint.ToVector3().x, wallB.EndingPoint.ToVector3().z);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
            Vector3 pointPosition = Vector3.MoveTowards(wallB.StartingPoint.ToVector3(), wallB.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);
            if (attachment.Type == AttachmentType.Window)
            {
                float xWindowScale = (float)((Specification2)attachment.Specification).Length / (float)my3DwinLength;
                float yWindowScale = (float)attachment.Specification.Height / (float)my3DwinHeight;
                float zWindowScale = (float)((Specification2)attachment.Specification).Width / (float)my3DwinWidth;
                _3DAttachment.transform.localScale = new Vector3(xWindowScale, yWindowScale, zWindowScale);
            }
            else
            {
                float xDoorScale = (float)((Specification2)attachment.Specification).Length / (float)my3DDoorLength;
                float yDoorScale = (float)attachment.Specification.Height / (float)my3DDoorHeight;
                float zDoorScale = (float)((Specification2)attachment.Specification).Width / (float)my3DDoorWidth;
                _3DAttachment.transform.localScale = new Vector3(xDoorScale, yDoorScale, zDoorScale);
            }

            float depth = (float)((Specification2)attachment.Specification).Width / ShareMethods.exceptNum;
            _3DAttachment.name = attachment.GUID + "_3D";
            _3DAttachment.transform.localPosition = new Vector3(pointPosition.x / ShareMethods.exceptNum, height, pointPosition.z / ShareMethods.exceptNum);
            _3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0, -angle, 0));
            _3DAttachment.transform.Translate(Vector3.back * depth/2);
            GameObject _3dWallA = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
            if(_3dWallA == null)
            {
                _3dWallA = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
            }
            if(_3dWallA != null)
            {
                _3DAttachment.transform.parent = _3dWallA.transform;
            }
        }

        // Every attachment prefab must have a child named Furniture_XNT. It gets a MeshCollider
        // and is then deactivated.
        GameObject _3DAttachment2 = _3DAttachment.transform.Find("Furniture_XNT").gameObject;
        _3DAttachment2.AddComponent<MeshCollider>();
        _3DAttachment2.SetActive(false);
    }

    public void deleteDoubleFaceAttachment()
    {
        // Doors and passes that already have a face wall cannot be deleted, but windows can. A
        // refusal hides the door lines and alerts the user.
        if (current.curDoubleFaceAttachment.AttachedWallFaceGUID != null)
        {
            if (current.curDoubleFaceAttachment.Type == AttachmentType.Door || current.curDoubleFaceAttachment.Type == AttachmentType.Pass)
            {
                CSencesController.Instance.fnAlertMessage("已经有房间,不能删除.");
                SetDoorMarkingLineDisplay();
                return;
            }
        }

        ManagerDoubleFaceAttachment actionResult = drawingEnginee.DeleteDoubleFaceAttachment(curDoubleFaceAttachment);
        if (!actionResult.IsSuccess)
        {
            Debug.Log("deleteRoomFloorMark=" + actionResult.ErrorMessage);
        }
        else
        {
            // After the engine delete succeeds, both views are destroyed and forgotten, and the
            // selection is cleared.
            GameObject _2Dmark = GameObject.Find(curDoubleFaceAttachment.GUID);
            Destroy(_2Dmark);
            RemoveHasRender(curDoubleFaceAttachment.GUID);

            GameObject _3Dmark = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
            Destroy(_3Dmark);
            RemoveHasRender3D(curDoubleFaceAttachment.GUID);

            curTapObj = null;
            cur2DDragObj = null;
            curDoubleFaceAttachment = null;
        }
        SetDoorMarkingLineDisplay();
    }

    public void CreateFloorMarkGobjByFloorMark(RoomFloorMark floorMark)
    {
        // A new widget is always added, even if one exists. The render passes test GetHasRender
        // before calling.
        if (!GetHasRender(floorMark.GUID))
        {
            SetHasRender(floorMark.GUID);
        }
        GameObject mark_floor = NGUITools.AddChild(accurateDraw2DParent, FloorMark_2DPrefab);
        mark_floor.GetComponent<FloorMarkData>().myRoomFloorMark = floorMark;
        mark_floor.transform.localPosition = new Vector3(floorMark.Position.x, floorMark.Position.z, 0);
        mark_floor.name = floorMark.GUID;
        // The sprite name follows the mark type, and Pillar's name is the default.
        string type = "柱子";
        switch (floorMark.RoomFloorMarkType)
        {
            case RoomFloorMarkType.Pillar:
                type = "柱子";
                break;
            case RoomFloorMarkType.Toilet:
                type = "马桶位";
                break;
            case RoomFloorMarkType.Drain:
                type = "地漏";
                break;
            case RoomFloorMarkType.UpWaterLevel:
                type = "上水位";
                break;
            case RoomFloorMarkType.LowWaterLevel:
                type = "下水位";
                break;
            default:
                break;
        }
        mark_floor.GetComponent<UISprite>().spriteName = type;
		mark_floor.GetComponent<UISprite> ().GetComponent<UIWidget> ().width = ((Specification2)floorMark.Specification).Length;
		mark_floor.GetComponent<UISprite> ().GetComponent<UIWidget> ().height = ((Specification2)floorMark.Specification).Width;

        int tempLength = ((Specification2)floorMark.Specification).Length;
        int tempWidth = ((Specification2)floorMark.Specification).Width;
        // The tap collider is at least 40 on each side, while the BoxSize child keeps the exact
        // Length × Width.
        if (tempLength < 40)
            tempLength = 40;
        if (tempWidth < 40)
            tempWidth = 40;
        mark_floor.GetComponent<BoxCollider>().size = new Vector3(tempLength, tempWidth, 5);
        GameObject mark_floorBoxObj = ShareMethods.GetSubGameObjectBySubName(mark_floor, "BoxSize");
        mark_floorBoxObj.GetComponent<BoxCollider>().size = new Vector3(((Specification2)floorMark.Specification).Length, ((Specification2)floorMark.Specification).Width, 0);
    }

    /// <summary>
    /// 生成2D批注
    /// </summary>
    /// <param name="affactedComment"></param>
    public void create2DComment(Comment affactedComment)
    {
        // Marks the model as rendered. The label sits 100 right of and 100 above ContentPosition,
        // the anchor sits at AnchorPosition, and the line runs from the anchor to the label.
        affactedComment.HasRender = true;
        //堆下边label.
        GameObject curCommentBox = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLabelPrefab);
        curCommentBox.name = affactedComment.GUID + "_2DInput";
        curCommentBox.transform.localPosition = new Vector3(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
        curCommentBox.GetComponent<UILabel>().text = affactedComment.Content;
        curCommentBox.GetComponent<CommentData>().myComment = affactedComment;
        // The collider is 200 wide and takes the label's current height.
        curCommentBox.GetComponent<BoxCollider>().size = new Vector3(200, curCommentBox.GetComponent<UILabel>().GetComponent<UIWidget>().height);
        //创建anchor标记
        GameObject curCommentAnchors = NGUITools.AddChild(accurateDraw2DParent, BeiZhuAnchorPrefab);
        curCommentAnchors.name = affactedComment.GUID + "_2DAnchor";
        curCommentAnchors.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y, 0);
        curCommentAnchors.GetComponent<CommentData>().myComment = affactedComment;
        //创建批注线
        //反向链接label,并将位置设置到指定的位置.
        GameObject curCommentLine = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLinePrefab);
        curCommentLine.name = affactedComment.GUID + "_2DBiaoZhuLine";
        curCommentLine.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y, 0);
        Vector2 start = new Vector2(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y);
        // With the anchor at (0, 0) and content at (0, −100), the label lands at (100, 0) and the
        // line is 100 long.
        Vector2 end = new Vector2(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
        curCommentLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
        curCommentLine.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(start, end);
    }
    /// <summary>
    /// 创建标注label创建后刷新位置.
    /// </summary>
    /// <param name="contentPointion">内容坐标</param>
    /// <param name="anchorPointion">锚点坐标</param>
    public void refreshCurDragBeiZhuLine(Vector3 contentPointion, Vector3 anchorPointion)
    {
        // The line is found through curDragCommentData on AccurateDrawShareMathods, which must be
        // set. Only the x and z of the given points are used.
        GameObject curCommentLine = GameObject.Find(AccurateDrawShareMathods.current.curDragCommentData.GUID + "_2DBiaoZhuLine");
        curCommentLine.transform.localPosition = new Vector3(anchorPointion.x, anchorPointion.z);
        Vector2 start = new Vector2(anchorPointion.x, anchorPointion.z);
        Vector2 end = new Vector2(contentPointion.x, contentPointion.z);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
        curCommentLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
        curCommentLine.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(start, end);
    }
    /// <summary>
    /// 在墙壁上生成带标记的门窗.
    /// </summary>
    /// <param name="attachment">门或窗户的GaiaObject.</param>
    /// <param name="wall">所在的墙.</param>
    public void create2DDoubleFaceAttachments(DoubleFaceAttachment attachment, GaiaWall wall)
    {
        GameObject curAccurateDrawUI = null;
        // The prefab follows the attachment type, and the widget is named by GUID and linked to
        // its model.
        switch (attachment.Type)
        {
            case AttachmentType.Door:
                curAccurateDrawUI = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
                break;
            case AttachmentType.Window:
                curAccurateDrawUI = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinPrefab);
                break;
            case AttachmentType.Pass:
                curAccurateDrawUI = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawHolePrefab);
                break;
            default:
                break;
        }
        curAccurateDrawUI.name = attachment.GUID;
        curAccurateDrawUI.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment = attachment;
        float offset = 0;
        bool zhengfangxiang = true;//正方向
        // The offset comes from whichever side of the attachment the given wall is. If it is
        // neither, the offset is 0 and the forward direction is used.
        if (wall.GUID == attachment.AttachedWallBackGUID)
        {
            zhengfangxiang = false;
            offset = attachment.OffsetOfBackWallLineStartingPoint;
        }
        else if (wall.GUID == attachment.AttachedWallFaceGUID)
        {
            zhengfangxiang = true;
            offset = attachment.OffsetOfFaceWallLineStartingPoint;
        }
        Vector3 pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (float)offset);
        curAccurateDrawUI.transform.localPosition = new Vector3(pointPosition.x, pointPosition.z, -5);
        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float angel = 0;
        // Back-side placement measures the angle from end to start, so the widget faces the
        // opposite way.
        if (zhengfangxiang)
        {
            angel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
        }
        else
        {
            angel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BPosition, APosition);
        }
        curAccurateDrawUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angel));
        changeEntranceDoorSize(curAccurateDrawUI, ((Specification2)attachment.Specification).Length, ((Specification2)attachment.Specification).Width, attachment.Specification.Height);
        // For back-side placement, closingfalngpoint is put at +Width and its plan position
        // becomes the widget's new position. The point then goes back to −Width, the value
        // changeEntranceDoorSize gave it. This shifts the widget across the wall by its Width.
        if (!zhengfangxiang)
        {
            GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(curAccurateDrawUI, "closingfalngpoint");
            closingfalngpoint.transform.localPosition = new Vector3(0, ((Specification2)attachment.Specification).Width);
            Vector3 position = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);
            curAccurateDrawUI.transform.localPosition = position;
            //将绿点的位置放回成门的原来的宽度计算
            closingfalngpoint.transform.localPosition = new Vector3(0, -((Specification2)attachment.Specification).Width);
        }
        // When a face wall is set, the BeginPoint under leftpoint is hidden.
        if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5)
        {
            GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(curAccurateDrawUI, "leftpoint");
            GameObject beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
            beginPointObj.SetActive(false);//电源的起点隐藏
        }

        //隐藏端点 
        if (ShareMethods.currentProgramData.ProviderType == 1)
        {
            GameObject doubleFaceAttachmentObj = GameObject.Find(attachment.GUID);
            GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(doubleFaceAttachmentObj, "leftpoint");
            GameObject beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
            if (beginPointObj != null)
            {
                beginPointObj.SetActive(false);//电源的起点隐藏
            }

            AccurateDrawRoom.current.clearEntranceDoor();
        }


    }


    public void display2DDoorLine()
    {
        // Returns when nothing is selected, and otherwise starts by hiding both door lines.
        if (curDoubleFaceAttachment == null)
            return;
        SetDoorMarkingLineDisplay();
        // A door or pass without a back wall only logs, so its lines stay hidden.
        if (curDoubleFaceAttachment.Type != AttachmentType.Window && curDoubleFaceAttachment.AttachedWallBackGUID == null)
        {
            Debug.Log("背面没有墙");
        }
        else if (curDoubleFaceAttachment.Type == AttachmentType.Window)
        {
            GameObject pointA = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
            GameObject pointB = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
            pointA.transform.localPosition = (Vector3)new Vector2(pointA.transform.localPosition.x, pointA.transform.localPosition.y);
            pointB.transform.localPosition = (Vector3)new Vector2(pointB.transform.localPosition.x, pointB.transform.localPosition.y);

            Vector2 pointSconceA = (Vector2)current.accurateDraw2DParent.transform.InverseTransformPoint(pointB.transform.position);
            Vector2 pointSconceB = (Vector2)current.accurateDraw2DParent.transform.InverseTransformPoint(pointA.transform.position);
            GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
            Vector2 AA2 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            Vector2 BB2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            SetDoorMarkingLineUI(DoorMarkingLine1, AA2, pointSconceB);
            SetDoorMarkingLineUI(DoorMarkingLine2, pointSconceA, BB2);
        }
        else
        {
            GameObject pointA = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
            GameObject pointB = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
            Vector2 AA = (Vector2)pointA.transform.localPosition;
            Vector2 BB = (Vector2)pointB.transform.localPosition;
            // For a door or pass, the edge points are moved by −Width in local y, read in plan
            // space and then put back. They are measured against the back wall in the same layout.
            pointA.transform.localPosition = (Vector3)new Vector2(pointA.transform.localPosition.x, pointA.transform.localPosition.y - ((Specification2)curDoubleFaceAttachment.Specification).Width);
            pointB.transform.localPosition = (Vector3)new Vector2(pointB.transform.localPosition.x, pointB.transform.localPosition.y - ((Specification2)curDoubleFaceAttachment.Specification).Width);

            Vector2 pointSconceA = (Vector2)current.accurateDraw2DParent.transform.InverseTransformPoint(pointA.transform.position);
            Vector2 pointSconceB = (Vector2)current.accurateDraw2DParent.transform.InverseTransformPoint(pointB.transform.position);

            pointA.transform.localPosition = (Vector3)AA;
            pointB.transform.localPosition = (Vector3)BB;
            GaiaWall wall = null;

            if (curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
            {
                wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
                Vector2 AA2 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                Vector2 BB2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                SetDoorMarkingLineUI(DoorMarkingLine1, AA2, pointSconceB);
                SetDoorMarkingLineUI(DoorMarkingLine2, pointSconceA, BB2);
            }
        }
    }
    /// <summary>
    /// 设置门Markling线段状态
    /// </summary>
    private void  SetDoorMarkingLineUI(GameObject markingLin,Vector2 startV2, Vector2 Endv2)
    {
        // The line starts at startV2 and is turned by the angle + 180, with its width and collider
        // width equal to the distance.
        markingLin.SetActive(true);
        markingLin.transform.localPosition = (Vector3)startV2;
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, Endv2);
        float distance = Vector2.Distance(startV2, Endv2);
        markingLin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
		(markingLin.GetComponent<UISprite> ().GetComponentInChildren<UIWidget>()).width = (int)distance;
        UILabel UILabel = markingLin.GetComponentInChildren<UILabel>();
        // Here the product is truncated after multiplying, unlike wall labels. A distance of 33.6
        // with a scale of 10 reads 336.
        int testIntt = (int)(distance * ShareMethods.furnitureScale);
        UILabel.text = testIntt.ToString();
        UILabel.transform.localPosition = new Vector3(distance / 2, 0, 0);
        markingLin.GetComponent<BoxCollider>().size = new Vector3((int)distance, 60, 0);
        markingLin.GetComponent<BoxCollider>().center = new Vector3(distance / 2, 10, 0);
    }

    public void changeDoubleFaceAttachmentSize(DoubleFaceAttachment attachment)
    {
        // Rebuilds the tapped widget from the model: size, position, angle and collider. One of
        // the two wall GUIDs must be set, because the wall is used without a check.
        GameObject curAccurateDrawUI = curTapObj;
        AccurateDrawCreateGObj.current.changeEntranceDoorSize(curAccurateDrawUI, attachment.Specification.Length, attachment.Specification.Width, attachment.Specification.Height);
        GaiaWall wall = null;
        bool zhengfangxiang = true;//正方向
        Vector3 pointPosition = Vector3.zero;
        // The face wall is tried first, then the back wall, each with its own offset.
        if (attachment.AttachedWallFaceGUID != null)
        {
            zhengfangxiang = true;
            wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);
            pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);
        }
        else if (attachment.AttachedWallBackGUID != null)
        {
            zhengfangxiang = false;
            wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallBackGUID);
            pointPosition = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);
        }
        curAccurateDrawUI.transform.localPosition = new Vector3(pointPosition.x, pointPosition.z);
        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float angel = 0;
        if (zhengfangxiang)
        {
            angel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
        }
        else
        {
            angel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BPosition, APosition);
        }
        curAccurateDrawUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angel));

        // Doors and passes on a back wall get the same shift across the wall by Width as in
        // create2DDoubleFaceAttachments, but windows do not.
        if (attachment.Type != AttachmentType.Window && !zhengfangxiang)
        {
            GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(curAccurateDrawUI, "closingfalngpoint");
            closingfalngpoint.transform.localPosition = new Vector3(0, ((Specification2)attachment.Specification).Width);
            Vector3 position = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);
            curAccurateDrawUI.transform.localPosition = position;
            closingfalngpoint.transform.localPosition = new Vector3(0, -((Specification2)attachment.Specification).Width);

        }
        AccurateDrawCreateGObj.current.curTapObj.GetComponent<BoxCollider>().size = new Vector3(((Specification2)attachment.Specification).Length, ((Specification2)attachment.Specification).Width, 5);
        // If a 3D copy exists, it is destroyed and recreated so it matches the new size. The door
        // lines are then redrawn.
        GameObject _3Dmark = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
        if (_3Dmark != null)
        {
            Destroy(_3Dmark);
            create3DDoubleFaceAttachment(curDoubleFaceAttachment);
        }
        display2DDoorLine();
    }
    /// <summary>
    /// 点击的瞬间就创建Door.
    /// </summary>
    /// <param name="V3"></param>
    /// <param name="wall"></param>
    public void create2DDoor(Vector3 V3, GaiaWall wall)
    {
        Vector2 result = Vector2.zero;
        bool zhengfangxiang = false;
        int _pap = 20;
        Vector3 point = accurateDraw2DParent.transform.InverseTransformPoint(V3);
        Vector2 clickPosition = new Vector2(point.x, point.y);
        Vector2 sV2 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 eV2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        // Snaps the click onto the wall segment within 20 units and returns the snapped plan point
        // in result.
        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(sV2, eV2, clickPosition, _pap, out result, out zhengfangxiang);

        SetHasRender(wall.GUID);
        GameObject curAccurateDrawUI = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);


        // The door is named after the wall GUID with "_2DDoor", placed at the snapped point, and
        // turned like the wall, + 180.
        curAccurateDrawUI.name = wall.GUID + "_2DDoor";
        float offset = 0;
        Vector3 pointPosition = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
        curAccurateDrawUI.transform.localPosition = result;
        Vector2 APosition = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 BPosition = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(APosition, BPosition);
        curAccurateDrawUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
    }

    /// <summary>
    /// 生成临时门
    /// </summary>
    /// <param name="fromV3"></param>
    /// <param name="toV3"></param>
    public GameObject createTempDoor(Vector3 fromV3, Vector3 toV3)
    {
        // The temporary door is centred between the two points. Their x and y are taken as plan
        // coordinates, with the door turned along the line.
        Vector3 pointPosition = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(fromV3, toV3);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine((Vector2)fromV3, (Vector2)toV3);
        GameObject curAccurateDrawUI = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
        curAccurateDrawUI.transform.localPosition = new Vector3(pointPosition.x, pointPosition.y, 0);
        curAccurateDrawUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        return curAccurateDrawUI;
    }

    public GameObject createEntranceDoor()
    {
        // Placed at the origin with no rotation and named "EntranceDoor". autoResizeBoxCollider is
        // turned off so NGUI keeps the small collider set next.
        GameObject prefabs = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
        prefabs.transform.localPosition = new Vector3(0, 0, 0);
        prefabs.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        prefabs.name = "EntranceDoor";
        UIWidget uIWidget = prefabs.GetComponent<UISprite>().GetComponent<UIWidget>();
        uIWidget.autoResizeBoxCollider = false;
        BoxCollider boxCollider = prefabs.GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(120, 50, 0);//将碰撞Box缩小,以免误操作导致放大墙体.
        return prefabs;
    }

    /// <summary>
    /// Refreshes the cur tap comment content.
    /// </summary>
    /// <returns>The cur tap comment content.</returns>
    /// <param name="curComment">当前触控条.</param>
    public IEnumerator refreshCurTapCommentContent(Comment curComment)
    {
        GameObject commentInput = DrawRoomScript.drawRoomScript.ontapGObj;
        // The new text is set and one frame passes before the collider is sized, so the label's
        // height reflects the new text.
        commentInput.GetComponent<UILabel>().text = curComment.Content;
        yield return new WaitForEndOfFrame();
        commentInput.GetComponent<BoxCollider>().size = new Vector3(200, commentInput.GetComponent<UILabel>().GetComponent<UIWidget>().height);
    }

    /// <summary>
    /// 更改EntranceDoor的长 宽 高(高暂时不涉及).
    /// length为长,对应2Dsprite宽度 width为宽,与墙在同一方向,对应2Dsprite高度 height为高,再2D视图上没有显示
    /// </summary>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void changeEntranceDoorSize(GameObject entranceDoorGObj, int length, int width, int height)
    {
		(entranceDoorGObj.GetComponent<UISprite> ().GetComponent<UIWidget> ()).width = length;
		(entranceDoorGObj.GetComponent<UISprite> ().GetComponent<UIWidget> ()).height = width;
        BoxCollider boxCollider = entranceDoorGObj.GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(length, width, 5);
        GameObject rightpoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "rightpoint");
        GameObject leftpoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "leftpoint");
        GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "closingfalngpoint");
        rightpoint.transform.localPosition = new Vector3(length / 2, 0, 0);
        leftpoint.transform.localPosition = new Vector3(-length / 2, 0, 0);
        closingfalngpoint.transform.localPosition = new Vector3(0, -width, 0);
    }
    /// <summary>
    /// 更改EntranceDoor的角度.
    /// </summary>
    /// <param name="entranceDoorGObj">Entrance door gobj.</param>
    /// <param name="angle">Angle.</param>
    public void changeEntranceDoorAngle(GameObject entranceDoorGObj, int angle)
    {
        entranceDoorGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    public void Create3DWall(GaiaWall wall)
    {
        // Reuses the wall's existing 3D parent if there is one. Its WallMesh_A child is kept,
        // children whose names are shorter than 20 characters are destroyed, and longer-named
        // children are left alone.
        GameObject _parentWall = ShareMethods.GetWall3DGObjByWallGUID(wall.GUID);
        bool isChange = false;
        GameObject myMesh = null;
        int wallLayer = 0;
        if (_parentWall != null)
        {
            isChange = true;
            for (int i = _parentWall.transform.childCount - 1; i >= 0; i--)
            {
                GameObject child = _parentWall.transform.GetChild(i).gameObject;
                if (child.name == "WallMesh_A")
                {
                    myMesh = child;
                    wallLayer = myMesh.layer;
                }
                else if (child.name.Length < 20)
                {
					Destroy(child);
                }

            }
        }
        if (myMesh != null)
        {
            float wallHight = 0;
            MeshFilter meshFilter = myMesh.GetComponent<MeshFilter>();
            wallHight = meshFilter.mesh.bounds.max.y;
            
        }
        if (!isChange)
        {
            // A new parent is registered in CHouse3D.all3DWallParent, so later passes can find it.
            _parentWall = new GameObject();
            CHouse3D.all3DWallParent.Add(_parentWall);

        }
        _parentWall.name = wall.GUID;
        _parentWall.tag = "WallParent";
        _parentWall.transform.localPosition = new Vector3(0, 0, 0);

        // Corners: start and end at houseHeight, then end and start at the floor, all with X/Z
        // divided by exceptNum. Triangles (0, 1, 2) and (0, 2, 3) cover the rectangle, and the UVs
        // map it to 0..1.
        Vector3[] P = new Vector3[4];
        //这里处理从2D 3D转换时墙体缩放位置问题
        P[0] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, (float)ShareMethods.currentProgramData.houseHeight, wall.StartingPoint.Z / ShareMethods.exceptNum);
        P[1] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, (float)ShareMethods.currentProgramData.houseHeight, wall.EndingPoint.Z / ShareMethods.exceptNum);
        P[2] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, 0, wall.EndingPoint.Z / ShareMethods.exceptNum);
        P[3] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, 0, wall.StartingPoint.Z / ShareMethods.exceptNum);

        if (myMesh == null)
        {
            myMesh = new GameObject();
        }
        myMesh.name = "WallMesh_A";
        myMesh.tag = "Wall";
        myMesh.layer = 12;
        myMesh.transform.parent = _parentWall.transform;
        MeshFilter meshFilter1 = null;

        if (myMesh.GetComponent<MeshFilter>() != null)
        {
            meshFilter1 = myMesh.GetComponent<MeshFilter>();
        }
        else
        {
            meshFilter1 = myMesh.AddComponent<MeshFilter>();
        }
        // The renderer and the default wall material are added only when the mesh has no renderer
        // yet, so a material that is already set survives a rebuild.
        if (myMesh.GetComponent<MeshRenderer>() == null)
        {
            myMesh.AddComponent<MeshRenderer>();
            myMesh.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
        }

        Vector3[] vertices = new Vector3[P.Length];
        Vector2[] uv = new Vector2[P.Length];
        Vector2[] uv2 = new Vector2[P.Length];
        int[] triangle = new[] { 0, 1, 2, 0, 2, 3 };

        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i].x = P[i].x;
            vertices[i].y = P[i].y;
            vertices[i].z = P[i].z;
            uv2[i] = new Vector2(P[i].x, P[i].z);
        }

        uv[3] = new Vector2(0, 0);
        uv[2] = new Vector2(1, 0);
        uv[1] = new Vector2(1, 1);
        uv[0] = new Vector2(0, 1);

        meshFilter1.mesh = ShareMethods.DrawMesh(vertices, uv, triangle);
        MeshCollider meshCollider1;
        // Old MeshColliders are replaced so the collider matches the new quad.
        if (myMesh.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] meshColliders = myMesh.GetComponents<MeshCollider>();
            foreach (var meshCollider in meshColliders)
            {
                Destroy(meshCollider);
            }
        }

        meshCollider1 = myMesh.AddComponent<MeshCollider>();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
        if (wallDto != null)//方便自由墙体.是没有后续数据的.
        {
            //3D墙的腰线和顶线的创建
            CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wallDto, _parentWall);
            //3D墙的窗户和门洞
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
            //3D墙的腰线.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wallDto, true);
        }

    }

    public void Create3DCeilAndFloor(GaiaRoom _gaiaRoom, bool isDiBan)
    {
        List<Vector2> P = new List<Vector2>();
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
        // Room points are divided by exceptNum to reach 3D space. The ceiling and floor share this
        // outline.
        foreach (var item in _gaiaRoom.GetPoints())
        {
            P.Add(new Vector2(item.X / ShareMethods.exceptNum, item.Z / ShareMethods.exceptNum));
        }
        {
            //天花板
            bool isCeil = false;
            GameObject ceiling = null;
            // An existing ceiling is found in CHouse3D.all3DCeilingParent by the name GUID +
            // "_3DCeil". Otherwise a new one with a Diffuse material is created and added to that
            // list at the end.
            foreach (GameObject g in CHouse3D.all3DCeilingParent)
            {
                if (g != null && g.name == _gaiaRoom.GUID + "_3DCeil")
                {
                    isCeil = true;
                    ceiling = g;
                    break;
                }
            }
            if (!isCeil)
            {
                ceiling = new GameObject();
            }
            ceiling.name = _gaiaRoom.GUID + "_3DCeil";
            ceiling.tag = "Celling";
            if (!isCeil)
            {
				ceiling.AddComponent<MeshFilter>();
                ceiling.AddComponent<MeshRenderer>();
                ceiling.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            }

            ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor");
            ShareMethods.RefreshFloor(ceiling, P, true);

            if (ceiling.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] meshColliders = ceiling.GetComponents<MeshCollider>();
                foreach (var meshCollider in meshColliders)
                {
                    Destroy(meshCollider);
                }
            }
            MeshCollider meshCollider1 = ceiling.AddComponent<MeshCollider>();
            // The ceiling is lifted to houseHeight and mirrored in y by a scale of −1.
            ceiling.transform.localPosition = new Vector3(0, (float)ShareMethods.currentProgramData.houseHeight, 0);
            ceiling.transform.localScale = new Vector3(1, -1, 1);
            if (!isCeil)
            {
                CHouse3D.all3DCeilingParent.Add(ceiling);
            }


            ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor");
            //地面
            bool isFloor = false;
            GameObject floor = null;
            // An existing floor is found in CHouse3D.all3DFloorParent by the name GUID +
            // "_3DFloor". A new one on the TOC port gets the same style and type material choice
            // as createFloorMater.
            foreach (GameObject g in CHouse3D.all3DFloorParent)
            {
                if (g != null && g.name == _gaiaRoom.GUID + "_3DFloor")
                {
                    isFloor = true;
                    floor = g;
                    break;
                }
            }
            if (!isFloor)
            {
                floor = new GameObject();
            }
            floor.name = _gaiaRoom.GUID + "_3DFloor";
            floor.tag = "Floor";
            if (!isFloor)
            {
                floor.AddComponent<MeshFilter>();
                floor.AddComponent<MeshRenderer>();
                if (ShareMethods.currentProgramData.CurUsePort == (int)CompanyType.TOC)
                {
                    if (ShareMethods.currentProgramData.RoomType == 0 && ShareMethods.currentProgramData.RoomStyle == 0)//ToC经典瓷砖
                    {
                        floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    }


                    if (ShareMethods.currentProgramData.RoomStyle == 0 || ShareMethods.currentProgramData.RoomStyle == 100)//仿古
                    {
                        if (ShareMethods.currentProgramData.RoomType == 101
                            || ShareMethods.currentProgramData.RoomType == 102
                            || ShareMethods.currentProgramData.RoomType == 110
                            || ShareMethods.currentProgramData.RoomType == 104
                            || ShareMethods.currentProgramData.RoomType == 100
                            || ShareMethods.currentProgramData.RoomType == 115
                            )
                        {//客厅【米色】,卧室,餐厅,灰色,书房,其他          
                            floor.GetComponent<Renderer>().material = GlobalObject.floor52856;
                        }
                        else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120)
                        {//厨房卫生间【米白土黄】
                            floor.GetComponent<Renderer>().material = GlobalObject.floor52838;
                        }
                    }
                    else if (ShareMethods.currentProgramData.RoomStyle == 101 || ShareMethods.currentProgramData.RoomStyle == 102)//现代
                    {
                        if (ShareMethods.currentProgramData.RoomType == 101
                            || ShareMethods.currentProgramData.RoomType == 102
                            || ShareMethods.currentProgramData.RoomType == 110
                            || ShareMethods.currentProgramData.RoomType == 104
                            || ShareMethods.currentProgramData.RoomType == 100
                            || ShareMethods.currentProgramData.RoomType == 115
                            )
                        {//客厅【灰色】,卧室,餐厅,灰色,书房,其他
                            floor.GetComponent<Renderer>().material = GlobalObject.floor52855;
                        }
                        else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120)
                        {//厨房卫生间【米白土黄】
                            floor.GetComponent<Renderer>().material = GlobalObject.floor52838;
                        }
                    }
                }
            }
            ShareMethods.RefreshFloor(floor, P, true);

            // An existing textured floor uses the room DTO's FloorTex.TexSize "x_y" when it splits
            // into exactly two parts, otherwise 900 × 125. New or untextured floors always use 900
            // × 125.
            if (isFloor && floor.GetComponent<Renderer>().material.mainTexture != null)
            {
                float textureX = 900f;
                float textureY = 125f;
                if (_room.FloorTex.TexSize != string.Empty && _room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Split('_').Length == 2)
                {
                    Debug.Log(" float.Parse(_room.FloorTex.TexSize.Split('_')[0]) =" + float.Parse(_room.FloorTex.TexSize.Split('_')[0]));
                    Debug.Log(" float.Parse(_room.FloorTex.TexSize.Split('_')[1]) =" + float.Parse(_room.FloorTex.TexSize.Split('_')[1]));
                    textureX = float.Parse(_room.FloorTex.TexSize.Split('_')[0]);
                    textureY = float.Parse(_room.FloorTex.TexSize.Split('_')[1]);
                }
                ShareMethods.Refresh3DFloorMesh(floor, textureX, textureY, true, isDiBan);
            }
            else
            {
                float textureX = 900f;
                float textureY = 125f;
                ShareMethods.Refresh3DFloorMesh(floor, textureX, textureY, true, isDiBan);
            }

            if (floor.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] meshColliders = floor.GetComponents<MeshCollider>();
                foreach (var meshCollider in meshColliders)
                {
                    Destroy(meshCollider);
                }
            }
            MeshCollider meshCollider2 = floor.AddComponent<MeshCollider>();
            floor.transform.localPosition = new Vector3(0, 0, 0);
            floor.transform.localScale = new Vector3(1, 1, 1);
            if (!isFloor)
            {
                CHouse3D.all3DFloorParent.Add(floor);
            }


            {
                //清理地面和天花板上的点
                WallMeshInfo SMCD3 = ceiling.GetComponent<WallMeshInfo>();
                WallMeshInfo SMCD4 = floor.GetComponent<WallMeshInfo>();
                if (SMCD3 == null)
                {
                    SMCD3 = ceiling.AddComponent<WallMeshInfo>();
                }
                else
                {
                    SMCD3.points.Clear();
                }
                if (SMCD4 == null)
                {
                    SMCD4 = floor.AddComponent<WallMeshInfo>();
                }
                else
                {
                    SMCD4.points.Clear();
                }
            }

        }
    }

    public void clearCurMarkData()
    {
        // Clears the tapped object and the mark and beam selection. cur2DDragObj and
        // curDoubleFaceAttachment are left as they are.
        curTapObj = null;
        cur3DDragMarkObj = null;
        curfloorMark = null;
        curWallMark = null;
        curBeam = null;
    }
    /// <summary>
    /// 删除DoubleFaceAttachment绿点
    /// </summary>
    public void deleteDoubleFaceAttachmentBeginPoint()
    {
        // Hides the BeginPoint of every attachment widget in every room. clearEntranceDoor runs
        // once for each attachment found.
        foreach (GaiaRoom _room in drawingEnginee.Result.DataContext.GetRooms())
        {
            if (_room != null)
            {
                List<GaiaWall> walls = _room.GetWalls();
                foreach (var wall in walls)
                {
                    List<DoubleFaceAttachment> doubleFaceAttachments = wall.GetDoubleFaceAttachments();
                    if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
                    {
                        foreach (var item in doubleFaceAttachments)
                        {
                            GameObject doubleFaceAttachmentObj = GameObject.Find(item.GUID);
                            GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(doubleFaceAttachmentObj, "leftpoint");
                            GameObject beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
                            if (beginPointObj != null)
                            {
                                beginPointObj.SetActive(false);//电源的起点隐藏
                            }
                            AccurateDrawRoom.current.clearEntranceDoor();
                        }
                    }
                }
            }
        }

    }

    public void LineGreen()
    {
        Color hong = new Color(0, 255, 0); //定义线段为绿色
        Color hei = new Color(255, 255, 255); //定义线段为白色
        // All four 2D lines are turned white, and then the one stored in
        // AccurateDrawShareMathods.LineGreen is turned green.
        MarkingLine1.GetComponent<UITexture>().color = hei;
        MarkingLine2.GetComponent<UITexture>().color = hei;
        MarkingLine3.GetComponent<UITexture>().color = hei;
        MarkingLine4.GetComponent<UITexture>().color = hei;
        if (AccurateDrawShareMathods.current.LineGreen != null)
        {
            AccurateDrawShareMathods.current.LineGreen.GetComponent<UITexture>().color = hong;
        }
    }

    public void my3DlineGreen(GameObject line)
    {
        // All four 3D lines go back to the normal material, and then the given line, which must
        // have a "Marking3DLine" child, gets the highlight.
        Marking3DLineLeft.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineRight.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineUp.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineDown.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        line.transform.FindChild("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLineGreen;
    }

    /// <summary>
    /// 删除临时输出UI结构
    /// </summary>
    public void deleteGobj(string name)
    {
        // GameObject.Find returns null when no object has that name, so the name must exist. A
        // "_3D" object with the same base name is destroyed too.
        GameObject suozaiName = GameObject.Find(name);
        RemoveHasRender(suozaiName.name);
        Destroy(suozaiName);
        GameObject suozaiName3D = GameObject.Find(suozaiName.name + "_3D");
        if (suozaiName3D != null)
        {
            RemoveHasRender(suozaiName3D.name);
            Destroy(suozaiName3D);
        }
    }
    /// <summary>
    /// 清空2D和3D图上的UI内容
    /// </summary>
    public IEnumerator Clear2DAnd3DAllGObj()
    {
        // Destroys by walking the current model. Per room it removes the floors, ceilings, wall
        // lines, corner points, 3D walls and attachments, then the wall marks, floor marks,
        // comments, all attachments and beams, waiting one frame between groups.
        if (FreeDrawRoom.current.firstPointGObj != null)
        {
            Destroy(FreeDrawRoom.current.firstPointGObj);
        }
        //删除墙.
        foreach (GaiaRoom _gaiaRoom in drawingEnginee.Result.Rooms)
        {
            // The room's DTO is deleted as well, so the next render builds it again.
            ShareMethods.shareMethods.deleteRoomDtoByGaiaRoom(_gaiaRoom);
            GameObject floor = ShareMethods.GetFloorGObj(_gaiaRoom.GUID);
            Destroy(floor);
            GameObject ceiling = GameObject.Find(_gaiaRoom.GUID + "_3DCeil");
            Destroy(ceiling);
            GameObject _floor = GameObject.Find(_gaiaRoom.GUID + "_3DFloor");
            Destroy(_floor);
            List<GaiaWall> walls = _gaiaRoom.GetWalls();
            foreach (GaiaWall _wall in walls)
            {
                //删除标记的Guid
                RemoveHasRender(_wall.GUID);
                RemoveHasRender3D(_wall.GUID);

                GameObject wallObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.GUID);
                Destroy(wallObj);
                GameObject windowStartPointObj = GameObject.Find(_wall.StartingPoint.GUID);
                Destroy(windowStartPointObj);
                GameObject windowEndPointObj = GameObject.Find(_wall.EndingPoint.GUID);
                Destroy(windowEndPointObj);
                RemoveHasRender(_wall.StartingPoint.GUID);
                RemoveHasRender(_wall.EndingPoint.GUID);
                GameObject _3d_wall = ShareMethods.GetWall3DGObjByWallGUID(_wall.GUID);
                Destroy(_3d_wall);

                List<DoubleFaceAttachment> doubleFaceAttachments = _wall.GetDoubleFaceAttachments();
                if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
                {
                    foreach (var item in doubleFaceAttachments)
                    {
                        GameObject doubleFaceAttachmentObj = GameObject.Find(item.GUID);
                        Destroy(doubleFaceAttachmentObj);
                        RemoveHasRender(item.GUID);
                    }
                }

            }

        }
        yield return new WaitForEndOfFrame();
        //删除墙饰.
        List<WallMark> wallMarks = drawingEnginee.Result.DataContext.GetWallMarks();
        foreach (var item in wallMarks)
        {
            GameObject _mark3D = GameObject.Find(item.GUID + "_3DWallMark");
            Destroy(_mark3D);
            RemoveHasRender3D(item.GUID);
        }
        yield return new WaitForEndOfFrame();
        //floorMark
        {
            List<RoomFloorMark> FloorMark = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
            foreach (var roomFloorMark in FloorMark)
            {
                GameObject _3Dmark = GameObject.Find(roomFloorMark.GUID + "_3DFloorMark");
                Destroy(_3Dmark);
                RemoveHasRender3D(roomFloorMark.GUID);
                GameObject _2Dmark = GameObject.Find(roomFloorMark.GUID);
                Destroy(_2Dmark);
                RemoveHasRender(roomFloorMark.GUID);
            }
            yield return new WaitForEndOfFrame();
        }
        //Comments;
        {
            List<Comment> comments = drawingEnginee.Result.DataContext.GetComments();
            foreach (Comment comment in comments)
            {
                GameObject curCommentBox = GameObject.Find(comment.GUID + "_2DInput");
                Destroy(curCommentBox);
                RemoveHasRender(comment.GUID);
                GameObject curCommentAnchors = GameObject.Find(comment.GUID + "_2DAnchor");
                Destroy(curCommentAnchors);
                RemoveHasRender(comment.GUID);
                GameObject curCommentLine = GameObject.Find(comment.GUID + "_2DBiaoZhuLine");
                Destroy(curCommentLine);
                RemoveHasRender(comment.GUID);
            }
            yield return new WaitForEndOfFrame();
        }
        //doubleFaceAttachment
        {
            List<DoubleFaceAttachment> doubleFace = drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
            foreach (DoubleFaceAttachment door in doubleFace)
            {
                GameObject _2Dmark = GameObject.Find(door.GUID);
                Destroy(_2Dmark);
                RemoveHasRender(door.GUID);
                GameObject _3Dmark = GameObject.Find(door.GUID + "_3D");
                Destroy(_3Dmark);
                RemoveHasRender3D(door.GUID);
            }
            yield return new WaitForEndOfFrame();
        }
        //Beam
        {
            List<Beam> beams = drawingEnginee.Result.DataContext.GetBeams();
            foreach (var item in beams)
            {
                GameObject _3Dmark = GameObject.Find(item.GUID + "_3DBeam");
                Destroy(_3Dmark);
                RemoveHasRender3D(item.GUID);
            }
            yield return new WaitForEndOfFrame();
        }

        // Finally the entrance door, the suggestion markers and all dimension lines are reset.
        // Both render lists are emptied, so even objects not found above are no longer counted as
        // drawn.
        AccurateDrawRoom.current.clearEntranceDoor();
        clearBiHeGObj();
        my2DfloorMarkWallDisplay();
        my3DfloorMarkWallDisplay();
        SetDoorMarkingLineDisplay();
        mHasRenderGUID.Clear();
        mHasRenderGUID_3D.Clear();
    }
    /// <summary>
    /// 清理状态变量
    /// </summary>
    public void ResetAccurateSettings()
    {
        // Resets the free-draw first and second point flags and the accurate-draw tap and
        // door-move state, then tells the engine to release its resources.
        FreeDrawRoom.current.haveFirstPoint = false;
        FreeDrawRoom.current.haveSecondPoint = false;
        AccurateDrawRoom.current.helpCurTap = 0;
        AccurateDrawRoom.current.canMoveDoor = false;
        drawingEnginee.ClearRecourses();
    }
}
