/*
 * Recomputes texture coordinates on wall, floor and product-surface meshes so that a texture tiles
 * at a given size, and records that size in the scene data. The file also holds lookups for
 * YaoXian and BoDaXian records, 2D room isolation, polygon point helpers and product grouping.
 * Each UV method follows the same steps. It measures the mesh's extent on two axes and converts it
 * with exceptNum and furnitureScale into the units of the texture size. It then normalises each
 * vertex to 0..1 across that extent, multiplies by extent over texture size, and passes the
 * vertices, new UVs and triangles to DrawMesh. The lookup and rendering methods walk
 * currentProgramData's room, wall, point and product lists and pass over records whose
 * DeleteStatus marks them deleted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

/// <summary>
///   <para>类说明: 共用的函数</para>
/// <para>创建日期:2015-07-09</para>
/// </summary>

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 重新计算墙纹理的相关参数
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    //该方法目前只应用的3d软包形状的背景上
    public static void Refresh3DWallMeshBaseLWSGX(GameObject meshGObj, float width, float height)
    {
        //获取当前产品的实际尺寸和原始尺寸
        //因为这是软包的形状是基于长、宽、高来放大缩小的
        RoomProductDto roomProductData = ShareMethods.GetProductDataByGUID(meshGObj.transform.parent.parent.name);
        // Recomputes UVs of a product surface from its x/z extent, stretched by how far the
        // product has been resized from its original size, so that a texture of width by height
        // tiles at that size. The product record is found by the name of the mesh's grandparent.
        // Both size strings are underscore-separated; index 0 is taken as the width and index 2 as
        // the height, so each needs at least three parts whenever the two strings differ.
        string[] newSizes = roomProductData.realSize.Split('_');
        string[] oldSizes = roomProductData.originalSize.Split('_');
        // The stretch factors stay 1 while the product keeps its original size; otherwise each is
        // new over old, e.g. realSize "1200_50_2400" against originalSize "600_50_1200" gives 2
        // for width and 2 for height.
        float newWidthTmp = 1f;
        float newHeightTmp = 1;

        // The comparison is on the raw strings, so two sizes written differently but equal in
        // value still take the division path, which then yields 1.
        if (roomProductData.realSize != roomProductData.originalSize)
        {
            newWidthTmp = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(newSizes[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oldSizes[0]);
            newHeightTmp = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(newSizes[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(oldSizes[2]);
        }

        MeshFilter oriMeshFilter = meshGObj.GetComponent<MeshFilter>();
        float newOriMeshFilterWidth = 0;
        float newOriMeshFilterHeight = 0;
        //重新计算未缩放的原始长宽
        foreach (Vector3 currentPoint in oriMeshFilter.mesh.vertices)
        {
            foreach (Vector3 nextPoint in oriMeshFilter.mesh.vertices)
            {
                if (Mathf.Abs(currentPoint.x - nextPoint.x) > newOriMeshFilterWidth)
                {
                    newOriMeshFilterWidth = Mathf.Abs(currentPoint.x - nextPoint.x);
                }
                if (Mathf.Abs(currentPoint.z - nextPoint.z) > newOriMeshFilterHeight)
                {
                    newOriMeshFilterHeight = Mathf.Abs(currentPoint.z - nextPoint.z);
                }
            }
        }
        // The extents are converted by exceptNum and furnitureScale into the units of width and
        // height, then stretched by the resize factors taken from realSize.
        newOriMeshFilterWidth = newOriMeshFilterWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale * newWidthTmp;
        newOriMeshFilterHeight = newOriMeshFilterHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale * newHeightTmp;

        //重新计算贴图UV
        Vector3[] vertices = oriMeshFilter.mesh.vertices;
        Vector2[] newUVsList = new Vector2[oriMeshFilter.mesh.vertices.Length];

        //将正常的长宽用原本对话框的宽度和高度去比例缩放，确保长宽比例正常保持显示
        float newWidth = newOriMeshFilterWidth / width;
        float newHeight = newOriMeshFilterHeight / height;

        // The UVs start as each vertex's x and z. They are shifted so the smallest value is 0,
        // divided by the largest so they span 0 to 1, and multiplied by the ratios, so U runs from
        // 0 to newWidth and V from 0 to newHeight.
        for (int i = 0; i < vertices.Length; i++)
        {
            newUVsList[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        // This pass finds only the minima; the maxima are found again after the shift, when every
        // value is at least 0 and the maximum equals the extent on that axis.
        float minXvalue = newUVsList[0].x;
        float minYvalue = newUVsList[0].y;
        float maxXvalue = newUVsList[0].x;
        float maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x < minXvalue)
            {
                minXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y < minYvalue)
            {
                minYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x - minXvalue, newUVsList[i].y - minYvalue);
        }
        maxXvalue = newUVsList[0].x;
        maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x > maxXvalue)
            {
                maxXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y > maxYvalue)
            {
                maxYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x / maxXvalue * newWidth, newUVsList[i].y / maxYvalue * newHeight);
        }
        // DrawMesh receives the original vertices and triangles together with the new UVs, and its
        // result replaces the filter's mesh.
        oriMeshFilter.mesh = DrawMesh(oriMeshFilter.mesh.vertices, newUVsList, oriMeshFilter.mesh.triangles);
    }

    /// <summary>
    /// 目前这个方法只在计算3D下面的墙体上起作用
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="proLocal"></param>
    /// <param name="texture"></param>
    public static void Refresh3DWallMeshSGX(GameObject meshGObj, Texture texture, Products proLocal, Products tempProDto)
    {
        // Retiles a wall surface for a texture. It first works out the texture's size through
        // getTextureWidthAndHeightToMillimeter, then records a texture size on the product's
        // ProductFloor. Finally it recomputes UVs from the mesh's x/z extent, as
        // Refresh3DWallMeshBaseLWSGX does but without any resize factor. proLocal and tempProDto
        // are compared by proSort to choose the stored size.
        int newWidth;
        int newHeight;
        // With no product, zeros are passed for the texture size; with a product, its stored
        // texture width and height from CSencesController are passed, truncated to int. Both calls
        // pass the house height converted by exceptNum and furnitureScale.
        if (proLocal == null)
        {
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, 0, 0, (int)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out newWidth, out newHeight);
        }
        else
        {
            double textureWidth = 0, textureHeight = 0;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out textureWidth, out textureHeight);
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, (int)textureWidth, (int)textureHeight, (int)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), out newWidth, out newHeight);
        }

        //贴图没有宽高的时候，使用计算出的宽高填充
        RoomProductDto curProduct = ShareMethods.GetProductDataByGUID(meshGObj.transform.parent.parent.name);
        // An empty or missing TexSize is first filled with the computed size; the rules below may
        // then overwrite it.
        if (curProduct.ProductFloor.TexSize == null || curProduct.ProductFloor.TexSize.Length < 1)
        {
            curProduct.ProductFloor.TexSize = newWidth + "_" + newHeight;
        }
        //根据当前产品与之前产品的分类（墙砖/墙纸）补充贴图尺寸
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto == null)
        { curProduct.ProductFloor.TexSize = 600 + "_" + 300; }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null && tempProDto.proSort == ProduceSortList.defaultQiangZhiID)
        { curProduct.ProductFloor.TexSize = 600 + "_" + 300; }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto == null)
        { curProduct.ProductFloor.TexSize = newWidth + "_" + newHeight; }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null && tempProDto.proSort == ProduceSortList.defaultQiangZhuanID)
        { curProduct.ProductFloor.TexSize = newWidth + "_" + newHeight; }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && tempProDto != null && tempProDto.proSort == ProduceSortList.defaultQiangZhiID)
        { curProduct.ProductFloor.TexSize = newWidth + "_" + newHeight; }


        // TexSize is only stored here; the UV scale below is taken from newWidth and newHeight,
        // not from TexSize.
        MeshFilter meshFilter = meshGObj.GetComponent<MeshFilter>();
        float newOriMeshFilterWidth = 0;
        float newOriMeshFilterHeight = 0;
        //重新计算未缩放的原始长宽
        foreach (Vector3 currentPoint in meshFilter.mesh.vertices)
        {
            foreach (Vector3 nextPoint in meshFilter.mesh.vertices)
            {
                if (Mathf.Abs(currentPoint.x - nextPoint.x) > newOriMeshFilterWidth)
                {
                    newOriMeshFilterWidth = Mathf.Abs(currentPoint.x - nextPoint.x);
                }
                if (Mathf.Abs(currentPoint.z - nextPoint.z) > newOriMeshFilterHeight)
                {
                    newOriMeshFilterHeight = Mathf.Abs(currentPoint.z - nextPoint.z);
                }
            }
        }
        newOriMeshFilterWidth = newOriMeshFilterWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        newOriMeshFilterHeight = newOriMeshFilterHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;

        //重新计算贴图UV
        Vector3[] vertices = meshFilter.mesh.vertices;
        Vector2[] newUVsList = new Vector2[meshFilter.mesh.vertices.Length];

        //将正常的长宽用原本对话框的宽度和高度去比例缩放，确保长宽比例正常保持显示
        float newWidth2 = newOriMeshFilterWidth / newWidth;
        float newHeight2 = newOriMeshFilterHeight / newHeight;

        // x and z become U and V; they are offset to start at 0, scaled to 0..1 by the maxima,
        // then multiplied by the repeat counts.
        for (int i = 0; i < vertices.Length; i++)
        {
            newUVsList[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        float minXvalue = newUVsList[0].x;
        float minYvalue = newUVsList[0].y;
        float maxXvalue = newUVsList[0].x;
        float maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x < minXvalue)
            {
                minXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y < minYvalue)
            {
                minYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x - minXvalue, newUVsList[i].y - minYvalue);
        }
        maxXvalue = newUVsList[0].x;
        maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x > maxXvalue)
            {
                maxXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y > maxYvalue)
            {
                maxYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x / maxXvalue * newWidth2, newUVsList[i].y / maxYvalue * newHeight2);
        }
        meshFilter.mesh = DrawMesh(meshFilter.mesh.vertices, newUVsList, meshFilter.mesh.triangles);
    }


    /// <summary>
    /// 重新绘制墙体的MESH
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="houseHeight"></param>
    public static void AccordingLengWidthRefreshMesh(GameObject meshGObj, float width, float height, float houseHeight)
    {
        // Retiles a wall or YaoXian area mesh. It stores width by height as its texture size in
        // the matching wall or YaoXianDto record. It then maps U along the wall's footprint and V
        // up its height, so the texture repeats every newWallWid by newWallHei units. The two ints
        // start as the truncated parameters and may be replaced below.
        int newWallWid = (int)width;
        int newWallHei = (int)height;


        //更新贴图尺寸数据
        RoomWallDto tmpRoomWallDto = null;
        // Only the tags "yaoxianfenqu" and "Wall" update stored data; a mesh with any other tag
        // still has its UVs recomputed.
        if (meshGObj.CompareTag("yaoxianfenqu"))
        {
            YaoXianDto tmpYaoXianDto = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            tmpRoomWallDto = ShareMethods.GetWallDataByGUID(tmpYaoXianDto.WallGUID);
            //当原本的尺寸为 699_699的时候，说明可能是强制移动导入的数据
            if (tmpYaoXianDto.WallTex.TexSize == "699_699")
            {
                //墙砖使用600_600的尺寸
                Products proF1Lo = CSencesController.Instance.fnGetProducts(tmpYaoXianDto.WallTex.ProductID);
                // Only this defaultQiangZhuanID case changes the size used for the UVs; every
                // other branch stores the truncated parameters and leaves newWallWid and
                // newWallHei as passed.
                if (proF1Lo.proSort == ProduceSortList.defaultQiangZhuanID)
                {
                    tmpYaoXianDto.WallTex.TexSize = "600_600";
                    newWallWid = 600;
                    newWallHei = 600;
                }
                else
                { tmpYaoXianDto.WallTex.TexSize = (int)width + "_" + (int)height; }
            }
            else
            { tmpYaoXianDto.WallTex.TexSize = (int)width + "_" + (int)height; }
        }
        else if (meshGObj.CompareTag("Wall"))
        {
            tmpRoomWallDto = ShareMethods.GetWallDataByGUID(meshGObj.transform.parent.name);
            // The side is chosen by letters in the object's name, with "A" tested first, so a name
            // containing both letters updates WallMeshATex and a name with neither updates
            // nothing.
            if (meshGObj.name.Contains("A"))
            {
                tmpRoomWallDto.WallMeshATex.TexSize = (int)width + "_" + (int)height;
            }
            else if (meshGObj.name.Contains("B"))
            {
                tmpRoomWallDto.WallMeshBTex.TexSize = (int)width + "_" + (int)height;
            }
        }




        //贴图尺寸为256x1024时，按700宽、层高计算
        if (newWallWid == 256 && newWallHei == 1024)
        {
            newWallWid = 700;
            newWallHei = (int)(houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale);
        }

        MeshFilter meshFilter = meshGObj.GetComponent<MeshFilter>();
        Vector3[] vertices = meshFilter.mesh.vertices;
        Vector2[] newUVsList = new Vector2[meshFilter.mesh.vertices.Length];



        //首先计算底面的坐标
        Vector3 aabbMin = meshFilter.mesh.bounds.min;
        Vector3 aabbMax = meshFilter.mesh.bounds.max;
        aabbMin = new Vector3(aabbMin.x, 0.0f, aabbMin.z);
        aabbMax = new Vector3(aabbMax.x, 0.0f, aabbMax.z);
        // When x and z fall as each other rises, the wall runs along the other diagonal, so the
        // reference corner is taken from that diagonal.
        Vector3 aabbCenter = meshFilter.mesh.bounds.center;
        // The sum gives the sign of the x/z covariance around the bounds centre. For a wall from
        // (0,4) to (3,0) the products are negative, so the z values of the two corners are swapped
        // and measuring starts at (0,4), an end of the wall, instead of at (0,0).
        float xzSpread = 0.0f;
        for (int i = 0; i < vertices.Length; i++)
        {
            xzSpread += (vertices[i].x - aabbCenter.x) * (vertices[i].z - aabbCenter.z);
        }
        if (xzSpread < 0.0f)
        {
            float tmpZ = aabbMin.z;
            aabbMin.z = aabbMax.z;
            aabbMax.z = tmpZ;
        }
        // The width is the footprint diagonal in texture units. The V scale uses the house height
        // rather than the mesh's own height, so it is always the house height over newWallHei.
        float orginalWidth = Vector3.Distance(aabbMin, aabbMax) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        float orginalHeight = houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        // Example: a 3000-unit wall with a 600 texture gives 5 repeats across, and a house height
        // of 2800 units with a 1024 texture gives about 2.73 repeats up.
        float newWidth = orginalWidth / newWallWid;
        float newHeight = orginalHeight / newWallHei;


        //然后开始重新映射长宽高
        for (int i = 0; i < vertices.Length; i++)
        {
            // U is the vertex's horizontal distance from the reference corner and V its raw
            // height, so a vertex at the far end gets the full wall length; the passes below shift
            // both to start at 0 and scale them to 0..newWidth and 0..newHeight.
            newUVsList[i] = new Vector2(Vector3.Distance(aabbMin, new Vector3(vertices[i].x, 0.0f, vertices[i].z)), vertices[i].y);
        }
        float minXvalue = newUVsList[0].x;
        float minYvalue = newUVsList[0].y;
        float maxXvalue = newUVsList[0].x;
        float maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x < minXvalue)
            {
                minXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y < minYvalue)
            {
                minYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x - minXvalue, newUVsList[i].y - minYvalue);
        }
        maxXvalue = newUVsList[0].x;
        maxYvalue = newUVsList[0].y;
        for (int i = 0; i < newUVsList.Length; i++)
        {
            if (newUVsList[i].x > maxXvalue)
            {
                maxXvalue = newUVsList[i].x;
            }
            if (newUVsList[i].y > maxYvalue)
            {
                maxYvalue = newUVsList[i].y;
            }
        }
        for (int i = 0; i < newUVsList.Length; i++)
        {
            newUVsList[i] = new Vector2(newUVsList[i].x / maxXvalue * newWidth, newUVsList[i].y / maxYvalue * newHeight);
        }
        meshFilter.mesh = DrawMesh(meshFilter.mesh.vertices, newUVsList, meshFilter.mesh.triangles);
    }





    /// <summary>
    /// Retiles a floor mesh in the x/z plane. It stores width by height in the FloorTex of the room
    /// named by the mesh, or of the mesh's BoDaXianDto. It then maps UVs so the texture repeats
    /// every width by height units, or a multiple of that when isDiBan is set. The stored size is
    /// written before the empty-mesh check, so the data changes even when nothing is remapped.
    /// </summary>
    public static void Refresh3DFloorMesh(GameObject meshGObj, float width, float height, bool isOld, bool isDiBan = false)
    {
        //更新地板的贴图尺寸
        if (meshGObj.CompareTag("Floor"))
        {
            RoomDto TmpRoomDtoData = ShareMethods.GetRoomDtoDataByGUID(meshGObj.name);

            TmpRoomDtoData.FloorTex.TexSize = (int)width + "_" + (int)height;
        }

        //有可能是博达线分区地板
        else if (meshGObj.CompareTag("boDaXianFenQu"))
        {
            FurnitureInfo3D furnitureInfo3DScript = meshGObj.GetComponent<FurnitureInfo3D>();
            BoDaXianDto tmpBoDaXianDto = furnitureInfo3DScript.boDaXianDto;
            tmpBoDaXianDto.FloorTex.TexSize = (int)width + "_" + (int)height;
        }

        MeshFilter meshfilter = meshGObj.GetComponent<MeshFilter>();

        Vector3[] vertices = meshfilter.mesh.vertices;
        Vector2[] uvs = new Vector2[meshfilter.mesh.vertices.Length];

        // Stops for a mesh with no vertices, since every pass below starts from element 0.
        if (vertices.Length == 0 || uvs.Length == 0)
        {
            return;
        }

        float minXvalue = vertices[0].x;
        float minYvalue = vertices[0].z;
        float maxXvalue = vertices[0].x;
        float maxYvalue = vertices[0].z;
        for (int i = 0; i < vertices.Length; i++)
        {
            if (vertices[i].x < minXvalue)
            {
                minXvalue = vertices[i].x;
            }
            if (vertices[i].z < minYvalue)
            {
                minYvalue = vertices[i].z;
            }
            if (vertices[i].x > maxXvalue)
            {
                maxXvalue = vertices[i].x;
            }
            if (vertices[i].z > maxYvalue)
            {
                maxYvalue = vertices[i].z;
            }
        }
        // These are the extents in x and z, converted by exceptNum and furnitureScale into the
        // units of the texture size.
        float orginalWidth = (maxXvalue - minXvalue) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        float orginalHeight = (maxYvalue - minYvalue) * ShareMethods.exceptNum * ShareMethods.furnitureScale;

        int fileWidth, fileHeight;
        //如果是底板地砖的话
        if (isDiBan) { fileWidth = (int)width * 2; fileHeight = (int)height * 17; }
        else { fileWidth = (int)width; fileHeight = (int)height; }

        float newWidth = orginalWidth / fileWidth;
        float newHeight = orginalHeight / fileHeight;

        // The extent search is repeated on the UV copy, which is shifted to 0 and scaled to
        // 0..newWidth and 0..newHeight.
        for (int i = 0; i < vertices.Length; i++)
        {
            uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        minXvalue = uvs[0].x;
        float minYvalue1 = uvs[0].y;
        maxXvalue = uvs[0].x;
        float maxYvalue1 = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < minXvalue)
            {
                minXvalue = uvs[i].x;
            }
            if (uvs[i].y < minYvalue1)
            {
                minYvalue1 = uvs[i].y;
            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - minXvalue, uvs[i].y - minYvalue1);
        }
        maxXvalue = uvs[0].x;
        maxYvalue1 = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > maxXvalue)
            {
                maxXvalue = uvs[i].x;
            }
            if (uvs[i].y > maxYvalue1)
            {
                maxYvalue1 = uvs[i].y;
            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x / maxXvalue * newWidth, uvs[i].y / maxYvalue1 * newHeight);
        }
        meshfilter.mesh = DrawMesh(meshfilter.mesh.vertices, uvs, meshfilter.mesh.triangles);
    }
    /// <summary>
    /// Plan-view counterpart of Refresh3DFloorMesh. It works in the x/y plane and stores no texture
    /// size. It does nothing when meshGObj is null or has no vertices.
    /// </summary>
    public static void Refresh2DFloorMesh(GameObject meshGObj, float width, float height, bool isDiBan)
    {
        MeshFilter meshfilter = null;
        if(meshGObj != null)
        { 
        meshfilter = meshGObj.GetComponent<MeshFilter>();
        Vector3[] vertices = meshfilter.mesh.vertices;
        Vector2[] uvs = new Vector2[meshfilter.mesh.vertices.Length];

        if (vertices.Length == 0)
        {
            return;
        }

        float minXvalue = vertices[0].x;
        float minYvalue = vertices[0].y;
        float maxXvalue = vertices[0].x;
        float maxYvalue = vertices[0].y;
        for (int i = 0; i < vertices.Length; i++)
        {
            if (vertices[i].x < minXvalue)
            {
                minXvalue = vertices[i].x;
            }
            if (vertices[i].y < minYvalue)
            {
                minYvalue = vertices[i].y;
            }
            if (vertices[i].x > maxXvalue)
            {
                maxXvalue = vertices[i].x;
            }
            if (vertices[i].y > maxYvalue)
            {
                maxYvalue = vertices[i].y;
            }
        }
        // The raw extents are not converted by exceptNum; instead the file size is divided by
        // furnitureScale, so one repeat covers fileWidth / furnitureScale mesh units.
        float orginalWidth = (maxXvalue - minXvalue);
        float orginalHeight = (maxYvalue - minYvalue);

        int fileWidth, fileHeight;

        //如果是底板地砖的话
        if (isDiBan) { fileWidth = (int)width * 2; fileHeight = (int)height * 17; }
        else { fileWidth = (int)width; fileHeight = (int)height; }

        // Example: an extent of 6 mesh units with fileWidth / furnitureScale equal to 2 gives 3
        // repeats across.
        float newWidth = orginalWidth / (fileWidth / furnitureScale);
        float newHeight = orginalHeight / (fileHeight / furnitureScale);

        for (int i = 0; i < vertices.Length; i++)
        {
            uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
        }
        minXvalue = uvs[0].x;
        float minYvalue1 = uvs[0].y;
        maxXvalue = uvs[0].x;
        float maxYvalue1 = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < minXvalue)
            {
                minXvalue = uvs[i].x;
            }
            if (uvs[i].y < minYvalue1)
            {
                minYvalue1 = uvs[i].y;
            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - minXvalue, uvs[i].y - minYvalue1);
        }
        maxXvalue = uvs[0].x;
        maxYvalue1 = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > maxXvalue)
            {
                maxXvalue = uvs[i].x;
            }
            if (uvs[i].y > maxYvalue1)
            {
                maxYvalue1 = uvs[i].y;
            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x / maxXvalue * newWidth, uvs[i].y / maxYvalue1 * newHeight);
        }
        meshfilter.mesh = DrawMesh(meshfilter.mesh.vertices, uvs, meshfilter.mesh.triangles);
            }
    }

    //根据视角切换控制三维控制旋转效果
    public void set3DCameraTBOrbitEnabled(bool isTrue)
    {
        // Sets orbit control of the 3D camera. While a BoDaXian or a ceiling partition is being
        // drawn, the TBOrbit component is switched off whatever isTrue is, and nothing else
        // happens.
        if (CHouse3D.cHouse3D.isBeginDrawBoDaXian || DrawCeilingPartition.current.isDrawCeilingState)
        {
            if (GlobalObject.camera3D.GetComponent<TBOrbit>().enabled == true)
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
            return;
        }
        else
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isTrue;

            // When orbiting is switched on while the current selection is a Furniture-tagged
            // object with a BoxCollider, its collider is disabled and OnTapChooseEnd ends that
            // selection.
            if (isTrue && DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
            {
                shareMethods.AddLogStrMessage("set3DCameraTBOrbitEnabled false 2016-03-09 liming 关闭选中物体");

                DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
                DrawWallSizeInfo.current.OnTapChooseEnd();
            }
        }
    }
    /// <summary>
    /// 根据窗帘、门帘区域guid获取yaoXianDto
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public YaoXianDto getYaoXianDtoByGUID(string guid)
    {
        // Finds the YaoXianDto whose GUID occurs inside the given string, searching every live
        // wall of every room not marked deleted. The test is a substring match, so guid may be a
        // longer name that embeds the GUID. The loops do not stop at a match, so the last match
        // found wins, and null is returned when none matches.
        YaoXianDto yaoXianDto = null;
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            RoomDto roomDto = currentProgramData.RoomList[i];
            if (roomDto.DeleteStatus == 1)
            {
                continue;
            }
            for (int j = 0; j < roomDto.WallGUIDList.Count; j++)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[j]);
                if (wallDto != null && wallDto.DeleteStatus == 0 && wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
                {
                    for (int k = 0; k < wallDto.YaoXianList.Count; k++)
                    {
                        YaoXianDto yaoxiandto = wallDto.YaoXianList[k];
                        if (guid.Contains(yaoxiandto.GUID))
                        {
                            yaoXianDto = yaoxiandto;
                        }
                    }
                }
            }
        }
        return yaoXianDto;
    }
    /// <summary>
    /// 根据窗帘、门帘区域的纹理guid
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public YaoXianDto getYaoXianDtoByFenquGUID(string guid)
    {
        // Runs the same search as getYaoXianDtoByGUID but tests each entry's WallTex.GUID instead
        // of its own GUID; the last match wins and null means none matched.
        YaoXianDto yaoXianDto = null;
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            RoomDto roomDto = currentProgramData.RoomList[i];
            if (roomDto.DeleteStatus == 1)
            {
                continue;
            }
            for (int j = 0; j < roomDto.WallGUIDList.Count; j++)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[j]);
                if (wallDto != null && wallDto.DeleteStatus == 0 && wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
                {
                    for (int k = 0; k < wallDto.YaoXianList.Count; k++)
                    {
                        YaoXianDto yaoxiandto = wallDto.YaoXianList[k];
                        if (guid.Contains(yaoxiandto.WallTex.GUID))
                        {
                            yaoXianDto = yaoxiandto;
                        }
                    }
                }
            }
        }
        return yaoXianDto;
    }
    /// <summary>
    /// 根据地面博达线分区的guid获取boDaXianDto
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public BoDaXianDto getBoDaXianDtoByFenquGUID(string guid)
    {
        // Returns the first BoDaXianDto, in room then list order, whose FloorTex.GUID occurs
        // inside guid, passing over deleted rooms and deleted entries. Unlike the YaoXian lookups
        // this stops at the first match, and it returns null when there is none.
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            RoomDto roomDto = currentProgramData.RoomList[i];
            if (roomDto.DeleteStatus == 1)
            {
                continue;
            }
            foreach (BoDaXianDto dto in roomDto.BoDaXianList)
            {
                if (dto.DeleteStatus == 1)
                {
                    continue;
                }
                if (guid.Contains(dto.FloorTex.GUID))
                {
                    return dto;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 根据博达线的guid获取该博达线所在的房间的guid
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public string getBoDaXianInRoomByBoDaXianGUID(string guid)
    {
        // Matches the BoDaXian GUID exactly rather than as a substring and keeps scanning, so if
        // several live rooms hold it the last room's gUID is returned; null when no live room
        // does.
        RoomDto tmpRoomDto = null;
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            RoomDto roomDto = currentProgramData.RoomList[i];
            if (roomDto.DeleteStatus == 1)
            {
                continue;
            }
            foreach (BoDaXianDto dto in roomDto.BoDaXianList)
            {
                if (dto.DeleteStatus == 1)
                {
                    continue;
                }
                if (guid == dto.GUID)
                {
                    tmpRoomDto = roomDto;
                }
            }
        }
        if (tmpRoomDto != null)
        {
            return tmpRoomDto.gUID;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 根据鼠标的右键选中的目标区域，设置该目标区域以外的区域渲染，还是不渲染
    /// </summary>
    /// <param name="curRoomDto">鼠标右键点击的房间数据</param>
    /// <param name="isRendered">isRendered为true代表渲染当前房间外的其他区域，当为false的时候代表当前房间外的其他区域不渲染</param>
    public void setRender2DRoom(RoomDto curRoomDto, bool isRendered)
    {
        // Shows or hides everything outside curRoomDto in the 2D view. This covers other rooms'
        // floors and BoDaXian objects, walls and points not listed by curRoomDto, and products
        // assigned to another room. Passing true reactivates the same set, so a call with false
        // followed by one with true restores the view. Walls and points listed by curRoomDto stay
        // untouched even if other rooms share them.
        int val = 20;
        if (isRendered) { val = 20; }
        else { val = 15; }

        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            if(curRoomDto.gUID != currentProgramData.RoomList[i].gUID)
            {
                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(currentProgramData.RoomList[i].gUID);
                if (roomDto != null && roomDto.DeleteStatus == 0)
                {
                    //隐藏/显示地板
                    GameObject curFloorGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.flools, currentProgramData.RoomList[i].gUID + "_myFloor");
                    if (curFloorGObj != null)
                    {
                        curFloorGObj.SetActive(isRendered);
                    }
                }

                //隐藏/显示博达线
                foreach (BoDaXianDto boDaXianDto in roomDto.BoDaXianList)
                {
                    if (boDaXianDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    foreach (BoDaXianWallDto tmpDto in boDaXianDto.BoDaXianWalls)
                    {
                        GameObject meshGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tmpDto.GUID);
                        if (meshGObj != null)
                        {
                            meshGObj.SetActive(isRendered);
                        }
                    }
                    GameObject boDaXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID);
                    if (boDaXianGObj != null)
                    {
                        boDaXianGObj.SetActive(isRendered);
                    }
                }
            }
        }
        

        for (int i = 0; i < currentProgramData.WallList.Count; i++)
        {
            // Walls and points are filtered by membership in curRoomDto's GUID lists, so ones
            // shared with the selected room stay visible.
            if (!curRoomDto.WallGUIDList.Contains(currentProgramData.WallList[i].gUID))
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(currentProgramData.WallList[i].gUID);
                if(wallDto != null && wallDto.DeleteStatus == 0)
                {
                    GameObject curWallGObj = ShareMethods.GetWallGObj(wallDto);
                    if (curWallGObj != null)
                    {
                        curWallGObj.SetActive(isRendered);
                    }
                }
            }
        }

        for (int i = 0; i < currentProgramData.PointList.Count; i++)
        {
            if (!curRoomDto.PointGUIDList.Contains(currentProgramData.PointList[i].gUID))
            {
                RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(currentProgramData.PointList[i].gUID);
                if (pointDto != null && pointDto.DeleteStatus == 0)
                {
                    GameObject curPointGObj = ShareMethods.GetPointGObj(pointDto);
                    if (curPointGObj != null)
                    {
                        curPointGObj.SetActive(isRendered);
                    }
                }
            }
        }
        for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto product = ShareMethods.GetProductDataByGUID(currentProgramData.RoomProductDtoList[i].gUID);
            // Products are filtered by their RoomDtoGuid field, not by where they stand.
            if (product != null && curRoomDto.gUID != product.RoomDtoGuid)
            {
                if (product != null && product.DeleteStatus == 0)
                {
                    GameObject curFurnitureGObj = ShareMethods.GetProductGObj(currentProgramData.RoomProductDtoList[i].gUID);
                    if (curFurnitureGObj != null)
                    {
                        curFurnitureGObj.SetActive(isRendered);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 判定当前两个点是否是按照房间的方向相邻的
    /// 房间为顺时针时，endPoint应为begPoint的下一个点
    /// 房间为逆时针时，endPoint应为begPoint的上一个点
    /// </summary>
    /// <param name="begPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public bool clockTwoPointsInRoom(Vector2 begPoint, Vector2 endPoint, List<Vector2> points)
    {
        // Returns true when endPoint is the neighbour that follows begPoint in the polygon's
        // winding: the next point for a clockwise list, the previous one otherwise, wrapping at
        // both ends. For a clockwise list A, B, C, begPoint C with endPoint A is true; for an
        // anticlockwise A, B, C, begPoint A needs endPoint C. Coordinates are compared by exact
        // float equality, and the result is false when begPoint is absent.
        bool twoPointsAddInClock = false;
        Vector2 endPoint_;
        bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(points);//判断当前正在构建的房间的顺时针情况
        //找到前两个相邻的点
        for (int j = 0; j < points.Count; j++)
        {
            if (points[j].x == begPoint.x)
            {
                if (points[j].y == begPoint.y)//表示找到了起始点
                {
                    //第一种情况,房间为顺时针方向
                    if (isClockwise)
                    {
                        if (j == points.Count - 1)
                        {
                            endPoint_ = points[0];
                        }
                        else
                        {
                            endPoint_ = points[j + 1];
                        }
                    }
                    //第二种情况,房间为逆时针方向
                    else
                    {
                        if (j == 0)
                        {
                            endPoint_ = points[points.Count - 1];
                        }
                        else
                        {
                            endPoint_ = points[j - 1];
                        }
                    }
                    if (endPoint.x == endPoint_.x && endPoint.y == endPoint_.y)
                    {
                        twoPointsAddInClock = true;
                        break;
                    }
                }
            }
        }
        return twoPointsAddInClock;
    }
    /// <summary>  
    /// 计算多边形重心
    /// 误差由算法中的中间过程的溢出和舍入导致。  
    /// </summary>  
    /// <param name="p">多边形坐标数组</param>  
    /// <returns></returns>  
    public static Vector2 polyCentriod(List<Vector2> p)
    {
        // Computes the area centroid by the shoelace formula. Each f is the cross product of an
        // edge's endpoints and nArea sums them to twice the signed area, so dividing the weighted
        // sums by 3 × nArea equals dividing by 6 × area. Example: the square
        // (0,0),(2,0),(2,2),(0,2) gives px = py = 24 and nArea = 8, so the centre is (1,1). Both
        // windings work because the signs cancel, and a zero-area input returns (0,0).
        Vector2 cp;
        cp = new Vector2();
        int i, j;
        double f;
        double px = 0;
        double py = 0;
        double nArea = 0;
        double tmp = 0;
        // j starts at the last index so the first edge runs from the last point back to the first,
        // closing the polygon.
        j = p.Count - 1;
        for (i = 0; i < p.Count; i++)
        {
            f = p[j].x * p[i].y - p[i].x * p[j].y;
            nArea += f;
            px += (p[i].x + p[j].x) * f;
            py += (p[i].y + p[j].y) * f;
            tmp += Mathf.Sqrt((p[i].x - p[j].x) * (p[i].x - p[j].x) + (p[i].y - p[j].y) * (p[i].y - p[j].y));//周长
            j = i;
        }
        if (nArea != 0) { cp = new Vector2((float)(px / (3 * (nArea))), (float)(py / (3 * nArea))); }

        return cp;
    }
    /// <summary>
    /// 利用递归计算多边形的重心
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static Vector2 CalPolygonCenterPoint(List<Vector2> list)
    {
        // Approximates the centre by fanning triangles from list[0], averaging each triangle's
        // vertices and recursing on those averages until one or two points remain. Each triangle
        // counts equally, with no area weighting. Example: the square (0,0),(2,0),(2,2),(0,2)
        // gives (4/3,2/3) and (2/3,4/3), whose midpoint is (1,1). Each level has two fewer points,
        // and an empty list returns (0,0).
        if (list.Count == 1)
        {
            return list[0];
        }
        else if (list.Count == 2)
        {
            return new Vector2((list[0].x + list[1].x) / 2, (list[0].y + list[1].y) / 2);
        }
        else if (list.Count >= 3)
        {
            List<Vector2> newPts = new List<Vector2>();
            for (int i = 1; i < list.Count - 1; i++)
            {
                newPts.Add(CalTriCenterPoint(list[0], list[i], list[i + 1]));
            }
            return CalPolygonCenterPoint(newPts);
        }
        return new Vector2(0.0f, 0.0f);
    }
    /// <summary>
    /// 计算三角形重心
    /// </summary>
    /// <param name="pt1"></param>
    /// <param name="pt2"></param>
    /// <param name="pt3"></param>
    /// <returns></returns>
    static Vector2 CalTriCenterPoint(Vector2 pt1, Vector2 pt2, Vector2 pt3)
    {
        // Takes the vertex average of three points, e.g. (0,0),(3,0),(0,3) gives (1,1).
        float fSumX = pt1.x + pt2.x + pt3.x;
        fSumX /= 3;
        float fSumY = pt1.y + pt2.y + pt3.y;
        fSumY /= 3;
        return new Vector2(fSumX, fSumY);
    }
    /// <summary>
    /// 删除多边形中处于同一直线上的三个点
    /// </summary>
    /// <param name="allPoints"></param>
    /// <returns></returns>
    public List<Vector2> deleteSameAxieInThreePoints(List<Vector2> allPoints)
    {
        // Removes points whose neighbours on both sides share its truncated x, or share its
        // truncated y, which makes it the middle of an axis-aligned straight run; the first and
        // last points wrap to each other. Coordinates are cut to int, so 3.9 and 3.1 count as the
        // same x. tmpPts refers to the same list as allPoints, so removals change the caller's
        // list and that same list is returned.
        List<Vector2> tmpPts = allPoints;
        for (int i = 0; i < allPoints.Count; i++)
        {
            Vector2 startPoint = new Vector2(), endPoint = new Vector2();
            Vector2 oriPoint = allPoints[i];
            if (i == 0)
            {
                startPoint = allPoints[allPoints.Count - 1];
                endPoint = allPoints[i + 1];
            }
            else if (i == allPoints.Count - 1)
            {
                startPoint = allPoints[i - 1];
                endPoint = allPoints[0];
            }
            else
            {
                startPoint = allPoints[i - 1];
                endPoint = allPoints[i + 1];
            }
            if (((int)startPoint.x == (int)oriPoint.x && (int)oriPoint.x == (int)endPoint.x) || ((int)startPoint.y == (int)oriPoint.y && (int)startPoint.y == (int)endPoint.y))
            {
                tmpPts.RemoveAt(i);//删除掉当前的元素
            }
        }
        return tmpPts;
    }

    /// <summary>
    /// 判定当前产品是否是品花
    /// </summary>
    /// <param name="proDto">产品的组合/业务/产品数据</param>
    /// <returns></returns>
    public bool CheckRoomProductIsPinHua(RoomProductDto proDto)
    {
        // A product counts as PinHua when PriceOptionalDetailGUID has more than five characters,
        // or otherwise when PriceOptionDetailID parses to a non-zero integer; a null product
        // returns false, and int.Parse throws FormatException for an ID that is not an integer.
        bool isPinHua = false;
        if (proDto != null && proDto.PriceOptionalDetailGUID != null && proDto.PriceOptionalDetailGUID != String.Empty && proDto.PriceOptionalDetailGUID.Length > 5)
        {
            isPinHua = true;
        }
        else if (proDto != null && proDto.PriceOptionDetailID != null && proDto.PriceOptionDetailID != String.Empty && int.Parse(proDto.PriceOptionDetailID) != 0)
        {
            isPinHua = true;
        }
        return isPinHua;
    }

    /// <summary>
    /// 添加组合
    /// </summary>
    /// <param name="selectedProGUID">当前选择的可组合的产品</param>
    /// <param name="selectedGroup">已做组合的产品</param>
    /// <param name="coordinate">包围框的坐标中心</param>
    /// <returns>返回添加的组合</returns>
    public HouseGroupProduct addGroup(List<String> selectedProGUID, List<HouseGroupProduct> selectedGroup, String coordinate)
    {
        // Builds a new root group from the chosen products and existing groups: Level 1, key "_",
        // no parent, angle 0 and FlipStatus "00". Each chosen product's GroupGUID is pointed at
        // it, and each chosen group's subtree is re-leveled and re-keyed under it by
        // ChangeGroupAllSubKeyAndLevel.
        HouseGroupProduct group = new HouseGroupProduct();
        group.GUID = Guid.NewGuid().ToString();
        group.HouseLayoutGUID = currentProgramData.gUID;
        if (selectedProGUID != null && selectedProGUID.Count > 0)
        {
            group.Products = String.Join(",", selectedProGUID.ToArray());
            for (int j = 0; j < selectedProGUID.Count; j++)
            {
                RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID(selectedProGUID[j]);
                if (roomProduct != null)
                {
                    roomProduct.GroupGUID = group.GUID;
                }
            }
        }
        group.ParentGUID = null;
        group.Level = 1;
        group.key = "_";
        group.angel = 0.0;
        group.coordinate = coordinate;
        group.FlipStatus = "00";
        //修改子孙节点的级数和前缀
        if (selectedGroup != null && selectedGroup.Count > 0)
        {
            foreach (HouseGroupProduct tmpGP in selectedGroup)
            {
                ChangeGroupAllSubKeyAndLevel(tmpGP, group.GUID);
            }
        }
        // The 2D parent node is created before setGroupRealSize runs, because that method looks
        // the node up by GUID and sets no realSize when it is missing; the group joins
        // groupProductList before its 3D node is added.
        GameObject lastAdd2DParentNode = addGroupParentNodeIn2D(group, selectedGroup, coordinate);
        currentProgramData.groupProductList.Add(group);
        addGroupParentNodeIn3D(group);
        setGroupRealSize(group, false);
        string tmpStr = string.Empty;
        // The room comes from the first product only when Products contains a comma, which means
        // at least two products. A single product or none falls to the first subgroup's
        // RoomDtoGUID, and with neither, RoomDtoGUID stays empty.
        if (group.Products != null && group.Products != String.Empty && group.Products.Contains(","))
        {
            string[] ss = group.Products.Split(',');
            RoomProductDto rp = ShareMethods.GetProductDataByGUID(ss[0]);
            tmpStr = rp.RoomDtoGuid;
        }
        else
        {
            List<HouseGroupProduct> allSubGroups = ShareMethods.shareMethods.GetGroupSubGroups(group);
            if (allSubGroups != null && allSubGroups.Count > 0)
            {
                tmpStr = allSubGroups[0].RoomDtoGUID;
            }
        }
        group.RoomDtoGUID = tmpStr;
        return group;
    }
    /// <summary>
    /// 计算组合的实际长宽
    /// </summary>
    /// <param name="cGroup"></param>
    /// <param name="isRotate"></param>
    public void setGroupRealSize(HouseGroupProduct cGroup, bool isRotate)
    {
        // Measures a group through the 2D objects of the product GUIDs returned by
        // GetGroupAllSubProduct, counting each object once. The min and max points from
        // getMinAndMaxPointInGroup are moved into houseAnchor's local space, and their x and y
        // spans are stored as realSize "width_height_0". For example, a local min of (1,2) and max
        // of (4,6) give "3_4_0".
        if (cGroup != null)
        {
            GameObject groupGObj = getGroupNodeObjIn2D(cGroup.GUID);
            if (groupGObj != null)
            {
                List<string> allChildProducts = GetGroupAllSubProduct(cGroup);
                List<GameObject> allProGroup = new List<GameObject>();
                for (int j = 0; j < allChildProducts.Count; j++)
                {
                    GameObject tmpGO = ShareMethods.GetProductGObj(allChildProducts[j]);
                    if (tmpGO != null && !allProGroup.Contains(tmpGO))
                    {
                        allProGroup.Add(tmpGO);
                    }
                }
                Vector2 minPos = new Vector2(), maxPos = new Vector2(), centerPos = new Vector2();
                ShareMethods.shareMethods.getMinAndMaxPointInGroup(allProGroup, null, out minPos, out maxPos, out centerPos);
                Vector3 tmpMinPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(minPos);
                Vector3 tmpMaxPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxPos);
                Vector3 tmpCentPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(centerPos);
                float tmpRealWidth = Mathf.Abs(tmpMinPos.x - tmpMaxPos.x);
                float tmpRealHeight = Mathf.Abs(tmpMinPos.y - tmpMaxPos.y);
                cGroup.realSize = tmpRealWidth + "_" + tmpRealHeight + "_0";
            }
        }
    }
}
