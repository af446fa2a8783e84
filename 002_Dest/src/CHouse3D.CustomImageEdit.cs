/*
 * Handles editing of a house's 3D scene: it deletes the selected TiJiaoXian or DingXian strip,
 * turns double-clicks on several product kinds into JSON change requests for CSencesController,
 * resizes custom images on walls, floors, ceilings and the two zone kinds, and loads furniture
 * model textures. Custom image records and their scene objects are paired by GUID, and
 * GetCustomCurrentWallObj finds the surface that ModificationCustomImageData rebuilds.
 * DownLoadModelCallBackTo sets currentChooseProduct, sizes the model and its 2D icon, then starts
 * DownLoadTexture. DownLoadTexture sends each downloaded main texture to
 * DownLoadMainTextureCallBacks.
 */
using UnityEngine;
using System.Collections;
using System;
using BrareNia;
using System.Collections.Generic;
using System.Linq;

public partial class CHouse3D : MonoBehaviour
{
	// 删除踢脚线和顶线中的数据
	public void DeleteTiJiaoXianAndDingXian(bool IsRecord)
	{
	    // Nothing happens unless a strip is selected in curTiJiaoXianAndDingXian; IsRecord only
	    // controls whether an undo entry is written.
	    ShareMethods.shareMethods.AddLogStrMessage("DeleteTiJiaoXianAndDingXian");
		// tijiaoxian_a_guid
		// tijiaoxian_b_guid
		// dingxian_a_guid
		// dingxian_b_guid
		if (curTiJiaoXianAndDingXian != null) {
			// The object name must have at least three '_' parts, in the form wall GUID, side,
			// kind. For example "w1_a_tijiaoxian" gives wall "w1", side "a" and kind "tijiaoxian".
			// A GUID containing '_' would shift the parts.
			string parentWallGUId = curTiJiaoXianAndDingXian.name.Split('_') [0];
			string meshNametype = curTiJiaoXianAndDingXian.name.Split('_') [1];
			string tijiaoxianOrDingxian = curTiJiaoXianAndDingXian.name.Split('_') [2];
			// The wall record must exist, because one of its ID fields is cleared below without a
			// null check.
			RoomWallDto childWall = ShareMethods.GetWallDataByGUID(parentWallGUId);
			// Comparisons are lower-cased, so case does not matter. A side other than "a" is
			// treated as side B. A kind that is neither word changes no record, but the object is
			// still destroyed below.
			if (tijiaoxianOrDingxian.ToLower() == "tijiaoxian") {
				if (meshNametype.ToLower() == "a") {
					if (IsRecord) {
						// The undo entry is taken while the wall still holds the strip ID, before
						// the ID is cleared.
						CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshATiJiaoXian, childWall);
					}
					childWall.WallMeshATiJiaoXianID = string.Empty;
				} else {
					if (IsRecord) {
						CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshBTiJiaoXian, childWall);
					}
					childWall.WallMeshBTiJiaoXianID = string.Empty;
				}
			} else if (tijiaoxianOrDingxian.ToLower() == "dingxian") {
				if (meshNametype.ToLower() == "a") {
					if (IsRecord) {
						CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshADingXian, childWall);
					}
					childWall.WallMeshADingXianID = string.Empty;
				} else {
					if (IsRecord) {
						CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshBDingXian, childWall);
					}
					childWall.WallMeshBDingXianID = string.Empty;
				}
			}
			// The scene object is removed for every kind, and the field is nulled so a repeated
			// call does nothing.
			curTiJiaoXianAndDingXian.GetComponent<Renderer>().material.mainTexture = null;
			Destroy(curTiJiaoXianAndDingXian);
			curTiJiaoXianAndDingXian = null;
		}
	}
	#region 对各个类型进行双击操作

	//***************************** 双击操作  	

	//【甲硬】对应
	public void TwoClickJiaYing(RoomProductDto product)
	{
		// The iOS panel is closed only when cloud rendering is off and no ceiling partition is
		// being drawn; the request below is sent in every case.
		if (!cloudRenderStatus && 
		    !DrawCeilingPartition.current.isDrawCeilingState)
			CSencesController.Instance.fnTwoClickCloseIOSUI ("3");
		// The request carries the product ID with its light range and brightness, and it is
		// serialised by LitJson.
		ChangeType cType = new ChangeType ();
		cType.methodType = string.Empty;
		cType.paramsAry.productID = product.productID;
		cType.paramsAry.rangeValue = product.lightRange;
		cType.paramsAry.intensityValue = product.lightness;

		string jesonChangeType = LitJson.JsonMapper.ToJson (cType);
		CSencesController.Instance.fnUserChickEventShadow3D (jesonChangeType);
		
	}

	// 点击吸顶灯 
	public void TwoClickXiDingDeng(RoomProductDto product)
	{
		// Same gate on closing the iOS panel as the other double-click handlers.
		if (!cloudRenderStatus && 
		     !DrawCeilingPartition.current.isDrawCeilingState)
			CSencesController.Instance.fnTwoClickCloseIOSUI ("3");

		ChangeType cType = new ChangeType ();
		cType.methodType = string.Empty;
		cType.paramsAry.productID = product.productID;

		cType.paramsAry.rangeValue = product.lightRange;
		cType.paramsAry.intensityValue = product.lightness;
		string[] sizeArryParms = product.realSize.Split ('_');//双击之前的原来的尺寸
		cType.paramsAry.length = Convert.ToDouble(sizeArryParms [0]);
		cType.paramsAry.width = Convert.ToDouble(sizeArryParms [1]);
		cType.paramsAry.height = Convert.ToDouble(sizeArryParms [2]);
		// The floor margin is multiplied by ten, so marginFloor 2.5 is sent as 25.
		cType.paramsAry.margin = product.marginFloor * 10;
		string jesonChangeType = LitJson.JsonMapper.ToJson (cType);
		CSencesController.Instance.fnUserChickEventCeilingLight3D (jesonChangeType);
	}


	// 自定义吊顶

	public void TwoClickCustomImage(HouseUsedCustomImage parms , int  index)
	{
		// A null record sends nothing.
		if (parms != null) {
			if (!cloudRenderStatus &&
                !DrawCeilingPartition.current.isDrawCeilingState)
				CSencesController.Instance.fnTwoClickCloseIOSUI ("3");

			ChangeType cType = new ChangeType ();
			cType.paramsAry.width = parms.Width;
			cType.paramsAry.height = parms.Height;
			// Exactly one of the three 0/1 flags is set from ShowType. A type outside the three
			// leaves all of them at 0.
			cType.paramsAry.isPingPu = 0;
			cType.paramsAry.isZhengPu = 0;
			cType.paramsAry.isJuZhong = 0;
			if (parms.ShowType == CustomImageType.PingPu) {
				cType.paramsAry.isPingPu = 1;
			} else if (parms.ShowType == CustomImageType.ZhengPu) {
				cType.paramsAry.isZhengPu = 1;
			} else if (parms.ShowType == CustomImageType.JuZhong) {
				cType.paramsAry.isJuZhong = 1;
			} 
				
			// The index is passed through unchanged so the reply can be matched to the image.
			cType.paramsAry.Customindex = index;
		
			string jesonChangeType = LitJson.JsonMapper.ToJson (cType);
			CSencesController.Instance.fnUserChickEventCustomImage3D (jesonChangeType);
		}

	}
	

	//吊顶
	public void TwoClickDiaoDing(RoomProductDto product)
	{
		if (!cloudRenderStatus &&
            !DrawCeilingPartition.current.isDrawCeilingState)
			CSencesController.Instance.fnTwoClickCloseIOSUI ("3");
		ChangeType cType = new ChangeType ();
		cType.methodType = string.Empty;
		string[] sizeArryParms = product.realSize.Split ('_');
		cType.paramsAry.length =  DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArryParms[0]);  
		cType.paramsAry.width =  DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArryParms[1]);  
		cType.paramsAry.height =  DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArryParms[2]);
		// Same margin scaling as for ceiling lights: marginFloor × 10.
		cType.paramsAry.margin = product.marginFloor * 10;
		cType.paramsAry.productID = product.productID;
		string jesonChangeType = LitJson.JsonMapper.ToJson (cType);
		CSencesController.Instance.fnUserChickEventFurredCeiling3D (jesonChangeType);
	}
	// 关闭启动 3D 拖拽
	public void CancelDragEnabled_True()
	{
		// Turns camera orbit back on and sets isquzhuangxiu.
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (true);
		DrawRoomScript.drawRoomScript.isquzhuangxiu = true;
		GaiaRoom room = AccurateDrawCreateGObj.current.getCurRoom ();

		if (room != null) {
			GameObject floor3DObj = ShareMethods.GetFloorGObj (room.GUID); // 本身的2D GameObj

		}
	}
	// 关闭3D 拖拽
	public void CancelDragEnabled_False()
	{
		// Only disables camera orbit; isquzhuangxiu is left as it is.
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (false);

	}
	// 自定义图片删除 
	public void DeleteCustomImageTransitionData()
	{
		// The selected object's name is the GUID of its image record. The record is not removed
		// from the list but marked with State 1, which the other code treats as removed. A missing
		// record would throw here.
		if (currentChooseProduct != null) {
			HouseUsedCustomImage customImage = ShareMethods.GetUserCustomImageDataByGUID (currentChooseProduct.name);
			customImage.State = 1;
			Destroy (currentChooseProduct);
		}
	}

	// 修改自定义家具的（长宽高）三维数据
	public void ModificationCustomImageData(Params paramsArr , GameObject currentChooseCustomObj)
	{

        // paramsArr supplies the new size and exactly one layout flag: centred (isJuZhong),
        // stretched (isZhengPu) or tiled (isPingPu).
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCustomImageData begin");
		HouseUsedCustomImage currentChooseCustomData = null  ;
		// 编辑后3D中没返回点击物体对象
		if (currentChooseCustomObj != null) {
			// The record is found by treating the object's name as its GUID.
			currentChooseCustomData = ShareMethods.GetUserCustomImageDataByGUID (currentChooseCustomObj.name);
		} else {
			// When no object is passed, the drag script's last edited image record is used
			// instead.
			currentChooseCustomData = CHouse3D_DragObject.current._lastCustomImage;
		}
			
		// A centred image is rebuilt on its own object, so it needs the object passed in. A
		// stretched or tiled image is laid on its surface, found from the record.
		if ( currentChooseCustomData == null || (currentChooseCustomObj == null && paramsArr.isJuZhong == 1)) return;
	
		// The surface is chosen by the record's BelongCategory and WallGUID, as resolved in
		// GetCustomCurrentWallObj.
		GameObject currentModel = GetCustomCurrentWallObj (currentChooseCustomData);

		if (currentModel == null)
			return;
		

		// The requested size is stored first. The stretched branch may overwrite it with the
		// surface size. An early return in a zone case leaves this new size on the record.
		currentChooseCustomData.Width = (float)paramsArr.width;
		currentChooseCustomData.Height = (float)paramsArr.height;
		// Centred branch: the image object's own mesh and UVs are rebuilt at the new size. The
		// surface mesh is not touched.
		if (paramsArr.isJuZhong == 1) {
			switch (currentChooseCustomData.BelongCategory.ToLower ()) {
			// Category strings are compared lower-cased and must match as spelled, including
			// "celling".
			case "wall":
				// 贴图
				CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center (currentChooseCustomObj, 
					                                        ShareMethods.GetWallDataByGUID (currentChooseCustomData.WallGUID), 
					                                        currentChooseCustomData, 
					                                        (float)currentChooseCustomData.Width, 
					                                        (float)currentChooseCustomData.Height);
				break;
			case "floor":
				// Floor and ceiling differ only in the last flag, true for the floor and false for
				// the ceiling. Both then refresh the image's own floor-style mesh.
				CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter (
					currentChooseCustomObj, 
					currentChooseCustomData, 
					(float)currentChooseCustomData.Width, 
					(float)currentChooseCustomData.Height, 
					true);
				ShareMethods.Refresh3DFloorMesh (currentChooseCustomObj, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);
				break;
			case "celling":
				CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter (
					currentChooseCustomObj, 
					currentChooseCustomData, 
					(float)currentChooseCustomData.Width, 
					(float)currentChooseCustomData.Height, 
					false);
				ShareMethods.Refresh3DFloorMesh (currentChooseCustomObj, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);
				break;
			case "bodaxianfenqu":
					// Handled like a floor image, including the true flag.
					CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter (
					currentChooseCustomObj, 
					currentChooseCustomData, 
					(float)currentChooseCustomData.Width, 
					(float)currentChooseCustomData.Height, 
					true);
					ShareMethods.Refresh3DFloorMesh (currentChooseCustomObj, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);
				break;
			case "yaoxianfenqu":
				// A zone object without FurnitureInfo3D stops the edit here, with Width and Height
				// already changed.
				if (currentModel.GetComponent<FurnitureInfo3D> () == null) {
					return;
				}
				YaoXianDto yaoXian = currentModel.GetComponent<FurnitureInfo3D> ().yaoXianDto;
				// The record's side is rewritten to "_A" or "_B" from the zone's side. The wall
				// branch of the stretched path tests WallMeshName for "A" or "B".
				if (yaoXian.WallMeshName == "a") {
					currentChooseCustomData.WallMeshName = "_A";
				} else {
					currentChooseCustomData.WallMeshName = "_B";
				}
				CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center (currentChooseCustomObj, 
					ShareMethods.GetWallDataByGUID (yaoXian.WallGUID), 
					currentChooseCustomData , 
					(float)currentChooseCustomData.Width, 
					(float)currentChooseCustomData.Height);
				break;
			}
			// currentChooseCustomObj is non-null here because the early return rejects a centred
			// edit without an object. UVRotate stores the x of the texture scale.
			currentChooseCustomData.ShowType = CustomImageType.JuZhong;
			currentChooseCustomData.UVRotate = currentChooseCustomObj.GetComponent<Renderer> ().material.mainTextureScale.x;
			
		} else {
			// 长宽高不一样 或者缩放
			float leftX = 0;
			float rightX = 0;
			float frontZ = 0;
			float bottomZ = 0;
			switch (currentChooseCustomData.BelongCategory.ToLower ()) {
			case "wall":
				// The wall height starts as the house height in the same scaled units that
				// MarginFloor uses.
				float wallHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
				string ABmeshNameType = string.Empty;
                    
				RoomWallDto wallData = ShareMethods.GetWallDataByGUID (currentChooseCustomData.WallGUID);
				// If WallMeshName contains neither "A" nor "B", ABmeshNameType stays empty.
				// String.Contains("") is true, so every live zone on the wall then caps the
				// height.
				if (currentChooseCustomData.WallMeshName.Contains ("A")) {
					ABmeshNameType = "a";
				} else if (currentChooseCustomData.WallMeshName.Contains ("B")) {
					ABmeshNameType = "b";
				}
				if (wallData.YaoXianList != null && wallData.YaoXianList.Count > 0) {
					foreach (YaoXianDto theyaoXian in wallData.YaoXianList) {
						if (theyaoXian.DeleteStatus == 1)
							continue;
						// The height is lowered to the lowest non-deleted zone on this side. For
						// example, 2800 with zones at 2400 and 1200 ends at 1200.
						if (theyaoXian.WallMeshName.Contains (ABmeshNameType) && wallHeight > theyaoXian.MarginFloor) {
							wallHeight = (float)theyaoXian.MarginFloor;
						}
					}
				}
				// When stretched, the width is the XZ diagonal of the mesh bounds, which is the
				// horizontal length of a side lying along one axis. For example, bounds from (0,0)
				// to (3,4) give 5, and 5 is then scaled by exceptNum × furnitureScale.
				if (paramsArr.isZhengPu == 1) {
					
					currentChooseCustomData.Width = Vector2.Distance (new Vector2 (currentModel.GetComponent<MeshFilter> ().mesh.bounds.min.x, currentModel.GetComponent<MeshFilter> ().mesh.bounds.min.z),
						new Vector2 (currentModel.GetComponent<MeshFilter> ().mesh.bounds.max.x, currentModel.GetComponent<MeshFilter> ().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					currentChooseCustomData.Height = wallHeight;
				}
                    
				// 重新赋值texSize
				if (currentChooseCustomData.WallMeshName.Contains ("A")) {
					// TexSize is "width_height" with both values truncated, so 1200.7 by 900
					// becomes "1200_900".
					wallData.WallMeshATex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
					Debug.Log ("wall.WallMeshATex.TexSize =" + wallData.WallMeshATex.TexSize);
				} else if (currentChooseCustomData.WallMeshName.Contains ("B")) {
					wallData.WallMeshBTex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
				}
				// The wall height is divided back by the same two factors to get mesh units.
				ShareMethods.AccordingLengWidthRefreshMesh (currentModel, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, wallHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale);

				break;
			case "floor":
				// The scan starts from vertex 0, so the mesh must have at least one vertex.
				leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				for (int j = 0; j < currentModel.GetComponent<MeshFilter> ().mesh.vertices.Length; j++) {
					if (leftX > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (rightX < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (frontZ > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
					if (bottomZ < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
				}
				if (paramsArr.isZhengPu == 1) {
					// When stretched, the image covers the floor's full x and z extent, converted
					// by exceptNum × furnitureScale.
					currentChooseCustomData.Width = (rightX - leftX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					currentChooseCustomData.Height = (bottomZ - frontZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
				}
				// The floor object's name is the room GUID. The room texture is marked with
				// ProductID "0" and the default material is applied before the mesh UVs are
				// refreshed.
				RoomDto floor = ShareMethods.GetRoomDtoDataByGUID (currentModel.name);
				floor.FloorTex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
				floor.FloorTex.ProductID = "0";
				currentModel.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
				ShareMethods.Refresh3DFloorMesh (currentModel, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);

				// 同比例缩放
				GameObject Floor2DObj = ShareMethods.GetFloorGObj (floor.gUID);
				// The 2D floor mesh is refreshed with the same size so the plan view matches the
				// 3D view.
				ShareMethods.Refresh2DFloorMesh (Floor2DObj, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false);
				break;
			case "celling":
				leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				for (int j = 0; j < currentModel.GetComponent<MeshFilter> ().mesh.vertices.Length; j++) {
					if (leftX > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (rightX < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (frontZ > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
					if (bottomZ < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
				}
				if (paramsArr.isZhengPu == 1) {

					currentChooseCustomData.Width = (rightX - leftX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					currentChooseCustomData.Height = (bottomZ - frontZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
				}
				// Same as the floor case but writes CeilingTex, and there is no 2D counterpart to
				// refresh.
				floor = ShareMethods.GetRoomDtoDataByGUID (currentModel.name);
				floor.CeilingTex.ProductID = "0";
				floor.CeilingTex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
				currentModel.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
				ShareMethods.Refresh3DFloorMesh (currentModel, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);

				break;
			case "bodaxianfenqu":
				leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].x;
				frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [0].z;
				for (int j = 0; j < currentModel.GetComponent<MeshFilter> ().mesh.vertices.Length; j++) {
					if (leftX > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						leftX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (rightX < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x) {
						rightX = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].x;
					}
					if (frontZ > currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						frontZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
					if (bottomZ < currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z) {
						bottomZ = currentModel.GetComponent<MeshFilter> ().mesh.vertices [j].z;
					}
				}
				if (paramsArr.isZhengPu == 1) {
					currentChooseCustomData.Width = (rightX - leftX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					currentChooseCustomData.Height = (bottomZ - frontZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
				}
				// A zone object without FurnitureInfo3D stops the edit here, after any stretched
				// size has been written.
				if (currentModel.GetComponent<FurnitureInfo3D> () == null) {
					return;
				}
				BoDaXianDto boDaxian = currentModel.GetComponent<FurnitureInfo3D> ().boDaXianDto;
				boDaxian.FloorTex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
				currentModel.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
				ShareMethods.Refresh3DFloorMesh (currentModel, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false, false);

				// The 2D copy of the zone is found under BoDaXianParent_2D by the zone GUID and
				// gets the same material and size.
				GameObject mansardRoof = ShareMethods.GetSubGameObjectBySubName (GlobalObject.BoDaXianParent_2D, boDaxian.GUID);
				mansardRoof.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
				ShareMethods.Refresh2DFloorMesh (mansardRoof, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, false);
				break;
			case "yaoxianfenqu": 
				if (currentModel.GetComponent<FurnitureInfo3D> () == null) {
					return;
				}
				YaoXianDto yaoXian = currentModel.GetComponent<FurnitureInfo3D> ().yaoXianDto;
				// The zone's height runs from its own MarginFloor up to the house height. It is
				// then limited below by the next higher live zone on the same side.
				float yaoxianHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale - (float)yaoXian.MarginFloor;
				RoomWallDto parentWall = ShareMethods.GetWallDataByGUID (yaoXian.WallGUID);
				foreach (YaoXianDto theyaoXian in parentWall.YaoXianList) {
					if (theyaoXian.DeleteStatus == 1)
						continue;	
					if (yaoXian.WallMeshName.ToLower () == theyaoXian.WallMeshName.ToLower ()) {
						if (theyaoXian.GUID != yaoXian.GUID) {
							// For example, with a house height of 2800, this zone at 900 and
							// others at 2000 and 2400, the height is min(1900, 1100, 1500) = 1100.
							if (theyaoXian.MarginFloor > yaoXian.MarginFloor) {
								yaoxianHeight = Mathf.Min(yaoxianHeight, (float)(theyaoXian.MarginFloor - yaoXian.MarginFloor));
							}
						}
					}
				}

				// When stretched, the width is the XZ bounds diagonal, as for walls, and the
				// height is the zone height found above.
				if (paramsArr.isZhengPu == 1) {
					currentChooseCustomData.Width = Vector2.Distance (new Vector2 (currentModel.GetComponent<MeshFilter> ().mesh.bounds.min.x, currentModel.GetComponent<MeshFilter> ().mesh.bounds.min.z),
						new Vector2 (currentModel.GetComponent<MeshFilter> ().mesh.bounds.max.x, currentModel.GetComponent<MeshFilter> ().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
					currentChooseCustomData.Height = yaoxianHeight;
				}
				yaoXian.WallTex.TexSize = (int)currentChooseCustomData.Width + "_" + (int)currentChooseCustomData.Height;
				ShareMethods.AccordingLengWidthRefreshMesh (currentModel, (float)currentChooseCustomData.Width, (float)currentChooseCustomData.Height, 
					yaoxianHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale);
				break;
			}
				
			// UVRotate takes the surface material's texture scale x, read before the image texture
			// is copied onto the surface.
			currentChooseCustomData.UVRotate = currentModel.GetComponent<Renderer> ().material.mainTextureScale.x;

			// 删除冗余数据， 移除状态改为1
			if (currentChooseCustomData.BelongCategory.ToLower () == "wall") {
				// Only one non-centred image stays live per surface. Other live stretched or tiled
				// images on the same wall and side are marked removed, while centred images and
				// the edited record are kept.
				foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
					if (customImage.State == 1)
						continue;
					if (customImage.ShowType == CustomImageType.JuZhong)
						continue;
					if (customImage.gUID == currentChooseCustomData.gUID)
						continue;
					if (customImage.WallGUID == currentChooseCustomData.WallGUID && customImage.WallMeshName == currentChooseCustomData.WallMeshName) {
						customImage.State = 1;
					}
				}
			} else {
				// Floors, ceilings and zones have no side, so a matching WallGUID alone marks the
				// other images as removed.
				foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
					if (customImage.State == 1)
						continue;
					if (customImage.ShowType == CustomImageType.JuZhong)
						continue;
					if (customImage.gUID == currentChooseCustomData.gUID)
						continue;
					if (customImage.WallGUID == currentChooseCustomData.WallGUID) {
						customImage.State = 1;
					}
				}
			}
				
				

				// The image object's texture moves onto the surface, and the separate image object
				// is then destroyed. When no object was passed, the surface keeps the material set
				// above.
				if (paramsArr.isJuZhong == 0 && currentChooseCustomObj != null) {
					currentModel.GetComponent<Renderer> ().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer> ().material.mainTexture;
					if (currentChooseCustomData.BelongCategory.ToLower ()  == "floor") {
						RoomDto floor = ShareMethods.GetRoomDtoDataByGUID (currentModel.name);
						GameObject Floor2DObj = ShareMethods.GetFloorGObj (floor.gUID);
						if (Floor2DObj != null) {
							// The 2D floor, if found, gets the default material and then the same
							// texture.
							Floor2DObj.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
							Floor2DObj.GetComponent<Renderer> ().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer> ().material.mainTexture;

						}

					}  else if (currentChooseCustomData.BelongCategory.ToLower () == "bodaxianfenqu") {
							// For this category WallGUID holds the zone GUID, so the same lookup
							// as the size step finds the 2D copy.
							GameObject mansardRoof = ShareMethods.GetSubGameObjectBySubName (GlobalObject.BoDaXianParent_2D, currentChooseCustomData.WallGUID);
							mansardRoof.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
							mansardRoof.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
							mansardRoof.GetComponent<Renderer> ().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer> ().material.mainTexture;
					}
					Destroy (currentChooseCustomObj);
				}
				// 标记状态
				if (paramsArr.isPingPu == 1) {
					currentChooseCustomData.ShowType = CustomImageType.PingPu;
				} else if (paramsArr.isZhengPu == 1) {
					currentChooseCustomData.ShowType = CustomImageType.ZhengPu;
				} 

			
		}
        // Logs the end of the edit; the early returns above skip this log.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCustomImageData end");
	}



	//获取当前自定义图片的位置
	public GameObject GetCustomCurrentWallObj(HouseUsedCustomImage parms)
	{
		// Returns null for a null record or a category outside the five handled.
		GameObject TheparentWallGameObj = null;
		GameObject otherGameObj = null;
		if (parms == null)
			return TheparentWallGameObj;

		switch (parms.BelongCategory.ToLower()) {
		case "wall":
			// For walls the side object is chosen by wall GUID and WallMeshName.
			TheparentWallGameObj = CHouse3D_DragObject.current.returnWallChildObj (parms.WallGUID, parms.WallMeshName);
			break;
		case "floor":
			// For floors and ceilings WallGUID holds the room GUID. The floor case keeps the
			// second out value and the ceiling case keeps the first.
			ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID (parms.WallGUID, out otherGameObj, out TheparentWallGameObj);
			break;
		case "celling":
			ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID (parms.WallGUID, out TheparentWallGameObj, out otherGameObj);
			break;
		case "bodaxianfenqu":	
			// Zone objects are children of their parent, named by the zone GUID held in WallGUID.
			TheparentWallGameObj = ShareMethods.GetSubGameObjectBySubName (GlobalObject.boDaXianParent, parms.WallGUID);
			break;
		case "yaoxianfenqu":	
			TheparentWallGameObj = ShareMethods.GetSubGameObjectBySubName (GlobalObject.yaoXianParent,parms.WallGUID);
			break;
		}
		return TheparentWallGameObj;
	}
	#endregion

	// ***************************** 下载 贴图

	public IEnumerator DownLoadTexture(GameObject furniture , ProductModelTextures textureData , Products dtoParms)
	{
		// Only the direct children of the first child are textured. Nothing happens if the
		// furniture, its children or the texture data are missing.
		if (furniture != null) {
			if (furniture.transform.childCount > 0) {
				if (textureData != null) {
					
					GameObject subObj = furniture.transform.GetChild (0).gameObject; // 子对象
					if (subObj != null) {
						
						if (subObj.transform.childCount > 0) {
							for (int i = 0; i < subObj.transform.childCount; i++) {
								GameObject childobj = subObj.transform.GetChild (i).gameObject;
								// Children whose names contain "bed_point" or "xnt" in any case
								// are skipped, as are children without a Renderer.
								if (childobj != null && 
									!childobj.name.ToLower().Contains("bed_point") &&
									!childobj.name.ToLower().Contains("xnt") &&
									childobj.GetComponent<Renderer>() != null)
								{
									// 下载并赋值
									yield return StartCoroutine (ShareMethods.shareMethods.SetChildGObjShader (childobj, textureData.TextureList , dtoParms));
									if (textureData.ImageU3DUrl != null &&
										textureData.ImageU3DUrl.Length > 0) {
										// The main texture download is started without waiting.
										// DownLoadMainTextureCallBacks assigns the result when it
										// arrives.
										DownloadManage.downloadManage.downloadTestureAsset2 (textureData.ImageU3DUrl,textureData.ImageU3DFileResourceSize , textureData.smallImageU3DUrl , textureData.smallImageU3DUrlResourceSize , DownLoadMainTextureCallBacks, childobj, dtoParms);
										if (childobj != null && childobj.GetComponent<Renderer> () != null && childobj.GetComponent<Renderer>().material.HasProperty("_Color")) {
											// Only a fully opaque colour is reset to white; a
											// translucent colour keeps its value and alpha.
											if (childobj.GetComponent<Renderer> ().material.color.a >= 1) {
												childobj.GetComponent<Renderer> ().material.color = Color.white;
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
		
	}
		
	// 下载主图回调
	public void DownLoadMainTextureCallBack(Texture2D texture , GameObject obj , Products proLocal , string downloadURL)
	{
		// Used for 2D icons: the texture goes only to a UITexture, and objects without one are
		// left unchanged.
		if (texture != null) {
			if (obj != null) {
				if (obj.GetComponent<UITexture> () != null) {
					obj.GetComponent<UITexture> ().mainTexture = texture;
				}
			}
		}
	}

	// 车间家具模型下载后的回调
	public void DownLoadModelCallBackTo(ProductModels proDtoModel , GameObject obj , FurnitureData furD , FurnitureInfo3D furData , ProductModels modelData)
	{
		// currentChooseProduct is set first because the scaling, rotation and texture steps below
		// all work on it.
		currentChooseProduct = obj;
		obj.transform.parent = GlobalObject.furniturePanel.transform;   // 放到MainPanel下下（2D中奥目录下服务的）
		RoomProductDto dataFurniture = furData.GetMyProductDto ();

        GameObject parentGObjForName = ShareMethods.GetProduct3DGObj(furD.GUID);

        // Placement data is copied onto the FurnitureInfo3D of the product's XNT object, and the
        // component is added if missing.
        GameObject aab = CHouse3D_Drag.getXNT (parentGObjForName);
        if (aab.GetComponent<FurnitureInfo3D>() == null)
        {
            aab.AddComponent<FurnitureInfo3D>();
        }
        FurnitureInfo3D furD3D = aab.GetComponent<FurnitureInfo3D>();
        furD3D.parentWall = furData.parentWall;
        furD3D.dtoParms = furData.dtoParms;
        furD3D.myType = furData.myType;
        furD3D.myProGUID = furData.myProGUID;
        furD3D.myProSort = furData.myProSort;
        furD3D.parentWall = furData.parentWall;
        furD3D.isNewPinHua = furData.isNewPinHua;
        furD3D.yaoXianDto = furData.yaoXianDto;
        furD3D.boDaXianDto = furData.boDaXianDto;

        // Sizes are kept as "length_weight_height" strings, with Weight used as the width.
        dataFurniture.originalSize = modelData.Length + "_" + modelData.Weight + "_" + modelData.Height;              
        dataFurniture.realSize = modelData.ProductLength + "_" + modelData.ProductWeight + "_" + modelData.ProductHeight;
        // Each scale is the product size over the model size. For example, a product length of
        // 2000 on a model length of 1000 gives x scale 2. Height goes on y and width on z.
        float scaleLength = (float)modelData.ProductLength / modelData.Length;
        float scaleHeight = (float)modelData.ProductHeight / modelData.Height; 
        float scaleWidth =  (float)modelData.ProductWeight / modelData.Weight;
        currentChooseProduct.transform.GetChild (0).localScale = new Vector3 (scaleLength, scaleHeight, scaleWidth);              
        // 点击产品的角度旋转
		if (dataFurniture.categoryID == 7333)
			currentChooseProduct.transform.GetChild (0).rotation = Quaternion.Euler (currentChooseProduct.transform.GetChild (0).rotation.eulerAngles.x, (float)dataFurniture.angle, currentChooseProduct.transform.GetChild (0).rotation.eulerAngles.z);
		else
			currentChooseProduct.transform.GetChild (0).rotation = Quaternion.Euler (currentChooseProduct.transform.GetChild (0).rotation.eulerAngles.x, -(float)dataFurniture.angle + 180, currentChooseProduct.transform.GetChild (0).rotation.eulerAngles.z);

		// 产品镜像
        ChangeProduct.Instance.FurnitureMirrorImage(dataFurniture.FlipStatus, currentChooseProduct , true , false);
        // 二维界面真实下载
        GameObject parentGObj = ShareMethods.GetProductGObj (dataFurniture.gUID);
		// The plan image is loaded into the 2D object's UITexture through
		// DownLoadMainTextureCallBack.
		DownloadManage.downloadManage.downloadTestureAsset2 (modelData.PlanformUrl, 0 , null , 0 , CHouse3D.cHouse3D.DownLoadMainTextureCallBack, parentGObj, furD3D.dtoParms);

		// The 2D icon and its collider are sized from the model length and weight divided by
		// furnitureScale, truncated to whole numbers.
		int sizeWidth = (int)(modelData.Length / ShareMethods.furnitureScale);
		int sizeHeight = (int)(modelData.Weight / ShareMethods.furnitureScale); 
		parentGObj.GetComponent<UITexture> ().width = sizeWidth;
		parentGObj.GetComponent<UITexture> ().height = sizeHeight;
		parentGObj.GetComponent<BoxCollider> ().size = new Vector3 (sizeWidth, sizeHeight, 1);

		// The texture coroutine runs on the first child of currentChooseProduct.
		ProductModelTextures textureData = CSencesController.Instance.fnGetProductModelTextures (dataFurniture.MakeupID);
		if (currentChooseProduct != null) {
			StartCoroutine (CHouse3D.cHouse3D.DownLoadTexture (currentChooseProduct, textureData , furData.dtoParms));
		}


	}    
    /// <summary>
    /// 模型主贴图下载 回调函数
    /// </summary>
    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        // A null texture or object is ignored.
        if (texture != null)
        {
            if (obj != null)
            {

				// 如果是等待设置质量列表中则首先从列表中移除
				if (changeTextureQuality && waitingSetTexGObjs.Contains (obj)) {
					waitingSetTexGObjs.Remove (obj);
				} 
                obj.GetComponent<Renderer>().material.mainTexture = texture;
            }
        }
    }

}
