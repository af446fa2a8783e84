/*
 * Moves furniture, doors, windows and groups around the 2D floor plan by following the pointer,
 * then commits the new position when the drag ends. OnBeingDrag records the touched object and the
 * offset between the pointer's hit point and the object. OnUpDateDrag then moves the object by
 * that offset on every call and tints the wall under the pointer green. OnEndDrag records an undo
 * entry if the object moved, restores the wall colour, and writes the coordinate, room and 3D
 * position back to the data. All three calls share the instance fields, and currentObj marks
 * whether a drag is in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class DragFurnitureOrDoorWin : MonoBehaviour
{
	/// <summary>
	/// Every update call sets this to true, so the end of the drag only inserts an undo entry if
	/// the object was moved at least once; the end of the drag always resets it.
	/// </summary>
	bool addUndoAndRedo = false;
	/// <summary>
	/// The wall currently tinted green. Its facsimile or default colour is restored when another
	/// wall is hit, when a non-wall hit comes before a wall, and when the drag ends.
	/// </summary>
	GameObject gaWallTemp;
	//家具和门窗共用 GUID         家具为0  门窗为1、2、3
	public int myType = 0;
	public string myProGUID;
	/// <summary>
	/// Filled at drag start when the dragged product's BeddingGUID is longer than 5 characters. The
	/// cached bedding then follows the product during updates and is committed and cleared at the
	/// end.
	/// </summary>
	bool isBeddingInBed = false;
	RoomProductDto cBeddingInBedDto;
	GameObject cBeddingInBedObj3D;
	GameObject cBeddingInBedObj2D;
	/// <summary>
	/// If the product belongs to a level-1 group, that group's 2D node becomes currentObj, so the
	/// whole group is dragged instead of the single item.
	/// </summary>
	HouseGroupProduct currentClickGroup;
	HouseGroupProduct currentClickHouseLeve1Group;
	GameObject groupParentNode;
	bool isOnRoom;
	/// <summary>
	/// The grab offset in houseAnchor space. For example, a hit at (120,80) on an object at
	/// (100,50) stores (20,30), and a later hit at (150,90) places the object at (130,60).
	/// </summary>
	Vector3 oldVs = new Vector3 ();
	/// <summary>
	/// Set in Awake, so it refers to the last instance that awoke.
	/// </summary>
	public static DragFurnitureOrDoorWin current = null;

	CHouse2D cHouse2D;
	/// <summary>
	/// Null means no drag is active, and update and end calls are ignored. It may be replaced by
	/// the group node, while currentsingleObj keeps the touched item for fnSetCurrenXNT.
	/// </summary>
	GameObject currentObj;
	GameObject currentsingleObj;
	RoomDto cSetLightRoom;
	/// <summary>
	/// The products stacked on the dragged furniture, collected recursively for the undo entry.
	/// </summary>
	List<RoomProductDto> onCurrentProducts = new List<RoomProductDto> ();
	void Awake() {
		current = this;
	}
	// Use this for initialization
	void Start ()
	{
		// Needs a scene object named HouseAnchor carrying CHouse2D. MoveProductEnd and the
		// wall-snapping checks are called through this reference.
		cHouse2D=GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
	}

	//开始拖动
	public void OnBeingDrag(GameObject _currentObj)
	{
		FurnitureInfo3D cFurnitureInfo3D=_currentObj.GetComponent<FurnitureInfo3D> ();
		// In fast-load mode only furniture (type 0) can be dragged, and only when its room GUID
		// and the clicked room GUID contain one another in either direction. Otherwise the drag
		// does not start.
		if (FastLoadShowRoom.current.isFastLoad) {
			if(cFurnitureInfo3D.myType!=0)
			{
				return;
			}else{
				RoomProductDto tempdto=cFurnitureInfo3D.GetMyProductDto();
				if(!ShareMethods.currentClickRoomGUID.Contains(tempdto.RoomDtoGuid)&&!tempdto.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
				{
					return;
				}
			}
		}
		currentObj = _currentObj;
		currentsingleObj = _currentObj;
		myProGUID = cFurnitureInfo3D.myProGUID;
		myType = cFurnitureInfo3D.myType;
		BeingDragFurniture ();
	}

	//更新拖动坐标
	public void OnUpDateDrag()
	{
		if (currentObj == null)
		{
				return;
		}
		UpDateDragFurniture ();
	}

	//结束拖动
	public void OnEndDrag()
	{
		if (currentObj == null)
		{
				return;
		}
		EndDragFurniture ();
	}
	void BeingDragFurniture ()
	{
		if (CHouse3D.cHouse3D.isSetCloudLight) {
			
		} else if (!FastLoadShowRoom.current.isFastLoad) {
			CSencesController.Instance.fnTwoClickCloseIOSUI("2");
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin");
		if (currentObj == null)
		{
			return;
		}
		// Doors, windows and holes are reparented to houseAnchor so that their localPosition is in
		// the same space as the converted hit points.
		if (myType == 1 || myType == 2 || myType == 3)
		{
			currentObj.transform.parent = GlobalObject.houseAnchor.transform;
		}
		currentClickGroup = null;
		currentClickHouseLeve1Group = null;
		ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (currentObj.name, out currentClickGroup, out currentClickHouseLeve1Group);
		if (currentClickHouseLeve1Group != null) {
			groupParentNode=ShareMethods.shareMethods.getGroupNodeObjIn2D(currentClickHouseLeve1Group.GUID);
			currentObj=groupParentNode;
		}
		ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin 111");
		Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		// If the ray misses, oldVs keeps its value from the previous drag. While cloud-light setup
		// is active the object position is not subtracted, so oldVs holds the raw hit point.
		if (Physics.Raycast (ray, out hit))
		{
			oldVs = GlobalObject.houseAnchor.transform.InverseTransformPoint (hit.point);
		}
		if (!CHouse3D.cHouse3D.isSetCloudLight) {
			oldVs -= currentObj.transform.localPosition;
		}
		// Stays true for the whole drag and is cleared at the end.
		ShareMethods.isMoveProduct = true;
		ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin 222");
		RoomProductDto cRoomProductDto = ShareMethods.GetProductDataByGUID (myProGUID);
		isBeddingInBed = false;
		cBeddingInBedDto = null;
		cBeddingInBedObj3D = null;
		cBeddingInBedObj2D = null;
		// A BeddingGUID of 5 characters or fewer counts as no bedding.
		if (cRoomProductDto != null && cRoomProductDto.BeddingGUID != null && cRoomProductDto.BeddingGUID.Length > 5) {
			isBeddingInBed = true;
			cBeddingInBedDto = ShareMethods.GetProductDataByGUID(cRoomProductDto.BeddingGUID);
			cBeddingInBedObj3D = ShareMethods.GetProduct3DGObj(cRoomProductDto.BeddingGUID);
			cBeddingInBedObj2D = ShareMethods.GetProductGObj(cRoomProductDto.BeddingGUID);
		}
		// Furniture records the relative positions of the products on it with true here. The same
		// two calls run with false once the drag ends.
		if (myType == 0)
		{
			GameObject product3DGameObject =ShareMethods.GetProduct3DGObj(currentObj.name);
			CHouse2D_API.RecordOnProductsRelativePos (product3DGameObject, true,false);
			CHouse2D_API.recordOnProductsRelativePosInDrag2D(ShareMethods.GetProductDataByGUID(myProGUID), true,false);
		}
		// Updates set this flag to false while the object moves, and the end of the drag sets it
		// back to true.
		DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
		ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing begin begin");
	}
	void EndDragFurniture()
	{
		// With more than one touch the end is ignored, and every drag field, including currentObj
		// and isMoveProduct, keeps its value.
		if (FingerGestures.Touches.Count > 1)
			return;
		if (currentClickHouseLeve1Group != null && groupParentNode != null) {
			ShareMethods.shareMethods.AddLogStrMessage("drag2d productGroup fnPressDoing end");
			if (addUndoAndRedo) {
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.MoveGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, currentClickHouseLeve1Group, null, null);
			}
			addUndoAndRedo = false;
			// Group coordinates are stored as "x_y" taken from the 2D local position.
			currentClickHouseLeve1Group.coordinate = groupParentNode.transform.localPosition.x + "_" + groupParentNode.transform.localPosition.y;
			Vector2 tempVs2 = new Vector2 (groupParentNode.transform.localPosition.x, groupParentNode.transform.localPosition.y);
			if (!FastLoadShowRoom.current.isFastLoad) {
				// The group is assigned to the first non-deleted room that contains its position.
				// If no room matches, RoomDtoGUID keeps its old value.
				foreach (RoomDto cRoomDto in ShareMethods.currentProgramData.RoomList) {
					if (cRoomDto.DeleteStatus == 1) {
						continue;
					}
					if (!ShareMethods.TriangleInPolygonOuter (cRoomDto.WallGUIDList, tempVs2)) {//点在户型内
						currentClickHouseLeve1Group.RoomDtoGUID = cRoomDto.gUID;
						break;
					}
				}
				// Each sub-product of the group that still has data gets the group's room, both in
				// its DTO and through SetProductInRoomByGUID.
				List<string> list = ShareMethods.shareMethods.GetGroupAllSubProduct (currentClickHouseLeve1Group);
				if (list != null && list.Count > 0) {
					for (int i = 0; i < list.Count; i++) {
						if (ShareMethods.GetProductDataByGUID (list [i]) != null) {
							RoomProductDto product = ShareMethods.GetProductDataByGUID (list [i]);
							product.RoomDtoGuid = currentClickHouseLeve1Group.RoomDtoGUID;
							CHouse2D.cHouse2D.SetProductInRoomByGUID (product.gUID, product.RoomDtoGuid);
						}
					}
				}
			}
			// Moves the 3D group node by parsing the coordinate back. The 2D x and y become the 3D
			// x and z, divided by exceptNum, with y set to 0; "300_150" gives (300/exceptNum, 0,
			// 150/exceptNum).
			if (ShareMethods.shareMethods.getGroupNodeObjIn3D (currentClickHouseLeve1Group.GUID) != null) {
				string[] corArr = currentClickHouseLeve1Group.coordinate.Split (new char[]{ '_' });
				GameObject groupIn3D = ShareMethods.shareMethods.getGroupNodeObjIn3D (currentClickHouseLeve1Group.GUID);
				if (corArr.Length > 1)
					groupIn3D.transform.localPosition = new Vector3 (float.Parse (corArr [0]) / ShareMethods.exceptNum, 0, float.Parse (corArr [1]) / ShareMethods.exceptNum);
			}
			//刷新房间
			ShareMethods.shareMethods.setHouseAroundMainPro (currentClickHouseLeve1Group);
		} else {
			Debug.Log ("//松手，不是组合 ");
			ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing end");
			// The last highlighted wall is restored to the facsimile colour in facsimile mode, or
			// to the default colour otherwise. ProviderVersion 2 colours a UITexture, and other
			// versions colour a renderer material.
			if (gaWallTemp != null) {
				if (DrawRoomScript.drawRoomScript.facsimileState) {
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
					} else {
						gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
					}
				} else {
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
					} else {
						gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
					}
				}
			}
			RoomProductDto cRoomProductDtoBeding=null;
			// Furniture undo stores the product, everything stacked on it and the bedding DTO.
			// Door, window and hole undo looks the GUID up as each of the three kinds.
			if (addUndoAndRedo) {
				if (myType == 0) {
					cRoomProductDtoBeding = ShareMethods.GetProductDataByGUID (myProGUID);
					onCurrentProducts = new List<RoomProductDto> ();
					getOnCurrentProducts (cRoomProductDtoBeding);
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.MoveFurniture, null, null, null, cRoomProductDtoBeding, null, null, null, null, null, null, null, null, null, null, onCurrentProducts, null, null, null, cBeddingInBedDto, null, null, null);
				} else {
					RoomWallDoorDto cRoomWallDoorDto = ShareMethods.searchDoorFromData (myProGUID);
					RoomWallWindowDto cRoomWallWindowDto = ShareMethods.searchWindowFromData (myProGUID);
					RoomWallHoleDto cRoomWallHoleDto = ShareMethods.searchHoleFromData (myProGUID);

					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.MoveDoorOrWin, null, null, null, null, cRoomWallDoorDto, cRoomWallWindowDto, cRoomWallHoleDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
				}
			}
			addUndoAndRedo = false;
			FurnitureInfo3D cFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D> ();
			RoomProductDto cRoomProDtoPinhua = ShareMethods.GetProductDataByGUID (cFurnitureInfo3D.myProGUID);
			// Products that CheckRoomProductIsPinHua accepts skip wall snapping and
			// MoveProductEnd. Their coordinate, 3D position and room are written straight from the
			// 2D local position, and the room is only changed when a location is found.
			if (ShareMethods.shareMethods.CheckRoomProductIsPinHua (cRoomProDtoPinhua)) {
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing is Pinhua begin");
				cRoomProDtoPinhua.coordinate = currentObj.transform.localPosition.x + "_" + currentObj.transform.localPosition.y;
				GameObject cPinHuaObj3D = ShareMethods.GetProduct3DGObj (cFurnitureInfo3D.myProGUID);
				if (cPinHuaObj3D != null) {
					float wid = float.Parse (cRoomProDtoPinhua.realSize.Split (new char[]{ '_' }) [0]);
					float lon = float.Parse (cRoomProDtoPinhua.realSize.Split (new char[]{ '_' }) [1]);
					cPinHuaObj3D.transform.localPosition = new Vector3 (currentObj.transform.localPosition.x / ShareMethods.exceptNum, 0, (currentObj.transform.localPosition.y) / ShareMethods.exceptNum);
				}
				string locationSTr = ShareMethods.GetLoactionInRoomInside (new Vector2 (currentObj.transform.localPosition.x, currentObj.transform.localPosition.y));
				if (locationSTr != null) {
					cRoomProDtoPinhua.RoomDtoGuid = locationSTr;
				}
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing is Pinhua end");
			} else {
				// myType 1, 2 and 3 map to adsorption indexes 0, 1 and 2; for example, myType 2
				// calls CheckDoorOrWinAdsorptionWall with 1. Furniture goes through MoveProductEnd
				// instead.
				switch (myType) {
				case 0:
					ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing MoveProductEnd");
					cHouse2D.MoveProductEnd (currentObj, false);
					break;
				case 1:
					ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 00");
					cHouse2D.CheckDoorOrWinAdsorptionWall (currentObj, 0);
					break;
				case 2:
					ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 11");
					cHouse2D.CheckDoorOrWinAdsorptionWall (currentObj, 1);
					break;
				case 3:
					ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 22");
					cHouse2D.CheckDoorOrWinAdsorptionWall (currentObj, 2);
					break;
				default:
					break;
				}
			}
			if (myType == 0) {
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing myType==0");
				cRoomProductDtoBeding = ShareMethods.GetProductDataByGUID (myProGUID);
				if (cRoomProductDtoBeding != null) {
					// These calls rerun the drag-start recording, this time with false, now that
					// the product has settled.
					CHouse2D_API.recordOnProductsRelativePosInDrag2D (cRoomProductDtoBeding, false,false);
					GameObject product3DGameObject = ShareMethods.GetProduct3DGObj (myProGUID);
					if (product3DGameObject != null)
						CHouse2D_API.RecordOnProductsRelativePos (product3DGameObject, false,false);
					// For items whose sort is defaultShiPinID, realSize is split as
					// "width_height", and with fewer than two parts both values stay 0. If the
					// item no longer overlaps anything and its UpProductGUID refers to a product
					// that isOverLapProduct did not return, that product's OnProductsGUID is
					// rewritten through getOnProductsGUIDStr with false, and UpProductGUID is
					// cleared.
					if (currentObj.GetComponent<FurnitureInfo3D> () != null && currentObj.GetComponent<FurnitureInfo3D> ().myProSort == ProduceSortList.defaultShiPinID) {
						string[] sizeline = cRoomProductDtoBeding.realSize.Split (new char[]{ '_' });
						float width = 0;
						float height = 0;
						if (sizeline.Length > 1) {
							width = float.Parse (sizeline [0]);
							height = float.Parse (sizeline [1]);
						}
						RoomProductDto newDxwDto;
						List<RoomProductDto> shipingdtolist=new List<RoomProductDto>();
						bool isoverLap = CHouse2D.cHouse2D.isOverLapProduct (currentObj, width, height, out newDxwDto,out shipingdtolist);
						if (cRoomProductDtoBeding.UpProductGUID != null && cRoomProductDtoBeding.UpProductGUID != string.Empty && cRoomProductDtoBeding.UpProductGUID.Length > 5 && !isoverLap) {
							RoomProductDto cDxDto = ShareMethods.GetProductDataByGUID (cRoomProductDtoBeding.UpProductGUID);
							if (cDxDto != null&&!shipingdtolist.Contains(cDxDto)) {
								string ctemp = CHouse2D.cHouse2D.getOnProductsGUIDStr (cDxDto.OnProductsGUID, cRoomProductDtoBeding.gUID, false);
								cDxDto.OnProductsGUID = ctemp;
								cRoomProductDtoBeding.UpProductGUID = null;
							}
						}
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing myType==0 end");
			}
			// The bedding goes through MoveProductEnd, then its coordinate, its 3D position
			// (keeping its own height) and its room are written from its 2D position, and the
			// cached bedding fields are cleared.
			if (isBeddingInBed && cBeddingInBedObj2D != null) {
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null");
				cHouse2D.MoveProductEnd (cBeddingInBedObj2D, false);
				cBeddingInBedDto.coordinate = cBeddingInBedObj2D.transform.localPosition.x + "_" + cBeddingInBedObj2D.transform.localPosition.y;
				if (cBeddingInBedObj3D != null)
					cBeddingInBedObj3D.transform.localPosition = new Vector3 (cBeddingInBedObj2D.transform.localPosition.x / ShareMethods.exceptNum, cBeddingInBedObj3D.transform.localPosition.y, cBeddingInBedObj2D.transform.localPosition.y / ShareMethods.exceptNum);
				string locationSTr = ShareMethods.GetLoactionInRoomInside (new Vector2 (cBeddingInBedObj2D.transform.localPosition.x, cBeddingInBedObj2D.transform.localPosition.y));
				if (locationSTr != null) {
					cBeddingInBedDto.RoomDtoGuid = locationSTr;
				}
				isBeddingInBed = false;
				cBeddingInBedObj2D = null;
				cBeddingInBedDto = null;
				cBeddingInBedObj3D = null;
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null end");
			} else if (currentObj.GetComponent<FurnitureInfo3D> ().myProSort == ProduceSortList.defaultShiPinID) {
				ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing shipin add _2DModifyPro");
				ShareMethods.shareMethods._2DModifyPro.Add(myProGUID);
			}
		}
		// Every end call that passes the multi-touch check reaches this point.
		ShareMethods.isMoveProduct = false;
		ShareMethods.shareMethods.AddLogStrMessage("drag2d product fnPressDoing end end");
		DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
		currentObj = null;
	}


	void UpDateDragFurniture ()
	{
		addUndoAndRedo = true;
		DrawLineTo2D.current.isGroupAndShowDeleteBtn = false;

		Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);
		// Only hits within distance 10 count. The first Wall hit, when CurUsePort is 0, is
		// highlighted and ends the loop, and each non-wall hit before it restores the previous
		// wall's colour.
		RaycastHit[] hits = Physics.RaycastAll (ray, 10);
		for (int i = 0; i < hits.Length; i++) {
			if (hits [i].collider.CompareTag ("Wall")&&ShareMethods.currentProgramData.CurUsePort==0) {
				// For colliders named BOX, Sprite_A or Sprite_B the parent object is tinted. Any
				// other wall collider is tinted on its own object.
				if (hits [i].collider.name.Contains ("BOX") || hits [i].collider.name.Contains ("Sprite_A") || hits [i].collider.name.Contains ("Sprite_B")){
					if (gaWallTemp != null) {
						if (DrawRoomScript.drawRoomScript.facsimileState) {
							if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
							} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
							}
						} else {
							if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
							} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
							}
						}

					}
					gaWallTemp = hits [i].collider.transform.parent.gameObject;
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						gaWallTemp.GetComponent<UITexture> ().color = Color.green;
					} else {
						hits [i].collider.transform.parent.GetComponent<Renderer> ().material.color = Color.green;
					}
				} else {
					if (gaWallTemp != null) {
						if (DrawRoomScript.drawRoomScript.facsimileState) {
							if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
							} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
							}
						} else {
							if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
							} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
							}
						}

					}
					gaWallTemp = hits [i].collider.gameObject;
					if(ShareMethods.currentProgramData.ProviderVersion==2)
					{
						hits [i].transform.GetComponent<UITexture>().color = Color.green;
					}else{
						hits [i].collider.GetComponent<Renderer> ().material.color = Color.green;
					}
				}
				break;
			}else {
					if (gaWallTemp != null) {
					if (DrawRoomScript.drawRoomScript.facsimileState) {
						if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
						} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
						}
					} else {
						if (ShareMethods.currentProgramData.ProviderVersion == 2) {
								gaWallTemp.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
						} else {
								gaWallTemp.transform.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
						}
					}

				}
			}
		}
		// If the ray misses, hitPoint stays at zero and the object moves to -oldVs.
		Vector3 hitPoint=new Vector3();
		Ray ray2 = UICamera.mainCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray2, out hit))
		{
			hitPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint (hit.point);
		}
		hitPoint-= oldVs;
		// Only x and y follow the pointer, and z keeps the object's depth.
		currentObj.transform.localPosition = new Vector3(hitPoint.x, hitPoint.y, currentObj.transform.localPosition.z);
		if (isBeddingInBed && cBeddingInBedObj2D != null) {
			// The bedding copies the world position, so it stays exactly on the dragged product.
			cBeddingInBedObj2D.transform.position = currentObj.transform.position; 
		}
		DrawLineTo2D.current.fnSetCurrenXNT (currentsingleObj);
	}

	/// <summary>
	/// Walks the comma-separated OnProductsGUID depth-first and adds every non-deleted product
	/// found, together with the products stacked on those. A level is skipped when its product has
	/// no 2D object or its OnProductsGUID has 5 characters or fewer. The caller must reset
	/// onCurrentProducts before calling this, because the method only ever appends to it.
	/// </summary>
	public void getOnCurrentProducts(RoomProductDto cDragDtoData){
		if(cDragDtoData==null)
		{
			return;
		}
		GameObject g2D=ShareMethods.GetProductGObj(cDragDtoData.gUID);
		if (g2D!=null&&cDragDtoData!=null&&cDragDtoData.OnProductsGUID!=null&&cDragDtoData.OnProductsGUID.Length>5) {
			string[] codeProLine=cDragDtoData.OnProductsGUID.Split(new char[]{','});
			for (int i = 0; i < codeProLine.Length; i++)
				{
					if (codeProLine[i]!=null&&codeProLine[i].Length>0) {
						RoomProductDto cOnRoomProductDto=ShareMethods.GetProductDataByGUID(codeProLine[i]);
						if (cOnRoomProductDto!=null&&cOnRoomProductDto.DeleteStatus==0) {
							onCurrentProducts.Add(cOnRoomProductDto);
							getOnCurrentProducts(cOnRoomProductDto);
						}
					}
				}
		}

	}

}
