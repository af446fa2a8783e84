/*
 * Turns taps in the 2D plan and the 3D scene into selection changes, highlight resets and JSON
 * messages for the native shell, and swaps the materials or models of floors, walls, ceilings,
 * doors, windows, holes and furniture. The two tap handlers find the object under the finger and
 * call lastDraw2DProductObjGreen to undo the previous highlight. They then route to the per-kind
 * handlers, which build DTO payloads and send them through CSencesController or
 * DrawRoomScript._SendJsonToIOS. The replace and delete methods act on
 * CHouse3D.cHouse3D.currentChooseProduct or DrawRoomScript.drawRoomScript.ontapGObj, so a
 * selection must exist first. NumCutImage captures the plan as a PNG and wraps setWallNume and
 * recoverWallNume around the capture.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrareNia;

/// <summary>
/// 写一些有关二维三维的公共方法
/// </summary>
public class ToCSpriteShareMethods : MonoBehaviour {
	/// <summary>
	/// Number parser used only by getWallTopFloorArea. This class never assigns it, so it must be
	/// set from outside before that method runs; the other methods parse through
	/// DrawRoomScript.drawRoomScript.shareMathD instead.
	/// </summary>
	[HideInInspector]
	public MathD shareMathD;

	public Texture my2DBG;
	public GameObject my2DBGGobj;
	/// <summary>
	/// Set in Awake, so the instance that wakes last is the one reached through current.
	/// </summary>
	public static ToCSpriteShareMethods current;
	public GameObject onTap3DGObj;
	public Texture myCduan3dWallTexture;
	public Texture myBduan3dWallTexture;
	/// <summary>
	/// Object whose highlight lastDraw2DProductObjGreen restores on the next selection. The 2D
	/// branch clears it after restoring floors, walls, windows and holes but keeps doors and plain
	/// textures. The 3D branch never clears it.
	/// </summary>
	public GameObject lastDraw2DProductObj = null;
	/// <summary>
	/// Raised by replaceProduct when a door model is swapped; the window and hole flags below are
	/// raised the same way. Nothing in this class lowers them again.
	/// </summary>
	[HideInInspector]
	public bool setDoorCurObj = false;
	[HideInInspector]
	public bool setWinCurObj = false;
	[HideInInspector]
	public bool setHoleCurObj = false;
	[HideInInspector]
	public bool setOnTap = false;
	/// <summary>
	/// Name of the element picked by the last tap; a second tap on an element with the same name
	/// deselects it. In 3D, lastDraw2DProductObjGreen sets it to null, so the tap handlers store
	/// the new name only after calling it.
	/// </summary>
	public string FurnitureName;

	void Awake () {
		current = this;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameObject go = GameObject.Find (this.name + "_3D");
	}

	/// <summary>
	/// 二维双击事件
	/// </summary>
	public void toCDrawOnTap2DAction(TapGesture gesture) {
		
		// Handles a tap in the 2D plan. A room floor selects that room. Any other hit first clears
		// the room selection and re-aims the camera, then may send ClickWall data for an inner
		// wall, start a one-tap drag for furniture, doors, windows and holes, or clear tap state.
		// toCOnTapFurniture(gesture, null) runs last on every path except the early return for
		// walls while isquzhuangxiu is set.
		Debug.Log ("点击的物体是房间");
		//如果物体是 地板
		if(UICamera.lastHit.collider != null && UICamera.lastHit.collider.name.Contains("_myFloor"))
		{
			// Tapping the floor of the room already stored in FurnitureName leaves the selection
			// as it is. A different floor restores the previous highlight before the new room is
			// selected.
			Debug.Log ("qqqqqqqqqqqqqqqq =" + UICamera.lastHit.collider.name);
			//如果点击相同的物体
			if (FurnitureName == UICamera.lastHit.collider.name)
			{
				Debug.Log ("qqqqqqqqqqqqqqqq");
			}
			else
			{
				FurnitureName = UICamera.lastHit.collider.name;
				// Restoring the old highlight before selecting keeps only one object tinted at a
				// time.
				lastDraw2DProductObjGreen ();
				AccurateDrawShareMathods.current.setRoomSelectedStatus (UICamera.lastHit.collider.name);
			}
		}
		else
		{
			// A hit on the little-map texture keeps the current room selection and camera. Any
			// other hit, walls and furniture included, drops the room selection and re-aims the
			// camera before the tag checks below run.
			if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture")) {

				lastDraw2DProductObjGreen ();
				ShareMethods.shareMethods.AddLogStrMessage ("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
				DrawRoomScript.drawRoomScript.UnselectedRoom ();
				DrawRoomScript.drawRoomScript.currentChooseFloor = null;
				ShareMethods.currentClickRoomGUID = string.Empty;

				// When CPortRoomGUID holds more than ten characters, the camera frames only that
				// room's corner points, resolved through its PointGUIDList. Otherwise it frames
				// every point of the plan. If the room lookup fails, the camera is left where it
				// is.
				if(ShareMethods.currentProgramData.CPortRoomGUID!=null&&ShareMethods.currentProgramData.CPortRoomGUID.Length>10)
				{
					RoomDto roomCport=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
					List<RoomPointDto> ponitList=new List<RoomPointDto>();
					if(roomCport!=null){
						foreach(string guid in roomCport.PointGUIDList)
						{
							RoomPointDto sPoint=ShareMethods.GetPointDataByGUID(guid);
							ponitList.Add(sPoint);
						}
						DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ponitList, 2800);
					}
				}else{
					DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
				}
			}

			//客户端 户型是否锁定
			if (!DrawRoomScript.drawRoomScript.lockWallAndPoint && ShareMethods.currentProgramData.basicsProviderType == 1)
			{
				if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag ("Wall"))
				{
					// This return also skips the toCOnTapFurniture call at the end of the method.
					if(DrawRoomScript.drawRoomScript.isquzhuangxiu){
						return;
					}

					Debug.Log ("点击墙");
					// The wall is stored before the label check, so the next
					// lastDraw2DProductObjGreen restores it even when no ClickWall message is
					// sent.
					lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
					//通过windge文本的颜色判断墙内还是墙外
					UILabel myLabel = UICamera.lastHit.collider.gameObject.GetComponentInChildren<UILabel> ();
					if (myLabel.color == Color.black)
					{
						DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
						DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
						ChangeType myType = new ChangeType();
						RoomWallDto curMyWall = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
						if (curMyWall != null)
						{
							myType.methodType = "ClickWall";
							// Thickness and length are sent at ten times the stored values. A wall
							// from (0,0) to (30,40) has distance 50 and is reported with length
							// 500.
							myType.paramsAry.Thickness =curMyWall.thickness*10;
							RoomPointDto spoint = null;
							RoomPointDto epoint = null;
							ShareMethods.GetWallBeginAndEndPoint(curMyWall,out spoint,out epoint);
							if(spoint!=null && epoint!=null)
							{
								Vector2 v2 = new Vector2((float)spoint.x,(float)spoint.y);
								Vector2 e2 = new Vector2((float)epoint.x,(float)epoint.y);

								float dis = Vector2.Distance(v2,e2);
								myType.paramsAry.length = (int)(dis*10f);
							}
							// The absolute wall angle is truncated to an int and split into two
							// bands. Below 45, between 135 and 225 exclusive, or above 315 gives
							// changeType "0"; anything else, including exactly 45, 135, 225 or
							// 315, gives "1". For example 170 yields "0" and 90 yields "1".
							int wallEuler = Mathf.Abs((int)ShareMethods.GetWallAngle(null,DrawRoomScript.drawRoomScript.ontapGObj.name));
							if (wallEuler < 45 || (wallEuler < 225 && wallEuler > 135 ) || wallEuler > 315) //是垂直
							{
								myType.paramsAry.changeType = "0";
							}
							else
							{
								myType.paramsAry.changeType = "1";
							}
							
							// _SendJsonToIOS receives the ChangeType object itself, so the fields
							// set above are the whole payload.
							DrawRoomScript.drawRoomScript._SendJsonToIOS(myType);
						}
					}
				}
			}
				
			// Furniture starts a one-tap drag and refreshes the size lines around it. Unlike
			// doors, windows and holes, it is not recorded in lastDraw2DProductObj.
			if(UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag ("Furniture"))
			{
				DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
				ShareMethods.shareMethods.AddLogStrMessage ("OnTap UICamera.lastHit.collider tag Furniture");
				DrawLineTo2D.current.OnDragMoveBegin (1,gesture.Position,My2DFingerGestureType.My2DOneTap);
				DrawLineTo2D.current.refreshWallSize (gesture.Position);
				DrawRoomScript.drawRoomScript.currentChooseProduct = UICamera.lastHit.collider.gameObject;
			}
			else if(UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag ("Door") || UICamera.lastHit.collider.CompareTag ("Window") || UICamera.lastHit.collider.CompareTag ("Hole")))
			{
				// Doors, windows and holes cannot be selected when ProviderType is 1 and
				// basicsProviderType is 2 together. The tap then does nothing here, not even
				// clearing tap state.
				if(!(ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2))
				{
					lastDraw2DProductObjGreen();
					lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
					DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
					ShareMethods.shareMethods.AddLogStrMessage ("OnTap UICamera.lastHit.collider tag  Door");
					// Doors, windows and holes refresh the door-wall size lines instead of the
					// furniture size lines used above.
					DrawLineTo2D.current.OnDragMoveBegin (1,gesture.Position,My2DFingerGestureType.My2DOneTap);
					DrawLineTo2D.current.refreshDoorWallSize (gesture.Position);
					DrawRoomScript.drawRoomScript.currentChooseProduct = UICamera.lastHit.collider.gameObject;
				}
			}
			else
			{
				// Reached for untagged hits and when nothing was hit, so a tap on empty space
				// clears every tapped object.
				ShareMethods.shareMethods.AddLogStrMessage ("OnTap clearAllTapGObj");
				DrawLineTo2D.current.clearAllTapGObj();
			}
		}

		// null is passed because the 2D branch of toCOnTapFurniture reads UICamera.lastHit
		// directly rather than the object argument.
		toCOnTapFurniture (gesture, null);
	}

	/// <summary>
	/// 三维双击事件
	/// </summary>
	public void toCDrawOnTap3DAction(TapGesture gesture) {
		// Handles a tap in the 3D view by raycasting from Input.mousePosition through
		// GlobalObject.camera3D up to 10000 units. Furniture, floor, ceiling and wall hits toggle:
		// tapping the element whose name is in FurnitureName clears the selection, and any other
		// one selects it and forwards to its handler. A hit on layer 15 is ignored completely. A
		// miss ends the size display and restores the last highlight.
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// The mask value is replaced with a different fixed value while the ceiling partition is
		// being drawn, so the raycast then tests a different set of layers.
		LayerMask lm = 0xfffffff;
		lm.value = -4194305;
		
		if(DrawCeilingPartition.current.isDrawCeilingState)
		{
			lm.value = 4194304;
		}
		if (Physics.Raycast(ray,out hit,10000,lm))
		{
			
			if(hit.transform.gameObject.layer != 15) //不是轴线
			{
				
				// Any earlier size-line choice is ended before the new hit is examined, even when
				// the same element is tapped again.
				DrawWallSizeInfo.current.OnTapChooseEnd();
				
				if (hit.collider.CompareTag ("Furniture"))
				{
					// currentObj is the collider's grandparent. The toggle compares the name of
					// the collider's parent, which is what FurnitureName stores on selection.
					DrawWallSizeInfo.current.currentObj = hit.collider.gameObject.transform.parent.parent.gameObject;
					if (FurnitureName == hit.collider.transform.parent.transform.gameObject.name)
					{
						// Deselecting also empties wallSizeLines and turns both bounds flags off,
						// so no size overlay stays on screen.
						lastDraw2DProductObjGreen();
						FurnitureName = null;
						DrawWallSizeInfo.current.currentObj = null;
						
						DrawWallSizeInfo.wallSizeLines.Clear();
						DrawWallSizeInfo.accurateShowObjectBounds = false;
						DrawWallSizeInfo.showObjectBounds = false;
					}
					else
					{
						// lastDraw2DProductObjGreen runs first because it nulls FurnitureName and
						// currentObj in 3D. FurnitureName is written only after it and after
						// toCOnTapFurniture.
						lastDraw2DProductObjGreen();
						ShareMethods.shareMethods.AddLogStrMessage ("toCDrawOnTap3DAction Furniture");
						DrawWallSizeInfo.current.onTapChooseBegin (1,gesture.Position);
						toCOnTapFurniture (gesture, hit.collider.gameObject); 
						FurnitureName = hit.collider.transform.parent.transform.gameObject.name;
						lastDraw2DProductObj = hit.collider.gameObject.transform.parent.parent.gameObject;

						DrawWallSizeInfo.wallSizeLines.Clear();
						DrawWallSizeInfo.accurateShowObjectBounds = true;
						DrawWallSizeInfo.showObjectBounds = true;


						//check if 天花板灯具
						RoomProductDto pro = null;
						// When the selected product belongs to the room in currentClickRoomGUID
						// and has one of the three listed category IDs, isMoveCeilPro is raised.
						// This method only ever sets it to true.
						if (DrawWallSizeInfo.current.currentXNT != null)
						{
							pro = DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D> ().GetMyProductDto();
						}

						if (pro != null)
						{
							if (pro.RoomDtoGuid == ShareMethods.currentClickRoomGUID)//check if in this room
							{
								if(pro.categoryID == 3305 || pro.categoryID == 10110 ||pro.categoryID == 7396 )
								{
									DrawWallSizeInfo.current.isMoveCeilPro = true;
								}
							}

						}
					}

				}
				else if (hit.collider.CompareTag ("Floor"))
				{
					// Floor, ceiling and wall follow the same toggle. The same name clears
					// FurnitureName. Another name restores the old highlight, stores the new name,
					// runs the handler and makes the hit object both currentObj and the next
					// object to restore.
					if (FurnitureName == hit.collider.name)
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
					}
					else
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
						FurnitureName = hit.collider.name;
						toCOnTap3DFloor (hit.collider.gameObject);
						//每个碰撞墙的时候给DrawWallSieInfo类里面的currenObj的赋值
						DrawWallSizeInfo.current.currentObj = hit.collider.gameObject;
						lastDraw2DProductObj = hit.collider.gameObject;
					}
				}
				else if (hit.collider.CompareTag ("Celling"))
				{
					if (FurnitureName == hit.collider.name)
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
					}
					else
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
						FurnitureName = hit.collider.name;
						toCOnTap3DCeil (hit.collider.gameObject);
						//每个碰撞墙的时候给DrawWallSieInfo类里面的currenObj的赋值
						DrawWallSizeInfo.current.currentObj = hit.collider.gameObject;
						lastDraw2DProductObj = hit.collider.gameObject;
					}
				}
				else if (hit.collider.CompareTag ("Wall"))
				{
					if (FurnitureName == hit.collider.name)
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
					}
					else
					{
						lastDraw2DProductObjGreen();
						FurnitureName = null;
						FurnitureName = hit.collider.name;
						toCOnTap3DWall (hit.collider.gameObject);

						//每个碰撞墙的时候给DrawWallSieInfo类里面的currenObj的赋值
						DrawWallSizeInfo.current.currentObj = hit.collider.gameObject;
						lastDraw2DProductObj = hit.collider.gameObject;
					}
				}
				else
				{
					lastDraw2DProductObjGreen();
				}
				// Runs for every hit that is not on layer 15, deselection included, so distances
				// refresh from the tap position.
				DrawWallSizeInfo.current.displayDistance(gesture.Position);


			}
		}else{
			// Nothing hit: the size lines end and the previous highlight is restored, which in 3D
			// also clears FurnitureName.
			ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d OnTap begin OnTapChooseEnd");
			DrawWallSizeInfo.current.OnTapChooseEnd();
			lastDraw2DProductObjGreen();
		}
	}

	/// <summary>
	/// 单击2D地板
	/// </summary>
	void toCOnTapRoom()
	{
		// Room tap for the 2D plan. With ProviderVersion 1, the tapped floor is selected when no
		// room or a different room is current. Tapping the current room again deselects it, clears
		// currentChooseFloor and frames the whole plan. Tap state is cleared in both cases. Other
		// versions hand the floor name to AccurateDrawShareMathods.setRoomSelectedStatus.
		ShareMethods.shareMethods.AddLogStrMessage ("OnTap Contains(_myFloor)");
		//判断是否创建表面房间
		if (ShareMethods.currentProgramData.ProviderVersion == 1) {
			DrawRoomScript.drawRoomScript.UnselectedRoom ();
			if(ShareMethods.currentClickRoomGUID == string.Empty || ShareMethods.currentClickRoomGUID != UICamera.lastHit.collider.name)
			{
				Debug.Log ("UICamera.lastHit.collider.name =" + UICamera.lastHit.collider.name);
				Debug.Log ("11111");
				// The collider name is used directly as the room GUID.
				RoomDto _room = ShareMethods.GetRoomDtoDataByGUID (UICamera.lastHit.collider.name);

				DrawRoomScript.drawRoomScript.TapSelectRoom (_room);
			}
			else if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains ("littleMapTexture")) 
			{
				DrawRoomScript.drawRoomScript.UnselectedRoom ();
				ShareMethods.currentClickRoomGUID = string.Empty;
				DrawRoomScript.drawRoomScript.currentChooseFloor = null;

				DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition (ShareMethods.currentProgramData.PointList, 2800);
			}
			DrawLineTo2D.current.clearAllTapGObj();
        } else {
			Debug.Log ("11111");
            AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
        }
	}

	/// <summary>
	/// 单击2D墙
	/// </summary>
	void toCOnTapWall()
	{
		// Sends the same ClickWall report as the wall path of toCDrawOnTap2DAction for a wall
		// whose label is black, and also tints the wall texture green. The length, thickness and
		// changeType rules are the same; for example, an angle of 300 gives "1".
		UILabel myLabel = UICamera.lastHit.collider.gameObject.GetComponentInChildren<UILabel> ();
		if (myLabel.color == Color.black)
		{
			DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
			DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<UITexture>().color = Color.green;

			ChangeType myType = new ChangeType();
			RoomWallDto curMyWall = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
			if (curMyWall!=null)
			{
				myType.methodType = "ClickWall";
				myType.paramsAry.Thickness =curMyWall.thickness*10;
				RoomPointDto spoint = null;
				RoomPointDto epoint = null;
				ShareMethods.GetWallBeginAndEndPoint(curMyWall,out spoint,out epoint);
				if(spoint!=null && epoint!=null)
				{
					Vector2 v2 = new Vector2((float)spoint.x,(float)spoint.y);
					Vector2 e2 = new Vector2((float)epoint.x,(float)epoint.y);
				
					float dis = Vector2.Distance(v2,e2);
					myType.paramsAry.length = (int)(dis*10f);
				}
				int wallEuler = Mathf.Abs((int)ShareMethods.GetWallAngle(null,DrawRoomScript.drawRoomScript.ontapGObj.name));
				if (wallEuler < 45 || (wallEuler < 225 && wallEuler > 135 ) || wallEuler > 315) //是垂直
				{
					myType.paramsAry.changeType = "0";
				}
				else
				{
					myType.paramsAry.changeType = "1";
				}
				DrawRoomScript.drawRoomScript._SendJsonToIOS(myType);
			}
		}
	}

	/// <summary>
	/// 单击2D家具
	/// </summary>
	void toCOnTapFurniture(TapGesture gesture, GameObject currcilckObj)
	{
		// Sends details of the tapped element to the native side. In 3D it reads FurnitureInfo3D
		// from currcilckObj and branches on its type: products by proSort, doors and windows as
		// ClickWindow, holes as ClickHoule. In 2D it reads UICamera.lastHit by tag and reports
		// furniture, window, door and hole taps; any other tag falls through to
		// AccurateDrawShareMathods.OnDoubleTap2D.
		if (ShareMethods.is3D) {

			ShareMethods.shareMethods.AddLogStrMessage ("toCOnTapFurniture");

			//悬浮球状态
			if (!CHouse3D.cHouse3D.cloudRenderStatus&&!DrawCeilingPartition.current.isDrawCeilingState) {
				CSencesController.Instance.fnTwoClickCloseIOSUI ("3");
			}

			FurnitureInfo3D fur = currcilckObj.GetComponent<FurnitureInfo3D> ();
			if (fur == null) {
				return;
			} else {
				if (fur.myType == Furniture3DType.Product) {
					RoomProductDto curMyProduct = ShareMethods.GetProductDataByGUID (fur.myProGUID);
					if (curMyProduct == null) {
						return;
					}

					// dtoParms is filled lazily from the product catalogue on the first tap and
					// reused afterwards.
					if (fur.dtoParms == null) {
						fur.dtoParms = CSencesController.Instance.fnGetProducts (curMyProduct.productID);
					}

					CHouse3D.cHouse3D.currentChooseProduct = fur.furniture;

					ShareMethods.cornerObj = null;
					// Only the object returned by Clone gets marginFloor multiplied by ten, and
					// that object is what the switch serializes or passes on. A stored margin of
					// 12 is sent as 120.
					RoomProductDto curMyProductClone = curMyProduct.Clone ();
					curMyProductClone.marginFloor = curMyProductClone.marginFloor * 10;
					// Wall-mounted items are sent as serialized DTOs. Ceilings, corner lines and
					// ceiling lights go to the CHouse3D two-click methods, and the default case
					// covers ordinary furniture.
					switch (fur.dtoParms.proSort) {
					case ProduceSortList.defaultWallDengID://墙灯
					case ProduceSortList.default3DWallParentID://背景壁
					case ProduceSortList.defaultGuaHuaID://图片
					case ProduceSortList.defaultChuangLianID://窗帘
					case ProduceSortList.defaultShiGaoXian://墙饰
						// The wall-mounted sorts share one path: the scaled clone is serialized
						// with JsonMapper and handed to fnUserChickEventWallDecor3D.
						string myCurProductClone = JsonMapper.ToJson (curMyProductClone);
						CSencesController.Instance.fnUserChickEventWallDecor3D (myCurProductClone);
						break;
					case ProduceSortList.defaultDiaoDing://吊顶
						CHouse3D.cHouse3D.TwoClickDiaoDing (curMyProductClone);
						break;
					case ProduceSortList.defaultJiaYing://顶角线
						CHouse3D.cHouse3D.TwoClickJiaYing (curMyProductClone);
						break;
					case ProduceSortList.defaultDiaoDengID:
					case ProduceSortList.defaultXiDingDengID:
						CHouse3D.cHouse3D.TwoClickXiDingDeng (curMyProductClone);
						break;
                    // realSize is split on '_' with width at index 0, length at 1 and height at 2,
                    // so "90_20_210" gives width 90, length 20 and height 210. The string needs at
                    // least three parts.
                    case ProduceSortList.defaultZaoXinQiang:
                        ChangeType TwoClick = new ChangeType();
                        TwoClick.methodType = string.Empty;
                        TwoClick.paramsAry.productID = curMyProductClone.productID;
                        string[] als = curMyProductClone.realSize.Split('_');
                        TwoClick.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(als[1]);
                        TwoClick.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(als[0]);
                        TwoClick.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(als[2]);
                        string TwoClickCloneZaoXin = JsonMapper.ToJson(TwoClick);
                        CSencesController.Instance.fnUserChickEventSculpture3D(TwoClickCloneZaoXin);
                        break;
					default:
						// The level-1 group decides the payload. A grouped product is always sent
						// as a DoubleClickProduct, an ungrouped stretchable one (IsMaterial) as
						// its plain DTO, and any other as a DoubleClickProduct with canDelete set.
						HouseGroupProduct hsgp = null;
						HouseGroupProduct hsgp1 = null;//一级群组
						ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (curMyProductClone.gUID, out hsgp, out hsgp1);

                        DoubleClickProduct fassf = new DoubleClickProduct();
						fassf.RoomProduct = curMyProductClone;
                        fassf.isGroup = 0;
                        double AroundRadian = 0f;
						//群组
						if (hsgp1 != null)				
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction ZuHe!!!");	

							// isFavoriteGroup is the string "1" only when the group has a
							// non-empty FavoriteGroupGUID, and "0" otherwise.
							fassf.FlipStatus = hsgp1.FlipStatus;
							fassf.isGroup = 1;
							if (hsgp1.FavoriteGroupGUID != null && hsgp1.FavoriteGroupGUID != string.Empty) {
								fassf.FavoriteGroupGUID = hsgp1.FavoriteGroupGUID;
                                fassf.isFavoriteGroup = "1";
							} else {
                                fassf.isFavoriteGroup = "0";
							}

                            // Type is 1 when isproAroundProdut accepts the product, 2 with
                            // AroundRadian filled when isAroundProductByData does, and 0
                            // otherwise. If both would accept, the first test wins.
                            if (ShareMethods.shareMethods.isproAroundProdut(curMyProductClone)) {
                                fassf.Type = 1;
                            }
                           else if (ShareMethods.shareMethods.isAroundProductByData(curMyProductClone, out AroundRadian))
                            {
                                fassf.AroundRadian = AroundRadian;
                                fassf.Type = 2;
                            }
                            else {
                                fassf.Type = 0;
                            }

                            string json = JsonMapper.ToJson(fassf);
                            CSencesController.Instance.fnUserChickEvent3D(json);
						} 
						else if (fur.dtoParms.IsMaterial)//拉伸物体
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction SuCai!!!");
							curMyProductClone.canDelete = ShareMethods.shareMethods.getTapProCanDelete(fur.dtoParms.proSort);
							string json = JsonMapper.ToJson(curMyProductClone);
							CSencesController.Instance.fnUserChickEventSucai3D(json);
						} 
						else//不是拉伸物体
						{
							ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                // Type is not assigned on this path; only canDelete is added
                                // before sending.
                                fassf.canDelete = ShareMethods.shareMethods.getTapProCanDelete(fur.dtoParms.proSort);
                            {
                                string json = JsonMapper.ToJson(fassf);
                                CSencesController.Instance.fnUserChickEvent3D(json);
                            }
                            

						}
						break;
					}
					curMyProductClone = null;
				}
				else if (fur.myType == Furniture3DType.Door)
				{
					ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction begin Furniture 双击门");
					
					// Door, window and hole messages share one layout: sizes from realSize as in
					// the sculpture case, margin at ten times marginFloor, product ID and flip
					// state. CanChange is false only when basicsProviderType is 2. Holes carry no
					// LightValue, use methodType ClickHoule and go through a separate controller
					// call.
					RoomWallDoorDto curMyDoor = ShareMethods.searchDoorFromData(fur.myProGUID);
					if (curMyDoor != null)
					{
						CHouse3D.cHouse3D.currentChooseProduct = fur.furniture;
						ChangeType myType = new ChangeType();
						myType.methodType = "ClickWindow";
						string[] array = curMyDoor.realSize.Split('_');
						myType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[1]);
						myType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[0]);
						myType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[2]);
						myType.paramsAry.margin =curMyDoor.marginFloor*10;
						myType.paramsAry.productID = curMyDoor.doorProductID;
						myType.paramsAry.MirrorValue = curMyDoor.FlipStatus;
						myType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						if(ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							myType.paramsAry.CanChange = false;
						}
						else
						{
							myType.paramsAry.CanChange = true;
						}
						// canDelete comes from the fixed door sort ID, not from the element's own
						// proSort. Windows and holes do the same with their own sort IDs.
						myType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
						String myCurType = JsonMapper.ToJson(myType);
						CSencesController.Instance.fnUserChickWindowEvent3D(myCurType);
					}
				}
				else if (fur.myType == Furniture3DType.Win)
				{
					ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction begin Furniture Window 双击窗户");
					
					RoomWallWindowDto curMyDoor = ShareMethods.searchWindowFromData(fur.myProGUID);
					if (curMyDoor != null)
					{
						CHouse3D.cHouse3D.currentChooseProduct = fur.furniture;
						ChangeType myType = new ChangeType();
						myType.methodType = "ClickWindow";
						string[] array = curMyDoor.realSize.Split('_');
						myType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[1]);
						myType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[0]);
						myType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[2]);
						myType.paramsAry.margin =curMyDoor.marginFloor*10;
						myType.paramsAry.productID = curMyDoor.doorProductID;
						myType.paramsAry.MirrorValue = curMyDoor.FlipStatus;
						myType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						if(ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							myType.paramsAry.CanChange = false;
						}
						else
						{
							myType.paramsAry.CanChange = true;
						}
						myType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
						String myCurType = JsonMapper.ToJson(myType);
						CSencesController.Instance.fnUserChickWindowEvent3D(myCurType);
					}
				}
				else if (fur.myType == Furniture3DType.Hole)
				{
					ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction begin Furniture other");
					
					RoomWallHoleDto curMyDoor = ShareMethods.searchHoleFromData(fur.myProGUID);
					if (curMyDoor != null)
					{
						CHouse3D.cHouse3D.currentChooseProduct = fur.furniture;
						ChangeType myType = new ChangeType();
						myType.methodType = "ClickHoule";
						string[] array = curMyDoor.realSize.Split('_');
						myType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[1]);
						myType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[0]);
						myType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array[2]);
						myType.paramsAry.margin =curMyDoor.marginFloor*10;
						myType.paramsAry.productID = curMyDoor.doorProductID;
						myType.paramsAry.MirrorValue = curMyDoor.FlipStatus;
						if(ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							myType.paramsAry.CanChange = false;
						}
						else
						{
							myType.paramsAry.CanChange = true;
						}
						myType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
						String myCurType = JsonMapper.ToJson(myType);
						CSencesController.Instance.fnUserChickEventHole3D(myCurType);
					}
				}

				ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction end");
			}
		} else {
			// copycurrentObjNumber is reset to 1 on every 2D tap with a hit, whatever the tag.
			// isDoreturn stays true for tags not listed below, such as Wall or Floor, which hands
			// the tap to OnDoubleTap2D.
			if (UICamera.lastHit.collider != null) {
				bool isDoreturn = true;
				ShareMethods.copycurrentObjNumber = 1;
				ChangeType TwoClick = new ChangeType ();
				switch (UICamera.lastHit.collider.tag) {
					case "Furniture":
						{
							lastDraw2DProductObjGreen ();
							DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
							isDoreturn = false;
							ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Furniture");
							//悬浮球状态
							CSencesController.Instance.fnTwoClickCloseIOSUI ("2");
							ShareMethods.shareMethods.AddLogStrMessage ("OnTap UICamera.lastHit.collider tag Furniture");
							// Two drag starts run back to back, first as a one-tap and then as a
							// long-press. Only then is the object made the current draw-line
							// object at lastTapPos and tinted white with its group.
							DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DOneTap);

							DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
							DrawLineTo2D.current.setCurDrawLine2DObj (UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
							DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
							DrawLineTo2D.current.setGroupObjsColor (DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
							// The product reported is the topmost product overlapping the tap
							// position, which may differ from the collider that was hit. If none
							// overlaps, the method returns with the highlight state already
							// changed.
							CHouse3D.cHouse3D.currentChooseProduct = ShareMethods.OverlapProductSuperstratum (new Vector2 (gesture.Position.x,gesture.Position.y));

                            lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
										
							if (CHouse3D.cHouse3D.currentChooseProduct == null) {
								return;
							}
							FurnitureInfo3D furData = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ();
							RoomProductDto curMyProduct = furData.GetMyProductDto ();
							RoomProductDto curMyProductClone = curMyProduct.Clone ();
							curMyProductClone.marginFloor = curMyProductClone.marginFloor * 10;
							
							HouseGroupProduct hgp = null;
							HouseGroupProduct hgpLevel1 = null;//一级群组
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (curMyProduct.gUID, out hgp,out hgpLevel1);
							DoubleClickProduct curDouble = new DoubleClickProduct ();
							curDouble.RoomProduct = curMyProductClone;
							//zuhe
							if (hgpLevel1 != null) {
								curDouble.isGroup = 1;
								if (hgpLevel1.FavoriteGroupGUID != null && hgpLevel1.FavoriteGroupGUID != string.Empty) {
									curDouble.FavoriteGroupGUID = hgpLevel1.FavoriteGroupGUID;
									curDouble.isFavoriteGroup = "1";
								} else {
									curDouble.isFavoriteGroup = "0";
								}

                                double aroundradian =0f;
                                if (ShareMethods.shareMethods.isproAroundProdut(curMyProduct))
                                {
                                    curDouble.Type = 1;
                                }
                                else if (ShareMethods.shareMethods.isAroundProductByData(curMyProduct, out aroundradian))
                                {
                                    curDouble.AroundRadian = aroundradian;
                                    curDouble.Type = 2;
                                }
                                else {
                                    curDouble.Type = 0;
                                }

                                if (curDouble != null)
                                {
                                    string jsonCilck = JsonMapper.ToJson(curDouble);
                                    CSencesController.Instance.fnUserChickEvent2D(jsonCilck);
                                }
							} else {
                                if (ShareMethods.shareMethods.isproAroundProdut(curMyProduct))
                                {
                                    curDouble.Type = 1;
                                }
                                else {
                                    curDouble.Type = 0;
                                }
                                // An ungrouped product that CheckRoomProductIsPinHua accepts is
                                // sent as its stored DTO, with unscaled marginFloor, to the PinHua
                                // event. Otherwise the DoubleClickProduct holding the scaled clone
                                // is sent.
                                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(curMyProduct))
                                {
                                    if (curMyProduct != null)
                                    {
                                        string jsonproductClick = JsonMapper.ToJson(curMyProduct);
                                        CSencesController.Instance.fnUserClickPinHuaEvent2D(jsonproductClick);
                                    }
                                }
                                else
                                {
                                    if (curDouble != null)
                                    {
                                        string jsonCilck = JsonMapper.ToJson(curDouble);
                                        CSencesController.Instance.fnUserChickEvent2D(jsonCilck);
                                    }
                                }
							}
							curMyProductClone = null;
						}
						break;
					// Window, door and hole taps in 2D all send methodType ClickWindow through
					// _SendJsonToIOS without canDelete. The 3D path uses ClickHoule for holes.
					case "Window":
						{
							lastDraw2DProductObjGreen ();
							isDoreturn = false;
							ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Window");	
							DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
							lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
							CHouse3D.cHouse3D.currentChooseProduct = UICamera.lastHit.collider.gameObject;
							if (CHouse3D.cHouse3D.currentChooseProduct != null) {
								FurnitureInfo3D furData = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ();
								if (furData != null && furData.GetMyWinDto () != null) {
									RoomWallWindowDto myDoor = furData.GetMyWinDto ();
									if (myDoor != null) {
										TwoClick.methodType = "ClickWindow";
										string[] array = myDoor.realSize.Split ('_');	
										TwoClick.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [1]);
										TwoClick.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [0]);
										TwoClick.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [2]);
										TwoClick.paramsAry.margin = myDoor.marginFloor * 10;
										TwoClick.paramsAry.productID = myDoor.doorProductID;
										TwoClick.paramsAry.MirrorValue = myDoor.FlipStatus;
										TwoClick.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
										if (ShareMethods.currentProgramData.basicsProviderType == 2) {
											TwoClick.paramsAry.CanChange = false;
										} else {
											TwoClick.paramsAry.CanChange = true;
										}

										DrawRoomScript.drawRoomScript._SendJsonToIOS (TwoClick);

									}
								}
							}
						}
						break;
					case "Door":
						{
							lastDraw2DProductObjGreen ();
							isDoreturn = false;
							ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Door");	
							DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
							lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
							CHouse3D.cHouse3D.currentChooseProduct = UICamera.lastHit.collider.gameObject;
							if (CHouse3D.cHouse3D.currentChooseProduct != null) {
								FurnitureInfo3D furData = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ();
								if (furData != null && furData.GetMyDoorDto () != null) {
									RoomWallDoorDto myDoor = furData.GetMyDoorDto ();
									if (myDoor != null) {
										TwoClick.methodType = "ClickWindow";
										string[] array = myDoor.realSize.Split ('_');	
										TwoClick.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [1]);
										TwoClick.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [0]);
										TwoClick.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [2]);
										TwoClick.paramsAry.margin = myDoor.marginFloor * 10;
										TwoClick.paramsAry.productID = myDoor.doorProductID;
										TwoClick.paramsAry.MirrorValue = myDoor.FlipStatus;
										TwoClick.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
										if (ShareMethods.currentProgramData.basicsProviderType == 2) {
											TwoClick.paramsAry.CanChange = false;
										} else {
											TwoClick.paramsAry.CanChange = true;
										}
										DrawRoomScript.drawRoomScript._SendJsonToIOS (TwoClick);
									}
								}
							}
						}
						break;
					case "Hole":
						{
							lastDraw2DProductObjGreen ();
							isDoreturn = false;
							ShareMethods.shareMethods.AddLogStrMessage ("OnLongPress Hole");	
							DrawLineTo2D.current.OnDragMoveBegin (1, gesture.Position, My2DFingerGestureType.My2DLongPress);
							lastDraw2DProductObj = UICamera.lastHit.collider.gameObject;
							CHouse3D.cHouse3D.currentChooseProduct = UICamera.lastHit.collider.gameObject;
							if (CHouse3D.cHouse3D.currentChooseProduct != null) {
								FurnitureInfo3D furData = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ();
								if (furData != null && furData.GetMyHoleDto () != null) {
									RoomWallHoleDto myDoor = furData.GetMyHoleDto ();
									
									if (myDoor != null) {
										TwoClick.methodType = "ClickWindow";
										string[] array = myDoor.realSize.Split ('_');	
										TwoClick.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [1]);
										TwoClick.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [0]);
										TwoClick.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [2]);
										TwoClick.paramsAry.margin = myDoor.marginFloor * 10;
										TwoClick.paramsAry.productID = myDoor.doorProductID;
										TwoClick.paramsAry.MirrorValue = myDoor.FlipStatus;
										TwoClick.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
										if (ShareMethods.currentProgramData.basicsProviderType == 2) {
											TwoClick.paramsAry.CanChange = false;
										} else {
											TwoClick.paramsAry.CanChange = true;
										}
										DrawRoomScript.drawRoomScript._SendJsonToIOS (TwoClick);
									}
								}
							}
						}
						break;
				}

				if (isDoreturn) {
					AccurateDrawShareMathods.current.OnDoubleTap2D ();
				}

			}
		}
	}

	/// <summary>
	/// 单击3D地板
	/// </summary>
	void toCOnTap3DFloor(GameObject hit)
	{
		// Reports a tapped 3D floor as a RoomProductDto built on the spot: id "0", the room GUID
		// as both gUID and RoomDtoGuid, and the room's floorTextureID as productID. The room GUID
		// is the object name up to its first '_', so "abc_myFloor" gives "abc".
		Products pp = null;
		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction begin Floor");
		CHouse3D.cHouse3D.currentChooseProduct =hit.transform.gameObject;
		string roomGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0];
		FurnitureInfo3D itemInfo =  hit.transform.gameObject.GetComponent<FurnitureInfo3D> ();

		RoomDto room = ShareMethods.GetRoomDtoDataByGUID (roomGUID);
		if (room != null) {
			RoomProductDto curMyProductClone = new RoomProductDto ();
			curMyProductClone.id = "0";
			curMyProductClone.gUID = roomGUID;
			curMyProductClone.RoomDtoGuid = roomGUID;
			curMyProductClone.productID = room.floorTextureID;
			pp = CSencesController.Instance.fnGetProducts(curMyProductClone.productID);
			curMyProductClone.categoryID = pp.CategoryID;
			DoubleClickProduct curDouble = new DoubleClickProduct ();
			curDouble.RoomProduct = curMyProductClone.Clone ();
			curDouble.isGroup = 0;
			curDouble.TexSize = room.FloorTex.TexSize;
			Products proData=CSencesController.Instance.fnGetProducts(curMyProductClone.productID);
			// isfloor is 0 when the texture product's proSort is defaultDiBanID and 1 for every
			// other sort.
			if(proData.proSort==ProduceSortList.defaultDiBanID){
				curDouble.isfloor=0;
			}else{
				curDouble.isfloor=1;
			}

			string json = JsonMapper.ToJson (curDouble);
			Debug.Log ("cRoom.FloorTex.TexSize =" + room.FloorTex.TexSize);
			CSencesController.Instance.fnFloorWithMessage3D (json);
		}
	}
	
	/// <summary>
	/// 单击3D墙
	/// </summary>
	void toCOnTap3DWall(GameObject hit)
	{
		// The wall DTO comes from the parent object's name. A face whose name contains "_A" reads
		// WallMeshATex, and any other face reads WallMeshBTex. The message joins texture size,
		// "_1_", product ID and issoft; for example, size "300_600", product "42" and a sort other
		// than defaultQiangZhiID give "300_600_1_42_1".
		ShareMethods.shareMethods.AddLogStrMessage ("chouse 3d myTapTwoAction begin Wall");	
		CHouse3D.cHouse3D.currentChooseProduct =hit.transform.gameObject;
		if (hit.transform.parent != null) {
			RoomWallDto curWall = ShareMethods.GetWallDataByGUID (hit.transform.parent.name);
			if (curWall != null) {
				string myTextureSize = string.Empty;
				string myProductID = string.Empty;
				if (hit.transform.name.Contains ("_A")) {
					myTextureSize = curWall.WallMeshATex.TexSize;
					myProductID = curWall.WallMeshATex.ProductID;
				} else {
					myTextureSize = curWall.WallMeshBTex.TexSize;
					myProductID = curWall.WallMeshBTex.ProductID;
				}
				int issoft = 0;
				Products pro = CSencesController.Instance.fnGetProducts(myProductID);
				if (pro.proSort == ProduceSortList.defaultQiangZhiID) {
					issoft = 0; 
				} else {
					issoft = 1;
				}
				CSencesController.Instance.fnCiZhuanViewMessage (myTextureSize + "_1_" + myProductID + "_" + issoft);
			}
		}
	}

	/// <summary>
	/// 单击3D吊顶
	/// </summary>
	void toCOnTap3DCeil(GameObject hit)
	{
		// Opens the ceiling editor only when the room has a ceiling texture whose ProductID parses
		// to a non-zero int; an empty or missing ID just logs. A present ProductID must be
		// numeric, since int.Parse throws on other text.
		CHouse3D.cHouse3D.currentChooseProduct = hit.transform.gameObject;
		ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Celling");
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID (hit.transform.gameObject.name.Split('_')[0]);
		if (room.CeilingTex != null && room.CeilingTex.ProductID != null && room.CeilingTex.ProductID.Length > 0 && int.Parse (room.CeilingTex.ProductID) != 0) {
			CSencesController.Instance.fnDoubleCeiling (room.CeilingTex.ProductID);
		} else {
			Debug.Log ("_room.CeilingTex.ProductID == null");
		}
	}
	
	
	/// <summary>
	/// Download callback passed by replaceProduct. It parents the new model under furniturePanel,
	/// makes it current and scales its first child by realSize over originalSize per axis, mapping
	/// the third size part to Y and the second to Z. For example, real "200_80_90" over original
	/// "100_80_45" gives scale (2, 1, 2). It then reapplies the flip, reloads the plan texture and
	/// makeup textures, and restores the selection for the active view.
	/// </summary>
	void ReplaceProductCallBackTo(ProductModels proDtoModel, GameObject obj, FurnitureData furD, FurnitureInfo3D furData, ProductModels modelData) {
		
		CHouse3D.cHouse3D.currentChooseProduct = obj;
		obj.transform.parent = GlobalObject.furniturePanel.transform;
		RoomProductDto curMyProduct = furData.GetMyProductDto();
		float myX = float.Parse(curMyProduct.realSize.Split('_')[0]) / float.Parse(curMyProduct.originalSize.Split('_')[0]);
		float myY = float.Parse(curMyProduct.realSize.Split('_')[2]) / float.Parse(curMyProduct.originalSize.Split('_')[2]);
		float myZ = float.Parse(curMyProduct.realSize.Split('_')[1]) / float.Parse(curMyProduct.originalSize.Split('_')[1]);
		CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).localScale = new Vector3(myX, myY, myZ);
		ChangeProduct.Instance.FurnitureMirrorImage(curMyProduct.FlipStatus, CHouse3D.cHouse3D.currentChooseProduct, true);
		if (ShareMethods.is3D)
		{
			
			GameObject obj2D = ShareMethods.GetProductGObj(curMyProduct.gUID);
			DownloadManage.downloadManage.downloadTestureAsset2(modelData.PlanformUrl, 0, null, 0,  CHouse3D.cHouse3D.DownLoadMainTextureCallBack, obj2D, furData.dtoParms);
			
			// In 3D the model is raised to marginFloor divided by exceptNum, and its first child
			// is turned to 180 minus angle about Y. An angle of 90 gives 90 degrees and an angle
			// of 0 gives 180.
			CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition = new Vector3(CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.x, (float)curMyProduct.marginFloor / ShareMethods.exceptNum, CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.z);
			CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).transform.localRotation = Quaternion.Euler(new Vector3(0, -(float)curMyProduct.angle + 180, 0));
			
		}
		else
		{
			// In 2D the plan object is looked up by ontapGObj's name, which serves as the product
			// GUID in the plan.
			GameObject obj2D = ShareMethods.GetProductGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
			DownloadManage.downloadManage.downloadTestureAsset2(modelData.PlanformUrl, 0, null, 0,  CHouse3D.cHouse3D.DownLoadMainTextureCallBack, obj2D, furData.dtoParms);
		}
		ProductModelTextures pmt = CSencesController.Instance.fnGetProductModelTextures(curMyProduct.MakeupID);
		if (CHouse3D.cHouse3D.currentChooseProduct != null) {
			StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(CHouse3D.cHouse3D.currentChooseProduct, pmt, furData.dtoParms));
		}
		if (ShareMethods.is3D)
		{
			DrawWallSizeInfo.current.currentObj = CHouse3D.cHouse3D.currentChooseProduct;
		}
		else
		{
			// Back in 2D, the tapped object is made the draw-line object again and its size lines
			// are refreshed from its local position rather than from a touch.
			DrawLineTo2D.current.currentDrawLine2DProductObj = DrawRoomScript.drawRoomScript.ontapGObj;
			DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
			Vector2 touchPos = new Vector2 (DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.y);
			DrawLineTo2D.current.refreshWallSize (touchPos);
		}
	}
	/// <summary>
	/// 吊顶换材质需要重新加载
	/// </summary>
	public void replaceProductDing(string IDstr)
	{
		
		// Applies a new ceiling material to the room named by the selected object's GUID prefix. A
		// room without CeilingTex gets one with colour "1_1_1", size "1_1", zero offset and zero
		// angle. A product whose proSort is defaultKouBan then forces size "300_300". IDstr must
		// resolve to a product, because its fields are copied into the room.
		Products myCurP = null;
		if (IDstr != null)
		{
			myCurP = CSencesController.Instance.fnGetProducts (IDstr);
		}
		if (CHouse3D.cHouse3D.currentChooseProduct != null)
		{
			string myRoomGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0];
			RoomDto myRoom = ShareMethods.GetRoomDtoDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]);
			if (myRoom != null)
			{
				if (myRoom.CeilingTex == null)
				{
					myRoom.CeilingTex = new MyTextureDto ();
					myRoom.CeilingTex.GUID = System.Guid.NewGuid ().ToString ();
					myRoom.CeilingTex.TexColor = "1_1_1";
					myRoom.CeilingTex.ParentGUID = myRoom.gUID;
					myRoom.CeilingTex.TexSize = "1_1";
					myRoom.CeilingTex.TexOffset = "0_0";
					myRoom.CeilingTex.TexAngle = 0;
				}
				if (myCurP.proSort == ProduceSortList.defaultKouBan) {
					myRoom.CeilingTex.TexSize = "300_300";
				}
					myRoom.CeilingTex.ProductID = myCurP.ID;
					myRoom.CeilingTex.ProductTexURL = myCurP.FloorTexturedownloadURL;
					myRoom.ceilingTextureID = myCurP.ID;
					myRoom.ceilingTextureDownloadURL = myCurP.FloorTexturedownloadURL;
				// Both the CeilingTex fields and the room-level ceiling fields get the same ID and
				// URL before the loading-box coroutine rebuilds the ceiling.
				StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox (myRoom, myCurP));

			}
		}
	}



	/// <summary>
	/// 墙面换材质需要重新加载
	/// </summary>
	public void replaceProductWall(string IDstr)
	{
 

		Products myCurP = null;
		RoomWallDto curWall = null;
		if (IDstr != null)
		{
			myCurP = CSencesController.Instance.fnGetProducts (IDstr);
		}
		if (CHouse3D.cHouse3D.currentChooseProduct != null)
		{
			// The wall is first looked up by the parent's name. It is then replaced by the first
			// live wall in WallList whose GUID occurs inside the selected object's name; deleted
			// or null entries are skipped, and if none matches, the parent lookup stands. The
			// trailing 2 is passed through unchanged to CreateWallLoadingBox.
			curWall = ShareMethods.GetWallDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.transform.parent.name);
			for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++) {
				if (ShareMethods.currentProgramData.WallList [i] == null || ShareMethods.currentProgramData.WallList[i].DeleteStatus == 1) {
					continue;
				}
				if (CHouse3D.cHouse3D.currentChooseProduct.name.Contains (ShareMethods.currentProgramData.WallList [i].gUID)) {
					curWall = ShareMethods.currentProgramData.WallList [i];
					break;
				}
			}
			StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox (CHouse3D.cHouse3D.currentChooseProduct, myCurP, curWall, 2));
		}

	}

	/// <summary>
	/// 地板换材质需要重新加载
	/// </summary>
	public void replaceProductFloor(string IDstr)
	{

		// Writes the new product's ID and floor texture URL into the room found by the selected
		// object's GUID prefix, including FloorTex.ProductID, then rebuilds the floor through
		// CreateFloorLoadingBox. Nothing happens when nothing is selected or the room is unknown.
		Products myCurP = null;
		if (IDstr != null)
		{
			myCurP = CSencesController.Instance.fnGetProducts (IDstr);
		}
		if (CHouse3D.cHouse3D.currentChooseProduct != null)
		{
			string myRoomGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0];
			RoomDto myRoom = ShareMethods.GetRoomDtoDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]);
			if (myRoom != null)
			{
				myRoom.floorTextureID = myCurP.ID;
				myRoom.floorTextureDownloadURL = myCurP.FloorTexturedownloadURL;
				myRoom.FloorTex.ProductID = myCurP.ID;
				StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox (myRoom, myCurP));
			}
		}
	}

	/// <summary>
	/// 家具换材质需要重新加载
	/// </summary>
	/// <param name="IDstr">Identifier ID.</param>
	public void replaceProduct(string IDstr)
	{
		// Swaps the model of the selected door, window, hole or piece of furniture in two steps.
		// The first step finds the element's DTO from the 3D selection or the 2D tap, returns when
		// the new product ID equals the current one, and destroys the old 3D object. The second
		// step updates the DTO and starts the matching loader for the active view. The window
		// checks cover three sorts.
		Products myCurP = null;
		//将传出的字符模型进行转换
		if (IDstr != null)
		{
			myCurP = CSencesController.Instance.fnGetProducts (IDstr);
		}

		//初始化门或窗对象
		FurnitureInfo3D _3DfurData = null;
		FurnitureInfo3D _2DfurData = null;
		RoomProductDto curMyProduct = null;
		RoomWallDoorDto curMyDoor = null;
		RoomWallWindowDto curMyWin = null;
		RoomWallHoleDto curMyHole = null;
		if (ShareMethods.is3D) {
            
			GameObject myXNT = null;
			if (CHouse3D.cHouse3D.currentChooseProduct){
				// getXNT resolves the selection to the object carrying FurnitureInfo3D. With no
				// selection or no product, the 3D branch is skipped and _2DfurData stays null.
				myXNT=CHouse3D_Drag.getXNT(CHouse3D.cHouse3D.currentChooseProduct);
			}
			if (myXNT != null && myCurP != null) {
				_3DfurData = myXNT.GetComponent<FurnitureInfo3D> ();
				if (_3DfurData.myProSort == ProduceSortList.defaultMenID ) {
					
					// In 3D, the element GUID is the selected name up to its first '_' and the
					// wall comes from the parent's name. In 2D, the tapped object's name is the
					// GUID itself.
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.transform.parent.name);
					foreach (RoomWallDoorDto door in curWall.WallDoorList) {
						if (door.gUID == CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]) {
							curMyDoor = door;
							break;
						}
					}

					//如果两个的门id一样则不进行替换门
					if (curMyDoor.doorProductID == myCurP.ID) {
						return;
					}
					// The 3D object is destroyed before any reload starts. The 2D object's
					// FurnitureInfo3D is then looked up so the second step can branch on its sort.
					Destroy (CHouse3D.cHouse3D.currentChooseProduct);
					GameObject _2Dgo = ShareMethods.GetWinAndDoor2DGObj (curMyDoor.gUID);
					_2DfurData = _2Dgo.GetComponent<FurnitureInfo3D> ();

				} else if (_3DfurData.myProSort == ProduceSortList.defaultChuangID || _3DfurData.myProSort == ProduceSortList.defaultLuoDiChuangID || _3DfurData.myProSort == ProduceSortList.defultYangTai) {
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.transform.parent.name);
					foreach (RoomWallWindowDto win in curWall.WallWindowList) {
						if (win.gUID == CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]) {
							curMyWin = win;
							break;
						}
					}
					if (curMyWin.doorProductID == myCurP.ID) {
						return;
					}
					Destroy (CHouse3D.cHouse3D.currentChooseProduct);
					GameObject _2Dgo = ShareMethods.GetWinAndDoor2DGObj (curMyWin.gUID);
					_2DfurData = _2Dgo.GetComponent<FurnitureInfo3D> ();
				} else if (_3DfurData.myProSort == ProduceSortList.defaultWallHole) {
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.transform.parent.name);
					foreach (RoomWallHoleDto hole in curWall.WallHoleList) {
						if (hole.gUID == CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]) {
							curMyHole = hole;
							break;
						}
					}
					if (curMyHole.doorProductID == myCurP.ID) {
						return;
					}
					Destroy (CHouse3D.cHouse3D.currentChooseProduct);
					GameObject _2Dgo = ShareMethods.GetWinAndDoor2DGObj (curMyHole.gUID);
					_2DfurData = _2Dgo.GetComponent<FurnitureInfo3D> ();
				} else {
					curMyProduct = ShareMethods.GetProductDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0]);
					//如果两个商品产品model ID一样则不进行替换商品
					if (curMyProduct.productID == myCurP.ID) {
						return;
					}

					Destroy (CHouse3D.cHouse3D.currentChooseProduct);
					// _2DfurData starts as the 3D object's info and is replaced by the 2D object's
					// info when the 2D product object exists.
					_2DfurData = myXNT.GetComponent<FurnitureInfo3D> ();
					GameObject _2Dgo = ShareMethods.GetProductGObj (curMyProduct.gUID);
					if (_2Dgo != null) {
						
						_2DfurData = _2Dgo.GetComponent<FurnitureInfo3D> ();
						RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID (_2DfurData.myProGUID);
						Debug.Log ("roomdot = " + roomProduct.angle);
					}
				}
			}
		} else {
            
			GameObject _2Dgo = null;
			if (DrawRoomScript.drawRoomScript.ontapGObj){
				_2Dgo=DrawRoomScript.drawRoomScript.ontapGObj;
			}
			if (_2Dgo != null && myCurP != null) {
				_2DfurData = _2Dgo.GetComponent<FurnitureInfo3D> ();
				if (_2DfurData.myProSort == ProduceSortList.defaultMenID ) {
					
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (DrawRoomScript.drawRoomScript.ontapGObj.transform.parent.name);
					foreach (RoomWallDoorDto door in curWall.WallDoorList) {
						if (door.gUID == DrawRoomScript.drawRoomScript.ontapGObj.name) {
							curMyDoor = door;
							break;
						}
					}

					//如果两个的门id一样则不进行替换门
					if (curMyDoor.doorProductID == myCurP.ID) {
						return;
					}
					// In 2D, the 3D object with the same GUID is destroyed if present. The plan
					// object is handled later through deleteGobj and the loaders.
					GameObject _3Dgo = ShareMethods.GetProduct3DGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
					if (_3Dgo != null)
					{
						Destroy (_3Dgo);
					}

				} else if (_2DfurData.myProSort == ProduceSortList.defaultChuangID || _2DfurData.myProSort == ProduceSortList.defaultLuoDiChuangID || _2DfurData.myProSort == ProduceSortList.defultYangTai) {
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (DrawRoomScript.drawRoomScript.ontapGObj.transform.parent.name);
					foreach (RoomWallWindowDto win in curWall.WallWindowList) {
						if (win.gUID == DrawRoomScript.drawRoomScript.ontapGObj.name) {
							curMyWin = win;
							break;
						}
					}
					if (curMyWin.doorProductID == myCurP.ID) {
						return;
					}
					GameObject _3Dgo = ShareMethods.GetProduct3DGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
					if (_3Dgo != null)
					{
						Destroy (_3Dgo);
					}

				} else if (_2DfurData.myProSort == ProduceSortList.defaultWallHole) {
					RoomWallDto curWall = ShareMethods.GetWallDataByGUID (DrawRoomScript.drawRoomScript.ontapGObj.transform.parent.name);
					foreach (RoomWallHoleDto hole in curWall.WallHoleList) {
						if (hole.gUID == DrawRoomScript.drawRoomScript.ontapGObj.name) {
							curMyHole = hole;
							break;
						}
					}
					if (curMyHole.doorProductID == myCurP.ID) {
						return;
					}
					GameObject _3Dgo = ShareMethods.GetProduct3DGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
					if (_3Dgo != null)
					{
						Destroy (_3Dgo);
					}
				} else {
					curMyProduct = ShareMethods.GetProductDataByGUID (DrawRoomScript.drawRoomScript.ontapGObj.name);
					//如果两个商品产品model ID一样则不进行替换商品
					if (curMyProduct.productID == myCurP.ID) {
						return;
					}
					GameObject _3Dgo = ShareMethods.GetProduct3DGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
					if (_3Dgo != null)
					{
						Destroy (_3Dgo);
					}
				}
			}
		}

		Debug.Log ("_2DObjfurData"+_2DfurData);
		// With nothing selected there is nothing to replace.
		if (_2DfurData == null) {
			return;
		}
		// Door, window and hole reloads mark both undo histories and store the first model's
		// Length_Weight_Height as originalSize, so 80, 10 and 210 give "80_10_210". They then
		// clear isGaiaDefault, delete the old plan object by GUID, and start the 3D coroutine or
		// the 2D loader.
		if (_2DfurData.myProSort == ProduceSortList.defaultMenID) {
            
			if (_2DfurData != null && curMyDoor != null) {
				CHous3D_UndoAndRedo.isRecordHave3D = true;
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
				// setDoorCurObj marks a door model swap; the window and hole branches raise
				// setWinCurObj and setHoleCurObj at the same point.
				this.setDoorCurObj = true;
				double x = myCurP.ModelList [0].Length;
				double y = myCurP.ModelList [0].Weight;
				double z = myCurP.ModelList [0].Height;
				//开始加载这个门的精准模型
				curMyDoor.originalSize = string.Format ("{0}_{1}_{2}", x, y, z);
				curMyDoor.isGaiaDefault = false;
				curMyDoor.name = myCurP.Name;
				curMyDoor.doorProductID = myCurP.ID;
				// The old plan object for this GUID is removed before the new loading box for the
				// same GUID is created.
				AccurateDrawCreateGObj.current.deleteGobj (curMyDoor.gUID);
				if (ShareMethods.is3D)
				{
					StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorLoadingBox (curMyDoor, myCurP));
				}
				else
				{
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(curMyDoor,null,null,myCurP);
				}
			}

		} else if (_2DfurData.myProSort == ProduceSortList.defaultChuangID || _2DfurData.myProSort == ProduceSortList.defaultLuoDiChuangID || _2DfurData.myProSort == ProduceSortList.defultYangTai) {
			CHous3D_UndoAndRedo.isRecordHave3D = true;
			CHouse2D_UndoAndRedo.isRecordHave2D = true;
			this.setWinCurObj = true;
			double x = myCurP.ModelList [0].Length;
			double y = myCurP.ModelList [0].Weight;
			double z = myCurP.ModelList [0].Height;
			curMyWin.originalSize = string.Format ("{0}_{1}_{2}", x, y, z);
			curMyWin.name = myCurP.Name;
			curMyWin.doorProductID = myCurP.ID;
			curMyWin.isGaiaDefault = false;
			AccurateDrawCreateGObj.current.deleteGobj (curMyWin.gUID);
			if (ShareMethods.is3D)
			{
				StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateWinLoadingBox (curMyWin, myCurP));
			}
			else
			{
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null,curMyWin,null,myCurP);
			}
		} else if (_2DfurData.myProSort == ProduceSortList.defaultWallHole) {
			CHous3D_UndoAndRedo.isRecordHave3D = true;
			CHouse2D_UndoAndRedo.isRecordHave2D = true;
			this.setHoleCurObj = true;
			double x = myCurP.ModelList [0].Length;
			double y = myCurP.ModelList [0].Weight;
			double z = myCurP.ModelList [0].Height;
			curMyHole.originalSize = string.Format ("{0}_{1}_{2}", x, y, z);
			curMyHole.name = myCurP.Name;
			curMyHole.doorProductID = myCurP.ID;
			curMyHole.isGaiaDefault = false;
			AccurateDrawCreateGObj.current.deleteGobj (curMyHole.gUID);
			if (ShareMethods.is3D)
			{
				StartCoroutine (DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBox(curMyHole, myCurP));
			}
			else
			{
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null,null,curMyHole,myCurP);
			}
		} else {
			if (_2DfurData != null && curMyProduct != null) {
					// The new product's first model and the first makeup of that model supply the
					// IDs compared against the stored ones.
					string currCorrspriteModelID = myCurP.ModelList [0].ID.ToString ();
					string currCorrspriteMakeID = myCurP.ModelList [0].ModelMakeUPList [0].ID.ToString ();
					ProductModels proDtoModel = CSencesController.Instance.fnGetProductModels (currCorrspriteModelID);

					// The old 3D object is gone, so the product is reloaded when its model or its
					// makeup changes.
					if (currCorrspriteModelID != curMyProduct.ModelID || currCorrspriteMakeID != curMyProduct.MakeupID) {
						RoomProductDto curP = ShareMethods.GetProductDataByGUID (_2DfurData.myProGUID);
						CHous3D_UndoAndRedo.isRecordHave3D = true;
						CHouse2D_UndoAndRedo.isRecordHave2D = true;
						FurnitureData furPa = new FurnitureData ();
						string[] array = 	curMyProduct.coordinate.Split ('_');
						// The stored coordinate "x_y" is divided by exceptNum to get the plan
						// location. With exceptNum 10, "1200_800" becomes (120, 80).
						furPa.furLocation = new Vector2 (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [0]) / ShareMethods.exceptNum, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (array [1]) / ShareMethods.exceptNum);
						furPa.GUID = curMyProduct.gUID;
						curMyProduct.ModelID = currCorrspriteModelID;
						curMyProduct.MakeupID = currCorrspriteMakeID;
						curMyProduct.productID = myCurP.ID;
                        curMyProduct.isUserCreate = myCurP.CanUseIn3D;
						curMyProduct.productPriceID = myCurP.DefaultPriceID + string.Empty;
						curMyProduct.categoryID = myCurP.CategoryID;
						curMyProduct.price = myCurP.DefaultFinallyPrice;
						// The angle is copied from the DTO found by the 2D object's GUID, so the
						// replacement keeps the old orientation. Price, category and IDs come from
						// the new product.
						curMyProduct.angle = curP.angle;
						curMyProduct.originalSize = myCurP.ModelList [0].Length + "_" + myCurP.ModelList [0].Weight + "_" + myCurP.ModelList [0].Height;
						_2DfurData.dtoParms = myCurP;
						if (_3DfurData != null) {
							_3DfurData.dtoParms = myCurP;
						}
                        // The download reports back through ReplaceProductCallBackTo, which
                        // scales, positions and textures the new model.
                        DownloadManage.downloadManage.downloadModelAssetCallBackTo(proDtoModel, ReplaceProductCallBackTo, furPa, _2DfurData);
					}
			}
		}
	}

	/// <summary>
	/// 能够选中多个家具
	/// </summary>
	/// <param name="lvsegobj">Lvsegobj.</param>
	public void greenGObj(GameObject lvsegobj)
	{
		// Makes lvsegobj the current size-display object and measures it by the renderer bounds of
		// the Furniture_XNT child under its first child. furnitureBounds is cleared first, so it
		// holds exactly one min/max pair, and showWallSize turns the wall-size display on.
		DrawWallSizeInfo.current.currentObj=lvsegobj;
		GameObject xnt = lvsegobj.transform.GetChild(0).transform.FindChild("Furniture_XNT").gameObject;
		DrawWallSizeInfo.current.currentXNT=xnt;
		if (DrawWallSizeInfo.current.currentXNT != null) {
			DrawWallSizeInfo.furnitureBounds.Clear();
			DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(DrawWallSizeInfo.current.currentXNT.GetComponent<Renderer>().bounds.min, DrawWallSizeInfo.current.currentXNT.GetComponent<Renderer>().bounds.max));
			DrawWallSizeInfo.showWallSize = true;
		}
	}

	/// <summary>
	/// 删除地板材质
	/// </summary>
	public void deleteFloor()
	{
		// Resets the selected 3D floor and its 2D counterpart to a default material chosen by
		// RoomStyle and RoomType. It also rescales both meshes' UVs to defFloorUVScale and writes
		// "0" into the room's floor texture fields.
		if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.CompareTag("Floor"))
		{
			GameObject hit = CHouse3D.cHouse3D.currentChooseProduct;
			hit.GetComponent<Renderer>().material = GlobalObject.defWallMat;
			ShareMethods.Refresh3DFloorMesh(hit,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,true);
			if (ShareMethods.currentProgramData.RoomType == 0 && ShareMethods.currentProgramData.RoomStyle == 0) {
				hit.GetComponent<Renderer>().material = GlobalObject.defWallMat;
			}
			// RoomStyle 0 or 100 gives floor52856 for RoomType 100, 101, 102, 104, 110 or 115, and
			// floor52838 for 103 or 120. RoomStyle 101 or 102 gives floor52855 or floor52838 for
			// the same type groups. Any other pair keeps defWallMat. For example, style 100 with
			// type 103 gives floor52838, and style 5 keeps defWallMat.
			if (ShareMethods.currentProgramData.RoomStyle == 0 || ShareMethods.currentProgramData.RoomStyle == 100) {
				if (ShareMethods.currentProgramData.RoomType == 101 || ShareMethods.currentProgramData.RoomType == 102 || ShareMethods.currentProgramData.RoomType == 110 || ShareMethods.currentProgramData.RoomType == 104 || ShareMethods.currentProgramData.RoomType == 100||ShareMethods.currentProgramData.RoomType == 115) {
					hit.GetComponent<Renderer>().material = GlobalObject.floor52856;
				}
				else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120) {
					hit.GetComponent<Renderer>().material = GlobalObject.floor52838;
				}
			}
			else if (ShareMethods.currentProgramData.RoomStyle == 101 || ShareMethods.currentProgramData.RoomStyle == 102) {
				if (ShareMethods.currentProgramData.RoomType == 101 || ShareMethods.currentProgramData.RoomType == 102 || ShareMethods.currentProgramData.RoomType == 110 || ShareMethods.currentProgramData.RoomType == 104 || ShareMethods.currentProgramData.RoomType == 100||ShareMethods.currentProgramData.RoomType == 115) {
					hit.GetComponent<Renderer>().material = GlobalObject.floor52855;
				}
				else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120) {
					hit.GetComponent<Renderer>().material = GlobalObject.floor52838;
				}
			}
			string myRoomGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0];
			// The 2D floor is found under DrawRoomScript.drawRoomScript.floors by the name "<room
			// GUID>_myFloor" and gets the same material rules.
			GameObject myFloor = ShareMethods.GetSubGameObjectBySubName (DrawRoomScript.drawRoomScript.floors, myRoomGUID + "_myFloor");
			if (myFloor != null)
			{
				myFloor.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
				ShareMethods.Refresh2DFloorMesh(myFloor,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,false);
				if (ShareMethods.currentProgramData.RoomType == 0 && ShareMethods.currentProgramData.RoomStyle == 0) {
					myFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
				}
				if (ShareMethods.currentProgramData.RoomStyle == 0 || ShareMethods.currentProgramData.RoomStyle == 100) {
					if (ShareMethods.currentProgramData.RoomType == 101 || ShareMethods.currentProgramData.RoomType == 102 || ShareMethods.currentProgramData.RoomType == 110 || ShareMethods.currentProgramData.RoomType == 104 || ShareMethods.currentProgramData.RoomType == 100||ShareMethods.currentProgramData.RoomType == 115) {
						myFloor.GetComponent<Renderer>().material = GlobalObject.floor52856;
					}
					else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120) {
						myFloor.GetComponent<Renderer>().material = GlobalObject.floor52838;
					}
				}
				else if (ShareMethods.currentProgramData.RoomStyle == 101 || ShareMethods.currentProgramData.RoomStyle == 102) {
					if (ShareMethods.currentProgramData.RoomType == 101 || ShareMethods.currentProgramData.RoomType == 102 || ShareMethods.currentProgramData.RoomType == 110 || ShareMethods.currentProgramData.RoomType == 104 || ShareMethods.currentProgramData.RoomType == 100||ShareMethods.currentProgramData.RoomType == 115) {
						myFloor.GetComponent<Renderer>().material = GlobalObject.floor52855;
					}
					else if (ShareMethods.currentProgramData.RoomType == 103 || ShareMethods.currentProgramData.RoomType == 120) {
						myFloor.GetComponent<Renderer>().material = GlobalObject.floor52838;
					}
				}
			}

			// The floor texture fields, including FloorTex GUID and ParentGUID, are set to the
			// string "0" rather than emptied.
			RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(myRoomGUID);
			if (tempRoom != null)
			{
				tempRoom.floorTextureID = "0";
				tempRoom.floorTextureDownloadURL = "0";
				tempRoom.FloorTex.ProductID = "0";
				tempRoom.FloorTex.GUID = "0";
				tempRoom.FloorTex.ParentGUID = "0";
			}
		}
	}

	/// <summary>
	/// 删除墙面材质
	/// </summary>
	public void deletewall()
	{
		if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.CompareTag("Wall"))
		{
			// The selected face's data is cleared: "_A" in the name picks face A, any other face B.
			CHouse3D.cHouse3D.currentChooseProduct.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
			string myWallGUID  = CHouse3D.cHouse3D.currentChooseProduct.name.Split('_')[0];
			// The wall is resolved the same way as in replaceProductWall: parent name first, then
			// the first live WallList entry whose GUID occurs in the selected name.
			RoomWallDto tempCWall = ShareMethods.GetWallDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.transform.parent.name);
			for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++) {
				if (ShareMethods.currentProgramData.WallList [i] == null || ShareMethods.currentProgramData.WallList[i].DeleteStatus == 1) {
					continue;
				}
				if (CHouse3D.cHouse3D.currentChooseProduct.name.Contains (ShareMethods.currentProgramData.WallList [i].gUID)) {
					tempCWall = ShareMethods.currentProgramData.WallList [i];
					break;
				}
			}
			if (tempCWall != null)
			{
				if (CHouse3D.cHouse3D.currentChooseProduct.name.Contains ("_A")) {
					tempCWall.WallmeshATextureID = string.Empty;
					tempCWall.WallMeshATex.ProductID = string.Empty;
					tempCWall.WallmeshAcolor = string.Empty;
					tempCWall.WallMeshATex.TexColor = string.Empty;
				} else {
					tempCWall.WallmeshBTextureID = string.Empty;
					tempCWall.WallMeshBTex.ProductID = string.Empty;
					tempCWall.WallmeshBcolor = string.Empty;
					tempCWall.WallMeshBTex.TexColor = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// 删除吊顶材质
	/// </summary>
	public void deleteCelling()
	{
		if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.CompareTag("Celling"))
		{
			// The ceiling gets a fresh Diffuse material and the room's ceiling texture fields are cleared.
			CHouse3D.cHouse3D.currentChooseProduct.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
			// The room comes from the selected object's name up to its first '_'. ID and URL are
			// emptied on both CeilingTex and the room-level fields, while CeilingTex itself stays
			// in place.
			RoomDto myRoom = ShareMethods.GetRoomDtoDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name.Split('_')[0]);
			if (myRoom != null)
			{
				myRoom.CeilingTex.ProductID = string.Empty;
				myRoom.CeilingTex.ProductTexURL = string.Empty;
				myRoom.ceilingTextureID = string.Empty;
				myRoom.ceilingTextureDownloadURL = string.Empty;
			}
		}
	}

	/// <summary>
	/// 将上个选中对象颜色改回去
	/// </summary>
	public void lastDraw2DProductObjGreen()
	{
		// Undoes the highlight on lastDraw2DProductObj. In 3D it first clears FurnitureName and
		// DrawWallSizeInfo.current.currentObj. It then whitens furniture through its UITexture or
		// through the MeshRenderers under its first child, and whitens the MeshRenderer material
		// of other objects. In 2D it whitens the sprites each tag uses.
		Color white =new Color(255,255,255);
		if (ShareMethods.is3D) 
		{
			FurnitureName = null;
			DrawWallSizeInfo.current.currentObj = null;
			if (lastDraw2DProductObj != null)
			{
				if (lastDraw2DProductObj.tag == "Furniture")
				{

					if (lastDraw2DProductObj.GetComponent<UITexture> () != null)
					{
						lastDraw2DProductObj.GetComponent<UITexture>().color = white;
					}
					else if (lastDraw2DProductObj.transform.GetChild (0).transform.gameObject != null)
					{
						GameObject xntobj = lastDraw2DProductObj.transform.GetChild (0).transform.gameObject;
						// Children are walked from last to first, and the Furniture_XNT child
						// keeps its colour.
						for (int i = xntobj.transform.childCount-1; i>=0; i--) 
						{
							if (xntobj.transform.GetChild (i).gameObject.name !="Furniture_XNT")
							{
								if (xntobj.transform.GetChild (i).gameObject.GetComponent<MeshRenderer> () != null)
								{
									xntobj.transform.GetChild (i).gameObject.GetComponent<MeshRenderer> ().material.color = new Color(1,1,1);
								}
							}
						}
					}
				}
				else if (lastDraw2DProductObj.GetComponent<MeshRenderer> ().material != null)
				{
					lastDraw2DProductObj.GetComponent<MeshRenderer> ().material.color = new Color(1,1,1);
				}
			}

			if (FurnitureName != null) {
				GameObject go = GameObject.Find (FurnitureName);
				Debug.Log ("FurnitureName" + go.name);
			}

		} 
		else 
		{
			if (lastDraw2DProductObj != null) 
			{
				// Door objects come in three sprite layouts: a single MenBan, a LeftMenBan and
				// RightMenBan pair (each with Men and MenKuang), or a TuiLaMen panel. Each layout
				// found is whitened.
				if (lastDraw2DProductObj.tag == "Door")
				{
					GameObject myMenBan = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "TuiLaMen");
					GameObject menbanObj = ShareMethods.GetSubGameObjectBySubName(lastDraw2DProductObj, "LeftMenBan");
					GameObject menbanObj2 = ShareMethods.GetSubGameObjectBySubName(lastDraw2DProductObj, "RightMenBan");
					GameObject menbanObj3 = ShareMethods.GetSubGameObjectBySubName(lastDraw2DProductObj, "MenBan");
					GameObject menkuangObj = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "MenKuang");
					GameObject menObj = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "Men");
					if (menObj!=null&&menkuangObj!=null&&menbanObj3!=null) {
						menObj.GetComponent<UISprite> ().color = white;
						menkuangObj.GetComponent<UISprite> ().color = white;
						menbanObj3.GetComponent<UISprite> ().color = white;
					}

					if (menObj!=null&&menkuangObj!=null&&menbanObj!=null&&menbanObj2 != null) {
						menObj.GetComponent<UISprite> ().color = white;
						menkuangObj.GetComponent<UISprite> ().color = white;
						menbanObj.GetComponent<UISprite> ().color = white;
						menbanObj2.GetComponent<UISprite> ().color = white;
					} 

					if (myMenBan != null)
					{
						myMenBan.GetComponent<UISprite> ().color = white;
					}
				}
				else if (lastDraw2DProductObj.tag == "Floor")
				{
					// Floor, wall, window and hole highlights forget lastDraw2DProductObj after
					// restoring, so a second call does nothing for them. Doors and plain textures
					// keep it.
					FurnitureName = null;
					lastDraw2DProductObj.GetComponent<MeshRenderer> ().material.color = new Color(1,1,1);
					lastDraw2DProductObj = null;
			
				}
				else if (lastDraw2DProductObj.tag == "Wall")
				{
					GameObject winObj = null;
					GameObject winPoiObj = null;
					GameObject endPoiObj = null;
					winObj = lastDraw2DProductObj;
					// A wall highlight covers the wall texture and both end-point sprites, found
					// through the GaiaWall for the wall GUID. Nothing is restored unless all three
					// are found.
					GaiaWall test3DWallPointByWallGUID = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (winObj.name);
					if (test3DWallPointByWallGUID != null)
					{
						winPoiObj = AccurateDrawShareMathods.current.get2DWallPoint(((DrawingElement)test3DWallPointByWallGUID.StartingPoint).GUID);
						endPoiObj = AccurateDrawShareMathods.current.get2DWallPoint(((DrawingElement)test3DWallPointByWallGUID.EndingPoint).GUID);
						if (winObj != null && winPoiObj != null && endPoiObj != null) 
						{
							winObj.transform.GetComponent<UITexture> ().color = white;
							winPoiObj.GetComponent<UISprite> ().color = white;
							endPoiObj.GetComponent<UISprite> ().color = white;
						}
					}
					lastDraw2DProductObj = null;
				}
				else if (lastDraw2DProductObj.tag == "Window")
				{
					// Only the first found of LuoDiChuang, ChuangHu and PiaoChuang is whitened.
					GameObject myluodichuang = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "LuoDiChuang");
					GameObject mychuanghu = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "ChuangHu");
					GameObject mypiaochuang = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "PiaoChuang");
					if (myluodichuang != null) {
						myluodichuang.GetComponent<UISprite> ().color = white;
					} else if (mychuanghu != null) {
						mychuanghu.GetComponent<UISprite> ().color = white;
					} else if (mypiaochuang != null) {
						mypiaochuang.GetComponent<UISprite> ().color = white;
					}


					lastDraw2DProductObj = null;
				}
				else if (lastDraw2DProductObj.tag == "Hole")
				{ 
					// Holes reuse the TuiLaMen child name for their sprite.
					GameObject myholeobj = ShareMethods.GetSubGameObjectBySubName (lastDraw2DProductObj, "TuiLaMen");
					if (myholeobj != null) {
						myholeobj.GetComponent<UISprite> ().color = white;
					}
					lastDraw2DProductObj = null;
				}
				else if (lastDraw2DProductObj.GetComponent<UITexture> () != null)
				{
					lastDraw2DProductObj.GetComponent<UITexture>().color = white;
				}
			}
		}
	}

	/// <summary>
	/// Copies each live room's displayed area into both ceilingMaterialArea and floorMaterialArea
	/// by reading the floor's AreaLabel text up to the '㎡' sign, so "12.5㎡" stores 12.5. Rooms
	/// without a floor object are skipped.
	/// </summary>
	public void getWallTopFloorArea(){
		foreach (RoomDto myRoom in ShareMethods.currentProgramData.RoomList)
		{
			if (myRoom.DeleteStatus == 1)
			{
				continue;
			}
			GameObject myFloor = ShareMethods.GetFloorGObj(myRoom.gUID);
			//设置刷新地砖
			if (myFloor != null)
			{
				string dinbanAry = ((UILabel)myFloor.transform.FindChild("AreaLabel").GetComponent<UILabel> ()).text.Split('㎡')[0];//AreaLabel
				myRoom.ceilingMaterialArea = shareMathD.StringToFloat(dinbanAry);
				myRoom.floorMaterialArea = shareMathD.StringToFloat(dinbanAry);
			}
		}
	}

	/// <summary>
	/// 重新标记房间墙壁的数字标签
	/// </summary>
	public void setWallNume() 
	{
		// Prepares the plan for capture. The walls of each room are relabelled 0, 1, 2 and so on
		// in WallGUIDList order at double label scale, counting only walls that have an object,
		// and every product in the room is hidden. The counter restarts per room, so a wall listed
		// in two rooms ends with the number from the later room. recoverWallNume undoes both
		// changes.
		int i;
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList) {
			i = 0;
			foreach (string wGUID in room.WallGUIDList) {
				Debug.Log ("_wGUID" + wGUID);
				RoomWallDto wall = ShareMethods.GetWallDataByGUID (wGUID);
				if (wall != null) {
					GameObject wGO = ShareMethods.GetWallGObj (wall);
					if (wGO != null) {
						GameObject sSPR = wGO.transform.FindChild ("Sprite_B").gameObject;
						UILabel wLabel = sSPR.GetComponentInChildren<UILabel> ();
						wLabel.transform.localScale=new Vector3(2f,2f,2f);
						wLabel.text = i.ToString ();
						i++;
					}
				}
			}

			if (room.RoomProductDtoGUIDList != null && room.RoomProductDtoGUIDList.Count>0) {
				foreach (string wGUID in room.RoomProductDtoGUIDList) {
					GameObject myProGameObj = ShareMethods.GetProductGObj(wGUID);
					if (myProGameObj != null)
					{
						myProGameObj.SetActive(false);	
					}
				}
			}

		}
	}
	/// <summary>
	/// 恢复刷新房间墙壁的数字标签
	/// </summary>
	public void recoverWallNume()
	{
		// Restores label scale 1, rewrites each wall label with the wall's length, and shows each
		// room's products again.
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList) {
			foreach (string wGUID in room.WallGUIDList) {
				RoomWallDto wall = ShareMethods.GetWallDataByGUID (wGUID);
				if (wall != null) {
					GameObject wGO = ShareMethods.GetWallGObj (wall);
					if (wGO != null) {
						GameObject sSPR = wGO.transform.FindChild ("Sprite_B").gameObject;
						UILabel wLabel = sSPR.GetComponentInChildren<UILabel> ();
						wLabel.transform.localScale=new Vector3(1f,1f,1f);
						RoomPointDto spoint = null;
						RoomPointDto epoint = null;
						ShareMethods.GetWallBeginAndEndPoint (wall, out spoint, out epoint);
						if (spoint != null && epoint != null) {
							Vector2 v2 = new Vector2 ((float)spoint.x, (float)spoint.y);
							Vector2 e2 = new Vector2 ((float)epoint.x, (float)epoint.y);

							float dis = Vector2.Distance (v2, e2);
							// The cast applies to dis before the multiplication, so the fraction
							// is dropped first: dis 345.8 with furnitureScale 10 shows 3450.
							int zhenshichengdushu = (int)dis * (int)ShareMethods.furnitureScale;
							wLabel.text = zhenshichengdushu.ToString ();
						}
					}
				}
			}
			if (room.RoomProductDtoGUIDList != null && room.RoomProductDtoGUIDList.Count>0) {
				foreach (string wGUID in room.RoomProductDtoGUIDList) {
					GameObject myProGameObj = ShareMethods.GetProductGObj(wGUID);
					if (myProGameObj != null)
					{
						myProGameObj.SetActive(true);	
					}
				}
			}
		}
	}

	/// <summary>
	/// Centres the house and aims the 3D camera. When CPortRoomGUID is longer than ten characters,
	/// the points come from RoomList[0], resolved through its PointGUIDList. Otherwise
	/// Goto3DSetHouseCenterPoint gets null and the camera frames every plan point.
	/// </summary>
	public void setCamPos()
	{
		//看看是否是剪裁
		if(ShareMethods.currentProgramData.CPortRoomGUID!=null&&ShareMethods.currentProgramData.CPortRoomGUID.Length>10)
		{

		RoomDto room=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.RoomList[0].gUID);
		List<RoomPointDto> ponitList=new List<RoomPointDto>();
			foreach(string guid in room.PointGUIDList)
			{
				RoomPointDto getPonit=ShareMethods.GetPointDataByGUID(guid);
				ponitList.Add(getPonit);

			}	
		
			ShareMethods.Goto3DSetHouseCenterPoint(ponitList);
		
		DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ponitList,2800);

		}else{
		ShareMethods.Goto3DSetHouseCenterPoint(null);	
		
		DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList,2800);
		}
	}

	//截屏
	public IEnumerator  NumCutImage(bool isSaveCutIamge)
	{
		// Coroutine that saves the plan as the scheme's main image. It frames the house, switches
		// to the 2D camera in 3D mode, hides the little map and swaps the wall labels to numbers.
		// It then reads the screen after end of frame, writes a PNG, waits for the file and
		// requests a thumbnail. Finally it restores the labels, map and cameras and records the
		// image path in DetailedList.
		Debug.Log("1");
		//把视角对准房间中心
		if(ShareMethods.currentProgramData.CPortRoomGUID!=null&&ShareMethods.currentProgramData.CPortRoomGUID.Length>10)
		{
			
			RoomDto room=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
			List<RoomPointDto> ponitList=new List<RoomPointDto>();
			// When the room or its points are missing, an empty list is passed to both calls
			// below.
			if(room!=null&&room.PointGUIDList!=null&&room.PointGUIDList.Count>0)
			{
				foreach(string pointGUID in room.PointGUIDList)
				{
					RoomPointDto getPonit=ShareMethods.GetPointDataByGUID(pointGUID);
					ponitList.Add(getPonit);
					
				}

			}
			ShareMethods.Goto3DSetHouseCenterPoint(ponitList);	
			
			DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ponitList,2800);
			
		}else{
			ShareMethods.Goto3DSetHouseCenterPoint(null);	
			
			DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList,2800);
		}
		ShareMethods.shareMethods.AddLogStrMessage("CutImage begin");
		// The roaming camera is disabled during the capture and enabled again once the thumbnail
		// has been requested.
		GlobalObject.cameraRoam.GetComponent<Camera>().enabled=false;

		if (ShareMethods.is3D)
		{
			Debug.Log ("shisandi");
			GlobalObject.camera3D.gameObject.SetActive(false);
			GlobalObject.camera2D.targetTexture = null;
			GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
			GlobalObject.cameraRoam.SetActive (false);
			GlobalObject.camera2D.gameObject.SetActive(true);
		}
		//隐藏小地图
		GameObject go3DBtn = GlobalObject.littleMapTextureObj;
		go3DBtn.SetActive (false);
		// The little map is both deactivated and moved far up, so it does not appear in the
		// capture. It returns to y 325.3217 afterwards.
		go3DBtn.transform.localPosition = new Vector3 (go3DBtn.transform.localPosition.x,100000, go3DBtn.transform.localPosition.z);
		setWallNume();
		

		// ReadPixels runs only after WaitForEndOfFrame, once the frame with numbered walls and
		// hidden products has been rendered; reading earlier would capture an incomplete frame.
		yield return new WaitForEndOfFrame ();
		ShareMethods.shareMethods.AddLogStrMessage("CutImage begin 11111");
		// The texture covers the whole screen in RGB24 without mipmaps, so the PNG has no alpha
		// channel.
		Texture2D cutImage = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		yield return new WaitForEndOfFrame ();
		cutImage.ReadPixels (rect, 0, 0, false);
		cutImage.Apply ();
		yield return cutImage;

		string guid = System.Guid.NewGuid().ToString();
		cutImage.name = guid;
		
		string everyPath = ShareMethods.ReturnChoosePath (guid + ".png",ShareMethods.currentProgramData.id.ToString());
		string url = everyPath.Replace ("/Furnitures/", "/FangAnBrowse/");
		byte[] bts = cutImage.EncodeToPNG ();
		ShareMethods.CreateAssetsFile(url.Replace("file://",string.Empty),bts,bts.Length);
		float timeoutnumber = 5.0f;
		// The loop polls every 0.1 s until the file exists or timeoutnumber, reduced by
		// Time.deltaTime on each pass, reaches zero. The thumbnail request follows in either case.
		while (!File.Exists (url.Replace ("file://", string.Empty))) {
			yield return new WaitForSeconds(0.1f);
			timeoutnumber -= Time.deltaTime;
			if (timeoutnumber <= 0)
			break;
		}
		bts = null;
		CSencesController.Instance.fnCreateSmallImgByLocalPath (url.Replace ("file://", string.Empty));
		
		GlobalObject.cameraRoam.GetComponent<Camera>().enabled=true;
		ShareMethods.shareMethods.AddLogStrMessage("CutImage begin 22222");
		yield return cutImage;
		// The texture is destroyed once its bytes are written, because a Texture2D's memory is not
		// released by dropping the reference.
		Destroy (cutImage);
		cutImage = null;

		go3DBtn.SetActive (true);
		go3DBtn.transform.localPosition = new Vector3 (go3DBtn.transform.localPosition.x,325.3217f, go3DBtn.transform.localPosition.z);

		//display小地图
		recoverWallNume();

		//赋值到当前选择方案
		if (ShareMethods.currentProgramData.DetailedList == null) {
			// DetailedList is created on demand here, so updateMainImaegUrl works only after it
			// exists.
			ShareMethods.currentProgramData.DetailedList = new DetailedList ();
		}
		ShareMethods.currentProgramData.DetailedList.MainImage = url;
		ShareMethods.currentProgramData.DetailedList.MainImageName = guid;
		
		ShareMethods.shareMethods.AddLogStrMessage("CutImage end");

		if (ShareMethods.is3D)
		{
			// The 3D camera setup switched off at the start is restored last, so the 3D view
			// returns only after the capture has finished.
			GlobalObject.camera3D.gameObject.SetActive(true);
			GlobalObject.camera2D.targetTexture = null;
			GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
			GlobalObject.cameraRoam.SetActive (true);
			GlobalObject.camera2D.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 从截屏转移到这个函数 update main image
	/// </summary>
	/// <param name="url">URL.</param>
	public void updateMainImaegUrl(string url){
		// Overwrites only the main image path and leaves MainImageName as NumCutImage set it.
		// DetailedList must already exist.
		ShareMethods.currentProgramData.DetailedList.MainImage = url; 
	}
}
