/*
 * Tracks the object selected in the 2D plan view, such as furniture, a door, window, hole or
 * light. It outlines the selection with GL in OnPostRender and, while it is dragged, builds
 * dimension lines to the surrounding walls and labels them in OnGUI. OnDragMoveBegin picks the
 * object under the finger, cycling through stacked objects on repeated taps at the same spot, and
 * sets currentDrawLine2DProductObj and showWallSize. OnDragMoveUpDate rebuilds wallSizeLines
 * through refreshWallSize or refreshDoorWallSize, and OnDragMoveEnd clears them. The four lines
 * are the shared members of the static wallLineJoint, overwritten on every refresh. In
 * group-building mode, onTapChooseBegin toggles products, their top-level group, the items on top
 * of them and their bedding in ShareMethods.currentGroupObjs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DrawLineTo2D : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at whichever instance woke last; other scripts reach this
	/// component through it.
	/// </summary>
	public static DrawLineTo2D current;
	/// <summary>
	/// One shared instance whose up, down, left and right members are overwritten through setValue
	/// on every refresh. wallSizeLines holds references to these same four members rather than new
	/// objects.
	/// </summary>
	public static OnWallLineJoint wallLineJoint = new OnWallLineJoint ();
	public static bool showObjectBounds = false;
	public static List<LineJoint> furnitureBounds = new List<LineJoint> ();
	/// <summary>
	/// Gates both the OnGUI labels and drawWallSize in OnPostRender. It is set true on selection or
	/// drag begin and false in OnDragMoveEnd.
	/// </summary>
	public bool showWallSize;
	/// <summary>
	/// Cleared and refilled on each drag update with the four members of wallLineJoint, in the
	/// order up, down, left, right.
	/// </summary>
	public List<LineJoint> wallSizeLines = new List<LineJoint>();
	public GUISkin skin;
	public Material matGL;
	/// <summary>
	/// matGreen is used for the selection outlines and matGL for the red dimension lines.
	/// </summary>
	public Material matGreen;
    /// <summary>
    /// The selected object. Its GameObject name is used as the product GUID in ShareMethods
    /// lookups.
    /// </summary>
    public GameObject currentDrawLine2DProductObj;
	/// <summary>
	/// Remembers the furniture outlined last, so that when the selection moves to a differently
	/// named object the old group's tint can be reset to white.
	/// </summary>
	GameObject lastDrawLine2DProductObj;
	/// <summary>
	/// The surface the selection sits on. refreshWallSize accepts a raycast hit only when the hit
	/// name's part before the first underscore matches this object's name.
	/// </summary>
	GameObject parentWall;
	/// <summary>
	/// Receives the hit point of the matching surface in refreshWallSize.
	/// </summary>
	Vector3 wallPoint = Vector3.zero;
	/// <summary>
	/// Size in GUI pixels of each dimension label rectangle, which is centred on the projected
	/// midpoint.
	/// </summary>
	float labelWidth = 240;
	float labelHeight = 60;
	/// <summary>
	/// When true and the selected furniture belongs to a group, OnPostRender shows the group delete
	/// button and places it at the group's max corner.
	/// </summary>
	public bool isGroupAndShowDeleteBtn = false;
	[HideInInspector]
	public List<GameObject> allTapGObjs = new List<GameObject>();
	/// <summary>
	/// Index into allTapGObjs for tap cycling. It is incremented on each repeat tap and wraps to 0.
	/// </summary>
	int curTapNum = 0;
	[HideInInspector]
	public Vector2 lastTapPos = Vector2.zero;
	/// <summary>
	/// Opening data for the object being dragged, chosen by FurnitureInfo3D.myType (1 door, 2
	/// window, 3 hole) in OnDragMoveBegin. refreshDoorWallSize reads its realSize to get the
	/// opening width.
	/// </summary>
	private RoomWallDoorDto curDragDoor;
	private RoomWallWindowDto curDragWin;
	private RoomWallHoleDto curDragHole;
	//产品底部长宽中点 计算坐标
	Vector2 proLengthCenter = Vector2.zero;
	/// <summary>
	/// World point at the centre of the product's right edge (P2–P3), where the width label is
	/// drawn.
	/// </summary>
	Vector2 proWidthCenter = Vector2.zero;

	/// <summary>
	/// World-space corners of the product's widget rectangle, filled only by setProSizePoint. P1 is
	/// bottom-left, P2 bottom-right, P3 top-right and P4 top-left in the product's local frame.
	/// drawLineByPoint outlines whatever values were stored last.
	/// </summary>
	Vector2 proP1Position = Vector2.zero;
	Vector2 proP2Position = Vector2.zero;
	Vector2 proP3Position = Vector2.zero;
	Vector2 proP4Position = Vector2.zero;

	/// <summary>
	/// drawLine turns this into a half-thickness of lineWidth*0.5/Screen.width world units. For
	/// example, on a 1920-wide screen that is 10*0.5/1920 ≈ 0.0026.
	/// </summary>
	int lineWidth = 10;
	public DrawLineTo2D(){
	}

	void Awake(){
		current = this;
	}
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Has two modes. With isShowMarginWall it labels each visible, labelled wall-size line with
	/// its length at the line's screen midpoint. Otherwise it labels the selected product's real
	/// length and width along its edges.
	/// </summary>
	void OnGUI()
	{
		if (showWallSize) {
			GUI.skin = skin;
			if (ShareMethods.shareMethods.isShowMarginWall) {
				if (wallSizeLines.Count > 0) {
					for (int i = 0; i < wallSizeLines.Count; i++) {
						if(wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
						{
							// Wall labels are drawn only while DrawRoomScript has a tapped object,
							// which matches the condition OnPostRender uses before drawing the
							// lines themselves.
							if(DrawRoomScript.drawRoomScript.ontapGObj != null)
							{
								// WorldToScreenPoint has y growing upward while GUI rects have y
								// growing downward, so every rect uses Screen.height - y.
								Vector3 midposition = GlobalObject.camera2D.WorldToScreenPoint(wallSizeLines[i].center);
								Vector3 newBegin = GlobalObject.houseAnchor.transform.InverseTransformPoint(wallSizeLines[i].begin) ;
								Vector3 newFlag = GlobalObject.houseAnchor.transform.InverseTransformPoint(wallSizeLines[i].end);
								// The length is measured in houseAnchor local space, truncated to
								// an int and then multiplied by 10. For example, 123.7 becomes 123
								// and then 1230 mm, so the "0.##" format never has decimals to
								// show.
								float distance = ((int)Vector3.Distance(newBegin, newFlag)) * 10;
								// Four white copies offset diagonally by ±1 pixel, followed by a
								// centred black copy, give outlined text. The skin's label colour
								// is left black afterwards.
								skin.label.normal.textColor = Color.white;
								GUI.Label(new Rect(midposition.x - labelWidth / 2 - 1, Screen.height - midposition.y - labelHeight / 2 - 1, labelWidth, labelHeight),
								          String.Format("{0:0.##}" + " mm", distance));
								GUI.Label(new Rect(midposition.x - labelWidth / 2 + 1, Screen.height - midposition.y - labelHeight / 2 + 1, labelWidth, labelHeight),
								          String.Format("{0:0.##}" + " mm", distance));
								GUI.Label(new Rect(midposition.x - labelWidth / 2 + 1, Screen.height - midposition.y - labelHeight / 2 - 1, labelWidth, labelHeight),
								          String.Format("{0:0.##}" + " mm", distance));
								GUI.Label(new Rect(midposition.x - labelWidth / 2 - 1, Screen.height - midposition.y - labelHeight / 2 + 1, labelWidth, labelHeight),
								          String.Format("{0:0.##}" + " mm", distance));
								skin.label.normal.textColor = Color.black;
								GUI.Label(new Rect(midposition.x - labelWidth / 2, Screen.height - midposition.y - labelHeight / 2, labelWidth, labelHeight),
								          String.Format("{0:0.##}" + " mm", distance));
							}
						}
					}
				}
			} else{
                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null) {
                    RoomProductDto pro = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
                    if (pro != null)
                    {
                        // realSize holds underscore-separated fields; the first two are parsed as
                        // integer length and width. int.Parse throws if a field is not a whole
                        // number.
                        int lengthM = int.Parse(pro.realSize.Split('_')[0]);
                        int widthM = int.Parse(pro.realSize.Split('_')[1]);
                        showFurSize(lengthM, widthM);
                    }
                }
            }
		}
	}

	/// <summary>
	/// Converts the product's widget rectangle into world corners and edge midpoints for
	/// drawLineByPoint and showFurSize. Doors, windows and holes are skipped, and their stored
	/// corners keep their previous values. A temporary child object converts local to world: set
	/// its localPosition, then read its position, which applies the parent's rotation and scale.
	/// </summary>
	public void setProSizePoint(){
		if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null) {
			if(currentDrawLine2DProductObj.tag == "Door" || currentDrawLine2DProductObj.tag == "Window" || currentDrawLine2DProductObj.tag == "Hole"){
				return;
			}
			RoomProductDto pro = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);

			// UIWidget width and height are ints, so the halving below is integer division. For
			// example, a width of 101 gives a half-width of 50.
			int componentWidth = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width;
			int componentHeight = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height;
			Vector2 proP1 = Vector2.zero;
			Vector2 proP2 = Vector2.zero;
			Vector2 proP3 = Vector2.zero;
			Vector2 proP4 = Vector2.zero;
			// The world position is set before parenting, and parenting keeps the world position,
			// so the temporary object's localPosition ends up at the product's own origin.
			GameObject setFrontPosObj = new GameObject ();
			setFrontPosObj.transform.position = currentDrawLine2DProductObj.transform.position;
			setFrontPosObj.transform.parent = currentDrawLine2DProductObj.transform;
			// With width 200, height 100 and a local origin at (0,0), the corners are
			// P1(-100,-50), P2(100,-50), P3(100,50) and P4(-100,50).
			proP1 = new Vector2 (setFrontPosObj.transform.localPosition.x-componentWidth/2, setFrontPosObj.transform.localPosition.y-componentHeight/2);
			proP2 = new Vector2 (setFrontPosObj.transform.localPosition.x+componentWidth/2, setFrontPosObj.transform.localPosition.y-componentHeight/2);
			proP3 = new Vector2 (setFrontPosObj.transform.localPosition.x+componentWidth/2, setFrontPosObj.transform.localPosition.y+componentHeight/2);
			proP4 = new Vector2 (setFrontPosObj.transform.localPosition.x-componentWidth/2, setFrontPosObj.transform.localPosition.y+componentHeight/2);
			setFrontPosObj.transform.localPosition = proP1;
			proP1Position = setFrontPosObj.transform.position;
			setFrontPosObj.transform.localPosition = proP2;
			proP2Position = setFrontPosObj.transform.position;
			setFrontPosObj.transform.localPosition = proP3;
			proP3Position = setFrontPosObj.transform.position;
			setFrontPosObj.transform.localPosition = proP4;
			proP4Position = setFrontPosObj.transform.position;

			// The bottom edge P1–P2 carries the length label. The point shareMathD.GetCenterPoint
			// returns for it is converted to world space through the helper.
			Vector2 proLengthCenterPos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (proP1,proP2);
			setFrontPosObj.transform.localPosition = proLengthCenterPos;
			proLengthCenter = setFrontPosObj.transform.position;
			
			// The right edge P2–P3 carries the width label.
			Vector2 proWidthCenterPos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (proP2,proP3);
			setFrontPosObj.transform.localPosition = proWidthCenterPos;
			proWidthCenter = setFrontPosObj.transform.position;
			
			// Every world value has already been read, so the deferred Destroy does not affect the
			// results.
			GameObject.Destroy (setFrontPosObj);
		}
	}

	/// <summary>
	/// Draws the length label rotated to follow the product's bottom edge, then the width label
	/// rotated a further -90° for the side edge. RotateAroundPivot accumulates into GUI.matrix, so
	/// the first rotation is reversed before the second label is placed. The angles are negated
	/// because GUI y runs opposite to world y.
	/// </summary>
	private void showFurSize(int length,int width){
		Vector3 midposition = GlobalObject.camera2D.WorldToScreenPoint (proLengthCenter);
		// Each pivot is the label's own screen centre, so the text turns in place instead of
		// swinging around the screen origin.
		GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(midposition.x, Screen.height - midposition.y));
		skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(midposition.x - 1 - labelWidth / 2, Screen.height - midposition.y - 1- labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", length));
		GUI.Label(new Rect(midposition.x + 1 - labelWidth / 2, Screen.height - midposition.y + 1 - labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", length));
		GUI.Label(new Rect(midposition.x + 1 - labelWidth / 2, Screen.height - midposition.y - 1 - labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", length));
		GUI.Label(new Rect(midposition.x - 1 - labelWidth / 2, Screen.height - midposition.y + 1 - labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", length));
		skin.label.normal.textColor = Color.black;
		GUI.Label(new Rect(midposition.x - labelWidth / 2, Screen.height - midposition.y - labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", length));
		// Undoes the length rotation so the width label rotates from the unrotated matrix.
		GUIUtility.RotateAroundPivot(currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(midposition.x, Screen.height - midposition.y));
		
		Vector3 midposition2 = GlobalObject.camera2D.WorldToScreenPoint (proWidthCenter);
		GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z-90, new Vector2(midposition2.x, Screen.height - midposition2.y));
		skin.label.normal.textColor = Color.white;
		GUI.Label (new Rect (midposition2.x - 1 - labelWidth / 2, Screen.height - midposition2.y - 1 - labelHeight / 2, labelWidth, labelHeight),
		           String.Format ("{0:0.##}", width));
		GUI.Label (new Rect (midposition2.x + 1 - labelWidth / 2, Screen.height - midposition2.y + 1 - labelHeight / 2, labelWidth, labelHeight),
		           String.Format ("{0:0.##}", width));
		GUI.Label (new Rect (midposition2.x + 1 - labelWidth / 2, Screen.height - midposition2.y - 1 - labelHeight / 2, labelWidth, labelHeight),
		           String.Format ("{0:0.##}", width));
		GUI.Label (new Rect (midposition2.x - 1 - labelWidth / 2, Screen.height - midposition2.y + 1 - labelHeight / 2, labelWidth, labelHeight),
		           String.Format ("{0:0.##}", width));
		skin.label.normal.textColor = Color.black;
		GUI.Label(new Rect(midposition2.x - labelWidth / 2, Screen.height - midposition2.y - labelHeight / 2, labelWidth, labelHeight),
		          String.Format("{0:0.##}", width));		
	}

	/// <summary>
	/// Runs after the camera renders, so the GL quads and lines draw over the scene. The priority
	/// is: red wall-size lines first; then, in group-building mode, a box for every collected
	/// object; otherwise the selection outline, with group handling for furniture.
	/// </summary>
	void OnPostRender()
	{
		if (showWallSize && wallSizeLines.Count > 0 &&ShareMethods.shareMethods.isShowMarginWall) {
			if(DrawRoomScript.drawRoomScript.ontapGObj != null)
			{
				drawWallSize();
			}
		}
		if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isAddProductGroup)
		{
			if(ShareMethods.shareMethods.currentGroupObjs.Count > 0)
			{
				for(int i = 0;i < ShareMethods.shareMethods.currentGroupObjs.Count;i ++)
				{
					if(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>() != null)
					{
						// Each group member is outlined by its own world collider bounds.
						drawLine(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.min,ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.max);
					}
				}
			}
		}else if (currentDrawLine2DProductObj != null && !ShareMethods.shareMethods.isShowMarginWall) {
			if (currentDrawLine2DProductObj.CompareTag ("Furniture")) {
				if (lastDrawLine2DProductObj == null) {
					lastDrawLine2DProductObj = currentDrawLine2DProductObj;
				}
				// When the selection changes to a differently named furniture, the previous
				// object's group is reset to white before the new one is tinted below.
				if (lastDrawLine2DProductObj != null && lastDrawLine2DProductObj.name != currentDrawLine2DProductObj.name) {
					setGroupObjsColor (lastDrawLine2DProductObj, Color.white);
					lastDrawLine2DProductObj = currentDrawLine2DProductObj;
				}
				FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D> ();
				if (fi != null) {
					RoomProductDto pro = ShareMethods.GetProductDataByGUID (fi.myProGUID);
					HouseGroupProduct groupInfo = null;
					HouseGroupProduct level1Group = null;
					if (pro != null) {
						// level1Group is the top-level group containing the product. It stays null
						// when the product is ungrouped or its data is missing.
						ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (pro.gUID, out groupInfo, out level1Group);
					}
					if (level1Group != null) {
						List<string> allSubProducts = ShareMethods.shareMethods.GetGroupAllSubProduct (level1Group);
						if (allSubProducts != null && allSubProducts.Count > 0) {
							for (int i = 0; i < allSubProducts.Count; i ++) {
								GameObject proObj = ShareMethods.GetProductGObj (allSubProducts [i]);
								if(proObj!=null && proObj.GetComponent<UITexture>()!=null){
									// The group tint is reapplied every frame while the group is
									// selected.
									proObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
								}
							}
							Vector2 minP = new Vector2();
							Vector2 maxP = new Vector2();
							Vector2 resultP = new Vector2();
							ShareMethods.shareMethods.getMinAndMaxPointInGroup(null,allSubProducts,out minP,out maxP,out resultP);
							// Both corners share z = -6, so the four depth edges drawLine builds
							// have zero length and the box appears as a flat rectangle around the
							// whole group.
							drawLine (new Vector3 (minP.x, minP.y, -6.0f), new Vector3 (maxP.x, maxP.y, -6.0f));
							if(isGroupAndShowDeleteBtn){
								if(GlobalObject.groupDeleteBtn.activeSelf == false && !FastLoadShowRoom.current.isFastLoad){
									GlobalObject.groupDeleteBtn.SetActive(true);
								}
								// Placed at the group's max corner in world space, then its local
								// z is forced to -22 to keep it layered in front.
								GlobalObject.groupDeleteBtn.transform.position = maxP;
								GlobalObject.groupDeleteBtn.transform.localPosition =new Vector3(GlobalObject.groupDeleteBtn.transform.localPosition.x,GlobalObject.groupDeleteBtn.transform.localPosition.y,-22);
							}else{
								if(GlobalObject.groupDeleteBtn.activeSelf == true){
									GlobalObject.groupDeleteBtn.SetActive(false);
								}
							}
						} else {
							if(GlobalObject.groupDeleteBtn.activeSelf == true){
								GlobalObject.groupDeleteBtn.SetActive(false);
							}
							// A group that reports no members falls back to the object's own
							// collider bounds.
							if (currentDrawLine2DProductObj.GetComponent<BoxCollider> () != null) {
								drawLine (currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.max);
							}
						}
					} else {
						if(GlobalObject.groupDeleteBtn.activeSelf == true){
							GlobalObject.groupDeleteBtn.SetActive(false);
						}
						// Ungrouped furniture is outlined through the rotated corner points from
						// setProSizePoint rather than the axis-aligned collider bounds.
						if (currentDrawLine2DProductObj.GetComponent<BoxCollider> () != null) {
							drawLineByPoint ();
						}
					}
				}
			} else {
				if(GlobalObject.groupDeleteBtn.activeSelf == true){
					GlobalObject.groupDeleteBtn.SetActive(false);
				}
				// Doors, windows, holes and lights also use the corner points, which for openings
				// keep whatever setProSizePoint last stored.
				if (currentDrawLine2DProductObj.GetComponent<BoxCollider> () != null) {
					drawLineByPoint ();
				}
			}
		}
	}

	/// <summary>
	/// Acts only in group-building mode on a Furniture hit and toggles the tapped product in
	/// currentGroupObjs. Adding pulls in its whole top-level group plus attached items; removing
	/// drops all of those again.
	/// </summary>
	public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos){
		ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin begin");
		if(UICamera.lastHit.collider!=null){
			if(UICamera.lastHit.collider.CompareTag("Furniture")){
				// The topmost overlapping product under the finger is preferred over the raw
				// collider hit.
				GameObject protraditObj = ShareMethods.OverlapProductSuperstratum(fingerPos);
				if(protraditObj == null){
					protraditObj = UICamera.lastHit.collider.gameObject;
				}
				if (ShareMethods.shareMethods.isAddProductGroup) {
					//如果是同个场景下的房间才能添加
					RoomProductDto productInRoom = ShareMethods.GetProductDataByGUID(protraditObj.name);
					bool isHaveSameRoom = true;
					// The first pick fixes the group's room. Later picks from another room set
					// isHaveSameRoom to false and are ignored.
					if(ShareMethods.shareMethods.currentGroupInRoomGUID == string.Empty){
						ShareMethods.shareMethods.currentGroupInRoomGUID = productInRoom.RoomDtoGuid;
					}else{
						if(ShareMethods.shareMethods.currentGroupInRoomGUID != productInRoom.RoomDtoGuid){
							isHaveSameRoom = false;
						}
					}
					if(isHaveSameRoom){
						if (!ShareMethods.shareMethods.currentGroupObjs.Contains (protraditObj)) {
							HouseGroupProduct groupInfo = null;
							HouseGroupProduct level1Group = null;
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(protraditObj.name,out groupInfo,out level1Group);
							// A grouped product adds every sub-product of its top-level group,
							// each tinted with the group colour, along with their on-top items and
							// bedding.
							if(groupInfo != null){
								List<string> allSubProducts = ShareMethods.shareMethods.GetGroupAllSubProduct(level1Group);
								for(int i =0;i < allSubProducts.Count;i++){
									GameObject proObj = ShareMethods.GetProductGObj(allSubProducts[i]);
									RoomProductDto proInfo = ShareMethods.GetProductDataByGUID(allSubProducts[i]);
									if(proInfo == null) continue;
									if(proObj != null) {
										ShareMethods.shareMethods.currentGroupObjs.Add(proObj);
										if(proObj.GetComponent<UITexture>() != null) {
											proObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
										}
									}
									//上面有物体
									if(proInfo.OnProductsGUID != null && proInfo.OnProductsGUID != string.Empty && proInfo.OnProductsGUID.Length > 5) {
										// OnProductsGUID is a comma-separated list. Strings of 5
										// characters or fewer are skipped by the length test
										// above.
										string[] onProGUIDs = proInfo.OnProductsGUID.Split(',');
										for (int j = 0; j < onProGUIDs.Length; j++) {
											GameObject proOnObj = ShareMethods.GetProductGObj(onProGUIDs[j]);
											// Items on top are added only if active, with no
											// duplicate check. Bedding below is added only if it
											// is not already in the list.
											if(proOnObj != null && proOnObj.activeSelf) {
												ShareMethods.shareMethods.currentGroupObjs.Add(proOnObj);
											}
										}
									}
									if(proInfo.BeddingGUID != null && proInfo.BeddingGUID != string.Empty && proInfo.BeddingGUID.Length > 5)
									{
										GameObject proBedObj = ShareMethods.GetProductGObj(proInfo.BeddingGUID);
										if(proBedObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(proBedObj)){
											ShareMethods.shareMethods.currentGroupObjs.Add(proBedObj);
										}
									}
								}
							} else{
								// An ungrouped product is added on its own, untinted, and then its
								// attached items are added.
								ShareMethods.shareMethods.currentGroupObjs.Add(protraditObj);
								//上面有物体
								RoomProductDto product = ShareMethods.GetProductDataByGUID(protraditObj.name);
								if(product.OnProductsGUID != null && product.OnProductsGUID != string.Empty && product.OnProductsGUID.Length > 5) {
									string[] onProGUIDs = product.OnProductsGUID.Split(',');
									for (int i = 0; i < onProGUIDs.Length; i++) {
										GameObject proOnObj = ShareMethods.GetProductGObj(onProGUIDs[i]);
										if(proOnObj != null && proOnObj.activeSelf) {
											ShareMethods.shareMethods.currentGroupObjs.Add(proOnObj);
										}
									}
								}
								if(product.BeddingGUID != null && product.BeddingGUID != string.Empty && product.BeddingGUID.Length > 5)
								{
									GameObject proObj = ShareMethods.GetProductGObj(product.BeddingGUID);
									if(proObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(proObj)){
										ShareMethods.shareMethods.currentGroupObjs.Add(proObj);
									}
								}
							}
						}else{
							// Removal takes out the product and its attachments, then every other
							// member of its top-level group together with their attachments,
							// restoring white for those that were present.
							ShareMethods.shareMethods.currentGroupObjs.Remove(protraditObj);
							removeAttachedFromGroup(protraditObj.name);
							HouseGroupProduct groupInfo = null;
							HouseGroupProduct level1Group = null;
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(protraditObj.name,out groupInfo,out level1Group);
							if(level1Group != null){
								// This assumes the tapped object has a UITexture, unlike the
								// guarded member loop below.
								protraditObj.GetComponent<UITexture>().color = Color.white;
								List<string> allSubProducts = ShareMethods.shareMethods.GetGroupAllSubProduct(level1Group);
								for(int i =0;i < allSubProducts.Count;i++){
									if(allSubProducts[i] != protraditObj.name){
										removeAttachedFromGroup(allSubProducts[i]);
										GameObject proObj = ShareMethods.GetProductGObj(allSubProducts[i]);
										if(proObj != null){
											if(ShareMethods.shareMethods.currentGroupObjs.Contains(proObj)){
												ShareMethods.shareMethods.currentGroupObjs.Remove(proObj);
												if(proObj.GetComponent<UITexture>() != null) {
													proObj.GetComponent<UITexture>().color = Color.white;
												}
											}
										}
									}
								}
							}
							// Once the group is empty, the room lock is released so the next pick
							// may come from any room.
							if(ShareMethods.shareMethods.currentGroupObjs.Count == 0){
								ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
							}
						}
					}else{
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin end");
	}

	/// <summary>
	/// Tints every member of cObj's top-level group with cColor. Ungrouped products, objects
	/// without FurnitureInfo3D and products without data are left unchanged.
	/// </summary>
	public void setGroupObjsColor(GameObject cObj, Color cColor){
		FurnitureInfo3D fi = cObj.GetComponent<FurnitureInfo3D> ();
		if (fi == null) {
			return;
		}

		RoomProductDto pro = ShareMethods.GetProductDataByGUID (fi.myProGUID);
		if(pro == null)
		{
			return;
		}
		HouseGroupProduct groupInfo = null;
		HouseGroupProduct level1Group = null;
		ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (pro.gUID, out groupInfo, out level1Group);
		if (level1Group != null) {
			List<string> allSubProducts = ShareMethods.shareMethods.GetGroupAllSubProduct (level1Group);
			if (allSubProducts != null && allSubProducts.Count > 0) {
				for (int i = 0; i < allSubProducts.Count; i ++) {
					GameObject proObj = ShareMethods.GetProductGObj (allSubProducts [i]);
					if(proObj!=null && proObj.GetComponent<UITexture>()!=null){
						proObj.GetComponent<UITexture>().color = cColor;
					}
				}
			}
		}

	}

	// Takes the items on top of a product and its bedding out of the group being built.
	private void removeAttachedFromGroup(string proGUID){
		RoomProductDto proInfo = ShareMethods.GetProductDataByGUID(proGUID);
		if(proInfo == null) return;
		if(proInfo.OnProductsGUID != null && proInfo.OnProductsGUID != string.Empty && proInfo.OnProductsGUID.Length > 5) {
			string[] onProGUIDs = proInfo.OnProductsGUID.Split(',');
			for (int j = 0; j < onProGUIDs.Length; j++) {
				GameObject proOnObj = ShareMethods.GetProductGObj(onProGUIDs[j]);
				if(proOnObj != null) {
					// RemoveAll takes out every copy, including duplicates from on-top items
					// appended more than once.
					ShareMethods.shareMethods.currentGroupObjs.RemoveAll(o => o == proOnObj);
				}
			}
		}
		if(proInfo.BeddingGUID != null && proInfo.BeddingGUID != string.Empty && proInfo.BeddingGUID.Length > 5) {
			GameObject proBedObj = ShareMethods.GetProductGObj(proInfo.BeddingGUID);
			if(proBedObj != null) {
				ShareMethods.shareMethods.currentGroupObjs.RemoveAll(o => o == proBedObj);
			}
		}
	}

	/// <summary>
	/// Draws the four edges of the P1–P4 rectangle as thin quads. The list pairs points as (P1,P2),
	/// (P2,P3), (P3,P4) and (P4,P1), and each pair becomes one quad.
	/// </summary>
	private void drawLineByPoint(){
		GL.PushMatrix ();
		List<Vector3> points = new List<Vector3> ();
		points.Add (proP1Position);
		points.Add (proP2Position);
		points.Add (proP2Position);
		points.Add (proP3Position);
		points.Add (proP3Position);
		points.Add (proP4Position);
		points.Add (proP4Position);
		points.Add (proP1Position);
		int size= points.Count;
		float k = 0.002f;
		matGreen.SetPass (0);
		GL.Begin(GL.QUADS);
		for (int i = 0; i < size/2; i++)
		{
			// The edge direction is rotated 90° in the xy plane to (dy, -dx) and scaled to 0.002.
			// For example, the edge (0,0)→(1,0) gives (0,-1)*0.002, a band 0.004 thick.
			Vector3 perpendicular = new Vector3(points[i*2+1].y - points[i*2].y, points[i*2].x - points[i*2+1].x, 0).normalized * k;
			// Vertices are pinned to z = -8 so the outline sits at a fixed depth whatever the
			// corners' z.
			Vector3 begin = new Vector3 (points[i * 2].x, points[i * 2].y,-8.0f);
			Vector3 end = new Vector3 (points[i * 2 + 1].x, points[i * 2 + 1].y,-8.0f);
			GL.Vertex(begin - perpendicular);
			GL.Vertex(begin + perpendicular);
			GL.Vertex(end + perpendicular);
			GL.Vertex(end - perpendicular); 
		}
		GL.End();
		GL.PopMatrix ();
	}
	/// <summary>
	/// Draws the 12 edges of the axis-aligned box spanned by a and b as quads. The list holds
	/// pairs: four bottom edges at a.y, four top edges at b.y, then four vertical edges.
	/// </summary>
	private void drawLine(Vector3 a,Vector3 b)
	{
		GL.PushMatrix ();
		List<Vector3> points = new List<Vector3> ();
		points.Add (new Vector3 (a.x, a.y, a.z));
		points.Add (new Vector3 (a.x, a.y, b.z));

		points.Add (new Vector3 (a.x, a.y, b.z));
		points.Add (new Vector3 (b.x, a.y, b.z));

		points.Add (new Vector3 (b.x, a.y, b.z));
		points.Add (new Vector3 (b.x, a.y, a.z));

		points.Add (new Vector3 (b.x, a.y, a.z));
		points.Add (new Vector3 (a.x, a.y, a.z));

		points.Add (new Vector3 (a.x, b.y, a.z));
		points.Add (new Vector3 (a.x, b.y, b.z));

		points.Add (new Vector3 (a.x, b.y, b.z));
		points.Add (new Vector3 (b.x, b.y, b.z));

		points.Add (new Vector3 (b.x, b.y, b.z));
		points.Add (new Vector3 (b.x, b.y, a.z));
		
		points.Add (new Vector3 (b.x, b.y, a.z));
		points.Add (new Vector3 (a.x, b.y, a.z));
		
		points.Add (new Vector3 (a.x, a.y, a.z));
		points.Add (new Vector3 (a.x, b.y, a.z));

		points.Add (new Vector3 (a.x, a.y, b.z));
		points.Add (new Vector3 (a.x, b.y, b.z));

		points.Add (new Vector3 (b.x, a.y, b.z));
		points.Add (new Vector3 (b.x, b.y, b.z));

		points.Add (new Vector3 (b.x, a.y, a.z));
		points.Add (new Vector3 (b.x, b.y, a.z));

		int size= points.Count;
		// Scales the half-thickness by lineWidth relative to screen width, so the band is roughly
		// lineWidth pixels wide on screen.
		float k = 1.0f/(float)Screen.width * (float)lineWidth * 0.5f;
		matGreen.SetPass (0);
		GL.Begin(GL.QUADS);
		for (int i = 0; i < size/2; i++)
		{
			// The offset is the difference of the endpoints with x and y swapped. For an x-edge
			// this gives a vertical offset, and for a y-edge a horizontal one. Edges that differ
			// only in z have no xy length once flattened to z = -8, so their quads collapse.
			Vector3 perpendicular = (new Vector3(points[i*2].y,points[i*2].x,points[i*2].z) - new Vector3(points[i*2+1].y,points[i*2+1].x,points[i*2+1].z)).normalized * k;
			Debug.Log("perpendicular = " + perpendicular);
			Vector3 begin = new Vector3 (points[i * 2].x, points[i * 2].y,-8.0f);
			Vector3 end = new Vector3 (points[i * 2 + 1].x, points[i * 2 + 1].y,-8.0f);
			GL.Vertex(begin - perpendicular);
			GL.Vertex(begin + perpendicular);
			GL.Vertex(end + perpendicular);
			GL.Vertex(end - perpendicular); 
		}
		GL.End();
		GL.PopMatrix ();
	}
	void OnEnable () {
	}
	void OnDisable () {

	}
	//清除tap的残留对象
	public void clearAllTapGObj(){
		// Re-enables the BoxCollider on each object still alive in the stack, then empties the
		// list and restarts the cycle index.
		if (allTapGObjs != null && allTapGObjs.Count > 0) {
			ShareMethods.shareMethods.AddLogStrMessage("clearAllTapGObj allTapGObjs != null && allTapGObjs.Count > 0");
			foreach (GameObject obj in allTapGObjs) {
				if(obj != null && obj.GetComponent<BoxCollider>() != null){
					obj.GetComponent<BoxCollider>().enabled = true;
				}
			}
			allTapGObjs.Clear();		
		}
		curTapNum = 0;
	}
	//设置当前的活动对象
	public void setCurDrawLine2DObj(GameObject obj,Vector2 fingerPos){
		// The ray is built before anything changes so it can find the Floor under the finger
		// below.
		Ray ray1 = GlobalObject.camera2D.ScreenPointToRay (fingerPos);
        Debug.Log("aaaaaaa");
        currentDrawLine2DProductObj = obj;
		Transform tmp = CHouse3D_Drag.tmpTransform.transform;
		// The shared temporary transform takes the product's rotation, and refreshWallSize later
		// uses it for its ray direction.
		tmp.rotation = currentDrawLine2DProductObj.transform.rotation;
		DrawWallSizeInfo.furnitureBounds.Clear();
		// furnitureBounds is replaced with the current world collider bounds. This assumes obj has
		// a BoxCollider.
		DrawWallSizeInfo.furnitureBounds.Add(new LineJoint((currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min),
		                                                   (currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max)));
		DrawWallSizeInfo.showObjectBounds = true;
		showWallSize = true;
		// RaycastAll results are not ordered by distance, so "first Floor" means the first one in
		// the returned array.
		RaycastHit[] raycastHit1 = Physics.RaycastAll(ray1); 
		for(int i=0;i < raycastHit1.Length;i++)
		{
			if(raycastHit1[i].transform.CompareTag("Floor")){
				parentWall = raycastHit1[i].transform.gameObject;
				break;
			}
		}
		// Toggling active off and on runs the OnDisable and OnEnable callbacks of obj's
		// components.
		obj.SetActive(false);
		obj.SetActive(true);
	}
	/// <summary>
	/// Selection dispatcher driven by the tag of the nearest raycast hit. Lock mode and
	/// group-building mode return early, and a GroupBtn hit is ignored.
	/// </summary>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType)
	{
		if(CSencesController.Instance.IsLock2Dand3D){
			return;
		}
		if (ShareMethods.shareMethods.isAddProductGroup) {
			return;
		}

		// Clears the previous drag's opening data so refreshDoorWallSize cannot measure with a
		// stale realSize.
		curDragDoor = null;
		curDragWin = null;
		curDragHole = null;
		ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin");
		Ray ray = GlobalObject.camera2D.ScreenPointToRay (fingerPos);
		RaycastHit hit; 
		if(Physics.Raycast(ray, out hit)) {
			if(hit.collider.name == "GroupBtn"){
				return;
			}
			//Door tag
			if (hit.collider.CompareTag ("Door") || hit.collider.CompareTag ("Window") || hit.collider.CompareTag ("Hole")) {
				ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Door");
				if(currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == hit.collider.name && currentDrawLine2DProductObj.CompareTag("Furniture")){
					setGroupObjsColor(currentDrawLine2DProductObj,Color.white);
				}
				FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
				if (fi != null) {
					// Only openings not marked deleted become the selection.
					if(!fi.CheckMyProDeleteStatus())
					{
						currentDrawLine2DProductObj = hit.collider.gameObject;
						if (fi.myType == 1) {
							curDragDoor = ShareMethods.searchDoorFromData (currentDrawLine2DProductObj.name);
						} else if (fi.myType == 2) {
							curDragWin = ShareMethods.searchWindowFromData (currentDrawLine2DProductObj.name);
						} else if (fi.myType == 3) {
							curDragHole = ShareMethods.searchHoleFromData (currentDrawLine2DProductObj.name);
						}
						if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
							DrawRoomScript.drawRoomScript.clearCurChooseWall ();
						}
						parentWall = fi.parentWall;
						DrawWallSizeInfo.furnitureBounds.Clear ();
						DrawWallSizeInfo.furnitureBounds.Add (new LineJoint ((currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.min),
						                                                   (currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.max)));
						DrawWallSizeInfo.showObjectBounds = true;
						showWallSize = true;
						ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fi.CheckMyProDeleteStatus ()");
					}
				}
				//Furniture tag
			} else if (hit.collider.CompareTag ("Furniture")) {
				ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Furniture");
				showWallSize = true;
				//判断是否有重叠的模型
				GameObject protraditObj = ShareMethods.OverlapProductSuperstratum(fingerPos);
				if(protraditObj == null){
					protraditObj = hit.collider.gameObject;
				}	
				FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
				RoomProductDto fuDto = null;
				if (fi != null) {
					fuDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
				}
				if(fuDto != null && fuDto.DeleteStatus == 0){
					// The My2DFingerDown gesture leaves furniture selection unchanged.
					if(fingerGestureType != My2DFingerGestureType.My2DFingerDown)
					{
						bool isAddIn = false;						
						//同一个位置tap多次的排序放最下面的
						if(Vector2.Distance(lastTapPos,fingerPos) < ShareMethods.tapPointDistanceNum && allTapGObjs.Count > 0){
							for(int i = allTapGObjs.Count-1;i >= 0;i--)
							{
								GameObject checkObj = allTapGObjs[i];
								if(checkObj == null)
								{
									allTapGObjs.Remove(checkObj);
								}
							}
							curTapNum ++;
							if(curTapNum >= allTapGObjs.Count){
								curTapNum = 0;
							}
							if(allTapGObjs.Count > curTapNum){
								protraditObj = allTapGObjs[curTapNum];
							}
						}else{
							// A tap farther away starts a new stack. isAddIn makes the code below
							// rebuild it with the chosen object at index 0, so the next repeat tap
							// moves to index 1.
							lastTapPos = fingerPos;
							if(allTapGObjs.Count > 0){
								clearAllTapGObj();
							}
							isAddIn = true;
						}
						// Because the stack includes a Floor hit, cycling can land on the floor,
						// which deselects the furniture and selects that room instead.
						if (protraditObj.CompareTag ("Furniture")) {
							setCurDrawLine2DObj(protraditObj,fingerPos);
							RaycastHit[] raycastHit1 = Physics.RaycastAll(ray); 
							if(isAddIn)
							{
								allTapGObjs.Add(protraditObj);
								for(int i=0;i < raycastHit1.Length;i++)
								{
									if(raycastHit1[i].transform.CompareTag ("Furniture"))
									{
										if(!allTapGObjs.Contains(raycastHit1[i].transform.gameObject))
										{
											allTapGObjs.Add(raycastHit1[i].transform.gameObject);
										}
									}
								}
							}
							// Only the first Floor in the hit array is added, and the loop stops
							// there.
							for(int i=0;i < raycastHit1.Length;i++)
							{
								if(raycastHit1[i].transform.CompareTag ("Floor")){
									if(isAddIn)
									{
										if(!allTapGObjs.Contains(raycastHit1[i].transform.gameObject))
										{
											allTapGObjs.Add(raycastHit1[i].transform.gameObject);
										}
									}
									break;
								}
							}
						} else if (protraditObj.CompareTag ("Floor")) {
							Debug.Log("Floor");
							if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag ("Furniture")) {
								//恢复Furniture颜色
								setGroupObjsColor(currentDrawLine2DProductObj,Color.white);
							}
							if(GlobalObject.groupDeleteBtn.activeSelf == true){
								GlobalObject.groupDeleteBtn.SetActive(false);
							}
							lastDrawLine2DProductObj = null;
							currentDrawLine2DProductObj = null;
							//清空点击其他模型的缓存
							if(allTapGObjs.Count > 0){
								clearAllTapGObj();
							}
							//设置点击的房间
							RoomDto roomInfo = ShareMethods.GetRoomDtoDataByGUID(protraditObj.name);
							DrawRoomScript.drawRoomScript.TapSelectRoom(roomInfo);
						}
					}
				}else{
					ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin DeleteStatus 1");
					if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag ("Furniture")) {
						//恢复Furniture颜色
                         setGroupObjsColor(currentDrawLine2DProductObj,Color.white);
                    }
					if(GlobalObject.groupDeleteBtn.activeSelf == true){
						GlobalObject.groupDeleteBtn.SetActive(false);
					}
					lastDrawLine2DProductObj = null;
					currentDrawLine2DProductObj = null;
				}
				
				//Light tag
			} else if (hit.collider.CompareTag ("MyLightTag")) {
				ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin MyLightTag");
				currentDrawLine2DProductObj = hit.collider.gameObject;
				DrawWallSizeInfo.furnitureBounds.Clear ();
				DrawWallSizeInfo.furnitureBounds.Add (new LineJoint ((currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.min),
				                                                   (currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.max)));
				DrawWallSizeInfo.showObjectBounds = true;
				showWallSize = true;
			}else {
				ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin other");
				//排除groupBtn
				if(hit.transform.name != "GroupBtn"){
					if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag ("Furniture")) {
						//恢复Furniture颜色
						setGroupObjsColor(currentDrawLine2DProductObj,Color.white);
					}
					if(GlobalObject.groupDeleteBtn.activeSelf == true){
						GlobalObject.groupDeleteBtn.SetActive(false);
					}
					lastDrawLine2DProductObj = null;
					currentDrawLine2DProductObj = null;
				}
			}
		} else {
			ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin hit null");
			// A tap that hits nothing also deselects.
			clearCurDrawLine2DProduct();
		}
		ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin end");
	}

	/// <summary>
	/// Drops the selection, restores the group tint, hides the group delete button and forgets the
	/// last outlined object.
	/// </summary>
	public void clearCurDrawLine2DProduct(){
		if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag ("Furniture")) {
			//恢复Furniture颜色
			setGroupObjsColor(currentDrawLine2DProductObj,Color.white);
		}
		if(GlobalObject.groupDeleteBtn.activeSelf == true){
			GlobalObject.groupDeleteBtn.SetActive(false);
		}
		lastDrawLine2DProductObj = null;
		currentDrawLine2DProductObj = null;
	}

	/// <summary>
	/// Refreshes the selection bounds, then rebuilds the dimension lines. Openings are measured
	/// along their wall, and other objects are measured to the room walls in four directions.
	/// </summary>
	public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if (DrawWallSizeInfo.showObjectBounds) {
			DrawWallSizeInfo.furnitureBounds.Clear ();
			if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider> () != null) {
				DrawWallSizeInfo.furnitureBounds.Add (new LineJoint ((currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.min),
				                                                     (currentDrawLine2DProductObj.GetComponent<BoxCollider> ().bounds.max)));
			}
		}
		if (showWallSize) {
			if (currentDrawLine2DProductObj != null) {
				if (currentDrawLine2DProductObj.CompareTag ("Door") || currentDrawLine2DProductObj.CompareTag ("Window") || currentDrawLine2DProductObj.CompareTag ("Hole")) {
							refreshDoorWallSize (fingerPos);
				} else {
					refreshWallSize (fingerPos);
				}
			}
		}
	}

	/// <summary>
	/// Builds two lines from the opening's sides along its parent wall to the wall's endpoints, and
	/// adds hidden left and right lines. adddistance is the first realSize field divided by 10 in
	/// integer math. For example, "900_2100" gives 90, so each line starts 45 units from the
	/// centre.
	/// </summary>
	public void refreshDoorWallSize(Vector2 fingerPos){
		wallSizeLines.Clear();
		if(currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null && currentDrawLine2DProductObj.transform.parent != null){
			FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
			GameObject objParent = currentDrawLine2DProductObj.transform.parent.gameObject;
			//get wall data
			RoomWallDto wallInfo = ShareMethods.GetWallDataByGUID(objParent.name);
			int adddistance = 0;
			if(fi.myType == 1){
				if(curDragDoor != null){
					adddistance = int.Parse(curDragDoor.realSize.Split('_')[0])/10;
				}
			}else if(fi.myType == 2){
				if(curDragWin != null){
					adddistance = int.Parse(curDragWin.realSize.Split('_')[0])/10;
				}
			}else if(fi.myType == 3){
				if(curDragHole != null){
					adddistance = int.Parse(curDragHole.realSize.Split('_')[0])/10;
				}
			}
			LineJoint upLine = null;
			LineJoint downLine = null;
			LineJoint leftLine = null;
			LineJoint rightLine = null;
			// Local y is zeroed temporarily to read the position on the parent's axis, and then
			// the original local position is restored.
			Vector3 fakePos = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x,currentDrawLine2DProductObj.transform.localPosition.y,currentDrawLine2DProductObj.transform.localPosition.z);
			currentDrawLine2DProductObj.transform.localPosition = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x,0,currentDrawLine2DProductObj.transform.localPosition.z);
			Vector2 curPos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(currentDrawLine2DProductObj.transform.position);
			currentDrawLine2DProductObj.transform.localPosition = fakePos;
			RoomPointDto startPointDto = null;
			RoomPointDto endPointDto = null;
			ShareMethods.GetWallBeginAndEndPoint(wallInfo,out startPointDto,out endPointDto);
			// With a missing or deleted endpoint the method returns, leaving wallSizeLines empty
			// because it was cleared at the start.
			if(startPointDto == null ||endPointDto == null || startPointDto.DeleteStatus == 1 || endPointDto.DeleteStatus == 1){
				return;
			}
			Vector2 wallBeginPos = new Vector2((float)startPointDto.x,(float)startPointDto.y);
			Vector2 wallEndPos = new Vector2((float)endPointDto.x,(float)endPointDto.y);
			Vector3 newBegin;
			Vector3 newMid;
			Vector3 newFlag;

			// MoveTowards never overshoots. If the wall begin is closer than adddistance/2,
			// newBegin lands on it and that line has zero length.
			newBegin = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(curPos, wallBeginPos, (adddistance/2f)));
			newMid =  GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(curPos, wallEndPos, (adddistance/2f)));

			newFlag = GlobalObject.houseAnchor.transform.TransformPoint(wallBeginPos) ;
			upLine = new LineJoint (newBegin, newFlag, true);
			newFlag = GlobalObject.houseAnchor.transform.TransformPoint(wallEndPos);
			downLine = new LineJoint (newMid, newFlag, true);
			
			// Left and right are zero-length joints built with false, unlike the up and down
			// lines.
			leftLine = new LineJoint (Vector3.zero, Vector3.zero, false);
			rightLine = new LineJoint (Vector3.zero, Vector3.zero, false);
				
			// setValue loads each result into the shared wallLineJoint members, which are the
			// objects wallSizeLines references.
			wallLineJoint.up.setValue (upLine);
			wallLineJoint.down.setValue (downLine);
			wallLineJoint.left.setValue (leftLine);
			wallLineJoint.right.setValue (rightLine);
			
			wallSizeLines.Add(wallLineJoint.up);
			wallSizeLines.Add(wallLineJoint.down);
			wallSizeLines.Add(wallLineJoint.left);
			wallSizeLines.Add(wallLineJoint.right);
			
		}
	}

	/// <summary>
	/// Hides every measurement display, but the selection itself stays. In lock mode nothing is
	/// cleared.
	/// </summary>
	public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos)
	{
		if(CSencesController.Instance.IsLock2Dand3D){
			return;
		}
		showWallSize = false;
		DrawWallSizeInfo.showObjectBounds = false;
		wallSizeLines.Clear();
		DrawWallSizeInfo.furnitureBounds.Clear ();
		ShareMethods.CancelOverlapProductSuperstratum ();
	}

	/// <summary>
	/// Finds the surface under the product with a raycast. If the hit matches parentWall and is
	/// Floor or Celling, it measures from each product edge to the room wall hit in that direction.
	/// Any exception is caught and logged, leaving whatever lines were already added.
	/// </summary>
	public void refreshWallSize(Vector2 fingerPos){
		try {
			wallSizeLines.Clear ();
			if (currentDrawLine2DProductObj != null) {
				if (currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D> () != null) {
					FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D> ();
					//恢复位置
					Transform tmp = CHouse3D_Drag.tmpTransform.transform;
					tmp.rotation = currentDrawLine2DProductObj.transform.rotation;
					//找出家具的中心点
					int hitNum = -1;
                    // The ray starts from the product's position raised by half its collider
                    // depth.
                    Vector3 startPos = new Vector3(currentDrawLine2DProductObj.transform.position.x, currentDrawLine2DProductObj.transform.position.y,
                        currentDrawLine2DProductObj.transform.position.z+currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z/2);
                    Ray ray1;
					// Products with parentTag "floor" shift the start by the collider centre's z
					// and use a +z based direction. Others use tmp's back direction, which carries
					// the product's rotation.
					if(fi.parentTag == "floor"){
                        startPos.z += currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.center.z;
                        //如果是地板则往下检测
                        ray1 =new Ray(startPos, startPos + new Vector3(0,0,10000));
                    } else{
                        ray1 = new Ray(startPos, startPos + tmp.TransformDirection(Vector3.back * 10));
                    }
                    // This local variable shadows the field; the field is the one used for the
                    // name match.
                    GameObject parentWall = null;
					RaycastHit[] raycastHit1 = Physics.RaycastAll(ray1); 
					for(int i=0;i < raycastHit1.Length;i++)
					{
						if(this.parentWall != null && this.parentWall.name.Split('_')[0] == raycastHit1[i].collider.name.Split('_')[0]){
							parentWall = raycastHit1[i].transform.gameObject;
							wallPoint = raycastHit1[i].point;
							hitNum = i;
							break;
						}
					}
					
					// If no hit matches the parent surface, the lines stay cleared.
					if(hitNum > -1){
						Transform mainTF = this.parentWall.transform;
						LineJoint upJoint = null;
						LineJoint downJoint = null;
						LineJoint leftJoint = null;
						LineJoint rightJoint = null;

						RoomProductDto proDto = null;
						if(fi != null && fi.GetMyProductDto () != null){
							proDto = fi.GetMyProductDto ();
						}
						HouseGroupProduct groupInfo = null;
						HouseGroupProduct level1Group = null;
						GameObject groupNodeObj = null;
						// Products in a top-level group are measured from the group's 2D node, so
						// the lines run from the group's edges.
						GameObject curDragProduct = currentDrawLine2DProductObj;
						if(proDto != null){
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proDto.gUID,out groupInfo,out level1Group);
							if(level1Group != null){
								groupNodeObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(level1Group.GUID);
								curDragProduct = groupNodeObj;
							}
						}
						// Only floors and ceilings produce measurements. For any other surface the
						// four joints remain null when passed to setValue.
						if(mainTF.CompareTag("Celling") ||mainTF.CompareTag("Floor")){
							wallLineJoint.onWall = false;
							Vector3 sizeV3 = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size;
							RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(parentWall.name);
							if(groupNodeObj != null && level1Group != null){
								// Group size comes from its realSize, parsed as three
								// underscore-separated floats.
								string[] size = level1Group.realSize.Split('_');
								sizeV3 =  new Vector3(float.Parse (size [0]), float.Parse (size [1]), float.Parse (size [2]));
							}else{
								// Ungrouped size comes from the world collider bounds converted
								// into houseAnchor space. For a rotated product this is the
								// axis-aligned extent, not its own length and width.
								Vector3 proMin = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min;
								Vector3 proMax = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max;
								Vector3 minPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(proMin);
								Vector3 maxPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(proMax);
								float wide = Mathf.Abs(minPos.x - maxPos.x);
								float high = Mathf.Abs(minPos.y - maxPos.y);
								sizeV3 = new Vector3(wide,high,1);
							}
							// Segments 10000 units long along each axis serve as the search rays
							// for wall intersections.
							Vector3 upV3 = curDragProduct.transform.localPosition + new Vector3(0, 10000, 0);
							Vector3 downV3 = curDragProduct.transform.localPosition + new Vector3(0, -10000, 0);
							Vector3 leftV3 = curDragProduct.transform.localPosition + new Vector3(-10000, 0, 0);
							Vector3 rightV3 = curDragProduct.transform.localPosition + new Vector3(10000, 0, 0);
							//product 上下左右
							Vector3 prodUpV3 = GlobalObject.houseAnchor.transform.TransformPoint(curDragProduct.transform.localPosition + new Vector3(0, sizeV3.y/2, 0));
							Vector3 prodDownV3 = GlobalObject.houseAnchor.transform.TransformPoint(curDragProduct.transform.localPosition + new Vector3(0, (-sizeV3.y/2), 0));
							Vector3 prodLeftV3 = GlobalObject.houseAnchor.transform.TransformPoint(curDragProduct.transform.localPosition + new Vector3(-sizeV3.x/2, 0, 0));
							Vector3 prodRightV3 = GlobalObject.houseAnchor.transform.TransformPoint(curDragProduct.transform.localPosition + new Vector3(sizeV3.x/2, 0, 0));
							bool upBool = false;
							bool downBool = false;
							bool leftBool = false;
							bool rightBool = false;
							Vector3 localPosV3 = new Vector3(curDragProduct.transform.localPosition.x,curDragProduct.transform.localPosition.y,0);
							// A direction with no wall intersection returns the centre point, so
							// that line runs from the edge back to the centre.
							upV3 = CalculateIntersectionPoint(_room, localPosV3, upV3, "up",curDragProduct,out upBool);
							downV3 = CalculateIntersectionPoint(_room, localPosV3, downV3, "down",curDragProduct,out downBool);
							leftV3 = CalculateIntersectionPoint(_room, localPosV3, leftV3, "left",curDragProduct,out leftBool);
							rightV3 = CalculateIntersectionPoint(_room, localPosV3, rightV3, "right",curDragProduct,out rightBool);
							upJoint = new LineJoint(prodUpV3,GlobalObject.houseAnchor.transform.TransformPoint(upV3),true);
							downJoint = new LineJoint(prodDownV3,GlobalObject.houseAnchor.transform.TransformPoint(downV3),true);
							leftJoint = new LineJoint(prodLeftV3,GlobalObject.houseAnchor.transform.TransformPoint(leftV3),true);
							rightJoint = new LineJoint(prodRightV3,GlobalObject.houseAnchor.transform.TransformPoint(rightV3),true);
						}
						wallLineJoint.up.setValue (upJoint);
						wallLineJoint.down.setValue (downJoint);
						wallLineJoint.left.setValue (leftJoint);
						wallLineJoint.right.setValue (rightJoint);
						wallSizeLines.Add (wallLineJoint.up);
						wallSizeLines.Add (wallLineJoint.down);
						wallSizeLines.Add (wallLineJoint.left);
						wallSizeLines.Add (wallLineJoint.right);
					}
				}
			}
		} catch (Exception x) {
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + x.Message);
		}
	}

	/// <summary>
	/// Intersects the segment from proStartV3 to proEndV3 with each live wall of the room and
	/// returns the hit moved off the wall by its thickness, at z = -6. The first wall in
	/// WallGUIDList order that reports an intersection is used. With no room, a deleted room or no
	/// object, the start point is returned with haveIntersection false.
	/// </summary>
	private Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, GameObject drawLineObj, out bool haveIntersection) {
		haveIntersection = false;
		if (_room == null || _room.DeleteStatus == 1 || drawLineObj == null) {
			return proStartV3;
		}
		Vector2 newV2 = new Vector2 (proStartV3.x, proStartV3.y);
		foreach (string _wallGUID in _room.WallGUIDList) {
			RoomWallDto _wall = ShareMethods.GetWallDataByGUID (_wallGUID);
			if (_wall == null || _wall.DeleteStatus == 1) {
				continue;
			}
			RoomPointDto startPointDto = null;
			RoomPointDto endPointDto = null;
			ShareMethods.GetWallBeginAndEndPoint(_wall,out startPointDto,out endPointDto);
			if (startPointDto == null || endPointDto == null || startPointDto.DeleteStatus == 1 || endPointDto.DeleteStatus == 1) {
				continue;
			}

			Vector2 extraP1 = new Vector2((float)startPointDto.x , (float)startPointDto.y);
			Vector2 actionExtraP2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
			Vector2 newInterV2 = Vector2.zero;
			int inte = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections (extraP1, actionExtraP2, new Vector2 (proStartV3.x, proStartV3.y), new Vector2 (proEndV3.x, proEndV3.y), out newInterV2);
			float angleFangxiang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (extraP1, actionExtraP2);//墙体角度
			// Walls within 45° of horizontal (angles below 45, between 135 and 225, or above 315)
			// are tested only against up and down rays. All other walls are tested only against
			// left and right rays.
			if(angleFangxiang < 45 || (angleFangxiang < 225 && angleFangxiang > 135) || angleFangxiang > 315){
				if(fangxiang == "left" || fangxiang == "right"){
					continue;
				}
			}else{
				if(fangxiang == "up" || fangxiang == "down"){
					continue;
				}
			}
			float addWidthForLeftAndRight = 0;
			float addHeightForUpAndDown = 0;
			if(fangxiang == "left" || fangxiang == "right"){
				// 0.017453292 converts degrees to radians. The offset is the wall thickness
				// measured along the ray's axis. For example, a wall at 90° with thickness 24
				// gives 24/sin 90° = 24, subtracted from x.
				addWidthForLeftAndRight = (float)_wall.thickness/Mathf.Sin(angleFangxiang * 0.017453292f);
			}else{
				// For up and down rays, thickness/cos(angle) is added to y. For example, thickness
				// 24 at 0° adds 24, and at 180° cos is -1, so it subtracts 24.
				addHeightForUpAndDown = (float)_wall.thickness/Mathf.Cos(angleFangxiang * 0.017453292f);
			}
			if(inte == 1)
			{
				haveIntersection = true;
				newV2 = new Vector2 (newInterV2.x -addWidthForLeftAndRight, newInterV2.y+addHeightForUpAndDown);
				break;
			}
		}
		return new Vector3 (newV2.x, newV2.y, -6f);
	}

	/// <summary>
	/// Draws the four shared dimension lines in red as GL lines, skipping any whose showLabel is
	/// false. Their endpoints are already in world space.
	/// </summary>
	void drawWallSize(){
		GL.PushMatrix ();
		matGL.SetPass (0);
		GL.Begin(GL.LINES);
		GL.Color(Color.red);
		if(wallLineJoint.up.showLabel ){
			GL.Vertex(wallLineJoint.up.begin);
			GL.Vertex(wallLineJoint.up.end);
		}
		if(wallLineJoint.down.showLabel){
			GL.Vertex(wallLineJoint.down.begin);
			GL.Vertex(wallLineJoint.down.end);
		}
		if(wallLineJoint.left.showLabel){
			GL.Vertex(wallLineJoint.left.begin);
			GL.Vertex(wallLineJoint.left.end);
		}
		if(wallLineJoint.right.showLabel){
			GL.Vertex(wallLineJoint.right.begin);
			GL.Vertex(wallLineJoint.right.end);
		}
		GL.End();
		GL.PopMatrix ();
	}

	/// <summary>
	/// Draws the 12 edges of the box spanned by min and max as red GL lines: the bottom face, the
	/// top face, then the four vertical sides.
	/// </summary>
	void drawObjectBounds(Vector3 min,Vector3 max){
		GL.PushMatrix ();
		matGL.SetPass (0);
		GL.Begin(GL.LINES);
		GL.Color(Color.red);
		// Bottom
		GL.Vertex3(min.x,min.y,min.z);
		GL.Vertex3(min.x,min.y,max.z);
		
		GL.Vertex3(min.x,min.y,max.z);
		GL.Vertex3(max.x,min.y,max.z);
		
		GL.Vertex3(max.x,min.y,max.z);
		GL.Vertex3(max.x,min.y,min.z);
		
		GL.Vertex3(max.x,min.y,min.z);
		GL.Vertex3(min.x,min.y,min.z);
		
		// Top
		GL.Vertex3(min.x,max.y,min.z);
		GL.Vertex3(min.x,max.y,max.z);
		
		GL.Vertex3(min.x,max.y,max.z);
		GL.Vertex3(max.x,max.y,max.z);
		
		GL.Vertex3(max.x,max.y,max.z);
		GL.Vertex3(max.x,max.y,min.z);
		
		GL.Vertex3(max.x,max.y,min.z);
		GL.Vertex3(min.x,max.y,min.z);
		
		// Sides
		GL.Vertex3(min.x,min.y,min.z);
		GL.Vertex3(min.x,max.y,min.z);
		
		GL.Vertex3(min.x,min.y,max.z);
		GL.Vertex3(min.x,max.y,max.z);
		
		GL.Vertex3(max.x,min.y,max.z);
		GL.Vertex3(max.x,max.y,max.z);
		
		GL.Vertex3(max.x,min.y,min.z);
		GL.Vertex3(max.x,max.y,min.z);
		GL.End();
		GL.PopMatrix ();
	}

	/// <summary>
	/// Sets the selection directly, without the bounds, measurement and floor lookup that
	/// setCurDrawLine2DObj performs.
	/// </summary>
	public void fnSetCurrenXNT(GameObject gaObj){
		currentDrawLine2DProductObj = gaObj;
	}
}
