/*
 * Edits how textures sit on wall faces, border lines, floors and similar pieces, driven by
 * underscore-separated strings whose first token picks the operation: "0_dx_dy" moves,
 * "1_width_height" resizes, "2_degrees" rotates. Each edit changes the rendered mesh or material
 * and writes the result into the matching data record so it persists. Records are found through
 * scene naming: a wall's GUID is its parent's name, a room's is the floor object's name, a floor
 * product's is its grandparent's name, and border lines carry theirs on FurnitureInfo3D. Offsets
 * add onto the stored value, while size and angle replace it. Refresh3DWallMesh and the millimetre
 * helpers turn texture pixel sizes into tile sizes and rebuild wall UVs to match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class ShareMethods : MonoBehaviour 
{
	/// <summary>
	/// 更改有显的mesh信息
	/// </summary>
	/// <param name="cValue">C value.</param>
	public static void SetYaoxianUVMeshChange(GameObject currentObj,string cValue)
	{
		bool isBreak = false;
		// Objects without a MeshFilter are left alone, because every branch below reads or
		// replaces that filter's mesh.
		if (currentObj == null || cValue == null || currentObj.GetComponent<MeshFilter>() == null) {
			return;
		}
		// Any "Infinity" text becomes "0" before splitting, so "0_Infinity_0.5" is treated as a
		// move of 0 along x and 0.5 along y.
		cValue = cValue.Replace("Infinity","0");
		Mesh newMesh = currentObj.GetComponent<MeshFilter>().mesh;
		string[] valueArry = cValue.Split('_');
		//平移
		if (valueArry[0] == "0" && valueArry.Length >= 3) {
			float xOff = float.Parse(valueArry[1]);
			float yOff = float.Parse(valueArry[2]);
			// An offset that still parses to infinity leaves the mesh and the stored offset
			// unchanged.
			if (float.IsInfinity(xOff) || float.IsInfinity(yOff)) {
				return;
			}
			// Every UV is shifted by the same amount and the mesh is rebuilt through DrawMesh with
			// the old vertices and triangles, so only the texture slides and the geometry stays
			// put.
			Vector2[] uv = new Vector2[newMesh.uv.Length];
			for (int i = 0;i<newMesh.uv.Length;i++) {
				uv[i] = new Vector2(newMesh.uv[i].x+xOff,newMesh.uv[i].y+yOff);
			}
			currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(newMesh.vertices,
			                                                      uv,
			                                                      newMesh.triangles);
			//咬线数据模型的偏移量修改
			if (currentObj.CompareTag("yaoxianfenqu")) {
				YaoXianDto yaox = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
				float oldXOff = 0.0f;
				float oldYOff = 0.0f;
				// The stored offset is a running total: with "0.1_0.2" stored and a move of 0.05
				// along x, the record becomes "0.15_0.2".
				if (yaox.WallTex.TexOffset != null && yaox.WallTex.TexOffset.Length > 0) {
					string[] oldOffsetArry = yaox.WallTex.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				yaox.WallTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
			//墙纸的偏移量修改
			else if (currentObj.CompareTag("Wall")) {
				RoomWallDto cWall = GetWallDataByGUID(currentObj.transform.parent.name);
				float oldXOff = 0.0f;
				float oldYOff = 0.0f;
				// The face is chosen by name, and "A" is tested first, so a name containing both
				// letters updates face A.
				if (currentObj.name.Contains("A")) {
					if (cWall.WallMeshATex.TexOffset != null && cWall.WallMeshATex.TexOffset.Length > 0) {
						string[] oldOffsetArry = cWall.WallMeshATex.TexOffset.Split('_');
						oldXOff = float.Parse(oldOffsetArry[0]);
						oldYOff = float.Parse(oldOffsetArry[1]);
					}
					cWall.WallMeshATex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
				}
				else if (currentObj.name.Contains("B")) {
					if (cWall.WallMeshBTex.TexOffset != null && cWall.WallMeshBTex.TexOffset.Length > 0) {
						string[] oldOffsetArry = cWall.WallMeshBTex.TexOffset.Split('_');
						oldXOff = float.Parse(oldOffsetArry[0]);
						oldYOff = float.Parse(oldOffsetArry[1]);
					}
					cWall.WallMeshBTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
				}
			}
			//拼花腰线偏移量 
			else if (currentObj.CompareTag("SGXFloor")) {
				float oldXOff = 0.0f;
				float oldYOff = 0.0f;
				// For these pieces the product record's GUID is the name of the object's
				// grandparent.
				RoomProductDto cProduct = GetProductDataByGUID(currentObj.transform.parent.parent.name);
				if (cProduct.ProductFloor.TexOffset != null && cProduct.ProductFloor.TexOffset.Length > 0) {
					string[] oldOffsetArry = cProduct.ProductFloor.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				cProduct.ProductFloor.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
		}
		//长宽
		else if (valueArry[0] == "1" && valueArry.Length >= 3) {
			float  width = float.Parse(valueArry[1]);
			float  height = float.Parse(valueArry[2]);
			RoomWallDto cWall = null;
			float cWallHeight = 0.0f;
			//修改UI界面上的腰线长宽
			if (currentObj.CompareTag("yaoxianfenqu")) {
				YaoXianDto yaox = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
				cWall = GetWallDataByGUID(yaox.WallGUID);
				// Precedence puts houseHeight minus the scaled MarginFloor here, so the starting
				// cap is the wall height left above where this border line sits.
				cWallHeight = (float)(currentProgramData.houseHeight - yaox.MarginFloor/exceptNum/furnitureScale);
				foreach (YaoXianDto y in cWall.YaoXianList) {
					if (y.DeleteStatus == 1) {
						continue;
					}
					// Another live border line on the same wall face (case-insensitive name match)
					// that sits higher caps this one's height at the gap between them. The nearest
					// one wins.
					if (yaox.WallMeshName.ToLower() == y.WallMeshName.ToLower() && y.GUID != yaox.GUID && y.MarginFloor > yaox.MarginFloor) {
						cWallHeight = Mathf.Min(cWallHeight, (float)(y.MarginFloor - yaox.MarginFloor)/exceptNum/furnitureScale);
					}
				}
				// The width and height are truncated to whole numbers before storing, so 600.7 by
				// 300.2 is saved as "600_300".
				yaox.WallTex.TexSize = (int)width+"_"+(int)height;

				AccordingLengWidthRefreshMesh(currentObj,
				                              width,
				                              height,cWallHeight);
				// Rebuilding the mesh replaces the UVs, so the saved offset is applied again.
				// Because the move path adds to the stored total, the saved string is written back
				// afterwards so it is not doubled.
				if (yaox.WallTex.TexOffset != null && yaox.WallTex.TexOffset.Length > 0) {
					string savedOffset = yaox.WallTex.TexOffset;
					SetYaoxianUVMeshChange(currentObj,"0_"+savedOffset);
					yaox.WallTex.TexOffset = savedOffset;
				}
				
			}
			//更新墙纸显示的贴图size信息
			else if (currentObj.CompareTag("Wall")) {
				cWall = GetWallDataByGUID(currentObj.transform.parent.name);
				cWallHeight = (float)currentProgramData.houseHeight;
				string attribute = "a";
				if (currentObj.name.Contains("A")) {
					attribute = "a";
					// The sizes are compared as truncated strings, so a request for 600.4 by 300
					// when "600_300" is stored returns at once without any change.
					if ((int)width+"_"+(int)height == cWall.WallMeshATex.TexSize) {
						return;
					}
					cWall.WallMeshATex.TexSize = (int)width+"_"+(int)height;
					Debug.Log("wall.WallMeshATex.TexSize ="+cWall.WallMeshATex.TexSize);

					GameObject wallObject = null;
					wallObject = currentObj.transform.gameObject;
					if(wallObject != null && wallObject.GetComponent<Renderer>() != null){
						
						// The face's horizontal length is taken as the XZ diagonal of its render
						// bounds, then multiplied by houseHeight to give the face area.
						Vector3 v1 = wallObject.GetComponent<Renderer>().bounds.min;
						Vector3 v2 = wallObject.GetComponent<Renderer>().bounds.max;
						float distAB = Vector2.Distance(new Vector2(v1.x, v1.z), new Vector2(v2.x, v2.z));
						
						cWall.WallmeshAArea = distAB * (float)currentProgramData.houseHeight;
					}
					// The area of one tile is width times height in the units given, for example
					// 600 by 300 gives 180000.
					cWall.WallMeshATex.SingleTexArea =width * height;

				}
				else if (currentObj.name.Contains("B")) {
					attribute = "b";
					if ((int)width+"_"+(int)height == cWall.WallMeshBTex.TexSize) {
						return;
					}
					cWall.WallMeshBTex.TexSize = (int)width+"_"+(int)height;

				}

				// The rebuild height is lowered to the lowest floor margin among live border lines
				// on this face, so the wall texture stops where the lowest border line begins.
				// string.Contains is case-sensitive, so only names holding a lowercase "a" or "b"
				// match here.
				if (cWall.YaoXianList.Count > 0) {
					foreach (YaoXianDto y in cWall.YaoXianList) {
						if (y.DeleteStatus == 1) {
							continue;
						}
						if (y.WallMeshName.Contains(attribute) && cWallHeight > y.MarginFloor/exceptNum/furnitureScale) {
							cWallHeight = (float)y.MarginFloor/exceptNum/furnitureScale;
						}
					}
				}

				// The product is looked up through the ProductID of the face being edited. For the
				// default wallpaper category, the mesh is not rebuilt.
				Products product = CSencesController.Instance.fnGetProducts(attribute == "b" ? cWall.WallMeshBTex.ProductID : cWall.WallMeshATex.ProductID);
				if (product.proSort != ProduceSortList.defaultQiangZhiID) {
					AccordingLengWidthRefreshMesh(currentObj,
					                              width,
					                              height,cWallHeight);
				}
			}
			//拼花腰线显示的贴图size信息 
			else if (currentObj.CompareTag("SGXFloor")) {
				RoomProductDto cProduct = GetProductDataByGUID(currentObj.transform.parent.parent.name);
				// A fourth token switches on change detection: an unchanged size returns early,
				// and a changed one clears the stored offset to "0_0". With only three tokens the
				// size is always written and the mesh always refreshed.
				if (valueArry.Length > 3) {
					if (cProduct.ProductFloor.TexSize != (int)width+"_"+(int)height) {
						cProduct.ProductFloor.TexOffset = "0_0";
					}
					else {
						return;
					}
				}
				cProduct.ProductFloor.TexSize = (int)width+"_"+(int)height;
				Refresh3DWallMeshBaseLWSGX(currentObj,
				                           width,
				                           height);
				
			}
		}
		//旋转
		else if (valueArry[0] == "2" && valueArry.Length >= 2) {
			// Degrees are turned into radians for the shader, so 90 becomes about 1.5708.
			float rotate = float.Parse(valueArry[1])/180*Mathf.PI;
			
			// The tiling scale is read before the shader swap and set again afterwards so the
			// current tile repeat survives the change of shader.
			Vector2 temp = currentObj.GetComponent<Renderer>().material.mainTextureScale;
			Texture texture = currentObj.GetComponent<Renderer>().material.mainTexture;
			// The material's shader is replaced by the RotateUVs shader from Resources, and the
			// angle goes into its _RotationSpeed value. The record keeps the angle in degrees as
			// given.
			currentObj.GetComponent<Renderer>().material.shader =	Resources.Load("RotateUVs") as Shader;
			currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed",rotate);
			RoomWallDto cWall = null;
			//咬线数据模型的旋转角度修改
			if (currentObj.CompareTag("yaoxianfenqu")) {
				YaoXianDto yaox = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
				yaox.WallTex.TexAngle = float.Parse(valueArry[1]);
			}
			//墙纸的旋转角度修改
			else if (currentObj.CompareTag("Wall")) {
				cWall = GetWallDataByGUID(currentObj.transform.parent.name);
				if (currentObj.name.Contains("A")) {
					cWall.WallMeshATex.TexAngle = float.Parse(valueArry[1]);
				}
				else if (currentObj.name.Contains("B")) {
					cWall.WallMeshBTex.TexAngle = float.Parse(valueArry[1]);
				}
			}
			//拼花腰线旋转角度 
			else if (currentObj.CompareTag("SGXFloor")) {
				RoomProductDto cProduct = GetProductDataByGUID(currentObj.transform.parent.parent.name);
				cProduct.ProductFloor.TexAngle = float.Parse(valueArry[1]);
			} 

			// The tiling saved above is set on the material again now that the RotateUVs shader is
			// in place.
			currentObj.GetComponent<Renderer>().material.mainTextureScale = temp;
			
		}
		
	}
	
	/// <summary>
	/// 根据UV信息改变地板的mesh信息
	/// </summary>
	/// <param name="cValue">C value.</param>
	public static void SetFloorUVMeshChange(GameObject currentObj,string cValue)
	{
		// There is no null check on the object, the value or the MeshFilter here, so callers must
		// pass a floor or border piece that has a mesh.
		string[] valueArry = cValue.Split('_');
		Mesh newMesh = currentObj.GetComponent<MeshFilter>().mesh;

		if (currentObj.CompareTag("Floor")) {
			RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
			// Floors whose product falls in the default floor-board category are skipped for every
			// operation. A texture ID of one character or less bypasses the lookup.
			if (cRoom.floorTextureID!= null && cRoom.floorTextureID.Length > 1) {
				Products product = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
				if (product.proSort == ProduceSortList.defaultDiBanID) {
					return;
				}
			}
		}

		//平移
		if (valueArry[0]=="0") {
			float xOff = float.Parse(valueArry[1]);
			float yOff = float.Parse(valueArry[2]);
			
			Vector2[] uv = new Vector2[newMesh.uv.Length];
			for (int i = 0;i<newMesh.uv.Length;i++) {
				uv[i] = new Vector2(newMesh.uv[i].x+xOff,newMesh.uv[i].y+yOff);
			}
			currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(newMesh.vertices,
			                                                      uv,
			                                                      newMesh.triangles);
			float oldXOff = 0.0f;
			float oldYOff = 0.0f;
			// Any object not tagged Floor is handled as a border piece whose record is the
			// boDaXianDto on its FurnitureInfo3D. A missing FloorTex is created before it is
			// written.
			if (currentObj.CompareTag("Floor")) {
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				if (cRoom.FloorTex == null) {
					cRoom.FloorTex = new MyTextureDto();
				}
				if (cRoom.FloorTex.TexOffset != null && cRoom.FloorTex.TexOffset.Length > 0) {
					string[] oldOffsetArry = cRoom.FloorTex.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				cRoom.FloorTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
			else {
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				if (boda.FloorTex.TexOffset != null && boda.FloorTex.TexOffset.Length > 0) {
					string[] oldOffsetArry = boda.FloorTex.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				boda.FloorTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
		}
		//长宽缩放,房间地板的长宽变化后,重新生成mesh顶点,
		else if (valueArry[0]=="1") {
			float  width = float.Parse(valueArry[1]);
			float  height = float.Parse(valueArry[2]);

			// Size changes only set the material's tiling and never rebuild the mesh. The scale is
			// 150 divided by the size, so a width of 300 gives a repeat of 0.5.
			currentObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(150/width,150/height);

			if (currentObj.CompareTag("Floor")) {
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				if (cRoom.FloorTex == null) {
					cRoom.FloorTex = new MyTextureDto();
				}
				cRoom.FloorTex.TexSize = (int)width+"_"+(int)height;
			}
			else {
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				boda.FloorTex.TexSize = (int)width+"_"+(int)height;
			}
		}
		//旋转
		else if (valueArry[0]=="2") {
			// Rotation goes through the procedural material's "jiaodu" value as a fraction of a
			// full turn, so 90 degrees becomes 0.25. RebuildTextures regenerates the textures so
			// the new angle shows.
			ProceduralMaterial mProceduraled = currentObj.GetComponent<Renderer> ().material as ProceduralMaterial;
			float jiaodu = float.Parse(valueArry[1]);
			mProceduraled.SetProceduralFloat("jiaodu",  jiaodu/360);
			mProceduraled.RebuildTextures();

			if (currentObj.CompareTag("Floor")) {
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				if (cRoom.FloorTex == null) {
					cRoom.FloorTex = new MyTextureDto();
				}
				cRoom.FloorTex.TexAngle = jiaodu;
			}
			else {
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				boda.FloorTex.TexAngle = jiaodu;
			}
		}
	}
	
	/// <summary>
	/// 根据UV信息改变地板的mesh信息
	/// </summary>
	/// <param name="currentObj">当前Object.</param>
	/// <param name="cValue">C value.</param>
	public static void SetNewFloorUVMeshChange(GameObject currentObj,string cValue)
	{
		Debug.Log("改变腰线的mesh信息");
		if (currentObj == null) {
			return;
		}
		// The mesh is read before the operation is known, so the object needs a MeshFilter even
		// for a rotation.
		Mesh newMesh = currentObj.GetComponent<MeshFilter>().mesh;
		string[] valueArry = cValue.Split('_');
		//平移
		if (valueArry[0]=="0") {
			float xOff = float.Parse(valueArry[1]);
			float yOff = float.Parse(valueArry[2]);
			Vector2[] uv = new Vector2[newMesh.uv.Length];
			for (int i = 0;i<newMesh.uv.Length;i++) {
				uv[i] = new Vector2(newMesh.uv[i].x+xOff,newMesh.uv[i].y+yOff);
			}
			currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(newMesh.vertices,
			                                                      uv,
			                                                      newMesh.triangles);
			float oldXOff = 0.0f;
			float oldYOff = 0.0f;
			if (currentObj.CompareTag("Floor")) {
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				if (cRoom.FloorTex == null) {
					cRoom.FloorTex = new MyTextureDto();
				}
				if (cRoom.FloorTex.TexOffset != null && cRoom.FloorTex.TexOffset.Length > 0) {
					string[] oldOffsetArry = cRoom.FloorTex.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				cRoom.FloorTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
			else {
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				if (boda.FloorTex.TexOffset != null && boda.FloorTex.TexOffset.Length > 0) {
					string[] oldOffsetArry = boda.FloorTex.TexOffset.Split('_');
					oldXOff = float.Parse(oldOffsetArry[0]);
					oldYOff = float.Parse(oldOffsetArry[1]);
				}
				boda.FloorTex.TexOffset = (xOff+oldXOff)+"_"+(yOff+oldYOff);
			}
		}
		//长宽缩放,房间地板的长宽变化后,重新生成mesh顶点,
		else if (valueArry[0]=="1") {
			float  width = float.Parse(valueArry[1]);
			float  height = float.Parse(valueArry[2]);
			RoomWallDto cWall = null;
			if (currentObj.CompareTag("Floor")) {
				Debug.Log("33333333 = ");
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				
				if(null == cRoom.FloorTex){
					cRoom.FloorTex = new MyTextureDto();
				}
				// TexSize is written first, so the non-empty TexSize checks further down always
				// pass. Only the floor-object lookup can stop the refresh.
				cRoom.FloorTex.TexSize = (int)width+"_"+(int)height;
				
				// Meshes are regenerated only for the two default floor categories. Any other
				// product, or an empty or "0" texture ID, changes only the stored size.
				if (cRoom.floorTextureID != null && cRoom.floorTextureID.Length > 0 && cRoom.floorTextureID != "0") {
					Debug.Log("4444444 = ");
					Products product = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
					if (product.proSort == ProduceSortList.defaultDiZhuanID) {
						Debug.Log("555 = ");
						//后台的砖面
						if (int.Parse(cRoom.floorTextureID) > newDizhuanID) {
							if (cRoom.FloorTex.TexSize != null && cRoom.FloorTex.TexSize.Length > 0&& GetFloorGObj(cRoom.gUID) != null) {
								Debug.Log("width = "+width);
								Debug.Log("height = "+height);
								Debug.Log("2222222222 = ");
							  // The 2D floor object found by the room GUID and the 3D object
							  // passed in are both rebuilt with the same size, so the two views
							  // keep the same tiling. The last argument is false for tiles and
							  // true for floor boards.
							  Refresh2DFloorMesh(GetFloorGObj(cRoom.gUID),
								                         width,
								                         height,
								                         false);
							  Refresh3DFloorMesh(currentObj,
							                               width,
							                               height,
							                               DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram,
							                               false);
							}
						}
					}
					else if (product.proSort == ProduceSortList.defaultDiBanID) {
						if (cRoom.FloorTex.TexSize != null && cRoom.FloorTex.TexSize.Length > 0&& GetFloorGObj(cRoom.gUID) != null) {
							Debug.Log("width = "+width);
							Debug.Log("height = "+height);
							Refresh2DFloorMesh(GetFloorGObj(cRoom.gUID),
							                   width,
							                   height,
							                   true);
							
							Debug.Log("_room.FloorTex.TexSize" + cRoom.FloorTex.TexSize);
							Debug.Log("DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram =" + DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
							Refresh3DFloorMesh(currentObj,
							                   width,
							                   height,
							                   DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram,
							                   true);
						}
					}
				}
			}
			else {
				// Border pieces only record the new size, and their mesh is not regenerated here.
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				boda.FloorTex.TexSize = (int)width+"_"+(int)height;
			}
		}
		//旋转
		else if (valueArry[0]=="2") {
			
			// This rotation uses the RotateUVs shader path, as on walls, rather than the
			// procedural-material path of SetFloorUVMeshChange.
			float rotate = float.Parse(valueArry[1])/180*Mathf.PI;
			
			Vector2 temp = currentObj.GetComponent<Renderer>().material.mainTextureScale;
			Texture texture = currentObj.GetComponent<Renderer>().material.mainTexture;
			currentObj.GetComponent<Renderer>().material.shader =	Resources.Load("RotateUVs") as Shader;
			currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed",rotate);
			
			if (currentObj.CompareTag("Floor")) {
				RoomDto cRoom = GetRoomDtoDataByGUID(currentObj.name);
				if (cRoom.FloorTex == null) {
					cRoom.FloorTex = new MyTextureDto();
				}
				cRoom.FloorTex.TexAngle = float.Parse(valueArry[1]);
			}
			else {
				BoDaXianDto boda = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (boda.FloorTex == null) {
					boda.FloorTex = new MyTextureDto();
				}
				boda.FloorTex.TexAngle = float.Parse(valueArry[1]);
			}
		}
		
	}
	/// <summary>
	/// 获取当前房间所包含的所有墙体数据
	/// </summary>
	/// <returns>The current room all wall data.</returns>
	public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto cRoom)
	{
		// The result keeps the order of the program's WallList and is empty for a null room or a
		// room with no wall GUIDs. Walls that are null or deleted are skipped.
		List<RoomWallDto> cWalls = new List<RoomWallDto>();
		if (cRoom == null)
		{
			return cWalls;
		}
		for (int i = 0; i < currentProgramData.WallList.Count; i++)
		{
			if (currentProgramData.WallList[i] == null || currentProgramData.WallList[i].DeleteStatus == 1) {
				continue;
			}
			if (cRoom.WallGUIDList != null && cRoom.WallGUIDList.Count > 0 &&
			    currentProgramData.WallList != null && currentProgramData.WallList.Count > 0 && currentProgramData.WallList[i] != null 
			    && currentProgramData.WallList[i].gUID != null
			    && cRoom.WallGUIDList.Contains(currentProgramData.WallList[i].gUID))
			{
			
				cWalls.Add(currentProgramData.WallList[i]);
			}
		}
		return cWalls;
	}

	/// <summary>
	/// 该客件是失占3D展示的值
	/// </summary>
	/// <returns><c>true</c>, if only create in3 d was ised, <c>false</c> otherwise.</returns>
	/// <param name="categoryID">Category I.</param>
	public bool isOnlyCreateIn3D(int categoryID)
	{
		// Returns true when the category is one of the fixed IDs listed or when its string form
		// appears in DrawRoomScript's wallCategorys, and false otherwise.
		if (categoryID != 7333 &&
		    categoryID != 7344 &&
		    categoryID != 7010 &&
		    categoryID != 7100 &&
		    categoryID != 7110 &&
		    categoryID != 7115 &&
		    categoryID != 7120 &&
		    categoryID != 7125 &&
		    categoryID != 7130 &&
		    categoryID != 7131 &&
		    categoryID != 7050 &&
		    categoryID != 3305 &&
		    categoryID != 10110 &&
		    categoryID != 3315 &&
		    categoryID != 7045 &&
		    categoryID != 7352 &&
		    categoryID != 7030 &&
		    categoryID != 7396 &&
		    categoryID != 10130 &&
		    categoryID != 22390 &&
		    !DrawRoomScript.drawRoomScript.wallCategorys.Contains(categoryID.ToString())) {
			return false;
		}
		return true;
	}
	//获取贴图的尺寸
	public void getTextureWidthAndHeightToMillimeter(Texture2D _tex,int imgW,int imgH,int wallHeight,out int widthMM,out int heightMM)
	{
		// 700 by 700 is the default when neither explicit dimensions nor a texture are available.
		widthMM = 700;
		heightMM = 700;
		// Explicit dimensions win only when both are non-zero, and otherwise the texture's own
		// size is used.
		if (imgW != 0 && imgH != 0) {
			int sWidth = imgW;
			int sHeight = imgH;
			// A 256 by 1024 image counts as one full-height strip: 700 wide and as tall as the
			// wall height passed in.
			if (sWidth == 256 && sHeight == 1024) {
				widthMM = 700;
				heightMM = wallHeight;
			} else {
				// Every 256 pixels count as 700 mm, so a 512 by 256 image gives 1400 by 700.
				widthMM = (int)(sWidth/256.0f * 0.7f *1000);
				heightMM = (int)(sHeight/256.0f * 0.7f *1000);
			}
		} else {
			if (_tex != null) {
				int sWidth = _tex.width;
				int sHeight = _tex.height;
				if (sWidth == 256 && sHeight == 1024) {
					widthMM = 700;
					heightMM = wallHeight;
				} else {
					widthMM = (int)(sWidth/256.0f * 0.7f *1000);
					heightMM = (int)(sHeight/256.0f * 0.7f *1000);
				}
			}
		}
	}
	//获取地板砖的贴图尺寸
	public void getFloorTextureWidthAndHeightToMillimeter(Texture2D _tex,float width,float height,out int widthMM,out int heightMM)
	{
		widthMM = 700;
		heightMM = 700;
		// Here the texture's own size takes precedence over the width and height passed in. At the
		// same 256 to 700 scale, a width of 384 gives 1050.
		if (_tex != null) {
			int sWidth = _tex.width;
			int sHeight = _tex.height;
			
			widthMM = (int)(sWidth/256.0f * 0.7f *1000);
			heightMM = (int)(sHeight/256.0f * 0.7f *1000);
		}
		 else {
			widthMM = (int)(width/256.0f * 0.7f *1000);
			heightMM = (int)(height/256.0f * 0.7f *1000);
		}
	}

	/// <summary>
	/// 获取具有联动关系的集合
	/// </summary>
	/// <returns>The products by current wall.</returns>
	/// <param name="cWall">C wall.</param>
	public  static List<RoomProductDto> getRoomProductsByCurrentWall(RoomWallDto cWall)
	{
		List<RoomProductDto> cDtos = new List<RoomProductDto>();
		if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0) {
			for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++) {
				// Only live products (DeleteStatus 0) linked to this wall's GUID are returned.
				// cWall must not be null whenever the program holds any products.
				if (currentProgramData.RoomProductDtoList[i].DeleteStatus == 0 &&
				    currentProgramData.RoomProductDtoList[i].wallGUID != null && currentProgramData.RoomProductDtoList[i].wallGUID == cWall.gUID) {
					cDtos.Add(currentProgramData.RoomProductDtoList[i]);
				}
			}
		}
		return cDtos;
	}

	/// <summary>
	/// 根据wall宽高值 更改3D墙体的贴图uv坐标
	/// </summary>
	/// <param name="meshGObj">Mesh G object.</param>
	/// <param name="texture">Texture.</param>
	/// <param name="houseHeight">House height.</param>
	public static void Refresh3DWallMesh(GameObject meshGObj,Texture texture,float houseHeight,bool isOld = false,Products proLocal = null)
	{
		// The tile size in millimetres comes from the product's recorded image size when a product
		// is passed, and otherwise from the texture itself. The height for full-height strips is
		// the scaled house height.
		int width;
		int height;
		if (proLocal == null) {
			shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture,0,0,
			                                                  (int)(currentProgramData.houseHeight*exceptNum*furnitureScale),
			                                                  out width,out height);
		}
		else{
			double w = 0.0;
			double h = 0.0;
			CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out w, out h);
			shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture,(int)w,(int)h,
			                                                  (int)(currentProgramData.houseHeight*exceptNum*furnitureScale),
			                                                  out width,out height);
		}

		RoomWallDto cWall = null;
		if (meshGObj.CompareTag("yaoxianfenqu")) {
			YaoXianDto yaox = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
			cWall = GetWallDataByGUID(yaox.WallGUID);
			if (!isOld) {
				// Border lines of the wall-tile category use a fixed 600 by 300 tile. With isOld
				// set, the stored size is left as it was.
				if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID) {
					width = 600;
					height = 300;
				}

				yaox.WallTex.TexSize = width+"_"+height;
			}
		}
		else if (meshGObj.CompareTag("Wall")) {
			cWall = GetWallDataByGUID(meshGObj.transform.parent.name);

			if (meshGObj.name.Contains("A")) {
				// The category check uses the face's current ProductID, which is replaced by
				// WallmeshATextureID only afterwards. Without a product passed in, one is looked
				// up from that ProductID.
				if (cWall.WallMeshATex.ProductID != null
				    && cWall.WallMeshATex.ProductID != string.Empty) {
					if (proLocal == null) {
						proLocal = CSencesController.Instance.fnGetProducts(cWall.WallMeshATex.ProductID);
					}
					// Wall tiles on face A use 600 by 600, and both the UV size and the record are
					// set.
					if (proLocal.proSort == ProduceSortList.defaultQiangZhuanID) {
						width = 600;
						height = 600;
						cWall.WallMeshATex.TexSize = "600_600";
					}
					if (proLocal.proSort == ProduceSortList.defaultQiangZhiID) {
						GameObject wallObject = null;
						wallObject = meshGObj.transform.gameObject;
						if(wallObject != null && wallObject.GetComponent<Renderer>() != null){
							
							Vector3 v1 = wallObject.GetComponent<Renderer>().bounds.min;
							Vector3 v2 = wallObject.GetComponent<Renderer>().bounds.max;
							float distAB = Vector2.Distance(new Vector2(v1.x, v1.z), new Vector2(v2.x, v2.z));
							
							cWall.WallmeshAArea = distAB * (float)currentProgramData.houseHeight;
							// Wallpaper on face A records a fixed 530 by 1050 size, and 556500 is
							// 530 times 1050. The UV width and height computed above are not
							// changed in this case.
							cWall.WallMeshATex.SingleTexArea = 556500;
							cWall.WallMeshATex.TexSize = "530_1050";
						}
					}
				}
				if (!isOld) {
					cWall.WallMeshATex.ParentGUID = cWall.gUID;
				}
				if (cWall.WallMeshATex.GUID == null || cWall.WallMeshATex.GUID == string.Empty) {
					cWall.WallMeshATex.GUID = Guid.NewGuid().ToString();
				}
				if (cWall.WallmeshATextureID != null && cWall.WallmeshATextureID != string.Empty) {
					cWall.WallMeshATex.ProductID = cWall.WallmeshATextureID;
				}
			}
			else if (meshGObj.name.Contains("B")) {
				if (cWall.WallMeshBTex.ProductID != null
				    && cWall.WallMeshBTex.ProductID != string.Empty) {
					if (proLocal == null) {
						proLocal = CSencesController.Instance.fnGetProducts(cWall.WallMeshBTex.ProductID);
					}
					if (proLocal.proSort == ProduceSortList.defaultQiangZhuanID) {
						width = 600;
						height = 300;
					}
				}
				if (!isOld) {
					// Face B stores whatever size was worked out, including the 600 by 300
					// override for wall tiles, unless isOld is set.
					cWall.WallMeshBTex.TexSize = width+"_"+height;
				}
				cWall.WallMeshBTex.ParentGUID = cWall.gUID;
				if (cWall.WallMeshBTex.GUID == null || cWall.WallMeshBTex.GUID == string.Empty) {
					cWall.WallMeshBTex.GUID = Guid.NewGuid().ToString();
				}
				if (cWall.WallmeshBTextureID != null && cWall.WallmeshBTextureID != string.Empty) {
					cWall.WallMeshBTex.ProductID = cWall.WallmeshBTextureID;
				}
				
				Debug.Log("wall.WallMeshATex.TexSize ="+cWall.WallMeshATex.TexSize);
			}
		}

		MeshFilter meshfilter = meshGObj.GetComponent<MeshFilter>();
		Vector3[] vertices = meshfilter.mesh.vertices;
		Vector2[] uv = new Vector2[meshfilter.mesh.vertices.Length];
		//获取墙面的包围盒
		Vector3 v3Start = meshfilter.mesh.bounds.min;
		Vector3 v3End = meshfilter.mesh.bounds.max;

		//按floor投缩成2维的点
		v3Start = new Vector3(v3Start.x,0,v3Start.z);
		v3End = new Vector3(v3End.x,0,v3End.z);
		float s = Vector3.Distance(v3Start,v3End)*exceptNum*furnitureScale;
		float m = houseHeight*exceptNum*furnitureScale;
		// ws and hs are how many times the texture repeats across and up, for example a length of
		// 3500 with 700-wide tiles gives 5 repeats.
		float ws = s/width;
		float hs = m/height;
		for (int i=0;i<vertices.Length;i++) {
			// Each vertex gets u as its horizontal distance from the bounds' min corner and v as
			// its height.
			uv[i] = new Vector2(Vector3.Distance(v3Start,new Vector3(vertices[i].x,0,vertices[i].z)),vertices[i].y);
		}
		float miniX = uv[0].x;
		float miniY = uv[0].y;
		float maxX = uv[0].x;
		float maxY = uv[0].y;
		for (int i=0;i<uv.Length;i++) {
			if (uv[i].x < miniX) {
				miniX = uv[i].x ;
			}
			if (uv[i].y < miniY) {
				miniY = uv[i].y ;
			}
		}
		// The UVs are shifted so the smallest is at zero, then divided by the largest so they span
		// 0 to 1, then multiplied by the repeat counts. A face with no extent along either axis
		// gives a zero maximum, and that division yields NaN or infinity.
		for (int i=0;i<uv.Length;i++) {
			uv[i] = new Vector2(uv[i].x-miniX,uv[i].y-miniY);
		}
		maxX = uv[0].x;
		maxY = uv[0].y;
		for (int i=0;i<uv.Length;i++) {
			if (uv[i].x > maxX) {
				maxX = uv[i].x ;
			}
			if (uv[i].y > maxY) {
				maxY = uv[i].y ;
			}
		}
		for (int i=0;i<uv.Length;i++) {
			uv[i] = new Vector2(uv[i].x/maxX*ws,uv[i].y/maxY*hs);
		}
		// The mesh is rebuilt from the same vertices and triangles with the new UVs, so only the
		// texture mapping changes.
		meshfilter.mesh = DrawMesh(meshfilter.mesh.vertices,
		                           uv,
		                           meshfilter.mesh.triangles);
	}
}
