/*
 * Drives which walls and attached objects the 3D house view shows, and builds the screenshot and
 * product data the view exports. RefulshWall first makes every wall of the clicked room visible
 * again, then hides the walls whose direction matches the camera's yaw, and for each hidden wall
 * calls setFurnitureActive to hide the products, openings and line objects tied to it. inParent,
 * outParent, deleteFurniture and getFurnitureWall work on the static FurnitureInfoList, which
 * pairs each piece of furniture with its parent wall object. CutImage is a coroutine that saves
 * the screen as a PNG and adds a record of it to solutionTextures. RequestPrintInventoryData later
 * reads solutionTextures, together with each room's products, and returns JSON;
 * RequestBuyProductsData returns JSON purchase lists.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Runs one full visibility pass over the walls of the currently clicked room. It first sets
    /// the ceiling, then restores every wall to fully visible, and only then decides which walls to
    /// hide. Because of this order, a wall hidden in an earlier pass comes back as soon as the
    /// camera turns away. If the clicked room GUID is unset, nothing but the ceiling changes.
    /// </summary>
    public void RefulshWall()
	{
		// Any exception stops the pass partway. Walls already handled keep their new state, and
		// the rest keep the state left by the previous pass.
		try
		{

            // The ceiling is hidden only when the orbit pitch is strictly above 15. A pitch of
            // exactly 15 still shows it.
            if (GlobalObject.camera3D.GetComponent<TBOrbit>().Pitch > 15f)
            {
                showCeilingObject(false);
            }
            else
            {
                showCeilingObject(true);
            }
            // The yaw is read once for the whole pass. Unity reports local Euler angles in the
            // range 0 to 360, and every range below is written for that span.
            float eulerAnglesY = GlobalObject.camera3D.transform.localEulerAngles.y;
			// A GUID of five characters or fewer counts as no selection, the same as null or
			// empty.
			if (ShareMethods.currentClickRoomGUID != null && ShareMethods.currentClickRoomGUID != string.Empty && ShareMethods.currentClickRoomGUID.Length > 5)
			{
				RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
				List<RoomWallDto> roomWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(roomDtoDataByGUID);
                foreach (RoomWallDto _wall in roomWalls)
				{
					// Walls with no scene object are skipped entirely and keep whatever state they
					// had.
					GameObject wallObjectByGUID = ShareMethods.getWallObjectByGUID(_wall.gUID);
					if (wallObjectByGUID != null)
					{
						List<RoomDto> wallInRoom = ShareMethods.GetWallInRoom(_wall.gUID);
						// Walls that belong to no room are skipped, so neither the reset nor the
						// hiding touches them.
						if (wallInRoom.Count > 0)
						{
							RoomPointDto beginPoint;
							RoomPointDto endPoint;
							// Both end points are required. If either is null the wall is left
							// out, since its angle cannot be derived.
							ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
							if (!(beginPoint == null) && !(endPoint == null))
							{
								Vector2 beginPos = new Vector2((float)beginPoint.x, (float)beginPoint.y);
								Vector2 endPos = new Vector2((float)endPoint.x, (float)endPoint.y);
								// Reset step: re-enable each child's renderer and activate the
								// child and its direct children. This undoes both ways of hiding
								// used below, a renderer switched off and an object deactivated.
								for (int j = 0; j < wallObjectByGUID.transform.childCount; j++)
								{
									Transform child = wallObjectByGUID.transform.GetChild(j);
									if (child.GetComponent<Renderer>() != null)
									{
										child.GetComponent<Renderer>().enabled = true;
									}
									child.gameObject.SetActive(true);
									for (int k = 0; k < child.childCount; k++)
									{
										child.GetChild(k).gameObject.SetActive(true);
									}
								}
								// Restores the objects tied to this wall before any decision,
								// mirroring the reset of the wall's own parts.
								setFurnitureActive(_wall.gUID, true);
                                // With the switch off, or the walls asked shown, the reset above is
                                // the whole pass and all walls stay visible.
                                if (CHouse3D.isShowHideWallSwitch && !isShowHideInterWall)
								{
									// The wall direction in degrees, cut down to an int. The four
									// ranges in each table below overlap, so for a given wall only
									// the first matching branch acts. Bounds are strict: a wall at
									// exactly 120 matches neither range that starts at 120.
									int wallAngle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginPos, endPos);
									// Tells whether the room's point order, starting from this
									// wall, runs clockwise. It decides which name pattern gets
									// only its renderer switched off and which children are
									// deactivated.
									bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall, roomDtoDataByGUID));
									List<Vector2> roomPolygon = new List<Vector2>();
									// The room outline is built from non-deleted points, in
									// PointGUIDList order.
									for (int l = 0; l < roomDtoDataByGUID.PointGUIDList.Count; l++)
									{
										RoomPointDto pointDataByGUID = ShareMethods.GetPointDataByGUID(roomDtoDataByGUID.PointGUIDList[l]);
										if (pointDataByGUID != null && pointDataByGUID.DeleteStatus == 0)
										{
											roomPolygon.Add(new Vector2((float)pointDataByGUID.x, (float)pointDataByGUID.y));
										}
									}
									// Chooses between two tables of wall-angle and camera-yaw
									// pairs. In each table a match hides the wall.
									bool followsRoomWinding = ShareMethods.shareMethods.clockTwoPointsInRoom(beginPos, endPos, roomPolygon);
                                    if (followsRoomWinding)
									{
										// First table. Example: a wall at 130 with yaw 200 matches
										// here, because both values lie in 120 to 240, so the wall
										// is hidden.
										if (wallAngle < 240 && wallAngle > 120 && eulerAnglesY < 240f && eulerAnglesY > 120f)
										{
											for (int m = 0; m < wallObjectByGUID.transform.childCount; m++)
											{
                                                // Children are changed only when ProviderVersion is
                                                // 1. With any other version the wall's parts stay as
                                                // the reset left them, but setFurnitureActive below
                                                // still hides the wall's attachments.
                                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                {
                                                    Transform child2 = wallObjectByGUID.transform.GetChild(m);
                                                    // On a clockwise room, children whose lower-cased
                                                    // name contains "_a" stay active with only their
                                                    // renderer off. All other children are deactivated
                                                    // along with their descendants. On a
                                                    // counter-clockwise room the same rule applies to
                                                    // "_b".
                                                    if (isClockwise)
                                                    {
                                                        if (child2.name.ToLower().Contains("_a"))
                                                        {
                                                            child2.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child2.gameObject.SetActive(false);
                                                        }
                                                    }
                                                    else if (child2.name.ToLower().Contains("_b"))
                                                    {
                                                        child2.GetComponent<Renderer>().enabled = false;
                                                    }
                                                    else
                                                    {
                                                        child2.gameObject.SetActive(false);
                                                    }
                                                }
											}
											setFurnitureActive(_wall.gUID, false);
										}
										else if (wallAngle < 328 && wallAngle > 211 && eulerAnglesY < 150f && eulerAnglesY > 30f)
										{
											for (int n = 0; n < wallObjectByGUID.transform.childCount; n++)
											{
                                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                {
                                                    Transform child3 = wallObjectByGUID.transform.GetChild(n);
                                                    if (isClockwise)
                                                    {
                                                        if (child3.name.ToLower().Contains("_a"))
                                                        {
                                                            child3.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child3.gameObject.SetActive(false);
                                                        }
                                                    }
                                                    else if (child3.name.ToLower().Contains("_b"))
                                                    {
                                                        child3.GetComponent<Renderer>().enabled = false;
                                                    }
                                                    else
                                                    {
                                                        child3.gameObject.SetActive(false);
                                                    }
                                                }
											}
											setFurnitureActive(_wall.gUID, false);
										}
										else if (wallAngle < 150 && wallAngle > 30 && eulerAnglesY < 328f && eulerAnglesY > 211f)
										{
											for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
											{
                                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                {
                                                    Transform child4 = wallObjectByGUID.transform.GetChild(childIndex);
                                                    if (isClockwise)
                                                    {
                                                        if (child4.name.ToLower().Contains("_a"))
                                                        {
                                                            child4.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child4.gameObject.SetActive(false);
                                                        }
                                                    }
                                                    else if (child4.name.ToLower().Contains("_b"))
                                                    {
                                                        child4.GetComponent<Renderer>().enabled = false;
                                                    }
                                                    else
                                                    {
                                                        child4.gameObject.SetActive(false);
                                                    }
                                                }
											}
											setFurnitureActive(_wall.gUID, false);
										}
										else if (wallAngle < 63 || wallAngle > 297)
										{
											if (eulerAnglesY < 63f || eulerAnglesY > 297f)
											{
												for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
												{
                                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                    {
                                                        Transform child5 = wallObjectByGUID.transform.GetChild(childIndex);
                                                        if (isClockwise)
                                                        {
                                                            if (child5.name.ToLower().Contains("_a"))
                                                            {
                                                                child5.GetComponent<Renderer>().enabled = false;
                                                            }
                                                            else
                                                            {
                                                                child5.gameObject.SetActive(false);
                                                            }
                                                        }
                                                        else if (child5.name.ToLower().Contains("_b"))
                                                        {
                                                            child5.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child5.gameObject.SetActive(false);
                                                        }
                                                    }
												}
												setFurnitureActive(_wall.gUID, false);
											}
										}
									}
									else
									{
										// Second table, used when the wall does not follow the
										// room winding. A wall in 120 to 240 is hidden only when
										// the yaw is near 0.
										if (wallAngle < 240 && wallAngle > 120)
										{
											if (eulerAnglesY < 63f || eulerAnglesY > 297f)
											{
												for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
												{
                                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                    {
                                                        Transform child6 = wallObjectByGUID.transform.GetChild(childIndex);
                                                        if (isClockwise)
                                                        {
                                                            if (child6.name.ToLower().Contains("_a"))
                                                            {
                                                                child6.GetComponent<Renderer>().enabled = false;
                                                            }
                                                            else
                                                            {
                                                                child6.gameObject.SetActive(false);
                                                            }
                                                        }
                                                        else if (child6.name.ToLower().Contains("_b"))
                                                        {
                                                            child6.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child6.gameObject.SetActive(false);
                                                        }
                                                    }
												}
												setFurnitureActive(_wall.gUID, false);
												// Moves on to the next wall. Without it, the wall
												// would go on to the checks below, and a second
												// matching range would hide it again.
												continue;
											}
										}
										// A wall in 120 to 240 whose yaw is not near 0 can still
										// match here. For example, wall 220 with yaw 250 lies
										// inside 211 to 328 on both values.
										if (wallAngle < 328 && wallAngle > 211 && eulerAnglesY < 328f && eulerAnglesY > 211f)
										{
											for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
											{
                                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                {
                                                    Transform child7 = wallObjectByGUID.transform.GetChild(childIndex);
                                                    if (isClockwise)
                                                    {
                                                        if (child7.name.ToLower().Contains("_a"))
                                                        {
                                                            child7.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child7.gameObject.SetActive(false);
                                                        }
                                                    }
                                                    else if (child7.name.ToLower().Contains("_b"))
                                                    {
                                                        child7.GetComponent<Renderer>().enabled = false;
                                                    }
                                                    else
                                                    {
                                                        child7.gameObject.SetActive(false);
                                                    }
                                                }
											}
											setFurnitureActive(_wall.gUID, false);
										}
										else if (wallAngle < 150 && wallAngle > 30 && eulerAnglesY < 150f && eulerAnglesY > 30f)
										{
											for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
											{
                                                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                {
                                                    Transform child8 = wallObjectByGUID.transform.GetChild(childIndex);
                                                    if (isClockwise)
                                                    {
                                                        if (child8.name.ToLower().Contains("_a"))
                                                        {
                                                            child8.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child8.gameObject.SetActive(false);
                                                        }
                                                    }
                                                    else if (child8.name.ToLower().Contains("_b"))
                                                    {
                                                        child8.GetComponent<Renderer>().enabled = false;
                                                    }
                                                    else
                                                    {
                                                        child8.gameObject.SetActive(false);
                                                    }
                                                }
											}
											setFurnitureActive(_wall.gUID, false);
										}
										else if (wallAngle < 63 || wallAngle > 297)
										{
											if (eulerAnglesY < 240f && eulerAnglesY > 120f)
											{
												for (int childIndex = 0; childIndex < wallObjectByGUID.transform.childCount; childIndex++)
												{
                                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                                    {
                                                        Transform child9 = wallObjectByGUID.transform.GetChild(childIndex);
                                                        if (isClockwise)
                                                        {
                                                            if (child9.name.ToLower().Contains("_a"))
                                                            {
                                                                child9.GetComponent<Renderer>().enabled = false;
                                                            }
                                                            else
                                                            {
                                                                child9.gameObject.SetActive(false);
                                                            }
                                                        }
                                                        else if (child9.name.ToLower().Contains("_b"))
                                                        {
                                                            child9.GetComponent<Renderer>().enabled = false;
                                                        }
                                                        else
                                                        {
                                                            child9.gameObject.SetActive(false);
                                                        }
                                                    }
												}
												setFurnitureActive(_wall.gUID, false);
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
		catch (Exception ex)
		{
			// The failure is only logged. Callers get no signal and the scene keeps its partial
			// state.
			ShareMethods.shareMethods.AddLogStrMessage("RefulshWall catch error = " + ex.Message);
		}
	}

	private static void SetWallTex(RoomWallDto _wall, GameObject wallMesh, bool isMeshA)
	{
	}

    /// <summary>
    /// Shows or hides every object linked to one wall GUID: products placed on the wall, door,
    /// window and hole children of the wall object, children of tijiaoxianParent and
    /// dingxianParent, YaoXian entries with their WallTex objects, and custom images. RefulshWall
    /// calls it with true during the reset and with false for each wall it hides.
    /// </summary>
    public static void setFurnitureActive(string wallguid, bool show)
    {
        foreach (RoomProductDto roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Deleted products (DeleteStatus 1) and products with no wall GUID are skipped.
            if (roomProduct != null && roomProduct.DeleteStatus != 1 && roomProduct.wallGUID != null && roomProduct.wallGUID.Length > 0)
            {
                GameObject product3DGObj = ShareMethods.GetProduct3DGObj(roomProduct.gUID);
                if (product3DGObj != null)
                {
                    // This is a substring match, not equality, so a wallGUID string that contains
                    // several GUIDs matches each of them.
                    if (roomProduct.wallGUID.Contains(wallguid))
                    {
                        product3DGObj.SetActive(show);
                    }
                }
            }
        }
        // The wall object and wall data are looked up once and used by every section below.
        GameObject wallObjectByGUID = ShareMethods.getWallObjectByGUID(wallguid);
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallguid);
        foreach (RoomWallDto roomWallDto in ShareMethods.currentProgramData.WallList)
        {
            if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
            {
                continue;
            }

            // Only the entry whose GUID equals the argument is handled, and the loop breaks after
            // it.
            if (roomWallDto.gUID == wallguid)
            {
                if (roomWallDto.WallDoorList != null && roomWallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto roomWallDoorDto in roomWallDto.WallDoorList)
                    {
                        if (roomWallDoorDto != null && roomWallDoorDto.DeleteStatus != 1)
                        {
                            // Each live opening scans all children of the wall object. A child
                            // matches when its name contains the opening's GUID, and then its
                            // renderer, the child itself and its direct children all follow show.
                            for (int j = 0; j < wallObjectByGUID.transform.childCount; j++)
                            {
                                Transform child = wallObjectByGUID.transform.GetChild(j);
                                if (child.name.Contains(roomWallDoorDto.gUID))
                                {
                                    if (child.GetComponent<Renderer>() != null)
                                    {
                                        child.GetComponent<Renderer>().enabled = show;
                                    }
                                    child.gameObject.SetActive(show);
                                    for (int k = 0; k < child.childCount; k++)
                                    {
                                        child.GetChild(k).gameObject.SetActive(show);
                                    }
                                }
                            }
                        }
                    }
                }
                if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto roomWallWindowDto in roomWallDto.WallWindowList)
                    {
                        if (roomWallWindowDto != null && roomWallWindowDto.DeleteStatus != 1)
                        {
                            // Windows use the same name-matching scan as doors.
                            for (int l = 0; l < wallObjectByGUID.transform.childCount; l++)
                            {
                                Transform child2 = wallObjectByGUID.transform.GetChild(l);
                                if (child2.name.Contains(roomWallWindowDto.gUID))
                                {
                                    if (child2.GetComponent<Renderer>() != null)
                                    {
                                        child2.GetComponent<Renderer>().enabled = show;
                                    }
                                    child2.gameObject.SetActive(show);
                                    for (int m = 0; m < child2.childCount; m++)
                                    {
                                        child2.GetChild(m).gameObject.SetActive(show);
                                    }
                                }
                            }
                        }
                    }
                }
                if (roomWallDto.WallHoleList != null && roomWallDto.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto roomWallHoleDto in roomWallDto.WallHoleList)
                    {
                        if (roomWallHoleDto != null && roomWallHoleDto.DeleteStatus != 1)
                        {
                            // Holes use the same name-matching scan as doors and windows.
                            for (int n = 0; n < wallObjectByGUID.transform.childCount; n++)
                            {
                                Transform child3 = wallObjectByGUID.transform.GetChild(n);
                                if (child3.name.Contains(roomWallHoleDto.gUID))
                                {
                                    if (child3.GetComponent<Renderer>() != null)
                                    {
                                        child3.GetComponent<Renderer>().enabled = show;
                                    }
                                    child3.gameObject.SetActive(show);
                                    for (int grandchildIndex = 0; grandchildIndex < child3.childCount; grandchildIndex++)
                                    {
                                        child3.GetChild(grandchildIndex).gameObject.SetActive(show);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            }
        }
        // Objects under these two parents are matched by name containing the wall GUID. Every
        // match is toggled, not just the first.
        for (int tijiaoxianIndex = 0; tijiaoxianIndex < GlobalObject.tijiaoxianParent.transform.childCount; tijiaoxianIndex++)
        {
            GameObject tijiaoxianObj = GlobalObject.tijiaoxianParent.transform.GetChild(tijiaoxianIndex).gameObject;
            if (tijiaoxianObj.name.Contains(wallguid))
            {
                tijiaoxianObj.SetActive(show);
            }
        }
        for (int dingxianIndex = 0; dingxianIndex < GlobalObject.dingxianParent.transform.childCount; dingxianIndex++)
        {
            GameObject dingxianObj = GlobalObject.dingxianParent.transform.GetChild(dingxianIndex).gameObject;
            if (dingxianObj.name.Contains(wallguid))
            {
                dingxianObj.SetActive(show);
            }
        }
        // Only YaoXian entries with DeleteStatus 0 are toggled. Each entry toggles both its own
        // object and its WallTex object, and each is skipped if not found.
        if (wallData.YaoXianList != null && wallData.YaoXianList.Count > 0)
        {
            for (int yaoXianIndex = 0; yaoXianIndex < wallData.YaoXianList.Count; yaoXianIndex++)
            {
                YaoXianDto yaoXianDto = wallData.YaoXianList[yaoXianIndex];
                if (yaoXianDto.DeleteStatus == 0)
                {
                    GameObject yaoXianObj = ShareMethods.GetProduct3DGObj(yaoXianDto.GUID);
                    GameObject wallTexObj = ShareMethods.GetProduct3DGObj(yaoXianDto.WallTex.GUID);
                    if (yaoXianObj != null)
                    {
                        yaoXianObj.SetActive(show);
                    }
                    if (wallTexObj != null)
                    {
                        wallTexObj.SetActive(show);
                    }
                }
            }
        }

        foreach (HouseUsedCustomImage image in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            // Images with State 1 are skipped.
            if (image.State == 1)
            {
                continue;
            }
            // Unlike products, images must match the wall GUID exactly, and the image GUID must be
            // longer than five characters.
            if (image.WallGUID == wallData.gUID && image.gUID != null && image.gUID.Length > 5)
            {
                GameObject go = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, image.gUID);
                if (go != null)
                {
                    go.SetActive(show);
                }
            }
        }
    }

    /// <summary>
    /// Re-parents each furniture object in FurnitureInfoList under its parent wall object when that
    /// wall belongs to the given GUID. After this, transform changes to the wall also carry the
    /// furniture, under Unity's parent and child transform rule.
    /// </summary>
    public static void inParent(string guid)
	{
		for (int i = 0; i < FurnitureInfoList.Count; i++)
		{
			// A parent tagged "Wall" is matched by its own parent's name. Any other parent is
			// matched by its own name.
			if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
			{
				if (FurnitureInfoList[i].parentWall.transform.parent.name.Equals(guid))
				{
					FurnitureInfoList[i].furniture.transform.parent = FurnitureInfoList[i].parentWall.transform;
				}
			}
			else if (FurnitureInfoList[i].parentWall.transform.name.Equals(guid))
			{
				FurnitureInfoList[i].furniture.transform.parent = FurnitureInfoList[i].parentWall.transform;
			}
		}
	}

	/// <summary>
	/// Reverses inParent: matching furniture goes back under furniturePanel. The same tag rule
	/// decides which name is compared.
	/// </summary>
	public static void outParent(string guid)
	{
		for (int i = 0; i < FurnitureInfoList.Count; i++)
		{
			if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
			{
				if (FurnitureInfoList[i].parentWall.transform.parent.name.Equals(guid))
				{
					FurnitureInfoList[i].furniture.transform.parent = GlobalObject.furniturePanel.transform;
				}
			}
			else if (FurnitureInfoList[i].parentWall.name.Equals(guid))
			{
				FurnitureInfoList[i].furniture.transform.parent = GlobalObject.furniturePanel.transform;
			}
		}
	}

	/// <summary>
	/// Destroys and removes every FurnitureInfoList entry whose wall matches the GUID, using the
	/// same tag rule as inParent. The loop runs from the end so that RemoveAt does not shift
	/// entries that have not been checked yet.
	/// </summary>
	public static void deleteFurniture(string guid)
	{
		for (int i = FurnitureInfoList.Count - 1; i > -1; i--)
		{
			if (FurnitureInfoList[i].parentWall.transform.CompareTag("Wall"))
			{
				if (FurnitureInfoList[i].parentWall.transform.parent.name.Equals(guid))
				{
					// Unity's Destroy takes effect at the end of the frame, but the list entry is
					// removed immediately.
					UnityEngine.Object.Destroy(FurnitureInfoList[i].furniture);
					FurnitureInfoList.RemoveAt(i);
				}
			}
			else if (FurnitureInfoList[i].parentWall.transform.name.Equals(guid))
			{
				UnityEngine.Object.Destroy(FurnitureInfoList[i].furniture);
				FurnitureInfoList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Returns the wall object for the first entry whose furniture name equals the GUID, or null if
	/// no entry matches. For a "Wall"-tagged parent it returns that object's parent, the same
	/// object inParent compares by name.
	/// </summary>
	public static GameObject getFurnitureWall(string guid)
	{
		for (int i = 0; i < FurnitureInfoList.Count; i++)
		{
			if (FurnitureInfoList[i].furniture.name.Equals(guid))
			{
				FurnitureInfo3D furnitureInfo3D = FurnitureInfoList[i];
				if (furnitureInfo3D.parentWall.CompareTag("Wall"))
				{
					return furnitureInfo3D.parentWall.transform.parent.gameObject;
				}
				return furnitureInfo3D.parentWall;
			}
		}
		return null;
	}

	/// <summary>
	/// Coroutine that saves the current screen as a PNG, registers it in solutionTextures, and then
	/// either makes it the main image or reports it as an effect picture. It must be started with
	/// StartCoroutine. The roam camera and littleMapTextureObj stay disabled and hidden until it
	/// finishes.
	/// </summary>
	public IEnumerator CutImage(bool isSaveCutIamge)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CutImage begin");
		GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;

        GameObject go3DBtn = GlobalObject.littleMapTextureObj;
        go3DBtn.SetActive(false);
        // The object is deactivated and its local y is set to 100000. Both are undone at the end.
        go3DBtn.transform.localPosition = new Vector3(go3DBtn.transform.localPosition.x, 100000f, go3DBtn.transform.localPosition.z);

        // The first end-of-frame wait lets a frame render without the hidden object.
        yield return new WaitForEndOfFrame();
        ShareMethods.shareMethods.AddLogStrMessage("CutImage begin 11111");

        Texture2D cutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
        // ReadPixels copies from the screen, so it is called after WaitForEndOfFrame, once
        // rendering for the frame is done. The rect starts at 0,0 and covers the full screen.
        yield return new WaitForEndOfFrame();
        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();

        // Unity treats a yielded object that is not a recognized instruction as a one-frame wait.
        yield return cutImage;
        string guid = Guid.NewGuid().ToString();
        cutImage.name = guid;
        string path = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        // The file goes to the FangAnBrowse folder rather than Furnitures. For example,
        // ".../Furnitures/x.png" becomes ".../FangAnBrowse/x.png".
        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");

        byte[] bts = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", string.Empty), bts, bts.Length);
        // Polls in 0.1 s steps until the file exists or the budget runs out. Either way the method
        // then continues.
        float waitBudget = 5f;
        while (!File.Exists(url.Replace("file://", string.Empty)) && waitBudget > 0f)
        {
            yield return new WaitForSeconds(0.1f);
            waitBudget -= Time.deltaTime;
        }
        bts = null;
        CSencesController.Instance.fnCreateSmallImgByLocalPath(url.Replace("file://", string.Empty));
        D3ProductScreenshotRelationshipDto d3ProductScreenshotRelationshipDto = new D3ProductScreenshotRelationshipDto();
        d3ProductScreenshotRelationshipDto.gUID = guid;
        d3ProductScreenshotRelationshipDto.downLoadUrl = url;
        // The small image name adds "_s" before the extension, for example "abc.png" becomes
        // "abc_s.png".
        d3ProductScreenshotRelationshipDto.SmallImageUrl = url.Replace(guid + ".png", guid + "_s.png");
        d3ProductScreenshotRelationshipDto.downLoadAllUrl = url;
        d3ProductScreenshotRelationshipDto.statusUpload = 0;
        d3ProductScreenshotRelationshipDto.Type = 0;
        d3ProductScreenshotRelationshipDto.houseGUID = ShareMethods.currentProgramData.gUID;
        d3ProductScreenshotRelationshipDto.RoomGUID = ShareMethods.currentClickRoomGUID;
        // When CurUsePort is 1, the screenshot is assigned to CPortRoomGUID instead of the clicked
        // room. RequestPrintInventoryData filters on the same rule.
        if (ShareMethods.currentProgramData.CurUsePort == 1)
        {
            d3ProductScreenshotRelationshipDto.RoomGUID = ShareMethods.currentProgramData.CPortRoomGUID;
        }
        // The record is stored with statusUpload 0 and Type 0.
        ShareMethods.currentProgramData.solutionTextures.Add(d3ProductScreenshotRelationshipDto);
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
        ShareMethods.shareMethods.AddLogStrMessage("CutImage begin 22222");

        yield return cutImage;
        // The texture is destroyed only after all use of it is finished, since Texture2D memory is
        // not reclaimed by garbage collection alone.
        UnityEngine.Object.Destroy(cutImage);
        cutImage = null;
        if (isSaveCutIamge)
        {
            string[] pathParts = path.Split('/');
            // Stores only the file name, the part after the last '/', for example "abc.png".
            ShareMethods.currentProgramData.MainImageFullName = pathParts[pathParts.Length - 1];
            if (ShareMethods.is3D)
            {
                // Clearing targetTexture sends the 3D camera's output back to the screen, and
                // Render draws one frame at once.
                GlobalObject.camera3D.targetTexture = null;
                GlobalObject.camera3D.Render();
            }
        }
        else
        {
            // When the screenshot is not saved as the main image, the controller is told that
            // capture ended and receives the record as JSON.
            CSencesController.Instance.fnCaptureEffectPictureEnd();
            string productXml = JsonMapper.ToJson(d3ProductScreenshotRelationshipDto);
            CSencesController.Instance.fnCreateEffectPictureEndAddDBSendMessage(productXml);
            productXml = null;
        }

        go3DBtn.SetActive(true);
        // The restored y is the fixed value 325.3217, not the value read before the move.
        go3DBtn.transform.localPosition = new Vector3(go3DBtn.transform.localPosition.x, 325.3217f, go3DBtn.transform.localPosition.z);
        ShareMethods.shareMethods.AddLogStrMessage("CutImage end");
	}

	/// <summary>
	/// Builds the print data as JSON: screenshot entries from solutionTextures, then each live
	/// room's products from GetProductAndWuCaiList, then the house name, description, GUID and
	/// selected floor.
	/// </summary>
	public string RequestPrintInventoryData()
	{
		// alreadydetectionwall is cleared at the start of each request, before any room's products
		// are gathered.
		alreadydetectionwall = string.Empty;
		PrintData printData = new PrintData();
		foreach (D3ProductScreenshotRelationshipDto solutionTexture in ShareMethods.currentProgramData.solutionTextures)
		{
			// Entries whose download URL is null or shorter than 6 characters are left out.
			if (solutionTexture.downLoadUrl != null && solutionTexture.downLoadUrl.Length >= 6)
			{
				// The double negative means equality. With CurUsePort 1, only images for
				// CPortRoomGUID are kept; otherwise every image is kept.
				if (ShareMethods.currentProgramData.CurUsePort != 1 || !(solutionTexture.RoomGUID != ShareMethods.currentProgramData.CPortRoomGUID))
				{
					RoomImage roomImage = new RoomImage();
					roomImage.imagepath = solutionTexture.downLoadUrl;
					roomImage.SmallImageUrl = solutionTexture.SmallImageUrl;
					roomImage.RoomGUID = solutionTexture.RoomGUID;
					roomImage.Type = solutionTexture.Type;
					printData.RoomImages.Add(roomImage);
				}
			}
		}
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
		{
			if (room.DeleteStatus != 1)
			{
				// The same port rule applies to rooms: with CurUsePort 1, only the CPortRoomGUID
				// room is listed.
				if (ShareMethods.currentProgramData.CurUsePort != 1 || !(room.gUID != ShareMethods.currentProgramData.CPortRoomGUID))
				{
					RoomData roomData = new RoomData();
					roomData.Name = room.name;
					roomData.GUID = room.gUID;
					List<ProductDtos> ProductsList;
					GetProductAndWuCaiList(room, out ProductsList);
					roomData.ProductsList = ProductsList;
                    printData.RoomList.Add(roomData);
				}
			}
		}
		printData.HouseIntroduction = ShareMethods.currentProgramData.Description;
		printData.HouseName = ShareMethods.currentProgramData.name;
		printData.HouseGUID = ShareMethods.currentProgramData.gUID;
		if (DrawRoomScript.drawRoomScript.currentChooseFloor != null)
		{
			// Keeps the text before the first '_', so a floor named "F1_main" gives "F1". A name
			// without '_' is kept whole.
			printData.SelectedRoom = DrawRoomScript.drawRoomScript.currentChooseFloor.name.Split('_')[0];
		}
		return JsonMapper.ToJson(printData);
	}

	/// <summary>
	/// Builds purchase data as JSON from every non-deleted room's products, with no port filter.
	/// Each item whose IfShowPrice is set becomes a BuyProduct with count and price taken from its
	/// ProductDtos. Items go into onlineList or lineList based on a batch lookup.
	/// </summary>
	public string RequestBuyProductsData()
	{
		alreadydetectionwall = string.Empty;
		BuyProductsData buyProductsData = new BuyProductsData();
		List<ProductDtos> allProducts = new List<ProductDtos>();
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
		{
			if (room.DeleteStatus != 1)
			{
				List<ProductDtos> ProductsList;
				GetProductAndWuCaiList(room, out ProductsList);
				allProducts.AddRange(ProductsList);
			}
		}
		// productIDs holds product IDs as strings, one per item, so repeated products appear more than
		// once. priceIDs holds their default price IDs.
		List<string> productIDs = new List<string>();
		List<string> priceIDs = new List<string>();
		// Only items with IfShowPrice set take part in every lookup that follows.
		foreach (ProductDtos productDto in allProducts)
		{
			if (productDto.IfShowPrice)
			{
				productIDs.Add(productDto.productID + string.Empty);
			}
		}
        Dictionary<int, Products> productsByID;
        // A single batch lookup for all IDs. Any ID missing from the result falls back to a lookup
        // of that product alone.
        CSencesController.Instance.GetProductInfoByProducts(string.Join(",", productIDs.ToArray()), out productsByID);
		foreach (string productID in productIDs)
		{
			Products products = null;
			if (productsByID.ContainsKey(int.Parse(productID)))
			{
				products = productsByID[int.Parse(productID)];
			}
			else
			{
				products = CSencesController.Instance.fnGetProducts(productID);
			}
			// Only positive default price IDs are collected.
			if (products != null && products.DefaultPriceID > 0)
			{
				priceIDs.Add(products.DefaultPriceID + string.Empty);
			}
		}
        Dictionary<int, int> ifShowPriceByID;
        // The second batch lookup gives each product's flag, which later picks the list the item
        // goes into.
        CSencesController.Instance.GetProductIfShowPriceByProducts(string.Join(",", productIDs.ToArray()), out ifShowPriceByID);
        Dictionary<int, List<string>> priceOptionsByPriceID = null;
		// With no price IDs, priceOptionsByPriceID stays null, and items get no priceOption.
		if (priceIDs.Count > 0)
		{
			CSencesController.Instance.GetProductPriceOptionTitleByPriceIDs(string.Join(",", priceIDs.ToArray()), out priceOptionsByPriceID);
		}
		// Makes sure all three lists exist, so the JSON carries empty lists rather than null.
		// CompanyList is not filled here.
		if (buyProductsData.CompanyList == null)
		{
			buyProductsData.CompanyList = new List<BuyProduct>();
		}
		if (buyProductsData.lineList == null)
		{
			buyProductsData.lineList = new List<BuyProduct>();
		}
		if (buyProductsData.onlineList == null)
		{
			buyProductsData.onlineList = new List<BuyProduct>();
		}
		foreach (ProductDtos productDto in allProducts)
		{
			if (!productDto.IfShowPrice)
			{
				continue;
			}
			Products products2 = null;
			// The same fallback as above. An item whose product cannot be found at all is dropped.
			if (productsByID.ContainsKey(productDto.productID))
			{
				products2 = productsByID[productDto.productID];
			}
			else
			{
				products2 = CSencesController.Instance.fnGetProducts(productDto.productID.ToString());
			}
            if (products2 != null)
            {
                BuyProduct buyProduct = new BuyProduct();
                buyProduct.productID = productDto.productID + string.Empty;
                buyProduct.imageurl = products2.SmallImageURL;
                buyProduct.title = products2.Name;
                buyProduct.priceID = productDto.productPriceID;
                buyProduct.count = productDto.count;
                buyProduct.price = productDto.price;
                // Options are looked up by the item's own price ID, parsed as an int. A priceID
                // that is not numeric throws here, and nothing in this method catches it.
                if (priceOptionsByPriceID != null && priceOptionsByPriceID.ContainsKey(int.Parse(buyProduct.priceID)))
                {
                    buyProduct.priceOption = priceOptionsByPriceID[int.Parse(buyProduct.priceID)];
                }
                // A flag of 1 puts the item in onlineList. Any other value, or no entry at all,
                // puts it in lineList.
                if (ifShowPriceByID.ContainsKey(productDto.productID))
                {
                    if (ifShowPriceByID[productDto.productID] == 1)
                    {
                        buyProductsData.onlineList.Add(buyProduct);
                    }
                    else
                    {
                        buyProductsData.lineList.Add(buyProduct);
                    }
                }
                else
                {
                    buyProductsData.lineList.Add(buyProduct);
                }
            }
        }
		return JsonMapper.ToJson(buyProductsData);
	}
}
