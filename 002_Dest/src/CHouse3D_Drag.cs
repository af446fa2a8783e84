/*
 * Drives finger drags in the 3D view. Each Begin handler raycasts from the finger, picks the
 * object to move, and fixes a drag plane through v1, v2 and v3 together with a grab offset. Update
 * intersects the finger's camera line with that plane, moves the object and writes its position
 * into the data objects. End restores the orbit camera, stores final coordinates, syncs 2D
 * counterparts and clears state. Furniture, doors, windows, holes, groups, custom images, boDaXian
 * shapes and ceiling partitions share one handler triple; lights and the QuanJingXiangJi object
 * have their own. Update and End read fields that only the matching Begin sets, so that order must
 * hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CHouse3D_Drag : MonoBehaviour
{
	private void Awake()
	{
		// Set on every Awake, so the last instance to wake is the one reached through current.
		CHouse3D_Drag.current = this;
		// A new empty scene object is created on each Awake and kept in the static tmpTransform.
		CHouse3D_Drag.tmpTransform = new GameObject();
		CHouse3D_Drag.tmpTransform.name = "_tmp_Transform";
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void OnGUI()
	{
	}

	/// <summary>
	/// Starts a drag at the finger position. A drag is live only when isDrag ends up true. On
	/// success it sets currentObj (the transform that moves), currentXNT (the object whose
	/// FurnitureInfo3D and name Update reads), raytag (the lowercased tag that picks the Update
	/// branch), the plane points and mouseOffset.
	/// </summary>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos)
	{
		// Locked 3D editing, or locked 2D-and-3D editing, stops any drag from starting.
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		// These are cleared before the isEnabled test, so a drag start while disabled still drops
		// the previous target.
		this.currentObj = null;
		this.currentXNT = null;
		this.raytag = null;
		if (!CHouse3D_Drag.isEnabled)
		{
			return;
		}
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(fingerPos);
		RaycastHit raycastHit;
		// Default layer mask for picking. In ceiling-drawing state it is replaced by a different
		// mask, so only those layers can be hit; the ray reaches 10000 units.
		LayerMask mask = -32769;
		if (DrawCeilingPartition.current.isDrawCeilingState)
		{
			mask = 4194304;
		}
		if (Physics.Raycast(ray, out raycastHit, 10000f, mask.value))
		{
			if (raycastHit.transform.CompareTag("Furniture"))
			{
				ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag Furniture");
				FurnitureInfo3D furnitureInfo = raycastHit.transform.gameObject.GetComponent<FurnitureInfo3D>();
				bool isGroupProduct = false;
				if (furnitureInfo != null)
				{
					// The product record is looked up by the GUID that the hit's FurnitureInfo3D
					// carries.
					RoomProductDto productDataByGUID = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
					if (productDataByGUID != null)
					{
						HouseGroupProduct productGroup = null;
						HouseGroupProduct level1Group = null;
						if (productDataByGUID != null)
						{
							// Fills both group outputs for the product. Only level1Group decides
							// whether the group drag path below is taken.
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(productDataByGUID.gUID, out productGroup, out level1Group);
						}
						// Group drag: the object moved is the one currently selected in
						// DrawWallSizeInfo, not the hit. Without a selection the drag does not
						// start.
						if (level1Group != null)
						{
							if (DrawWallSizeInfo.current.currentObj == null)
							{
								return;
							}
							this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
							// tempPinHuaObj is created as a sibling of the moved object. Update
							// shifts this helper by each step and copies its x and z to the
							// object; End destroys it.
							this.tempPinHuaObj = new GameObject();
							this.tempPinHuaObj.transform.parent = this.currentObj.transform.parent;
							// The group coordinate is read as x_z. The second field is the plan y,
							// which becomes local z after division by exceptNum. For example,
							// '150_-80' puts the helper at local (150/exceptNum, object y,
							// -80/exceptNum).
							float x = float.Parse(level1Group.coordinate.Split(new char[]
							{
								'_'
							})[0]);
							float z = float.Parse(level1Group.coordinate.Split(new char[]
							{
								'_'
							})[1]);
							this.tempPinHuaObj.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, this.currentObj.transform.localPosition.y, z / ShareMethods.exceptNum);
							this.tempPinHuaObj.transform.localScale = new Vector3(1f, 1f, 1f);
							this.currentXNT = DrawWallSizeInfo.current.currentObj;
							this.raytag = this.currentObj.transform.tag.ToLower();
							Debug.Log("222");
							GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
							GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
							// The drag plane passes through the object's position and two points
							// 10 units away. One lies along its local right. The other lies along
							// its local up for items whose parentTag is wall or wallparent, and
							// along its local forward otherwise.
							this.v1 = this.currentObj.transform.position;
							this.v2 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
							if (furnitureInfo.parentTag.ToLower() == "wall" || furnitureInfo.parentTag.ToLower() == "wallparent")
							{
								this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.up * 10f);
							}
							else
							{
								this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
							}
							// l1 is the camera position and l2 is the world point at depth 100
							// under the finger, so the line l1–l2 runs through the finger on
							// screen.
							this.l1 = GlobalObject.camera3D.transform.position;
							this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
							// getLinePlanePoint takes that line and the plane through v1, v2 and
							// v3. The same call in Update gives the finger's point on the same
							// plane, so movement stays in that plane.
							Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
							// Grab offset: the object position minus the finger's plane point.
							// Update adds it back, so the object keeps its distance from the
							// finger. Example: object at (2,0,3) and finger point (2.5,0,3.2) give
							// (-0.5,0,-0.2); a later finger point (3.5,0,4.2) then places the
							// object at (3,0,4).
							this.mouseOffset = this.currentObj.position - linePlanePoint;
							// An x of -5000 marks that no previous position exists yet. The first
							// Update replaces it with the current position, so the first step is
							// zero.
							CHouse3D_Drag.lastPosition = new Vector3(-5000f, 0f, 0f);
							this.isDrag = true;
							// Stops the PinHua and plain branches below from running for a group
							// product.
							isGroupProduct = true;
						}
					}
					if (!isGroupProduct)
					{
						ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin !isGroupProduct");
						// PinHua products can be dragged only when the selected object and the hit
						// collider have the same name.
						if (productDataByGUID != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(productDataByGUID))
						{
							if (DrawWallSizeInfo.current.currentObj == null || raycastHit.collider == null)
							{
								return;
							}
							if (DrawWallSizeInfo.current.currentObj.name != raycastHit.collider.transform.name)
							{
								return;
							}
							ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin CheckRoomProductIsPinHua true");
							// Without an underscore the coordinate cannot be split, so the helper,
							// plane and offset are not set up. The shared step at the end of this
							// block still runs.
							if (productDataByGUID.coordinate.Contains("_"))
							{
								float x2 = float.Parse(productDataByGUID.coordinate.Split(new char[]
								{
									'_'
								})[0]);
								float z2 = float.Parse(productDataByGUID.coordinate.Split(new char[]
								{
									'_'
								})[1]);
								this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
								this.tempPinHuaObj = new GameObject();
								this.tempPinHuaObj.transform.parent = this.currentObj.transform.parent;
								this.tempPinHuaObj.transform.localPosition = new Vector3(x2 / ShareMethods.exceptNum, this.currentObj.transform.localPosition.y, z2 / ShareMethods.exceptNum);
								this.tempPinHuaObj.transform.localScale = new Vector3(1f, 1f, 1f);
								this.currentXNT = DrawWallSizeInfo.current.currentObj;
								this.raytag = this.currentObj.transform.tag.ToLower();
								Debug.Log("设置三个点，用来计算平面方程");
								this.v1 = this.currentObj.transform.position;
								this.v2 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
								if (furnitureInfo.parentTag.ToLower() == "wall" || furnitureInfo.parentTag.ToLower() == "wallparent")
								{
									this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.up * 10f);
								}
								else
								{
									this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
								}
								this.l1 = GlobalObject.camera3D.transform.position;
								this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
								Vector3 linePlanePoint2 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
								this.mouseOffset = this.currentObj.position - linePlanePoint2;
								CHouse3D_Drag.lastPosition = new Vector3(-5000f, 0f, 0f);
							}
						}
						else if (furnitureInfo != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin furData !=null");
							RoomProductDto productDataByGUID2 = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
							// Product parameters are fetched once and cached on the component.
							if (furnitureInfo.dtoParms == null && productDataByGUID2 != null)
							{
								furnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts(productDataByGUID2.productID);
							}
							if (DrawWallSizeInfo.current.currentObj == null)
							{
								return;
							}
							// Returns when a selection exists and its name differs from the hit's
							// grandparent. If the hit has no grandparent, this check is skipped.
							if (DrawWallSizeInfo.current.currentObj != null && raycastHit.collider != null && raycastHit.collider.transform.parent != null && raycastHit.collider.transform.parent.parent != null && DrawWallSizeInfo.current.currentObj.name != raycastHit.collider.transform.parent.parent.name)
							{
								return;
							}
							if (raycastHit.transform.parent != null && raycastHit.transform.parent.parent != null)
							{
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj begin");
								// raytag comes from the moved object's parent. The value
								// 'untagged' later selects the floor-footprint test in Update.
								this.currentObj = raycastHit.transform.parent.parent.transform;
								this.raytag = raycastHit.transform.parent.parent.parent.tag.ToLower();
								// Here lastPosition gets a real position rather than the -5000
								// marker.
								CHouse3D_Drag.lastPosition = this.currentObj.position;
								// This plane passes through the hit transform rather than the
								// moved object, but it uses the moved object's axes.
								this.v1 = raycastHit.transform.position;
								this.v2 = raycastHit.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
								if (furnitureInfo.parentTag.ToLower() == "wall" || furnitureInfo.parentTag.ToLower() == "wallparent")
								{
									this.v3 = raycastHit.transform.position + this.currentObj.TransformDirection(Vector3.up * 10f);
								}
								else
								{
									this.v3 = raycastHit.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
								}
								this.l1 = GlobalObject.camera3D.transform.position;
								this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
								Vector3 linePlanePoint3 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
								this.mouseOffset = this.currentObj.position - linePlanePoint3;
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj end");
							}
						}
						// Both the PinHua path and the plain path reach this shared step. It stops
						// camera orbiting and rotation while the finger drags.
						GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
						GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
						ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin get currentXNT");
						// currentXNT is the hit object itself. Its FurnitureInfo3D myType picks
						// the record to move. Each case loads that record with the matching
						// ShareMethods lookup for product, door, window or hole. Any other myType
						// leaves isDrag untouched.
						this.currentXNT = raycastHit.transform.gameObject;
						if (this.currentXNT.GetComponent<BoxCollider>() != null)
						{
							// The box collider is switched on here, and again on each Update call.
							this.currentXNT.GetComponent<BoxCollider>().enabled = true;
						}
						FurnitureInfo3D xntFurnitureInfo = this.currentXNT.GetComponent<FurnitureInfo3D>();
						if (xntFurnitureInfo != null)
						{
							switch (xntFurnitureInfo.myType)
							{
							case 0:
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType =0");
								this._curMovePro = ShareMethods.GetProductDataByGUID(xntFurnitureInfo.myProGUID);
								if (this._curMovePro != null)
								{
									// A wallGUID longer than five characters counts as set, so an
									// empty or short value means no wall. With a wall, raytag
									// becomes 'wall'. Update then skips the floor-footprint test
									// that applies to 'untagged' items.
									if (this._curMovePro.wallGUID != null && this._curMovePro.wallGUID.Length > 5)
									{
										Debug.Log("begin 33333");
										this.raytag = "wall";
										this._curWall = ShareMethods.GetWallDataByGUID(this._curMovePro.wallGUID);
									}
									this.realSize = this._curMovePro.realSize;
									GameObject product3DGObj = ShareMethods.GetProduct3DGObj(xntFurnitureInfo.myProGUID);
									// Records relative product positions before the move.
									// OnDragMoveEnd repeats the call with false as the second
									// argument.
									CHouse2D_API.RecordOnProductsRelativePos(product3DGObj, true, false);
									RoomProductDto myProductDto = xntFurnitureInfo.GetMyProductDto();
									// Bedding linked to this product is tracked so that Update can
									// move its 3D object along with the product and End can finish
									// its move too.
									if (myProductDto != null && myProductDto.BeddingGUID != null && myProductDto.BeddingGUID.Length > 5)
									{
										this.isBeddingInBed = true;
										this.cBeddingInBedDto = ShareMethods.GetProductDataByGUID(myProductDto.BeddingGUID);
										this.cBeddingInBedObj2D = ShareMethods.GetProductGObj(myProductDto.BeddingGUID);
										this.cBeddingInBedObj3D = ShareMethods.GetProduct3DGObj(myProductDto.BeddingGUID);
									}
									bool canDrag = true;
									if (myProductDto != null)
									{
										// Products that the drawing engine also holds as a beam or
										// a room floor mark start no drag here. The undo entry and
										// isDrag are skipped for them.
										if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeam(myProductDto.gUID) != null)
										{
											canDrag = false;
										}
										else if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMark(myProductDto.gUID) != null)
										{
											canDrag = false;
										}
									}
									if (canDrag)
									{
										// The undo entry is recorded once per drag, before Update
										// changes anything.
										CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveFurniture, null, null, this._curMovePro, null, null, null, null, this.cBeddingInBedDto);
										this.isDrag = true;
									}
								}
								break;
							case 1:
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType =1");
								// Doors, windows and holes keep their wall in _curWall.
								// isInRoomWall and setDoorTransform rely on it, together with the
								// matching _curMove record.
								this._curMoveDoor = ShareMethods.searchDoorFromData(xntFurnitureInfo.myProGUID);
								if (this._curMoveDoor != null)
								{
									this.realSize = this._curMoveDoor.realSize;
									this._curWall = ShareMethods.GetWallDataByGUID(this._curMoveDoor.wallGUID);
									CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, this._curMoveDoor, null, null, null, null);
									this.isDrag = true;
								}
								break;
							case 2:
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType =2");
								this._curMoveWin = ShareMethods.searchWindowFromData(xntFurnitureInfo.myProGUID);
								if (this._curMoveWin != null)
								{
									this.realSize = this._curMoveWin.realSize;
									this._curWall = ShareMethods.GetWallDataByGUID(this._curMoveWin.wallGUID);
									CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, this._curMoveWin, null, null, null);
									this.isDrag = true;
								}
								break;
							case 3:
								ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType =3");
								this._curMoveHole = ShareMethods.searchHoleFromData(xntFurnitureInfo.myProGUID);
								if (this._curMoveHole != null)
								{
									this.realSize = this._curMoveHole.realSize;
									this._curWall = ShareMethods.GetWallDataByGUID(this._curMoveHole.wallGUID);
									CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, null, this._curMoveHole, null, null);
									this.isDrag = true;
								}
								break;
							}
						}
					}
				}
			}
			else if (raycastHit.transform.CompareTag("CustomImage"))
			{
				Debug.Log("444");
				ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CustomImage");
				GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
				this.currentXNT = raycastHit.transform.gameObject;
				this.currentObj = raycastHit.transform;
				this.raytag = raycastHit.transform.tag.ToLower();
				CHouse3D_Drag.lastPosition = this.currentObj.position;
				// The custom image object's name is used as its GUID. Its drag plane comes from
				// the first three mesh vertices of the surface it belongs to; when no surface is
				// found, isDrag stays unset.
				HouseUsedCustomImage userCustomImageDataByGUID = ShareMethods.GetUserCustomImageDataByGUID(this.currentXNT.name);
				GameObject customCurrentWallObj = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomImageDataByGUID);
				if (customCurrentWallObj != null)
				{
					this.v1 = customCurrentWallObj.GetComponent<MeshFilter>().mesh.vertices[0];
					this.v2 = customCurrentWallObj.GetComponent<MeshFilter>().mesh.vertices[1];
					this.v3 = customCurrentWallObj.GetComponent<MeshFilter>().mesh.vertices[2];
					this.l1 = GlobalObject.camera3D.transform.position;
					this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
					Vector3 linePlanePoint4 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
					this.mouseOffset = this.currentObj.position - linePlanePoint4;
					this.isDrag = true;
				}
			}
			else
			{
				// Any other hit: only a selected boDaXianFenQu or boDaXian object can be dragged,
				// and the hit object itself is not used.
				if (DrawWallSizeInfo.current.currentObj == null)
				{
					return;
				}
				if (DrawWallSizeInfo.current.currentObj.CompareTag("boDaXianFenQu") || DrawWallSizeInfo.current.currentObj.CompareTag("boDaXian"))
				{
					Debug.Log("555");
					ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag bodaxianfenqu bodaxian");
					GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
					GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
					this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
					this.currentXNT = DrawWallSizeInfo.current.currentObj;
					this.raytag = this.currentObj.transform.tag.ToLower();
					this.v1 = this.currentObj.transform.position;
					this.v2 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
					if (this.raytag == "wall" || this.raytag == "wallparent")
					{
						this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.up * 10f);
					}
					else
					{
						this.v3 = DrawWallSizeInfo.current.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
					}
					this.l1 = GlobalObject.camera3D.transform.position;
					this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
					Vector3 linePlanePoint5 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
					this.mouseOffset = this.currentObj.position - linePlanePoint5;
					CHouse3D_Drag.lastPosition = new Vector3(-5000f, 0f, 0f);
					this.isDrag = true;
				}
			}
		}
		// This runs after the raycast block whether or not anything was hit, so a selected ceiling
		// partition can start a drag from the selection alone.
		if (DrawCeilingPartition.current.isDrawCeilingState)
		{
			if (DrawWallSizeInfo.current.currentObj == null)
			{
				return;
			}
			if (DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartition") || DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartitionFloor"))
			{
				ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CeilingPartition CeilingPartitionFloor");
				this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
				this.currentXNT = DrawWallSizeInfo.current.currentObj;
				this.raytag = DrawWallSizeInfo.current.currentObj.tag.ToLower();
				// At least three vertices are needed before the drag starts.
				if (this.currentObj != null && this.currentObj.GetComponent<MeshFilter>() != null && this.currentObj.GetComponent<MeshFilter>().mesh != null)
				{
					Vector3[] vertices = this.currentObj.GetComponent<MeshFilter>().mesh.vertices;
					if (vertices.Length >= 3)
					{
						this.v1 = vertices[0];
						this.v2 = vertices[1];
						this.v3 = vertices[2];
						this.l1 = GlobalObject.camera3D.transform.position;
						this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
						// For ceiling partitions, mouseOffset holds the finger's world point, not
						// an offset. Update subtracts it to get the step and then overwrites it.
						this.mouseOffset = this.l2;
						CHouse3D_Drag.lastPosition = new Vector3(-5000f, 0f, 0f);
						this.isDrag = true;
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin end");
	}

	/// <summary>
	/// Moves the object chosen by OnDragMoveBegin and does nothing unless isDrag is true. The
	/// branch depends on the target: custom images, objects with FurnitureInfo3D (PinHua,
	/// floor-bound, wall-bound or boDaXian), ceiling partitions, and group products found by name.
	/// </summary>
	public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		if (CHouse3D_Drag.isEnabled)
		{
			if (this.isDrag)
			{
				// Only JuZhong custom images are repositioned. The finger's plane point becomes
				// the image coordinate, written as x_y_z, and the mesh is then rebuilt for the
				// image's category.
				if (this.raytag == "customimage")
				{
					HouseUsedCustomImage userCustomImageDataByGUID = ShareMethods.GetUserCustomImageDataByGUID(this.currentXNT.name);
					if (userCustomImageDataByGUID.ShowType == CustomImageType.JuZhong)
					{
						this.l1 = GlobalObject.camera3D.transform.position;
						this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
						Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
						GameObject customCurrentWallObj = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomImageDataByGUID);
						userCustomImageDataByGUID.coordinate = string.Concat(new object[]
						{
							linePlanePoint.x,
							"_",
							linePlanePoint.y,
							"_",
							linePlanePoint.z
						});
						// BelongCategory is compared in lowercase, so the case labels must stay
						// lowercase. An unmatched category only updates the coordinate.
						switch (userCustomImageDataByGUID.BelongCategory.ToLower())
						{
						case "wall":
							CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(this.currentXNT, ShareMethods.GetWallDataByGUID(userCustomImageDataByGUID.WallGUID), userCustomImageDataByGUID, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height);
							break;
						case "floor":
							CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(this.currentXNT, userCustomImageDataByGUID, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, true);
							ShareMethods.Refresh3DFloorMesh(this.currentXNT, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, false, false);
							break;
						case "celling":
							CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(this.currentXNT, userCustomImageDataByGUID, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, false);
							ShareMethods.Refresh3DFloorMesh(this.currentXNT, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, false, false);
							break;
						case "bodaxianfenqu":
							CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(this.currentXNT, userCustomImageDataByGUID, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, true);
							ShareMethods.Refresh3DFloorMesh(this.currentXNT, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height, false, false);
							break;
						// For yaoxianfenqu, the surface's yaoXianDto picks the side: WallMeshName
						// 'a' maps to '_A' and anything else to '_B'. The wall also comes from
						// that dto.
						case "yaoxianfenqu":
						{
							YaoXianDto yaoXianDto = customCurrentWallObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
							if (yaoXianDto.WallMeshName == "a")
							{
								userCustomImageDataByGUID.WallMeshName = "_A";
							}
							else
							{
								userCustomImageDataByGUID.WallMeshName = "_B";
							}
							CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(this.currentXNT, ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID), userCustomImageDataByGUID, (float)userCustomImageDataByGUID.Width, (float)userCustomImageDataByGUID.Height);
							break;
						}
						}
					}
				}
				// Custom images also continue into the branches below.
				if (this.currentXNT == null)
				{
					return;
				}
				FurnitureInfo3D furnitureInfo = this.currentXNT.GetComponent<FurnitureInfo3D>();
				if (furnitureInfo != null)
				{
					if (this.currentXNT.GetComponent<BoxCollider>() != null)
					{
						this.currentXNT.GetComponent<BoxCollider>().enabled = true;
					}
					if (this.currentObj == null)
					{
						return;
					}
					// Same line–plane step as in Begin. Adding mouseOffset gives where the pivot
					// of the grabbed object should go.
					this.l1 = GlobalObject.camera3D.transform.position;
					this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
					Vector3 linePlanePoint2 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
					Vector3 dropPoint = linePlanePoint2 + this.mouseOffset;
					if (furnitureInfo.boDaXianDto == null)
					{
						RoomProductDto productDataByGUID = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
						// PinHua products move by the change since the previous call rather than
						// jumping to an absolute point.
						if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(productDataByGUID))
						{
							Vector3 newPos = linePlanePoint2 + this.mouseOffset;
							bool moved = false;
							Vector3 step = newPos;
							float coordX = float.Parse(productDataByGUID.coordinate.Split(new char[]
							{
								'_'
							})[0]);
							float coordZ = float.Parse(productDataByGUID.coordinate.Split(new char[]
							{
								'_'
							})[1]);
							// A step is measured only when isInRoomWall accepts the new point.
							// When it is rejected, lastPosition keeps its old value.
							if (this.isInRoomWall(newPos))
							{
								if (CHouse3D_Drag.lastPosition.x == -5000f)
								{
									CHouse3D_Drag.lastPosition = newPos;
								}
								if (CHouse3D_Drag.lastPosition != newPos)
								{
									moved = true;
									// step is last minus new, so subtracting it moves by new minus
									// last. Example: last (1,0,1) and new (1.2,0,0.9) give step
									// (-0.2,0,0.1), so the helper moves by (+0.2,0,-0.1).
									step = CHouse3D_Drag.lastPosition - newPos;
									CHouse3D_Drag.lastPosition = newPos;
								}
							}
							if (moved)
							{
								coordX -= step.x * ShareMethods.exceptNum * ShareMethods.furnitureScale;
								coordZ -= step.z * ShareMethods.exceptNum * ShareMethods.furnitureScale;
								this.tempPinHuaObj.transform.position -= step;
								// The stored coordinate is the helper's local x and z times
								// exceptNum, written as x_z. The moved object takes the helper's
								// world x and z at height 0.
								productDataByGUID.coordinate = this.tempPinHuaObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + this.tempPinHuaObj.transform.localPosition.z * ShareMethods.exceptNum;
								this.currentObj.transform.position = new Vector3(this.tempPinHuaObj.transform.position.x, 0f, this.tempPinHuaObj.transform.position.z);
							}
						}
						else
						{
							// Floor-bound items: the move is applied only when their rotated
							// footprint passes the room test below.
							if (this.raytag == "untagged")
							{
								RoomProductDto roomProductDto = productDataByGUID;
								// realSize is read as width_depth. Both are turned into world
								// units by dividing by furnitureScale and exceptNum, and the angle
								// is converted from degrees to radians.
								string[] sizeParts = roomProductDto.realSize.Split(new char[]
								{
									'_'
								});
								float width = (float)Convert.ToDouble(sizeParts[0]);
								float depth = (float)Convert.ToDouble(sizeParts[1]);
								// The four corners of the footprint around the drop point, in the
								// x–z plane.
								List<Vector2> vertexsByPoint = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(width / ShareMethods.furnitureScale / ShareMethods.exceptNum, depth / ShareMethods.furnitureScale / ShareMethods.exceptNum, new Vector2(dropPoint.x, dropPoint.z), Mathf.Deg2Rad * (float)roomProductDto.angle);
								bool blocked = false;
								// Ceiling and beam items need less: they move when any of the four
								// corners or the centre is over a room floor.
								if (furnitureInfo.myProSort == ProduceSortList.defaultDiaoDing || furnitureInfo.myProSort == ProduceSortList.defaultLiang)
								{
									vertexsByPoint.Add(new Vector2(dropPoint.x, dropPoint.z));
									int inRoomCount = 0;
									foreach (Vector2 point in vertexsByPoint)
									{
										GameObject roomFloor = this.CurrentMovePointInWhereRoomInter(point);
										if (roomFloor != null)
										{
											inRoomCount++;
										}
									}
									if (inRoomCount == 0)
									{
										blocked = true;
									}
								}
								else
								{
									// Other floor items need every corner over the clicked room's
									// floor. A single miss blocks the move and leaves the object
									// where it was.
									foreach (Vector2 corner in vertexsByPoint)
									{
										GameObject roomFloor = this.CurrentMovePointInWhereRoomInter(corner);
										if (roomFloor == null)
										{
											blocked = true;
											break;
										}
									}
								}
								if (!blocked)
								{
									// Linked bedding follows in x and z but keeps its own height.
									this.currentObj.position = linePlanePoint2 + this.mouseOffset;
									if (this.isBeddingInBed && this.cBeddingInBedObj3D != null)
									{
										this.cBeddingInBedObj3D.transform.position = new Vector3(this.currentObj.position.x, this.cBeddingInBedObj3D.transform.position.y, this.currentObj.position.z);
									}
								}
							}
							else if (this.isInRoomWall(linePlanePoint2 + this.mouseOffset))
							{
								// Other tags take the new point only when isInRoomWall accepts it.
								// When an end of a door, window or hole would leave the wall,
								// isInRoomWall has already snapped the object itself.
								this.currentObj.position = linePlanePoint2 + this.mouseOffset;
							}
							// Called for every non-PinHua item with FurnitureInfo3D. It acts only
							// for door, window, hole and ZaoXinQiang sorts: it pins the height and
							// syncs the plan data and 2D object.
							this.setDoorTransform(furnitureInfo, false);
						}
					}
					else
					{
						// boDaXian objects use the same last-position step as PinHua products,
						// with the same -5000 start marker.
						Vector3 newPos = linePlanePoint2 + this.mouseOffset;
						bool moved = false;
						Vector3 step = newPos;
						if (this.isInRoomWall(newPos))
						{
							if (CHouse3D_Drag.lastPosition.x == -5000f)
							{
								CHouse3D_Drag.lastPosition = newPos;
							}
							if (CHouse3D_Drag.lastPosition != newPos)
							{
								moved = true;
								step = CHouse3D_Drag.lastPosition - newPos;
								CHouse3D_Drag.lastPosition = newPos;
							}
						}
						if (moved)
						{
							// raytag is lowercased at begin, so the tags compared here and on
							// the next branch are written in lowercase too.
							if (this.raytag == "bodaxianfenqu")
							{
								// Every point of the boDaXian shape shifts. dto X pairs with world
								// x and dto Y with world z, both scaled by exceptNum.
								for (int i = 0; i < furnitureInfo.boDaXianDto.BoDaXianPoints.Count; i++)
								{
									BoDaXianPointDto boDaXianPointDto = furnitureInfo.boDaXianDto.BoDaXianPoints[i];
									boDaXianPointDto.X -= step.x * ShareMethods.exceptNum;
									boDaXianPointDto.Y -= step.z * ShareMethods.exceptNum;
								}
								DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(furnitureInfo.boDaXianDto);
							}
							else if (this.raytag == "bodaxian")
							{
								BoDaXianDto boDaXianDto = this.currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
								BoDaXianWallDto boDaXianWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(this.currentObj.name, boDaXianDto);
								// A single boDaXian edge: only its two end points move, and they
								// move perpendicular to the edge.
								BoDaXianPointDto boDaXianPointDto2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(boDaXianWallDto.BeginPointGUID, boDaXianDto);
								BoDaXianPointDto boDaXianPointDto3 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(boDaXianWallDto.EndPointGUID, boDaXianDto);
								if (boDaXianPointDto2 != null)
								{
									Vector2 start = new Vector2((float)boDaXianPointDto2.X, (float)boDaXianPointDto2.Y);
									Vector2 end = new Vector2((float)boDaXianPointDto3.X, (float)boDaXianPointDto3.Y);
									float edgeAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
									// anglefromLine gives degrees here. An edge within 45 degrees
									// of the x axis (below 45, between 135 and 225, or above 315)
									// moves only in Y, following world z; any other edge moves
									// only in X. Example: an edge from (0,0) to (100,0) has angle
									// 0 and slides in Y.
									if (edgeAngle < 45f || (edgeAngle < 225f && edgeAngle > 135f) || edgeAngle > 315f)
									{
										boDaXianPointDto2.Y -= step.z * ShareMethods.exceptNum;
										boDaXianPointDto3.Y -= step.z * ShareMethods.exceptNum;
									}
									else
									{
										boDaXianPointDto2.X -= step.x * ShareMethods.exceptNum;
										boDaXianPointDto3.X -= step.x * ShareMethods.exceptNum;
									}
									DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(furnitureInfo.boDaXianDto);
								}
							}
						}
					}
				}
				else if (this.raytag.ToLower() == "ceilingpartition" || this.raytag.ToLower() == "ceilingpartitionfloor")
				{
					// Ceiling partitions: the step is the finger's world movement since the
					// previous call, taken from l2 alone with no plane. Only its x and z are used.
					this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
					Vector3 fingerStep = this.l2 - this.mouseOffset;
					Vector3 step = fingerStep;
					// Points move only in ceiling-drawing state while no new ceiling is being
					// drawn. mouseOffset is still refreshed below in either case.
					if (DrawCeilingPartition.current.isDrawCeilingState && !DrawCeilingPartition.current.isBeginDrawCeiling)
					{
						RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
						// With exactly one room, that room is used whatever room was clicked.
						if (ShareMethods.currentProgramData.RoomList.Count == 1)
						{
							roomDto = ShareMethods.currentProgramData.RoomList[0];
						}
						// A whole partition: every point shifts by the step. The partition is
						// found by matching the object name to its GUID.
						if (this.raytag.ToLower() == "ceilingpartitionfloor")
						{
							CeilingPartitionDto ceilingPartitionDto = null;
							foreach (CeilingPartitionDto ceilingPartitionDto2 in roomDto.CeilingPartitionList)
							{
								if (ceilingPartitionDto2 != null && this.currentObj.name == ceilingPartitionDto2.GUID)
								{
									ceilingPartitionDto = ceilingPartitionDto2;
									break;
								}
							}
							List<Vector2> movedPoints = new List<Vector2>();
							for (int j = 0; j < ceilingPartitionDto.CeilingPartitionPointList.Count; j++)
							{
								CeilingPartitionPointDto ceilingPartitionPointDto = ceilingPartitionDto.CeilingPartitionPointList[j];
								// Candidate points are the shifted points times exceptNum. The
								// stored points themselves get the raw step, with x following
								// world x and y following world z.
								movedPoints.Add(new Vector2((float)ceilingPartitionPointDto.x + step.x, (float)ceilingPartitionPointDto.y + step.z) * ShareMethods.exceptNum);
							}
							// A true result rejects the move, and the points stay as they were.
							bool rejected = DrawCeilingPartition.current.ISContainsCeilingPartitions(ceilingPartitionDto, roomDto, movedPoints);
							if (!rejected)
							{
								for (int k = 0; k < ceilingPartitionDto.CeilingPartitionPointList.Count; k++)
								{
									CeilingPartitionPointDto ceilingPartitionPointDto2 = ceilingPartitionDto.CeilingPartitionPointList[k];
									ceilingPartitionPointDto2.x += step.x;
									ceilingPartitionPointDto2.y += step.z;
								}
								DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilingPartitionDto);
							}
						}
						else if (this.raytag.ToLower() == "ceilingpartition")
						{
							CeilingPartitionDto ceilingPartitionDto3 = null;
							CeilingPartitionPointDto ceilingPartitionPointDto3 = null;
							CeilingPartitionPointDto ceilingPartitionPointDto4 = null;
							// Finds the partition that owns the dragged point, plus a partner
							// point. Index 3 pairs with index 0; any other index pairs with the
							// next point when one exists. The two points form the edge that moves.
							foreach (CeilingPartitionDto ceilingPartitionDto4 in roomDto.CeilingPartitionList)
							{
								if (ceilingPartitionDto4 != null)
								{
									for (int l = 0; l < ceilingPartitionDto4.CeilingPartitionPointList.Count; l++)
									{
										CeilingPartitionPointDto ceilingPartitionPointDto5 = ceilingPartitionDto4.CeilingPartitionPointList[l];
										if (ceilingPartitionPointDto5 != null && this.currentObj.name == ceilingPartitionPointDto5.GUID)
										{
											ceilingPartitionDto3 = ceilingPartitionDto4;
											ceilingPartitionPointDto3 = ceilingPartitionPointDto5;
											if (l == 3)
											{
												ceilingPartitionPointDto4 = ceilingPartitionDto4.CeilingPartitionPointList[0];
												break;
											}
											if (ceilingPartitionDto4.CeilingPartitionPointList.Count > l + 1)
											{
												ceilingPartitionPointDto4 = ceilingPartitionDto4.CeilingPartitionPointList[l + 1];
												break;
											}
											break;
										}
									}
									if (ceilingPartitionDto3 != null)
									{
										break;
									}
								}
							}
							List<Vector2> movedPoints = new List<Vector2>();
							for (int m = 0; m < ceilingPartitionDto3.CeilingPartitionPointList.Count; m++)
							{
								CeilingPartitionPointDto ceilingPartitionPointDto6 = ceilingPartitionDto3.CeilingPartitionPointList[m];
								if (ceilingPartitionPointDto6 != null)
								{
									// In the candidate list only the edge's two points shift,
									// perpendicular to the edge, by the same 45-degree rule used
									// for boDaXian edges. All other points are copied scaled.
									if (ceilingPartitionPointDto6.GUID == ceilingPartitionPointDto3.GUID || ceilingPartitionPointDto4.GUID == ceilingPartitionPointDto6.GUID)
									{
										Vector2 start2 = new Vector2((float)ceilingPartitionPointDto3.x, (float)ceilingPartitionPointDto3.y);
										Vector2 end2 = new Vector2((float)ceilingPartitionPointDto4.x, (float)ceilingPartitionPointDto4.y);
										float edgeAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start2, end2);
										float x = (float)ceilingPartitionPointDto6.x;
										float y = (float)ceilingPartitionPointDto6.y;
										if (edgeAngle < 45f || (edgeAngle < 225f && edgeAngle > 135f) || edgeAngle > 315f)
										{
											y = (float)ceilingPartitionPointDto6.y + step.z;
										}
										else
										{
											x = (float)ceilingPartitionPointDto6.x + step.x;
										}
										movedPoints.Add(new Vector2(x, y) * ShareMethods.exceptNum);
									}
									else
									{
										movedPoints.Add(new Vector2((float)ceilingPartitionPointDto6.x, (float)ceilingPartitionPointDto6.y) * ShareMethods.exceptNum);
									}
								}
							}
							bool rejected = DrawCeilingPartition.current.ISContainsCeilingPartitions(ceilingPartitionDto3, roomDto, movedPoints);
							if (!rejected && ceilingPartitionPointDto3 != null)
							{
								Vector2 start3 = new Vector2((float)ceilingPartitionPointDto3.x, (float)ceilingPartitionPointDto3.y);
								Vector2 end3 = new Vector2((float)ceilingPartitionPointDto4.x, (float)ceilingPartitionPointDto4.y);
								// The stored edge is moved by the same rule once the containment
								// test passes, and the mesh is rebuilt.
								float edgeAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start3, end3);
								if (edgeAngle < 45f || (edgeAngle < 225f && edgeAngle > 135f) || edgeAngle > 315f)
								{
									ceilingPartitionPointDto3.y += step.z;
									ceilingPartitionPointDto4.y += step.z;
								}
								else
								{
									ceilingPartitionPointDto3.x += step.x;
									ceilingPartitionPointDto4.x += step.x;
								}
								DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilingPartitionDto3);
							}
						}
					}
					// Saves this finger point as the base for the next step, whether or not
					// anything moved.
					this.mouseOffset = this.l2;
				}
				else if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(this.currentXNT.name) != null)
				{
					// Group products: no wall or floor test applies. The helper moves by the step,
					// and the group takes the helper's world x and z at height 0.
					this.l1 = GlobalObject.camera3D.transform.position;
					this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
					Vector3 linePlanePoint3 = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
					Vector3 newPos = linePlanePoint3 + this.mouseOffset;
					bool moved = false;
					Vector3 step = newPos;
					if (CHouse3D_Drag.lastPosition.x == -5000f)
					{
						CHouse3D_Drag.lastPosition = newPos;
					}
					if (CHouse3D_Drag.lastPosition != newPos)
					{
						moved = true;
						step = CHouse3D_Drag.lastPosition - newPos;
						CHouse3D_Drag.lastPosition = newPos;
					}
					if (moved)
					{
						this.tempPinHuaObj.transform.position -= step;
						HouseGroupProduct houseGroupProductByGUID = ShareMethods.shareMethods.GetHouseGroupProductByGUID(this.currentXNT.name);
						this.currentObj.transform.position = new Vector3(this.tempPinHuaObj.transform.position.x, 0f, this.tempPinHuaObj.transform.position.z);
						// The group coordinate is written as x_z_ with a trailing separator, each
						// value times exceptNum, from the object's local position.
						houseGroupProductByGUID.coordinate = this.currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + this.currentObj.transform.localPosition.z * ShareMethods.exceptNum + "_";
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts a world x–z point to plan units and tests it against the clicked room's wall list.
	/// Returns that room's 3D floor object when TriangleInPolygonOuterOther reports false;
	/// otherwise, or when no room is found, returns null. Only the currently clicked room is
	/// considered.
	/// </summary>
	private GameObject CurrentMovePointInWhereRoomInter(Vector2 vec)
	{
		vec = new Vector2(vec.x * ShareMethods.exceptNum, vec.y * ShareMethods.exceptNum);
		RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if (roomDtoDataByGUID != null && !ShareMethods.TriangleInPolygonOuterOther(roomDtoDataByGUID.WallGUIDList, vec))
		{
			GameObject floorObj = null;
			GameObject ceilObj = null;
			ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(roomDtoDataByGUID.gUID, out ceilObj, out floorObj);
			return floorObj;
		}
		return null;
	}

	/// <summary>
	/// Finishes the main drag. It does nothing in ceiling-drawing state, when locked, or when
	/// isDrag is false. Otherwise it re-enables camera orbit, commits the final position, and
	/// clears the per-drag fields.
	/// </summary>
	public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos)
	{
		if (DrawCeilingPartition.current.isDrawCeilingState)
		{
			return;
		}
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("chouse3d_drag OnDragMoveEnd begin");
		if (CHouse3D_Drag.isEnabled)
		{
			if (this.isDrag)
			{
				// Cleared first, so the early returns below still end the drag and restore the
				// camera.
				this.isDrag = false;
				GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
				if (this.currentXNT == null)
				{
					return;
				}
				if (this.currentObj == null)
				{
					return;
				}
				FurnitureInfo3D furnitureInfo = this.currentXNT.GetComponent<FurnitureInfo3D>();
				if (furnitureInfo != null)
				{
					// Objects tinted with overColor during the drag are painted white again and
					// forgotten.
					if (CHouse3D_Drag.greenColorGObjs != null && CHouse3D_Drag.greenColorGObjs.Count > 0)
					{
						foreach (GameObject coloredObj in CHouse3D_Drag.greenColorGObjs)
						{
							if (!(coloredObj == null))
							{
								CHouse3D_Drag.setObjectColorWithChild(coloredObj, CHouse3D_Drag.cWhite);
							}
						}
						CHouse3D_Drag.greenColorGObjs.Clear();
					}
					if (furnitureInfo.boDaXianDto == null)
					{
						RoomProductDto productDataByGUID = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
						// PinHua products: the 2D object is placed at the stored x_z coordinate
						// with z set to -6.
						if (productDataByGUID != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(productDataByGUID))
						{
							GameObject productGObj = ShareMethods.GetProductGObj(furnitureInfo.myProGUID);
							if (productGObj != null)
							{
								float x = float.Parse(productDataByGUID.coordinate.Split(new char[]
								{
									'_'
								})[0]);
								float y = float.Parse(productDataByGUID.coordinate.Split(new char[]
								{
									'_'
								})[1]);
								productGObj.transform.localPosition = new Vector3(x, y, -6f);
							}
						}
						else
						{
							// Second record of relative product positions, matching the call made
							// at drag start.
							if (furnitureInfo.myType == 0 && productDataByGUID != null)
							{
								GameObject product3DGObj = ShareMethods.GetProduct3DGObj(furnitureInfo.myProGUID);
								if (product3DGObj != null)
								{
									CHouse2D_API.RecordOnProductsRelativePos(product3DGObj, false, false);
								}
							}
							if (this.currentObj != null)
							{
								// Floor-bound items pass their final object to CHouse2D_API.
								// Linked bedding is finished the same way, and its tracking is
								// cleared.
								if (this.raytag == "untagged")
								{
									CHouse2D_API.MoveProductEnd(this.currentObj.gameObject);
									if (this.isBeddingInBed)
									{
										CHouse2D_API.MoveProductEnd(this.cBeddingInBedObj3D);
										this.isBeddingInBed = false;
										this.cBeddingInBedObj2D = null;
										this.cBeddingInBedObj3D = null;
									}
								}
								else if (furnitureInfo.myType == 0 && productDataByGUID != null)
								{
									RoomProductDto productDataByGUID2 = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
									if (productDataByGUID2 == null)
									{
										return;
									}
									Products products = CSencesController.Instance.fnGetProducts(productDataByGUID2.productID);
									// halfDepth is the first model's Weight divided by exceptNum,
									// by 10 and by 2 for ChuangLian and ZaoXinQiang sorts. Every
									// other sort keeps 0.
									float halfDepth = 0f;
									if (products != null)
									{
										ProduceSortList proSort = products.proSort;
										if (proSort != ProduceSortList.defaultChuangLianID && proSort != ProduceSortList.defaultZaoXinQiang)
										{
											if (proSort == ProduceSortList.default3DWallParentID || proSort == ProduceSortList.defaultShiGaoXian)
											{
												halfDepth = 0f;
											}
										}
										else
										{
											halfDepth = (float)products.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
										}
									}
									// Translate moves in local space. The object steps back by
									// halfDepth, its coordinate and marginFloor are read there,
									// and it steps forward again. The stored point therefore lies
									// half the depth behind the object, while the 3D object stays
									// where it was.
									this.currentObj.transform.Translate(Vector3.back * halfDepth);
									Vector3 localPosition = this.currentObj.localPosition;
									// Example: a local position of (1.2, 0.9, 3.4) stores the
									// coordinate as 1.2·exceptNum_3.4·exceptNum and marginFloor as
									// 0.9·exceptNum.
									productDataByGUID2.coordinate = localPosition.x * ShareMethods.exceptNum + "_" + localPosition.z * ShareMethods.exceptNum;
									productDataByGUID2.marginFloor = localPosition.y * ShareMethods.exceptNum;
									this.currentObj.transform.Translate(Vector3.forward * halfDepth);
								}
								CHouse3D_Drag.lastPosition = this.currentObj.position;
								// With isDragEndCall true, setDoorTransform also places the 2D
								// counterpart by way of accurateDraw2DParent.
								this.setDoorTransform(furnitureInfo, true);
								if (furnitureInfo.myType == 0 && productDataByGUID != null)
								{
									RoomProductDto productDataByGUID3 = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
									if (productDataByGUID3 != null)
									{
										// A wall-related check for the moved product runs last, on
										// the record fetched again by GUID.
										ShareMethods.shareMethods.check3DQiangShiPoint(this.currentObj.gameObject, productDataByGUID3);
									}
								}
							}
						}
					}
				}
				else if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(this.currentXNT.name) != null)
				{
					// Group products: the 2D group node is placed at the group's x_z coordinate
					// with z set to -6.
					HouseGroupProduct houseGroupProductByGUID = ShareMethods.shareMethods.GetHouseGroupProductByGUID(this.currentXNT.name);
					GameObject groupNodeObjIn2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(houseGroupProductByGUID.GUID);
					string[] coordParts = houseGroupProductByGUID.coordinate.Split(new char[]
					{
						'_'
					});
					if (groupNodeObjIn2D != null)
					{
						groupNodeObjIn2D.transform.localPosition = new Vector3(float.Parse(coordParts[0]), float.Parse(coordParts[1]), -6f);
					}
				}
				// Per-drag state is dropped and the helper object destroyed, so the next Begin
				// must set everything up again.
				CHouse3D_Drag.isTriggerStay = false;
				this.currentXNT = null;
				this.currentObj = null;
				this.wallPoint = Vector3.zero;
				if (this.tempPinHuaObj != null)
				{
					UnityEngine.Object.Destroy(this.tempPinHuaObj);
					this.tempPinHuaObj = null;
				}
				this._curMovePro = null;
				this._curMoveDoor = null;
				this._curMoveWin = null;
				this._curMoveHole = null;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("chouse3d_drag OnDragMoveEnd end");
	}

	/// <summary>
	/// Starts a light drag. Every hit of the ray is checked, and only a MyLightTag hit whose parent
	/// is the light currently selected in CHouse3D counts. That parent is the object moved, and the
	/// first match ends the search.
	/// </summary>
	public void OnDragMyLightBegin(int fingerIndex, Vector2 fingerPos)
	{
		this.currentObj = null;
		this.currentXNT = null;
		this.raytag = null;
		this.isDragTaiYang = false;
		this.curDragLightDto = null;
		this.curDragLightInRoom = null;
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(fingerPos);
		RaycastHit[] hits = Physics.RaycastAll(ray, 10000f);
		foreach (RaycastHit raycastHit in hits)
		{
			if (raycastHit.transform.CompareTag("MyLightTag") && CHouse3D.cHouse3D.curTapOneSelectLight != null && raycastHit.transform.parent.name == CHouse3D.cHouse3D.curTapOneSelectLight.name)
			{
				Debug.Log("666");
				this.isDrag = true;
				GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
				this.curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
				this.currentObj = raycastHit.transform.parent;
				this.raytag = "MyLightTag";
				// The object named taiyang is handled through the room's sunDto. Any other name is
				// looked up as a LightDto in the clicked room.
				if (this.currentObj.name == "taiyang")
				{
					this.isDragTaiYang = true;
				}
				else
				{
					this.curDragLightDto = ShareMethods.getLightByName(this.curDragLightInRoom, this.currentObj.name);
				}
				// The plane passes through the light and extends along its local right and
				// forward.
				this.v1 = this.currentObj.transform.position;
				this.v2 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
				this.v3 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
				this.l1 = GlobalObject.camera3D.transform.position;
				this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
				Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
				this.mouseOffset = this.currentObj.position - linePlanePoint;
				float maxRadius = 0f;
				// The room centre is kept in curDragLightInRoomCenter, and maxRadius is dropped.
				this.curDragLightInRoomCenter = ShareMethods.GetRoomCenter(this.curDragLightInRoom, out maxRadius);
				break;
			}
		}
	}

	/// <summary>
	/// Moves the light to the plane point plus the offset, then casts straight down from its
	/// localPosition. If nothing below is named LightRange, the previous position is restored, so
	/// the light can only move where such an object lies below it.
	/// </summary>
	public void onDragMyLightUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (this.currentObj != null && this.raytag == "MyLightTag")
		{
			this.l1 = GlobalObject.camera3D.transform.position;
			this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
			Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
			Vector3 draggedPosition = linePlanePoint + this.mouseOffset;
			Vector3 position = new Vector3(this.currentObj.position.x, this.currentObj.position.y, this.currentObj.position.z);
			this.currentObj.position = draggedPosition;
			bool outsideLightRange = true;
			RaycastHit[] hits = Physics.RaycastAll(this.currentObj.localPosition, Vector3.down, 10000f);
			foreach (RaycastHit raycastHit in hits)
			{
				if (raycastHit.transform != null && raycastHit.transform.name == "LightRange")
				{
					outsideLightRange = false;
					break;
				}
			}
			if (outsideLightRange)
			{
				this.currentObj.position = position;
			}
			// The arrow helper follows the light while it is active.
			if (GlobalObject.threeDJianTou.activeSelf)
			{
				GlobalObject.threeDJianTou.transform.localPosition = this.currentObj.localPosition;
			}
		}
	}

	/// <summary>
	/// Ends a light drag. It restores orbit even when nothing was dragged, then writes the final
	/// local x and z, each times exceptNum, as x_z into the sun or light record.
	/// </summary>
	public void onDragMyLightEnd(int fingerIndex, Vector2 fingerPos)
	{
		this.isDrag = false;
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		if (this.currentObj != null && this.raytag == "MyLightTag")
		{
			if (this.isDragTaiYang)
			{
				this.curDragLightInRoom.sunDto.coordinate = this.currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + this.currentObj.transform.localPosition.z * ShareMethods.exceptNum;
				return;
			}
			this.curDragLightDto.coordinate = this.currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + this.currentObj.transform.localPosition.z * ShareMethods.exceptNum;
		}
	}

	/// <summary>
	/// Works like the light begin, but takes the first hit tagged QuanJingXiangJi and moves that
	/// object itself, with no selection check.
	/// </summary>
	public void OnDragQuanJingCameraBegin(int fingerIndex, Vector2 fingerPos)
	{
		this.currentObj = null;
		this.currentXNT = null;
		this.raytag = null;
		this.isDragTaiYang = false;
		this.curDragLightDto = null;
		this.curDragLightInRoom = null;
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(fingerPos);
		RaycastHit[] hits = Physics.RaycastAll(ray, 10000f);
		foreach (RaycastHit raycastHit in hits)
		{
			if (raycastHit.transform.CompareTag("QuanJingXiangJi"))
			{
				Debug.Log("777");
				this.isDrag = true;
				GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
				this.curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
				this.currentObj = raycastHit.transform;
				this.raytag = "QuanJingXiangJi";
				this.v1 = this.currentObj.transform.position;
				this.v2 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.right * 10f);
				this.v3 = this.currentObj.transform.position + this.currentObj.TransformDirection(Vector3.forward * 10f);
				this.l1 = GlobalObject.camera3D.transform.position;
				this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
				Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
				this.mouseOffset = this.currentObj.position - linePlanePoint;
				break;
			}
		}
	}

	/// <summary>
	/// Moves the object the same way as a light, but reverts unless a downward cast finds something
	/// tagged Floor.
	/// </summary>
	public void onDragQuanJingCameraUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (this.currentObj != null && this.raytag == "QuanJingXiangJi")
		{
			this.l1 = GlobalObject.camera3D.transform.position;
			this.l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f));
			Vector3 linePlanePoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(this.l1, this.l2, this.v1, this.v2, this.v3);
			Vector3 draggedPosition = linePlanePoint + this.mouseOffset;
			Vector3 position = new Vector3(this.currentObj.position.x, this.currentObj.position.y, this.currentObj.position.z);
			this.currentObj.position = draggedPosition;
			bool offFloor = true;
			RaycastHit[] hits = Physics.RaycastAll(this.currentObj.localPosition, Vector3.down, 10000f);
			foreach (RaycastHit raycastHit in hits)
			{
				if (raycastHit.transform != null && raycastHit.transform.CompareTag("Floor"))
				{
					offFloor = false;
					break;
				}
			}
			if (offFloor)
			{
				this.currentObj.position = position;
			}
		}
	}

	/// <summary>
	/// Only restores the camera; no position is written to any record.
	/// </summary>
	public void onDragQuanJingCameraEnd(int fingerIndex, Vector2 fingerPos)
	{
		this.isDrag = false;
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
	}

	/// <summary>
	/// Pins doors, windows and holes to their placement rules after a move, updates their plan
	/// distance, and syncs their 2D objects. It needs _curWall and the matching _curMove record set
	/// by Begin. ZaoXinQiang items only get their height reset to zeroY. Other sorts are left
	/// alone.
	/// </summary>
	private void setDoorTransform(FurnitureInfo3D fi, bool isDragEndCall)
	{
		if (fi == null)
		{
			return;
		}
		switch (fi.myProSort)
		{
		case ProduceSortList.defaultMenID:
		case ProduceSortList.defaultChuangID:
		case ProduceSortList.defaultLuoDiChuangID:
		case ProduceSortList.defultYangTai:
		case ProduceSortList.defaultWallHole:
			if (fi != null && this._curWall != null)
			{
				if (fi.myProSort == ProduceSortList.defaultMenID)
				{
					// Doors keep their stored floor margin as their height. distanceFromStart is
					// the plan distance from the wall's begin point to the door.
					this.currentObj.transform.position = new Vector3(this.currentObj.transform.position.x, (float)this._curMoveDoor.marginFloor / ShareMethods.exceptNum, this.currentObj.transform.position.z);
					RoomPointDto wallBegin = null;
					RoomPointDto wallEnd = null;
					ShareMethods.GetWallBeginAndEndPoint(this._curWall, out wallBegin, out wallEnd);
					Vector2 planPos = new Vector2(this.currentObj.transform.position.x * ShareMethods.exceptNum, this.currentObj.transform.position.z * ShareMethods.exceptNum);
					this._curMoveDoor.distanceFromStart = Vector2.Distance(new Vector2((float)wallBegin.x, (float)wallBegin.y), planPos);
					// The 2D door is found by the part of the 3D object's name before its first
					// underscore.
					GameObject winAndDoor2DGObj = ShareMethods.GetWinAndDoor2DGObj(this.currentObj.name.Split(new char[]
					{
						'_'
					})[0]);
					if (winAndDoor2DGObj != null)
					{
						if (isDragEndCall)
						{
							// Setting parent keeps the world pose. Placing localPosition under
							// accurateDraw2DParent and then switching back to the old parent
							// therefore leaves the 2D object at the plan point of
							// accurateDraw2DParent's space.
							Transform parent = winAndDoor2DGObj.transform.parent.transform;
							winAndDoor2DGObj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
							winAndDoor2DGObj.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj.transform.localPosition.z);
							winAndDoor2DGObj.transform.parent = parent;
						}
						else
						{
							winAndDoor2DGObj.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj.transform.localPosition.z);
						}
					}
				}
				else if (fi.dtoParms.proSort == ProduceSortList.defaultWallHole)
				{
					// Holes sit at zeroY, and that height is also stored as their marginFloor.
					this.currentObj.transform.position = new Vector3(this.currentObj.transform.position.x, ShareMethods.zeroY, this.currentObj.transform.position.z);
					RoomPointDto wallBegin = null;
					RoomPointDto wallEnd = null;
					ShareMethods.GetWallBeginAndEndPoint(this._curWall, out wallBegin, out wallEnd);
					Vector2 planPos = new Vector2(this.currentObj.transform.position.x * ShareMethods.exceptNum, this.currentObj.position.z * ShareMethods.exceptNum);
					this._curMoveHole.distanceFromStart = Vector2.Distance(new Vector2((float)wallBegin.x, (float)wallBegin.y), planPos);
					this._curMoveHole.marginFloor = ShareMethods.zeroY;
					GameObject winAndDoor2DGObj2 = ShareMethods.GetWinAndDoor2DGObj(this.currentObj.name);
					if (winAndDoor2DGObj2 != null)
					{
						if (isDragEndCall)
						{
							Transform parent2 = winAndDoor2DGObj2.transform.parent.transform;
							winAndDoor2DGObj2.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
							winAndDoor2DGObj2.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj2.transform.localPosition.z);
							winAndDoor2DGObj2.transform.parent = parent2;
						}
						else
						{
							winAndDoor2DGObj2.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj2.transform.localPosition.z);
						}
					}
				}
				else
				{
					// Windows: the distance uses fi.furniture's position. LuoDiChuang and YangTai
					// keep their stored margin as height; other windows store their current height
					// as marginFloor.
					RoomPointDto wallBegin = null;
					RoomPointDto wallEnd = null;
					ShareMethods.GetWallBeginAndEndPoint(this._curWall, out wallBegin, out wallEnd);
					Vector2 planPos = new Vector2(fi.furniture.transform.position.x * ShareMethods.exceptNum, fi.furniture.transform.position.z * ShareMethods.exceptNum);
					this._curMoveWin.distanceFromStart = Vector2.Distance(new Vector2((float)wallBegin.x, (float)wallBegin.y), planPos);
					if (fi.dtoParms.proSort == ProduceSortList.defaultLuoDiChuangID || fi.dtoParms.proSort == ProduceSortList.defultYangTai)
					{
						this.currentObj.transform.position = new Vector3(this.currentObj.transform.position.x, (float)this._curMoveWin.marginFloor / ShareMethods.exceptNum, this.currentObj.transform.position.z);
					}
					else
					{
						this._curMoveWin.marginFloor = fi.furniture.transform.position.y * ShareMethods.exceptNum;
					}
					GameObject winAndDoor2DGObj3 = ShareMethods.GetWinAndDoor2DGObj(this.currentObj.name);
					if (winAndDoor2DGObj3 != null)
					{
						if (isDragEndCall)
						{
							// With provider version 2, YangTai 2D objects are also raised in local
							// y by the second realSize field divided by 10 and by 2. Example: a
							// depth of 240 gives 12.
							if (ShareMethods.currentProgramData.ProviderVersion == 2)
							{
								float depth = 0f;
								FurnitureInfo3D windowInfo = winAndDoor2DGObj3.GetComponent<FurnitureInfo3D>();
								RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(windowInfo.myProGUID);
								if (windowInfo.dtoParms.proSort == ProduceSortList.defultYangTai)
								{
									if (roomWallWindowDto != null)
									{
										string[] sizeParts = roomWallWindowDto.realSize.Split(new char[]
										{
											'_'
										});
										depth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeParts[1]);
									}
									Transform parent3 = winAndDoor2DGObj3.transform.parent.transform;
									winAndDoor2DGObj3.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
									winAndDoor2DGObj3.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj3.transform.localPosition.z);
									winAndDoor2DGObj3.transform.parent = parent3;
									float halfDepth = depth / 10f / 2f;
									winAndDoor2DGObj3.transform.localPosition = new Vector3(winAndDoor2DGObj3.transform.localPosition.x, winAndDoor2DGObj3.transform.localPosition.y + halfDepth, winAndDoor2DGObj3.transform.localPosition.z);
								}
								else
								{
									Transform parent4 = winAndDoor2DGObj3.transform.parent.transform;
									winAndDoor2DGObj3.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
									winAndDoor2DGObj3.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj3.transform.localPosition.z);
									winAndDoor2DGObj3.transform.parent = parent4;
								}
							}
							else
							{
								Transform parent5 = winAndDoor2DGObj3.transform.parent.transform;
								winAndDoor2DGObj3.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
								winAndDoor2DGObj3.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj3.transform.localPosition.z);
								winAndDoor2DGObj3.transform.parent = parent5;
							}
						}
						else
						{
							winAndDoor2DGObj3.transform.localPosition = new Vector3(planPos.x, planPos.y, winAndDoor2DGObj3.transform.localPosition.z);
						}
					}
				}
			}
			// The wall mesh is rebuilt after each move of these sorts while a wall is known.
			if (this._curWall != null)
			{
				CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(this._curWall);
			}
			break;
		case ProduceSortList.defaultZaoXinQiang:
			// ZaoXinQiang items are dropped to zeroY and keep their x and z.
			this.currentObj.transform.position = new Vector3(this.currentObj.transform.position.x, ShareMethods.zeroY, this.currentObj.transform.position.z);
			break;
		}
	}

	/// <summary>
	/// Checks a candidate position for doors, windows and holes (myType above 0 with _curWall set).
	/// Other targets get true; a missing currentXNT gives false. Both ends of the object, half its
	/// realSize width from the centre along the wall, must lie on the wall segment. Otherwise the
	/// object is snapped and false is returned, so callers do not apply the candidate.
	/// </summary>
	private bool isInRoomWall(Vector3 newcurrentObj)
	{
		if (this.currentXNT == null)
		{
			return false;
		}
		FurnitureInfo3D furnitureInfo = this.currentXNT.GetComponent<FurnitureInfo3D>();
		if (furnitureInfo.myType > 0 && this._curWall != null)
		{
			RoomPointDto wallBegin = null;
			RoomPointDto wallEnd = null;
			ShareMethods.GetWallBeginAndEndPoint(this._curWall, out wallBegin, out wallEnd);
			float halfWidth = 0f;
			float windowHeight = 0f;
			float depth = 0f;
			switch (furnitureInfo.myType)
			{
			case 1:
			{
				RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(furnitureInfo.myProGUID);
				halfWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(roomWallDoorDto.realSize.Split(new char[]
				{
					'_'
				})[0]) / 2f;
				depth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(roomWallDoorDto.realSize.Split(new char[]
				{
					'_'
				})[1]);
				break;
			}
			case 2:
			{
				RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(furnitureInfo.myProGUID);
				halfWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(roomWallWindowDto.realSize.Split(new char[]
				{
					'_'
				})[0]) / 2f;
				windowHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(roomWallWindowDto.realSize.Split(new char[]
				{
					'_'
				})[2]);
				break;
			}
			case 3:
			{
				RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(furnitureInfo.myProGUID);
				halfWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(roomWallHoleDto.realSize.Split(new char[]
				{
					'_'
				})[0]) / 2f;
				break;
			}
			}
			// Works in plan units: the wall points as stored, the candidate times exceptNum, and
			// the half-width divided by furnitureScale, split along the wall's angle in degrees.
			Vector2 start = new Vector2((float)wallBegin.x, (float)wallBegin.y);
			Vector2 end = new Vector2((float)wallEnd.x, (float)wallEnd.y);
			float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
			float halfWidthX = halfWidth / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * wallAngle);
			float halfWidthZ = halfWidth / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * wallAngle);
			Vector2 firstEnd = new Vector2(newcurrentObj.x * ShareMethods.exceptNum + halfWidthX, newcurrentObj.z * ShareMethods.exceptNum + halfWidthZ);
			Vector2 secondEnd = new Vector2(newcurrentObj.x * ShareMethods.exceptNum - halfWidthX, newcurrentObj.z * ShareMethods.exceptNum - halfWidthZ);
			// A point lies on the segment when its distances to both ends add up to the wall
			// length; an excess above 2 counts as off the wall. Example: on a 400-long wall, a
			// collinear point 10 past the end gives 410 + 10 - 400 = 20.
			if (Mathf.Abs(Vector2.Distance(start, firstEnd) + Vector2.Distance(firstEnd, end) - Vector2.Distance(start, end)) > 2f)
			{
				// Snaps to the point GetPointByMarginSegmentBeginPointTo2D returns for a margin
				// equal to the half-width, keeping the current height.
				Vector2 snapPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(start, end, halfWidth / ShareMethods.furnitureScale);
				this.currentObj.localPosition = new Vector3(snapPoint.x / ShareMethods.exceptNum, this.currentObj.localPosition.y, snapPoint.y / ShareMethods.exceptNum);
				// With provider version 2 the snapped object is pushed back by half its depth,
				// depth/exceptNum/Scale/2. For windows and holes depth stays 0, so only doors move.
				if (ShareMethods.currentProgramData.ProviderVersion == 2)
				{
					float halfDepth = depth / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
					this.currentObj.localPosition += this.currentObj.TransformDirection(Vector3.forward * -halfDepth);
				}
				return false;
			}
			if (Mathf.Abs(Vector2.Distance(start, secondEnd) + Vector2.Distance(secondEnd, end) - Vector2.Distance(start, end)) > 2f)
			{
				// When the second end is off, the margin is the wall length minus the half-width.
				Vector2 snapPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(start, end, Vector2.Distance(start, end) - halfWidth / ShareMethods.furnitureScale);
				this.currentObj.localPosition = new Vector3(snapPoint.x / ShareMethods.exceptNum, this.currentObj.localPosition.y, snapPoint.y / ShareMethods.exceptNum);
				if (ShareMethods.currentProgramData.ProviderVersion == 2)
				{
					float halfDepth = depth / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
					this.currentObj.localPosition += this.currentObj.TransformDirection(Vector3.forward * -halfDepth);
				}
				return false;
			}
			// Windows also stay between the floor and the house height. windowHeight holds the window
			// height from the third realSize field, so the top edge cannot pass houseHeight.
			if (furnitureInfo.myType == 2)
			{
				// A window below 0 is placed at the candidate x and z with height 0.
				if (newcurrentObj.y < 0f)
				{
					this.currentObj.position = new Vector3(newcurrentObj.x, 0f, newcurrentObj.z);
					return false;
				}
				if (newcurrentObj.y + windowHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale > (float)ShareMethods.currentProgramData.houseHeight)
				{
					this.currentObj.position = new Vector3(newcurrentObj.x, (float)ShareMethods.currentProgramData.houseHeight - windowHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, newcurrentObj.z);
					return false;
				}
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Uses the same two-end test as isInRoomWall, with length as the half-extent, but without
	/// snapping or the window height check. Returns true only when both ends are within the 2-unit
	/// tolerance of the wall segment.
	/// </summary>
	private bool isInRoomWalls(Vector3 newcurrentObj, float length)
	{
		RoomPointDto wallBegin = null;
		RoomPointDto wallEnd = null;
		ShareMethods.GetWallBeginAndEndPoint(this._curWall, out wallBegin, out wallEnd);
		Vector2 start = new Vector2((float)wallBegin.x, (float)wallBegin.y);
		Vector2 end = new Vector2((float)wallEnd.x, (float)wallEnd.y);
		float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
		float halfWidthX = length / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * wallAngle);
		float halfWidthZ = length / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * wallAngle);
		Vector2 firstEnd = new Vector2(newcurrentObj.x * ShareMethods.exceptNum + halfWidthX, newcurrentObj.z * ShareMethods.exceptNum + halfWidthZ);
		Vector2 secondEnd = new Vector2(newcurrentObj.x * ShareMethods.exceptNum - halfWidthX, newcurrentObj.z * ShareMethods.exceptNum - halfWidthZ);
		return Mathf.Abs(Vector2.Distance(start, firstEnd) + Vector2.Distance(firstEnd, end) - Vector2.Distance(start, end)) <= 2f && Mathf.Abs(Vector2.Distance(start, secondEnd) + Vector2.Distance(secondEnd, end) - Vector2.Distance(start, end)) <= 2f;
	}

	/// <summary>
	/// Depth-first search from go for the first object whose lowercased name contains xnt. That
	/// object's MeshRenderer, added when absent, is disabled before the object is returned; null
	/// when none is found.
	/// </summary>
	public static GameObject getXNT(GameObject go)
	{
		if (go != null && go.name.ToLower().Contains("xnt"))
		{
			MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
			if (meshRenderer == null)
			{
				meshRenderer = go.AddComponent<MeshRenderer>();
			}
			meshRenderer.enabled = false;
			return go;
		}
		if (go != null)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject xnt = CHouse3D_Drag.getXNT(go.transform.GetChild(i).gameObject);
				if (xnt != null)
				{
					return xnt;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Depth-first search for the first object whose name contains _Floor, matched
	/// case-sensitively; null when none is found.
	/// </summary>
	public static GameObject getFloor(GameObject go)
	{
		if (go != null && go.name.Contains("_Floor"))
		{
			return go;
		}
		if (go != null)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject floor = CHouse3D_Drag.getFloor(go.transform.GetChild(i).gameObject);
				if (floor != null)
				{
					return floor;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Paints go and all its descendants. Any object painted with overColor is remembered once in
	/// greenColorGObjs, so OnDragMoveEnd can paint it white again. Renderer.material gives each
	/// renderer its own material instance, so other objects sharing the material keep their colour.
	/// </summary>
	public static void setObjectColorWithChild(GameObject go, Color c)
	{
		if (!CHouse3D_Drag.greenColorGObjs.Contains(go) && c == CHouse3D_Drag.overColor)
		{
			CHouse3D_Drag.greenColorGObjs.Add(go);
		}
		if (go != null && go.GetComponent<Renderer>() != null)
		{
			go.GetComponent<Renderer>().material.color = c;
		}
		for (int i = 0; i < go.transform.childCount; i++)
		{
			CHouse3D_Drag.setObjectColorWithChild(go.transform.GetChild(i).gameObject, c);
		}
	}

	/// <summary>
	/// Paints only go itself, without recursion and without recording it in greenColorGObjs.
	/// </summary>
	public static void setObjectColor(GameObject go, Color c)
	{
		if (go != null && go.GetComponent<Renderer>() != null)
		{
			go.GetComponent<Renderer>().material.color = c;
		}
	}

	/// <summary>
	/// Set when a Begin succeeds. The main Update and End do nothing without it, and End clears it.
	/// </summary>
	[HideInInspector]
	public bool isDrag;

	public static CHouse3D_Drag current;

	public static GameObject tmpTransform;

	/// <summary>
	/// Global gate: while false, the main Begin only clears the target, and the main Update and End
	/// do nothing.
	/// </summary>
	public static bool isEnabled = true;

	/// <summary>
	/// Helper object for PinHua and group drags, created in Begin and destroyed in End.
	/// </summary>
	private GameObject tempPinHuaObj;

	/// <summary>
	/// Transform that actually moves. It can differ from currentXNT, for example the grandparent of
	/// the hit for ordinary furniture.
	/// </summary>
	private Transform currentObj;

	/// <summary>
	/// l1 is the camera position and l2 the finger's world point; together they form the line that
	/// is intersected with the plane.
	/// </summary>
	private Vector3 l1;

	private Vector3 l2;

	/// <summary>
	/// The three points v1, v2 and v3 span the drag plane.
	/// </summary>
	private Vector3 v1;

	private Vector3 v2;

	private Vector3 v3;

	/// <summary>
	/// The grab offset, or the previous finger point for ceiling partitions.
	/// </summary>
	private Vector3 mouseOffset;

	/// <summary>
	/// Previous position for step-based moves; an x of -5000 means none yet.
	/// </summary>
	public static Vector3 lastPosition;

	/// <summary>
	/// The object whose FurnitureInfo3D and name decide how Update and End treat the drag.
	/// </summary>
	private GameObject currentXNT;

	public static bool isTriggerStay = false;

	/// <summary>
	/// Size string copied from the dragged record in Begin.
	/// </summary>
	private string realSize;

	private RoomProductDto _curMovePro;

	private RoomWallDoorDto _curMoveDoor;

	private RoomWallWindowDto _curMoveWin;

	private RoomWallHoleDto _curMoveHole;

	/// <summary>
	/// Wall of the dragged door, window or hole, or of a wall-bound product.
	/// </summary>
	private RoomWallDto _curWall;

	private bool isBeddingInBed = false;

	private Vector3 objPoint = Vector3.zero;

	private Vector3 wallPoint = Vector3.zero;

	private RoomProductDto cBeddingInBedDto;

	private GameObject cBeddingInBedObj3D;

	private GameObject cBeddingInBedObj2D;

	private GameObject onPressDownGameobject;

	public static Color overColor = Color.green;

	public static Color outColor = new Color(1f, 1f, 1f);

	public static Color cWhite = Color.white;

	/// <summary>
	/// Objects tinted with overColor that OnDragMoveEnd paints white again.
	/// </summary>
	private static List<GameObject> greenColorGObjs = new List<GameObject>();

	/// <summary>
	/// Lowercased tag in the main drag. The light and camera handlers set 'MyLightTag' and
	/// 'QuanJingXiangJi' verbatim, and their Update handlers compare against those exact strings.
	/// </summary>
	private string raytag = string.Empty;

	/// <summary>
	/// True when the dragged light is the taiyang object, so End writes to the room's sunDto.
	/// </summary>
	private bool isDragTaiYang = false;

	private LightDto curDragLightDto = null;

	/// <summary>
	/// Room that was clicked when the light or QuanJingXiangJi drag began.
	/// </summary>
	private RoomDto curDragLightInRoom = null;

	private Vector2 curDragLightInRoomCenter = Vector2.zero;
}
