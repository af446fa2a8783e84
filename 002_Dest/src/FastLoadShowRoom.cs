using System;
using System.IO;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used as one scene instance reachable through the static current; every public step reads rayRoom
/// and the other fields left by earlier steps, so calling a step on a different instance would not
/// see that state.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour {

    /// <summary>
    /// Unity runs Awake before any Start, so other scripts can use FastLoadShowRoom.current from
    /// their own Start; if several instances exist, the last one to wake is the one registered.
    /// </summary>
    void Awake()
    {
        current = this;
		
    }


    void Start () {
		
	}
	
    /// <summary>
    /// Buttons are drawn only when CheckPlatformIsiOS is false. The bottom-right ones are anchored
    /// to the screen size: on a 1920x1080 screen su da sits at (1740, 1030), quxiao su da at (1740,
    /// 980) and room complete at (1740, 950), each 180 wide so it touches the right edge.
    /// </summary>
    void OnGUI()
    {
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            if (GUI.Button(new Rect(10, 600, 200, 50), "save "))
            {
                // Saving runs as a coroutine on this component with argument false; OnGUI returns
                // before it finishes.
                StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(false));
            }


            if (GUI.Button(new Rect(Screen.width - 180, Screen.height - 50, 180, 50), "su da"))
            {
                // Every occurrence of Data in Application.dataPath is removed, not only a trailing
                // folder name, and suda.txt is looked up in what remains.
                string filePath = Application.dataPath.Replace("Data", string.Empty);
                filePath += "/suda.txt";
                // FileMode.Open throws when suda.txt is missing, which ends this OnGUI pass before
                // LoadQuickCopy runs; otherwise the whole file text is taken as the package JSON.
                FileStream FS = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                StreamReader m_streamReader = new StreamReader(FS);
                string _responseUrl = m_streamReader.ReadToEnd();
                m_streamReader.Close();
                FS.Close();
                m_streamReader = null;
                FS = null;
                // Goes through the static current rather than this, so the instance registered in
                // Awake receives the paste; its rayRoom and endPos must already be set by
                // setRoomAndPos, or LoadQuickCopy falls back to the first room.
                current.LoadQuickCopy(_responseUrl);
            }

            if (GUI.Button(new Rect(Screen.width - 180, Screen.height - 100, 180, 50), " quxiao su da"))
            {
                // Rolls back the last paste from the snapshot taken in LoadQuickCopy; does nothing
                // before any paste has happened.
                CancelSuDa();
            }

            if (GUI.Button(new Rect(Screen.width - 180, Screen.height - 130, 180, 50), "room complete"))
            {
				// Finishes a paste; returns at once unless LoadQuickCopy has raised isFastLoad.
				QuickCopyShowroomChangeComplete();
            }
        }

    }

    /// <summary>
    /// GUID of the room being pasted into. Set by setRoomAndPos, replaced by the first room's GUID
    /// when it does not resolve, and read again by every later step.
    /// </summary>
    private string rayRoom;
    /// <summary>
    /// Package parsed in LoadQuickCopy and kept until QuickCopyShowroomChangeComplete, which reads
    /// its product and BoDaXian placement lists.
    /// </summary>
    private RoomGroupDto roomGroupDto;
    /// <summary>
    /// Package group with the lowest Level; it receives the click position, and its 2D node is the
    /// frame that package coordinates are taken relative to.
    /// </summary>
    private HouseGroupProduct groupMaxDto;
    public bool isFastLoad = false;/// 快速加载样板 套餐 或者 场景库中的整个场景
	/// <summary>
	/// Click position, later stored into groupMaxDto.coordinate as x_y.
	/// </summary>
	private Vector2 endPos = new Vector2 ();
	/// <summary>
	/// Room GUID carried by the first package product before re-homing; sent back unchanged in the
	/// completion report.
	/// </summary>
	private string OldRoomGUID;
    /// <summary>
    /// Whole layout serialized just before the room is cleared; CancelSuDa deserializes it to undo
    /// the paste.
    /// </summary>
    private String oldHouseJson;
    private RoomDto CancelSuDaqian = null;

    #region load value data

		/// <summary>
		/// Must run before LoadQuickCopy. Only stores the values; an unknown GUID is tolerated
		/// there by falling back to the first room.
		/// </summary>
		public void setRoomAndPos(string _rayRoom, Vector2 _endPos)
		{
			rayRoom = _rayRoom;
			endPos = _endPos;
		}

        /// <summary>
        /// GUIDs of package groups whose Level is not 1, collected before re-keying, so the report
        /// lists the IDs the package arrived with rather than the new ones; cleared at the start of
        /// each paste.
        /// </summary>
        private List<string> LoadedGroups = new List<string>();

		/// <summary>
		/// Applies the package JSON to the room in rayRoom. Order matters: snapshot, clear, parse,
		/// re-key, re-home, merge, then overwrite textures and wall trims, then start building. On
		/// an empty room list it returns before anything changes, leaving isFastLoad false so
		/// completion is ignored.
		/// </summary>
		public void LoadQuickCopy(string jsonvalue)
		{
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start");
			if(ShareMethods.currentProgramData.RoomList.Count == 0)
            {
                return;
            }
			// In 2D with the minimap present, wall categories are fetched, but only while that
			// list is still empty.
			if(!ShareMethods.is3D&& GlobalObject.littleMapTextureObj != null&&DrawRoomScript.drawRoomScript.wallCategorys.Count == 0)
            {
                CSencesController.Instance.fnWallCategorys(out DrawRoomScript.drawRoomScript.wallCategorys);
            }
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start 11");
            LoadedGroups.Clear();
            // Raised before any work so QuickCopyShowroomChangeComplete will accept the later
            // completion call.
            isFastLoad = true;
            RoomDto sourceRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            // When the stored GUID matches no room, the first room in the list is used and rayRoom
            // is rewritten so all later steps target the same room.
            if (sourceRoomDto == null)
            {
                sourceRoomDto = ShareMethods.currentProgramData.RoomList[0];
                rayRoom = sourceRoomDto.gUID;
            }
			ShareMethods.currentClickRoomGUID = sourceRoomDto.gUID;
          
            oldHouseJson = null;
            // The snapshot is taken before ClearChooseRoomAllProduct, so a cancel restores the
            // room's products and textures as they were before the paste.
            oldHouseJson = JsonMapper.ToJson(ShareMethods.currentProgramData);

			// Flags the room's current products, groups and BoDaXian as deleted and blanks its
			// textures before the package is merged.
			ClearChooseRoomAllProduct(sourceRoomDto);
            Debug.Log("currentRoom" + sourceRoomDto.RoomProductDtoGUIDList.Count);
			roomGroupDto = JsonMapper.ToObject<RoomGroupDto> (jsonvalue);
			// OldRoomGUID only changes when the package has at least one product; otherwise it
			// keeps the value from an earlier paste.
			if(roomGroupDto.groupProList.Count>0)OldRoomGUID = roomGroupDto.groupProList[0].RoomDtoGuid;
            
            /// 将目标家数据的组放入已拷贝的组中
            foreach(HouseGroupProduct hg in roomGroupDto.groupList)
            {
                // Level 1 groups are left out of the reported group list.
                if (hg.Level == 1) continue;
                LoadedGroups.Add(hg.GUID);
            }

            

            /// 换掉本地数据中使用原有的唯一ID
			ChangeCurDataGroupAroundGUID (roomGroupDto);
            

			// Picks the group with the smallest Level, starting from a bound of 1000: levels 3, 1,
			// 2 move the bound 1000→3→1 and select the Level 1 group. Ties keep the first one
			// seen, and if no group is below 1000, groupMaxDto keeps its earlier value. Every
			// group is also moved to the target room; the re-keying just above keeps their GUIDs
			// from clashing with the layout's.
			int tempLevelValue = 1000;
			foreach(HouseGroupProduct groupitem in roomGroupDto.groupList)
			{
				groupitem.RoomDtoGUID = sourceRoomDto.gUID;
				if(tempLevelValue > groupitem.Level)
				{
					groupMaxDto = groupitem;
					tempLevelValue = groupitem.Level;
				}
            }

            /// 领产品更换房间的GUID
			foreach(RoomProductDto itemPro in roomGroupDto.groupProList)
			{
				// Each product is re-homed to the target room and its GUID added to the room's
				// list once, the Contains check skipping duplicates.
				itemPro.RoomDtoGuid = sourceRoomDto.gUID;
				if (!sourceRoomDto.RoomProductDtoGUIDList.Contains(itemPro.gUID))
				{
					sourceRoomDto.RoomProductDtoGUIDList.Add(itemPro.gUID);
				}
                
            }
            // Next, the click position goes into the top group as x_y; for example, endPos (12.5,
            // -3) gives "12.5_-3".
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy one");
            
            /// 将鼠标点击的坐标存储到组的产品的最高一层。
            groupMaxDto.coordinate = endPos.x.ToString() + "_" + endPos.y.ToString();

            /// 将新加载的个个变量数据全部存入到当前的房间数据内
            ShareMethods.currentProgramData.groupProductList.AddRange(roomGroupDto.groupList);
            // Groups and products are appended to the layout lists without duplicate checks; the
            // fresh GUIDs from re-keying keep them distinct from what is already there.
            ShareMethods.currentProgramData.RoomProductDtoList.AddRange(roomGroupDto.groupProList);
            // The ceiling is taken from the package only when it carries a non-empty ProductID;
            // otherwise the room keeps the blank texture set by ClearChooseRoomAllProduct. The
            // floor below follows the same rule.
            if (roomGroupDto.CeilingTex != null && roomGroupDto.CeilingTex.ProductID != string.Empty && roomGroupDto.CeilingTex.ProductID.Length > 0)
            {
                sourceRoomDto.CeilingTex = roomGroupDto.CeilingTex;
                sourceRoomDto.ceilingTextureID = roomGroupDto.CeilingTex.ProductID;
            }

            if (roomGroupDto.FloorTex != null && roomGroupDto.FloorTex.ProductID != string.Empty && roomGroupDto.FloorTex.ProductID.Length > 0)
            {
                sourceRoomDto.FloorTex = roomGroupDto.FloorTex;
                sourceRoomDto.floorTextureID = roomGroupDto.FloorTex.ProductID;
            }

            /// 套餐/房间拷贝 作废正在使用的定制图片
            foreach (HouseUsedCustomImage hu in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                // Custom images already at State 1 are skipped. Those on this room's floor or
                // ceiling, keyed by the room GUID plus _3DFloor or _3DCeil, are set to State 1,
                // which the later 3D loaders skip.
                if (hu.State == 1) continue;
                if (hu.WallGUID == sourceRoomDto.gUID + "_3DFloor")
                {
                    hu.State = 1;
                }
                else if (hu.WallGUID == sourceRoomDto.gUID + "_3DCeil")
                {
                    hu.State = 1;
                }
            }


            // Each of the four trim settings uses the first package entry whose Default field is
            // 0; if none has 0, the variable stays null and that trim is left as cleared on every
            // wall.
            RoomGroupWallDto roomGroupWallDto = null;
			RoomGroupYaoXianDto roomGroupYaoXianDto = null;
			RoomGroupTiJiaoXianDto roomGroupTiJiaoXianDto = null;
			RoomGroupDingXianDto roomGroupDingXianDto = null;

            foreach (RoomGroupWallDto rgw in roomGroupDto.RoomGroupWallDtoList)
            {
                if (rgw.DefaultWall == 0)
                {
                    roomGroupWallDto = rgw;
                    break;
                }
            }

            foreach (RoomGroupYaoXianDto ryx in roomGroupDto.RoomGroupYaoXianDtoList)
            {
                if (ryx.DefaultYaoXian == 0)
                {
                    roomGroupYaoXianDto = ryx;
                    break;
                }
            }

            foreach (RoomGroupTiJiaoXianDto rtj in roomGroupDto.RoomGroupTiJiaoXianDtoList)
            {
                if (rtj.DefaultTiJiaoXian == 0)
                {
                    roomGroupTiJiaoXianDto = rtj;
                    break;
                }
            }

            foreach (RoomGroupDingXianDto rdx in roomGroupDto.RoomGroupDingXianDtoList)
            {
                if (rdx.DefaultDingXian == 0)
                {
                    roomGroupDingXianDto = rdx;
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy two");
            /// 修改墙面
            foreach (string wallGUID in sourceRoomDto.WallGUIDList)
			{
                // A wall can border two rooms. Get2DWallMeshInRoom reports which room lies on side
                // A and which on side B, and only sides facing the target room are changed; a wall
                // with both sides in the room gets both. Room GUIDs of five characters or fewer
                // count as no room.
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);

                RoomDto roomExistA = null, roomExistB = null;
                ShareMethods.Get2DWallMeshInRoom(wallDto, out roomExistA, out roomExistB);

                if (roomExistA != null && roomExistA.gUID.Length > 5 && roomExistA.gUID == sourceRoomDto.gUID)
                {
                    if (roomGroupWallDto != null)
                    {
                        // Side A takes the package wall texture together with its ProductID.
                        wallDto.WallMeshATex = roomGroupWallDto.wallTex;
                        wallDto.WallmeshATextureID = roomGroupWallDto.wallTex.ProductID;
                    }
                    /// 套间/房间拷贝 作废与当前墙面 A面 相关的定制料
                    foreach (HouseUsedCustomImage hu in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        // Custom images on this wall whose mesh name contains a, in either case,
                        // are set to State 1, and their object under furniturePanel, found by the
                        // image GUID, is destroyed.
                        if (hu.State == 1) continue;
                        if (hu.WallGUID == wallGUID && hu.WallMeshName.ToLower().Contains("a"))
                        {
                            hu.State = 1;
                            GameObject huobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, hu.gUID);
                            if (huobj != null) Destroy(huobj);
                        }
                    }

                    if (roomGroupYaoXianDto != null)
                    {
                        // The template YaoXian is cloned per wall side, and the clone, its wall
                        // texture and its YaoXian texture each get a fresh GUID, so no two sides
                        // share IDs; the clone is bound to this wall and to side a.
                        YaoXianDto temp = roomGroupYaoXianDto.yaoXianDto.Clone();
                        string newYaoXian = System.Guid.NewGuid().ToString();
                        temp.GUID = newYaoXian;
                        string newWallTex = System.Guid.NewGuid().ToString();
                        temp.WallTex.GUID = newWallTex;
                        string newYaoXianTex = System.Guid.NewGuid().ToString();
                        temp.YaoXianTex.GUID = newYaoXianTex;
                        temp.WallGUID = wallDto.gUID;
                        temp.WallMeshName = "a";
                        wallDto.YaoXianList.Add(temp);
                    }

                    if (roomGroupTiJiaoXianDto != null)
                    {
                        // TiJiaoXian and DingXian IDs and heights are copied onto side A; drawing
                        // them is left to the 3D loader.
                        wallDto.WallMeshATiJiaoXianID = roomGroupTiJiaoXianDto.WallMeshTiJiaoXianID;
                        wallDto.WallMeshATiJiaoXianHeight = roomGroupTiJiaoXianDto.WallMeshTiJiaoXianHeight;
                    }

                    if (roomGroupDingXianDto != null)
                    {
                        wallDto.WallMeshADingXianID = roomGroupDingXianDto.WallMeshDingXianID;
                        wallDto.WallMeshADingXianHeight = roomGroupDingXianDto.WallMeshDingXianHeight;
                    }

                    
                }

                // Side B mirrors side A with the same package values, using b in mesh-name
                // matching and on the cloned YaoXian.
                if (roomExistB != null && roomExistB.gUID.Length > 5 && roomExistB.gUID == sourceRoomDto.gUID)
                {
                    if (roomGroupWallDto != null)
                    {
                        wallDto.WallMeshBTex = roomGroupWallDto.wallTex;
                        wallDto.WallmeshBTextureID = roomGroupWallDto.wallTex.ProductID;
                    }

                    /// 套间/房间拷贝 作废与当前墙面 B面 相关的定制料
                    foreach (HouseUsedCustomImage hu in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (hu.State == 1) continue;
                        if(hu.WallGUID == wallGUID && hu.WallMeshName.ToLower().Contains("b"))
                        {
                            hu.State = 1;
                            GameObject huobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, hu.gUID);
                            if (huobj != null)Destroy(huobj);
                        }
                    }
                    if (roomGroupYaoXianDto != null)
                    {
                        YaoXianDto temp = roomGroupYaoXianDto.yaoXianDto.Clone();
                        string newYaoXian = System.Guid.NewGuid().ToString();
                        temp.GUID = newYaoXian;
                        string newWallTex = System.Guid.NewGuid().ToString();
                        temp.WallTex.GUID = newWallTex;
                        string newYaoXianTex = System.Guid.NewGuid().ToString();
                        temp.YaoXianTex.GUID = newYaoXianTex;
                        temp.WallGUID = wallDto.gUID;
                        temp.WallMeshName = "b";
                        wallDto.YaoXianList.Add(temp);
                    }
                    if (roomGroupTiJiaoXianDto != null)
                    {
                        wallDto.WallMeshBTiJiaoXianID = roomGroupTiJiaoXianDto.WallMeshTiJiaoXianID;
                        wallDto.WallMeshBTiJiaoXianHeight = roomGroupTiJiaoXianDto.WallMeshTiJiaoXianHeight;
                    }

                    if (roomGroupDingXianDto != null)
                    {
                        wallDto.WallMeshBDingXianID = roomGroupDingXianDto.WallMeshDingXianID;
                        wallDto.WallMeshBDingXianHeight = roomGroupDingXianDto.WallMeshDingXianHeight;
                    }

                
                }
            }

			///创建 波打线
			foreach(RoomGroupBoDaXianDto bdx in roomGroupDto.RoomGroupBoDaXianDtoList)
			{
				// BoDaXian are bound to the room as they come; their points are still in the
				// package's group-relative coordinates until QuickCopyShowroomChangeComplete
				// converts them.
				bdx.boDaXian.RoomGUID = sourceRoomDto.gUID;
				sourceRoomDto.BoDaXianList.Add(bdx.boDaXian);
			}

			// Counterpart of the false call at the start of ClearChooseRoomAllProduct, now run on
			// the merged room.
			ShareMethods.shareMethods.createOrRemoveProductNumByRoom(sourceRoomDto, true);
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy three");

            // In 3D, the 3D build runs as a coroutine that raises isBeginLoadSuDa when it
            // finishes, while the 2D build runs now. In 2D, the other rooms are dimmed first, and
            // the 2D build itself raises isBeginLoadSuDa because isSuccess is true.
            if (ShareMethods.is3D)
			{
                StartCoroutine(Load3DQuickCopyShowRoom(false));
				Load2DQuickCopyShowRoom(true);
            }
			else
			{
				CreateOcclusionCullingRoom (sourceRoomDto);
				Load2DQuickCopyShowRoom(true);
            }
            // Persists the merged layout before any loading has finished.
            ShareMethods.shareMethods.writeCurHouseLayoutData();
            ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy end");

        }

        /// <summary>
        /// Strips a room to an empty shell in both data and scene: counts removed, textures
        /// blanked, BoDaXian, products and groups flagged DeleteStatus 1 with their objects
        /// destroyed, wall sides facing the room reset, then unused objects swept. Entries stay in
        /// their lists and are only flagged, so a JSON snapshot still holds them. A null room does
        /// nothing.
        /// </summary>
        public void ClearChooseRoomAllProduct(RoomDto room)
		{
            if (room == null)
				return;
            // Runs while the room still lists its products, so the removal counts what is about to
            // be cleared.
            ShareMethods.shareMethods.createOrRemoveProductNumByRoom(room, false);
			ShareMethods.shareMethods.AddLogStrMessage ("ClearChooseRoomAllProduct start");
            room.CeilingTex = new MyTextureDto();
			room.FloorTex = new MyTextureDto();
			room.ceilingTextureID = null;
			room.floorTextureID = null;
			// The 2D and 3D floors go back to the default wall material and the default UV scale;
			// the 3D floor is refreshed only when it is found.
			GameObject floor2DGameObj = ShareMethods.GetFloorGObj(room.gUID);
            if (floor2DGameObj != null)
			{
				floor2DGameObj.GetComponent<Renderer>().material.mainTexture = null;
				floor2DGameObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            }
			ShareMethods.Refresh2DFloorMesh(floor2DGameObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, false);

            GameObject floor3DGameObj = null, ceil3DGameObj = null;
			ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil3DGameObj, out floor3DGameObj);
            if (floor3DGameObj != null)
			{
				floor3DGameObj.GetComponent<Renderer>().material.mainTexture = null;
				floor3DGameObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
				ShareMethods.Refresh3DFloorMesh(floor3DGameObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true, false);
            }

			// For each BoDaXian, both its 3D and 2D objects are destroyed, with null entries
			// skipped, and the entry is flagged deleted even when no objects exist.
			foreach (var bs in room.BoDaXianList)
			{

				 List<GameObject> boDaGObjRoot = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bs, false);

                for (var k = 0; k < boDaGObjRoot.Count; k++)
                {
                    if (boDaGObjRoot[k] == null) continue;
                    if (boDaGObjRoot[k].GetComponent<Renderer>() != null)
                    {
                        boDaGObjRoot[k].GetComponent<Renderer>().material.mainTexture = null;
                    }
                    Destroy(boDaGObjRoot[k]);
                }

				List<GameObject> boDaGObj = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(bs, false);

			    for (var j = 0; j < boDaGObj.Count; j++)
				{
					if (boDaGObj[j] == null) continue;
					if (boDaGObj[j].GetComponent<Renderer>() != null)
					{
						boDaGObj[j].GetComponent<Renderer>().material.mainTexture = null;
					}
					Destroy(boDaGObj[j]);
				}

               bs.DeleteStatus = 1;
			}

            /// 将该房间内的产品全部删除
			foreach(string _productGUID in room.RoomProductDtoGUIDList)
            {
				RoomProductDto _proDto = ShareMethods.GetProductDataByGUID (_productGUID);
                GameObject pro2D = ShareMethods.GetProductGObj(_productGUID);
                GameObject pro3D = ShareMethods.GetProduct3DGObj(_productGUID);
                if (pro2D != null)
                {
                    if (pro2D.GetComponent<UITexture>()!=null)
                    {
                        pro2D.GetComponent<UITexture>().mainTexture = null;
                    }

                    Destroy(pro2D);
                }
                if (pro3D != null)
                {
                    if(pro3D.transform.childCount>0)
                    {
                        for(int c=0; c<pro3D.transform.GetChild(0).childCount; c++)
                        {
                            GameObject _childObj = pro3D.transform.GetChild(0).GetChild(c).gameObject;
                            if (!_childObj.name.ToLower().Contains("xnt"))
                            {
                                if(_childObj.GetComponent<Renderer>() != null)
                                {
                                    _childObj.GetComponent<Renderer>().material.mainTexture = null;
                                }
                            }
                        }
                        
                    }
                    Destroy(pro3D);
                    
                }
                              
                if (_proDto != null) _proDto.DeleteStatus = 1;
            }

			ShareMethods.shareMethods.AddLogStrMessage ("ClearChooseRoomAllProduct one");
            /// 将当前房间内的组删除
            foreach (HouseGroupProduct group in ShareMethods.currentProgramData.groupProductList)
            {
                if (group.RoomDtoGUID != room.gUID) continue;
                group.DeleteStatus = 1;
                List<HouseGroupProduct> childGroup = ShareMethods.shareMethods.GetGroupSubGroups(group);
                foreach (HouseGroupProduct cg in childGroup)
                {
                    if (cg != null) cg.DeleteStatus = 1;
                }
                List<string> childPro = ShareMethods.shareMethods.GetGroupAllSubProduct(group);
                for(int pitem = 0; pitem<childPro.Count;pitem++)
                {
                    RoomProductDto ppdto = ShareMethods.GetProductDataByGUID(childPro[pitem]);
                    if (ppdto == null) continue;
                    GameObject pro2D = ShareMethods.GetProductGObj(childPro[pitem]);
                    GameObject pro3D = ShareMethods.GetProduct3DGObj(childPro[pitem]);
                    if (pro2D != null) Destroy(pro2D);
                    if (pro3D != null) Destroy(pro3D);
                    if (ppdto != null) {
                        ppdto.DeleteStatus = 1;
                        //床垫同步
                        if(ppdto.categoryID == 3175 && ppdto.BeddingGUID != null && ppdto.BeddingGUID.Length>5)
                        {
                            RoomProductDto ppdto2 = ShareMethods.GetProductDataByGUID(ppdto.BeddingGUID);
                            if (ppdto2 != null) ppdto2.BeddingGUID = null;
                        }
                    }
                }

                // The group's 2D parent node is destroyed when present.
                GameObject groupPar2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(group.GUID);
                if (groupPar2D != null) Destroy(groupPar2D);

                GameObject groupPar3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID);
                if (groupPar3D != null)
                {
                    GameObject ONXNT = groupPar3D;
                    // The DrawWallSizeInfo current XNT reference is cleared whenever the group has
                    // a 3D node.
                    DrawWallSizeInfo.current.setCurrentXNTNull();
                    if (groupPar2D != null) Destroy(ONXNT);
                }
            }

			ShareMethods.shareMethods.AddLogStrMessage ("ClearChooseRoomAllProduct two");
            // For the room's walls, only the side whose room is this one is reset, using the same
            // two-sided test as in LoadQuickCopy.
            foreach (string _wallGUID in room.WallGUIDList)
            {
                RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                RoomDto roomExistA = null, roomExistB = null;
                ShareMethods.Get2DWallMeshInRoom(_wallDto, out roomExistA, out roomExistB);

                GameObject wallObj = ShareMethods.getWallObjectByGUID(_wallGUID);
                GameObject wallMeshA3DObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
                GameObject wallMeshB3DObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
                if (roomExistA != null && roomExistA.gUID.Length > 5 && roomExistA.gUID == room.gUID)
                {
                    _wallDto.WallMeshATex = new MyTextureDto();
                    // A blank side keeps the normal tile size, which the 3D wall mesh reads.
                    _wallDto.WallMeshATex.TexSize = "800_800";
                    // The texture ID, TiJiaoXian and DingXian on side A are emptied and their
                    // heights zeroed, then every live YaoXian whose mesh name contains a is
                    // deleted.
                    _wallDto.WallmeshATextureID = string.Empty;

                    _wallDto.WallMeshATiJiaoXianID = string.Empty;
                    _wallDto.WallMeshATiJiaoXianHeight = 0;

                    _wallDto.WallMeshADingXianID = string.Empty;
                    _wallDto.WallMeshADingXianHeight = 0;

                    foreach (YaoXianDto ydto in _wallDto.YaoXianList)
                    {
                        if (ydto.DeleteStatus == 1) continue;
                        if (ydto.WallMeshName.Contains("a"))
                        {
							DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(ydto);
                        }
                    }

                    // When side A exists in 3D, it gets the default wall material with the
                    // maopiqiang texture from Resources and is rebuilt at the layout's
                    // houseHeight. Its TiJiaoXian and DingXian objects are each put into
                    // CHouse3D's curTiJiaoXianAndDingXian right before a
                    // DeleteTiJiaoXianAndDingXian call.
                    if (wallMeshA3DObj != null)
                    {
                        wallMeshA3DObj.GetComponent<Renderer>().material.mainTexture = null;
                        wallMeshA3DObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        wallMeshA3DObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("maopiqiang") as Texture;

                        ShareMethods.Refresh3DWallMesh(wallMeshA3DObj, wallMeshA3DObj.GetComponent<Renderer>().material.mainTexture, (float)ShareMethods.currentProgramData.houseHeight, true, null);

                        GameObject TiJiaoXianObj = null;
                        GameObject DingXianObj = null;
                        ShareMethods.GetWallTiJiaoXianAndDingXian(_wallDto.gUID, "a",out TiJiaoXianObj, out DingXianObj);
                        if (TiJiaoXianObj != null)
                        {
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = TiJiaoXianObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                        if (DingXianObj != null)
                        {
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = DingXianObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);

                        }
                    }
                }

                // Side B gets the same reset as side A, with b as the mesh name.
                if (roomExistB != null && roomExistB.gUID.Length > 5 && roomExistB.gUID == room.gUID)
                {
                    _wallDto.WallMeshBTex = new MyTextureDto();
                    // A blank side keeps the normal tile size, which the 3D wall mesh reads.
                    _wallDto.WallMeshBTex.TexSize = "800_800";
                    _wallDto.WallmeshBTextureID = string.Empty;

                    _wallDto.WallMeshBTiJiaoXianID = string.Empty;
                    _wallDto.WallMeshBTiJiaoXianHeight = 0;

                    _wallDto.WallMeshBDingXianID = string.Empty;
                    _wallDto.WallMeshBDingXianHeight = 0;

                    foreach (YaoXianDto ydto in _wallDto.YaoXianList)
                    {
                        if (ydto.DeleteStatus == 1) continue;
                        if (ydto.WallMeshName.Contains("b"))
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(ydto);
                        }
                    }

                    if (wallMeshB3DObj != null)
                    {
                        wallMeshB3DObj.GetComponent<Renderer>().material.mainTexture = null;
                        wallMeshB3DObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        wallMeshB3DObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("maopiqiang") as Texture;

                        ShareMethods.Refresh3DWallMesh(wallMeshB3DObj, wallMeshB3DObj.GetComponent<Renderer>().material.mainTexture, (float)ShareMethods.currentProgramData.houseHeight, true, null);

                        GameObject TiJiaoXianObj = null;
                        GameObject DingXianObj = null;
                        ShareMethods.GetWallTiJiaoXianAndDingXian(_wallDto.gUID, "b", out TiJiaoXianObj, out DingXianObj);
                        if (TiJiaoXianObj != null)
                        {
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = TiJiaoXianObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                        }
                        if (DingXianObj != null)
                        {
                            CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = DingXianObj;
                            CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);

                        }
                    }
                }

            }
            // Final sweep of 2D and 3D products no longer in use, run after all the flags above
            // are set.
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            ShareMethods.shareMethods.clearAll3DDontUsedPro();
			ShareMethods.shareMethods.AddLogStrMessage ("ClearChooseRoomAllProduct end");
        }
        
		/// <summary>
		/// Dims every other room in 2D. Each non-deleted room other than the given one gets a copy
		/// of its floor under a RoomOcclusionCulling node of houseAnchor, created on first use. The
		/// node is destroyed by the 2D branch of QuickCopyShowroomChangeComplete and by
		/// RestoreRoomClearFrontProduct; calling this twice before that adds a second set of
		/// copies.
		/// </summary>
		public void CreateOcclusionCullingRoom(RoomDto room)
        {
			ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom start");
			GameObject occullingRoomRoot = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
			if(occullingRoomRoot == null)
			{
				occullingRoomRoot = new GameObject();
				occullingRoomRoot.transform.parent = GlobalObject.houseAnchor.transform;
				occullingRoomRoot.transform.localScale = new Vector3(1,1,1);
				occullingRoomRoot.transform.localPosition = new Vector3(0,0,0);
				occullingRoomRoot.name = "RoomOcclusionCulling";
			}

            foreach (RoomDto rdto in ShareMethods.currentProgramData.RoomList)
            {
                if (rdto.DeleteStatus == 1) continue;
                if (rdto.gUID == room.gUID) continue;
                GameObject roomFloorObj = ShareMethods.GetFloorGObj(rdto.gUID);
                GameObject culling2DRoomFloorObj = Instantiate(roomFloorObj) as GameObject;
				if (culling2DRoomFloorObj != null)
				{
					culling2DRoomFloorObj.name = culling2DRoomFloorObj.name + "-Culling";
					culling2DRoomFloorObj.transform.parent = occullingRoomRoot.transform;
					for(int c=0;c<culling2DRoomFloorObj.transform.childCount;c++)
					{
						GameObject _obj = culling2DRoomFloorObj.transform.GetChild(c).gameObject;
						_obj.SetActive(false);
					}
					culling2DRoomFloorObj.transform.localScale = new Vector3(1, 1, 1);
					culling2DRoomFloorObj.tag = "Untagged";
					// Each copy is untagged, its children are switched off, its texture is removed
					// and its shader is swapped, so it shows as a flat half-transparent black tint
					// at local z -45.
					culling2DRoomFloorObj.GetComponent<Renderer>().material.mainTexture = null;
					culling2DRoomFloorObj.transform.localPosition = new Vector3(0, 0, -45);
					culling2DRoomFloorObj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
					culling2DRoomFloorObj.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0.5f);
				}

			}

			ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom end");
        }


		/// <summary>
		/// Builds 2D objects for the room's products after resetting group levels in 2D. Products
		/// that already have a 2D object are skipped, so repeated calls only add missing ones.
		/// 3D-only categories get no 2D loading box but are still assigned to their room.
		/// isBeginLoadSuDa is raised only when isSuccess is true and the view is 2D; in 3D the 3D
		/// loader raises it.
		/// </summary>
		public void Load2DQuickCopyShowRoom(bool isSuccess)
		{
			ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom start");
            DrawRoomScript.drawRoomScript.setGroupLevel2D(false);

            if (ShareMethods.currentProgramData.RoomProductDtoList.Count>0)
            {
                foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (!rayRoom.Contains(pro.RoomDtoGuid))
                        continue;
                    if (pro.DeleteStatus == 1) continue;
                    // A wallGUID longer than five characters that names a floor or ceiling is
                    // cleared, so the product is no longer bound to a wall.
                    if (pro.wallGUID != null && pro.wallGUID.Length > 5)
                    {
                        if (pro.wallGUID.Contains("Floor") || pro.wallGUID.Contains("Ceil"))
                        {
                            pro.wallGUID = string.Empty;
                        }
                    }
                    GameObject pro2D = ShareMethods.GetProductGObj(pro.gUID);
                    if (pro2D != null)
                    {
                        continue;
                    }
                    Products cADProdoct = null;
                    cADProdoct = CSencesController.Instance.fnGetProducts(pro.productID);
                    // The button image is requested before the loading box that shows it is
                    // created.
                    DownloadManage.downloadManage.downloadButtonImageUrl(cADProdoct.ButtonImageUrl, cADProdoct);

                    

                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(pro.categoryID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(pro, cADProdoct, false);
                    }
                    if (pro.RoomDtoGuid != null && pro.RoomDtoGuid != string.Empty)
                    {
                        RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(pro.RoomDtoGuid);
                        if (rdto != null)
                        {
                            // Registers the product with its 2D room by GUID, only when its
                            // RoomDtoGuid resolves.
                            CHouse2D.cHouse2D.SetProductInRoomByGUID(pro.gUID, rdto.gUID);
                        }
                    }

                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom one");
            if (isSuccess && !ShareMethods.is3D)
			{
                ShareMethods.shareMethods.isBeginLoadSuDa = true;
            }
			ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom end");
        }

		/// 套餐/房间拷贝  主要是选中定位
		public void CurrentChoose2DProduct()
		{
			if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
			{
				string[] proSplit = groupMaxDto.Products.Split(',');
				foreach (string s in proSplit)
				{
					GameObject pro2DObj = ShareMethods.GetProductGObj(s);
					if (pro2DObj != null)
					{
						DrawRoomScript.drawRoomScript.ontapGObj = pro2DObj;
						DrawRoomScript.drawRoomScript.currentChooseProduct = pro2DObj;
						break;
					}
				}
			}
			else
			{
				RoomDto _selectRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
				foreach (HouseGroupProduct _group in ShareMethods.currentProgramData.groupProductList)
				{
                    if (_group.DeleteStatus == 1)
                        continue;
					if (_group.RoomDtoGUID == _selectRoom.gUID)
					{
						string[] childs = _group.Products.Split(',');
						if (childs.Length > 0)
						{
							DrawRoomScript.drawRoomScript.ontapGObj = ShareMethods.GetProductGObj(childs[0]);
							DrawRoomScript.drawRoomScript.currentChooseProduct = ShareMethods.GetProductGObj(childs[0]);
							if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// 套餐/房间拷贝  主要是选中定位
		public void CurrentChoose3DProduct()
		{
			if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
			{
				string[] proSplit = groupMaxDto.Products.Split(',');
				foreach (string s in proSplit)
				{
					GameObject pro3DObj = ShareMethods.GetProduct3DGObj(s);
					if (pro3DObj != null)
					{
						CHouse3D.cHouse3D.currentChooseProduct = pro3DObj;
						break;
					}
				}
			}
			else
			{
				RoomDto _selectRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
				foreach (HouseGroupProduct _group in ShareMethods.currentProgramData.groupProductList)
				{
					if (_group.DeleteStatus == 1) continue;
					if (_group.RoomDtoGUID == _selectRoom.gUID)
					{
						string[] childs = _group.Products.Split(',');
						if (childs.Length > 0)
						{
							CHouse3D.cHouse3D.currentChooseProduct = ShareMethods.GetProduct3DGObj(childs[0]);
							if (CHouse3D.cHouse3D.currentChooseProduct != null)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds or re-parents the 3D objects of rayRoom's room. First, every group whose
		/// RoomDtoGUID contains the room GUID pushes its products into the room's list and re-homes
		/// them. It then waits for setGroupLevel3D and walks all live products of the room. Finally
		/// it selects a product in the same way as CurrentChoose3DProduct and raises
		/// isBeginLoadSuDa.
		/// </summary>
		public IEnumerator Load3DQuickCopyShowRoom(bool isCreateOther)
        {
			ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom start");
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);

			foreach (HouseGroupProduct _group in ShareMethods.currentProgramData.groupProductList)
			{
				if (_group == null) continue;
				// Group membership is tested by substring on RoomDtoGUID.
				if (_group.RoomDtoGUID.Contains(currentRoom.gUID) && _group.Products != null && _group.Products.Split(',').Length > 0)
				{
					string[] childs = _group.Products.Split(',');
					foreach (string pItem in childs)
					{
						if (!currentRoom.RoomProductDtoGUIDList.Contains(pItem))
						{
							currentRoom.RoomProductDtoGUIDList.Add(pItem);
						}
						RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(pItem);
						if (_proDto != null)
						{
							_proDto.RoomDtoGuid = currentRoom.gUID;
						}
					}
				}
			}

            ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom one");
			// Waiting here means group levels are set before any product is parented to a group
			// node.
			yield return StartCoroutine (DrawRoomScript.drawRoomScript.setGroupLevel3D (false));
            ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom two");
            foreach (RoomProductDto _pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_pro.DeleteStatus == 1) continue;
                bool is2DCreate = false;

                // With isCreateOther false, 3D-only categories are skipped here. In 3D,
                // QuickCopyShowroomChangeComplete places them first and then runs this again with
                // true through LoadQuickCopyOtherObject3D.
                if (!isCreateOther)
                {
                    is2DCreate = ShareMethods.shareMethods.isOnlyCreateIn3D(_pro.categoryID);
                }

                if (is2DCreate)
                {
                    continue;
                }

                if(_pro.RoomDtoGuid != null && _pro.RoomDtoGuid.Contains(currentRoom.gUID))
                {
                    // An existing 3D object is moved under its group's 3D node, which is made on
                    // demand, and placed from coordinate x_y and marginFloor, each divided by
                    // exceptNum. For example, coordinate "1200_-300" with marginFloor 0 gives
                    // local (1200/exceptNum, 0, -300/exceptNum), so 2D y becomes 3D z. Products
                    // outside any group keep their parent.
                    if (ShareMethods.GetProduct3DGObj(_pro.gUID) != null)
                    {
                        GameObject tempObj = ShareMethods.GetProduct3DGObj(_pro.gUID);
                        HouseGroupProduct util = null;
                        HouseGroupProduct result = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_pro.gUID, out util, out result);
                        if (util != null)
                        {
                            if(ShareMethods.shareMethods.getGroupNodeObjIn3D(util.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(util);
                            }
                            GameObject groupParent = ShareMethods.shareMethods.getGroupNodeObjIn3D(util.GUID);
                            tempObj.transform.parent = groupParent.transform;
                            string[] pos = _pro.coordinate.Split('_');
                            tempObj.transform.localPosition = new Vector3(float.Parse(pos[0]) / ShareMethods.exceptNum, (float)_pro.marginFloor / ShareMethods.exceptNum, float.Parse(pos[1]) / ShareMethods.exceptNum);
                        }
                    }
                    else
                    {
                        // A missing object is created from its catalog entry. If the entry's first
                        // model differs from the product's ModelID, that model is fetched and
                        // given only the product's makeup. Otherwise, if the first makeup differs
                        // and MakeupID is not 0, the makeup list is replaced with the product's
                        // makeup.
                        Products cD3ProDto = null;
                        cD3ProDto = CSencesController.Instance.fnGetProducts(_pro.productID);

                        if (cD3ProDto.ModelList.Count > 0)
                        {
                            if (cD3ProDto.ModelList[0].ID != _pro.ModelID)
                            {
                                ProductModels _model = CSencesController.Instance.fnGetProductModels(_pro.ModelID);
                                _model.ModelMakeUPList = new List<ProductModelTextures>();
                                _model.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_pro.MakeupID));
                                cD3ProDto.ModelList[0] = _model;
                            }
                            else if (cD3ProDto.ModelList[0].ModelMakeUPList.Count > 0 && cD3ProDto.ModelList[0].ModelMakeUPList[0].ID != _pro.MakeupID && int.Parse(_pro.MakeupID) != 0)
                            {
                                cD3ProDto.ModelList[0].ModelMakeUPList.Clear();
                                cD3ProDto.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_pro.MakeupID));
                            }
                        }

                        // Products of sort defaultShiPinID are queued once per GUID in
                        // willDownloadedShiPin, for height or bedding adjustment after loading.
                        if (cD3ProDto.proSort == ProduceSortList.defaultShiPinID &&
                !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(_pro.gUID))
                        {
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(_pro.gUID, cD3ProDto);
                        }

                		// Each creation is awaited, so products are built one after another.
                		yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(_pro, cD3ProDto));
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom three");
			// Selection tries the top group's products first, then the room's groups, skipping
			// groups with no product list.
			if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
			{
				string[] proSplit = groupMaxDto.Products.Split(',');
				foreach (string s in proSplit)
				{
					GameObject pro3DObj = ShareMethods.GetProduct3DGObj(s);
					if (pro3DObj != null)
					{
						CHouse3D.cHouse3D.currentChooseProduct = pro3DObj;
						break;
					}
				}
			}
			else
			{
				RoomDto _selectRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
				foreach (HouseGroupProduct _group in ShareMethods.currentProgramData.groupProductList)
				{
					if (_group.DeleteStatus == 1) continue;
					if (_group.RoomDtoGUID == _selectRoom.gUID)
					{
						if (_group.Products == null || _group.Products.Length == 0) continue;
						string[] childs = _group.Products.Split(',');
						if (childs.Length > 0)
						{
							GameObject pro3DGObj = ShareMethods.GetProduct3DGObj(childs[0]);
							if (pro3DGObj != null)
							{
								CHouse3D.cHouse3D.currentChooseProduct = pro3DGObj;
								break;
							}
						}
					}
				}
			}
            ShareMethods.shareMethods.isBeginLoadSuDa = true;
			ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom end");
        }

        /// <summary>
        /// 快速加载样板 完成变化
        /// </summary>
		public void QuickCopyShowroomChangeComplete()
        {
            if (!isFastLoad)
                return;
            CUserInterface.fnSetLoading("1");
            
			ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete start");

            GlobalObject.littleMapTextureObj.SetActive(true);
            isFastLoad = false;
            RoomDto sortSourceRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            GameObject groupObjRoot = ShareMethods.shareMethods.getGroupNodeObjIn2D(groupMaxDto.GUID);

			List<string> loaderProduct = new List<string>();
			List<string> noLoadPfoduct = new List<string>();

            //    该方法设置product（及组）坐标，统计可用产品 并通知给手机端
            
			/// 墙面产品更换
			foreach (RoomProductDto _pro in roomGroupDto.groupProList)
			{
				// Only 3D-only categories need placing; everything else is counted as loaded
				// straight away. A 3D-only product with no matching RoomGroupProductDto lands in
				// neither list.
				if (ShareMethods.shareMethods.isOnlyCreateIn3D(_pro.categoryID))
				{
					RoomGroupProductDto rgp = null;
					foreach (RoomGroupProductDto rgpDto in roomGroupDto.RoomGroupProductDtoList)
					{
						if (rgpDto.GUID == _pro.gUID)
						{
							rgp = rgpDto;
							break;
						}
					}
					// The group-local (x, y) goes through the group node into world space and back
					// into houseAnchor space, and the node's z rotation is added to the angle, so
					// a group turned 90 degrees turns its products by 90 as well.
					if (rgp != null)
					{
						Vector3 vv = groupObjRoot.transform.TransformPoint(new Vector3((float)rgp.x, (float)rgp.y, 0));
						vv = GlobalObject.houseAnchor.transform.InverseTransformPoint(vv);
						_pro.coordinate = vv.x.ToString() + "_" + vv.y.ToString();
						_pro.angle = _pro.angle + groupObjRoot.transform.localEulerAngles.z;

						// The product's rotated footprint is built from realSize w_h scaled by
						// furnitureScale. The midpoints of its two ends give beginPoint and
						// endPoint, and maxPoint is derived from them with margin 10000, forming
						// the segment endPoint→maxPoint used to look for a wall.
						string[] realS = _pro.realSize.Split('_');
						float ww = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realS[0]);
						float hh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realS[1]);
						List<Vector2> verts = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(ww / ShareMethods.furnitureScale, hh / ShareMethods.furnitureScale, new Vector2(vv.x, vv.y), Mathf.Deg2Rad * (float)_pro.angle);
						Vector2 beginPoint = (verts[0] + verts[1]) / 2;
						Vector2 endPoint = (verts[2] + verts[3]) / 2;
						Vector2 maxPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginPoint, endPoint, 10000);

						bool isSuccess = false;
						// Products of the six sorts listed next keep their converted position and
						// are counted as loaded without any wall test.
						Products cD3ProDto = CSencesController.Instance.fnGetProducts(_pro.productID);
						// 灯行 点位 不判断有没有墙 
						if(cD3ProDto.proSort == ProduceSortList.defaultTianHuaBanID || 
							cD3ProDto.proSort == ProduceSortList.defaultXiDingDengID || 
							cD3ProDto.proSort == ProduceSortList.defaultDiaoDengID || 
							cD3ProDto.proSort == ProduceSortList.defaultDiaoDing || 
							cD3ProDto.proSort == ProduceSortList.defaultZhengQiang ||
							cD3ProDto.proSort == ProduceSortList.defaultLiang)
						{
							loaderProduct.Add(_pro.productID);
							continue;
						}

						// For each wall, the side facing this room supplies a segment from getp's
						// outline: A→B for side A, D→C for side B, with B winning if both sides
						// face the room. The first wall whose segment is crossed takes the
						// product, setting its wallGUID, the crossing point as coordinate and the
						// wall's line angle.
						foreach (string _wallGUID in sortSourceRoomDto.WallGUIDList)
						{
							RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
							RoomPointDto roomPointDto1 = null;
							RoomPointDto roomPointDto2 = null;
							ShareMethods.GetWallBeginAndEndPoint(wallDto, out roomPointDto1, out roomPointDto2);
							Vector2 v21 = new Vector2((float)roomPointDto1.x, (float)roomPointDto1.y);
							Vector2 v22 = new Vector2((float)roomPointDto2.x, (float)roomPointDto2.y);

							RoomDto roomExistA = null, roomExistB = null;
							ShareMethods.Get2DWallMeshInRoom(wallDto, out roomExistA, out roomExistB);
                            Vector2[] vertwall = DrawRoomScript.drawRoomScript.shareMathD.getp(v21, v22, (float)wallDto.thickness);
							Vector2 v41;
                            v41 = new Vector2();
							Vector2 v42;
                            v42 = new Vector2();
                            if (roomExistA != null && roomExistA.gUID == sortSourceRoomDto.gUID)
                            {
                                v41 = vertwall[(int)VertexWallMeshA.A];
                                v42 = vertwall[(int)VertexWallMeshA.B];
                            }
                            if (roomExistB != null && roomExistB.gUID == sortSourceRoomDto.gUID)
                            {
                                v41 = vertwall[(int)VertexWallMeshA.D];
                                v42 = vertwall[(int)VertexWallMeshA.C];
                            }
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(endPoint, maxPoint, v41, v42))
                            {
                                Vector2 v5 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(endPoint, maxPoint, v41, v42);
                                _pro.wallGUID = wallDto.gUID;
                                _pro.coordinate = v5.x.ToString() + "_" + v5.y.ToString();
                                _pro.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v41, v42);
                                isSuccess = true;
								loaderProduct.Add(_pro.productID);
                                break;
                            }
                        }

                        // If no wall was crossed, the product is flagged deleted and reported as
                        // not loaded.
                        if (!isSuccess)
                        {
                            _pro.DeleteStatus = 1;
							noLoadPfoduct.Add(_pro.productID);
                        }

					}
				}
				else
				{
					loaderProduct.Add(_pro.productID);
				}
			}

			ShareMethods.shareMethods.AddLogStrMessage ("QuickCopyShowroomChangeComplete one");

			// BoDaXian points are matched by GUID to their group-relative entries, which were
			// renamed together during re-keying, and converted through the group node into
			// BoDaXianParent_2D space.
			foreach (RoomGroupBoDaXianDto _pro in roomGroupDto.RoomGroupBoDaXianDtoList)
			{
				foreach (BoDaXianPointDto bdPointDto in _pro.boDaXian.BoDaXianPoints)
				{
					foreach (RoomGroupBoDaXianPointDto rgbPoint in _pro.RoomGroupBoDaXianPointDtoList)
					{
						if (bdPointDto.GUID == rgbPoint.GUID)
						{
							Vector3 vv = groupObjRoot.transform.TransformPoint(new Vector3((float)rgbPoint.x, (float)rgbPoint.y, 0));
							vv = GlobalObject.BoDaXianParent_2D.transform.InverseTransformPoint(vv);

							bdPointDto.X = vv.x;
							bdPointDto.Y = vv.y;
							break;
						}
					}
				}
			}

			// In 3D, the remaining room content is loaded by coroutine and the UI is told 3. In
			// 2D, the dimming overlay is removed, the UI is told 2 and the switch to 3D is
			// triggered.
			if (ShareMethods.is3D)
			{
				StartCoroutine(LoadQuickCopyOtherObject3D());
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");//点击三维
            }
			else
			{
				GameObject occullingRoomRoot = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
				if(occullingRoomRoot != null) Destroy(occullingRoomRoot);
				CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                DrawRoomScript.drawRoomScript.Goto3DClickDown();
            }

			QuickCopyShowRoomDto _value;
			_value = new QuickCopyShowRoomDto();
			
			// Lists are joined with commas and no trailing comma, so [p1, p2] gives "p1,p2". An
			// empty list leaves the field untouched, and a productID used by several products
			// appears once per product.
			for(int item1=0; item1 < loaderProduct.Count; item1 ++)
			{
				if(loaderProduct.Count-1 == item1)
				{
					_value.LoadedProduct += loaderProduct[item1];
				}
				else
				{
					_value.LoadedProduct += loaderProduct[item1] + ",";
				}
            }

			for(int item1=0; item1 < noLoadPfoduct.Count; item1 ++)
			{
				if(noLoadPfoduct.Count-1 == item1)
				{
					_value.NoLoadedProduct += noLoadPfoduct[item1];
				}
				else
				{
					_value.NoLoadedProduct += noLoadPfoduct[item1] + ",";
				}
			}

            // LoadedGroup carries the pre-re-keying group GUIDs collected in LoadQuickCopy.
            for(int item2 = 0;item2<LoadedGroups.Count;item2++)
            {
                if(LoadedGroups.Count-1 == item2)
                {
                    _value.LoadedGroup += LoadedGroups[item2];
                }
                else
                {
                    _value.LoadedGroup += LoadedGroups[item2] + ",";
                }
            }
			_value.RoomGUID = sortSourceRoomDto.gUID;
			_value.OldRoomGUID = OldRoomGUID;
			// The report goes out after placement, so the IDs in NoLoadedProduct are those of
			// products just flagged deleted.
			string g=JsonMapper.ToJson(_value);
            CSencesController.Instance.fnQuickCopyShowroomLoadAllComplete(g);
			// Saved again so the wall placements and deletions made here persist.
			ShareMethods.shareMethods.writeCurHouseLayoutData();
            DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
			ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete end");

		}

        //func 2d
        private void LoadQuickCopyOtherObject2D()
        {
			// Loads the room's wall openings and trims in 2D. For each non-deleted wall, live
			// doors, windows and holes get a button image and a 2D loading box, one kind per call
			// with the other two arguments null. DingXian, TiJiaoXian and YaoXian products get
			// their button images.
			ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject2D start");
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            foreach (string _wallGUID in currentRoom.WallGUIDList)
            {
                RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                if (_wallDto.DeleteStatus == 1) continue;
                if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count > 0)
                {
                    for (int item1 = 0; item1 < _wallDto.WallDoorList.Count; item1++)
                    {
                        if (_wallDto.WallDoorList[item1].DeleteStatus == 1) continue;

                        Products doorProdoct = CSencesController.Instance.fnGetProducts(_wallDto.WallDoorList[item1].doorProductID);
                        DownloadManage.downloadManage.downloadButtonImageUrl(doorProdoct.ButtonImageUrl, doorProdoct);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wallDto.WallDoorList[item1], null, null, doorProdoct);

                    }
                }
                if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0)
                {
                    for (int item2 = 0; item2 < _wallDto.WallWindowList.Count; item2++)
                    {
                        if (_wallDto.WallWindowList[item2].DeleteStatus == 1) continue;

                        Products winProdoct = CSencesController.Instance.fnGetProducts(_wallDto.WallWindowList[item2].doorProductID);
                        DownloadManage.downloadManage.downloadButtonImageUrl(winProdoct.ButtonImageUrl, winProdoct);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wallDto.WallWindowList[item2], null, winProdoct);
                    }
                }

                if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0)
                {
                    for (int item3 = 0; item3 < _wallDto.WallHoleList.Count; item3++)
                    {
                        if (_wallDto.WallHoleList[item3].DeleteStatus == 1) continue;

                        Products winProdoct = CSencesController.Instance.fnGetProducts(_wallDto.WallHoleList[item3].doorProductID);
                        DownloadManage.downloadManage.downloadButtonImageUrl(winProdoct.ButtonImageUrl, winProdoct);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wallDto.WallHoleList[item3], winProdoct);
                    }
                }

                #region 顶线 踢脚线 腰线 
                if (_wallDto.WallMeshADingXianID != null && _wallDto.WallMeshADingXianID.Length>0)
                {
                    Products prodoct = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshADingXianID);
                    if (prodoct != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(prodoct.ButtonImageUrl, prodoct);
                    }
                }

                if (_wallDto.WallMeshBDingXianID != null && _wallDto.WallMeshBDingXianID.Length > 0)
                {
                    Products prodoct = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBDingXianID);
                    if (prodoct != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(prodoct.ButtonImageUrl, prodoct);
                    }
                }

                if (_wallDto.WallMeshATiJiaoXianID != null && _wallDto.WallMeshATiJiaoXianID.Length > 0)
                {
                    Products prodoct = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshATiJiaoXianID);
                    if (prodoct != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(prodoct.ButtonImageUrl, prodoct);
                    }
                }

                if (_wallDto.WallMeshBTiJiaoXianID != null && _wallDto.WallMeshBTiJiaoXianID.Length > 0)
                {
                    Products prodoct = CSencesController.Instance.fnGetProducts(_wallDto.WallMeshBTiJiaoXianID);
                    if (prodoct != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(prodoct.ButtonImageUrl, prodoct);
                    }
                }

                if (_wallDto.YaoXianList != null && _wallDto.YaoXianList.Count > 0)
                {
                    for (int yx = 0; yx < _wallDto.YaoXianList.Count; yx++)
                    {
                        if (_wallDto.YaoXianList[yx].DeleteStatus == 1) continue;
                        Products winProdoct = CSencesController.Instance.fnGetProducts(_wallDto.YaoXianList[yx].YaoXianTex.ProductID);
                        DownloadManage.downloadManage.downloadButtonImageUrl(winProdoct.ButtonImageUrl, winProdoct);
                        Products wallProdoct = CSencesController.Instance.fnGetProducts(_wallDto.YaoXianList[yx].WallTex.ProductID);
                        if (wallProdoct != null)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(wallProdoct.ButtonImageUrl, wallProdoct);
                        }
                    }
                }
                #endregion
            }


            // The floor loading box is made only when the floor product has a texture download
            // URL; after that, each live BoDaXian gets its images and object.
            Products floorProdoct = CSencesController.Instance.fnGetProducts(currentRoom.floorTextureID);
            if (floorProdoct.FloorTexturedownloadURL != null && floorProdoct.FloorTexturedownloadURL.Length > 0)
            {
                DownloadManage.downloadManage.downloadButtonImageUrl(floorProdoct.ButtonImageUrl, floorProdoct);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(currentRoom, null);
            }

            if (currentRoom.BoDaXianList != null && currentRoom.BoDaXianList.Count > 0)
            {
                foreach (var bdx in currentRoom.BoDaXianList)
                {
                    if (bdx.DeleteStatus == 1) continue;

                    Products boDaBoitem = CSencesController.Instance.fnGetProducts(bdx.BoDaXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(boDaBoitem.ButtonImageUrl, boDaBoitem);
                    Products floorProBoda = CSencesController.Instance.fnGetProducts(bdx.FloorTex.ProductID);
                    if (floorProBoda != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(floorProBoda.ButtonImageUrl, floorProBoda);
                    }
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(bdx, false);
                }
            }
			ShareMethods.shareMethods.AddLogStrMessage ("LoadQuickCopyOtherObject2D end");

        }

		/// <summary>
		/// Loads the rest of the room in 3D. The product coroutine is started with isCreateOther
		/// true, so 3D-only products are included, but it is not waited on; 2D products are built
		/// with isSuccess false. It then waits for wall, ceiling and floor textures before building
		/// each wall's openings, custom images, TiJiaoXian, DingXian and YaoXian.
		/// </summary>
		private IEnumerator LoadQuickCopyOtherObject3D()
		{
			ShareMethods.shareMethods.AddLogStrMessage ("LoadQuickCopyOtherObject3D start");
			RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
			StartCoroutine (Load3DQuickCopyShowRoom (true));
			Load2DQuickCopyShowRoom (false);

			#region 设置墙面材质
			{
				// Only walls that resolve and are not deleted get textures.
				List<RoomWallDto> setTexWall = new List<RoomWallDto>();
				foreach (string _wallGUID in currentRoom.WallGUIDList)
				{
					RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
					if (_wallDto != null && _wallDto.DeleteStatus == 0)
					{
						setTexWall.Add(_wallDto);
					}
				}
				yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(setTexWall));
			}
			yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture());
			#endregion

			#region createCurrentWall3DObj
			{
				List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
				if (cAllWalls != null)
				{
					for (var i = 0; i < cAllWalls.Count; i++)
					{
						if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
						{
							for (int dd = 0; dd < cAllWalls[i].WallDoorList.Count; dd++)
							{
								RoomWallDoorDto _doorDto = cAllWalls[i].WallDoorList[dd];
								if (_doorDto.DeleteStatus == 1) continue;
								Products prod = CSencesController.Instance.fnGetProducts(_doorDto.doorProductID);
								// Doors, windows and holes are started without waiting, so they
								// load side by side.
								StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(_doorDto, null, prod));
							}
						}
						if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
						{
							for (int ff = 0; ff < cAllWalls[i].WallWindowList.Count; ff++)
							{
								RoomWallWindowDto _windowDto = cAllWalls[i].WallWindowList[ff];
								if (_windowDto.DeleteStatus == 1) continue;
								Products prod = CSencesController.Instance.fnGetProducts(_windowDto.doorProductID);
								StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, _windowDto, prod));
							}
						}
						ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D one_" + i);
						if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
						{
							for (int ss = 0; ss < cAllWalls[i].WallHoleList.Count; ss++)
							{
								RoomWallHoleDto _windowDto = cAllWalls[i].WallHoleList[ss];
								if (_windowDto.DeleteStatus == 1) continue;
								Products prod = CSencesController.Instance.fnGetProducts(_windowDto.doorProductID);
								StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(_windowDto, prod));
							}
						}
						//再加载所有定制内容
						foreach (var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
						{
							// Custom images on this wall that are not at State 1 and have a GUID
							// longer than five characters are created one at a time; images set to
							// State 1 during the paste are skipped.
							if (parms.State == 1) continue;
							if (parms.WallGUID == cAllWalls[i].gUID)
							{
								if (parms.gUID != null && parms.gUID.Length > 5)
								{
                                   
                                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms,true));
								}
							}
						}

						GameObject wallParent = ShareMethods.GetWall3DGObj(cAllWalls[i]);
						// TiJiaoXian and DingXian are rebuilt from the wall data set in
						// LoadQuickCopy, and YaoXian are refreshed.
						CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(cAllWalls[i], wallParent);
						DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D two");

				ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
				foreach (var parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
				{
					// A second pass creates custom images whose WallGUID contains the room GUID,
					// such as the keys for the room's floor and ceiling.
					if (parms.State == 1) continue;
					if (parms.WallGUID.Contains(currentRoom.gUID))
					{
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
					}
				}
				// The room's BoDaXian are drawn once the wall loop is done.
				DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(currentRoom, true);
				// Every queued decoration has its height or bedding set again after the wall loop.
				if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
				{
					ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
					foreach (var key in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
					{
						DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[key], key);
					}
					ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
				}
				ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D end");
			}
			#endregion
		}

        /// <summary>
        /// Hands the JSON straight to groupDownloadCreateQuickObj; no field of this component is
        /// touched.
        /// </summary>
        public void CreateUseSingleGroup(string jsonvalue)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateQuickObj(jsonvalue);
        }

        /// <summary>
        /// 换掉本地数据中使用原有的唯一ID
        /// </summary>
        /// <param name="roomGroupDto"></param>
		private void ChangeCurDataGroupAroundGUID(RoomGroupDto roomGroupDto)
        {
            //换所有组的ID
            foreach (HouseGroupProduct groupitem in roomGroupDto.groupList)
            {
                // A group's new GUID reaches the products' GroupGUID, the other groups' ParentGUID
                // and any group key that contains the old one.
                string _value = System.Guid.NewGuid().ToString();
                foreach (RoomProductDto groupPro in roomGroupDto.groupProList) {
                    if (groupPro.GroupGUID == groupitem.GUID) {
                        groupPro.GroupGUID = _value;
                    }
                }

                foreach (HouseGroupProduct g in roomGroupDto.groupList) {
                    if (g.ParentGUID == groupitem.GUID) {
                        g.ParentGUID = _value;
                    }
                    if (g.key.Contains(groupitem.GUID)) {
                        g.key = g.key.Replace(groupitem.GUID, _value);
                    }
                }

                groupitem.GUID = _value;

            }
            //换所有产品的ID
            foreach (RoomProductDto pro in roomGroupDto.groupProList)
            {
                // A product's new GUID reaches UpProductGUID (exact match), OnProductsGUID
                // (substring), BeddingGUID, the matching RoomGroupProductDto and the group product
                // lists, which keeps the GUID lookup in QuickCopyShowroomChangeComplete valid.
                string _pro = System.Guid.NewGuid().ToString();
                foreach (RoomProductDto otherPro in roomGroupDto.groupProList) {
                    if (otherPro.UpProductGUID != null && otherPro.UpProductGUID == pro.gUID) {
                        otherPro.UpProductGUID = _pro;
                    }

                    if (otherPro.OnProductsGUID != null && otherPro.OnProductsGUID.Contains(pro.gUID)) {
                        otherPro.OnProductsGUID = otherPro.OnProductsGUID.Replace(pro.gUID, _pro);
                    }

                    if (otherPro.BeddingGUID != null && otherPro.BeddingGUID.Contains(pro.gUID))
                    {
                        otherPro.BeddingGUID = _pro;
                    }
				}
                foreach (RoomGroupProductDto _roomGroup in roomGroupDto.RoomGroupProductDtoList)
                {
                    if (_roomGroup.GUID == pro.gUID) {
                        _roomGroup.GUID = _pro;
                    }
                }
                foreach (HouseGroupProduct _groupPro in roomGroupDto.groupList) {
                    if (_groupPro.Products != null && _groupPro.Products.Length > 0 && _groupPro.Products.Contains(pro.gUID)) {
                        _groupPro.Products = _groupPro.Products.Replace(pro.gUID, _pro);
                    }
                }
                pro.gUID = _pro;
            }
            //换所有波打线的ID
            foreach (RoomGroupBoDaXianDto bd in roomGroupDto.RoomGroupBoDaXianDtoList)
            {
                // Each BoDaXian and its floor texture get new GUIDs. Each point's new GUID is
                // carried to its RoomGroupBoDaXianPointDto (first match) and to every BoDaXian
                // wall that begins or ends at that point.
                string _GUID = System.Guid.NewGuid().ToString();
                bd.boDaXian.GUID = _GUID;
                string _BoDaXianTextureGUID = System.Guid.NewGuid().ToString();
                bd.boDaXian.FloorTex.GUID = _BoDaXianTextureGUID;
                foreach (var bdpoint in bd.boDaXian.BoDaXianPoints)
                {
                    string _bdpoint = System.Guid.NewGuid().ToString();
                    foreach (RoomGroupBoDaXianPointDto _bdgbdx in bd.RoomGroupBoDaXianPointDtoList) {
                        if (bdpoint.GUID == _bdgbdx.GUID) {
                            _bdgbdx.GUID = _bdpoint;
                            break;
                        }
                    }

                    foreach (BoDaXianWallDto _bdw in bd.boDaXian.BoDaXianWalls)
                    {
                        if (_bdw.BeginPointGUID == bdpoint.GUID) {
                            _bdw.BeginPointGUID = _bdpoint;
                        }
                        if (_bdw.EndPointGUID == bdpoint.GUID) {
                            _bdw.EndPointGUID = _bdpoint;
                        }
                    }

                    bdpoint.GUID = _bdpoint;
                }
            }
            //换所有门的ID
            foreach (RoomGroupWallDoorDto _door in roomGroupDto.RoomGroupWallDoorDtoList) {
                // Doors, windows and holes only get new GUIDs; nothing else in the package is
                // rewritten to refer to them.
                string _doorGUID = System.Guid.NewGuid().ToString();
                _door.roomWallDoorDto.gUID = _doorGUID;
            }
            //换所有窗户的ID
            foreach (RoomGroupWallWindowDto _window in roomGroupDto.RoomGroupWallWindowDtoList) {
                string _windowGUID = System.Guid.NewGuid().ToString();
                _window.roomWallWindowDto.gUID = _windowGUID;
            }
            //换所有墙洞的ID
            foreach (RoomGroupWallHoleDto _hole in roomGroupDto.RoomGroupWallHoleDtoList) {
                string _holeGUID = System.Guid.NewGuid().ToString();
                _hole.roomWallHoleDto.gUID = _holeGUID;
			}

        }

		/// <summary>
		/// Undoes a paste. Returns if rayRoom no longer resolves or no snapshot exists. Pending
		/// downloads are dropped and all coroutines of this component are stopped, so unfinished 3D
		/// loading halts. The room is then cleared in the current scene and currentProgramData is
		/// replaced by the snapshot. The snapshot is kept, so cancelling again restores the same
		/// state.
		/// </summary>
		public void CancelSuDa()
		{
			RoomDto sourceRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
			if (sourceRoomDto == null || oldHouseJson == null)
			{
				return;
			}

			DownloadManage.downloadManage.clearSceneDeleteWaitingLoad ();
			StopAllCoroutines();
			//更新数据显示
			ClearChooseRoomAllProduct (sourceRoomDto);
			ShareMethods.shareMethods.cancelURL ();

			ShareMethods.currentProgramData = null;
			ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto> (oldHouseJson);

			// The room is looked up again because the earlier RoomDto belongs to the discarded
			// data.
			sourceRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
			RestoreRoomClearFrontProduct(sourceRoomDto);
		}

		/// <summary>
		/// Rebuilds rayRoom's room from the restored data. In 3D, both 3D loaders restart; in
		/// either view, 2D floor textures are reapplied and products missing a 2D object are
		/// created as in Load2DQuickCopyShowRoom. The UI is told 3 or 2 only when the layout has
		/// products, and the dimming overlay is removed in both views.
		/// </summary>
		public void RestoreRoomClearFrontProduct(RoomDto room)
		{
			if (ShareMethods.is3D)
			{
				StartCoroutine(Load3DQuickCopyShowRoom(false));
				StartCoroutine(LoadQuickCopyOtherObject3D());
			}
			DrawRoomScript.drawRoomScript.SetAll2DFloorTexture();
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count>0)
			{
				foreach(RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (!rayRoom.Contains(pro.RoomDtoGuid))
						continue;
					if (pro.DeleteStatus == 1) continue;
					if (pro.wallGUID != null && pro.wallGUID.Length > 5)
					{
						if (pro.wallGUID.Contains("Floor") || pro.wallGUID.Contains("Ceil"))
						{
							pro.wallGUID = string.Empty;
						}
					}
					GameObject pro2D = ShareMethods.GetProductGObj(pro.gUID);
					if (pro2D != null)
					{
						continue;
					}
					Products cADProdoct = null;
					cADProdoct = CSencesController.Instance.fnGetProducts(pro.productID);
					DownloadManage.downloadManage.downloadButtonImageUrl(cADProdoct.ButtonImageUrl, cADProdoct);
					if (!ShareMethods.shareMethods.isOnlyCreateIn3D(pro.categoryID))
					{
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(pro, cADProdoct, false);
					}

					if (pro.RoomDtoGuid != null && pro.RoomDtoGuid != string.Empty)
					{
						RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(pro.RoomDtoGuid);
						if (rdto != null)
						{
							CHouse2D.cHouse2D.SetProductInRoomByGUID(pro.gUID, rdto.gUID);
						}
					}
				}

				if (ShareMethods.is3D)
				{
					CSencesController.Instance.fnreturnCancleSingleRoom("3");
				}
				else
				{
					CSencesController.Instance.fnreturnCancleSingleRoom("2");
				}
			}
            GameObject occullingRoomRoot = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
            if (occullingRoomRoot != null) Destroy(occullingRoomRoot);
        }

        #endregion

        /// <summary>
        /// Set in Awake; OnGUI and other scripts reach the component through it.
        /// </summary>
        public static FastLoadShowRoom current = null;
}
