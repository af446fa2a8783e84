/*
 * A single scene component that turns dropped items into scene objects and program data. It builds
 * light objects from light data, and it sends dragged products to a creator chosen by their sort.
 * For a dragged group it first places a placeholder loading box, records in waitingLoadDic which
 * group GUID that box waits for, and later swaps every waiting box for a group built from its
 * data. CreateFavoritesGroup stores the distinct product IDs each group still needs in
 * groupDownloadProIDs. ChangeGroupDownloadProIDs removes those IDs one at a time and tells the
 * controller when a group's list becomes empty. Awake must run before other code reads the static
 * downloadAndCreateAssect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;

public partial class DownloadAndCreateAssect : MonoBehaviour
{

    [HideInInspector]
    public string currentChooseBox;
	private GameObject _tempGobj;
	private Products tempProDto;
	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static DownloadAndCreateAssect downloadAndCreateAssect;
	[HideInInspector]
	public bool isCreat3DZuHe;		//是否正在创建 3D的组合
	/// <summary>
	/// Holds the last product passed to CreateBoDaXianData.
	/// </summary>
	public Products boDaXianProductDto;
	[HideInInspector]
	public bool isNewAndProgram;

	/// <summary>
	/// Key is the generated name of a loading box and value is the group GUID it waits for. Several
	/// boxes may wait for the same GUID, and all of them are consumed when that GUID is processed.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, string> waitingLoadDic = new Dictionary<string, string>();
	/// <summary>
	/// Uses the same keys as waitingLoadDic. The 3D dictionary below is also keyed by the 2D box
	/// name, not by the "_3D" name of its object.
	/// </summary>
	public Dictionary<string, GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();

	Dictionary<string, RoomWallDoorDto> _doorDtoDic = new Dictionary<string, RoomWallDoorDto>();
	Dictionary<string, RoomWallWindowDto> _winDtoDic = new Dictionary<string, RoomWallWindowDto>();
	Dictionary<string, RoomWallHoleDto> _holeDtoDic = new Dictionary<string, RoomWallHoleDto>();
	Dictionary<string, RoomProductDto> _proDtoDic = new Dictionary<string, RoomProductDto>();

	//	记录下载组合时的各种组合id
	Dictionary<string, List<string>> groupDownloadProIDs = new Dictionary<string, List<string>>();

	public Dictionary<string, List<GameObject>> downLoadWallTextureGObjs = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Filled with the group GUID as key and "zuhe" as value whenever a group loading box is
	/// created.
	/// </summary>
	public Dictionary<string, string> loadingBoxs = new Dictionary<string, string>();

	/// <summary>
	/// Registers this instance in the static field and creates an empty scene object kept in
	/// _tempGobj.
	/// </summary>
	void Awake()
	{
		downloadAndCreateAssect = this;
		_tempGobj = new GameObject();
	}

	float doorWinBoxFixNum = 10;

	/// <summary>
	/// Draws a debug button only in the macOS editor; pressing it calls DeleteLoadingBox.
	/// </summary>
	void OnGUI()
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (GUI.Button(new Rect(10, 660, 100, 50), "delete loading"))
			{
				DeleteLoadingBox();
			}
		}
	}

	/// <summary>
	/// The two arguments choose the mode. With only addLightDto, a new LightDto gets a new GUID and
	/// is added to the clicked room's addLightList; it then receives a default height and size and
	/// a floor coordinate found by raycast. With only createLightDto, the stored light is rebuilt
	/// from its own values.
	/// </summary>
	public void CreateLightByLightDto(AddLightDto addLightDto, LightDto createLightDto)
	{
		// Looked up from currentClickRoomGUID; the room is used only in add mode.
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		bool isAdd = false;
		LightDto currentChooseLightDto = null;
		if (addLightDto != null && createLightDto == null)
		{
			isAdd = true;
			currentChooseLightDto = new LightDto();
			currentChooseLightDto.GUID = System.Guid.NewGuid().ToString();
			currentChooseLightDto.lightType = addLightDto.LightType;
			currentChooseLightDto.brightness = addLightDto.brightness;
			currentChooseLightDto.color = addLightDto.color;
			currentChooseLightDto.angle = 0;
			roomDto.addLightList.Add(currentChooseLightDto);
		}
		else if (addLightDto == null && createLightDto != null)
		{
			currentChooseLightDto = createLightDto;
		}
		GameObject lightGo = null;
		GameObject childGo = null;

		// Ceiling height in the same units as marginFloor. For example, a value of 2800 places new
		// 201 lights at 2790, 202 lights at 2290 and tilted 90 degrees on X, and 203 lights at
		// 1790.
		float fiexd_houseHeight = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;

		switch (currentChooseLightDto.lightType)
		{
			// Codes 101 to 107 each pick their own prefab, and a new light of any of them gets
			// height 2600 and size "500_500".
			case "101":
				lightGo = Instantiate(GlobalObject.sheDeng1)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "102":
				lightGo = Instantiate(GlobalObject.sheDeng2)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "103":
				lightGo = Instantiate(GlobalObject.sheDeng3)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "104":
				lightGo = Instantiate(GlobalObject.sheDeng4)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "105":
				lightGo = Instantiate(GlobalObject.sheDeng5)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "106":
				lightGo = Instantiate(GlobalObject.sheDeng6)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "107":
				lightGo = Instantiate(GlobalObject.sheDeng7)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = 2600;
					currentChooseLightDto.size = "500_500";
				}
				break;
			case "201":
				lightGo = Instantiate(GlobalObject.mianGuang)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = fiexd_houseHeight - 10f;
					currentChooseLightDto.size = "1000_1000";
				}
				break;
			case "202":
				lightGo = Instantiate(GlobalObject.mianGuang)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = fiexd_houseHeight - 500f - 10f;
					currentChooseLightDto.size = "1000_1000";
					currentChooseLightDto.angleX = 90f;
				}
				break;
			case "203":
				lightGo = Instantiate(GlobalObject.qiuGuang)as GameObject;
				if (isAdd)
				{
					currentChooseLightDto.marginFloor = fiexd_houseHeight - 1010f;
					currentChooseLightDto.size = "1000_1000"; 
				}
				break;
		}
		// Naming the object with the light GUID ties it to its LightDto.
		lightGo.name = currentChooseLightDto.GUID;
		lightGo.transform.localScale = new Vector3(1f, 1f, 1f);
		lightGo.tag = "MyLightTag";
		if (isAdd)
		{
			// pos is an "x_y" screen position; on iOS it is converted with to3DPoint before the
			// ray is built.
			string[] posStr = addLightDto.pos.Split('_');
			Vector2 vector2Pos = new Vector2();
			vector2Pos.x = float.Parse(posStr[0]);
			vector2Pos.y = float.Parse(posStr[1]);
			if (ShareMethods.CheckPlatformIsiOS())
			{
				vector2Pos = ShareMethods.to3DPoint(vector2Pos);
			}
			Ray ray = GlobalObject.camera3D.ScreenPointToRay(vector2Pos);
			// The first hit tagged LightRange within 100 units sets the position. Its local y is
			// flattened to 0, and its local x and z times exceptNum are stored as the "x_z"
			// coordinate. With no such hit, the LightRange object's own local position is stored
			// instead.
			RaycastHit[] allHits = Physics.RaycastAll(ray, 100f);
			bool isCheck = false;
			if (allHits.Length > 0)
			{
				foreach (RaycastHit hit in allHits)
				{
					if (hit.collider.CompareTag("LightRange"))
					{
						isCheck = true;
						lightGo.transform.position = hit.point;
						lightGo.transform.localPosition = new Vector3(lightGo.transform.localPosition.x, 0, lightGo.transform.localPosition.z);
						currentChooseLightDto.coordinate = lightGo.transform.localPosition.x * ShareMethods.exceptNum + "_" + lightGo.transform.localPosition.z * ShareMethods.exceptNum;
						break;
					}
				}
			}
			if (!isCheck)
			{
				currentChooseLightDto.coordinate = GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum + "_" + GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum;
			}
		}

		// For 2xx types the size string is read in thousandths to scale child 0. For example,
		// "500_2000" gives scale x 0.5 and z 2.
		if (currentChooseLightDto.lightType == "201" || currentChooseLightDto.lightType == "202" || currentChooseLightDto.lightType == "203")
		{
			string[] s_size = currentChooseLightDto.size.Split('_');
			float xs = float.Parse(s_size[0]) / 1000;
			float zs = float.Parse(s_size[1]) / 1000;
			lightGo.transform.GetChild(0).localScale = new Vector3(xs, 1f, zs);
		}

		// Reverses the stored scaling. x and z are divided by exceptNum, and y is marginFloor
		// divided by exceptNum and furnitureScale. The object has no parent yet, so these are
		// world values, and assigning transform.parent next keeps that world position.
		string[] s_coordinate = currentChooseLightDto.coordinate.Split('_');
		float y = (float)currentChooseLightDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
		lightGo.transform.localPosition = new Vector3(float.Parse(s_coordinate[0]) / ShareMethods.exceptNum, y, float.Parse(s_coordinate[1]) / ShareMethods.exceptNum);
		lightGo.transform.parent = GlobalObject.lightsParent.transform;
		// Only child 0 is rotated, using angleX, angle as Y and angleZ.
		lightGo.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)currentChooseLightDto.angleX,(float)currentChooseLightDto.angle,(float)currentChooseLightDto.angleZ));
	}

	/// <summary>
	/// For every pending group whose ID list contains proID, the ID is removed. If the list becomes
	/// empty, fnGroupDownloadedUpdateByGroupGUID is called and the group key stays removed;
	/// otherwise the key is re-added with the shorter list. For example, with G holding [A,B], call
	/// A leaves [B], and call B notifies G.
	/// </summary>
	public void ChangeGroupDownloadProIDs(string proID)
	{
		// Looping over a copy lets keys be removed and re-added during the loop. The lists are
		// shared with the original, so proIDs.Remove changes the stored list too.
		Dictionary<string, List<string>> gpDic = new Dictionary<string, List<string>>(groupDownloadProIDs);
		foreach (string gpDicKey in gpDic.Keys)		//	遍历组合的key键  gpDicKey是每个组合的键
		{
			List<string> proIDs = gpDic[gpDicKey];		//	取得每个组合的id list
			if (proIDs.Contains(proID))				//	当gpDicKey组合的id list中有当前组合的proID时
			{
				proIDs.Remove(proID);				//	移除id list的该组合id
				groupDownloadProIDs.Remove(gpDicKey);//	移除该组合键
				if (proIDs.Count == 0)				//	当组合的id list列表无id时，说明是最后一件家具下载完后，创建真正的组合
				{
					CSencesController.Instance.fnGroupDownloadedUpdateByGroupGUID(gpDicKey);
				}
				else								//	当组合id list列表还有id，就无需创建组合
				{
					if (!groupDownloadProIDs.ContainsKey(gpDicKey))
					{
						groupDownloadProIDs.Add(gpDicKey, proIDs);	//	重新赋值，类似刷新
					}
				}
			}
		}
	}

	public List<YaoXianDto> allYaoXianDtoList = new List<YaoXianDto>();

	public List<string> checkPointWallProList = new List<string>();

	/// <summary>
	/// With no hit object the controller is told the drop was not added, and nothing else happens;
	/// otherwise a loading box is placed at the hit point in the chosen view.
	/// </summary>
	public void CreateDragZuHe(string zuheGUID, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateDragZuHe zuheGUID = " + zuheGUID + " curHitObj = "+ curHitObj);
		if (curHitObj == null)
		{
			CSencesController.Instance.fnDragProDontAdd(true);
			return;
		}
		CSencesController.Instance.fnDragProDontAdd(false);
		if (is3D)
		{
			CreateZuHeLoadingBoxIn3D(zuheGUID, curHitPoint);
		}
		else
		{
			CreateZuHeLoadingBoxIn2D(zuheGUID, curHitPoint);
		}
	}

	/// <summary>
	/// The box is a child of houseParent with child 0 on layer 20, placed at the hit point with
	/// local z -6. Its new GUID name is the key in _2DLoadingBoxDic and waitingLoadDic. In the
	/// Windows or macOS editor it is replaced at once by groupDownloadCreateGobj; elsewhere it
	/// stays until that method is called.
	/// </summary>
	private void CreateZuHeLoadingBoxIn2D(string zuheGUID, Vector3 curHitPoint)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D zuheGUID = " + zuheGUID);
		GameObject go2D = null;
		Vector3 curPoint = Vector3.zero;

		go2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		go2D.transform.GetChild(0).gameObject.layer = 20;
		go2D.transform.position = curHitPoint;
		go2D.transform.localPosition = new Vector3(go2D.transform.localPosition.x, go2D.transform.localPosition.y, -6f);
		go2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		go2D.transform.localScale = new Vector3(100f, 5f, 100f);
		go2D.name = System.Guid.NewGuid().ToString();

		if (!_2DLoadingBoxDic.ContainsKey(go2D.name))
		{
			_2DLoadingBoxDic.Add(go2D.name, go2D);
		}
		if (!waitingLoadDic.ContainsKey(go2D.name))
		{
			waitingLoadDic.Add(go2D.name, zuheGUID);
		}

		BoxCollider bc = go2D.AddComponent<BoxCollider>();
		bc.size = new Vector3(1, 1, 1);
		if (!loadingBoxs.ContainsKey(zuheGUID))
		{
			loadingBoxs.Add(zuheGUID, "zuhe");
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D end");
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			groupDownloadCreateGobj(zuheGUID);
		}
	}

	/// <summary>
	/// Shows loading state "1", then builds both a 2D box and a 3D copy for the same drop.
	/// </summary>
	private void CreateZuHeLoadingBoxIn3D(string zuheGUID, Vector3 curHitPoint)
	{
		CUserInterface.fnSetLoading("1");
		isCreat3DZuHe = true;
		ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D zuheGUID = " + zuheGUID);

		GameObject go2D = null;
		GameObject go3D = null;
		Vector3 curPoint = Vector3.zero;

		go2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		go2D.transform.GetChild(0).gameObject.layer = 20;
		// The 2D box is placed from the 3D hit, with local x from hit.x and local y from hit.z,
		// each times exceptNum.
		go2D.transform.localPosition = new Vector3(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum, -6f);
		go2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		go2D.transform.localScale = new Vector3(100f, 5f, 100f);
		go2D.name = System.Guid.NewGuid().ToString();

		// The copy keeps the hit point, gets unit scale, and is turned by the negative wall angle
		// of the box's parent name; its X angle is then forced back to -90.
		go3D = Instantiate(go2D, curHitPoint, go2D.transform.rotation)as GameObject;
		go3D.transform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 ylocalEuler = go2D.transform.localEulerAngles;
		go3D.transform.Rotate(ylocalEuler.x, -ShareMethods.GetWallAngle(null, go2D.transform.parent.name), ylocalEuler.z);
		go3D.transform.localEulerAngles = new Vector3(-90f, go3D.transform.localEulerAngles.y, go3D.transform.localEulerAngles.z);
		go3D.name = go2D.name + "_3D";

		if (!_2DLoadingBoxDic.ContainsKey(go2D.name))
		{
			_2DLoadingBoxDic.Add(go2D.name, go2D);
		}
		if (!_3DLoadingBoxDic.ContainsKey(go2D.name))
		{
			_3DLoadingBoxDic.Add(go2D.name, go3D);
		}
		if (!waitingLoadDic.ContainsKey(go2D.name))
		{
			waitingLoadDic.Add(go2D.name, zuheGUID);
		}
		// Colliders are added after the clone is made, so each object gets exactly one.
		BoxCollider bc2D = go2D.AddComponent<BoxCollider>();
		bc2D.size = new Vector3(1, 1, 1);
		BoxCollider bc3D = go3D.AddComponent<BoxCollider>();
		bc3D.size = new Vector3(1, 1, 1);

		if (!loadingBoxs.ContainsKey(zuheGUID))
		{
			loadingBoxs.Add(zuheGUID, "zuhe");
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D end");
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			groupDownloadCreateGobj(zuheGUID);
		}
	}

	//	 通过组合数据创建2d或者3D的gameobj
	public void groupDownloadCreateGobj(string zuheGUID)
	{
		// Group data comes from the controller. The copy of waitingLoadDic allows entries to be
		// removed in the loop. Each box waiting for zuheGUID creates its own group: the point
		// comes from the 2D box's local x and y, or else from the 3D box's local x and z times
		// exceptNum. Then the boxes are destroyed and their entries removed. CreateFavoritesGroup
		// gives the shared fgDto new GUIDs on each call, so every box yields distinct objects.
		FavoritesGroup fgDto = CSencesController.Instance.fnFavoritesGroupData(zuheGUID);
		ShareMethods.shareMethods.AddLogStrMessage("groupDownloadCreateGobj begin zuheGUID = " + zuheGUID);
		Dictionary<string, string> downDic = new Dictionary<string, string>(waitingLoadDic);
		foreach (string obj in downDic.Keys)
		{
			if (downDic[obj] == zuheGUID)
			{
				waitingLoadDic.Remove(obj);

				GameObject go2D = null;
				GameObject go3D = null;
				if (_2DLoadingBoxDic.ContainsKey(obj))
				{
					go2D = _2DLoadingBoxDic[obj];
				}
				if (_3DLoadingBoxDic.ContainsKey(obj))
				{
					go3D = _3DLoadingBoxDic[obj];
				}

				Vector2 addPoint = Vector2.zero;
				if (go2D != null)
				{
					addPoint = new Vector2(go2D.transform.localPosition.x, go2D.transform.localPosition.y);
				}
				else if (go3D != null)
				{
					addPoint = new Vector2(go3D.transform.localPosition.x * ShareMethods.exceptNum, go3D.transform.localPosition.z * ShareMethods.exceptNum);
				}

				// When both boxes exist, the point comes from the 2D box but the group is still
				// built in 3D.
				if (go3D != null)
				{
					CreateFavoritesGroup(fgDto, addPoint, true, zuheGUID);
				}
				else
				{
					CreateFavoritesGroup(fgDto, addPoint, false, zuheGUID);
				}

				if (go2D != null)
				{
					Destroy(go2D);
					_2DLoadingBoxDic.Remove(obj);
				}
				if (go3D != null)
				{
					Destroy(go3D);
					_3DLoadingBoxDic.Remove(obj);
				}
				if (loadingBoxs.ContainsKey(obj))
				{
					loadingBoxs.Remove(obj);
				}
			}
		}
	}

	/// <summary>
	/// Works like groupDownloadCreateGobj, except that the group data is parsed from JSON with
	/// LitJson. Boxes are matched against the GUID of the first groupList entry with Level 1, and
	/// that GUID is also passed on as the group key.
	/// </summary>
	public void groupDownloadCreateQuickObj(string jsonvalue)
	{
		FavoritesGroup _favoritesGroupData = LitJson.JsonMapper.ToObject<FavoritesGroup>(jsonvalue);
		HouseGroupProduct level1HGP = null;
		foreach (var item in _favoritesGroupData.groupList)
		{
			if (item.Level == 1)
			{
				level1HGP = item;
				break;
			}
		}
		string level1GUID = level1HGP.GUID;
		Dictionary<string, string> downDic = new Dictionary<string, string>(waitingLoadDic);
		foreach (string obj in downDic.Keys)
		{
			if (downDic[obj] == level1GUID)
			{
				waitingLoadDic.Remove(obj);

				GameObject go2D = null;
				GameObject go3D = null;
				if (_2DLoadingBoxDic.ContainsKey(obj))
				{
					go2D = _2DLoadingBoxDic[obj];
				}
				if (_3DLoadingBoxDic.ContainsKey(obj))
				{
					go3D = _3DLoadingBoxDic[obj];
				}

				Vector2 addPoint = Vector2.zero;
				if (go2D != null)
				{
					addPoint = new Vector2(go2D.transform.localPosition.x, go2D.transform.localPosition.y);
				}
				else if (go3D != null)
				{
					addPoint = new Vector2(go3D.transform.localPosition.x * ShareMethods.exceptNum, go3D.transform.localPosition.z * ShareMethods.exceptNum);
				}

				if (go3D != null)
				{
					CreateFavoritesGroup(_favoritesGroupData, addPoint, true, level1GUID);
				}
				else
				{
					CreateFavoritesGroup(_favoritesGroupData, addPoint, false, level1GUID);
				}

				if (go2D != null)
				{
					Destroy(go2D);
					_2DLoadingBoxDic.Remove(obj);
				}
				if (go3D != null)
				{
					Destroy(go3D);
					_3DLoadingBoxDic.Remove(obj);
				}
				if (loadingBoxs.ContainsKey(obj))
				{
					loadingBoxs.Remove(obj);
				}
			}
		}
	}

	//  通过数据创建组合
	public void CreateFavoritesGroup(FavoritesGroup _favoritesGroupData, Vector2 addPoint, bool is3D, string zuheGUID)
	{
		// Gives every node and product of the group fresh GUIDs and records which product IDs the
		// group needs. It then adds clones of the nodes and products to the current program,
		// builds the scene group from the level-1 node, and assigns everything to the room
		// containing that node.
		ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup begin addPoint = " + addPoint);
		Dictionary<string, string> createProsDic = new Dictionary<string, string>();
		List<string> proIDList = new List<string>();
		foreach (var obj in _favoritesGroupData.groupList)
		{
			string oldGUI = obj.GUID;
			obj.GUID = System.Guid.NewGuid().ToString();
			// The node itself is skipped by its new GUID. In every other node, a ParentGUID equal
			// to the old GUID is redirected, and the old GUID is replaced inside key as a
			// substring, so a child of p with key "p_c" ends with the new parent GUID in both
			// places.
			foreach (var temp in _favoritesGroupData.groupList)
			{
				if (temp.GUID == obj.GUID)
				{
					continue;
				}
				if (temp.ParentGUID == oldGUI)
				{
					temp.ParentGUID = obj.GUID;
				}
				temp.key = temp.key.Replace(oldGUI, obj.GUID);
			}
			// proIDList gathers each distinct productID across all products. Products whose
			// GroupGUID was the old node GUID get a new gUID and point to the new node.
			foreach (var o in _favoritesGroupData.groupProList)
			{
				if (!proIDList.Contains(o.productID))
				{
					proIDList.Add(o.productID);
				}
				if (o.GroupGUID == oldGUI)
				{
					o.gUID = System.Guid.NewGuid().ToString();
					o.GroupGUID = obj.GUID;
					// Builds the node's Products as a comma-joined list of new product GUIDs; for
					// example, products x then y give "x,y".
					if (createProsDic.ContainsKey(obj.GUID))
					{
						string proValue = createProsDic[obj.GUID];
						if (!proValue.Contains(o.gUID))
						{
							proValue += "," + o.gUID;
							createProsDic.Remove(obj.GUID);
							if (!createProsDic.ContainsKey(obj.GUID))
							{
								createProsDic.Add(obj.GUID, proValue);
							}
						}
					}
					else
					{
						if (!createProsDic.ContainsKey(obj.GUID))
						{
							createProsDic.Add(obj.GUID, o.gUID);
						}
					}
				}
			}
			if (createProsDic.ContainsKey(obj.GUID))
			{
				obj.Products = createProsDic[obj.GUID];
			}
		}
		// Only non-empty ID lists are recorded, and an existing pending list for zuheGUID is left
		// untouched.
		if (proIDList.Count > 0)
		{
			if (!groupDownloadProIDs.ContainsKey(zuheGUID))
			{
				if (!groupDownloadProIDs.ContainsKey(zuheGUID))
				{
					groupDownloadProIDs.Add(zuheGUID, proIDList);
				}
			}
		}
		createProsDic = null;

		// Clone() results, not the data objects themselves, are added to the current program.
		List<RoomProductDto> tempProductDtoList = new List<RoomProductDto>();
		foreach (var temp in _favoritesGroupData.groupProList)
		{
			RoomProductDto newTemp = temp.Clone();
			tempProductDtoList.Add(newTemp);
			ShareMethods.currentProgramData.RoomProductDtoList.Add(newTemp);
		}
		List<HouseGroupProduct> hgpList = new List<HouseGroupProduct>();
		HouseGroupProduct level1HGP = null;
		foreach (var temp in _favoritesGroupData.groupList)
		{
			HouseGroupProduct newTemp = temp.Clone();
			newTemp.FavoriteGroupGUID = zuheGUID;
			hgpList.Add(newTemp);
			ShareMethods.currentProgramData.groupProductList.Add(newTemp);
			newTemp.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
			// Each Level 1 node is moved to addPoint as "x_y", with angle 0 and FlipStatus "00";
			// the last such node is the one built below.
			if (temp.Level == 1)
			{
				newTemp.coordinate = addPoint.x + "_" + addPoint.y;
				newTemp.angel = 0;
				newTemp.FlipStatus = "0" + "0";
				level1HGP = newTemp;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup end");
		GameObject zuheGO = null;
		Vector2 temp_addPoint = new Vector2();
		// The 3D path scales local x and z by exceptNum, while the 2D path uses local x and z as
		// they are.
		if (is3D)
		{
			zuheGO = ShareMethods.shareMethods.create3DGroupByData(level1HGP);
			temp_addPoint = new Vector2(zuheGO.transform.localPosition.x * ShareMethods.exceptNum, zuheGO.transform.localPosition.z * ShareMethods.exceptNum);
		}
		else
		{
			zuheGO = ShareMethods.shareMethods.create2DGroupByData(level1HGP);
			temp_addPoint = new Vector2(zuheGO.transform.localPosition.x, zuheGO.transform.localPosition.z);
		}

		// Room membership uses this single point. The first room whose DeleteStatus is not 1 and
		// for which TriangleInPolygonOuterOther returns false is chosen. Its GUID is set on every
		// product and node clone, and each product GUID is added once to the room's list. With no
		// match, the room fields keep their copied values.
		RoomDto hadBelongRoom = null;
		//	从拖动组合中只用一个点判断是不是在房间中
		foreach (var temp in ShareMethods.currentProgramData.RoomList)
		{
			if (temp.DeleteStatus == 1)
			{
				continue;
			}
			Vector2 newAddPoint = new Vector2(temp_addPoint.x, temp_addPoint.y);
			if (!ShareMethods.TriangleInPolygonOuterOther(temp.WallGUIDList, newAddPoint))
			{
				hadBelongRoom = temp;
				break;
			}
		}
		if (hadBelongRoom != null)
		{
			if (hadBelongRoom.RoomProductDtoGUIDList == null)
			{
				hadBelongRoom.RoomProductDtoGUIDList = new List<string>();
			}
			foreach (var temp in tempProductDtoList)
			{
				temp.RoomDtoGuid = hadBelongRoom.gUID;
				if (!hadBelongRoom.RoomProductDtoGUIDList.Contains(temp.gUID))
				{
					hadBelongRoom.RoomProductDtoGUIDList.Add(temp.gUID);
				}
			}
			foreach (var temp in hgpList)
			{
				temp.RoomDtoGUID = hadBelongRoom.gUID;
			}
		}
		// Runs after the new group data is in place.
		ShareMethods.CheckZuHeBtnShowOrHidden();
	}

	/// <summary>
	/// Calls lastDraw2DProductObjGreen, then sends the product to a creator based on proSort; any
	/// sort not listed goes to CreateProductData.
	/// </summary>
	public void CreateDragProduct(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
	{
		ToCSpriteShareMethods.current.lastDraw2DProductObjGreen();
		ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct proDto.proSort == " + proDto.proSort + " productID =" + proDto.ID + " productName =" + proDto.Name + " is3D =" + is3D);
		switch (proDto.proSort)
		{
		case ProduceSortList.defaultMenID:		//	门
			CreateDoorData(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defultYangTai:		//	阳台
		case ProduceSortList.defaultChuangID:	//	窗户
		case ProduceSortList.defaultLuoDiChuangID:	//	落地窗
			CreateWinData(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultWallHole:	//	墙洞	//目前为单片墙洞 不需判断是否多片
			CreateHoleData(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultQiangZhuanID:	//	墙砖
		case ProduceSortList.defaultQiangZhiID:		//	墙纸
		case ProduceSortList.defaultZhengQiang:		//	整墙
			ModificationWallPaperAllOrSingle(proDto, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultTiJiaoXian:		//	提交线
		case ProduceSortList.defaultDingXian:		//	顶线
			CreateTiJiaoXianAndDingXianAllOrSingle(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultDiBanID:		//	底板
		case ProduceSortList.defaultDiZhuanID:		//	地砖
			ModificationFloorData(proDto, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultTianHuaBanID:	//	天花板
			ModificationTianHuaBanData(proDto, curHitObj);
			break;
		case ProduceSortList.defaultPinHua:			//	绿植
		case ProduceSortList.defaultCommon:			//	普通家具
		case ProduceSortList.defaultBedID:			//	衣柜
		case ProduceSortList.defaultShiPinID:		//	饰品
		case ProduceSortList.defaultDiTanID:		//	地毯
		case ProduceSortList.defaultHuanRaoZhuo:	//	环绕桌
		case ProduceSortList.defaultHuanRaoYi:		//	环绕椅
			CreateProductData(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultBoDaXian:		//	波打线
			CreateBoDaXianData(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultYaoXian:		//	腰线
			CreateYaoxianAllOrSingle(proDto, is3D, curHitObj, curHitPoint);
			break;
		case ProduceSortList.defaultDingQi:			//	顶棋
		case ProduceSortList.defaultKouBan:			//	扣板
			ModificationDingQi(proDto, curHitObj, curHitPoint);
			break;
		default:
			CreateProductData(proDto, is3D, curHitObj, curHitPoint);
			break;
		}

		// In 3D, fnLeftDragPro3DDont runs while recordProductNumber is below 3, so only the first
		// three 3D drops trigger it. In 2D, fnFristLeftDragProDont runs only on the first drop. If
		// a call throws, the error is logged and the counter is not increased, so the next drop
		// tries again.
		if (is3D)
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is3D");
			if (CHouse3D.cHouse3D.recordProductNumber < 3)
			{
				try
				{
					CSencesController.Instance.fnLeftDragPro3DDont();
					CHouse3D.cHouse3D.recordProductNumber++;
				}
				catch(Exception e)
				{
					ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is3D catch error = " + e.Message);	
				}
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is2D");
			if (DrawRoomScript.drawRoomScript.recordProductNumber == 0)
			{
				try
				{
					CSencesController.Instance.fnFristLeftDragProDont();
					DrawRoomScript.drawRoomScript.recordProductNumber++;
				}
				catch (Exception e)
				{
					ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct is2D catch error = " + e.Message);
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct end");
	}

    private Boolean isOne = true;

	/// <summary>
	/// A drop with no hit object stops after reporting it was not added. Otherwise the room GUID is
	/// resolved, the product is stored, and its floor texture download starts. In the macOS editor
	/// autoCreateBoDaXianData("150_150") is called at once.
	/// </summary>
	private void CreateBoDaXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
	{
		if (curHitObj == null)
		{
			CSencesController.Instance.fnDragProDontAdd(true);
			return ;
		}
		CSencesController.Instance.fnDragProDontAdd(false);
		ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianData begin");

		if (curHitObj.CompareTag("boDaXianFenQu"))
		{
			// The first assignment holds the hit's boDaXianDto GUID, and the next line replaces it
			// with the GUID of the room containing it.
			ShareMethods.currentClickRoomGUID = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID;
			ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(ShareMethods.currentClickRoomGUID);

		}
		else
		{
			// For any other hit, the object's name is taken as the room GUID.
			ShareMethods.currentClickRoomGUID = curHitObj.name;
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianData end");
		boDaXianProductDto = proDto;
        DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, null, proDto);//下载UrL图片		
		
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			autoCreateBoDaXianData("150_150");
		}

		// The load counter is increased and sent to fnreutrnDownLoadNum3D before
		// fnCreateBoDaXianMessage is called.
		ShareMethods.my3DProductTheCurrentLoad = ShareMethods.my3DProductTheCurrentLoad + 1;
		CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
		CSencesController.Instance.fnCreateBoDaXianMessage();
	}
}
