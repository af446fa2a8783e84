/*
 * Splits the 3D scene by the selected room, putting walls, floors, ceilings, BoDaXian groups and
 * placed objects on layer 0 or layer 15, and handles touch input on the 2D plan. Set3DGObjRendered
 * first reactivates every live wall. It then picks each wall's layer and collider state from three
 * tests: whether the selected room lists the wall, whether any other room shares it, and how its
 * end points test against the room's walls. isSingleWall, setDingXianAndTiJiaoXianRender and
 * setYaoXianRender serve that pass. The finger handlers return early when ProviderVersion is 1,
 * Unity is paused or facsimile scanning runs; otherwise they drive rectangle room drawing, wall
 * dragging and a two-finger rectangle selection that getAddGroupRectProducts turns into additions
 * to the shared currentGroupObjs list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Passing null puts every wall, floor, ceiling, BoDaXian object and placed object on layer 0
    /// and enables wall colliders. Passing a room keeps its own elements on layer 0 and moves the
    /// rest to layer 15. Walls are processed first, then floors, BoDaXian groups, ceilings and
    /// placed objects, and RefulshWall runs last once all layers are set. Each wall parent's name
    /// is treated as its wall GUID, and floor and ceiling parents match when their name contains
    /// the room GUID.
    /// </summary>
    void Set3DGObjRendered(RoomDto currentRoom)
    {

        foreach (GameObject item in CHouse3D.all3DWallParent)
        {
            if (item == null)
                continue;
            // Parents with no wall data and deleted walls (DeleteStatus 1) are skipped entirely,
            // so they keep whatever active state and layer an earlier call gave them.
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item.name);
            if (wallDto == null)
                continue;
            if (wallDto.DeleteStatus == 1)
                continue;
            // Reset pass: every direct child and grandchild is activated, and renderers on direct
            // children are enabled, before any layer is chosen. This makes a wall hidden by an
            // earlier call visible again; deeper descendants are not activated here.
            for (int i = 0; i < item.transform.childCount; i++)
            {
                Transform tran = item.transform.GetChild(i);
                if (tran.GetComponent<Renderer>() != null)
                {
                    tran.GetComponent<Renderer>().enabled = true;
                }
                tran.gameObject.SetActive(true);
                for (int j = 0; j < tran.childCount; j++)
                {
                    tran.GetChild(j).gameObject.SetActive(true);
                }
            }
            // Passing true only activates the objects found under the keys "a" and "B" and leaves
            // their layer alone; their layer is set by the later call with false.
            setDingXianAndTiJiaoXianRender(true, item, 0);
            // setYaoXianRender only relayers YaoXian objects that are active, and it is called
            // again below with the final layer, so this call just brings them to layer 0 first.
            setYaoXianRender(item, 0);

            if (currentRoom != null)
            {
          
                // Walls listed by the selected room stay on layer 0 with their mesh colliders
                // enabled; in every other branch where a room is selected the colliders are
                // disabled.
                if (currentRoom.WallGUIDList.Contains(item.name))
                {
                    for (int j = 0; j < item.transform.childCount; j++)
                    {
                        GameObject wallItem = item.transform.GetChild(j).gameObject;
                        // The direct child, its descendants, the "a"/"B" objects and the active
                        // YaoXian objects all get the same layer, so the whole wall moves
                        // together; the wall parent's own layer is not changed.
                        wallItem.layer = 0;
                        if (wallItem.GetComponent<MeshCollider>() != null)
                        {
                            wallItem.GetComponent<MeshCollider>().enabled = true;
                        }
                        if (wallItem.transform.childCount > 0)
                        {
                            // GetComponentsInChildren includes wallItem itself and by default
                            // skips inactive objects, so inactive deeper descendants keep their
                            // old layer.
                            Transform[] childTransforms = wallItem.GetComponentsInChildren<Transform>();

                            foreach (Transform t in childTransforms)
                            {
                                t.gameObject.layer = 0;
                            }
                        }
                    }
                    setDingXianAndTiJiaoXianRender(false, item, 0);
                    setYaoXianRender(item, 0);
                }
                else
                {
                    // A wall not in this room and not listed by any other room is judged by its
                    // end points; a wall listed by another room goes straight to layer 15 in the
                    // else branch below.
                    bool isSingleWall1 = isSingleWall(currentRoom.gUID, item.name);
                    if (isSingleWall1)
                    {
                        RoomWallDto wallDto1 = ShareMethods.GetWallDataByGUID(item.name);
                        if (wallDto1 != null)
                        {
                            RoomPointDto wallBeginPointDto = ShareMethods.GetPointDataByGUID(wallDto1.BeginPointGUID);
                            RoomPointDto wallEndPointDto = ShareMethods.GetPointDataByGUID(wallDto1.EndPointGUID);
                            if (wallBeginPointDto != null && wallEndPointDto != null)
                            {
                                // Each end point is tested against the polygon formed by the
                                // selected room's walls, using the point data's x and y cast to
                                // float.
                                bool isBeginPointIn = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList,
                                    new Vector2((float)wallBeginPointDto.x, (float)wallBeginPointDto.y));
                                bool isEndPointIn = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList,
                                    new Vector2((float)wallEndPointDto.x, (float)wallEndPointDto.y));
                                // If either test returns false the wall goes to layer 0 with
                                // colliders disabled; only when both return true does it go to
                                // layer 15. Example: begin true and end false gives layer 0.
                                if (!isBeginPointIn || !isEndPointIn)
                                {
                                    for (int j = 0; j < item.transform.childCount; j++)
                                    {
                                        GameObject wallItem = item.transform.GetChild(j).gameObject;
                                        wallItem.layer = 0;
                                        if (wallItem.GetComponent<MeshCollider>() != null)
                                        {
                                            wallItem.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        if (wallItem.transform.childCount > 0)
                                        {
                                            Transform[] childTransforms = wallItem.GetComponentsInChildren<Transform>();

                                            foreach (Transform t in childTransforms)
                                            {
                                                t.gameObject.layer = 0;
                                            }
                                        }
                                    }
                                    setDingXianAndTiJiaoXianRender(false, item, 0);
                                    setYaoXianRender(item, 0);
                                }
                                else
                                {
                                    for (int j = 0; j < item.transform.childCount; j++)
                                    {
                                        GameObject wallItem = item.transform.GetChild(j).gameObject;
                                        wallItem.layer = 15;
                                        if (wallItem.GetComponent<MeshCollider>() != null)
                                        {
                                            wallItem.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        if (wallItem.transform.childCount > 0)
                                        {
                                            Transform[] childTransforms = wallItem.GetComponentsInChildren<Transform>();

                                            foreach (Transform t in childTransforms)
                                            {
                                                t.gameObject.layer = 15;
                                            }
                                        }
                                    }
                                    setDingXianAndTiJiaoXianRender(false, item, 15);
                                    setYaoXianRender(item, 15);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The wall is also listed by another room, so it and its active
                        // descendants go to layer 15 with their mesh colliders disabled.
                        for (int j = 0; j < item.transform.childCount; j++)
                        {
                            GameObject wallItem = item.transform.GetChild(j).gameObject;
                            wallItem.layer = 15;
                            if (wallItem.GetComponent<MeshCollider>() != null)
                            {
                                wallItem.GetComponent<MeshCollider>().enabled = false;
                            }
                            if (wallItem.transform.childCount > 0)
                            {
                                Transform[] childTransforms = wallItem.GetComponentsInChildren<Transform>();

                                foreach (Transform t in childTransforms)
                                {
                                    t.gameObject.layer = 15;
                                }
                            }
                        }
                        setDingXianAndTiJiaoXianRender(false, item, 15);
                        setYaoXianRender(item, 15);
                    }
                }
            }
            else
            {
                // No room selected: every live wall returns to layer 0 with colliders enabled, as
                // do its "a"/"B" objects and active YaoXian objects.
                for (int j = 0; j < item.transform.childCount; j++)
                {
                    GameObject wallItem = item.transform.GetChild(j).gameObject;
                    wallItem.layer = 0;
                    if (wallItem.GetComponent<MeshCollider>() != null)
                    {
                        wallItem.GetComponent<MeshCollider>().enabled = true;
                    }
                    if (wallItem.transform.childCount > 0)
                    {
                        Transform[] childTransforms = wallItem.GetComponentsInChildren<Transform>();

                        foreach (Transform t in childTransforms)
                        {
                            t.gameObject.layer = 0;
                        }
                    }
                }
                setDingXianAndTiJiaoXianRender(false, item, 0);
                setYaoXianRender(item, 0);
            }
        }

        // Only the floor parent's own layer changes; its children keep theirs.
        foreach (GameObject item in CHouse3D.all3DFloorParent)
        {
            if (item == null)
                continue;
            if (currentRoom != null)
            {
                // This is a substring match, so a floor counts as the room's floor when its name
                // contains the room GUID anywhere.
                if (item.name.Contains(currentRoom.gUID))
                {
                    item.layer = 0;
                }
                else
                {
                    item.layer = 15;
                }
            }
            else
            {
                item.layer = 0;
            }
         
        }
        // BoDaXian groups are taken room by room: every group of the selected room goes to layer
        // 0, and every group of another non-deleted room goes to layer 15. Null entries returned
        // by getBoDaXianGroupObjs are skipped.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.DeleteStatus == 1)
                continue;
            if (currentRoom != null)
            {
                if (room.gUID != currentRoom.gUID)
                {
                    foreach (BoDaXianDto baoDaoXian1 in room.BoDaXianList)
                    {
                        List<GameObject> baoObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(baoDaoXian1, false);
                        foreach (GameObject item in baoObjs)
                        {
                            if (item == null)
                                continue;
                            item.layer = 15;
                        }
                    }
                }
                else
                {
                    foreach (BoDaXianDto baoDaoXian1 in room.BoDaXianList)
                    {
                        List<GameObject> baoObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(baoDaoXian1, false);
                        foreach (GameObject item in baoObjs)
                        {
                            if (item == null)
                                continue;
                            item.layer = 0;
                        }
                    }
                }
            }
            else
            {
                foreach (BoDaXianDto baoDaoXian1 in room.BoDaXianList)
                {
                    List<GameObject> baoObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(baoDaoXian1, false);
                    foreach (GameObject item in baoObjs)
                    {
                        if (item == null)
                            continue;
                        item.layer = 0;
                    }
                }
            }
        }
       
        // Ceilings follow the same name rule as floors and likewise change only the parent's
        // layer.
        foreach (GameObject item in CHouse3D.all3DCeilingParent)
        {
            if (item == null)
                continue;

            if (currentRoom != null)
            {
                if (item.name.Contains(currentRoom.gUID))
                {
                    item.layer = 0;
                }
                else
                {
                    item.layer = 15;
                }
            }
            else
            {
                item.layer = 0;
            }
            
        }
      
      
        // Placed objects are split by myType: 0 uses the product data, 1 the door data, 2 the
        // window data and 3 the hole data. Any other value, and entries whose furniture is null,
        // are left unchanged.
        foreach (FurnitureInfo3D item in CHouse3D.FurnitureInfoList)
        {
            if (item == null)
                continue;
            // Entries whose CheckMyProDeleteStatus returns true are skipped before any layer is
            // touched.
            if (item.CheckMyProDeleteStatus())
                continue;
            if (item.furniture != null)
            {
                if (currentRoom != null)
                {
                    if (item.myType == 0)
                    {
                        RoomProductDto productDto = item.GetMyProductDto();
                        if (productDto != null)
                        {
                            if (productDto.DeleteStatus == 0)
                            {
                                // Membership is a substring test on RoomDtoGuid, so a product
                                // stays on layer 0 when its RoomDtoGuid contains the selected
                                // room's GUID anywhere. A null RoomDtoGuid sends it to layer 15,
                                // and products whose DeleteStatus is not 0 are not changed.
                                if (productDto.RoomDtoGuid != null && productDto.RoomDtoGuid.Contains(currentRoom.gUID))
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 0;
                                    }

                                }
                                else
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 15;
                                    }

                                }
                            }
                        }
                    }
                    else if (item.myType == 1)
                    {
                        // The room is fetched again by GUID, and a door is matched by whether that
                        // room's WallGUIDList contains the door's wall; if the lookup returns null
                        // the door goes to layer 15.
                        RoomDto currentRoomDto1 = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallDoorDto doorDto = item.GetMyDoorDto();
                        if (doorDto != null)
                        {
                            if (doorDto.DeleteStatus == 0)
                            {
                                if (doorDto != null && doorDto.wallGUID != null && currentRoomDto1 != null
                                    && currentRoomDto1.WallGUIDList.Contains(doorDto.wallGUID))
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 0;
                                    }

                                }
                                else
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 15;
                                    }

                                }
                            }
                          
                        }
                    }
                    else if (item.myType == 2)
                    {
                        // Windows use the same wall-membership rule as doors.
                        RoomDto currentRoomDto1 = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallWindowDto winDto = item.GetMyWinDto();
                        if (winDto != null)
                        {
                            if (winDto.DeleteStatus == 0)
                            {
                                if (winDto.wallGUID != null && currentRoomDto1 != null
                                    && currentRoomDto1.WallGUIDList.Contains(winDto.wallGUID))
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 0;
                                    }

                                }
                                else
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 15;
                                    }

                                }
                            }
                        }
                    }
                    else if (item.myType == 3)
                    {
                        // Holes use the same wall-membership rule as doors and windows.
                        RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallHoleDto holeDto = item.GetMyHoleDto();
                        if (holeDto != null)
                        {
                            if (holeDto.DeleteStatus == 0)
                            {
                                if (holeDto.wallGUID != null && currentRoomDto != null
                                   && currentRoomDto.WallGUIDList.Contains(holeDto.wallGUID))
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 0;
                                    }

                                }
                                else
                                {
                                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                                    foreach (Transform t in childTransforms)
                                    {
                                        t.gameObject.layer = 15;
                                    }

                                }
                            }
                            
                        }
                    }
                }
                else
                {
                    // With no room selected, every placed object that has a furniture object goes
                    // to layer 0 whatever its type.
                    Transform[] childTransforms = item.furniture.GetComponentsInChildren<Transform>();

                    foreach (Transform t in childTransforms)
                    {
                        t.gameObject.layer = 0;
                    }
                }
            }
        }
        //repaint
      
        CHouse3D.cHouse3D.RefulshWall();
    }
    /// <summary>
    /// Returns false as soon as any room other than cRoomGUID lists wallGUID, and true otherwise.
    /// Deleted rooms are not excluded, and an empty room list gives true. Example: a wall listed by
    /// rooms A and B, checked for A, returns false.
    /// </summary>
    bool isSingleWall(string cRoomGUID, string wallGUID)
    {
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            if (ShareMethods.currentProgramData.RoomList[i].gUID != cRoomGUID && ShareMethods.currentProgramData.RoomList[i].WallGUIDList.Contains(wallGUID))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Two pairs of objects are found from the wall name, one with key "a" and one with "B"; any of
    /// the four may be null and is then skipped.
    /// </summary>
    void setDingXianAndTiJiaoXianRender(bool isActive, GameObject cWallObj, int cLayer)//0,15
    {
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin");
        GameObject dingXianObj = null, tiJiaoXianObj = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "a", out dingXianObj, out tiJiaoXianObj);
        GameObject dingXianObj1 = null, tiJiaoXianObj1 = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "B", out dingXianObj1, out tiJiaoXianObj1);
      
        // The flag chooses what changes: true activates the objects without touching their layer,
        // and false sets cLayer without touching their active state. Callers therefore activate
        // first and relayer afterwards.
        if (isActive)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin isActive");
            if (dingXianObj != null)
            {
                dingXianObj.SetActive(true);
            }
            if (tiJiaoXianObj != null)
            {
                tiJiaoXianObj.SetActive(true);
            }
            if (dingXianObj1 != null)
            {
                dingXianObj1.SetActive(true);
            }
            if (tiJiaoXianObj1 != null)
            {
                tiJiaoXianObj1.SetActive(true);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin !!isActive");
            if (dingXianObj != null)
            {
                dingXianObj.layer = cLayer;
            }
            if (tiJiaoXianObj != null)
            {
                tiJiaoXianObj.layer = cLayer;
            }
            if (dingXianObj1 != null)
            {
                dingXianObj1.layer = cLayer;
            }
            if (tiJiaoXianObj1 != null)
            {
                tiJiaoXianObj1.layer = cLayer;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender end");
    }
    /// <summary>
    /// Looks up the wall by the object's name and sets the layer on the object and on the WallTex
    /// object of each YaoXian entry that is not deleted. Nothing happens when the wall data is
    /// missing or the list is null or empty.
    /// </summary>
    void setYaoXianRender(GameObject wallObj, int layer)
    {
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallObj.name);
        if (wallDto != null)
        {
            if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
            {
                for (int i = 0; i < wallDto.YaoXianList.Count; i++)
                {
                    if (wallDto.YaoXianList[i].DeleteStatus == 1)
                        continue;
                    GameObject yaoXianObj = ShareMethods.GetProduct3DGObj(wallDto.YaoXianList[i].GUID);
                    GameObject yaoXianTexObj = ShareMethods.GetProduct3DGObj(wallDto.YaoXianList[i].WallTex.GUID);
                    // Inactive objects keep their layer, so a YaoXian object hidden at call time
                    // is not moved between layers.
                    if (yaoXianObj != null && yaoXianObj.activeSelf)
                    {
                        yaoXianObj.layer = layer;
                    }
                    if (yaoXianTexObj != null && yaoXianTexObj.activeSelf)
                    {
                        yaoXianTexObj.layer = layer;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Serializes the ChangeType with LitJson and passes the resulting JSON string to the scene
    /// controller's fnUserChickWindowEvent2D.
    /// </summary>
    public void _SendJsonToIOS(ChangeType changetype)
    {
        string wallinfo = JsonMapper.ToJson(changetype);
        CSencesController.Instance.fnUserChickWindowEvent2D(wallinfo);
    }
    /// <summary>
    /// 手指按下
    /// </summary>
    /// <param name="gesture"></param>
    void OnFingerDown(FingerDownEvent gesture)
    {
		// All three finger handlers return at once when ProviderVersion is 1, so none of their
		// state is touched in that mode.
		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			return;
		}
     
         // Cleared before the pause check, so a press that arrives while paused or scanning does
         // not leave this flag set from an earlier press.
         userFingerDownV2 = false;
        if (ShareMethods.shareMethods.isPauseUnity  || isBeginFacsimileScanning)
            return;
        

		// In group-add mode a two-finger press defines a selection rectangle. Finger 0 stores the
		// first corner and clears the second; finger 1 completes the rectangle only if finger 0
		// has already pressed.
		if (ShareMethods.shareMethods.isAddProductGroup)
        {
            if(gesture.Finger.Index == 0)
            {
                fingerTwoFirstPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
    
                fingerTwoSecondPoint = Vector2.zero;
                isSetFirstPoint = true;
            }
            else if(isSetFirstPoint && gesture.Finger.Index == 1)
            {
                fingerTwoSecondPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                isSetFirstPoint = false;
                // Both corners are converted from screen to world space with cam before the
                // selection. isSetFirstPoint was cleared just before, so another finger 1 press
                // needs a new finger 0 press first.
                getAddGroupRectProducts(cam.ScreenToWorldPoint(fingerTwoFirstPoint), cam.ScreenToWorldPoint(fingerTwoSecondPoint));
           
            }

        }
        else
        {

            if (isDrawRectRoom)
            {
                // A rectangle room starts only on a press when no drag is running and no corner
                // points have been collected yet.
                if (!isBeginDrag && drawRoomFourPointList.Count == 0)
                {
                    // Uses Input.mousePosition rather than the gesture position, then converts it
                    // into the local space of GlobalObject.points before passing it to
                    // CreateRectRoom.
                    Vector3 pos000 = Input.mousePosition;
                    Vector3 wordPoint = cam.ScreenToWorldPoint(pos000);
                    drawRoomBeginPoint = GlobalObject.points.transform.InverseTransformPoint(wordPoint);
                    DrawHouseImage.current.CreateRectRoom(drawRoomBeginPoint);
                }
            }
            // Outside group-add mode, a press that is not part of a drag and comes while
            // isSetCloudLight is off stores its position in fingerDownV2. It then starts a 2D drag
            // with finger type My2DFingerDown.
            if (!isBeginDrag)
            {
                if (!CHouse3D.cHouse3D.isSetCloudLight)
                {
                    userFingerDownV2 = true;
                    fingerDownV2 = new Vector2(gesture.Position.x, gesture.Position.y);
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown);
                }
            }
        }
    }
    /// <summary>
    /// 手指抬起
    /// </summary>
    /// <param name="gesture"></param>
    void OnFingerUp(FingerUpEvent gesture)
    {
		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			return;
		}
		// Also returns during fast load, on top of the version, pause and scanning checks.
		if(FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}

        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
            return;

        // Any lift that passes the guards ends the rectangle room in DrawHouseImage, whichever
        // branch follows.
        if (isDrawRectRoom)
        {
            
            DrawHouseImage.current.EndRectRoom();
        }
        if (!ShareMethods.shareMethods.isAddProductGroup)
        {
            // Wall drags end here only outside group-add mode and when no furniture is being
            // dragged.
            if (isDragWall && !isDragFurniture && !FastLoadShowRoom.current.isFastLoad)
            {
                // In rectangle room mode the drag flag is still cleared below, but OnDragEnd is
                // not called.
                if (!isDrawRectRoom)
                {
                    DragPoingOrWall.current.OnDragEnd(gesture.Position, false);
                }
                isDragWall = false;
            }
        }

       
        // Runs on every lift that passes the guards at the top, in any mode.
        ShareMethods.CancelOverlapProductSuperstratum();
      

    }
    /// <summary>
    /// 手指移动
    /// </summary>
    /// <param name="gesture"></param>
    void OnFingerMove(FingerMotionEvent gesture)
    {
		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			return;
		}
		if(FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
        // Same guards as OnFingerUp, in the same order.
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
            return;
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            Vector2 firstPoint, secondPoint;
            firstPoint = new Vector2();
            secondPoint = new Vector2(-50000,-50000);
            if (gesture.Finger.Index == 0)
            {
                firstPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
            }
            if (gesture.Finger.Index == 1)
            {
                secondPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
            }
        }
    }
    /// <summary>
    /// Adds each non-deleted 2D product whose object falls in the rectangle to the shared
    /// currentGroupObjs list, together with its group and attached products. The list is only added
    /// to here, never cleared, so successive selections accumulate.
    /// </summary>
    public void getAddGroupRectProducts(Vector2 firstPoint,Vector2 secondPoint)
    {
              Debug.Log("OnFingerDown3");
        List<Vector2> shareVecs = new List<Vector2>();
        // The corners go round the rectangle in order, so the polygon has no crossing edges.
        // Example: first (0,0) and second (4,2) give (0,0), (0,2), (4,2), (4,0).
        shareVecs.Add(firstPoint);
        shareVecs.Add(new Vector2(firstPoint.x,secondPoint.y));
        shareVecs.Add(secondPoint);
        shareVecs.Add(new Vector2(secondPoint.x, firstPoint.y));
        List<GameObject> proObjs = new List<GameObject>();
        // A null or empty product list collects nothing, and the method then adds nothing.
        if(ShareMethods.currentProgramData.RoomProductDtoList!=null &&ShareMethods.currentProgramData.RoomProductDtoList.Count>0)
        {
            foreach(RoomProductDto itemPro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (itemPro == null)
                {
                    continue;
                }
                if(itemPro.DeleteStatus==1)
                {
                    continue;
                }
                // Products for which isOnlyCreateIn3D returns true for their category are left
                // out.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(itemPro.categoryID))
                {
                    GameObject proObj = ShareMethods.GetProductGObj(itemPro.gUID);
                    if (proObj != null)
                    {
                        // A product is collected when isInPolygonOuterByVecs returns false for its
                        // object's position.
                        if (!ShareMethods.isInPolygonOuterByVecs(shareVecs, proObj.transform.position))
                        {
                            proObjs.Add(proObj);
                        }
                    }
                }
            }
        }
        if(proObjs.Count>0)
        {
            for (int i = 0; i < proObjs.Count; i++)
            {
                GameObject item = proObjs[i];
                // Objects already in the list are skipped, which also stops a group that is
                // already added from being expanded again.
                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(item))
                {
                    HouseGroupProduct tempGroup = null, tempGroup1 = null;
                    // The object's name is used as the product GUID. When the product is in a
                    // group, all sub-products of tempGroup1 are added, not only the one hit.
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(item.name,out tempGroup, out tempGroup1);

                    if (tempGroup!=null)
                    {
                        
                        List<string> currentGroupProductsAll = ShareMethods.shareMethods.GetGroupAllSubProduct(tempGroup1);

                        for (int j = 0; j < currentGroupProductsAll.Count; j++)
                        {
                            GameObject groupObj = ShareMethods.GetProductGObj(currentGroupProductsAll[j]);
                            RoomProductDto itemPro = ShareMethods.GetProductDataByGUID(currentGroupProductsAll[j]);
                            // Sub-products without data are skipped entirely; those with data but
                            // no object can still bring in their attached products below.
                            if (itemPro == null)
                                continue;
                            if (groupObj != null)
                            {
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(groupObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(groupObj);
                                }
                                // Only grouped products are tinted with currentClickGroupColor,
                                // and only if they carry a UITexture.
                                if (groupObj.GetComponent<UITexture>() != null)
                                {
                                    groupObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
                                }

                            }
                            // OnProductsGUID is split on commas into GUIDs. Values of five
                            // characters or fewer are ignored, and only active, not yet listed
                            // objects are added.
                            if (itemPro.OnProductsGUID != null && itemPro.OnProductsGUID != string.Empty && itemPro.OnProductsGUID.Length > 5)
                            {
                                string[] temp = itemPro.OnProductsGUID.Split(',');
                                for (int k = 0; k < temp.Length; k++)
                                {
                                    GameObject wpObj = ShareMethods.GetProductGObj(temp[k]);
                                    if (wpObj != null && wpObj.activeSelf && !ShareMethods.shareMethods.currentGroupObjs.Contains(wpObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(wpObj);
                                    }
                                }
                            }

                            // The BeddingGUID object is added without the active check used for
                            // OnProductsGUID entries.
                            if (itemPro.BeddingGUID != null && itemPro.BeddingGUID != string.Empty && itemPro.BeddingGUID.Length > 5)
                            {
                                GameObject wpObj = ShareMethods.GetProductGObj(itemPro.BeddingGUID);
                                if (wpObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(wpObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(wpObj);
                                }
                            }


                        }
                    }
                    else
                    {
                        // An ungrouped product is added without a tint; the Contains check above
                        // keeps it from being added twice.
                        ShareMethods.shareMethods.currentGroupObjs.Add(item);
                        RoomProductDto itemPro = ShareMethods.GetProductDataByGUID(item.name);

                        // Attached and bedding products of an ungrouped product follow the same
                        // rules as in the grouped branch.
                        if (itemPro.OnProductsGUID != null && itemPro.OnProductsGUID != string.Empty && itemPro.OnProductsGUID.Length > 5)
                        {
                            string[] temp = itemPro.OnProductsGUID.Split(',');
                            for (int k = 0; k < temp.Length; k++)
                            {
                                GameObject wpObj = ShareMethods.GetProductGObj(temp[k]);
                                if (wpObj != null && wpObj.activeSelf && !ShareMethods.shareMethods.currentGroupObjs.Contains(wpObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(wpObj);
                                }
                            }
                        }

                        if (itemPro.BeddingGUID != null && itemPro.BeddingGUID != string.Empty && itemPro.BeddingGUID.Length > 5)
                        {
                            GameObject wpObj = ShareMethods.GetProductGObj(itemPro.BeddingGUID);
                            if (wpObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(wpObj))
                            {
                                ShareMethods.shareMethods.currentGroupObjs.Add(wpObj);
                            }
                        }
                    }
                }
            }
        }
    }
}
