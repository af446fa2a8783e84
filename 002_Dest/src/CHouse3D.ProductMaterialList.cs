/*
 * Builds the order list for one room, where each ProductDtos row holds a product id, unit price,
 * count, amount and, for surface materials, an area that grows as more surfaces use it.
 * GetProductAndWuCaiList works in stages: placed products, then the openings and finishes on each
 * wall face that lies in the room, then floor borders, floor and ceiling. Each stage either
 * appends a new row or merges into the existing row it finds through ProductsListContainsIsHave
 * and GetProductsData. Catalogue data comes in comma-joined batches from CSencesController before
 * the stages that need it, and one last batch refreshes display fields after counts are derived
 * from area. The field alreadydetectionwall is read and extended across calls, which decides
 * whether a wall's openings are ordered again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 获取产品和水电数据
    /// </summary>
    /// <param name="_room"></param>
    /// <param name="pros"></param>
    public void GetProductAndWuCaiList(RoomDto _room, out List<ProductDtos> pros)
    {
        // Each AddLogStrMessage call in this method marks the end of a stage, so the last message
        // in a log shows how far a run got.
        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList begin");
        // pros is created before any lookup. Each later stage appends to it or changes a row
        // already in it, and the final pass derives counts and refreshes display fields on
        // whatever it holds.
        pros = new List<ProductDtos>();
        List<string> productPriceIDs = new List<string>();//销售方案ID也就是出售方案价格列表
        foreach (string _guid in _room.RoomProductDtoGUIDList)//遍历安装在这个房间的产品
        {
            // The same GUID list is walked three times, and each GUID is resolved again through
            // GetProductDataByGUID in every pass. This first pass only gathers price ids for a
            // single batched promotion lookup.
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(_guid);

            // A product is ignored when its GUID resolves to nothing, when DeleteStatus is 1, or
            // when productID is null. The second and third passes repeat this exact test, so all
            // three passes see the same set of products.
            if (pro == null || pro.DeleteStatus == 1 || pro.productID == null)
            {
                continue;
            }
            // Price ids are kept distinct, so several placed copies of one product send a single
            // id to the promotion lookup.
            if (!productPriceIDs.Contains(pro.productPriceID))
            {
                productPriceIDs.Add(pro.productPriceID);
            }
        }

        //活动销售价格
        Dictionary<int, float> PromotionProductPrice = new Dictionary<int, float>();
        if (productPriceIDs != null && productPriceIDs.Count > 0)
        {
            // The promotion lookup runs only when at least one price id was found; otherwise
            // PromotionProductPrice stays the empty dictionary above and no row gets a promotion
            // price. The ids travel as one comma-joined string, e.g. "12" and "15" become "12,15",
            // and the result is keyed by price id as an int.
            CSencesController.Instance.fnGetProductPricesByPriceIDs(string.Join(",", productPriceIDs.ToArray()), out PromotionProductPrice);
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList fnGetProductPricesByPriceIDs end");
        // productInfo is replaced by the out result of GetProductInfoByProducts. It holds
        // catalogue data only for floor-tile and liangZhuTexProID ids, and those are the only ids
        // the third pass looks up in it.
        Dictionary<int, Products> productInfo = new Dictionary<int, Products>();
        List<string> productIds = new List<string>();
        foreach (string _guid in _room.RoomProductDtoGUIDList)
        {
            // Second pass: each GUID is re-resolved and the same skip test applies, and the pass
            // collects the catalogue ids that the third pass needs for tile rows and
            // liangZhuTexProID rows.
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(_guid);

            if (pro == null || pro.DeleteStatus == 1 || pro.productID == null)
            {
                continue;
            }
            // Products in category 10130 contribute the id in ProductFloor.ProductID; ids that are
            // null, empty or "0" are left out. The same test guards the tile rows in the third
            // pass, so every tile id used there was requested here.
            if (pro.categoryID == 10130 && pro.ProductFloor.ProductID != null && pro.ProductFloor.ProductID != "0" && pro.ProductFloor.ProductID.Length > 0
                && !productIds.Contains(pro.ProductFloor.ProductID))
            {
                productIds.Add(pro.ProductFloor.ProductID);
            }
            // liangZhuTexProID is collected under the same null, empty and "0" rules, from
            // products of any category, into the same distinct list.
            if (pro.liangZhuTexProID != null && pro.liangZhuTexProID != "0" && pro.liangZhuTexProID.Length > 0
                && !productIds.Contains(pro.liangZhuTexProID))
            {
                productIds.Add(pro.liangZhuTexProID);
            }
        }
        // This lookup runs even when no id was collected. Tile and liangZhuTexProID rows below are
        // created only for ids present in productInfo, so an id that the catalogue does not return
        // adds no row at all.
        CSencesController.Instance.GetProductInfoByProducts(string.Join(",", productIds.ToArray()), out productInfo);

        //根据产品规则和水电规则，计算订单产品和水电信息，
        foreach (string _guid in _room.RoomProductDtoGUIDList)//遍历安装在这个房间的产品
        {
            // Third pass: each live product yields one new order row or one more unit on an
            // existing row. It may also add area to a floor-tile row and to a liangZhuTexProID
            // row.
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(_guid);

            if (pro == null || pro.DeleteStatus == 1 || pro.productID == null)
            {
                continue;
            }

            // A true result leads to a new row and false leads to merging into the row that
            // GetProductsData returns. The test here also passes productPriceID, but the merge
            // branch below fetches the row by productID alone.
            if (ProductsListContainsIsHave(pros, pro.productID, pro.productPriceID,false))//ProductsListContainsIsHave判断这个数据是否已经在订单产品或者水电数据里面存在
            {
                //创建clsProductsData对象，欲将该产品添加到clsProductsData列表里面类型的变量prosTemp里面
                ProductDtos pTemp = new ProductDtos();
                pTemp.RoomGUID = _room.gUID;
                // int.Parse throws on a productID that is not a whole number, and that ends the
                // whole method without a list. The skip test above only guards against null.
                pTemp.productID = int.Parse(pro.productID);
                // price and amount start at the placement price and may be replaced by the
                // promotion price further down.
                pTemp.price = pro.price;
                pTemp.count = 1;
                pTemp.productPriceID = pro.productPriceID;
                pTemp.amount = pro.price;
                // isWucai is 0 here and on door, window and hole rows. Tile, texture, band, line,
                // floor and ceiling rows set it to 1.
                pTemp.isWucai = 0;

                // realSize is rebuilt as a three-part integer string. Three parts map to x_y_z,
                // two parts to x_y with z set to 0, and any other count gives 0_0_0. A part that
                // int.TryParse rejects, such as a decimal, becomes 0, so "1200_600" gives
                // "1200_600_0" and "1200.5_600_800" gives "0_600_800".
                string[] bbox_size = pro.realSize.Split('_');
                int bbox_x = 0;
                int bbox_y = 0;
                int bbox_z = 0;
                if (bbox_size.Length == 3)
                {
                    int.TryParse(bbox_size[0], out bbox_x);
                    int.TryParse(bbox_size[1], out bbox_y);
                    int.TryParse(bbox_size[2], out bbox_z);
                }
                else if (bbox_size.Length == 2)
                {
                    int.TryParse(bbox_size[0], out bbox_x);
                    int.TryParse(bbox_size[1], out bbox_y);
                }
             
                pTemp.realSize = bbox_x + "_" + bbox_y + "_" + bbox_z;
                // A promotion price replaces both price and amount only when the price id is a key
                // in the promotion dictionary. A non-null productPriceID must parse as an int
                // here, or int.Parse throws. Example: placement price 199 with a promotion entry
                // of 159 gives price 159 and amount 159.
                if (pro.productPriceID != null && PromotionProductPrice.ContainsKey(int.Parse(pro.productPriceID)))
                {
                    pTemp.price = PromotionProductPrice[int.Parse(pro.productPriceID)];
                    pTemp.amount = pTemp.price;
                }
                pros.Add(pTemp);//订单产品和水电信息伪类变量列表添加产品信息数据类型变量                    
            }
            else//当该产品数据已经在prods或prosTemp里面存在时(即名称和属性相同)
            {


                // Merging adds one unit at the row's stored price, which may already be the
                // promotion price: a row at 159 becomes count 2 with amount 318. The new
                // placement's own price is not read.
                ProductDtos pTemp = GetProductsData(pros, pro.productID,false);//找到这个变量，为了再然后将该产品数据同其他相同的产品数据一起进行合并计算
                pTemp.count = pTemp.count + 1;
                pTemp.amount += pTemp.price;
            }




            //地砖
            if (pro.categoryID == 10130 && pro.ProductFloor.ProductID != null && pro.ProductFloor.ProductID != "0" && pro.ProductFloor.ProductID.Length > 0)
            {
                // The tile area is the x extent times the z extent from realSize. If realSize does
                // not split into exactly three parts, or if x or z is not a float, the area is 0.
                // Example: "3000_10_4000" gives 12000000.
                string[] bbox_size = pro.realSize.Split('_');
                float bbox_x = 0, bbox_z = 0;
                float diTileArea = 0;
                if (bbox_size.Length == 3 && float.TryParse(bbox_size[0], out bbox_x) && float.TryParse(bbox_size[2], out bbox_z))
                {
                    diTileArea = bbox_x * bbox_z;//地砖面积是长*宽
                }
                // A new tile row needs a numeric ProductFloor id and catalogue data in
                // productInfo; without them nothing is added, and the next product with this id
                // tests as absent again. Price, price id, saleability, image, name and
                // AreaSizeSquareMeters come from the catalogue, and count starts at 1 until the
                // final pass derives it from area.
                if (ProductsListContainsIsHave(pros, pro.ProductFloor.ProductID,null,false))
                {
                    int pid = 0;
          
                    if (int.TryParse(pro.ProductFloor.ProductID, out pid) &&productInfo.ContainsKey(pid))
                    {
                        Products PR = productInfo[pid];

                        //wallpaintRGB也就是Product的买库存id
                        //增加地砖相关的数据
                        ProductDtos pTemp = new ProductDtos();
                        pTemp.RoomGUID = _room.gUID;
                        pTemp.productID = int.Parse(pro.ProductFloor.ProductID);
                        pTemp.wallpaintRGB = string.Empty;
                        pTemp.area = 0;
                        pTemp.area = diTileArea;
                        pTemp.price = PR.DefaultFinallyPrice;
                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                        pTemp.IfShowPrice = PR.CanSell;
                        pTemp.imagepath = PR.SmallImageURL;
                        pTemp.name = PR.Name;
                        pTemp.isWucai = 1;
                        pTemp.count = 1;
                        pTemp.amount = PR.DefaultFinallyPrice;
                        pTemp.AreaSizeSquareMeters = PR.AreaSizeSquareMeters;
                        pros.Add(pTemp);
                    }
                }
                else
                {
                    ProductDtos pTemp = GetProductsData(pros, pro.ProductFloor.ProductID,false);
                    // Tile area accumulates across every product that shares this ProductFloor id,
                    // so two products of 12000000 each leave 24000000 on the row. The count is not
                    // touched here.
                    pTemp.area = pTemp.area + diTileArea;//如果房间里面存在拼花，就需要后期纠正地砖面积数据
                }
            }

            //梁柱贴图
            if (pro.liangZhuTexProID != null && pro.liangZhuTexProID != "0" && pro.liangZhuTexProID.Length > 0)
            {
             
                // The liangZhuTexProID texture is sized as the full surface of a box from
                // realSize: twice the sum of the three face products. Example: "400_400_2800"
                // gives (160000 + 1120000 + 1120000) × 2 = 4800000. All three parts must parse as
                // floats, or the area is 0.
                string[] bbox_size = pro.realSize.Split('_');
                float bbox_x = 0, bbox_y = 0, bbox_z = 0;
                float ConsAreaSqr = 0;
                if (bbox_size.Length == 3 && float.TryParse(bbox_size[0], out bbox_x) && float.TryParse(bbox_size[1], out bbox_y) && float.TryParse(bbox_size[2], out bbox_z))
                {
                    ConsAreaSqr = (bbox_x * bbox_y + bbox_x * bbox_z + bbox_y * bbox_z) * 2;
                }

                // Rows for this texture follow the tile rules. A new row is made only when
                // productInfo has the id; otherwise the box area is added to the existing row.
                if (ProductsListContainsIsHave(pros, pro.liangZhuTexProID,null, false))
                {
                    int pid = 0;
          
                    if (int.TryParse(pro.liangZhuTexProID, out pid) && productInfo.ContainsKey(pid))
                    {
                        Products PR = productInfo[pid];

                        //增加贴图相关的数据
                        ProductDtos pTemp = new ProductDtos();
                        pTemp.RoomGUID = _room.gUID;
                        pTemp.productID = int.Parse(pro.liangZhuTexProID);
                        pTemp.wallpaintRGB = string.Empty;
                        pTemp.area = 0;
                        pTemp.area = ConsAreaSqr;
                        pTemp.price = PR.DefaultFinallyPrice;
                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                        pTemp.IfShowPrice = PR.CanSell;
                        pTemp.imagepath = PR.SmallImageURL;
                        pTemp.name = PR.Name;
                        pTemp.isWucai = 1;
                        pTemp.count = 1;
                        pTemp.amount = PR.DefaultFinallyPrice;
                        pTemp.AreaSizeSquareMeters = PR.AreaSizeSquareMeters;
                        pros.Add(pTemp);
                    }
                }
                else
                {
                    ProductDtos pTemp = GetProductsData(pros, pro.liangZhuTexProID, false);
                    pTemp.area = pTemp.area + ConsAreaSqr;//如果相同的拼花存在，则在给该材料添加拼花的面积
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList product end");
        //大家最关心的材料计算过程；要做一些详细的说明；拼花；包括梁柱；空调孔；电视机洞孔；垭口；踢脚线；顶面天花线；波打线；暖气槽；暖气罩
        List<string> productIdsWalls = new List<string>();
        foreach (string _guid in _room.WallGUIDList)
        {
            // First wall pass: it only gathers ids for one batched catalogue lookup. The second
            // wall pass below measures areas and builds rows from that result, productInfos.
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_guid);
            if (_wall == null || _wall.DeleteStatus == 1)
            {
                continue;
            }

            //房间墙上的组件，因为计算门窗洞等数据的面积是墙面为单位，不是房间为单位去计算的，所以需要把门窗洞数据遍历出来，计算出这些面积
            if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto door in _wall.WallDoorList)
                {
                    // Openings that are deleted or flagged isGaiaDefault are not requested. The
                    // order step in the second wall pass applies the same isGaiaDefault rule, so
                    // every opening it prices was requested here.
                    if (door.DeleteStatus == 1 || door.isGaiaDefault)
                    {
                        continue;
                    }
                    // doorProductID values are kept distinct across the doors, windows and holes
                    // of all walls in the room.
                    if (!productIdsWalls.Contains(door.doorProductID))
                    {
                        productIdsWalls.Add(door.doorProductID);
                    }
                }
            }
            if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto window in _wall.WallWindowList)
                {
                    if (window.DeleteStatus == 1 || window.isGaiaDefault)
                    {
                        continue;
                    }
                    // Windows and holes store their product id in doorProductID as doors do, and
                    // all three share the one id list.
                    if (!productIdsWalls.Contains(window.doorProductID))
                    {
                        productIdsWalls.Add(window.doorProductID);
                    }
                }
            }
            if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto hole in _wall.WallHoleList)
                {
                    if (hole.DeleteStatus == 1 || hole.isGaiaDefault)
                    {
                        continue;
                    }
                    if (!productIdsWalls.Contains(hole.doorProductID))
                    {
                        productIdsWalls.Add(hole.doorProductID);
                    }
                }
            }
            
            RoomDto roomA = null;
            RoomDto roomB = null;
            // Get2DWallMeshInRoom reports the room on each face of the wall. A face belongs to
            // this room only when that room's gUID is longer than five characters and equals
            // _room.gUID, and both faces can match.
            ShareMethods.Get2DWallMeshInRoom(_wall, out roomA, out roomB);
            //A面

            if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == _room.gUID)//当改wall的A面在这个计算的房间里面存在时
            {
                if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0"
                    && !productIdsWalls.Contains(_wall.WallmeshATextureID))
                {
                    productIdsWalls.Add(_wall.WallmeshATextureID);
                }
                // Skirting and top-line ids go through int.Parse, so a non-numeric value throws
                // here and ends the method. A value that parses to 0 counts as no line.
                if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0
                    && !productIdsWalls.Contains(_wall.WallMeshATiJiaoXianID))
                {
                    productIdsWalls.Add(_wall.WallMeshATiJiaoXianID);
                }
                if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0
                    && !productIdsWalls.Contains(_wall.WallMeshADingXianID))
                {
                    productIdsWalls.Add(_wall.WallMeshADingXianID);
                }
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        // Band membership is a substring test on the lowercased WallMeshName: any
                        // name that contains the letter a counts for face A here, and the B test
                        // below checks for b. Deleted bands are still collected in this pass.
                        if (yaoxian.WallMeshName.ToLower().Contains("a"))
                        {
                            //处理遥限
                            if (!productIdsWalls.Contains(yaoxian.YaoXianTex.ProductID))
                            {
                                // YaoXianTex.ProductID is added as it stands, while the WallTex id
                                // below is added only when it is non-empty.
                                productIdsWalls.Add(yaoxian.YaoXianTex.ProductID);
                            }

                            if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0
                                && !productIdsWalls.Contains(yaoxian.WallTex.ProductID))
                            {
                                productIdsWalls.Add(yaoxian.WallTex.ProductID);//如果遥线墙体贴图id与墙壁id不一样则在材料列表里面添加遥线墙体贴图
                            }
                        }
                    }
                }
            }



            //B面
            if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == _room.gUID)//当改wall的B面在这个计算的房间里面存在时
            {
                // As for face A, the face-B texture id is collected whenever it is present.
                if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0"
                    && !productIdsWalls.Contains(_wall.WallmeshBTextureID))
                {
                    productIdsWalls.Add(_wall.WallmeshBTextureID);//如果墙的B面存在贴图则在材料列表中添加墙的B面贴图
                }
                // Face B collects its skirting and top-line ids under the same int.Parse rule as
                // face A.
                if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0
                    && !productIdsWalls.Contains(_wall.WallMeshBTiJiaoXianID))
                {
                    productIdsWalls.Add(_wall.WallMeshBTiJiaoXianID);
                }
                if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0
                    && !productIdsWalls.Contains(_wall.WallMeshBDingXianID))
                {
                    productIdsWalls.Add(_wall.WallMeshBDingXianID);
                }
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        if (yaoxian.WallMeshName.ToLower().Contains("b"))
                        {
                            //处理遥限
                            if (!productIdsWalls.Contains(yaoxian.YaoXianTex.ProductID))
                            {
                                productIdsWalls.Add(yaoxian.YaoXianTex.ProductID);
                            }

                            if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0
                                && !productIdsWalls.Contains(yaoxian.WallTex.ProductID))
                            {
                                productIdsWalls.Add(yaoxian.WallTex.ProductID);
                            }
                        }
                    }
                }
            }


        }
        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList room wall id end");
        //波打线
        if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
        {
            // Floor-border ids from BoDaXianTex and FloorTex join the same list, so one lookup
            // covers walls and borders. Deleted borders are skipped.
            foreach (BoDaXianDto boda in _room.BoDaXianList)
            {
                if (boda.DeleteStatus == 1)
                {
                    continue;
                }
                if (boda.BoDaXianTex.ProductID != null && boda.BoDaXianTex.ProductID.Length > 0
                    && !productIdsWalls.Contains(boda.BoDaXianTex.ProductID))
                {
                    productIdsWalls.Add(boda.BoDaXianTex.ProductID);
                }
                if (boda.FloorTex.ProductID != null && boda.FloorTex.ProductID.Length > 0
                    && !productIdsWalls.Contains(boda.FloorTex.ProductID))
                {
                    productIdsWalls.Add(boda.FloorTex.ProductID);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList bodaxian id end");
        Dictionary<int, Products> productInfos = new Dictionary<int, Products>();
        // productInfos stays empty when no wall or border id was found, and every later
        // ContainsKey or TryGetValue on it then fails. In that case wall textures, bands and lines
        // add nothing, while openings and borders are still counted at price 0.
        if (productIdsWalls != null && productIdsWalls.Count > 0)
        {
            CSencesController.Instance.GetProductInfoByProducts(string.Join(",", productIdsWalls.ToArray()), out productInfos);
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList GetProductInfoByProducts");
        //处理，墙
        foreach (string _guid in _room.WallGUIDList)
        {
            // Second wall pass: for each live wall it finds which faces lie in this room, finds
            // the band heights, measures the wall, cuts out the openings, orders the openings
            // once, and then adds face, band and line materials.
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_guid);
            if (_wall == null || _wall.DeleteStatus == 1)
            {
                continue;
            }

            RoomDto roomA =null;
            RoomDto roomB = null;
            ShareMethods.Get2DWallMeshInRoom(_wall, out roomA, out roomB);
            bool isA = false;
            bool isB = false;
            // isA and isB are decided exactly as in the first wall pass, so the ids requested
            // there match the faces handled here. Both can be true for one wall.
            if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == _room.gUID)//当改wall的A面在这个计算的房间里面存在时
            {
                isA = true;
            }
            if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == _room.gUID)//当改wall的B面在这个计算的房间里面存在时
            {
                isB = true;
            }


            //处理A面或B面哪侧不在该房间内的遥限类型的贴图的计算
            float yaoxianProdMaxHeightUnit=0;//如果A的话是最高的那个管用贴图的高度;如果B的话是最底下的那个管用贴图的高度
            float yaoxianProdHeightUnit = 0;//如果A的话第二高那个 管用贴图的高度；如果B的话是与最底下那个管用贴图只比较高的贴图的高度
            // Until isFirstYaoXian is set, no band has been scanned; the first live band seeds the
            // lowest height and maxGUID.
            bool isFirstYaoXian = false;//第一个遥限高度数据是否设置完毕
            string maxGUID = string.Empty;
            string secGUID = string.Empty;
            // Band heights come from face A when it lies in the room, and from face B only when A
            // does not. With both faces here, bands whose names contain b never set maxGUID or
            // secGUID.
            if (isA)
            {
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (yaoxian.WallMeshName.ToLower().Contains("b"))//如果遥限的mesh名字里面含有b，则跳出 ，不考虑b面的遥限数据
                        {
                            continue;
                        }
                        // yaoxianProdMaxHeightUnit ends as the smallest MarginFloor of the scanned
                        // bands, and maxGUID names that band. yaoxianProdHeightUnit takes the
                        // displaced minimum when a lower band arrives, or else the latest band
                        // that did not set a new minimum. Example: margins 2400 then 900 leave 900
                        // and 2400; 900 then 2400 give the same; 300, 2400, 900 leave 300 and 900.
                        if (!isFirstYaoXian)
                        {
                            yaoxianProdMaxHeightUnit = (float)yaoxian.MarginFloor;
                            maxGUID = yaoxian.GUID;
                            isFirstYaoXian = true;
                        }
                        else
                        {
                            if (yaoxianProdMaxHeightUnit > yaoxian.MarginFloor)//如果yaoxianProdMaxHeightUnit的值变成比yaoxian.MarginFloor的值大时，就证明yaoxian.MarginFloor是比当前
                            {                                                  //的yaoxianProdMaxHeightUnit小，则yaoxianProdMaxHeightUnit的历史就需要保存一下，yaoxian.MarginFloor需要重新赋值
                                yaoxianProdHeightUnit = yaoxianProdMaxHeightUnit;
                                yaoxianProdMaxHeightUnit = (float)yaoxian.MarginFloor;
                                secGUID = maxGUID;
                                maxGUID = yaoxian.GUID;
                            }
                            else
                            {
                                yaoxianProdHeightUnit = (float)yaoxian.MarginFloor;
                                secGUID = yaoxian.GUID;
                            }
                        }
                    }
                }
            }else if(isB)//部分处理
            {
                // The same scan runs for face B, skipping deleted bands and bands whose lowercased
                // name contains a.
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (yaoxian.WallMeshName.ToLower().Contains("a"))//如果遥限的mesh名字里面含有a，则跳出 ，不考虑a面的遥限数据
                        {
                            continue;
                        }
                        if (!isFirstYaoXian)
                        {
                            yaoxianProdMaxHeightUnit = (float)yaoxian.MarginFloor;
                            maxGUID = yaoxian.GUID;
                            isFirstYaoXian = true;
                        }
                        else
                        {
                            if (yaoxianProdMaxHeightUnit > yaoxian.MarginFloor)
                            {
                                yaoxianProdHeightUnit = yaoxianProdMaxHeightUnit;
                                yaoxianProdMaxHeightUnit = (float)yaoxian.MarginFloor;

                                secGUID = maxGUID;
                                maxGUID = yaoxian.GUID;
                            }
                            else
                            {
                                yaoxianProdHeightUnit = (float)yaoxian.MarginFloor;
                                secGUID = yaoxian.GUID;
                            }
                        }
                    }
                }
            }



            RoomPointDto star=null ,end=null;
            // GetWallBeginAndEndPoint fills star and end, which are read directly below, so both
            // must be set for every live wall.
            ShareMethods.GetWallBeginAndEndPoint(_wall,out star,out end);
            Vector2 p1 = new Vector2((float)star.x, (float)star.y);//获取该墙的起止坐标
            Vector2 p2 = new Vector2((float)end.x, (float)end.y);
            // Wall length is the 2D distance between the end points times
            // currentProgramData.Scale. The height is houseHeight × exceptNum × Scale, and every
            // area below is built from these two values.
            float distance = Vector2.Distance(p1, p2) * (float)ShareMethods.currentProgramData.Scale;//墙壁的长度
            float wallHeight = (float)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale);//墙的高度

            double tempArea = distance * wallHeight;//墙的总面积
            double tempArea1 = 0;//墙上踢脚线那一块的面积
            double tempArea2 = 0;//墙上顶线那一块的面积

            // tempArea is the whole face, and tempArea1 and tempArea2 split the part above the
            // lowest band. With two heights, tempArea2 runs from the second height to the top, and
            // tempArea1 is the strip between the two heights. Example: length 4000, height 2800,
            // heights 900 and 2400 give tempArea2 = 4000 × 400 = 1600000 and tempArea1 = 4000 ×
            // 1900 − 1600000 = 6000000.
            if (yaoxianProdHeightUnit > 0)
            {
                tempArea2 = distance * (wallHeight - yaoxianProdHeightUnit);
                tempArea1 = distance * (wallHeight - yaoxianProdMaxHeightUnit) - tempArea2;
            }
            else if (yaoxianProdMaxHeightUnit > 0)
            {
                // When only one band was scanned, yaoxianProdHeightUnit is still 0, so tempArea1
                // covers everything above that band and tempArea2 stays 0. With no bands, both
                // stay 0.
                tempArea1 = distance * (wallHeight - yaoxianProdMaxHeightUnit);
            }
            // delArea collects the opening area cut from tempArea; delArea1 and delArea2 collect
            // the parts cut from tempArea1 and tempArea2.
            double delArea = 0;
            double delArea1 = 0;//门窗洞口高度低于踢脚线高度的面积
            double delArea2 = 0;//门窗洞口在踢脚线与顶线之间的面积
            // alreadydetectionwall is a string of "_"-joined wall ids, so Contains is a substring
            // test. Openings are always subtracted from this face, but a wall handled in an earlier
            // call does not order its openings again. The string is only appended to here, never reset.
            bool orderOpenings = !alreadydetectionwall.Contains(_wall.gUID);
            {
                //遍历门
                if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
                {
                    // Doors, windows and holes are handled by three copies of the same steps: cut
                    // the opening's area from the face areas, then order the opening once per
                    // wall.
                    foreach (RoomWallDoorDto door in _wall.WallDoorList)
                    {
                        if (door.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // realSize is read with part 0 as the width and part 2 as the height; part
                        // 1 is not used. An opening whose realSize lacks three parts, or whose
                        // width or height is not a float, cuts no area but can still be ordered.
                        string[] userDefinedGabarit = door.realSize.Split('_');//解析门、窗、洞宽高数据
                        float doorWidth = 0, doorHeight = 0;
                        if (userDefinedGabarit.Length == 3 && float.TryParse(userDefinedGabarit[0], out doorWidth) && float.TryParse(userDefinedGabarit[2], out doorHeight))
                        {
                            float tempWidth1 = 0;
                            float tempWidth2 = 0;
                            float tempWidth3 = 0;
                            // An opening's top is marginFloor plus its height. The part above the
                            // second band height goes to delArea2, the part between the two
                            // heights goes to delArea1, and the rest of the height goes to
                            // delArea. Example: a door 900 wide and 2100 high at floor level, with
                            // heights 900 and 2400, has tempWidth1 = 0, tempWidth2 = 1200, so
                            // delArea1 grows by 1080000, and tempWidth3 = 900, so delArea grows by
                            // 810000.
                            if (yaoxianProdHeightUnit > 0)
                            {
                                if ((float)door.marginFloor + doorHeight > yaoxianProdHeightUnit)
                                {
                                    tempWidth1 = (float)door.marginFloor + doorHeight - yaoxianProdHeightUnit;
                                    if (tempWidth1 > 0)
                                    {
                                        delArea2 += doorWidth * tempWidth1;
                                    }
                                    else
                                    {
                                        tempWidth1 = 0;
                                    }
                                }
                            }
                            if (yaoxianProdMaxHeightUnit > 0)
                            {
                                if ((float)door.marginFloor + doorHeight > yaoxianProdMaxHeightUnit)
                                {
                                    // tempWidth2 subtracts tempWidth1, so a top above both heights
                                    // puts only the strip between the two heights into delArea1
                                    // and does not count the upper part twice.
                                    tempWidth2 = (float)door.marginFloor + doorHeight - yaoxianProdMaxHeightUnit - tempWidth1;
                                    if (tempWidth2 > 0)
                                    {
                                        delArea1 += doorWidth * tempWidth2;
                                    }
                                    else
                                    {
                                        tempWidth2 = 0;
                                    }
                                }
                            }
                            // tempWidth3 is the height left after the two band parts, and delArea
                            // takes width times that amount from the whole-face tempArea.
                            tempWidth3 = doorHeight - tempWidth2 - tempWidth1;
                            delArea += doorWidth * tempWidth3;
                        }
                        // The opening is ordered only when it is not isGaiaDefault and this wall
                        // is not yet in alreadydetectionwall. Its area is cut either way.
                        if (!door.isGaiaDefault && orderOpenings)
                        {

                                if (ProductsListContainsIsHave(pros, door.doorProductID, null, false))
                                {
                                    // A new opening row starts at price 0 with price id "0".
                                    // Catalogue data, when productInfos has it, sets price, price
                                    // id and amount. doorProductID must be numeric, because
                                    // int.Parse throws otherwise.
                                    ProductDtos pTemp = new ProductDtos();
                                    pTemp.RoomGUID = _room.gUID;
                                    pTemp.productID = int.Parse(door.doorProductID);
                                    pTemp.price = 0;
                                    pTemp.count = 1;
                                    pTemp.productPriceID = "0";
                                    pTemp.amount = 0;
                                    pTemp.isWucai = 0;
                                    if (productInfos.ContainsKey(pTemp.productID))
                                    {
                                        Products PR = productInfos[pTemp.productID];
                                        pTemp.price = PR.DefaultFinallyPrice;
                                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                                        pTemp.amount = PR.DefaultFinallyPrice;
                                    }
                                    pros.Add(pTemp);
                                }
                                else
                                {
                                    // A repeated opening adds one unit at the row's stored price,
                                    // so two doors at 800 leave count 2 and amount 1600.
                                    ProductDtos pTemp = GetProductsData(pros, door.doorProductID, false);
                                    pTemp.count = pTemp.count + 1;
                                    pTemp.amount += pTemp.price;
                                }
                           
                        }

                    }
                }
                //遍历窗
                if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
                {
                    // Windows repeat the door steps exactly and accumulate into the same delArea,
                    // delArea1 and delArea2.
                    foreach (RoomWallWindowDto door in _wall.WallWindowList)
                    {
                        if (door.DeleteStatus == 1)
                        {
                            continue;
                        }
                        string[] userDefinedGabarit = door.realSize.Split('_');//解析门、窗、洞宽高数据
                        float doorWidth = 0, doorHeight = 0;
                        if (userDefinedGabarit.Length == 3 && float.TryParse(userDefinedGabarit[0], out doorWidth) && float.TryParse(userDefinedGabarit[2], out doorHeight))
                        {
                            float tempWidth1 = 0;
                            float tempWidth2 = 0;
                            float tempWidth3 = 0;
                            if (yaoxianProdHeightUnit > 0)
                            {
                                if ((float)door.marginFloor + doorHeight > yaoxianProdHeightUnit)
                                {
                                    tempWidth1 = (float)door.marginFloor + doorHeight - yaoxianProdHeightUnit;
                                    if (tempWidth1 > 0)
                                    {
                                        delArea2 += doorWidth * tempWidth1;
                                    }
                                    else
                                    {
                                        tempWidth1 = 0;
                                    }
                                }
                            }
                            if (yaoxianProdMaxHeightUnit > 0)
                            {
                                if ((float)door.marginFloor + doorHeight > yaoxianProdMaxHeightUnit)
                                {
                                    tempWidth2 = (float)door.marginFloor + doorHeight - yaoxianProdMaxHeightUnit - tempWidth1;
                                    if (tempWidth2 > 0)
                                    {
                                        delArea1 += doorWidth * tempWidth2;
                                    }
                                    else
                                    {
                                        tempWidth2 = 0;
                                    }
                                }
                            }
                            tempWidth3 = doorHeight - tempWidth2 - tempWidth1;
                            delArea += doorWidth * tempWidth3;
                        }
                        // The window order step mirrors the door step: a new row at catalogue
                        // price or 0, or one more unit on an existing row.
                        if (!door.isGaiaDefault && orderOpenings)
                        {
                            if (ProductsListContainsIsHave(pros, door.doorProductID, null, false))
                                {
                                    ProductDtos pTemp = new ProductDtos();
                                    pTemp.RoomGUID = _room.gUID;
                                    pTemp.productID = int.Parse(door.doorProductID);
                                    pTemp.price = 0;
                                    pTemp.count = 1;
                                    pTemp.productPriceID = "0";
                                    pTemp.amount = 0;
                                    pTemp.isWucai = 0;

                                    if (productInfos.ContainsKey(pTemp.productID))
                                    {
                                        Products PR = productInfos[pTemp.productID];
                                        pTemp.price = PR.DefaultFinallyPrice;
                                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                                        pTemp.amount = PR.DefaultFinallyPrice;
                                    }
                                    pros.Add(pTemp);
                                }
                                else
                                {
                                    ProductDtos pTemp = GetProductsData(pros, door.doorProductID, false);
                                    pTemp.count = pTemp.count + 1;
                                    pTemp.amount += pTemp.price;
                                }
                          
                        }

                    }
                }
                //遍历空调孔
                if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
                {
                    // Holes repeat the door steps as well, both the area cut and the once-per-wall
                    // order.
                    foreach (RoomWallHoleDto hole in _wall.WallHoleList)
                    {
                        if (hole.DeleteStatus == 1)
                        {
                            continue;
                        }
                        string[] userDefinedGabarit = hole.realSize.Split('_');//解析门、窗、洞宽高数据
                        float doorWidth = 0, doorHeight = 0;
                        if (userDefinedGabarit.Length == 3 && float.TryParse(userDefinedGabarit[0], out doorWidth) && float.TryParse(userDefinedGabarit[2], out doorHeight))
                        {
                            float tempWidth1 = 0;
                            float tempWidth2 = 0;
                            float tempWidth3 = 0;
                            if (yaoxianProdHeightUnit > 0)
                            {
                                if ((float)hole.marginFloor + doorHeight > yaoxianProdHeightUnit)
                                {
                                    tempWidth1 = (float)hole.marginFloor + doorHeight - yaoxianProdHeightUnit;
                                    if (tempWidth1 > 0)
                                    {
                                        delArea2 += doorWidth * tempWidth1;
                                    }
                                    else
                                    {
                                        tempWidth1 = 0;
                                    }
                                }
                            }
                            if (yaoxianProdMaxHeightUnit > 0)
                            {
                                if ((float)hole.marginFloor + doorHeight > yaoxianProdMaxHeightUnit)
                                {
                                    tempWidth2 = (float)hole.marginFloor + doorHeight - yaoxianProdMaxHeightUnit - tempWidth1;
                                    if (tempWidth2 > 0)
                                    {
                                        delArea1 += doorWidth * tempWidth2;
                                    }
                                    else
                                    {
                                        tempWidth2 = 0;
                                    }
                                }
                            }
                            tempWidth3 = doorHeight - tempWidth2 - tempWidth1;
                            delArea += doorWidth * tempWidth3;
                        }
                        if (!hole.isGaiaDefault && orderOpenings)
                        {
                            if (ProductsListContainsIsHave(pros, hole.doorProductID, null, false))
                                {
                                    ProductDtos pTemp = new ProductDtos();
                                    pTemp.RoomGUID = _room.gUID;
                                    pTemp.productID = int.Parse(hole.doorProductID);
                                    pTemp.price = 0;
                                    pTemp.count = 1;
                                    pTemp.productPriceID = "0";
                                    pTemp.amount = 0;
                                    pTemp.isWucai = 0;

                                    if (productInfos.ContainsKey(pTemp.productID))
                                    {
                                        Products PR = productInfos[pTemp.productID];
                                        pTemp.price = PR.DefaultFinallyPrice;
                                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                                        pTemp.amount = PR.DefaultFinallyPrice;
                                    }
                                    pros.Add(pTemp);
                                }
                                else
                                {
                                    ProductDtos pTemp = GetProductsData(pros, hole.doorProductID, false);
                                    pTemp.count = pTemp.count + 1;
                                    pTemp.amount += pTemp.price;
                                }
                      
                        }

                    }
                }
            }

            

            // tempArea loses delArea with no lower bound, while tempArea1 and tempArea2 are
            // floored at 0. Continuing the door example: tempArea = 11200000 − 810000 = 10390000
            // and tempArea1 = 6000000 − 1080000 = 4920000.
            tempArea -= delArea;
            tempArea1 -= delArea1;
            if (tempArea1 < 0)
            {
                tempArea1 = 0;
            }
            tempArea2 -= delArea2;
            if (tempArea2 < 0)
            {
                tempArea2 = 0;
            }


            if (isA)
            {     
                // Face A's texture needs a non-empty id other than "0" and an entry in
                // productInfos, and int.Parse in the test throws on a non-numeric id. Face B of
                // this same wall, or another wall, with the same texture adds its tempArea to the
                // same row.
                if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0
                    && _wall.WallmeshATextureID != "0" && productInfos != null
                    && productInfos.Count > 0 && productInfos.ContainsKey(int.Parse(_wall.WallmeshATextureID)))
                {                    
                    Products PR = productInfos[ int.Parse(_wall.WallmeshATextureID)];

                    // A new texture row takes the net face area tempArea, and its count is set
                    // later from area and AreaSizeSquareMeters.
                    if (ProductsListContainsIsHave(pros, _wall.WallmeshATextureID, null, false))
                    {                        
                        //wallpaintRGB代表Product产品数据的墙地颜色
                        //增加墙地类型的数据；
                        ProductDtos pTemp = new ProductDtos();
                        pTemp.RoomGUID = _room.gUID;
                        pTemp.productID = int.Parse(_wall.WallmeshATextureID);
                        pTemp.wallpaintRGB = string.Empty;
                        pTemp.area = tempArea;
                        pTemp.price = PR.DefaultFinallyPrice;
                        pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                        pTemp.IfShowPrice = PR.CanSell;
                        pTemp.imagepath = PR.SmallImageURL;
                        pTemp.name = PR.Name;
                        pTemp.isWucai = 1;
                        pTemp.count = 1;
                        pTemp.amount = PR.DefaultFinallyPrice;
                        pTemp.AreaSizeSquareMeters = PR.AreaSizeSquareMeters;
                        pros.Add(pTemp);

                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallmeshATextureID, false);
                        pTemp.area = pTemp.area + tempArea;
                    }
                }



                //遥限重新处理
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    // Bands on face A are reprocessed after the face texture. Each live band can
                    // add a row for its own YaoXianTex and a row for its WallTex, and bands whose
                    // lowercased name contains b are left to face B.
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (yaoxian.WallMeshName.ToLower().Contains("b"))
                        {
                            continue;
                        }

                        // The band trim is handled only when its id is numeric and catalogue data
                        // was returned for it.
                        Products P1 = null;
                        int yaoXianTexID = 0;
                        bool hasYaoXianTex = int.TryParse(yaoxian.YaoXianTex.ProductID, out yaoXianTexID) && productInfos.TryGetValue(yaoXianTexID, out P1);
                        // A new band row has area 0 and count 1. A repeat changes nothing on the
                        // existing row, so the band product appears as one row with one unit
                        // unless the same id gained area elsewhere.
                        if (hasYaoXianTex && ProductsListContainsIsHave(pros, yaoxian.YaoXianTex.ProductID, null, false))
                        {
                      
                                ProductDtos pTemp = new ProductDtos();
                                pTemp.RoomGUID = _room.gUID;
                                pTemp.productID = int.Parse(yaoxian.YaoXianTex.ProductID);
                                pTemp.wallpaintRGB = string.Empty;
                                pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                                pTemp.price = P1.DefaultFinallyPrice;
                                pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                                pTemp.IfShowPrice = P1.CanSell;
                                pTemp.imagepath = P1.SmallImageURL;
                                pTemp.name = P1.Name;
                                pTemp.isWucai = 1;
                                pTemp.count = 1;
                                pTemp.amount = P1.DefaultFinallyPrice;
                                pros.Add(pTemp);
                            
                           
                        }
                        else if (hasYaoXianTex)
                        {
                            ProductDtos pTemp = GetProductsData(pros, yaoxian.YaoXianTex.ProductID, false);
                            pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位                           
                        }

                        // The WallTex id must parse as an int, because int.Parse throws otherwise,
                        // and it must be in productInfos. A value that parses to 0 is skipped.
                        if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0 && int.Parse(yaoxian.WallTex.ProductID) != 0 && productInfos.ContainsKey(int.Parse(yaoxian.WallTex.ProductID)))
                        {
                            P1 =productInfos[ int.Parse(yaoxian.WallTex.ProductID)];
                            if (ProductsListContainsIsHave(pros, yaoxian.WallTex.ProductID, null, false))
                            {
                 
                                    ProductDtos pTemp = new ProductDtos();
                                    pTemp.RoomGUID = _room.gUID;
                                    pTemp.productID = int.Parse(yaoxian.WallTex.ProductID);
                                    pTemp.wallpaintRGB = string.Empty;
                                    pTemp.area = 0;
                                    // The WallTex area is tempArea1 for the band whose GUID is
                                    // maxGUID, tempArea2 for secGUID, and 0 for any other band. In
                                    // the example above, the lowest band at 900 gets 4920000.
                                    if (yaoxian.GUID == maxGUID)
                                    {
                                        pTemp.area = tempArea1;
                                    }
                                    else if (yaoxian.GUID == secGUID)
                                    {
                                        pTemp.area = tempArea2;
                                    }
                                    pTemp.price = P1.DefaultFinallyPrice;
                                    pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                                    pTemp.IfShowPrice = P1.CanSell;
                                    pTemp.imagepath = P1.SmallImageURL;
                                    pTemp.name = P1.Name;
                                    pTemp.isWucai = 1;
                                    pTemp.count = 1;
                                    pTemp.amount = P1.DefaultFinallyPrice;
                                    pTemp.AreaSizeSquareMeters = P1.AreaSizeSquareMeters;
                                    pros.Add(pTemp);
                       
                            }
                            else
                            {
                                // A repeated WallTex adds the matching strip area to the existing
                                // row; a band that matches neither GUID adds nothing.
                                ProductDtos pTemp = GetProductsData(pros, yaoxian.WallTex.ProductID, false);

                                if (yaoxian.GUID == maxGUID)
                                {
                                    pTemp.area += tempArea1;
                                }
                                else if (yaoxian.GUID == secGUID)
                                {
                                    pTemp.area += tempArea2;
                                }
                            }
                        }
                    }
                }

                // A new skirting-line row for face A has area 0 and count 1 and sets no
                // AreaSizeSquareMeters; a repeat leaves the row unchanged.
                if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0 && productInfos.ContainsKey(int.Parse(_wall.WallMeshATiJiaoXianID)))
                {
                    Products P1 = productInfos[ int.Parse(_wall.WallMeshATiJiaoXianID)];
                    if (ProductsListContainsIsHave(pros, _wall.WallMeshATiJiaoXianID, null,false))
                    {
                  
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(_wall.WallMeshATiJiaoXianID);
                            pTemp.wallpaintRGB = string.Empty;
                            pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                            pTemp.price = P1.DefaultFinallyPrice;
                            pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                            pTemp.IfShowPrice = P1.CanSell;
                            pTemp.imagepath = P1.SmallImageURL;
                            pTemp.name = P1.Name;
                            pTemp.isWucai = 1;
                            pTemp.count = 1;
                            pTemp.amount = P1.DefaultFinallyPrice;
                            pros.Add(pTemp);
                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallMeshATiJiaoXianID, false);
                        pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                    }
                }
                if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0 && productInfos.ContainsKey(int.Parse(_wall.WallMeshADingXianID)))
                {
                    // The top line follows the same rules as the skirting line: one row with area
                    // 0, unchanged on repeats.
                    Products P1 = productInfos[int.Parse(_wall.WallMeshADingXianID)];
                    if (ProductsListContainsIsHave(pros, _wall.WallMeshADingXianID, null, false))
                    {
      
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(_wall.WallMeshADingXianID);
                            pTemp.wallpaintRGB = string.Empty;
                            pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                            pTemp.price = P1.DefaultFinallyPrice;
                            pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                            pTemp.IfShowPrice = P1.CanSell;
                            pTemp.imagepath = P1.SmallImageURL;
                            pTemp.name = P1.Name;
                            pTemp.isWucai = 1;
                            pTemp.count = 1;
                            pTemp.amount = P1.DefaultFinallyPrice;
                            pros.Add(pTemp);
                        

                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallMeshADingXianID, false);
                        pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                    }
                }
            }

            // Face B repeats the face-A steps with the B texture, B bands and B lines. It uses the
            // same tempArea, tempArea1 and tempArea2, because the wall is measured and its
            // openings are cut only once.
            if (isB)
            {

                if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0"
                   && productInfos != null && productInfos.Count > 0 && productInfos.ContainsKey(int.Parse(_wall.WallmeshBTextureID)))
                {
                    Products PR = productInfos[int.Parse(_wall.WallmeshBTextureID)];

                    // When face A of this wall already made a row for the same texture, this
                    // branch is not taken, and the B area goes into the merge below.
                    if (ProductsListContainsIsHave(pros, _wall.WallmeshBTextureID, null, false))
                    {
        
                            //增加墙地类型的数据；
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(_wall.WallmeshBTextureID);
                            pTemp.wallpaintRGB = string.Empty;
                            pTemp.area = tempArea;
                            pTemp.price = PR.DefaultFinallyPrice;
                            pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                            pTemp.IfShowPrice = PR.CanSell;
                            pTemp.imagepath = PR.SmallImageURL;
                            pTemp.name = PR.Name;
                            pTemp.isWucai = 1;
                            pTemp.count = 1;
                            pTemp.amount = PR.DefaultFinallyPrice;
                            pTemp.AreaSizeSquareMeters = PR.AreaSizeSquareMeters;
                            pros.Add(pTemp);
                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallmeshBTextureID, false);//如果墙壁贴图在产品列表中已经存在则跟在该房间里面
                       //增加墙的面积，回头进行去重处理
                        pTemp.area = pTemp.area + tempArea;
                    }
                }



                //遥限重新处理
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (yaoxian.WallMeshName.ToLower().Contains("a"))
                        {
                            continue;
                        }

                        Products P1 = null;
                        int yaoXianTexID = 0;
                        // The B band texture is handled only when its id is numeric and
                        // productInfos holds it, as on face A.
                        bool hasYaoXianTex = int.TryParse(yaoxian.YaoXianTex.ProductID, out yaoXianTexID) && productInfos.TryGetValue(yaoXianTexID, out P1);
                        if (hasYaoXianTex && ProductsListContainsIsHave(pros, yaoxian.YaoXianTex.ProductID, null, false))
                        {
                   
                                ProductDtos pTemp = new ProductDtos();
                                pTemp.RoomGUID = _room.gUID;
                                pTemp.productID = int.Parse(yaoxian.YaoXianTex.ProductID);
                                pTemp.wallpaintRGB = string.Empty;
                                pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                                pTemp.price = P1.DefaultFinallyPrice;
                                pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                                pTemp.IfShowPrice = P1.CanSell;
                                pTemp.imagepath = P1.SmallImageURL;
                                pTemp.name = P1.Name;
                                pTemp.isWucai = 1;
                                pTemp.count = 1;
                                pTemp.amount = P1.DefaultFinallyPrice;
                                pros.Add(pTemp);
                            

                        }
                        else if (hasYaoXianTex)
                        {
                            ProductDtos pTemp = GetProductsData(pros, yaoxian.YaoXianTex.ProductID, false);
                            pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                        }
                        if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0 && int.Parse(yaoxian.WallTex.ProductID) != 0 && productInfos.ContainsKey(int.Parse(yaoxian.WallTex.ProductID)))
                        {
                            P1 = productInfos[int.Parse(yaoxian.WallTex.ProductID)];
                            // maxGUID and secGUID come from whichever face the height scan used.
                            // When both faces are in the room, that was face A, so a B band's
                            // WallTex gets a strip area only if its GUID matches one of them.
                            if (ProductsListContainsIsHave(pros, yaoxian.WallTex.ProductID, null,false))
                            {
              
                                    ProductDtos pTemp = new ProductDtos();
                                    pTemp.RoomGUID = _room.gUID;
                                    pTemp.productID = int.Parse(yaoxian.WallTex.ProductID);
                                    pTemp.wallpaintRGB = string.Empty;
                                    if (yaoxian.GUID == maxGUID)
                                    {
                                        pTemp.area = tempArea1;
                                    }
                                    else if (yaoxian.GUID == secGUID)
                                    {
                                        pTemp.area = tempArea2;
                                    }
                                    pTemp.price = P1.DefaultFinallyPrice;
                                    pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                                    pTemp.IfShowPrice = P1.CanSell;
                                    pTemp.imagepath = P1.SmallImageURL;
                                    pTemp.name = P1.Name;
                                    pTemp.isWucai = 1;
                                    pTemp.count = 1;
                                    pTemp.amount = P1.DefaultFinallyPrice;
                                    pTemp.AreaSizeSquareMeters = P1.AreaSizeSquareMeters;
                                    pros.Add(pTemp);
                               
                            }
                            else
                            {
                                ProductDtos pTemp = GetProductsData(pros, yaoxian.WallTex.ProductID, false);
                                    if (yaoxian.GUID == maxGUID)
                                    {
                                        pTemp.area += tempArea1;
                                    }
                                    else if (yaoxian.GUID == secGUID)
                                    {
                                        pTemp.area += tempArea2;
                                    }
                            }
                        }
                    }
                }

                // The B skirting and top lines follow the face-A rules: area 0 and count 1 on a
                // new row, and no change on a repeat.
                if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0 && productInfos.ContainsKey(int.Parse(_wall.WallMeshBTiJiaoXianID)))
                {
                    Products P1 = productInfos[int.Parse(_wall.WallMeshBTiJiaoXianID)];
                    if (ProductsListContainsIsHave(pros, _wall.WallMeshBTiJiaoXianID, null, false))
                    {
                   
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(_wall.WallMeshBTiJiaoXianID);
                            pTemp.wallpaintRGB = string.Empty;
                            pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                            pTemp.price = P1.DefaultFinallyPrice;
                            pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                            pTemp.IfShowPrice = P1.CanSell;
                            pTemp.imagepath = P1.SmallImageURL;
                            pTemp.name = P1.Name;
                            pTemp.isWucai = 1;
                            pTemp.count = 1;
                            pTemp.amount = P1.DefaultFinallyPrice;
                            pros.Add(pTemp);
                        
                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallMeshBTiJiaoXianID, false);
                        pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                    }
                }
                if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0 && productInfos.ContainsKey(int.Parse(_wall.WallMeshBDingXianID)))
                {
                    Products P1 = productInfos[int.Parse(_wall.WallMeshBDingXianID)];
                    if (ProductsListContainsIsHave(pros, _wall.WallMeshBDingXianID, null, false))
                    {
             
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(_wall.WallMeshBDingXianID);
                            pTemp.wallpaintRGB = string.Empty;
                            pTemp.area = 0;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                            pTemp.price = P1.DefaultFinallyPrice;
                            pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                            pTemp.IfShowPrice = P1.CanSell;
                            pTemp.imagepath = P1.SmallImageURL;
                            pTemp.name = P1.Name;
                            pTemp.isWucai = 1;
                            pTemp.count = 1;
                            pTemp.amount = P1.DefaultFinallyPrice;
                            pros.Add(pTemp);
                        
                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, _wall.WallMeshBDingXianID, false);
                        pTemp.area = pTemp.area;//!!我想根据面积来判断，顶级踢脚线的面积都是单位
                    }
                }
                

            }

            // The wall id is recorded only after the wall is fully handled, so this call still
            // orders its openings. Later calls that find the id in alreadydetectionwall skip
            // ordering but still cut the areas.
            alreadydetectionwall = alreadydetectionwall + "_" + _wall.gUID;



        }

        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList room wall end");


            //波打线
        if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
        {
            // Floor borders are counted, not measured: each live border orders one unit of
            // BoDaXianTex and one of FloorTex, at catalogue price when productInfos has it and 0
            // otherwise.
            foreach (BoDaXianDto boda in _room.BoDaXianList)
            {
                if (boda.DeleteStatus == 1)
                {
                    continue;
                }
                //先处理波打线
   
                if (boda.BoDaXianTex.ProductID != null && boda.BoDaXianTex.ProductID.Length > 0)
                {
                    // The border ids go through int.Parse and must be numeric. Name and image stay
                    // unset until the final refresh pass.
                    if (ProductsListContainsIsHave(pros, boda.BoDaXianTex.ProductID, null, false))
                    {
              
                            //wallpaintRGB也就是Product的买库存id
                            ProductDtos pTemp = new ProductDtos();
                            pTemp.RoomGUID = _room.gUID;
                            pTemp.productID = int.Parse(boda.BoDaXianTex.ProductID);
                            pTemp.price = 0;
                            pTemp.count = 1;
                            pTemp.productPriceID = "0";
                            pTemp.amount = 0;

                            if (productInfos.ContainsKey(pTemp.productID))
                            {
                                Products PR = productInfos[pTemp.productID];

                                pTemp.price = PR.DefaultFinallyPrice;
                                pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                                pTemp.amount = PR.DefaultFinallyPrice;
                            }
                            pros.Add(pTemp);
                    }
                    else
                    {
                        ProductDtos pTemp = GetProductsData(pros, boda.BoDaXianTex.ProductID, false);
                        pTemp.count = pTemp.count + 1;
                        // Repeats add one unit at the stored price, as for openings.
                        pTemp.amount += pTemp.price;
                    }
                }

                    
                 
                                   
                if (boda.FloorTex.ProductID != null && boda.FloorTex.ProductID.Length > 0) 
                {    
                    if (ProductsListContainsIsHave(pros, boda.FloorTex.ProductID, null, false))
                    {                   
                        //wallpaintRGB也就是Product的买库存id
                        ProductDtos pTemp = new ProductDtos();
                        pTemp.RoomGUID = _room.gUID;
                        pTemp.productID = int.Parse(boda.FloorTex.ProductID);
                        pTemp.price = 0;
                        pTemp.count = 1;
                        pTemp.productPriceID = "0";
                        pTemp.amount = 0;

                        if (productInfos.ContainsKey(pTemp.productID))
                        {
                            Products P1 = productInfos[pTemp.productID];
                            pTemp.price = P1.DefaultFinallyPrice;
                            pTemp.productPriceID = P1.DefaultPriceID + string.Empty;
                            pTemp.amount = P1.DefaultFinallyPrice;
                        }
                        pros.Add(pTemp);
                    }
                    else
                    {
                        // A FloorTex id merges with any row of the same id, including rows from
                        // placed products or openings, and adds one unit at that row's stored
                        // price.
                        ProductDtos pTemp = GetProductsData(pros, boda.FloorTex.ProductID, false);
                        pTemp.count = pTemp.count + 1;
                        pTemp.amount += pTemp.price;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList bodaxian wucai end");
        //地面                         
        if (_room.floorTextureID != null && _room.floorTextureID.Length > 0 && int.Parse(_room.floorTextureID) > 0)
        {               
            // The floor id passed int.Parse in the test above. The floor row's area is the room
            // polygon area from PolygonAreas divided by exceptNum twice.
            if (ProductsListContainsIsHave(pros, _room.floorTextureID, null, false))
            {                  
                ProductDtos pTemp = new ProductDtos();
                pTemp.RoomGUID = _room.gUID;
                pTemp.productID = int.Parse(_room.floorTextureID);
                pTemp.wallpaintRGB = string.Empty;
                pTemp.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

                // Catalogue data here comes from fnGetProducts for this single id, not from the
                // batched productInfos, and AreaSizeSquareMeters is not assigned on this row.
                Products PR = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                pTemp.IfShowPrice = PR.CanSell;
                pTemp.imagepath = PR.SmallImageURL;
                pTemp.name = PR.Name;
                pTemp.isWucai = 1;
                pTemp.price = PR.DefaultFinallyPrice;
                pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                pTemp.count = 1;
                pTemp.amount = PR.DefaultFinallyPrice;
                pros.Add(pTemp);
            }
            else
            {
                // If a tile, texture or other row already uses the floor id, the floor polygon
                // area is added to that row.
                ProductDtos pTemp = GetProductsData(pros, _room.floorTextureID, false);
                pTemp.area = pTemp.area + DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;//如果房间里面存在拼花，就需要后期纠正地砖面积数据
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList floor end");
        //天花板
       
        if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && int.Parse(_room.ceilingTextureID) > 0)
        {            
            // Ceiling is added as a new row when none exists yet. An existing row with the same id
            // gains the ceiling area.
            if (ProductsListContainsIsHave(pros, _room.ceilingTextureID, null, false))
            {                      
                //增加天花板相关的数据
                ProductDtos pTemp = new ProductDtos();
                // The ceiling row uses the same polygon area as the floor row, because both are
                // computed from _room.PointGUIDList.
                pTemp.RoomGUID = _room.gUID;
                pTemp.productID = int.Parse(_room.ceilingTextureID);
                pTemp.wallpaintRGB = string.Empty;
                pTemp.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

                // As for the floor, the catalogue data comes from fnGetProducts, and
                // AreaSizeSquareMeters is not assigned on a new ceiling row.
                Products PR = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                pTemp.IfShowPrice = PR.CanSell;
                pTemp.imagepath = PR.SmallImageURL;
                pTemp.name = PR.Name;
                pTemp.isWucai = 1;
                pTemp.price = PR.DefaultFinallyPrice;
                pTemp.productPriceID = PR.DefaultPriceID + string.Empty;
                pTemp.count = 1;
                pTemp.amount = PR.DefaultFinallyPrice;
                pros.Add(pTemp);
            }
            else
            {
                ProductDtos pTemp = GetProductsData(pros, _room.ceilingTextureID, false);
                pTemp.area = pTemp.area + DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
            }
          }


        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList ceiling end");
        //吊顶暂时无面积  无法计算数据


        if (pros.Count > 0)
        {
            // Counts are derived only for rows with both a positive area and a positive
            // AreaSizeSquareMeters: count = ceil(area / 1000000 / AreaSizeSquareMeters). Example:
            // area 12500000 with 0.36 gives 12.5 / 0.36 ≈ 34.7, so the count is 35. Other rows
            // keep the count built above.
            foreach (var item in pros)
            {
                if (item.AreaSizeSquareMeters > 0 && item.area > 0)
                {
                    item.count = (int)Mathf.Ceil((float)(item.area / 1000000 / item.AreaSizeSquareMeters));
                }
            }

            // A final batch lookup covers every distinct product id in the list, including placed
            // products and openings whose names and images were never filled in above.
            Dictionary<int, Products> tempPros = new Dictionary<int, Products>();
            List<string> ids = new List<string>();        
            foreach (var item in pros)
            {
                if (!ids.Contains(item.productID + string.Empty))
                {
                    ids.Add(item.productID + string.Empty);
                }
                
            }
            CSencesController.Instance.GetProductInfoByProducts(string.Join(",", ids.ToArray()), out tempPros);
            foreach (var item in pros)
            {                
               
                // Rows found in the catalogue take saleability, image, name and crossed price from
                // it; rows not found keep their other fields but are marked not to show a price.
                if (tempPros.ContainsKey(item.productID))
                {
                    Products P=tempPros[item.productID];
                    item.IfShowPrice = P.CanSell;
                    item.imagepath = P.SmallImageURL;
                    item.name = P.Name;
                    item.CrossedPrice = P.DefaultCrossedPrice;
              
                }
				else{
					item.IfShowPrice=false;
					}
            }

        }


        ShareMethods.shareMethods.AddLogStrMessage("GetProductAndWuCaiList end");
    }
}
