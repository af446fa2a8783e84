using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;
using static Dest.Tests.Harness;

namespace Dest.Tests
{
    /// <summary>
    /// Furnishing jobs through the start: floor inlays, custom images, groups and favourites,
    /// quick copy of a show room, smart placement and ceiling partitions. Each session draws the
    /// template's 500 by 500 room at the plan's origin (one plan unit to the pixel, the screen's
    /// centre); the catalogue's files come from a server on 127.0.0.1.
    /// </summary>
    public class FurnishingTests
    {
        // Catalogue IDs: an inlay, a sofa, a tea table, a chair, a round table and its chair, a bed,
        // a bedside cabinet, a TV cabinet; inlay pattern options 301 and 302.
        const int Inlay = 201, Sofa = 311, Table = 312, Chair = 313, RoundTable = 321, RoundChair = 322;
        const int Bed = 401, BedSide = 402, TVCabinet = 404;

        /// <summary>
        /// A session with the room drawn and the catalogue filled, its files served.
        /// </summary>
        sealed class Session : IDisposable
        {
            public readonly Harness h = new Harness();
            readonly Served server = new Served();

            public Session()
            {
                string url = server.Url;
                // The files: two pictures, a plan image and an encrypted model bundle.
                server.Files["red.png"] = Picture(8);
                server.Files["blue.png"] = Picture(16);
                server.Files["top.png"] = Picture(4);
                server.Files["model.unity3d"] = Served.Encrypt(Encoding.UTF8.GetBytes("model"));
                h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID, proSort) VALUES (20, '拼花', 0, 7390), (30, '沙发', 0, 9999), " +
                    "(31, '环绕桌', 0, 9014), (32, '环绕椅', 0, 9026), (40, '床', 0, 1010), (41, '床头柜', 0, 9999), (43, '电视柜', 0, 9999)");
                // The inlay's model has no size: it takes the size of its first texture (365.71 a metre).
                Product(Inlay, 20, 0, 0, 0, 365.714291942363);
                Product(Sofa, 30, 2000, 900, 800, 0);
                Product(Table, 30, 1200, 600, 450, 0);
                Product(Chair, 30, 500, 500, 900, 0);
                Product(RoundTable, 31, 1200, 1200, 750, 0);
                Product(RoundChair, 32, 450, 450, 900, 0);
                Product(Bed, 40, 1800, 2000, 500, 0);
                Product(BedSide, 41, 500, 400, 500, 0);
                Product(TVCabinet, 43, 1800, 400, 500, 0);
                h.Sql("INSERT INTO ProductPriceOptionDetails (ID, GUID, ProductID, ImageU3DUrl) VALUES (301, 'opt-301', @p0, @p1), (302, 'opt-302', @p0, @p2)",
                    Inlay, url + "red.png", url + "blue.png");
                h.Sql("INSERT INTO UserCustomImage (ID, GUID, DownloadUrl, DefaultWidth, DefaultHeight) VALUES (1, 'img-1', @p0, 800, 600), (2, 'img-2', @p1, 1000, 500), (3, 'img-nourl', NULL, 100, 100)",
                    url + "red.png", url + "blue.png");
                h.Start();
                h.Send("fnSetDataBase " + h.Catalogue, "fnCreateOneRoomByType 1_0");
            }

            static byte[] Picture(int size)
            {
                return new Texture2D(size, size, TextureFormat.RGBA32, false).EncodeToPNG();
            }

