/*
 * Turns touch gestures on the 3D house view into camera pans, orthographic zoom, and calls to the
 * selection, drag, light and drawing handlers held by other singletons. Most handlers first check
 * pause, fast-load, lock, port and provider flags, then dispatch on mode flags in a fixed
 * priority: cloud light, then panorama camera, then ProviderType 2, then the default wall and
 * furniture handling. Two-finger drag and pinch share isPinch and isDoubleDrag, and one-finger
 * drag is ignored while either is set. A long press sets isLongPress, so the tap that follows it
 * returns early once. A separate routine decides from raycasts whether the cloud-render button is
 * enabled.
 */
using System;
using LitJson;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
	//重新加载render Camera 显示状态
	private void reloadCloudRenderCameraStatus()
	{
		// isOver means the camera is outside the current room: either above the house height, or
		// with no floor of the clicked room below it.
		bool isOver = false;
		if (_3DCamera.transform.localPosition.y > ShareMethods.currentProgramData.houseHeight)
		{
			isOver = true;
		}
		else
		{
			// The downward cast counts as inside only if a hit object's name contains both
			// "_3DFloor" and currentClickRoomGUID; a floor of any other room does not count.
			RaycastHit[] hit = Physics.RaycastAll(_3DCamera.transform.localPosition, Vector3.down, 10000);
			if (hit.Length > 0)
			{
				bool isCeiling = false;
				foreach (RaycastHit h in hit)
				{
					if (h.transform.name.Contains("_3DFloor") && h.transform.name.Contains(ShareMethods.currentClickRoomGUID))
					{
						isCeiling = true;
						break;
					}
				}

				if (!isCeiling)
				{
					isOver = true;
				}
			}
			else
			{
				isOver = true;
			}
		}

		if (isOver)
		{
			// The factor of 50 only lengthens the debug ray, because RaycastAll is given no
			// distance and so has unbounded range.
			Vector3 direction = _3DCamera.transform.TransformDirection(Vector3.forward) * 50;
			Debug.DrawRay(_3DCamera.transform.localPosition, direction, Color.green);
			RaycastHit[] hit = Physics.RaycastAll(_3DCamera.transform.localPosition, direction);
			if (hit.Length > 0)
			{
				Camera flyCamera = _3DCamera.GetComponent<Camera>();
				// minDis ends as the distance to the nearest wall, ceiling or wall-mounted
				// furniture hit, and firstValue seeds it from the first qualifying hit.
				float minDis = 0;
				bool firstValue = true;
				foreach (RaycastHit h in hit)
				{
					if (h.transform.CompareTag("Wall") || h.transform.CompareTag("Celling"))
					{
						if (firstValue)
						{
							firstValue = false;
							minDis = Vector3.Distance(h.point, _3DCamera.transform.position);
						}
						else
						{
							if (Vector3.Distance(h.point, _3DCamera.transform.position) < minDis)
							{
								minDis = Vector3.Distance(h.point, _3DCamera.transform.position);
							}
						}
					}
					else if (h.transform.CompareTag("Furniture"))
					{
						// Furniture counts only when three parent levels exist and the third is
						// tagged WallParent; other furniture is skipped.
						if (h.transform.parent != null && h.transform.parent.parent != null && h.transform.parent.parent.parent != null)
						{
							if (h.transform.parent.parent.parent.CompareTag("WallParent"))
							{
								if(firstValue)
								{
									firstValue = false;
									minDis = Vector3.Distance(h.point, _3DCamera.transform.position);
								}
								else
								{
									if (Vector3.Distance(h.point, _3DCamera.transform.position) < minDis)
									{
										minDis = Vector3.Distance(h.point, _3DCamera.transform.position);
									}
								}
							}
						}
					}
				}
						
				// The button is disabled when the nearest blocking surface lies beyond the near
				// clip plane: with nearClipPlane 0.3, a wall at 2.0 gives false and a wall at 0.1
				// gives true. If no hit qualifies, minDis stays 0, so the button is enabled. If
				// the cast hits nothing at all, the status is left unchanged.
				if (minDis > flyCamera.nearClipPlane)
				{
					CSencesController.Instance.fnSetCloudRenderBtnStatus(false);
				}
				else
				{
					CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
				}
			}
		}
		else
		{
			// Inside the room, the button is enabled without any forward cast.
			CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
		}
	}

	// 双手拖动视图
	private void OnDoubleDrag(DragGesture gesture)
	{
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}	

		// While a pinch is active, the two-finger drag does nothing except clear isDoubleDrag on
		// Ended, so the next drag starts again from MyDragBegin.
		if (isPinch)
		{
			if (gesture.Phase == ContinuousGesturePhase.Ended)
			{
				isDoubleDrag = false;
			}
			return;
		}
			
		CSencesController.Instance.fnSlideIn2DRoom();

		// Panning happens only in the ceiling drawing state. The first Updated phase seeds
		// mouseLastPoint through MyDragBegin, and later Updated phases move the camera. Started is
		// ignored.
		if (DrawCeilingPartition.current.isDrawCeilingState)
		{
			if (gesture.Phase == ContinuousGesturePhase.Started)
			{
				return;
			}
			else if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				if (isDoubleDrag)
				{
					MyDragMove(2, gesture.Position, gesture.DeltaMove);
				}
				else
				{
					isDoubleDrag = true;//判断是否为往下滑动,或者说是拖动
					MyDragBegin(2, gesture.Position);
				}
			}
			else if (gesture.Phase == ContinuousGesturePhase.Ended)
			{
				isDoubleDrag = false;
			}

			return;
		}
	}

	private void MyDragBegin(int fingerIndex, Vector2 fingerPos)
	{
		// Only finger index 2 records a start point. Screen x and y map to world x and z after
		// division by exceptNum.
		if (fingerIndex == 2)
		{
			CSencesController.Instance.fnSlideIn2DRoom();

			//将当前拖动的点转为世界坐标系
			mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
		}
	}

	/// <summary>
	/// Moves the camera opposite to the finger so the scene follows it. For example, with exceptNum
	/// 100 and the finger moving from (500,300) to (600,300), changePos is (1,0,0) and the camera's
	/// local x drops by 1.
	/// </summary>
	private void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		CSencesController.Instance.fnSlideIn2DRoom();
		
		//将当前拖动的点转为世界坐标系
		Vector3 curMousePosition = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
		//得到当前世界坐标系中鼠标点击的位置与上一次鼠标点击的位置的偏移量
		Vector3 changePos = curMousePosition - mouseLastPoint;
		//对摄像机进行移动
		_3DCamera.transform.localPosition -= changePos;
		//更新上一次点击鼠标的屏幕位置
		mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
	}

	// 双手缩放视图
	private void OnPinch(PinchGesture gesture)
	{
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}

		// Started reads the current orthographicSize so that later steps work from the present
		// zoom, and sets isPinch to block both drag handlers until Ended.
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			curScaleSize = _3DCamera.GetComponent<Camera>().orthographicSize;//获得当前的摄像机在正视角下的视图体积的二分之一
			isPinch = true;
		}
		else if (gesture.Phase == ContinuousGesturePhase.Updated)
		{
			MyOnPinchMove(gesture);
		}
		else if (gesture.Phase == ContinuousGesturePhase.Ended)
		{
			isPinch = false;
			CSencesController.Instance.fnfinishScaleRoom();
		}
	}

	private void MyOnPinchMove(PinchGesture gesture)
	{
		CSencesController.Instance.fnZoomIn2DRoom();
		
		//通过gesture.Delta的正负来判断手指是进行张开动作还是合并动作,通过叠加或叠减,从而改变背景图片的大小,以达到缩放效果的效果
		if (gesture.Delta < 0)//缩小,视图体积的二分之一是加的关系
		{
			// Each Updated event changes the size by the fixed scaleChangeNum, whatever the size
			// of Delta, clamped to minScaleSize..maxScaleSize. For example, with size 9.5, step 1
			// and max 10, the result is 10. A Delta of 0 falls into the zoom-in branch.
			if (curScaleSize + scaleChangeNum >= maxScaleSize)
			{
				curScaleSize = maxScaleSize;
			}
			else
			{
				curScaleSize += scaleChangeNum;
			}
		}
		else//放大,视图体积的二分之一是减的关系
		{
			if (curScaleSize - scaleChangeNum <= minScaleSize)
			{
				curScaleSize = minScaleSize;
			}
			else
			{
				curScaleSize -= scaleChangeNum;
			}
		}
		
		//设置当前摄像机的视图体积的二分之一
		_3DCamera.GetComponent<Camera>().orthographicSize = curScaleSize;
	}
	
	//单手拖动视图
	private void OnDrag(DragGesture gesture)
	{
		if (ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}

		// One-finger drag is ignored during any two-finger gesture, so a second finger landing
		// mid-drag stops dispatch, including the End call.
		if (isDoubleDrag || isPinch)
		{
			return;
		}
		
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			if (isSetCloudLight)
			{
				CHouse3D_Drag.current.OnDragMyLightBegin(1, gesture.Position);
			}
			else if (isSetQuanJingCamera)
			{
				CHouse3D_Drag.current.OnDragQuanJingCameraBegin(1, gesture.Position);
			}
			else if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawShareMathods.current.OnDrag3DMarkBegin(gesture.Position);
			}
			else
			{
				// The IOS UI is closed only on the drag that first switches isShowMarginWall from
				// false to true.
				if (!ShareMethods.shareMethods.isShowMarginWall)
				{
					CSencesController.Instance.fnTwoClickCloseIOSUI("3");
				}
				ShareMethods.shareMethods.isShowMarginWall = true;
				CHouse3D_Drag.current.OnDragMoveBegin(1, gesture.Position);
				DrawWallSizeInfo.current.OnDragMoveBegin(1, gesture.Position);
				if (DrawCeilingPartition.current.isBeginDrawCeiling)
				{
					DrawCeilingPartition.current.CreateCeilingBegin();
				}
			}
		}
		else if (gesture.Phase == ContinuousGesturePhase.Updated)
		{
			// Light and panorama-camera drags refresh the walls on every update before passing the
			// finger delta on.
			if (isSetCloudLight)
			{
				RefulshWall();
				CHouse3D_Drag.current.onDragMyLightUpdate(1, gesture.Position, gesture.DeltaMove);
			}
			else if (isSetQuanJingCamera)
			{
				RefulshWall();
				CHouse3D_Drag.current.onDragQuanJingCameraUpdate(1, gesture.Position, gesture.DeltaMove);
			}
			else if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawShareMathods.current.My3DDragSetDoorWinDisplayStatus();
				AccurateDrawShareMathods.current.onDrag3DMarkUpadte(gesture.Position);
			}
			else if (DrawCeilingPartition.current.isDrawCeilingState)
			{
				CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
				DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
				if (DrawCeilingPartition.current.isBeginDrawCeiling)
				{
					DrawCeilingPartition.current.CreateCeilingUpDate();
				}
			}
			else
			{
				// Walls are refreshed unless both wall sizes and object bounds are shown.
				if (!DrawWallSizeInfo.showWallSize || !DrawWallSizeInfo.showObjectBounds)
				{
					RefulshWall();
				}
				CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
				DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
			}
		}
		else if (gesture.Phase == ContinuousGesturePhase.Ended)
		{
			// Ended mirrors the dispatch order of Started, so each handler's Begin and End calls
			// pair up as long as the mode flags do not change mid-drag.
			if (isSetCloudLight)
			{
				RefulshWall();
				CHouse3D_Drag.current.onDragMyLightEnd(1, gesture.Position);
			}
			else if (isSetQuanJingCamera)
			{
				RefulshWall();
				CHouse3D_Drag.current.onDragQuanJingCameraEnd(1, gesture.Position);
			}
			else if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawShareMathods.current.onDrag3DMarkEnd(gesture.Position);
			}
			else
			{
				CHouse3D_Drag.current.OnDragMoveEnd(1, gesture.Position);
				DrawWallSizeInfo.current.OnDragMoveEnd();
				if (DrawCeilingPartition.current.isBeginDrawCeiling)
				{
					DrawCeilingPartition.current.CreateCeilingEnd();
				}
			}
		}
	}

	public void clearTapOneSelectLight()
	{
		// Clears the light selected by a single tap and notifies the size display.
		curTapOneSelectLight = null;
		DrawWallSizeInfo.current.OnTapChooseLightEnd();
	}

	void onTapLight()
	{
		//如果点击到灯光,则将灯光设置成选中
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
		// Only the first MyLightTag hit in the array is taken, and Unity does not sort RaycastAll
		// results by distance. The selection is the parent of the tagged collider, and the arrow
		// is moved to it only if the arrow is already visible.
		RaycastHit[] rayHits = Physics.RaycastAll(ray, 10000);
		foreach (RaycastHit hit in rayHits)
		{
			if (hit.transform.CompareTag("MyLightTag"))
			{
				curTapOneSelectLight = hit.transform.parent.gameObject;
				if (GlobalObject.threeDJianTou.activeSelf)
				{
					GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
				}
				DrawWallSizeInfo.current.OnTapChooseLight();
				break;
			}
		}
	}

	private void OnTap(TapGesture gesture)
	{
		// This flag is set before any early return, so every tap sets it.
		ShareMethods.shareMethods.isShowMarginWall = true;

		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			if (ToCSpriteShareMethods.current.setOnTap)
			{
				return;
			}
		}

		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			return;
		}

		if (ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}

		// Consumes the single tap that follows a long press and clears the flag for the next tap.
		if (isLongPress)
		{
			isLongPress = false;
			return;
		}

		// Light selection runs before the 3D lock check, so lights can be picked while the view is
		// locked.
		if (isSetCloudLight)
		{
			onTapLight();
		}

		if (CSencesController.Instance.IsLock3D)
		{
			return;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin");
		
        if (!cloudRenderStatus || !isLongPress)
        {
        	// The IOS UI stays open while drawing BoDaXian, in the ceiling drawing state, or
        	// during fast load.
        	if (!isBeginDrawBoDaXian && !DrawCeilingPartition.current.isDrawCeilingState && !FastLoadShowRoom.current.isFastLoad)
			{
        		CSencesController.Instance.fnTwoClickCloseIOSUI("3");
			}
        }
		
		if (DrawCeilingPartition.current.isDrawCeilingState)
		{
			CSencesController.Instance.fnCloseCeilingDrawView ();
		}
		
		// Disables the collider of the currently selected furniture so the raycast below passes
		// through it; it is not re-enabled here.
		if (DrawWallSizeInfo.current.currentXNT != null &&
		    DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
		{
			DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
		}

		if (ShareMethods.currentProgramData.ProviderType == 2)
		{
			AccurateDrawShareMathods.current.OnTap3D(gesture.Position);
		}
		else
		{
			if(ShareMethods.currentProgramData.CurUsePort == 1){
				ToCSpriteShareMethods.current.toCDrawOnTap3DAction(gesture);
				return;
			}
			
			Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);

			// Normally every layer except 22 is hit; in the ceiling drawing state only layer 22 is
			// hit.
			int mask = ~(1 << 22);

			if (DrawCeilingPartition.current.isDrawCeilingState)
			{
				mask = (1 << 22);
			}
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 10000, mask))
			{
				// A layer 15 hit changes nothing: no selection, no ending of the selection, no
				// BoDaXian.
				if (hit.transform.gameObject.layer != 15)
				{
					//点击家具模型
					if (hit.collider.CompareTag("Furniture"))
					{
						// Furniture whose myProGUID matches an accurate-draw floor mark or beam is
						// not selected by a tap.
						bool containNoGaiaObj = true;
						FurnitureInfo3D info1 = hit.collider.gameObject.GetComponent<FurnitureInfo3D>();
						if (info1 != null)
						{
							BrareNia.Attachment.RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(info1.myProGUID);
							BrareNia.Attachment.Beam beamData = AccurateDrawShareMathods.current.GetBeamDataByGUID(info1.myProGUID);
							if(roomFloorMark != null)//精绘异型地坪
							{
								containNoGaiaObj = false;
							}
							else if(beamData != null)//精绘梁
							{
								containNoGaiaObj = false;
							}
						}

						if (containNoGaiaObj)
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin Furniture");
							DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position);
						}
					}
					//点击天花板
					else if (hit.collider.CompareTag("CeilingPartition") || hit.collider.CompareTag("CeilingPartitionFloor"))
					{
						DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hit.transform.gameObject, true);
					}
					else if (hit.collider.CompareTag("boDaXian"))
					{
						ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin bodaxian");
						DrawWallSizeInfo.current.OnTapChooseBoDaXian(1, hit.transform.gameObject);
					}
					else
					{
						ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin other");
						DrawWallSizeInfo.current.OnTapChooseEnd();
					}

					// While drawing BoDaXian, the room GUID comes from the floor collider's name
					// or from a lookup on the tapped BoDaXian's GUID, and the hit point is scaled
					// by 100 before the Dto is created.
					if(isBeginDrawBoDaXian)
					{
						if (hit.collider.CompareTag("Floor"))
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin isBeginDrawBoDaXian Floor");
							CSencesController.Instance.fnHandBoDaXianComplete("0");
							ShareMethods.currentClickRoomGUID = hit.collider.name;
							CreateBoDaXianDto(hit.point * 100, true);
						}
						else if(hit.collider.CompareTag("boDaXian") || hit.collider.CompareTag("boDaXianFenQu"))
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin isBeginDrawBoDaXian bodaxian");
							CSencesController.Instance.fnHandBoDaXianComplete("0");
							ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hit.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
							CreateBoDaXianDto(hit.point * 100, true);
						}
					}
				}
			}
			else
			{
				// A tap that hits nothing ends the current selection.
				ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin OnTapChooseEnd");
				DrawWallSizeInfo.current.OnTapChooseEnd();
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap end");
	}
	
	private void OnLongPress(LongPressGesture gesture)
	{
		ShareMethods.shareMethods.isShowMarginWall = true;

		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			return;
		}
		
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
		
		if (ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}
		
		// The flag is set before the lock check, so the next tap is consumed even when the view is
		// locked.
		isLongPress = true;
		
		if (isSetCloudLight)
		{
			// Light handling runs ahead of the lock check, as in OnTap.
			myTapTwoLightAction();
		}
		
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnLongPress");

		// The default long-press action runs only outside the light and panorama-camera modes.
		if (!isSetCloudLight && !isSetQuanJingCamera)
		{
			myTapTwoAction();
		}
	}

	private void OnDoubleTap(TapGesture gesture)
	{
		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			return;
		}
		
		if (ShareMethods.currentProgramData.CurUsePort == 1)
		{
			return;
		}
		
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
		
		if (ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}

		if (isSetCloudLight)
		{
			myTapTwoLightAction();
		}
		
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnDoubleTap");

		// Selection begins with finger index 2 before the mode-specific double-tap action runs.
		DrawWallSizeInfo.current.onTapChooseBegin(2, gesture.Position);

		if (!isSetCloudLight && !isSetQuanJingCamera)
		{
			if(ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawShareMathods.current.OnDoubleTap3D(gesture.Position);
			}
			else
			{
				myTapTwoAction();
			}
		}
		
		// Resets the copy counter after every double tap that gets past the early returns.
		ShareMethods.copycurrentObjNumber = 1;
	}
	
	void myTapTwoLightAction()
	{
		//如果点击到灯光,则将灯光设置成选中
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] rayHits = Physics.RaycastAll(ray, 10000);
		string json = null;
		bool isSunLight = false;
		bool isOtherLight = false;
		// Only the first MyLightTag collider in the array is handled, and the loop breaks after
		// it.
		foreach (RaycastHit hit in rayHits)
		{
			if (hit.collider != null && hit.collider.CompareTag("MyLightTag"))
			{
				RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
				// The light named "taiyang" is treated as the sun. A waiJing of 0 is changed to 1
				// in the room data itself before the data is serialized.
				if (hit.collider.name == "taiyang")
				{
					ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
					if (curRoomDto.sunDto.waiJing == 0)
					{
						curRoomDto.sunDto.waiJing = 1;
					}
					
					json = JsonMapper.ToJson(curRoomDto.sunDto);
					isSunLight = true;
				}
				else
				{
					GlobalObject.threeDJianTou.SetActive(true);
					GlobalObject.threeDJianTou.transform.localPosition = hit.collider.transform.parent.transform.localPosition;
					DoubleTapLightDto doubleTapLightInfo = new DoubleTapLightDto();
					ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
					doubleTapLightInfo.clickLight = ShareMethods.getLightByName(curRoomDto, hit.transform.parent.name);
					// roomHeight converts houseHeight with the same exceptNum and furnitureScale
					// factors.
					doubleTapLightInfo.roomHeight = ShareMethods.currentProgramData.houseHeight *  ShareMethods.exceptNum * ShareMethods.furnitureScale;
					bool haveMinXY = true;
					float minX = 0;
					float minY = 0;
					float maxX = 0;
					float maxY = 0;
					// Builds the room's bounding box from its points, and haveMinXY seeds it from
					// the first point. For example, x from 0 to 400, y from 0 to 300 and
					// furnitureScale 1 give a length of 400 and a width of 300. An empty point
					// list leaves both at 0.
					foreach (string pointGUID in curRoomDto.PointGUIDList)
					{
						RoomPointDto curRoomDto2 = ShareMethods.GetPointDataByGUID(pointGUID);
						if (haveMinXY)
						{
							haveMinXY = false;
							minX = (float)curRoomDto2.x;
							minY = (float)curRoomDto2.y;
							maxX = (float)curRoomDto2.x;
							maxY = (float)curRoomDto2.y;
						}
						if (minX > (float)curRoomDto2.x)
						{
							minX = (float)curRoomDto2.x;
						}
						if (minY > (float)curRoomDto2.y)
						{
							minY = (float)curRoomDto2.y;
						}
						if (maxX < (float)curRoomDto2.x)
						{
							maxX = (float)curRoomDto2.x;
						}
						if (maxY < (float)curRoomDto2.y)
						{
							maxY = (float)curRoomDto2.y;
						}
					}
					doubleTapLightInfo.roomLength = Mathf.Abs(maxX - minX) * ShareMethods.furnitureScale;
					doubleTapLightInfo.roomWidth = Mathf.Abs(maxY - minY) * ShareMethods.furnitureScale;
						
					json = JsonMapper.ToJson(doubleTapLightInfo);
					isOtherLight = true;
				}
				break;
			}
		}
		
		// The sun callback takes precedence, and if no light was hit neither callback is made.
		if (isSunLight)
		{
			CSencesController.Instance.fnClickSun(json);
		}
		else if (isOtherLight)
		{
			CSencesController.Instance.fnClickLight(json);
		}

	}
}
