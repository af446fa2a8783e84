/*
 * Rebuilds the 3D meshes of a room's walls, ceiling and floor from the plan data in
 * ShareMethods.currentProgramData. ModificationSingleMesh takes one wall face, lowers its top to
 * the house height or a lower limit, and asks GetDoorWinListByWall for that face's doors, windows
 * and holes sorted along the wall. It then fills the wall around each opening from left to right,
 * writes vertices, UVs and triangles, and replaces the collider and material.
 * GetDoorWinListByGaiaWall builds the same sorted list for BrareNia walls from their double-face
 * attachments. Create3DCeilAndFloor reuses or creates one ceiling and one floor object per room,
 * tracked by name in all3DCeilingParent and all3DFloorParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour {

    /// <summary>
    /// Reads the first four vertices of the current mesh as the wall face's corners. Index 0 to 1
    /// is the top edge and index 3 to 2 is the bottom edge. Any vertices added later are appended
    /// after these four, so indices 0 to 3 keep that meaning for the whole method.
    /// </summary>
    public void ModificationSingleMesh(GameObject meshObj, RoomWallDto _wall,GameObject meshObjOther) {
        Mesh tempMesh = meshObj.GetComponent<MeshFilter>().mesh;

        List<Vector3> allVector3 = new List<Vector3>();
        for (int j = 0; j < 4; j++) {
            allVector3.Add(tempMesh.vertices[j]);
        }
        // Starts from the house height and may be lowered below by the YaoXian entries. The
        // lowered value drives vertex heights, opening clipping, V coordinates and texture
        // refresh.
        float wallHeight = (float)ShareMethods.currentProgramData.houseHeight;
        if (_wall.YaoXianList.Count > 0) {
            foreach (YaoXianDto _yaoxian in _wall.YaoXianList) {
                if (_yaoxian.DeleteStatus == 1) {
                    continue;
                }
                // The part after the first '_' in the mesh name, such as "A" in "WallMesh_A", is
                // compared case-insensitively with the entry's WallMeshName. Of the matching,
                // non-deleted entries, the lowest scaled MarginFloor wins. For example, a house
                // height of 2.8 and a scaled MarginFloor of 2.6 give a wallHeight of 2.6.
                if (meshObj.name.Split('_')[1].ToLower() == _yaoxian.WallMeshName.ToLower()) {
                    if (wallHeight > _yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) {
                        wallHeight = (float)_yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }
                }
            }
        }

        // Any corner above y = 0 is moved to wallHeight. Corners at or below zero stay on the
        // floor, so the face becomes a quad from the floor up to the possibly lowered top.
        for (int j = 0; j < allVector3.Count; j++) {
            if (allVector3[j].y > 0) {
                allVector3[j] = new Vector3(allVector3[j].x, wallHeight, allVector3[j].z);
            }
        }



        // Becomes true only when the face has at least one opening. That choice decides whether a
        // plain quad is rebuilt at the end or the opening mesh built below is kept.
        bool isHavaDoorWin = false;
        if (_wall.WallDoorList != null || _wall.WallWindowList != null || _wall.WallHoleList != null) {
            List<MyDoorWinInWall> doorWinInWall = null;
            // Face A measures opening positions from wall point A and face B from wall point B.
            // Both faces therefore list their openings in their own left-to-right order.
            if (meshObj.name == "WallMesh_A") {
                GetDoorWinListByWall(_wall, out doorWinInWall, true);
            } else if (meshObj.name == "WallMesh_B") {
                GetDoorWinListByWall(_wall, out doorWinInWall, false);
            }

            if (doorWinInWall.Count > 0) {
                isHavaDoorWin = true;
            }

            // The triangles are built as a sweep along the wall. MeshTopLastPointIndex and
            // MeshBottomLastPointIndex hold the top and bottom vertices where the solid strip left
            // of the next opening begins. They start at the top-left corner 0 and the bottom-left
            // corner 3.
            List<int> meshIndexList = new List<int>();
            int MeshTopLastPointIndex = 0;
            int MeshBottomLastPointIndex = 3;

            for (int j = 0; j < doorWinInWall.Count; j++) {
                MyDoorWinInWall winInWall = doorWinInWall[j];
                float myRealWinDoorWidth = 0;
                float myRealWinDoorHeight = 0;
                float myRealWinDoorFloor = 0;

                // realSize is split on '_'. Element 0 gives the width and element 2 gives the
                // height, both divided by furnitureScale and exceptNum. marginFloor, the sill
                // height, is divided by exceptNum only.
                if (winInWall._myDoor != null) {
                    string[] temp = winInWall._myDoor.realSize.Split('_');
                    myRealWinDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorFloor = winInWall._myDoor.marginFloor / ShareMethods.exceptNum;
                } else if (winInWall._myWin != null) {
                    string[] temp = winInWall._myWin.realSize.Split('_');
                    myRealWinDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorFloor = winInWall._myWin.marginFloor / ShareMethods.exceptNum;
                } else if (winInWall._myHole != null) {
                    string[] temp = winInWall._myHole.realSize.Split('_');
                    myRealWinDoorWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(temp[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    myRealWinDoorFloor = winInWall._myHole.marginFloor / ShareMethods.exceptNum;
                }


                float myRealWinDoorWidthBeginX = 0;
                float myRealWinDoorWidthEndX = 0;
                float fXiuZhengSumFloat = 0;

                RoomPointDto pointA = null;
                RoomPointDto pointB = null;
                ShareMethods.GetWallBeginAndEndPoint(_wall, out pointA, out pointB);
                Vector2 vecA = new Vector2((float)pointA.x / ShareMethods.exceptNum, (float)pointA.y / ShareMethods.exceptNum);
                Vector2 vecB = new Vector2((float)pointB.x / ShareMethods.exceptNum, (float)pointB.y / ShareMethods.exceptNum);
                bool isFind = false;

                // Drops a perpendicular from the face's first corner onto the extended wall line.
                // When the foot falls outside segment AB (isFind false), the face starts beyond
                // the wall endpoint. Twice the distance to the matching endpoint is then added as
                // a correction to every opening position.
                Vector2 intersectionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(vecA, vecB, new Vector2(allVector3[0].x, allVector3[0].z), out isFind);
                if (!isFind) {
                    if (meshObj.name.Contains("_B")) {
                        fXiuZhengSumFloat = Vector2.Distance(intersectionPoint, vecB) * 2;
                    } else {
                        fXiuZhengSumFloat = Vector2.Distance(intersectionPoint, vecA) * 2;
                    }
                }

                // Under ProviderVersion 2 the correction is always zero, so opening positions come
                // straight from marginLeft.
                if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                    fXiuZhengSumFloat = 0f;
                }

                // marginLeft is treated as the opening's centre. For example, marginLeft /
                // exceptNum = 1.5 and a width of 0.9 give a span from 1.05 to 1.95 along the top
                // and bottom edges.
                myRealWinDoorWidthBeginX = winInWall.marginLeft / ShareMethods.exceptNum - myRealWinDoorWidth / 2 + fXiuZhengSumFloat;
                myRealWinDoorWidthEndX = winInWall.marginLeft / ShareMethods.exceptNum + myRealWinDoorWidth / 2 + fXiuZhengSumFloat;

                // Vertices where the opening begins, on the top edge and on the bottom edge.
                Vector3 lengthBeginPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[0], allVector3[1], myRealWinDoorWidthBeginX);
                Vector3 lengthBeginPosB = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthBeginX);

                allVector3.Add(lengthBeginPosA);
                allVector3.Add(lengthBeginPosB);

                // Two triangles fill the solid strip between the previous cursor (or the left wall
                // edge) and the left side of this opening, over the full wall height.
                meshIndexList.Add(MeshTopLastPointIndex);
                meshIndexList.Add(allVector3.Count - 2);
                meshIndexList.Add(allVector3.Count - 1);
                meshIndexList.Add(MeshTopLastPointIndex);
                meshIndexList.Add(allVector3.Count - 1);
                meshIndexList.Add(MeshBottomLastPointIndex);

                // Saves the indices of the begin-top and begin-bottom vertices. Later appends
                // shift Count, and these are still needed for the lintel and sill triangles.
                int lengthIs1 = allVector3.Count - 2;
                int lengthIs2 = allVector3.Count - 1;

                // A lintel is built only if more than 0.01 of wall remains above the opening. For
                // a 2.8 wall and a 1.5 high window on a 0.9 sill, the opening top is 2.4, so the
                // lintel covers 2.4 to 2.8. A 2.8 high door leaves no lintel.
                if (wallHeight - (myRealWinDoorHeight + myRealWinDoorFloor) > 0.01) {
                    // disNumber works out to opening height plus sill height, because corner 0
                    // sits at wallHeight. It is the y of the opening's top edge.
                    float disNumber = allVector3[0].y - (wallHeight - (myRealWinDoorHeight + myRealWinDoorFloor));
                    Vector3 lengthEndPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[0], allVector3[1], myRealWinDoorWidthEndX);
                    Vector3 lengthEndPosB = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthEndX);
                    lengthEndPosB.y = disNumber;

                    Vector3 topLengthBeginPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[0], allVector3[1], myRealWinDoorWidthBeginX);
                    topLengthBeginPosA.y = disNumber;

                    // Appends end-top (wall height), end at opening top, and begin at opening top.
                    // The two triangles then form the lintel rectangle over the opening.
                    allVector3.Add(lengthEndPosA);
                    allVector3.Add(lengthEndPosB);
                    allVector3.Add(topLengthBeginPosA);
                    meshIndexList.Add(lengthIs1);
                    meshIndexList.Add(allVector3.Count - 3);
                    meshIndexList.Add(allVector3.Count - 2);
                    meshIndexList.Add(lengthIs1);
                    meshIndexList.Add(allVector3.Count - 2);
                    meshIndexList.Add(allVector3.Count - 1);

                    // The next strip starts from the end-top vertex of this opening.
                    MeshTopLastPointIndex = allVector3.Count - 3;
                } else {
                    // With no lintel, only the end-top vertex is added so the next strip still has
                    // a top-left start.
                    Vector3 lengthEndPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[0], allVector3[1], myRealWinDoorWidthEndX);
                    allVector3.Add(lengthEndPosA);
                    MeshTopLastPointIndex = allVector3.Count - 1;
                }

                // A sill is built only for openings raised more than 0.01 above the floor, such as
                // windows. Sill heights above the (possibly lowered) wall top are clamped to
                // wallHeight.
                if (myRealWinDoorFloor > 0.01) {
                    float floorNumber = myRealWinDoorFloor;
                    if (myRealWinDoorFloor > wallHeight) {
                        floorNumber = wallHeight;
                    }
                    Vector3 lengthBeginFloorPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthBeginX);
                    lengthBeginFloorPosA.y = floorNumber;
                    Vector3 lengthEndFloorPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthEndX);
                    lengthEndFloorPosA.y = floorNumber;
                    Vector3 bottomLengthEndPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthEndX);

                    // Appends begin at sill height, end at sill height, and end at the bottom
                    // edge. With the saved begin-bottom vertex they make the rectangle under the
                    // opening.
                    allVector3.Add(lengthBeginFloorPosA);
                    allVector3.Add(lengthEndFloorPosA);
                    allVector3.Add(bottomLengthEndPosA);
                    meshIndexList.Add(allVector3.Count - 3);
                    meshIndexList.Add(allVector3.Count - 2);
                    meshIndexList.Add(allVector3.Count - 1);
                    meshIndexList.Add(allVector3.Count - 3);
                    meshIndexList.Add(allVector3.Count - 1);
                    meshIndexList.Add(lengthIs2);

                    // The next strip starts from the end-bottom vertex of this opening.
                    MeshBottomLastPointIndex = allVector3.Count - 1;
                } else {
                    // With no sill, only the end-bottom vertex is added to carry the sweep on to
                    // the next opening.
                    Vector3 lengthEndPosA = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector3[3], allVector3[2], myRealWinDoorWidthEndX);
                    allVector3.Add(lengthEndPosA);
                    MeshBottomLastPointIndex = allVector3.Count - 1;
                }

                // After the last opening, two more triangles close the wall from its end up to the
                // right edge, corners 1 and 2. This closing only happens inside the loop, so a
                // face with no openings gets no triangles from this path.
                if (j + 1 == doorWinInWall.Count) {
                    meshIndexList.Add(MeshTopLastPointIndex);
                    meshIndexList.Add(1);
                    meshIndexList.Add(2);
                    meshIndexList.Add(MeshTopLastPointIndex);
                    meshIndexList.Add(2);
                    meshIndexList.Add(MeshBottomLastPointIndex);
                }
            }
            // Vertices, UVs and triangles are copied into arrays of exactly the lengths collected
            // above before the mesh is built.
            Vector3[] finalVector = new Vector3[allVector3.Count];
            Vector2[] finalUV = new Vector2[allVector3.Count];
            int[] finalTriangles = new int[meshIndexList.Count];

            RoomPointDto wallPointA = null;
            RoomPointDto wallPointB = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out wallPointA, out wallPointB);
            if (wallPointA != null) {
                Vector2 vecA = new Vector2((float)wallPointA.x / ShareMethods.exceptNum, (float)wallPointA.y / ShareMethods.exceptNum);
                Vector2 vecB = new Vector2((float)wallPointB.x / ShareMethods.exceptNum, (float)wallPointB.y / ShareMethods.exceptNum);
                float wallLength = Vector2.Distance(vecA, vecB);

                bool isFind = false;
                for (int j = 0; j < finalVector.Length; j++) {
                    finalVector[j].x = allVector3[j].x;
                    finalVector[j].y = allVector3[j].y;
                    finalVector[j].z = allVector3[j].z;
                    // U is the distance along wall A to B of the vertex's perpendicular foot,
                    // divided by the wall length. V is height over wallHeight. On a 4.2 wall, a
                    // vertex 1.05 along and 2.4 high on a 2.8 wall gets UV (0.25, about 0.857).
                    Vector2 fBRealCoord = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(vecA, vecB, new Vector2(allVector3[j].x, allVector3[j].z), out isFind);
                    float f2DRealSumDis = Vector2.Distance(vecA, fBRealCoord);

                    finalUV[j] = new Vector2(f2DRealSumDis / wallLength, allVector3[j].y / wallHeight);
                }

                for (int l = 0; l < meshIndexList.Count; l++) {
                    finalTriangles[l] = meshIndexList[l];
                }
                MeshFilter meshfilter = null;
                meshfilter = meshObj.GetComponent<MeshFilter>();
                meshfilter.mesh = ShareMethods.DrawMesh(finalVector, finalUV, finalTriangles);
                // Every existing MeshCollider is removed before a fresh one is added, so collision
                // follows the new mesh with openings.
                if (meshObj.GetComponent<MeshCollider>() != null) {
                    MeshCollider[] cc = meshObj.GetComponents<MeshCollider>();
                    foreach (MeshCollider c in cc) {
                        Destroy(c);
                    }
                }
                meshObj.AddComponent<MeshCollider>();
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(finalVector[0].x, finalVector[0].z), new Vector2(finalVector[1].x, finalVector[1].z));

                // The direction of the top edge, from anglefromLine, chooses the texture scale.
                // Angles in (135, 315] keep scale (1, 1). Other angles mirror the texture
                // horizontally with (-1, 1), so the texture runs the same way on faces that point
                // opposite ways.
                if (angle > 135 && angle <= 315) {
                    meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1f);
                } else {
                    meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1f, 1f);
                }
            }
        }

        if (!isHavaDoorWin) {
            // With no openings, the wall is rebuilt as a plain quad from the four corners, using
            // the height adjusted above.
            Create3DWallMesh(meshObj.transform.parent.gameObject, meshObj.name, allVector3, false, meshObj);
        } else {
            if (meshObj != null) {

                if (allVector3.Count >= 4) {
                    // For A or B faces with openings, only the four outer corners are stored in
                    // WallMeshInfo. Any old points are cleared first, so the list never holds
                    // opening vertices or duplicates.
                    if (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b")) {
                        WallMeshInfo wallComponent = meshObj.GetComponent<WallMeshInfo>();
                        if (wallComponent == null) {
                            wallComponent = meshObj.AddComponent<WallMeshInfo>();
                        } else {
                            wallComponent.points.Clear();
                        }

                        List<Vector3> tempList = new List<Vector3>();
                        tempList.Add(allVector3[0]);
                        tempList.Add(allVector3[1]);
                        tempList.Add(allVector3[2]);
                        tempList.Add(allVector3[3]);
                        wallComponent.points.AddRange(tempList);
                    }
                }
            }
        }
        if (meshObj.name.Contains("WallMesh_A")) {
            // When a non-zero texture ID is set, the current material stays as it is. Otherwise a
            // colour string of the form "r_g_b" switches the face to the default colour material,
            // with the texture cleared.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID != string.Empty && _wall.WallmeshATextureID.ToLower() != "null" && _wall.WallmeshATextureID.Length > 0 && int.Parse(_wall.WallmeshATextureID) != 0) {

            } else if (_wall.WallmeshAcolor != null && _wall.WallmeshAcolor != string.Empty && _wall.WallmeshAcolor.ToLower() != "null" && _wall.WallmeshAcolor.Length > 0) {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] temps = _wall.WallmeshAcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(temps[0]), float.Parse(temps[1]), float.Parse(temps[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            // TexSize is read as "width_height", and the face's texture mapping is refreshed
            // against wallHeight whichever branch ran above.
            string[] texSizeTemp = _wall.WallMeshATex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(texSizeTemp[0]), (float)Convert.ToDouble(texSizeTemp[1]), wallHeight);
        } else if (meshObj.name.Contains("WallMesh_B")) {
            if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID != string.Empty && _wall.WallmeshBTextureID.ToLower() != "null" && _wall.WallmeshBTextureID.Length > 0 && int.Parse(_wall.WallmeshBTextureID) != 0) {
            } else if (_wall.WallmeshBcolor != null && _wall.WallmeshBcolor != string.Empty && _wall.WallmeshBcolor.ToLower() != "null" && _wall.WallmeshBcolor.Length > 0) {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] temps = _wall.WallmeshBcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(temps[0]), float.Parse(temps[1]), float.Parse(temps[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            string[] texSizeTemp = _wall.WallMeshBTex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(texSizeTemp[0]), (float)Convert.ToDouble(texSizeTemp[1]), wallHeight);
        }

        // Re-applies each custom image whose State is not 1 and whose wall GUID and face name
        // appear in this object's parent and mesh names. It runs as a coroutine on this component.
        foreach (HouseUsedCustomImage m in ShareMethods.currentProgramData.HouseUsedCustomImage) {
            if (m.State == 1) {
                continue;
            }
            if ((meshObj.transform.parent.name).Contains(m.WallGUID) && meshObj.name.Contains(m.WallMeshName)) {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(m, true));
            }
        }
    }

    /// <summary>
    /// Returns an empty list, not null, when the wall is null or has no attachments, so callers can
    /// always read Count.
    /// </summary>
    public void GetDoorWinListByGaiaWall(BrareNia.GaiaWall _wall, out List<MyDoorWinInWall> doorWinInWall) {
        doorWinInWall = new List<MyDoorWinInWall>();
        if (_wall == null) {
            return;
        }
        if (_wall.GetDoubleFaceAttachments().Count > 0) {
            List<BrareNia.Attachment.DoubleFaceAttachment> attachmentsList = _wall.GetDoubleFaceAttachments();
            foreach (BrareNia.Attachment.DoubleFaceAttachment _doubleFeceAttach in attachmentsList) {
                MyDoorWinInWall _myDoorWinInWall = new MyDoorWinInWall();
                _myDoorWinInWall.doubleFaceAttachment = _doubleFeceAttach;
                // An attachment on either the front face or the back face gets marginLeft set to
                // the 2D distance from the wall's start point (x, z) to the attachment's 2D object
                // position (x, y). That object is looked up by the attachment GUID under
                // accurateDraw2DParent. An attachment matching neither face is still added, with
                // marginLeft left unset.
                if (_doubleFeceAttach.AttachedWallFaceGUID == (_wall as BrareNia.DrawingElement).GUID) {
                    GameObject tempObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _doubleFeceAttach.GUID);
                    Vector2 vecA = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    Vector2 vecTemp = new Vector2(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y);

                    _myDoorWinInWall.marginLeft = Vector2.Distance(vecA, vecTemp);

                }
                else if (_doubleFeceAttach.AttachedWallBackGUID == (_wall as BrareNia.DrawingElement).GUID) {
                    GameObject tempObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _doubleFeceAttach.GUID);
                    Vector2 vecA = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    Vector2 vecTemp = new Vector2(tempObj.transform.localPosition.x , tempObj.transform.localPosition.y);

                    _myDoorWinInWall.marginLeft = Vector2.Distance(vecA, vecTemp);
                }
                doorWinInWall.Add(_myDoorWinInWall);
            }
        }
        // An exchange sort orders the list by marginLeft, ascending. This is the left-to-right
        // order that the mesh sweep needs.
        for (int j = 0; j < doorWinInWall.Count; j++) {
            for (int k = j + 1; k < doorWinInWall.Count; k++) {
                if (doorWinInWall[j].marginLeft > doorWinInWall[k].marginLeft) {
                    MyDoorWinInWall tempInt = doorWinInWall[j];
                    doorWinInWall[j] = doorWinInWall[k];
                    doorWinInWall[k] = tempInt;
                }
            }
        }
    }
    /// <summary>
    /// isMarginBP picks the reference point: true measures from wall point A, false from wall point
    /// B. If either endpoint is missing, the returned list is empty. Null and deleted doors,
    /// windows and holes are skipped.
    /// </summary>
    public void GetDoorWinListByWall(RoomWallDto _wall, out List<MyDoorWinInWall> doorWinInWall, bool isMarginBP) {
        doorWinInWall = new List<MyDoorWinInWall>();
        RoomPointDto _pointA = null;
        RoomPointDto _pointB = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _pointA, out _pointB);
        if (_pointA != null && _pointB != null) {
            Vector2 vecA = new Vector2((float)_pointA.x, (float)_pointA.y);
            if (!isMarginBP) {
                vecA = new Vector2((float)_pointB.x, (float)_pointB.y);
            }
            if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) {
                foreach (RoomWallDoorDto _door in _wall.WallDoorList) {
                    if (_door == null || _door.DeleteStatus == 1) {
                        continue;
                    }
                    MyDoorWinInWall _myDoorWinInWall = new MyDoorWinInWall();
                    _myDoorWinInWall._myDoor = _door;
                    // Under ProviderVersion 2, the opening's position on this wall comes from
                    // distanceFromStart when the wall is its front wall and from
                    // backWallDistanceFromStart when it is its back wall. If neither GUID matches,
                    // marginLeft is left unset. Other versions always use distanceFromStart and
                    // subtract ShareMethods.lineWidth.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                        if (_door.wallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _door.distanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        } else if (_door.backWallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _door.backWallDistanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        }
                    } else {
                        Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _door.distanceFromStart);
                        _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA) - ShareMethods.lineWidth;
                    }
                    doorWinInWall.Add(_myDoorWinInWall);
                }
            }
            if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) {
                foreach (RoomWallWindowDto _win in _wall.WallWindowList) {
                    if (_win == null || _win.DeleteStatus == 1) {
                        continue;
                    }
                    MyDoorWinInWall _myDoorWinInWall = new MyDoorWinInWall();
                    _myDoorWinInWall._myWin = _win;
                    // Windows follow the same ProviderVersion rules as doors.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                        if (_win.wallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.distanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        } else if (_win.backWallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.backWallDistanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        }
                    } else {
                        Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.distanceFromStart);
                        _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA) - ShareMethods.lineWidth;
                    }
                    doorWinInWall.Add(_myDoorWinInWall);
                }
            }
            if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0) {
                foreach (RoomWallHoleDto _win in _wall.WallHoleList) {
                    if (_win == null || _win.DeleteStatus == 1) {
                        continue;
                    }
                    MyDoorWinInWall _myDoorWinInWall = new MyDoorWinInWall();
                    _myDoorWinInWall._myHole = _win;
                    // Holes follow the same ProviderVersion rules as doors and windows.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                        if (_win.wallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.distanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        } else if (_win.backWallGUID == _wall.gUID) {
                            Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.backWallDistanceFromStart);
                            _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA);
                        }
                    } else {
                        Vector2 vecDestinationA = ShareMethods.GetDisStartPointLocation(_wall.gUID, _win.distanceFromStart);
                        _myDoorWinInWall.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vecA, vecDestinationA) - ShareMethods.lineWidth;
                    }
                    doorWinInWall.Add(_myDoorWinInWall);
                }
            }
            // Doors, windows and holes are merged into one list and sorted by marginLeft.
            // ModificationSingleMesh can then fill the wall left to right whatever the type or
            // list order.
            for (int j = 0; j < doorWinInWall.Count; j++) {
                for (int k = j + 1; k < doorWinInWall.Count; k++) {
                    if (doorWinInWall[j].marginLeft > doorWinInWall[k].marginLeft) {
                        MyDoorWinInWall tempInt = doorWinInWall[j];
                        doorWinInWall[j] = doorWinInWall[k];
                        doorWinInWall[k] = tempInt;
                    }
                }
            }
        }
    }
    public void Create3DRoom(List<RoomDto> _roomList, List<RoomWallDto> _wallList) {
    }

    /// <summary>
    /// Builds the outline from the room's points in PointGUIDList order. Points that are missing or
    /// deleted are dropped, and coordinates are divided by exceptNum.
    /// </summary>
    public void Create3DCeilAndFloor(RoomDto _room, bool isDiBan) {
        List<Vector2> points = new List<Vector2>();
        foreach (string guid in _room.PointGUIDList) {
            RoomPointDto _tempPoint = ShareMethods.GetPointDataByGUID(guid);
            if (_tempPoint == null || _tempPoint.DeleteStatus == 1) {
                continue;
            }
            points.Add(new Vector2((float)_tempPoint.x / exceptNum, (float)_tempPoint.y / exceptNum));
        }
        bool isInIt = false;
        GameObject ceilingQuad3D = null;
        // Looks for an existing ceiling named "<room gUID>_3DCeil" in all3DCeilingParent, so a
        // repeat call refreshes that object instead of making a duplicate. Null entries are
        // ignored.
        foreach (GameObject it in all3DCeilingParent) {
            if (it != null && it.name == _room.gUID + "_3DCeil") {
                isInIt = true;
                ceilingQuad3D = it;
                break;
            }
        }
        if (!isInIt) {
            ceilingQuad3D = new GameObject();
        }

        ceilingQuad3D.name = _room.gUID + "_3DCeil";
        ceilingQuad3D.tag = "Celling";
        // Only a new ceiling object gets a MeshFilter, a MeshRenderer and a Diffuse material. A
        // reused one keeps its components and material.
        if (!isInIt) {
            ceilingQuad3D.AddComponent<MeshFilter>();
            ceilingQuad3D.AddComponent<MeshRenderer>();
            ceilingQuad3D.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor");
        ShareMethods.RefreshFloor(ceilingQuad3D, points, true);
        // Old colliders are destroyed before a new one is added, so the collider matches the
        // refreshed mesh.
        if (ceilingQuad3D.GetComponent<MeshCollider>() != null) {
            MeshCollider[] cc = ceilingQuad3D.GetComponents<MeshCollider>();
            foreach (MeshCollider c in cc) {
                Destroy(c);
            }
        }
        MeshCollider meshCollider = ceilingQuad3D.AddComponent<MeshCollider>();
        // The ceiling is moved to the house height and mirrored on y by the -1 scale. This turns
        // the floor-shaped polygon from RefreshFloor into a surface over the room.
        ceilingQuad3D.transform.localPosition = new Vector3(0, (float)ShareMethods.currentProgramData.houseHeight, 0);
        ceilingQuad3D.transform.localScale = new Vector3(1, -1, 1);
        if (!isInIt) {
            all3DCeilingParent.Add(ceilingQuad3D);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor");

        bool isIn2It = false;
        GameObject floorQuad3D = null;
        // The floor is found or created by name "<room gUID>_3DFloor" in all3DFloorParent, the
        // same way as the ceiling.
        foreach (GameObject it in all3DFloorParent) {
            if (it != null && it.name == _room.gUID + "_3DFloor") {
                isIn2It = true;
                floorQuad3D = it;
                break;
            }
        }
        if (!isIn2It) {
            floorQuad3D = new GameObject();
        }

        floorQuad3D.name = _room.gUID + "_3DFloor";
        floorQuad3D.tag = "Floor";
        if (!isIn2It) {
            floorQuad3D.AddComponent<MeshFilter>();
            floorQuad3D.AddComponent<MeshRenderer>();
            floorQuad3D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        }

        ShareMethods.RefreshFloor(floorQuad3D, points, true);
        // Floor texture mapping is refreshed only for a reused floor that already has a texture.
        // TexSize is read as "x_z", and both values default to 699 unless it has exactly two
        // parts.
        if (isIn2It && floorQuad3D.GetComponent<Renderer>().material.mainTexture != null) {
            float texXSize = 699;
            float texZSize = 699;
            if (_room.FloorTex.TexSize != string.Empty && _room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Split('_').Length == 2) {
                texXSize = float.Parse(_room.FloorTex.TexSize.Split('_')[0]);
                texZSize = float.Parse(_room.FloorTex.TexSize.Split('_')[1]);
            }
            ShareMethods.Refresh3DFloorMesh(floorQuad3D, texXSize, texZSize, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram, isDiBan);
        }
        if (ceilingQuad3D.GetComponent<MeshCollider>() != null) {
            MeshCollider[] cc = floorQuad3D.GetComponents<MeshCollider>();
            foreach (MeshCollider c in cc) {
                Destroy(c);
            }
        }
        // The floor stays at the parent's origin with unit scale, unlike the raised and mirrored
        // ceiling.
        MeshCollider meshCollider2 = floorQuad3D.AddComponent<MeshCollider>();
        floorQuad3D.transform.localPosition = new Vector3(0, 0, 0);
        floorQuad3D.transform.localScale = new Vector3(1, 1, 1);
        if (!isIn2It) {
            all3DFloorParent.Add(floorQuad3D);
        }
        // Both objects get a WallMeshInfo with an empty points list. An existing one is cleared,
        // not replaced.
        WallMeshInfo wallComponent1 = ceilingQuad3D.GetComponent<WallMeshInfo>();
        if (wallComponent1 == null) {
            wallComponent1 = ceilingQuad3D.AddComponent<WallMeshInfo>();
        } else {
            wallComponent1.points.Clear();
        }
        WallMeshInfo wallComponent2 = floorQuad3D.GetComponent<WallMeshInfo>();
        if (wallComponent2 == null) {
            wallComponent2 = floorQuad3D.AddComponent<WallMeshInfo>();
        } else {
            wallComponent2.points.Clear();
        }
    }
}
