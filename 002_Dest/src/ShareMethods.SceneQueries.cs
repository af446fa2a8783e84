/*
 * Helpers on the shared ShareMethods class that read the scheme held in currentProgramData and the
 * live scene. They write a log file, replace materials on product child meshes, count undeleted
 * points and products, and pick the topmost clicked object by sampling furniture texture alpha.
 * They also find doors, windows, holes and waist lines by GUID, compute bounding-box centres, and
 * serialize the IDs needed for high-quality rendering to JSON. OverlapProductSuperstratum disables
 * the colliders of furniture clicked on transparent pixels and records them in overlapProductList.
 * CancelOverlapProductSuperstratum turns those colliders back on and empties the list.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System.IO;

public partial class ShareMethods : MonoBehaviour
{
	#region 创建Log文件
	/// <summary>
	/// A null or empty path does nothing; otherwise the last '/'-separated segment is removed from
	/// the path to get the directory, which is created if it is absent.
	/// </summary>
	public static void CreateU3dLogFile(string path,string info,int length){
		if (!(path == null || path.Length <= 0)) {
			string[] paths = path.Split ('/');
			string newPath = path.Replace (paths [paths.Length - 1], string.Empty);
			//判断目录是否存在如果不存在则新建之
			if (!Directory.Exists (newPath)) {
				Directory.CreateDirectory (newPath);
			}
			// Both branches call CreateText, so an existing file is overwritten; each call leaves
			// the file holding only info followed by a line break.
			StreamWriter sw;
			FileInfo fi = new FileInfo (path);
			if (!fi.Exists) {
				sw = fi.CreateText ();
			} else {
				sw = fi.CreateText ();
			}
			sw.WriteLine (info);
			sw.Close ();
			sw.Dispose ();
			info = null;
		}
	}
	#endregion
	#region 设置游戏物体的Shader
	/// <summary>
	/// Coroutine that handles only the first textureList entry whose Code occurs in the child's
	/// name, then breaks. It yields one frame only on the download branch.
	/// </summary>
	public IEnumerator SetChildGObjShader(GameObject childobj,List<ProductModelSubGroups> textureList,Products productParms){
		foreach(ProductModelSubGroups _d3ProTex in textureList){
			if (childobj != null && childobj.name.Contains (_d3ProTex.Code)) {
				//判断是否是主材或包边
				if(_d3ProTex.ShaderUrl != null && _d3ProTex.ShaderUrl.Length>5 && _d3ProTex.ShaderUrl.ToLower().Contains(".unity3d")){
					//设置的材质Shader资源--下载
					DownloadManage.downloadManage.downloadShaderAsset(_d3ProTex.ShaderUrl,new DownloadManage.DownLoadShaderCallBack(setProShader),childobj,productParms,_d3ProTex.ShaderFileResourceSize);
					yield return 0;
				}else{
					//默认材质
					if (childobj != null && childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material != null) {
						//记录原始的图片
						Texture defTex = null;
						// The original texture is carried over only when the current material has
						// _MainTex, uses the shader named "Diffuse" and has a main texture;
						// otherwise the child shows furnitureDefMat's own texture.
						if(childobj.GetComponent<Renderer>().material.HasProperty("_MainTex") && childobj.GetComponent<Renderer>().material.shader.name == "Diffuse" && childobj.GetComponent<Renderer>().material.mainTexture != null){
							defTex = childobj.GetComponent<Renderer>().material.mainTexture;
						}
						//设置默认材质
						childobj.GetComponent<Renderer>().material = furnitureDefMat;
						//如果默认材质替换
						if(defTex!=null){
							childobj.GetComponent<Renderer>().material.mainTexture = defTex;
						}
					}
				}
				break;
			}
		}
	}
	//设置产品的父物体材质
	private void setProShader(Material mat,GameObject obj,string url){
		// The material applied is read from loadedMaterial by url, not taken from the mat
		// argument. Unlike the default branch, any existing main texture is kept whatever the
		// shader is named.
		if (obj != null && obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null) {
			//记录原始的图片
			Texture defTex = null;
			if(obj.GetComponent<Renderer>().material.HasProperty("_MainTex") && obj.GetComponent<Renderer>().material.mainTexture != null){
				defTex = obj.GetComponent<Renderer>().material.mainTexture;
			}
			//设置材质替换
			obj.GetComponent<Renderer>().material = loadedMaterial[url];
			//如果默认材质替换
			if(defTex!=null){
				obj.GetComponent<Renderer>().material.mainTexture = defTex;
			}
		}
	}
	#endregion

	#region 获取当前方案的点和家具的数量
	//获取当前方案的点数量
	public static int getCurrentPointNum(){
		// Counts only entries whose DeleteStatus is 0; a null or empty PointList gives 0.
		int curPointNum = 0;
		if(currentProgramData.PointList!=null && currentProgramData.PointList.Count>0){
			for(int i=0;i<currentProgramData.PointList.Count;i++){
				if(currentProgramData.PointList[i].DeleteStatus == 0){
					curPointNum ++ ;
				}
			}
		}
		return curPointNum;
	}
	//获取当前方案的家具数量
	public static int getCurrentProductNum(){
		// Same rule as the point count, applied to RoomProductDtoList.
		int curProductNum = 0;
		if(currentProgramData.RoomProductDtoList!=null && currentProgramData.RoomProductDtoList.Count>0){
			for(int i=0;i<currentProgramData.RoomProductDtoList.Count;i++){
				if(currentProgramData.RoomProductDtoList[i].DeleteStatus == 0){
					curProductNum ++ ;
				}
			}
		}
		return curProductNum;
	}
	//判断是否显示族建功能菜单
	public static bool isShowFamilyNew(){
		// True as soon as the scheme has at least one undeleted point or undeleted product.
		if(getCurrentPointNum() > 0){
			return true;
		}
		if(getCurrentProductNum() > 0){
			return true;
		}
		return false;
	}
	#endregion

	#region 搜索产品遮盖产品--上层
	//搜索产品在上层(ui单击调用)
	public static GameObject OverlapProductSuperstratum(Vector2 fingerPos){
		// Casts from the 2D camera up to 1000 units; the cloud-light check below only runs when
		// something was hit, and then returns null.
		Ray ray = GlobalObject.camera2D.ScreenPointToRay((Vector3)fingerPos);
		RaycastHit[] hits;
		hits = Physics.RaycastAll(ray,1000f);
		if(hits.Length > 0){
			if(CHouse3D.cHouse3D.isSetCloudLight){
				return null;
			}
			//鼠标射线遍历点击上限
			List<RaycastHit> raycastList = new List<RaycastHit>();
			for (int i = 0; i < hits.Length; ++i) {
				raycastList.Add(hits[i]);
			}
			//排序
			for (int k = raycastList.Count;k>0;k--)
			{
				for (int i = 0; i < k - 1; i++)
				{
					if (raycastList[i].transform != null)
					{
						if (raycastList[i + 1].transform != null)
						{
							if (raycastList[i].transform.localPosition.z > raycastList[i + 1].transform.localPosition.z)
							{
								RaycastHit temp = raycastList[i];
								raycastList[i] = raycastList[i + 1];
								raycastList[i + 1] = temp;
							}
						}
					}
				}
			}
			//遍历数组list
			foreach (RaycastHit hit in raycastList) {
				// Furniture without a UITexture, and objects with other tags, are skipped so the
				// loop moves on to the next hit.
				GameObject obj = hit.collider.gameObject;
				if(obj == null)
					continue;
				//家具
				if(obj.CompareTag("Furniture")){
					//是否贴图赋值
					if(obj.GetComponent<UITexture>() != null){
						Texture2D tex = (Texture2D)obj.GetComponent<UITexture>().mainTexture;
						// The helper object OverlapProductPoint is put under the furniture's
						// parent and moved to the hit point. Its local x,y then share the space of
						// obj.localPosition. Its old parent is restored before each exit from this
						// branch.
						GameObject temp = GameObject.Find("OverlapProductPoint");
						Transform tempParent = temp.transform.parent;
						temp.transform.parent = obj.transform.parent;
						temp.transform.position = hit.point;
						List<Vector2> curRealVertex = new List<Vector2>();
						Vector2 hitPoint = new Vector2(temp.transform.localPosition.x,
						                               temp.transform.localPosition.y);
						//compute rota tion opacity
						if(obj.GetComponent<FurnitureInfo3D>() != null){
							// The z rotation is negated into the 0–360 range, e.g. 90 becomes 270,
							// and then passed in radians to build the rotated rectangle.
							float nextEulerAngle = 360f - obj.transform.localEulerAngles.z;
							RoomProductDto _proData = obj.GetComponent<FurnitureInfo3D>().GetMyProductDto();
							//获取点击的位置点
							float newLength = 0;
							float newHeight = 0;
							if(_proData != null){
								// realSize is read as "length_height"; dividing by furnitureScale
								// converts it to scene units, matching the rectangle built from
								// localPosition.
								string[] sizeArr = _proData.realSize.Split('_');
								float L = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[0]);
								float H = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArr[1]);
								//正常矩形运算
								curRealVertex =  DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(L/furnitureScale,H/furnitureScale,
								                                                                                   new Vector2(obj.transform.localPosition.x,obj.transform.localPosition.y), Mathf.Deg2Rad * nextEulerAngle);
								bool isPointOnSegment = false;
								//计算高的方向
								Vector2 heightPoint =  DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(curRealVertex[3],curRealVertex[2],hitPoint,out isPointOnSegment);//默认边界条件
								newLength = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(curRealVertex[3],heightPoint);
								//计算宽的方向
								heightPoint =  DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(curRealVertex[3],curRealVertex[0],hitPoint,out isPointOnSegment);//默认边界条件
								newHeight = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(curRealVertex[3],heightPoint);
								if(_proData != null){
									// Scene distance becomes a pixel index. For example, a length
									// of 2 units, a distance of 0.5 and a texture width of 256
									// give pixel 64.
									newLength = newLength / (L /furnitureScale) * tex.width;
									newHeight = newHeight / (H/furnitureScale) * tex.height;
								}
							}
							try{
								//上下翻转
								if(obj.transform.localScale.x<0){
									newLength = tex.width - newLength ;
								}
								//左右翻转
								if(obj.transform.localScale.y<0){
									newHeight = tex.height - newHeight;
								}
								// The 4-pixel margin keeps the 4x4 block read by GetPixels inside
								// the texture; with width 256 the start x can be at most 251.
								if((int)Mathf.Abs(newLength) <tex.width-4 && (int)Mathf.Abs(newHeight)<tex.height-4){
									// Only these formats get the pixel test. Any error from
									// reading the texture, such as a texture that cannot be read,
									// is caught and logged below, and the object is then treated
									// as not hit.
									if(tex.format == TextureFormat.ARGB32 || 
									   tex.format == TextureFormat.RGBA32 || 
									   tex.format == TextureFormat.BGRA32 || 
									   tex.format == TextureFormat.RGB24 ||  
									   tex.format == TextureFormat.Alpha8 || 
									   tex.format == TextureFormat.DXT1 || 
									   tex.format == TextureFormat.DXT5){
										shareMethods.AddLogStrMessage("newLength = "+newLength+" newHeight = "+newHeight+" tex.width = "+tex.width+" tex.height = "+tex.height);
										Color[] curColor = tex.GetPixels((int)Mathf.Abs(newLength),(int)Mathf.Abs(newHeight), 4 ,4);
										foreach(Color _color in curColor){
											// Any of the 16 sampled pixels with alpha above 0.1
											// counts as a hit on the visible image, and the
											// furniture is returned.
											if(_color.a > 0.1f){
												//恢复原始大小
												temp.transform.parent = tempParent;
												//返回模型
												return obj;
											}
										}
										// The click fell on a transparent area. Disabling the
										// collider lets later raycasts pass through this object
										// until CancelOverlapProductSuperstratum runs. Products in
										// a level-1 batch group keep their collider and are not
										// listed.
										if(obj.GetComponent<BoxCollider>() != null){
											bool isInBatchGroup = false;
											FurnitureInfo3D _furniture = obj.GetComponent<FurnitureInfo3D>();
											//如果是成组产品就不隐藏小物件
											if(_furniture!=null && _furniture.myProGUID!=null){
												HouseGroupProduct curInGroupProduct = null;
												HouseGroupProduct curInLevel1Group = null;
												//获取批量加减操作数据
												shareMethods.GetProductInGroupAndLevel1Group(_furniture.myProGUID,out curInGroupProduct,out curInLevel1Group);
												if(curInLevel1Group!=null){
													isInBatchGroup = true;
												}
											}
											//如果不是批量联动家具
											if(!isInBatchGroup){
												//关闭碰撞器
												obj.GetComponent<BoxCollider>().enabled = false;
												//添加集合
												overlapProductList.Add(obj);
											}
										}
									}
								}
							}catch(Exception e){
								shareMethods.AddLogStrMessage("tex.width catch error = "+e.Message);
							}
						}
						// Reached when no opaque pixel was found; the helper goes back to its
						// parent and the loop tries the next deeper hit.
						temp.transform.parent = tempParent;
					}
				}
				//门
				else if(obj.CompareTag("Door") || obj.CompareTag("Window") || obj.CompareTag("Hole")){
					// Doors, windows and holes are returned directly, with no alpha test.
					return obj;
				}
			}
		}
		// Null when nothing was hit or no hit qualified.
		return null;
	}
	#endregion

	#region 取消覆盖的产品
	public static void CancelOverlapProductSuperstratum(){
		// Destroyed objects or ones without a BoxCollider are skipped, but the list is always
		// cleared.
		if(overlapProductList.Count>0){
			foreach(GameObject _p in overlapProductList){
				if(_p!=null && _p.GetComponent<BoxCollider>()!=null){
					//开启碰撞器
					_p.GetComponent<BoxCollider>().enabled = true;
				}
			}
			overlapProductList.Clear();
		}
	}
	#endregion

	#region 旋转角度镜像翻转

	/// <summary>
	/// pmz is 1 in every case. pmx is -1 only for "01" and "10", where exactly one flag is set, so
	/// "00", "11" and any other string give 1,1.
	/// </summary>
	public static void GetFlipStatus (string curFlipStatus, out int pmx, out int pmz)
	{
		pmx = 1;
		pmz = 1;
		if (curFlipStatus == "01") {
			pmx = -1;
			pmz = 1;
		} else if (curFlipStatus == "00") {
			pmx = 1;
			pmz = 1;
		} else if (curFlipStatus == "11") {
			pmx = 1;
			pmz = 1;
		} else if (curFlipStatus == "10") {
			pmx = -1;
			pmz = 1;
		}
	}
	#endregion

	#region 检索家具
	//通过GUID在现有数据中搜索门
	public static RoomWallDoorDto searchDoorFromData(string cGUID){
		// Deleted walls and deleted or null doors are skipped. The match tests whether cGUID
		// contains the door's gUID, so cGUID can be a longer string that embeds it. The first
		// match is returned, or null if there is none.
		RoomWallDoorDto _dto = null;
		//遍历墙体中包含的门
		foreach(RoomWallDto _rWall in currentProgramData.WallList){
			//墙体还存在数据且不为基础墙(寻找复制的时候)
			if(_rWall.DeleteStatus == 1){
				continue;
			}
			//门洞集合不为空
			if(_rWall.WallDoorList != null && _rWall.WallDoorList.Count>0){
				//遍历门
				foreach(RoomWallDoorDto _rWallDoor in _rWall.WallDoorList){
					//数据不为空且未删除
					if(_rWallDoor == null || _rWallDoor.DeleteStatus==1){
						continue;
					}
					if(cGUID.Contains(_rWallDoor.gUID)){
						return _rWallDoor;
					}
				}
			}
		}
		return _dto;
	}
	//通过GUID在现有数据中搜索窗
	public static RoomWallWindowDto searchWindowFromData(string cGUID){
		// Same search as for doors, over each wall's WallWindowList.
		RoomWallWindowDto _dto = null;
		//遍历墙体中包含的窗
		foreach(RoomWallDto _rWall in currentProgramData.WallList){
			//墙体还存在数据且不为基础墙(寻找复制的时候)
			if(_rWall.DeleteStatus == 1){
				continue;
			}
			//窗集合不为空
			if(_rWall.WallWindowList != null && _rWall.WallWindowList.Count>0){
				//遍历窗
				foreach(RoomWallWindowDto _rWallWindow in _rWall.WallWindowList){
					//数据不为空且未删除
					if(_rWallWindow == null || _rWallWindow.DeleteStatus==1){
						continue;
					}
					if(cGUID.Contains(_rWallWindow.gUID)){
						return _rWallWindow;
					}
				}
			}
		}
		return _dto;
	}
	//通过GUID在现有数据中搜索洞
	public static RoomWallHoleDto searchHoleFromData(string cGUID){
		// Same search as for doors, over each wall's WallHoleList.
		RoomWallHoleDto _dto = null;
		//遍历墙体中包含的洞
		foreach(RoomWallDto _rWall in currentProgramData.WallList){
			//墙体还存在数据且不为基础墙(寻找复制的时候)
			if(_rWall.DeleteStatus == 1){
				continue;
			}
			//洞集合不为空
			if(_rWall.WallHoleList != null && _rWall.WallHoleList.Count>0){
				//遍历洞
				foreach(RoomWallHoleDto _rWallHole in _rWall.WallHoleList){
					//数据不为空且未删除
					if(_rWallHole == null || _rWallHole.DeleteStatus==1){
						continue;
					}
					if(cGUID.Contains(_rWallHole.gUID)){
						return _rWallHole;
					}
				}
			}
		}
		return _dto;
	}
	#endregion

	#region 自定义划线功能方法(产品面积计算)--获取左下和右上坐标点
	/// <summary>
	/// 获取左下和右上坐标点
	/// </summary>
	/// <param name="points">Point list.</param>
	public static void getLeftDownAndRightUpPoint(List<Vector2> points,out Vector2 leftDownP,out Vector2 rightUpP){
		// Points are ranked by x+y: the smallest sum is left-down and the largest is right-up, and
		// ties keep the earlier point. For example, (0,0), (2,1) and (1,3) give sums 0, 3 and 4,
		// so leftDown is (0,0) and rightUp is (1,3). At least one point is required.
		float maxValue = points[0].x + points[0].y;
		float minValue = points[0].x + points[0].y;
		leftDownP = points[0];
		rightUpP = points[0];
		for (int i = 0; i < points.Count; i++) {
			float num = points[i].x + points[i].y;
			if(maxValue < num) {
				maxValue = num;
				rightUpP = points[i];
			}
			if (minValue > num) {
				minValue = num;
				leftDownP = points[i];
			}
		}
	}
	#endregion

	#region 获取房间中心
	//房间中心
	public static Vector2 GetRoomCenter(RoomDto cRoom,out float maxRadius){
		// Builds the axis-aligned bounding box of the room's points, with each point's y used as
		// Z; GUIDs that do not resolve to a point are ignored.
		maxRadius = 0;
		bool isFirst = true;
		float minX = 0,minZ = 0;
		float maxX = 0,maxZ = 0;
		foreach(string _gui in cRoom.PointGUIDList){
			RoomPointDto _point = GetPointDataByGUID(_gui);
			if(_point == null)
				continue;
			if(isFirst){
				isFirst = false;
				minX = (float)_point.x;
				minZ = (float)_point.y;
				maxX = (float)_point.x;
				maxZ = (float)_point.y;
			}
			if(minX>(float)_point.x){
				minX = (float)_point.x;
			}
			if(minZ>(float)_point.y){
				minZ = (float)_point.y;
			}
			if(maxX < (float)_point.x){
				maxX = (float)_point.x;
			}
			if(maxZ < (float)_point.y){
				maxZ = (float)_point.y;
			}
		}
		// maxRadius is half the larger extent. For example, x from 0 to 4 and y from 0 to 2 give
		// centre (2,1) and radius 2. If no point resolves, the result is (0,0) with radius 0.
		maxRadius = Mathf.Abs(maxX-minX)>Mathf.Abs(maxZ-minZ)?Mathf.Abs(maxX-minX):Mathf.Abs(maxZ-minZ);
		maxRadius = maxRadius/2;
		float nextX = minX + (maxX-minX)/2;
		float nextZ = minZ + (maxZ-minZ)/2;
		Vector2 centerPoint = new Vector2(nextX,nextZ);
		return centerPoint;
	}
	#endregion

	#region 获取点的中心坐标
	//获取点的中心
	public static Vector2 GetPointsCenter(List<Vector2> points){
		// Centre of the bounding box, not the average of the points; an empty list gives (0,0).
		bool isFirst = true;
		float minX = 0,minZ = 0;
		float maxX = 0,maxZ = 0;
		foreach(Vector2 _point in points){
			if(isFirst){
				isFirst = false;
				minX = _point.x;
				minZ = _point.y;
				maxX = _point.x;
				maxZ = _point.y;
			}
			if(minX>_point.x){
				minX = _point.x;
			}
			if(minZ>_point.y){
				minZ = _point.y;
			}
			if(maxX < _point.x){
				maxX = _point.x;
			}
			if(maxZ < _point.y){
				maxZ = _point.y;
			}
		}
		float nextX = minX + (maxX-minX)/2;
		float nextZ = minZ + (maxZ-minZ)/2;
		Vector2 centerPoint = new Vector2(nextX,nextZ);
		return centerPoint;
	}
	#endregion

	#region 获取所有高质量需要的贴图和模型ID
	/// <summary>
	/// Collects the texture and product IDs to render and returns them as JSON. Empty IDs and IDs
	/// equal to "0" count as "no texture"; duplicate IDs are not removed.
	/// </summary>
	public static string GetRenderingAllArticle(){
		//返回所有的ID
		RenderingAllArticle  _mArticle = new RenderingAllArticle();
		// RoomList.Count includes deleted rooms. With exactly one room, every undeleted product
		// and every opening on every undeleted wall is included.
		if(currentProgramData.RoomList.Count == 1){
			//地板贴图和天花
			foreach(RoomDto _room in currentProgramData.RoomList){
				//删除不渲染
				if(_room.DeleteStatus == 1){
					continue;
				}
				//地板贴图ID
				if(_room.floorTextureID!=null && _room.floorTextureID.Length>0 && _room.floorTextureID!="0"){
					_mArticle.AllFurnitureGUIDList.Add(_room.floorTextureID);
				}
				//天花贴图ID
				if(_room.ceilingTextureID!=null && _room.ceilingTextureID.Length>0 && _room.ceilingTextureID!="0"){
					_mArticle.AllFurnitureGUIDList.Add(_room.ceilingTextureID);
				}
			}
			//所有的家具GUID
			foreach(RoomProductDto _product in currentProgramData.RoomProductDtoList){
				if(_product.DeleteStatus == 1){
					continue;
				}
				_mArticle.AllFurnitureGUIDList.Add(_product.productID);
			}
			//墙体MeshA/B贴图
			foreach(RoomWallDto _wall in currentProgramData.WallList){
				if(_wall.DeleteStatus == 1){
					continue;
				}
				// Which room a wall side faces is decided by passing the scene child WallMesh_A or
				// WallMesh_B to GetWallMeshInRoom; a side's texture counts only when that room is
				// the target room.
				GameObject wallObj = getWallObjectByGUID(_wall.gUID);
				GameObject wallMeshAObj = GetSubGameObjectBySubName(wallObj,"WallMesh_A");
				GameObject wallMeshBObj = GetSubGameObjectBySubName(wallObj,"WallMesh_B");
				RoomDto wallMeshARoom = GetWallMeshInRoom(_wall,wallMeshAObj);
				RoomDto wallMeshBRoom = GetWallMeshInRoom(_wall,wallMeshBObj);
				if(wallMeshARoom!=null && wallMeshARoom.gUID == currentProgramData.RoomList[0].gUID 
				   && _wall.WallmeshATextureID!=null && _wall.WallmeshATextureID.Length>0 && _wall.WallmeshATextureID!="0"){
					//贴图ID
					_mArticle.AllFurnitureGUIDList.Add(_wall.WallmeshATextureID);
				}
				if(wallMeshBRoom!=null && wallMeshBRoom.gUID == currentProgramData.RoomList[0].gUID 
				   && _wall.WallmeshBTextureID!=null && _wall.WallmeshBTextureID.Length>0 && _wall.WallmeshBTextureID!="0"){
					//贴图ID
					_mArticle.AllFurnitureGUIDList.Add(_wall.WallmeshBTextureID);
				}
				//贴图ID
				if(_wall.WallDoorList != null && _wall.WallDoorList.Count>0){
					foreach(RoomWallDoorDto _door in _wall.WallDoorList){
						if(_door.DeleteStatus == 1){
							continue;
						}
						_mArticle.AllFurnitureGUIDList.Add(_door.doorProductID);
					}
				}
				//贴图ID
				if(_wall.WallWindowList != null && _wall.WallWindowList.Count>0){
					foreach(RoomWallWindowDto _window in _wall.WallWindowList){
						if(_window.DeleteStatus == 1){
							continue;
						}
						_mArticle.AllFurnitureGUIDList.Add(_window.doorProductID);
					}
				}
				//贴图ID
				if(_wall.WallHoleList != null && _wall.WallHoleList.Count>0){
					foreach(RoomWallHoleDto _hole in _wall.WallHoleList){
						if(_hole.DeleteStatus == 1){
							continue;
						}
						_mArticle.AllFurnitureGUIDList.Add(_hole.doorProductID);
					}
				}
			}
		}
		else{
			// With several rooms, only the room in currentClickRoomGUID is used; an unknown GUID
			// yields the JSON of an empty article.
			RoomDto curRoom = GetRoomDtoDataByGUID(currentClickRoomGUID);
			if(curRoom == null){
				return JsonMapper.ToJson(_mArticle);
			}
			//地板贴图和天花
			//地板贴图ID
			if(curRoom.floorTextureID!=null && curRoom.floorTextureID.Length>0 && curRoom.floorTextureID!="0"){
				_mArticle.AllFurnitureGUIDList.Add(curRoom.floorTextureID);
			}
			//天花贴图ID
			if(curRoom.ceilingTextureID!=null && curRoom.ceilingTextureID.Length>0 && curRoom.ceilingTextureID!="0"){
				_mArticle.AllFurnitureGUIDList.Add(curRoom.ceilingTextureID);
			}
			//墙体贴图
			foreach(RoomWallDto _wall in currentProgramData.WallList){
				if(_wall.DeleteStatus == 1){
					continue;
				}
				GameObject wallObj = getWallObjectByGUID(_wall.gUID);
				GameObject wallMeshAObj = GetSubGameObjectBySubName(wallObj,"WallMesh_A");
				GameObject wallMeshBObj = GetSubGameObjectBySubName(wallObj,"WallMesh_B");
				RoomDto wallMeshARoom = GetWallMeshInRoom(_wall,wallMeshAObj);
				RoomDto wallMeshBRoom = GetWallMeshInRoom(_wall,wallMeshBObj);
				if(wallMeshARoom!=null && wallMeshARoom.gUID == curRoom.gUID 
				   && _wall.WallmeshATextureID!=null && _wall.WallmeshATextureID.Length>0 && _wall.WallmeshATextureID!="0"){
					//贴图ID
					_mArticle.AllFurnitureGUIDList.Add(_wall.WallmeshATextureID);
				}
				// Openings below are taken only from walls listed in this room's WallGUIDList,
				// while wall-side textures depend only on which room the side faces.
				if(wallMeshBRoom!=null && wallMeshBRoom.gUID == curRoom.gUID 
				   && _wall.WallmeshBTextureID!=null && _wall.WallmeshBTextureID.Length>0 && _wall.WallmeshBTextureID!="0"){
					//贴图ID
					_mArticle.AllFurnitureGUIDList.Add(_wall.WallmeshBTextureID);
				}
				//判断墙体和当前房间的关系
				if(curRoom!=null && curRoom.WallGUIDList.Contains(_wall.gUID)){
					//贴图ID
					if(_wall.WallDoorList != null && _wall.WallDoorList.Count>0){
						foreach(RoomWallDoorDto _door in _wall.WallDoorList){
							if(_door.DeleteStatus == 1){
								continue;
							}
							_mArticle.AllFurnitureGUIDList.Add(_door.doorProductID);
						}
					}
					//贴图ID
					if(_wall.WallWindowList != null && _wall.WallWindowList.Count>0){
						foreach(RoomWallWindowDto _window in _wall.WallWindowList){
							if(_window.DeleteStatus == 1){
								continue;
							}
							_mArticle.AllFurnitureGUIDList.Add(_window.doorProductID);
						}
					}
					//贴图ID
					if(_wall.WallHoleList != null && _wall.WallHoleList.Count>0){
						foreach(RoomWallHoleDto _hole in _wall.WallHoleList){
							if(_hole.DeleteStatus == 1){
								continue;
							}
							_mArticle.AllFurnitureGUIDList.Add(_hole.doorProductID);
						}
					}
				}
			}
			//所有的家具GUID
			foreach(RoomProductDto _product in currentProgramData.RoomProductDtoList){
				if(_product.DeleteStatus == 1){
					continue;
				}
				// A product belongs to the room when its RoomDtoGuid contains the room GUID as a
				// substring.
				if(_product.RoomDtoGuid!=null && _product.RoomDtoGuid.Contains(curRoom.gUID)){
					_mArticle.AllFurnitureGUIDList.Add(_product.productID);
				}
			}
		}
		//序列化
		return JsonMapper.ToJson(_mArticle);
	}
	#endregion

	#region 返回当前墙体中要线条的个数
	/// <summary>
	/// curWallName和curWall是为了统计特殊天花板而加入的.
	/// </summary>
	/// <returns>The cur wall yao xian dto.</returns>
	/// <param name="curWallName">Current wall name.</param>
	/// <param name="curWall">Current wall.</param>
	public static List<YaoXianDto> ReturnCurWallYaoXianNum(string curWallName,RoomWallDto curWall,string roomName){
		//当前墙体中要线条的个数
		List<YaoXianDto> curYaoXianList = new List<YaoXianDto>();
		// A GUID in curWallName takes precedence over curWall. The result holds the undeleted
		// waist lines of that wall whose RoomGUID equals roomName, and is empty when no wall is
		// found.
		RoomWallDto curWallDto = null;
		//通过被选中的GUIDlist找到对应的Wall
		if(curWallName!=null){
			curWallDto = GetWallDataByGUID(curWallName);
		}else if(curWall!=null){
			curWallDto = curWall;
		}
		if(curWallDto!=null){
			//验证腰线数量
			foreach(YaoXianDto _yao in curWallDto.YaoXianList){
				if(_yao.DeleteStatus == 0){
					if(_yao.RoomGUID == roomName){
						curYaoXianList.Add(_yao);
					}
				}
			}
		}
		return curYaoXianList;
	}
	#endregion

	#region 验证腰线是否在每个墙体得到了创建
	//验证腰线是否在每个墙体得到了创建
	public static bool CheckYaoXianIsCreateAllWall(RoomDto _room){
		//验证这个房间中的墙体的腰线创建情况
		bool isTrue = true;
		// Returns false as soon as any wall of the room has two or more waist lines for this room.
		// Walls with none or one leave the result true.
		foreach(string _gui in _room.WallGUIDList){
			RoomWallDto _wall = GetWallDataByGUID(_gui);
			List<YaoXianDto> _wnumList = ReturnCurWallYaoXianNum(null,_wall,_room.gUID);
			if(_wnumList.Count>=2){
				isTrue = false;
				break;
			}
		}
		return isTrue;
	}
	#endregion

	#region 获取同一个组中的所有腰围线
	public static List<YaoXianDto> getGroupYaoXianDto(string groupGUID){
		//返回的集合
		List<YaoXianDto> listYaoXianDto = new List<YaoXianDto>();
		// GUIDs of five characters or fewer return an empty list. Matching on MyGroupGUID is
		// exact, and lines on deleted walls are left out.
		if (groupGUID != null && groupGUID != string.Empty && groupGUID.Length>5) {
			//遍历墙体中包含的腰线
			foreach(RoomWallDto _rWall in currentProgramData.WallList){
				//墙体还存在数据且不为基础墙(寻找复制的时候)
				if(_rWall.DeleteStatus == 1){
					continue;
				}
				//腰线集合不为空
				if(_rWall.YaoXianList != null && _rWall.YaoXianList.Count>0){
					//遍历腰线
					for(int i=0;i<_rWall.YaoXianList.Count;i++){
						//数据未删除且属于同一组
						if(_rWall.YaoXianList[i].DeleteStatus == 0 && _rWall.YaoXianList[i].MyGroupGUID == groupGUID){
							listYaoXianDto.Add(_rWall.YaoXianList[i]);
						}
					}
				}
			}
		}
		return listYaoXianDto;
	}
	#endregion
}
