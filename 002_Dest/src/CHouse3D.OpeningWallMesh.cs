/*
 * Partial CHouse3D code that rebuilds a wall face's mesh around its doors and windows, plus
 * smaller scene helpers: mirroring a placed opening, finding a wall by GUID, setting ambient light
 * and texturing hardware models. CreateWinAndDoorWallMesh finds the WallMesh_A and WallMesh_B
 * children under the wall's parent object and rebuilds each face, taking the accurate-draw path
 * when ProviderType is 2. It then regenerates that face's TiJiaoXian and DingXian meshes.
 * ModificationSingleMesh_AccurateDraw takes the face's first four vertices as corners and lays
 * strips of quads beside, above and below each opening, leaving the opening unfilled. It then sets
 * UVs along the wall line, replaces the collider, and reapplies colour, texture tiling and custom
 * images for that face. Lengths from the data model are divided by ShareMethods.exceptNum before
 * they meet mesh coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

using BrareNia;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// GetFlipStatus yields the signs applied to the X and Z scale, while Y is always forced
    /// positive; taking Abs first means each call sets the mirror state rather than toggling it.
    /// </summary>
    public void MirrorOverturnDoorAndWindow(string MirrorValue, GameObject _3dObj)
    {
        // These starting values are overwritten, since GetFlipStatus assigns both through out
        // parameters.
        int x = 1;
        int y = 1;

        ShareMethods.GetFlipStatus(MirrorValue, out x, out y);
        _3dObj.transform.localScale = new Vector3(Mathf.Abs(_3dObj.transform.localScale.x) * x, Mathf.Abs(_3dObj.transform.localScale.y), Mathf.Abs(_3dObj.transform.localScale.z) * y);
    }

    /// <summary>
    /// Returns the first non-null wall parent whose name contains cGUID as a substring, or null
    /// when none does; CreateWinAndDoorWallMesh instead matches the name exactly.
    /// </summary>
    public GameObject getWallByGUID(string cGUID)//根据GUID查找墙
    {
        GameObject cObject = null;

        foreach (GameObject g in all3DWallParent)
        {
            if (g == null) { continue; }
            if (g.name.Contains(cGUID))
            {
                cObject = g;
                break;
            }
        }

        return cObject;
    }

    //调节光照强度挡风玻璃值
    public void ChangeNvironmentLight(float nvironment)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeNvironmentLight begin");

        float value = 0;
        // Both branches give 1 - 1.3 * |nvironment|, so +x and -x give the same grey: 0 gives 1
        // (white), 0.5 or -0.5 gives 0.35, and past about ±0.77 the components fall below zero.
        if (nvironment <= 0)
        {
            value = 1 - Mathf.Abs(nvironment * 1.3f);
        }
        else
        {
            value = 1 - nvironment * 1.3f;
        }
        RenderSettings.ambientLight = new Color(value, value, value);
        // The raw input is stored, not the computed grey level.
        ShareMethods.currentProgramData.lightvalue = nvironment;

        ShareMethods.shareMethods.AddLogStrMessage("ChangeNvironmentLight end");
    }

    /// <summary>
    /// Coroutine over the children of the furniture's first child. Parts whose lowercased name
    /// contains "xnt" are hidden. Every other part with a Renderer gets shader and textures from
    /// the first make-up entry of the first model, and, when a U3D image URL exists, a texture
    /// download answered through DownLoadMainTextureCallBacks.
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject furniture, Products productParms)//下载五金材质UV图并且贴图
    {
        // A null object, or one with no children, is left untouched.
        if (furniture != null && furniture.transform.childCount > 0 && furniture.transform.GetChild(0) != null)
        {
            for (int i = 0; i < furniture.transform.GetChild(0).childCount; i++)
            {
                GameObject childobj = furniture.transform.GetChild(0).GetChild(i).gameObject;
                if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                {
                    // Waiting on SetChildGObjShader processes the parts one after another, each
                    // finishing its shader setup before its download is requested.
                    yield return StartCoroutine(ShareMethods.shareMethods.SetChildGObjShader(childobj, productParms.ModelList[0].ModelMakeUPList[0].TextureList, productParms));

                    if (productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null && productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                    {
                        ProductModelTextures cModelTextures = productParms.ModelList[0].ModelMakeUPList[0];
                        // The result goes to DownLoadMainTextureCallBacks together with childobj
                        // and productParms.
                        DownloadManage.downloadManage.downloadTestureAsset2(cModelTextures.ImageU3DUrl, cModelTextures.ImageU3DFileResourceSize, cModelTextures.smallImageU3DUrl, cModelTextures.smallImageU3DUrlResourceSize, DownLoadMainTextureCallBacks, childobj, productParms);
                    }
                }
                else if (childobj.name.ToLower().Contains("xnt"))
                {
                    childobj.GetComponent<Renderer>().enabled = false;
                }
                // This runs for every child, including "xnt" ones whose renderer was just
                // disabled.
                if (childobj != null && childobj.GetComponent<Renderer>() != null)
                {
                    // Opaque materials are reset to white so the texture shows untinted, and
                    // transparent ones keep their colour. Children without a Renderer are skipped.
                    if (childobj.GetComponent<Renderer>().material.color.a >= 1f)
                    {
                        childobj.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
            }
        }
    }

    /******************   添加门窗  刷新墙体  ******************************************/

    #region 添加门窗  刷新墙体
    /// <summary>
    /// 创建门窗墙顶Mesh面
    /// </summary>
    /// <param name="_wall"></param>
    public void CreateWinAndDoorWallMesh(RoomWallDto _wall)
    {
        // A null wall returns before anything is logged.
        if (_wall == null) { return; }

        ShareMethods.shareMethods.AddLogStrMessage("CreateWinAndDoorWallMesh begin");

        // RefulshYaoXian is only called in 3D mode, and before either face is rebuilt.
        if (ShareMethods.is3D)//3D时候画墙顶墙角线
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wall, false);
        }

        GameObject wallMeshAParentGO = null;
        GameObject wallMeshBParentGO = null;
        // Parents are matched by exact name against gUID; if several match, the faces of the last
        // one win, and a face that stays null is skipped below.
        foreach (GameObject g in all3DWallParent)
        {
            if (g != null && _wall.gUID == g.name)
            {
                for (int i = 0; i < g.transform.childCount; i++)
                {
                    GameObject childWall = g.transform.GetChild(i).gameObject;
                    if (childWall.name == "WallMesh_A")
                    {
                        wallMeshAParentGO = childWall;
                    }
                    else if (childWall.name == "WallMesh_B")
                    {
                        wallMeshBParentGO = childWall;
                    }
                }
            }
        }

        GameObject wallMeshA_TiJiaoXianGO = null;
        GameObject wallMeshA_DingXianGO = null;
        float yAddTiJiaoXian = 0;
        float yAddDingXian = 0;
        // Each face is rebuilt with the opposite face passed in. Its TiJiaoXian and DingXian
        // objects are then looked up by GUID and side letter and regenerated; true marks the
        // TiJiaoXian call, false the DingXian one.
        if (wallMeshAParentGO != null)
        {
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ModificationSingleMesh_AccurateDraw(wallMeshAParentGO, _wall, wallMeshBParentGO);//重新绘制墙面，处理门窗洞口
            }
            else
            {
                ModificationSingleMesh(wallMeshAParentGO, _wall, wallMeshBParentGO);//重新绘制墙面，处理门窗洞口
            }


            ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out wallMeshA_TiJiaoXianGO, out wallMeshA_DingXianGO);
            if (wallMeshA_TiJiaoXianGO != null)
            {
                // Heights are divided by exceptNum to get scene units before being passed as the Y
                // offset.
                yAddTiJiaoXian = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(wallMeshA_TiJiaoXianGO, _wall, yAddTiJiaoXian, true, wallMeshAParentGO);
            }

            if (wallMeshA_DingXianGO != null)
            {
                yAddDingXian = _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(wallMeshA_DingXianGO, _wall, yAddDingXian, false, wallMeshAParentGO);
            }
        }

        if (wallMeshBParentGO != null)
        {
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ModificationSingleMesh_AccurateDraw(wallMeshBParentGO, _wall, wallMeshAParentGO);//重新绘制墙面，处理门窗洞口
            }
            else
            {
                ModificationSingleMesh(wallMeshBParentGO, _wall, wallMeshAParentGO);
            }

            // The wallMeshA_ variables are reused for face B's objects, paired with the B heights
            // and wallMeshBParentGO.
            ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out wallMeshA_TiJiaoXianGO, out wallMeshA_DingXianGO);
            if (wallMeshA_TiJiaoXianGO != null)
            {
                yAddTiJiaoXian = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(wallMeshA_TiJiaoXianGO, _wall, yAddTiJiaoXian, true, wallMeshBParentGO);
            }

            if (wallMeshA_DingXianGO != null)
            {
                yAddDingXian = _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(wallMeshA_DingXianGO, _wall, yAddDingXian, false, wallMeshBParentGO);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateWinAndDoorWallMesh end");
    }

    /// <summary>
    /// 当异常墙创建，以及门窗编辑后，针对门窗墙体形状的重置。 2015.11.3
    /// </summary>
    /// <param name="meshObj"></param>
    public void ModificationSingleMesh_AccurateDraw(GameObject meshObj, RoomWallDto _roomWallDto, GameObject meshObjOther)
    {
        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWallDto.gUID);

        // The current mesh supplies the face corners that every new vertex is placed relative to.
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;

        #region 顶点
        List<Vector3> vertices3 = new List<Vector3>();
        // Corners stay at indices 0-3 in the rebuilt mesh, so a later rebuild reads the same
        // corners. Edge 0→1 acts as the top, since the lintel height is measured down from
        // vertices3[0].y, and edge 3→2 is the bottom, where sill points go.
        for (int count = 0; count < 4; count++)
        {
            vertices3.Add(mesh.vertices[count]);
        }

        // houseHeight is used without exceptNum; it caps opening heights and is the UV height
        // divisor.
        float wallHeight = (float)ShareMethods.currentProgramData.houseHeight;

        bool isEditDoorOrWindow = false;//不能判断原来的墙是否有门窗，原因在于Mesh还没这么精确作画。
        if (_gaiaWall.GetDoubleFaceAttachments().Count > 0)
        {
            List<MyDoorWinInWall> windoors = null;

            GetDoorWinListByGaiaWall(_gaiaWall, out windoors);

            // With attachments but no door or window returned, the flag stays false and the loop
            // adds no triangles, so the no-opening path below runs Create3DWallMesh.
            if (windoors.Count > 0)
            {
                isEditDoorOrWindow = true;
            }

            List<int> meshTriangles = new List<int>();

            int normalIndex = 0;//下过渡竖条索引（紧连左底角）
            int izIndex = 3;//右底角索引（紧连下过渡竖条）

            // Each opening adds a pier quad from the previous right edge to its own left edge,
            // then a lintel quad above and a sill quad below when those exist. The previous right
            // edge is normalIndex (top) and izIndex (bottom), or corners 0 and 3 for the first
            // opening. The opening gets no triangles, which leaves the hole, and the piers only
            // tile correctly when openings come in increasing marginLeft order.
            for (int i = 0; i < windoors.Count; i++)
            {
                MyDoorWinInWall _windoor = windoors[i];
                float length = 0;
                float window_height = 0;
                float doorwin_HeightFromGround = 0;
                // Without an attachment the opening has zero length and height; a null
                // HeightFromGround counts as 0, so no sill quad is built.
                if (_windoor.doubleFaceAttachment != null)
                {
                    length = ((Specification2)_windoor.doubleFaceAttachment.Specification).Length / ShareMethods.exceptNum;
                    window_height = _windoor.doubleFaceAttachment.Specification.Height / ShareMethods.exceptNum;
                    if (_windoor.doubleFaceAttachment.HeightFromGround != null)
                    {
                        doorwin_HeightFromGround = _windoor.doubleFaceAttachment.HeightFromGround.Value / ShareMethods.exceptNum;
                    }
                }

                float marginLeft = 0;
                float endMarginLeft = 0;

                float exceptMarginLeft = 0;

                Vector2 StartingPoint = new Vector2(_gaiaWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, _gaiaWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
                Vector2 EndingPoint = new Vector2(_gaiaWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, _gaiaWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);

                bool AAA = false;
                Vector2 B_Point = new Vector2(vertices3[0].x, vertices3[0].z);
                // C_Point is the foot of the perpendicular from corner 0 onto the wall's centre
                // line. When AAA is false, the offset is twice C_Point's distance to the start
                // (face A) or end (face B), e.g. 0.1 gives 0.2; ProviderVersion 2 turns the offset
                // off.
                Vector2 C_Point = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(StartingPoint, EndingPoint, B_Point, out AAA);
                if (!AAA)
                {
                    if (meshObj.name.Contains("_B"))
                    {
                        exceptMarginLeft = Vector2.Distance(C_Point, EndingPoint) * 2;
                    }
                    else
                    {
                        exceptMarginLeft = Vector2.Distance(C_Point, StartingPoint) * 2;
                    }
                }


                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    exceptMarginLeft = 0;
                }

                // _windoor.marginLeft is the opening's centre along the face: centre 1.5, length
                // 0.9 and no offset give the span 1.05 to 1.95. Only the start is clamped at 0;
                // the end is not limited to the wall length.
                marginLeft = (float)_windoor.marginLeft / ShareMethods.exceptNum - length / 2 + exceptMarginLeft;
                endMarginLeft = (float)_windoor.marginLeft / ShareMethods.exceptNum + length / 2 + exceptMarginLeft;

                if (marginLeft < 0) { marginLeft = 0; }
                Debug.Log("marginLeft = " + marginLeft);
                Debug.Log("endMarginLeft = " + endMarginLeft);

                //第一排，下过渡竖条，2个点
                Vector3 normalVector1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[0], vertices3[1], marginLeft);
                Vector3 normalVector2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], marginLeft);
                vertices3.Add(normalVector1);
                vertices3.Add(normalVector2);
                // The triangles (normalIndex, top point, bottom point) and (normalIndex, bottom
                // point, izIndex) form the pier quad.
                meshTriangles.Add(normalIndex);
                meshTriangles.Add(vertices3.Count - 2);
                meshTriangles.Add(vertices3.Count - 1);

                meshTriangles.Add(normalIndex);
                meshTriangles.Add(vertices3.Count - 1);
                meshTriangles.Add(izIndex);

                // DDDZ_Index1 and DDDZ_Index2 keep the opening's top-left and bottom-left points
                // for the lintel and sill quads.
                int DDDZ_Index1 = vertices3.Count - 2;
                int DDDZ_Index2 = vertices3.Count - 1;

                //第二排，1或者3个点
                if (wallHeight - (window_height + doorwin_HeightFromGround) > 0.01)//上方有墙
                {
                    // highNumber is the opening's top: corner 0's height minus the wall left above
                    // it. With corner 0 at 2.8, a window 1.2 high set 0.9 off the floor gives 2.8
                    // - (2.8 - 2.1) = 2.1. A lintel is only built when that gap exceeds 0.01;
                    // otherwise only the top point at endMarginLeft is added.
                    float highNumber = vertices3[0].y - (wallHeight - (window_height + doorwin_HeightFromGround));
                    Vector3 normalVector12 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[0], vertices3[1], endMarginLeft);
                    Vector3 normalVector22 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], endMarginLeft);

                    // normalVector22 is taken on the bottom edge and lifted to highNumber as the
                    // lintel's lower-right point; normalVector32 is its lower-left.
                    normalVector22.y = highNumber;
                    Vector3 normalVector32 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[0], vertices3[1], marginLeft);
                    normalVector32.y = highNumber;

                    vertices3.Add(normalVector12);
                    vertices3.Add(normalVector22);
                    vertices3.Add(normalVector32);

                    meshTriangles.Add(DDDZ_Index1);
                    meshTriangles.Add(vertices3.Count - 3);
                    meshTriangles.Add(vertices3.Count - 2);

                    meshTriangles.Add(DDDZ_Index1);
                    meshTriangles.Add(vertices3.Count - 2);
                    meshTriangles.Add(vertices3.Count - 1);
                    // normalIndex now points at the top point at endMarginLeft, where the next
                    // pier or the closing quad starts.
                    normalIndex = vertices3.Count - 3;
                }
                else
                {
                    Vector3 normalVector12 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[0], vertices3[1], endMarginLeft);
                    vertices3.Add(normalVector12);
                    normalIndex = vertices3.Count - 1;
                }
                //第三排，往上开始，1或者3个点
                if (doorwin_HeightFromGround > 0.01)//门窗下方墙体
                {
                    // The sill top is capped at wallHeight and, unlike highNumber, is set as an
                    // absolute Y.
                    float windowWallHeight = doorwin_HeightFromGround;
                    if (doorwin_HeightFromGround > wallHeight)
                    {
                        windowWallHeight = wallHeight;
                    }
                    Vector3 normalVector1_YMIN = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], marginLeft);
                    normalVector1_YMIN.y = windowWallHeight;
                    Vector3 normalVector2_YMIN = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], endMarginLeft);
                    normalVector2_YMIN.y = windowWallHeight;

                    // A plain bottom-edge point at endMarginLeft closes the sill quad with the two
                    // sill points and DDDZ_Index2, and it becomes izIndex for the next pier.
                    Vector3 normalVector3_YMIN = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], endMarginLeft);

                    vertices3.Add(normalVector1_YMIN);
                    vertices3.Add(normalVector2_YMIN);
                    vertices3.Add(normalVector3_YMIN);

                    meshTriangles.Add(vertices3.Count - 3);
                    meshTriangles.Add(vertices3.Count - 2);
                    meshTriangles.Add(vertices3.Count - 1);

                    meshTriangles.Add(vertices3.Count - 3);
                    meshTriangles.Add(vertices3.Count - 1);
                    meshTriangles.Add(DDDZ_Index2);
                    izIndex = vertices3.Count - 1;
                }
                else
                {
                    Vector3 normalVector3_YMIN = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vertices3[3], vertices3[2], endMarginLeft);
                    vertices3.Add(normalVector3_YMIN);
                    izIndex = vertices3.Count - 1;
                }

                //加入结束排  只有一个，结束右上点到起始左上点
                if (i + 1 == windoors.Count)
                {
                    // After the last opening, a closing quad joins its right edge to corners 1 and
                    // 2. One opening with lintel and sill adds 8 vertices (12 in all) and 8
                    // triangles; one with neither adds 4 vertices and 4 triangles.
                    meshTriangles.Add(normalIndex);
                    meshTriangles.Add(1);
                    meshTriangles.Add(2);

                    meshTriangles.Add(normalIndex);
                    meshTriangles.Add(2);
                    meshTriangles.Add(izIndex);
                }
            }

            //重新命名  开始
            Vector3[] vertices2 = new Vector3[vertices3.Count];
            Vector2[] uv = new Vector2[vertices3.Count];
            int[] triangles2 = new int[meshTriangles.Count];

            Vector2 A_Point1 = new Vector2(_gaiaWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, _gaiaWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
            Vector2 B_Point1 = new Vector2(_gaiaWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, _gaiaWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);

            float ABDistance = Vector2.Distance(A_Point1, B_Point1);
            bool AA = false;

            for (int i = 0; i < vertices2.Length; i++)
            {
                vertices2[i].x = vertices3[i].x;
                vertices2[i].y = vertices3[i].y;
                vertices2[i].z = vertices3[i].z;

                Vector2 C_Point1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(A_Point1, B_Point1, new Vector2(vertices3[i].x, vertices3[i].z), out AA);

                float BCDistance = Vector2.Distance(A_Point1, C_Point1);
                // UV x is the distance from the wall start to the vertex's perpendicular foot,
                // divided by wall length; UV y is height over wallHeight. A vertex 1.5 along a 3.0
                // wall at height 1.4 of 2.8 maps to (0.5, 0.5).
                uv[i] = new Vector2(BCDistance / ABDistance, vertices3[i].y / wallHeight);
            }

            for (int i = 0; i < meshTriangles.Count; i++)
            {
                triangles2[i] = meshTriangles[i];
            }
            //重新命名  结束

            MeshFilter wallMeshFilter = null;
            wallMeshFilter = meshObj.GetComponent<MeshFilter>();
            wallMeshFilter.mesh = ShareMethods.DrawMesh(vertices2, uv, triangles2);

            // Every existing MeshCollider is removed and a fresh one added so it takes the new
            // mesh; Unity's Destroy acts at the end of the frame, so the old ones remain until
            // then.
            if (meshObj.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] coll_s = meshObj.GetComponents<MeshCollider>();
                foreach (MeshCollider co in coll_s)
                {
                    Destroy(co);
                }
            }
            meshObj.AddComponent<MeshCollider>();

            // The direction of edge 0→1 picks the texture X scale: angles in (135, 315] keep 1,
            // all others mirror with -1.
            float anglefromLine = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vertices2[0].x, vertices2[0].z), new Vector2(vertices2[1].x, vertices2[1].z));

            if (anglefromLine > 135 && anglefromLine <= 315)
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
            }
            else
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1, 1);
            }
        }
        #endregion

        // Without any door or window, the face goes to Create3DWallMesh with the vertices gathered
        // here, which are then just the four corners.
        if (!isEditDoorOrWindow)//没有门窗去创建纹理
        {
            Create3DWallMesh(meshObj.transform.parent.gameObject, meshObj.name, vertices3, false, meshObj);
        }
        else if (meshObj != null && vertices3.Count >= 4)//创建Mesh结构
        {
            if (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b"))
            {
                // Faces with openings record their four corners in WallMeshInfo, cleared first so
                // repeated rebuilds don't accumulate points.
                WallMeshInfo wmi = meshObj.GetComponent<WallMeshInfo>();
                if (wmi == null)
                {
                    wmi = meshObj.AddComponent<WallMeshInfo>();
                }
                else
                {
                    wmi.points.Clear();
                }

                List<Vector3> _tempPoints = new List<Vector3>();
                _tempPoints.Add(vertices3[0]);
                _tempPoints.Add(vertices3[1]);
                _tempPoints.Add(vertices3[2]);
                _tempPoints.Add(vertices3[3]);
                wmi.points.AddRange(_tempPoints);
            }
        }

        if (meshObj.name.Contains("WallMesh_A"))
        {
            // A non-zero texture ID leaves the material as it is; a colour string applies only
            // when there is none. The literal text "null" counts as absent.
            if (_roomWallDto.WallmeshATextureID != null && _roomWallDto.WallmeshATextureID != string.Empty && _roomWallDto.WallmeshATextureID.ToLower() != "null" &&
                        _roomWallDto.WallmeshATextureID.Length > 0 && int.Parse(_roomWallDto.WallmeshATextureID) != 0)
            {
            }
            else if (_roomWallDto.WallmeshAcolor != null && _roomWallDto.WallmeshAcolor != string.Empty && _roomWallDto.WallmeshAcolor.ToLower() != "null" &&
                _roomWallDto.WallmeshAcolor.Length > 0)
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                // The colour is stored as "R_G_B" floats passed straight to Color, so values are
                // taken in the 0-1 range, e.g. "0.9_0.9_0.85". The main texture is cleared so the
                // plain colour shows.
                string[] RGB = _roomWallDto.WallmeshAcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(RGB[0]), float.Parse(RGB[1]), float.Parse(RGB[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }

            // TexSize uses the same underscore form, "width_height"; tiling is refreshed whether
            // the face is textured or coloured.
            string[] TexSize = _roomWallDto.WallMeshATex.TexSize.Split('_');

            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(TexSize[0]), (float)Convert.ToDouble(TexSize[1]), wallHeight);
        }
        else if (meshObj.name.Contains("WallMesh_B"))
        {
            if (_roomWallDto.WallmeshBTextureID != null && _roomWallDto.WallmeshBTextureID != string.Empty && _roomWallDto.WallmeshBTextureID.ToLower() != "null" &&
                _roomWallDto.WallmeshBTextureID.Length > 0 && int.Parse(_roomWallDto.WallmeshBTextureID) != 0)
            {
            }
            else if (_roomWallDto.WallmeshBcolor != null && _roomWallDto.WallmeshBcolor != string.Empty && _roomWallDto.WallmeshBcolor.ToLower() != "null" &&
                _roomWallDto.WallmeshBcolor.Length > 0)
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] RGB = _roomWallDto.WallmeshBcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(RGB[0]), float.Parse(RGB[1]), float.Parse(RGB[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            string[] TexSize = _roomWallDto.WallMeshBTex.TexSize.Split('_');

            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(TexSize[0]), (float)Convert.ToDouble(TexSize[1]), wallHeight);
        }

        // Custom images on this face are re-created, skipping those with State 1. Matching is by
        // substring against the parent's name and the mesh name, and each image runs as its own
        // coroutine without being awaited.
        foreach (HouseUsedCustomImage _CustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (_CustomImage.State == 1) { continue; }

            if (meshObj.transform.parent.name.Contains(_CustomImage.WallGUID) && meshObj.name.Contains(_CustomImage.WallMeshName))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_CustomImage, true));
            }
        }
    }

    #endregion
}
