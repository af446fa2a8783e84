/*
 * Drives the start through a Harness and checks the plan from three sides: the engine's current
 * room, whose corners are read back through Corners; the host-facing house data in Harness.House;
 * and the 2D objects under the accurate-draw parent, found by GUID or counted by tag. Each test
 * sends host messages and screen taps or drags as text lines, then asserts on the native calls
 * printed in reply. The helpers build expected strings in whole plan units, so a screen position
 * in a test maps straight to the corner it should produce. RectangleHouse makes a saved house, so
 * the wall drags can start from known corners without drawing first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNia;
using LitJson;
using UnityEngine;
using Xunit;
using static Dest.Tests.Harness;

namespace Dest.Tests
{
    /// <summary>
    /// Drawing the 2D plan through the start: free draw by taps, the template rooms, the rectangle
    /// by drag, accurate draw from the entrance door, closing a room and dragging a wall or door.
    /// The screen is 1024 by 768 and the plan's origin its centre, so screen (512+x, 384+y) is
    /// plan (x, y).
    /// </summary>
    public class PlanDrawingTests
    {
        /// <summary>
        /// The room the engine is drawing or last drew. The getter reads it anew on each use, so an
        /// assertion sees the room as it stands after the messages just sent.
        /// </summary>
        static GaiaRoom Room
        {
            get { return Engine.Result.CurrentRoom; }
        }

        /// <summary>
        /// The room's corners in wall order (an open room's last point too), in whole plan units.
        /// </summary>
        static string Corners(GaiaRoom room)
        {
            // Each wall contributes its start point, so a closed room of n walls gives n corners
            // and the closing wall's end is not repeated.
            List<GaiaPoint> points = room.GetWalls().Select(w => w.StartingPoint).ToList();
            if (!room.IsClosed)
            {
                // An open room's last wall ends at a point no wall starts from, so without this
                // the final corner would be missing. For example, three walls of RectangleHouse
                // give only three start points, and this adds the fourth.
                points.Add(room.GetLastPoint());
            }
            // Rounding hides float drift, so a string such as "(-112,-84)" can be compared
            // exactly. The engine's points carry the plan in X and Z.
            return string.Join(" ", points.Select(p => "(" + Mathf.Round(p.X) + "," + Mathf.Round(p.Z) + ")"));
        }

        /// <summary>
        /// An object's place in the plan, rounded to whole units.
        /// </summary>
        static string At(GameObject go)
        {
            // Plan objects sit at their local x and y under the 2D parent, while engine points use
            // X and Z. So At and Corners give the same text for the same plan place, e.g. the
            // suggestion marker at "(-112,116)".
            Vector3 p = go.transform.localPosition;
            return "(" + Mathf.Round(p.x) + "," + Mathf.Round(p.y) + ")";
        }

        static GameObject Plan(string name)
        {
            // Children of the 2D parent are named by the GUID of the point, wall or attachment
            // they show, or "EntranceDoor" for the door before the first wall. Null comes back
            // when there is no such child, which the door tests assert on.
            Transform child = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.Find(name);
            return child == null ? null : child.gameObject;
        }

        /// <summary>
        /// Counts only active children, so objects hidden rather than removed are left out of the
        /// count.
        /// </summary>
        static int PlanObjects(string tag)
        {
            int count = 0;
            foreach (Transform child in AccurateDrawCreateGObj.current.accurateDraw2DParent.transform)
            {
                if (child.gameObject.activeSelf && child.gameObject.CompareTag(tag))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// A saved house of one closed 500 by 500 room (corners at plus and minus 250) for
        /// fnLoadProgectList, from the consumer side (isFromC 1) or the designer's; with fewer
        /// than 4 walls the room is left open after its last wall.
        /// </summary>
        static string RectangleHouse(int isFromC, int walls = 4)
        {
            // Each entry closes the X attribute's value and adds Y and Z, so X="..." below becomes
            // X="250" Y="0" Z="-250". The corners are (250,-250), (-250,-250), (-250,250) and
            // (250,250) in Corners' terms, and point i is the start of wall i.
            string[] p = { "250\" Y=\"0\" Z=\"-250", "-250\" Y=\"0\" Z=\"-250", "-250\" Y=\"0\" Z=\"250", "250\" Y=\"0\" Z=\"250" };
            string xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<DrawingEnginee>\n<Version Version=\"1\" VersionDescription=\"1.0\" />\n"
                + "<DrawingResult CurrentRoomGUID=\"room-0000-0001\">\n<DataContext>\n<GaiaHouse Height=\"0\" />\n";
            for (int i = 0; i < 4; i++)
            {
                xml += "<GaiaPoint GUID=\"point-0000-" + i + "\" X=\"" + p[i] + "\" />\n";
            }
            for (int i = 0; i < walls; i++)
            {
                // Wall i runs from point i to point (i+1) mod 4, so with four walls the last one
                // returns to point 0 and closes the ring. With three, wall-0000-2 ends at
                // point-0000-3 and no wall leaves it, making it the open room's last point.
                xml += "<GaiaWall GUID=\"wall-0000-" + i + "\" StartingPointGUID=\"point-0000-" + i + "\" EndingPointGUID=\"point-0000-" + (i + 1) % 4
                    + "\" RoomGUID=\"room-0000-0001\" MeasureDistance=\"\" />\n";
            }
            // IsClosed and the WallGUIDs list follow the wall count, so the saved room agrees with
            // its walls. The same room GUID is given as CurrentRoomGUID and as
            // PlayU3DData.RoomGUID.
            xml += "<GaiaRoom GUID=\"room-0000-0001\" FirstPointGUID=\"point-0000-0\" EntranceGUID=\"\" IsClosed=\"" + (walls == 4 ? "True" : "False") + "\" "
                + "WallGUIDs=\"" + string.Join(",", Enumerable.Range(0, walls).Select(i => "wall-0000-" + i)) + "\">\n<ClosingFlagPoint X=\"-1000000\" Y=\"-1000000\" Z=\"-1000000\" />\n"
                + "</GaiaRoom>\n</DataContext>\n</DrawingResult>\n</DrawingEnginee>";
            // The engine XML travels as a string inside the house JSON, and that JSON is
            // serialized again into houseLayoutSolutionData. IsFromC is the only value the drag
            // tests vary.
            JsonData house = new JsonData();
            house["gUID"] = "house-0000-0001";
            house["ProviderVersion"] = 2;
            house["ProviderType"] = 1;
            house["basicsProviderType"] = 1;
            house["houseHeight"] = 2.8;
            house["GaiaHouseSolutionDataString"] = xml;
            PlayU3DData play = new PlayU3DData { houseLayoutSolutionData = house.ToJson(), houseLayoutSolutionID = 1, ProviderVersion = 2, IsFromC = isFromC, RoomGUID = "room-0000-0001" };
            return "fnLoadProgectList " + JsonMapper.ToJson(play);
        }

        [Fact]
        public void FreeDraw_TapsDrawWallsAndATapOnTheSuggestedCornerClosesTheRoom()
        {
            using (Harness h = Started())
            {
                List<string> printed = h.Send("fnCommonFromIOS DrawHouse", "tap 400 300", "tap 600 300", "tap 600 500");

                // Each of the three taps prints one close-button status and one undo status. The
                // room then has two walls, and Corners lists their starts plus the open last
                // point.
                Assert.Equal(3, printed.Count(l => l == "_TwoClickCloseToIOSUI 2"));
                Assert.Equal(3, printed.Count(l => l == "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}"));
                Assert.False(Room.IsClosed);
                // Taps at screen (400,300), (600,300) and (600,500) are plan (-112,-84), (88,-84)
                // and (88,116) by the offset in the class summary.
                Assert.Equal("(-112,-84) (88,-84) (88,116)", Corners(Room));
                Assert.Equal("cheng", Plan(Room.GetLastPoint().GUID).GetComponent<UISprite>().spriteName);
                // The engine offers the fourth corner; its marker is the close button.
                GameObject suggestion = AccurateDrawCreateGObj.current.biHePoint1;
                Assert.True(suggestion.activeSelf);
                Assert.Equal("(-112,116)", At(suggestion));

                // Screen (400,500) is plan (-112,116), the suggested corner. EedDrawHouse follows,
                // and afterwards drawing mode is expected to be off.
                h.Send("tap 400 500", "fnCommonFromIOS EedDrawHouse");

                Assert.True(Room.IsClosed);
                Assert.Equal("(-112,-84) (88,-84) (88,116) (-112,116)", Corners(Room));
                Assert.False(suggestion.activeSelf);
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
                Assert.Equal(4, PlanObjects("Wall"));
                Assert.Equal(4, PlanObjects("Point"));
                Assert.Single(h.House.RoomList);
                Assert.Equal(4, h.House.WallList.Count);
                // Assert.Equal on sequences checks order, so the house data must list the walls in
                // the engine's order, not merely the same set.
                Assert.Equal(Room.GetWalls().Select(w => w.GUID), h.House.RoomList[0].WallGUIDList);
                GameObject floor = ShareMethods.GetFloorGObj(Room.GUID);
                Assert.Equal(4, floor.GetComponent<MeshFilter>().mesh.vertices.Length);
                Assert.Equal("4.01㎡", floor.transform.Find("AreaLabel").GetComponent<UILabel>().text);
            }
        }

        [Theory]
        [InlineData(0, "tap 400 300", "tap 405 305")]
        [InlineData(1, "tap 400 300", "tap 600 300", "tap 605 305")]
        public void FreeDraw_ATapNextToTheLastPointMakesNoWall(int walls, params string[] taps)
        {
            using (Harness h = Started())
            {
                h.Send("fnCommonFromIOS DrawHouse");
                h.Send(taps);

                // With a single tap no wall exists and Room may still be null, so that case counts
                // as zero walls. A tap 5 pixels off the last point on both axes lies about 7 plan
                // units from it.
                Assert.Equal(walls, Room == null ? 0 : Room.GetWalls().Count);
                Assert.Equal(walls, h.House.WallList.Count);
                // Drawing stays on, so the refused tap does not end the room.
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);
            }
        }

        [Fact]
        public void FreeDraw_InAnOldFormatHouse_DrawsOnThePointAndWallData()
        {
            using (Harness h = Started())
            {
                JsonData house = new JsonData();
                house["gUID"] = "house-0000-0002";
                house["ProviderVersion"] = 1;
                house["houseHeight"] = 2.8;
                // ProviderVersion 1 without GaiaHouseSolutionDataString gives a house that carries
                // no engine XML.
                h.Send("fnLoadProgectList " + JsonMapper.ToJson(new PlayU3DData { houseLayoutSolutionData = house.ToJson(), ProviderVersion = 1 }));
                // The fifth tap returns to (-112,-84), the first point, which completes the
                // four-wall room.
                List<string> printed = h.Send("fnCommonFromIOS DrawHouse", "tap 400 300", "tap 600 300", "tap 600 500", "tap 400 500", "tap 400 300");

                Assert.Equal(3, printed.Count(l => l.StartsWith("_DrawSingleWallEnd {")));
                Assert.Contains("_UserDrawPointAddedNewRoom ", printed);
                // In this format the drawing leaves the engine without rooms. The room, walls and
                // points exist only in the house data and as wall objects under
                // GlobalObject.lines.
                Assert.Empty(Engine.Result.Rooms);
                Assert.Single(h.House.RoomList);
                Assert.Equal(4, h.House.RoomList[0].WallGUIDList.Count);
                Assert.Equal(4, h.House.PointList.Count);
                Assert.Equal(4, GlobalObject.lines.transform.Cast<Transform>().Count(t => t.CompareTag("Wall")));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
            }
        }

        [Theory]
        [InlineData(1, "(250,-250) (-250,-250) (-250,250) (250,250)")]
        [InlineData(2, "(250,-250) (-250,-250) (-250,250) (0,250) (0,0) (250,0)")]
        [InlineData(3, "(300,-300) (-300,-300) (-300,100) (-100,100) (-100,300) (100,300) (100,100) (300,100)")]
        [InlineData(4, "(250,-250) (-250,-250) (-250,0) (0,0) (0,250) (250,250)")]
        [InlineData(5, "(300,-100) (100,-100) (100,-300) (-100,-300) (-100,-100) (-300,-100) (-300,300) (300,300)")]
        [InlineData(6, "(300,-300) (-300,-300) (-300,300) (-100,300) (-100,100) (100,100) (100,300) (300,300)")]
        [InlineData(7, "(300,-100) (100,-100) (100,-300) (-100,-300) (-100,-100) (-300,-100) (-300,100) (-100,100) (-100,300) (100,300) (100,100) (300,100)")]
        public void TemplateRoom_EachShapeIsDrawnAndClosed(int type, string corners)
        {
            using (Harness h = Started())
            {
                // The argument is the type, an underscore, then a second flag: 0 here, and 1 for
                // the guided free draw further down.
                h.Send("fnCreateOneRoomByType " + type + "_0");

                Assert.True(Room.IsClosed);
                Assert.Equal(corners, Corners(Room));
                // The corner count doubles as the expected wall count, since a closed room has one
                // wall per corner; type 7 has twelve.
                int count = corners.Split(' ').Length;
                Assert.Equal(count, h.House.WallList.Count);
                Assert.Equal(count, PlanObjects("Wall"));
                Assert.NotNull(ShareMethods.GetFloorGObj(Room.GUID));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
            }
        }

        [Fact]
        public void TemplateRoom_AnUnknownTypeOrOneOverAnotherRoomAddsNoRoom()
        {
            using (Harness h = Started())
            {
                // A type without a shape only switches drawing on.
                h.Send("fnCreateOneRoomByType 9_0");
                Assert.Empty(Engine.Result.Rooms);
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);

                h.Send("fnCreateOneRoomByType 1_0");
                // Keeping the square's GUID lets the test show that the refused L shape did not
                // replace the current room.
                string first = Room.GUID;
                // The L shape starts on the rectangle's corner: the engine refuses it.
                h.Send("fnCreateOneRoomByType 2_0");

                Assert.Single(Engine.Result.Rooms);
                Assert.Equal(first, Room.GUID);
                Assert.Equal(4, h.House.WallList.Count);
            }
        }

        [Fact]
        public void FreeDrawWithHelp_GuidesThreeStepsThenTheHostsCloseButtonEndsIt()
        {
            using (Harness h = Started())
            {
                // Assert.Equal on the filtered lines also checks their order: the close flag reads
                // 0 before it turns 1, and it turns 1 only after guide step 2.
                List<string> printed = h.Send("fnCreateOneRoomByType 0_1", "tap 400 300", "tap 600 300", "tap 600 500");

                Assert.Equal(new[] { "_returnFreeDrawGuide 0", "_returnFreeDrawGuide 1", "_CloseRoomInFreeDraw 0", "_returnFreeDrawGuide 2", "_CloseRoomInFreeDraw 1" },
                    printed.Where(l => l.StartsWith("_returnFreeDrawGuide") || l.StartsWith("_CloseRoomInFreeDraw")));

                // The guide stops at its third step until the room is closed.
                h.Send("tap 300 500");
                Assert.Equal(2, Room.GetWalls().Count);

                // The host's button 1 closes the room on the offered corner (-112,116), giving the
                // same square as plain free draw, and reports guide step 3.
                printed = h.Send("fnCloseRoomInFreedDraw 1");

                Assert.Contains("_returnFreeDrawGuide 3", printed);
                Assert.True(Room.IsClosed);
                Assert.Equal("(-112,-84) (88,-84) (88,116) (-112,116)", Corners(Room));
                Assert.False(AccurateDrawRoom.current.isFreeDrawHelp);
            }
        }

        [Fact]
        public void RectRoomByDrag_ReportsItsSizeThenTakesTheConfirmedSize()
        {
            using (Harness h = Started())
            {
                // The drag spans plan (-112,-84) to (188,116), 300 by 200 units, and is reported
                // as 3000 by 2000, ten times the plan units.
                List<string> printed = h.Send("fnCommonFromIOS DrawRoom", "drag 400 300 700 500");

                string end = printed.Single(l => l.StartsWith("_UserDrawRectRoomEnd "));
                JsonData size = JsonMapper.ToObject(end.Substring("_UserDrawRectRoomEnd ".Length));
                Assert.Equal("EndDrawRectRoom", (string)size["methodType"]);
                Assert.Equal(3000.0, (double)size["paramsAry"]["width"]);
                Assert.Equal(2000.0, (double)size["paramsAry"]["height"]);
                Assert.Equal(2800.0, (double)size["paramsAry"]["RoomHeight"]);
                Assert.Single(h.House.RoomList);
                Assert.Equal(4, h.House.WallList.Count);
                // One wall object each: the drag's updates find and reuse them.
                Assert.Equal(4, GlobalObject.lines.transform.Cast<Transform>().Count(t => t.CompareTag("Wall")));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRectRoom);

                // The confirm asks for 4000 by 3000 with RoomHeight 3000. The checks below expect
                // the points to span 400 by 300 plan units and houseHeight to read 3, so the sizes
                // come back divided by ten and the height by a thousand.
                h.Send("fnUserDrawRectRoomEndComfirm {\"methodType\":\"EndDrawRectRoom\",\"paramsAry\":{\"width\":4000,\"height\":3000,\"RoomHeight\":3000}}");

                List<RoomPointDto> points = h.House.PointList;
                Assert.Equal(400f, Mathf.Round(points.Max(p => p.x) - points.Min(p => p.x)));
                Assert.Equal(300f, Mathf.Round(points.Max(p => p.y) - points.Min(p => p.y)));
                Assert.Equal(3f, h.House.houseHeight, 3);
                // The rectangle lives only in the house data; the engine holds no room for it.
                Assert.Empty(Engine.Result.Rooms);
            }
        }

        [Fact]
        public void RectRoomByDrag_ASideUnder50IsDroppedAndARoomSharingCornersReportsNoSize()
        {
            using (Harness h = Started())
            {
                // This drag is 20 by 200 plan units. The 20-unit side is under 50, so no room is
                // made and every point it made is left marked deleted (DeleteStatus 1).
                List<string> printed = h.Send("fnCommonFromIOS DrawRoom", "drag 100 100 120 300");

                Assert.DoesNotContain(printed, l => l.StartsWith("_UserDrawRectRoomEnd"));
                Assert.Empty(h.House.RoomList);
                Assert.All(h.House.PointList, p => Assert.Equal(1, p.DeleteStatus));

                h.Send("fnCommonFromIOS DrawRoom", "drag 400 300 700 500", "fnCommonFromIOS DrawRoom");
                // This drag spans plan (188,-84) to (388,116), so its left side lies on the first
                // room's right side.
                printed = h.Send("drag 700 300 900 500");

                // Two of the new corners merge into the first room's: the size can't be measured.
                Assert.Contains("_UserDrawRectRoomEnd ", printed);
                Assert.Equal(2, h.House.RoomList.Count);
                // Two rooms of 4 corners with 2 merged leave 6 live points. Deleted points stay in
                // PointList, hence the filter.
                Assert.Equal(6, h.House.PointList.Count(p => p.DeleteStatus == 0));
            }
        }

        [Fact]
        public void AccurateDraw_FromTheEntranceDoor_TapsAddWallsAndTheEngineSuggestsTheClosingCorner()
        {
            using (Harness h = Started())
            {
                // Argument 0 is the accurate draw without the guide; the next test uses 1 for the
                // guided one. At start only the entrance door is reported: length 1000 in the
                // host's units for the 100 plan units the door spans.
                List<string> printed = h.Send("fnCreateAccurateDrawRoom 0");

                Assert.Equal(new[] { "_ChangeEntranceDoor {\"angle\":0,\"length\":1000,\"width\":200,\"height\":2300,\"margin\":0}" }, printed);
                Assert.NotNull(Plan("EntranceDoor"));

                // The door's begin point sits on its left end, 50 left of the centre.
                h.Send("tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684");

                Assert.Null(Plan("EntranceDoor"));
                Assert.Equal(2, h.House.ProviderType);
                Assert.False(Room.IsClosed);
                // The door itself is the first wall, (50,0) to (-50,0). The taps then add plan
                // (-200,0), (-200,300) and (200,300).
                Assert.Equal("(50,0) (-50,0) (-200,0) (-200,300) (200,300)", Corners(Room));
                // Single() also checks that the entrance door is the only attachment. The 2D
                // object named by its GUID must hold this very instance.
                BrareNia.Attachment.DoubleFaceAttachment door = Engine.Result.DataContext.GetDoubleFaceAttachments().Single();
                Assert.Same(door, Plan(door.GUID).GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment);
                Assert.Equal(5, h.House.PointList.Count);
                GameObject suggestion = AccurateDrawCreateGObj.current.biHePoint1;
                Assert.True(suggestion.activeSelf);
                // The suggestion (200,0) takes the last corner's x and the first wall's y, closing
                // a rectangle. Only one marker is offered here, so biHePoint2 stays hidden.
                Assert.Equal("(200,0)", At(suggestion));
                Assert.False(AccurateDrawCreateGObj.current.biHePoint2.activeSelf);
            }
        }

        [Fact]
        public void AccurateDrawGuided_ReportsEachStepAndWaitsForTheCloseAfterTheThird()
        {
            using (Harness h = Started())
            {
                List<string> printed = h.Send("fnCreateAccurateDrawRoom 1", "tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684");

                Assert.Equal(new[] { "_returnJingZhunGuide 0", "_returnJingZhunGuide 1", "_returnJingZhunGuide 2" }, printed.Where(l => l.StartsWith("_returnJingZhunGuide")));
                // In the guided draw the fourth tap, at plan (200,300), adds no wall. The room
                // stops at the door and two drawn walls, ending on (-200,300).
                Assert.Equal(3, Room.GetWalls().Count);

                // The offered corner closes the room: tapping its marker ends the guide.
                printed = h.Send("tap 562 684");

                Assert.Contains("_returnJingZhunGuide 3", printed);
                Assert.False(AccurateDrawRoom.current.isHelp);
                Assert.True(Room.IsClosed);
                // The marker at plan (50,300) takes the door's outer end x and the last corner's
                // y, so the closed room has five corners.
                Assert.Equal("(50,0) (-50,0) (-200,0) (-200,300) (50,300)", Corners(Room));
            }
        }

        [Fact]
        public void AccurateDraw_ATapOnTheDoorAddsNoPoint()
        {
            using (Harness h = Started())
            {
                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384");
                // Screen (512,384) is plan (0,0), the door's centre, which lies on the door wall
                // already in the room.
                h.Send("tap 512 384");

                Assert.Equal("(50,0) (-50,0) (-200,0)", Corners(Room));
                Assert.Equal(3, h.House.PointList.Count);
            }
        }

        /// <summary>
        /// A door dragged in from the host with Length 80 and Width 20. fnMarkDragUpDate and
        /// fnMarkDragEnd then place it by an x_y position whose x matches the target wall's screen
        /// x in these tests.
        /// </summary>
        const string DropDoor = "fnMarkDragBegin {\"ID\":3,\"Name\":\"门\",\"Length\":80,\"Width\":20,\"Height\":200,\"MarkType\":4}";

        [Fact]
        public void AccurateDraw_TheNextRoomStartsFromADoorOfTheClosedRoom()
        {
            using (Harness h = Started())
            {
                // The first room closed on (200,0), then a door on its right wall; the door's
                // begin point lies outside the wall at (220,190).
                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684", "tap 712 384",
                    DropDoor, "fnMarkDragUpDate 712_234", "fnMarkDragEnd 712_234");
                // The entrance door is the first attachment.
                BrareNia.Attachment.DoubleFaceAttachment door = Engine.Result.DataContext.GetDoubleFaceAttachments().Last();

                // Plan (220,190), the door's begin point, starts the new room. The door's 80
                // length gives the wall from (220,110) up to it, and the taps add (220,300),
                // (450,300) and (450,0).
                List<string> printed = h.Send("tap 732 574", "tap 732 684", "tap 962 684", "tap 962 384");

                Assert.Contains("_returnJingZhunDrawSecondDoorPoint ", printed);
                Assert.Equal(2, Engine.Result.Rooms.Count);
                Assert.True(Engine.Result.Rooms[0].IsClosed);
                Assert.Equal("(220,110) (220,190) (220,300) (450,300) (450,0)", Corners(Room));
                // The door's attached face now names the new room's first wall, the one along the
                // door.
                Assert.Equal(Room.GetWalls()[0].GUID, door.AttachedWallFaceGUID);
                // The begin point is hidden once a room has started from it.
                Assert.False(Plan(door.GUID).transform.Find("leftpoint/BeginPoint").gameObject.activeSelf);
                GameObject suggestion = AccurateDrawCreateGObj.current.biHePoint1;
                Assert.True(suggestion.activeSelf);
                Assert.Equal("(220,0)", At(suggestion));

                // Screen (732,384) is plan (220,0), the suggestion, which closes the second room.
                // The first room has six walls and this one six more, hence 12 in the house data.
                h.Send("tap 732 384");

                Assert.True(Room.IsClosed);
                Assert.Equal("(220,110) (220,190) (220,300) (450,300) (450,0) (220,0)", Corners(Room));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
                Assert.Equal(2, h.House.RoomList.Count);
                Assert.Equal(12, h.House.WallList.Count);
                Assert.Equal("6.91㎡", ShareMethods.GetFloorGObj(Room.GUID).transform.Find("AreaLabel").GetComponent<UILabel>().text);
            }
        }

        [Fact]
        public void AccurateDraw_ADoorStartsNoRoomWhileTheRoomIsOpen()
        {
            using (Harness h = Started())
            {
                // Three walls, a door on the left wall (begin point at (-220,110)), drawing left.
                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684",
                    DropDoor, "fnMarkDragUpDate 312_234", "fnMarkDragEnd 312_234", "fnCommonFromIOS EedDrawHouse");
                string door = Engine.Result.DataContext.GetDoubleFaceAttachments().Last().GUID;

                // Plan (-220,110) is that door's begin point. The tap is reported, but with the
                // first room still open it starts no room, and the begin point stays shown.
                Assert.Contains("_returnJingZhunDrawSecondDoorPoint ", h.Send("tap 292 494"));

                Assert.Single(Engine.Result.Rooms);
                Assert.False(Room.IsClosed);
                Assert.True(Plan(door).transform.Find("leftpoint/BeginPoint").gameObject.activeSelf);
            }
        }

        [Fact]
        public void CloseRoom_TheHostsButtonClosesOnTheSuggestedCorner()
        {
            using (Harness h = Started())
            {
                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 312 384", "tap 312 684", "tap 712 684");
                // Button 1 closes on the suggested corner (200,0) without a tap on its marker.
                // This adds two walls, (200,300) to (200,0) and (200,0) back to (50,0), which
                // leaves 400 by 300 plan units inside.
                List<string> printed = h.Send("fnCloseRoomInFreedDraw 1");

                Assert.Contains("_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}", printed);
                Assert.True(Room.IsClosed);
                Assert.Equal("(50,0) (-50,0) (-200,0) (-200,300) (200,300) (200,0)", Corners(Room));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
                Assert.False(AccurateDrawCreateGObj.current.biHePoint1.activeSelf);
                Assert.Equal(6, h.House.WallList.Count);
                Assert.Equal("12.01㎡", ShareMethods.GetFloorGObj(Room.GUID).transform.Find("AreaLabel").GetComponent<UILabel>().text);
            }
        }

        [Theory]
        [InlineData("1")]
        [InlineData("3")]
        public void CloseRoom_AgainOrWithAnUnknownButtonChangesNothing(string button)
        {
            using (Harness h = Started())
            {
                h.Send("fnCreateOneRoomByType 1_0");
                string before = Corners(Room);

                // For "1" the template square is already closed, and "3" is a button the client
                // does not act on. Either way nothing is printed and the room keeps its corners.
                Assert.Empty(h.Send("fnCloseRoomInFreedDraw " + button));

                Assert.Single(Engine.Result.Rooms);
                Assert.Equal(before, Corners(Room));
                Assert.Equal(4, h.House.WallList.Count);
            }
        }

        [Fact]
        public void DragWall_InTheConsumersPlan_MovesTheWallAndItsCornersThroughTheEngine()
        {
            using (Harness h = Started())
            {
                // The consumer-side house (isFromC 1) is expected to set CurUsePort to 1.
                h.Send(RectangleHouse(1));
                Assert.Equal(1, h.House.CurUsePort);

                // The left wall is selected by a tap, then dragged 50 to the left; the first step
                // of a drag only picks the wall up.
                List<string> printed = h.Send("tap 262 384");
                Assert.Contains(printed, l => l.StartsWith("_WindowAndDoorChickMessage2D {\"methodType\":\"ClickWall\""));
                printed = h.Send("drag 262 384 212 384");

                Assert.Contains("_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}", printed);
                // Only the left wall's two corners move, and the neighbouring walls stretch to
                // meet them. For example, wall-0000-0 now runs from (250,-250) to (-290,-250), 540
                // long, which its widget width shows; each wall object sits at its start point.
                Assert.Equal("(250,-250) (-290,-250) (-290,250) (250,250)", Corners(Room));
                Assert.Equal(-290f, ShareMethods.GetPointDataByGUID("point-0000-1").x, 3);
                Assert.Equal("(-290,-250)", At(Plan("wall-0000-1")));
                Assert.Equal(540, Plan("wall-0000-0").GetComponent<UIWidget>().width);
            }
        }

        [Theory]
        [InlineData(1, false, 212, -250)]
        [InlineData(1, true, 772, 158)]
        [InlineData(0, true, 212, -250)]
        public void DragWall_OnlyATappedWallInTheConsumersPlanMovesAndNoWallShorterThan10(int isFromC, bool tap, int toX, int wallX)
        {
            using (Harness h = Started())
            {
                // The left wall is wall-0000-1, from point 1 to point 2 at plan x -250. Screen x
                // 262 is plan -250, on that wall.
                h.Send(RectangleHouse(isFromC));
                if (tap)
                {
                    h.Send("tap 262 384");
                }
                // Screen 212 is plan -300, and 772 is plan 260, past the right wall at 250. The
                // neighbours wall-0000-0 and wall-0000-2 are 250 minus the moved wall's x long, so
                // the second target would leave them under 10. The rows expecting -250 are the
                // untapped drag and the designer's plan, where the wall stays put.
                h.Send("drag 262 384 " + toX + " 384");

                // A step that leaves a neighbour under 10 long is refused; the last accepted one stays.
                Assert.Equal((float)wallX, Mathf.Round(Engine.Result.DataContext.GetPoint("point-0000-1").X));
                Assert.Equal((float)wallX, Mathf.Round(Engine.Result.DataContext.GetPoint("point-0000-2").X));
            }
        }

        // The last wall of an open room has no next wall: it moves with its corners alone.
        [Fact]
        public void DragWall_TheLastWallOfAnOpenRoomMoves()
        {
            using (Harness h = Started())
            {
                // RectangleHouse(1, 3) leaves wall-0000-2, from (-250,250) to (250,250), as the
                // last wall. Screen (512,634) is plan (0,250) on it, and the drag pulls it 50
                // further along y.
                h.Send(RectangleHouse(1, 3), "fnCommonFromIOS EedDrawHouse", "tap 512 634", "drag 512 634 512 684");

                Assert.Equal("(250,-250) (-250,-250) (-250,290) (250,290)", Corners(Room));
            }
        }

        [Fact]
        public void DragEntranceDoor_BeforeTheFirstWall_MovesWhereTheRoomStarts()
        {
            using (Harness h = Started())
            {
                // Before any wall exists, a tap at plan (0,0) picks up the entrance door, and the
                // drag moves it to plan (100,50).
                h.Send("fnCreateAccurateDrawRoom 0", "tap 512 384", "drag 512 384 612 434");

                Assert.Equal("(100,50)", At(Plan("EntranceDoor")));
                Assert.Empty(Engine.Result.Rooms);

                // The door's left end is 50 from its centre, so its begin point is now plan
                // (50,50). Tapping it starts the room with the door as the first wall, from
                // (150,50) to (50,50).
                h.Send("tap 562 434");

                Assert.Equal("(150,50) (50,50)", Corners(Room));
            }
        }
    }
}
