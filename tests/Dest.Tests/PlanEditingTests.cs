/*
 * Drives the running start through a Harness with text messages, taps and drags, then checks three
 * things: the engine's rooms in Engine.Result, the plan data on h.House, and the scene objects.
 * Each test opens its own harness with Started() inside a using block. The static helpers either
 * read state back (WallLengths, LiveWalls, LengthLabels) or build input (AccurateRoom, OldLayout,
 * DraggedWall). Taps are screen pixels with the middle at 512,384 and one pixel per plan unit, so
 * tap 312 684 is plan (-200,300). Lengths in messages are millimetres, ten to a plan unit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrareNia;
using LitJson;
using UnityEngine;
using Xunit;
using static Dest.Tests.Harness;

namespace Dest.Tests
{
    /// <summary>
    /// Editing the 2D plan through the start: wall length and room data, marks in accurate draw,
    /// 2D undo and redo, rulers, the tracing image, scan import and old layouts.
    /// </summary>
    public class PlanEditingTests
    {
        /// <summary>
        /// An accurate-draw room from the entrance door at the origin: the door's begin point, then
        /// corners (-200,0), (-200,300), (200,300) and (200,0), where the room closes.
        /// </summary>
        static readonly string[] AccurateRoom =
        {
            "fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684", "tap 712 384",
        };

        /// <summary>
        /// The engine's wall lengths, to a thousandth: tapped points come through the UI Root's scale.
        /// </summary>
        static List<float> WallLengths()
        {
            // Walls come out room by room, in each room's wall order, so tests can compare whole
            // ordered lists. Lengths are in plan units, so a wall the host reports as 5000 mm
            // reads 500 here.
            return Engine.Result.Rooms.SelectMany(r => r.GetWalls())
                .Select(w => (float)System.Math.Round(Vector3.Distance(w.StartingPoint.ToVector3(), w.EndingPoint.ToVector3()), 3)).ToList();
        }

        /// <summary>
        /// Deleted walls stay in WallList with DeleteStatus 1 rather than being removed. Undo and
        /// redo tests rely on this to find the same wall object again, so callers must filter on
        /// the status.
        /// </summary>
        static List<RoomWallDto> LiveWalls(Harness h)
        {
            // Walls still in the plan are the ones with DeleteStatus 0.
            return h.House.WallList.Where(w => w.DeleteStatus == 0).ToList();
        }

        /// <summary>
        /// An old point/wall layout (ProviderVersion 1): one 400 by 300 room r1 with walls 12 thick.
        /// </summary>
        static string OldLayout(int isFromC)
        {
            // The plan keys points by GUID, and walls and the room refer to points only through
            // these GUIDs.
            string[] points = { "a1", "a2", "a3", "a4" };
            // a1 to a4 go round a 400 by 300 rectangle centred on the origin, in order.
            float[,] xy = { { -200, -150 }, { 200, -150 }, { 200, 150 }, { -200, 150 } };
            HouseLayoutSolutionDto house = new HouseLayoutSolutionDto();
            house.gUID = "11111111-1111-1111-1111-111111111111";
            // ProviderVersion 1 on both the layout and the message marks the layout as old. The
            // consumer-side test expects the load to raise it to 2; the designer-side test expects
            // it to stay 1.
            house.ProviderVersion = 1;
            house.Scale = 10;
            RoomDto room = new RoomDto();
            room.gUID = "r1";
            room.name = "客厅";
            for (int i = 0; i < 4; i++)
            {
                house.PointList.Add(new RoomPointDto { gUID = points[i], x = xy[i, 0], y = xy[i, 1] });
                RoomWallDto wall = new RoomWallDto();
                wall.gUID = "w" + i;
                wall.BeginPointGUID = points[i];
                // Wall i runs from point i to point i+1. The modulo closes the loop, so w3 ends
                // back at a1.
                wall.EndPointGUID = points[(i + 1) % 4];
                // The thickness is checked again after the engine redraws the layout, to show it
                // survives.
                wall.thickness = 12;
                house.WallList.Add(wall);
                room.PointGUIDList.Add(points[i]);
                room.WallGUIDList.Add(wall.gUID);
            }
            house.RoomList.Add(room);
            PlayU3DData play = new PlayU3DData();
            // The layout travels as a JSON string inside the message's JSON, so it is serialised
            // twice.
            play.houseLayoutSolutionData = JsonMapper.ToJson(house);
            play.houseLayoutSolutionID = 5;
            play.ProviderVersion = 1;
            play.IsFromC = isFromC;
            // A room GUID is given only on the consumer side (IsFromC 1), naming the room to open.
            play.RoomGUID = isFromC == 1 ? "r1" : null;
            // Gives the full command line that Send expects: the message name, one space, then the
            // argument.
            return "fnLoadProgectList " + JsonMapper.ToJson(play);
        }

        [Fact]
        public void WallLength_TheTappedWallIsSetThroughTheEngine()
        {
            using (Harness h = Started())
            {
                List<string> printed = h.Send("fnCreateOneRoomByType 1_0", "tap 512 134");
                // The tapped bottom wall of the template room is 500 plan units long, and the host
                // is told 5000 mm.
                Assert.Contains(printed, p => p.StartsWith("_WindowAndDoorChickMessage2D {\"methodType\":\"ClickWall\"") && p.Contains("\"length\":5000.0"));

                // Asks for 6000 mm, which is 600 plan units.
                printed = h.Send("fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":6000}}");

                // The only reply is the undo status: the change went into the 2D undo history.
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}" }, printed);
                // The tapped wall and its opposite become 600 long; the two side walls keep 500.
                Assert.Equal(new float[] { 600, 500, 600, 500 }, WallLengths());
                // The template spans -250 to 250, so a corner at x -350 shows that the two walls
                // grew by 100 at their left end.
                Assert.Contains(h.House.PointList, p => p.x == -350 && p.y == -250);
            }
        }

        [Fact]
        public void WallLength_InAccurateDrawTheOppositeWallFollows()
        {
            using (Harness h = Started())
            {
                h.Send(AccurateRoom);
                // Tap 312 534 is plan (-200,150), the middle of the left wall, which runs from y 0
                // to 300: 300 units, reported as 3000 mm.
                Assert.Contains(h.Send("tap 312 534"), p => p.Contains("\"methodType\":\"ClickWall\"") && p.Contains("\"length\":3000.0"));

                h.Send("fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":4000}}");

                // Before the change the walls were 100 (door), 150, 300, 400, 300 and 150. Setting
                // the left wall to 400 lengthens the right wall to 400 as well, and the other
                // walls keep their lengths.
                Assert.Equal(new float[] { 100, 150, 400, 400, 400, 150 }, WallLengths());
            }
        }

        [Fact]
        public void WallLength_RefusedLengthsAndGrayWalls()
        {
            using (Harness h = Started())
            {
                // The last two walls of a closed room are measured by the others: a tap on one
                // selects nothing.
                Assert.DoesNotContain(h.Send("fnCreateOneRoomByType 1_0", "tap 762 384"), p => p.Contains("ClickWall"));
                // Nothing is chosen, so a length message sent now would have no wall to act on.
                Assert.Null(DrawRoomScript.drawRoomScript.ontapGObj);

                // Tap 512 134 is plan (0,-250), the middle of the bottom wall, which chooses it.
                h.Send("tap 512 134");
                List<string> printed = h.Send("fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":0}}");

                // A length of 0 is refused with an alert to the host, and no undo status is
                // printed.
                Assert.Equal(new[] { "_AlertMessageToiOS 尺寸错误 : 墙的长度必须大于0." }, printed);
                // The refused length leaves every wall of the template at 500.
                Assert.Equal(new float[] { 500, 500, 500, 500 }, WallLengths());
            }
        }

        [Fact]
        public void DrawWallEdit_SetsTheLastDrawnWallOfAnOldLayout()
        {
            using (Harness h = Started())
            {
                // Loads the old layout, switches to drawing with DrawHouse, and then two taps draw
                // a wall that ends at the drawing script's _lastPoint.
                h.Send(OldLayout(0), "fnCommonFromIOS DrawHouse", "tap 412 484", "tap 612 484");
                RoomPointDto last = DrawRoomScript.drawRoomScript._lastPoint;
                // The drawn wall is the live wall whose end point is that last point.
                RoomWallDto wall = h.House.WallList.Single(w => w.EndPointGUID == last.gUID && w.DeleteStatus == 0);
                RoomPointDto begin = h.House.PointList.Single(p => p.gUID == wall.BeginPointGUID);

                // Sets 3000 mm long and 240 thick at angle 0. The empty methodType is accepted for
                // this message.
                h.Send("fnModifyDrawWallEdit {\"methodType\":\"\",\"paramsAry\":{\"length\":3000,\"Thickness\":240,\"angle\":0}}");

                // 3000 mm becomes 300 plan units between the wall's ends, checked to one decimal
                // place.
                Assert.Equal(300f, Vector2.Distance(new Vector2(begin.x, begin.y), new Vector2(last.x, last.y)), 1);
                // Thickness 240 mm is stored as 24.
                Assert.Equal(24.0, wall.thickness);
            }
        }

        [Fact]
        public void Room_RenameSetHeightNameTheHouseAndDelete()
        {
            using (Harness h = Started())
            {
                // A double tap on the room's middle chooses the room, and the host is told its
                // height of 2800 mm.
                Assert.Contains(h.Send("fnCreateOneRoomByType 1_0", "doubletap 512 384"), p => p.StartsWith("_RoomChickMessage2D {\"methodType\":\"ChickRoom\"") && p.Contains("\"height\":2800.0"));

                // The name-and-address argument is split at the underscore into the house name and
                // the address (checked below).
                h.Send("fnModify2dWall {\"methodType\":\"sure_ChangeRoom\",\"paramsAry\":{\"RoomName\":\"主卧\",\"roomStyleID\":3,\"romeTypeCode\":2,\"height\":3000}}",
                    "fnChangeNameAndAddress 我的家_北京路1号");

                RoomDto room = h.House.RoomList.Single();
                // romeTypeCode comes back as the string "2" while roomStyleID stays the number 3.
                Assert.Equal(new object[] { "主卧", "2", 3 }, new object[] { room.name, room.romeTypeCode, room.roomStyleID });
                // A room height of 3000 mm sets the house height to 3.0.
                Assert.Equal(3.0, h.House.houseHeight, 3);
                // The new name also shows on the label of the room's floor object.
                Assert.Equal("主卧", ShareMethods.GetFloorGObj(room.gUID).transform.FindChild("NameLabel").GetComponent<UILabel>().text);
                Assert.Equal(new[] { "我的家", "北京路1号" }, new[] { h.House.name, h.House.HouseLayoutSolutionAddress });

                // delete_Room clears the whole current plan, and the host is told so.
                List<string> printed = h.Send("fnModify2dWall {\"methodType\":\"delete_Room\",\"paramsAry\":{}}");

                Assert.Contains("_ClearCurrentProgramDataEnd ", printed);
                // Both the engine's rooms and the plan's rooms are emptied.
                Assert.Empty(Engine.Result.Rooms);
                Assert.Empty(h.House.RoomList);
            }
        }

        [Fact]
        public void Room_RenameWithoutAChosenRoomChangesNothing()
        {
            using (Harness h = Started())
            {
                // No tap comes before sure_ChangeRoom, so no room is chosen.
                h.Send("fnCreateOneRoomByType 1_0", "fnModify2dWall {\"methodType\":\"sure_ChangeRoom\",\"paramsAry\":{\"RoomName\":\"主卧\",\"height\":3000}}");

                // The name stays null and the height keeps the template's 2.8.
                Assert.Null(h.House.RoomList.Single().name);
                Assert.Equal(2.8, h.House.houseHeight, 3);
            }
        }

        /// <summary>
        /// The bottom wall of a template room, chosen as these messages find it: only a drag of the
        /// tapped wall chooses it. While a tracing image is being placed a tap keeps walls draggable;
        /// a drag through the opposite wall is refused, so the wall stays chosen.
        /// </summary>
        static RoomWallDto DraggedWall(Harness h)
        {
            // Writes a 40 by 30 PNG into the harness's Furnitures folder and makes LinMo, the same
            // setup the tracing-image test uses before loading the image.
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(h.DataFolder, "Furnitures")).FullName, "plan.png"),
                new Texture2D(40, 30, TextureFormat.RGBA32, false).EncodeToPNG());
            Directory.CreateDirectory(Path.Combine(h.DataFolder, "LinMo"));
            // The drag starts on the bottom wall at plan y -250 and goes 2500 pixels up, beyond
            // the top wall at y 250.
            h.Send("facsimileImageFilePath http://127.0.0.1/img/plan.png", "fnCreateOneRoomByType 1_0", "tap 512 134", "drag 512 134 512 2634");
            // The chosen wall's GameObject is named by the wall's GUID, and that is how its data
            // is found.
            return ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
        }

        [Fact]
        public void SplitWall_TheDraggedWallBecomesTwoHalvesUndoneAndRedone()
        {
            using (Harness h = Started())
            {
                RoomWallDto bottom = DraggedWall(h);

                // The split leaves the original wall in the list, marked deleted.
                h.Send("fnModify2dWall {\"methodType\":\"separate_WallAndPoint\",\"paramsAry\":{}}");

                Assert.Equal(1, bottom.DeleteStatus);
                // The new middle point is the only live point with x near 0.
                RoomPointDto middle = h.House.PointList.Single(p => System.Math.Abs(p.x) < 0.01f && p.DeleteStatus == 0);
                // It lies at y -250, halfway along the bottom wall.
                Assert.Equal(-250f, middle.y, 2);
                // Two live walls, one half on each side, meet at the middle point.
                Assert.Equal(2, LiveWalls(h).Count(w => w.BeginPointGUID == middle.gUID || w.EndPointGUID == middle.gUID));
                // The room's four wall GUIDs become five: one wall is out, two halves are in.
                Assert.Equal(5, h.House.RoomList.Single().WallGUIDList.Count);

                // The engine's wall is shown again as it was drawn; the halves' meshes go.
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":true}" }, h.Send("fnUndoOrRedoOperation_Undo"));
                // Undo brings the wall back to live and marks the middle point deleted.
                Assert.Equal(new[] { 0, 1 }, new[] { bottom.DeleteStatus, middle.DeleteStatus });
                // The wall object is back at the position the template gave it, (250,-250,0).
                Assert.Equal(new Vector3(250, -250, 0), ShareMethods.GetWallGObj(bottom).transform.localPosition);
                Assert.True(ShareMethods.GetWallGObj(bottom).activeSelf);
                // No mesh of either half is left under the lines object.
                Assert.Empty(GlobalObject.lines.GetComponentsInChildren<MeshFilter>());

                h.Send("fnUndoOrRedoOperation_Redo");
                // Redo hides the original wall again.
                Assert.False(ShareMethods.GetWallGObj(bottom).activeSelf);
                // Redo draws one mesh for each half.
                Assert.Equal(2, GlobalObject.lines.GetComponentsInChildren<MeshFilter>().Length);
            }
        }

        [Fact]
        public void DeleteWall_TheDraggedWallGoesAndComesBackWithUndo()
        {
            using (Harness h = Started())
            {
                RoomWallDto bottom = DraggedWall(h);

                List<string> printed = h.Send("fnModify2dWall {\"methodType\":\"delete_WallAndPoint\",\"paramsAry\":{}}");

                // The delete prints these two lines in this order.
                Assert.Equal(new[] { "_UserDrawPointAddedNewRoom ", "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}" }, printed);
                // The wall stays in the list, marked deleted.
                Assert.Equal(1, bottom.DeleteStatus);
                // Its ends are shared with the side walls, so they stay.
                Assert.Equal(4, h.House.PointList.Count(p => p.DeleteStatus == 0));
                // The deleted wall's object is hidden, not destroyed, so undo can show it again.
                Assert.False(ShareMethods.GetWallGObj(bottom).activeSelf);

                h.Send("fnUndoOrRedoOperation_Undo");
                // Undo brings the wall back to live.
                Assert.Equal(0, bottom.DeleteStatus);
                Assert.True(ShareMethods.GetWallGObj(bottom).activeSelf);
                // The wall object returns at its template position.
                Assert.Equal(new Vector3(250, -250, 0), ShareMethods.GetWallGObj(bottom).transform.localPosition);
            }
        }

        [Fact]
        public void MarksIn2D_AddedOnTheFloorAndWallsResizedMovedAndDeleted()
        {
            using (Harness h = Started())
            {
                h.Send(AccurateRoom);
                // Host positions have their origin at the top left. 512_234 is 150 above the
                // middle, which is plan (0,150). The door at 512_84 is on the top wall at y 300,
                // the window at 712_234 is on the right wall at x 200, and the opening at 312_234
                // is on the left wall at x -200.
                List<string> printed = h.Send(
                    "fnMarkDragBegin {\"ID\":1,\"Name\":\"马桶位\",\"Length\":40,\"Width\":40,\"Height\":0,\"MarkType\":1}", "fnMarkDragUpDate 512_234", "fnMarkDragEnd 512_234",
                    "fnMarkDragBegin {\"ID\":2,\"Name\":\"备注\",\"MarkType\":3}", "fnMarkDragUpDate 450_300", "fnMarkDragEnd 450_300",
                    "fnMarkDragBegin {\"ID\":3,\"Name\":\"门\",\"Length\":80,\"Width\":20,\"Height\":200,\"MarkType\":4}", "fnMarkDragUpDate 512_84", "fnMarkDragEnd 512_84",
                    "fnMarkDragBegin {\"ID\":4,\"Name\":\"窗\",\"Length\":100,\"Width\":20,\"Height\":150,\"MarkType\":5}", "fnMarkDragUpDate 712_234", "fnMarkDragEnd 712_234",
                    "fnMarkDragBegin {\"ID\":5,\"Name\":\"垭口\",\"Length\":80,\"Width\":20,\"Height\":200,\"MarkType\":6}", "fnMarkDragUpDate 312_234", "fnMarkDragEnd 312_234");

                // Five drops give four false replies.
                Assert.Equal(4, printed.Count(p => p == "_DragMarkDontAddLocal false"));
                BrareNia.Attachment.RoomFloorMark mark = Engine.Result.DataContext.GetRoomFloorMarks().Single();
                // The engine keeps plan y on its z axis, so plan (0,150) is (0,0,150).
                Assert.Equal(new Vector3(0, 0, 150), mark.Position);
                Assert.Single(Engine.Result.DataContext.GetComments());
                // The entrance door of AccurateRoom comes first, then the door, window and opening
                // marks in the order they were dropped.
                Assert.Equal(new[] { "Door", "Door", "Window", "Pass" }, Engine.Result.DataContext.GetDoubleFaceAttachments().Select(a => a.Type.ToString()));

                // A toilet is square: its width follows its length. The marking line to the top
                // wall then gives its margin, which moves it.
                h.Send("tap 512 534", "fnChangeFloorOrWallMarkSize {\"name\":\"马桶位\",\"length\":600,\"width\":300,\"height\":0,\"margin\":0,\"angle\":0}");
                // 600 mm is 60 units, and the width of 300 is replaced by the length.
                Assert.Equal(new[] { 60, 60 }, new[] { mark.Specification.Length, mark.Specification.Width });
                // The mark's centre is at 150 with half-size 30, so its top edge is at 180. The
                // top wall is at 300, so the gap is 120 units (1200 mm). The most the gap can be
                // is 300 - 60 = 240 units (2400 mm).
                Assert.Contains("_ChangeMarginNum {\"MarginNum\":1200,\"MaxNum\":2400,\"MinNum\":0}", h.Send("tap 512 624"));
                // Asks for a 1000 mm gap, which is 100 units.
                h.Send("fnChangeMarginNum {\"MarginNum\":1000,\"MaxNum\":2400,\"MinNum\":0}");
                // With a gap of 100, the top edge is at 200 and the centre at 200 - 30 = 170.
                Assert.Equal(170f, mark.Position.z);
                Assert.Contains("_ChangeFloorOrWallMark {\"name\":\"\\u9A6C\\u6876\\u4F4D\",\"angle\":0,\"length\":600,\"width\":600,\"height\":0,\"margin\":0}", h.Send("doubletap 512 554"));
                h.Send("tap 512 554", "fnDeleteFloorOrWallMark");
                // Deleting the chosen mark leaves no floor mark.
                Assert.Empty(Engine.Result.DataContext.GetRoomFloorMarks());

                // The window: new size and height above the floor, then deleted.
                h.Send("tap 712 534", "fnChangeFloorOrWallMarkSize {\"name\":\"窗\",\"length\":1500,\"width\":200,\"height\":1200,\"margin\":900,\"angle\":0}");
                // Tap 712 534 is plan (200,150), on the window.
                BrareNia.Attachment.DoubleFaceAttachment window = Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type.ToString() == "Window");
                // Length 1500 mm is 150, height 1200 mm is 120, and margin 900 mm becomes 90 above
                // the floor.
                Assert.Equal(new int?[] { 150, 120, 90 }, new int?[] { window.Specification.Length, window.Specification.Height, window.HeightFromGround });
                h.Send("fnDeleteFloorOrWallMark");
                // The entrance door, the door mark and the opening remain.
                Assert.Equal(3, Engine.Result.DataContext.GetDoubleFaceAttachments().Count);
            }
        }

        [Fact]
        public void MarksIn2D_AFloorMarkDroppedOffTheFloorIsRefused()
        {
            using (Harness h = Started())
            {
                h.Send(AccurateRoom);

                // Host point 12_34 is near the top left corner of the screen, far outside the
                // room.
                List<string> printed = h.Send("fnMarkDragBegin {\"ID\":1,\"Name\":\"地漏位\",\"Length\":20,\"Width\":20,\"MarkType\":1}", "fnMarkDragUpDate 12_34", "fnMarkDragEnd 12_34");

                // The only reply is true, meaning the mark was not added.
                Assert.Equal(new[] { "_DragMarkDontAddLocal true" }, printed);
                Assert.Empty(Engine.Result.DataContext.GetRoomFloorMarks());
            }
        }

        [Fact]
        public void EntranceDoor_TurnedAndResizedBeforeTheRoomStarts()
        {
            using (Harness h = Started())
            {
                // Entering accurate draw reports the entrance door's starting values in mm.
                Assert.Equal(new[] { "_ChangeEntranceDoor {\"angle\":0,\"length\":1000,\"width\":200,\"height\":2300,\"margin\":0}" }, h.Send("fnCreateAccurateDrawRoom 0"));

                // The door is turned 90 and resized, then placed by the tap 60 below the middle.
                h.Send("fnChangeEntranceDoorAngle 90", "fnChangeEntranceDoorSize {\"angle\":90,\"length\":1200,\"width\":240,\"height\":2100,\"margin\":0}", "tap 512 324");

                GaiaWall first = Engine.Result.Rooms.Single().GetWalls().Single();
                Assert.Equal(new Vector3(0, 0, 60), first.StartingPoint.ToVector3());
                // The first wall runs along the engine's z axis from 60 to -60. That is 120 units,
                // the door's 1200 mm length laid at the 90 turn.
                Assert.Equal(new Vector3(0, 0, -60), first.EndingPoint.ToVector3());
                Specification3 door = Engine.Result.DataContext.GetDoubleFaceAttachments().Single().Specification;
                // The door's 1200, 240 and 2100 mm become 120, 24 and 210.
                Assert.Equal(new[] { 120, 24, 210 }, new[] { door.Length, door.Width, door.Height });
            }
        }

        [Fact]
        public void MarksIn3D_AWallMarkAndABeamWhereTheDragEnds()
        {
            using (Harness h = Started())
            {
                h.Send(AccurateRoom);
                // Close and level (a pinch, then a drag), the camera sees the far wall and the
                // ceiling from inside: rays meet only the front faces of their meshes.
                h.Send("tap 512 534", "fnGo3D", "pinch 512 384 1280", "drag 512 384 512 584");
                // The host sends positions with the origin top left.
                Vector3 onWall = GlobalObject.camera3D.WorldToScreenPoint(new Vector3(0, 1, 3));
                // WorldToScreenPoint counts y from the bottom, so y is taken from Screen.height to
                // match the host's convention.
                string at = (int)onWall.x + "_" + (Screen.height - (int)onWall.y);
                // World y 2.8 is the height of the template's 2800 mm walls.
                Vector3 onCeiling = GlobalObject.camera3D.WorldToScreenPoint(new Vector3(0, 2.8f, 2));
                string up = (int)onCeiling.x + "_" + (Screen.height - (int)onCeiling.y);

                List<string> printed = h.Send("fnMarkDragBegin {\"ID\":6,\"Name\":\"开关\",\"Length\":10,\"Width\":2,\"Height\":10,\"MarkType\":2}", "fnMarkDragUpDate " + at, "fnMarkDragEnd " + at,
                    "fnMarkDragBegin {\"ID\":7,\"Name\":\"房梁\",\"Length\":300,\"Width\":30,\"Height\":40,\"MarkType\":2}", "fnMarkDragUpDate " + up, "fnMarkDragEnd " + up);

                // Both drops are accepted.
                Assert.Equal(2, printed.Count(p => p == "_DragMarkDontAddLocal false"));
                BrareNia.Attachment.WallMark wallMark = Engine.Result.DataContext.GetWallMarks().Single();
                // World z of 3 m is 300 plan units, the far wall of AccurateRoom.
                Assert.Equal(300f, wallMark.Position.z, 1);
                Assert.Equal("Switch", wallMark.WallMarkType.ToString());
                // The second drop, made at the ceiling point, is kept as a beam.
                Assert.Single(Engine.Result.DataContext.GetBeams());
            }
        }

        [Fact]
        public void UndoRedo_AccurateDrawStepsGoBackAndForth()
        {
            using (Harness h = Started())
            {
                // The door tap and two corner taps make three walls, and the room stays open.
                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384", "tap 312 684");
                Assert.Equal(3, WallLengths().Count);

                // After one undo there is still a step to undo and now one to redo.
                Assert.Contains("_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":true}", h.Send("fnUndoOrRedoOperation_Undo"));
                // Undo removes the last drawn wall (300) and leaves the door wall (100) and the
                // 150 wall.
                Assert.Equal(new float[] { 100, 150 }, WallLengths());
                // The drawing script stays in draw mode, so drawing can continue from the
                // remaining point.
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);

                h.Send("fnUndoOrRedoOperation_Redo");
                // Redo restores the same 300 wall at the end of the list.
                Assert.Equal(new float[] { 100, 150, 300 }, WallLengths());
            }
        }

        [Fact]
        public void UndoRedo_WallLengthOfATemplateRoomAndTheEmptyHistory()
        {
            using (Harness h = Started())
            {
                // Creating a template room leaves nothing to undo, and undo on an empty history
                // prints nothing.
                Assert.Empty(h.Send("fnCreateOneRoomByType 1_0", "fnUndoOrRedoOperation_Undo"));
                h.Send("tap 512 134", "fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":6000}}");

                // Undo of the length change empties the undo side.
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":true}" }, h.Send("fnUndoOrRedoOperation_Undo"));
                // The template's four 500 walls are back.
                Assert.Equal(new float[] { 500, 500, 500, 500 }, WallLengths());
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}" }, h.Send("fnUndoOrRedoOperation_Redo"));
                // Redo applies 600 again to the tapped wall and its opposite.
                Assert.Equal(new float[] { 600, 500, 600, 500 }, WallLengths());
            }
        }

        [Fact]
        public void UndoRedo_APointDrawnOnAnOldLayout()
        {
            using (Harness h = Started())
            {
                h.Send(OldLayout(0), "fnCommonFromIOS DrawHouse", "tap 412 484");
                // Layout points are named with two characters (a1 to a4), so the point added by
                // the tap is the one with a longer GUID.
                RoomPointDto added = h.House.PointList.Single(p => p.gUID.Length > 2);
                // The tap leaves five live walls where the layout had four.
                Assert.Equal(5, LiveWalls(h).Count);

                // The point was the only step, so undo leaves only redo.
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":true}" }, h.Send("fnUndoOrRedoOperation_Undo"));
                Assert.Equal(1, added.DeleteStatus);
                // Undo leaves exactly the layout's four walls live.
                Assert.Equal(new[] { "w0", "w1", "w2", "w3" }, LiveWalls(h).Select(w => w.gUID).OrderBy(g => g));

                h.Send("fnUndoOrRedoOperation_Redo");
                // Redo makes the same point object live again.
                Assert.Equal(0, added.DeleteStatus);
                Assert.Equal(5, LiveWalls(h).Count);
            }
        }

        static List<UILabel> LengthLabels(Harness h)
        {
            // Each wall's length label is the UILabel under its Sprite_B child. The list is in
            // WallList order and includes deleted walls.
            return h.House.WallList.Select(w => ShareMethods.GetWallGObj(w).transform.FindChild("Sprite_B").GetComponentInChildren<UILabel>()).ToList();
        }

        [Fact]
        public void Rulers_MidlineWithinAndArea()
        {
            using (Harness h = Started())
            {
                // WallsMidline measures along the walls' middle lines: 500 units, shown as 5000mm.
                h.Send("fnCreateOneRoomByType 1_0", "fnCommonFromIOS WallsMidline");
                Assert.All(LengthLabels(h), l => Assert.Equal("5000mm", l.text));

                // Inside the walls, 5 thick on either side: 490 long, 4.9 m by 2.8 m.
                h.Send("fnCommonFromIOS WallsWithin", "fnShowHideAreaLabel show");
                Assert.All(LengthLabels(h), l => Assert.Equal("4900mm,13.72m²", l.text));

                h.Send("fnShowHideAreaLabel hide");
                // Hiding the area leaves the inside length alone.
                Assert.All(LengthLabels(h), l => Assert.Equal("4900mm", l.text));
            }
        }

        [Fact]
        public void Rulers_HiddenOnAnOldLayoutAndUnknownCommandsIgnored()
        {
            using (Harness h = Started())
            {
                h.Send(OldLayout(0), "fnCommonFromIOS WallsMidline");
                // The old layout's labels in wall order: 400, 300, 400 and 300 units, shown in mm.
                Assert.Equal(new[] { "4000mm", "3000mm", "4000mm", "3000mm" }, LengthLabels(h).Select(l => l.text));
                Assert.All(LengthLabels(h), l => Assert.True(l.enabled));

                h.Send("fnCommonFromIOS HideRulers");
                // HideRulers disables every label but keeps its text.
                Assert.All(LengthLabels(h), l => Assert.False(l.enabled));

                // An unknown command is only logged; the product size display is switched off.
                Assert.Empty(h.Send("fnCommonFromIOS Rulers", "fnIsShowProductSize"));
                // fnIsShowProductSize leaves this flag off.
                Assert.False(ShareMethods.shareMethods.isShowMarginWall);
                // The labels stay disabled after both messages.
                Assert.All(LengthLabels(h), l => Assert.False(l.enabled));
            }
        }

        [Fact]
        public void TracingImage_LoadedScaledShownHiddenAndTheDoorPlaced()
        {
            using (Harness h = Started())
            {
                // The host's file path is matched by file name to an image in this data folder,
                // and the load copies it into LinMo.
                string furnitures = Directory.CreateDirectory(Path.Combine(h.DataFolder, "Furnitures")).FullName;
                File.WriteAllBytes(Path.Combine(furnitures, "plan.png"), new Texture2D(40, 30, TextureFormat.RGBA32, false).EncodeToPNG());
                Directory.CreateDirectory(Path.Combine(h.DataFolder, "LinMo"));

                // Loading the image gives one reply.
                Assert.Equal(new[] { "_LoadFacsimileImageEnd " }, h.Send("facsimileImageFilePath http://127.0.0.1/img/plan.png"));
                Assert.True(File.Exists(Path.Combine(h.DataFolder, "LinMo", "plan.png")));
                // The diagram's GUID is the file name without its extension.
                Assert.Equal("plan", h.House.houseLayoutSolutionDiagramDto.gUID);
                // bilichiObj is shown once the image is in.
                Assert.True(GlobalObject.bilichiObj.activeSelf);

                // 5000 mm between the scale bar's points, 342 apart: 500 / 342 plan units a pixel.
                List<string> printed = h.Send("fnFacsimileRealScale 5000");

                // 40 pixels times 500/342 gives 58.4795 units, and 30 pixels gives 43.8596, which
                // are the reported width and height.
                Assert.Contains("_FacsimileRealScaleEnd {\"url\":\"http://127.0.0.1/img/plan.png\",\"width\":58.47953414916992,\"height\":43.859649658203125}", printed);
                // Setting the scale also brings the entrance door out.
                Assert.Contains(printed, p => p.StartsWith("_ChangeEntranceDoor "));
                // Checked to five decimal places.
                Assert.Equal(500.0 / 342, h.House.houseLayoutSolutionDiagramDto.scale, 5);
                // The image mesh is sized to the same 58.48 units.
                Assert.Equal(58.48f, GlobalObject.facsimileTexture.GetComponent<MeshFilter>().mesh.bounds.size.x, 2);
                // bilichiObj is hidden again once the scale is set.
                Assert.False(GlobalObject.bilichiObj.activeSelf);

                // fnShowHideFloor shows and hides the tracing image's object.
                h.Send("fnShowHideFloor hide");
                Assert.False(GlobalObject.facsimileTexture.activeSelf);
                h.Send("fnShowHideFloor show");
                Assert.True(GlobalObject.facsimileTexture.activeSelf);
                // The message's JSON is passed back to the host unchanged.
                Assert.Equal(new[] { "_DrawFacsimileComplete {\"done\":1}" }, h.Send("CSencesController.fnDrawFacsimileComplete {\"done\":1}"));
            }
        }

        [Fact]
        public void TracingImage_ClosingTheScaleBarDropsTheLastWall()
        {
            using (Harness h = Started())
            {
                h.Send(OldLayout(0));
                // Closing without setting a scale gives one reply.
                Assert.Equal(new[] { "_UserDrawPointAddedNewRoom " }, h.Send("fnCloseBiLiChiSetting"));

                // Of the layout's walls, only w3 is no longer live.
                Assert.Equal(new[] { "w0", "w1", "w2" }, LiveWalls(h).Select(w => w.gUID));
                // Its object is hidden as well.
                Assert.False(ShareMethods.GetWallGObj(h.House.WallList[3]).activeSelf);
            }
        }

        [Fact]
        public void ScanImport_MergesNearPointsAndDropsRepeatedWalls()
        {
            using (Harness h = Started())
            {
                // p5 lies 7 from p2 and takes its place; p2->p1 repeats p1->p2.
                h.Send("facsimileScanningEndToU3D {\"PointList\":[" +
                    "{\"gUID\":\"p1\",\"x\":0,\"y\":0},{\"gUID\":\"p2\",\"x\":400,\"y\":0},{\"gUID\":\"p3\",\"x\":400,\"y\":300}," +
                    "{\"gUID\":\"p4\",\"x\":0,\"y\":300},{\"gUID\":\"p5\",\"x\":405,\"y\":5}],\"WallList\":[" +
                    "{\"BeginPointGUID\":\"p1\",\"EndPointGUID\":\"p2\"},{\"BeginPointGUID\":\"p5\",\"EndPointGUID\":\"p3\"},{\"BeginPointGUID\":\"p3\",\"EndPointGUID\":\"p4\"}," +
                    "{\"BeginPointGUID\":\"p4\",\"EndPointGUID\":\"p1\"},{\"BeginPointGUID\":\"p2\",\"EndPointGUID\":\"p1\"}]}");

                // p2 is dropped and p5 is kept. The points keep the order in which they were sent.
                Assert.Equal(new[] { "p1", "p3", "p4", "p5" }, h.House.PointList.Select(p => p.gUID));
                // p1 stays at the origin.
                Assert.Equal(new[] { 0f, 0f }, new[] { h.House.PointList[0].x, h.House.PointList[0].y });
                // Scan y is flipped: p3 sent at (400,300) is stored as (400,-300).
                Assert.Equal(new[] { 400f, -300f }, new[] { h.House.PointList[1].x, h.House.PointList[1].y }, new Approx(0.01f));
                // p1-p2 now ends at p5. p2-p1 pointed to the same two points after the merge, so
                // it is dropped.
                Assert.Equal(new[] { "p1-p5", "p3-p4", "p4-p1", "p5-p3" }, h.House.WallList.Select(w => w.BeginPointGUID + "-" + w.EndPointGUID).OrderBy(s => s));
                // Each of the four walls gets a line object named by its GUID.
                Assert.Equal(4, h.House.WallList.Count(w => GlobalObject.lines.transform.FindChild(w.gUID) != null));
                // The four walls make one room.
                Assert.Equal(4, h.House.RoomList.Single().WallGUIDList.Count);

                // Closing the scan with 2 ends the scanning state and clears the imported points.
                h.Send("CSencesController.closeFacsimileScanningStatus 2");
                Assert.False(DrawRoomScript.drawRoomScript.isBeginFacsimileScanning);
                Assert.Empty(h.House.PointList);
            }
        }

        [Fact]
        public void OldLayout_FromTheConsumerSideIsRedrawnByTheEngine()
        {
            using (Harness h = Started())
            {
                // IsFromC 1 opens the layout as the consumer side, with RoomGUID r1.
                h.Send(OldLayout(1));

                // The layout is raised to version 2.
                Assert.Equal(2, h.House.ProviderVersion);
                GaiaRoom room = Engine.Result.Rooms.Single();
                // The redrawn room is closed.
                Assert.True(room.IsClosed);
                // The engine draws the inside of the walls.
                Assert.Equal(new float[] { 390, 290, 390, 290 }, WallLengths());
                // The engine's points and the plan's points carry the same GUIDs.
                Assert.Equal(room.GetPoints().Select(p => p.GUID).OrderBy(g => g), h.House.PointList.Select(p => p.gUID).OrderBy(g => g));
                // The walls keep the same GUIDs in the same order.
                Assert.Equal(room.GetWalls().Select(w => w.GUID), h.House.WallList.Select(w => w.gUID));
                // The layout's thickness of 12 is kept.
                Assert.All(h.House.WallList, w => Assert.Equal(12.0, w.thickness));
                // The engine's serialised data names the layout's room r1.
                Assert.Contains("GaiaRoom GUID=\"r1\"", h.House.GaiaHouseSolutionDataString);
            }
        }

        [Fact]
        public void OldLayout_FromTheDesignerSideStaysOld()
        {
            using (Harness h = Started())
            {
                h.Send(OldLayout(0));

                // On the designer side the version stays 1 and the engine builds no room.
                Assert.Equal(1, h.House.ProviderVersion);
                Assert.Empty(Engine.Result.Rooms);
                // The points keep the layout's GUIDs in their order.
                Assert.Equal(new[] { "a1", "a2", "a3", "a4" }, h.House.PointList.Select(p => p.gUID));
                // Each wall is drawn as a line object named by its GUID.
                Assert.Equal(4, h.House.WallList.Count(w => GlobalObject.lines.transform.FindChild(w.gUID) != null));
            }
        }

        [Theory]
        [InlineData("1_100_50", -660f)]
        [InlineData("0_100_50", 100f)]
        public void UserInterFace_PlacesTheMapPanel(string message, float x)
        {
            using (Harness h = Started())
            {
                h.Send("fnSetUserInterFace " + message);

                // A first field of 1 puts the map panel at x -660, and 0 puts it at 100. The last
                // field, 50, is the y in both cases.
                Assert.Equal(new Vector3(x, 50, 0), GlobalObject.mapPanelObj2D.transform.localPosition);
            }
        }

        /// <summary>
        /// Used as the comparer when float sequences are compared in Assert.Equal.
        /// </summary>
        sealed class Approx : IEqualityComparer<float>
        {
            readonly float tolerance;

            public Approx(float tolerance)
            {
                this.tolerance = tolerance;
            }

            public bool Equals(float a, float b)
            {
                // Values match when they differ by no more than the tolerance, bounds included.
                return System.Math.Abs(a - b) <= tolerance;
            }

            public int GetHashCode(float value)
            {
                // A constant hash means any two floats the comparer calls equal also hash alike.
                return 0;
            }
        }
    }
}
