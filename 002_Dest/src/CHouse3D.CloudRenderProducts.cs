/*
 * Builds the cloud-render description of one room by reading room records from the current program
 * data and the live Unity scene objects, then appending product, BoDaXian, ceiling, floor and
 * custom-image entries to a CloudRenderResult. Room products are resolved by GUID and split three
 * ways: zero-size model records export four mesh corners plus a transform, Liang and ZhuZi models
 * export each furniture0N sub-object through SetCloudRenderResultLiangOrZhuMianData, and other
 * models export scale ratios taken from their size strings. Several steps detach a scene object
 * from its parent so that its local transform reads as world values, then reattach it; skipping
 * the reattach would leave the scene hierarchy altered. The floor, ceiling and BoDaXian steps also
 * scan HouseUsedCustomImage: JuZhong images are appended through AddCustomImageToCloud, and other
 * images replace the texture with a custom image ID.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour {

	//CloudRender赋值商品数据  普通产品/护墙板
	private void SetCloudRenderResultProductData( CloudRenderResult cloudRender, RoomDto _room )
	{
		// Each room product GUID is resolved by a linear search of the program's full product
		// list; a GUID with no match leaves _pro null and is skipped.
		foreach (string _roomPro in _room.RoomProductDtoGUIDList) {
			RoomProductDto _pro = null;
			foreach (RoomProductDto _obj in ShareMethods.currentProgramData.RoomProductDtoList) {
				if (_obj.gUID == _roomPro) {
					_pro = _obj;
					break;
				}
			}
			
			// Unmatched products and products whose DeleteStatus is 1 contribute nothing.
			if (_pro == null || _pro.DeleteStatus == 1)
				continue;
			// The model record comes from ModelID and may be null; a null record always takes the
			// else branch, because the placeholder test requires a record.
			ProductModels _proModel=CSencesController.Instance.fnGetProductModels(_pro.ModelID);
			//占位
			if(_proModel!=null&&_proModel.Length<=0&&_proModel.Weight<=0&&_proModel.Height<=0)
			{
				// Placeholder branch, reached when Length, Weight and Height of the model record
				// are all zero or less.
				GameObject proGobj=ShareMethods.GetProduct3DGObj(_roomPro);
				GameObject gobj1=null;
				// Detaching makes localPosition and localRotation equal world values for the reads
				// below; the parent is kept in gobj1 and restored at the end of the branch.
				if(proGobj!=null&&proGobj.transform.parent!=null)
				{
					gobj1=proGobj.transform.parent.gameObject;
					proGobj.transform.parent=null;
				}
				//护墙板其他信息 
					CloudRenderProductDto cRProtDto = new CloudRenderProductDto ();
						
				// ProductID keeps its default when productID is null or empty; a non-numeric
				// string makes long.Parse throw.
				if (_pro.productID != null && _pro.productID !=string.Empty && _pro.productID.Length > 0)
					cRProtDto.ProductID = long.Parse (_pro.productID);
				cRProtDto.Length = 0;
				cRProtDto.Width = 0;
				cRProtDto.Height = 0;
				// originalSize is read as three underscore-separated numbers, so "1200_600_800"
				// gives Length 1200, Width 600, Height 800; an empty segment leaves that dimension
				// at 0, and the code expects at least three segments.
				if (_pro.originalSize != null) {
					if (_pro.originalSize.Split ('_') [0] != null && _pro.originalSize.Split ('_') [0].Length > 0)
						cRProtDto.Length = double.Parse (_pro.originalSize.Split ('_') [0]);
					if (_pro.originalSize.Split ('_') [1] != null && _pro.originalSize.Split ('_') [1].Length > 0)
						cRProtDto.Width = double.Parse (_pro.originalSize.Split ('_') [1]);
					if (_pro.originalSize.Split ('_') [2] != null && _pro.originalSize.Split ('_') [2].Length > 0)
						cRProtDto.Height = double.Parse (_pro.originalSize.Split ('_') [2]);
				}
				// pinHua becomes true only when corner points were captured, and only then is the
				// DTO added to Products.
				bool pinHua = false;
				if(proGobj !=null)
				{
					MeshFilter pinHua_mesh=proGobj.GetComponent<MeshFilter>();
					// Only the first four vertices are sent, in mesh order and in mesh-local
					// coordinates; a mesh with fewer vertices sends no points, so the product is
					// dropped.
					if(pinHua_mesh.mesh.vertices.Length>=4)
					{
						cRProtDto.pinHuaPoints = new List<CloudRenderPointDto> ();
						for (int j=0;j<4;j++)
						{
							Vector3 _vector3=pinHua_mesh.mesh.vertices[j];
							CloudRenderPointDto point=new CloudRenderPointDto();
							point.X=_vector3.x;
							point.Y=_vector3.y;
							point.Z=_vector3.z;
							cRProtDto.pinHuaPoints.Add(point);
						}
					}
					if(cRProtDto.pinHuaPoints !=null&&cRProtDto.pinHuaPoints.Count>0)
					{
						pinHua=true;
					}
					
					// Position and rotation are read after detaching and are therefore world
					// values; scale is always sent as 1,1,1, whatever the object's scale.
					cRProtDto.Coordinate = new CloudRenderPointDto ();
					cRProtDto.Coordinate.X = proGobj.transform.localPosition.x;
					cRProtDto.Coordinate.Y = proGobj.transform.localPosition.y;
					cRProtDto.Coordinate.Z = proGobj.transform.localPosition.z;
					cRProtDto.RotateAngle = new CloudRenderRotateAngle ();
					cRProtDto.RotateAngle.X = proGobj.transform.localRotation.eulerAngles.x;
					cRProtDto.RotateAngle.Y = proGobj.transform.localRotation.eulerAngles.y;
					cRProtDto.RotateAngle.Z = proGobj.transform.localRotation.eulerAngles.z;
					
					cRProtDto.Scale = new CloudRenderScale ();
					cRProtDto.Scale.X = 1;
					cRProtDto.Scale.Y = 1;
					cRProtDto.Scale.Z = 1;
					
				}
				// The texture is looked up from productID even without a scene object, but such a
				// DTO is never added because pinHua stays false.
				cRProtDto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID (_pro.productID);
					if(pinHua)
						cloudRender.Products.Add (cRProtDto);

				// Reattaches to the remembered parent so the scene hierarchy is unchanged after
				// export.
				if(gobj1!=null)
					proGobj.transform.parent=gobj1.transform;
			}else{
				GameObject proGobj=ShareMethods.GetProduct3DGObj(_roomPro);
				GameObject gobj1=null;
				if(proGobj!=null&&proGobj.transform.parent!=null)
				{
					gobj1=proGobj.transform.parent.gameObject;
					proGobj.transform.parent=null;
				}
				// Furniture is the default; it becomes Liang or ZhuZi only when a child of the
				// first child has a lower-cased name containing "_xnt" and its FurnitureInfo3D
				// reports defaultLiang or defaultZhuZi.
				CloudRenderProType showType= CloudRenderProType.Furniture;
				if(proGobj!=null&&proGobj.transform.childCount>0&&proGobj.transform.GetChild(0)!=null)
				{
					GameObject furnitureParent=proGobj.transform.GetChild(0).gameObject;
					GameObject furniture_xnt=null;
					if(furnitureParent!=null)
					{
						// Only the direct children of the first child are searched, and the search
						// stops at the first match.
						for(int j=0;j<furnitureParent.transform.childCount;j++)
						{
							if(furnitureParent.transform.GetChild(j).name.ToLower().Contains("_xnt"))
							{
								furniture_xnt=furnitureParent.transform.GetChild(j).gameObject;
								break;
							}
						}
						if(furniture_xnt!=null)
						{
							FurnitureInfo3D fInfo3D=furniture_xnt.GetComponent<FurnitureInfo3D>();
								if(fInfo3D.myProSort==ProduceSortList.defaultLiang)
								{
									showType = CloudRenderProType.Liang;
								}
								else if(fInfo3D.myProSort==ProduceSortList.defaultZhuZi)
								{
									showType = CloudRenderProType.ZhuZi;
								}
						}
					}
				}
				// Liang and ZhuZi products never get a single product entry; each existing
				// sub-object named furniture01 to furniture06 under the first child is exported
				// separately with the same texture ID.
				if(showType == CloudRenderProType.Liang || showType == CloudRenderProType.ZhuZi){
					if(proGobj!=null&&proGobj.transform.childCount>0&&proGobj.transform.GetChild(0)!=null)
					{
						// liangZhuTexProID stays 0 when the product has no liangZhuTexProID
						// string.
						long liangZhuTexProID=0;
						if(_pro.liangZhuTexProID!=null && _pro.liangZhuTexProID.Length>0)
						{
							liangZhuTexProID=CSencesController.Instance.fnGetTextureIDByProductID(_pro.liangZhuTexProID+"");
						}
						GameObject furnitureCenter=proGobj.transform.GetChild(0).gameObject;
						GameObject liang1=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture01");
						if(liang1!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang1,showType,liangZhuTexProID);
						}
						GameObject liang2=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture02");
						if(liang2!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang2,showType,liangZhuTexProID);
						}
						GameObject liang3=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture03");
						if(liang3!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang3,showType,liangZhuTexProID);
						}
						GameObject liang4=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture04");
						if(liang4!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang4,showType,liangZhuTexProID);
						}
						GameObject liang5=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture05");
						if(liang5!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang5,showType,liangZhuTexProID);
						}
						GameObject liang6=ShareMethods.GetSubGameObjectBySubName(furnitureCenter,"furniture06");
						if(liang6!=null)
						{
							SetCloudRenderResultLiangOrZhuMianData(cloudRender,_pro,furnitureCenter,liang6,showType,liangZhuTexProID);
						}
					}
				}
				else{
				//模型其他信息 
					CloudRenderProductDto cRProtDto = new CloudRenderProductDto ();
						
				// Same ID and originalSize parsing as the placeholder branch, with the same
				// empty-segment and segment-count rules.
				if (_pro.productID != null && _pro.productID !=string.Empty && _pro.productID.Length > 0)
					cRProtDto.ProductID = long.Parse (_pro.productID);
				cRProtDto.Length = 0;
				cRProtDto.Width = 0;
				cRProtDto.Height = 0;
				if (_pro.originalSize != null) {
					if (_pro.originalSize.Split ('_') [0] != null && _pro.originalSize.Split ('_') [0].Length > 0)
						cRProtDto.Length = double.Parse (_pro.originalSize.Split ('_') [0]);
					if (_pro.originalSize.Split ('_') [1] != null && _pro.originalSize.Split ('_') [1].Length > 0)
						cRProtDto.Width = double.Parse (_pro.originalSize.Split ('_') [1]);
					if (_pro.originalSize.Split ('_') [2] != null && _pro.originalSize.Split ('_') [2].Length > 0)
						cRProtDto.Height = double.Parse (_pro.originalSize.Split ('_') [2]);
				}
				// proGObjNotNull records that the object and its first child exist; a DTO is added
				// only when this is true and ModelID is set.
				bool proGObjNotNull = false;
				if(proGobj!=null&&proGobj.transform.childCount>0&&proGobj.transform.GetChild(0)!=null)
				{
					proGObjNotNull = true;
					cRProtDto.Coordinate = new CloudRenderPointDto ();
					cRProtDto.Coordinate.X = proGobj.transform.localPosition.x;
					cRProtDto.Coordinate.Y = proGobj.transform.localPosition.y;
					cRProtDto.Coordinate.Z = proGobj.transform.localPosition.z;
					
					cRProtDto.Scale = new CloudRenderScale ();
					cRProtDto.RotateAngle = new CloudRenderRotateAngle ();
					cRProtDto.RotateAngle.X = 0;
					
					//计算缩放比例 并重新赋值
					string[] _daoru = (_pro.originalSize ?? _pro.realSize).Split ('_');//导入的大小
					string[] _daozhihou = _pro.realSize.Split ('_');//导致后的大小
					float pro_scaleX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daozhihou [0])
						/ DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daoru [0]);
					// The Y ratio is computed only when both height segments are nonzero and
					// otherwise stays 1; X and Z have no such guard.
					float pro_scaleY = 1;
					if (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daozhihou [2])
						!= 0 && DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daoru [2]) != 0) {
						pro_scaleY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daozhihou [2])
							/ DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daoru [2]);
					}
					float pro_scaleZ = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daozhihou [1])
						/ DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (_daoru [1]);
				
				// A negative local scale on the first child, meaning a mirrored model, flips the
				// sign of the matching ratio.
				if(proGobj.transform.GetChild(0).localScale.x<0)
					pro_scaleX=-pro_scaleX;
				if(proGobj.transform.GetChild(0).localScale.y<0)
					pro_scaleY=-pro_scaleY;
				if(proGobj.transform.GetChild(0).localScale.z<0)
					pro_scaleZ=-pro_scaleZ;
					// Three cases pick scale and Y rotation: a wallGUID without "_3DFloor", then
					// categoryID 7333, then the rest; here X is negated and Y is -(worldY + 180),
					// so 90 gives -270.
					if (_pro.wallGUID != null && _pro.wallGUID.Length > 0 && !_pro.wallGUID.Contains ("_3DFloor")) {
						cRProtDto.Scale.X = -pro_scaleX;
						cRProtDto.Scale.Y = pro_scaleY;
						cRProtDto.Scale.Z = pro_scaleZ;
						cRProtDto.RotateAngle.Y = -(double)(proGobj.transform.localRotation.eulerAngles.y + 180);
					} else if(_pro.categoryID == 7333){
						cRProtDto.Scale.X = -proGobj.transform.localScale.x;
						cRProtDto.Scale.Y = proGobj.transform.localScale.y;
						cRProtDto.Scale.Z = proGobj.transform.localScale.z;
						cRProtDto.RotateAngle.Y = proGobj.transform.GetChild (0).localRotation.eulerAngles.y + 180;

					} else{
						// Both out parameters are filled, but only groupProductLevel1 decides the
						// path below.
						HouseGroupProduct groupProduct=null;
						HouseGroupProduct groupProductLevel1=null;
						ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_pro.gUID,out groupProduct,out groupProductLevel1);
						if(groupProductLevel1!=null)
						{
							// For grouped products the first child is detached temporarily;
							// rotateY and proScale keep its local rotation and scale so they can
							// be restored at the end.
							GameObject proRotateObj=proGobj.transform.GetChild(0).transform.gameObject;
							float rotateY=proRotateObj.transform.localRotation.eulerAngles.y;
							Vector3 proScale=new Vector3(proGobj.transform.GetChild(0).transform.localScale.x,proGobj.transform.GetChild(0).transform.localScale.y,proGobj.transform.GetChild(0).transform.localScale.z);
							proRotateObj.transform.parent=null;
							int scaleXNum=1;
							int scaleYNum=1;
							int scaleZNum=1;
							// Each sign factor is -1 where the saved local scale component is
							// negative (x differs from |x|); the detached scale is then multiplied
							// by these signs.
							if(proScale.x!=Mathf.Abs(proScale.x))
								scaleXNum=-1;
							if(proScale.y!=Mathf.Abs(proScale.y))
								scaleYNum=-1;
							if(proScale.z!=Mathf.Abs(proScale.z))
								scaleZNum=-1;
							proRotateObj.transform.localScale=new Vector3(proRotateObj.transform.localScale.x*scaleXNum,proRotateObj.transform.localScale.y*scaleYNum,proRotateObj.transform.localScale.z*scaleZNum);
							// proGobj is put back under its original parent only long enough to
							// read its parent-relative Y angle, then detached again.
							proGobj.transform.parent=gobj1.transform;
							float proRotateY=proGobj.transform.localRotation.eulerAngles.y;
							proGobj.transform.parent=null;
							// When that angle is nonzero, the detached child is set to it minus
							// the child's saved angle, so 90 and 30 give 60.
							if(proRotateY!=0)
							{
								proRotateObj.transform.localRotation=Quaternion.Euler(new Vector3(0,proRotateY-rotateY,0));
							}
							// The sent scale is the detached child's scale with X negated.
							cRProtDto.Scale.X = -proRotateObj.transform.localScale.x;
							cRProtDto.Scale.Y = proRotateObj.transform.localScale.y;
							cRProtDto.Scale.Z = proRotateObj.transform.localScale.z;
							// standardModelScale multiplies each sent scale by
							// Length/ProductLength, Height/ProductHeight and Weight/ProductWeight,
							// so Scale.X -1.5 with 100/50 gives -3; it stays default when the
							// model record is null.
							cRProtDto.standardModelScale = new CloudRenderScale();
							if(_proModel!=null)
							{
							cRProtDto.standardModelScale.X = cRProtDto.Scale.X*_proModel.Length/_proModel.ProductLength;
							cRProtDto.standardModelScale.Y = cRProtDto.Scale.Y*_proModel.Height/_proModel.ProductHeight;
							cRProtDto.standardModelScale.Z = cRProtDto.Scale.Z*_proModel.Weight/_proModel.ProductWeight;
							}

							// u3dIsStandardModel is true only when the lower-cased U3DFileUrl
							// contains "productcategorystandardmodels".
							if(_proModel!=null&&_proModel.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
							{
								cRProtDto.u3dIsStandardModel = true;
							}else{
								cRProtDto.u3dIsStandardModel = false;
							}
							// The sent Y rotation is 180 minus the child's adjusted angle.
							cRProtDto.RotateAngle.Y = -proRotateObj.transform.localRotation.eulerAngles.y + 180;
							// Restores the child's parent, rotation and scale so the scene model
							// is left as it was.
							proRotateObj.transform.parent = proGobj.transform;
							proRotateObj.transform.localRotation=Quaternion.Euler(new Vector3(0,rotateY,0));
							proRotateObj.transform.localScale=proScale;
						}else{
						// Ungrouped products use the size ratios with X negated, the same
						// standard-model rules, and 180 minus the first child's local Y angle.
						cRProtDto.Scale.X = -pro_scaleX;
						cRProtDto.Scale.Y = pro_scaleY;
						cRProtDto.Scale.Z = pro_scaleZ;
						cRProtDto.standardModelScale = new CloudRenderScale();
						if(_proModel!=null)
						{
						cRProtDto.standardModelScale.X = cRProtDto.Scale.X*_proModel.Length/_proModel.ProductLength;
						cRProtDto.standardModelScale.Y = cRProtDto.Scale.Y*_proModel.Height/_proModel.ProductHeight;
						cRProtDto.standardModelScale.Z = cRProtDto.Scale.Z*_proModel.Weight/_proModel.ProductWeight;
						}

						if(_proModel!=null&&_proModel.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
						{
							cRProtDto.u3dIsStandardModel = true;
						}else{
							cRProtDto.u3dIsStandardModel = false;
						}
						cRProtDto.RotateAngle.Y = -proGobj.transform.GetChild (0).localRotation.eulerAngles.y + 180;
						}
					}
						// X was set to 0 above and Z is set to 0 here, so only a Y angle is sent
						// for these models.
						cRProtDto.RotateAngle.Z = 0;

				}
				// MakeupID overrides the texture; when it is absent or parses to 0, the texture
				// comes from a productID lookup.
				if (_pro.MakeupID != null && _pro.MakeupID!=null && _pro.MakeupID.Length>0) {
					cRProtDto.TextureID = long.Parse(_pro.MakeupID);
				}
				if (cRProtDto.TextureID == 0)
					cRProtDto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID (_pro.productID);

				// For categoryID 10130 whose ProductFloor has a non-empty ProductID other than
				// "0", an inner region carries that texture's ID, size, angle and offset.
				if(_pro.categoryID==10130&&_pro.ProductFloor.ProductID!=null&&_pro.ProductFloor.ProductID!="0"&&_pro.ProductFloor.ProductID.Length>0)
				{
					if(cRProtDto.ShiGaoXianRegion==null)
						cRProtDto.ShiGaoXianRegion=new CloudRenderProductFloorDto();
					cRProtDto.ShiGaoXianRegion.InnerProductTextureID=CSencesController.Instance.fnGetTextureIDByProductID(_pro.ProductFloor.ProductID);
					double length=0;
					double width=0;
					double uvRotate=0;
					double uvX=0;
					double uvY=0;
					// TexSize and TexOffset must have exactly two underscore parts and no
					// "Infinity", otherwise the zeros stand; "60_60" gives 60 and 60.
					if(_pro.ProductFloor.TexSize !=null && _pro.ProductFloor.TexSize.Split('_').Length==2 && !_pro.ProductFloor.TexSize.Contains("Infinity"))
					{
						length= double.Parse(_pro.ProductFloor.TexSize.Split('_')[0]);
						width= double.Parse(_pro.ProductFloor.TexSize.Split('_')[1]);
					}
					if(_pro.ProductFloor.TexAngle !=0){
						uvRotate= _pro.ProductFloor.TexAngle;
					}
					if(_pro.ProductFloor.TexOffset !=null && _pro.ProductFloor.TexOffset.Split('_').Length==2 && !_pro.ProductFloor.TexOffset.Contains("Infinity"))
					{
						uvX= double.Parse(_pro.ProductFloor.TexOffset.Split('_')[0]);
						uvY= double.Parse(_pro.ProductFloor.TexOffset.Split('_')[1]);
					}
					cRProtDto.ShiGaoXianRegion.Length=length;
					cRProtDto.ShiGaoXianRegion.Width=width;
					cRProtDto.ShiGaoXianRegion.UVRotate=uvRotate;
					cRProtDto.ShiGaoXianRegion.TextureUVX=uvX;
					cRProtDto.ShiGaoXianRegion.TextureUVY=uvY;
				}
				// A product without a scene object or ModelID is not sent, even though its DTO was
				// filled.
				if(_pro.ModelID != null && proGObjNotNull){
						cloudRender.Products.Add (cRProtDto);
				}
				}
				// Runs for both the Liang/ZhuZi path and the plain model path, restoring the
				// original parent.
				if(gobj1!=null)
					proGobj.transform.parent=gobj1.transform;
			}
		}
		// Log marker after all room products are processed.
		ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultProductData end");
	}
	
	//CloudRender赋值商品数据  布打线
	private void SetCloudRenderResultBoDaXianData( CloudRenderResult cloudRender, RoomDto _room )
	{
		// Replaces any existing list, so each call discards earlier BoDaXian entries.
		cloudRender.BoDaXians = new List<CloudRenderBoDaXianDto> ();
		// Each non-deleted entry becomes one DTO with wall lines, corner pieces, a floor outline
		// and texture data.
		foreach (BoDaXianDto _bodaxian in _room.BoDaXianList) {
			if(_bodaxian ==null|| _bodaxian.DeleteStatus == 1)
				continue;
			
			CloudRenderBoDaXianDto bdx = new CloudRenderBoDaXianDto ();
			bdx.Lines = new List<CloudRenderBoDaXianLineDto> ();
			foreach(BoDaXianWallDto bdxwall in _bodaxian.BoDaXianWalls)
			{
				if(bdxwall ==null|| bdxwall.DeleteStatus == 1)
					continue;
				CloudRenderBoDaXianLineDto cbdxline=new CloudRenderBoDaXianLineDto();
				cbdxline.Points=new List<CloudRenderPointDto>();
				// Wall objects are found by GUID under GlobalObject.boDaXianParent; walls without
				// an object or a MeshFilter are skipped.
				GameObject bdxwallgb=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,bdxwall.GUID);
				if(bdxwallgb ==null || bdxwallgb.GetComponent<MeshFilter>() ==null)
					continue;
				MeshFilter bdxwallMeshF=bdxwallgb.GetComponent<MeshFilter>();
				// Every vertex is sent with X from x and Y from z, while Z is the object's local
				// height instead of the vertex's own y.
				foreach(Vector3  _v3 in bdxwallMeshF.mesh.vertices)
				{
					CloudRenderPointDto crpd=new CloudRenderPointDto();
					crpd.X=_v3.x;
					crpd.Y=_v3.z;
					crpd.Z=bdxwallgb.transform.localPosition.y;
					cbdxline.Points.Add(crpd);
				}
				// Both end points are looked up within this entry; if either is missing, the line
				// is dropped although its points were collected.
				BoDaXianPointDto bdx1=DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(bdxwall.BeginPointGUID,_bodaxian);
				BoDaXianPointDto bdx2=DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(bdxwall.EndPointGUID,_bodaxian);
				if(bdx1 ==null || bdx2 ==null)
					continue;
				// Length is the 2D distance between end points after dividing by
				// ShareMethods.exceptNum; scaled points (0,0) and (3,4) give 5.
				Vector2 V1=new Vector2(((float)bdx1.X/ShareMethods.exceptNum),((float)bdx1.Y/ShareMethods.exceptNum));
				Vector2 V2=new Vector2(((float)bdx2.X/ShareMethods.exceptNum),((float)bdx2.Y/ShareMethods.exceptNum));
				cbdxline.Length=Vector2.Distance(V1,V2);
				// Width is divided by both exceptNum and furnitureScale.
				cbdxline.Width=_bodaxian.Width/ShareMethods.exceptNum/ShareMethods.furnitureScale;
				bdx.Lines.Add(cbdxline);
			}
			bdx.TextureID = CSencesController.Instance.fnGetTextureIDByProductID (_bodaxian.BoDaXianTex.ProductID);
			bdx.ZhuanJiaos=new List<CloudRenderBoDaXianZhuanJiaoDto>();
			bdx.FloorPoints=new List<CloudRenderPointDto>();
			float xmax,ymax,xmin,ymin;
			// The bounding box is seeded from the first point, so BoDaXianPoints needs at least
			// one entry.
			xmin= (float)_bodaxian.BoDaXianPoints[0].X;
			ymin= (float)_bodaxian.BoDaXianPoints[0].Y;
			xmax= (float)_bodaxian.BoDaXianPoints[0].X;
			ymax= (float)_bodaxian.BoDaXianPoints[0].Y;
			// This object, found by the entry's GUID, supplies the height of every floor point.
			GameObject polyMeshP=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,_bodaxian.GUID);
			foreach(BoDaXianPointDto bdp in _bodaxian.BoDaXianPoints)
			{
				// A point with a scene object under its GUID gets a corner entry from that
				// object's local transform, with Y and Z swapped.
				GameObject bdpgobjarc=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,bdp.GUID);
				if(bdpgobjarc!=null)
				{
					CloudRenderBoDaXianZhuanJiaoDto cbdpZhuanJiao=new CloudRenderBoDaXianZhuanJiaoDto();
					cbdpZhuanJiao.CenterPoint=new CloudRenderPointDto();
					cbdpZhuanJiao.CenterPoint.X = bdpgobjarc.transform.localPosition.x; ;
					cbdpZhuanJiao.CenterPoint.Y = bdpgobjarc.transform.localPosition.z; ;
					cbdpZhuanJiao.CenterPoint.Z = bdpgobjarc.transform.localPosition.y;
					cbdpZhuanJiao.ScaleX = bdpgobjarc.transform.localScale.x;
					cbdpZhuanJiao.ScaleY = bdpgobjarc.transform.localScale.z;
					// Angle is the corner piece's turn about the vertical axis, in degrees.
					cbdpZhuanJiao.Angle = bdpgobjarc.transform.localEulerAngles.y;
					bdx.ZhuanJiaos.Add(cbdpZhuanJiao);
				}
				// Floor points are divided by exceptNum, while the bounding box below tracks raw
				// coordinates.
				CloudRenderPointDto crpd=new CloudRenderPointDto();
				crpd.X=bdp.X/ShareMethods.exceptNum;
				crpd.Y=bdp.Y/ShareMethods.exceptNum;
				crpd.Z=polyMeshP.transform.localPosition.y;
				
				bdx.FloorPoints.Add(crpd);
				if(xmin > (float)bdp.X)
					xmin = (float)bdp.X;
				if(ymin > (float)bdp.Y)
					ymin = (float)bdp.Y;
				if(xmax < (float)bdp.X)
					xmax = (float)bdp.X;
				if(ymax < (float)bdp.Y)
					ymax = (float)bdp.Y;
			}
			// FloorLength and FloorWidth are extents in raw, unscaled units, so X from 100 to 3100
			// gives 3000.
			bdx.FloorLength = xmax - xmin;
			bdx.FloorWidth = ymax - ymin;
			// Floor texture size, angle and offset come from GetTexDtoData only when FloorTex has
			// a ProductID.
			if (_bodaxian.FloorTex != null && _bodaxian.FloorTex.ProductID != null && _bodaxian.FloorTex.ProductID.Length > 0) {
				bdx.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID (_bodaxian.FloorTex.ProductID);
				double contrastx = 0;
				double contrasty = 0;
				double contrastangle= 0;
				double contrastposx = 0;
				double contrastposy = 0;

				GetTexDtoData (_bodaxian.FloorTex, out contrastx, out contrasty, out contrastangle, out contrastposx, out contrastposy);

				bdx.FloorTextureLength = contrastx;
				bdx.FloorTextureWidth = contrasty;
				bdx.FloorUVRotate=contrastangle;
				bdx.FloorUVX=contrastposx;
				bdx.FloorUVY=contrastposy;
			}
			
			//布打线自定义图片
			foreach(HouseUsedCustomImage hUCImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
			{
				if(hUCImg == null || hUCImg.State == 1)
					continue;
				// Matches category "bodaxianfenqu" images whose WallGUID contains this entry's
				// GUID, ignoring case; JuZhong images become separate entries, and others replace
				// the floor texture.
				if(hUCImg.BelongCategory=="bodaxianfenqu"&& hUCImg.WallGUID.ToLower().Contains(_bodaxian.GUID.ToLower()))
				{
					if(hUCImg.ShowType == CustomImageType.JuZhong)
					{
						AddCustomImageToCloud(cloudRender,hUCImg);
					}else{
						//地板数据
						bdx.InnerProductTextureID = 0;
						UserCustomImage userCImg=CSencesController.Instance.fnGetUserCustomImageLocal(hUCImg.ImageGUID);
						// Expects the local image record to have a numeric ID; a later matching
						// image overwrites earlier values.
						bdx.InnerCustomizedImageID = int.Parse(userCImg.ID);
						bdx.FloorTextureLength = hUCImg.Width;
						bdx.FloorTextureWidth = hUCImg.Height;
						// PingPu maps to 1 and ZhengPu to 0; any other ShowType leaves ImageType
						// unchanged.
						switch(hUCImg.ShowType){
						case CustomImageType.PingPu:
							bdx.ImageType = 1;
							break;
						case CustomImageType.ZhengPu:
							bdx.ImageType = 0;
							break;
						}
					}
				}
			}
			// The entry is added even when all of its lines were skipped.
			cloudRender.BoDaXians.Add (bdx);
		}
	}
	
	//CloudRender赋值商品数据  天花板和地板
	private void SetCloudRenderResultCeilAndFloorData( CloudRenderResult cloudRender, RoomDto _room )
	{
		//天花板
		cloudRender.CeilingTextureID = 0;
		// A ceiling texture is set only when ceilingTextureID parses to a positive number; size
		// defaults to 16 and is replaced by the GetTexDtoData values truncated to int.
		if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && long.Parse (_room.ceilingTextureID) > 0) {
			cloudRender.CeilingTextureID = CSencesController.Instance.fnGetTextureIDByProductID (_room.ceilingTextureID);
				cloudRender.CeilingTextureWidth = 16;
				cloudRender.CeilingTextureHeight = 16;
				if (_room.CeilingTex != null) {
					double contrastx = 0;
					double contrasty = 0;
					double contrastangle= 0;
					double contrastposx = 0;
					double contrastposy = 0;
					
					GetTexDtoData (_room.CeilingTex, out contrastx, out contrasty, out contrastangle, out contrastposx, out contrastposy);
					cloudRender.CeilingTextureWidth = (int)contrastx;
					cloudRender.CeilingTextureHeight = (int)contrasty;
				}
		}
		//地板
		cloudRender.FloorTextureID = 0;
		// The floor follows the same rule; without FloorTex, size, rotation and offsets are not
		// assigned here.
		if (_room.floorTextureID != null && _room.floorTextureID.Length > 0 && long.Parse (_room.floorTextureID) > 0) {
			cloudRender.FloorTextureID = CSencesController.Instance.fnGetTextureIDByProductID (_room.floorTextureID);
			if(_room.FloorTex!=null)
			{
				double contrastx = 0;
				double contrasty = 0;
				double contrastangle= 0;
				double contrastposx = 0;
				double contrastposy = 0;
				
				GetTexDtoData (_room.FloorTex, out contrastx, out contrasty, out contrastangle, out contrastposx, out contrastposy);
				
				cloudRender.FloorTextureWidth=(int)contrastx;
				cloudRender.FloorTextureHeight=(int)contrasty;
				cloudRender.FloorTextureRotate = contrastangle;
				cloudRender.FloorTextureXOffset = contrastposx;
				cloudRender.FloorTextureYOffset = contrastposy;
			}
		}

		// Every image is checked against this room's GUID; a later match overwrites the texture
		// settings of an earlier one.
		foreach (HouseUsedCustomImage hUCImg in ShareMethods.currentProgramData.HouseUsedCustomImage) {
			if(hUCImg.State == 1)
				continue;
			// A non-JuZhong floor image zeroes FloorTextureID and sends the custom image ID, size
			// and display type instead.
			if (hUCImg.BelongCategory == "floor" && hUCImg.WallGUID.ToLower().Contains (_room.gUID.ToLower())) {
				if(hUCImg.ShowType == CustomImageType.JuZhong)
				{
					AddCustomImageToCloud(cloudRender,hUCImg);
				}else{
					//地板数据
					cloudRender.FloorTextureID = 0;
					UserCustomImage userCImg=CSencesController.Instance.fnGetUserCustomImageLocal(hUCImg.ImageGUID);
					cloudRender.FloorTextureCustomizedImageID = int.Parse(userCImg.ID);
					cloudRender.FloorTextureWidth = (int)hUCImg.Width;
					cloudRender.FloorTextureHeight = (int)hUCImg.Height;
					// PingPu maps to 1 and ZhengPu to 0; other show types leave the display type
					// unchanged.
					switch(hUCImg.ShowType){
					case CustomImageType.PingPu:
						cloudRender.FloorCustomImageDisplayType = 1;
						break;
					case CustomImageType.ZhengPu:
						cloudRender.FloorCustomImageDisplayType = 0;
						break;
					}
				}
			}else if( hUCImg.BelongCategory == "celling" && hUCImg.WallGUID.ToLower().Contains (_room.gUID.ToLower())){//天花板自定义图片
				if(hUCImg.ShowType == CustomImageType.JuZhong) {
					AddCustomImageToCloud (cloudRender, hUCImg);
				} else {
					//天花板数据
					cloudRender.CeilingTextureID = 0;
					UserCustomImage userCImg=CSencesController.Instance.fnGetUserCustomImageLocal(hUCImg.ImageGUID);
					cloudRender.CeilingTextureCustomizedImageID = int.Parse(userCImg.ID);
					cloudRender.CeilingTextureWidth = hUCImg.Width;
					cloudRender.CeilingTextureHeight = hUCImg.Height;
					switch (hUCImg.ShowType) {
					case CustomImageType.PingPu:
						cloudRender.CeilingCustomizedImageDisplayType = 1;
						break;
					case CustomImageType.ZhengPu:
						cloudRender.CeilingCustomizedImageDisplayType = 0;
						break;
					}
				}
			}
		}
		
	}
	//自定义图片的区域覆盖显示数据 1.地板 2布打线
	void AddCustomImageToCloud(CloudRenderResult cloudRender,HouseUsedCustomImage _cusImg)
	{
		// pointIsNull becomes true only when four corner points were captured, and the entry is
		// added only then.
		bool pointIsNull=false;
		CloudRenderCustomImageDto cRProtDto = new CloudRenderCustomImageDto ();
		// The region object is found by the image's gUID and detached for world-space reads; its
		// parent is restored at the end.
		GameObject poly_Mesh = GameObject.Find (_cusImg.gUID);
		GameObject parentGobj1 = null;
		if (poly_Mesh != null && poly_Mesh.transform.parent != null) {
			parentGobj1 = poly_Mesh.transform.parent.gameObject;
			poly_Mesh.transform.parent=null;
		}
		UserCustomImage userCImg=CSencesController.Instance.fnGetUserCustomImageLocal(_cusImg.ImageGUID);
		// Only images whose local record has a nonzero numeric ID are exported.
		if(userCImg.ID!=null && long.Parse(userCImg.ID)!=0)
		{
			cRProtDto.CustomizedImageID  = long.Parse(userCImg.ID);
			cRProtDto.Length=_cusImg.Width;
			cRProtDto.Height=_cusImg.Height;
			if (poly_Mesh != null) {
				cRProtDto.points = new List<CloudRenderPointDto> ();
				MeshFilter pinHua_mesh = poly_Mesh.GetComponent<MeshFilter> ();
				// The first four vertices are sent with Y and Z swapped, unlike product corners,
				// which keep x, y, z.
				if (pinHua_mesh.mesh.vertices.Length >= 4) {
					pointIsNull=true;
					for (int j = 0; j < 4; j++) {
						Vector3 _vector3 = pinHua_mesh.mesh.vertices [j];
						CloudRenderPointDto point = new CloudRenderPointDto ();
						point.X = _vector3.x;
						point.Y = _vector3.z;
						point.Z = _vector3.y;
						cRProtDto.points.Add (point);
					}
				}
				
				// Position and rotation keep Unity's axis order.
				cRProtDto.Point = new CloudRenderPointDto ();
				cRProtDto.Point.X = poly_Mesh.transform.localPosition.x;
				cRProtDto.Point.Y = poly_Mesh.transform.localPosition.y;
				cRProtDto.Point.Z = poly_Mesh.transform.localPosition.z;
				cRProtDto.RotateAngle = new CloudRenderRotateAngle ();
				cRProtDto.RotateAngle.X = poly_Mesh.transform.localRotation.eulerAngles.x;
				cRProtDto.RotateAngle.Y = poly_Mesh.transform.localRotation.eulerAngles.y;
				cRProtDto.RotateAngle.Z = poly_Mesh.transform.localRotation.eulerAngles.z;
			}
			// UVRotate is 1 when the lower-cased WallMeshName contains "b", otherwise -1.
			if(_cusImg.WallMeshName.ToLower().Contains("b"))
				cRProtDto.UVRotate=1;
			else 
				cRProtDto.UVRotate=-1;
			// Every entry built here gets ShowType 2.
			cRProtDto.ShowType = 2;
			// The list is created on first use, so earlier entries from other callers are kept.
			if(cloudRender.CustomizedImages == null)
			{
				cloudRender.CustomizedImages = new List<CloudRenderCustomImageDto>();
			}
			if(pointIsNull){
				cloudRender.CustomizedImages.Add (cRProtDto);
			}
			
		}
		// Restores the parent even when the image was not exported.
		if (parentGobj1 != null) {
			poly_Mesh.transform.parent=parentGobj1.transform;
		}
	}
	/// <summary>
	/// Sets isShowModelFace only for "show"; any other string leaves it unchanged, so this method
	/// never clears it.
	/// </summary>
	public void GetModelMeshCountList( string str ){
		if (str == "show") {
			isShowModelFace = true;
		}
	}
}
