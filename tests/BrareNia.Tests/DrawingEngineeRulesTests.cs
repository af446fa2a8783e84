/*
 * Checks the refusals and side rules the drawing jobs depend on. Refusals maps a case name to a
 * plan builder, an edit and the exact ErrorMessage, and RefusalNames feeds those names to one
 * theory. For each case the theory builds the plan with a status list, snapshots its XML and
 * status count, runs the edit, and asserts failure, the message, the same XML and no new status.
 * The plan builders take that list so the engine's undo callback can be counted. The facts after
 * it cover deleted objects, drag limits, kept measures, closing corners beside an entrance, door
 * pairing after Wakeup and the one-step undo of an entrance resize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNia.ActionResults;
using BrareNia.Attachment;
using UnityEngine;
using Xunit;
using static BrareNia.Tests.Plan;

namespace BrareNia.Tests
{
    /// <summary>
    /// The rules the jobs rest on: what the engine refuses, and that a refused edit changes
    /// nothing.
    /// </summary>
    public class DrawingEngineeRulesTests
    {
        /// <summary>
        /// Each refusal: the plan it runs on, the edit, and the message reported.
        /// </summary>
        private static readonly Dictionary<string, Tuple<Func<List<IReDoUndoStatus>, DrawingEnginee>, Func<DrawingEnginee, CommonActionResult>, string>> Refusals =
            new Dictionary<string, Tuple<Func<List<IReDoUndoStatus>, DrawingEnginee>, Func<DrawingEnginee, CommonActionResult>, string>>
        {
            { "start on one point", Refusal(Empty, e => e.Start(P(10, 0), new Vector3(10, 50, 0), NoFlags()), "开始点和结束点，不能是同一个点") },
            { "second start", Refusal(OpenRoom, e => e.Start(P(0, 500), P(400, 500), NoFlags()), "非法的函数调用，只有画户型图第一步才可以调用这个方法.") },
            { "new room before start", Refusal(Empty, e => e.TransformationCreateNewRoom(P(500, 0), P(900, 0), NoFlags()), "非法的函数调用.") },
            { "point of another room", Refusal(OpenRoom, e => e.AddPointToRoom(Room(e), new GaiaPoint(), P(900, 900)), "Point不属于这个房间.") },
            { "add to a closed room", Refusal(Furnished, e => e.AddPointToRoom(Room(e), Room(e).GetLastPoint(), P(900, 900)), "当前area已闭合.") },
            { "crossing wall", Refusal(OpenRoom, e => e.AddPointToRoom(Room(e), Room(e).GetLastPoint(), P(200, -100)), "Point 出现交叉") },
            { "point on a corner", Refusal(OpenRoom, e => e.AddPointToRoom(Room(e), Room(e).GetLastPoint(), P(0, 0)), "Point 出现交叉") },
            { "closing wall crossing", Refusal(OpenRoom, e => e.CloseRoom(Room(e), Room(e).GetLastPoint(), P(600, 150)), "Point 出现交叉.") },
            { "close a closed room", Refusal(Furnished, e => e.CloseRoom(Room(e), Room(e).GetLastPoint(), P(0, 300)), "当前area已闭合.") },
            { "new room before closing", Refusal(OpenRoom, e => e.TransformationCreateNewRoom(P(500, 0), P(900, 0), NoFlags()), "必须先封合，才可以先画房间") },
            { "new room inside a room", Refusal(Furnished, e => e.TransformationCreateNewRoom(P(100, 100), P(900, 0), NoFlags()), "起点在一个闭合区域之内.") },
            { "new room from a joined door", Refusal(EntranceRoom, e => e.CreateNewRoom(Door(e), P(90, -24), P(0, -24), Spec(90, 24, 210), NoFlags(), 45), "已经附加到正面的增上了.") },
            { "wall of another room", Refusal(Furnished, e => e.SetWallDistance(Room(e), new GaiaWall(), 100), "墙不属于这个房间.") },
            { "zero length", Refusal(Furnished, e => e.SetWallDistance(Room(e), Wall(e, 0), 0), "墙的长度必须大于0.") },
            { "length crossing a wall", Refusal(UShape, e => e.SetWallDistance(Room(e), Wall(e, 3), 350), "墙体出现交叉.") },
            { "entrance door deleted", Refusal(EntranceRoom, e => e.DeleteDoubleFaceAttachment(Door(e)), "默认的进户门不可以被删除.") },
            { "negative offset", Refusal(Furnished, e => e.AddDoubleFaceAttachment(Wall(e, 0), AttachmentType.Door, Spec(90, 24, 210), -1, 0, false), "Invalid OffsetOfBackWallLineStartingPoint (-1).") },
            { "mark as a door", Refusal(Furnished, e => e.AddDoubleFaceAttachment(Wall(e, 0), AttachmentType.Comment, Spec(90, 24, 210), 0, 0, true), "只有门，窗户，哑口才可以调这这个函数.(DoubleFaceAttachment.CreateAttachment)") },
            { "floor mark out of the room", Refusal(Furnished, e => e.MoveMark(Room(e), e.Result.DataContext.GetRoomFloorMarks()[0], P(500, 100)), "点不在房间之内.") },
            { "beam out of the room", Refusal(Furnished, e => e.MoveBeam(Room(e), e.Result.DataContext.GetBeams()[0], P(-50, 100)), "点不在房间之内.") },
            { "wall mark without size", Refusal(Furnished, e => e.UpdateWallMark(e.Result.DataContext.GetWallMarks()[0], null, P(100, 0)), "Specification can't be null.") },
        };

        /// <summary>
        /// Each dictionary key becomes one theory case and the test looks its tuple up by name, so
        /// a new refusal needs only a new entry.
        /// </summary>
        public static IEnumerable<object[]> RefusalNames()
        {
            return Refusals.Keys.Select(t => new object[] { t });
        }

        [Theory]
        [MemberData(nameof(RefusalNames))]
        public void RefusedEdit_ReportsWhyAndLeavesThePlanAsItWas(string name)
        {
            List<IReDoUndoStatus> statuses = new List<IReDoUndoStatus>();
            // The builder receives the list, so statuses raised while building are already counted
            // before the edit.
            DrawingEnginee engine = Refusals[name].Item1(statuses);
            // The snapshot is taken after building, so only the refused edit is compared.
            string before = engine.ToString();
            int steps = statuses.Count;

            CommonActionResult result = Refusals[name].Item2(engine);

            Assert.False(result.IsSuccess);
            Assert.Equal(Refusals[name].Item3, result.ErrorMessage);
            // A refused edit must leave the saved XML identical and add no undo status; messages
            // are compared character for character, so rewording in the engine fails the case.
            Assert.Equal(before, engine.ToString());
            Assert.Equal(steps, statuses.Count);
        }

        [Fact]
        public void DeletedAttachments_CannotBeEditedAgain()
        {
            // This is the Furnished overload of this file, which has a floor mark, a comment and a
            // beam to delete.
            DrawingEnginee engine = Furnished(new List<IReDoUndoStatus>());
            RoomFloorMark mark = engine.Result.DataContext.GetRoomFloorMarks()[0];
            Comment comment = engine.Result.DataContext.GetComments()[0];
            Beam beam = engine.Result.DataContext.GetBeams()[0];
            engine.DeleteRoomFloorMark(mark);
            engine.DeleteComment(comment);
            engine.DeleteBeam(beam);

            // A second call on a deleted object reports the deletion; delete, update and move are
            // each tried on a different kind of object.
            Assert.Equal("RoomFloorMark has been deleted.", engine.DeleteRoomFloorMark(mark).ErrorMessage);
            Assert.Equal("Comment has been deleted.", engine.UpdateCommentContent(comment, "b").ErrorMessage);
            Assert.Equal("Beam has been deleted.", engine.MoveBeam(engine.Result.CurrentRoom, beam, P(200, 200)).ErrorMessage);
        }

        [Fact]
        public void DragWall_IsRefusedWhenANeighbourGetsTooShort_AndWorksWithOneNeighbour()
        {
            DrawingEnginee engine = Rectangle();
            // A step of -395 brings wall 1 from x 400 to x 5, leaving walls 0 and 2 only 5 long,
            // and the move is refused.
            Assert.False(engine.CheckDragWallMovingPositionIsLegal(Wall(engine, 1), Wall(engine, 0), Wall(engine, 2), 10,
                new Vector3(-395, 0, 0), new Vector3(400, 0, 0), new Vector3(400, 300, 0)));

            DrawingEnginee open = OpenRoom();
            // In the open room wall 0 has no previous wall, so null is passed for it; the step
            // moves the wall 50 in plan z.
            Assert.True(open.CheckDragWallMovingPositionIsLegal(Wall(open, 0), null, Wall(open, 1), 10,
                new Vector3(0, 50, 0), new Vector3(0, 0, 0), new Vector3(400, 0, 0)));
        }

        [Fact]
        public void SetWallDistance_KeepsMeasuredWallsAndDropsTheMeasureOfAChangedOne()
        {
            DrawingEnginee engine = Rectangle();
            GaiaRoom room = engine.Result.CurrentRoom;
            List<GaiaWall> walls = room.GetWalls();
            // Wall 1 shrinks from 300 to 200, moving (500,300) and (0,300) down to z 200.
            engine.SetWallDistance(room, walls[0], 500);
            engine.SetWallDistance(room, walls[1], 200);

            // The wall after the next one is measured, so only the end point moves.
            engine.SetWallDistance(room, walls[3], 250);

            // Wall 3 runs from (0,200) to (0,0); set to 250, its end moves to (0,-50), so wall 0
            // no longer measures 500 and loses its measure while wall 1 keeps 200.
            Assert.Equal(new[] { P(0, -50), P(500, 0), P(500, 200), P(0, 200) }, room.GetPoints().Select(t => t.ToVector3()));
            Assert.Null(walls[0].MeasureDistance);
            Assert.Equal(200, walls[1].MeasureDistance);
        }

        [Fact]
        public void SuggestionClosingPoints_KeepOffTheOuterSideOfTheEntrance()
        {
            DrawingEnginee inward = EntranceStart();
            DrawingEnginee outward = EntranceStart();

            // Both plans start from the 90-wide entrance wall; one turns towards the room at +z,
            // the other towards negative z, where the flags lie.
            AddPointToLineActionResult into = inward.AddPointToRoom(Room(inward), Room(inward).GetLastPoint(), P(90, 200));
            AddPointToLineActionResult outOf = outward.AddPointToRoom(Room(outward), Room(outward).GetLastPoint(), P(90, -200));

            // Towards the room the square corner (0,200) is offered; the outward turn gets no
            // suggestion.
            Assert.Equal(new[] { P(0, 200) }, into.SuggestionClosingPoints);
            Assert.Empty(outOf.SuggestionClosingPoints);
        }

        [Fact]
        public void OneSidedDoor_IsPairedWithTheParallelWallOfTheNextRoom_AlsoAfterWakeup()
        {
            DrawingEnginee saved = Rectangle();
            // A one-sided door goes on wall 1 of the rectangle at offset 100, and the plan is
            // saved and woken before the next room is drawn.
            saved.AddDoubleFaceAttachment(Wall(saved, 1), AttachmentType.Door, Spec(90, 24, 210), 100, 0, false);
            DrawingEnginee engine = DrawingEnginee.Wakeup(saved.ToString(), null, null, null);

            // The new room's first wall runs from x 800 back to x 424 along z 0; its second wall
            // then goes up x 424, parallel to the door's wall at x 400 and in the same direction.
            engine.TransformationCreateNewRoom(P(800, 0), P(424, 0), NoFlags());
            engine.AddPointToRoom(Room(engine), Room(engine).GetLastPoint(), P(424, 300));

            DoubleFaceAttachment door = Door(engine);
            // Drawing that parallel wall attaches the door to it with the offset still 100.
            Assert.Equal(Wall(engine, 1).GUID, door.AttachedWallFaceGUID);
            Assert.Equal(100, door.OffsetOfFaceWallLineStartingPoint);
        }

        [Fact]
        public void ResizingTheEntranceDoor_ResizesItsOpeningInOneUndoStep()
        {
            List<IReDoUndoStatus> statuses = new List<IReDoUndoStatus>();
            DrawingEnginee engine = EntranceStart(statuses);

            // The entrance wall is as wide as its door, so widening the door to 100 makes wall 0
            // 100 long.
            ManagerDoubleFaceAttachment result = engine.UpdateDoubleFaceAttachmentSpeication(Door(engine), Spec(100, 24, 210), 0);

            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal(100, Length(Wall(engine, 0)));
            // One status comes from Start and one from the resize, so the door and the wall
            // changed in a single step.
            Assert.Equal(2, statuses.Count);
            engine.Undo();
            // A single undo restores both the wall and the door to 90.
            Assert.Equal(90, Length(Wall(engine, 0)));
            Assert.Equal(90, Door(engine).Specification.Length);
            engine.Undo();
            Assert.Empty(engine.Result.Rooms);
        }

        /// <summary>
        /// Tuple.Create infers the three types, which keeps each dictionary entry short.
        /// </summary>
        private static Tuple<Func<List<IReDoUndoStatus>, DrawingEnginee>, Func<DrawingEnginee, CommonActionResult>, string> Refusal(
            Func<List<IReDoUndoStatus>, DrawingEnginee> plan, Func<DrawingEnginee, CommonActionResult> edit, string message)
        {
            return Tuple.Create(plan, edit, message);
        }

        private static DrawingEnginee Empty(List<IReDoUndoStatus> statuses)
        {
            // statuses.Add is the engine's status callback, so every reported status lands in the
            // list.
            return DrawingEnginee.CreateInstance(null, null, statuses.Add);
        }

        /// <summary>
        /// The rectangle with a floor mark, a wall mark, a comment and a beam.
        /// </summary>
        private static DrawingEnginee Furnished(List<IReDoUndoStatus> statuses)
        {
            // Unlike Furnished in the jobs tests, this one has no window, pass, measure or house
            // height.
            DrawingEnginee engine = Rectangle(statuses);
            engine.AddRoomFloorMark(Room(engine), RoomFloorMarkType.Drain, P(100, 100), Spec(40, 40, 0));
            engine.AddWallMark(Wall(engine, 0), WallMarkType.Switch, new Vector3(100, 120, 0), Spec(8, 2, 8));
            engine.AddComment(Room(engine), "note", P(100, 100), P(150, 150));
            engine.AddBeam(Room(engine), P(200, 100), Spec(400, 30, 40));
            return engine;
        }

        /// <summary>
        /// The open room (0,0) (400,0) (400,300) (100,300) (100,100).
        /// </summary>
        private static DrawingEnginee UShape(List<IReDoUndoStatus> statuses)
        {
            // The refusal case for a length crossing a wall sets wall 3, (100,300)-(100,100), to
            // 350, which would put its end at (100,-50), across wall 0 at (100,0).
            DrawingEnginee engine = OpenRoom(statuses);
            engine.AddPointToRoom(Room(engine), Room(engine).GetLastPoint(), P(100, 300));
            engine.AddPointToRoom(Room(engine), Room(engine).GetLastPoint(), P(100, 100));
            return engine;
        }

        /// <summary>
        /// The first wall is the 90 wide entrance from (0,0) to (90,0); the room lies towards +z.
        /// </summary>
        private static DrawingEnginee EntranceStart(List<IReDoUndoStatus> statuses = null)
        {
            // Without a list, no status callback is given.
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, statuses == null ? null : statuses.Add);
            List<Vector3> flags = new List<Vector3> { P(45, -12), P(0, -1), P(90, -1) };
            engine.Start(P(0, 0), P(90, 0), flags, Spec(90, 24, 210), 45, 0);
            return engine;
        }

        private static DrawingEnginee EntranceRoom(List<IReDoUndoStatus> statuses)
        {
            // This closes a 400 by 300 room whose first wall is the entrance.
            DrawingEnginee engine = EntranceStart(statuses);
            engine.AddPointToRoom(Room(engine), Room(engine).GetLastPoint(), P(400, 0));
            engine.AddPointToRoom(Room(engine), Room(engine).GetLastPoint(), P(400, 300));
            engine.CloseRoom(Room(engine), Room(engine).GetLastPoint(), P(0, 300));
            return engine;
        }

        private static GaiaRoom Room(DrawingEnginee engine)
        {
            return engine.Result.CurrentRoom;
        }

        private static DoubleFaceAttachment Door(DrawingEnginee engine)
        {
            // This is the first double-face attachment: in the entrance plans it is the entrance
            // door, and in the pairing test it is the one door added.
            return engine.Result.DataContext.GetDoubleFaceAttachments()[0];
        }
    }
}
