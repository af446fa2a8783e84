/*
 * Turns 2D long-press and double-tap gestures into selection messages for the native host.
 * OnLongPress and OnDoubleTap share the same early-exit guards, then switch on the tag of the
 * collider last hit by the UI camera. Furniture goes to doubleTapFurniture, or to the floor-mark
 * handler when the object's name matches a floor mark. Windows, doors and holes are packed into a
 * ChangeType and sent through _SendJsonToIOS; a double-tapped floor goes through TwoClickRoom. Any
 * hit that no branch handles falls back to AccurateDrawShareMathods.OnDoubleTap2D. UnselectedRoom
 * restores the wall and wall-point colours before a product selection is reported.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Handles a long press in 2D. Each guard returns silently, so a press during fast load, room
	/// drawing, pause, facsimile scanning, 2D/3D lock, move, pinch, 3D view, lost user control or
	/// cloud-light setup does nothing beyond what happened before that guard.
	/// </summary>
	void OnLongPress (LongPressGesture gesture)
	{
		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			return;
		}
		if(FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
		// isDrawRoom and isDrawRectRoom are tested here and again further down, so the later check
		// never changes the result.
		if(isDrawRectRoom||isDrawRoom)
		{
			return;
		}
		if (ShareMethods.shareMethods.isPauseUnity||isBeginFacsimileScanning) {
			return;
		}
		// The flag is raised before the lock, move/pinch and cloud-light guards, so it stays true
		// even when one of those guards returns without handling the press.
		isLongPress = true;
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (isMove||isPinch||ShareMethods.is3D||!IsUserCntrol) {
			return;
		}
		if (isDrawRoom || isDrawRectRoom) {
			return;
		}
		if (CHouse3D.cHouse3D.isSetCloudLight) {
			return;
		}
		// When ProviderType is 2, the whole press is delegated to the accurate-draw double-tap
		// handler and no tag handling runs.
		if (ShareMethods.currentProgramData.ProviderType == 2) {
			AccurateDrawShareMathods.current.OnDoubleTap2D ();
			ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress end");
			return;
		}
		// The collider comes from the UI camera's last raycast, not from gesture.Position, so this
		// relies on that raycast matching the press. With no hit, only the end log line runs.
		Collider hitCollider = UICamera.lastHit.collider;
		if (hitCollider != null) {
			bool isSendEvent = true;
			// A press that lands on an object resets the copy count to 1 before any branch runs.
			ShareMethods.copycurrentObjNumber = 1;
			ChangeType changeType = new ChangeType ();
			// Tags not listed here (for example Floor or Point) leave isSendEvent true and reach
			// OnDoubleTap2D below.
			switch (hitCollider.tag) {
			case "Furniture":
				isSendEvent = false;
				ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Furniture");
				CSencesController.Instance.fnTwoClickCloseIOSUI ("2");
				// Prefers the topmost product overlapping the press point. The collider hit only
				// serves as a fallback when no overlapping product is found.
				GameObject furUpObj = ShareMethods.OverlapProductSuperstratum (new Vector2 (gesture.Position.x, gesture.Position.y));
				if (furUpObj == null) {
					furUpObj=hitCollider.gameObject;
				}
				// Taps within tapPointDistanceNum of the previous tap keep building the same pile
				// of tapped objects. A tap farther away clears that pile and becomes the new
				// anchor, so doubleTapFurniture only lists stacked items for repeated presses at
				// one spot.
				if (Vector2.Distance (DrawLineTo2D.current.lastTapPos, gesture.Position) > ShareMethods.tapPointDistanceNum) {
					DrawLineTo2D.current.clearAllTapGObj ();
					DrawLineTo2D.current.lastTapPos = gesture.Position;
				}
				// Floor marks are furniture-tagged objects whose name is a floor-mark GUID. They
				// get their own handler instead of the product dialog.
				BrareNia.Attachment.RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID (furUpObj.name);
				if (roomFloorMark != null) {
					AccurateDrawRoom.current.doubleTapFloorMark (roomFloorMark);
				} else {
					doubleTapFurniture (furUpObj, true);
				}
				break;
			// The window case starts a drag in long-press mode. Unlike OnDoubleTap, it does not
			// call refreshDoorWallSize.
			case "Window":
				isSendEvent = false;
				ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Window");
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
				currentChooseProduct = hitCollider.gameObject;
				if (currentChooseProduct != null) {
					FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (myfurnitureinfo3D != null && myfurnitureinfo3D.GetMyWinDto () != null) {
						RoomWallWindowDto roomWallWindowDto = myfurnitureinfo3D.GetMyWinDto ();
						changeType.methodType = "ClickWindow";
						// realSize is an underscore-separated string read as width_length_height.
						// For example, "80_24_210" gives width 80, length 24 and height 210. Fewer
						// than three parts would throw an index exception here.
						string[] windowSize = roomWallWindowDto.realSize.Split ('_');
						changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
						changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
						changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
						// The stored floor margin is multiplied by 10 before sending, so a
						// marginFloor of 9 goes out as 90.
						changeType.paramsAry.margin = roomWallWindowDto.marginFloor * 10;
						changeType.paramsAry.productID = roomWallWindowDto.doorProductID;
						changeType.paramsAry.MirrorValue = roomWallWindowDto.FlipStatus;
						changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						// CanChange is false only when basicsProviderType is 2; every other value
						// allows changes.
						if (ShareMethods.currentProgramData.basicsProviderType == 2) {
							changeType.paramsAry.CanChange = false;
						} else {
							changeType.paramsAry.CanChange = true;
						}
						// Delete permission is looked up by the default window sort ID. Doors and
						// holes use their own default IDs below.
						changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete (ProduceSortList.defaultChuangID);
						_SendJsonToIOS (changeType);
					}
				}
				break;
			// The door case sends the same "ClickWindow" method type and the same field layout as
			// windows. It differs only in the DTO read and the sort ID used for delete permission.
			case "Door":
				isSendEvent = false;
				ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Door");
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
				currentChooseProduct = hitCollider.gameObject;
				if (currentChooseProduct != null) {
					FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (myfurnitureinfo3D != null && myfurnitureinfo3D.GetMyDoorDto () != null) {
						RoomWallDoorDto roomWallDoorDto = myfurnitureinfo3D.GetMyDoorDto ();
						changeType.methodType = "ClickWindow";
						string[] windowSize = roomWallDoorDto.realSize.Split ('_');
						changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
						changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
						changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
						changeType.paramsAry.margin = roomWallDoorDto.marginFloor * 10;
						changeType.paramsAry.productID = roomWallDoorDto.doorProductID;
						changeType.paramsAry.MirrorValue = roomWallDoorDto.FlipStatus;
						changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						if (ShareMethods.currentProgramData.basicsProviderType == 2) {
							changeType.paramsAry.CanChange = false;
						} else {
							changeType.paramsAry.CanChange = true;
						}
						changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete (ProduceSortList.defaultMenID);
						_SendJsonToIOS (changeType);
					}
				}
				break;
			// The hole case is the third copy of the window message, using the hole DTO and the
			// default wall-hole sort ID.
			case "Hole":
				isSendEvent = false;
				ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Hole");
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
				currentChooseProduct = hitCollider.gameObject;
				if (currentChooseProduct != null) {
					FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
					if (myfurnitureinfo3D != null && myfurnitureinfo3D.GetMyHoleDto () != null) {
						RoomWallHoleDto roomWallHoleDto = myfurnitureinfo3D.GetMyHoleDto ();
						changeType.methodType = "ClickWindow";
						string[] windowSize = roomWallHoleDto.realSize.Split ('_');
						changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
						changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
						changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
						changeType.paramsAry.margin = roomWallHoleDto.marginFloor * 10;
						changeType.paramsAry.productID = roomWallHoleDto.doorProductID;
						changeType.paramsAry.MirrorValue = roomWallHoleDto.FlipStatus;
						changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						if (ShareMethods.currentProgramData.basicsProviderType == 2) {
							changeType.paramsAry.CanChange = false;
						} else {
							changeType.paramsAry.CanChange = true;
						}
						changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete (ProduceSortList.defaultWallHole);
						_SendJsonToIOS (changeType);
					}
				}
				break;
			}
			// Reached only for tags without a branch above; handled tags cleared the flag.
			if (isSendEvent) {
				AccurateDrawShareMathods.current.OnDoubleTap2D ();
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress end");
	}


	/// <summary>
	/// Reports a tapped product to the native side, either as a list of every furniture item piled
	/// at the tap spot or as a single product. It is called from both gestures with isDisplayList
	/// set to true.
	/// </summary>
	public void doubleTapFurniture(GameObject tapFurGObj,bool isDisplayList)
	{
		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			return;
		}
		if (tapFurGObj == null) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture begin");
		// The draw-line selection and currentChooseProduct are updated before the FurnitureInfo3D
		// and DTO checks, so they change even when the method returns early below.
		DrawLineTo2D.current.setCurDrawLine2DObj (tapFurGObj, DrawLineTo2D.current.lastTapPos);
		currentChooseProduct = tapFurGObj;
		FurnitureInfo3D myfurnitureinfo3D = tapFurGObj.GetComponent<FurnitureInfo3D> ();
		if (myfurnitureinfo3D == null) {
			return;
		}
		RoomProductDto roomProductDto=myfurnitureinfo3D.GetMyProductDto ();
		if (roomProductDto == null) {
			return;
		}
		// Walls and wall points are restored to their unselected colours before the product
		// selection is reported.
		UnselectedRoom ();
		bool isAppointDisplayList = false;
		// The list view appears only when three or more objects have piled up at the same tap
		// spot. With one or two objects, the single-product path runs.
		if (isDisplayList && DrawLineTo2D.current.allTapGObjs.Count > 2) {
			isAppointDisplayList = true;
		}
		if (isAppointDisplayList) {
			ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture showList");
			// Collects distinct product IDs so each product is queried once. For example, taps on
			// items with IDs 12, 12 and 30 give the query string "12,30".
			List<string> proIDList = new List<string> ();
			foreach (GameObject tapGobj in DrawLineTo2D.current.allTapGObjs) {
				if (tapGobj != null && tapGobj.CompareTag ("Furniture")) {
					RoomProductDto tapRoomProductDto = ShareMethods.GetProductDataByGUID (tapGobj.name);
					if (!proIDList.Contains (tapRoomProductDto.productID)) {
						proIDList.Add (tapRoomProductDto.productID);
					}
				}
			}
			Dictionary<int,Products> resultProDict = new Dictionary<int, Products> ();
			ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture GetProductInfoByProducts");
			CSencesController.Instance.GetProductInfoByProducts (string.Join (",", proIDList.ToArray ()), out resultProDict);
			//中间没有页面需要把结果返回给IOS
			List<DoubleClickRoomProData> doubleClickRoomProDataList = new List<DoubleClickRoomProData> ();
			// The second pass builds one entry per tapped furniture object, not per product ID.
			// Two instances of product 12 therefore produce two entries with different GUIDs that
			// share the same product data. Objects whose ID was missing from the query result are
			// dropped.
			foreach (GameObject tapGobj in DrawLineTo2D.current.allTapGObjs) {
				if (tapGobj != null && tapGobj.CompareTag ("Furniture")) {
					RoomProductDto tapRoomProductDto = ShareMethods.GetProductDataByGUID (tapGobj.name);
					int tapProId = int.Parse (tapRoomProductDto.productID);
					if (resultProDict.ContainsKey (tapProId)) {
						Products pro = resultProDict [tapProId];
						DoubleClickRoomProData doubleClickData = new DoubleClickRoomProData ();
						doubleClickData.RoomProGUID = tapRoomProductDto.gUID;
						doubleClickData.proData = pro;
						doubleClickRoomProDataList.Add (doubleClickData);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture fnDoubleClickPros");
			// The list is serialized with LitJson and handed to the native side in a single call.
			string clickListStr = JsonMapper.ToJson (doubleClickRoomProDataList);
			CSencesController.Instance.fnDoubleClickPros (clickListStr);
		} else {
			ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture ! showList");
			// Only the second out value decides the group branch; the first is fetched but not
			// read here.
			HouseGroupProduct cHouseGroupLeve1 = null;
			HouseGroupProduct cHouseGroupLeve2 = null;
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (roomProductDto.gUID, out cHouseGroupLeve1, out cHouseGroupLeve2);
			DoubleClickProduct changeData=new DoubleClickProduct();
			// The message carries a clone, so fields set on changeData do not touch the stored
			// product DTO.
			changeData.RoomProduct =roomProductDto.Clone ();
			// Passing Vector2.zero as the wall-size refresh point, rather than the tap position
			// used for doors and windows.
			DrawLineTo2D.current.refreshWallSize (Vector2.zero);
			// Grouped product: the message takes the group's flip status and favourite-group data.
			if (cHouseGroupLeve2 != null) {
				ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture ! showList cHouseGroupLeve1!=null");
				changeData.FlipStatus = cHouseGroupLeve2.FlipStatus;
				changeData.isGroup = 1;
				// A non-null, non-empty FavoriteGroupGUID marks the group as a favourite with "1".
				// Otherwise the flag is "0" and no GUID is sent.
				if (cHouseGroupLeve2.FavoriteGroupGUID != null && cHouseGroupLeve2.FavoriteGroupGUID != string.Empty) {
					changeData.FavoriteGroupGUID = cHouseGroupLeve2.FavoriteGroupGUID;
					changeData.isFavoriteGroup = "1";
				} else {
					changeData.isFavoriteGroup = "0";
				}
				double ardianNum=0;
				// Type is 1 when the product passes isproAroundProdut, 2 with AroundRadian filled
				// in when only the data-based around check passes, and 0 otherwise. The first
				// check wins if both would match.
				if (ShareMethods.shareMethods.isproAroundProdut (roomProductDto)) {
					changeData.Type = 1;
				}else if(ShareMethods.shareMethods.isAroundProductByData(roomProductDto,out ardianNum)){
					changeData.AroundRadian = ardianNum;
					changeData.Type = 2;
				}else {
					changeData.Type = 0;
				}
				if (changeData != null) {
					string changeDataData = JsonMapper.ToJson (changeData);
					CSencesController.Instance.fnUserChickEvent2D (changeDataData);
				}
			} else {
				// Ungrouped product: Type is only ever 1 or 0 here, because the radian-based check
				// is not consulted.
				ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture ! showList cHouseGroupLeve1 == null");
				if (ShareMethods.shareMethods.isproAroundProdut (roomProductDto)) {
					changeData.Type = 1;
				} else {
					changeData.Type = 0;
				}
				// This branch serializes the stored roomProductDto itself, not the clone, so the
				// canDelete written on the next line stays on the live DTO.
				if (ShareMethods.shareMethods.CheckRoomProductIsPinHua (roomProductDto)) {
					if (roomProductDto != null) {
						roomProductDto.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myfurnitureinfo3D.myProSort);
						string changeDataStr = JsonMapper.ToJson (roomProductDto);
						CSencesController.Instance.fnUserClickPinHuaEvent2D (changeDataStr);
					}
				} else {
					if (changeData != null) {
						// canDelete is looked up from the object's own product sort, unlike the
						// fixed default IDs used for doors and windows.
						changeData.canDelete=ShareMethods.shareMethods.getTapProCanDelete(myfurnitureinfo3D.myProSort);
						string changeDataStr=JsonMapper.ToJson(changeData);
						CSencesController.Instance.fnUserChickEvent2D(changeDataStr);
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapFurniture end");
	}

	/// <summary>
	/// Handles a 2D double tap. It uses the same guards as OnLongPress, plus a provider-version
	/// check and a product-group-adding check, and skips the rectangle-drawing check.
	/// </summary>
	void OnDoubleTap (TapGesture gesture)
	{
		// When ProviderVersion is 1, double taps are ignored entirely.
		if (ShareMethods.currentProgramData.ProviderVersion == 1) {
			//普通版本不能双击变灰
			return;
		}
		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			return;
		}
		if(FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning) {
			return;
		}
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (isMove || isPinch || ShareMethods.is3D || !IsUserCntrol) {
			return;
		}
		if (isDrawRoom) {
			return;
		}
		// While a product group is being added, double taps are ignored.
		if (ShareMethods.shareMethods.isAddProductGroup) {
			return;
		}
		// In cloud-light mode, a tap on anything other than a light clears the current 2D
		// draw-line product. The method then returns whether or not something was hit, so no
		// selection runs in this mode.
		if (CHouse3D.cHouse3D.isSetCloudLight) {
			Collider hitCollider = UICamera.lastHit.collider;
			if (hitCollider != null) {
				if (!hitCollider.CompareTag ("MyLightTag")) {
					if (DrawLineTo2D.current.currentDrawLine2DProductObj != null) {
						DrawLineTo2D.current.currentDrawLine2DProductObj = null;
					}
				}
			}
			return;
		}
		// When ProviderType is 2, the whole double tap is delegated, as in OnLongPress.
		if (ShareMethods.currentProgramData.ProviderType == 2) {
			AccurateDrawShareMathods.current.OnDoubleTap2D ();
			return;
		}
		Collider hitCollider1 = UICamera.lastHit.collider;
		if (hitCollider1 != null) {
			ShareMethods.copycurrentObjNumber = 1;
			ChangeType changeType = new ChangeType ();
			// Stays true only when no tag branch below claims the hit; a true value routes the tap
			// to OnDoubleTap2D.
			bool isNoEvent = true;
			if (hitCollider1.CompareTag ("Furniture")) {
				isNoEvent = false;
				// Topmost overlapping product first, with the hit object as fallback, same as the
				// long press.
				GameObject furUpObj = ShareMethods.OverlapProductSuperstratum (new Vector2 (gesture.Position.x, gesture.Position.y));
				if (furUpObj == null) {
					furUpObj=hitCollider1.gameObject;
				}

				if (Vector2.Distance (DrawLineTo2D.current.lastTapPos, gesture.Position) > ShareMethods.tapPointDistanceNum) {
					DrawLineTo2D.current.clearAllTapGObj ();
					DrawLineTo2D.current.lastTapPos = gesture.Position;
				}
				BrareNia.Attachment.RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID (furUpObj.name);
				if (roomFloorMark != null) {
					AccurateDrawRoom.current.doubleTapFloorMark (roomFloorMark);
				} else {
					doubleTapFurniture (furUpObj, true);
				}
			} else if (hitCollider1.CompareTag ("Point")) {
				isNoEvent = false;
			} else if (hitCollider1.CompareTag ("Window")) {
				isNoEvent = false;
				// Unlike the long press, this window path reads FurnitureInfo3D without a null
				// check, so it expects every window-tagged object to carry that component.
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DDoubleTap);
				currentChooseProduct = hitCollider1.gameObject;
				FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
				RoomWallWindowDto roomWallWindowDto = myfurnitureinfo3D.GetMyWinDto ();
				if (roomWallWindowDto != null) {
					// The double-tap paths refresh the wall-size display at the tap position
					// before sending, which the long-press paths do not.
					DrawLineTo2D.current.refreshDoorWallSize (gesture.Position);
					changeType.methodType = "ClickWindow";
					string[] windowSize = roomWallWindowDto.realSize.Split ('_');
					changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
					changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
					changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
					changeType.paramsAry.margin = roomWallWindowDto.marginFloor * 10;
					changeType.paramsAry.productID = roomWallWindowDto.doorProductID;
					changeType.paramsAry.MirrorValue = roomWallWindowDto.FlipStatus;
					changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
					if (ShareMethods.currentProgramData.basicsProviderType == 2) {
						changeType.paramsAry.CanChange = false;
					} else {
						changeType.paramsAry.CanChange = true;
					}
					changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
					_SendJsonToIOS (changeType);
				}
			} else if (hitCollider1.CompareTag ("Door")) {
				isNoEvent = false;
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DDoubleTap);
				currentChooseProduct = hitCollider1.gameObject;
				FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
				RoomWallDoorDto roomWallDoorDto = myfurnitureinfo3D.GetMyDoorDto ();
				if (roomWallDoorDto != null) {
					DrawLineTo2D.current.refreshDoorWallSize (gesture.Position);
					changeType.methodType = "ClickWindow";
					string[] windowSize = roomWallDoorDto.realSize.Split ('_');
					changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
					changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
					changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
					changeType.paramsAry.margin = roomWallDoorDto.marginFloor * 10;
					changeType.paramsAry.productID = roomWallDoorDto.doorProductID;
					changeType.paramsAry.MirrorValue = roomWallDoorDto.FlipStatus;
					changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
					if (ShareMethods.currentProgramData.basicsProviderType == 2) {
						changeType.paramsAry.CanChange = false;
					} else {
						changeType.paramsAry.CanChange = true;
					}
					changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
					_SendJsonToIOS (changeType);
				}
			} else if (hitCollider1.CompareTag ("Hole")) {
				isNoEvent = false;
				DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DDoubleTap);
				currentChooseProduct = hitCollider1.gameObject;
				FurnitureInfo3D myfurnitureinfo3D = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
				RoomWallHoleDto roomwallholedto=myfurnitureinfo3D.GetMyHoleDto();
				if(roomwallholedto!=null)
				{
					DrawLineTo2D.current.refreshDoorWallSize (gesture.Position);
					// Sends the same "ClickWindow" layout as windows: width, length and height
					// from realSize indices 0, 1 and 2, and the margin multiplied by 10.
					changeType.methodType = "ClickWindow";
					string[] windowSize = roomwallholedto.realSize.Split ('_');
					changeType.paramsAry.length = shareMathD.StringToFloat (windowSize [1]);
					changeType.paramsAry.width = shareMathD.StringToFloat (windowSize [0]);
					changeType.paramsAry.height = shareMathD.StringToFloat (windowSize [2]);
					changeType.paramsAry.margin = roomwallholedto.marginFloor * 10;
					changeType.paramsAry.productID = roomwallholedto.doorProductID;
					changeType.paramsAry.MirrorValue = roomwallholedto.FlipStatus;
					changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
					if (ShareMethods.currentProgramData.basicsProviderType == 2) {
						changeType.paramsAry.CanChange = false;
					} else {
						changeType.paramsAry.CanChange = true;
					}
					changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
					_SendJsonToIOS (changeType);
				}
			} else if (hitCollider1.CompareTag ("Floor")) {
				isNoEvent = false;
				currentChooseRoom = hitCollider1.gameObject;
				TwoClickRoom ();
			} else if (hitCollider1.CompareTag ("boDaXian")) {
				isNoEvent = false;
				ShareMethods.shareMethods.AddLogStrMessage ("drawroomscript myTapTwoAction begin boDaXian");
				currentChooseProduct = hitCollider1.gameObject;
				CSencesController.Instance.fnBoDaXianMessage ("0");
			}
			// Runs after the tag checks for any hit collider. An object whose only child is named
			// "Cube" is treated as a loading box and reported by name for deletion.
			if (hitCollider1.transform.childCount == 1 && hitCollider1.transform.GetChild (0).name == "Cube") {
				DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitCollider1.name;
				CSencesController.Instance.fnDeleteLoadingBoxMessage ();
			}
			// Unclaimed hits fall back to OnDoubleTap2D, just like the isSendEvent fallback in the
			// long press.
			if (isNoEvent) {
				AccurateDrawShareMathods.current.OnDoubleTap2D ();
			}
		}
	}

	//------------------------------双击房间
	void TwoClickRoom ()
	{
		// Does nothing while a room is being drawn. It also returns without sending when
		// currentChooseRoom's name matches no room DTO.
		if (isDrawRoom) {
			return;
		}
		// The floor object's name is used as the room GUID.
		RoomDto dto = ShareMethods.GetRoomDtoDataByGUID (currentChooseRoom.name);
		if (dto != null) {
			ChangeType changeType = new ChangeType ();
			changeType.methodType = "ChickRoom";
			changeType.paramsAry.RoomName = dto.name;
			// roomStyleID and romeTypeCode go through Convert.ToInt32, which throws if the stored
			// value is not numeric.
			changeType.paramsAry.roomStyleID = Convert.ToInt32 (dto.roomStyleID);
			changeType.paramsAry.romeTypeCode = Convert.ToInt32 (dto.romeTypeCode);
		
			// The reported height is the house height scaled by both factors, so doubling
			// furnitureScale doubles the height sent.
			changeType.paramsAry.height = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum*ShareMethods.furnitureScale;


			string changeTypeStr = JsonMapper.ToJson (changeType);
			
			// The room message is serialized with LitJson and sent through the room-specific
			// event, not _SendJsonToIOS.
			CSencesController.Instance.fnUserChickRoomEvent2D (changeTypeStr);
		}
	}

	/// <summary>
	/// Clears room selection by resetting the chosen-room count and recolouring every live wall of
	/// every room. Then it turns the last drawn 2D product object back to green, if there is one.
	/// </summary>
	public void UnselectedRoom ()
	{
		currentRoomChooseNumber = 0;
		foreach (RoomDto dto in ShareMethods.currentProgramData.RoomList) {
			// Rooms with a null or empty wall list are skipped rather than treated as errors.
			if (dto.WallGUIDList == null || dto.WallGUIDList.Count == 0) {
				continue;
			}
			foreach (var wallGUID in dto.WallGUIDList) {
				RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID (wallGUID);
				if (curWallDto == null) {
					continue;
				}
				// Walls with DeleteStatus 1 keep their current colour.
				if (curWallDto.DeleteStatus == 1) {
					continue;
				}
				GameObject wallThredGObj = ShareMethods.GetWallGObj (curWallDto);
				if (wallThredGObj == null) {
					continue;
				}
				// In facsimile mode, every wall takes the facsimile colour. ProviderVersion 2
				// draws walls as UITexture, while other versions tint the Renderer material.
				if (facsimileState) {
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						wallThredGObj.GetComponent<UITexture> ().color = facsimileWallColor;
					} else {
						wallThredGObj.GetComponent<Renderer> ().material.color = facsimileWallColor;
					}
				} else {
					// Outside facsimile mode, UITexture walls turn plain white when CurUsePort is
					// 1 and take the default wall colour otherwise. Renderer walls always take the
					// default colour here.
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						if (ShareMethods.currentProgramData.CurUsePort == 1)
						{
							wallThredGObj.GetComponent<UITexture> ().color = Color.white;
						}
						else
						{
							wallThredGObj.GetComponent<UITexture> ().color = defaultWallColor;
						}
					} else {
						wallThredGObj.GetComponent<Renderer> ().material.color = defaultWallColor;
					}
				}

				GameObject beginPoint = AccurateDrawShareMathods.current.get2DWallPoint (curWallDto.BeginPointGUID);
				GameObject endPoint = AccurateDrawShareMathods.current.get2DWallPoint (curWallDto.EndPointGUID);
				// Endpoint sprites are reset to white only when both endpoints exist; if one is
				// missing, neither is changed.
				if (beginPoint != null && endPoint != null) {
					beginPoint.GetComponent<UISprite> ().color = Color.white;
					endPoint.GetComponent<UISprite> ().color = Color.white;
				}
			}
		}
		// The last drawn 2D product is switched back to green only when one is recorded, so
		// calling this with no prior selection is harmless.
		if (ToCSpriteShareMethods.current.lastDraw2DProductObj != null) {
			ToCSpriteShareMethods.current.lastDraw2DProductObjGreen ();
		}
	}
}