            void Product(int id, int category, int length, int weight, int height, double textureSize)
            {
                string url = server.Url;
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D) VALUES (@p0, @p1, @p2, 1)", id, "p" + id, category);
                h.Sql("INSERT INTO ProductModels (ID, ProductID, U3DFileUrl, PlanformUrl, ProductLength, ProductWeight, ProductHeight, Length, Weight, Height) " +
                    "VALUES (@p0, @p0, @p1, @p2, @p3, @p4, @p5, @p3, @p4, @p5)", id, url + "model.unity3d", url + "top.png", length, weight, height);
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID, ImageU3DUrl, smallImageU3DUrl, Width, Height) VALUES (@p0, @p0, @p1, @p1, @p2, @p2)",
                    id, url + "red.png", textureSize);
            }

            /// <summary>
            /// Drags a catalogue product (or a group GUID) from the host's list onto the plan point.
            /// </summary>
            public List<string> Drop(object id, float x, float y)
            {
                string at = id + "_" + (512 + x) + "_" + (384 - y);
                return h.Send("fnDragProduce2DStart " + id, "fnMoveingProduce2D " + at, "fnDragProduce2DEnd " + at);
            }

            /// <summary>
            /// A touch at a plan point of the 2D view.
            /// </summary>
            public List<string> Touch(string gesture, float x, float y)
            {
                return h.Send(gesture + " " + (512 + x) + " " + (384 + y));
            }

            public List<RoomProductDto> Products
            {
                get { return h.House.RoomProductDtoList; }
            }

            public RoomProductDto Placed(object productID)
            {
                return Products.Last(p => p.productID == productID.ToString() && p.DeleteStatus == 0);
            }

            public void Dispose()
            {
                h.Dispose();
                server.Dispose();
            }
        }

        /// <summary>
        /// A piece of a saved group (catalogue model and makeup of the product), at coordinate in it.
        /// </summary>
        static RoomProductDto Piece(string guid, int productID, string group, string coordinate, string size)
        {
            return new RoomProductDto { gUID = guid, productID = productID.ToString(), ModelID = productID.ToString(), MakeupID = productID.ToString(),
                GroupGUID = group, coordinate = coordinate, originalSize = size, realSize = size, FlipStatus = "00" };
        }

        static GameObject Child(GameObject parent, string name)
        {
            Transform child = parent.transform.Find(name);
            return child == null ? null : child.gameObject;
        }

        // 27. Inlays: chosen with a long press, then changed by the messages sent straight to
        // CSencesController; the 3D inlay follows.
        [Fact]
        public void FloorInlay_MovesResizesTurnsRetexturesCopiesMirrorsAndDeletes()
        {
            using (Session s = new Session())
            {
                s.Drop(Inlay, 0, 0);
                s.Drop(Inlay, 150, -150);
                RoomProductDto inlay = s.Products[0];
                Assert.Equal("1000_1000_0", inlay.realSize);
                Assert.Contains("_DoubleClickPinHua", string.Join("\n", s.Touch("longpress", 0, 0)));

                s.h.Send("CSencesController.PinHuaGuiGeTo3D 0_up", "CSencesController.PinHuaGuiGeTo3D 1_2000_500",
                    "CSencesController.PinHuaGuiGeTo3D 2_30", "CSencesController.PinHuaGuiGeTo3D 3_opt-302_0");
                Assert.Equal("0_1", inlay.coordinate);
                Assert.Equal("2000_500_0", inlay.realSize);
                Assert.Equal(30.0, inlay.angle);
                Assert.EndsWith("/blue.png", inlay.ProductDtoTextureURL);
                Assert.Equal("opt-302", inlay.PriceOptionalDetailGUID);
                GameObject inlay2D = s.h.Find(inlay.gUID);
                Assert.Equal(200, inlay2D.GetComponent<UITexture>().width);
                Assert.Equal(16, inlay2D.GetComponent<UITexture>().mainTexture.width);

                s.h.Send("CSencesController.PinHuaGuiGeTo3D 4", "CSencesController.PinHuaGuiGeTo3D 5_10", "CSencesController.PinHuaGuiGeTo3D 6");
                RoomProductDto copy = s.Products[2];
                // A copy is put its width to the right.
                Assert.Equal("200_1", copy.coordinate);
                Assert.Equal("2000_500_0", copy.realSize);
                Assert.Equal("10", inlay.FlipStatus);
                Assert.Equal(1, inlay.DeleteStatus);
                Assert.False(inlay2D.activeSelf);

                s.h.Send("fnGo3D");
                Mesh mesh = s.h.Find(copy.gUID + "_3D").GetComponent<MeshFilter>().mesh;
                Assert.Equal(4, mesh.vertices.Length);
                Assert.Equal(2f, mesh.bounds.size.x, 3);

                // Saved from 3D with the two inlays left, the copy still turned as it was; and again.
                HouseLayoutSolutionDto saved = JsonMapper.ToObject<HouseLayoutSolutionDto>(Arg(s.h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase"));
                Assert.Equal(new[] { s.Products[1].gUID, copy.gUID }, saved.RoomProductDtoList.Select(p => p.gUID));
                Assert.Equal(new object[] { "2000_500_0", 30.0 }, new object[] { saved.RoomProductDtoList[1].realSize, saved.RoomProductDtoList[1].angle });
                Assert.Equal(330f, s.h.Find(copy.gUID + "_3D").transform.localEulerAngles.y, 3);
                Assert.NotNull(Arg(s.h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase"));
            }
        }

        // An inlay message with nothing chosen, an unknown direction or an unknown pattern
        // changes nothing.
        [Fact]
        public void FloorInlay_IgnoresWhatItCannotApply()
        {
            using (Session s = new Session())
            {
                s.Drop(Inlay, 0, 0);
                RoomProductDto inlay = s.Products[0];
                s.h.Send("CSencesController.PinHuaGuiGeTo3D 0_up");
                Assert.Equal("0_0", inlay.coordinate);

                s.Touch("longpress", 0, 0);
                s.h.Send("CSencesController.PinHuaGuiGeTo3D 0_sideways", "CSencesController.PinHuaGuiGeTo3D 3_no-such-option_0");
                Assert.Equal("0_0", inlay.coordinate);
                Assert.EndsWith("/red.png", inlay.ProductDtoTextureURL);
            }
        }

        // 28. Custom images: a centred image on the wall under the finger, resized and deleted; a
        // floor image stretched over the floor.
        [Fact]
        public void CustomImage_IsPlacedOnWallAndFloorResizedDeletedAndStretched()
        {
            using (Session s = new Session())
            {
                s.h.Send("fnGo3D");
                // The back wall's inside, above the floor in the middle of the view.
                List<string> printed = s.h.Send("fnsendOnFingerCustomMove 512_345", "fnsendCreateCustomObject img-1_512_345");
                ChangeType clicked = JsonMapper.ToObject<ChangeType>(Arg(printed, "_HouseChickCustomImageMessage3D"));
                Assert.Equal(800, clicked.paramsAry.width);
                Assert.Equal(1, clicked.paramsAry.isJuZhong);
                HouseUsedCustomImage wallImage = s.h.House.HouseUsedCustomImage[0];
                Assert.Equal("Wall", wallImage.BelongCategory);
                Assert.Equal(CustomImageType.JuZhong, wallImage.ShowType);
                GameObject wallImageObj = s.h.Find(wallImage.gUID);
                Assert.Equal(4, wallImageObj.GetComponent<MeshFilter>().mesh.vertices.Length);
                Assert.Equal(8, wallImageObj.GetComponent<Renderer>().material.mainTexture.width);

                s.h.Send("fnsendCilckCustomObject {\"paramsAry\":{\"width\":1200,\"height\":900,\"isJuZhong\":1}}");
                Assert.Equal(1200, wallImage.Width);
                Assert.Equal(1.2f, wallImageObj.GetComponent<MeshFilter>().mesh.bounds.size.x, 2);
                s.h.Send("fnsendDeleteCustomObject");
                Assert.Equal(1, wallImage.State);
                Assert.Null(s.h.Find(wallImage.gUID));

                s.h.Send("fnsendOnFingerCustomMove 512_384", "fnsendCreateCustomObject img-2_512_384");
                HouseUsedCustomImage floorImage = s.h.House.HouseUsedCustomImage[1];
                Assert.Equal("Floor", floorImage.BelongCategory);
                s.h.Send("fnsendCilckCustomObject {\"paramsAry\":{\"width\":1000,\"height\":500,\"isJuZhong\":0,\"isZhengPu\":1}}");
                Assert.Equal(CustomImageType.ZhengPu, floorImage.ShowType);
                Assert.Equal("5000_5000", s.h.House.RoomList[0].FloorTex.TexSize);
                Assert.Null(s.h.Find(floorImage.gUID));
                // With its object gone, the next edit goes to the image placed last.
                s.h.Send("fnsendCilckCustomObject {\"paramsAry\":{\"width\":800,\"height\":400,\"isJuZhong\":0,\"isPingPu\":1}}");
                Assert.Equal(CustomImageType.PingPu, floorImage.ShowType);
                Assert.Equal("800_400", s.h.House.RoomList[0].FloorTex.TexSize);
            }
        }

        // A custom image the catalogue holds no file for builds nothing.
        [Fact]
        public void CustomImage_WithoutFileBuildsNothing()
        {
            using (Session s = new Session())
            {
                s.h.Send("fnGo3D");
                List<string> printed = s.h.Send("fnsendOnFingerCustomMove 512_384", "fnsendCreateCustomObject img-nourl_512_384");
                Assert.DoesNotContain(printed, l => l.StartsWith("_HouseChickCustomImageMessage3D"));
                Assert.Null(s.h.Find(s.h.House.HouseUsedCustomImage[0].gUID));
            }
        }

        // 29. Groups: two products tapped in group mode are grouped, the group is kept as a
        // favourite, then split again.
        [Fact]
        public void Group_IsMadeFavouredAndSplit()
        {
            using (Session s = new Session())
            {
                s.Drop(Sofa, -100, 100);
                s.Drop(Table, -100, -20);
                s.h.Send("CSencesController.fnOpenOrCloseAddGroup 0");
                s.Touch("tap", -100, 100);
                s.Touch("tap", -100, -20);
                s.h.Send("CSencesController.fnAddGroupOK");
                HouseGroupProduct group = Assert.Single(s.h.House.groupProductList);
                Assert.Equal(s.Placed(Sofa).gUID + "," + s.Placed(Table).gUID, group.Products);
                Assert.Equal(group.GUID, s.Placed(Sofa).GroupGUID);
                Assert.Equal(s.h.Find(group.GUID).transform, s.h.Find(s.Placed(Table).gUID).transform.parent);

                s.Touch("longpress", -100, 100);
                Assert.Contains(group.GUID, Arg(s.h.Send("fnFavoriteGroup"), "_CurrentGroupData"));
                s.h.Send("fnFavoriteGroupEnd {\"FavoriteGroupGUID\":\"fav-9\"}");
                Assert.Equal("fav-9", group.FavoriteGroupGUID);

                s.h.Send("ConfirmSplitGroup");
                Assert.Equal(1, group.DeleteStatus);
                Assert.Equal(string.Empty, s.Placed(Sofa).GroupGUID);
                Assert.Equal(-100f, float.Parse(s.Placed(Sofa).coordinate.Split('_')[0]), 2);
                Assert.Equal(100f, float.Parse(s.Placed(Sofa).coordinate.Split('_')[1]), 2);
            }
        }

        // Group mode makes a group of two or more pieces only.
        [Fact]
        public void Group_OfOnePieceIsNotMade()
        {
            using (Session s = new Session())
            {
                s.Drop(Sofa, -100, 100);
                s.h.Send("CSencesController.fnOpenOrCloseAddGroup 0");
                s.Touch("tap", -100, 100);
                s.h.Send("CSencesController.fnAddGroupOK");
                Assert.Empty(s.h.House.groupProductList);
            }
        }

        // A chair dragged onto the table is put edge to edge with it once the host agrees.
        [Fact]
        public void Group_FurnitureDroppedOnAnotherIsAligned()
        {
            using (Session s = new Session())
            {
                s.Drop(Table, -100, -20);
                s.Drop(Chair, 150, -150);
                s.Touch("tap", 150, -150);
                Assert.Contains("_FurnitureAlignAlert ", s.h.Send("drag 662 234 459 338"));
                s.h.Send("ConfirmFurnitureAlign");
                // The table's right edge is at -40, the chair is 50 wide.
                Assert.Equal(-15f, float.Parse(s.Placed(Chair).coordinate.Split('_')[0]), 2);
            }
        }

        // A favourite group from the catalogue, dropped on the plan, is built once downloaded.
        [Fact]
        public void Group_FavouriteIsBuiltWhenDownloaded()
        {
            using (Session s = new Session())
            {
                FavoritesGroup favourite = new FavoritesGroup();
                favourite.groupList.Add(new HouseGroupProduct { GUID = "g-1", Level = 1, key = "_", Products = "f-1,f-2", coordinate = "0_0_-6", realSize = "250_90_0", FlipStatus = "10" });
                favourite.groupProList.Add(Piece("f-1", Sofa, "g-1", "-25_0_-1", "2000_900_800"));
                favourite.groupProList.Add(Piece("f-2", Chair, "g-1", "100_0_-1", "500_500_900"));
                s.h.Sql("INSERT INTO FavoritesGroups (GUID, GroupJson, LoadStatus) VALUES ('fav-group-0001', @p0, 0)", JsonMapper.ToJson(favourite));

                s.Drop("fav-group-0001", 88, 84);
                s.h.Send("GruopDownloaded fav-group-0001");
                HouseGroupProduct group = Assert.Single(s.h.House.groupProductList);
                Assert.Equal("fav-group-0001", group.FavoriteGroupGUID);
                Assert.Equal("00", group.FlipStatus);
                Assert.Equal(2, s.Products.Count);
                Assert.All(s.Products, p => Assert.Equal(group.GUID, p.GroupGUID));
                Transform node = s.h.Find(group.GUID).transform;
                Assert.Equal(88f, node.localPosition.x, 2);
                Assert.Equal(84f, node.localPosition.y, 2);
                Assert.Equal(node, s.h.Find(s.Products[0].gUID).transform.parent);
                Assert.Equal("-25_0_-1", s.Products[0].coordinate);
            }
        }

        // Surround sets: chairs on two sides of the chosen table, each side a group; a chair's
        // side is turned.
        [Fact]
        public void Group_SurroundChairsAreSetAroundTheTable()
        {
            using (Session s = new Session())
            {
                s.Drop(RoundTable, 0, 0);
                s.Touch("longpress", 0, 0);
                s.h.Send("fnCreateAround {\"AroundType\":\"1,2\",\"AroundProID\":\"" + RoundChair + "\",\"AroundProNum\":2,\"AroundProSpace\":300,\"MainProSpace\":200}");
                Assert.Equal(4, s.Products.Count(p => p.productID == RoundChair.ToString()));
                Assert.Equal(2, s.h.House.groupProductList.Count);
                Assert.Equal(new[] { "1", "2" }, s.h.House.proAroundList.Select(a => a.AroundType));
                Assert.Equal("{\"MainProLength\":1200.0,\"MainProWidth\":1200.0,\"proAroundList\":[]}", Arg(s.h.Send("fnGetCurrentAroundData"), "_CurrentAroundData"));
                // Side 1 lies above the table.
                GameObject chair = s.h.Find(s.h.House.proAroundList[0].SubProGUIDs.Split(',')[0]);
                Assert.True(chair.transform.parent.localPosition.y > 60f);

                s.Touch("longpress", chair.transform.parent.localPosition.x + chair.transform.localPosition.x, chair.transform.parent.localPosition.y);
                s.h.Send("fnChangeAroundRadian 30");
                Assert.Equal(30.0, s.h.House.proAroundList[0].AroundRadian);
            }
        }

        // 30. Quick copy: the show room dropped on the room's floor replaces its furniture, then
        // the copy is completed; or cancelled, which brings the old furniture back.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void QuickCopy_RefillsTheRoomThenCompletesOrCancels(bool complete)
        {
            using (Session s = new Session())
            {
                s.Drop(Chair, 150, -150);
                RoomProductDto old = s.Placed(Chair);
                Assert.Contains("_CheckQuickCopyIsInRoom false", s.h.Send("fnQuickCopyShowroomDragUpDate 512_384", "fnQuickCopyShowroomDragEnd 512_384"));
                RoomGroupDto showRoom = new RoomGroupDto();
                showRoom.groupList.Add(new HouseGroupProduct { GUID = "sg-1", Level = 1, key = "_", Products = "sp-1,sp-2", coordinate = "0_0_-6", realSize = "250_90_0", FlipStatus = "00" });
                showRoom.groupProList.Add(Piece("sp-1", Sofa, "sg-1", "-60_0_-1", "2000_900_800"));
                showRoom.groupProList.Add(Piece("sp-2", Table, "sg-1", "60_-80_-1", "1200_600_450"));
                showRoom.groupProList[0].RoomDtoGuid = "show-room";
                Assert.Contains("_QuickCopyShowroomLoadComplete ", s.h.Send("fnLoadQuickCopy " + JsonMapper.ToJson(showRoom)));
                Assert.Equal(1, old.DeleteStatus);
                Assert.Equal(new[] { Sofa.ToString(), Table.ToString() }, s.Products.Where(p => p.DeleteStatus == 0).Select(p => p.productID));
                Assert.Single(s.h.House.groupProductList);

                if (complete)
                {
                    string done = Arg(s.h.Send("fnQuickCopyShowroomChangeComplete"), "_QuickCopyShowroomLoadAllComplete");
                    Assert.Contains("\"OldRoomGUID\":\"show-room\",\"LoadedProduct\":\"" + Sofa + "," + Table + "\"", done);
                    Assert.NotNull(s.h.Find(s.Placed(Sofa).gUID + "_3D"));
                    // The room's cleared wall sides keep a tile size for the 3D walls.
                    Assert.All(s.h.House.WallList, w => Assert.Equal("800_800", w.WallMeshATex.TexSize));
                }
                else
                {
                    s.h.Send("fnCancelSuDa");
                    Assert.Equal(new[] { old.gUID }, s.Products.Where(p => p.DeleteStatus == 0).Select(p => p.gUID));
                    Assert.Empty(s.h.House.groupProductList);
                    Assert.NotNull(s.h.Find(old.gUID));
                }
            }
        }

        // A single group of the show room, chosen by the host, fills the box dropped for it; a
        // show room dropped beside the rooms is refused.
        [Fact]
        public void QuickCopy_SingleGroupFillsItsBoxAndADropBesideTheRoomIsRefused()
        {
            using (Session s = new Session())
            {
                Assert.Contains("_CheckQuickCopyIsInRoom true", s.h.Send("fnQuickCopyShowroomDragEnd 20_20"));

                FavoritesGroup single = new FavoritesGroup();
                single.groupList.Add(new HouseGroupProduct { GUID = "single-group-1", Level = 1, key = "_", Products = "q-1", coordinate = "0_0_-6", realSize = "200_90_0", FlipStatus = "00" });
                single.groupProList.Add(Piece("q-1", Sofa, "single-group-1", "0_0_-1", "2000_900_800"));
                s.Drop("single-group-1", 88, 84);
                s.h.Send("fnSendSingleZuHe " + JsonMapper.ToJson(single));
                HouseGroupProduct group = Assert.Single(s.h.House.groupProductList);
                Assert.Equal("single-group-1", group.FavoriteGroupGUID);
                Assert.Equal(group.GUID, s.Placed(Sofa).GroupGUID);
                Assert.Equal(s.h.House.RoomList[0].gUID, s.Placed(Sofa).RoomDtoGuid);
            }
        }

        // 31. Smart placement: the bed's head at the main wall with a cabinet each side, the TV
        // cabinet at the wall facing it; an unknown ID goes back to the host.
        [Fact]
        public void SmartPlacement_PutsEachKindByTheWalls()
        {
            using (Session s = new Session())
            {
                Assert.Equal(new[] { "_IsShowNoopsuchePutButton 1_0_0" }, s.h.Send("fnReturnIszhinengbaifang"));
                Assert.Equal(new[] { "_IsApplyNoopsuchePut 0" }, s.h.Send("fnreturnIsApplyNoopsuchePut"));
                List<string> printed = s.h.Send("fnNoopsychePut " + Bed + "_" + BedSide + "_" + BedSide + "_" + TVCabinet + "_999");
                Assert.Contains("_ShowNoopsuchePutUnAddProductID 999_", printed);
                Assert.Equal("0_-145", s.Placed(Bed).coordinate);
                Assert.Equal(180.0, s.Placed(Bed).angle);
                Assert.Equal(new[] { "115_-225", "-115_-225" }, s.Products.Where(p => p.productID == BedSide.ToString()).Select(p => p.coordinate));
                Assert.Equal("0_225", s.Placed(TVCabinet).coordinate);
                Assert.NotNull(s.h.Find(s.Placed(TVCabinet).gUID));
                Assert.False(IntelligenceIsPut.current.isZhiNengBaiFang);
            }
        }

        // Without a room there is nothing to put anything in.
        [Fact]
        public void SmartPlacement_WithoutRoomPutsNothing()
        {
            using (Harness h = Started())
            {
                Assert.Equal(new[] { "_IsShowNoopsuchePutButton 0" }, h.Send("fnReturnIszhinengbaifang"));
                Assert.Contains("_ShowNoopsuchePutUnAddProductID 402_401_", h.Send("fnNoopsychePut 401_402"));
                Assert.Empty(h.House.RoomProductDtoList);
            }
        }

        // 32. Ceiling partitions: drawn by a drag in the top view, chosen by a double tap, moved
        // whole and by one edge, reported, deleted, and the view closed.
        [Fact]
        public void CeilingPartition_IsDrawnTunedReportedAndDeleted()
        {
            using (Session s = new Session())
            {
                s.h.Send("fnGo3D", "fnBeginOrEndDrawCeilingPartition true");
                Assert.True(GlobalObject.camera3D.orthographic);
                Assert.Contains("_DrawCeilingPartitionEnd ", s.h.Send("drag 460 330 560 430"));
                CeilingPartitionDto partition = Assert.Single(s.h.House.RoomList[0].CeilingPartitionList);
                List<CeilingPartitionPointDto> points = partition.CeilingPartitionPointList;
                Assert.Equal(-0.703f, (float)points[0].y, 3);
                Assert.Equal(1.302f, (float)(points[1].x - points[0].x), 3);
                Assert.Equal(5, GlobalObject.CeilingPartitionParent.transform.childCount);

                Assert.Contains("\"methodType\":\"floor\"", Arg(s.h.Send("doubletap 510 380"), "_DoubleCeilingPartitionModify"));
                s.h.Send("fnFineTuningDrawCeilingPartition up");
                Assert.Equal(-0.653f, (float)points[0].y, 3);
                Assert.Equal(0.649f, (float)points[2].y, 3);
                Assert.Contains("\"methodType\":\"bounds\"", Arg(s.h.Send("doubletap 505 335"), "_DoubleCeilingPartitionModify"));
                s.h.Send("fnFineTuningDrawCeilingPartition down");
                Assert.Equal(-0.703f, (float)points[0].y, 3);
                Assert.Equal(0.649f, (float)points[2].y, 3);

                List<CeilingPartitionDto> reported = JsonMapper.ToObject<List<CeilingPartitionDto>>(Arg(s.h.Send("fnExitCeilingDrawRequest"), "_ExitCeilingDrawFeedbackInformation"));
                Assert.Equal(partition.GUID, Assert.Single(reported).GUID);

                s.h.Send("fnDeleteDrawCeilingPartition", "fnCompleteDrawCeilingPartition");
                Assert.Empty(s.h.House.RoomList[0].CeilingPartitionList);
                Assert.Equal(0, GlobalObject.CeilingPartitionParent.transform.childCount);
                Assert.False(DrawCeilingPartition.current.isDrawCeilingState);
                Assert.False(GlobalObject.camera3D.orthographic);
            }
        }

        // A partition may not leave the room, and one drawn with no area is dropped.
        [Theory]
        [InlineData("drag 300 300 380 360")]
        [InlineData("drag 460 330 460 430")]
        public void CeilingPartition_OutsideTheRoomOrWithoutAreaIsNotAdded(string drag)
        {
            using (Session s = new Session())
            {
                s.h.Send("fnGo3D", "fnBeginOrEndDrawCeilingPartition true");
                Assert.DoesNotContain("_DrawCeilingPartitionEnd ", s.h.Send(drag));
                Assert.Empty(s.h.House.RoomList[0].CeilingPartitionList);
                Assert.Equal(0, GlobalObject.CeilingPartitionParent.transform.childCount);
            }
        }
    }
}
