/*
 * Applies a dropped color or texture product to the scene object a drag ended on, records the
 * choice in the house data, and swaps in the image once it has been downloaded.
 * ModificationWallPaperData sorts the hit object into furniture parts, yaoxianfenqu partitions,
 * SGXFloor strips or wall meshes. It then updates the matching DTO and either starts the
 * CreateWallLoadingBox coroutine or reuses a placeholder that is already waiting.
 * CreateWallLoadingBox places a flat placeholder box on the target and starts or reuses a texture
 * load whose callback applies the image. Three dictionaries are shared: waitingLoadDic maps a
 * target key to the newest product id requested, _3DLoadingBoxDic maps box names to placeholder
 * objects, and loadingBoxs records box kinds. ModificationWallPaper and the setters clear matching
 * entries when an image arrives, and ModificationWallPaper applies a texture only if the waiting
 * entry still names the same product.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 下载资源并创建模型
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    //加载完成后修改墙纸
    private void ModificationWallPaperData(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        //构建当前设置墙面
        if (curHitObj == null)
        {
            // No hit object means the drop landed on nothing, so fnDragProDontAdd(true) is called
            // and no data changes.
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Names containing "furniture" but not "_floor" are treated as parts of a furniture
        // product; the hit part's parent holds the part meshes and the "_xnt" child that carries
        // the FurnitureInfo3D.
        if (curHitObj.name.ToLower().Contains("furniture") && !curHitObj.name.ToLower().Contains("_floor"))
        {
            GameObject furParentObj = null;
            GameObject furChilld = curHitObj.transform.parent.gameObject;
            // Searches the parent's children for the first one whose lower-cased name contains
            // "_xnt"; if none is found, this branch ends without calling fnDragProDontAdd.
            for (int i = 0; i < furChilld.transform.childCount; i++)
            {
                GameObject gg = furChilld.transform.GetChild(i).gameObject;
                if (gg.name.ToLower().Contains("_xnt"))
                {
                    furParentObj = furChilld.transform.GetChild(i).gameObject;
                    break;
                }
            }
            if (furParentObj != null)
            {
                FurnitureInfo3D furinfo = furParentObj.GetComponent<FurnitureInfo3D>();
                if (furinfo != null)
                {
                    // Only the two sorts defaultZhuZi and defaultLiang accept this texture; every
                    // other sort is refused with fnDragProDontAdd(true) before any data changes.
                    if (furinfo.myProSort == ProduceSortList.defaultZhuZi || furinfo.myProSort == ProduceSortList.defaultLiang)
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                    // The waiting key is the product GUID plus "_LiangZhuTexture", the suffix
                    // ModificationWallPaper uses to choose its furniture path. While this key is
                    // present, another drop on the same product changes no data and starts no
                    // download.
                    string liangZhuWaittingGUID = furinfo.myProGUID + "_LiangZhuTexture";
                    if (!waitingLoadDic.ContainsKey(liangZhuWaittingGUID))
                    { 
                        RoomProductDto cRoomDto = ShareMethods.GetProductDataByGUID(furinfo.myProGUID);
                        if (cRoomDto != null)
                        {
                            // The product id and image URL are stored on the room DTO and the
                            // layout is written before the loading box coroutine starts, so the
                            // saved layout already names the new texture.
                            cRoomDto.liangZhuTexProID = proDto.ID;
                            cRoomDto.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                            ShareMethods.shareMethods.writeCurHouseLayoutData();
                            StartCoroutine(createLiangZhuLoadingBox(cRoomDto, furParentObj,proDto));
                        }
                    }
                }
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
            }
        }
        else if (curHitObj.name.Contains("WallMesh") || curHitObj.CompareTag("yaoxianfenqu") || curHitObj.CompareTag("SGXFloor"))
        {
            // Wall meshes, yaoxianfenqu partitions and SGXFloor strips all accept the drop; each
            // sub-branch below looks up its own RoomWallDto.
            CSencesController.Instance.fnDragProDontAdd(false);
            RoomWallDto cWall = null;
            if (curHitObj.CompareTag("yaoxianfenqu"))
            {
                FurnitureInfo3D yaoxianInfo = curHitObj.GetComponent<FurnitureInfo3D>();
                YaoXianDto cYaoxianDto = yaoxianInfo.yaoXianDto;
                cWall = ShareMethods.GetWallDataByGUID(yaoxianInfo.yaoXianDto.WallGUID);
                // A product id of "0" means a plain color: proDto.Name is stored as the color, the
                // product fields are cleared, and the color is applied at once without any
                // download.
                if (proDto.ID == "0")
                {
                    if(cYaoxianDto.WallTex==null)
                    {
                        cYaoxianDto.WallTex = new MyTextureDto();
                    }
                    cYaoxianDto.WallTex.TexColor = proDto.Name;
                    cYaoxianDto.WallTex.ProductID = null;
                    cYaoxianDto.WallTex.ProductTexURL = null;
                    ChangeWallTextureColor(curHitObj, proDto);
                }
                else
                {
                    // For a textured product the color is cleared instead, and the partition waits
                    // under the wall's GUID in waitingLoadDic.
                    if (cYaoxianDto.WallTex == null)
                    {
                        cYaoxianDto.WallTex = new MyTextureDto();
                    }
                    cYaoxianDto.WallTex.ProductID = proDto.ID;
                    cYaoxianDto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    cYaoxianDto.WallTex.TexColor = null;
                    // A wall GUID already in waitingLoadDic means a download for this wall is
                    // still running. The entry is overwritten with the new product id, so the
                    // older download no longer matches when it completes.
                    if (waitingLoadDic.ContainsKey(cWall.gUID))
                    {
                        //说明此墙面已经在连接了，但还没有下载下来
                        waitingLoadDic.Remove(cWall.gUID);//修改之前的引用产品
                        if (!waitingLoadDic.ContainsKey(cWall.gUID))
                        {
                            waitingLoadDic.Add(cWall.gUID, proDto.ID);
                        }

                        // Partition and strip boxes are named with the wall GUID and a trailing
                        // underscore but no side letter, which matches the names
                        // CreateWallLoadingBox gives for parentnumber 0 and 1.
                        string boxKey = cWall.gUID + "_";
                        if (_3DLoadingBoxDic.ContainsKey(boxKey))
                        {
                            // If the placeholder still exists, its own waiting entry is pointed at
                            // the new product. The texture download then starts directly with
                            // setYaoXianFenQuTexture as the callback, and the box is reused
                            // instead of a new one being made.
                            if (_3DLoadingBoxDic[boxKey]!=null)
                            {
                                waitingLoadDic[boxKey] = proDto.ID;
                                addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, setYaoXianFenQuTexture, curHitObj, proDto);
                            }
                        }
                    }
                    else
                    {
                        // With no pending download, the wall is registered and a new placeholder
                        // is created; parentnumber 0 selects the partition layout in
                        // CreateWallLoadingBox.
                        if (!waitingLoadDic.ContainsKey(cWall.gUID))
                        {
                            waitingLoadDic.Add(cWall.gUID, proDto.ID);
                        }
                        StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, cWall, 0));
                    }

                }
            }
            else if (curHitObj.CompareTag("SGXFloor"))
            {
                //如果是石膏线
                GameObject xnt = CHouse3D_Drag.getXNT(curHitObj.transform.parent.parent.gameObject);
                // The product DTO comes from the FurnitureInfo3D on the object getXNT returns for
                // the strip's grandparent; its wallGUID selects the wall and its ProductFloor
                // record holds the texture.
                RoomProductDto wallRoomDto = xnt.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                cWall = ShareMethods.GetWallDataByGUID(wallRoomDto.wallGUID);
                // A color drop on an SGXFloor strip changes no data here, although
                // fnDragProDontAdd(false) has already been called.
                if (proDto.ID == "0")
                {
                }
                else
                {
                    // A previous product id that is set, is not "0" and is longer than one
                    // character is looked up and kept in tempProDto. setShiGaoXianFenQuTexture
                    // later passes it to Refresh3DWallMeshSGX along with the new product.
                    if (wallRoomDto.ProductFloor.ProductID != null && wallRoomDto.ProductFloor.ProductID != "0" && wallRoomDto.ProductFloor.ProductID.Length > 1)
                    {
                        tempProDto = CSencesController.Instance.fnGetProducts(wallRoomDto.ProductFloor.ProductID);
                    }
                    wallRoomDto.ProductFloor.ProductID = proDto.ID;
                    wallRoomDto.ProductFloor.ProductTexURL = proDto.FloorTexturedownloadURL;
                    // If the wall is already waiting, only the DTO is updated and this drop starts
                    // no new download.
                    if (waitingLoadDic.ContainsKey(cWall.gUID))
                    {
                        //说明此墙面已经在连接了，但还没有下载下来
                    }
                    else
                    {

                        if (!waitingLoadDic.ContainsKey(cWall.gUID))
                        {
                            waitingLoadDic.Add(cWall.gUID, proDto.ID);
                        }
                        // parentnumber 1 places the box at the strip's grandparent and uses
                        // setShiGaoXianFenQuTexture as the download callback.
                        StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, cWall, 1));
                    }
                }

            }
            else
            {
                // The wall is first looked up by the mesh's parent name. That result is replaced
                // by the first non-null, non-deleted wall in WallList whose GUID appears inside
                // the mesh name.
                cWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
                {
                    if (ShareMethods.currentProgramData.WallList[i] == null || ShareMethods.currentProgramData.WallList[i].DeleteStatus == 1) continue;
                    if (curHitObj.name.Contains(ShareMethods.currentProgramData.WallList[i].gUID))
                    {
                        cWall = ShareMethods.currentProgramData.WallList[i];//鸡肋代码，最开始跟踪墙面时没有搞清楚那个列表是哪个列表，为了防止两个名称不一致
                        break;
                    }
                }
                // The side is decided by an uppercase "A" anywhere in the mesh name, and any other
                // name is written to side B. For a color, isTexture is set to 2 and the color name
                // goes into both the flat fields and the WallMeshATex or WallMeshBTex record.
                if (proDto.ID == "0")
                {
                    ChangeWallTextureColor(curHitObj, proDto);
                    if (curHitObj.name.Contains("A"))
                    {
                        //计算画图所需要的数据

                        cWall.isTextureA = 2;
                        cWall.WallmeshATextureID = proDto.ID;
                        cWall.WallmeshAcolor = proDto.Name;

                        cWall.WallMeshATex.ProductID = proDto.ID;
                        cWall.WallMeshATex.TexColor = proDto.Name;

                    }
                    else
                    {
                        cWall.isTextureB = 2;
                        cWall.WallmeshBTextureID = proDto.ID;
                        cWall.WallmeshBcolor = proDto.Name;
                        cWall.WallMeshBTex.ProductID = proDto.ID;
                        cWall.WallMeshBTex.TexColor = proDto.Name;
                    }
                }
                else
                {
                    // For a texture, isTexture is set to 1 and both color fields are emptied, so
                    // the side no longer carries a color.
                    if (curHitObj.name.Contains("A"))
                    {
                        //计算画图所需要的数据
                        Debug.Log("是墙纸是墙纸是墙纸是墙纸");
                        cWall.isTextureA = 1;
                        cWall.WallmeshATextureID = proDto.ID;
                        cWall.WallMeshATex.ProductID = proDto.ID;

                        cWall.WallmeshAcolor = string.Empty;
                        cWall.WallMeshATex.TexColor = string.Empty;

                        // Only side A records TexSize: products of sort defaultQiangZhiID get
                        // "530_1050" and all others get "800_800". Side B keeps whatever TexSize
                        // it had before.
                        Products cProduct = CSencesController.Instance.fnGetProducts(proDto.ID);
                        if (cProduct.proSort == ProduceSortList.defaultQiangZhiID)
                        {
                            //墙纸:530*1050
                            cWall.WallMeshATex.TexSize = "530_1050";
                        }
                        else
                        {
                            //正常情况:800*800
                            cWall.WallMeshATex.TexSize = "800_800";
                        }
                    }
                    else
                    {
                        cWall.isTextureB = 1;
                        cWall.WallmeshBTextureID = proDto.ID;
                        cWall.WallMeshBTex.ProductID = proDto.ID;

                        cWall.WallmeshBcolor = string.Empty;
                        cWall.WallMeshBTex.TexColor = string.Empty;
                    }

                    // As in the partition branch, a pending wall has its waiting entry replaced
                    // with the newest product id, so the older download no longer matches when it
                    // arrives.
                    if (waitingLoadDic.ContainsKey(cWall.gUID))
                    {
                        //说明此墙面已经在连接了，但还没有下载下来
                        waitingLoadDic.Remove(cWall.gUID);//修改之前的引用产品
                        if (!waitingLoadDic.ContainsKey(cWall.gUID))
                        {
                            waitingLoadDic.Add(cWall.gUID, proDto.ID);
                        }

                        // The side letter comes from the lower-cased name, with "_b" checked
                        // before "_a". A mesh named "WallMesh_B" on wall "w1" gives the key
                        // "w1_B", which is the same name CreateWallLoadingBox gives its box.
                        string boxKey = cWall.gUID + "_" + (curHitObj.name.ToLower().Contains("_b") ? "B" : (curHitObj.name.ToLower().Contains("_a") ? "A" : ""));
                        if (_3DLoadingBoxDic.ContainsKey(boxKey))
                        {
                            // A new RoomProductDto carries the existing box name as its gUID into
                            // downLoadProductDtoAsset, and the box name is also passed as the key.
                            RoomProductDto cRoomDto = new RoomProductDto();
                            if (_3DLoadingBoxDic[boxKey]!=null)
                            {
                                waitingLoadDic[boxKey] = proDto.ID;
                                cRoomDto.gUID = _3DLoadingBoxDic[boxKey].name;
                                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, cRoomDto, boxKey);
                            }
                        }
                    }
                    else
                    {
                        if (!waitingLoadDic.ContainsKey(cWall.gUID))
                        {
                            waitingLoadDic.Add(cWall.gUID, proDto.ID);
                        }
                        // parentnumber 2 marks a wall mesh, so the box is centered on the mesh and
                        // turned to face the side that was hit.
                        StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, cWall,2));
                    }
                }
            }
        }
        else
        {
            // Any other hit object refuses the drop.
            CSencesController.Instance.fnDragProDontAdd(true);
        }
    }

    /// <summary>
    /// Builds a flat placeholder box on the drop target, registers it in the shared dictionaries,
    /// and starts or reuses the texture load. parentnumber 2 is a wall mesh, 1 is an SGXFloor
    /// strip, and any other value is a yaoxian partition. Nothing happens when proDto or its
    /// FloorTexturedownloadURL is null.
    /// </summary>
    public IEnumerator CreateWallLoadingBox(GameObject curHitObj, Products proDto,RoomWallDto cWall,int parentnumber)
    {
        // Waits one frame before the box is built.
        yield return 0;
        GameObject gaBox3D = null;
        Vector3 _pos = new Vector3(0, 0, 0);
        if (proDto != null && proDto.FloorTexturedownloadURL != null)
        {
            // Wall meshes use the midpoint of WallMeshInfo points 0 and 2, found by moving half
            // their distance from one toward the other. For example, (0,0,0) and (4,3,0) are 5
            // apart and give (2,1.5,0). Without a WallMeshInfo the box stays at the origin.
            if (parentnumber == 2)
            {
                if (curHitObj != null&&curHitObj.GetComponent<WallMeshInfo>()!=null)
                {
                    WallMeshInfo curWallMeshInfo = curHitObj.GetComponent<WallMeshInfo>();
                    _pos = Vector3.MoveTowards(curWallMeshInfo.points[0], curWallMeshInfo.points[2], Vector3.Distance(curWallMeshInfo.points[0], curWallMeshInfo.points[2]) / 2);
                }
            }
            else if (parentnumber == 1)
            {
                // SGX strips use their grandparent's position, and partitions use their own
                // position.
                _pos = curHitObj.transform.parent.parent.position;
            }
            else
            {
                _pos = curHitObj.transform.position;
            }
            // The box is flattened to 0.05 on Y, and its collider is given the same size in local
            // units.
            float x = 1;
            float y = 0.05f;
            float z = 1;
            Vector3 v3 = new Vector3(x, y, z);
            gaBox3D = Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, _pos, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation) as GameObject;
            gaBox3D.transform.localScale = v3;
            // The prefab's local rotation is kept so its X and Z angles can be reused in the side
            // rotation below.
            Vector3 ori = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            //给加载容器添加一个碰撞体
            BoxCollider boZ = gaBox3D.AddComponent<BoxCollider>();
            boZ.size = v3;
            string wallSideStr = string.Empty;
            if (parentnumber == 2)
            {
                if (curHitObj != null)
                {
                    // Each side is registered once in loadingBoxs under the wall GUID plus "_B" or
                    // "_A". Side B is turned a further 180 degrees about Y so the box faces the
                    // opposite side of the wall.
                    if (curHitObj.name.ToLower().Contains("_b"))
                    {
                        if (!loadingBoxs.ContainsKey(cWall.gUID + "_B"))
                        {
                            loadingBoxs.Add(cWall.gUID + "_B", "wall_b");
                        }
                        wallSideStr = "B";
                        gaBox3D.transform.Rotate(ori.x, -(ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name) + 180), ori.z);
                    }
                    else if (curHitObj.name.ToLower().Contains("_a"))
                    {
                        if (!loadingBoxs.ContainsKey(cWall.gUID + "_A"))
                        {
                            loadingBoxs.Add(cWall.gUID + "_A", "wall_a");
                        }
                        wallSideStr = "A";
                        gaBox3D.transform.Rotate(ori.x, -ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name), ori.z);
                    }
                }
            }
            else if (parentnumber == 1)
            {
                gaBox3D.transform.position = _pos;
            }
            else
            {
                // Partitions are registered in loadingBoxs under their own yaoxian GUID rather
                // than under the box name.
                YaoXianDto cYaoxianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                if (!loadingBoxs.ContainsKey(cYaoxianDto.GUID))
                {
                    loadingBoxs.Add(cYaoxianDto.GUID, "yaoxian");
                }
            }
            // The X angle is forced to -90 after any side rotation, and the Y turn from above is
            // kept.
            gaBox3D.transform.localEulerAngles = new Vector3(-90f, gaBox3D.transform.localEulerAngles.y, gaBox3D.transform.localEulerAngles.z);

            //设置GUID
            gaBox3D.name = cWall.gUID + "_" + wallSideStr;
            // The box name (wall GUID, an underscore and the side letter, which is empty for
            // strips and partitions) is the key for _3DLoadingBoxDic and waitingLoadDic. Parenting
            // the box to the hit object keeps its world position, and the box then moves and is
            // destroyed with the target.
            if (curHitObj != null)
            {
                gaBox3D.transform.parent = curHitObj.transform;
            }

            // A box with the same name replaces the older reference in the dictionary, but the
            // older object itself is not destroyed here.
            if (!_3DLoadingBoxDic.ContainsKey(gaBox3D.name))
            {
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }
            else
            {
                _3DLoadingBoxDic.Remove(gaBox3D.name);
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }

            // The box name is also entered in waitingLoadDic, so a wall waits under both its GUID
            // and its box name. The finishers remove both entries once the texture is applied.
            RoomProductDto cWallMesh = new RoomProductDto();
            cWallMesh.gUID = gaBox3D.name;
            if (!waitingLoadDic.ContainsKey(gaBox3D.name))
            {
                waitingLoadDic.Add(gaBox3D.name, proDto.ID);
            }
            //减小加载压力
            if (parentnumber == 2)
            {
                if (proDto.FloorTexturedownloadURL != null)
                {
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        downloadAssetEnd(proDto, cWallMesh, false, gaBox3D.name);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, cWallMesh, gaBox3D.name);
                    }
                }
                
            }
            else if (parentnumber == 1)
            {
                // The strip box's local rotation is reset after parenting, so the box takes the
                // strip's orientation.
                gaBox3D.transform.localEulerAngles = new Vector3(0f, 0, 0);
                // A URL already in downLoadWallTextureGObjs has had a download started before. The
                // strip is added to that URL's object list and no second download starts, and a
                // texture that is already cached is applied at once.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setShiGaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    // This is the first request for this URL, so the strip is registered and the
                    // download starts with setShiGaoXianFenQuTexture as the callback.
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, setShiGaoXianFenQuTexture, curHitObj, proDto);
                }
            }
            else
            {
                // Partitions follow the same pattern as strips, with setYaoXianFenQuTexture as the
                // callback.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setYaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, setYaoXianFenQuTexture, curHitObj, proDto);
                }
            }
        }
    }

    /// <summary>
    /// Callback for SGXFloor strips once a texture has loaded; a null texture is ignored and leaves
    /// every entry waiting. Each waiting entry whose product id matches proLocal has its box
    /// destroyed and is removed from waitingLoadDic, _3DLoadingBoxDic and loadingBoxs, which covers
    /// both the wall GUID key and the box name key.
    /// </summary>
    public void setShiGaoXianFenQuTexture(Texture2D texture, GameObject fenquObj, Products proLocal, string downloadURL)
    {
        if (texture != null)
        {
            //1.改变等待队列
            Dictionary<string, string> tempWaittingLoadDic = new Dictionary<string, string>(waitingLoadDic);
            // Loops over a copy because entries are removed from waitingLoadDic inside the loop,
            // and changing a Dictionary while enumerating it throws.
            foreach (string wal in tempWaittingLoadDic.Keys)
            {
                if (tempWaittingLoadDic[wal] == proLocal.ID)
                {
                    GameObject gg = null;
                    if (_3DLoadingBoxDic.ContainsKey(wal))
                    {
                        gg = _3DLoadingBoxDic[wal];
                    }
                    if (waitingLoadDic.ContainsKey(wal))
                    {
                        waitingLoadDic.Remove(wal);
                    }
                    if (gg != null)
                    {
                        UnityEngine.Object.Destroy(gg);
                    }
                    if (_3DLoadingBoxDic.ContainsKey(wal))
                    {
                        _3DLoadingBoxDic.Remove(wal);
                    }
                    if (loadingBoxs.ContainsKey(wal))
                    {
                        loadingBoxs.Remove(wal);
                    }
                }
            }

            // The material color is reset to white so the texture shows unchanged. tempProDto, as
            // last set in ModificationWallPaperData, is passed to Refresh3DWallMeshSGX.
            fenquObj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
            fenquObj.GetComponent<Renderer>().material.mainTexture = texture;
            //石膏线发光有个色差是由反射造成的
            ShareMethods.Refresh3DWallMeshSGX(fenquObj, texture, proLocal, tempProDto);
            //调整UV
            RoomProductDto tempRoomProductDto = ShareMethods.GetProductDataByGUID(fenquObj.transform.parent.parent.name);
            // UV values come from the ProductFloor record of the product named by the strip's
            // grandparent: the prefix "1_" sends TexSize, "0_" sends TexOffset and "2_" sends
            // TexAngle. Size and offset are sent only when non-empty, while the angle is always
            // sent, as just "2_" when TexAngle is null.
            if (tempRoomProductDto.ProductFloor.TexSize != null && tempRoomProductDto.ProductFloor.TexSize.Length > 0)
            {
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "1_" + tempRoomProductDto.ProductFloor.TexSize);
            }
            if (tempRoomProductDto.ProductFloor.TexOffset != null && tempRoomProductDto.ProductFloor.TexOffset.Length > 0)
            {
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "0_" + tempRoomProductDto.ProductFloor.TexOffset);
            }
            ShareMethods.SetYaoxianUVMeshChange(fenquObj, "2_" + tempRoomProductDto.ProductFloor.TexAngle);
        }
    }

    //改变产品材料等参数，保存数据
    public void setLiangOrZhuZiTexUV(RoomProductDto cRoomDto,GameObject furObj)
    {
        // realSize is read as width_height_length and parsed only when it has exactly three parts.
        // Parsing stops at the first failure, and any value not parsed stays 0. These sizes, the
        // parent's local scale and a texture size in millimeters give the tiling written to
        // furObj's main texture.
        string[] realSiseArray = cRoomDto.realSize.Split('_');
        float liangOrZhuZiWidth = 0f, liangOrZhuZiHeight = 0f, liangOrZhuZiLength = 0f;
        // x and y default to 1, which is the scale kept for any part name not listed below.
        float x=1.0f,y=1.0f;
        float parentLocalScaleX = furObj.transform.parent.localScale.x;
        float parentLocalScaleY = furObj.transform.parent.localScale.y;
        float parentLocalScaleZ = furObj.transform.parent.localScale.z;
        // The parent's "furniture_xnt" child supplies the product sort; without that child or its
        // FurnitureInfo3D, nothing changes.
        GameObject furnitureGObj = ShareMethods.GetSubGameObjectBySubName(furObj.transform.parent.gameObject, "furniture_xnt");
        if(furnitureGObj!=null)
        {
            FurnitureInfo3D furnitureInfo = furnitureGObj.GetComponent<FurnitureInfo3D>();
            if(furnitureInfo!=null)
            {
                if (realSiseArray.Length == 3 && float.TryParse(realSiseArray[0], out liangOrZhuZiWidth) && float.TryParse(realSiseArray[1], out liangOrZhuZiHeight) && float.TryParse(realSiseArray[2], out liangOrZhuZiLength))
                {
                }
                //为梁板是设置参数
                //一．梁的uv规则: 
                //1.用户设置了大小按用户的大小贴。
                //2.用户没设置的时候，XX顶贴图按产品库的贴图大小
                //3.没有产品库的使用参数化模型里的贴图
                Texture2D tessss = (Texture2D)furObj.GetComponent<Renderer>().material.mainTexture;
                Products pp = CSencesController.Instance.fnGetProducts(cRoomDto.liangZhuTexProID);
                int textureWidth, textureHeight;
                // Without a product record, getTextureWidthAndHeightToMillimeter receives the
                // material's texture with zero product dimensions, plus house height times
                // exceptNum times furnitureScale.
                if (pp == null)
                {
                   ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(tessss, 0, 0, (int)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out textureWidth, out textureHeight);

                }
                else
                {
                    // With a product record, its width and height from fnGetTextureWidthHeight are
                    // passed instead; defaultQiangZhuanID products are then fixed at 600 by 300.
                    double tempTextureW = 0, tempTextureH = 0;
                    CSencesController.Instance.fnGetTextureWidthHeight(pp.ID, out tempTextureW, out tempTextureH);
                    ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(tessss, (int)tempTextureW, (int)tempTextureH, (int)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out textureWidth, out textureHeight);
                    if (pp.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        textureWidth = 600;textureHeight =300;
                    }
                }
                // The chosen texture size is stored on cRoomDto before the tiling is computed.
                cRoomDto.liangZhuTexProTexWidth = textureWidth;
                cRoomDto.liangZhuTexProTexHeight = textureHeight;
                // For defaultLiang, parts furniture01/02 and 03/04 tile across the width: a width
                // of 300 over a textureWidth of 600 gives x 0.5, while y is 0.2 times the parent's
                // Y or Z scale. Parts furniture05/06 get 0,0, and other names keep 1,1.
                if (furnitureInfo.myProSort == ProduceSortList.defaultLiang)
                {
                    //梁底
                    if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                    {
                        x = liangOrZhuZiWidth / textureWidth;
                        y = 0.2f * parentLocalScaleY;
                    }
                    else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                    {
                        x = liangOrZhuZiWidth / textureWidth;
                        y = 0.2f * parentLocalScaleZ;

                    }
                    else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                    {
                        x = 0;
                        y = 0;
                    }
                    furObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(x, y));
                }
                else if (furnitureInfo.myProSort == ProduceSortList.defaultZhuZi)
                {
                    // pp is null when there is no product record for liangZhuTexProID; the
                    // default scale is then used.
                    if (pp != null && pp.proSort == ProduceSortList.defaultQiangZhiID)
                    {
                        // For defaultZhuZi with a defaultQiangZhiID texture, x is half the
                        // parent's X scale (01/02) or Z scale (03/04). y is length over
                        // textureHeight, so a length of 2400 over a height of 300 repeats 8 times.
                        if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                        {
                            x = 0.5f * parentLocalScaleX;
                            y = liangOrZhuZiLength / textureHeight;
                        }
                        else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                        {
                            x = 0.5f * parentLocalScaleZ;
                            y = liangOrZhuZiLength / textureHeight;
                        }
                        else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                        {
                            x = 0;
                            y = 0;
                        }
                    }
                    else if (pp != null && pp.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        // For defaultQiangZhuanID, x is the parent's scale divided by width over
                        // textureWidth (height over textureWidth for 03/04). With scale 2, width
                        // 300 and the fixed textureWidth of 600, x = 2 / 0.5 = 4. Other sorts, or
                        // no product, keep x and y at 1.
                        if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                        {
                            x = parentLocalScaleX / (liangOrZhuZiWidth / textureWidth);
                            y = liangOrZhuZiLength / textureHeight;
                        }
                        else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                        {
                            x = parentLocalScaleZ / (liangOrZhuZiHeight / textureWidth);
                            y = liangOrZhuZiLength / textureHeight;
                        }
                        else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                        {
                            x = 0;
                            y = 0;
                        }
                    }
                    // The scale is written to _MainTex for every defaultZhuZi part, including the
                    // 1,1 default.
                    furObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(x, y));
                }
            }
        }
    }

    /// <summary>
    /// 修改墙纸贴图,背景为渐变，贴图为图片
    /// </summary>
    /// <param name="proLocal"></param>
    /// <param name="cRoomDto"></param>
    /// <param name="waitingGUID"></param>
    private void ModificationWallPaper(Products proLocal,RoomProductDto cRoomDto,string waitingGUID)
    {
        // Finishes a download either for a furniture target, recognised by "_LiangZhuTexture" in
        // waitingGUID, or for a wall mesh described by cRoomDto. It returns at once for a null
        // product. In both paths the texture must already be in textureAssetDic under
        // FloorTexturedownloadURL, or nothing is applied.
        if (proLocal == null)
        {
            return;
        }
        if(waitingGUID.Contains("_LiangZhuTexture"))
        {
            Texture2D tex = null;
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
            {
                tex = ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];
            }

            // The match test reads a copy of waitingLoadDic, so it sees the entries as they were
            // on entry, before the removals below.
            Dictionary<string, string> tempWaittingLoadDic = new Dictionary<string, string>(waitingLoadDic);
            if (tex != null)
            {
                string pp = waitingGUID;
                {
                    // Applies only while the waiting entry still names this product; a later drop
                    // overwrites the entry and this result is then dropped.
                    if (tempWaittingLoadDic.ContainsKey(pp) && tempWaittingLoadDic[pp] == proLocal.ID)
                    {
                        if (_3DLoadingBoxDic.ContainsKey(pp))
                        {
                            GameObject tempMe = _3DLoadingBoxDic[pp];
                            if (tempMe != null)
                            {
                                // The furniture GUID is the text before the first underscore of
                                // the waiting key. The first child of its 3D object holds the part
                                // meshes, and the "_xnt" child is skipped.
                                string furGUID = waitingGUID.Split('_')[0];
                                GameObject product3dGObj = ShareMethods.GetProduct3DGObj(furGUID);
                                GameObject viewGameobj = product3dGObj.transform.GetChild(0).gameObject;
                                //遍历里面的班班块块
                                for (int i = 0; i < viewGameobj.transform.childCount; i++)
                                {
                                    GameObject partBan = viewGameobj.transform.GetChild(i).gameObject;
                                    if(partBan.name.ToLower().Contains("_xnt"))
                                    {
                                        continue;
                                    }
                                    // Each part gets the texture under a fixed grey tint and then
                                    // its UV scale from setLiangOrZhuZiTexUV. That method reads
                                    // the texture back from the material, so the texture must be
                                    // assigned first.
                                    partBan.GetComponent<Renderer>().material.color = new Color(0.94117647058f, 0.94117647058f, 0.94117647058f);
                                    partBan.GetComponent<Renderer>().material.mainTexture = tex;
                                    //set UV
                                    setLiangOrZhuZiTexUV(cRoomDto, partBan);
                                }
                                // The placeholder is destroyed at once and removed from both box
                                // dictionaries.
                                UnityEngine.Object.DestroyImmediate(tempMe);
                                _3DLoadingBoxDic.Remove(pp);
                            }
                            if (loadingBoxs.ContainsKey(pp))
                            {
                                loadingBoxs.Remove(pp);
                            }
                        }
                        //切换之后去掉等待队列里的产品记录，在字典里，两种GUID都存在的
                        if (waitingLoadDic.ContainsKey(pp))
                        {
                            waitingLoadDic.Remove(pp);
                        }
                        // The part before the first underscore is removed as well, covering the
                        // entry stored under the bare GUID.
                        if (waitingLoadDic.ContainsKey(pp.Split('_')[0]))
                        {
                            waitingLoadDic.Remove(pp.Split('_')[0]);
                        }
                    }

                    // In 3D the model status is set to DownloadComplete whenever a texture was
                    // found, even if the waiting entry no longer matched.
                    if (ShareMethods.is3D && proLocal != null)
                    {
                        CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                    }
                }
            }
        }
        else if(cRoomDto!=null)
        {
            //依附墙面的gui;
            string wallGUID = cRoomDto.gUID.Split('_')[0];
            //这面墙上的分区的gui;
            string wallMeshName = "WallMesh_" + cRoomDto.gUID.Split('_')[1];
            // cRoomDto.gUID is expected in the wallGUID_side form that CreateWallLoadingBox gives
            // its box names; the wall object is found from the part before the underscore.
            GameObject wallObj = ShareMethods.getWallObjectByGUID(wallGUID);
            Texture2D tex = null;
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
            {
                tex = ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];
            }

            Dictionary<string, string> tempWaittingLoadDic = new Dictionary<string, string>(waitingLoadDic);
            // Both the cached texture and the wall object must be present.
            if (tex != null && wallObj != null)
            {
                string pp = waitingGUID;
                {
                    if (tempWaittingLoadDic.ContainsKey(pp) && tempWaittingLoadDic[pp] == proLocal.ID)
                    {
                        if (_3DLoadingBoxDic.ContainsKey(pp))
                        {
                            GameObject tempMe = _3DLoadingBoxDic[pp];
                            if (tempMe != null)
                            {
                                // The box's parent is the wall mesh it was placed on. That mesh's
                                // material is replaced with GlobalObject.defWallMat while its
                                // previous tiling is kept, so the new texture starts from the
                                // default wall material.
                                if (tempMe.transform.parent != null)
                                {
                                    //把tempme的UV保存到本地
                                    GameObject WallMesh = tempMe.transform.parent.gameObject;
                                    Vector2 originalUV = WallMesh.GetComponent<Renderer>().material.mainTextureScale;
                                    WallMesh.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                    WallMesh.GetComponent<Renderer>().material.mainTextureScale = originalUV;
                                    //如果打开方案或者新建方案，不需要再修改replaceDatagram里的数据
                                    if (!isNewAndProgram)
                                    {
                                        // Outside new or opened programs, custom images on this
                                        // mesh (matched by wall GUID and mesh name) are marked
                                        // deleted with State 1, and entries already at 1 are
                                        // skipped.
                                        foreach (HouseUsedCustomImage cImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                                        {
                                            if (cImage.State == 1)
                                            {
                                                continue;
                                            }
                                            if (cImage.WallGUID == WallMesh.transform.parent.name && cImage.WallMeshName == WallMesh.name)
                                            {
                                                cImage.State = 1;//状态设置为1就表示删除
                                            }
                                        }
                                    }
                                    WallMesh.GetComponent<Renderer>().material.mainTexture = tex;
                                    //修改切换后贴图的方向
                                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(WallMesh.transform.parent.name);
                                    // shortestY starts at the house height and drops to the lowest
                                    // MarginFloor, divided by exceptNum times furnitureScale,
                                    // among non-deleted partitions on the same mesh side. With a
                                    // divisor of 1000, a margin of 900 gives 0.9.
                                    float shortestY = (float)ShareMethods.currentProgramData.houseHeight;
                                    if (wallDto != null)
                                    {
                                        foreach (YaoXianDto cYaoxian in wallDto.YaoXianList)
                                        {
                                            if (cYaoxian.DeleteStatus == 1)
                                            {
                                                continue;
                                            }
                                            // The side is compared case-insensitively: the text
                                            // after the underscore in the mesh name is checked
                                            // against the partition's WallMeshName.
                                            if (WallMesh.name.Split('_')[1].ToLower() == cYaoxian.WallMeshName.ToLower() && cYaoxian.MarginFloor / (ShareMethods.exceptNum * ShareMethods.furnitureScale) < shortestY)
                                            {
                                                shortestY = (float)cYaoxian.MarginFloor / (ShareMethods.exceptNum * ShareMethods.furnitureScale);
                                            }
                                        }
                                    }
                                    // The 3D wall refresh is skipped while a program is being
                                    // created or opened.
                                    if (!isNewAndProgram)
                                    {
                                        ShareMethods.Refresh3DWallMesh(WallMesh, tex, shortestY, isNewAndProgram, proLocal);
                                    }
                                }
                                // DestroyImmediate removes the box at once, so the child scan
                                // below only finds other objects with the same name.
                                UnityEngine.Object.DestroyImmediate(tempMe);
                                _3DLoadingBoxDic.Remove(pp);
                            }
                            if (loadingBoxs.ContainsKey(pp))
                            {
                                loadingBoxs.Remove(pp);
                            }
                        }
                        //切换之后去掉等待队列里的产品记录，在字典里，两种GUID都存在的
                        if (waitingLoadDic.ContainsKey(pp))
                        {
                            waitingLoadDic.Remove(pp);
                        }
                        if (waitingLoadDic.ContainsKey(pp.Split('_')[0]))
                        {
                            waitingLoadDic.Remove(pp.Split('_')[0]);
                        }
                    }
                    // Whether or not the entry matched, every child of the wall's "WallMesh_A"
                    // object named exactly waitingGUID is destroyed at the end of the frame.
                    // _3DLoadingBoxDic keeps only the newest box for each name, so older boxes
                    // with that name are cleared here.
                    if (waitingGUID.Contains("_A"))
                    {
                        GameObject wallMeshParent = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_" + "A");
                        if (wallMeshParent != null)
                        {
                            for (int i = 0; i < wallMeshParent.transform.childCount; i++)
                            {
                                GameObject meshCatche = wallMeshParent.transform.GetChild(i).gameObject;
                                if (meshCatche != null && meshCatche.name == waitingGUID)
                                {
                                    GameObject.Destroy(meshCatche);
                                }
                            }
                        }
                    }
                    // Side B is cleared the same way under "WallMesh_B".
                    if (waitingGUID.Contains("_B"))
                    {
                        GameObject wallMeshParent = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_" + "B");
                        if (wallMeshParent != null)
                        {
                            for (int i = 0; i < wallMeshParent.transform.childCount; i++)
                            {
                                GameObject meshCatche = wallMeshParent.transform.GetChild(i).gameObject;
                                if (meshCatche != null && meshCatche.name == waitingGUID)
                                {
                                    GameObject.Destroy(meshCatche);
                                }
                            }
                        }
                    }
                    // As in the furniture path, in 3D the status is set to DownloadComplete once a
                    // texture and a wall object have been found.
                    if (ShareMethods.is3D && proLocal != null)
                    {
                        CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                    }
                }
            }
        }
    }
}
