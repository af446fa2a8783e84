/*
 * Builds wall-side strip meshes, removes strips, and applies floor textures for a partial
 * MonoBehaviour. CreateYaoXianOrFenQuMesh lays a quad a small offset in front of one face of a
 * wall. The quad is either a fixed-height trim strip or a zone that rises to the ceiling or to the
 * next strip above it. Door, window and hole openings are cut out of that quad. deleteYaoXian
 * marks a strip deleted, destroys its objects, and rebuilds the live strips below it so they can
 * grow back up. ModificationFloorData writes a dropped product into room or zone floor data, saves
 * the layout, and starts a loading box. The loading-box methods register keys in the shared
 * dictionaries (_2DLoadingBoxDic, _3DLoadingBoxDic, loadingBoxs, waitingLoadDic); an entry in
 * waitingLoadDic blocks a second request for the same floor.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the mesh, collider and UV scale of cYaoxianObj on wall side a or b. When isFenQu is
    /// false it builds a trim strip that is Width tall and starts at MarginFloor. When isFenQu is
    /// true it builds a zone from MarginFloor up to wallHeight. Openings on that side are cut out
    /// of the strip or zone.
    /// </summary>
    public void CreateYaoXianOrFenQuMesh(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomWallDto _wall, float cOffsetWallFront, bool isFenQu)
    {
        // A missing wall or strip record leaves the object untouched, with no mesh built and
        // nothing logged.
        if (_wall == null || cYaoXianDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh begin");
        GameObject cWallObj = ShareMethods.getWallObjectByGUID(_wall.gUID);
        float wallCeilMargin = (float)ShareMethods.currentProgramData.houseHeight;
        float overall = 1.0f;
        // Dto lengths are divided by both exceptNum and furnitureScale to get scene heights, and
        // the same conversion is repeated below for MarginFloor.
        float _yaoXianHeight = (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float _yaoXianHeightForModel = (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;


        if (isFenQu)
        {
            _yaoXianHeightForModel = wallCeilMargin - (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale + (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            _yaoXianHeight = wallCeilMargin - (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale - (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }

        float _yaoXianPianYi = -0.01f;

        GameObject wallMeshObj = null;

        // The side is chosen by whether the name contains "a". Any name without an "a" falls
        // through to side b.
        if (cYaoXianDto.WallMeshName.Contains("a"))
        {
            wallMeshObj = ShareMethods.GetSubGameObjectBySubName(cWallObj, "wallmesh_a");
		}
		else 
		{
            wallMeshObj = ShareMethods.GetSubGameObjectBySubName(cWallObj, "wallmesh_b");
		}
        // If the wall has no sub-object for the chosen side, the method stops before any mesh or
        // collider is changed.
        if (wallMeshObj == null) return;
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh hitWallMesh");


        // The first two vertices of the side mesh give the face line in XZ. getp offsets that line
        // by cOffsetWallFront, and its elements 0..3 are read below as two parallel segments, 0-1
        // and 2-3.
        Vector3 p = wallMeshObj.GetComponent<MeshFilter>().mesh.vertices[0];
        Vector3 p2 = wallMeshObj.GetComponent<MeshFilter>().mesh.vertices[1];
        Vector2[] pArray = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(p.x, p.z), new Vector2(p2.x, p2.z), cOffsetWallFront);
        RoomPointDto bp = null;
        RoomPointDto ep = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bp, out ep);
        Vector2 bp2d = new Vector2((float)bp.x, (float)bp.y) / ShareMethods.exceptNum;
        Vector2 ep2d = new Vector2((float)ep.x, (float)ep.y) / ShareMethods.exceptNum;
        Vector2 pArray2d = (pArray[0] + pArray[1]) / 2;
        Vector2 pArray2d2 = (pArray[3] + pArray[2]) / 2;
        // Keeps the offset segment whose midpoint lies farther from the wall's centre line bp-ep,
        // so the strip sits on the outer side of the face. Heights are dropped here (y = 0) and
        // set per vertex below.
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(bp2d, ep2d, pArray2d) > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(bp2d, ep2d, pArray2d2))
        {
            p = new Vector3(pArray[0].x, 0, pArray[0].y);
            p2 = new Vector3(pArray[1].x, 0, pArray[1].y);
        }
        else
        {
            p = new Vector3(pArray[2].x, 0, pArray[2].y);
            p2 = new Vector3(pArray[3].x, 0, pArray[3].y);
        }

        // ariseHeight is the bottom edge of both the strip and the zone.
        float ariseHeight = (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        List<int> Indexes = new List<int>();

        if (cYaoxianObj.GetComponent<MeshFilter>() == null)
        {
            cYaoxianObj.AddComponent<MeshFilter>();
            cYaoxianObj.AddComponent<MeshRenderer>();
        }

        Mesh mesh = cYaoxianObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> vectors = new List<Vector3>();
        // wallHeight is the zone top. It starts at the house height, and the loop below can lower
        // it.
        float wallHeight = (float)ShareMethods.currentProgramData.houseHeight;
        if (isFenQu)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isFenQu");
            // Caps a zone at the floor margin of another live strip on the same side that starts
            // higher. If several qualify, the lowest one wins. Deleted items are
            // skipped, so marking an item deleted before rebuilding lets the strips below it grow
            // back up.
            foreach (YaoXianDto item in _wall.YaoXianList)
            {
                if (item.DeleteStatus == 1)
                    continue;
                if (cYaoXianDto.WallMeshName.ToLower() == item.WallMeshName.ToLower() && item.GUID != cYaoXianDto.GUID && item.MarginFloor > cYaoXianDto.MarginFloor && (float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < wallHeight)
                {
                    wallHeight = (float)item.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                }
            }
            // Corner order: 0 is the top corner nearer the side mesh's first vertex, 1 is the
            // other top corner, 2 is below 1 and 3 is below 0. Offsets measured along 0→1
            // therefore start at the same end of the wall as its mesh.
            Vector3 v = wallMeshObj.GetComponent<MeshFilter>().mesh.vertices[0];
            Vector3 v0 = new Vector3(p.x, wallHeight, p.z);
            Vector3 v1 = new Vector3(p2.x, wallHeight, p2.z);
            if (Vector3.Distance(v, v0) < Vector3.Distance(v, v1))
            {
                vectors.Add(v0);
                vectors.Add(v1);
                vectors.Add(new Vector3(p2.x, ariseHeight, p2.z));
                vectors.Add(new Vector3(p.x, ariseHeight, p.z));
            }
            else 
            {
                vectors.Add(v1);
                vectors.Add(v0);
                vectors.Add(new Vector3(p.x, ariseHeight, p.z));
                vectors.Add(new Vector3(p2.x, ariseHeight, p2.z));
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh !isFenQu");
            // Same corner order as the zone branch, but the nearest end is found in XZ only. The
            // top edge is ariseHeight plus Width.
            Vector2 v = new Vector2(wallMeshObj.GetComponent<MeshFilter>().mesh.vertices[0].x, wallMeshObj.GetComponent<MeshFilter>().mesh.vertices[0].z);
            Vector2 v0 = new Vector2(p.x,p.z);
            Vector2 v1 = new Vector2(p2.x,p2.z);
            if (Vector2.Distance(v, v0) < Vector2.Distance(v, v1))
            {
                vectors.Add(new Vector3(p.x, ariseHeight + _yaoXianHeightForModel, p.z));
                vectors.Add(new Vector3(p2.x, ariseHeight + _yaoXianHeightForModel, p2.z));
                vectors.Add(new Vector3(p2.x, ariseHeight, p2.z));
                vectors.Add(new Vector3(p.x, ariseHeight, p.z));
            }
            else  
            {
                vectors.Add(new Vector3(p2.x, ariseHeight + _yaoXianHeightForModel, p2.z));
                vectors.Add(new Vector3(p.x,  ariseHeight + _yaoXianHeightForModel, p.z));
                vectors.Add(new Vector3(p.x,  ariseHeight, p.z));
                vectors.Add(new Vector3(p2.x, ariseHeight, p2.z));
            }
        }

        // True once the quad has been built in pieces around openings. False makes the plain
        // two-triangle quad be used instead.
        bool addcommonuvw = false;
        if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0 || _wall.WallWindowList != null && _wall.WallWindowList.Count > 0 || _wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh have door win");
            List<MyDoorWinInWall> cMyDoorWinInWallDto = null;
            // Side a requests the list with true and side b with false. A name containing neither
            // letter leaves the list null, so the plain quad is drawn.
            if (cYaoXianDto.WallMeshName.Contains("a"))
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out cMyDoorWinInWallDto, true);
            }
            else if (cYaoXianDto.WallMeshName.Contains("b"))
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out cMyDoorWinInWallDto, false);
            }
            Vector3 endP = vectors[0];
            Vector3 endP2 = vectors[3];
            // beginIndex and endIndex are the top and bottom vertices of the left edge of the
            // piece still to be filled. They start at corners 0 and 3.
            int beginIndex = 0;
            int endIndex = 3;
            if (cMyDoorWinInWallDto != null && cMyDoorWinInWallDto.Count > 0)
            {
                for (int i = cMyDoorWinInWallDto.Count - 1; i >= 0; i--)
                {
                    MyDoorWinInWall cMyDoorWinInWall = cMyDoorWinInWallDto[i];
                    float doorHeight = 0f;
                    float myDoorWidth = 0f;
                    if (cMyDoorWinInWall._myDoor != null)
                    {
                        string[] strArray = cMyDoorWinInWall._myDoor.realSize.Split('_');
                        myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorHeight = (float)cMyDoorWinInWall._myDoor.marginFloor / ShareMethods.exceptNum;
						
					}
					else if (cMyDoorWinInWall._myWin != null)
					{
						string[] strArray = cMyDoorWinInWall._myWin.realSize.Split('_');
						myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
						doorHeight = (float)cMyDoorWinInWall._myWin.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (cMyDoorWinInWall._myHole != null)
                    {
                        string[] strArray = cMyDoorWinInWall._myHole.realSize.Split('_');
                        myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorHeight = (float)cMyDoorWinInWall._myHole.marginFloor / ShareMethods.exceptNum;
                    }
                }

                // Walks the openings in list order. Each opening closes the piece to its left and
                // moves the start edge to its own right side.
                for (int j = 0; j < cMyDoorWinInWallDto.Count; j++)
                {
                    addcommonuvw = true;
                    MyDoorWinInWall cMyDoorWinInWall = cMyDoorWinInWallDto[j];
                    float myDoorWidth = 0f, myDoorHeight = 0f, doorHeight = 0f;
                    if (cMyDoorWinInWall._myDoor != null)
                    {
                        // realSize is split on '_' and must have at least three parts. Part 0 is
                        // read as the width and part 2 as the height, both scaled by
                        // furnitureScale and exceptNum. marginFloor is divided by exceptNum only.
                        string[] strArray = cMyDoorWinInWall._myDoor.realSize.Split('_');
                        myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        myDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorHeight = (float)cMyDoorWinInWall._myDoor.marginFloor / ShareMethods.exceptNum;
					}
					else if (cMyDoorWinInWall._myWin != null)
					{
						string[] strArray = cMyDoorWinInWall._myWin.realSize.Split('_');
						myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
						myDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
						doorHeight = (float)cMyDoorWinInWall._myWin.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (cMyDoorWinInWall._myHole != null)
                    {
                        string[] strArray = cMyDoorWinInWall._myHole.realSize.Split('_');
                        myDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        myDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strArray[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorHeight = (float)cMyDoorWinInWall._myHole.marginFloor / ShareMethods.exceptNum;
                    }
                    
                    // A trim strip only cuts openings that span its bottom height. A skipped
                    // opening clears the flag only when no earlier opening was cut, so the full
                    // quad is drawn when none is cut.
                    if (!isFenQu)
                    {
                        if (ariseHeight < doorHeight)
                        {
                            addcommonuvw = beginIndex != 0;
                            continue;
                        }
                        if (ariseHeight > doorHeight + myDoorHeight)
                        {
                            addcommonuvw = beginIndex != 0;
                            continue;
                        }
                    }
                    // The opening is centred on marginLeft. For example, marginLeft/exceptNum =
                    // 2.0 with width 0.8 gives edges at 1.6 and 2.4 along the strip.
                    float doorleft = (float)cMyDoorWinInWall.marginLeft / ShareMethods.exceptNum - myDoorWidth / 2;
                    float doorRight = (float)cMyDoorWinInWall.marginLeft / ShareMethods.exceptNum + myDoorWidth / 2;

                    // Cut points are measured along the original top edge (from corner 0) and
                    // bottom edge (from corner 3). Every opening is therefore placed from the same
                    // start, not from the previous cut.
                    Vector3 m_bp_Left = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vectors[0], vectors[1], doorleft);
                    Vector3 m_ep_Left = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vectors[3], vectors[2], doorleft);
                    vectors.Add(m_bp_Left);
                    vectors.Add(m_ep_Left);

                    // Following the add order, _index_bp_Left holds the bottom-left cut's index
                    // and _index_ep_Left holds the top-left cut's index.
                    int _index_bp_Left = vectors.Count - 1;
                    int _index_ep_Left = vectors.Count - 2;
                    // Fills the piece left of the opening. On a bare quad the cuts are 4 (top) and
                    // 5 (bottom), giving triangles (0,4,5) and (0,5,3).
                    Indexes.Add(beginIndex);
                    Indexes.Add(vectors.Count - 2);
                    Indexes.Add(vectors.Count - 1);
                    Indexes.Add(beginIndex);
                    Indexes.Add(vectors.Count - 1);
                    Indexes.Add(endIndex);

                    Vector3 m_bp_Right = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vectors[0], vectors[1], doorRight);
                    vectors.Add(m_bp_Right);
                    Vector3 m_ep_Right = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vectors[3], vectors[2], doorRight);
                    vectors.Add(m_ep_Right);
                    // The right cuts become the next start edge. With one opening, 6 and 7 become
                    // beginIndex and endIndex.
                    beginIndex = vectors.Count - 2;
                    endIndex = vectors.Count - 1;

                    // A zone keeps wall surface above and below the opening, so the column between
                    // the left and right cuts is filled piece by piece.
                    if (isFenQu)
                    {
                        bool showSubA = true;
                        // Fills from the opening top up to the zone top. Count-6 and Count-4 are
                        // the top-left and top-right cuts, and the two new vertices sit at
                        // _subHeight. If the opening reaches wallHeight, this piece has no height.
                        if (myDoorHeight + doorHeight > ariseHeight)
                        {
                            float _subHeight = Mathf.Min(myDoorHeight + doorHeight, wallHeight);
                            Vector3 m_ep_Left1 = new Vector3(m_ep_Left.x, _subHeight, m_ep_Left.z);
                            vectors.Add(m_ep_Left1);
                            Vector3 m_ep_Right1 = new Vector3(m_ep_Right.x, _subHeight, m_ep_Right.z);
                            vectors.Add(m_ep_Right1);
                            Indexes.Add(vectors.Count - 4);
                            Indexes.Add(vectors.Count - 1);
                            Indexes.Add(vectors.Count - 2);
                            Indexes.Add(vectors.Count - 6);
                            Indexes.Add(vectors.Count - 4);
                            Indexes.Add(vectors.Count - 2);
                            showSubA = false;

                        }
                        // Fills from the zone bottom up to the opening bottom, using two new
                        // vertices at doorHeight and the bottom cuts endIndex and _index_bp_Left.
                        if (doorHeight > ariseHeight)
                        {
                            float _subHeight = doorHeight;
                            Vector3 m_ep_Left1 = new Vector3(m_ep_Left.x, _subHeight, m_ep_Left.z);
                            vectors.Add(m_ep_Left1);
                            Vector3 m_ep_Right1 = new Vector3(m_ep_Right.x, _subHeight, m_ep_Right.z);
                            vectors.Add(m_ep_Right1);
                            Indexes.Add(vectors.Count - 2);
                            Indexes.Add(vectors.Count - 1);
                            Indexes.Add(endIndex);
                            Indexes.Add(vectors.Count - 2);
                            Indexes.Add(endIndex);
                            Indexes.Add(_index_bp_Left);
                            showSubA = false;
                        }
                        // Fills the whole column when neither piece above was added and the
                        // opening top lies below ariseHeight or above wallHeight. An opening
                        // wholly below the zone is therefore covered over.
                        if (myDoorHeight + doorHeight < ariseHeight || myDoorHeight + doorHeight > wallHeight)
                        {
                            if (showSubA)
                            {
                                Indexes.Add(_index_bp_Left);
                                Indexes.Add(_index_ep_Left);
                                Indexes.Add(beginIndex);
                                
                                Indexes.Add(beginIndex);
                                Indexes.Add(endIndex);
                                Indexes.Add(_index_bp_Left);
                            }
                        }
                    }

                }
                // Closes the last piece, from the final right edge to corners 1 and 2. With one
                // opening this adds (6,1,2) and (6,2,7).
                if (addcommonuvw)
                    {
                        Indexes.Add(beginIndex);
                        Indexes.Add(1);
                        Indexes.Add(2);
                        
                        Indexes.Add(beginIndex);
                        Indexes.Add(2);
                        Indexes.Add(endIndex);
                }
            }
        }
        // Reached with no openings, with no list for the side, or when every opening on a trim
        // strip was skipped.
        if (!addcommonuvw)
        {
            Indexes.Add(0);
            Indexes.Add(1);
            Indexes.Add(2);

            Indexes.Add(0);
            Indexes.Add(2);
            Indexes.Add(3);
        }

        // The lists are copied into arrays. Each UV is the vertex's x and y, so the UVs depend on
        // position and are rescaled after the mesh is set.
        Vector3[] newVertices = new Vector3[vectors.Count];
        Vector2[] newUV = new Vector2[vectors.Count];
        int[] newIndex = new int[Indexes.Count];
        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = vectors[i].x;
            newVertices[i].y = vectors[i].y;
            newVertices[i].z = vectors[i].z;
            newUV[i] = new Vector2(vectors[i].x, vectors[i].y);
        }
        for (int i = 0; i < Indexes.Count; i++)
        {
            newIndex[i] = Indexes[i];
        }


        MeshFilter mf = null;
        mf = cYaoxianObj.GetComponent<MeshFilter>();
        mf.mesh = ShareMethods.DrawMesh(newVertices, newUV, newIndex);
        // Every existing MeshCollider is destroyed, then one new collider is added, so the object
        // ends up with a single fresh collider on the new mesh. Destroy is applied at the end of
        // the frame.
        if (cYaoxianObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] _meshColliders = cYaoxianObj.GetComponents<MeshCollider>();
            foreach (MeshCollider _eachMeshCollider in _meshColliders)
            {
                Destroy(_eachMeshCollider);
            }
            cYaoxianObj.AddComponent<MeshCollider>();
        }
        else
        {
            cYaoxianObj.AddComponent<MeshCollider>();
        }
        // A trim strip rescales its UVs with yaoXianDefUVW and Width. A zone uses its texture's
        // TexSize and its own height, wallHeight minus MarginFloor.
        if (!isFenQu)
        {
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width, (float)(cYaoXianDto.Width) / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        
        }
        else
        {
            float fangxiangj = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(newVertices[0].x, newVertices[0].z), new Vector2(newVertices[1].x, newVertices[1].z));
            // TexSize must hold two '_'-separated numbers that float.Parse accepts. A failure here
            // throws after the mesh has already been replaced.
            string[] strSize = cYaoXianDto.WallTex.TexSize.Split('_');
            float _sizeCheng1 = float.Parse(strSize[0]);
            float _sizeCheng2 = float.Parse(strSize[1]);
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, _sizeCheng1, _sizeCheng2, wallHeight - (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh end");
    }

    public void RefushDingXianOrTiJiaoXianWithCreateYaoXian(string meshName, RoomWallDto wall, float offsetX, RoomDto _room, GameObject heightObj)
    { 
    
    }

    /// <summary>
    /// Removes a strip and its texture object, rebuilds the live strips below it on the same side,
    /// and then refreshes the wall's door and window mesh.
    /// </summary>
    public void deleteYaoXian(YaoXianDto cYaoXianDto)
    {
        // Set first, so the capping loop in CreateYaoXianOrFenQuMesh ignores this strip when the
        // lower strips are rebuilt.
        cYaoXianDto.DeleteStatus = 1;
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        GameObject delprodo = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        GameObject texdelprodo = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);
        if (delprodo != null)
        {
            // The renderer's mainTexture is cleared before the object is destroyed. The texture
            // object is handled the same way.
            if (delprodo.GetComponent<Renderer>() != null)
            {
                delprodo.GetComponent<Renderer>().material.mainTexture = null;
            }
            Destroy(delprodo);
        }
        if (texdelprodo != null)
        {
            if (texdelprodo.GetComponent<Renderer>() != null)
            {
                texdelprodo.GetComponent<Renderer>().material.mainTexture = null;
            }
            Destroy(texdelprodo);
        }
        // Only live strips on the same side with a lower MarginFloor are rebuilt. A strip is
        // skipped unless both its own object and its texture object are found.
        foreach (YaoXianDto item in _wall.YaoXianList)
        {
            if (cYaoXianDto.WallMeshName.ToLower() == item.WallMeshName.ToLower() && item.DeleteStatus != 1 && item.GUID != cYaoXianDto.GUID && item.MarginFloor < cYaoXianDto.MarginFloor)
            {
                GameObject oproobj = ShareMethods.GetProduct3DGObj(item.GUID);
                GameObject colorproobj = ShareMethods.GetProduct3DGObj(item.WallTex.GUID);
                // Every rebuild is given the product looked up from the deleted strip's
                // YaoXianTex.ProductID.
                Products pro = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
                if (oproobj != null && colorproobj != null)
                {
                    StartCoroutine(CreateYaoXianGObj(_wall, item, pro, oproobj, colorproobj, false,false));
                }
            }
        }
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
    }

    /// <summary>
    /// Applies a dragged product as a floor texture, either to a room floor or to a zone object
    /// tagged "boDaXianFenQu". A hit on anything else tells the scene controller the drop adds
    /// nothing.
    /// </summary>
    public void ModificationFloorData(Products proDto,GameObject curHitObj,Vector3 curHitPoint)
    {
        if (curHitObj == null || (!curHitObj.name.Contains("Floor") && !curHitObj.CompareTag("boDaXianFenQu")))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData begin");
        if (curHitObj.CompareTag("boDaXianFenQu"))
        {
            BoDaXianDto myFloorDto = curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
            // Custom-image entries whose WallGUID matches the zone are marked State 1. Entries
            // already at State 1 are left as they are.
            foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (item.State == 1)
                    continue;
                if (item.WallGUID == myFloorDto.GUID)
                    item.State = 1;
            }
            if (myFloorDto != null)
            {
                if (myFloorDto.FloorTex == null)
                {
                    myFloorDto.FloorTex = new MyTextureDto();
                }
                RoomDto _Room = ShareMethods.GetRoomDtoDataByGUID(myFloorDto.RoomGUID);
                // A pending load for this zone stops the drop before any texture field is written.
                if (waitingLoadDic.ContainsKey(myFloorDto.GUID))
                {
                    return;
                }
                myFloorDto.FloorTex.ProductID = proDto.ID;
                myFloorDto.FloorTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                myFloorDto.FloorTex.ParentGUID = myFloorDto.GUID;
                // The layout is saved before the loading coroutine starts, so the new texture
                // choice is stored even while the download is still running.
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData bodaxianfenqu end");
                StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(proDto, myFloorDto, curHitObj));
            }
        }
        else
        {
            // The room key is the hit object's name up to its first '_', followed by "_Floor". For
            // example, a name "r1_Floor_x" gives "r1_Floor".
            string roomid = curHitObj.name.Split('_')[0] + "_Floor";
            RoomDto _Room = ShareMethods.GetRoomDtoDataByGUID(roomid);
            

            // When isNewAndProgram is false, custom images tied to this floor are marked State 1.
            // These are images keyed by FloorTex.GUID or by the room gUID plus "_3dfloor",
            // compared case-insensitively.
            if (!isNewAndProgram)
            {
                foreach (HouseUsedCustomImage _HouseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (_HouseUsedCustomImage.State == 1)
                        continue;
                    if (((_Room.FloorTex != null && _HouseUsedCustomImage.WallGUID == _Room.FloorTex.GUID) || _HouseUsedCustomImage.WallGUID.ToLower() == _Room.gUID.ToLower() + "_3dfloor"))
                    {
                        _HouseUsedCustomImage.State = 1;
                    }
                }
            }
            // Dropping the texture the room already has changes no data. The custom-image entries
            // above are already marked by the time this return fires.
            if (_Room.floorTextureID != null && _Room.floorTextureID == proDto.ID)
            {
                return;
            }
            // waitingLoadDic is filled by the loading-box methods under cRoom.gUID + "_Floor", and
            // an entry blocks a new request until it is cleared.
            if (waitingLoadDic.ContainsKey(roomid))
            {
                return;
            }
            _Room.floorTextureID = proDto.ID;
            _Room.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
            if (_Room.FloorTex == null)
            {
                _Room.FloorTex = new MyTextureDto();
            }
            _Room.FloorTex.ProductID = proDto.ID;
            // Each applied texture gets a fresh GUID. A custom-image entry keyed by the old GUID
            // no longer matches on the next drop.
            _Room.FloorTex.GUID = System.Guid.NewGuid().ToString();
            _Room.FloorTex.ParentGUID = _Room.gUID;
            // An empty TexSize defaults to "600_600" for products of sort defaultDiZhuanID and to
            // "150_150" otherwise. An existing "699_699" is replaced with "600_600" only for that
            // sort.
            if (_Room.FloorTex.TexSize == string.Empty || _Room.FloorTex.TexSize == null)
            {
                if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    _Room.FloorTex.TexSize = "600_600";
                else
                    _Room.FloorTex.TexSize = "150_150";
            }
            else if (_Room.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
            {
                _Room.FloorTex.TexSize = "600_600";
            }
            ShareMethods.shareMethods.writeCurHouseLayoutData();
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData end");
            StartCoroutine(CreateFloorLoadingBox(_Room, proDto)); 
        }
    }

    /// <summary>
    /// Shows a 2D and a 3D loading box at the room centre, registers the floor under cRoom.gUID +
    /// "_Floor", then loads the texture one frame later. The texture comes from cache or from a
    /// download, and either path ends in downloadAssetEnd.
    /// </summary>
    public IEnumerator CreateFloorLoadingBox(RoomDto cRoom,Products proDto)
    {
        // A null product is resolved from the room's stored floorTextureID.
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
        }
        GameObject gaBox2D = null;
        float _maxRadius = 0f;
        Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out _maxRadius);
        // An existing 2D box for this floor is reused and moved. A fresh one is added under
        // houseParent only if none is registered or the stored entry is null.
        if (_2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && _2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            gaBox2D = _2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        // Layer 20 is set on the first child, z is fixed at -6, and the box is scaled to 100×100
        // on the plan view.
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        gaBox2D.transform.localPosition = boxPosIn2D;
        gaBox2D.transform.localPosition = new Vector3(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y, -6);
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        int _width = 100, _height = 100;
        gaBox2D.transform.localScale = new Vector3(_width, 1, _height);
        gaBox2D.name = cRoom.gUID + "_Floor";
        // The 3D box sits at the same centre converted by exceptNum, just above the floor at y =
        // 0.01. It is instantiated on every call.
        Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, 0.01f, boxPosIn2D.y / ShareMethods.exceptNum);
        GameObject gaBox3D = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation) as GameObject;
        gaBox3D.name = gaBox2D.name + "_3D";
        gaBox3D.transform.localScale = new Vector3(1, 1, 0.01f);
        // Each dictionary is added to only when the key is absent, so a second call keeps the
        // first registered entry.
        if (!_2DLoadingBoxDic.ContainsKey(gaBox2D.name))
        {
            _2DLoadingBoxDic.Add(gaBox2D.name, gaBox2D);
        }
        if (!_3DLoadingBoxDic.ContainsKey(gaBox2D.name))
        {
            _3DLoadingBoxDic.Add(gaBox2D.name, gaBox3D);
        }
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
        gaBox2DBox.size = new Vector3(1, 1, 1);
        BoxCollider gaBox3DBox = gaBox3D.AddComponent<BoxCollider>();
        gaBox3DBox.size = new Vector3(1, 1, 0.01f);

        if (!loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }

        // This entry is what makes ModificationFloorData reject repeat drops on the same floor
        // while loading.
        if (!waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Waits one frame so the boxes are in place before the load begins.
        yield return 0;
        // With no floor URL nothing is loaded, and the boxes and waitingLoadDic entry stay in
        // place.
        if (proDto.FloorTexturedownloadURL != null)
        {
            // A texture already cached in textureAssetDic goes straight to downloadAssetEnd.
            // Otherwise a download is started with downloadAssetEnd as its callback and the floor
            // key as its tag.
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                downloadAssetEnd(proDto, null,false, cRoom.gUID + "_Floor");
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, cRoom.gUID + "_Floor");
            }
        }
    }

    /// <summary>
    /// Same registration and load as CreateFloorLoadingBox, but it creates no 3D box and does not
    /// wait a frame, so it runs synchronously.
    /// </summary>
    public void CreateFloorLoadingBoxIn2D(RoomDto cRoom, Products proDto)
    {
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
        }
        GameObject gaBox2D = null;
        float _maxRadius = 0f;
        Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out _maxRadius);
        if (_2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && _2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            gaBox2D = _2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        gaBox2D.transform.localPosition = boxPosIn2D;
        gaBox2D.transform.localPosition = new Vector3(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y, -6);
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        int _width = 100, _height = 100;
        gaBox2D.transform.localScale = new Vector3(_width, 1, _height);
        gaBox2D.name = cRoom.gUID + "_Floor";
        if (!_2DLoadingBoxDic.ContainsKey(gaBox2D.name))
        {
            _2DLoadingBoxDic.Add(gaBox2D.name, gaBox2D);
        }
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
        gaBox2DBox.size = new Vector3(1, 1, 1);
        if (!loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }
        if (!waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        
        // A product without a floor URL leaves the 2D box and waitingLoadDic entry registered and
        // loads nothing.
        if (proDto.FloorTexturedownloadURL == null)
        {
            return;
        }
        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            downloadAssetEnd(proDto, null, false, cRoom.gUID + "_Floor");
        }
        else
        {
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, cRoom.gUID + "_Floor");
        }
    }
}
