/*
 * Generates and redraws a room's BoDaXian border: a closed polygon set in from the room's walls,
 * drawn as one textured strip per edge in the 3D scene and in the 2D plan, plus an inner fill
 * region. autoCreateBoDaXianData parses the width and wall offset and checks the offset against
 * the room's narrowest gap. It then offsets each wall line, intersects neighbouring lines into
 * corner points, and fills a new BoDaXianDto that it stores on the room before calling
 * CreateBoDaXianObj. CreateBoDaXianObj instantiates one strip object per edge, named by the edge
 * GUID, under the 3D and 2D parents, and has RefulshBoDaXianLineMesh2D or its 3D counterpart build
 * each mesh. RefulshBoDaXian is the later path: it finds those objects by GUID and rebuilds
 * meshes, fill UVs and point markers from the DTO's current points.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour {
	//自动创建波打线
	public void autoCreateBoDaXianData(string cValue)
	{
		// cValue is read as "width_offset": index 0 is the border width and index 1 its distance
		// from the wall, so "20_10" gives width 20 and offset 10. A string without an underscore
		// makes strSpList[1] throw.
		ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData");
		string[] strSpList=cValue.Split('_');
		float cOffsetToWall=float.Parse(strSpList[1]);
		float cBoDaXianWidth=float.Parse(strSpList[0]);
		List<BoDaXianDto> resultBoXianList=new List<BoDaXianDto>();
		List<List<Vector2>> wallSideTriganlePointList=new List<List<Vector2>>();
		// The room is always the one last clicked, not one passed in, so
		// ShareMethods.currentClickRoomGUID must be set before this is called.
		RoomDto cRoomDto=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

		List<Vector2> cRoomPoints=new List<Vector2>();
		for(int i=0;i<cRoomDto.PointGUIDList.Count;i++)
		{
			RoomPointDto pointDto=ShareMethods.GetPointDataByGUID(cRoomDto.PointGUIDList[i]);
			if(pointDto!=null&&pointDto.DeleteStatus==0)
			{
				cRoomPoints.Add(new Vector2(pointDto.x,pointDto.y));
			}
		}
		//增加最短距离的限制
		List<float> allDistanceValue=new List<float>();

		// For each live room point and each live wall that neither ends at that point nor is
		// collinear with it, this collects the point-to-line distance halved and multiplied by
		// furnitureScale. Values of 1 or less are dropped. The smallest remaining value becomes
		// the upper limit for the requested offset below.
		for (int i = 0; i < cRoomDto.PointGUIDList.Count; i++) {
			RoomPointDto cPointDto=ShareMethods.GetPointDataByGUID(cRoomDto.PointGUIDList[i]);
			
			if(cPointDto!=null&&cPointDto.DeleteStatus==0)
			{
				for (int j = 0; j < cRoomDto.WallGUIDList.Count; j++) {
					RoomWallDto cWallDto=ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[j]);
					if(cWallDto.DeleteStatus==0&&cWallDto.BeginPointGUID!=cPointDto.gUID&&cWallDto.EndPointGUID!=cPointDto.gUID)
					{
						RoomPointDto cBeginWall=ShareMethods.GetPointDataByGUID(cWallDto.BeginPointGUID);
						RoomPointDto cEndWall=ShareMethods.GetPointDataByGUID(cWallDto.EndPointGUID);
						Vector2 cBeginWallPoint= new Vector2(cBeginWall.x,cBeginWall.y);
						Vector2 cEndWallPoint=new Vector2(cEndWall.x,cEndWall.y);
						
						Vector2 cPointUndoorPoint= new Vector2(cPointDto.x,cPointDto.y);
						if(!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(cBeginWallPoint,cEndWallPoint,cPointUndoorPoint))
						{
							//cPointUndoorPoint  d        cBeginWallPoint----cEndWallPoint
							float cDistanct=0;
							//求点点到直线的距离
							cDistanct=DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(cBeginWallPoint,cEndWallPoint,cPointUndoorPoint)/2*ShareMethods.furnitureScale;
							if(cDistanct>1)
							{
								allDistanceValue.Add(cDistanct);
							}

						}
					}
				}
			}
		}
		// 10 is the default when no distance qualified. Each candidate is truncated to int as it
		// is taken: distances 35.7, 12.4 and 80 give 35, then 12, and the limit stays 12.
		int cMinValue=10;
		if(allDistanceValue.Count>0)
		{
			for(int k=0;k<allDistanceValue.Count;k++)
			{
				if(k==0)
				{
					cMinValue=(int)allDistanceValue[0];
				}
				else
				{
					if(cMinValue>allDistanceValue[k])
					{
						cMinValue=(int)allDistanceValue[k];
					}
				}
			}
			if(cMinValue<0)
			{
				cMinValue=10;
			}
		}
		// Work only proceeds when the offset does not exceed that limit. Otherwise the else branch
		// reports the limit as "MaxWall_"+cMinValue and nothing is created.
		if(cMinValue>=cOffsetToWall)
		{
			// One entry is built per live wall in WallGUIDList order, so list neighbours are walls
			// that are consecutive in that list. Deleted walls are skipped and leave no gap.
			for (int i = 0; i < cRoomDto.WallGUIDList.Count; i++) {
				RoomWallDto cRoomWallDto=	ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[i]);
				if(cRoomWallDto.DeleteStatus==1)continue;
				RoomPointDto cBePointDto=null;
				RoomPointDto cEndPointDto=null;
				ShareMethods.GetWallBeginAndEndPoint(cRoomWallDto,out cBePointDto,out cEndPointDto);
				Vector2 cBeginPointVec2=new Vector2(cBePointDto.x,cBePointDto.y);
				Vector2 cEndPointVec2=new Vector2(cEndPointDto.x,cEndPointDto.y);
				
				// getp returns four points around the wall line. The distance passed is
				// offset/scale + width/scale/2 + 100/scale/2, so offset 10 and width 20 give
				// 70/furnitureScale.
				Vector2[] cWallHideTraingles= DrawRoomScript.drawRoomScript.shareMathD.getp(cBeginPointVec2,cEndPointVec2,cOffsetToWall/ShareMethods.furnitureScale+cBoDaXianWidth/ShareMethods.furnitureScale/2+100f/ShareMethods.furnitureScale/2);
				List<Vector2> cWallTrigangle=new List<Vector2>();
				GameObject cWallObj=ShareMethods.getWallObjectByGUID(cRoomWallDto.gUID);
				GameObject cWallMesh_A=ShareMethods.GetSubGameObjectBySubName(cWallObj,"WallMesh_A");
				GameObject cWallMesh_B=ShareMethods.GetSubGameObjectBySubName(cWallObj,"WallMesh_B");
				RoomDto cWallARoom=ShareMethods.GetWallMeshInRoom(cRoomWallDto,cWallMesh_A);
				RoomDto cWallBRoom=ShareMethods.GetWallMeshInRoom(cRoomWallDto,cWallMesh_B);
				//把房间墙面平行的平面的坐标只添加进去2个点的坐标
				if(cWallARoom!=null&&cWallARoom.gUID==cRoomDto.gUID)
				{
					cWallTrigangle.Add(cWallHideTraingles[3]);
					cWallTrigangle.Add(cWallHideTraingles[2]);
				}
				if(cWallBRoom!=null&&cWallBRoom.gUID==cRoomDto.gUID)
				{
					cWallTrigangle.Add(cWallHideTraingles[0]);
					cWallTrigangle.Add(cWallHideTraingles[1]);
				}
				wallSideTriganlePointList.Add(cWallTrigangle);


			}

		
			//求相邻两条平行线的交点
			List<string> cSameWallAllPoints=new List<string>();
			List<Vector2> allIntersection=new List<Vector2>();
			if(wallSideTriganlePointList.Count>0)
			{
				// Each line is intersected with the next one, and the last wraps back to the
				// first, so n lines give up to n corners. Only the first two points of each entry
				// are used.
				for(int i=0;i<wallSideTriganlePointList.Count;i++)
				{
					List<Vector2> firstPoint=wallSideTriganlePointList[i];
					List<Vector2> secondPoint=null;
					if(i==wallSideTriganlePointList.Count-1)
					{
						secondPoint=wallSideTriganlePointList[0];
					}
					else
					{
						secondPoint=wallSideTriganlePointList[i+1];
					}
					if(firstPoint.Count>=2&&secondPoint.Count>=2)
					{
						Vector2 cIntersection=DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(firstPoint[0],firstPoint[1],
						                                                                                      secondPoint[0],secondPoint[1]);
						allIntersection.Add(cIntersection);
					}
				}
			}

			// The corners pass through deleteSameAxieInThreePoints and are then turned into "x_y"
			// strings, the form that getBoDaXianPoints and getBoDaXianPointsDto take.
			allIntersection=ShareMethods.shareMethods.deleteSameAxieInThreePoints(allIntersection);


			for(int i=0;i<allIntersection.Count;i++)
			{
				cSameWallAllPoints.Add(allIntersection[i].x+"_"+allIntersection[i].y);
			}
			List<Vector2> allIntersectionNoSelect=getBoDaXianPoints(cSameWallAllPoints);
			// The area is computed from the same corner strings that become the DTO's points.
			float cArea=DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(allIntersectionNoSelect.ToArray());

			BoDaXianDto boDaXianDto=new BoDaXianDto();
			// The border GUID is assigned before getBoDaXianPointsDto runs, because that call
			// receives the DTO the points are made for.
			boDaXianDto.GUID=System.Guid.NewGuid()+string.Empty;
			List<BoDaXianPointDto> cresultCompleteList= getBoDaXianPointsDto(cSameWallAllPoints,boDaXianDto);
			
			boDaXianDto.RoomGUID=cRoomDto.gUID;
			boDaXianDto.DeleteStatus=0;
			boDaXianDto.MyType=BodaxianType.BoDaXian;
			boDaXianDto.Width=cBoDaXianWidth;
			boDaXianDto.DistanceWall=cOffsetToWall;
			boDaXianDto.BoDaXianPoints=cresultCompleteList;
			boDaXianDto.Area=cArea;
			if(boDaXianDto.BoDaXianTex==null)
			{
				boDaXianDto.BoDaXianTex=new MyTextureDto();
			}
			// The border texture always comes from boDaXianProductDto, the product currently held
			// by this class, and names the border as its parent.
			boDaXianDto.BoDaXianTex.GUID=System.Guid.NewGuid()+string.Empty;
			boDaXianDto.BoDaXianTex.ProductTexURL=boDaXianProductDto.FloorTexturedownloadURL;
			boDaXianDto.BoDaXianTex.ProductID=boDaXianProductDto.ID;
			boDaXianDto.BoDaXianTex.AroundCornerURL=boDaXianProductDto.AroundCornerURL;
			boDaXianDto.BoDaXianTex.ParentGUID=boDaXianDto.GUID;
			// Each point is linked to the next and the last back to the first, giving a closed
			// loop with as many edges as points. Each edge refers to its endpoints by GUID, which
			// RefulshBoDaXianLineMesh2D resolves.
			for(int i=0;i<boDaXianDto.BoDaXianPoints.Count;i++)
			{
				BoDaXianPointDto boDaXianPoint=boDaXianDto.BoDaXianPoints[i];
				BoDaXianPointDto boSencondPoint=new BoDaXianPointDto();
				if(i==boDaXianDto.BoDaXianPoints.Count-1)
				{
					boSencondPoint=boDaXianDto.BoDaXianPoints[0];
				}
				else
				{
					boSencondPoint=boDaXianDto.BoDaXianPoints[i+1];
				}
				//创建波打线的线段
				BoDaXianWallDto boDaXianWallDto=new BoDaXianWallDto();
				boDaXianWallDto.BeginPointGUID=boDaXianPoint.GUID;
				boDaXianWallDto.EndPointGUID=boSencondPoint.GUID;
				boDaXianWallDto.DeleteStatus=0;
				boDaXianWallDto.GUID=System.Guid.NewGuid()+string.Empty;
				boDaXianWallDto.ParentGUID=boDaXianDto.GUID;
				if(boDaXianDto.BoDaXianWalls==null)
				{
					boDaXianDto.BoDaXianWalls=new List<BoDaXianWallDto>();
				}
				boDaXianDto.BoDaXianWalls.Add(boDaXianWallDto);
			}

			if(boDaXianDto.FloorTex==null)
			{
				boDaXianDto.FloorTex=new MyTextureDto();
			}
			// The inner fill takes on the room's floor texture. With none set, it uses the
			// "default" URL and a 150_150 size. When the room has a texture ID but FloorTex is
			// null, size, angle and offset stay unset.
			if(cRoomDto.floorTextureID==null||cRoomDto.floorTextureID==string.Empty)
			{
				boDaXianDto.FloorTex.ProductID=string.Empty;
				boDaXianDto.FloorTex.ProductTexURL="default";
				boDaXianDto.FloorTex.GUID=System.Guid.NewGuid()+string.Empty;
				if(boDaXianDto.FloorTex.TexSize==string.Empty||boDaXianDto.FloorTex.TexSize==null)
				{
					boDaXianDto.FloorTex.TexSize="150_150";
				}
				
			}
			else
			{
				boDaXianDto.FloorTex.ProductID=cRoomDto.floorTextureID;
				boDaXianDto.FloorTex.ProductTexURL=cRoomDto.floorTextureDownloadURL;
				boDaXianDto.FloorTex.GUID=System.Guid.NewGuid()+string.Empty;
				if(cRoomDto.FloorTex!=null)
				{
					if(cRoomDto.FloorTex.TexSize!=string.Empty&&cRoomDto.FloorTex.TexSize!=null)
					{
						boDaXianDto.FloorTex.TexSize=cRoomDto.FloorTex.TexSize;
					}
					else
					{
						boDaXianDto.FloorTex.TexSize="150_150";
					}
					boDaXianDto.FloorTex.TexAngle=cRoomDto.FloorTex.TexAngle;
					boDaXianDto.FloorTex.TexOffset=cRoomDto.FloorTex.TexOffset;
				}
				
				
			}

			if(cRoomDto.BoDaXianList==null)
			{
				cRoomDto.BoDaXianList=new List<BoDaXianDto>();
			}
			// The DTO is stored on the room before its scene objects exist. It is then created
			// with is3D true, so both 3D and 2D objects are made.
			cRoomDto.BoDaXianList.Add(boDaXianDto);
			CreateBoDaXianObj(boDaXianDto,true);
		}

		else
		{
			CSencesController.Instance.fnAlertMessage("MaxWall_"+cMinValue);
		}
	}
	/// <summary>
	///  波打线刷新
	/// </summary>
	/// <param name="boDto"></param>
	public void RefulshBoDaXian(BoDaXianDto boDto)
	{
		if(boDto!=null)
		{
			// 3D strips are rebuilt only when they exist, since CreateBoDaXianObj makes them only
			// when is3D was true.
			for(int i=0;i<boDto.BoDaXianWalls.Count;i++)
			{
				GameObject cBody=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,boDto.BoDaXianWalls[i].GUID);
				if(cBody!=null)
				{
					RefulshBoDaXianLineMesh(cBody,boDto.BoDaXianWalls[i],boDto);
				}
				
				GameObject cBody2=ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,boDto.BoDaXianWalls[i].GUID);
				RefulshBoDaXianLineMesh2D(cBody2,boDto.BoDaXianWalls[i],boDto);
			}

			// The fill objects are named by the border GUID, not by an edge GUID.
			GameObject cBodaxianPingMianBody=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,boDto.GUID);
			GameObject cBodaxianPingTuBody=ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,boDto.GUID);

			// getBoDaXianPointsVec is called twice: the true list drives the stored area and the
			// 3D fill, and the false list drives the 2D fill.
			List<Vector2> cBpDaXianDaoCornerPointList=getBoDaXianPointsVec(boDto.BoDaXianPoints,true);
			
			//波打线的铺面切掉线之后  刷新Mesh  刷新UV
			List<Vector2> cBpDaXianDaoPointList=getBoDaXianPointsVec(boDto.BoDaXianPoints,false);
			boDto.Area=DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(cBpDaXianDaoCornerPointList.ToArray());
			RefreshBoDaXianFenQu(cBodaxianPingTuBody,cBpDaXianDaoPointList,false,false);
			ShareMethods.Refresh2DFloorMesh(cBodaxianPingTuBody,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,false);
			if(cBodaxianPingMianBody!=null)
			{
				RefreshBoDaXianFenQu(cBodaxianPingMianBody,cBpDaXianDaoCornerPointList,false,true);
				ShareMethods.Refresh3DFloorMesh(cBodaxianPingMianBody,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,true,false);
			}

			// Fill UVs depend on the product type. A defaultDiBanID product refreshes both meshes
			// with their last flag set to true. A defaultDiZhuanID product whose numeric ID
			// exceeds newDizhuanID gets offset, size and angle pushed through
			// SetNewFloorUVMeshChange with prefixes 0_, 1_ and 2_, and its 2D tiling from TexSize.
			// Other products keep the default UVs set above.
			if(boDto.FloorTex!=null&&boDto.FloorTex.ProductID!=null&&boDto.FloorTex.ProductID!=string.Empty)
			{
				//刷新镶地板的时候的UV坐标
					//判断如果是地板就不需要进行下载的，直接把UV正常的显示出来
					Products cProductDto=	CSencesController.Instance.fnGetProducts(boDto.FloorTex.ProductID);
					if(cProductDto.proSort==ProduceSortList.defaultDiBanID)
					{

						if(cBodaxianPingMianBody!=null)
						{
							ShareMethods.Refresh3DFloorMesh(cBodaxianPingMianBody,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,true,true);
						}
						if(cBodaxianPingTuBody!=null)
						{
							ShareMethods.Refresh2DFloorMesh(cBodaxianPingTuBody,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale,true);
						}
					}
					else if(cProductDto.proSort==ProduceSortList.defaultDiZhuanID&&int.Parse(cProductDto.ID)>ShareMethods.newDizhuanID)
					{
					
					
						RoomDto cRoomDto=ShareMethods.GetRoomDtoDataByGUID(boDto.RoomGUID);
					
						if(cBodaxianPingMianBody!=null)
						{
							if(boDto.FloorTex.TexOffset!=null&&boDto.FloorTex.TexOffset.Length>0)
							{
								ShareMethods.SetNewFloorUVMeshChange(cBodaxianPingMianBody,"0_"+boDto.FloorTex.TexOffset);
							}
							if(boDto.FloorTex.TexSize!=null&&boDto.FloorTex.TexSize.Length>0)
							{
								ShareMethods.SetNewFloorUVMeshChange(cBodaxianPingMianBody,"1_"+boDto.FloorTex.TexSize);
							}
						
							ShareMethods.SetNewFloorUVMeshChange(cBodaxianPingMianBody,"2_"+boDto.FloorTex.TexAngle);
						}
						if(boDto.FloorTex.TexSize!=null&&boDto.FloorTex.TexSize.Length>0)
						{
							// TexSize is "w_h", so "150_150" gives a 2D UV scale of 150 by 150.
							string[] cNewTexSizeArray=boDto.FloorTex.TexSize.Split('_');
							ShareMethods.Refresh2DFloorMesh(cBodaxianPingTuBody,(float)(System.Convert.ToDouble(cNewTexSizeArray[0])),(float)(System.Convert.ToDouble(cNewTexSizeArray[1])),true);
						}
					}
					else
					{
					
					}
			}

			// Point markers move to the DTO's points. In 3D, X and Y are divided by exceptNum and
			// map to x and z, with height kept. In 2D they are used unscaled, with depth kept.
			for(int i=0;i<boDto.BoDaXianPoints.Count;i++)
			{
				GameObject cBodaxian=ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,boDto.BoDaXianPoints[i].GUID);
				if(cBodaxian!=null)
				{
					float x=(float)boDto.BoDaXianPoints[i].X/ShareMethods.exceptNum;
					float z=(float)boDto.BoDaXianPoints[i].Y/ShareMethods.exceptNum;
					cBodaxian.transform.localPosition=new Vector3(x,cBodaxian.transform.localPosition.y,z);
				}
				GameObject cBodaxian2D=ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,boDto.BoDaXianPoints[i].GUID);
				if(cBodaxian2D!=null)
				{
					float x=(float)boDto.BoDaXianPoints[i].X;
					float y=(float)boDto.BoDaXianPoints[i].Y;
					cBodaxian2D.transform.localPosition=new Vector3(x,y,cBodaxian2D.transform.localPosition.z);
				}
			}
			// The 3D point objects are rebuilt only if a 3D fill exists; the 2D set is always
			// rebuilt.
			if(cBodaxianPingMianBody!=null)
			{
				createBoDaXianPointObj(boDto);
			}

			createBoDaXianPointObj2D(boDto);
		}

		// Custom images attached to this border, matched by a WallGUID equal to the border GUID
		// and not in deleteState, are recreated in 3D with one coroutine each. When boDto is null,
		// no image matches.
		foreach(HouseUsedCustomImage cHouseImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
		{
			if(cHouseImage.State==UsedStateType.deleteState)continue;
			if(boDto!=null&&cHouseImage.WallGUID==boDto.GUID)
			{
				StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(cHouseImage,true));
			}
		}

	}
	/// <summary>
	///  创建波打线对象
	/// </summary>
	/// <param name="boDto">Bo dto.</param>
	/// <param name="is3D">Is 3D.</param>
	public void CreateBoDaXianObj(BoDaXianDto boDto, bool is3D)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianObj");
		// The room used for the layer refresh below is the clicked room, not boDto.RoomGUID.
		RoomDto cRoomDto=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		
		if(is3D)
		{
			//创建波打线的围边线
			for(int i=0;i<boDto.BoDaXianWalls.Count;i++)
			{
				// A strip is created only when no child of the parent already carries that edge's
				// GUID, so calling again does not duplicate strips. Strips that already exist are
				// not rebuilt here.
				if(ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,boDto.BoDaXianWalls[i].GUID)==null)
				{
					GameObject _ObjectLight = GameObject.Instantiate(GlobalObject.tijiaoxian) as GameObject;
					_ObjectLight.transform.parent = GlobalObject.boDaXianParent.transform;
					
					_ObjectLight.name=boDto.BoDaXianWalls[i].GUID;
					// 3D strips sit at local height 0.0013, while the 2D ones below sit at z -6.
					_ObjectLight.transform.localPosition=new Vector3(0,0.0013f,0);
					
					_ObjectLight.tag="boDaXian";
					FurnitureInfo3D refFurnitureInfo=_ObjectLight.AddComponent<FurnitureInfo3D>();
					refFurnitureInfo.boDaXianDto=boDto;

					RefulshBoDaXianLineMesh(_ObjectLight,boDto.BoDaXianWalls[i],boDto);
					// A non-empty texture URL starts a download whose callback,
					// DownLoadWallTextureCallBacks, receives the strip. Otherwise TexColor "r_g_b"
					// sets the material colour directly, so "1_0.5_0" gives Color(1, 0.5, 0).
					if(boDto.BoDaXianTex!=null&&boDto.BoDaXianTex.ProductTexURL!=null&&boDto.BoDaXianTex.ProductTexURL!=string.Empty
					   &&boDto.BoDaXianTex.ProductTexURL.Length>0)
					{
						addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL,_ObjectLight);
						DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL,0,null,0,DownLoadWallTextureCallBacks,_ObjectLight,boDaXianProductDto);
					}
					else if(boDto.BoDaXianTex.TexColor!=null&&boDto.BoDaXianTex.TexColor!=string.Empty)
					{
						string[] cColorArray=boDto.BoDaXianTex.TexColor.Split('_');
						Color cColor=new Color(float.Parse(cColorArray[0]),float.Parse(cColorArray[1]),float.Parse(cColorArray[2]));
						_ObjectLight.GetComponent<Renderer>().material.color=cColor;
					}
					
				}
			}
		}
		
		//创建2D图纸下的波打线
		ShareMethods.shareMethods.AddLogStrMessage("create 2d bo da xian");
		for(int i=0;i<boDto.BoDaXianWalls.Count;i++)
		{
			if(ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,boDto.BoDaXianWalls[i].GUID)==null)
			{
				
			// 2D strips are added through NGUITools.AddChild with unit scale and, unlike the 3D
			// ones, get a DragBodaxian component.
			GameObject _ObjectLightAdd2D = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.tijiaoxian) as GameObject;
				_ObjectLightAdd2D.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
				_ObjectLightAdd2D.transform.localScale=new Vector3(1,1,1);
				_ObjectLightAdd2D.name=boDto.BoDaXianWalls[i].GUID;

				_ObjectLightAdd2D.transform.localPosition=new Vector3(0,0,-6f);
				_ObjectLightAdd2D.tag="boDaXian";
			FurnitureInfo3D refFurnitureInfo=_ObjectLightAdd2D.AddComponent<FurnitureInfo3D>();
				refFurnitureInfo.boDaXianDto=boDto;
				_ObjectLightAdd2D.AddComponent<DragBodaxian>();

				RefulshBoDaXianLineMesh2D(_ObjectLightAdd2D,boDto.BoDaXianWalls[i],boDto);
				if(boDto.BoDaXianTex!=null&&boDto.BoDaXianTex.ProductTexURL!=null&&boDto.BoDaXianTex.ProductTexURL!=string.Empty&&boDto.BoDaXianTex.ProductTexURL.Length>0)
				{
				
					addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL,_ObjectLightAdd2D);
					
					DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL,0,null,0,DownLoadWallTextureCallBacks,_ObjectLightAdd2D,boDaXianProductDto);
				}
				else if(boDto.BoDaXianTex.TexColor!=null&&boDto.BoDaXianTex.TexColor!=string.Empty)
				{
					string[] cColorArray=boDto.BoDaXianTex.TexColor.Split('_');
					Color cColor=new Color(float.Parse(cColorArray[0]),float.Parse(cColorArray[1]),float.Parse(cColorArray[2]));
					_ObjectLightAdd2D.GetComponent<Renderer>().material.color=cColor;
				}
				
			}
		}
		
		//刷新波打线的UI

		if(is3D)
		{
			// Only the 3D path records an undo step and builds the 3D fill, point objects and
			// layer order. The 2D fill and points are always built.
			CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddBoDaXian,null,null,null,null,null,null,null,null);
			StartCoroutine(createBoDaXianFenQuObj(boDto));
			createBoDaXianPointObj(boDto);
			RefulshBoDaXianLayer(cRoomDto);
		}
		StartCoroutine(createBoDaXianFenQuObj2D(boDto));
		createBoDaXianPointObj2D(boDto);


	}
	//创建2D波打线
	public void RefulshBoDaXianLineMesh2D(GameObject boLineObj,BoDaXianWallDto cBoWallDto,BoDaXianDto boDto)
	{
		// Builds one edge strip as a mitered quad. The edge is widened by half the border width on
		// each side, and its ends are then cut where they meet the widened previous and next
		// edges.
		BoDaXianPointDto cBoBeginPoint=getBoDaXianPointDto(cBoWallDto.BeginPointGUID,boDto);
		BoDaXianPointDto cBoEndPoint=getBoDaXianPointDto(cBoWallDto.EndPointGUID,boDto);
		Vector2 cBoBeginPointVec2=new Vector2(cBoBeginPoint.X,cBoBeginPoint.Y);
		Vector2 cBoEndPointVec2=new Vector2(cBoEndPoint.X,cBoEndPoint.Y);
		// The length is truncated to int and is used only for texture tiling at the end.
		float cDis= (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(cBoBeginPointVec2.x, cBoBeginPointVec2.y), new Vector2(cBoEndPointVec2.x, cBoEndPointVec2.y));
		
		BoDaXianPointDto cprePoint=null;
		BoDaXianPointDto cnextPoint=null;
		BoDaXianPointDto cprePoint2=null;
		BoDaXianPointDto cnextPoint2=null;
		
		Vector2[] cBoTriganlePoints= DrawRoomScript.drawRoomScript.shareMathD.getp(cBoBeginPointVec2,cBoEndPointVec2,boDto.Width/ShareMethods.furnitureScale/2);
		//找相邻的线段
		for(int i=0;i<boDto.BoDaXianPoints.Count;i++)
		{
			if(cBoBeginPoint.GUID==boDto.BoDaXianPoints[i].GUID)
			{
				if(i==0)
				{
					cprePoint=boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count-1];
					cnextPoint=boDto.BoDaXianPoints[0];
					cprePoint2=boDto.BoDaXianPoints[1];
					cnextPoint2=boDto.BoDaXianPoints[2];
				}
				else if(i==boDto.BoDaXianPoints.Count-1)
				{
					cprePoint=boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count-2];
					cnextPoint=boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count-1];
					cprePoint2=boDto.BoDaXianPoints[0];
					cnextPoint2=boDto.BoDaXianPoints[1];
				}
				else if(i==boDto.BoDaXianPoints.Count-2)
				{
					cprePoint=boDto.BoDaXianPoints[i-1];
					cnextPoint=boDto.BoDaXianPoints[i];
					cprePoint2=boDto.BoDaXianPoints[i+1];
					cnextPoint2=boDto.BoDaXianPoints[0];

				}
				else
				{
					
					cprePoint=boDto.BoDaXianPoints[i-1];
					cnextPoint=boDto.BoDaXianPoints[i];
					cprePoint2=boDto.BoDaXianPoints[i+1];
					cnextPoint2=boDto.BoDaXianPoints[i+2];
					
				}
			}
		}
		// If the begin point is not among the DTO's points, the mesh is left as it was.
		if(cprePoint!=null)
		{

		}
		else
		{
			return;
		}
		//获得之前的相邻线段的坐标
		Vector2 cPreVec=new Vector2((float)cprePoint.X,(float)cprePoint.Y);
		Vector2 cNextVec=new Vector2((float)cnextPoint.X,(float)cnextPoint.Y);

		Vector2 cPreVec2=new Vector2((float)cprePoint2.X,(float)cprePoint2.Y);
		Vector2 cNextVec2=new Vector2((float)cnextPoint2.X,(float)cnextPoint2.Y);

		Vector2[] cSiceWallTriganlePoints= DrawRoomScript.drawRoomScript.shareMathD.getp(cPreVec,cNextVec,boDto.Width/ShareMethods.furnitureScale/2);

		Vector2[] cSiceWallTriganlePoints2= DrawRoomScript.drawRoomScript.shareMathD.getp(cPreVec2,cNextVec2,boDto.Width/ShareMethods.furnitureScale/2);

		//把现在线段的左右两条线段点  分别与之前和之后的线段的左右坐标相交获得交点

		cBoTriganlePoints[0]=DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(cBoTriganlePoints[0],cBoTriganlePoints[1],cSiceWallTriganlePoints[0],cSiceWallTriganlePoints[1]);
		cBoTriganlePoints[3]=DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(cBoTriganlePoints[3],cBoTriganlePoints[2],cSiceWallTriganlePoints[3],cSiceWallTriganlePoints[2]);
		if(float.IsNaN(cBoTriganlePoints[0].x)||float.IsNaN(cBoTriganlePoints[0].y))
		{
			cBoTriganlePoints[0]=cSiceWallTriganlePoints[1];

		}
		if(float.IsNaN(cBoTriganlePoints[3].x)||float.IsNaN(cBoTriganlePoints[3].y))
		{
			cBoTriganlePoints[3]=cSiceWallTriganlePoints[2];
		}
		// Corners 1 and 2 are then cut against the next strip, using the already moved corners 0
		// and 3 as the start of each line. A NaN result falls back to the next strip's start
		// corners [0] and [3].
		cBoTriganlePoints[1]=DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(cBoTriganlePoints[0],cBoTriganlePoints[1],cSiceWallTriganlePoints2[0],cSiceWallTriganlePoints2[1]);
		cBoTriganlePoints[2]=DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(cBoTriganlePoints[3],cBoTriganlePoints[2],cSiceWallTriganlePoints2[3],cSiceWallTriganlePoints2[2]);
		if(float.IsNaN(cBoTriganlePoints[1].x)||float.IsNaN(cBoTriganlePoints[1].y))
		{
			cBoTriganlePoints[1]=cSiceWallTriganlePoints2[0];
		}
		if(float.IsNaN(cBoTriganlePoints[2].x)||float.IsNaN(cBoTriganlePoints[2].y))
		{
			cBoTriganlePoints[2]=cSiceWallTriganlePoints2[3];
		}
		

		List<Vector3> allPoints=new List<Vector3>();
		allPoints.Add(new Vector3(cBoTriganlePoints[0].x,cBoTriganlePoints[0].y,0));
		allPoints.Add(new Vector3(cBoTriganlePoints[1].x,cBoTriganlePoints[1].y,0));
		allPoints.Add(new Vector3(cBoTriganlePoints[2].x,cBoTriganlePoints[2].y,0));
		allPoints.Add(new Vector3(cBoTriganlePoints[3].x,cBoTriganlePoints[3].y,0));

		// When the four corners are not clockwise, the object is mirrored in y with a -1 scale.
		if(DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(cBoTriganlePoints)))
		{
			boLineObj.transform.localScale=new Vector3(1,1,1);
		}
		else
		{
			boLineObj.transform.localScale=new Vector3(1,-1,1);
		}
		Vector2[] vecMeshTexture=new Vector2[allPoints.Count];
		
		// Two triangles, 0-1-2 and 0-2-3, cover the quad. The UVs map corner 0 to the top-left and
		// corner 2 to the bottom-right of the texture.
		int[] cTriganles=new int[] {0,1,2,0,2,3};
		
		vecMeshTexture[3]= new Vector2(0,0);
		vecMeshTexture[2]= new Vector2(1,0);
		vecMeshTexture[1]= new Vector2(1,1);
		vecMeshTexture[0]= new Vector2(0,1);
		MeshFilter cMeshFilter=null;
		
		cMeshFilter=boLineObj.GetComponent<MeshFilter>();
		cMeshFilter.mesh=ShareMethods.DrawMesh(allPoints.ToArray(),vecMeshTexture,cTriganles);
		// An existing BoxCollider is replaced so the new one is sized from the new mesh. Objects
		// without one get none.
		if(boLineObj.GetComponent<BoxCollider>()!=null)
		{
			GameObject.Destroy(boLineObj.GetComponent<BoxCollider>());
			boLineObj.AddComponent<BoxCollider>();
		}
		//计算长度
		float cUVW=cDis*ShareMethods.furnitureScale/ShareMethods.boDaXianDefUVW;
		float cUVH=1f;
		float cScale=2f;
		boLineObj.GetComponent<Renderer>().material.mainTextureScale=new Vector2(cUVW/cScale,cUVH);
		return;
	}
}
