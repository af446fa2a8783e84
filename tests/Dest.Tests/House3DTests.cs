/*
 * Builds one small house per test and runs the client's 3D features on it through the Harness,
 * asserting both the printed native calls and the client's shared statics and scene objects. Go3D
 * writes catalogue rows, one encrypted model file per product and one texture, then sends the
 * house as JSON through fnLoadProgectList before fnGo3D. Each test owns its Harness in a using
 * block, so Dispose resets the player and removes the data folder before the next test runs. Each
 * Send returns only the output since the previous call, so an assertion sees just the lines it
 * sent. At turns a world point into a screen touch through the 3D camera, so touch tests depend on
 * where that camera currently stands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;
using static Dest.Tests.Harness;

namespace Dest.Tests
{
    /// <summary>
    /// The 3D house: building it from the plan, the view controls, lights and sun, cloud render,
    /// panorama, screenshots and 3D undo/redo, each run from the start on a house of its own.
    /// </summary>
    public class House3DTests
    {
        /// <summary>
        /// Shared room GUID, used in the point/wall data, in the accurate-draw XML and in asserts
        /// on names such as Room + "_3DCeil".
        /// </summary>
        static readonly string Room = G(20);

        /// <summary>
        /// GUID-shaped ids that differ only in the last group: for example G(20) ends in
        /// 000000000020. Points use 1 to 4, walls 11 to 14, products 31 and 32, the window 41 and
        /// the house 99.
        /// </summary>
        static string G(int n)
        {
            return "00000000-0000-0000-0000-" + n.ToString("D12");
        }

        /// <summary>
        /// A 500 by 500 room with a sofa and a chair, a window on its second wall and skirting on
        /// its first, loaded from the host in the point/wall form (1) or for accurate draw (2),
        /// then built in 3D after the first lines. The catalogue serves the models as encrypted files,
        /// each with its make-up (one texture).
        /// </summary>
        static List<string> Go3D(Harness h, int version, params string[] first)
        {
            Directory.CreateDirectory(Path.Combine(h.DataFolder, "models"));
            // Adds one category each for the products, the window and the skirting, each with its
            // own proSort value.
            h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID, proSort) VALUES (20, '沙发', 0, 9999), (21, '窗', 0, 6020), (22, '踢脚线', 0, 7339)");
            // Adds products 201 and 202 in category 20, window 203 in category 21 and skirting 401
            // in category 22, all usable in 3D.
            h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D) VALUES (201, '沙发', 20, 1), (202, '椅子', 20, 1), (203, '平开窗', 21, 1), (401, '踢脚线', 22, 1)");
            string texture = "file://" + Path.Combine(h.DataFolder, "models", "tex.png");
            // A blank 4 by 4 RGB texture, saved as PNG, serves as the make-up image for every
            // model.
            File.WriteAllBytes(texture.Substring(7), new Texture2D(4, 4, TextureFormat.RGB24, false).EncodeToPNG());
            // Only 201 to 203 get model rows. Model id is product id + 100 (301 to 303) and
            // texture id is + 200 (401 to 403), matching ModelID and MakeupID in the room products
            // below.
            foreach (int id in new[] { 201, 202, 203 })
            {
                // Every model is given the same 1000/500/1000 sizes, and its URL points at the
                // encrypted file Model writes.
                h.Sql("INSERT INTO ProductModels (ID, ProductID, U3DFileUrl, U3DFileResourceSize, Length, Weight, Height, ProductLength, ProductWeight, ProductHeight) VALUES (@p0, @p1, @p2, 0, 1000, 500, 1000, 1000, 500, 1000)",
                    id + 100, id, "file://" + Model(h, id));
                // The same texture URL fills both the full-size and the small image column.
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID, ImageU3DUrl, smallImageU3DUrl) VALUES (@p0, @p1, @p2, @p2)", id + 200, id + 100, texture);
            }
            // Corners of a 500 by 500 square centred on the origin, in order around it. The second
            // value becomes Z in the XML and, divided by 100, the z of 3D positions.
            int[][] points = { new[] { 250, -250 }, new[] { -250, -250 }, new[] { -250, 250 }, new[] { 250, 250 } };
            // Walls in the point/wall form. These go into the JSON for both versions, while the
            // XML is used only for version 2.
            var walls = new List<object>();
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-16\"?><DrawingEnginee><Version Version=\"1\" VersionDescription=\"1.0\" /><DrawingResult CurrentRoomGUID=\"" + Room + "\"><DataContext><GaiaHouse Height=\"0\" />");
            for (int i = 0; i < 4; i++)
            {
                // Each point lies at height Y 0, with X and Z taken from the square's corners.
                xml.Append("<GaiaPoint GUID=\"" + G(i + 1) + "\" X=\"" + points[i][0] + "\" Y=\"0\" Z=\"" + points[i][1] + "\" />");
            }
            for (int i = 0; i < 4; i++)
            {
                // Only the second wall, G(12), gets a window. distanceFromStart 250 is the middle
                // of its 500-long side, and marginFloor 90 puts the window 0.9 up in 3D.
                var window = new List<object>();
                if (i == 1)
                {
                    window.Add(new { gUID = G(41), wallGUID = G(12), distanceFromStart = 250.0, originalSize = "1200_200_1500", realSize = "1200_200_1500", marginFloor = 90.0, doorProductID = "203" });
                }
                // Wall i runs from point i+1 to point (i+1)%4+1, so for i = 3 it ends at point 1
                // and closes the square. Skirting 401, 100 high, goes on both faces of the first
                // wall only.
                walls.Add(new { gUID = G(11 + i), RoomDtoGuid = Room, BeginPointGUID = G(i + 1), EndPointGUID = G((i + 1) % 4 + 1), thickness = 20.0, WallMeshATiJiaoXianID = i == 0 ? "401" : null, WallMeshATiJiaoXianHeight = 100, WallMeshBTiJiaoXianID = i == 0 ? "401" : null, WallMeshBTiJiaoXianHeight = 100, WallWindowList = window });
                xml.Append("<GaiaWall GUID=\"" + G(11 + i) + "\" StartingPointGUID=\"" + G(i + 1) + "\" EndingPointGUID=\"" + G((i + 1) % 4 + 1) + "\" RoomGUID=\"" + Room + "\" MeasureDistance=\"\" />");
            }
            // The room names all four walls G(11) to G(14), joined by commas.
            xml.Append("<GaiaRoom GUID=\"" + Room + "\" FirstPointGUID=\"" + G(1) + "\" EntranceGUID=\"\" IsClosed=\"True\" WallGUIDs=\"" + string.Join(",", Enumerable.Range(11, 4).Select(G)) + "\"><ClosingFlagPoint X=\"-1000000\" Y=\"-1000000\" Z=\"-1000000\" /></GaiaRoom></DataContext></DrawingResult></DrawingEnginee>");
            // Version 2 carries the accurate-draw XML, while version 1 leaves it null, so the
            // house is built from PointList and WallList alone. houseHeight 2.8 becomes the
            // ceiling's height in 3D.
            var house = new
            {
                gUID = G(99), ProviderVersion = version, ProviderType = 1, houseHeight = 2.8, Scale = 10,
                GaiaHouseSolutionDataString = version == 2 ? xml.ToString() : null,
                PointList = points.Select((p, i) => new { gUID = G(i + 1), x = p[0], y = p[1], RoomDtoGuid = Room }).ToList(),
                WallList = walls,
                RoomList = new[] { new { gUID = Room, name = "客厅", PointGUIDList = Enumerable.Range(1, 4).Select(G).ToList(), WallGUIDList = Enumerable.Range(11, 4).Select(G).ToList(), RoomProductDtoGUIDList = new[] { G(31), G(32) }, ceilingTextureColor = "1_1_1" } },
                RoomProductDtoList = new[]
                {
                    new { gUID = G(31), RoomDtoGuid = Room, productID = "201", categoryID = 20, ModelID = "301", MakeupID = "401", productPriceID = "0", coordinate = "-100_50", originalSize = "2000_900_800", realSize = "2000_900_800", angle = 0.0 },
                    new { gUID = G(32), RoomDtoGuid = Room, productID = "202", categoryID = 20, ModelID = "302", MakeupID = "402", productPriceID = "0", coordinate = "120_-80", originalSize = "600_600_700", realSize = "600_600_700", angle = 90.0 },
                },
            };
            // Solution id 7 later names the FangAnBrowse/7 folder that screenshots are written to.
            PlayU3DData play = new PlayU3DData { houseLayoutSolutionID = 7, ProviderVersion = version, houseLayoutSolutionData = JsonMapper.ToJson(house) };
            // The order matters: start, then the catalogue path, then the house, then the caller's
            // lines, and fnGo3D last. Only fnGo3D's output is returned.
            h.Start();
            h.Send("fnSetDataBase " + h.Catalogue, "fnLoadProgectList " + JsonMapper.ToJson(play));
            h.Send(first);
            return h.Send("fnGo3D");
        }

        /// <summary>
        /// A model file as the downloads come: AES with the client's key (see AESEncryption).
        /// </summary>
        static string Model(Harness h, int id)
        {
            // Each model file is named after its product id and holds "model <id>" passed through
            // Served.Encrypt.
            string path = Path.Combine(h.DataFolder, "models", id + ".u3d");
            File.WriteAllBytes(path, Served.Encrypt(Encoding.UTF8.GetBytes("model " + id)));
            return path;
        }

        static Transform Wall3D(int n)
        {
            // Skips destroyed (null) entries and picks the wall object named by its GUID. First
            // throws when there is no such wall.
            return CHouse3D.all3DWallParent.First(w => w != null && w.name == G(n)).transform;
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Positions are compared within a distance of 0.01 rather than for exact equality.
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
        }

        static GameObject Product3D(int n)
        {
            // A deleted product is expected to give null here, which the undo tests use.
            return ShareMethods.GetProduct3DGObj(G(n));
        }

        /// <summary>
        /// A touch on the 3D view where the point shows.
        /// </summary>
        static string At(string touch, Vector3 point)
        {
            // The screen coordinates are truncated to whole pixels, giving lines such as
            // "doubletap 612 300".
            Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(point);
            return touch + " " + (int)p.x + " " + (int)p.y;
        }

        [Fact]
        public void Go3D_AccurateDraw_BuildsWallsFloorsSkirtingAndDownloadedProducts()
        {
            using (Harness h = new Harness())
            {
                // Accurate-draw form, with no lines sent before fnGo3D.
                List<string> printed = Go3D(h, 2);

                // Three downloads are counted from 3_0 to 3_3, one for each model row (201, 202
                // and 203). The undo/redo status is printed with both flags false right after
                // entering 3D.
                Assert.Equal(new[]
                {
                    "_SetLoadingView 1", "_returnDownloadNum3D 3_0", "_ClickMapGoto3D ", "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":false}",
                    "_returnDownloadNum3D 3_1", "_returnDownloadNum3D 3_2", "_returnDownloadNum3D 3_3", "_SetLoadingView 0", "_finishLoad3D ",
                }, printed);
                // Each of the four walls has an A face.
                Assert.Equal(4, CHouse3D.all3DWallParent.Count(w => w != null && w.transform.FindChild("WallMesh_A") != null));
                // The window's hole splits its wall's face.
                Assert.True(Wall3D(12).FindChild("WallMesh_A").GetComponent<MeshFilter>().mesh.vertices.Length > 4);
                Assert.Equal(2.8f, GameObject.Find(Room + "_3DCeil").transform.position.y, 3);
                Assert.NotNull(GameObject.Find(Room + "_3DFloor"));
                // The skirting of the first wall, which runs along z = -250, or -2.5 in 3D.
                Near(new Vector3(0f, 0.5f, -2.5f), GameObject.Find(G(11) + "_a_TiJiaoXian").transform.position);
                // Coordinates are divided by 100, with the second value becoming z: "-100_50"
                // gives (-1, 0, 0.5) and "120_-80" gives (1.2, 0, -0.8).
                Near(new Vector3(-1f, 0f, 0.5f), Product3D(31).transform.position);
                Near(new Vector3(1.2f, 0f, -0.8f), Product3D(32).transform.position);
                // The chair's angle of 90 shows as the rotation of its first child, not of the
                // object itself.
                Assert.Equal(90f, Product3D(32).transform.GetChild(0).eulerAngles.y, 3);
                Assert.Equal(0.9f, GameObject.Find(G(41) + "_3D").transform.position.y, 3);
            }
        }

        [Fact]
        public void Go3D_PointWallForm_BuildsBothWallFaces()
        {
            using (Harness h = new Harness())
            {
                // Point/wall form, where both faces of each wall are expected and both are cut by
                // the window.
                List<string> printed = Go3D(h, 1);

                Assert.Equal("_finishLoad3D ", printed.Last());
                foreach (string side in new[] { "WallMesh_A", "WallMesh_B" })
                {
                    Assert.Equal(4, CHouse3D.all3DWallParent.Count(w => w != null && w.transform.FindChild(side) != null));
                    Assert.True(Wall3D(12).FindChild(side).GetComponent<MeshFilter>().mesh.vertices.Length > 4);
                }
                Near(new Vector3(-1f, 0f, 0.5f), Product3D(31).transform.position);
                Near(new Vector3(1.2f, 0f, -0.8f), Product3D(32).transform.position);
                Assert.NotNull(GameObject.Find(G(41) + "_3D"));
            }
        }

        [Fact]
        public void Go3D_WithoutARoom_IsRefused()
        {
            using (Harness h = new Harness())
            {
                // No house is loaded, only the catalogue.
                h.Start();
                List<string> printed = h.Send("fnSetDataBase " + h.Catalogue, "fnGoto3DIsHaveWall", "fnGo3D");

                // The wall check answers 0 and fnGo3D only alerts, so the view stays in 2D.
                Assert.Equal(new[] { "_ReturnCurrentHouseIsHaveWall 0", "_AlertMessageToiOS 请先画房间." }, printed);
                Assert.False(ShareMethods.is3D);
            }
        }

        [Fact]
        public void ViewControls_PanLockCountFacesAndBackTo2D()
        {
            using (Harness h = new Harness())
            {
                // The face count list is switched on before going 3D, so its rows exist when read
                // below.
                Go3D(h, 2, "fnBaseCompileModelSet show");
                TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
                Vector3 start = GlobalObject.camera3D.transform.position;

                // With the house loaded, the same wall check now answers 1.
                Assert.Equal(new[] { "_ReturnCurrentHouseIsHaveWall 1" }, h.Send("fnGoto3DIsHaveWall"));
                h.Send("doubledrag 500 400 600 400");
                Assert.NotEqual(start, GlobalObject.camera3D.transform.position);
                // Resetting the pan puts the camera back exactly where it stood after fnGo3D.
                h.Send("fnResetPanning");
                Assert.Equal(start, GlobalObject.camera3D.transform.position);
                // With dragging off the orbit stays put; a tap under the 3D lock is not answered.
                h.Send("fnCancelDragEnabled_False", "drag 500 400 600 400");
                Assert.Equal(start, GlobalObject.camera3D.transform.position);
                h.Send("fnCancelDragEnabled_True");
                // Turning dragging back on re-enables the orbit component.
                Assert.True(orbit.enabled);
                Assert.Contains("_TwoClickCloseToIOSUI 3", h.Send("tap 300 300"));
                Assert.Empty(h.Send("fnLock3D True", "tap 300 300"));
                h.Send("fnLock3D False", "fnLockWallAndPoint true");
                Assert.True(DrawRoomScript.drawRoomScript.lockWallAndPoint);
                // The face count list: a row for each model, then the number of models and of triangles
                // (each model a box of 12 and its hit box of 12).
                Transform rows = GlobalObject.faceMeshParentObj.transform;
                // Reads the second-to-last row, then the last: 3 models and 3 × (12 + 12) = 72
                // triangles.
                Assert.Equal(new[] { "3", "72" }, new[] { 2, 1 }.Select(i => rows.GetChild(rows.childCount - i).FindChild("NumberLabel").GetComponent<UILabel>().text));

                // Back to 2D: the 3D camera is deactivated and the plan's tap recognizer is
                // enabled again.
                h.Send("fnCommonFromIOS Return_3D");
                Assert.False(ShareMethods.is3D);
                Assert.False(GlobalObject.camera3D.gameObject.activeSelf);
                Assert.True(GlobalObject.houseAnchor.GetComponent<TapRecognizer>().enabled);
            }
        }

        [Fact]
        public void ShowHideInterWall_HidesTheWallBetweenCameraAndRoom()
        {
            using (Harness h = new Harness())
            {
                // Point/wall form, so each wall has a B face to hide.
                Go3D(h, 1);
                h.Send("fnShowHideInterWall show");
                Assert.True(Wall3D(11).FindChild("WallMesh_B").gameObject.activeSelf);
                h.Send("fnShowHideInterWall hide");

                // The first wall, at z = -2.5, loses its B face, while the opposite wall at z =
                // +2.5 keeps its own.
                Assert.False(Wall3D(11).FindChild("WallMesh_B").gameObject.activeSelf);
                Assert.True(Wall3D(13).FindChild("WallMesh_B").gameObject.activeSelf);
            }
        }

        [Fact]
        public void Lights_AddSelectChangeCopyDeleteAndSun()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(Room);
                h.Send("fnOpenOrCloseAddLight Open");
                // The window's light and the room's own light, and the sun outside.
                Assert.Equal(new[] { G(41), Room + "_RoomDefLight" }, room.addLightList.Select(l => l.productGUID));
                Assert.Equal(2, GlobalObject.lightsParent.transform.childCount);
                // Opening light editing also shows the sun object.
                Assert.True(GlobalObject.taiYang.activeSelf);

                // The host's point is in its own screen (origin top left): the light stands where it meets the floor.
                h.Send("fnAddLight {\"LightType\":\"101\",\"brightness\":80,\"color\":\"255_255_255\",\"pos\":\"512_416\"}");
                // The new light comes third, after the two present at opening.
                LightDto added = room.addLightList[2];
                float[] at = added.coordinate.Split('_').Select(float.Parse).ToArray();
                Assert.Equal(0f, at[0], 1);
                // With the host point 512_416, the light is expected near x 0 with its second
                // coordinate between 100 and 120.
                Assert.InRange(at[1], 100f, 120f);
                GameObject light = GameObject.Find(added.GUID);
                // A new light hangs at 2.6.
                Assert.Equal(2.6f, light.transform.position.y, 3);

                // The light's first child is the part a double tap hits, which selects the light
                // for the changes below.
                JsonData clicked = JsonMapper.ToObject(Arg(h.Send(At("doubletap", light.transform.GetChild(0).position)), "_ClickLight"));
                Assert.Equal(added.GUID, (string)clicked["clickLight"]["GUID"]);
                h.Send("fnChangeLight {\"ChangeType\":\"Save\",\"brightness\":50,\"size\":\"600_600\",\"marginFloor\":2400,\"color\":\"255_0_0\"}");
                // marginFloor 2400 moves the light to 2.4 in 3D, and brightness and colour are
                // stored on its data.
                Assert.Equal(new object[] { 50, "255_0_0", 2.4f }, new object[] { added.brightness, added.color, (float)System.Math.Round(light.transform.position.y, 3) });
                // A fine tune names its light: another GUID is ignored.
                h.Send("fnWeiTiaoLight {\"GUID\":\"" + G(5) + "\",\"type\":2,\"action\":\"add\",\"zhouXiang\":\"y\",\"num\":30}");
                Assert.Equal(0.0, added.angle);
                h.Send("fnWeiTiaoLight {\"GUID\":\"" + added.GUID + "\",\"type\":2,\"action\":\"add\",\"zhouXiang\":\"y\",\"num\":30}");
                // The same tune sent with the selected light's GUID turns it by 30 about y.
                Assert.Equal(30.0, added.angle);
                h.Send("fnChangeLight {\"ChangeType\":\"Copy\"}");
                Assert.Equal(4, room.addLightList.Count);
                // The copy is appended fourth and placed at x 60, away from the original's x of 0.
                Assert.Equal(60f, float.Parse(room.addLightList[3].coordinate.Split('_')[0]), 2);
                h.Send("fnChangeLight {\"ChangeType\":\"Delete\"}");
                // Delete acts on the selected light, which is the original, not its copy.
                Assert.DoesNotContain(room.addLightList, l => l.GUID == added.GUID);

                JsonData sun = JsonMapper.ToObject(Arg(h.Send(At("doubletap", GlobalObject.taiYang.transform.GetChild(0).position)), "_ClickSun"));
                // A double tap on the sun returns the room's sun GUID.
                Assert.Equal(room.sunDto.GUID, (string)sun["GUID"]);
                h.Send("fnChangeSun {\"isOpen\":false,\"status\":2,\"waiJing\":0,\"marginFloor\":3000}");
                Assert.False(room.sunDto.isOpen);
                // marginFloor 3000 puts the sun at 3.
                Assert.Equal(3f, GlobalObject.taiYang.transform.position.y, 3);

                // Closing prints these three calls and removes every light object from the lights
                // parent.
                Assert.Equal(new[] { "_SetLoadingView 0", "_finishLoad3D ", "_CloseSetLightEnd " }, h.Send("fnOpenOrCloseAddLight Close"));
                Assert.Equal(0, GlobalObject.lightsParent.transform.childCount);
            }
        }

        [Fact]
        public void Lights_ResetAndQuit_GoBackToTheLightsAtOpening()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(Room);
                h.Send("fnOpenOrCloseAddLight Open", "fnAddLight {\"LightType\":\"203\",\"brightness\":80,\"color\":\"255_255_255\",\"pos\":\"512_416\"}");
                // The added light comes after the window's light and the room's own light.
                Assert.Equal(3, room.addLightList.Count);
                h.Send("fnResetAddLight");
                // Reset goes back to the two lights present at opening.
                Assert.Equal(2, room.addLightList.Count);
                h.Send("fnAddLight {\"LightType\":\"203\",\"brightness\":80,\"color\":\"255_255_255\",\"pos\":\"512_416\"}");
                Assert.Contains("_CloseSetLightEnd ", h.Send("fnQuitAddLight"));
                // Quitting also drops a light added after the reset.
                Assert.Equal(2, room.addLightList.Count);
            }
        }

        [Fact]
        public void CloudRender_ChecksTheCameraBuildsTheJsonAndKeepsTheResults()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                // Right after fnGo3D the camera is outside the room, so render status is refused
                // with CameraOutRoom.
                Assert.Equal("CameraOutRoom", (string)JsonMapper.ToObject(Arg(h.Send("fnSetCloudRenderStatus 1"), "_CreateCloudRenderResultEnd"))["SendMessage"]);
                // Nearer, the camera stands in the room, which has a window.
                h.Send("pinch 512 384 1280");
                // Once inside, the window is reported as HasWin.
                Assert.Equal("HasWin", (string)JsonMapper.ToObject(Arg(h.Send("fnSetCloudRenderStatus 1"), "_CreateCloudRenderResultEnd"))["SendMessage"]);
                // Key 0 sets the field of view to 45 and key 2 sets the camera height to 1.6. The
                // added light goes third, after the window's light and the room light.
                h.Send("CSencesController.fnSetCloudPerspective 0_45", "CSencesController.fnSetCloudPerspective 2_1.6", "fnOpenOrCloseAddLight Open",
                    "fnAddLight {\"LightType\":\"101\",\"brightness\":80,\"color\":\"255_255_255\",\"pos\":\"512_416\"}");

                JsonData result = JsonMapper.ToObject(Arg(h.Send("fnGetCloudRenderJSON"), "_CreateCloudRenderResultEnd"));
                Assert.Equal("Success", (string)result["SendMessage"]);
                Assert.Equal(Room, (string)result["RoomGUID"]);
                Assert.Equal(45.0, (double)result["CameraFieldOfView"]);
                Assert.Equal(1.6, (double)result["CameraCoordinate"]["Y"], 3);
                Assert.Equal(4, result["Walls"].Count);
                // Only the second wall, index 1, lists a window, and that window is product 203.
                Assert.Equal(203, (int)result["Walls"][1]["Windows"][0]["ProductID"]);
                Assert.Equal(new[] { 201, 202 }, Enumerable.Range(0, result["Products"].Count).Select(i => (int)result["Products"][i]["ProductID"]));
                // The spot light aims at the point a metre below its lamp.
                JsonData spot = result["CustomizedLights"][2];
                Assert.Equal(101, (int)spot["LightType"]);
                // The lamp is at 2.6, so its target, one metre below, has Y 1.6, with the same X
                // and Z as the lamp.
                Assert.Equal(new[] { (double)spot["Pointion"]["X"], 1.6, (double)spot["Pointion"]["Z"] }, new[] { "X", "Y", "Z" }.Select(k => System.Math.Round((double)spot["targetPointion"][k], 3)));
                Assert.True((bool)result["Sun"]["IsOpen"]);

                h.Send("fnAddCloudRenderToPhotoList {\"gUID\":\"r-1\",\"Type\":2,\"CloudRenderID\":501}");
                // The second add prints _CreateEffectPictureEndAddDB, matched by its name up to
                // and including the first space.
                Assert.Contains("_CreateEffectPictureEndAddDB ", h.Send("fnAddCloudRenderToPhotoList {\"gUID\":\"r-2\",\"Type\":2,\"CloudRenderID\":502}").Select(l => l.Substring(0, l.IndexOf(' ') + 1)));
                // 501 only moves to 50%, 502 finishes with URLs, "99" is not JSON, r-1 is removed
                // and a house layout image is added.
                h.Send("fnChangeCloudRenderProgress {\"RenderID\":501,\"RenderProgress\":50}",
                    "fnChangeCloudRenderProgress {\"RenderID\":502,\"RenderProgress\":100,\"ImageURL\":\"http://127.0.0.1/r2.jpg\",\"SmallImageURL\":\"http://127.0.0.1/r2s.jpg\"}",
                    "fnChangeCloudRenderProgress 99",
                    "fnDelCloudRenderToPhotoList {\"gUID\":\"r-1\"}",
                    "fnAddHouseLayoutImage {\"imagepath\":\"http://127.0.0.1/img/plan.png\",\"SmallImageUrl\":\"s.png\",\"imageID\":\"hl-1\",\"Type\":3}");
                List<D3ProductScreenshotRelationshipDto> images = h.House.solutionTextures;
                Assert.Equal(new[] { "r-2", "hl-1" }, images.Select(i => i.gUID));
                // The finished render keeps its progress, its image URL and the current room.
                Assert.Equal(new object[] { 100, "http://127.0.0.1/r2.jpg", Room }, new object[] { images[0].CloudRenderProgress, images[0].downLoadUrl, images[0].RoomGUID });
                // For a layout image, downLoadUrl holds only the file name and downLoadAllUrl
                // holds the full path.
                Assert.Equal(new[] { "plan.png", "http://127.0.0.1/img/plan.png" }, new[] { images[1].downLoadUrl, images[1].downLoadAllUrl });
            }
        }

        /// <summary>
        /// The first number before "_" picks what changes: 0 the field of view, 1 the near clip, 2
        /// the target height, and 3 restores the values the other rows expect (60, 0.3, 1.4).
        /// </summary>
        [Theory]
        [InlineData("0_45", 45f, 0.3f, 1.4f)]
        [InlineData("1_0.5", 60f, 0.5f, 1.4f)]
        [InlineData("2_1.6", 60f, 0.3f, 1.6f)]
        [InlineData("3_0", 60f, 0.3f, 1.4f)]
        public void CloudPerspective_KeyPicksFieldOfViewClipOrHeight(string value, float fieldOfView, float near, float height)
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                // Setting 30, then 3_0, checks that key 3 undoes an earlier change. For "1_0.5",
                // for example, the field of view is back to 60 and only the near clip becomes 0.5.
                h.Send("CSencesController.fnSetCloudPerspective 0_30", "CSencesController.fnSetCloudPerspective 3_0", "CSencesController.fnSetCloudPerspective " + value);

                Camera camera = GlobalObject.camera3D;
                Assert.Equal(new[] { fieldOfView, near, height }, new[] { camera.fieldOfView, camera.nearClipPlane, camera.GetComponent<TBOrbit>().target.position.y });
            }
        }

        [Fact]
        public void Panorama_DownloadsOntoTheSphereAndIsListed()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                string image = Path.Combine(h.DataFolder, "pano.png");
                // An 8 by 4 picture, so its width of 8 shows which texture lands on the sphere.
                Texture2D picture = new Texture2D(8, 4, TextureFormat.RGBA32, false);
                File.WriteAllBytes(image, picture.EncodeToPNG());

                Assert.Equal("HasWin", (string)JsonMapper.ToObject(Arg(h.Send("CSencesController.fnSetCurCloudPanorama 1"), "_CreateCloudRenderResultEnd"))["SendMessage"]);
                Assert.True(GlobalObject.quanJingXiangJi.activeSelf);
                // The value "1_<url>_77" shows the panorama from that URL under id 77, and the
                // picture is then stored in FangAnBrowse/77.
                Assert.Contains("_PanoImgDisplayEnd ", h.Send("CSencesController.fnCheckCloudPanorama 1_file://" + image + "_77"));
                CHouse3D house = CHouse3D.cHouse3D;
                Assert.True(house.quanJingObj.activeSelf);
                Assert.Equal(8, house.quanJingQiuObj.GetComponent<Renderer>().material.mainTexture.width);
                Assert.True(File.Exists(Path.Combine(h.DataFolder, "FangAnBrowse", "77", "pano.png")));
                // A leading 0 hides the panorama and clears the sphere's texture.
                h.Send("CSencesController.fnCheckCloudPanorama 0_x");
                Assert.False(house.quanJingObj.activeSelf);
                Assert.Null(house.quanJingQiuObj.GetComponent<Renderer>().material.mainTexture);

                h.Send("fnAddHouseLayoutImage {\"imagepath\":\"http://127.0.0.1/p.jpg\",\"RoomGUID\":\"" + Room + "\",\"imageID\":\"p-1\",\"Type\":3,\"CloudRenderID\":500123}");
                // Panoramas are looked up by the CloudRenderID given when the image was added.
                JsonData panoramas = JsonMapper.ToObject(Arg(h.Send("fnGetPanoramas 500123"), "_ReturnPanoramas"));
                JsonData listed = panoramas["Solutions"][0]["Rooms"][0];
                Assert.Equal(new[] { Room, "p-1", "http://127.0.0.1/p.jpg" }, new[] { (string)listed["GUID"], (string)listed["Images"][0]["GUID"], (string)listed["Images"][0]["ImageUrl"] });
                // An image of a room the house no longer has is not shared.
                h.Send("fnAddHouseLayoutImage {\"imagepath\":\"http://127.0.0.1/q.jpg\",\"RoomGUID\":\"" + G(21) + "\",\"imageID\":\"q-1\",\"Type\":3}");
                // G(21) is not a room of the house, so the lookup by q-1 only alerts.
                Assert.Equal(new[] { "_AlertMessageToiOS DontSharePanoramasToVR" }, h.Send("fnGetPanoramas q-1"));
            }
        }

        [Fact]
        public void Screenshots_WritePicturesListThemAndDelete()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                // Two captures, each expected to print its own _CreateSmallByLocalPath line.
                List<string> printed = h.Send("fnProCaptureEffectPicture", "fnProCaptureEffectPicture");

                // Skips the 24 characters of "_CreateSmallByLocalPath " to get each file path.
                string[] files = printed.Where(l => l.StartsWith("_CreateSmallByLocalPath ")).Select(l => l.Substring(24)).ToArray();
                Assert.Equal(2, files.Length);
                foreach (string file in files)
                {
                    Assert.Equal(Path.Combine(h.DataFolder, "FangAnBrowse", "7"), Path.GetDirectoryName(file));
                    byte[] png = File.ReadAllBytes(file);
                    // A PNG stores width and height big-endian at bytes 16 to 23. The low two
                    // bytes of each are read, giving 1024 and 768.
                    Assert.Equal(new[] { 1024, 768 }, new[] { png[18] << 8 | png[19], png[22] << 8 | png[23] });
                }
                D3ProductScreenshotRelationshipDto shot = JsonMapper.ToObject<D3ProductScreenshotRelationshipDto>(Arg(printed, "_CreateEffectPictureEndAddDB"));
                // Arg returns the last call, so the record matches the second file, together with
                // the current room and the house G(99).
                Assert.Equal(new[] { "file://" + files[1], Room, G(99) }, new[] { shot.downLoadUrl, shot.RoomGUID, shot.houseGUID });

                // Deleting by "nothing_" plus the first file's name leaves only the second picture
                // in the library.
                h.Send("fnChangeMainPhotoToU3D main.png", "fnDeleteSolutionTexture nothing_" + Path.GetFileNameWithoutExtension(files[0]));
                JsonData library = JsonMapper.ToObject(Arg(h.Send("fnEffectPictureLibrary"), "_OpenEffectPictureLibrary"));
                Assert.Equal("main.png", (string)library["MainImageFullName"]);
                Assert.Equal(1, library["RoomImages"].Count);
                Assert.Equal(shot.gUID, (string)library["RoomImages"][0]["imageID"]);
            }
        }

        [Fact]
        public void UndoRedo3D_RotationMoveMaterialAndDeletion()
        {
            using (Harness h = new Harness())
            {
                Go3D(h, 2);
                RoomProductDto chair = ShareMethods.GetProductDataByGUID(G(32));
                // Close to the chair, from inside the room, a double tap chooses it.
                h.Send("pinch 512 384 1280");
                Assert.Contains("_HouseChickMessage3D ", h.Send(At("doubletap", new Vector3(0.8f, 0.95f, -0.8f))).Select(l => l.Substring(0, l.IndexOf(' ') + 1)));

                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}" }, h.Send("fnModifyProduce3D {\"methodType\":\"rotation_3DProduct\",\"paramsAry\":{\"angle\":45}}"));
                // The 45 rotation turns the chair's child from 90 to 135.
                Assert.Equal(135f, Product3D(32).transform.GetChild(0).eulerAngles.y, 3);
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":false,\"canRedo\":true}" }, h.Send("fnUndoOrRedoOperation_Undo3D"));
                // Undo restores both the data angle of 90 and the child's rotation.
                Assert.Equal(new object[] { 90.0, 90f }, new object[] { chair.angle, (float)System.Math.Round(Product3D(32).transform.GetChild(0).eulerAngles.y, 3) });
                h.Send("fnUndoOrRedoOperation_Redo3D");
                // After redo the data angle is expected to be 45, not 135.
                Assert.Equal(45.0, chair.angle);

                // A fine move right, then a new size with margin 300, which raises the chair to
                // 0.3.
                h.Send("fnModifyProduce3D {\"methodType\":\"finetuning_3DProduct\",\"paramsAry\":{\"changeType\":\"right\"}}",
                    "fnModifyProduce3D {\"methodType\":\"sure_3DProductSucai\",\"paramsAry\":{\"length\":1200,\"width\":600,\"height\":700,\"margin\":300}}");
                Assert.Equal(new object[] { "1200_600_700", 0.3f }, new object[] { chair.realSize, (float)System.Math.Round(Product3D(32).transform.position.y, 3) });
                // The material change is undone by building the model again from its data.
                h.Send("fnUndoOrRedoOperation_Undo3D");
                // Undoing the size brings back 600_600_700 and height 0.
                Assert.Equal(new object[] { "600_600_700", 0f }, new object[] { chair.realSize, Product3D(32).transform.position.y });
                h.Send("fnUndoOrRedoOperation_Undo3D");
                // A second undo reverts the fine move to the original coordinate.
                Assert.Equal("120_-80", chair.coordinate);

                // The chair is picked again before delete, which acts on the chosen product.
                h.Send(At("doubletap", new Vector3(0.8f, 0.95f, -0.8f)), "fnModifyProduce3D {\"methodType\":\"delete_3DProduct\"}");
                Assert.Equal(1, chair.DeleteStatus);
                Assert.Null(Product3D(32));
                h.Send("fnUndoOrRedoOperation_Undo3D");
                Assert.Equal(0, chair.DeleteStatus);
                Assert.NotNull(Product3D(32));
                // Redo deletes it again and leaves nothing to redo, so a further redo prints
                // nothing.
                Assert.Equal(new[] { "_UndoRedoDisplayStatus {\"canUndo\":true,\"canRedo\":false}" }, h.Send("fnUndoOrRedoOperation_Redo3D"));
                Assert.Null(Product3D(32));
                Assert.Empty(h.Send("fnUndoOrRedoOperation_Redo3D"));
            }
        }
    }
}
