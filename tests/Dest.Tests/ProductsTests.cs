/*
 * Checks product placement and furnishing through the running start. Room builds a catalogue with
 * Harness.Sql, serves its files through Served, starts the harness and draws the template room.
 * Drop, Swatch and Modify send the host's message sequences. Go3D and Look set the orbit camera
 * before 3D drops and presses, so the screen points in 3D tests depend on the pitch, distance and
 * yaw given just before them. Results are checked on h.House, on objects found by GUID-based
 * names, and on the JSON that save and cloud-render messages return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

namespace Dest.Tests
{
    /// <summary>
    /// Products and furnishing (jobs 21 to 26) through the start: a 500 by 500 room of the
    /// template, products of a catalogue whose files a small server on 127.0.0.1 serves. Drag
    /// messages carry positions as the native app sends them (origin top left), touches as the
    /// start takes them (origin bottom left). In 3D the orbit camera stands inside the room.
    /// </summary>
    public class ProductsTests
    {
        [Fact]
        public void PlaceProducts_In2DAndIn3D_MakesTheirDataAndObjects()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // The sofa, dropped at the screen's middle, is accepted.
                Assert.Contains("_DragProDontAddLocal false", Drop(h, "2D", "201", 512, 384));
                // Host y 634 from the top is 134 from the bottom, so this is plan (-12,-250) on
                // the bottom wall.
                Drop(h, "2D", "301", 500, 634);
                // Host x 262 is plan x -250, on the left wall.
                Drop(h, "2D", "501", 262, 384);
                // The floor material is dropped inside the room, so it goes on the floor.
                Drop(h, "2D", "602", 512, 384);

                RoomDto room = h.House.RoomList.Single();
                RoomProductDto sofa = h.House.RoomProductDtoList.Single();
                // Room() gives each modelled product the model ID ×10 and the texture ID ×100, and
                // realSize takes the model's size in mm. The middle drop stores coordinate 0_0.
                Assert.Equal(new[] { "201", "2010", "20100", "0_0", "2000_900_800", room.gUID },
                    new[] { sofa.productID, sofa.ModelID, sofa.MakeupID, sofa.coordinate, sofa.realSize, sofa.RoomDtoGuid });
                // The 2D object is named by the product's GUID under houseAnchor.
                GameObject sofa2D = GlobalObject.houseAnchor.transform.Find(sofa.gUID).gameObject;
                Assert.Equal("Furniture", sofa2D.tag);
                Assert.Equal(sofa.gUID, sofa2D.GetComponent<FurnitureInfo3D>().myProGUID);
                // The plan image served is the 4 by 4 PNG.
                Assert.Equal(4, sofa2D.GetComponent<UITexture>().mainTexture.width);
                RoomWallDto doorWall = h.House.WallList.Single(w => w.WallDoorList.Count > 0);
                RoomWallDoorDto door = doorWall.WallDoorList.Single();
                // The door's middle is at x -12, and 262 is its distance from the wall's end at x
                // 250.
                Assert.Equal(new object[] { "301", 262.0, "900_240_2100" }, new object[] { door.doorProductID, door.distanceFromStart, door.realSize });
                Assert.Equal("Door", GlobalObject.houseAnchor.GetComponentsInChildren<FurnitureInfo3D>().Single(f => f.name == door.gUID).tag);
                Assert.Equal("602", room.floorTextureID);

                Go3D(h, 0f, 2f, 0f);
                // Host y 600 is below the middle, so with a level camera the drop lands on the
                // floor ahead.
                Drop(h, "3D", "202", 512, 600);

                RoomProductDto table = h.House.RoomProductDtoList[1];
                Assert.Equal(new[] { "202", room.gUID }, new[] { table.productID, table.RoomDtoGuid });
                // Only the start of the coordinate is checked, because the z from the ray is not a
                // round number.
                Assert.StartsWith("0_231.", table.coordinate);
                foreach (RoomProductDto product in h.House.RoomProductDtoList)
                {
                    // Each product's 3D model is named by its GUID plus "_3D" and sits under
                    // furniturePanel.
                    GameObject model = GameObject.Find(product.gUID + "_3D");
                    Assert.Same(GlobalObject.furniturePanel.transform, model.transform.parent);
                    Assert.Equal(product.gUID, model.GetComponentInChildren<FurnitureInfo3D>().myProGUID);
                }
                // World z of 2.31 m is the coordinate's 231 units.
                Assert.Equal(2.31f, GameObject.Find(table.gUID + "_3D").transform.position.z, 2);
                // The door and the opening are cut into their walls; the floor wears the wooden floor's texture.
                RoomWallDto holeWall = h.House.WallList.Single(w => w.WallHoleList.Count > 0);
                // A wall with a door or an opening is cut into a 10-vertex mesh, while an uncut
                // wall has 4 vertices.
                Assert.Equal(new[] { 10, 10, 4 }, new[] { WallMesh(doorWall).vertices.Length, WallMesh(holeWall).vertices.Length,
                    WallMesh(h.House.WallList.First(w => w != doorWall && w != holeWall)).vertices.Length });
                Assert.Equal("501", holeWall.WallHoleList.Single().doorProductID);
                // The floor object is named by the room's GUID plus "_3DFloor".
                Assert.NotNull(GameObject.Find(room.gUID + "_3DFloor").GetComponent<Renderer>().material.mainTexture);

                // A ceiling material dropped on the ceiling (seen from below) is downloaded and saved.
                Look(-30f, 1f, 0f);
                Assert.Contains("_DragProDontAddLocal false", Drop(h, "3D", "1401", 512, 168));
                Assert.NotNull(GameObject.Find(room.gUID + "_3DCeil").GetComponent<Renderer>().material.mainTexture);
                // The ceiling material goes onto the existing "_3DCeil" object, and no
                // "_Celling_3D" object is made.
                Assert.Null(GameObject.Find(room.gUID + "_Celling_3D"));
                // Harness.Arg takes the argument of the "_HouseSaveToDataBase" line from the save
                // reply.
                RoomDto saved = JsonMapper.ToObject<HouseLayoutSolutionDto>(Harness.Arg(h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase")).RoomList.Single();
                // The saved room names the material twice and keeps the URL it was downloaded
                // from.
                Assert.Equal(new[] { "1401", "1401", served.Url + "tex.png" }, new[] { saved.ceilingTextureID, saved.CeilingTex.ProductID, saved.ceilingTextureDownloadURL });
            }
        }

        // A product without a 3D model is still placed in 3D: its loading boxes go.
        [Fact]
        public void PlaceAProductWithoutAModelIn3D_LeavesNoLoadingBox()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // Product 203 gets a model row with a plan image but no U3DFileUrl.
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D) VALUES (203, 'p203', 10, 1)");
                h.Sql("INSERT INTO ProductModels (ID, ProductID, PlanformUrl, Length, Weight, Height, ProductLength, ProductWeight, ProductHeight) " +
                    "VALUES (2030, 203, @p0, 500, 500, 500, 500, 500, 500)", served.Url + "plan.png");
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID, ImageU3DUrl, smallImageU3DUrl) VALUES (20300, 2030, @p0, @p0)", served.Url + "tex.png");
                Go3D(h, 0f, 2f, 0f);
                Drop(h, "3D", "203", 512, 600);

                Assert.Single(h.House.RoomProductDtoList);
                // Both collections of loading boxes are empty after the drop.
                Assert.Empty(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic);
                Assert.Empty(DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs);
            }
        }

        [Fact]
        public void SaveARoomWithACeilingMaterialAndNoFloorMaterial_ListsTheCeiling()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Go3D(h, 0f, 2f, 0f);
                Look(-30f, 1f, 0f);
                // The ceiling drop uses the same camera and point as the first test.
                Drop(h, "3D", "1401", 512, 168);
                HouseLayoutSolutionDto saved = JsonMapper.ToObject<HouseLayoutSolutionDto>(Harness.Arg(h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase"));
                Assert.Equal("1401", saved.RoomList.Single().ceilingTextureID);
                // The ceiling material sets no tile size: 25.01 m² in pieces of 300 by 300.
                Assert.Equal(new[] { 1401, 277 }, new[] { saved.DetailedList.CeilData.ProductID, saved.DetailedList.CeilData.Count });
            }
        }

        // Each window of a papered wall is listed once, and their area in square metres comes off the wall's.
        [Fact]
        public void SaveAWallWithTwoWindows_ListsEachWindowOnceAndTheNetArea()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // Host x 400 and 624 are plan x -112 and 112, and host y 134 is the top wall at y
                // 250.
                Drop(h, "2D", "401", 400, 134);
                Drop(h, "2D", "401", 624, 134);
                Go3D(h, 0f, 2f, 0f);
                Drop(h, "3D", "701", 512, 384);
                HouseLayoutSolutionDto saved = JsonMapper.ToObject<HouseLayoutSolutionDto>(Harness.Arg(h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase"));
                DetailedListWallData wall = saved.DetailedList.WallDataList.Single(w => w.ProductID == 701);
                // Each window is 150 long, so the first one's left edge is at -112 - 75 = -187.
                // That is 63 from the wall's start at -250, or 630 mm. The second is at 37 + 250 =
                // 287, or 2870 mm.
                Assert.Equal(new[] { 630.0, 2870.0 }, wall.WindowsList.Select(w => w.Left));
                Assert.All(wall.WindowsList, w => Assert.Equal(1, w.Count));
                // The wall is 5 m by 2.8 m, or 14 m². Two 1.5 by 1.5 windows cover 4.5 m², leaving
                // 9.5.
                Assert.Equal(9.5, wall.Area, 2);
            }
        }

        [Theory]
        [InlineData("2D", "999", 512, 384, "_fnDragProDataError ")]          // not in the catalogue
        [InlineData("2D", "301", 512, 384, "_DragProDontAddLocal true")]     // a door on the floor
        [InlineData("2D", "201", 100, 100, "_DragProDontAddLocal true")]     // a sofa beside the plan
        [InlineData("3D", "601", 512, 384, "_DragProDontAddLocal true")]     // floor tiles on a wall
        public void ADropNothingTakes_IsReportedAndAddsNothing(string view, string id, int x, int y, string reply)
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // 3D cases first go to 3D with the level camera the other tests use.
                if (view == "3D")
                {
                    Go3D(h, 0f, 2f, 0f);
                }

                // Each case is expected to give its reply.
                Assert.Contains(reply, Drop(h, view, id, x, y));
                Assert.Empty(h.House.RoomProductDtoList);
                Assert.All(h.House.WallList, w => Assert.Empty(w.WallDoorList));
                // Nothing lands anywhere: no product, no door and no floor material.
                Assert.Null(h.House.RoomList.Single().floorTextureID);
            }
        }

        [Fact]
        public void ChangeAProductIn2D_ByTheHostAndByTouch()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "201", 512, 384);
                RoomProductDto sofa = h.House.RoomProductDtoList.Single();

                // Double-click selection by GUID sends the product's data to the host.
                Assert.Contains(h.Send("fnSelectDoubleClickFurGUIDToU3D " + sofa.gUID), l => l.StartsWith("_HouseChickMessage2D {\"RoomProduct\":{"));
                Modify(h, "fnModifyProduce2D", "rotation_2DProduct", "\"angle\":90");
                Modify(h, "fnModifyProduce2D", "sure_2DProduct", "\"length\":1500,\"width\":800,\"height\":700");
                Modify(h, "fnModifyProduce2D", "mirror_2DProduct", "\"MirrorValue\":\"1\"");
                // A left nudge moves the sofa by -5 units, giving -5_0.
                Modify(h, "fnModifyProduce2D", "finetuning_2DProduct", "\"changeType\":\"left\"");
                // The mirror value is stored as the string "1", and the size as
                // length_width_height in mm.
                Assert.Equal(new object[] { 90.0, "1500_800_700", "1", "-5_0" }, new object[] { sofa.angle, sofa.realSize, sofa.FlipStatus, sofa.coordinate });

                Modify(h, "fnModifyProduce2D", "copy_2DProduct", "");
                RoomProductDto copy = h.House.RoomProductDtoList[1];
                // The copy keeps the product and the size, and sits one length (150) to the right:
                // -5 + 150 = 145.
                Assert.Equal(new object[] { "201", "145_0", "1500_800_700" }, new object[] { copy.productID, copy.coordinate, copy.realSize });

                // The native app's own buttons act on the selected product.
                h.Send("fnRotationProductFromCClient 45", "fnDeleteProductFromCClient");
                // The native app's rotation replaces the angle, and the delete marks the sofa
                // deleted.
                Assert.Equal(new object[] { 45.0, 1 }, new object[] { sofa.angle, sofa.DeleteStatus });
                // The deleted sofa's 2D object is hidden.
                Assert.False(GlobalObject.houseAnchor.transform.Find(sofa.gUID).gameObject.activeSelf);

                // A tap selects the copy, a drag moves it. Dragged out of every room, the app is
                // asked what to do; 1 puts the product back where the drag began.
                h.Send("tap 657 384", "drag 657 384 627 414");
                Assert.Equal(new[] { 121.0, 24.0 }, XY(copy.coordinate));
                // The second drag ends at x 900, outside the room.
                Assert.Contains("_IsDeleteMoveOutsideTheRoom ", h.Send("tap 633 408", "drag 633 408 900 408"));
                // Dragged outside, the copy belongs to no room.
                Assert.Equal("", copy.RoomDtoGuid);
                h.Send("fnIsDeleteProduct 1");
                Vector3 back = GlobalObject.houseAnchor.transform.Find(copy.gUID).localPosition;
                // The 2D object's local position is back at 121,24.
                Assert.Equal(new[] { 121.0, 24.0 }, XY(back.x + "_" + back.y));
            }
        }

        [Fact]
        public void ChangeAProductIn3D_AfterALongPress()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // The floor material comes first, before the sofa.
                Drop(h, "2D", "602", 512, 384);
                Drop(h, "2D", "201", 512, 384);
                RoomProductDto sofa = h.House.RoomProductDtoList.Single();
                // A pitch of 20 looks down, so touch y 150 is on the sofa.
                Go3D(h, 20f, 2.4f, 0f);

                // The long press reports the sofa's data in 3D, with a null id.
                Assert.Contains(h.Send("longpress 512 150"), l => l.StartsWith("_HouseChickMessage3D {\"RoomProduct\":{\"id\":null,\"gUID\":\"" + sofa.gUID));
                Modify(h, "fnModifyProduce3D", "rotation_3DProduct", "\"angle\":90");
                Modify(h, "fnModifyProduce3D", "mirror_3DProduct", "\"MirrorValue\":\"1\"");
                Modify(h, "fnModifyProduce3D", "finetuning_3DProduct", "\"changeType\":\"up\"");
                // An up nudge adds 5 units to y, giving 0_5.
                Assert.Equal(new object[] { 90.0, "1", "0_5" }, new object[] { sofa.angle, sofa.FlipStatus, sofa.coordinate });
                GameObject model = GameObject.Find(sofa.gUID + "_3D");
                // The model moves 0.05 m along world z: 5 units.
                Assert.Equal(new Vector3(0f, 0f, 0.05f), model.transform.position);

                Modify(h, "fnModifyProduce3D", "copy_3DProduct", "");
                RoomProductDto copy = h.House.RoomProductDtoList[1];
                // The copy gets its own 3D model.
                Assert.NotNull(GameObject.Find(copy.gUID + "_3D"));
                Modify(h, "fnModifyProduce3D", "delete_3DProduct", "");
                // The delete after the copy acts on the sofa; the copy stays live.
                Assert.Equal(new[] { 1, 0 }, new[] { sofa.DeleteStatus, copy.DeleteStatus });
                // The deleted sofa's 3D model is removed, not hidden.
                Assert.Null(GameObject.Find(sofa.gUID + "_3D"));
            }
        }

        [Fact]
        public void ReplaceAProductAndTheFloorAndCeilingMaterials_ForACustomer()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "602", 512, 384);
                Drop(h, "2D", "201", 512, 384);
                // The customer (C side) opens the design.
                Dictionary<string, object> open = new Dictionary<string, object>
                {
                    { "houseLayoutSolutionData", JsonMapper.ToJson(h.House) }, { "houseLayoutSolutionID", 1 }, { "ProviderVersion", 2 },
                    { "IsFromC", 1 }, { "RoomGUID", h.House.RoomList[0].gUID }, { "RoomType", 0 }, { "RoomStyle", 0 }, { "CurUserHouseLayout", 0 },
                };
                // The current house's JSON is reopened as a C-side design for its first room, and
                // the view goes to 3D.
                h.Send("fnLoadProgectList " + JsonMapper.ToJson(open), "fnGo3D");
                RoomDto room = h.House.RoomList.Single();
                RoomProductDto sofa = h.House.RoomProductDtoList.Single();
                Look(20f, 2.4f, 0f);

                // The replaced product keeps its GUID and its 3D model name, and takes the new
                // product and model IDs.
                h.Send("tap 512 150", "fnChangeProduct 202");
                Assert.Equal(new[] { "202", "2020" }, new[] { sofa.productID, sofa.ModelID });
                Assert.NotNull(GameObject.Find(sofa.gUID + "_3D"));

                // The floor beside the new product (which stands on it, 1.8 high).
                Assert.Contains(h.Send("tap 900 150"), l => l.StartsWith("_FloorWithMessage3D "));
                h.Send("fnChangeProduct 601");
                Assert.Equal("601", room.floorTextureID);

                Look(-30f, 1f, 0f);
                // Looking up again, the tap selects the ceiling and the change applies the ceiling
                // material.
                h.Send("tap 512 600", "fnChangeProduct 1301");
                Renderer ceiling = GameObject.Find(room.gUID + "_3DCeil").GetComponent<Renderer>();
                Assert.Equal("1301", room.ceilingTextureID);
                Assert.NotNull(ceiling.material.mainTexture);
                // The ceiling change leaves the floor material and its texture data alone.
                Assert.Equal(new[] { "601", "601" }, new[] { room.floorTextureID, room.FloorTex.ProductID });

                h.Send("fnDeleteFloorTopWallPaperWithProduct");
                // The ceiling ID becomes an empty string, and the floor keeps 601.
                Assert.Equal(new[] { "", "601" }, new[] { room.ceilingTextureID, room.floorTextureID });
                // The ceiling object's texture is cleared as well.
                Assert.Null(ceiling.material.mainTexture);
            }
        }

        [Fact]
        public void TileLayoutAndTextureQuality()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "602", 512, 384);
                Go3D(h, 20f, 2.4f, 0f);
                // Host y 518 is on the floor for the camera at pitch 20.
                Drop(h, "3D", "40001", 512, 518);
                RoomDto room = h.House.RoomList.Single();
                Mesh floor = GameObject.Find(room.gUID + "_3DFloor").GetComponent<MeshFilter>().mesh;
                Vector2[] uv = floor.uv;

                // A long press on the tiled floor sends the tile data to the host.
                Assert.Contains("_CiZhuanViewMessageToiOS 600_600_1_40001", h.Send("longpress 512 250"));
                // The first field of each CiZhuanGuiGe message chooses what changes: 1 the tile
                // size, 0 the offset, 2 the angle.
                h.Send("CiZhuanGuiGe 1_400_400", "CiZhuanGuiGe 0_0.5_0", "CiZhuanGuiGe 2_45");
                Assert.Equal(new object[] { "40001", "400_400", "0.5_0", 45.0 },
                    new object[] { room.floorTextureID, room.FloorTex.TexSize, room.FloorTex.TexOffset, room.FloorTex.TexAngle });
                // The floor mesh's UVs differ from those taken before the changes.
                Assert.NotEqual(uv, GameObject.Find(room.gUID + "_3DFloor").GetComponent<MeshFilter>().mesh.uv);

                // iOSSet reloads the textures at the new quality; the same quality again changes nothing.
                Assert.Equal(new[] { "_SetLoadingView 1", "_SetLoadingView 0" }, h.Send("fnSetTextureQuality Low_iOSSet"));
                // Sending the same iOSSet quality again prints nothing, and U3DGet also prints
                // nothing.
                Assert.Empty(h.Send("fnSetTextureQuality Low_iOSSet", "fnSetTextureQuality High_U3DGet"));
                // After U3DGet the stored quality reads High.
                Assert.Equal("High", ShareMethods.shareMethods.curTextureQuality);

                // The design opened again keeps the tiles' size.
                Dictionary<string, object> open = new Dictionary<string, object>
                {
                    { "houseLayoutSolutionData", JsonMapper.ToJson(h.House) }, { "houseLayoutSolutionID", 1 }, { "ProviderVersion", 2 },
                };
                // The 3D view is left before the design is reopened.
                h.Send("fnCommonFromIOS Return_3D", "fnLoadProgectList " + JsonMapper.ToJson(open));
                // The reopened room keeps the tile size set above.
                Assert.Equal("400_400", h.House.RoomList.Single().FloorTex.TexSize);
            }
        }

        [Fact]
        public void ChangeMirrorAndDeleteDoorsAndWindows_In2DAndIn3D()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "602", 512, 384);
                Drop(h, "2D", "301", 500, 634);
                // Host x 762 is plan x 250, on the right wall.
                Drop(h, "2D", "401", 762, 384);
                RoomWallDoorDto door = h.House.WallList.SelectMany(w => w.WallDoorList).Single();
                RoomWallWindowDto window = h.House.WallList.SelectMany(w => w.WallWindowList).Single();

                // A long press on the door at touch y 134 (the bottom wall) gives a ClickWindow
                // reply with the door's product ID.
                Assert.Contains(h.Send("longpress 500 134"), l => l.StartsWith("_WindowAndDoorChickMessage2D {\"methodType\":\"ClickWindow\",\"paramsAry\":{\"productID\":\"301\""));
                Modify(h, "fnModifyDoorAndWindow2D", "sure_2DDoorAndWindow", "\"length\":240,\"width\":1000,\"height\":2000,\"margin\":0");
                Modify(h, "fnModifyDoorAndWindow2D", "mirror_2DDoorAndWindow", "\"MirrorValue\":\"10\"");
                h.Send("longpress 762 384");
                Modify(h, "fnModifyDoorAndWindow2D", "delete_2DDoorAndWindow", "");
                // realSize is stored as 1000_240_2000: the message's width comes first. The
                // deleted window keeps its entry with DeleteStatus 1.
                Assert.Equal(new object[] { "1000_240_2000", "10", 0, 1 }, new object[] { door.realSize, door.FlipStatus, door.DeleteStatus, window.DeleteStatus });

                h.Send("fnGo3D");
                RoomWallDto doorWall = h.House.WallList.Single(w => w.gUID == door.wallGUID);
                // The door's wall is cut.
                Assert.Equal(10, WallMesh(doorWall).vertices.Length);
                // The deleted window leaves its wall uncut.
                Assert.Equal(4, WallMesh(h.House.WallList.Single(w => w.gUID == window.wallGUID)).vertices.Length);

                // A yaw of 180 turns the camera to face the door's wall.
                Look(0f, 1f, 180f);
                Assert.Contains(h.Send("longpress 512 181"), l => l.StartsWith("_WindowAndDoorChickMessage3D "));
                Modify(h, "fnModifyDoorAndWindow3D", "sure_3DDoorAndWindow", "\"length\":240,\"width\":800,\"height\":2000,\"margin\":0");
                Assert.Equal("800_240_2000", door.realSize);
                Modify(h, "fnModifyDoorAndWindow3D", "delete_3DDoorAndWindow", "");
                Assert.Equal(1, door.DeleteStatus);
                // Deleting the door in 3D restores the uncut 4-vertex wall mesh.
                Assert.Equal(4, WallMesh(doorWall).vertices.Length);
            }
        }

        // An opening deleted in 2D comes back with undo.
        [Fact]
        public void DeleteAnOpeningIn2D_ComesBackWithUndo()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "501", 262, 384);
                RoomWallHoleDto hole = h.House.WallList.SelectMany(w => w.WallHoleList).Single();
                // A long press on the opening's position selects it.
                h.Send("longpress 262 384");
                Modify(h, "fnModifyDoorAndWindow2D", "delete_2DDoorAndWindow", "");
                Assert.Equal(1, hole.DeleteStatus);
                h.Send("fnUndoOrRedoOperation_Undo");
                // After undo, the wall's single opening is live again.
                Assert.Equal(0, h.House.WallList.SelectMany(w => w.WallHoleList).Single().DeleteStatus);
            }
        }

        [Fact]
        public void SkirtingWaistlineAndFloorBorders()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "602", 512, 384);
                Go3D(h, 0f, 2f, 0f);
                // Skirting, wall paper, then a waistline on the wall ahead.
                Drop(h, "3D", "901", 512, 384);
                Drop(h, "3D", "701", 512, 384);
                Drop(h, "3D", "1201", 512, 384);
                // The wall the skirting landed on is the one with a skirting ID.
                RoomWallDto wall = h.House.WallList.Single(w => w.WallMeshATiJiaoXianID != null);
                // The skirting's 100 mm is stored as 10, and the wall paper and one waistline sit
                // on the same wall.
                Assert.Equal(new object[] { "701", 10, 1 }, new object[] { wall.WallmeshATextureID, wall.WallMeshATiJiaoXianHeight, wall.YaoXianList.Count });
                // One skirting mesh is made.
                Assert.Single(GlobalObject.tijiaoxianParent.GetComponentsInChildren<MeshFilter>());

                // The long press reports the skirting's product, its height in mm and its kind.
                Assert.Contains("_HouseChickTiJiaoXianAndDingXian 901_100_tijiaoxian", h.Send("longpress 512 185"));
                h.Send("fnChangeTiJiaoXianAndDingXian 150");
                // 150 mm is stored as 15 on both the wall and the room.
                Assert.Equal(new[] { 15, 15 }, new[] { wall.WallMeshATiJiaoXianHeight, h.House.RoomList[0].tiJiaoXianHeight });
                h.Send("longpress 512 185", "fnChangeTiJiaoXianAndDingXian Delete");
                // Delete leaves an empty string as the skirting ID.
                Assert.Equal("", wall.WallMeshATiJiaoXianID);

                Assert.Contains(h.Send("longpress 512 325"), l => l.StartsWith("_YaoXianMessageToiOS "));
                h.Send("fnSetYaoXianType 200_1200_1");
                YaoXianDto waistline = wall.YaoXianList.Single();
                // fnSetYaoXianType's first two fields are the width and the distance from the
                // floor, in mm.
                Assert.Equal(new[] { 200.0, 1200.0 }, new[] { waistline.Width, waistline.MarginFloor });

                // A floor border: dropped on the floor, then laid round the room or drawn by hand.
                Assert.Contains("_CreateBoDaXianMessageToiOS ", Drop(h, "3D", "1101", 512, 600));
                // Laid round the room from the two values.
                h.Send("AutoCreateBoDaXian 100_100");
                List<BoDaXianDto> borders = h.House.RoomList[0].BoDaXianList;
                // The automatic border has type 1 and width 100, and runs along all four walls.
                Assert.Equal(new[] { 1, 100, 4 }, new[] { borders.Single().MyType, (int)borders[0].Width, borders[0].BoDaXianWalls.Count });
                // Its objects are five children of boDaXianParent.
                Assert.Equal(5, GlobalObject.boDaXianParent.transform.childCount);

                h.Send("CreateBoDaXianByStr Hand", "tap 420 300");
                // The second tap ends the first stroke, and the host is told a length.
                Assert.Equal(new[] { "_HandBoDaXianComplete 0", "_BoDaXianMessageToiOS 2395.8333" }, h.Send("tap 604 300"));
                // The stroke continues after fnSetBoDaXianType, and the fourth tap near the start
                // closes it.
                h.Send("fnSetBoDaXianType 2000", "tap 604 460", "tap 420 460");
                Assert.Contains("_HandBoDaXianComplete 1", h.Send("tap 431 311"));
                // The hand-drawn border has four points and type 0.
                Assert.Equal(new[] { 4, 0 }, new[] { borders[1].BoDaXianPoints.Count, borders[1].MyType });
                // It adds five more children.
                Assert.Equal(10, GlobalObject.boDaXianParent.transform.childCount);

                // Cancelling a hand border partway adds no border and no objects.
                h.Send("CreateBoDaXianByStr Hand", "tap 420 300", "tap 604 300", "CSencesController.fnCancelHandBoDaXian");
                Assert.Equal(2, borders.Count);
                Assert.Equal(10, GlobalObject.boDaXianParent.transform.childCount);
            }
        }

        // A floor border's corner pieces go to the cloud render with their turn.
        [Fact]
        public void FloorBorderCorners_GoToTheCloudRenderTurned()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                // AroundCornerURL is what gives the border corner pieces.
                h.Sql("UPDATE Products SET AroundCornerURL = @p0 WHERE ID = 1101", served.Url + "tex.png");
                Drop(h, "2D", "602", 512, 384);
                Go3D(h, 0f, 2f, 0f);
                Drop(h, "3D", "1101", 512, 600);
                h.Send("AutoCreateBoDaXian 100_100");

                // The border's corner pieces are read from the cloud-render JSON.
                JsonData corners = JsonMapper.ToObject(Harness.Arg(h.Send("fnGetCloudRenderJSON"), "_CreateCloudRenderResultEnd"))["BoDaXians"][0]["ZhuanJiaos"];
                // One corner per wall, turned a quarter more each time. Sorting removes their
                // order.
                Assert.Equal(new[] { 0.0, 90.0, 180.0, 270.0 }, Enumerable.Range(0, corners.Count).Select(i => System.Math.Round((double)corners[i]["Angle"], 3)).OrderBy(a => a));
            }
        }

        [Fact]
        public void ColourSwatchesIn3D_AndAWaistlineOnABareWall()
        {
            using (Served served = new Served())
            using (Harness h = Room(served))
            {
                Drop(h, "2D", "602", 512, 384);
                Go3D(h, 0f, 2f, 0f);
                // A waistline on a wall without paper: its zone is laid with the wall's blank tile
                // size, then the wall is cut down to the waistline (1 m).
                Drop(h, "3D", "1201", 512, 384);
                // The waistline lands on the wall ahead.
                RoomWallDto ahead = h.House.WallList.Single(w => w.YaoXianList.Count > 0);
                YaoXianDto waistline = ahead.YaoXianList.Single();
                // The top of the wall mesh is at 1 m.
                Assert.Equal(1f, WallMesh(ahead).bounds.max.y, 3);

                // A colour swatch is dropped with its "r_g_b" after the position: on that zone, on the
                // wall behind, as a waistline there, and on the ceiling.
                Color colour = new Color(0.2f, 0.4f, 0.6f);
                // Dropped on the waistline's zone.
                Assert.Contains("_DragProDontAddLocal false", Swatch(h, "qiang", 512, 384));
                Assert.Equal("0.2_0.4_0.6", waistline.WallTex.TexColor);
                // The zone's object is named by its texture GUID and takes the colour.
                Assert.Equal(colour, GameObject.Find(waistline.WallTex.GUID).GetComponent<Renderer>().material.color);
                // Turning to yaw 180 faces the back wall.
                Look(0f, 2f, 180f);
                Swatch(h, "qiang", 512, 384);
                RoomWallDto back = h.House.WallList.Single(w => w.WallmeshAcolor == "0.2_0.4_0.6");
                // A swatch sets isTextureA to 2 and product "0", and stores the colour both on the
                // wall and on its texture.
                Assert.Equal(new object[] { 2, "0", "0.2_0.4_0.6" }, new object[] { back.isTextureA, back.WallMeshATex.ProductID, back.WallMeshATex.TexColor });
                // The wall's WallMesh_A renderer takes the colour.
                Assert.Equal(colour, ShareMethods.getWallObjectByGUID(back.gUID).transform.Find("WallMesh_A").GetComponent<Renderer>().material.color);
                Swatch(h, "yaoxian", 512, 384);
                // A swatch waistline also uses product "0".
                Assert.Equal("0", back.YaoXianList.Single().YaoXianTex.ProductID);

                Look(-30f, 1f, 0f);
                Swatch(h, "ding", 512, 168);
                RoomDto room = h.House.RoomList.Single();
                // The ceiling is stored the same way: product "0", with the colour on the room and
                // on its texture.
                Assert.Equal(new[] { "0", "0.2_0.4_0.6", "0.2_0.4_0.6" }, new[] { room.ceilingTextureID, room.ceilingTextureColor, room.CeilingTex.TexColor });
                Assert.Equal(colour, GameObject.Find(room.gUID + "_3DCeil").GetComponent<Renderer>().material.color);
            }
        }

        /// <summary>
        /// A harness with the catalogue of these tests, started, with a 500 by 500 room drawn; its
        /// files served: the plan image, the textures, and an encrypted model bundle.
        /// </summary>
        static Harness Room(Served served)
        {
            Harness h = new Harness();
            string url = served.Url;
            // One 4 by 4 PNG serves as the plan image, the texture and the small texture.
            byte[] png = new Texture2D(4, 4, TextureFormat.RGBA32, false).EncodeToPNG();
            served.Files["plan.png"] = png;
            served.Files["tex.png"] = png;
            served.Files["small.png"] = png;
            // The model bundle is served encrypted, as the start expects to download it.
            served.Files["model.u3d"] = Served.Encrypt(Encoding.UTF8.GetBytes("model"));
            // Categories with the sort of their products.
            int[][] categories = { new[] { 10, 9999 }, new[] { 11, 2335 }, new[] { 12, 6020 }, new[] { 13, 7375 }, new[] { 14, 2380 }, new[] { 15, 2340 },
                new[] { 17, 7339 }, new[] { 19, 10000 }, new[] { 20, 11000 }, new[] { 21, 2330 }, new[] { 22, 10010 }, new[] { 23, 2375 } };
            foreach (int[] c in categories)
            {
                // Every category is top level (parent 0) with its proSort.
                h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID, proSort) VALUES (@p0, @p1, 0, @p2)", c[0], "c" + c[0], c[1]);
            }
            // Products with a model (ID times 10, its size) and the model's texture set; materials with their texture.
            object[][] models = { new object[] { 201, 10, 2000, 900, 800 }, new object[] { 202, 10, 1200, 600, 450 }, new object[] { 301, 11, 900, 240, 2100 },
                new object[] { 401, 12, 1500, 240, 1500 }, new object[] { 501, 13, 1000, 240, 2100 }, new object[] { 901, 17, 1000, 10, 100 } };
            foreach (object[] m in models)
            {
                int id = (int)m[0];
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D) VALUES (@p0, @p1, @p2, 1)", id, "p" + id, m[1]);
                // The model gets ID ×10, both files, and the same size in both column sets.
                h.Sql("INSERT INTO ProductModels (ID, ProductID, U3DFileUrl, PlanformUrl, Length, Weight, Height, ProductLength, ProductWeight, ProductHeight) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p4, @p5, @p6)", id * 10, id, url + "model.u3d", url + "plan.png", m[2], m[3], m[4]);
                // The texture gets ID ×100 under that model.
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID, ImageU3DUrl, smallImageU3DUrl) VALUES (@p0, @p1, @p2, @p3)", id * 100, id * 10, url + "tex.png", url + "small.png");
            }
            object[][] materials = { new object[] { 601, 14, 800 }, new object[] { 40001, 14, 800 }, new object[] { 602, 21, 900 }, new object[] { 701, 15, 600 },
                new object[] { 1101, 19, 100 }, new object[] { 1201, 20, 100 }, new object[] { 1301, 22, 300 }, new object[] { 1401, 23, 300 } };
            foreach (object[] m in materials)
            {
                int id = (int)m[0];
                // Materials carry their texture URL, with width and height both set to the third
                // value.
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D, FloorTexturedownloadURL, FloorTextureWidth, FloorTextureHeight) " +
                    "VALUES (@p0, @p1, @p2, 1, @p3, @p4, @p4)", id, "p" + id, m[1], url + "tex.png", m[2]);
                // Each material gets a model row of its size, 10 high, with no files.
                h.Sql("INSERT INTO ProductModels (ID, ProductID, Length, Weight, Height) VALUES (@p0, @p1, @p2, @p2, 10)", id * 10, id, m[2]);
            }
            // The catalogue is filled first; then the start runs, is given the catalogue with
            // fnSetDataBase, and draws the template room.
            h.Start();
            h.Send("fnSetDataBase " + h.Catalogue, "fnCreateOneRoomByType 1_0");
            return h;
        }

        /// <summary>
        /// Drags a product from the native app's list into the 2D plan or the 3D view.
        /// </summary>
        static List<string> Drop(Harness h, string view, string id, int x, int y)
        {
            // The 2D move carries the ID and the position, while the 3D move carries only the
            // position. The end message repeats both.
            return h.Send("fnDragProduce" + view + "Start " + id,
                view == "2D" ? "fnMoveingProduce2D " + id + "_" + x + "_" + y : "fnMoveingProduce3D " + x + "_" + y,
                "fnDragProduce" + view + "End " + id + "_" + x + "_" + y);
        }

        /// <summary>
        /// The x and y of an "x_y" plan position, to a thousandth: a position that went through the
        /// UI Root's scale comes back with float noise.
        /// </summary>
        static double[] XY(string coordinate)
        {
            // The invariant culture reads the dot as the decimal sign. Only x and y are taken.
            return coordinate.Split('_').Take(2).Select(c => System.Math.Round(double.Parse(c, System.Globalization.CultureInfo.InvariantCulture), 3)).ToArray();
        }

        /// <summary>
        /// Drags a colour swatch ("qiang" wall, "ding" ceiling, "yaoxian" waistline) into the 3D view.
        /// </summary>
        static List<string> Swatch(Harness h, string kind, int x, int y)
        {
            // The colour 0.2_0.4_0.6 follows the position on the end message.
            return h.Send("fnDragProduce3DStart " + kind, "fnMoveingProduce3D " + x + "_" + y, "fnDragProduce3DEnd " + kind + "_" + x + "_" + y + "_0.2_0.4_0.6");
        }

        static List<string> Modify(Harness h, string message, string methodType, string parameters)
        {
            // Wraps the fields in the methodType/paramsAry JSON that the 2D and 3D modify messages
            // take.
            return h.Send(message + " {\"methodType\":\"" + methodType + "\",\"paramsAry\":{" + parameters + "}}");
        }

        /// <summary>
        /// Goes to 3D and turns the orbit camera about its target (1.4 above the room's middle).
        /// </summary>
        static void Go3D(Harness h, float pitch, float distance, float yaw)
        {
            // The view switches before the camera is set.
            h.Send("fnGo3D");
            Look(pitch, distance, yaw);
        }

        /// <summary>
        /// Turns the orbit camera about its target as a user would.
        /// </summary>
        static void Look(float pitch, float distance, float yaw)
        {
            TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
            // Sets the orbit's ideal pitch, distance and yaw, then runs a frame so the camera
            // moves before the next message.
            orbit.idealPitch = pitch;
            orbit.idealDistance = distance;
            orbit.idealYaw = yaw;
            Player.Frame();
        }

        static Mesh WallMesh(RoomWallDto wall)
        {
            // The wall's WallMesh_A mesh, found under the object named by the wall's GUID.
            return ShareMethods.getWallObjectByGUID(wall.gUID).transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh;
        }
    }
}
