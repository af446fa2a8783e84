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
    /// The house session: the catalogue, the empty design, loading, saving, entering decoration,
    /// clearing, and the other session messages of CUserInterface.
    /// </summary>
    public class SessionTests
    {
        [Fact]
        public void SetDataBase_ReadsTheWallCategoriesOfTheFirstCatalogueOnly()
        {
            using (Harness h = new Harness())
            {
                h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID) VALUES (6, '墙纸', 1), (7, '沙发', 0)");
                h.Start();
                // Before the host names the catalogue there is none to read.
                Assert.Equal(new[] { "" }, DrawRoomScript.drawRoomScript.wallCategorys);

                h.Send("fnSetDataBase " + h.Catalogue);
                Assert.Equal(new[] { "1", "6" }, DrawRoomScript.drawRoomScript.wallCategorys);

                // A second catalogue changes the path (and the download cache beside it), not the categories.
                string other = Path.Combine(h.DataFolder, "other", "app.db");
                Directory.CreateDirectory(Path.GetDirectoryName(other));
                File.Copy(h.Catalogue, other);
                h.Send("fnSetDataBase " + other);
                Assert.Equal(new[] { "1", "6" }, DrawRoomScript.drawRoomScript.wallCategorys);
                Assert.Equal(Path.GetDirectoryName(other) + "/", CSencesController.strAndroidPath);
            }
        }

        [Fact]
        public void Start_OpensAnEmptyDesignAndReportsItsGuid()
        {
            using (Harness h = new Harness())
            {
                List<string> printed = h.Start();

                HouseLayoutSolutionDto house = h.House;
                Assert.Equal(36, house.gUID.Length);
                Assert.Contains("_CurrentHouseLayoutGUID " + house.gUID, printed);
                Assert.Equal(new object[] { 2, 1, 1, 2.8f, 10f, 0 },
                    new object[] { house.ProviderVersion, house.ProviderType, house.basicsProviderType, house.houseHeight, house.Scale, house.RoomList.Count });
            }
        }

        [Fact]
        public void LoadProgectList_EngineHouse_RendersTheRoomsAndLoadsTheProducts()
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);

                List<string> printed = h.Send("fnLoadProgectList " + Load(TwoRooms(true), 7, 2));

                InOrder(printed, "_CurrentHouseLayoutGUID " + Id("house"), "_returnDownloadNum2D 2_0", "_returnDownloadNum2D 2_2",
                    "_HouseLoadingComplete ", "_SetLoadingView 0");
                Assert.Equal(7, h.House.id);
                Assert.Equal(2, h.House.ProviderVersion);
                // The engine woke up with both rooms and drew their walls.
                Assert.Equal(2, AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count);
                Assert.Equal(8, Children(h.Find("AccurateDraw2D")).Count(go => go.tag == "Wall"));
                // Each product's plan image came from the server into the cache and onto its 2D
                // object, which stands in the middle of its room's floor.
                Assert.Equal(8, Product2D(Id("sofa")).width);
                Bounds floor = h.Find(Id("room-a") + "_myFloor").GetComponent<Collider>().bounds;
                Vector3 sofa = h.Find(Id("sofa")).transform.position;
                Assert.Equal(floor.center.x, sofa.x, 0.01f);
                Assert.Equal(floor.center.y, sofa.y, 0.01f);
                Assert.Equal(6, Product2D(Id("bed")).width);
                Assert.True(File.Exists(Path.Combine(h.DataFolder, "Furnitures", "201", "sofa.png")));
            }
        }

        [Fact]
        public void LoadProgectList_PointWallHouse_BuildsItsPointsAndWalls()
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);

                List<string> printed = h.Send("fnLoadProgectList " + Load(TwoRooms(false), 8, 1));

                InOrder(printed, "_CurrentHouseLayoutGUID " + Id("house"), "_returnDownloadNum2D 2_2", "_HouseLoadingComplete ");
                Assert.Equal(1, h.House.ProviderVersion);
                Assert.Equal(8, Children(GlobalObject.points).Count(go => h.House.PointList.Any(p => p.gUID == go.name)));
                Assert.Equal(8, Children(GlobalObject.lines).Count(go => h.House.WallList.Any(w => w.gUID == go.name)));
                Assert.Equal(6, Product2D(Id("bed")).width);
            }
        }

        /// <summary>
        /// What the load checks in its input: text that is no JSON opens an empty design with an
        /// alert, a final design (SaveStatus 1) is copied under new GUIDs, a product missing from
        /// the catalogue is counted but never loads, and a plan image missing on the server still
        /// lets the load end.
        /// </summary>
        [Theory]
        [InlineData("not json")]
        [InlineData("final")]
        [InlineData("unknown product")]
        [InlineData("missing image")]
        public void LoadProgectList_ChecksItsInput(string mistake)
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);
                HouseLayoutSolutionDto house = TwoRooms(true);
                string message = Load(house, 7, 2);
                switch (mistake)
                {
                    case "not json":
                        message = "{houseLayoutSolutionData: nothing";
                        break;
                    case "final":
                        house.SaveStatus = 1;
                        // A door in room a's right wall whose back is room b's left wall; each wall's list
                        // holds its own copy.
                        RoomWallDoorDto door = new RoomWallDoorDto { gUID = Id("door"), wallGUID = Id("a-w3"), backWallGUID = Id("b-w1"), distanceFromStart = 200, originalSize = "900_100_2100", realSize = "900_100_2100", FlipStatus = "0_0", doorProductID = "0" };
                        house.WallList[3].WallDoorList.Add(door);
                        house.WallList[5].WallDoorList.Add(door);
                        message = Load(house, 7, 2);
                        break;
                    case "unknown product":
                        house.RoomProductDtoList[1].productID = "999";
                        message = Load(house, 7, 2);
                        break;
                    case "missing image":
                        h.Sql("UPDATE ProductModels SET PlanformUrl = @p0 WHERE ID = 302", server.Url + "missing.png");
                        break;
                }

                List<string> printed = h.Send("fnLoadProgectList " + message);

                switch (mistake)
                {
                    case "not json":
                        Assert.StartsWith("_AlertMessageToiOS ReadJsonError : ", printed[1]);
                        Assert.Contains("_CurrentHouseLayoutGUID " + h.House.gUID, printed);
                        Assert.Empty(h.House.RoomList);
                        break;
                    case "final":
                        Assert.NotEqual(Id("house"), h.House.gUID);
                        Assert.Contains("_CurrentHouseLayoutGUID " + h.House.gUID, printed);
                        Assert.DoesNotContain(h.House.RoomList, r => r.gUID == Id("room-a"));
                        Assert.Equal(h.House.RoomList[0].gUID, h.House.RoomProductDtoList[0].RoomDtoGuid);
                        // Both copies of the door name the walls' new GUIDs.
                        Assert.Equal(new[] { 2, 2 }, h.House.WallList.SelectMany(w => w.WallDoorList).Select(d => h.House.WallList.Count(w => w.gUID == d.wallGUID || w.gUID == d.backWallGUID)));
                        break;
                    case "unknown product":
                        InOrder(printed, "_returnDownloadNum2D 2_0", "_returnDownloadNum2D 2_1", "_HouseLoadingComplete ");
                        Assert.DoesNotContain("_returnDownloadNum2D 2_2", printed);
                        break;
                    case "missing image":
                        Assert.Equal("_SetLoadingView 0", printed.Last());
                        Assert.DoesNotContain("_HouseLoadingComplete ", printed);
                        Assert.Null(h.Find(Id("bed")));
                        break;
                }
            }
        }

        [Fact]
        public void ModifySaveDataBase_SendsTheHouseWithItsEngineXml()
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);
                h.Send("fnLoadProgectList " + Load(TwoRooms(true), 7, 2));

                List<string> printed = h.Send("fnModifySaveDataBase");

                string saved = Argument(printed, "_HouseSaveToDataBase");
                JsonData json = JsonMapper.ToObject(saved);
                Assert.Equal(Id("house"), (string)json["gUID"]);
                Assert.Equal(2, json["RoomList"].Count);
                Assert.Equal(new[] { Id("sofa"), Id("bed") }, Enumerable.Range(0, 2).Select(i => (string)json["RoomProductDtoList"][i]["gUID"]));
                string xml = (string)json["GaiaHouseSolutionDataString"];
                Assert.Equal(2, xml.Split("<GaiaRoom ").Length - 1);
                Assert.Equal(8, xml.Split("<GaiaWall ").Length - 1);
                // The plan picture it took for the house is on disk.
                string picture = Argument(printed, "_CreateSmallByLocalPath");
                Assert.True(File.Exists(picture));
            }
        }

        /// <summary>
        /// Saving and entering decoration both want a house whose rooms are all closed.
        /// </summary>
        [Fact]
        public void SaveAndEnterDeco_RefuseAnEmptyHouseOrAnOpenRoom()
        {
            using (Harness h = Started())
            {
                Assert.Equal(new[] { "_UserHouseNull " }, h.Send("fnModifySaveDataBase"));
                Assert.Equal(new[] { "_AlertMessageToiOS 请先画房间." }, h.Send("fnCanEnterDeco"));

                h.Send("fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 462 584", "tap 762 584");

                Assert.Equal(new[] { "_AlertMessageToiOS 请先闭合房间." }, h.Send("fnModifySaveDataBase"));
                Assert.Equal(new[] { "_AlertMessageToiOS 请先闭合房间." }, h.Send("fnCanEnterDeco"));
            }
        }

        [Fact]
        public void EnterDeco_AfterAccurateDraw_SavesAndRenumbersTheHouse()
        {
            using (Harness h = new Harness())
            {
                h.Start();
                string drawnGuid = h.House.gUID;
                // An entrance door, three corners, then the suggested closing point.
                h.Send("fnSetDataBase " + h.Catalogue, "fnCreateAccurateDrawRoom 0", "tap 462 384", "tap 462 584", "tap 762 584", "tap 762 384");

                Assert.Equal(new[] { "_ShowEnterDecoAlert " }, h.Send("fnCanEnterDeco"));
                List<string> printed = h.Send("fnEnterDeco 42");

                JsonData saved = JsonMapper.ToObject(Argument(printed, "_EnterDecoSaveProgramData"));
                Assert.Equal(drawnGuid, (string)saved["gUID"]);
                Assert.Contains("<GaiaRoom ", (string)saved["GaiaHouseSolutionDataString"]);
                Assert.Equal(42, h.House.id);
                Assert.NotEqual(drawnGuid, h.House.gUID);
                Assert.Equal(1, h.House.ProviderType);
                RoomWallDoorDto door = h.House.WallList.SelectMany(w => w.WallDoorList).Single();
                Assert.True(door.isGaiaDefault);
                Assert.Equal("1000_200_2300", door.realSize);
            }
        }

        [Fact]
        public void ClearAndReset_EmptyTheDesignAndRebuildTheScene()
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);
                h.Send("fnLoadProgectList " + Load(TwoRooms(true), 7, 2));
                // The first room chosen (the plan is zoomed to fit: it is at 212..452 by 264..504), then 3D.
                h.Send("tap 250 480", "fnGo3D");
                Assert.True(ShareMethods.is3D);
                // Loading 3D is called off: back to 2D.
                Assert.Contains("_return2D3DCancleFinsih 3", h.Send("fncancelReturn2DEmpty3DResource"));
                Assert.False(ShareMethods.is3D);

                h.Send("fnSetHouseOwnerRequestID owner-9");
                Assert.Equal("_ClearCurrentProgramDataEnd ", h.Send("fnClearCurrentProgramData x").Last());
                Assert.Empty(h.House.RoomList);
                Assert.Empty(h.House.RoomProductDtoList);
                Assert.Equal("owner-9", h.House.HouseOwnerRequestID);
                Assert.Empty(AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms);
                Assert.Null(h.Find(Id("sofa")));

                GameObject anchor = h.Find("HouseAnchor");
                List<string> printed = h.Send("fnLoadLevel0");
                Assert.Contains("_CurrentHouseLayoutGUID " + h.House.gUID, printed);
                Assert.NotSame(anchor, h.Find("HouseAnchor"));
            }
        }

        /// <summary>
        /// The other session messages of CUserInterface.
        /// </summary>
        [Fact]
        public void SessionMessages_AnswerTheHostAndSetTheSession()
        {
            using (Harness h = Started())
            {
                Assert.Equal(new[] { "_IsShowFamilyNewBtn 1" }, h.Send("fnIsShowNewFamily"));

                // A drawn room is a change the host is told of when it leaves, until it is saved.
                h.Send("fnCreateOneRoomByType 1_0");
                Assert.Equal(new[] { "_IsShowFamilyNewBtn 0" }, h.Send("fnIsShowNewFamily"));
                Assert.Equal(new[] { "_ModifyRecordMessageIOS 1" }, h.Send("fnClickHomepageLeave3D"));
                h.Send("fnSaveProgramDataSuccess");
                Assert.Equal(new[] { "_ModifyRecordMessageIOS 0" }, h.Send("fnClickHomepageLeave3D"));

                // The host's room type and style pick the floor of the current room (0, 0: the default).
                Assert.Equal(new[] { "_IsShowNoopsuchePutButton 1_0_0" }, h.Send("fnEnterDecoModifyfloor"));
                Assert.Same(GlobalObject.defWallMat.mainTexture, Children(GlobalObject.flools).Single().GetComponent<Renderer>().material.mainTexture);

                // Rectangle drawing is left by the full-screen back button.
                h.Send("fnCommonFromIOS DrawRoom");
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRectRoom);
                h.Send("fnFullScreenBack");
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRectRoom);

                h.Send("fnOpenCloseSingleClickIosUI 0");
                Assert.True(ShareMethods.shareMethods.isAddProductGroup);
                h.Send("fnOpenCloseSingleClickIosUI 1");
                Assert.False(ShareMethods.shareMethods.isAddProductGroup);
                // A product dragged in from the host pauses the plan's own touches until the host gives them back.
                h.Send("fnDragProduce2DStart 201", "fnMoveingProduce2D 201_100_100");
                Assert.True(ShareMethods.shareMethods.isPauseUnity);
                h.Send("fnOpenUnityFinger x");
                Assert.False(ShareMethods.shareMethods.isPauseUnity);

                h.Send("fnSetHouseOwnerRequestID owner-9", "fnClearHouseOwnerRequestID", "fnClearCurrentProgramData x");
                Assert.Equal("", h.House.HouseOwnerRequestID);
            }
        }

        /// <summary>
        /// A house the host stored gets its number, and the pictures of the customer's room their
        /// addresses from the catalogue.
        /// </summary>
        [Fact]
        public void ReloadRoomData_NumbersTheHouseAndRefreshesTheRoomsPictures()
        {
            using (Harness h = new Harness())
            {
                h.Start();
                h.Send("fnSetDataBase " + h.Catalogue, "fnCreateOneRoomByType 1_0");
                string saved = Argument(h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase");
                JsonData json = JsonMapper.ToObject(saved);
                string room = (string)json["RoomList"][0]["gUID"];
                string picture = (string)json["solutionTextures"][0]["gUID"];
                h.Sql("INSERT INTO D3ProductScreenshotRelationship (gUID, downLoadUrl, SmallImageUrl, RoomGUID, Type) VALUES (@p0, 'http://127.0.0.1/p.png', 'http://127.0.0.1/p_s.png', @p1, 2)", picture, room);
                PlayU3DData customer = new PlayU3DData { houseLayoutSolutionData = saved, ProviderVersion = 2, IsFromC = 1, RoomGUID = room };
                h.Send("fnLoadLevel0", "fnLoadProgectList " + JsonMapper.ToJson(customer));

                h.Send("fnReloadRoomData 12");

                Assert.Equal(12, h.House.id);
                D3ProductScreenshotRelationshipDto shot = h.House.solutionTextures.Single();
                Assert.Equal(new object[] { "http://127.0.0.1/p.png", "http://127.0.0.1/p_s.png", 2 }, new object[] { shot.downLoadUrl, shot.SmallImageUrl, shot.Type });
            }
        }

        /// <summary>
        /// A product whose plan image is missing on the server stays a loading box; a double tap on
        /// it asks the host, whose answer deletes it. With no box chosen the answer does nothing.
        /// </summary>
        [Fact]
        public void DeleteLoadingBoxTo_DeletesTheBoxOfAProductThatFailedToLoad()
        {
            using (Harness h = new Harness())
            using (Served server = new Served())
            {
                Open(h, server);
                h.Sql("UPDATE ProductModels SET PlanformUrl = @p0 WHERE ID = 302", server.Url + "missing.png");
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID) VALUES (3010, 301), (3020, 302)");
                h.Send("fnCreateOneRoomByType 1_0");
                foreach (string drop in new[] { "201_400_250", "202_620_480" })
                {
                    h.Send("fnDragProduce2DStart " + drop.Substring(0, 3), "fnMoveingProduce2D " + drop, "fnDragProduce2DEnd " + drop);
                }
                h.Send("fnOpenUnityFinger x", "DeleteLoadingBoxTo x");
                RoomProductDto sofa = h.House.RoomProductDtoList[0], bed = h.House.RoomProductDtoList[1];
                Assert.Equal(0, bed.DeleteStatus);
                Assert.Equal(1, h.Find(bed.gUID).transform.childCount);

                // The host's y counts from the top, a touch's from the bottom.
                Assert.Equal(new[] { "_DeleteLoadingBoxMessage " }, h.Send("doubletap 620 288"));
                h.Send("DeleteLoadingBoxTo x");

                Assert.Null(h.Find(bed.gUID));
                Assert.Equal(new[] { 0, 1 }, new[] { sofa.DeleteStatus, bed.DeleteStatus });
                Assert.NotNull(h.Find(sofa.gUID).GetComponent<UITexture>().mainTexture);
            }
        }

        // ---- helpers ----

        /// <summary>
        /// The catalogue rows of the two products (a sofa and a bed), their plan images on the
        /// server; then the start and the catalogue's path.
        /// </summary>
        static void Open(Harness h, Served server)
        {
            server.Files["sofa.png"] = new Texture2D(8, 4, TextureFormat.RGBA32, false).EncodeToPNG();
            server.Files["bed.png"] = new Texture2D(6, 6, TextureFormat.RGBA32, false).EncodeToPNG();
            h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID) VALUES (3, '沙发', 0), (4, '床', 0)");
            h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D) VALUES (201, '三人沙发', 3, 1), (202, '双人床', 4, 1)");
            h.Sql("INSERT INTO ProductModels (ID, ProductID, PlanformUrl, Length, Weight, Height) VALUES (301, 201, @p0, 2000, 900, 800), (302, 202, @p1, 1800, 2000, 500)",
                server.Url + "sofa.png", server.Url + "bed.png");
            h.Start();
            h.Send("fnSetDataBase " + h.Catalogue);
        }

        /// <summary>
        /// Two square rooms of 400 by 400 (x from -500 to -100 and from 100 to 500), a sofa in the
        /// first and a bed in the second; with the engine's XML of the rooms for ProviderVersion 2.
        /// </summary>
        static HouseLayoutSolutionDto TwoRooms(bool engine)
        {
            HouseLayoutSolutionDto house = new HouseLayoutSolutionDto();
            house.gUID = Id("house");
            house.houseHeight = 2.8f;
            house.Scale = 10;
            house.ProviderType = 1;
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-16\"?><DrawingEnginee><Version Version=\"1\" VersionDescription=\"1.0\" /><DrawingResult CurrentRoomGUID=\"\"><DataContext><GaiaHouse Height=\"0\" />");
            StringBuilder rooms = new StringBuilder();
            foreach (string name in new[] { "a", "b" })
            {
                float left = name == "a" ? -500f : 100f;
                RoomDto room = new RoomDto { gUID = Id("room-" + name) };
                float[][] corners = { new[] { left + 400f, -200f }, new[] { left, -200f }, new[] { left, 200f }, new[] { left + 400f, 200f } };
                for (int i = 0; i < 4; i++)
                {
                    string point = Id(name + "-p" + i);
                    string wall = Id(name + "-w" + i);
                    house.PointList.Add(new RoomPointDto { gUID = point, x = corners[i][0], y = corners[i][1] });
                    house.WallList.Add(new RoomWallDto { gUID = wall, BeginPointGUID = point, EndPointGUID = Id(name + "-p" + (i + 1) % 4), thickness = 5 });
                    room.PointGUIDList.Add(point);
                    room.WallGUIDList.Add(wall);
                    xml.AppendFormat("<GaiaPoint GUID=\"{0}\" X=\"{1}\" Y=\"0\" Z=\"{2}\" />", point, corners[i][0], corners[i][1]);
                    rooms.AppendFormat("<GaiaWall GUID=\"{0}\" StartingPointGUID=\"{1}\" EndingPointGUID=\"{2}\" RoomGUID=\"{3}\" MeasureDistance=\"\" />", wall, point, Id(name + "-p" + (i + 1) % 4), room.gUID);
                }
                rooms.AppendFormat("<GaiaRoom GUID=\"{0}\" FirstPointGUID=\"{1}\" EntranceGUID=\"\" IsClosed=\"True\" WallGUIDs=\"{2}\"><ClosingFlagPoint X=\"-1000000\" Y=\"-1000000\" Z=\"-1000000\" /></GaiaRoom>",
                    room.gUID, room.PointGUIDList[0], string.Join(",", room.WallGUIDList));
                house.RoomList.Add(room);
                RoomProductDto product = new RoomProductDto { gUID = name == "a" ? Id("sofa") : Id("bed"), productID = name == "a" ? "201" : "202", categoryID = name == "a" ? 3 : 4 };
                product.RoomDtoGuid = room.gUID;
                product.coordinate = (left + 200f) + "_0";
                product.ModelID = name == "a" ? "301" : "302";
                product.realSize = product.originalSize = "1800_900_800";
                product.productPriceID = "0";
                house.RoomProductDtoList.Add(product);
                room.RoomProductDtoGUIDList.Add(product.gUID);
            }
            xml.Append(rooms).Append("</DataContext></DrawingResult></DrawingEnginee>");
            house.GaiaHouseSolutionDataString = engine ? xml.ToString() : null;
            return house;
        }

        /// <summary>
        /// A GUID-shaped ID (the code keeps 2D objects named shorter than a GUID when it clears).
        /// </summary>
        static string Id(string name)
        {
            return name.PadRight(8, '0') + "-0000-4000-8000-000000000000";
        }

        /// <summary>
        /// The fnLoadProgectList argument (PlayU3DData) for a house.
        /// </summary>
        static string Load(HouseLayoutSolutionDto house, int id, int providerVersion)
        {
            PlayU3DData data = new PlayU3DData { houseLayoutSolutionID = id, houseLayoutSolutionData = JsonMapper.ToJson(house), ProviderVersion = providerVersion };
            return JsonMapper.ToJson(data);
        }

        /// <summary>
        /// The argument of the first printed call of that name.
        /// </summary>
        static string Argument(List<string> printed, string name)
        {
            return printed.First(l => l.StartsWith(name + " ")).Substring(name.Length + 1);
        }

        static Texture Product2D(string guid)
        {
            return GameObject.Find(guid).GetComponent<UITexture>().mainTexture;
        }

        static List<GameObject> Children(GameObject parent)
        {
            List<GameObject> children = new List<GameObject>();
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                children.Add(parent.transform.GetChild(i).gameObject);
            }
            return children;
        }

        /// <summary>
        /// The lines are among the printed ones, in this order.
        /// </summary>
        static void InOrder(List<string> printed, params string[] lines)
        {
            int at = 0;
            foreach (string line in lines)
            {
                at = printed.IndexOf(line, at);
                Assert.True(at >= 0, line + " missing or out of order in:\n" + string.Join("\n", printed));
                at++;
            }
        }
    }
}
