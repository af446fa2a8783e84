/*
 * Edits a floor-plan model that lives in one DrawingResult. The first room is begun with Start,
 * extended wall by wall with AddPointToRoom and closed with CloseRoom. Further rooms are begun
 * with CreateNewRoom once the current room is closed. Doors, windows, passes, floor and wall
 * marks, comments and beams are added, changed and removed on the same model. Drawing and
 * attachment edits run through SafeCall, which snapshots Result, runs the edit and, when it
 * finishes, pushes the snapshot to the redo/undo manager. ToString saves the model as XML, and
 * Wakeup or WakeupFromStandardXML rebuild it.
 */
using BrareNia.ActionResults;
using BrareNia.Attachment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{



    /// <summary>
    /// Implements IReDoUndoStatus by forwarding to mRedoUndoManager. The constructor is private, so
    /// instances come only from CreateInstance, Wakeup or WakeupFromStandardXML. Each of these
    /// wires the loggers and a fresh RedoUndoManager before Result is filled.
    /// </summary>
    public class DrawingEnginee: IReDoUndoStatus
    {

        /// <summary>
        /// Receives replay text from the logging blocks in the edit methods. When it is null,
        /// IsCallingLogRequired is false and the guarded blocks build no string at all.
        /// </summary>
        private Action<string> _WriteAPILog;
        /// <summary>
        /// Read by WriteLog. CreateInstance stores the same delegate here and in the static
        /// WriteLogContext.WriteLog, so the static logger follows the most recently created engine.
        /// </summary>
        private Action<string> _WriteCalLog;
        /// <summary>
        /// Receives a pre-edit snapshot after every committed SafeCall and supplies the replacement
        /// Result on Undo and Redo. ClearRedoUnDoManager casts it to RedoUndoManager, so it must
        /// remain that concrete type.
        /// </summary>
        private IRedoUndoManager mRedoUndoManager;

        /// <summary>
        /// Undo, Redo, Wakeup, WakeupFromStandardXML and the callback built in SafeCall replace
        /// this whole object. Callers should read it again after those calls rather than keep an
        /// older reference.
        /// </summary>
        public DrawingResult Result
        {
            get;
            private set;
        }


        #region new methods
        /// <summary>
        /// 画图标种的第一步
        /// </summary>
        public StartDrawingResult Start(Vector3 from, Vector3 to, List<Vector3> closingFlagPoints, Specification3 doorSpcification, int offsetOfLineStartingPoint, int heightFromGround)
        {
            StartDrawingResult result = new StartDrawingResult();
            this.SafeCall(result, () =>
                {
                    // Only valid on an empty plan: any existing room, closed or open, makes this
                    // throw. Later rooms are begun by CreateNewRoom, which instead requires a
                    // closed current room.
                    if (this.Result.Rooms.Count() > 0)
                        throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法.");
                    // Only x and z are compared, so the height component is ignored. From (0,5,0)
                    // and to (0,9,0) are rejected as the same plan point, while (0,0,0) and
                    // (0,0,1) pass.
                    if (from.x == to.x && from.z == to.z)
                        throw new DrawingEngineeException("开始点和结束点，不能是同一个点");

                    // The house is set into DataContext before the room, points and wall are
                    // created from that same context.
                    GaiaHouse house = new GaiaHouse();
                    this.Result.DataContext.SetHouse(house);
                    GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFlagPoints);
                    GaiaPoint x = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                    GaiaPoint y = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                    GaiaWall wall = GaiaWall.CreateWall(x, y);

                    // The door is created on the wall's own DataContext with a final argument of
                    // true, whereas AddDoubleFaceAttachment passes false.
                    Attachment.DoubleFaceAttachment door = Attachment.DoubleFaceAttachment.CreateAttachment(wall.DataContext, AttachmentType.Door, doorSpcification, heightFromGround, true);

                    // The room's entrance is set to the door first. The door is then attached to
                    // the first wall as its face wall, offsetOfLineStartingPoint along from the
                    // wall's starting point.
                    room.SetEntrance(door);

                    door.AttachToFaceWall(wall, offsetOfLineStartingPoint);

                    wall.AddToRoom(room);
                    // x becomes the room's first point. CloseRoom later draws its closing wall
                    // back to FirstProint, and the suggestion search measures from it.
                    room.SetFirstPoint(x);

                    result.AffactedRoom = room;
                    result.AffactedWall = wall;
                    result.AffatedDoor = door;


                    // Later AddPointToRoom and CloseRoom calls check CurrentRoom, which now refers
                    // to this open room.
                    this.Result.SetCurrentRoom(room);
                });

            return result;
        }

        /// <summary>
        /// Same checks and same first wall as the overload above, but no door is made and no
        /// entrance is set. AffatedDoor on the returned result stays at its default.
        /// </summary>
        public StartDrawingResult Start(Vector3 from, Vector3 to, List<Vector3> closingFlagPoints)
        {


            GaiaPoint p = new GaiaPoint();
            p.HasRender = true;
            GaiaPoint p2 = p.Clone();

            StartDrawingResult result = new StartDrawingResult();
            this.SafeCall(result, () =>
                {
                    if (this.Result.Rooms.Count() > 0)
                        throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法.");
                    if (from.x == to.x && from.z == to.z)
                        throw new DrawingEngineeException("开始点和结束点，不能是同一个点");

                    GaiaHouse house = new GaiaHouse();
                    this.Result.DataContext.SetHouse(house);


                    GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFlagPoints);
                    GaiaPoint x = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                    GaiaPoint y = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                    GaiaWall wall = GaiaWall.CreateWall(x, y);
                    wall.AddToRoom(room);
                    room.SetFirstPoint(x);

                    result.AffactedRoom = room;
                    result.AffactedWall = wall;


                    this.Result.SetCurrentRoom(room);
                });


            return result;
        }

        /// <summary>
        /// Runs inside SafeCall like the drawing calls, so a height change becomes its own undoable
        /// step.
        /// </summary>
        public CommonActionResult SetHouseHeigt(int height)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    this.Result.House.SetHeight(height);
                });
            return result;
        }

        /// <summary>
        /// Appends one wall to an open room. The proposed point is calibrated against fromPoint and
        /// checked against every wall in the plan. It then becomes a new point and a wall from
        /// fromPoint. Attachments on nearby walls may be paired with that wall, and suggested
        /// closing points are returned on the result.
        /// </summary>
        public AddPointToLineActionResult AddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // Written to the static logger before SafeCall starts, so this line appears even when
            // the edit is later rejected.
            WriteLogContext.WriteLog("add point to room");
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            this.SafeCall(result, () =>
                {
                    // pointF is overwritten with the calibrated value before anything else. The
                    // replay log, the crossing checks and the new point therefore all use the
                    // adjusted position, not the one the caller passed.
                    pointF = fromPoint.ToVector3().CalibrationVector3(pointF);
                    // The logged lines fetch the room and the start point by GUID from DataContext
                    // and then repeat this call.
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder logStr = new StringBuilder();
                        logStr.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                        logStr.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                        logStr.AppendLine(" var pointF = new PointF(" + pointF.x + "f," + pointF.y + "f);");
                        logStr.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                        this.WriteAPILog(logStr.ToString());

                    }
                    // Membership is tested first, then the current room. fromPoint must be one of
                    // room's points, but the closed test reads CurrentRoom, not room.
                    if (!room.GetPoints().Contains(fromPoint))
                        throw new DrawingEngineeException("Point不属于这个房间.");
                    if (this.Result.CurrentRoom == null)
                        throw new DrawingEngineeException("必须先调用start process方法");
                    if (this.Result.CurrentRoom.IsClosed)
                        throw new DrawingEngineeException("当前area已闭合.");

                    Vector3 fromPointF = new Vector3(fromPoint.X, fromPoint.Y, fromPoint.Z);

                    // Every wall of the whole plan is tested, not only those of this room. Three
                    // cases reject: the segment fromPoint→pointF crosses the wall, pointF lies on
                    // the wall, or the wall's starting point lies on that segment. The first
                    // failure throws out of ForEach, and nothing after it in this lambda runs.
                    List<GaiaWall> allWalls = this.Result.DataContext.GetWalls();
                    allWalls.ForEach(_line =>
                        {
                            bool isIntersection = _line.StartingPoint.ToVector3()
                                .CheckLineIntersection(_line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF);
                            if (isIntersection)
                            {
                                throw new DrawingEngineeException("Point 出现交叉");
                            }


                            if (_line.StartingPoint.ToVector3()
                                .CheckPointInSegment(_line.EndingPoint.ToVector3(), pointF))
                            {
                                throw new DrawingEngineeException("Point 出现交叉");
                            }

                            if (fromPoint.ToVector3()
                                .CheckPointInSegment(pointF, _line.StartingPoint.ToVector3()))
                            {
                                throw new DrawingEngineeException("Point 出现交叉");
                            }
                        });


                    // The point is added to DataContext and the wall from fromPoint is built only
                    // after every check has passed, so a rejected call adds no point or wall.
                    GaiaPoint newPoint = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);

                    GaiaWall newWall = GaiaWall.CreateWall(fromPoint, newPoint);

                    newWall.AddToRoom(room);


                    // Runs after the wall has joined the room, so that windows, doors or passes on
                    // walls found near it can take this wall as their missing side.
                    this.CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newWall);

                    // The suggestion search takes CurrentRoom's first point and the calibrated
                    // pointF as the two open ends of the chain.
                    SuggestionClosingPointManager manager = new SuggestionClosingPointManager(this.Result.DataContext, this.Result.CurrentRoom, this.Result.CurrentRoom.FirstProint.ToVector3(), pointF);
                    result.SuggestionClosingPoints = manager.GetSuggestionPoints();

                    this.Result.SetCurrentRoom(room);
                });
            return result;
        }

        /// <summary>
        /// Pairs one-sided attachments with a new wall. The search band is the largest width among
        /// all double-face attachments, and the walls FindingParallelWallsManager.FindWalls returns
        /// for that band are scanned. Example: a window at 300 along an existing wall
        /// (0,0,0)→(1000,0,0) with width 240, and a new wall (0,0,200)→(1000,0,200). If the foot
        /// found is (300,0,200), its distance of 200 is at most 240, so the window attaches to the
        /// new wall as back wall at offset 300.
        /// </summary>
        private void CheckExistingDoubleFaceAttachmentsCanAdditionalWall(GaiaWall wall)
        {
            // A band as wide as the widest attachment means no attachment can miss a wall that
            // lies within its own width.
            int maxWidth = FindDoubleFaceAttachmentMaxWidth.FindMaxWidth(this.Result.DataContext.GetDoubleFaceAttachments());
            List<GaiaWall> walls = FindingParallelWallsManager.FindWalls(wall, maxWidth, this.Result.DataContext.GetRooms());

            foreach (GaiaWall existingWall in walls)
            {
                foreach (DoubleFaceAttachment attachment in existingWall.GetDoubleFaceAttachments())
                {
                    // A window with no back wall starts from its face-wall offset on the existing
                    // wall.
                    if (attachment.Type == AttachmentType.Window && attachment.AttachedWallBackGUID == null)
                    {
                        // Vector3.MoveTowards never passes its target, so an offset longer than
                        // the existing wall puts the point at the wall's end, not beyond it.
                        Vector3 startPoint = Vector3.MoveTowards(existingWall.StartingPoint.ToVector3(), existingWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);
                        VerticalResult vertical = startPoint.GetVerticalResult(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());

                        // Both a found foot and a distance no greater than this attachment's own
                        // Specification.Width are needed. A wall that only fits inside the wider
                        // search band is left alone.
                        if (vertical.HasFoundPerpendicular && vertical.Distance <= attachment.Specification.Width)
                        {

                            float distance = Vector3.Distance(vertical.VerticalPoint, wall.StartingPoint.ToVector3());
                            // The stored offset is the distance from the new wall's starting point
                            // to the foot, truncated to int, so 299.7 becomes 299.
                            attachment.AttachToBackWall(wall, (int)distance);

                        }
                    }
                    else if ((attachment.Type == AttachmentType.Door || attachment.Type == AttachmentType.Pass) && attachment.AttachedWallFaceGUID == null)
                    {

                        Vector3 backStartPointVector = Vector3.MoveTowards(existingWall.StartingPoint.ToVector3(), existingWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);
                        VerticalResult vertical = backStartPointVector.GetVerticalResult(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());

                        if (vertical.HasFoundPerpendicular && vertical.Distance <= attachment.Specification.Width)
                        {

                            float distance = Vector3.Distance(vertical.VerticalPoint, wall.StartingPoint.ToVector3());
                            attachment.AttachToFaceWall(wall, (int)distance);

                        }

                    }
                }
            }

        }

        /// <summary>
        /// Adds the last free point and closes the loop. It builds one wall from fromPoint to the
        /// new point, then a second wall from that point back to the room's first point, and marks
        /// the room closed. Unlike AddPointToRoom, pointF is not calibrated, and only the crossing
        /// test is applied, not the point-on-wall tests.
        /// </summary>
        public CommonActionResult CloseRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {

            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder logStr = new StringBuilder();
                        logStr.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                        logStr.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                        logStr.AppendLine(" var pointF = new PointF(" + pointF.x + "f," + pointF.y + "f);");
                        logStr.AppendLine("objDrawingEnginee.CloseRoom(room,fromPoint,pointF);");
                        this.WriteAPILog(logStr.ToString());
                    }
                    if (!room.GetPoints().Contains(fromPoint))
                        throw new DrawingEngineeException("Point不属于这个房间.");
                    if (this.Result.CurrentRoom == null)
                        throw new DrawingEngineeException("必须先调用start process方法");
                    if (this.Result.CurrentRoom.IsClosed)
                        throw new DrawingEngineeException("当前area已闭合.");

                    Vector3 fromPointF = new Vector3(fromPoint.X, fromPoint.Y, fromPoint.Z);

                    List<GaiaWall> allWalls = this.Result.DataContext.GetWalls();
                    // Checks the first new segment fromPoint→pointF against all existing walls
                    // before anything is created.
                    allWalls.ForEach(_line =>
                    {
                        bool isIntersection = _line.StartingPoint.ToVector3()
                            .CheckLineIntersection(_line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF);
                        if (isIntersection)
                        {
                            throw new DrawingEngineeException("Point 出现交叉.");
                        }
                    });


                    GaiaPoint newPoint = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);

                    GaiaWall newWallFromStart = GaiaWall.CreateWall(fromPoint, newPoint);

                    newWallFromStart.AddToRoom(room);
                    this.CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newWallFromStart);

                    // The lambdas below capture the variable fromPoint, not its value. After this
                    // assignment, they and the CreateWall call further down use the new point.
                    fromPoint = newPoint;

                    Vector3 closingPoint = room.FirstProint.ToVector3();
                    // Fetched again so that the wall just added is in the list. The closing
                    // segment from the new point to FirstProint is then tested against every wall,
                    // including that one.
                    allWalls = this.Result.DataContext.GetWalls().ToList();
                    allWalls.ForEach(_line =>
                        {
                            bool isIntersection = _line.StartingPoint.ToVector3()
                                .CheckLineIntersection(_line.EndingPoint.ToVector3(), fromPoint.ToVector3(), closingPoint);
                            if (isIntersection)
                            {
                                throw new DrawingEngineeException("Point 出现交叉.");
                            }
                        });


                    Vector3 otherPoint = room.FirstProint.ToVector3();
                    allWalls.ForEach(_line =>
                    {
                        bool isIntersection = _line.StartingPoint.ToVector3()
                            .CheckLineIntersection(_line.EndingPoint.ToVector3(), closingPoint, otherPoint);
                        if (isIntersection)
                        {
                            throw new DrawingEngineeException("Point 出现交叉.");
                        }
                    });

                    // The closing wall reuses the existing FirstProint object, so the loop joins
                    // at one shared point rather than at two coincident ones.
                    GaiaWall newWall = GaiaWall.CreateWall(fromPoint, room.FirstProint);

                    newWall.AddToRoom(room);

                    this.CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newWall);

                    // Set only after both walls exist and both attachment passes have run. Once
                    // the room is closed, AddPointToRoom and CloseRoom reject it as CurrentRoom,
                    // while CreateNewRoom now accepts it.
                    room.SetClosed();

                    this.Result.SetCurrentRoom(room);
                });


            return result;

        }



        /// <summary>
        /// Sets a wall's measured length through SetWallDistanceManager. It reports the following
        /// wall, and whether every wall of the room now has a distance.
        /// </summary>
        public SetWallDistanceActionResult SetWallDistance(GaiaRoom room, GaiaWall wall, int distance)
        {
            SetWallDistanceActionResult result = new SetWallDistanceActionResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder logStr = new StringBuilder();
                        logStr.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                        logStr.AppendLine(" var wall = objDrawingEnginee.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                        logStr.AppendLine("var distance = " + distance + ";");
                        logStr.AppendLine("objDrawingEnginee.SetWallDistance(room,wall,distance);");
                        this.WriteAPILog(logStr.ToString());
                    }
                    if (!room.GetWalls().Exists(t => t == wall))
                        throw new DrawingEngineeException("墙不属于这个房间.");

                    SetWallDistanceManager manager = new SetWallDistanceManager(room, wall, distance);
                    manager.SetWallDistance();
                    result.NextWall = room.GetNextWall(wall);
                    // True only when no wall of room still has a null MeasureDistance. A room with
                    // one unmeasured wall out of four gives false.
                    result.AreAllWallsDistancesSet = !room.GetWalls().Exists(t => t.MeasureDistance == null);

                    this.Result.SetCurrentRoom(room);
                });
            return result;
        }




        /// <summary>
        /// Moves both ends of a wall to new plan positions: each Vector2's x goes to X and its y to
        /// Z, with height forced to 0. No legality test is made here;
        /// CheckDragWallMovingPositionIsLegal is the separate read-only check. Because it runs
        /// inside SafeCall, the move is one undo step.
        /// </summary>
        public CommonActionResult DragWallEndSetPoint(GaiaPoint startPoint, GaiaPoint endPoint, Vector2 _newStartV2, Vector2 _newEndV2)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                startPoint.MoveTo(new Vector3(_newStartV2.x, 0f, _newStartV2.y));
                endPoint.MoveTo(new Vector3(_newEndV2.x, 0f, _newEndV2.y));
            });
            return result;
        }


        /// <summary>
        /// 防止吸附功能负负得正带来数学计算上的误差
        /// </summary>
        public bool CheckDragWallMovingPositionIsLegal(GaiaWall curWall, GaiaWall lastWall, GaiaWall nextWall, int minLength, Vector3 fixV3, Vector3 curStartV3, Vector3 curEndV3)
        {
            //method=>真的不合法,false
            bool isCanMoved = true;//defualt Legal 最终记录的结果
            //坐标
            Vector2 curSV2 = new Vector2(
            curWall.StartingPoint.X, curWall.StartingPoint.Z);
            // The wall's current ends on the plan (X,Z). They give the original direction that the
            // non-square branches below compare against.
            Vector2 curEV2 = new Vector2(
                curWall.EndingPoint.X, curWall.EndingPoint.Z);


            //最后一堵墙先检测
            if (lastWall != null)
            {
                //坐标
                Vector2 lastSV2 = new Vector2(
                    lastWall.StartingPoint.X, lastWall.StartingPoint.Z);
                Vector2 lastEV2 = new Vector2(
                lastWall.EndingPoint.X, lastWall.EndingPoint.Z);

                // The candidate start is curStartV3 plus fixV3, using x and y of both. These
                // Vector3 arguments therefore carry plan coordinates in x and y, while stored
                // points use X and Z.
                Vector2 curStartV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);  //当前移动墙的起点
                // The moved start must stay at least minLength from the previous wall's start, or
                // that wall would shrink below the minimum.
                if (Vector2.Distance(lastSV2, curStartV2) < minLength)
                {
                    isCanMoved = false;
                }
                if (isCanMoved)
                {
                    // Sign test: the previous wall's direction lastS−lastE and the vector
                    // lastS−newStart must not point opposite ways on either axis. Example: lastS
                    // (0,0) and lastE (100,0) give (−1,0). A start moved to (50,0) gives (−50,0)
                    // and passes. A start at (−50,0) gives (50,0), reaches the x<0 against x>0
                    // case below and is refused.
                    Vector3 Vlast = lastSV2 - lastEV2;
                    Vector3 newV = lastSV2 - curStartV2;
                    Vector3 VlastNormalized = Vlast.normalized;
                    Vector3 newVNormalized = newV.normalized;
                    // Vector2 converts to Vector3 with z = 0, so .y here is the plan's second
                    // coordinate. A zero component counts for both sides, so for a wall parallel
                    // to an axis only the other axis can refuse.
                    if (VlastNormalized.x >= 0f && newV.x >= 0f)
                    {
                        if (VlastNormalized.y > 0f && newV.y < 0f)
                        {
                            isCanMoved = false;
                        }
                        else if (VlastNormalized.y < 0f && newV.y > 0f)
                        {
                            isCanMoved = false;
                        }
                    }
                    else if (VlastNormalized.x <= 0f && newV.x <= 0f)
                    {

                        if (VlastNormalized.y > 0f && newV.y < 0f)
                        {
                            isCanMoved = false;
                        }
                        else if (VlastNormalized.y < 0f && newV.y > 0f)
                        {
                            isCanMoved = false;
                        }
                    }
                    else if (VlastNormalized.x > 0f && newV.x < 0f)
                    {
                        isCanMoved = false;
                    }
                    else if (VlastNormalized.x < 0f && newV.x > 0f)
                    {
                        isCanMoved = false;
                    }
                }
            }


            //下一堵墙
            if (isCanMoved && nextWall != null)
            {
                //坐标
                Vector2 nextSV2 = new Vector2(
                nextWall.StartingPoint.X, nextWall.StartingPoint.Z);
                Vector2 nextEV2 = new Vector2(
                nextWall.EndingPoint.X, nextWall.EndingPoint.Z);

                // Mirror of the start check for the other end: the moved end must stay at least
                // minLength from the next wall's end.
                Vector2 curEndV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);  //当前移动墙的终点
                if (Vector2.Distance(curEndV2, nextEV2) < minLength)
                {
                    isCanMoved = false;
                }
                if (isCanMoved)
                {
                    // Here the next wall's direction nextS−nextE is compared with newEnd−nextE,
                    // using the same sign rules as for the previous wall.
                    Vector3 Vnext = nextSV2 - nextEV2;
                    Vector3 newV = curEndV2 - nextEV2;
                    Vector3 VnextNormalized = Vnext.normalized;
                    Vector3 newVNormalized = newV.normalized;
                    if (VnextNormalized.x >= 0f && newV.x >= 0f)
                    {
                        if (VnextNormalized.y > 0f && newV.y < 0f)
                        {
                            isCanMoved = false;
                        }
                        else if (VnextNormalized.y < 0f && newV.y > 0f)
                        {
                            isCanMoved = false;
                        }
                    }
                    else if (VnextNormalized.x <= 0f && newV.x <= 0f)
                    {
                        if (VnextNormalized.y > 0f && newV.y < 0f)
                        {
                            isCanMoved = false;
                        }
                        else if (VnextNormalized.y < 0f && newV.y > 0f)
                        {
                            isCanMoved = false;
                        }
                    }
                    else if (VnextNormalized.x > 0f && newV.x < 0f)
                    {
                        isCanMoved = false;
                    }
                    else if (VnextNormalized.x < 0f && newV.x > 0f)
                    {
                        isCanMoved = false;
                    }
                }
            }


            //管状态
            if (isCanMoved)
            {
                //最后一堵墙
                if (lastWall != null)
                {
                    //坐标
                    Vector2 lastSV2 = new Vector2(
                    lastWall.StartingPoint.X, lastWall.StartingPoint.Z);
                    Vector2 curStartV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);  //当前移动墙的起点

                    // This phase runs only if both sign tests passed. AnglefromLine takes the
                    // previous wall's start and the moved start. When its result truncated to int
                    // is a multiple of 90 (90.4 and 180.9 qualify, 45 does not), the three
                    // segments lastS→newStart→newEnd→nextE are checked as they stand.
                    float lastSCurSAngle = Vector3Extensions.AnglefromLine(new Vector3(lastSV2.x, 0f, lastSV2.y), new Vector3(curStartV2.x, 0f, curStartV2.y));
                    if ((int)lastSCurSAngle % 90 == 0)//角度是垂直
                    {
                        Vector2 curSCurEV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 curECurEV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        Vector3 lastSV3 = new Vector3(lastWall.StartingPoint.X, 0f, lastWall.StartingPoint.Z);
                        Vector3 curSCurEV3 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                        Vector3 curSCurEV3_0 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);

                        Vector3 curECurEV3 = new Vector3(curECurEV2.x, 0f, curECurEV2.y);
                        Vector3 curECurEV3_0 = new Vector3(curECurEV2.x, 0f, curECurEV2.y);

                        // With no next wall the third segment shrinks to the moved end.
                        Vector3 nextEV3 = nextWall != null ? new Vector3(nextWall.EndingPoint.X, 0f, nextWall.EndingPoint.Z) : curECurEV3;

                        // Every point in the plan except the six ends of the three walls must lie
                        // farther than minLength from each of the three segments. The first point
                        // that is too close refuses the move and stops the loop.
                        List<GaiaPoint> points = this.Result.DataContext.GetPoints();//遍历判断处于上一堵墙中间的点
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint roomP = points[i];
                            // The ?. operators let a missing neighbour compare as null, so having
                            // no previous or next wall skips no extra points.
                            if (roomP.GUID != lastWall?.StartingPoint.GUID &&
                                roomP.GUID != lastWall?.EndingPoint.GUID &&
                                roomP.GUID != curWall.StartingPoint.GUID &&
                                roomP.GUID != curWall.EndingPoint.GUID &&
                                roomP.GUID != nextWall?.StartingPoint.GUID &&
                                roomP.GUID != nextWall?.EndingPoint.GUID)
                            {
                                float dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), lastSV3, curSCurEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }
                                dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curSCurEV3_0, curECurEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }
                                dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curECurEV3_0, nextEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }
                            }
                        }

                        if (isCanMoved)
                        {
                            // Next, every wall other than the three involved must stay farther
                            // than minLength from the moved start and the moved end, and must not
                            // cross the moved wall.
                            List<GaiaWall> wall = this.Result.DataContext.GetWalls();//遍历判断处于处于上一、当前、下一堵墙
                            for (int i = 0; i < wall.Count; i++)//平行移动不会造成墙压墙
                            {
                                GaiaWall roomW = wall[i];
                                if (roomW.GUID != curWall.GUID &&
                                    roomW.GUID != lastWall?.GUID &&
                                    roomW.GUID != nextWall?.GUID
                                    )
                                {
                                    float dis = Vector3Extensions.GetPointToLineDistance(curSCurEV3_0, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }

                                    bool isIntersection = curSCurEV3_0.CheckLineIntersection(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());

                                    if (isIntersection)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // When the start angle is not a multiple of 90, the moved wall is cut
                        // where its line meets the previous wall's line. The checks then use that
                        // meeting point in place of the moved start.
                        Vector2 lastEV2 = new Vector2(lastWall.EndingPoint.X, lastWall.EndingPoint.Z);  //上一堵墙的终点
                        Vector2 curSCurEV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 curECurEV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        Vector2 newInter = Vector3Extensions.TwoLineInteraction(curSCurEV2, curECurEV2, lastSV2, lastEV2);//交点
                        // The part of the moved wall from the meeting point to the moved end must
                        // still be at least minLength. A meeting point 80 from the end with
                        // minLength 100 refuses the move.
                        float lenHH = Vector2.Distance(newInter, curECurEV2);
                        if (lenHH < minLength)
                        {
                            isCanMoved = false;
                        }
                        if (isCanMoved)
                        {
                            // The original wall direction curE−curS and the vector
                            // newEnd−meetingPoint must not disagree in sign on either axis. A cut
                            // that would reverse the wall's direction is therefore refused.
                            Vector3 Vcur_last = curEV2 - curSV2;
                            Vector3 newV_Inter = curECurEV2 - newInter;  //小于求差再排数
                            Vector3 newV_Normalized = Vcur_last.normalized;
                            Vector3 newInterNormalized = newV_Inter.normalized;
                            if (newV_Normalized.x >= 0f && newV_Inter.x >= 0f)
                            {
                                if (newV_Normalized.y > 0f && newV_Inter.y < 0f)
                                {
                                    isCanMoved = false;
                                }
                                else if (newV_Normalized.y < 0f && newV_Inter.y > 0f)
                                {
                                    isCanMoved = false;
                                }
                            }
                            else if (newV_Normalized.x <= 0f && newV_Inter.x <= 0f)
                            {

                                if (newV_Normalized.y > 0f && newV_Inter.y < 0f)
                                {
                                    isCanMoved = false;
                                }
                                else if (newV_Normalized.y < 0f && newV_Inter.y > 0f)
                                {
                                    isCanMoved = false;
                                }
                            }
                            else if (newV_Normalized.x > 0f && newV_Inter.x < 0f)
                            {
                                isCanMoved = false;
                            }
                            else if (newV_Normalized.x < 0f && newV_Inter.x > 0f)
                            {
                                isCanMoved = false;
                            }
                        }
                        if (isCanMoved)
                        {
                            // The wall test uses the cut segment from the meeting point to the
                            // moved end. In this branch no point-proximity pass follows it.
                            Vector3 curSCurEV3_0 = new Vector3(newInter.x, 0f, newInter.y);
                            Vector3 curECurEV3 = new Vector3(curECurEV2.x, 0f, curECurEV2.y);

                            List<GaiaWall> wall = this.Result.DataContext.GetWalls();//遍历判断处于处于上一、当前、下一堵墙
                            for (int i = 0; i < wall.Count; i++)//交点不会影响上一墙直接压墙
                            {
                                GaiaWall roomW = wall[i];
                                if (roomW.GUID != curWall.GUID &&
                                    roomW.GUID != lastWall?.GUID &&
                                    roomW.GUID != nextWall?.GUID
                                    )
                                {
                                    float dis = Vector3Extensions.GetPointToLineDistance(curSCurEV3_0, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    bool isIntersection = curSCurEV3_0.CheckLineIntersection(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (isIntersection)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                //添最加一堵墙
                if (nextWall != null)
                {
                    // The next-wall part runs even if the previous-wall part has already refused.
                    // It can only assign false, so a refused outcome stays refused.
                    Vector2 curECurEV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);
                    Vector2 nextEV2 = new Vector2(nextWall.EndingPoint.X, nextWall.EndingPoint.Z);  //下一堵墙的终点

                    // The same multiple-of-90 test as at the start, here between the moved end and
                    // the next wall's end.
                    float curNextAngle = Vector3Extensions.AnglefromLine(curECurEV2, nextEV2);
                    if ((int)curNextAngle % 90 == 0)//角度是垂直
                    {
                        Vector2 curSCurEV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 curECurEV2_0 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        // With no previous wall the first segment shrinks to the moved start.
                        Vector3 lastSV3 = lastWall != null ? new Vector3(lastWall.StartingPoint.X, 0f, lastWall.StartingPoint.Z) : new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                        Vector3 curSCurEV3 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                        Vector3 curSCurEV3_0 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);

                        Vector3 curECurEV3 = new Vector3(curECurEV2_0.x, 0f, curECurEV2_0.y);
                        Vector3 curECurEV3_0 = new Vector3(curECurEV2_0.x, 0f, curECurEV2_0.y);

                        Vector3 nextEV3 = new Vector3(nextWall.EndingPoint.X, 0f, nextWall.EndingPoint.Z);
                        // The same three-segment point pass as in the start branch, with the moved
                        // end taken as given instead of cut.
                        List<GaiaPoint> points = this.Result.DataContext.GetPoints();//遍历判断处于上一堵墙中间的点
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint roomP = points[i];
                            if (roomP.GUID != lastWall?.StartingPoint.GUID &&
                                roomP.GUID != lastWall?.EndingPoint.GUID &&
                                roomP.GUID != curWall.StartingPoint.GUID &&
                                roomP.GUID != curWall.EndingPoint.GUID &&
                                roomP.GUID != nextWall?.StartingPoint.GUID &&
                                roomP.GUID != nextWall?.EndingPoint.GUID)
                            {
                                float dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), lastSV3, curSCurEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }
                                dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curSCurEV3_0, curECurEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }
                                dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curECurEV3_0, nextEV3);
                                if (dis <= minLength)
                                {
                                    isCanMoved = false;
                                    break;
                                }

                            }
                        }

                        if (isCanMoved)
                        {
                            List<GaiaWall> wall = this.Result.DataContext.GetWalls();//遍历判断处于处于上一、当前、下一堵墙
                            for (int i = 0; i < wall.Count; i++)//平行移动不会造成墙压墙
                            {
                                GaiaWall roomW = wall[i];
                                if (roomW.GUID != curWall.GUID &&
                                    roomW.GUID != lastWall?.GUID &&
                                    roomW.GUID != nextWall?.GUID
                                    )
                                {
                                    float dis = Vector3Extensions.GetPointToLineDistance(curSCurEV3_0, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    bool isIntersection = curSCurEV3_0.CheckLineIntersection(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (isIntersection)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-square case at the end: the moved wall is cut where its line meets
                        // the next wall's line. The checks use the stretch from the moved start to
                        // that point.
                        Vector2 curSCurEV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);

                        Vector2 nextSV2 = new Vector2(nextWall.StartingPoint.X, nextWall.StartingPoint.Z);  //下一堵墙的起点

                        // The moved line runs from the moved start to the moved end built earlier
                        // in this block.
                        Vector2 newInter = Vector3Extensions.TwoLineInteraction(curSCurEV2, curECurEV2, nextSV2, nextEV2);//交点
                        // That stretch must be at least minLength. With the moved start at (0,0)
                        // and the lines meeting at (100,0), lenHH is 100, which is refused when
                        // minLength is 120.
                        float lenHH = Vector2.Distance(curSCurEV2, newInter);
                        if (lenHH < minLength)
                        {
                            isCanMoved = false;
                        }
                        if (isCanMoved)
                        {
                            Vector3 Vcur_last = curEV2 - curSV2;
                            // The order is reversed compared with the start case:
                            // meetingPoint−newStart is compared against the original curE−curS.
                            Vector3 newV_Inter = newInter - curSCurEV2; //小于求差再排数
                            Vector3 newV_Normalized = Vcur_last.normalized;
                            Vector3 newInterNormalized = newV_Inter.normalized;
                            if (newV_Normalized.x >= 0f && newV_Inter.x >= 0f)
                            {
                                if (newV_Normalized.y > 0f && newV_Inter.y < 0f)
                                {
                                    isCanMoved = false;
                                }
                                else if (newV_Normalized.y < 0f && newV_Inter.y > 0f)
                                {
                                    isCanMoved = false;
                                }
                            }
                            else if (newV_Normalized.x <= 0f && newV_Inter.x <= 0f)
                            {

                                if (newV_Normalized.y > 0f && newV_Inter.y < 0f)
                                {
                                    isCanMoved = false;
                                }
                                else if (newV_Normalized.y < 0f && newV_Inter.y > 0f)
                                {
                                    isCanMoved = false;
                                }
                            }
                            else if (newV_Normalized.x > 0f && newV_Inter.x < 0f)
                            {
                                isCanMoved = false;
                            }
                            else if (newV_Normalized.x < 0f && newV_Inter.x > 0f)
                            {
                                isCanMoved = false;
                            }
                        }

                        if (isCanMoved)
                        {
                            Vector3 curSCurEV3_0 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                            // Walls other than the three are tested against the moved start, the
                            // meeting point and the segment between them.
                            Vector3 curECurEV3 = new Vector3(newInter.x, 0f, newInter.y);

                            List<GaiaWall> wall = this.Result.DataContext.GetWalls();//遍历判断处于处于上一、当前、下一堵墙
                            for (int i = 0; i < wall.Count; i++)//交点不会影响上一墙直接压墙
                            {
                                GaiaWall roomW = wall[i];
                                if (roomW.GUID != curWall.GUID &&
                                    roomW.GUID != lastWall?.GUID &&
                                    roomW.GUID != nextWall?.GUID
                                    )
                                {
                                    float dis = Vector3Extensions.GetPointToLineDistance(curSCurEV3_0, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    bool isIntersection = curSCurEV3_0.CheckLineIntersection(curECurEV3, roomW.StartingPoint.ToVector3(), roomW.EndingPoint.ToVector3());
                                    if (isIntersection)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                }
                            }
                        }
                        // Only this end branch adds a point-proximity pass after the wall pass. It
                        // runs over lastS→newStart, newStart→meetingPoint and meetingPoint→nextE.
                        if (isCanMoved)
                        {
                            Vector3 lastSV3 = lastWall != null ? new Vector3(lastWall.StartingPoint.X, 0f, lastWall.StartingPoint.Z) : new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                            Vector3 curSCurEV3_0 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);
                            Vector3 curSCurEV3_0_0 = new Vector3(curSCurEV2.x, 0f, curSCurEV2.y);

                            Vector3 curECurEV3 = new Vector3(newInter.x, 0f, newInter.y);
                            Vector3 curECurEV3_0 = new Vector3(newInter.x, 0f, newInter.y);

                            Vector3 nextEV3 = new Vector3(nextWall.EndingPoint.X, 0f, nextWall.EndingPoint.Z);


                            List<GaiaPoint> points = this.Result.DataContext.GetPoints();
                            for (int i = 0; i < points.Count; i++)//遍历判断处于上一堵墙中间的点
                            {
                                GaiaPoint roomP = points[i];
                                if (roomP.GUID != lastWall?.StartingPoint.GUID &&
                                    roomP.GUID != lastWall?.EndingPoint.GUID &&
                                    roomP.GUID != curWall.StartingPoint.GUID &&
                                    roomP.GUID != curWall.EndingPoint.GUID &&
                                    roomP.GUID != nextWall?.StartingPoint.GUID &&
                                    roomP.GUID != nextWall?.EndingPoint.GUID)
                                {
                                    float dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), lastSV3, curSCurEV3_0);
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curSCurEV3_0_0, curECurEV3_0);
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }
                                    dis = Vector3Extensions.GetPointToLineDistance(roomP.ToVector3(), curECurEV3_0, nextEV3);
                                    if (dis <= minLength)
                                    {
                                        isCanMoved = false;
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // isCanMoved starts true and is only ever set to false, so any one refusing test
            // decides the answer. The method only reads the model and changes nothing.
            return isCanMoved;
        }


        /// <summary>
        /// 创建新房间(吸附过程中)
        /// </summary>
        public CommonActionResult CreateNewRoom(Attachment.DoubleFaceAttachment attachment, Vector3 from, Vector3 to, Specification3 specification, List<Vector3> closingFalgPoints, int offsetOfWallStartingPoint)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // Needs a current room that already exists and is closed, so a new room is begun
                // only after the previous one is finished.
                if (this.Result.CurrentRoom == null)
                    throw new DrawingEngineeException("非法的函数调用.");
                if (!this.Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");

                // Only closed rooms are tested. Each room's point positions form a polygon, and
                // either end lying inside any of them refuses the call before anything is created.
                List<GaiaRoom> closedRooms = this.Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList();
                closedRooms.ForEach(_room =>
                {
                    List<GaiaPoint> points = _room.GetPoints();
                    List<Vector3> vectors = new List<Vector3>();
                    points.ForEach(_point => vectors.Add(_point.ToVector3()));

                    if (from.IsInPolygon(vectors))
                        throw new DrawingEngineeException("起点在一个闭合区域之内.");
                    if (to.IsInPolygon(vectors))
                        throw new DrawingEngineeException("络点在一个闭合区域之内.");
                });

                GaiaPoint x = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint y = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFalgPoints);
                GaiaWall newWall = GaiaWall.CreateWall(x, y);

                newWall.AddToRoom(room);

                // The attachment passed in gets the new wall as its face wall,
                // offsetOfWallStartingPoint from that wall's start.
                attachment.AttachToFaceWall(newWall, offsetOfWallStartingPoint);

                room.SetFirstPoint(x);

                // The new open room becomes CurrentRoom, so AddPointToRoom and CloseRoom continue
                // on it.
                this.Result.SetCurrentRoom(room);
            });

            return result;
        }



        #endregion


        #region transformation methods

        /// <summary>
        /// The same steps as CreateNewRoom, minus the attachment. Both ends must lie outside every
        /// closed room; then two points, a room and its first wall are created, and the room
        /// becomes current.
        /// </summary>
        public CommonActionResult TransformationCreateNewRoom(Vector3 from, Vector3 to, List<Vector3> closingFalgPoints)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                if (this.Result.CurrentRoom == null)
                    throw new DrawingEngineeException("非法的函数调用.");
                if (!this.Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");

                List<GaiaRoom> closedRooms = this.Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList();
                closedRooms.ForEach(_room =>
                {
                    List<GaiaPoint> points = _room.GetPoints();
                    List<Vector3> vectors = new List<Vector3>();
                    points.ForEach(_point => vectors.Add(_point.ToVector3()));

                    if (from.IsInPolygon(vectors))
                        throw new DrawingEngineeException("起点在一个闭合区域之内.");
                    if (to.IsInPolygon(vectors))
                        throw new DrawingEngineeException("络点在一个闭合区域之内.");
                });

                GaiaPoint x = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint y = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFalgPoints);
                GaiaWall newWall = GaiaWall.CreateWall(x, y);

                newWall.AddToRoom(room);

                room.SetFirstPoint(x);

                this.Result.SetCurrentRoom(room);
            });
            return result;
        }





        /// <summary>
        /// Adds a wall with the same membership and current-room checks as AddPointToRoom. It does
        /// no calibration, no crossing tests, no attachment pairing and no suggestion search, so
        /// SuggestionClosingPoints on the result is left unset.
        /// </summary>
        public AddPointToLineActionResult TransformationAddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder logStr = new StringBuilder();
                    logStr.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    logStr.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    logStr.AppendLine(" var pointF = new PointF(" + pointF.x + "f," + pointF.y + "f);");
                    logStr.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    this.WriteAPILog(logStr.ToString());

                }
                if (!room.GetPoints().Contains(fromPoint))
                    throw new DrawingEngineeException("Point不属于这个房间.");
                if (this.Result.CurrentRoom == null)
                    throw new DrawingEngineeException("必须先调用start process方法");
                if (this.Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("当前area已闭合.");

                Vector3 fromPointF = new Vector3(fromPoint.X, fromPoint.Y, fromPoint.Z);

                List<GaiaWall> allWalls = this.Result.DataContext.GetWalls();



                GaiaPoint newPoint = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);

                GaiaWall newWall = GaiaWall.CreateWall(fromPoint, newPoint);

                newWall.AddToRoom(room);


                this.Result.SetCurrentRoom(room);
            });




            return result;
        }




        /// <summary>
        /// A read-only query that goes through result.Invoke rather than SafeCall, so it takes no
        /// snapshot and adds no undo step.
        /// </summary>
        public IsPointInRoomResult IsPointInRoom(GaiaRoom room, Vector3 point)
        {
            IsPointInRoomResult result = new IsPointInRoomResult();
            result.Invoke(() =>
                {
                    result.IsInRoom = point.IsInRoom(room);
                });
            return result;
        }

        /// <summary>
        /// Recomputes suggestions without adding a point. The open end is room's last point, but
        /// the closing end is CurrentRoom's first point; the two agree only when room is
        /// CurrentRoom.
        /// </summary>
        public AddPointToLineActionResult GetSuggestionClosingPoints(GaiaRoom room)
        {
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            result.Invoke(() =>
            {
                Vector3 pointF = room.GetLastPoint().ToVector3();
                SuggestionClosingPointManager manager = new SuggestionClosingPointManager(this.Result.DataContext, this.Result.CurrentRoom, this.Result.CurrentRoom.FirstProint.ToVector3(), pointF);
                result.SuggestionClosingPoints = manager.GetSuggestionPoints();
            });
            return result;

        }

        /// <summary>
        /// Works on XML text only, with no engine instance. Every occurrence of guid anywhere in
        /// the string becomes newGUID, so a guid that also appears inside other text is replaced
        /// there as well. Any exception is written to the static logger and thrown again.
        /// </summary>
        public static ReplaceGUIDActionResult ReplaceGUID(string dataContextXmlString, string guid, string newGUID)
        {
            ReplaceGUIDActionResult result = new ReplaceGUIDActionResult();
            result.Invoke(() =>
            {
                try
                {
                    dataContextXmlString = dataContextXmlString.Replace(guid, newGUID);
                }
                catch (Exception ex)
                {
                    WriteLogContext.WriteLog(ex.Message + ex.StackTrace);
                    throw ex;
                }
                result.NewDataContextXmlString = dataContextXmlString;
            });
            return result;
        }

        /// <summary>
        /// Creates a new attachment with a final argument of false and applies specification and
        /// height once more through Update. isFace decides whether it goes onto wall as face or
        /// back side. AffactedWalls then lists that single wall.
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall wall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfStartingPoint, int heightFromGround, bool isFace)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
                {
                    DoubleFaceAttachment attachment = DoubleFaceAttachment.CreateAttachment(wall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false);
                    attachment.Update(specification, heightFromGround);
                    if (isFace)
                        attachment.AttachToFaceWall(wall, offsetOfStartingPoint);
                    else
                        attachment.AttachToBackWall(wall, offsetOfStartingPoint);
                    result.AffactedWalls.Add(wall);
                    result.Attachment = attachment;
                });
            return result;
        }

        /// <summary>
        /// Two-sided form: the same new attachment is attached to facewall and to backWall with
        /// separate offsets. Both walls go into AffactedWalls, face wall first.
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall facewall, GaiaWall backWall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint, int heightFromGround)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
                {
                    DoubleFaceAttachment attachment = DoubleFaceAttachment.CreateAttachment(facewall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false);
                    attachment.Update(specification, heightFromGround);
                    attachment.AttachToFaceWall(facewall, offsetOfFaceWallStartingPoint);
                    attachment.AttachToBackWall(backWall, offsetOffBackWallSartingPoint);
                    result.AffactedWalls.Add(facewall);
                    result.AffactedWalls.Add(backWall);
                    result.Attachment = attachment;
                });
            return result;
        }

        /// <summary>
        /// Moves an attachment along one of its two walls only; isFace picks whether the face-wall
        /// or the back-wall offset changes.
        /// </summary>
        public CommonActionResult UpdateDoubleFaceAttachmentOffsetOfStartingPoint(DoubleFaceAttachment attachment, int offsetOfStartingPoint, bool isFace)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    if (isFace)
                        attachment.UpdateOffsetOfFaceWallStartingPoint(offsetOfStartingPoint);
                    else
                        attachment.UpdateOffsetOfBackWallStartingPoint(offsetOfStartingPoint);

                });
            return result;
        }
        /// <summary>
        /// For anything other than a window that has a face wall, the face wall's length is set to
        /// the new specification Length, inside this edit's own SafeCall, so a failed resize
        /// rolls back the whole edit and a success makes one undo step.
        /// </summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification, int? heightFromGround)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
                {

                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder logstr = new StringBuilder();
                        logstr.AppendLine(" var attachment =this.Result.DataContext.GetDoubleFaceAttachment(\"" + attachment.GUID + "\");");
                        logstr.AppendLine(" var specification = new AttachmentSpecification{\r\n" +
                            "                                Length =" + specification.Length + ",\r\n" +
                            "                                Width = " + specification.Width + ",\r\n" +
                            "                                Height = " + specification.Height + "};");
                        logstr.AppendLine(" int? heightFromGround = null;");
                        if (heightFromGround.HasValue)
                            logstr.AppendLine("heightFromGround=" + heightFromGround.Value + ";");
                        logstr.AppendLine("objDrawingEnginee.UpdateDoubleFaceAttachmentSpeication(attachment,specification,offsetOfStartingPoint,heightFromGround);");
                        this.WriteAPILog(logstr.ToString());
                    }


                    // Update runs before the wall resize, so the attachment already carries its
                    // new size when SetWallDistanceManager changes its face wall.
                    attachment.Update(specification, heightFromGround);
                    result.Attachment = attachment;
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID) &&
                        attachment.Type != AttachmentType.Window)
                    {
                        // The face wall is looked up by GUID in the current DataContext, and its
                        // distance is set within that wall's own Room.
                        GaiaWall facewall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        new SetWallDistanceManager(facewall.Room, facewall, specification.Length).SetWallDistance();
                        result.AffactedWalls.Add(facewall);
                    }

                });
            return result;
        }

        /// <summary>
        /// The walls are read from the attachment's GUIDs before Delete, so AffactedWalls lists the
        /// walls it was on when the call began. A side with no GUID is skipped.
        /// </summary>
        public ManagerDoubleFaceAttachment DeleteDoubleFaceAttachment(DoubleFaceAttachment attachment)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
                {
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                        result.AffactedWalls.Add(this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID));
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                        result.AffactedWalls.Add(this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID));
                    attachment.Delete();
                    result.Attachment = attachment;
                });
            return result;
        }

        /// <summary>
        /// Runs in SafeCall, so a new floor mark is one undo step. specification may be null, and
        /// the log text allows for that.
        /// </summary>
        public ManagerRoomFloorMarkResult AddRoomFloorMark(GaiaRoom room, RoomFloorMarkType markType, Vector3 position, Specification3 specification)
        {
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                        str.AppendLine(" var markType =RoomFloorMarkType." + markType.ToString() + ";");
                        str.AppendLine(" var position = new Vector3(" + position.x + "," + position.y + ");");
                        str.Append("Specification2 specification=null;");
                        if (specification != null)
                            str.Append("  specification= new Specification2{Length=" + specification.Length + ",Width=" + specification.Width + "}; ");
                        str.AppendLine("objDrawingEnginee.AddRoomFloorMark(room,markType,position,specification);");
                        this.WriteAPILog(str.ToString());
                    }
                    RoomFloorMark mark = RoomFloorMark.CreateRoomFloorMark(this.Result.DataContext, room, markType, position, specification);
                    result.AffactedRoomFloorMark = mark;
                });
            return result;
        }

        /// <summary>
        /// Only the specification changes and the position stays as it was, unlike UpdateWallMark,
        /// which also takes a new position.
        /// </summary>
        public ManagerRoomFloorMarkResult UpdateRoomFloorMark(RoomFloorMark mask, Specification3 specification)
        {
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
                {
                    mask.UpdateSpecification(specification);
                    result.AffactedRoomFloorMark = mask;
                });
            return result;
        }

        public ManagerRoomFloorMarkResult DeleteRoomFloorMark(RoomFloorMark mask)
        {
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + mask.GUID + "\");");
                        str.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                        this.WriteAPILog(str.ToString());
                    }

                    mask.Delete();
                    result.AffactedRoomFloorMark = mask;
                });
            return result;
        }
        /// <summary>
        /// The floor mark moves only if newPosition lies inside room; otherwise the exception
        /// leaves it where it was.
        /// </summary>
        public CommonActionResult MoveMark(GaiaRoom room, RoomFloorMark mark, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    if (!newPosition.IsInRoom(room))
                        throw new DrawingEngineeException("点不在房间之内.");
                    mark.Move(newPosition);
                });
            return result;
        }

        /// <summary>
        /// Builds PointRelatedWallsManager from room and boxPoints and returns its point-wall
        /// distances. As a query it uses Invoke and adds no undo step.
        /// </summary>
        public GetRelatedWallsResult GetRoomFloowMarkRelatedWalls(GaiaRoom room, RoomFloorMark mark, List<BoxPoint> boxPoints)
        {
            GetRelatedWallsResult result = new GetRelatedWallsResult();
            result.Invoke(() =>
                {
                    PointRelatedWallsManager manager = new PointRelatedWallsManager(room, boxPoints);
                    result.Results = manager.GetPointWallDistances();
                });
            return result;
        }
        /// <summary>
        /// Creates a wall mark on wall at position. Unlike the floor-mark log, this log text writes
        /// a Specification3 that includes Height.
        /// </summary>
        public ManagerWallMarkResult AddWallMark(GaiaWall wall, WallMarkType markType, Vector3 position, Specification3 specification)
        {
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var room =this.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                        str.AppendLine(" var markType =WallMarkType." + markType.ToString() + ";");
                        str.AppendLine(" var position = new Vector3(" + position.x + "," + position.y + ");");
                        str.Append("Specification3 specification=null;");
                        if (specification != null)
                            str.Append("  specification= new Specification3{Length=" + specification.Length + ",Width=" + specification.Width + ",Height=" + specification.Height + "}; ");
                        str.AppendLine("objDrawingEnginee.AddWallMark(room,markType,position,specification);");
                        this.WriteAPILog(str.ToString());
                    }
                    WallMark mark = WallMark.CreateWallMark(this.Result.DataContext, wall, markType, position, specification);
                    result.AffactedWallMark = mark;
                });
            return result;
        }

        public ManagerWallMarkResult UpdateWallMark(WallMark mask, Specification3 specification, Vector3 newPosition)
        {
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
                {
                    // A null specification is refused before UpdateSpecificationAndPosition runs,
                    // so neither the size nor the position changes.
                    if (specification == null)
                        throw new DrawingEngineeException("Specification can't be null.");
                    mask.UpdateSpecificationAndPosition(specification, newPosition);
                    result.AffactedWallMark = mask;
                });
            return result;
        }

        public ManagerWallMarkResult DeleteWallMark(WallMark mask)
        {
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var mask =this.Result.DataContext.GetWallMark(\"" + mask.GUID + "\");");
                        str.AppendLine("objDrawingEnginee.DeleteWallMark(mask);");
                        this.WriteAPILog(str.ToString());
                    }
                    mask.Delete();
                    result.AffactedWallMark = mask;
                });
            return result;
        }
        /// <summary>
        /// Unlike the floor-mark MoveMark, no room test is made here: the wall mark moves to
        /// newPosition as given.
        /// </summary>
        public CommonActionResult MoveMark(GaiaRoom room, WallMark mark, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    mark.Move(newPosition);
                });
            return result;
        }
        /// <summary>
        /// Attaches text to room at contentPosition, with a separate anchorPosition. The replay log
        /// quotes content exactly as given.
        /// </summary>
        public ManagerCommentResult AddComment(GaiaRoom room, string content, Vector3 contentPosition, Vector3 anchorPosition)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {

                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                        str.AppendLine("var content=\"" + content + "\";");
                        str.AppendLine(" var contentPosition = new Vector3(" + contentPosition.x + "," + contentPosition.y + "," + contentPosition.z + ");");
                        str.AppendLine(" var anchorPosition = new Vector3(" + anchorPosition.x + "," + anchorPosition.y + "," + anchorPosition.z + ");");
                        str.AppendLine("objDrawingEnginee.AddComment(room,content,contentPosition,anchorPosition);");
                        this.WriteAPILog(str.ToString());
                    }
                    Comment comment = Comment.CreateComment(this.Result.DataContext, room, content, contentPosition, anchorPosition);
                    result.AffactedComment = comment;
                });
            return result;
        }

        /// <summary>
        /// Text and positions are changed by separate calls, and each one is its own undo step.
        /// </summary>
        public ManagerCommentResult UpdateCommentContent(Comment comment, string newContent)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
                {
                    comment.Update(newContent);
                    result.AffactedComment = comment;
                });
            return result;
        }

        public ManagerCommentResult MoveComment(Comment comment, Vector3 newContentPosition, Vector3 newAnchorPosition)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
                {
                    comment.Move(newContentPosition, newAnchorPosition);
                    result.AffactedComment = comment;
                });
            return result;
        }

        public ManagerCommentResult DeleteComment(Comment comment)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            // This logging block has no IsCallingLogRequired guard, so the text is built on every
            // delete. WriteAPILog still drops it when no API logger was given.
            this.SafeCall(result, () =>
                {
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var comment =this.Result.DataContext.GetComment(\"" + comment.GUID + "\");");
                        str.AppendLine("objDrawingEnginee.DeleteComment(comment);");
                        this.WriteAPILog(str.ToString());
                    }
                    comment.Delete();
                    result.AffactedComment = comment;
                });
            return result;
        }

        /// <summary>
        /// Unlike MoveBeam, creation does not test whether position lies inside room.
        /// </summary>
        public ManagerBeamResult AddBeam(GaiaRoom room, Vector3 position, Specification3 specification)
        {
            ManagerBeamResult result = new ManagerBeamResult();
            this.SafeCall(result, () =>
                {
                    Beam beam = Beam.CreateBeam(this.Result.DataContext, room, position, specification);
                    result.AffactedBeam = beam;
                });
            return result;

        }


        /// <summary>
        /// Specification and position change together, in one undo step.
        /// </summary>
        public ManagerBeamResult UpdateBeam(Beam beam, Specification3 specification, Vector3 newPosition)
        {
            ManagerBeamResult result = new ManagerBeamResult();
            this.SafeCall(result, () =>
                {
                    beam.UpdateSpecification(specification, newPosition);
                    result.AffactedBeam = beam;
                });
            return result;
        }

        public ManagerBeamResult DeleteBeam(Beam beam)
        {
            ManagerBeamResult result = new ManagerBeamResult();
            this.SafeCall(result, () =>
                {
                    if (this.IsCallingLogRequired)
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + beam.GUID + "\");");
                        str.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                        this.WriteAPILog(str.ToString());
                    }

                    beam.Delete();
                    result.AffactedBeam = beam;
                });
            return result;
        }

        /// <summary>
        /// The same room test as MoveMark for floor marks: a position outside room throws and the
        /// beam stays where it was.
        /// </summary>
        public CommonActionResult MoveBeam(GaiaRoom room, Beam beam, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
                {
                    if (!newPosition.IsInRoom(room))
                        throw new DrawingEngineeException("点不在房间之内.");
                    beam.Move(newPosition);
                });
            return result;
        }

        #endregion

        #region private method
        /// <summary>
        /// Private, so an engine is only made through CreateInstance, which always sets Result and
        /// mRedoUndoManager.
        /// </summary>
        private DrawingEnginee() { }

        /// <summary>
        /// Starts an empty engine. It sets the static logger, a new empty DrawingResult, a
        /// RedoUndoManager that reports to redoUndoChangedCallback, and both instance loggers.
        /// Version and VersionDescription stay 0 and null here; only Wakeup sets them.
        /// </summary>
        public static DrawingEnginee CreateInstance(Action<string> callAPILog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            WriteLogContext.WriteLog = writeLog;
            DrawingEnginee drawingEnginee = new DrawingEnginee();
            drawingEnginee.Result = new DrawingResult();
            drawingEnginee.InitmRedoUndoManger(redoUndoChangedCallback);
            drawingEnginee._WriteAPILog = callAPILog;
            drawingEnginee._WriteCalLog = writeLog;
            return drawingEnginee;
        }

        /// <summary>
        /// Restores a model from DataContract XML directly into Result, replacing the empty one
        /// from CreateInstance. No Version is read in this format.
        /// </summary>
        public static DrawingEnginee WakeupFromStandardXML(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {

            DrawingEnginee instance = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);
            instance.Result = DataContractSerializerHelper.ToObject<DrawingResult>(xmlString);
            return instance;
        }

        /// <summary>
        /// Restores a model from the element-based XML that ToString writes.
        /// </summary>
        public static DrawingEnginee Wakeup(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            // Escaped quotes become plain quotes, and the two-character sequence backslash-n is
            // removed before parsing. Real line breaks are left alone.
            xmlString = xmlString.Replace("\\\"", "\"");
            xmlString = xmlString.Replace("\\n", "");
            DrawingEnginee instance = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);
            XDocument doc = XDocument.Parse(xmlString);
            XElement root = doc.Root;

            // Text with no Version element under the root is read as version 1 with description
            // 1.0. Otherwise both attributes must be present, or .Value on a null attribute
            // throws, and Version must parse as an int.
            XElement versionElement = root.Element("Version");
            if (versionElement == null)
            {
                instance.Version = 1;
                instance.VersionDescription = "1.0";
            }
            else
            {
                instance.Version = int.Parse(versionElement.Attribute("Version").Value);
                instance.VersionDescription = versionElement.Attribute("VersionDescription").Value;
            }
            // A fresh DrawingResult is filled from the root element, so the empty one made by
            // CreateInstance is discarded.
            instance.Result = new DrawingResult();
            instance.Result.SetValues(root);
            return instance;
        }

        #region Property Version
        /// <summary>
        /// Set only by Wakeup; the other creation paths leave it at 0.
        /// </summary>
        [DataMember]
        public int Version { get; private set; }
        #endregion

        #region Property VersionDescription
        /// <summary>
        /// Set only by Wakeup; the other creation paths leave it null.
        /// </summary>
        [DataMember]
        public string VersionDescription { get; private set; }
        #endregion
        #endregion
        /// <summary>
        /// Writes the declaration, a DrawingEnginee root, a Version element and then Result's own
        /// elements. The Version element always carries 1 and 1.0, not this instance's Version
        /// properties, so text written here and read back by Wakeup reports version 1.
        /// </summary>
        public override string ToString()
        {
            XmlDocument doc = new XmlDocument();
            //注意要按顺序来，否则会很麻烦
            //添加xml描述
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            //添加根节点
            XmlElement root = doc.CreateElement("DrawingEnginee");
            doc.AppendChild(root);

            XmlElement versionElement = doc.CreateElement("Version");
            versionElement.SetAttribute("Version", 1.ToString());
            versionElement.SetAttribute("VersionDescription", "1.0");

            root.AppendChild(versionElement);

            // Result appends its elements under root after Version, where Wakeup's root.Element
            // lookup and SetValues(root) read them.
            this.Result.WriteToXML(doc, root);

            using (System.IO.StringWriter sw = new System.IO.StringWriter())
            {
                // Saving to a StringWriter writes utf-16 into the declaration, because the writer
                // reports that encoding, even though the declaration was created as UTF-8.
                doc.Save(sw);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Not wrapped in SafeCall. It clears the undo history first, then releases Result's
        /// resources, and reports any exception through IsSuccess and ErrorMessage instead of
        /// throwing.
        /// </summary>
        public CommonActionResult ClearRecourses()
        {
            CommonActionResult result = new CommonActionResult();
            try
            {
                this.ClearRedoUnDoManager();
                this.Result.ClearRecourses();
                result.IsSuccess = true;
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }



        /// <summary>
        /// True when an API logger was supplied. The edit methods test it before building any
        /// replay text.
        /// </summary>
        private bool IsCallingLogRequired
        {
            get
            {
                return this._WriteAPILog != null;
            }
        }

        private void WriteAPILog(string mess)
        {
            if (this._WriteAPILog != null)
                this._WriteAPILog(mess);
        }
        private void WriteLog(string mess)
        {
            if (this._WriteCalLog != null)
                this._WriteCalLog(mess);
        }

        /// <summary>
        /// Core of the edits. It snapshots Result before action runs and runs the action inside a
        /// TransactionalVariableScope that holds the live and backup results. Only after action
        /// returns does it commit the scope and push the snapshot. If action throws, Commit and
        /// PushDrawingResult are skipped, so no undo step is recorded.
        /// </summary>
        private void SafeCall(CommonActionResult result, Action action)
        {
            // Callback handed to the scope. It makes the DrawingResult it receives the live Result
            // and resets CurrentRoom's DataContext to that result's context.
            Action<DrawingResult> _cb = (DrawingResult originalResult) =>
                {
                    this.Result = originalResult;
                    if (this.Result.CurrentRoom != null)
                    {
                        this.Result.CurrentRoom.ResetDataContext(this.Result.DataContext);
                    }
                };
            result.Invoke(() =>
                {
                    result.IsSuccess = true;
                    // The clone is taken before any change, so what is pushed is the state from
                    // before this edit.
                    DrawingResult backupResult = this.Result.Clone();
                    using (TransactionalVariableScope varScope = new TransactionalVariableScope(this.Result, backupResult, _cb))
                    {
                        action.Invoke();
                        varScope.Commit();
                        // Pushed after Commit, so the history gains an entry only for an action
                        // that ran to its end.
                        this.mRedoUndoManager.PushDrawingResult(backupResult);
                    }
                });
        }

        #region IReDoUndoStatus
        /// <summary>
        /// Explicit interface members, reachable only through an IReDoUndoStatus reference.
        /// </summary>
        bool IReDoUndoStatus.CanReDo { get { return this.mRedoUndoManager.CanReDo; } }
        bool IReDoUndoStatus.CanUnDo { get { return this.mRedoUndoManager.CanUnDo; } }

        public void Redo()
        {
            // Result is swapped for the one the manager returns when handed the current one. This
            // does not go through SafeCall, so the swap itself is not recorded as an edit.
            this.Result = this.mRedoUndoManager.ReDo(this.Result);
        }
        public void Undo()
        {
            this.Result = this.mRedoUndoManager.Undo(this.Result);
        }
        public void ClearRedoUndoStacks()
        {
            this.mRedoUndoManager.Clear();
        }
        /// <summary>
        /// The callback is stored on the new manager as RedoUndoChangedCallback before the manager
        /// is kept in mRedoUndoManager.
        /// </summary>
        private void InitmRedoUndoManger(Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            RedoUndoManager redoUndoManager = new RedoUndoManager();
            redoUndoManager.RedoUndoChangedCallback = redoUndoChangedCallback;
            this.mRedoUndoManager = redoUndoManager;
        }
        /// <summary>
        /// Cast to the concrete RedoUndoManager built in InitmRedoUndoManger. It is the same
        /// manager that ClearRedoUndoStacks clears through the interface.
        /// </summary>
        private void ClearRedoUnDoManager()
        {
            ((RedoUndoManager)this.mRedoUndoManager).Clear();
        }
        #endregion
    }
}
