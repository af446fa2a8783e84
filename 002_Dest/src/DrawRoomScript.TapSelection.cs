/*
 * Handles single taps on the 2D floor-plan view and the selection state they drive. It also holds
 * helpers that build chairs around a desk and report group or size data outward as JSON. OnTap
 * runs a chain of early exits on shared mode flags, then dispatches by mode: room drawing
 * (accurate or free), rectangle drawing, or selection of floors, walls, furniture and openings.
 * Selection state lives in shared fields such as currentChooseWall, ontapGObj, currentChooseFloor
 * and ShareMethods.currentClickRoomGUID; clearCurChooseWall undoes what ChooseWallSetState sets
 * up, and TapSelectRoom records the room it highlights. CreateSurroundDeskChair is a coroutine
 * that adds chair records first, waits a frame, then positions or groups them.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Reverts the highlight of currentChooseWall to the facsimile or default colour, using a
	/// UITexture tint when ProviderVersion is 2 and the renderer material otherwise. It then
	/// shrinks the wall's BOX collider back to height 30 and parks the wall selection marker. It is
	/// the counterpart of ChooseWallSetState, which raises that height to 100, and it needs
	/// currentChooseWall to be non-null, as OnTap checks before calling.
	/// </summary>
	public void clearCurChooseWall()
	{
		if (facsimileState)
		{
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				currentChooseWall.GetComponent<UITexture>().color = drawRoomScript.facsimileWallColor;
			}
			else {
				currentChooseWall.GetComponent<Renderer>().material.color = facsimileWallColor;
			}
		}
		else {
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				currentChooseWall.GetComponent<UITexture>().color = drawRoomScript.defaultWallColor;
			}
			else {
				currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
			}
		}

		// The collider reset and the marker move both happen only when the wall has a child named
		// BOX carrying a BoxCollider; otherwise only the colour is restored.
		GameObject wallChildObj = ShareMethods.GetSubGameObjectBySubName(currentChooseWall, "BOX");
		if (wallChildObj != null&&wallChildObj.GetComponent<BoxCollider>()!=null)
		{
            BoxCollider coll = wallChildObj.GetComponent<BoxCollider>();
            if (coll != null)
            {
                coll.size = new Vector3(coll.size.x, 30f, 0f);
            }
            // The marker is moved to x 100000, far from the plan, rather than disabled, so
            // ChooseWallSetState can later reposition it directly.
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
	}
    /// <summary>
    /// Entry point for a single-tap gesture. From the fast-load check on, every guard returns
    /// before any selection state changes, but isShowMarginWall has already been set to true by
    /// then and stays set even when the tap is dropped.
    /// </summary>
    void OnTap(TapGesture gesture)
    {
		
		Debug.Log("如果是并且没有加赞完成直接返回");
		// On port 1 a tap is ignored entirely while ToCSpriteShareMethods reports setOnTap.
		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			if(ToCSpriteShareMethods.current.setOnTap)
            {
				return;
			}
		}
		ShareMethods.shareMethods.isShowMarginWall = true;
        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 1111");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        if (ShareMethods.shareMethods.isPauseUnity
            || (isBeginFacsimileScanning))
        {
            return;
        }
		// A long press consumes the tap that follows it: the flag is cleared and this one tap is
		// dropped.
		if (isLongPress)
		{
			isLongPress = false;
			return;
		}
        // While a product group is being assembled, the tap is forwarded as a choose-begin event
        // at the tap position and no other handling runs.
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            DrawLineTo2D.current.onTapChooseBegin(1, gesture.Position);
            return;
        }

		// Taps arriving during a move, pinch, drag or in 3D mode are ignored.
		if (isMove || isPinch || ShareMethods.is3D || isBeginDrag)
        {
            return;
        }
        // Closes the host iOS UI with argument "2" only in ordinary editing; facsimile start,
        // group assembly and cloud-light mode skip this call.
        if (!facsimileStart && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 2222");
		// In cloud-light mode the tap only clears the tapped object and ends here.
		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			ontapGObj = null;
			ShareMethods.shareMethods.AddLogStrMessage("OnTap end");
			return;
		}
		// ontapGObj survives only a tap whose last UI hit is a MarkingLine collider; any other
		// tap, including one on empty space, clears it.
		if (UICamera.lastHit.collider == null || !UICamera.lastHit.collider.CompareTag("MarkingLine"))
		{
			ontapGObj = null;
		}
		// Any drag state is closed at the tap position before the new tap is interpreted.
		DrawLineTo2D.current.OnDragMoveEnd(1, gesture.Position);

        // A previously chosen wall is un-highlighted on every tap that reaches this point.
        if (currentChooseWall != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom currentChooseWall != null");
            clearCurChooseWall();
        }

        // Room drawing: the screen point is mapped through the 2D camera into houseAnchor local
        // space, so added points share the coordinates of the plan.
        if (isDrawRoom)
        {
            Vector3 worldPoint = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
            Vector3 pointConvertByLocalPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(worldPoint);

            isClickBiHeBtn = false;

            // A separate physics ray from cam checks whether any hit carries the biheBtn tag; one
            // match is enough and stops the scan.
            Ray ray = cam.GetComponent<Camera>().ScreenPointToRay(gesture.Position);
            RaycastHit[] rayhits = Physics.RaycastAll(ray, 10000);

            foreach (RaycastHit hit in rayhits)
            {
                if (hit.transform.CompareTag("biheBtn"))
                {
                    isClickBiHeBtn = true;
                    break;
                }
            }
            // Accurate and free drawing differ only in the receiver of the point. In both, a
            // biheBtn hit calls biHeRoom(1, ...) instead of adding a point, with false for
            // accurate and true for free drawing.
            if (isAccurateDrawRoom)
            {
                //精确画
                if (!isClickBiHeBtn)
                {
                    // A tap whose last UI hit is a default door, window or YaKou marker adds no
                    // point; a tap with no UI hit at all does add one.
                    if (UICamera.lastHit.collider == null || (!UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")
                        && !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")
                        && !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")))
                    {
                        AccurateDrawShareMathods.current.addPoint(pointConvertByLocalPosition, false);
                    }
                }
                else {
                    AccurateDrawShareMathods.current.biHeRoom(1, false);
                }
            }
            else {
                if (!isClickBiHeBtn)
                {
                    if (UICamera.lastHit.collider == null || (!UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")
                        && !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")
                        && !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")))
                    {
                        FreeDrawRoom.current.onTapPoint(pointConvertByLocalPosition);
                    }
                    
                }
                else {
                    AccurateDrawShareMathods.current.biHeRoom(1, true);
                }
            }


            // For ProviderVersion 1 the method stops here; otherwise only a log line follows, so
            // both paths leave the same state.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom");
            //绘制房间
        }
        else if (isDrawRectRoom)
        {
            // Rectangle drawing does nothing for ProviderVersion 1. Otherwise, on non-iOS
            // platforms a tap without the left-mouse-button flag finishes the rectangle through
            // EndRectDrawRoom.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRectRoom");
            if (!isMouseLeftBtnClick)
            {
                if(!ShareMethods.CheckPlatformIsiOS())
                {
                    EndRectDrawRoom();
                }
            }


        }

        else
        {
            // Selection mode: a chosen point's collider is restored to 30 by 30 and the point
            // marker parked far away, as clearCurChooseWall does for walls.
            if (currentChoosePoint != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap currentChoosePoint != null");
                BoxCollider coll = currentChoosePoint.GetComponent<BoxCollider>();
                if (coll != null)
                {
                    coll.size = new Vector3(30f, 30f, -15f);
                    GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
                }
            }
            // A hit whose collider name contains "_myFloor" is treated as a floor, and that
            // collider name is used as the room GUID below.
            if (UICamera.lastHit.collider != null
                && UICamera.lastHit.collider.name.Contains("_myFloor"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap Contains(_myFloor)");
                // In ProviderVersion 1 tapping a floor toggles room selection. A different room,
                // or none recorded, is selected via TapSelectRoom; tapping the already selected
                // room clears the selection and refocuses the camera on the whole plan's PointList
                // with the same 2800 argument.
                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    UnselectedRoom();
                    if (ShareMethods.currentClickRoomGUID == String.Empty
                    || ShareMethods.currentClickRoomGUID != UICamera.lastHit.collider.name)
                    {
                        var currentRoom = ShareMethods.GetRoomDtoDataByGUID(UICamera.lastHit.collider.name);

                        TapSelectRoom(currentRoom);
                    }
                    else
                    {
                        if (UICamera.lastHit.collider != null
                             && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
                        {


                            UnselectedRoom();
                            ShareMethods.currentClickRoomGUID = String.Empty;

                            currentChooseFloor = null;

                            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
                        }
                    }
                    DrawLineTo2D.current.clearAllTapGObj();
                }
                else
                {
                    // In other versions the floor toggles like a product. Tapping the floor whose
                    // name matches FurnitureName clears it after calling
                    // lastDraw2DProductObjGreen. Any other floor becomes FurnitureName, is marked
                    // selected, and is stored as the current 2D product object in both
                    // DrawLineTo2D and ToCSpriteShareMethods.
                    if (ToCSpriteShareMethods.current.FurnitureName == UICamera.lastHit.collider.name)
                    {
                        UnselectedRoom();
                        ToCSpriteShareMethods.current.lastDraw2DProductObjGreen();
                        ToCSpriteShareMethods.current.FurnitureName = null;
                    }
                    else {
                        ToCSpriteShareMethods.current.FurnitureName = UICamera.lastHit.collider.name;
                        AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
                        DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
                        ToCSpriteShareMethods.current.lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
                    }
                }
            }
            else {
                // Non-floor taps: ProviderVersion 1 stops here, ProviderType 2 defers to the
                // accurate-draw tap action, and port 1 defers to toCDrawOnTap2DAction and returns.
                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    return;
                }

                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    AccurateDrawShareMathods.current.accurateDrawOnTapAction();
                }
                else
                {
                    if (ShareMethods.currentProgramData.CurUsePort == 1)
                    {
                        ToCSpriteShareMethods.current.toCDrawOnTap2DAction(gesture);
                        return;
                    }

                    // Any UI hit other than the little map clears room selection and refocuses the
                    // camera. It targets the room in CPortRoomGUID when that GUID is longer than
                    // 10 characters, and the whole plan's PointList otherwise.
                    if (UICamera.lastHit.collider != null
                            && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
                        UnselectedRoom();
                        currentChooseFloor = null;
                        ShareMethods.currentClickRoomGUID = String.Empty;
                        if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 10)
                        {
                            var currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
                            List<RoomPointDto> pointList = new List<RoomPointDto>();
                            foreach (string guid in currentRoom.PointGUIDList)
                            {
                                RoomPointDto p = ShareMethods.GetPointDataByGUID(guid);
                                pointList.Add(p);
                            }
                            cHouse3D_Set3DCam.SetCameraTargetPosition(pointList, 2800);
                        }
                        else
                        {
                            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
                        }
                        


                    }



                    // Wall reporting runs only when walls and points are not locked and
                    // basicsProviderType is 1. A wall whose child label is black is tinted green,
                    // remembered in ontapGObj, and described to the host through _SendJsonToIOS as
                    // a "ClickWall" message.
                    if (!lockWallAndPoint)
                    {
                        if (ShareMethods.currentProgramData.basicsProviderType == 1)
                        {
                            if (UICamera.lastHit.collider != null
                                && UICamera.lastHit.collider.CompareTag("Wall"))
                            {
                                UILabel label = UICamera.lastHit.collider.gameObject.GetComponentInChildren<UILabel>();
                                if (label.color == Color.black)
                                {
                                    ontapGObj = UICamera.lastHit.collider.gameObject;

                                    ontapGObj.transform.GetComponent<UITexture>().color = Color.green;

                                    ChangeType reback = new ChangeType();

                                    RoomWallDto currentWall = ShareMethods.GetWallDataByGUID(ontapGObj.name);
                                    if (currentWall != null)
                                    {
                                        reback.methodType = "ClickWall";
                                        // Thickness and length are sent at ten times plan units;
                                        // for a wall from (0,0) to (30,40) the distance is 50 and
                                        // length is sent as 500. Length is not assigned if either
                                        // end point cannot be found.
                                        reback.paramsAry.Thickness = currentWall.thickness * 10;
                                        RoomPointDto beginPoint = null;
                                        RoomPointDto endPoint = null;
                                        ShareMethods.GetWallBeginAndEndPoint(currentWall, out beginPoint, out endPoint);
                                        if (beginPoint != null && endPoint != null)
                                        {
                                            Vector2 begin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                                            Vector2 end = new Vector2((float)endPoint.x, (float)endPoint.y);

                                            float dis = Vector2.Distance(begin, end);

                                            reback.paramsAry.length = (int)(dis * 10f);
                                        }

                                        // The absolute wall angle, truncated to int, gives
                                        // changeType "0" when it is below 45, between 135 and 225
                                        // exclusive, or above 315, and "1" otherwise. For example
                                        // 180, or -30 (abs 30), give "0", while 90 or 135 give
                                        // "1".
                                        int currentGObjAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, ontapGObj.name));
                                        if ((currentGObjAngle < 45) || ((currentGObjAngle < 225) && (currentGObjAngle > 135)) || (currentGObjAngle > 315))
                                        {
                                            reback.paramsAry.changeType = "0";
                                        }
                                        else
                                        {
                                            reback.paramsAry.changeType = "1";
                                        }

                                        _SendJsonToIOS(reback);
                                    }
                                }
                            }
                        }
                    }



                    // A Furniture-tagged hit that does not resolve to a RoomFloorMark becomes
                    // ontapGObj and starts a one-tap drag with a wall-size refresh; a
                    // Furniture-tagged floor mark does nothing here.
                    if (UICamera.lastHit.collider != null
                                && UICamera.lastHit.collider.CompareTag("Furniture"))
                    {
                        BrareNia.Attachment.RoomFloorMark floorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(UICamera.lastHit.collider.gameObject.name);
                        if (floorMark == null)
                        {
                            ontapGObj = UICamera.lastHit.collider.gameObject;
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag Furniture");;
                            DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
                            DrawLineTo2D.current.refreshWallSize(gesture.Position);
                        }
                    }
                    else
                    {
                        // Door, window and hole taps are handled the same way with
                        // refreshDoorWallSize, except when ProviderType is 1 and
                        // basicsProviderType is 2, where the tap does nothing. Any other hit, or
                        // no hit, clears all tapped objects.
                        if (UICamera.lastHit.collider != null
                                && (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag("Hole")))
                        {

                            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
                            {
                                //关闭洞口和开口删除
                            }
                            else
                            {
                                ontapGObj = UICamera.lastHit.collider.gameObject;
                                ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag  Door");
                                DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
                                DrawLineTo2D.current.refreshDoorWallSize(gesture.Position);
                            }

                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap clearAllTapGObj");
                            DrawLineTo2D.current.clearAllTapGObj();
                        }



                    }

                }
            }
            // After selection handling, pending rectangle corner points in drawRoomFourPointList
            // are closed with EndRectRoom. For ProviderVersion 1 the method returns first, which
            // also skips the closing log.
            if (drawRoomFourPointList.Count > 0)
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    return;
                }

                ShareMethods.shareMethods.AddLogStrMessage("OnTap EndRectRoom");
                DrawHouseImage.current.EndRectRoom();
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap end");
    }

    /// <summary>
    /// Selects a room: it focuses the camera on the room's non-deleted points, skipping GUIDs with
    /// no point data, and sets currentRoomChooseNumber to 1. It then tints the room's non-deleted
    /// walls green and records the room's floor object and GUID; a null room does nothing. On port
    /// 1 it returns after the camera step, so walls are not tinted and currentChooseFloor and
    /// currentClickRoomGUID keep their old values.
    /// </summary>
    public void TapSelectRoom(RoomDto currentRoom)
    {
        if (currentRoom != null)
        {
            var pointInfoList = new List<RoomPointDto>();
            // Camera focus and currentRoomChooseNumber are updated whenever the room lists at
            // least one point GUID, even if every listed point turns out deleted.
            if (currentRoom.PointGUIDList != null && currentRoom.PointGUIDList.Count > 0)
            {
                foreach (string guid in currentRoom.PointGUIDList)
                {
                    RoomPointDto p = ShareMethods.GetPointDataByGUID(guid);

                    if (p == null) continue; 

                    if (p.DeleteStatus != 1)
                    {
                        pointInfoList.Add(p);
                    }
                }

                currentRoomChooseNumber = 1;
                cHouse3D_Set3DCam.SetCameraTargetPosition(pointInfoList, 2800);
            }

            if (ShareMethods.currentProgramData.CurUsePort == 1) {
                return;
            }

            if (currentRoom.WallGUIDList != null && currentRoom.WallGUIDList.Count > 0)
            {
                foreach (string guid in currentRoom.WallGUIDList)
                {
                    RoomWallDto w = ShareMethods.GetWallDataByGUID(guid);

                    if (w == null) continue; 

                    if (w.DeleteStatus != 1)
                    {
                        GameObject go = ShareMethods.GetWallGObj(w);
                        if (go != null)
                        {
                            // Walls are tinted through the material in ProviderVersion 1 and
                            // through UITexture in ProviderVersion 2; any other version leaves
                            // them untouched.
                            if (ShareMethods.currentProgramData.ProviderVersion == 1)
                            {
                                go.GetComponent<Renderer>().material.color = Color.green;
                            }
                            else if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                go.transform.GetComponent<UITexture>().color = Color.green;
                            }
                        }
                    }
                }
            }

            currentChooseFloor = ShareMethods.GetFloorGObj(currentRoom.gUID);

            ShareMethods.currentClickRoomGUID = currentRoom.gUID;
        }
    }

    /// <summary>
    /// Shows the selection marker for the wall named by obj, centred at the midpoint of the wall's
    /// end points at z -10 and rotated to the wall's angle. Its textures are stretched to the wall
    /// length minus 14, then the wall's BOX collider height is raised to 100 and
    /// isFineTuningWallAndPoint is set. A null obj, or a wall whose end points cannot be resolved,
    /// leaves everything unchanged.
    /// </summary>
    public void ChooseWallSetState(GameObject obj)
    {
        if (obj == null) return;

        RoomWallDto wall = ShareMethods.GetWallDataByGUID(obj.name);

        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);

        if (beginPoint == null || endPoint == null)
        {
            return;
        }

        GlobalObject.wallChooseState.transform.localPosition = new Vector3(((float)(beginPoint.x + endPoint.x) / 2), ((float)(beginPoint.y + endPoint.y) / 2), -10);

        UITexture[] textures = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>();


        // For a wall from (0,0) to (300,0), disW is 286. Each texture becomes 286 wide with a
        // horizontal UV range of 286/930, about 0.31, so the UV span grows with wall length, and
        // the LeftLine and RightLine children sit at +143 and -143.
        float disW = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y)) - 14;

        foreach (UITexture texture in textures)
        {
            texture.width = (int)disW;
            texture.uvRect = new Rect(0f, 0f, disW / 930f, 1f);

            GameObject leftLine = ShareMethods.GetSubGameObjectBySubName(texture.transform.gameObject, "LeftLine");
            GameObject rightLine = ShareMethods.GetSubGameObjectBySubName(texture.transform.gameObject, "RightLine");

            if (leftLine != null)
            {
                leftLine.transform.localPosition = new Vector3(disW / 2, 0, 0);
            }
            if (rightLine != null)
            {
                rightLine.transform.localPosition = new Vector3(-disW / 2, 0, 0);
            }

        }

        var itemAngle = shareMathD.anglefromLine(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y));
        GlobalObject.wallChooseState.transform.localEulerAngles = new Vector3(0, 0, itemAngle);

        GameObject wallChildObj = ShareMethods.GetSubGameObjectBySubName(obj, "BOX");
        BoxCollider coll = wallChildObj.GetComponent<BoxCollider>();
        coll.size = new Vector3(coll.size.x, 100f, 0f);

        isFineTuningWallAndPoint = true;
    }

    /// <summary>
    /// Coroutine that adds productNumber chairs of product chairId around the desk mainProGUID.
    /// Each chair record is built from the first model and makeup of the chair product, appended to
    /// RoomProductDtoList, given a 2D loading box and assigned to the desk's room; one frame later
    /// the chairs are positioned. Several chairs are arranged along direction, grouped and recorded
    /// as an around-set, and a single chair is placed directly. With zero chairs, or a missing desk
    /// object, only CheckZuHeBtnShowOrHidden has an effect.
    /// </summary>
    public IEnumerator CreateSurroundDeskChair(string mainProGUID, string chairId, int productNumber, int productSpacing, int deskChairSpacing, int direction)
    {
        GameObject mianObj = ShareMethods.GetProductGObj(mainProGUID);

        if (mianObj != null)
        {
            FurnitureInfo3D proData = mianObj.GetComponent<FurnitureInfo3D>();

            RoomProductDto product = proData.GetMyProductDto();

            List<RoomProductDto> chairPros = new List<RoomProductDto>();

            Products cD3Dto = CSencesController.Instance.fnGetProducts(chairId);

            string productProsubs = string.Empty;

            List<string> productList = new List<string>();
            for (int i = 0; i < productNumber; i++)
            {
                RoomProductDto new_House3DProductInside = new RoomProductDto();
                new_House3DProductInside.productID = cD3Dto.ID;
                new_House3DProductInside.price = cD3Dto.DefaultFinallyPrice;
                new_House3DProductInside.productPriceID = (cD3Dto.DefaultPriceID) + String.Empty;
                new_House3DProductInside.gUID = Guid.NewGuid().ToString();
                new_House3DProductInside.categoryID = cD3Dto.CategoryID;
                new_House3DProductInside.DeleteStatus = 0;
                new_House3DProductInside.FlipStatus = "00";
                new_House3DProductInside.realSize = cD3Dto.ModelList[0].ProductLength + "_" + cD3Dto.ModelList[0].ProductWeight + "_" + cD3Dto.ModelList[0].ProductHeight;
                new_House3DProductInside.originalSize = cD3Dto.ModelList[0].Length + "_" + cD3Dto.ModelList[0].Weight + "_" + cD3Dto.ModelList[0].Height;
                new_House3DProductInside.coordinate = "1_1_1";

                new_House3DProductInside.RoomDtoGuid = product.RoomDtoGuid;

                if (cD3Dto.ModelList[0].ID != null)
                {
                    new_House3DProductInside.ModelID = cD3Dto.ModelList[0].ID + String.Empty;
                }
                if (cD3Dto.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    new_House3DProductInside.MakeupID = cD3Dto.ModelList[0].ModelMakeUPList[0].ID + String.Empty;
                }

                ShareMethods.currentProgramData.RoomProductDtoList.Add(new_House3DProductInside);

                // productProsubs is the comma-joined chair GUIDs in creation order, for example
                // "a,b,c" for three chairs; it is passed to AddOrChangeProAround below.
                if (i == 0)
                {
                    productProsubs = new_House3DProductInside.gUID;
                }
                else {
                    productProsubs += "," + new_House3DProductInside.gUID;
                }

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(new_House3DProductInside, cD3Dto, false);
                chairPros.Add(new_House3DProductInside);
                productList.Add(new_House3DProductInside.gUID);

                CHouse2D.cHouse2D.SetProductInRoomByGUID(new_House3DProductInside.gUID, new_House3DProductInside.RoomDtoGuid);

            }

            // Waits one frame; the placement code after this looks up the chairs' game objects by
            // GUID.
            yield return 0;


            string[] size = product.realSize.Split('_');
            string[] location = product.coordinate.Split('_');
            double x = Convert.ToDouble(location[0]);
            double y = Convert.ToDouble(location[1]);
            int length = (int)Convert.ToDouble(size[0]);
            int width = (int)Convert.ToDouble(size[1]);
            // length and width used below come from GetDeskLengthAndWidth, the desk's extent along
            // the plan axes in size units.
            GetDeskLengthAndWidth(product, out length, out width);


            Vector2 centerChairPoint = new Vector2();
            // The single-chair centre lies past the desk edge: direction 1 adds to y, 2 subtracts
            // from y, 3 subtracts from x and 4 adds to x. Each offset is half the desk extent plus
            // deskChairSpacing, both divided by furnitureScale, and any other direction leaves the
            // point at (0,0).
            if (direction == 1)
            {
                centerChairPoint = new Vector2((float)x, (float)y + (width / ShareMethods.furnitureScale / 2) + (deskChairSpacing / ShareMethods.furnitureScale));
            }
            if (direction == 2)
            {
                centerChairPoint = new Vector2((float)x, (float)y - (width / ShareMethods.furnitureScale / 2) - (deskChairSpacing / ShareMethods.furnitureScale));
            }
            if (direction == 3)
            {
                centerChairPoint = new Vector2((float)x - (length / ShareMethods.furnitureScale / 2) - (deskChairSpacing / ShareMethods.furnitureScale), (float)y);
            }
            if (direction == 4)
            {
                centerChairPoint = new Vector2((float)x + (length / ShareMethods.furnitureScale / 2) + (deskChairSpacing / ShareMethods.furnitureScale), (float)y);
            }

            // For several chairs, changeAroundyiziRotationwithnew lays them out, a group is
            // created at their centre with z 0, and the around-set is recorded with the spacings
            // multiplied back by furnitureScale.
            if (productNumber > 1)
            {
                cHouse2D.changeAroundyiziRotationwithnew(x, y, length, width, 1, chairPros[0], productSpacing, deskChairSpacing,
                    direction, chairPros);

                Vector2 topPoint = new Vector2();
                Vector2 botPoint = new Vector2();
                Vector2 centerPoint = new Vector2();
                ShareMethods.shareMethods.getMinAndMaxPointInGroup(null, productList, out topPoint, out botPoint, out centerPoint);

                //加成组
                ShareMethods.shareMethods.addGroup(productList, null, centerPoint.x + "_" + centerPoint.y + "_" + 0);

                ShareMethods.shareMethods.AddOrChangeProAround(null, product, cD3Dto, direction, productNumber, productSpacing * ShareMethods.furnitureScale, deskChairSpacing * ShareMethods.furnitureScale, productProsubs, length, width);

                //增加组中心
                GameObject newCenter = new GameObject();
                newCenter.name = "MainProCenterPoint";
                // The last entry of groupProductList is treated as the group just added. A
                // "MainProCenterPoint" node is placed at the desk's local position under
                // houseAnchor, then reparented to that group's 2D node; assigning transform.parent
                // keeps its world position. The group and every chair then get the desk's room
                // GUID.
                int indexGroupProduct = ShareMethods.currentProgramData.groupProductList.Count;
                newCenter.transform.parent = GlobalObject.houseAnchor.transform;
                newCenter.transform.localPosition = mianObj.transform.localPosition;
                newCenter.transform.localScale = new Vector3(1f, 1f, 1f);
                GameObject myGroupNodeObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(ShareMethods.currentProgramData.groupProductList[indexGroupProduct - 1].GUID);
                newCenter.transform.parent = myGroupNodeObj.transform;
                ShareMethods.currentProgramData.groupProductList[indexGroupProduct - 1].RoomDtoGUID = product.RoomDtoGuid;

                foreach (RoomProductDto pro in chairPros)
                {
                    pro.RoomDtoGuid = product.RoomDtoGuid;
                }

            }
            else if (productNumber == 1)
            {
                // A single chair keeps its current angle for direction 1 and is turned to 180, 90
                // or 270 degrees for directions 2, 3 and 4. Its coordinate is stored as "x_y" and
                // its angle is read back from the transform.
                GameObject firstChair = ShareMethods.GetProductGObj(chairPros[0].gUID);
                firstChair.transform.localPosition = new Vector3(centerChairPoint.x, centerChairPoint.y, firstChair.transform.localPosition.z);

                if (direction == 2)
                {
                    firstChair.transform.localEulerAngles = new Vector3(0, 0, 180);
                }
                if (direction == 3)
                {
                    firstChair.transform.localEulerAngles = new Vector3(0, 0, 90);
                }
                if (direction == 4)
                {
                    firstChair.transform.localEulerAngles = new Vector3(0, 0, 270);
                }

                chairPros[0].coordinate = centerChairPoint.x + "_" + centerChairPoint.y;

                chairPros[0].angle = firstChair.transform.localEulerAngles.z;
                chairPros[0].RoomDtoGuid = product.RoomDtoGuid;
            }

        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Computes the product's extent along the plan axes. It passes realSize divided by
    /// furnitureScale, the coordinate and (360 - angle) converted to radians to
    /// RotateAngleSolveFourVertex, then bounds the returned points and scales the spans back up,
    /// truncating to int. For example, points spanning x -5..5 and y -2..2 yield length 10 and
    /// width 4, each times furnitureScale.
    /// </summary>
    public void GetDeskLengthAndWidth(RoomProductDto product, out int length, out int width)
    {
        string[] size = product.realSize.Split('_');
        string[] location = product.coordinate.Split('_');
        float x = (float)Convert.ToDouble(location[0]);
        float y = (float)Convert.ToDouble(location[1]);
        float devLength = (float)Convert.ToDouble(size[0]);
        float devWidth = (float)Convert.ToDouble(size[1]);

        List<Vector2> points = shareMathD.RotateAngleSolveFourVertex(devLength / ShareMethods.furnitureScale, devWidth / ShareMethods.furnitureScale, new Vector2(x, y), (360f - (float)product.angle) * Mathf.Deg2Rad);
        float minX = points[0].x, maxX = points[0].x, minY = points[0].y, maxY = points[0].y;
        foreach (Vector2 p in points)
        {
            if (minX > p.x)
            {
                minX = p.x;
            }
            if (maxX < p.x)
            {
                maxX = p.x;
            }

            if (minY > p.y)
            {
                minY = p.y;
            }
            if (maxY < p.y)
            {
                maxY = p.y;
            }
        }

        length = (int)((maxX - minX) * ShareMethods.furnitureScale);
        width = (int)((maxY - minY) * ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Finds the level-1 group containing proName and gathers its subgroups plus itself, along with
    /// the product record of every product under it. It serializes them with LitJson and hands the
    /// JSON to fnCurrentGroupData.
    /// </summary>
    public void TapFavoritesGroupData(string proName)
    {
        HouseGroupProduct myLevel0Group = null;
        HouseGroupProduct myLevel1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proName, out myLevel0Group, out myLevel1Group);

        FavoritesGroup currentGroup = new FavoritesGroup();
        currentGroup.groupList = ShareMethods.shareMethods.GetGroupSubGroups(myLevel1Group);
        currentGroup.groupList.Add(myLevel1Group);
        List<string> proInSubGroup = ShareMethods.shareMethods.GetGroupAllSubProduct(myLevel1Group);
        foreach (string guid in proInSubGroup)
        {
            currentGroup.groupProList.Add(ShareMethods.GetProductDataByGUID(guid));
        }
        string jsonStr = JsonMapper.ToJson(currentGroup);
        CSencesController.Instance.fnCurrentGroupData(jsonStr);
    }

    /// <summary>
    /// Sends the chosen product's axis-aligned length and width, as computed by
    /// GetDeskLengthAndWidth, as AroundData JSON through fnCurrentAroundData; with no chosen
    /// product nothing is sent.
    /// </summary>
    public void TapCurrentAroundData()
    {
        if (currentChooseProduct != null)
        {
            FurnitureInfo3D proData = currentChooseProduct.GetComponent<FurnitureInfo3D>();

            RoomProductDto product = proData.GetMyProductDto();

            string[] size = product.realSize.Split('_');

            int length = (int)Convert.ToDouble(size[0]);
            int width = (int)Convert.ToDouble(size[1]);

            GetDeskLengthAndWidth(product, out length, out width);

            AroundData aroundData = new AroundData();

            aroundData.MainProLength = length;
            aroundData.MainProWidth = width;
            string jsonStr = JsonMapper.ToJson(aroundData);
            CSencesController.Instance.fnCurrentAroundData(jsonStr);
        }
    }

}
