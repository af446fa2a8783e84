/*
 * Strips and re-downloads the textures of the products in the currently clicked room, and cancels
 * an unfinished BoDaXian drawing. refreshTextureByCurTextureQuality shows the loading indicator.
 * In 3D mode it calls removeCurAllGObjTex, which blanks each product renderer's main texture and
 * drops the cached Texture2D entries for those products. It then clears unused products and starts
 * the refreshTextureLoadingFile coroutine, which queues each eligible renderer and requests its
 * texture one frame apart. When no 3D view is active, it only hides the loading indicator again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


public partial class CHouse3D : MonoBehaviour {

    /// <summary>
    /// Static fields are shared by every CHouse3D instance and keep their contents until code
    /// clears them.
    /// </summary>
    public static List<GameObject> all3DWallParent = new List<GameObject>(); // 墙父级
    public static List<GameObject> all3DCeilingParent = new List<GameObject>(); // 天花父级
    public static List<GameObject> all3DFloorParent = new List<GameObject>(); // 地面父级
    public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>(); // 家具集合

    public static List<List<RoomPointDto>> clockwisePoints = new List<List<RoomPointDto>>();

    public static List<RoomPointDto> roomPoints = new List<RoomPointDto>();
    public static bool isRoam = false;

    public static bool isShowHideWallSwitch = true;
    private static bool isShowHideInterWall = false;

    //取消波打线
    public void cancelHandBoDaXian()
    {
        // Objects must be destroyed before the lists are cleared below, because the lists are the
        // only source of the GUIDs used to find them.
        foreach (BoDaXianWallDto wallDto in boDaXianWallList)
        {
            GameObject delObj = getBoDaXianObj(wallDto.GUID);
            if (delObj != null)
            {
                Destroy(delObj);
            }
        }
        // Points are looked up by temporaryGUID rather than GUID, so each point object is
        // registered under its temporary id.
        foreach (BoDaXianPointDto pointDto in boDaXianPointList)
        {
            GameObject delObj = getBoDaXianObj(pointDto.temporaryGUID);
            if (delObj != null)
            {
                Destroy(delObj);
            }
        }
        // Clearing both lists and dropping the drawing flags leaves no partial line behind, so the
        // next drawing starts from empty lists.
        boDaXianPointList.Clear();
        boDaXianWallList.Clear();
        isBeginDrawBoDaXian = false;
        setBoDaXianOpenDrawState(false);
    }

    #region 切换纹理清晰度

    //切换材质
    public void refreshTextureByCurTextureQuality()
    {
        ShareMethods.shareMethods.AddLogStrMessage("refreshTextureByCurTextureQuality begin");
        CUserInterface.fnSetLoading("1");
        List<string> proIDs = null;
        // Textures are only stripped in 3D mode; proIDs stays null otherwise.
        if (ShareMethods.is3D)
        {
            removeCurAllGObjTex(out proIDs);
        }
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        // If the clicked room GUID resolves to no room, clearDontUsedProByIDs gets null for both
        // the id list and the room.
        if (roomDto != null)
        {
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDto), roomDto);
        }
        else
        {
            ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
        }

        if (ShareMethods.is3D)
        {
            // Reloading runs as a coroutine because it waits a frame between download requests;
            // the loading indicator is not reset here.
            StartCoroutine(refreshTextureLoadingFile(proIDs));
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }

    //重新加载材质
    IEnumerator refreshTextureLoadingFile(List<string> proIDs)
    {
        // waitingSetTexGObjs is refilled on every run, so it holds only the renderers queued by
        // the latest reload.
        waitingSetTexGObjs.Clear();

        //重新加载材质
        foreach (RoomProductDto fur in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (fur == null || fur.DeleteStatus == 1)
            {
                continue;
            }

            // Only products whose RoomDtoGuid contains the clicked room's GUID are reloaded, the
            // same filter removeCurAllGObjTex uses.
            if (fur.RoomDtoGuid != null && fur.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                GameObject gObj = ShareMethods.GetProduct3DGObj(fur.gUID);
                if (gObj != null)
                {
                    ProductModelTextures textureData = CSencesController.Instance.fnGetProductModelTextures(fur.MakeupID);

                    GameObject xnt = CHouse3D_Drag.getXNT(gObj);
                    if (xnt != null && textureData != null)
                    {
                        FurnitureInfo3D furData = xnt.GetComponent<FurnitureInfo3D>();
                        // The model is expected as product object, then its first child, then
                        // renderer children; only that first child's direct children are visited.
                        if (gObj.transform.childCount > 0)
                        {
                            GameObject subObj = gObj.transform.GetChild(0).gameObject;
                            if (subObj != null)
                            {
                                if (subObj.transform.childCount > 0)
                                {
                                    for (int i = 0; i < subObj.transform.childCount; i++)
                                    {
                                        GameObject childobj = subObj.transform.GetChild(i).gameObject;
                                        // Name checks are case-insensitive, so children named like
                                        // "Bed_Point" or "XNT" are skipped; children without a
                                        // Renderer are skipped too.
                                        if (childobj != null && !childobj.name.ToLower().Contains("bed_point") &&
                                            !childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                                        {
                                            waitingSetTexGObjs.Add(childobj);

                                            // Waiting for the end of the frame before each request
                                            // spreads downloads across frames, one per renderer.
                                            yield return new WaitForEndOfFrame();
                                            // The full-size and small texture URLs with their
                                            // sizes are passed together, and
                                            // DownLoadMainTextureCallBacks receives the child
                                            // object to apply the result to.
                                            DownloadManage.downloadManage.downloadTestureAsset2(textureData.ImageU3DUrl, 
                                            textureData.ImageU3DFileResourceSize, 
                                            textureData.smallImageU3DUrl, 
                                            textureData.smallImageU3DUrlResourceSize, 
                                            new DownloadManage.DownLoadTextureCallBack(DownLoadMainTextureCallBacks), childobj, furData.dtoParms);

                                            if (childobj != null && childobj.GetComponent<Renderer>() != null &&
                                                childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                                            {
                                                // Only opaque materials (alpha of at least 1) are
                                                // reset to white; transparent ones keep their tinted
                                                // color and alpha.
                                                if (childobj.GetComponent<Renderer>().material.color.a >= 1)
                                                {
                                                    childobj.GetComponent<Renderer>().material.color = Color.white;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        // The flag is set only after every queued request has been issued.
        changeTextureQuality = true;
    }

    //清空当前材质
    public void removeCurAllGObjTex(out List<string> proIDs)
    {
        // Each product id is added once even when several of its renderers lose their texture.
        proIDs = new List<string>();
        //清空当前材质
        foreach (RoomProductDto fur in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (fur == null || fur.DeleteStatus == 1)
            {
                continue;
            }

            if (fur.RoomDtoGuid != null && fur.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                GameObject gObj = ShareMethods.GetProduct3DGObj(fur.gUID);
                if (gObj != null && gObj.transform.childCount > 0 && gObj.transform.GetChild(0) != null)
                {
                    GameObject subObj = gObj.transform.GetChild(0).gameObject;
                    if (subObj.transform.childCount > 0)
                    {
                        for (int i = 0; i < subObj.transform.childCount; i++)
                        {
                            GameObject childobj = subObj.transform.GetChild(i).gameObject;
                            // Renderers whose material lacks a _MainTex property are left alone
                            // and do not add their product id.
                            if (childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material.HasProperty("_MainTex"))
                            {
                                childobj.GetComponent<Renderer>().material.mainTexture = null;
                                if (!proIDs.Contains(fur.productID))
                                {
                                    proIDs.Add(fur.productID);
                                }
                            }

                        }
                    }
                }
            }
        }

        //在usedPro清空指定产品的纹理
        if (ShareMethods.shareMethods._3DUsedPro != null && ShareMethods.shareMethods._3DUsedPro.Keys.Count > 0 && proIDs.Count > 0)
        {
            // Only the fileURLs list inside each entry changes here, not the dictionary itself, so
            // iterating its Keys stays valid.
            foreach (string proKey in ShareMethods.shareMethods._3DUsedPro.Keys)
            {
                if (proIDs.Contains(proKey))
                {
                    UsedProDto product = ShareMethods.shareMethods._3DUsedPro[proKey];

                    if (product.fileURLs != null && product.fileURLs.Count > 0)
                    {
                        // Walking backward keeps the remaining indices valid while entries are
                        // removed from fileURLs; for example, with three URLs, removing index 2
                        // leaves indices 0 and 1 unchanged.
                        for (int i = product.fileURLs.Count - 1; i >= 0; i--)
                        {
                            string fileUrl = product.fileURLs[i];
                            //删除
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(fileUrl))
                            {
                                Texture2D tex = ShareMethods.shareMethods.textureAssetDic[fileUrl];
                                tex = null;
                                // Removing the URL from textureAssetDic, downloadedURL and the
                                // product's fileURLs together means a later request cannot find a
                                // cached copy and downloads the texture again.
                                ShareMethods.shareMethods.textureAssetDic.Remove(fileUrl);
                                ShareMethods.downloadedURL.Remove(fileUrl);
                                product.fileURLs.Remove(fileUrl); //_3DUsedPro
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion
}
