/*
 * Tests the reports the app prints to its host: the floor-plan picture, the price and purchase
 * lists, downloads and their cache, the operation log, and what a touch selects. Each test runs in
 * the same order: it starts a Harness, fills the catalogue tables with SQL and registers the files
 * that Served hands out, then loads the house built by LoadHouse. After that it sends host
 * commands and reads the printed lines through Arg and Args. Catalogue has to run before the house
 * loads, because loading fetches the plan images and models that the catalogue rows point to.
 * Touch turns an object's or a point's world position into a screen-space gesture line, so
 * selections go through the same input path as real touches.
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
    /// The floor-plan picture, the price and purchase lists, the downloads, the operation log and
    /// the selection reports, run through the start on a house of a living room: a wall paint on two
    /// walls, an oak floor, a door and an opening in the front wall, a window, two sofas in the room
    /// and a tea table against the front wall, each product with a plan image and an encrypted model
    /// served from 127.0.0.1.
    /// </summary>
    public class ReportsTests
    {
        // The products: ID, name, category, sale price ID, catalogue price, can sell.
        static readonly object[][] products =
        {
            new object[] { 201, "白色乳胶漆", 1, 621, 50.0, 1 },
            new object[] { 301, "实木门", 30, 631, 1500.0, 1 },
            new object[] { 302, "铝合金窗", 31, 632, 800.0, 0 },
            new object[] { 303, "垭口", 32, 633, 500.0, 1 },
            new object[] { 401, "橡木地板", 40, 641, 200.0, 1 },
            new object[] { 501, "三人沙发", 20, 601, 1200.0, 1 },
            new object[] { 502, "茶几", 20, 602, 350.0, 1 },
        };

        /// <summary>
        /// The catalogue rows, and the files they name served: a plan image and an encrypted model
        /// (16 bytes) for the door, window and furniture, a texture for the paint and the floor.
        /// </summary>
        static void Catalogue(Harness h, Served served)
        {
            // Categories are inserted only for the door, window, opening, floor and furniture; the
            // paint's category 1 gets no row here.
            h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID, proSort) VALUES (20, '沙发', 0, NULL), (30, '门', 0, 2335), (31, '窗', 0, 6020), (32, '垭口', 0, 7375), (40, '地板', 0, 2380)");
            foreach (object[] p in products)
            {
                // The parameters bind in order: @p0 ID, @p1 name, @p2 category, @p3 default price
                // ID, @p4 catalogue price, @p5 can-sell, @p6 area and @p7 small image URL. Only
                // the paint 201 gets an area (10.0). That area is the package coverage behind the
                // price test's count: 22.42 m² / 10 = 2.242, which becomes 3 packages.
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D, CanSell, DefaultPriceID, DefaultFinallyPrice, AreaSizeSquareMeters, SmallImageURL) VALUES (@p0, @p1, @p2, 1, @p5, @p3, @p4, @p6, @p7)",
                    p[0], p[1], p[2], p[3], p[4], p[5], (int)p[0] == 201 ? 10.0 : 0.0, served.Url + "s" + p[0] + ".png");
                string id = p[0].ToString();
                // The paint and the floor are textures, not models, so continue skips the model
                // row and the plan image for them. The 800 × 800 texture size reappears in the 3D
                // wall report "800_800_1_".
                if ((int)p[0] == 201 || (int)p[0] == 401)
                {
                    h.Sql("UPDATE Products SET FloorTexturedownloadURL = @p0, FloorTextureWidth = 800, FloorTextureHeight = 800 WHERE ID = @p1", served.Url + "t" + id + ".png", p[0]);
                    served.Files["t" + id + ".png"] = Png();
                    continue;
                }
                // The model ID is the product ID with "1" appended (501 gives "5011"), which
                // matches the ModelID that Product puts in the house. The declared size of 16 is
                // what the downloaded encrypted model is measured against; the retry test changes
                // it to 99 for the window.
                h.Sql("INSERT INTO ProductModels (ID, ProductID, U3DFileUrl, U3DFileResourceSize, PlanformUrl, Length, Weight, Height) VALUES (@p0, @p1, @p2, 16, @p3, 900, 100, 2100)",
                    id + "1", p[0], served.Url + "m" + id + ".unity3d", served.Url + "p" + id + ".png");
                served.Files["p" + id + ".png"] = Png();
                served.Files["m" + id + ".unity3d"] = Served.Encrypt(Encoding.UTF8.GetBytes("model " + id));
            }
            // Only the sofa's price ID 601 and the tea table's 602 have sale prices (999 and 299).
            // The other products' price IDs have no row, so the lists fall back on their catalogue
            // price, such as 1500 for the door.
            h.Sql("INSERT INTO ProductPrices (ID, ProductID, Price) VALUES (601, 501, 999), (602, 502, 299)");
            // These two option titles belong to the sofa's price ID and come back as its
            // priceOption in the purchase list.
            h.Sql("INSERT INTO ProductPriceOptionDetails (ID, ProductID, PriceID, Title) VALUES (1, 501, 601, '灰色'), (2, 501, 601, '布艺')");
        }

        /// <summary>
        /// Any valid PNG will do for the served images; 64 × 32 RGB is enough for the app to decode
        /// them as a texture.
        /// </summary>
        static byte[] Png()
        {
            return new Texture2D(64, 32, TextureFormat.RGB24, false).EncodeToPNG();
        }

        /// <summary>
        /// The living room: the template room saved by the client, given its finishes, openings and
        /// products, and loaded from the host (by a customer when isFromC is 1). change alters the
        /// house before it is loaded; printed gets what the load printed.
        /// </summary>
        static HouseLayoutSolutionDto LoadHouse(Harness h, Action<HouseLayoutSolutionDto> change = null, List<string> printed = null, int isFromC = 0)
        {
            // Points the app at the harness catalogue and lets it build its template room, which
            // the tests treat as 5 m by 5 m, 2.8 m high.
            h.Send("fnSetDataBase " + h.Catalogue, "fnCreateOneRoomByType 1_0");
            // The house comes back as the argument of the printed _HouseSaveToDataBase line, so
            // the tests edit the same DTO the app would save.
            HouseLayoutSolutionDto house = JsonMapper.ToObject<HouseLayoutSolutionDto>(Arg(h.Send("fnModifySaveDataBase"), "_HouseSaveToDataBase"));
            house.name = "我的家";
            RoomDto room = house.RoomList[0];
            room.name = "客厅";
            room.floorTextureID = "401";
            // Both faces of the first two walls get the paint, which is why 201 shows up four
            // times in the rendering article list.
            for (int i = 0; i < 2; i++)
            {
                house.WallList[i].WallmeshATextureID = "201";
                house.WallList[i].WallmeshBTextureID = "201";
            }
            // Sizes are length_thickness_height in millimetres. The door sits 100 from the start
            // of wall 0 and the opening sits at 400 on the same wall; the opening's product also
            // goes in doorProductID.
            house.WallList[0].WallDoorList.Add(new RoomWallDoorDto { gUID = Guid.NewGuid().ToString(), wallGUID = house.WallList[0].gUID, distanceFromStart = 100, originalSize = "900_100_2100", realSize = "900_100_2100", FlipStatus = "0_0", doorProductID = "301" });
            house.WallList[0].WallHoleList.Add(new RoomWallHoleDto { gUID = Guid.NewGuid().ToString(), wallGUID = house.WallList[0].gUID, distanceFromStart = 400, originalSize = "900_100_2100", realSize = "900_100_2100", FlipStatus = "0_0", doorProductID = "303" });
            // The window goes on wall 1. Its marginFloor of 90 is reported back as a margin of 900
            // when the window is picked.
            house.WallList[1].WallWindowList.Add(new RoomWallWindowDto { gUID = Guid.NewGuid().ToString(), wallGUID = house.WallList[1].gUID, distanceFromStart = 100, originalSize = "1200_100_1500", realSize = "1200_100_1500", FlipStatus = "0_0", marginFloor = 90, doorProductID = "302" });
            // The two sofas are stored at price 1000, but the lists charge them at the 999 sale
            // price. The download test finds the first one at 3D position (-1, 0, -1).
            Product(house, "501", "601", 1000, "-100_-100");
            Product(house, "501", "601", 1000, "100_100");
            // The tea table's centre is in the room (3D loads only the room's products); its front
            // sticks out through the front wall, where the 3D camera before the room can tap it.
            Product(house, "502", "602", 300, "0_-220");
            // change runs after every default is placed, so a test can edit entries by index: 0
            // and 1 are the sofas, and 2 is the tea table.
            if (change != null)
            {
                change(house);
            }
            // IsFromC marks the load as a customer's, and the app then sets CurUsePort to 1.
            // RoomGUID names the room to load.
            PlayU3DData play = new PlayU3DData { houseLayoutSolutionData = JsonMapper.ToJson(house), houseLayoutSolutionID = 7, ProviderVersion = 2, IsFromC = isFromC, RoomGUID = room.gUID };
            List<string> loaded = h.Send("fnLoadProgectList " + JsonMapper.ToJson(play));
            if (printed != null)
            {
                printed.AddRange(loaded);
            }
            // The local DTO is returned, not h.House, so later edits to it don't reach the app.
            // The tests use it only for its GUIDs and product IDs.
            return house;
        }

        /// <summary>
        /// Every product added here is treated as category 20 with a 2000_800_900 size. Its GUID is
        /// also added to the room's GUID list; otherwise the room would not own it.
        /// </summary>
        static void Product(HouseLayoutSolutionDto house, string productID, string priceID, double price, string coordinate)
        {
            RoomProductDto product = new RoomProductDto { gUID = Guid.NewGuid().ToString(), RoomDtoGuid = house.RoomList[0].gUID, productID = productID, categoryID = 20, productPriceID = priceID, price = price, originalSize = "2000_800_900", realSize = "2000_800_900", coordinate = coordinate, FlipStatus = "0_0", ModelID = productID + "1", MakeupID = "0" };
            house.RoomProductDtoList.Add(product);
            house.RoomList[0].RoomProductDtoGUIDList.Add(product.gUID);
        }

        /// <summary>
        /// Returns, in printed order, the text after "name " on each matching line;
        /// "_returnDownloadNum2D 6_0" gives "6_0". The trailing space means a longer name that
        /// starts with the same text is never matched.
        /// </summary>
        static List<string> Args(List<string> printed, string name)
        {
            return printed.Where(line => line.StartsWith(name + " ")).Select(line => line.Substring(name.Length + 1)).ToList();
        }

        /// <summary>
        /// A touch line at the screen point of the named object's collider centre, moved by dx pixels.
        /// </summary>
        static string Touch(string gesture, string name, bool in3D, float dx = 0f)
        {
            // The point is the centre of the first collider under the object named name, so the
            // object must exist and carry a collider.
            return Touch(gesture, GameObject.Find(name).GetComponentInChildren<Collider>().bounds.center, in3D, dx);
        }

        static string Touch(string gesture, Vector3 world, bool in3D, float dx = 0f)
        {
            // dx shifts the screen point along x only, in pixels. The 3D or 2D camera is chosen to
            // match the view the gesture is sent to.
            Vector3 screen = (in3D ? GlobalObject.camera3D : GlobalObject.camera2D).WorldToScreenPoint(world) + new Vector3(dx, 0f, 0f);
            // The invariant culture keeps the decimal point a dot whatever the machine's locale,
            // so the harness can parse the coordinates.
            return gesture + " " + screen.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + screen.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---- 39. The floor-plan picture

        [Fact]
        public void FloorPlanPicture_SavesTheCameraPictureAsTheMainImage_ThenTakesTheHostsUrl()
        {
            using (Harness h = new Harness())
            {
                h.Start();
                h.Send("fnSetDataBase " + h.Catalogue, "fnCreateOneRoomByType 1_0");

                // The picture is taken straight after the template room is built, with no house
                // loaded from the host.
                string path = Arg(h.Send("fnTakePhotosHouseType"), "_CreateSmallByLocalPath");

                // The picture is saved under FangAnBrowse/0 in the data folder, and its file name
                // (without extension) becomes MainImageName.
                Assert.StartsWith(Path.Combine(h.DataFolder, "FangAnBrowse", "0") + "/", path);
                Texture2D picture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                Assert.True(picture.LoadImage(File.ReadAllBytes(path)));
                // The captured picture is 1024 × 768.
                Assert.Equal(1024, picture.width);
                Assert.Equal(768, picture.height);
                Assert.Equal("file://" + path, h.House.DetailedList.MainImage);
                Assert.Equal(Path.GetFileNameWithoutExtension(path), h.House.DetailedList.MainImageName);

                h.Send("fnUpdaHouseTypeUrl http://127.0.0.1/houses/7/plan.png");
                Assert.Equal("http://127.0.0.1/houses/7/plan.png", h.House.DetailedList.MainImage);
            }
        }

        /// <summary>
        /// The house arrives without a DetailedList, and the picture is taken while the 3D view is
        /// showing. Afterwards the 3D camera, the disabled 2D camera and the little map must be as
        /// they were.
        /// </summary>
        [Fact]
        public void FloorPlanPicture_MakesTheDetailedListTheHouseLacks_AndIn3DGivesTheCamerasBack()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // DetailedList is cleared before the load, so the photo command has to create it.
                LoadHouse(h, house => house.DetailedList = null);
                Assert.Null(h.House.DetailedList);
                h.Send("fnGo3D");

                string path = Arg(h.Send("fnTakePhotosHouseType"), "_CreateSmallByLocalPath");

                Assert.True(File.Exists(path));
                Assert.Equal("file://" + path, h.House.DetailedList.MainImage);
                Assert.True(GlobalObject.camera3D.gameObject.activeInHierarchy);
                Assert.False(GlobalObject.camera2D.enabled);
                Assert.True(GlobalObject.littleMapTextureObj.activeSelf);
            }
        }

        // ---- 40. The budget, purchase and price lists

        [Fact]
        public void PriceLists_ComeFromTheHouseAndTheCataloguePrices()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                HouseLayoutSolutionDto house = LoadHouse(h);

                // Without an argument, the inventory report covers the one room with its single
                // room image.
                PrintData print = JsonMapper.ToObject<PrintData>(Arg(h.Send("fnRequestPrintInventoryData"), "_PrintInventoryData"));
                Assert.Equal(house.gUID, print.HouseGUID);
                Assert.Equal("我的家", print.HouseName);
                Assert.Single(print.RoomImages);
                RoomData room = Assert.Single(print.RoomList);
                Assert.Equal("客厅", room.Name);
                Dictionary<int, ProductDtos> rows = room.ProductsList.ToDictionary(p => p.productID);
                // The rows come in a fixed order: the room products, then the door and the
                // opening, then the paint, the window and the floor.
                Assert.Equal(new[] { 501, 502, 301, 303, 201, 302, 401 }, room.ProductsList.Select(p => p.productID));
                // Two sofas at the sale price of their price ID, not the 1000 stored in the house.
                Assert.Equal(2, rows[501].count);
                // Count 2 at 999 gives the amount of 2 × 999 = 1998.
                Assert.Equal(999.0, rows[501].price);
                Assert.Equal(1998.0, rows[501].amount);
                Assert.Equal(299.0, rows[502].price);
                Assert.Equal(1500.0, rows[301].price);
                Assert.Equal(500.0, rows[303].price);
                // The paint covers two 5 m walls 2.8 m high less the door, the opening and the window:
                // 22.42 m2, 3 packages of 10 m2.
                Assert.Equal(22420000.0, rows[201].area, 0);
                // The paint area is in mm² but the floor area is in m². Derivation of the paint: 2
                // walls × 5 × 2.8 = 28 m², minus 0.9 × 2.1 for the door, 0.9 × 2.1 for the opening
                // and 1.2 × 1.5 for the window, gives 28 − 5.58 = 22.42.
                Assert.Equal(3, rows[201].count);
                Assert.Equal(1, rows[201].isWucai);
                // The floor is the 5 m × 5 m room: 25.
                Assert.Equal(25.0, rows[401].area, 2);
                // The window's catalogue row has CanSell 0, so its price is hidden.
                Assert.False(rows[302].IfShowPrice);
                Assert.Equal("三人沙发", rows[501].name);

                BuyProductsData buy = JsonMapper.ToObject<BuyProductsData>(Arg(h.Send("fnGetBuyProductsData"), "_BuyProductsData"));
                // The purchase list follows the price list's order but leaves out the window,
                // which can't be sold.
                Assert.Equal(new[] { "501", "502", "301", "303", "201", "401" }, buy.onlineList.Select(p => p.productID));
                Assert.Empty(buy.lineList);
                BuyProduct sofa = buy.onlineList[0];
                Assert.Equal(new[] { "灰色", "布艺" }, sofa.priceOption);
                // The image is the product's SmallImageURL from its catalogue row.
                Assert.Equal(served.Url + "s501.png", sofa.imageurl);
                Assert.Equal(2, sofa.count);

                // Each face of a painted wall lists 201 once, followed by that wall's openings.
                // Wall 0 gives 201, 201, 301, 303 and wall 1 gives 201, 201, 302. The floor and
                // the room products come first.
                string article = "{\"AllFurnitureGUIDList\":[\"401\",\"501\",\"501\",\"502\",\"201\",\"201\",\"301\",\"303\",\"201\",\"201\",\"302\"]}";
                Assert.Equal(article, Arg(h.Send("fnRenderingMoneyArticle 0"), "_RenderingAllArticle"));
                Assert.Equal(article, Arg(h.Send("fnRenderingMoneyArticleTotalPrice 0"), "_RenderingAllArticleTotalPrice"));
                // "1" is what the host receives for a current room that exists.
                Assert.Equal("1", Arg(h.Send("fnOpenRenderingInform 0"), "_InformCurrentHaveSomeRoom"));
            }
        }

        /// <summary>
        /// Index 2 is the tea table. 901 is appended at index 3 and then deleted; 902 is unknown to
        /// the catalogue and is left in place.
        /// </summary>
        [Fact]
        public void PriceLists_SkipDeletedRows_KeepTheHousePriceWithoutASalePrice_AndHideUnknownProducts()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                LoadHouse(h, house =>
                {
                    // Price ID 699 has no sale price row, so the tea table keeps the 300 stored in
                    // the house.
                    house.RoomProductDtoList[2].productPriceID = "699";
                    // A deleted window drops out of the list and no longer reduces the paint area:
                    // 22.42 + 1.8 = 24.22 m².
                    house.WallList[1].WallWindowList[0].DeleteStatus = 1;
                    Product(house, "901", "0", 10, "0_0");
                    house.RoomProductDtoList[3].DeleteStatus = 1;
                    Product(house, "902", "0", 20, "50_0");
                });

                RoomData room = JsonMapper.ToObject<PrintData>(Arg(h.Send("fnRequestPrintInventoryData True"), "_PrintInventoryData")).RoomList[0];
                Dictionary<int, ProductDtos> rows = room.ProductsList.ToDictionary(p => p.productID);
                Assert.False(rows.ContainsKey(302));
                Assert.False(rows.ContainsKey(901));
                Assert.Equal(300.0, rows[502].price);
                Assert.False(rows[902].IfShowPrice);
                // Without the window the paint covers 24.22 m2.
                Assert.Equal(24220000.0, rows[201].area, 0);

                // An unknown product is still listed for the price, with the price hidden, but is
                // left out of what can be bought. The tea table keeps its 699 price ID even with
                // no price row.
                BuyProductsData buy = JsonMapper.ToObject<BuyProductsData>(Arg(h.Send("fnGetBuyProductsData"), "_BuyProductsData"));
                Assert.DoesNotContain("902", buy.onlineList.Select(p => p.productID));
                Assert.Equal("699", buy.onlineList.Single(p => p.productID == "502").priceID);
            }
        }

        // ---- 41. The downloads

        [Fact]
        public void Downloads_FetchEachFileOnce_CacheItUnderTheDataFolder_AndCountToTheHost()
        {
            using (Served served = new Served())
            {
                HouseLayoutSolutionDto house;
                // The copy lives outside the harness's data folder so the cache survives into the
                // second session.
                string copy = Path.Combine(Path.GetTempPath(), "Dest.Tests", Guid.NewGuid().ToString("N"));
                using (Harness h = new Harness())
                {
                    h.Start();
                    Catalogue(h, served);
                    List<string> loaded = new List<string>();
                    // The load's own printed lines are kept, because the 2D download counts are
                    // printed there and not by fnGo3D.
                    house = LoadHouse(h, null, loaded);
                    List<string> printed = h.Send("fnGo3D");

                    // A door, an opening, a window and three products: each counted to the host once drawn.
                    Assert.Equal(new[] { "6_0", "6_1", "6_2", "6_3", "6_4", "6_5", "6_6" }, Args(loaded, "_returnDownloadNum2D"));
                    // Only the first four 3D counts are checked.
                    Assert.Equal(new[] { "6_0", "6_1", "6_2", "6_3" }, Args(printed, "_returnDownloadNum3D").Take(4));
                    Assert.Contains("_finishLoad3D ", printed);
                    // Across the 2D load and the 3D build, each served file is requested exactly
                    // once, so nothing already cached is fetched again.
                    foreach (string file in served.Files.Keys)
                    {
                        Assert.Equal(1, served.Requests(file));
                    }
                    string cache = Path.Combine(h.DataFolder, "Furnitures");
                    // Cached files go under Furnitures/<product ID>/, keeping the served file
                    // name, and the cached copy matches the served bytes exactly.
                    Assert.Equal(served.Files["p501.png"], File.ReadAllBytes(Path.Combine(cache, "501", "p501.png")));
                    Assert.Equal(served.Files["m501.unity3d"], File.ReadAllBytes(Path.Combine(cache, "501", "m501.unity3d")));
                    // Loaded assets are also kept in memory, keyed by their full URL.
                    Assert.IsType<Texture2D>(ShareMethods.shareMethods.textureAssetDic[served.Url + "p501.png"]);
                    Assert.IsType<GameObject>(ShareMethods.shareMethods.loaderObjectDic[served.Url + "m501.unity3d"]);
                    GameObject sofa = h.Find(house.RoomProductDtoList[0].gUID + "_3D");
                    Assert.Equal(new Vector3(-1f, 0f, -1f), sofa.transform.position);
                    Assert.NotNull(sofa.GetComponentInChildren<FurnitureInfo3D>());
                    Assert.NotNull(h.Find(house.WallList[0].WallDoorList[0].gUID + "_3D"));
                    CopyFolder(cache, copy);
                }
                // A new session reads the cache; only the model cut short there is fetched again.
                using (Harness h = new Harness())
                {
                    h.Start();
                    Catalogue(h, served);
                    CopyFolder(copy, Path.Combine(h.DataFolder, "Furnitures"));
                    Directory.Delete(copy, true);
                    // A 5-byte model no longer matches its declared size of 16, which is what
                    // makes the app fetch it again.
                    File.WriteAllBytes(Path.Combine(h.DataFolder, "Furnitures", "502", "m502.unity3d"), new byte[5]);
                    int before = served.AllRequests;
                    house = LoadHouse(h);
                    h.Send("fnGo3D");

                    // Only one extra request is made in total, so every other file came from the
                    // copied cache.
                    Assert.Equal(before + 1, served.AllRequests);
                    Assert.Equal(2, served.Requests("m502.unity3d"));
                    // The refetched model replaces the short file with the full 16 bytes.
                    Assert.Equal(16, new FileInfo(Path.Combine(h.DataFolder, "Furnitures", "502", "m502.unity3d")).Length);
                    Assert.NotNull(h.Find(house.RoomProductDtoList[2].gUID + "_3D"));
                }
            }
        }

        /// <summary>
        /// Copies every file below from to the same relative path under to, creating folders and
        /// overwriting files that already exist. Empty folders are not copied.
        /// </summary>
        static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>
        /// The same house is used for three cases: the tea table's plan image fails twice, the
        /// window's model can never match its declared size, and the sofa has a make-up with large
        /// and small textures plus a material bundle.
        /// </summary>
        [Fact]
        public void Downloads_RetryAFailedFile_GiveUpOnOneOfTheWrongSize_AndKeepTheTextureOfTheQualityChosen()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // The first two requests for the plan image fail; the third succeeds and is
                // cached, as the count of 3 shows.
                served.FailFirst["p502.png"] = 2;
                // The served model is 16 bytes, so with a declared size of 99 every attempt fails.
                // The test expects 4 requests, then the app gives up and the load still finishes.
                h.Sql("UPDATE ProductModels SET U3DFileResourceSize = 99 WHERE ProductID = 302");
                // The sofa's make-up, large and small: the host asks for low quality.
                h.Sql("INSERT INTO ProductModelTextures (ID, ModelID, ImageU3DUrl, smallImageU3DUrl) VALUES (50111, 5011, @p0, @p1)", served.Url + "k501.png", served.Url + "k501s.png");
                // The texture row's ModelID 5011 is the sofa's model ID built by Catalogue.
                served.Files["k501.png"] = Png();
                served.Files["k501s.png"] = Png();
                // Its box "...01" takes a material downloaded as a bundle.
                h.Sql("INSERT INTO ProductModelSubGroups (ID, TextureID, Code, ShaderUrl, ShaderFileResourceSize) VALUES (1, 50111, '01', @p0, 16)", served.Url + "g501.unity3d");
                // The subgroup's declared size of 16 matches the encrypted bundle; code '01'
                // selects the renderer whose name ends in "01".
                served.Files["g501.unity3d"] = Served.Encrypt(Encoding.UTF8.GetBytes("Material"));
                // With low quality set, only the small texture k501s is kept in memory, although
                // the large one is still written to the cache folder.
                h.Send("fnSetTextureQuality Low_U3DGet");
                HouseLayoutSolutionDto house = LoadHouse(h);
                Assert.Equal(3, served.Requests("p502.png"));
                Assert.True(File.Exists(Path.Combine(h.DataFolder, "Furnitures", "502", "p502.png")));

                List<string> printed = h.Send("fnGo3D");

                Assert.Equal(4, served.Requests("m302.unity3d"));
                Assert.False(File.Exists(Path.Combine(h.DataFolder, "Furnitures", "302", "m302.unity3d")));
                Assert.False(ShareMethods.shareMethods.loaderObjectDic.ContainsKey(served.Url + "m302.unity3d"));
                Assert.Null(h.Find(house.WallList[1].WallWindowList[0].gUID + "_3D"));
                Assert.NotNull(h.Find(house.WallList[0].WallDoorList[0].gUID + "_3D"));
                Assert.Contains("_finishLoad3D ", printed);
                Assert.True(File.Exists(Path.Combine(h.DataFolder, "Furnitures", "501", "k501.png")));
                Assert.True(ShareMethods.shareMethods.textureAssetDic.ContainsKey(served.Url + "k501s.png"));
                Assert.False(ShareMethods.shareMethods.textureAssetDic.ContainsKey(served.Url + "k501.png"));
                // The material is cached on disk and in memory, and the box wears it with the make-up's texture.
                string material = Path.Combine(h.DataFolder, "Shader", "g501.unity3d");
                // The material bundle is cached under Shader, not under a product folder, and is
                // fetched once.
                Assert.Equal(served.Files["g501.unity3d"], File.ReadAllBytes(material));
                Assert.Equal(1, served.Requests("g501.unity3d"));
                Renderer box = h.Find(house.RoomProductDtoList[0].gUID + "_3D").GetComponentsInChildren<Renderer>().First(r => r.name.EndsWith("01"));
                // Unity names a renderer's instanced material after its source with " (Instance)"
                // appended, so the box is checked to use the loaded material.
                Assert.Equal(ShareMethods.loadedMaterial["file://" + material].name + " (Instance)", box.material.name);
                Assert.Same(ShareMethods.shareMethods.textureAssetDic[served.Url + "k501s.png"], box.material.mainTexture);
            }
        }

        // ---- 43. The operation log

        [Fact]
        public void Log_IsWrittenUnderApp_WithTheMemoryTheHostGave_AndTheHouseSnapshot()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // The log is switched on before the load. The later memory values "null" and
                // "lots" are not numbers, and 512.5 must still be what the log shows.
                h.Send("fnSaveLogSet true", "fnGetMemoryFromIOS 512.5", "fnGetMemoryFromIOS null", "fnGetMemoryFromIOS lots");
                HouseLayoutSolutionDto house = LoadHouse(h);

                // Waits before reading so the memory request is printed and both log files have
                // been written.
                List<string> printed = h.Send("wait 6");

                Assert.Contains("_GetMemoryFromPad ", printed);
                string log = File.ReadAllText(Path.Combine(h.DataFolder, "APP", "U3DOperationLog.txt"));
                Assert.Contains("createProductGobjIn2D end", log);
                Assert.Contains("---------------Cur Memory = 512.5M", log);
                // temporary.txt holds the loaded house as JSON: the same GUID and its three room
                // products.
                HouseLayoutSolutionDto snapshot = JsonMapper.ToObject<HouseLayoutSolutionDto>(File.ReadAllText(Path.Combine(h.DataFolder, "APP", "temporary.txt")));
                Assert.Equal(house.gUID, snapshot.gUID);
                Assert.Equal(3, snapshot.RoomProductDtoList.Count);
            }
        }

        /// <summary>
        /// Only the latest setting counts: "True" after "true" leaves the log off.
        /// </summary>
        [Fact]
        public void Log_StaysOff_UnlessTheHostSendsExactlyTrue()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // The memory value is sent even though logging ends up off; it must not appear in
                // the log file.
                h.Send("fnSaveLogSet true", "fnSaveLogSet True", "fnGetMemoryFromIOS 512.5");
                LoadHouse(h);

                h.Send("wait 6");

                // The log file still exists but holds no memory line, and nothing is queued.
                Assert.Empty(ShareMethods.shareMethods.logStrList);
                Assert.DoesNotContain("Cur Memory", File.ReadAllText(Path.Combine(h.DataFolder, "APP", "U3DOperationLog.txt")));
            }
        }

        // ---- 44. The selection reported to the host

        [Fact]
        public void Selection_OfWallsFloorsProductsDoorsWindowsWaistlinesAndLights_IsReportedIn2DAnd3D()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                HouseLayoutSolutionDto house = LoadHouse(h);
                RoomProductDto sofa = house.RoomProductDtoList[0];
                string door = house.WallList[0].WallDoorList[0].gUID;
                string window = house.WallList[1].WallWindowList[0].gUID;

                // A tap on wall 1 is shifted 3 pixels left of its collider centre. In 2D, the
                // panel-close line carries 2; in 3D it carries 3.
                List<string> printed = h.Send(Touch("tap", house.WallList[1].gUID, false, -3f));
                Assert.Equal("2", Arg(printed, "_TwoClickCloseToIOSUI"));
                ChangeType wall = JsonMapper.ToObject<ChangeType>(Arg(printed, "_WindowAndDoorChickMessage2D"));
                Assert.Equal("ClickWall", wall.methodType);
                Assert.Equal(5000f, wall.paramsAry.length);
                Assert.Equal(50f, wall.paramsAry.Thickness);
                Assert.Equal("1", wall.paramsAry.changeType);

                // The floor's object carries the room GUID with "_myFloor" appended, and a double
                // tap on it reports the room's name and height.
                ChangeType room = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("doubletap", house.RoomList[0].gUID + "_myFloor", false)), "_RoomChickMessage2D"));
                Assert.Equal("ChickRoom", room.methodType);
                Assert.Equal("客厅", room.paramsAry.RoomName);
                Assert.Equal(2800f, room.paramsAry.height);

                DoubleClickProduct product = JsonMapper.ToObject<DoubleClickProduct>(Arg(h.Send(Touch("doubletap", sofa.gUID, false)), "_HouseChickMessage2D"));
                Assert.Equal(sofa.gUID, product.RoomProduct.gUID);
                Assert.Equal("501", product.RoomProduct.productID);
                // A long press reports a product just as a double tap does.
                Assert.NotNull(Arg(h.Send(Touch("longpress", sofa.gUID, false)), "_HouseChickMessage2D"));

                // A door is reported with the method type ClickWindow; its width and height come
                // from its real size of 900_100_2100.
                ChangeType doorPicked = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("doubletap", door, false)), "_WindowAndDoorChickMessage2D"));
                Assert.Equal("ClickWindow", doorPicked.methodType);
                Assert.Equal("301", doorPicked.paramsAry.productID);
                Assert.Equal(900f, doorPicked.paramsAry.width);
                Assert.Equal(2100f, doorPicked.paramsAry.height);
                string hole = house.WallList[0].WallHoleList[0].gUID;
                Assert.Equal("303", JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("doubletap", hole, false)), "_WindowAndDoorChickMessage2D")).paramsAry.productID);
                ChangeType windowPicked = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("longpress", window, false)), "_WindowAndDoorChickMessage2D"));
                Assert.Equal("302", windowPicked.paramsAry.productID);
                // The window's marginFloor of 90 comes back here as 900.
                Assert.Equal(900f, windowPicked.paramsAry.margin);

                h.Send("fnGo3D");
                // 3D objects are named by GUID with "_3D" appended. The tea table is reachable
                // from the 3D camera because its front sticks through the front wall.
                printed = h.Send(Touch("doubletap", house.RoomProductDtoList[2].gUID + "_3D", true));
                Assert.Equal("3", Arg(printed, "_TwoClickCloseToIOSUI"));
                product = JsonMapper.ToObject<DoubleClickProduct>(Arg(printed, "_HouseChickMessage3D"));
                Assert.Equal("502", product.RoomProduct.productID);
                ChangeType door3D = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("longpress", door + "_3D", true)), "_WindowAndDoorChickMessage3D"));
                Assert.Equal("301", door3D.paramsAry.productID);
                // In 3D the opening has its own message and the method type ClickHoule, unlike in
                // 2D, where it shares the door and window message.
                ChangeType hole3D = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("doubletap", hole + "_3D", true)), "_HouseChickHoleMessage3D"));
                Assert.Equal("ClickHoule", hole3D.methodType);
                Assert.Equal("303", hole3D.paramsAry.productID);
                // The front wall above the tea table: its paint's tile size, no tile product.
                Assert.Equal("800_800_1_", Arg(h.Send(Touch("doubletap", new Vector3(-0.5f, 2f, -2.5f), true)), "_CiZhuanViewMessageToiOS"));

                // A waistline dropped on the back wall: a tap only closes the host's panel, a double tap reports it.
                h.Sql("INSERT INTO ProductCategories (ID, Name, ParentID, proSort) VALUES (50, '腰线', 0, 11000)");
                h.Sql("INSERT INTO Products (ID, Name, CategoryID, CanUseIn3D, FloorTexturedownloadURL) VALUES (601, '腰线', 50, 1, @p0)", served.Url + "t201.png");
                h.Sql("INSERT INTO ProductModels (ID, ProductID, Length, Weight, Height) VALUES (6011, 601, 100, 100, 10)");
                // The product is dragged to the screen centre (512, 384) and dropped at the same
                // point, and the test then expects exactly one waistline across all walls.
                h.Send("fnDragProduce3DStart 601", "fnMoveingProduce3D 512_384", "fnDragProduce3DEnd 601_512_384");
                string waistline = h.House.WallList.SelectMany(w => w.YaoXianList).Single().GUID;
                Assert.Equal(new[] { "_TwoClickCloseToIOSUI 3" }, h.Send(Touch("tap", waistline, true)));
                ChangeType waistlinePicked = JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("doubletap", waistline, true)), "_YaoXianMessageToiOS"));
                Assert.Equal("601", waistlinePicked.paramsAry.productID);
                // The report gives the width 100, the margin 1000, the room height 2800 and
                // isUseAllRoom 0.
                Assert.Equal(new[] { 100.0, 1000.0, 2800.0, 0.0 }, new double[] { waistlinePicked.paramsAry.width, waistlinePicked.paramsAry.margin, waistlinePicked.paramsAry.RoomHeight, waistlinePicked.paramsAry.isUseAllRoom });

                // The room's own light while lights are set: a tap picks it, a long press reports it.
                h.Send("fnOpenOrCloseAddLight Open");
                // Index 1 of addLightList is the room's own light.
                LightDto light = h.House.RoomList[0].addLightList[1];
                Assert.Equal(new[] { "_TwoClickCloseToIOSUI 3" }, h.Send(Touch("tap", light.GUID, true)));
                // The tap only selects the light; it sends nothing but the panel-close line.
                Assert.Equal(light.GUID, CHouse3D.cHouse3D.curTapOneSelectLight.name);
                JsonData lightPicked = JsonMapper.ToObject(Arg(h.Send(Touch("longpress", light.GUID, true)), "_ClickLight"));
                Assert.Equal(light.GUID, (string)lightPicked["clickLight"]["GUID"]);
                // The report carries the room's size: 2800 high, 5000 long and 5000 wide.
                Assert.Equal(new[] { 2800, 5000, 5000 }, new[] { (int)lightPicked["roomHeight"], (int)lightPicked["roomLength"], (int)lightPicked["roomWidth"] });
            }
        }

        /// <summary>
        /// In a customer's session a single tap reports a product or a door, and a double tap
        /// reports nothing, in 2D as well as 3D.
        /// </summary>
        [Fact]
        public void Selection_ByACustomer_IsReportedOnASingleTap()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // A customer load (isFromC of 1) must set CurUsePort to 1.
                HouseLayoutSolutionDto house = LoadHouse(h, null, null, 1);
                Assert.Equal(1, h.House.CurUsePort);
                string door = house.WallList[0].WallDoorList[0].gUID;

                DoubleClickProduct product = JsonMapper.ToObject<DoubleClickProduct>(Arg(h.Send(Touch("tap", house.RoomProductDtoList[0].gUID, false)), "_HouseChickMessage2D"));
                Assert.Equal(house.RoomProductDtoList[0].gUID, product.RoomProduct.gUID);
                Assert.Equal("301", JsonMapper.ToObject<ChangeType>(Arg(h.Send(Touch("tap", door, false)), "_WindowAndDoorChickMessage2D")).paramsAry.productID);
                Assert.Null(Arg(h.Send(Touch("doubletap", house.RoomProductDtoList[0].gUID, false)), "_HouseChickMessage2D"));

                h.Send("fnGo3D");
                product = JsonMapper.ToObject<DoubleClickProduct>(Arg(h.Send(Touch("tap", house.RoomProductDtoList[2].gUID + "_3D", true)), "_HouseChickMessage3D"));
                Assert.Equal("502", product.RoomProduct.productID);
            }
        }

        /// <summary>
        /// Wall 3 is tapped 3 pixels right of its collider centre. The double tap and the long
        /// press at (1000, 740) are expected to pick nothing and print nothing.
        /// </summary>
        [Fact]
        public void Selection_OfAClosingWallOrOfNothing_IsNotReported()
        {
            using (Served served = new Served())
            using (Harness h = new Harness())
            {
                h.Start();
                Catalogue(h, served);
                // Only the default house is loaded; no edits are made before the touches.
                HouseLayoutSolutionDto house = LoadHouse(h);

                // The last two walls of a closed room are drawn grey and can't be picked.
                List<string> printed = h.Send(Touch("tap", house.WallList[3].gUID, false, 3f), "doubletap 1000 740", "longpress 1000 740");

                // Only the tap closes the host's panel; the tap ending the long press is swallowed.
                Assert.Equal(new[] { "_TwoClickCloseToIOSUI 2" }, printed);
            }
        }
    }
}
