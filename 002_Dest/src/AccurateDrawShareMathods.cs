/*
 * Handles taps, double taps and drags on the 2D and 3D views of a room-drawing editor and turns
 * them into calls on the drawing engine reached through
 * AccurateDrawCreateGObj.current.drawingEnginee. Input handlers read the collider last hit by
 * UICamera, or cast rays from the 3D camera, and branch on the collider's tag. They store the
 * selection in shared fields of AccurateDrawCreateGObj.current and DrawRoomScript.drawRoomScript,
 * and they report to native code through CSencesController. 3D drags reuse the drag plane and grab
 * offset recorded by a 3D tap or double tap, so a tap on a mark must come before its drag. Other
 * public methods add points, close rooms, resize walls, and place floor marks, wall marks, beams,
 * comments, doors, windows and holes. When decoration is entered, engine attachments are converted
 * into wall DTOs.
 */
using UnityEngine;
using System.Collections;
using BrareNia;
using System.Collections.Generic;
using BrareNia.ActionResults;
using LitJson;
using BrareNia.Attachment;

/// <summary>
/// Holds the selection and drag state shared by its input handlers. Other components reach it
/// through the static current field, which Awake sets, so a call through current before this
/// component has awoken finds null.
/// </summary>
public class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Set to the collider object tapped with the 2DBeginPoint tag. Its grandparent decides whether
    /// room drawing starts from the entrance door or from a double-face attachment.
    /// </summary>
    [HideInInspector]
    public GameObject BeginPoint;
    /// <summary>
    /// Written by the marking-line branch of the tap handler with whichever of the four 2D marking
    /// lines was hit.
    /// </summary>
    [HideInInspector]
    public GameObject LineGreen;
    /// <summary>
    /// Set in Awake to the instance that woke. If several instances exist, the last one to wake is
    /// the one every caller reaches.
    /// </summary>
    public static AccurateDrawShareMathods current;
    //当前选中的添加mark数据
    AddMarkData curAddMarkData;
    /// <summary>
    /// Partner of a dragged comment element, looked up by GUID at drag begin. It is the _2DInput
    /// object when an anchor is dragged and the _2DAnchor object when a label is dragged. The drag
    /// update reads its local position to redraw the connecting line.
    /// </summary>
    GameObject beiZhuOther;

    /// <summary>
    /// Comment model of the dragged element. Drag begin fills it, and the drag update reads it
    /// again from the dragged object's CommentData on every call.
    /// </summary>
    public Comment curDragCommentData;
    /// <summary>
    /// dragL1 and dragL2 define the line from the 3D camera through the finger. getLinePlanePoint
    /// intersects that line with the plane through dragV1, dragV2 and dragV3.
    /// </summary>
    Vector3 dragL1;
    Vector3 dragL2;
    /// <summary>
    /// dragV1 is the tapped mark's world position. dragV2 and dragV3 lie 10 units along its local
    /// right axis and along its forward or up axis, so the three points span the plane the mark
    /// slides in. A 3D tap or double tap sets them, and the 3D drag update reuses them unchanged
    /// for the whole drag.
    /// </summary>
    Vector3 dragV1;
    Vector3 dragV2;
    Vector3 dragV3;
    /// <summary>
    /// Difference between the mark's position and the point where the tap ray met its plane. Adding
    /// it back on each drag update keeps the grab point under the finger instead of snapping the
    /// mark's origin to it. Example: a mark at (10,0,10) tapped at (12,0,9) gives an offset of
    /// (-2,0,1).
    /// </summary>
    Vector3 mouseOffset=Vector3.zero;
    /// <summary>
    /// True only between a 3D drag begin whose ray hit the selected mark and the matching drag end.
    /// The 3D drag update ignores moves while it is false.
    /// </summary>
    bool _3DIsBeginDrag;

    void Awake()
    {
        // Awake runs before any Start, so other components can use current from their own Start
        // on.
        current = this;
    }

    /// <summary>
    /// One-shot flag. The first tap on a door that is not the first door in the engine's list
    /// clears it and sends fnReturnJingZhunDrawSecondDoor, so that notification goes out at most
    /// once per component instance.
    /// </summary>
    [HideInInspector]
    bool returnJingZHunDrawSecondDoor = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 通过名字获取房间地面标记
    /// </summary>
    /// <returns>GaiaRoomFloorMark</returns>
    public RoomFloorMark GetRoomFloorMarkByGUID(string guid)
    {
        RoomFloorMark get_roomFloorMark = null;
        List<RoomFloorMark> roomFloorMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        // Linear scan over every floor mark with no early exit, so if two marks share a GUID the
        // last one wins. Returns null when nothing matches or the list is empty.
        foreach (RoomFloorMark tmpRoomFloorMar in roomFloorMarks)
        {
            if (tmpRoomFloorMar.GUID == guid)
            {
                get_roomFloorMark = tmpRoomFloorMar;
            }
        }
        return get_roomFloorMark;
    }

    /// <summary>
    /// 获取梁
    /// </summary>
    /// <returns></returns>
    public Beam GetBeamDataByGUID(string guid)
    {
        Beam get_beam = null;
        List<Beam> roomWallMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeams();
        // Same scan as the floor-mark lookup: the last beam with the GUID is returned, or null
        // when none matches.
        foreach (Beam tmpBeam in roomWallMarks)
        {
            if (tmpBeam.GUID == guid)
            {
                get_beam = tmpBeam;
            }
        }
        return get_beam;
    }

    /// <summary>
    /// Handles a single 2D tap by branching on the tag of UICamera.lastHit. Each selecting branch
    /// first clears the room highlight so that only one selection shows, then records the tapped
    /// object in the shared fields read by the drag and double-tap handlers. Nothing happens when
    /// no collider was hit. A tag that none of the branches handles clears both the mark data and
    /// the room selection.
    /// </summary>
    public void accurateDrawOnTapAction()
    {
        if (UICamera.lastHit.collider != null)
        {

            // Doors, windows and YaKou openings share one selection path. The tapped object is
            // expected to carry DoubleFaceAttachmentData, whose model becomes the current
            // double-face attachment.
            if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")
            || UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")
            || UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")
            )
            {
                clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                // DrawLineTo2D receives both the new selection and the last tap position it keeps
                // itself.
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                // accurateDrawOnDragBegin compares against curTapObj, so a drag can only start on
                // the element selected by this tap.
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                // Every such attachment shows its door line, except the object named EntranceDoor.
                if (UICamera.lastHit.collider.name != "EntranceDoor")
                {
                    AccurateDrawCreateGObj.current.display2DDoorLine();
                }


                if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag"))
                {
                    // Checks whether the tapped door is the first Door-type attachment in engine
                    // order. The flag is set, and the loop left, only while doorCount is still 0;
                    // later doors only raise the counter. Example: with doors A and B in that
                    // order, tapping B leaves the flag false. The check is skipped entirely when
                    // the engine has no attachments.
                    if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Count > 0)
                    {
                        bool first_trdrawings_door_window_attachment = false;
                        int doorCount = 0;
                        foreach (BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
                        {
                            if (doubleFaceAttachment.Type == AttachmentType.Door)
                            {
                                if (doorCount == 0)
                                {
                                    if (doubleFaceAttachment.GUID == AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID)
                                    {
                                        first_trdrawings_door_window_attachment = true;
                                        break;
                                    }
                                }
                                doorCount++;
                            }
                        }

                        // A tap on any door other than the first triggers the native notification.
                        // Because the one-shot flag is cleared before the call, this happens only
                        // on the first such tap.
                        if (!first_trdrawings_door_window_attachment)
                        {
                            if (returnJingZHunDrawSecondDoor)
                            {
                                returnJingZHunDrawSecondDoor = false;
                                CSencesController.Instance.fnReturnJingZhunDrawSecondDoor();
                            }
                        }
                    }
                }
            }

            else if (UICamera.lastHit.collider.CompareTag("Wall"))
            {
                clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;


                // The ChangeType message is built here but is sent only when the wall passes every
                // check below.
                ChangeType changeType = new ChangeType();

                // The wall's GameObject name is its GUID. The DTO and the engine wall must both
                // exist, and the wall must belong to the room being drawn. Otherwise the tap has
                // only cleared the old selection.
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(UICamera.lastHit.collider.name);
                GaiaWall hitWall = wallData != null ? GetGaiaWallByWallGUID(wallData.gUID) : null;

                if (wallData != null && hitWall != null && hitWall.Room.GUID == AccurateDrawCreateGObj.current.getCurRoom().GUID)
                {
                    GameObject wallGObj = get2DWallGObjByName(UICamera.lastHit.collider.name);
                    // The wall turns green before the label test, so a wall of the current room is
                    // highlighted even when no message is sent.
                    wallGObj.transform.GetComponent<UITexture>().color = UnityEngine.Color.green;
                    UILabel childrenLabel = wallGObj.GetComponentInChildren<UILabel>();
                    // The message to native code is sent only when the wall's child label is
                    // black.
                    if (childrenLabel.color == UnityEngine.Color.black)
                    {
                        changeType.methodType = "ClickWall";
                        // Thickness and length are both multiplied by 10 before sending. The
                        // length is the 2D distance between the wall's end points, truncated.
                        // Example: end points (0,0) and (300,400) are 500 apart, giving 5000. If
                        // either end point comes back null, length is left at its default.
                        changeType.paramsAry.Thickness = wallData.thickness * 10;

                        RoomPointDto wallBeginV3;
                        RoomPointDto wallEndV3;
                        ShareMethods.GetWallBeginAndEndPoint(wallData, out wallBeginV3, out wallEndV3);
                        if (wallBeginV3 != null && wallEndV3 != null)
                        {
                            Vector2 begin2 = new Vector2((float)wallBeginV3.x, (float)wallBeginV3.y);
                            Vector2 end2 = new Vector2((float)wallEndV3.x, (float)wallEndV3.y);
                            float tmp = Vector2.Distance(begin2, end2);

                            changeType.paramsAry.length = (int)(tmp * 10);
                        }

                        // The absolute wall angle, truncated to an int, falls into one of two
                        // classes. Under 45, strictly between 135 and 225, or over 315 gives "0".
                        // Everything else gives "1", including exactly 45, 135, 225 and 315.
                        // Example: 170 gives "0", and 90 gives "1".
                        int v3Angle = Mathf.Abs((int)(ShareMethods.GetWallAngle(null, UICamera.lastHit.collider.name)));
                        if ((v3Angle < 45)
                           || (v3Angle < (45 + 180) && v3Angle > (45 + 90))
                           || (v3Angle > (45 + 270))
                        )
                        {
                            changeType.paramsAry.changeType = "0";
                        }
                        else
                        {
                            changeType.paramsAry.changeType = "1";
                        }

                        DrawRoomScript.drawRoomScript._SendJsonToIOS(changeType);
                    }
                }
            }

            else if (UICamera.lastHit.collider.CompareTag("2DFloorMarkTag"))
            {
                // Selecting a floor mark stores its model in curfloorMark, which the drag handlers
                // later move, and shows the walls related to it.
                clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                // The FloorMarkData component is read from the tapped object itself.
                AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;

                AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
            }

			else if (UICamera.lastHit.collider.CompareTag ("BeiZhuAnchorTag") || UICamera.lastHit.collider.CompareTag ("BeiZhuLabelTag")) {
				// Anchor and label taps only record the tapped object. The comment model is read
				// later, at drag begin, from the object's CommentData component.
				clearRoomSelectedStatus ();
				DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
				DrawLineTo2D.current.setCurDrawLine2DObj (UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
			}


            else if (UICamera.lastHit.collider.CompareTag("MarkingLine"))
            {
                // The previous marking-line record is dropped before the new one is built. The new
                // record is stored at the end of the branch.
                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;

                TapMarkLineData tmpTapmarkLineData = new TapMarkLineData();
                // curLength is the tapped line's widget width. maxNum adds the width of its paired
                // line (1 with 2, 3 with 4) when that partner has a UITexture; otherwise it equals
                // curLength. Example: a tapped width of 120 and a partner width of 80 give 200. A
                // name other than the four leaves type at its default and maxNum at 0.
                tmpTapmarkLineData.curLength = UICamera.lastHit.collider.GetComponent<UITexture>().GetComponent<UIWidget>().width;
                int maxNum = 0;
                if (UICamera.lastHit.collider.name == "MarkingLine1")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmpTapmarkLineData.type = 1;
                    if (AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }

                }
                else if (UICamera.lastHit.collider.name == "MarkingLine2")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmpTapmarkLineData.type = 2;
                    if (AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }
                }
                else if (UICamera.lastHit.collider.name == "MarkingLine3")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmpTapmarkLineData.type = 3;
                    if (AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }
                }
                else if (UICamera.lastHit.collider.name == "MarkingLine4")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmpTapmarkLineData.type = 4;
                    if (AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }
                }
                // The green highlight is applied through AccurateDrawCreateGObj after LineGreen
                // has been set to the hit line.
                AccurateDrawCreateGObj.current.LineGreen();

                // The mark GUID comes from ontapGObj. This branch does not update ontapGObj, so it
                // still holds the object selected by an earlier tap.
                tmpTapmarkLineData.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                tmpTapmarkLineData.changedLength = tmpTapmarkLineData.curLength;
                // curTapType records which kind of line was tapped: 1 for these 2D mark lines, 2
                // for door lines, and 3, 4 and 5 for the 3D lines of floor marks, wall marks and
                // beams.
                tmpTapmarkLineData.curTapType = 1;

                AccurateDrawCreateGObj.current.curTapMarkingLineData = tmpTapmarkLineData;

                // Native code receives the current length and the upper bound, each multiplied by
                // ShareMethods.furnitureScale and truncated, with 0 as the lower bound.
                // changedLength starts equal to curLength.
                string json = JsonMapper.ToJson(new TapMarkLineToiOSData() { MarginNum = (int)(tmpTapmarkLineData.curLength * ShareMethods.furnitureScale), MaxNum = (int)(maxNum * ShareMethods.furnitureScale), MinNum = 0 });

                CSencesController.Instance.fnTapMarginLine(json);
            }

            else if (UICamera.lastHit.collider.CompareTag("2DBeginPoint"))
            {
                clearRoomSelectedStatus();
                // The tapped point's grandparent decides how drawing starts. The object named
                // EntranceDoor starts from the entrance; any other object is passed on as the
                // attachment to start from.
                BeginPoint = UICamera.lastHit.collider.gameObject;
                GameObject tmpGameObj = BeginPoint.transform.parent.parent.gameObject;
                if (tmpGameObj.name == "EntranceDoor")
                {
                    AccurateDrawRoom.current.beginDrawRoomByEntranceDoor();
                }
                else
                {
                    AccurateDrawRoom.current.beginDrawRoomByDoubleFaceAttachment(tmpGameObj);
                }
            }

            else if (UICamera.lastHit.collider.CompareTag("DoubleFaceAttachmentMarkingLineTag"))
            {
                // Door marking lines work like the 2D mark lines, but they use UISprite widths and
                // have only two lines, paired with each other. The mark GUID comes from curTapObj,
                // the door selected by an earlier tap.
                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;

                TapMarkLineData tmpTapmarkLineData = new TapMarkLineData();
                tmpTapmarkLineData.curLength = UICamera.lastHit.collider.GetComponent<UISprite>().GetComponent<UIWidget>().width;
                
                int maxNum = 0;

                if (UICamera.lastHit.collider.name == "DoorMarkingLine1")
                {
                    tmpTapmarkLineData.type = 1;
                    if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }
                    
                }
                else if (UICamera.lastHit.collider.name == "DoorMarkingLine2")
                {
                    tmpTapmarkLineData.type = 2;
                    if (AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>() != null)
                    {
                        maxNum = AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>().GetComponent<UIWidget>().width + tmpTapmarkLineData.curLength;
                    }
                    else
                    {
                        maxNum = tmpTapmarkLineData.curLength;
                    }
                   
                }
                
                tmpTapmarkLineData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                tmpTapmarkLineData.changedLength = tmpTapmarkLineData.curLength;
                tmpTapmarkLineData.curTapType = 2;

                AccurateDrawCreateGObj.current.curTapMarkingLineData = tmpTapmarkLineData;

                string json = JsonMapper.ToJson(new TapMarkLineToiOSData() { MarginNum = (int)(tmpTapmarkLineData.curLength * ShareMethods.furnitureScale), MaxNum = (int)(maxNum * ShareMethods.furnitureScale), MinNum = 0 });

                CSencesController.Instance.fnTapMarginLine(json);
            }
            else
            {
                // Any other tag deselects everything: mark data first, then the room highlight.
                AccurateDrawCreateGObj.current.clearCurMarkData();
                clearRoomSelectedStatus();
            }
        }
    }

    /// <summary>
    /// Starts a 2D drag only when the collider under the finger is the object selected by the last
    /// tap and is not a wall. _2DDragTag then tells the update which behaviour to use: 1 for a
    /// door, 2 for a floor mark, 3 for a comment anchor or label. isDragFurniture is set in those
    /// cases and cleared at drag end.
    /// </summary>
    public void accurateDrawOnDragBegin(DragGesture gesture)
    {
        if (UICamera.lastHit.collider != null && AccurateDrawCreateGObj.current.curTapObj != null && UICamera.lastHit.collider.name == AccurateDrawCreateGObj.current.curTapObj.name && !UICamera.lastHit.collider.CompareTag("Wall"))
        {
            AccurateDrawCreateGObj.current.cur2DDragObj = AccurateDrawCreateGObj.current.curTapObj;
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag"))
            {
                // A door is handled here only while AccurateDrawRoom reports canMoveDoor as false.
                // Otherwise cur2DDragObj is set, but neither the tag nor isDragFurniture changes.
                if (!AccurateDrawRoom.current.canMoveDoor)
                {
                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                    AccurateDrawCreateGObj.current._2DDragTag = 1;
                }

            }
            else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag"))
            {
                DrawRoomScript.drawRoomScript.isDragFurniture = true;
                AccurateDrawCreateGObj.current._2DDragTag = 2;
            }
			else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuAnchorTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuLabelTag")) {
				DrawRoomScript.drawRoomScript.isDragFurniture = true;
				AccurateDrawCreateGObj.current._2DDragTag = 3;
				curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
				if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuAnchorTag")) {
					// The partner element is found by the comment GUID plus a fixed suffix.
					// GameObject.Find returns null when no active object has that name, and the
					// update reads the partner's position on every move.
					beiZhuOther = GameObject.Find (curDragCommentData.GUID + "_2DInput");
				} else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuLabelTag")) {
					beiZhuOther = GameObject.Find (curDragCommentData.GUID + "_2DAnchor");
				}

			}
        }
    }

    /// <summary>
    /// Moves the 2D dragged object to the finger on each call, according to _2DDragTag. Nothing
    /// happens until drag begin has set cur2DDragObj.
    /// </summary>
    public void accurateDrawOnDragUpdate(DragGesture gesture)
    {
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
        {
            if (AccurateDrawCreateGObj.current._2DDragTag == 1)
            {
				if (!AccurateDrawRoom.current.canMoveDoor)
				{
	                // The finger position is converted to world space with the drawing camera. The
	                // local z is then forced to -5, so the door keeps the same depth in the 2D
	                // layer while it follows the finger.
	                AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = DrawRoomScript.drawRoomScript.cam.ScreenToWorldPoint(gesture.Position);
	                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5f);
				}


            }

            if (AccurateDrawCreateGObj.current._2DDragTag == 2)
            {
                // The previous local position is kept so that the move can be rolled back if it
                // leaves the room. The 2D local (x, y) is mapped to engine coordinates (x, 0, y).
                Vector3 oldL3 = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5f);
                AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = DrawRoomScript.drawRoomScript.cam.ScreenToWorldPoint(gesture.Position);
                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5f);

                Vector3 curFloorMarkV3 = new Vector3(
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0,
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y
                );

                IsPointInRoomResult isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, curFloorMarkV3);
                // The position is rolled back only when the engine check succeeds and reports the
                // point outside the room. If the check itself fails, the new position stays.
                // Related walls are redrawn only after a successful check.
                if (isPointInRoomResult.IsSuccess)
                {
                    if (!isPointInRoomResult.IsInRoom)
                    {
                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = oldL3;
                    }

                    AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
                }

            }
			if (AccurateDrawCreateGObj.current._2DDragTag == 3) {
				// The partner's local (x, y) is mapped to (x, 0, y), the same as the dragged
				// element. refreshCurDragBeiZhuLine always gets the non-anchor element first and
				// the anchor second, whichever of the two is being dragged.
				Vector3 othersLocalPos = new Vector3 (beiZhuOther.transform.localPosition.x, 0, beiZhuOther.transform.localPosition.y);
				if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuAnchorTag")) {
					curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData> ().myComment;
					// Like a door, the element follows the finger, but its local z is set to 0
					// rather than -5.
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = DrawRoomScript.drawRoomScript.cam.ScreenToWorldPoint (gesture.Position);
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3 (AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);

					Vector3 curBeiZhu3D = new Vector3 (AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
					AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine (othersLocalPos, curBeiZhu3D);
				} else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag ("BeiZhuLabelTag")) {
					curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData> ().myComment;
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = DrawRoomScript.drawRoomScript.cam.ScreenToWorldPoint (gesture.Position);
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3 (AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);

					Vector3 curBeiZhu3D = new Vector3 (AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
					AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine (curBeiZhu3D, othersLocalPos);

				}
			}
        }

    }

    /// <summary>
    /// Ends any 2D drag and clears isDragFurniture unconditionally. A floor-mark move is committed
    /// to the engine, while comment elements only get their selection line refreshed; door drags
    /// are not committed by this method. cur2DDragObj is cleared afterwards so that the update
    /// stops.
    /// </summary>
    public void accurateDrawOnDragEnd(DragGesture gesture)
    {
        DrawRoomScript.drawRoomScript.isDragFurniture = false;
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
        {
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag"))
            {
                DrawLineTo2D.current.setCurDrawLine2DObj(DrawRoomScript.drawRoomScript.ontapGObj, DrawLineTo2D.current.lastTapPos);

                // The engine position keeps the mark's stored height (Position.y) and takes x and
                // z from the dragged object's local x and y.
                Vector3 curFloorMarkV3 = new Vector3(
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curfloorMark.Position.y,
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y
                );
                // MoveMark gets the mark's own room, and its result is not read here.
                AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.curfloorMark.Room, AccurateDrawCreateGObj.current.curfloorMark, curFloorMarkV3);
            }
			else if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuAnchorTag") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("BeiZhuLabelTag")) {
				DrawLineTo2D.current.setCurDrawLine2DObj(AccurateDrawCreateGObj.current.cur2DDragObj, DrawLineTo2D.current.lastTapPos);
			}

            AccurateDrawCreateGObj.current.cur2DDragObj = null;
        }
    }

    /// <summary>
    /// Selects a 3D floor mark, wall mark or beam, or one of the 3D marking lines, under the
    /// pointer. RaycastAll returns hits in no defined order, and the loop stops at the first hit
    /// with a handled tag, so when several handled colliders overlap, any of them may win. The ray
    /// is built from Input.mousePosition, while fingerPos is used only for the drag-plane point.
    /// </summary>
    public void OnTap3D(Vector2 fingerPos)
    {
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit = Physics.RaycastAll(ray, 10000.0f);
        bool isColider = false;
        foreach (RaycastHit hiter in hit)
        {
            if (hiter.transform.CompareTag("3DFloorMarkTag"))
            {
                isColider = true;
                // clearCurMarkData runs before the new selection is stored. The selected object is
                // the collider's parent, not the collider itself.
                AccurateDrawCreateGObj.current.clearCurMarkData();
                AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                greenGObj(hiter.transform.gameObject);
                AccurateDrawCreateGObj.current.curfloorMark = hiter.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

                // Records the drag plane through the mark along its local right and forward axes,
                // which makes it horizontal in the mark's frame. It also records the grab offset
                // between the mark and the ray's hit on that plane. onDrag3DMarkUpadte reuses
                // exactly these values.
                dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
                dragL1 = GlobalObject.camera3D.transform.position;
                dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                // getLinePlanePoint intersects the camera-to-finger line with the mark's plane.
                // The distance from there to the mark position becomes mouseOffset.
                Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;


                AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);

                break;
            }

            if (hiter.transform.CompareTag("3DWallMarkTag"))
            {
                isColider = true;
                greenGObj(hiter.transform.gameObject);

                AccurateDrawCreateGObj.current.clearCurMarkData();
                AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                AccurateDrawCreateGObj.current.curWallMark = hiter.transform.GetComponent<WallMarkData>().myWallMark;

                dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                // Wall marks slide in an upright plane: the third point uses the mark's up axis
                // instead of forward.
                dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.up * 10);
                dragL1 = GlobalObject.camera3D.transform.position;
                dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;
                AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
                break;
            }

            if (hiter.transform.CompareTag("3DBeamTag"))
            {
                isColider = true;
                greenGObj(hiter.transform.gameObject);

                AccurateDrawCreateGObj.current.clearCurMarkData();
                AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                AccurateDrawCreateGObj.current.curBeam = hiter.transform.GetComponent<BeamData>().myBeam;

                dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                // Beams use the same plane built from the right and forward axes as floor marks.
                dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
                dragL1 = GlobalObject.camera3D.transform.position;
                dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;
                AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
                break;
            }


            if (hiter.transform.CompareTag("Marking3DLine"))
            {
                isColider = true;
                // Line taps act only when a mark is already selected. The mark kind then decides
                // curTapType and how the four lines pair up for the upper bound. If none of the
                // three mark kinds is set, length and type stay 0, but the message is still sent.
                if (AccurateDrawCreateGObj.current.curTapObj != null)
                {
                    TapMarkLineData tmpTapmarkLineData = new TapMarkLineData();
                    int maxValue = 0;
                    if (AccurateDrawCreateGObj.current.curfloorMark != null)
                    {
                        tmpTapmarkLineData.curTapType = 3;
                        if (hiter.transform.parent.gameObject.name == "Marking3DLineUp")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            // Length is the line's local x scale times default3DMarkLineSize,
                            // truncated. The partner line adds its own length only while it is
                            // active. For floor marks, Up pairs with Right, Down with Left, Left
                            // with Up and Right with Down. Example: a scale of 1.5 with a size of
                            // 100 gives 150.
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 1;

                            if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineDown")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 2;

                            if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 3;

                            if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }

                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineRight")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 4;

                            if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }


                    }
                    else if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        // For wall marks, Left pairs with Right using the x scale, and Down pairs
                        // with Up using the y scale.
                        tmpTapmarkLineData.curTapType = 4;

                        if (hiter.transform.parent.gameObject.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 1;

                            if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineRight")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 2;

                            if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }

                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineDown")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 3;

                            if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineUp")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 4;
                            
                            if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }

                    }
                    else if (AccurateDrawCreateGObj.current.curBeam != null)
                    {
                        // Beams use the same pairing and x scale as floor marks.
                        tmpTapmarkLineData.curTapType = 5;

                        if (hiter.transform.parent.gameObject.name == "Marking3DLineUp")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 1;
                            if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineDown")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 2;

                            if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }

                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 3;

                            if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                        else if (hiter.transform.parent.gameObject.name == "Marking3DLineRight")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(hiter.transform.parent.gameObject);
                            tmpTapmarkLineData.curLength = (int)(hiter.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tmpTapmarkLineData.type = 4;
                            if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
                            {
                                maxValue = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tmpTapmarkLineData.curLength;
                            }
                            else
                            {
                                maxValue = tmpTapmarkLineData.curLength;
                            }
                        }
                    }

                    // The mark GUID is the selected object's name up to the first underscore.
                    // Example: "abc_3D" gives "abc".
                    tmpTapmarkLineData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name.Split('_')[0];
                    tmpTapmarkLineData.changedLength = tmpTapmarkLineData.curLength;

                    AccurateDrawCreateGObj.current.curTapMarkingLineData = tmpTapmarkLineData;

                    string json = JsonMapper.ToJson(new TapMarkLineToiOSData() { MarginNum = (int)(tmpTapmarkLineData.curLength * ShareMethods.furnitureScale), MaxNum = (int)(maxValue * ShareMethods.furnitureScale), MinNum = 0 });
                    // The loop stops after a Marking3DLine hit only when a mark is selected.
                    // Otherwise the following hits are still examined.
                    CSencesController.Instance.fnTapMarginLine(json);
                    break;
                }
            }
        }
        // When no handled tag was hit, the whole 3D selection is dropped. That covers the
        // size-display target, the mark data and the room highlight, and the floor-mark wall
        // display is reset.
        if (!isColider)
        {
            if (DrawWallSizeInfo.current.currentXNT != null)
            {
                DrawWallSizeInfo.current.setCurrentXNTNull();
            }
            AccurateDrawCreateGObj.current.clearCurMarkData();
            clearRoomSelectedStatus();
            AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();

        }
    }
    

    /// <summary>
    /// Runs the detail action for the double-tapped 2D element, chosen by tag. Door, window and
    /// YaKou elements are selected exactly as on a single tap before the AccurateDrawRoom call. The
    /// EntranceDoor has its own call and is not selected. A floor mark is selected and its related
    /// walls shown before it is passed on. Labels and any other tag do nothing.
    /// </summary>
    public void OnDoubleTap2D()
    {
        if (UICamera.lastHit.collider != null)
        {
            switch (UICamera.lastHit.collider.tag)
            {
                case "2DDefaultDoorTag":
                    if (UICamera.lastHit.collider.name == "EntranceDoor")
                    {
                        // The entrance door is checked by name before the DoubleFaceAttachmentData
                        // test, so it never reaches the attachment path.
                        AccurateDrawRoom.current.doubleTapEntranceDoor();
                    }
                    else if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

						BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;


                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                    }
                    break;

                case "2DDefaultWinTag":
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                        BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                    }
                    break;

                case "2DDefaultYaKouTag":
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

						BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                    }
                    break;

                case "2DFloorMarkTag":
                    if (UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
                    {
                        clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;

                        AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();

                        BrareNia.Attachment.RoomFloorMark roomFloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;

                        AccurateDrawRoom.current.doubleTapFloorMark(roomFloorMark);
                    }
                    break;

				case "BeiZhuLabelTag" :
					break;
            }


        }
    }

    /// <summary>
    /// Local position of the 3D mark when its drag began. A wall mark whose drag ends off its wall
    /// or outside the height range is put back here.
    /// </summary>
    Vector3 curDrawWallmarkOldV3 = Vector3.zero;

    /// <summary>
    /// Double-tap counterpart of OnTap3D. With ProviderType 1 it only hands the mark, beam or
    /// attachment model to AccurateDrawRoom, leaving the selection and the drag plane as they were.
    /// Otherwise it selects the mark as a single tap does, without the green highlight, and then
    /// hands it over. Doors, windows and YaKou openings react only with ProviderType 1.
    /// </summary>
    public void OnDoubleTap3D(Vector2 fingerPos)
    {
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit = Physics.RaycastAll(ray, 10000.0f);
        foreach (RaycastHit hiter in hit)
        {
            if (hiter.transform.CompareTag("3DFloorMarkTag"))
            {
                // EnterDecoration sets ProviderType to 1, so this lighter path is the one used
                // after decoration has been entered.
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    AccurateDrawCreateGObj.current.curfloorMark = hiter.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                    if (AccurateDrawCreateGObj.current.curfloorMark != null)
                    {
                        AccurateDrawRoom.current.doubleTapFloorMark(AccurateDrawCreateGObj.current.curfloorMark);
                    }
                }
                else
                {
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curfloorMark = hiter.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                    Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;


                    AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);
                    if (AccurateDrawCreateGObj.current.curfloorMark != null)
                    {
                        AccurateDrawRoom.current.doubleTapFloorMark(AccurateDrawCreateGObj.current.curfloorMark);
                    }
                }
                break;
            }

            if (hiter.transform.CompareTag("3DWallMarkTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    AccurateDrawCreateGObj.current.curWallMark = hiter.transform.GetComponent<WallMarkData>().myWallMark;
                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
                    }
                }
                else
                {
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curWallMark = hiter.transform.GetComponent<WallMarkData>().myWallMark;

                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.up * 10);
                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                    Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;

                    AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
                    }
                }
                break;
            }

            if (hiter.transform.CompareTag("3DBeamTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {

                    AccurateDrawCreateGObj.current.curBeam = hiter.transform.GetComponent<BeamData>().myBeam;
                    if (AccurateDrawCreateGObj.current.curBeam != null)
                    {
                        AccurateDrawRoom.current.doubleTapBeam(AccurateDrawCreateGObj.current.curBeam);
                    }
                }
                else
                {
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    AccurateDrawCreateGObj.current.curTapObj = hiter.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curBeam = hiter.transform.GetComponent<BeamData>().myBeam;

                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
                    Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - fixionPint;
                    AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
                    if (AccurateDrawCreateGObj.current.curBeam != null)
                    {
                        AccurateDrawRoom.current.doubleTapBeam(AccurateDrawCreateGObj.current.curBeam);
                    }

                }
                break;
            }

            if (hiter.transform.CompareTag("3DDefaultDoorTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    // The 2D counterpart is found under accurateDraw2DParent by the 3D parent's
                    // name up to the first underscore. Nothing happens unless that object exists
                    // and carries DoubleFaceAttachmentData.
                    GameObject tmp2dDoorParentObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent,hiter.transform.parent.name.Split('_')[0]);
                    if (tmp2dDoorParentObj != null && tmp2dDoorParentObj.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = tmp2dDoorParentObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                    }
                }
                break;
            }
 
            if (hiter.transform.CompareTag("3DDefaultWinTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    GameObject tmp2dWinParentObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, hiter.transform.parent.name.Split('_')[0]);
                    if (tmp2dWinParentObj != null && tmp2dWinParentObj.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = tmp2dWinParentObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                    }
                }
                break;
            }

             if (hiter.transform.CompareTag("3DDefaultYaKouTag"))
            {
                 if (ShareMethods.currentProgramData.ProviderType == 1)
                 {
                     GameObject tmp2dYakouParentObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, hiter.transform.parent.name.Split('_')[0]);
                     if (tmp2dYakouParentObj != null && tmp2dYakouParentObj.GetComponent<DoubleFaceAttachmentData>() != null)
                     {
                         BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment = tmp2dYakouParentObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                         AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
                     }
                 }
                break;
             }

            // This runs only for a hit whose tag matched none of the branches above, so every
            // unhandled hit clears the mark data before the loop looks at the next one.
            AccurateDrawCreateGObj.current.clearCurMarkData();
        }
    }

    /// <summary>
    /// Starts a 3D mark drag when the collider under the pointer belongs to the selected mark; the
    /// collider's parent name is compared with curTapObj's name. It also records the starting local
    /// position, which is used if a wall-mark drag must be rolled back.
    /// </summary>
    public void OnDrag3DMarkBegin(Vector2 fingerPos)
    {
        if (AccurateDrawCreateGObj.current.curTapObj != null)
        {
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Physics.Raycast reports only the nearest collider, unlike the RaycastAll in the tap
            // handlers, so a mark behind another collider cannot start a drag.
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.transform.parent != null && hit.collider.transform.parent.name == AccurateDrawCreateGObj.current.curTapObj.name)
                {
                    _3DIsBeginDrag = true;
                    Debug.Log("111");
                    // Camera orbiting is switched off through both the component's enabled flag
                    // and its isrotate field. onDrag3DMarkEnd turns both back on.
                    GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                    GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj = hit.collider.transform.parent.gameObject;
                    curDrawWallmarkOldV3 = new Vector3(
                        AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y,
                        AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z
                    );
                }
            }
        }
    }

    /// <summary>
    /// Moves the dragged 3D mark to where the finger ray meets the plane stored at tap time, plus
    /// the grab offset. Floor marks and beams are checked against their room and reverted to their
    /// previous local position when the engine reports them outside. Wall marks are not checked
    /// until the drag ends.
    /// </summary>
    public void onDrag3DMarkUpadte(Vector2 fingerPos)
    {
        if (_3DIsBeginDrag && AccurateDrawCreateGObj.current.cur3DDragMarkObj != null)
        {
            Vector3 oldL3 = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
            dragL1 = GlobalObject.camera3D.transform.position;
            dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
            Vector3 fixionPint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
            Vector3 resultFixionPint = fixionPint + mouseOffset;
            Vector3 oldPointPos = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position.z);

            // The move is applied first and checked afterwards. oldL3 holds the local position
            // from before this update, for the rollback.
            AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position = resultFixionPint;
            if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                // Local units are multiplied by ShareMethods.exceptNum to get engine units before
                // the room check. The commit at drag end uses the same scaling.
                Vector3 tmpmarkPos = AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum;
                IsPointInRoomResult isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, tmpmarkPos);
                if (isPointInRoomResult.IsSuccess)
                {
                    if (!isPointInRoomResult.IsInRoom)
                    {
                        AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition = oldL3;
                    }
                }



                AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                Vector3 tmpmarkPos = AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum;
                IsPointInRoomResult isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curBeam.Room, tmpmarkPos);
                if (isPointInRoomResult.IsSuccess)
                {
                    if (!isPointInRoomResult.IsInRoom)
                    {
                        AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition = oldL3;
                    }
                }

                AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }


        }
    }


    /// <summary>
    /// Ends a 3D drag. It re-enables camera orbiting and the DragRecognizer even when no drag was
    /// active, then commits the move to the engine for whichever mark kind is selected. Engine
    /// errors are only logged, and cur3DDragMarkObj is cleared in every case.
    /// </summary>
    public void onDrag3DMarkEnd(Vector2 fingerPos)
    {
        _3DIsBeginDrag = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        GlobalObject.camera3D.GetComponent<DragRecognizer>().enabled = true;
        if (AccurateDrawCreateGObj.current.cur3DDragMarkObj != null)
        {
            if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.curfloorMark.Room, AccurateDrawCreateGObj.current.curfloorMark, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!result.IsSuccess)
                {
                    Debug.Log("Ondrag end Move floor Mark Error =" + result.ErrorMessage);
                }
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                bool isoutOfWallValue = false;
                // A wall mark is rejected when its unscaled local y is below 0 or above
                // houseHeight, or when its scaled (x, z) position is not on the wall segment. A
                // rejected mark goes back to its start position, and the engine is still asked to
                // move it to where it now stands.
                if (AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y < 0 || AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y > ShareMethods.currentProgramData.houseHeight)
                {
                    isoutOfWallValue = true;
                }

                if (!isoutOfWallValue)
                {
                    // Wall end points are taken as (X, Z) in engine units. The mark's local x and
                    // z are multiplied by exceptNum so that CheckPointInSegment compares like with
                    // like.
                    Vector2 wallBeginV2 = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.Z);
                    Vector2 wallEndV2 = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.Z);

                    Vector2 markV2 = new Vector2(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x * ShareMethods.exceptNum, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z * ShareMethods.exceptNum);

                    if (!DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallBeginV2, wallEndV2, markV2))
                    {
                        isoutOfWallValue = true;
                    }

                }


                if (isoutOfWallValue)
                {
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition = curDrawWallmarkOldV3;
                    AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
                }

                // Wall marks are moved within getCurRoom(), whereas floor marks and beams use
                // their own Room.
                CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.getCurRoom(), AccurateDrawCreateGObj.current.curWallMark, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!result.IsSuccess)
                {
                    Debug.Log("3DOndrag end Move wall Mark Error =" + result.ErrorMessage);
                }
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                // Beams go through MoveBeam rather than MoveMark, with the beam's own room.
                CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.MoveBeam(AccurateDrawCreateGObj.current.curBeam.Room, AccurateDrawCreateGObj.current.curBeam, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!result.IsSuccess)
                {
                    Debug.Log("3DOndrag end Move beam Error =" + result.ErrorMessage);
                }
            }
        }
        AccurateDrawCreateGObj.current.cur3DDragMarkObj = null;
    }

    /// <summary>
    /// 设置(2DUI与3DUI两种状态)房间的选中状态
    /// </summary>
    public void setRoomSelectedStatus(string roomName)
    {
        // Clears the mark data and any previous highlight first. With CurUsePort 1 it only
        // highlights the last drawn 2D product. Otherwise it picks the first room whose GUID
        // appears anywhere in roomName, stores that GUID as the clicked room, and turns its walls
        // and wall points green.
        Debug.Log("设置房间选中状态");
        AccurateDrawCreateGObj.current.clearCurMarkData();
        clearRoomSelectedStatus();

        if (ShareMethods.currentProgramData.CurUsePort == 1)
        {
            ToCSpriteShareMethods.current.lastDraw2DProductObjGreen();
        }
        else
        {
            List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            if (gaiaRooms != null && gaiaRooms.Count > 0)
            {
                foreach (GaiaRoom gaiaRoom in gaiaRooms)
                {
                    // This tests containment, not equality, so a name such as "<guid>_floor" still
                    // matches its room.
                    if (roomName.Contains(gaiaRoom.GUID))
                    {
                        ShareMethods.currentClickRoomGUID = gaiaRoom.GUID;

                        List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();

                        foreach (GaiaWall wall in gaiaWalls)
                        {
                            // A wall or point without a 2D object is skipped individually; the
                            // rest of the room is still highlighted.
                            GameObject wallGameObj = current.get2DWallGObjByName(wall.GUID);
                            if (wallGameObj != null)
                                wallGameObj.transform.GetComponent<UITexture>().color = UnityEngine.Color.green;

                            GameObject beginPoint = get2DWallPoint(wall.StartingPoint.GUID);
                            GameObject endPoint = get2DWallPoint(wall.EndingPoint.GUID);
                            if (beginPoint != null)
                                beginPoint.GetComponent<UISprite>().color = UnityEngine.Color.green;
                            if (endPoint != null)
                                endPoint.GetComponent<UISprite>().color = UnityEngine.Color.green;
                        }

                        if (ShareMethods.currentProgramData.ProviderType == 1)
                        {
                            // With ProviderType 1 the camera is retargeted on the room's points
                            // whose DeleteStatus is not 1, with 2800 as the second argument.
                            // Nothing is retargeted when the room DTO or its point list is null or
                            // empty.
                            List<RoomPointDto> roomPoints = new List<RoomPointDto>();

                            RoomDto tmpRoomDto = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
                            if (tmpRoomDto != null && tmpRoomDto.PointGUIDList != null && tmpRoomDto.PointGUIDList.Count > 0)
                            {
                                foreach (string tmp in tmpRoomDto.PointGUIDList)
                                {
                                    RoomPointDto tmpRoomPointDto = ShareMethods.GetPointDataByGUID(tmp);
                                    if (tmpRoomPointDto != null)
                                    {
                                        if (tmpRoomPointDto.DeleteStatus != 1)
                                        {
                                            roomPoints.Add(tmpRoomPointDto);
                                        }
                                    }
                                }


                                DrawRoomScript.drawRoomScript.currentRoomChooseNumber = 1;
                                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(roomPoints, 2800);
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 清除房间的选中状态
    /// </summary>
    public void clearRoomSelectedStatus()
    {
        // Resets every room's walls to black and their end points to white, and clears the
        // clicked-room GUID. Walls without a 2D object are skipped. The final display refresh runs
        // only when ontapGObj is null at call time. Tap handlers call this before assigning their
        // new object, so the test sees the previous selection.
        ShareMethods.currentClickRoomGUID = string.Empty;

        List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        if (gaiaRooms != null && gaiaRooms.Count > 0)
        {
            foreach (GaiaRoom gaiaRoom in gaiaRooms)
            {
                List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();

                foreach (GaiaWall wall in gaiaWalls)
                {
                    GameObject wallGameObj = current.get2DWallGObjByName(wall.GUID);
                    if (wallGameObj == null)
                    {
                        continue;
                    }
                    else
                    {
                        wallGameObj.transform.GetComponent<UITexture>().color = UnityEngine.Color.black;
                        GameObject beginPoint = get2DWallPoint(wall.StartingPoint.GUID);
                        GameObject endPoint = get2DWallPoint(wall.EndingPoint.GUID);
                        beginPoint.GetComponent<UISprite>().color = UnityEngine.Color.white;
                        endPoint.GetComponent<UISprite>().color = UnityEngine.Color.white;
                    }
                }
            }
        }

        if (DrawRoomScript.drawRoomScript.ontapGObj == null)
        {
            AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
            AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
        }
    }


    /// <summary>
    /// 点击墙时 通过名字获得2D墙对象
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public GameObject get2DWallGObjByName(string guid)
    {
        // Searches only the direct children of accurateDraw2DParent for one named exactly guid.
        // Returns the first match, or null; deeper descendants are never visited.
        GameObject myfloor2D = null;
        for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
        {
            GameObject floorPart2D = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
            if (floorPart2D != null && floorPart2D.name == guid)
            {
                myfloor2D = floorPart2D;
                break;
            }
        }
        return myfloor2D;
    }

    //根据guid查找墙点对象
    public GameObject get2DWallPoint(string guid)
    {
        // Same direct-child search as get2DWallGObjByName, used for wall end points, which are
        // named by their point GUID under the same parent.
        GameObject point = null;
        for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
        {
            GameObject floorPart2D = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
            if (floorPart2D != null && floorPart2D.name == guid)
            {
                point = floorPart2D;
                break;
            }
        }
        return point;
    }

    /// <summary>
    /// 闭合房间
    /// </summary>
    public void biHeRoom(int num, bool isAddUndoRedo)
    {

        // In either help mode, native code is told the current help step before the room is
        // closed. Unlike addPoint, this method does not advance the step.
        if (AccurateDrawRoom.current.isHelp)
        {
            CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap + string.Empty);
        }

        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + string.Empty);
        }
        
        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();
        Vector3 tmpV3 = new Vector3();
        // num picks which of the two suggested closing positions to use, with 2D (x, y) mapped to
        // engine (x, 0, y). Any other num leaves the target at the origin.
        if (num == 1)
        {
            tmpV3 = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos1.x, 0, AccurateDrawCreateGObj.current.biheBtnPos1.y)
;
        }
        else if (num == 2)
        {
            tmpV3 = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos2.x, 0, AccurateDrawCreateGObj.current.biheBtnPos2.y)
;
        }

        // The room is closed from its last point to the chosen target. Only on success are the
        // closing buttons removed, the room rerendered and drawing mode ended, and a FreeDrawBiHe
        // undo step recorded when requested. A failure is only logged.
        CommonActionResult commonActionResult = AccurateDrawCreateGObj.current.drawingEnginee.CloseRoom(gaiaRoom, gaiaRoom.GetLastPoint(), tmpV3);
        
        if (!commonActionResult.IsSuccess)
        {
            Debug.Log(commonActionResult.ErrorMessage);
        }
        else
        {
            AccurateDrawCreateGObj.current.clearBiHeGObj();
            AccurateDrawCreateGObj.current.RenderCurrentRoom(null);
            DrawRoomScript.drawRoomScript.isDrawRoom = false;
            if (isAddUndoRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawBiHe, Vector3.zero, Vector3.zero, null);
            }

        }
    }

    /// <summary>
    /// 添加点
    /// </summary>
    /// <param name="v3"></param>
    public void addPoint(Vector3 v3, bool isAddUndoRedo)
    {

        // In help mode the guided sequence stops accepting points at step 3. Before that, native
        // code is sent the current step and the step is advanced. Example: helpCurTap 1 sends "1"
        // and becomes 2.
        if (AccurateDrawRoom.current.isHelp)
        {
            if (AccurateDrawRoom.current.helpCurTap == 3)
                return;
            CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap + string.Empty);
            AccurateDrawRoom.current.helpCurTap = AccurateDrawRoom.current.helpCurTap + 1;
        }

        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            if (AccurateDrawRoom.current.helpCurTap == 3)
                return;

            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + string.Empty);
            AccurateDrawRoom.current.helpCurTap = AccurateDrawRoom.current.helpCurTap + 1;
        }

        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();
        // 2D (x, y) becomes engine (x, 0, y). A point closer than 10 units to the room's last
        // point is ignored. Example: a last point at (100, 0, 200) and a new point at (105, 0,
        // 205) are about 7.07 apart, so nothing is added.
        Vector3 tmpV3 = new Vector3(v3.x, 0, v3.y);

        if (Vector3.Distance(tmpV3, gaiaRoom.GetLastPoint().ToVector3()) < 10.0F)
        {
            return;
        }

        // On success the engine's suggested closing points are shown and the room is rerendered.
        // When requested, the undo step records the original v3 exactly as it was passed in.
        AddPointToLineActionResult addPointToLineActionResult = AccurateDrawCreateGObj.current.drawingEnginee.AddPointToRoom(gaiaRoom, gaiaRoom.GetLastPoint(), tmpV3);
        if (!addPointToLineActionResult.IsSuccess)
        {
            Debug.Log(addPointToLineActionResult.ErrorMessage);
        }
        else
        {
            //闭合提示
            AccurateDrawCreateGObj.current.createSuggestionClisingPoints(addPointToLineActionResult.SuggestionClosingPoints);
            //更新绘图
            AccurateDrawCreateGObj.current.RenderCurrentRoom(null);
            if (isAddUndoRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddPoint, v3, Vector3.zero, null);
            }
        }


    }

    //拖动线段 设置线段的始末点
    public void dragWallEndSetPoing(string dragWallGUID, string startPGUID, string endPGUID, Vector2 startPV2, Vector2 endPV2)
    {
        // Looks up both end points by GUID and asks the engine to move them to the new 2D
        // positions. On success everything is rerendered and a FreeDrawDragWall undo step is
        // recorded, with no flag to suppress it. On failure only a log line is written.
        GaiaPoint startPoint = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetPoint(startPGUID);
        GaiaPoint endPoint = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetPoint(endPGUID);

        CommonActionResult dragResult = AccurateDrawCreateGObj.current.drawingEnginee.DragWallEndSetPoint(startPoint, endPoint, startPV2, endPV2);

        if (!dragResult.IsSuccess)
        {
            Debug.Log("移动墙错误");
        }
        else
        {
            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
            GaiaWall gaiaWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(dragWallGUID);
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawDragWall, Vector3.zero, Vector3.zero, null);
        }
    }

    /// <summary>
    /// 设置墙的长度
    /// </summary>
    /// <param name="number"></param>
    public void setTheLengthOfTheWall(int number, GameObject wall, bool isAddUndoRedo)
    {
        // The wall's DTO is cloned before the change, so the undo step keeps the old values.
        RoomWallDto oldRoomWallDto = ShareMethods.GetWallDataByGUID(wall.name).Clone();

        GaiaWall mywall = current.GetGaiaWallByWallGUID(wall.name);
        // The input is divided by 10 using integer division before it reaches the engine, which
        // drops the last digit. Example: 2345 becomes 234.
        int inputL = number / 10;
        SetWallDistanceActionResult setWallDistanceActionResult = AccurateDrawCreateGObj.current.drawingEnginee.SetWallDistance(mywall.Room, mywall, inputL);

        //set error
        if (!setWallDistanceActionResult.IsSuccess)
        {

            // A failure is shown to the user through fnAlertMessage and also logged. The rooms are
            // rebuilt only on success.
            CSencesController.Instance.fnAlertMessage("尺寸错误 : " + setWallDistanceActionResult.ErrorMessage);
            Debug.Log("尺寸错误");
        }
        else
        {
            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
            if (isAddUndoRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawChangeWallLength, Vector3.zero, Vector3.zero, oldRoomWallDto);
                oldRoomWallDto = null;
            }
        }
    }

    public void setBeiZhuInput(string input)
    {
        // The comment comes from the CommentData of the tapped object; with nothing tapped, null
        // is passed to the engine. On success, a coroutine run on this component refreshes the
        // displayed content.
        Comment myComment = null;
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            myComment = DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment;
        }

        ManagerCommentResult managerCommentResult = AccurateDrawCreateGObj.current.drawingEnginee.UpdateCommentContent(myComment, input);
        if (!managerCommentResult.IsSuccess)
        {
            Debug.Log("setWallDistance crror =" + managerCommentResult.ErrorMessage);
            CSencesController.Instance.fnAlertMessage("尺寸错误 : " + managerCommentResult.ErrorMessage);
        }
        else
        {
            StartCoroutine(AccurateDrawCreateGObj.current.refreshCurTapCommentContent(myComment));
        }
    }

    /// <summary>
    /// 添加mark数据根据数据
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="V3"></param>
    public void addMarkByData(AddMarkData markData, Vector3 addPoint, GameObject hitGObj)
    {
        // Dispatches on MarkType: 1 floor mark, 2 wall mark or beam, 3 comment, 4 door, 5 window,
        // 6 hole. Any other value adds nothing. Every handler except the comment one checks what
        // hitGObj is and reports a refusal to native code itself.
        if (markData.MarkType == 1)
        {
            addRoomFloorMark(markData, addPoint, hitGObj);
        }

        if (markData.MarkType == 2)
        {
            addWallMark(markData, addPoint, hitGObj);
        }

        if (markData.MarkType == 3)
        {
            addComment(markData, addPoint);
        }

        if (markData.MarkType == 4)
        {
            add2DDoor(markData, addPoint, hitGObj);
        }

        if (markData.MarkType == 5)
        {
            add2DWin(markData, addPoint, hitGObj);
        }

        if (markData.MarkType == 6)
        {
            add2Dhole(markData, addPoint, hitGObj);
        }
    }
    

    /// <summary>
    /// 添加房间地面标记
    /// 长宽高为对应的宽、高、厚
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="V3"></param>
    public void addRoomFloorMark(AddMarkData markData, Vector3 FloorMarkPosint, GameObject floorGObj)
    {
        // A floor mark may only be dropped on an object tagged Floor. Native code is told through
        // fnDragMarkDontAdd whether the drop was refused (true) or accepted (false) before any
        // engine call.
        if (floorGObj == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (floorGObj.CompareTag("Floor"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }

        }

        if (ShareMethods.CheckPlatformIsiOS())
        {
            // On iOS the point is first converted from world space into accurateDraw2DParent's
            // local space. On other platforms it is used as given.
            FloorMarkPosint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(FloorMarkPosint);
        }

        // The room GUID is the floor object's name up to the first underscore. The 2D (x, y)
        // becomes engine (x, 0, y).
        GaiaRoom getroom = current.GetGaiaRoomByRoomGUID(floorGObj.name.Split('_')[0]);
        List<GaiaPoint> tmpPointList = getroom.GetPoints();
        Specification3 tmpSpeci3 = new Specification3()
        {
            Length = markData.Length,
            Width = markData.Width,
            Height = markData.Height
        };
        Vector3 tmpV3 = new Vector3(FloorMarkPosint.x, 0, FloorMarkPosint.y);
        
        // Unrecognised names fall back to LowWaterLevel.
        RoomFloorMarkType tmpFloorType = RoomFloorMarkType.LowWaterLevel;
        // Names are matched as exact strings. The size fields pass through unchanged as Length,
        // Width and Height.
        switch (markData.Name)
        {
            case "柱子":
                tmpFloorType = RoomFloorMarkType.Pillar;
                break;

            case "马桶位":
          		tmpFloorType = RoomFloorMarkType.Toilet;
              	break;

        case "地漏位":
            tmpFloorType = RoomFloorMarkType.Drain;
			break;

        case "上水位":
            tmpFloorType = RoomFloorMarkType.UpWaterLevel;
			break;

        case "下水位":
            tmpFloorType = RoomFloorMarkType.LowWaterLevel;
			break;
        }

        ManagerRoomFloorMarkResult managerRoomFloorMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.AddRoomFloorMark(getroom, tmpFloorType, tmpV3, tmpSpeci3);
        if (!managerRoomFloorMarkResult.IsSuccess)
        {
            Debug.Log("addRoomFloorMark =" + managerRoomFloorMarkResult.ErrorMessage);
        }
        else
        {
            // A 2D object is created only for the mark that the engine reports as added. A failure
            // is only logged.
            AccurateDrawCreateGObj.current.CreateFloorMarkGobjByFloorMark(managerRoomFloorMarkResult.AffactedRoomFloorMark);
        }
    }
    /// <summary>
    /// 检查门（窗）是否组成双面门（窗） 
    /// </summary>
    /// <param name="backWall">被放置墙虚拟数据</param>
    /// <param name="addV2">第一次添加点</param>
    /// <param name="movedV2">虚拟门位置</param>
    /// <param name="faceWall">与被添加墙相交墙虚拟数据</param>
    /// <param name="faceWallIntersectionPoint">交点</param>
    public void checkDoubleFaceAttachmentFaceInFaceWall(GaiaWall backWall, Vector2 addV2, Vector2 movedV2, out GaiaWall faceWall, out Vector3 faceWallIntersectionPoint)
    {
        // The outputs start as null and zero and stay so when no wall qualifies. Only walls of
        // other rooms are considered, and the loop never exits early, so if several walls qualify,
        // the last one in the engine's list wins.
        faceWall = null;
        faceWallIntersectionPoint = Vector3.zero;

        Dest.Math.Segment2 allLenSegment = new Dest.Math.Segment2(addV2, movedV2);

        List<GaiaWall> gaiaWalls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        foreach (GaiaWall tmpGaiaWall in gaiaWalls)
        {
            if (tmpGaiaWall.Room.GUID != backWall.Room.GUID)
            {
                Vector2 WallStart = new Vector2(tmpGaiaWall.StartingPoint.ToVector3().x, tmpGaiaWall.StartingPoint.ToVector3().z);
                Vector2 WallEnd = new Vector2(tmpGaiaWall.EndingPoint.ToVector3().x, tmpGaiaWall.EndingPoint.ToVector3().z);
                Vector2 backWallStart = new Vector2(backWall.StartingPoint.ToVector3().x, backWall.StartingPoint.ToVector3().z);
                Vector2 backWallEnd = new Vector2(backWall.EndingPoint.ToVector3().x, backWall.EndingPoint.ToVector3().z);

                Dest.Math.Segment2 WallSegement = new Dest.Math.Segment2(WallStart, WallEnd);

                Vector2 result = Vector2.zero;
                // The probe is tested only when GetIntersection returns 0 for the two wall lines.
                // Dest.Math then checks whether the probe from addV2 to movedV2 crosses the
                // candidate wall; only a single-point crossing counts, not an overlap.
                int crossValue = DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(WallStart, WallEnd, backWallStart, backWallEnd, out result);

                if (crossValue == 0)
                {
                    Dest.Math.Segment2Segment2Intr tmpIntr;
                    bool isCross = Dest.Math.Intersection.FindSegment2Segment2(ref allLenSegment, ref WallSegement, out tmpIntr);

                    if (isCross)
                    {
                        if (tmpIntr.IntersectionType == Dest.Math.IntersectionTypes.Point)
                        {
                            // The crossing point's 2D coordinates go into x and y of the Vector3
                            // output, and callers convert it back to a Vector2.
                            faceWallIntersectionPoint = (Vector3)tmpIntr.Point0;
                            faceWall = tmpGaiaWall;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Places a door on the 2D wall under the drop point. It becomes a double-face attachment
    /// shared with another room's wall when a probe from the door's point crosses that wall, and a
    /// single-wall attachment otherwise. The probe end comes from a helper child of a temporary
    /// copy of the door prefab. add2DWin and add2Dhole follow the same steps.
    /// </summary>
    public void add2DDoor(AddMarkData markData, Vector3 V3, GameObject wall)
    {
        if (wall == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (wall.CompareTag("Wall"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }
        }

        GaiaWall getWall = null;
        // The wall model is the engine wall whose GUID equals the hit object's name.
        getTheCurrentSelectionOfWall(wall, out getWall);

        // Unlike addRoomFloorMark, this method converts the drop point into the 2D parent's local
        // space on every platform.
        Vector3 outV3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);

        Specification3 tmpSpeci3 = new Specification3()
        {
            Length = markData.Length,
            Width = markData.Width,
            Height = markData.Height
        };


        bool imAdsorbson = false;
        // The drop point is snapped onto the wall segment with a snapping range of 40.
        // whichStartDis is then the distance from the wall start to the snapped point. Example: a
        // start at (0, 0) and a snapped point at (150, 0) give 150, which the engine receives
        // truncated.
        int adjustRange = 40;
        Vector2 pointOnLine;
        Vector2 vPoint = new Vector2(outV3.x, outV3.y);
        Vector2 wallLB = new Vector2(getWall.StartingPoint.ToVector3().x, getWall.StartingPoint.ToVector3().z);
        Vector2 wallLE = new Vector2(getWall.EndingPoint.ToVector3().x, getWall.EndingPoint.ToVector3().z);

        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(wallLB, wallLE, vPoint, adjustRange, out pointOnLine, out imAdsorbson);

        //判断是否为双面门
        float whichStartDis = Vector2.Distance(wallLB, pointOnLine);

        //计算记录虚拟门能否组成双面门参数
        GameObject virtualDoor = (GameObject)NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawDoorPrefab);
        // A temporary copy of the door prefab is placed at the snapped point and rotated about z
        // to the wall angle plus 180 degrees. Its closingfalngpoint child, moved to local (0,
        // Width + 10, 0), gives the probe end in the 2D parent's space. Example: a Width of 24
        // puts the end 34 units along the copy's local y axis.
        virtualDoor.transform.localPosition = new Vector3(pointOnLine.x, pointOnLine.y, 0);

        float num2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallLB, wallLE);
        virtualDoor.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, num2 + 180));

        GameObject RelatedPoint = ShareMethods.GetSubGameObjectBySubName(virtualDoor, "closingfalngpoint");

        Vector2 movedPointPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);
        Vector3 movedV3 = new Vector3(movedPointPos.x, 0, movedPointPos.y);

        RelatedPoint.transform.localPosition = new Vector3(0, (float)(tmpSpeci3.Width + 10), 0);

        Vector2 movedPointV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);

        // The copy has served its purpose once the probe end is read. Object.Destroy removes it
        // later in the frame.
        Object.Destroy(virtualDoor);




        GaiaWall faceWall;
        Vector3 faceWallIntersectionPoint;

        checkDoubleFaceAttachmentFaceInFaceWall(
                        getWall, pointOnLine, movedPointV2,
                        out faceWall, out faceWallIntersectionPoint
                    );

        if (faceWall != null) //有交点判定为双面门 
        {
            Vector2 faceWallStart = new Vector2(faceWall.StartingPoint.ToVector3().x, faceWall.StartingPoint.ToVector3().z);
            // FaceWall_Dis is measured from the face wall's start to the crossing point. The
            // engine gets the face wall first, with that offset, and then the wall dropped on,
            // with whichStartDis. The face wall's room is the one rerendered.
            float FaceWall_Dis = Vector2.Distance(faceWallStart, (Vector2)faceWallIntersectionPoint);

            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(
                    faceWall, getWall, AttachmentType.Door,
                    tmpSpeci3,
                    (int)FaceWall_Dis, (int)whichStartDis,
                 0
                 );
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                AccurateDrawCreateGObj.current.RenderCurrentRoom(faceWall.Room);
            }
        }
        else
        {

            // A single-wall door is added with whichStartDis and false as the last argument.
            // Windows pass true there, and holes pass false.
            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(getWall, AttachmentType.Door, tmpSpeci3,
                                                                                            (int)whichStartDis, 0, false);
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.IsSuccess);
                AccurateDrawCreateGObj.current.RenderCurrentRoom(getWall.Room);
            }
        }

    }

    /// <summary>
    /// Same procedure as add2DDoor, but with the window prefab and AttachmentType.Window. The
    /// single-wall call passes true as its last argument, where doors and holes pass false.
    /// </summary>
    public void add2DWin(AddMarkData markData, Vector3 V3, GameObject wall)
    {

        if (wall == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (wall.CompareTag("Wall"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }
        }
        GaiaWall getWall = null;
        getTheCurrentSelectionOfWall(wall, out getWall);

        Vector3 outV3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);

        Specification3 tmpSpeci3 = new Specification3()
        {
            Length = markData.Length,
            Width = markData.Width,
            Height = markData.Height
        };

        bool imAdsorbson = false;
        int adjustRange = 40;
        Vector2 pointOnLine;
        Vector2 vPoint = new Vector2(outV3.x, outV3.y);
        Vector2 wallLB = new Vector2(getWall.StartingPoint.ToVector3().x, getWall.StartingPoint.ToVector3().z);
        Vector2 wallLE = new Vector2(getWall.EndingPoint.ToVector3().x, getWall.EndingPoint.ToVector3().z);

        // Windows use the same snapping range of 40 as doors and holes.
        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(wallLB, wallLE, vPoint, adjustRange, out pointOnLine, out imAdsorbson);

        //判断是否为双面窗
        float whichStartDis = Vector2.Distance(wallLB, pointOnLine);

        // This temporary copy uses AccurateDrawWinPrefab, so the probe end comes from the window
        // prefab's own closingfalngpoint child.
        GameObject virtualDoor = (GameObject)NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawWinPrefab);
        virtualDoor.transform.localPosition = new Vector3(pointOnLine.x, pointOnLine.y, 0);

        float num2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallLB, wallLE);
        virtualDoor.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, num2 + 180));

        GameObject RelatedPoint = ShareMethods.GetSubGameObjectBySubName(virtualDoor, "closingfalngpoint");

        Vector2 movedPointPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);
        Vector3 movedV3 = new Vector3(movedPointPos.x, 0, movedPointPos.y);

        RelatedPoint.transform.localPosition = new Vector3(0, (float)(tmpSpeci3.Width + 10), 0);

        Vector2 movedPointV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);

        Object.Destroy(virtualDoor);



        GaiaWall faceWall;
        Vector3 faceWallIntersectionPoint;

        checkDoubleFaceAttachmentFaceInFaceWall(
            getWall, pointOnLine, movedPointV2,
            out faceWall, out faceWallIntersectionPoint
        );

        if (faceWall != null) //有交点判定为双面窗 
        {
            Vector2 faceWallStart = new Vector2(faceWall.StartingPoint.ToVector3().x, faceWall.StartingPoint.ToVector3().z);
            float FaceWall_Dis = Vector2.Distance(faceWallStart, (Vector2)faceWallIntersectionPoint);

            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(
                faceWall, getWall, AttachmentType.Window,
                tmpSpeci3,
                (int)FaceWall_Dis, (int)whichStartDis,
                0
                 );
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                AccurateDrawCreateGObj.current.RenderCurrentRoom(faceWall.Room);
            }
        }
        else
        {

            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(getWall, AttachmentType.Window, tmpSpeci3,
                                                                                            (int)whichStartDis, 0, true);
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                AccurateDrawCreateGObj.current.RenderCurrentRoom(getWall.Room);
            }
        }




    }

    /// <summary>
    /// Same procedure as add2DDoor, but with the hole prefab and AttachmentType.Pass. The
    /// single-wall call passes false as its last argument.
    /// </summary>
    public void add2Dhole(AddMarkData markData, Vector3 V3, GameObject wall)
    {
        if (wall == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (wall.CompareTag("Wall"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }
        }

        GaiaWall getWall = null;
        getTheCurrentSelectionOfWall(wall, out getWall);

        Vector3 outV3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);

        Specification3 tmpSpeci3 = new Specification3()
        {
            Length = markData.Length,
            Width = markData.Width,
            Height = markData.Height
        };

        bool imAdsorbson = false;
        int adjustRange = 40;
        Vector2 pointOnLine;
        Vector2 vPoint = new Vector2(outV3.x, outV3.y);
        Vector2 wallLB = new Vector2(getWall.StartingPoint.ToVector3().x, getWall.StartingPoint.ToVector3().z);
        Vector2 wallLE = new Vector2(getWall.EndingPoint.ToVector3().x, getWall.EndingPoint.ToVector3().z);

        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(wallLB, wallLE, vPoint, adjustRange, out pointOnLine, out imAdsorbson);

        //判断是否为双面门
        float whichStartDis = Vector2.Distance(wallLB, pointOnLine);

        //计算记录虚拟门能否组成双面门参数
        GameObject virtualDoor = (GameObject)NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawHolePrefab);
        virtualDoor.transform.localPosition = new Vector3(pointOnLine.x, pointOnLine.y, 0);

        float num2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallLB, wallLE);
        virtualDoor.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, num2 + 180));

        GameObject RelatedPoint = ShareMethods.GetSubGameObjectBySubName(virtualDoor, "closingfalngpoint");

        Vector2 movedPointPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);
        Vector3 movedV3 = new Vector3(movedPointPos.x, 0, movedPointPos.y);

        RelatedPoint.transform.localPosition = new Vector3(0, (float)(tmpSpeci3.Width + 10), 0);

        Vector2 movedPointV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(RelatedPoint.transform.position);

        Object.Destroy(virtualDoor);


        GaiaWall faceWall;
        Vector3 faceWallIntersectionPoint;

        checkDoubleFaceAttachmentFaceInFaceWall(
                        getWall, pointOnLine, movedPointV2,
                        out faceWall, out faceWallIntersectionPoint
                    );

        if (faceWall != null) //有交点判定为双面门 
        {
            Vector2 faceWallStart = new Vector2(faceWall.StartingPoint.ToVector3().x, faceWall.StartingPoint.ToVector3().z);
            float FaceWall_Dis = Vector2.Distance(faceWallStart, (Vector2)faceWallIntersectionPoint);

            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(
                    faceWall, getWall, AttachmentType.Pass,
                    tmpSpeci3,
                    (int)FaceWall_Dis, (int)whichStartDis,
                 0
                 );
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                AccurateDrawCreateGObj.current.RenderCurrentRoom(faceWall.Room);
            }
        }
        else
        {

            ManagerDoubleFaceAttachment managerDoubleFaceAttachmentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(getWall, AttachmentType.Pass, tmpSpeci3,
                                                                                            (int)whichStartDis, 0, false);
            if (!managerDoubleFaceAttachmentResult.IsSuccess)
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.ErrorMessage);
            }
            else
            {
                Debug.Log("actionResult.IsSuccess" + managerDoubleFaceAttachmentResult.IsSuccess);
                AccurateDrawCreateGObj.current.RenderCurrentRoom(getWall.Room);
            }
        }
    }

    /// <summary>
    /// Returns, through the out parameter, the first engine wall whose GUID equals the object's
    /// name, or null.
    /// </summary>
    public void getTheCurrentSelectionOfWall(GameObject wall, out GaiaWall _getwall)
    {
        GaiaWall getWall = null;
        List<GaiaWall> gaiaWalls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        GaiaWall tmpGW = null;
        foreach (GaiaWall tmp in gaiaWalls)
        {
            if (tmp.GUID == wall.name)
            {
                getWall = tmp;
                break;
            }
        }
        _getwall = getWall;
    }

    /// <summary>
    /// 添加备注
    /// </summary>
    public void addComment(AddMarkData markData, Vector3 V3)
    {
        // The comment is attached to the room currently being drawn, whatever was hit. The engine
        // receives the drop point shifted by 100 along z first and the drop point itself second,
        // together with a fixed placeholder text. On success the current room is rerendered.
        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.getCurRoom();
        Vector3 addVector3 = new Vector3(V3.x, V3.y, V3.z + 100f);

        ManagerCommentResult managerCommentResult = AccurateDrawCreateGObj.current.drawingEnginee.AddComment(gaiaRoom, "点击添加备注内容，点击添加备注内容，点击添加备注内容，点击添加备注内容", addVector3, V3);
        if (!managerCommentResult.IsSuccess)
        {
            Debug.Log("addComment error=" + managerCommentResult.ErrorMessage);
        }
        else
        {
            AccurateDrawCreateGObj.current.RenderCurrentRoom(null);
            Debug.Log("addComment IsSuccess");
        }
    }

    /// <summary>
    /// 添加房间墙标记
    /// </summary>
    public void addWallMark(AddMarkData markData, Vector3 V3, GameObject hitGobj)
    {
        //是否为梁？
        bool isliangValue = false;

        // A mark with the beam name (the first literal below) must be dropped on an object tagged
        // Celling and becomes a beam. Any other name must hit an object tagged Wall. Native code
        // is told through fnDragMarkDontAdd whether the drop was refused.
        if (hitGobj == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (markData.Name == "房梁")
            {
                isliangValue = true;
                if (hitGobj.CompareTag("Celling"))
                {
                    CSencesController.Instance.fnDragMarkDontAdd(false);
                }
                else
                {
                    CSencesController.Instance.fnDragMarkDontAdd(true);
                    return;
                }
            }
            else
            {
                if (hitGobj.CompareTag("Wall"))
                {
                    CSencesController.Instance.fnDragMarkDontAdd(false);
                }
                else
                {
                    CSencesController.Instance.fnDragMarkDontAdd(true);
                    return;
                }

            }

        }

        Specification3 tmpSpeci3 = new Specification3()
        {
            Height = markData.Height,
            Width = markData.Width,
            Length = markData.Length
        };

        if (isliangValue)
        {
            // The beam's room is the ceiling object's name up to the first underscore. The drop
            // point is multiplied by ShareMethods.exceptNum into engine units, and the room's 3D
            // marks are rebuilt on success.
            if (hitGobj.name.Split('_').Length > 0)
            {
                GaiaRoom findRoom = GetGaiaRoomByRoomGUID(hitGobj.name.Split('_')[0]);
                if (findRoom != null)
                {
                    ManagerBeamResult managerBeamResult = AccurateDrawCreateGObj.current.drawingEnginee.AddBeam(findRoom, V3 * ShareMethods.exceptNum, tmpSpeci3);
                    if (!managerBeamResult.IsSuccess)
                    {
                        Debug.Log("addWallMark2D error =" + managerBeamResult.ErrorMessage);
                    }
                    else
                    {
                        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(findRoom, false);
                    }

                }
            }
        }
        else
        {
            // Unrecognised names fall back to AirConditionVent.
            WallMarkType tmpWallMark = WallMarkType.AirConditionVent;
            // Names are matched as exact strings against the listed literals.
            switch (markData.Name)
            {
                case "壁挂炉":
                    tmpWallMark = WallMarkType.HangingStove;
                    break;

                case "开关":
                    tmpWallMark = WallMarkType.Switch;
                    break;

                case "空调孔":
                    tmpWallMark = WallMarkType.AirConditionVent;
                    break;

                case "暖气片":
                    tmpWallMark = WallMarkType.Radiator;
                    break;

                case "强电箱":
                    tmpWallMark = WallMarkType.ForceElectricityBox;
                    break;

                case "燃气表":
                    tmpWallMark = WallMarkType.NaturalGasMeter;
                    break;

                case "弱电箱":
                    tmpWallMark = WallMarkType.WeekElectricityBox;
                    break;

                case "三孔":
                    tmpWallMark = WallMarkType.ThreeHoles;
                    break;

                case "水表":
                    tmpWallMark = WallMarkType.WaterMeter;
                    break;

                case "网口":
                    tmpWallMark = WallMarkType.NetWorkSocket;
                    break;

                case "五孔":
                    tmpWallMark = WallMarkType.FineHoles;
                    break;

                case "有线":
                    tmpWallMark = WallMarkType.CableTV;
                    break;
            }
            // The target wall is found by the name of the hit object's parent, not the hit object
            // itself. The drop point is scaled by exceptNum as for beams, and the wall's room is
            // rebuilt on success.
            GaiaWall getWall = current.GetGaiaWallByWallGUID(hitGobj.transform.parent.name);
            ManagerWallMarkResult managerWallMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.AddWallMark(getWall, tmpWallMark, V3 * ShareMethods.exceptNum, tmpSpeci3);
            if (!managerWallMarkResult.IsSuccess)
            {
                Debug.Log("addWallMark2D error =" + managerWallMarkResult.ErrorMessage);
            }
            else
            {
                AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(getWall.Room, false);
            }
        }

    }

    /// <summary>
    /// Returns the first engine wall with the GUID, or null when there is none.
    /// </summary>
    public GaiaWall GetGaiaWallByWallGUID(string guid)
    {
        List<GaiaWall> gaiaWalls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        GaiaWall tmpGW = null;
        foreach (GaiaWall tmp in gaiaWalls)
        {
            if (tmp.GUID == guid)
            {
                tmpGW = tmp;
                break;
            }
        }
        return tmpGW;
    }

    /// <summary>
    /// Searches Result.Rooms rather than DataContext.GetRooms() and returns the first match, or
    /// null.
    /// </summary>
    public GaiaRoom GetGaiaRoomByRoomGUID(string guid)
    {
        GaiaRoom tmpGW = null;
        foreach (GaiaRoom tmp in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (tmp.GUID == guid)
            {
                tmpGW = tmp;
                break;
            }
        }
        return tmpGW;
    }


    /// <summary>
    /// Guards entry to decoration. With no rooms, or with any room not closed, the user gets an
    /// alert and nothing else happens. Only when every room is closed is the entry prompt shown.
    /// </summary>
    public void CanEnterDeco()
    {
        List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
        if (gaiaRooms.Count <= 0)
        {
            CSencesController.Instance.fnAlertMessage("请先画房间.");
            return;
        }

        bool _allIsClosed = true;
        foreach (GaiaRoom room in gaiaRooms)
        {
            if (!room.IsClosed)
            {
                _allIsClosed = false;
                break;
            }
        }

        if (!_allIsClosed)
        {
            CSencesController.Instance.fnAlertMessage("请先闭合房间.");
            return;
        }


        CSencesController.Instance.fnShowEnterDecoAlert();
    }

    /// <summary>
    /// Coroutine that turns the drawn plan into a decoration project. It resets the mark displays,
    /// shows the loading indicator and waits for the program data to be saved before changing
    /// anything. It then gives the project a new id and GUID, converts each engine door, window and
    /// hole into a DTO on its walls' lists, waits one frame and switches the editor state.
    /// </summary>
    public IEnumerator EnterDecoration(string newHouseID)
    {
        Debug.Log("进入去装修");

        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint();

        CUserInterface.fnSetLoading("1");

        // The coroutine waits here until the save coroutine finishes. The id and GUID change only
        // afterwards, so the save runs with the old values.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(true));
        // int.Parse throws FormatException on a non-numeric id, which ends the coroutine after the
        // save has already run.
        ShareMethods.currentProgramData.id = int.Parse(newHouseID);
        // A fresh GUID is generated and copied into every group product, so they all refer to the
        // new layout.
        ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();

        foreach (HouseGroupProduct groupProduct in ShareMethods.currentProgramData.groupProductList)
        {
            groupProduct.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        }

        //截图清除
        ShareMethods.currentProgramData.solutionTextures.Clear();

        // Leaves the 3D view first if it is open.
        if (ShareMethods.is3D)
        {
            CHouse3D.cHouse3D.Back2D(true);
        }

        // From here on ProviderType is 1. This switches OnDoubleTap3D and setRoomSelectedStatus to
        // their ProviderType 1 behaviour.
        ShareMethods.currentProgramData.ProviderType = 1;

        List<DoubleFaceAttachment> doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        //add door
        foreach (DoubleFaceAttachment doubleFaceAttachment in doubleFaceAttachments)
        {
            if (doubleFaceAttachment.Type == AttachmentType.Door)
            {
                // Each door becomes one DTO. When both walls exist, the same instance is added to
                // both the face wall's and the back wall's door list, so a change made through one
                // wall is visible from the other. A null HeightFromGround becomes 0.
                RoomWallDoorDto tmpDoor = new RoomWallDoorDto();
                tmpDoor.gUID = doubleFaceAttachment.GUID;
                tmpDoor.DeleteStatus = 0;

                if (doubleFaceAttachment.HeightFromGround != null)
                {
                    tmpDoor.marginFloor = doubleFaceAttachment.HeightFromGround.Value;
                }
                else
                {
                    tmpDoor.marginFloor = 0;
                }

               tmpDoor.distanceFromStart = doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
               tmpDoor.wallGUID = doubleFaceAttachment.AttachedWallFaceGUID;

               tmpDoor.backWallDistanceFromStart = doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
               tmpDoor.backWallGUID = doubleFaceAttachment.AttachedWallBackGUID;

                // Sizes are multiplied by 10 and joined with underscores in Length_Width_Height
                // order. Example: 90, 24 and 210 give "900_240_2100". realSize and originalSize
                // start equal.
                tmpDoor.realSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;
                //default door id is [0]
                tmpDoor.doorProductID = "0";

                // 00 is no filp 
                tmpDoor.FlipStatus = "00";

                //original size
                tmpDoor.originalSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;
			
                tmpDoor.isGaiaDefault = true;

                //add default door to wall
                if (tmpDoor.wallGUID != null )
                {
                    RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpDoor.wallGUID);
                    if (tmpWallDto != null)
                    {
                        tmpWallDto.WallDoorList.Add(tmpDoor);
                    }
                }

                if (tmpDoor.backWallGUID != null)
                {
                    RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpDoor.backWallGUID);
                    if (tmpWallDto != null)
                    {
                        tmpWallDto.WallDoorList.Add(tmpDoor);
                    }
                }
            }


             if (doubleFaceAttachment.Type == AttachmentType.Window)
            {
                // Windows follow the door conversion but go into WallWindowList. Their fields keep
                // door-style names such as doorProductID.
                RoomWallWindowDto tmpWindow = new RoomWallWindowDto();
                tmpWindow.gUID = doubleFaceAttachment.GUID;
                tmpWindow.DeleteStatus = 0;

                if (doubleFaceAttachment.HeightFromGround != null)
                {
                    tmpWindow.marginFloor = doubleFaceAttachment.HeightFromGround.Value;
                }
                else
                {
                    tmpWindow.marginFloor = 0;
                }

                tmpWindow.distanceFromStart = doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
                tmpWindow.wallGUID = doubleFaceAttachment.AttachedWallFaceGUID;

                tmpWindow.backWallDistanceFromStart = doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
                tmpWindow.backWallGUID = doubleFaceAttachment.AttachedWallBackGUID;

                tmpWindow.realSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;
                //default door id is [0]
                tmpWindow.doorProductID = "0";

                // 00 is no filp 
                tmpWindow.FlipStatus = "00";

                //original size
                tmpWindow.originalSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;

                tmpWindow.isGaiaDefault = true;

                //add default door to wall
                if (tmpWindow.wallGUID != null)
                {
                    RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpWindow.wallGUID);
                    if (tmpWallDto != null)
                    {
                        tmpWallDto.WallWindowList.Add(tmpWindow);
                    }
                }

                if (tmpWindow.backWallGUID != null)
                {
                    RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpWindow.backWallGUID);
                    if (tmpWallDto != null)
                    {
                        tmpWallDto.WallWindowList.Add(tmpWindow);
                    }
                }
            }


             if (doubleFaceAttachment.Type == AttachmentType.Pass)
             {
                 // Holes (AttachmentType.Pass) follow the same conversion and go into
                 // WallHoleList.
                 RoomWallHoleDto tmpHole = new RoomWallHoleDto();
                 tmpHole.gUID = doubleFaceAttachment.GUID;
                 tmpHole.DeleteStatus = 0;

                 if (doubleFaceAttachment.HeightFromGround != null)
                 {
                     tmpHole.marginFloor = doubleFaceAttachment.HeightFromGround.Value;
                 }
                 else
                 {
                     tmpHole.marginFloor = 0;
                 }

                 tmpHole.distanceFromStart = doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
                 tmpHole.wallGUID = doubleFaceAttachment.AttachedWallFaceGUID;

                 tmpHole.backWallDistanceFromStart = doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
                 tmpHole.backWallGUID = doubleFaceAttachment.AttachedWallBackGUID;

                 tmpHole.realSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;
                 //default door id is [0]
                 tmpHole.doorProductID = "0";

                 // 00 is no filp 
                 tmpHole.FlipStatus = "00";

                 //original size
                 tmpHole.originalSize = "" + doubleFaceAttachment.Specification.Length * 10 + "_" + doubleFaceAttachment.Specification.Width * 10 + "_" + doubleFaceAttachment.Specification.Height * 10;

                 tmpHole.isGaiaDefault = true;

                 //add default door to wall
                 if (tmpHole.wallGUID != null)
                 {
                     RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpHole.wallGUID);
                     if (tmpWallDto != null)
                     {
                         tmpWallDto.WallHoleList.Add(tmpHole);
                     }
                 }

                 if (tmpHole.backWallGUID != null)
                 {
                     RoomWallDto tmpWallDto = ShareMethods.GetWallDataByGUID(tmpHole.backWallGUID);
                     if (tmpWallDto != null)
                     {
                         tmpWallDto.WallHoleList.Add(tmpHole);
                     }
                 }
             }
        }

        // One frame passes before the undo flag is set, free drawing ends and
        // returnIszhinengbaifang is called on IntelligenceIsPut.
        yield return new WaitForEndOfFrame();

        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        DrawRoomScript.drawRoomScript.isFreeDraw = false;
        IntelligenceIsPut.current.returnIszhinengbaifang();
        Debug.Log("EnterDecoration CHouse2D_UndoAndRedo.isRecordHave2D = " + CHouse2D_UndoAndRedo.isRecordHave2D);
    }


    /// <summary>
    /// Parses the JSON description of the mark being dragged in from the native UI and keeps it for
    /// MarkDragEnd. It then starts the drag with the product category for the mark's type. Beams
    /// named with the literal get their own category, other wall marks get another, and floor marks
    /// and comments share defaultCommon. Other types start no drag, but the data is still stored.
    /// </summary>
    public void MarkDragBegin(string value)
    {
        curAddMarkData = JsonMapper.ToObject<AddMarkData>(value);

        if (curAddMarkData.MarkType == 1)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);
            return;
        }

        if (curAddMarkData.MarkType == 2)
        {
            if (curAddMarkData.Name == "房梁")
            {
                DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultLiang);
            }
            else
            {
                DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.default3DWallParentID);
            }

        }

        if (curAddMarkData.MarkType == 3)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);
        }

        if (curAddMarkData.MarkType == 4)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultMenID);
        }

        if (curAddMarkData.MarkType == 5)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);
        }

        if (curAddMarkData.MarkType == 6)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultWallHole);
        }
    }


    public void MarkDragUpDate(string value)
    {
        // Expects "x_y", for example "512.5_300", which gives (512.5, 300). float.Parse uses the
        // current culture and throws when a part does not parse or is absent.
        string[] values = value.Split('_');
        Vector2 v2;
        v2 = new Vector2();
        v2.x = float.Parse(values[0]);
        v2.y = float.Parse(values[1]);

        if (ShareMethods.is3D)
        {
            // moveDrag gets the position plus whether the 3D view is active.
            DragProductToU3D.dragProductToU3D.moveDrag(v2, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.moveDrag(v2, false);
        }
    }

    public void MarkDragEnd(string value)
    {
        // Parses the end position the same way, then ends the drag with the data stored by
        // MarkDragBegin, so that call must come first.
        string[] values = value.Split('_');
        Vector2 v2;
        v2 = new Vector2();
        v2.x = float.Parse(values[0]);
        v2.y = float.Parse(values[1]);

        if (ShareMethods.is3D)
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, v2, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, v2, false);
        }
    }


    /// <summary>
    /// Returns the first engine attachment with the GUID, or null.
    /// </summary>
    public DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid)
    {
        DoubleFaceAttachment tmpRoom = null;

        List<DoubleFaceAttachment> gaiaGuidObjs = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        foreach (DoubleFaceAttachment room in gaiaGuidObjs)
        {
            if (room.GUID == guid)
            {
                tmpRoom = room;
                break;
            }
        }
        return tmpRoom;
    }

    /// <summary>
    /// True when no room is open. An empty room list also gives true.
    /// </summary>
    public bool AllRoomIsClosed()
    {
        bool tmpisClosed = true;
        foreach (GaiaRoom tmp in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!tmp.IsClosed)
            {
                tmpisClosed = false;
                break;
            }
        }
        return tmpisClosed;
    }

    /// <summary>
    /// Makes the hit object the current target of the size display. Its BoxCollider bounds become
    /// the only entry in furnitureBounds, and showWallSize is switched on. The object is expected
    /// to have a BoxCollider.
    /// </summary>
    void greenGObj(GameObject lvsegobj)
    {
        DrawWallSizeInfo.current.currentObj = lvsegobj;
        DrawWallSizeInfo.current.currentXNT = lvsegobj;
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            DrawWallSizeInfo.furnitureBounds.Clear();
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.min, DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showWallSize = true;
        }
    }

    /// <summary>
    /// Hides the 3D model of each single-wall attachment when the camera's yaw and the wall's angle
    /// fall into one of four paired ranges, and shows it otherwise. Attachments set on both walls
    /// are skipped. Any exception is logged through AddLogStrMessage and ends the pass.
    /// </summary>
    public void My3DDragSetDoorWinDisplayStatus()
    {
        try
        {
            // cam3DANz is the camera's local yaw in degrees, which Unity reports in the 0 to 360
            // range. wallANz is the wall direction from anglefromLine, truncated.
            float cam3DANz = GlobalObject.camera3D.transform.localEulerAngles.y;
            List<DoubleFaceAttachment> gaiaGuidObjs = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
            foreach (DoubleFaceAttachment door in gaiaGuidObjs)
            {
                // A wall GUID counts as present when it is non-null and longer than 5 characters.
                // Attachments with both GUIDs present are left untouched.
                if (door.AttachedWallBackGUID != null && door.AttachedWallBackGUID.Length > 5 &&
                    door.AttachedWallFaceGUID != null && door.AttachedWallFaceGUID.Length > 5)
                {
                    continue;
                }
                string wallGUID = null;
                if (door.AttachedWallFaceGUID != null && door.AttachedWallFaceGUID.Length > 5)
                {
                    wallGUID = door.AttachedWallFaceGUID;
                }
                else if (door.AttachedWallBackGUID != null && door.AttachedWallBackGUID.Length > 5)
                {
                    wallGUID = door.AttachedWallBackGUID;
                }


                GaiaWall wall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(wallGUID);
                Vector2 wallV2Begin = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
                Vector2 wallV2End = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
                int wallANz = (int)(DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallV2Begin, wallV2End));
                GameObject wall3D = ShareMethods.GetWall3DGObjByWallGUID(wallGUID);
                GameObject door3D = ShareMethods.GetSubGameObjectBySubName(wall3D, door.GUID + "_3D");
                // Each model is first shown, then hidden if a rule matches. All bounds are strict:
                // wall 120–240 with camera 120–240; wall 211–328 with camera 30–150; wall 30–150
                // with camera 211–328; wall under 63 or over 297 with camera under 63 or over 297.
                // Example: wall 180 with camera 200 hides the model, and wall 180 with camera 10
                // shows it.
                door3D.SetActive(true);

                if (wallANz < 240 && wallANz > 120 && cam3DANz < 240 && cam3DANz > 120)
                {
                    door3D.SetActive(false);
                }
                else if (wallANz < 328 && wallANz > 211 && cam3DANz < 150 && cam3DANz > 30)
                {
                    door3D.SetActive(false);
                }
                else if (wallANz < 150 && wallANz > 30 && cam3DANz < 328 && cam3DANz > 211)
                {
                    door3D.SetActive(false);
                }
                else if (wallANz < 63 || wallANz > 297)
                {
                    if (cam3DANz < 63 || cam3DANz > 297)
                    {
                        door3D.SetActive(false);
                    }

                }
            }
        }
        catch (System.Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("My3DDragSetDoorWinDisplayStatus catch error = " + ex.Message);
        }


    }
}
