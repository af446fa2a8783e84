/*
 * Places a product's 3D and 2D objects after it is edited in the 2D view, and maps a distance
 * along a wall to a 3D position. setShiPinHeightOrBedding handles a product only once per entry in
 * ShareMethods._2DModifyPro, and only when it is not in a group. It raycasts down from above the
 * product's plan coordinate to find what lies beneath. A mattress snaps to a bed's bed_point and
 * takes the bed's size, while other items rest on the furniture hit or on the floor. It then
 * derives the 3D scale from the ratio of real size to original size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour //下载 加载
{
    /// <summary>
    /// 返回距离墙起始点为cDistance的x,y,z
    /// </summary>
    /// <returns></returns>
    public Vector3 DistanceWallPos(RoomWallDto cWall,float distanceL)
    {
        // Gets the wall's start and end points, moves from the start toward the end by distanceL
        // and converts plan units to scene units by dividing by ShareMethods.exceptNum; plan y
        // becomes scene z and scene y is 0.
        RoomPointDto tempPointA = null;
        RoomPointDto tempPointB = null;
        ShareMethods.GetWallBeginAndEndPoint(cWall,out tempPointA,out tempPointB);
        Vector2 tempBeginV2 = new Vector2((float)tempPointA.x, (float)tempPointA.y);
        Vector2 tempEndV2 = new Vector2((float)tempPointB.x, (float)tempPointB.y);
        float cAngleTan = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempBeginV2, tempEndV2);
        // Vector2.MoveTowards clamps at the end point, so a distance longer than the wall returns
        // the wall's end. For example, from (0,0) toward (1000,0) by 300 it gives (300,0).
        Vector2 tempxy1 = Vector2.MoveTowards(tempBeginV2, tempEndV2, distanceL);
        float cx = tempxy1.x;
        float cy = tempxy1.y;
        Vector3 TempPos = new Vector3(cx / ShareMethods.exceptNum, 0, cy / ShareMethods.exceptNum);
        return TempPos;
    }
    public void setShiPinHeightOrBedding(Products proDto, string cProductGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding begin proDto = "+proDto.ID+"  cProductGUID = "+cProductGUID);
        RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(cProductGUID);
        // A missing or deleted product (DeleteStatus 1) is left untouched.
        if(curRoomProductDto==null|| curRoomProductDto.DeleteStatus==1)
        {
            return;
        }
        HouseGroupProduct tempGroup = null;
        HouseGroupProduct tempLevel1Group = null;
        if (curRoomProductDto != null)
        {
            //查找这个产品是否在分组中
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curRoomProductDto.gUID,out tempGroup,out tempLevel1Group);
        }
        // Products inside a group or a level-1 group are not repositioned here.
        if (tempGroup!=null||tempLevel1Group!=null)//如果产品在分组里面
        {
            return;
        }
        // The GUID must be queued in _2DModifyPro. Removing it below means a repeated call does
        // nothing until the product is queued again.
        if (ShareMethods.shareMethods._2DModifyPro == null || ShareMethods.shareMethods._2DModifyPro.Count <= 0 || !ShareMethods.shareMethods._2DModifyPro.Contains(cProductGUID))
        {
            return;
        }
        ShareMethods.shareMethods._2DModifyPro.Remove(cProductGUID);
        // coordinate, realSize and originalSize are '_'-separated strings. The code reads at least
        // two parts from each, and an optional third part of realSize and originalSize as height.
        string[] tempProPoint = curRoomProductDto.coordinate.Split('_');
        #region curRoomProductDto.realSize高度
        string[] tempRealsizes = curRoomProductDto.realSize.Split('_');
        string[] tempOriginalSize = curRoomProductDto.originalSize.Split('_');
        float cProductOldWidth = float.Parse(tempRealsizes[0]);
        float cProductOldLenght = float.Parse(tempRealsizes[1]);
        #endregion
        GameObject _3DProductGObj = ShareMethods.GetProduct3DGObj(cProductGUID);
        GameObject _2DProductGObj = ShareMethods.GetProductGObj(cProductGUID);
        Vector3 bedPoint = new Vector3(0, 0, 0);
        bool isBeddingInBed = false;
        // The product is first lifted to y = 2.7 so the downward rays start above the furniture
        // they should hit.
        float tempTargetFtureY = 2.7f;//家具将要摆放的高度值


        Vector3 productPhysicalPosInWorld = new Vector3((float.Parse(tempProPoint[0]) / ShareMethods.exceptNum), tempTargetFtureY, float.Parse(tempProPoint[1]) / ShareMethods.exceptNum);
        // All placement, height and scale work below runs only when both the 3D and the 2D object
        // exist.
        if (_3DProductGObj != null && _2DProductGObj != null)
        {
            _3DProductGObj.transform.localPosition = productPhysicalPosInWorld;
            #region 找床 开始
            Ray ray = new Ray(productPhysicalPosInWorld, Vector3.down);
            RaycastHit hit;
            // Mattresses look through every hit below them for a bed, not just the nearest hit, so
            // a mattress already lying on the bed does not block the search.
            if (proDto.CategoryID == 3175) // 床垫 判断下面的床 床垫
            {
                ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding proDto.categoryID==3175");
                RaycastHit[] hits = Physics.RaycastAll(productPhysicalPosInWorld, Vector3.down, 10000f);
                if (hits.Length > 0)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {
                        // Furniture meshes sit two levels below the product root, whose name
                        // begins with the product GUID before the first '_'.
                        if (hits[i].transform.CompareTag("Furniture")) 
                        {
                            string tempProGUIDStr = hits[i].transform.parent.parent.name.Split('_')[0];
                            RoomProductDto cHitProduct = ShareMethods.GetProductDataByGUID(tempProGUIDStr);
                            // A hit counts as a bed if its category is 1010, or 1160 when that bed
                            // is not already paired with this mattress.
                            if (cHitProduct != null && (cHitProduct.categoryID == 1010 || (cHitProduct.categoryID == 1160 && cHitProduct.BeddingGUID != curRoomProductDto.gUID)))//查找床
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding cHitProduct.categoryID == 1010");
                                GameObject _3DBedGameObj = hits[i].transform.parent.gameObject;
                                for (int j = 0; j < _3DBedGameObj.transform.childCount; j++)
                                {
                                    if (_3DBedGameObj.transform.GetChild(j).name.ToLower().Contains("bed_point"))
                                    {
                                        bedPoint = _3DBedGameObj.transform.GetChild(j).position;
                                        isBeddingInBed = true;
                                        // A bed holds one bedding. A different mattress already
                                        // linked to it (GUID longer than 5 characters) has its 3D
                                        // and 2D objects destroyed and is marked deleted.
                                        if (cHitProduct.BeddingGUID != null && cHitProduct.BeddingGUID.Length > 5 && cHitProduct.BeddingGUID != curRoomProductDto.gUID)
                                        {
                                            GameObject _3DddGObj = ShareMethods.GetProduct3DGObj(cHitProduct.BeddingGUID);
                                            if (_3DddGObj != null)
                                            {
                                                UnityEngine.Object.Destroy(_3DddGObj);
                                            }
                                            GameObject _2DddGObj = ShareMethods.GetProductGObj(cHitProduct.BeddingGUID);
                                            if (_2DddGObj != null)
                                            {
                                                UnityEngine.Object.Destroy(_2DddGObj);
                                            }
                                            RoomProductDto cdelDd = ShareMethods.GetProductDataByGUID(cHitProduct.BeddingGUID);
                                            if (cdelDd != null) { cdelDd.DeleteStatus = 1; }
                                        }
                                        // Links the bed and mattress in both directions, and
                                        // records the height the mattress now stands at.
                                        cHitProduct.BeddingGUID = curRoomProductDto.gUID;
                                        curRoomProductDto.BeddingGUID = cHitProduct.gUID;
                                        curRoomProductDto.marginFloor = _3DProductGObj.transform.localPosition.y * ShareMethods.exceptNum;
                                        string[] tempddProPoint = cHitProduct.realSize.Split('_');
                                        cProductOldWidth = float.Parse(tempddProPoint[0]);
                                        cProductOldLenght = float.Parse(tempddProPoint[1]);
                                        // The mattress takes the bed's width and length and keeps
                                        // its own height when its realSize has a third part.
                                        curRoomProductDto.realSize = tempddProPoint[0] + "_" + tempddProPoint[1] + (tempRealsizes.Length > 2 ? "_" + tempRealsizes[2] : "");//设置床垫的尺寸
                                        // The 2D texture and collider are sized from the bed's
                                        // size divided by ShareMethods.furnitureScale, so the plan
                                        // icon matches the bed.
                                        int tempWidth2D = (int)(float.Parse(tempddProPoint[0]) / ShareMethods.furnitureScale);
                                        int tempHeith2D = (int)(float.Parse(tempddProPoint[1]) / ShareMethods.furnitureScale);
                                        _2DProductGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = tempWidth2D;
                                        _2DProductGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = tempHeith2D;
                                        _2DProductGObj.GetComponent<BoxCollider>().size = new Vector3(tempWidth2D, tempHeith2D, 1);

                                        break;
                                    }
                                }
                                // Only the first qualifying bed in the hit array is used, even
                                // when it has no bed_point child. Physics.RaycastAll does not sort
                                // its hits by distance.
                                break;
                            }
                        }
                    }
                    
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding proDto.categoryID!=3175");
                // Non-mattress items use the single nearest hit. If nothing is hit, they rest on
                // the floor.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.CompareTag("Furniture"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding hit.transform tag Furniture");
                        // The item is stacked only when the object below is not already in its own
                        // OnProductsGUID list, so two products are never placed on each other in a
                        // loop.
                        if (hit.transform.parent != null && hit.transform.parent.parent != null && curRoomProductDto.OnProductsGUID != null && !curRoomProductDto.OnProductsGUID.Contains(hit.transform.parent.parent.name.Split('_')[0]))//判断下面有否家具
                        {
                            // marginFloor stores the hit height in plan units (scene y times
                            // exceptNum). UpProductGUID names the product underneath, and that
                            // product's OnProductsGUID list gains this item.
                            curRoomProductDto.marginFloor = hit.point.y * ShareMethods.exceptNum;
                            curRoomProductDto.UpProductGUID = hit.transform.parent.parent.name.Split('_')[0];
                            ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding getOnProductsGUIDStr");
                            RoomProductDto cUpProduct = ShareMethods.GetProductDataByGUID(curRoomProductDto.UpProductGUID);
                            if(cUpProduct!=null)
                            {
                                cUpProduct.OnProductsGUID = CHouse2D.cHouse2D.getOnProductsGUIDStr(cUpProduct.OnProductsGUID, curRoomProductDto.gUID, true);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding getOnProductsGUIDStr end");
                        }
                    }
                }
                else
                {
                    curRoomProductDto.marginFloor = 0;
                }
            }


            #endregion
            #region 设置家具产品放置的高度
            // A mattress takes bed_point's world position. The 2D object is moved to the matching
            // plan x/y, and its stored coordinate and marginFloor are rewritten from the new 3D
            // local position.
            if (isBeddingInBed)
            {
                ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding isBeddingInBed");
                _3DProductGObj.transform.position = bedPoint;
                _2DProductGObj.transform.localPosition = new Vector3(_3DProductGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DProductGObj.transform.localPosition.z * ShareMethods.exceptNum, _2DProductGObj.transform.localPosition.z);
                curRoomProductDto.marginFloor = ShareMethods.exceptNum * _3DProductGObj.transform.localPosition.y;
                curRoomProductDto.coordinate = _2DProductGObj.transform.localPosition.x+"_"+ _2DProductGObj.transform.localPosition.y;
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding !isBeddingInBed");
                // Default carpets lie just above the floor at 0.003 so they do not overlap it
                // visually. Other items go to marginFloor converted back to scene units. If a hit
                // was not furniture, marginFloor keeps its earlier value.
                if(proDto.proSort==ProduceSortList.defaultDiTanID)//垫子高度为0.003
                {
                    _3DProductGObj.transform.localPosition = new Vector3(_3DProductGObj.transform.localPosition.x, 0.003f, _3DProductGObj.transform.localPosition.z);
                }
                else
                {
                    _3DProductGObj.transform.localPosition = new Vector3(_3DProductGObj.transform.localPosition.x, (float)curRoomProductDto.marginFloor / ShareMethods.exceptNum, _3DProductGObj.transform.localPosition.z);
                }
            }
            #endregion 设置家具产品放置的高度
            #region 设置家具产品放置的大小
            ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding set scale");
            // Each axis scale is real size over original size. For a mattress on a bed, width and
            // length are the bed's. For example, realSize "1800_2000_250" with originalSize
            // "1500_2000_250" gives scale (1.2, 1, 1).
            float tempScaleX = cProductOldWidth / float.Parse(tempOriginalSize[0]);
            float tempScaleY = 1;
            // Height scale stays 1 unless both strings have a third part and the original height
            // is not "0", which also avoids dividing by zero.
            if(tempRealsizes.Length==3 && tempOriginalSize.Length==3 && tempOriginalSize[2]!="0")
            {
                tempScaleY= float.Parse(tempRealsizes[2]) / float.Parse(tempOriginalSize[2]);
            }
            float tempScaleZ = cProductOldLenght / float.Parse(tempOriginalSize[1]);
            // Wall-mounted items (a wallGUID that is not "_3DFloor") and category 7333 scale the
            // root object. Everything else scales its first child and leaves the root unscaled.
            if (curRoomProductDto.wallGUID != null && curRoomProductDto.wallGUID.Length > 0 && !curRoomProductDto.wallGUID.Contains("_3DFloor"))
            {
                _3DProductGObj.transform.localScale = new Vector3(tempScaleX, tempScaleY, tempScaleZ);
            }
            else if (curRoomProductDto.categoryID == 7333)//门窗
            {
                _3DProductGObj.transform.localScale = new Vector3(tempScaleX, tempScaleY, tempScaleZ);
            }
            else
            {

                _3DProductGObj.transform.GetChild(0).localScale = new Vector3(tempScaleX, tempScaleY, tempScaleZ);
            }
            #endregion 设置家具产品放置的大小
        }
        ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding end");
    }
}
