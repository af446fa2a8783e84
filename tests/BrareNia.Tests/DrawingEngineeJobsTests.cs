/*
 * Runs each drawing job through DrawingEnginee the way the client calls it. Each call is checked
 * twice: once through the returned action result (IsSuccess, ErrorMessage and the affected room,
 * wall, door or mark), and once through the plan kept in engine.Result, its DataContext or the XML
 * from ToString. Most facts start from a plan built by Plan's helpers, Rectangle or OpenRoom, and
 * then make one edit. Undo tests pass a list whose Add receives each IReDoUndoStatus the engine
 * reports. Furnished puts one of every kind of object into the rectangle so the save and wakeup
 * tests cover all of them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BrareNia.ActionResults;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;
using static BrareNia.Tests.Plan;

namespace BrareNia.Tests
{
    /// <summary>
    /// One test per job the client asks of the engine, called as the client calls it.
    /// </summary>
    public class DrawingEngineeJobsTests
    {
        [Fact]
        public void CreateInstance_GivesAnEmptyPlan()
        {
            // All three factory arguments may be null; the third is the status callback, left out
            // here so no undo reports are kept.
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);

            Assert.Empty(engine.Result.Rooms);
            Assert.Null(engine.Result.CurrentRoom);
            // ToString gives the plan as XML; even a fresh plan carries the version element that
            // Wakeup later reads back as Version 1.
            Assert.Contains("<Version Version=\"1\" VersionDescription=\"1.0\" />", engine.ToString());
        }

        [Fact]
        public void Start_WithEntranceDoor_PutsTheDoorOnTheFirstWall()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            // These are the same three flag points EntranceStart uses in the rules tests, all at
            // negative z, while rooms started this way are drawn towards +z.
            List<Vector3> flags = new List<Vector3> { P(45, -12), P(0, -1), P(90, -1) };

            // The first wall runs 90 along x, as wide as the door's Spec length of 90, and the 45
            // passed after the Spec is read back as the door's face offset.
            StartDrawingResult result = engine.Start(P(0, 0), P(90, 0), flags, Spec(90, 24, 210), 45, 0);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            GaiaRoom room = engine.Result.CurrentRoom;
            Assert.Same(result.AffactedRoom, room);
            // Start draws exactly one wall, so the room stays open until CloseRoom.
            Assert.Equal(new[] { result.AffactedWall }, room.GetWalls());
            Assert.Equal(P(0, 0), room.FirstProint.ToVector3());
            Assert.False(room.IsClosed);
            DoubleFaceAttachment door = result.AffatedDoor;
            Assert.True(door.IsEntrance);
            Assert.Equal(result.AffactedWall.GUID, door.AttachedWallFaceGUID);
            // An entrance door has no room behind it yet, so only its face wall is set.
            Assert.Null(door.AttachedWallBackGUID);
            Assert.Equal(45, door.OffsetOfFaceWallLineStartingPoint);
            Assert.Equal(new[] { door }, result.AffactedWall.GetDoubleFaceAttachments());
        }

        [Fact]
        public void Start_WithoutDoor_MakesTheFirstRoomAndWall()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);

            // The three-argument Start draws the first wall without any door.
            StartDrawingResult result = engine.Start(P(0, 0), P(400, 0), NoFlags());

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Null(result.AffatedDoor);
            Assert.Empty(engine.Result.DataContext.GetDoubleFaceAttachments());
            // GetPoints yields the two ends of the first wall in drawing order.
            Assert.Equal(new[] { P(0, 0), P(400, 0) }, engine.Result.CurrentRoom.GetPoints().Select(t => t.ToVector3()));
        }

        [Fact]
        public void SetHouseHeigt_IsSaved()
        {
            // OpenRoom gives the corners (0,0), (400,0), (400,300), as the suggestion and closing
            // tests below bear out.
            DrawingEnginee engine = OpenRoom();

            Assert.True(engine.SetHouseHeigt(2800).IsSuccess);

            // The height is saved as a GaiaHouse element in the XML.
            Assert.Contains("<GaiaHouse Height=\"2800\" />", engine.ToString());
        }

        [Fact]
        public void AddPointToRoom_SquaresTheWallAndSuggestsTheClosingCorner()
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, null);
            engine.Start(P(0, 0), P(400, 0), NoFlags());
            GaiaRoom room = engine.Result.CurrentRoom;

            // The new point is 3 off in x and is pulled to (400,300), so the second wall stands
            // square on the first, as the next assert shows.
            AddPointToLineActionResult result = engine.AddPointToRoom(room, room.GetLastPoint(), P(403, 300));

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal(P(400, 300), room.GetLastPoint().ToVector3());
            // There is one wall from Start plus the one just added.
            Assert.Equal(2, room.GetWalls().Count);
            // (400,0) is already a corner, so only the other square corner is offered.
            Assert.Equal(new[] { P(0, 300) }, result.SuggestionClosingPoints);
        }

        [Fact]
        public void GetSuggestionClosingPoints_OffersTheSquareCorner()
        {
            DrawingEnginee engine = OpenRoom();

            // This asks for suggestions on the current room without adding a point; the answer
            // matches what AddPointToRoom offered for the same shape.
            AddPointToLineActionResult result = engine.GetSuggestionClosingPoints(engine.Result.CurrentRoom);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal(new[] { P(0, 300) }, result.SuggestionClosingPoints);
        }

        [Fact]
        public void CloseRoom_AddsTwoWallsBackToTheFirstPoint()
        {
            DrawingEnginee engine = OpenRoom();
            GaiaRoom room = engine.Result.CurrentRoom;

            // Closing from (400,300) via (0,300) draws (400,300)-(0,300) and then (0,300)-(0,0),
            // leaving the room with four walls.
            CommonActionResult result = engine.CloseRoom(room, room.GetLastPoint(), P(0, 300));

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.True(room.IsClosed);
            Assert.Equal(new[] { P(0, 0), P(400, 0), P(400, 300), P(0, 300) }, room.GetPoints().Select(t => t.ToVector3()));
            // The last wall ends on the very GaiaPoint object the room starts from, not an equal
            // copy.
            Assert.Same(room.FirstProint, room.GetWalls().Last().EndingPoint);
            // In a closed room GetNextWall wraps from the last wall back to the first.
            Assert.Same(room.GetWalls()[0], room.GetNextWall(room.GetWalls().Last()));
        }

        [Fact]
        public void CreateNewRoom_StartsTheNextRoomFromADoor()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom first = engine.Result.CurrentRoom;
            // A door is placed on wall 1, the side at x 400 running from z 0 to 300, at offset
            // 150.
            DoubleFaceAttachment door = engine.AddDoubleFaceAttachment(Wall(engine, 1), AttachmentType.Door, Spec(90, 24, 210), 150, 0, false).Attachment;
            List<Vector3> flags = new List<Vector3> { P(412, 150), P(423, 195), P(423, 105) };

            // The new room's first wall runs at x 424 from z 195 to 105, that is 150 plus and
            // minus half of the door's 90, and the door's own Specification is passed on.
            CommonActionResult result = engine.CreateNewRoom(door, P(424, 195), P(424, 105), door.Specification, flags, 45);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            GaiaRoom room = engine.Result.CurrentRoom;
            Assert.NotSame(first, room);
            Assert.Equal(2, engine.Result.Rooms.Count);
            // The door's face side now points at the new room's first wall.
            Assert.Equal(room.GetWalls()[0].GUID, door.AttachedWallFaceGUID);
            // With the new room current, Wall(engine, 0) reads that room's walls.
            Assert.Equal(Wall(engine, 0).Room, room);
            Assert.Equal(P(424, 195), room.FirstProint.ToVector3());
        }

        [Fact]
        public void IsPointInRoom_TellsInsideFromOutside()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom room = engine.Result.CurrentRoom;

            // (200,150) lies inside the 400 by 300 rectangle; (500,150) lies past its x 400 side.
            Assert.True(engine.IsPointInRoom(room, P(200, 150)).IsInRoom);
            Assert.False(engine.IsPointInRoom(room, P(500, 150)).IsInRoom);
        }

        [Fact]
        public void SetWallDistance_MovesTheEndAndTheNextWallAlong()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom room = engine.Result.CurrentRoom;
            List<GaiaWall> walls = room.GetWalls();

            // Wall 0 grows from 400 to 500: its end moves from (400,0) to (500,0), and wall 1
            // shifts 100 along x with it, so (400,300) becomes (500,300).
            SetWallDistanceActionResult result = engine.SetWallDistance(room, walls[0], 500);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal(new[] { P(0, 0), P(500, 0), P(500, 300), P(0, 300) }, room.GetPoints().Select(t => t.ToVector3()));
            Assert.Equal(500, walls[0].MeasureDistance);
            Assert.Same(walls[1], result.NextWall);
            // Only wall 0 has a measure so far.
            Assert.False(result.AreAllWallsDistancesSet);

            // The other three measures equal their current lengths, so the shape stays and the
            // fourth call reports every wall measured.
            engine.SetWallDistance(room, walls[1], 300);
            engine.SetWallDistance(room, walls[2], 500);
            Assert.True(engine.SetWallDistance(room, walls[3], 300).AreAllWallsDistancesSet);
        }

        [Fact]
        public void DragWall_ChecksTheMoveThenMovesBothEnds()
        {
            DrawingEnginee engine = Rectangle();
            GaiaWall wall = Wall(engine, 1);
            // The client passes the wall ends and the step as 2D points: x, then plan z as y.
            Vector3 step = new Vector3(50, 0, 0);

            // The check takes the dragged wall, its previous and next walls, 10, the step and the
            // wall's current ends as 2D points; a step of 50 in x stretches both neighbours to
            // 450.
            bool legal = engine.CheckDragWallMovingPositionIsLegal(wall, Wall(engine, 0), Wall(engine, 2), 10, step, new Vector3(400, 0, 0), new Vector3(400, 300, 0));
            // The move is a separate call that takes the wall's GaiaPoints and the new ends as 2D
            // points.
            CommonActionResult result = engine.DragWallEndSetPoint(wall.StartingPoint, wall.EndingPoint, new Vector2(450, 0), new Vector2(450, 300));

            Assert.True(legal);
            Assert.True(result.IsSuccess, result.ErrorMessage);
            // Walls 0 and 2 follow the moved ends from 400 to 450.
            Assert.Equal(450, Length(Wall(engine, 0)));
            Assert.Equal(450, Length(Wall(engine, 2)));
        }

        [Fact]
        public void DoubleFaceAttachment_OnOneWall_IsMovedResizedAndDeleted()
        {
            DrawingEnginee engine = Rectangle();
            GaiaWall wall = Wall(engine, 0);

            // The 90 after the offset is read back as HeightFromGround.
            ManagerDoubleFaceAttachment added = engine.AddDoubleFaceAttachment(wall, AttachmentType.Window, Spec(120, 24, 150), 100, 90, true);
            DoubleFaceAttachment window = added.Attachment;
            Assert.True(added.IsSuccess, added.ErrorMessage);
            Assert.Equal(new[] { window }, wall.GetDoubleFaceAttachments());
            Assert.Equal(90, window.HeightFromGround);

            Assert.True(engine.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(window, 150, true).IsSuccess);
            Assert.Equal(150, window.OffsetOfFaceWallLineStartingPoint);

            // Spec's first value is read back as Length, and the last argument replaces
            // HeightFromGround.
            ManagerDoubleFaceAttachment resized = engine.UpdateDoubleFaceAttachmentSpeication(window, Spec(100, 24, 140), 80);
            Assert.True(resized.IsSuccess, resized.ErrorMessage);
            Assert.Equal(100, window.Specification.Length);
            Assert.Equal(80, window.HeightFromGround);
            // Resizing a window leaves its wall at 400, unlike the entrance door in the rules
            // tests, whose wall follows the door's width.
            Assert.Equal(400, Length(wall));

            ManagerDoubleFaceAttachment deleted = engine.DeleteDoubleFaceAttachment(window);
            Assert.True(deleted.IsSuccess, deleted.ErrorMessage);
            // Deleting reports only the one wall the window hung on.
            Assert.Equal(new[] { wall }, deleted.AffactedWalls);
            Assert.Empty(engine.Result.DataContext.GetDoubleFaceAttachments());
        }

        [Fact]
        public void DoubleFaceAttachment_OnTwoWalls_JoinsBothRooms()
        {
            DrawingEnginee engine = Rectangle();
            GaiaWall face = Wall(engine, 1);
            // This starts a second room whose first wall runs at x 424 from z 300 to 0, beside
            // wall 1 of the rectangle.
            engine.TransformationCreateNewRoom(P(424, 300), P(424, 0), NoFlags());
            GaiaWall back = Wall(engine, 0);

            // The face and back walls take separate offsets: 100 on the face wall and 120 on the
            // back wall.
            ManagerDoubleFaceAttachment result = engine.AddDoubleFaceAttachment(face, back, AttachmentType.Pass, Spec(80, 24, 200), 100, 120, 0);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            // Both walls are reported, face first, and each lists the pass.
            Assert.Equal(new[] { face, back }, result.AffactedWalls);
            Assert.Equal(new[] { result.Attachment }, face.GetDoubleFaceAttachments());
            Assert.Equal(new[] { result.Attachment }, back.GetDoubleFaceAttachments());
            Assert.Equal(120, result.Attachment.OffsetOfBackWallLineStartingPoint);
        }

        [Fact]
        public void RoomFloorMark_IsAddedUpdatedMovedMeasuredAndDeleted()
        {
            List<IReDoUndoStatus> statuses = new List<IReDoUndoStatus>();
            DrawingEnginee engine = Rectangle(statuses);
            GaiaRoom room = engine.Result.CurrentRoom;

            // Spec's first value becomes the mark's Length, 40 here.
            RoomFloorMark mark = engine.AddRoomFloorMark(room, RoomFloorMarkType.Drain, P(100, 100), Spec(40, 40, 0)).AffactedRoomFloorMark;
            Assert.Same(room, mark.Room);
            Assert.Equal(new[] { mark }, engine.Result.DataContext.GetRoomFloorMarks());

            Assert.True(engine.UpdateRoomFloorMark(mark, Spec(50, 50, 0)).IsSuccess);
            Assert.Equal(50, mark.Specification.Length);
            Assert.True(engine.MoveMark(room, mark, P(200, 200)).IsSuccess);
            Assert.Equal(P(200, 200), mark.Position);

            // The statuses are counted here to show that the related-walls query below adds no
            // undo step.
            int steps = statuses.Count;
            // This is a box 50 wide around the mark at (200,200), with one point 25 off in each
            // direction.
            List<BoxPoint> box = new List<BoxPoint>
            {
                new BoxPoint { Point = P(200, 225), PositionType = DirectionType.Up },
                new BoxPoint { Point = P(200, 175), PositionType = DirectionType.Donw },
                new BoxPoint { Point = P(175, 200), PositionType = DirectionType.Left },
                new BoxPoint { Point = P(225, 200), PositionType = DirectionType.Right }
            };
            GetRelatedWallsResult related = engine.GetRoomFloowMarkRelatedWalls(room, mark, box);
            Assert.True(related.IsSuccess, related.ErrorMessage);
            // Each box point is paired with the wall it faces, in the order given: Up from z 225
            // meets the wall at z 300, Donw meets z 0, Left meets x 0 and Right meets x 400.
            Assert.Equal(new[] { P(200, 300), P(200, 0), P(0, 200), P(400, 200) }, related.Results.Select(t => t.LinePoint));
            Assert.Equal(steps, statuses.Count);

            Assert.True(engine.DeleteRoomFloorMark(mark).IsSuccess);
            // The deleted mark still exists as an object, flagged IsDeleted, but is gone from the
            // DataContext.
            Assert.True(mark.IsDeleted);
            Assert.Empty(engine.Result.DataContext.GetRoomFloorMarks());
        }

        [Fact]
        public void WallMark_IsAddedUpdatedMovedAndDeleted()
        {
            DrawingEnginee engine = Rectangle();
            GaiaWall wall = Wall(engine, 0);

            // A wall mark takes a plain Vector3 position, which is stored as given.
            WallMark mark = engine.AddWallMark(wall, WallMarkType.Switch, new Vector3(100, 120, 0), Spec(10, 2, 10)).AffactedWallMark;
            Assert.Same(wall, mark.Wall);
            Assert.Equal(new[] { mark }, wall.GetRoomWallMarks());

            Assert.True(engine.UpdateWallMark(mark, Spec(12, 2, 12), new Vector3(110, 120, 0)).IsSuccess);
            Assert.Equal(12, mark.Specification.Length);
            Assert.True(engine.MoveMark(engine.Result.CurrentRoom, mark, new Vector3(200, 130, 0)).IsSuccess);
            Assert.Equal(new Vector3(200, 130, 0), mark.Position);

            Assert.True(engine.DeleteWallMark(mark).IsSuccess);
            Assert.Empty(engine.Result.DataContext.GetWallMarks());
        }

        [Fact]
        public void Comment_IsAddedEditedMovedAndDeleted()
        {
            DrawingEnginee engine = Rectangle();

            Comment comment = engine.AddComment(engine.Result.CurrentRoom, "note", P(100, 100), P(150, 150)).AffactedComment;
            Assert.Equal(new[] { comment }, engine.Result.DataContext.GetComments());

            Assert.True(engine.UpdateCommentContent(comment, "new note").IsSuccess);
            Assert.Equal("new note", comment.Content);
            // MoveComment takes the content point first and the anchor point second.
            Assert.True(engine.MoveComment(comment, P(120, 120), P(160, 160)).IsSuccess);
            Assert.Equal(P(120, 120), comment.ContentPosition);
            Assert.Equal(P(160, 160), comment.AnchorPosition);

            Assert.True(engine.DeleteComment(comment).IsSuccess);
            Assert.Empty(engine.Result.DataContext.GetComments());
        }

        [Fact]
        public void Beam_IsAddedUpdatedMovedAndDeleted()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom room = engine.Result.CurrentRoom;

            // Spec's third value is read back as the beam's Height.
            Beam beam = engine.AddBeam(room, P(200, 100), Spec(400, 30, 40)).AffactedBeam;
            Assert.Same(room, beam.Room);
            Assert.Equal(new[] { beam }, room.GetBeams());

            Assert.True(engine.UpdateBeam(beam, Spec(400, 30, 50), P(200, 120)).IsSuccess);
            Assert.Equal(50, beam.Specification.Height);
            // MoveBeam takes the room because the rules tests show that a position outside the
            // room is refused.
            Assert.True(engine.MoveBeam(room, beam, P(200, 200)).IsSuccess);
            Assert.Equal(P(200, 200), beam.Position);

            Assert.True(engine.DeleteBeam(beam).IsSuccess);
            Assert.Empty(engine.Result.DataContext.GetBeams());
        }

        [Fact]
        public void ToStringAndWakeup_RoundTripTheWholePlan()
        {
            DrawingEnginee engine = Furnished();
            // ToString gives the engine's own XML form of the whole plan.
            string xml = engine.ToString();

            // The client may hand the text back string-escaped.
            DrawingEnginee woken = DrawingEnginee.Wakeup(xml.Replace("\"", "\\\""), null, null, null);

            // Writing the woken plan again gives the same text, so nothing is lost or reordered.
            Assert.Equal(xml, woken.ToString());
            Assert.Equal(1, woken.Version);
            Assert.Equal(engine.Result.CurrentRoom.GUID, woken.Result.CurrentRoom.GUID);
            GaiaWall wall = woken.Result.CurrentRoom.GetWalls()[0];
            Assert.Equal(Wall(engine, 0).GUID, wall.GUID);
            // Measures survive the round trip: Furnished set wall 0 to 500.
            Assert.Equal(500, wall.MeasureDistance);
            // Each wall's Room link is rebuilt to the woken room object.
            Assert.Same(woken.Result.CurrentRoom, wall.Room);
            // These two are the window and the pass from Furnished.
            Assert.Equal(2, wall.GetDoubleFaceAttachments().Count);
            Assert.Equal(P(200, 150), woken.Result.DataContext.GetRoomFloorMarks()[0].Position);
        }

        [Fact]
        public void WakeupFromStandardXML_ReadsTheDataContractForm()
        {
            DrawingEnginee engine = Furnished();
            // This writes engine.Result with DataContractSerializer, an XML form different from
            // ToString.
            StringWriter text = new StringWriter();
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(text))
                new DataContractSerializer(typeof(DrawingResult)).WriteObject(writer, engine.Result);

            DrawingEnginee woken = DrawingEnginee.WakeupFromStandardXML(text.ToString(), null, null, null);

            Assert.Equal(engine.ToString(), woken.ToString());
            // The wall-to-room links are rebuilt in this form too.
            Assert.Same(woken.Result.CurrentRoom, woken.Result.CurrentRoom.GetWalls()[0].Room);
        }

        [Fact]
        public void ReplaceGUID_SwapsTheGuidInSavedText()
        {
            DrawingEnginee engine = Rectangle();
            string guid = engine.Result.CurrentRoom.GUID;

            // ReplaceGUID works on saved text alone, needs no engine, and returns the new text in
            // NewDataContextXmlString.
            ReplaceGUIDActionResult result = DrawingEnginee.ReplaceGUID(engine.ToString(), guid, "room-1");

            Assert.True(result.IsSuccess, result.ErrorMessage);
            DrawingEnginee woken = DrawingEnginee.Wakeup(result.NewDataContextXmlString, null, null, null);
            Assert.Equal("room-1", woken.Result.CurrentRoom.GUID);
            // The walls still link to their room after the rename, so their reference to the
            // room's GUID was changed too.
            Assert.Same(woken.Result.CurrentRoom, woken.Result.CurrentRoom.GetWalls()[0].Room);
        }

        [Fact]
        public void UndoAndRedo_SwapWholePlansAndReportTheStatus()
        {
            List<IReDoUndoStatus> statuses = new List<IReDoUndoStatus>();
            DrawingEnginee engine = OpenRoom(statuses);
            // The first status object is asserted on after later calls, so it follows the current
            // undo state rather than recording one moment.
            IReDoUndoStatus status = statuses[0];
            string lastWall = engine.Result.CurrentRoom.GetWalls()[1].GUID;

            // OpenRoom took two undo steps, Start and one added point, so one undo leaves only the
            // first wall.
            engine.Undo();
            Assert.Single(engine.Result.CurrentRoom.GetWalls());
            Assert.True(status.CanUnDo);
            Assert.True(status.CanReDo);

            engine.Redo();
            Assert.Equal(lastWall, engine.Result.CurrentRoom.GetWalls()[1].GUID);
            Assert.False(status.CanReDo);

            engine.Undo();
            engine.Undo();
            Assert.Empty(engine.Result.Rooms);
            Assert.False(status.CanUnDo);
            // Two statuses come from building OpenRoom, plus one for each of the four undo and
            // redo calls.
            Assert.Equal(6, statuses.Count);

            engine.ClearRedoUndoStacks();
            // After the two undos above redo had steps to offer; clearing the stacks drops them.
            Assert.False(status.CanReDo);
        }

        [Fact]
        public void ClearRecourses_EmptiesThePlanWithoutAnUndoStep()
        {
            List<IReDoUndoStatus> statuses = new List<IReDoUndoStatus>();
            DrawingEnginee engine = Rectangle(statuses);

            // This empties the plan and both undo stacks, so Start, refused once a room exists,
            // works again.
            Assert.True(engine.ClearRecourses().IsSuccess);

            Assert.Empty(engine.Result.Rooms);
            Assert.Null(engine.Result.CurrentRoom);
            Assert.False(statuses.Last().CanUnDo);
            Assert.True(engine.Start(P(0, 0), P(400, 0), NoFlags()).IsSuccess);
        }

        /// <summary>
        /// The rectangle with one of everything: a measured wall, a window, a pass, a floor mark,
        /// a wall mark, a comment, a beam and the house height.
        /// </summary>
        private static DrawingEnginee Furnished()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom room = engine.Result.CurrentRoom;
            engine.SetHouseHeigt(2800);
            // Wall 0 is measured first, so the round trip also covers MeasureDistance.
            engine.SetWallDistance(room, Wall(engine, 0), 500);
            engine.AddDoubleFaceAttachment(Wall(engine, 0), AttachmentType.Window, Spec(120, 24, 150), 100, 90, true);
            engine.AddDoubleFaceAttachment(Wall(engine, 0), AttachmentType.Pass, Spec(80, 24, 200), 300, 0, false);
            engine.AddRoomFloorMark(room, RoomFloorMarkType.Pillar, P(200, 150), Spec(40, 40, 0));
            engine.AddWallMark(Wall(engine, 1), WallMarkType.CableTV, new Vector3(500, 30, 100), Spec(8, 2, 8));
            // The non-ASCII text and embedded quotes check escaping in the saved XML.
            engine.AddComment(room, "说明 \"quoted\"", P(100, 100), P(150, 150));
            engine.AddBeam(room, P(250, 150), Spec(300, 30, 40));
            return engine;
        }
    }
}
