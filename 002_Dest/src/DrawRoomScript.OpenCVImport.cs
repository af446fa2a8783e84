/*
 * Turns scanned floor-plan JSON (points and walls) into the program's room point and wall lists,
 * then draws them. The raw geometry is cleaned first by a fixed chain of passes: merge near
 * points, snap near-equal coordinates, split walls at inner points, drop duplicate walls, extend
 * dangling ends, and fuse collinear segments. Later passes depend on the merges done by earlier
 * ones. The other methods set the 2D zoom, refresh texture URLs from the controller, start loading
 * a house JSON through a coroutine, and build an inset point ring for a polygon. All of them read
 * and write the shared state in ShareMethods.currentProgramData and curScaleSize.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Dest.Math;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Expects facsimileImgWidth, facsimileImgHeight and the diagram scale to be set already. On
	/// null input it still draws whatever the program data holds after clearOpenCVData, writes the
	/// layout, clears the loading state and applies the auto zoom.
	/// </summary>
	public void ReadOpenCVJson(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson begin");
		isBeginFacsimileScanning = true;

		//有图的图纸
		clearOpenCVData();
		// Canvas size is the image size times the diagram scale, for example 2000 px * 0.5 = 1000.
		// It is used below both to centre the points and to pick the auto zoom.
		float facsimileCanvasWidth = facsimileImgWidth * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale; 
		float facsimileCanvasHeight = facsimileImgHeight * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
		if (jsonvalue != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue != null");
			ScanningDto scaningDto = JsonMapper.ToObject<ScanningDto>(jsonvalue);
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList");
			//重复点的删除，且自动对点进行连线
			for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
			{
				ScanningPointDto sp1 = scaningDto.PointList[i];
				if (sp1.deleteStatus == 1)
					continue;
				Vector2 sp1Vector2 = new Vector2((float)sp1.x, (float)sp1.y);
				foreach (ScanningPointDto sp2 in scaningDto.PointList)
				{
					if (sp2.gUID == sp1.gUID)
						continue;
					if (sp2.deleteStatus == 1)
						continue;
					Vector2 sp2Vector2 = new Vector2((float)sp2.x, (float)sp2.y);
					if (Mathf.Abs(Vector2.Distance(sp1Vector2, sp2Vector2)) < 20f)
					{
						foreach (ScanningWallDto wallDto in scaningDto.WallList)
						{
							if (wallDto.BeginPointGUID == sp2.gUID)
								wallDto.BeginPointGUID = sp1.gUID;
							if (wallDto.EndPointGUID == sp2.gUID)
								wallDto.EndPointGUID = sp1.gUID;
						}
						sp2.deleteStatus = 1;
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 2");
			// Backward iteration lets flagged points be removed without skipping the next item.
			for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
			{
				ScanningPointDto sp1 = (ScanningPointDto)scaningDto.PointList[i];
				if (sp1.deleteStatus == 1)
					scaningDto.PointList.Remove(sp1);
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 3");
			//平行且距离较近的点对齐
			foreach (ScanningPointDto sp1 in scaningDto.PointList)
			{
				foreach (ScanningPointDto sp2 in scaningDto.PointList)
				{
					if (sp1 == sp2)
						continue;
					if (Mathf.Abs((float)sp1.x - (float)sp2.x) < 10)
						sp2.x = sp1.x;
					if (Mathf.Abs((float)sp1.y - (float)sp2.y) < 10)
						sp2.y = sp1.y;
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 4");
			//墙线与点的结合判断
			foreach (ScanningPointDto sp in scaningDto.PointList)
			{
				//点只有距离大于10并且在线段上 才考虑拆线
				for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
				{
					ScanningWallDto wallDto = (ScanningWallDto)scaningDto.WallList[i];
					if (wallDto.BeginPointGUID == sp.gUID || wallDto.EndPointGUID == sp.gUID)
						continue;
					Vector2 spv2 = new Vector2((float)sp.x, (float)sp.y);
					ScanningPointDto bpd = GetScanningPointDtoByGUID(scaningDto, wallDto.BeginPointGUID);
					ScanningPointDto epd = GetScanningPointDtoByGUID(scaningDto, wallDto.EndPointGUID);
					Vector2 bpdv2 = new Vector2((float)bpd.x, (float)bpd.y);
					Vector2 epdv2 = new Vector2((float)epd.x, (float)epd.y);
					if (shareMathD.CheckPointInSegment(bpdv2, epdv2, spv2) && Mathf.Abs(Vector2.Distance(bpdv2, spv2)) > 10f && Mathf.Abs(Vector2.Distance(epdv2, spv2)) > 10f)
					{
						//共线 拆线；解决直线连接中间有点还有直线的问题。把 wallDto.BeginPointGUID sp.gUID 和 wallDto.EndPointGUID sp.gUID 重新连线
						ScanningWallDto wallDto1 = new ScanningWallDto();
						wallDto1.BeginPointGUID = wallDto.BeginPointGUID;
						wallDto1.EndPointGUID = sp.gUID;
						scaningDto.WallList.Add(wallDto1);

						ScanningWallDto wallDto2 = new ScanningWallDto();
						wallDto2.BeginPointGUID = sp.gUID;
						wallDto2.EndPointGUID = wallDto.EndPointGUID;
						scaningDto.WallList.Add(wallDto2);

						scaningDto.WallList.Remove(wallDto);
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList");
			//墙线重复判断删除
			for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
			{
				ScanningWallDto wallDto1 = (ScanningWallDto)scaningDto.WallList[i];
				foreach (ScanningWallDto wallDto2 in scaningDto.WallList)
				{
					if (wallDto1 == wallDto2)
						continue;
					if (wallDto2.BeginPointGUID == wallDto1.BeginPointGUID && wallDto2.EndPointGUID == wallDto1.EndPointGUID)
					{
						scaningDto.WallList.Remove(wallDto1);
						break;
					}
					else if (wallDto2.EndPointGUID == wallDto1.BeginPointGUID && wallDto2.BeginPointGUID == wallDto1.EndPointGUID)
					{
						scaningDto.WallList.Remove(wallDto1);
						break;
					}
					else if (wallDto2.BeginPointGUID == wallDto1.EndPointGUID && wallDto2.EndPointGUID == wallDto1.BeginPointGUID)
					{
						scaningDto.WallList.Remove(wallDto1);
						break;
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 1");
			//任意一个端点如果使用次数为1 则从所有点中找寻距离最近的点进行最小距离连接
			for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
			{
				ScanningWallDto wallDto = (ScanningWallDto)scaningDto.WallList[i];
				int begintUsedtime = GetScanningPointUsedWallNum(scaningDto, wallDto.BeginPointGUID);
				int endUsedTime = GetScanningPointUsedWallNum(scaningDto, wallDto.EndPointGUID);
				ScanningPointDto beginSpDto = GetScanningPointDtoByGUID(scaningDto, wallDto.BeginPointGUID);
				ScanningPointDto endSpDto = GetScanningPointDtoByGUID(scaningDto, wallDto.EndPointGUID);
				Vector2 beginSpVector = new Vector2((float)beginSpDto.x, (float)beginSpDto.y);
				Vector2 endSpVector = new Vector2((float)endSpDto.x, (float)endSpDto.y);
				if (begintUsedtime == 1)
				{
					bool startCom = true;
					// startCom marks that no candidate has been found yet, so the first hit sets
					// minDistance instead of comparing against 0.
					float minDistance = 0;
					ScanningPointDto minSPDto = null;
					foreach (ScanningPointDto sp in scaningDto.PointList)
					{
						if (sp.gUID == wallDto.BeginPointGUID || sp.gUID == wallDto.EndPointGUID)
							continue;
						Vector2 spVector = new Vector2((float)sp.x, (float)sp.y);
						if (shareMathD.isPointOnSegmentOrLine(endSpVector, beginSpVector, spVector) && Vector2.Distance(endSpVector, spVector) > Vector2.Distance(beginSpVector, spVector))
						{
							if (startCom)
							{
								startCom = false;
								minSPDto = sp;
								minDistance = Vector2.Distance(beginSpVector, spVector);
							}
							else
							{
								float newDistance = Vector2.Distance(beginSpVector, spVector);
								if (newDistance < minDistance)
								{
									minSPDto = sp;
									minDistance = Vector2.Distance(beginSpVector, spVector);
								}
							}
						}
					}
					// Added walls land after index i, so this backward loop never reprocesses
					// them. Usage counts were read before the additions.
					if (minSPDto != null && minDistance < 150f)
					{
						ScanningWallDto wallDto1 = new ScanningWallDto();
						wallDto1.BeginPointGUID = minSPDto.gUID;
						wallDto1.EndPointGUID = wallDto.BeginPointGUID;
						scaningDto.WallList.Add(wallDto1);
					}
				}
				// Mirror of the begin case: the search looks beyond the end point, and the new
				// wall runs from the end point to the found point.
				if (endUsedTime == 1)
				{
					bool startCom = true;
					float minDistance = 0;
					ScanningPointDto minSPDto = null;
					foreach (ScanningPointDto sp in scaningDto.PointList)
					{
						if (sp.gUID == wallDto.BeginPointGUID || sp.gUID == wallDto.EndPointGUID)
							continue;
						Vector2 spVector = new Vector2((float)sp.x, (float)sp.y);
						if (shareMathD.isPointOnSegmentOrLine(beginSpVector, endSpVector, spVector) && Vector2.Distance(beginSpVector, spVector) > Vector2.Distance(endSpVector, spVector))
						{
							if (startCom)
							{
								startCom = false;
								minSPDto = sp;
								minDistance = Vector2.Distance(endSpVector, spVector);
							}
							else
							{
								float newDistance = Vector2.Distance(endSpVector, spVector);
								if (newDistance < minDistance)
								{
									minSPDto = sp;
									minDistance = Vector2.Distance(endSpVector, spVector);
								}
							}
						}
					}
					if (minSPDto != null && minDistance < 150f)
					{
						ScanningWallDto wallDto1 = new ScanningWallDto();
						wallDto1.BeginPointGUID = wallDto.EndPointGUID;
						wallDto1.EndPointGUID = minSPDto.gUID;
						scaningDto.WallList.Add(wallDto1);
					}
				}
			}

			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 2");
			//单线与其他线共点
			for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
			{
				ScanningPointDto sp = scaningDto.PointList[i];
				if (sp == null)
					continue;
				int spUsedTime = GetScanningPointUsedWallNum(scaningDto, sp.gUID);
				//共线的点只有2次连接时才处理点为共线。
				if (spUsedTime == 2)
				{
					List<ScanningWallDto> usedWalls = GetScanningPointUsedWall(scaningDto, sp.gUID);
					if (usedWalls != null && usedWalls.Count >= 2)
					{
						ScanningWallDto wallDto1 = usedWalls[0];
						ScanningWallDto wallDto2 = usedWalls[1];
						ScanningPointDto wallDto1SpDto = null;
						ScanningPointDto wallDto2SpDto = null;
						if (wallDto1 != null && wallDto2 != null)
						{
							if (wallDto1.BeginPointGUID == sp.gUID)
								wallDto1SpDto = GetScanningPointDtoByGUID(scaningDto, wallDto1.EndPointGUID);
							else
								wallDto1SpDto = GetScanningPointDtoByGUID(scaningDto, wallDto1.BeginPointGUID);
							if (wallDto2.BeginPointGUID == sp.gUID)
								wallDto2SpDto = GetScanningPointDtoByGUID(scaningDto, wallDto2.EndPointGUID);
							else
								wallDto2SpDto = GetScanningPointDtoByGUID(scaningDto, wallDto2.BeginPointGUID);
						}
						if (wallDto1SpDto != null && wallDto2SpDto != null)
						{
							Vector2 spv2 = new Vector2((float)sp.x, (float)sp.y);
							Vector2 wallDto1SpDtoV2 = new Vector2((float)wallDto1SpDto.x, (float)wallDto1SpDto.y);
							Vector2 wallDto2SpDtoV2 = new Vector2((float)wallDto2SpDto.x, (float)wallDto2SpDto.y);
							//sp,wallDto1SpDto,wallDto2SpDto在一条线上 并且 符合原定的线条数量 则可以进行concat操作
							if (shareMathD.ThreePointInLine(wallDto1SpDtoV2, spv2, wallDto2SpDtoV2))
							{
								//concat操作。
								scaningDto.PointList.Remove(sp);
								scaningDto.WallList.Remove(wallDto1);
								scaningDto.WallList.Remove(wallDto2);
								ScanningWallDto newWallDto = new ScanningWallDto();
								newWallDto.BeginPointGUID = wallDto1SpDto.gUID;
								newWallDto.EndPointGUID = wallDto2SpDto.gUID;
								scaningDto.WallList.Add(newWallDto);
							}
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create json");
			//开始创建Json对象。
            foreach (ScanningPointDto sp in scaningDto.PointList)
            {
                RoomPointDto roomPointDto = new RoomPointDto();
                    roomPointDto.gUID = sp.gUID;
                if (facsimileCanvasWidth != 0)
                    roomPointDto.x = sp.x - facsimileCanvasWidth / 2;
                else
                    roomPointDto.x = sp.x;
                if (facsimileCanvasHeight != 0)
                    roomPointDto.y = - (sp.y - facsimileCanvasHeight / 2);
                else
                    roomPointDto.y = - sp.y;

                ShareMethods.currentProgramData.PointList.Add(roomPointDto);
			}
			//墙体点信息。
            foreach (ScanningWallDto wallDto in scaningDto.WallList)
			{
				//墙体连线的端点相同的，不做存储。
				if (wallDto.BeginPointGUID == wallDto.EndPointGUID)
					continue;
				RoomWallDto roomWallDto = new RoomWallDto();
				roomWallDto.gUID = System.Guid.NewGuid().ToString();
				roomWallDto.BeginPointGUID = wallDto.BeginPointGUID;
				roomWallDto.EndPointGUID = wallDto.EndPointGUID;
				roomWallDto.DeleteStatus = 0;
				roomWallDto.thickness = ShareMethods.lineWidth;
				ShareMethods.currentProgramData.WallList.Add(roomWallDto);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue === null");
		}
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson set go3DBtn");
		// Moves the little-map texture object to y 100000, keeping its x and z.
		GameObject littleMap = GlobalObject.littleMapTextureObj;
		if (littleMap != null)
			littleMap.transform.localPosition = new Vector3(littleMap.transform.localPosition.x, 100000, littleMap.transform.localPosition.z);
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create room");

		//创建户型图。
		if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
		{
			foreach (RoomPointDto roomPointDto in ShareMethods.currentProgramData.PointList)
				DrawHouseImage.current.CreatePointGObj(roomPointDto, new Vector3((float)roomPointDto.x, (float)roomPointDto.y, 0), true);
			DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
		}
		ShareMethods.shareMethods.writeCurHouseLayoutData();
		CUserInterface.fnSetLoading("0");
		//自动缩放比例，不能比之前的比例还要大的情况下。
		float cw_1024 = 1024 / facsimileCanvasWidth;
		float ch_768 = 768 / facsimileCanvasHeight;
		if (cw_1024 < 1 && ch_768 < 1)
		{
			float need_scale = 1;
			if (cw_1024 < ch_768)
				need_scale = cw_1024;
			else
				need_scale = ch_768;
			if (need_scale < minScaleSize)
				need_scale = minScaleSize;
			curScaleSize = need_scale;
			setCur2DDisplayScale(curScaleSize);
		}
		ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson end");
	}
	/// <summary>
	/// Scales the house anchor uniformly and gives each visible wall label the inverse scale, so
	/// the label text keeps its size on screen. A label with negative y scale keeps its mirroring.
	/// Selection-state children and inactive children are skipped. The scale bar width is setScale
	/// * exceptNum and its height is 27 * setScale. For example, at 0.5 the labels get 2 and the
	/// bar is 13 high. The bar's first child is then shifted left by half of (width - 55).
	/// </summary>
	public void setCur2DDisplayScale(float setScale)
	{
		curScaleSize = setScale;
		GlobalObject.houseAnchor.transform.localScale = new Vector3(setScale, setScale, setScale);
		float autoScaleNum = 1 / setScale;
		for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
		{
			GameObject thisWall1 = GlobalObject.lines.transform.GetChild(i).gameObject;
			if (thisWall1.name == "wall_choosestate" || thisWall1.activeSelf == false || thisWall1.name == "ChooesWallState")
				continue;
			// Each remaining child needs a "Sprite_B" child that holds a UILabel.
			UILabel lbl = thisWall1.transform.FindChild("Sprite_B").GetComponentInChildren<UILabel>();
			if (lbl.transform.localScale.y < 0)
				lbl.transform.localScale = new Vector3(autoScaleNum, -autoScaleNum, autoScaleNum);
			else
				lbl.transform.localScale = new Vector3(autoScaleNum, autoScaleNum, autoScaleNum);
		}
		//比例尺显示问题改变
		GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)(setScale * ShareMethods.exceptNum);
		GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27 / autoScaleNum);
		GameObject barLbl = GlobalObject.bilichiBar.transform.GetChild(0).gameObject;
		barLbl.transform.localPosition = new Vector3(-(GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width - 55) / 2f, barLbl.transform.localPosition.y, barLbl.transform.localPosition.z);
	}
	/// <summary>
	/// Updates the stored texture records with URLs and Type from the controller, matching records
	/// by gUID. A value of 1 queries by room GUID; any other value queries by house GUID.
	/// </summary>
	void refreshImageData(int isFromC)
	{
		string mainImg = null;
		if (ShareMethods.currentProgramData.MainImageFullName != null)
		{
			// Only the last path segment of the main image name is kept, for the substring match
			// below.
			string[] mainImgs = ShareMethods.currentProgramData.MainImageFullName.Split('/');
			mainImg = mainImgs[mainImgs.Length - 1];
		}
		if (isFromC == 1)
		{
			//当没有房间ID的适合，则不需要刷新网络数据。
			if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 5)
			{
				List<D3ProductScreenshotRelationshipDto> hitList = CSencesController.Instance.fnGetHouseImageByRoomGUID(ShareMethods.currentProgramData.CPortRoomGUID);
				if (hitList.Count > 0 && ShareMethods.currentProgramData.solutionTextures.Count > 0)
				{
					foreach (D3ProductScreenshotRelationshipDto newPsr in ShareMethods.currentProgramData.solutionTextures)
					{
						foreach (D3ProductScreenshotRelationshipDto hitPsr in hitList)
						{
							if (hitPsr.gUID == newPsr.gUID)
							{
								if (mainImg != null)
								{
									// This check runs before the URLs are overwritten, so it
									// matches the main image against the record's old URLs,
									// ignoring case. On a match, the main image name moves to the
									// new download URL.
									if (newPsr.downLoadUrl.ToLower().Contains(mainImg.ToLower()) || newPsr.downLoadAllUrl.ToLower().Contains(mainImg.ToLower()) || newPsr.SmallImageUrl.ToLower().Contains(mainImg.ToLower()))
									{
										ShareMethods.currentProgramData.MainImageFullName = hitPsr.downLoadUrl;
									}
								}
								newPsr.downLoadUrl = hitPsr.downLoadUrl;
								// downLoadAllUrl is filled from the hit's downLoadUrl.
								newPsr.downLoadAllUrl = hitPsr.downLoadUrl;
								newPsr.SmallImageUrl = hitPsr.SmallImageUrl;
								newPsr.Type = hitPsr.Type;
								break;
							}
						}
					}
				}
				hitList.Clear();
				hitList = null;
			}
		}
		else
		{
			List<D3ProductScreenshotRelationshipDto> hitList = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);
			if (hitList.Count > 0 && ShareMethods.currentProgramData.solutionTextures.Count > 0)
			{
				foreach (D3ProductScreenshotRelationshipDto newPsr in ShareMethods.currentProgramData.solutionTextures)
				{
					foreach (D3ProductScreenshotRelationshipDto hitPsr in hitList)
					{
						if (hitPsr.gUID == newPsr.gUID)
						{
							newPsr.downLoadUrl = hitPsr.downLoadUrl;
							newPsr.downLoadAllUrl = hitPsr.downLoadUrl;
							newPsr.SmallImageUrl = hitPsr.SmallImageUrl;
							newPsr.Type = hitPsr.Type;
							break;
						}
					}
				}
			}
			hitList.Clear();
			hitList = null;
		}
	}
	/// <summary>
	/// 设置户型
	/// </summary>
	/// <param name="jsonvalue"></param>
	public void setHouseJsonToU3D(string jsonvalue, bool isDeleteLog)
	{
		CSencesController.Instance.fnCallAndroidRemoveLoading();
		// On iOS the little-map texture is cleared and its collider disabled, as the existing
		// comment notes.
		if (ShareMethods.CheckPlatformIsiOS())
		{
			//ios渲染目前不支持，此处先采用隐藏的方式来解决问题。
			GlobalObject.littleMapTextureObj.GetComponent<BoxCollider>().enabled = false;
			GlobalObject.littleMapTextureObj.GetComponent<UITexture>().mainTexture = null;
		}
		// Sets the default wall texture before the house data is loaded.
		GlobalObject.defWallColorMat.mainTexture = ToCSpriteShareMethods.current.myBduan3dWallTexture;
		try
		{
			PlayU3DData playU3DData = JsonMapper.ToObject<PlayU3DData>(jsonvalue);
			StartCoroutine(CurrentProgramDataJsonToObject(playU3DData, isDeleteLog));
		}
		catch (Exception exc)
		{
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson ToObject error : " + exc.Message);
			CSencesController.Instance.fnAlertMessage("ReadJsonError : " + exc.Message);
			PlayU3DData playU3DData = JsonMapper.ToObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
			StartCoroutine(CurrentProgramDataJsonToObject(playU3DData,isDeleteLog));
		}

	}
	/// <summary>
	/// 根据过滤的点寻找其余墙体点。
	/// </summary>
	/// <param name="tempV2s">临时数组</param>
    List<Vector2> GetInteriorWallPointByRoomAndPoint(List<Vector2> tempV2s,out global::Dest.Math.Polygon2 polygon)
	{
		List<Vector2> offsetV2s = new List<Vector2>();
		polygon = null;
		if (tempV2s.Count >= 3)
		{
			// Vertices are set again by index, and UpdateEdges runs before any ContainsSimple test
			// uses the polygon.
			polygon = new Dest.Math.Polygon2(tempV2s.ToArray());
			for (int i = 0; i < tempV2s.Count; i++)
				polygon[i] = new Vector2(tempV2s[i].x, tempV2s[i].y);
			polygon.UpdateEdges();
			//NIM是单边与双边墙的区别判断，直接采用相邻两点求中心点，
			for (int i = 0; i < tempV2s.Count; i++)
			{
				Vector2 v1 = tempV2s[i];
				Vector2 v2 = Vector2.zero;
				Vector2 v3 = Vector2.zero;
				// Neighbours wrap around the ring: vertex 0 uses the last point as its previous
				// point, and the last vertex uses point 0 as its next point.
				if (i == 0)
				{
					v2 = tempV2s[tempV2s.Count-1];
					v3 = tempV2s[i + 1];
				}
				else if (i == tempV2s.Count - 1)
				{
					v2 = tempV2s[i-1];
					v3 = tempV2s[0];
				}
				else
				{
					v2 = tempV2s[i - 1];
					v3 = tempV2s[i + 1];
				}
				// getp is called with 5 and yields four points read as two segments, Ps[0]-Ps[1]
				// and Ps[2]-Ps[3]. The midpoint of each segment is tested against the polygon to
				// find which one lies inside.
				Vector2[] Ps = shareMathD.getp(v2, v1, 5);
				Vector2 p1 = shareMathD.GetCenterPoint(Ps[0], Ps[1]);
				Vector2 p2 = shareMathD.GetCenterPoint(Ps[2], Ps[3]);
				bool p1IsIn = polygon.ContainsSimple(p1);
				bool p2IsIn = polygon.ContainsSimple(p2);

				Vector2[] Pe = shareMathD.getp(v1, v3, 5);
				Vector2 p3 = shareMathD.GetCenterPoint(Pe[0], Pe[1]);
				Vector2 p4 = shareMathD.GetCenterPoint(Pe[2], Pe[3]);
				bool p3IsIn = polygon.ContainsSimple(p3);
				bool p4IsIn = polygon.ContainsSimple(p4);
				// The first inside pairing in this order wins. The new point is where the chosen
				// segment of the incoming edge crosses the chosen segment of the outgoing edge.
				if (p1IsIn && p3IsIn)
				{
					Vector2 toAdd3 = shareMathD.GetSegmentIntersection(Ps[0], Ps[1], Pe[0], Pe[1]);
					offsetV2s.Add(toAdd3);
				}
				else if (p1IsIn && p4IsIn)
				{
					Vector2 toAdd3 = shareMathD.GetSegmentIntersection(Ps[0], Ps[1], Pe[2], Pe[3]);
					offsetV2s.Add(toAdd3);
				}
				else if (p2IsIn && p3IsIn)
				{
					Vector2 toAdd3 = shareMathD.GetSegmentIntersection(Ps[2], Ps[3], Pe[0], Pe[1]);
					offsetV2s.Add(toAdd3);
				}
				else if (p2IsIn && p4IsIn)
				{
					Vector2 toAdd3 = shareMathD.GetSegmentIntersection(Ps[2], Ps[3], Pe[2], Pe[3]);
					offsetV2s.Add(toAdd3);
				}
			}
			return offsetV2s;
		}
		return tempV2s;
	}
}
