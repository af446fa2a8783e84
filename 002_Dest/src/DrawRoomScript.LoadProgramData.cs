/*
 * Loads a house layout solution into the shared static ShareMethods.currentProgramData and builds
 * the 2D/3D scene from it, or creates a blank solution when no usable JSON arrives. In the loading
 * path the JSON is sanitised and parsed, then pruned and given defaults, then handed to one of two
 * renderers chosen by ProviderVersion. Door, window, hole and product loaders are started after
 * that, and the loading flags are cleared at the end. Both paths finish by snapshotting the
 * screenshot list and reporting the solution GUID and load count to CSencesController.
 * setCPortScene switches the scene's look for sessions started from the C port.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Coroutine that pauses one frame after the pre-processing step and also waits for the diagram
	/// download when there is one. A houseLayoutSolutionData string of one character or fewer, or a
	/// null playU3DData, sends control to the new-solution branch. isDeleteLog only controls
	/// whether the log file is deleted before loading.
	/// </summary>
	public IEnumerator CurrentProgramDataJsonToObject(PlayU3DData playU3DData, bool isDeleteLog)
	{
		CUserInterface.fnGetMemoryToIOS();
		ShareMethods.shareMethods.AddLogStrMessage("ReadJson");

		//如果是c端调用u3d先实时获取墙的类型
		if (CSencesController.Instance != null && wallCategorys.Count == 0)
		{
			// The categories are fetched only while the list is empty, so later calls keep the
			// first list.
			CSencesController.Instance.fnWallCategorys(out wallCategorys);
		}

		if (GlobalObject.littleMapTextureObj != null)
		{
			GlobalObject.littleMapTextureObj.SetActive(true);//显示2d小地图
		}

		if (isDeleteLog)
		{
			ShareMethods.shareMethods.DeleteLogFile();
		}

		DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
		CUserInterface.fnGetTextureQuality();

		//加载方案
		if (playU3DData != null && playU3DData.houseLayoutSolutionData != null && playU3DData.houseLayoutSolutionData != string.Empty && playU3DData.houseLayoutSolutionData.Length > 1)
		{
			ToCSpriteShareMethods.current.setOnTap = true;

			// Replace works on the whole JSON text before LitJson parses it, so these words are
			// rewritten to 0 wherever they appear in the text.
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity","0");
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN","0");
			// isNewAndProgram stays true for the whole load and is set back to false just before
			// loadScene is set.
			DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
			isLoadHouseFromData = true;

			ShareMethods.shareMethods.AddLogStrMessage("ReadJson begin");
			ShareMethods.currentProgramData = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);
			// The caller's ProviderVersion replaces the parsed value; a 0 from the caller is then
			// treated as legacy version 1.
			ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;
			// Any room GUID stored in the JSON is discarded, so only the caller's RoomGUID can
			// turn on single-room mode; that mode needs a GUID longer than 10 characters.
			ShareMethods.currentProgramData.CPortRoomGUID = null;
			if (playU3DData.RoomGUID != null)
			{
				ShareMethods.currentProgramData.CPortRoomGUID = playU3DData.RoomGUID;
			}
			//兼容旧版本
			if (ShareMethods.currentProgramData.ProviderVersion == 0)
			{
				ShareMethods.currentProgramData.ProviderVersion = 1;
			}
			if (ShareMethods.currentProgramData.ProviderType == 2)//精准绘图
			{
				// Nothing in this method sets isAccurateDrawRoom back to false for other provider
				// types.
				isAccurateDrawRoom = true;
			}

			//检测是否存在崩溃存档
			if (ShareMethods.currentProgramData.CrashGUID != null && ShareMethods.currentProgramData.CrashGUID.Length > 5)
			{
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}
			//如果没有原始GUID则把当前设置成原始
			if (ShareMethods.currentProgramData.originalGUID == null
					|| ShareMethods.currentProgramData.originalGUID == string.Empty
					|| ShareMethods.currentProgramData.originalGUID.Length <= 0)
			{
				ShareMethods.currentProgramData.originalGUID = ShareMethods.currentProgramData.gUID;
			}
			//如果高度为0则设置为默认高度
			if (ShareMethods.currentProgramData.houseHeight < 0.01f)
			{
				ShareMethods.currentProgramData.houseHeight = 2.8f;//默认高度
			}

			//对缺少的数据进行补漏
			refreshImageData(playU3DData.IsFromC);
			//如果是终稿则新生成一个方案
			if (ShareMethods.currentProgramData.SaveStatus == 1)
			{
				ChangeCurDataGUID();
			}

			//把不存在的补上灯光设置移除
			for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
			{
				string str = ShareMethods.currentProgramData.addedDefLightProGUID[i];
				if (!str.Contains("_"))
				{
					bool haveItem = false;
					foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
					{
						if (item.gUID == str)
						{
							haveItem = true;
						}
					}
					if (!haveItem)
					{
						ShareMethods.currentProgramData.addedDefLightProGUID.Remove(str);
					}
				}
			}
			ShareMethods.currentProgramData.CurUsePort = 0;
			if (playU3DData.IsFromC == 1)//是从c端启动的
			{
				// setCPortScene runs before CurUsePort is set to 1.
				setCPortScene();
				ShareMethods.currentProgramData.CurUsePort = 1;
				ShareMethods.currentProgramData.RoomType = playU3DData.RoomType;
				ShareMethods.currentProgramData.RoomStyle = playU3DData.RoomStyle;
				if (playU3DData.CurUserHouseLayout == 1)
				{
					//只有当是从智能百房页面过来才执行这个，其他情况下，隐藏信息框的关闭，更新UI，开始方案编辑
					IntelligenceIsPut.current.returnIszhinengbaifang();
				}
			}
			//设计师
			if (ShareMethods.currentProgramData.CurUsePort == 0)
			{
				GameObject smallMapGobj = GlobalObject.littleMapTextureObj;
				if (smallMapGobj != null) smallMapGobj.SetActive(true);//显示2d小地图
			}

			// Legacy data is converted only for C-port sessions. ProviderVersion is read again
			// later, after this call, to choose between DrawHouseImage and AccurateDrawCreateGObj
			// rendering.
			if (ShareMethods.currentProgramData.ProviderVersion == 1 && ShareMethods.currentProgramData.CurUsePort == 1)
			{
				transformationOldHouseLayoutToGaiaHouseLayout();
			}

			//移除不存在点的墙列表
			if (ShareMethods.currentProgramData.CurUsePort == 1)
			{
				// Only on the C port: each room drops point GUIDs that no longer resolve to a
				// point. Null rooms, rooms with no points and deleted rooms are skipped, and the
				// loop runs backwards so removals don't shift the indexes still to be visited.
				foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
				{
					if (room == null) continue;
					if (room.PointGUIDList.Count <= 0) continue;
					if (room.DeleteStatus == 1) continue;
					for (int i = room.PointGUIDList.Count - 1; i >= 0; i--)
					{
						RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(room.PointGUIDList[i]);
						if (tempPoint == null)
						{
							room.PointGUIDList.RemoveAt(i);
						}
					}

				}
			}

			//加载精准绘图引擎的数据
			if (ShareMethods.currentProgramData.GaiaHouseSolutionDataString != null)
			{
				AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
			}

			// Waits one frame, then overwrites the parsed id with the caller's solution id.
			yield return 0;
			ShareMethods.currentProgramData.id = playU3DData.houseLayoutSolutionID;
			//把没有加载模型的产品给移除
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
			{
				// A product is dropped only when all four fields ModelID, MakeupID, realSize and
				// originalSize are null or empty; any one non-empty field keeps it.
				for (int i = ShareMethods.currentProgramData.RoomProductDtoList.Count - 1; i >= 0; i--)
				{
					RoomProductDto temppp = ShareMethods.currentProgramData.RoomProductDtoList[i];
					if (temppp.ModelID == null || temppp.ModelID == string.Empty)
					{
						if (temppp.MakeupID == null || temppp.MakeupID == string.Empty)
						{
							if (temppp.realSize == null || temppp.realSize == string.Empty)
							{
								if (temppp.originalSize == null || temppp.originalSize == string.Empty)
								{
									ShareMethods.currentProgramData.RoomProductDtoList.Remove(temppp);
								}
							}
						}
					}
				}
			}

			//如果截图的小图为空，则重新获取小图地址
			if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
			{
				// Each missing GUID is wrapped in single quotes and the GUIDs are joined with
				// commas, for example 'g1','g2', so a single controller call fetches all of them.
				// Entries whose GUID is not in the returned dictionary keep their empty URL.
				List<string> noImgGUIDs = new List<string>();
				foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
				{
					if (item.SmallImageUrl == null || item.SmallImageUrl.Length <= 0)
					{
						string str2 = "'" + item.gUID + "'";
						noImgGUIDs.Add(str2);
					}
				}
				if (noImgGUIDs.Count > 0)
				{
					string guidsGet = string.Join(",", noImgGUIDs.ToArray());
					Dictionary<string, string> noImgGets = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(guidsGet);
					foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
					{
						if (item.SmallImageUrl == null || item.SmallImageUrl.Length <= 0)
						{
							if (noImgGets.ContainsKey(item.gUID))
							{
								item.SmallImageUrl = noImgGets[item.gUID];
							}
						}
					}
				}
			}

			//移除墙上已删除的门窗洞
			foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				// Null or deleted doors, windows and holes are removed from walls that are not
				// deleted. Deleted walls keep their lists, and the creation loop below skips those
				// walls.
				if (wall.DeleteStatus == 1) continue;
				if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
				{
					for (int i = wall.WallDoorList.Count - 1; i >= 0; i--)
					{
						RoomWallDoorDto tt = wall.WallDoorList[i];
						if (tt == null || tt.DeleteStatus == 1)
						{
							wall.WallDoorList.RemoveAt(i);
						}
					}
				}
				if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
				{
					for (int i = wall.WallWindowList.Count - 1; i >= 0; i--)
					{
						RoomWallWindowDto tt = wall.WallWindowList[i];
						if (tt == null || tt.DeleteStatus == 1)
						{
							wall.WallWindowList.RemoveAt(i);
						}
					}
				}
				if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
				{
					for (int i = wall.WallHoleList.Count - 1; i >= 0; i--)
					{
						RoomWallHoleDto tt = wall.WallHoleList[i];
						if (tt == null || tt.DeleteStatus == 1)
						{
							wall.WallHoleList.RemoveAt(i);
						}
					}
				}
			}

			// The product ID list and the written copy of the data are built after the pruning
			// above, so removed items are not included.
			addHouseLayoutProductIDToList();
			ShareMethods.shareMethods.writeCurHouseLayoutData();
			//如果有底图则加载底图
			if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0)
			{
				// Waits for the diagram download coroutine to finish before the scale is applied.
				// facsimileState is used after the floor textures are set to show the image.
				yield return StartCoroutine(facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl, false, true));
				float diagramImageScale = (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
				facsimileState = true;
				facsimileChooseProportion("0", diagramImageScale, false);
			}

			//把墙自定义图片转存到方案的自定义图片列表
			foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if (wall.DeleteStatus == 1) continue;
				RoomPointDto wallPointA = null;
				RoomPointDto wallPointB = null;
				// A wall missing either endpoint is marked deleted here, so every later loop that
				// skips deleted walls also skips it.
				ShareMethods.GetWallBeginAndEndPoint(wall, out wallPointA, out wallPointB);
				if (wallPointA == null || wallPointB == null)
				{
					wall.DeleteStatus = 1;
					continue;
				}
				foreach (RoomWallUserCustomImage item in wall.WallCustomImageList)
				{
					// Images with State 1 are not copied, but the wall's list is still cleared
					// below, so those images are dropped.
					if (item.State == 1) continue;
					HouseUsedCustomImage tempp = new HouseUsedCustomImage();
					tempp.BelongCategory = "wall";
					//有位置信息确定显示位置
					if (item.ShowType == CustomImageType.JuZhong)
					{
						RoomPointDto pointA = null;
						RoomPointDto pointB = null;
						ShareMethods.GetWallBeginAndEndPoint(wall, out pointA, out pointB);
						// Centred images get the wall midpoint divided by exceptNum and half the
						// house height. For example, A(0,0), B(4000,2000) and height 2.8 give
						// (2000/exceptNum)_1.4_(1000/exceptNum). The 2D y becomes the third part
						// of the coordinate. Other show types leave coordinate unset.
						double xx = (pointA.x + pointB.x) / 2 / ShareMethods.exceptNum;
						double yy = ShareMethods.currentProgramData.houseHeight / 2;
						double zz = (pointA.y + pointB.y) / 2 / ShareMethods.exceptNum;
						tempp.coordinate = xx + "_" + yy + "_" + zz;
					}

					tempp.id = item.id;
					tempp.gUID = item.gUID;
					tempp.ImageGUID = item.ImageGUID;

					tempp.WallGUID = item.WallGUID;
					tempp.WallMeshName = item.WallMeshName;
					tempp.Width = item.Width;
					tempp.Height = item.Height;
					tempp.ShowType = item.ShowType;
					tempp.State = item.State;
					ShareMethods.currentProgramData.HouseUsedCustomImage.Add(tempp);
				}
				wall.WallCustomImageList.Clear();
			}

			//如果指定了c端房间，则以该房间为中心
			if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 10)
			{
				// If the room is not found, an empty list is passed on. A point GUID that fails to
				// resolve adds a null entry to the list.
				RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
				List<RoomPointDto> tempPointsList = new List<RoomPointDto>();
				if (tempRoom != null && tempRoom.PointGUIDList != null && tempRoom.PointGUIDList.Count > 0)
				{
					foreach (string pointGUID in tempRoom.PointGUIDList)
					{
						RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(pointGUID);
						tempPointsList.Add(tempPoint);
					}

				}

				ShareMethods.Goto3DSetHouseCenterPoint(tempPointsList);
				cHouse3D_Set3DCam.SetCameraTargetPosition(tempPointsList, 2800f);
			}
			else
			{
				ShareMethods.Goto3DSetHouseCenterPoint(null);
				cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
			}

			// For version 1, DrawHouseImage creates the point objects and the walls, either for
			// the chosen C-port room only or for the whole house. Deleted points are skipped, and
			// only the room path filters deleted walls out of the list it passes on.
			if (ShareMethods.currentProgramData.ProviderVersion == 1)
			{
				//如果是c端房间列表
				if (ShareMethods.currentProgramData.CPortRoomGUID != null && ShareMethods.currentProgramData.CPortRoomGUID.Length > 10)
				{
					RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
					if (tempRoom != null)
					foreach (string pointGUID in tempRoom.PointGUIDList)
					{
						RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(pointGUID);
						if (tempPoint == null || tempPoint.DeleteStatus == 1) continue;
						DrawHouseImage.current.CreatePointGObj(tempPoint, new Vector3((float)tempPoint.x, (float)tempPoint.y, 0), true);

					}
					List<RoomWallDto> tempWallList = new List<RoomWallDto>();
					if (tempRoom != null)
					foreach (string wallGUID in tempRoom.WallGUIDList)
					{
						RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(wallGUID);
						if (tempWall == null || tempWall.DeleteStatus == 1) continue;
						tempWallList.Add(tempWall);
					}
					DrawHouseImage.current.ReloadAllWall(true, true, tempWallList);
				}
				else
				{
					foreach (RoomPointDto temp in ShareMethods.currentProgramData.PointList)
					{
						if (temp.DeleteStatus == 1) continue;
						DrawHouseImage.current.CreatePointGObj(temp, new Vector3((float)temp.x, (float)temp.y, 0), true);
					}
					DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
				}

			}
			else
			{
				// For every other version the accurate-draw engine renders the rooms, and the
				// controller's button state follows CurUserHouseLayout.
				AccurateDrawCreateGObj.current.RenderAllRoom();

				//如果是从智能百房页面进行的启动，则需要加载信息编辑按钮提醒框
				if (playU3DData.CurUserHouseLayout == 1)
				{//logo换成购物车logo and 信息编辑按钮
					CSencesController.Instance.fnEnterDecoModifyfloorToU3D(true);
				}
				else
				{
					//隐藏购物车logo and 信息编辑按钮
					CSencesController.Instance.fnEnterDecoModifyfloorToU3D(false);
				}

			}
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson floor");

			//不要动这个顺序
			SetAll2DFloorTexture();

			//纠正底图的显示隐藏状态
			if (facsimileState)
			{
				ShowHideFacsimileImage("show");
			}

			// isSolution stays true while the doors and products are created and is set back to
			// false near the end in both branches.
			CHouse3D_DragObject.isSolution = true;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson doorwin");

			// Holds every opening GUID already created, across all walls and across doors, windows
			// and holes, so an opening listed on two walls is built once.
			List<string> doorWinIsRenderGUID = new List<string>();
			//准备加载门窗洞或者扫把线
			for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
			{
				RoomWallDto roomWall = ShareMethods.currentProgramData.WallList[i];
				if (roomWall.DeleteStatus == 1) continue;
				// Each Gaia-default opening is built from the engine's double-face attachment on
				// this wall's GaiaWall. Any other opening gets its product's button image and a 2D
				// loading box, and the argument slot it goes into tells the loader whether it is a
				// door, a window or a hole.
				BrareNia.GaiaWall tempGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(roomWall.gUID);

				if (roomWall.WallDoorList != null && roomWall.WallDoorList.Count > 0)
				{
					for (int j = 0; j < roomWall.WallDoorList.Count; j++)
					{
						if (roomWall.WallDoorList[j].DeleteStatus == 1) continue;
						if (doorWinIsRenderGUID.Contains(roomWall.WallDoorList[j].gUID)) continue;
						doorWinIsRenderGUID.Add(roomWall.WallDoorList[j].gUID);
						if (roomWall.WallDoorList[j].isGaiaDefault)
						{
							BrareNia.Attachment.DoubleFaceAttachment tempdouble = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(roomWall.WallDoorList[j].gUID);
							AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(tempdouble, tempGaiaWall);
						}
						else
						{
							Products doorWinPro = CSencesController.Instance.fnGetProducts(roomWall.WallDoorList[j].doorProductID);
							DownloadManage.downloadManage.downloadButtonImageUrl(doorWinPro.ButtonImageUrl, doorWinPro);
							DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(roomWall.WallDoorList[j], null, null, doorWinPro);
						}
					}
				}
				if (roomWall.WallWindowList != null && roomWall.WallWindowList.Count > 0)
				{
					for (int j = 0; j < roomWall.WallWindowList.Count; j++)
					{
						if (roomWall.WallWindowList[j].DeleteStatus == 1) continue;
						if (doorWinIsRenderGUID.Contains(roomWall.WallWindowList[j].gUID)) continue;
						doorWinIsRenderGUID.Add(roomWall.WallWindowList[j].gUID);
						if (roomWall.WallWindowList[j].isGaiaDefault)
						{
							BrareNia.Attachment.DoubleFaceAttachment tempdouble = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(roomWall.WallWindowList[j].gUID);
							AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(tempdouble, tempGaiaWall);
						}
						else
						{
							Products doorWinPro = CSencesController.Instance.fnGetProducts(roomWall.WallWindowList[j].doorProductID);
							DownloadManage.downloadManage.downloadButtonImageUrl(doorWinPro.ButtonImageUrl, doorWinPro);
							DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, roomWall.WallWindowList[j], null, doorWinPro);
						}
					}
				}
				if (roomWall.WallHoleList != null && roomWall.WallHoleList.Count > 0)
				{
					for (int j = 0; j < roomWall.WallHoleList.Count; j++)
					{
						if (roomWall.WallHoleList[j].DeleteStatus == 1) continue;
						if (doorWinIsRenderGUID.Contains(roomWall.WallHoleList[j].gUID)) continue;
						doorWinIsRenderGUID.Add(roomWall.WallHoleList[j].gUID);
						if (roomWall.WallHoleList[j].isGaiaDefault)
						{
							BrareNia.Attachment.DoubleFaceAttachment tempdouble = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(roomWall.WallHoleList[j].gUID);
							AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(tempdouble, tempGaiaWall);
						}
						else
						{
							Products doorWinPro = CSencesController.Instance.fnGetProducts(roomWall.WallHoleList[j].doorProductID);
							DownloadManage.downloadManage.downloadButtonImageUrl(doorWinPro.ButtonImageUrl, doorWinPro);
							DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, roomWall.WallHoleList[j], doorWinPro);
						}
					}
				}

				//下载墙面线条的按钮图片
				if (roomWall.WallMeshADingXianID != null && roomWall.WallMeshADingXianID.Length > 0)
				{
					// Wall line products only get their button images downloaded here, and only
					// when the product lookup returns something.
					Products aDingXianPro = CSencesController.Instance.fnGetProducts(roomWall.WallMeshADingXianID);
					if (aDingXianPro != null)
					{
						DownloadManage.downloadManage.downloadButtonImageUrl(aDingXianPro.ButtonImageUrl, aDingXianPro);
					}
				}
				if (roomWall.WallMeshBDingXianID != null && roomWall.WallMeshBDingXianID.Length > 0)
				{
					Products bDingXianPro = CSencesController.Instance.fnGetProducts(roomWall.WallMeshBDingXianID);
					if (bDingXianPro != null)
					{
						DownloadManage.downloadManage.downloadButtonImageUrl(bDingXianPro.ButtonImageUrl, bDingXianPro);
					}
				}
				if (roomWall.WallMeshATiJiaoXianID != null && roomWall.WallMeshATiJiaoXianID.Length > 0)
				{
					Products aTiJiaoXianPro = CSencesController.Instance.fnGetProducts(roomWall.WallMeshATiJiaoXianID);
					if (aTiJiaoXianPro != null)
					{
						DownloadManage.downloadManage.downloadButtonImageUrl(aTiJiaoXianPro.ButtonImageUrl, aTiJiaoXianPro);
					}
				}
				if (roomWall.WallMeshBTiJiaoXianID != null && roomWall.WallMeshBTiJiaoXianID.Length > 0)
				{
					Products bTiJiaoXianPro = CSencesController.Instance.fnGetProducts(roomWall.WallMeshBTiJiaoXianID);
					if (bTiJiaoXianPro != null)
					{
						DownloadManage.downloadManage.downloadButtonImageUrl(bTiJiaoXianPro.ButtonImageUrl, bTiJiaoXianPro);
					}
				}

				// Each live entry on the list needs its own product's button image and also the
				// button image of the wall texture product it refers to.
				if (roomWall.YaoXianList != null && roomWall.YaoXianList.Count > 0)
				{
					for (int j = 0; j < roomWall.YaoXianList.Count; j++)
					{
						if (roomWall.YaoXianList[j].DeleteStatus == 1) continue;
						Products yaoxianPro = CSencesController.Instance.fnGetProducts(roomWall.YaoXianList[j].YaoXianTex.ProductID);
						DownloadManage.downloadManage.downloadButtonImageUrl(yaoxianPro.ButtonImageUrl, yaoxianPro);

						Products wallPro = CSencesController.Instance.fnGetProducts(roomWall.YaoXianList[j].WallTex.ProductID);
						if (wallPro != null)
						{
							DownloadManage.downloadManage.downloadButtonImageUrl(wallPro.ButtonImageUrl, wallPro);
						}
					}
				}
			}

			ShareMethods.shareMethods.AddLogStrMessage("ReadJson setGroupLevel2D");
			// Group levels are set before the products are created.
			setGroupLevel2D(false);

			ShareMethods.shareMethods.AddLogStrMessage("ReadJson pro");
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
			{
				foreach (RoomProductDto temp in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (temp.DeleteStatus == 1) continue;

					bool canCreate = true;
					// In single-room mode, products belonging to any other room are skipped.
					if (ShareMethods.currentProgramData.CPortRoomGUID != null
						&& ShareMethods.currentProgramData.CPortRoomGUID.Length > 10
						&& temp.RoomDtoGuid != ShareMethods.currentProgramData.CPortRoomGUID)
					{
						canCreate = false;
					}

					if (canCreate)
					{
						if (temp.wallGUID != null && temp.wallGUID.Length > 5)
						{
							// A wall GUID longer than 5 characters that names a floor or ceiling
							// is cleared, so the product is not tied to a wall.
							if (temp.wallGUID.Contains("Floor") || temp.wallGUID.Contains("Ceil"))
							{
								temp.wallGUID = string.Empty;
							}
						}

						Products tempPro = CSencesController.Instance.fnGetProducts(temp.productID);
						DownloadManage.downloadManage.downloadButtonImageUrl(tempPro.ButtonImageUrl, tempPro);

						if (!ShareMethods.shareMethods.isOnlyCreateIn3D(temp.categoryID))
						{
							// my2DProductAmount counts only products that get a 2D loading box;
							// products that exist only in 3D are not counted.
							ShareMethods.my2DProductAmount++;
							DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(temp, tempPro, false);
						}
						//有房间guid则放置到房间里
						if (temp.RoomDtoGuid != null && temp.RoomDtoGuid != string.Empty)
						{
							RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(temp.RoomDtoGuid);
							if (tempRoom != null)
							{
								CHouse2D.cHouse2D.SetProductInRoomByGUID(temp.gUID, tempRoom.gUID);
							}
						}
					}
				}
				// beginLoad is set whether or not there are any products.
				beginLoad = true;
			}
			else
			{
				beginLoad = true;//允许执行酒店的
			}

			if (ShareMethods.currentProgramData.houseLayoutProIDs.Count == 0)
			{
				// Clears the setOnTap flag that was raised at the start of loading when the
				// solution has no house layout product IDs.
				ToCSpriteShareMethods.current.setOnTap = false;
			}

			ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
			DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
			ShareMethods.showOrHidden2DRoomPoint(false);
			loadScene = true;
		}
		else
		{
			// The id and GUID are chosen in order. A fresh GUID and id 0 are the starting point.
			// An existing solution with a gUID keeps its id and GUID. A non-zero id from the
			// caller replaces the id and also gets a fresh GUID. For example, an old solution with
			// id 5 and caller id 9 gives id 9 with a new GUID.
			string nowGuid = System.Guid.NewGuid().ToString();
			int nowHouseLayoutSolutionID = 0;
			if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID != null)
			{
				nowHouseLayoutSolutionID = ShareMethods.currentProgramData.id;
				nowGuid = ShareMethods.currentProgramData.gUID;
			}
			//重载方案，界面带进来的参数
			if (playU3DData != null && playU3DData.houseLayoutSolutionID != 0)
			{
				nowHouseLayoutSolutionID = playU3DData.houseLayoutSolutionID;
				nowGuid = System.Guid.NewGuid().ToString();
			}
			//新建一个方案
			ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
			ShareMethods.currentProgramData.CurUsePort = 0;
			if (playU3DData != null && playU3DData.IsFromC == 1)//是从c端启动的
			{
				setCPortScene();
				ShareMethods.currentProgramData.CurUsePort = 1;
				Debug.Log("playU3DData.RoomTape 房间类型 = " + playU3DData.RoomType);
				Debug.Log("playU3DData.RoomStyle 房间风格 = " + playU3DData.RoomStyle);
				ShareMethods.currentProgramData.RoomType = playU3DData.RoomType;
				Debug.Log("dlsfjdlsfkmdlskmfldskmfldksmf");
				ShareMethods.currentProgramData.RoomStyle = playU3DData.RoomStyle;
			}
			ShareMethods.currentProgramData.id = nowHouseLayoutSolutionID;
			ShareMethods.currentProgramData.gUID = nowGuid;
			ShareMethods.currentProgramData.Scale = 10;
			ShareMethods.currentProgramData.amount = 0;
			ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
			ShareMethods.currentProgramData.lightvalue = 0;
			ShareMethods.currentProgramData.houseHeight = 2.8f;
			ShareMethods.currentProgramData.ProviderType = 1;
			ShareMethods.currentProgramData.basicsProviderType = 1;
			//新建的都为2
			ShareMethods.currentProgramData.ProviderVersion = 2;
			ShareMethods.currentProgramData.HouseOwnerRequestID = HouseOwnerRequestID;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson new room end");
			yield return 0;
		}

		// The List constructor copies the list itself, so later adds or removes on the solution's
		// list don't change this snapshot. The screenshot objects are still shared between the two
		// lists.
		origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);

		// Ends the solution-loading window that was opened before the doors and products were
		// created.
		CHouse3D_DragObject.isSolution = false;
		ShareMethods.CheckZuHeBtnShowOrHidden();
		ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
		CSencesController.Instance.fnCurrentHouseLayoutGUID(ShareMethods.currentProgramData.gUID);

		//把加载总数返回
		CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
		yield break;
	}
	/// <summary>
	/// Applies the C-port look. It hides the scale bar if one is found, sets the iOS default screen
	/// size to 568×320, swaps the 2D background and the default wall texture, and sets the 3D
	/// camera background to a light grey of 234/255 in each channel.
	/// </summary>
	private void setCPortScene()
	{
		GameObject bilichiGobj = GameObject.Find("bilichiBar");
		if (bilichiGobj != null)
		{
			bilichiGobj.SetActive(false);//不显示比例尺
		}
		ShareMethods.iOSDefScreenWidth = 568;//设置成iphone5的分辨率
		ShareMethods.iOSDefScreenHeight = 320;//设置成iphone5的分辨率

		ToCSpriteShareMethods.current.my2DBGGobj.GetComponent<UITexture>().mainTexture = ToCSpriteShareMethods.current.my2DBG;
		GlobalObject.defWallColorMat.mainTexture = ToCSpriteShareMethods.current.myCduan3dWallTexture;
		GlobalObject.camera3D.GetComponent<Camera>().backgroundColor = new Color(234.0f / 255.0f, 234.0f / 255.0f, 234.0f / 255.0f);
	}
}
