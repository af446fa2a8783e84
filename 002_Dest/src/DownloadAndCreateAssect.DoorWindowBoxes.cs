/*
 * Builds placeholder boxes for doors, windows and wall holes on a wall, then replaces them with
 * real objects once the product assets have downloaded. CreateDoorWinLoadingBoxIn2D places a
 * scaled box at a set distance along the wall. It records the box under the item's gUID in
 * _2DLoadingBoxDic, waitingLoadDic and the matching dto dictionary, then requests the plan texture
 * with createDoorWinIn2D as the callback. That callback matches waiting entries by product ID,
 * builds the plan object from the dto's realSize and aligns it with the box, then destroys the box
 * and clears every entry for it. CreateDoorWinBoxIn3D does the same for the 3D scene but keys its
 * waiting entries as gUID plus "_3D", so the 2D callback skips them, and hands the asset to
 * createDoorWinGobjIn3DCallBack. loadingBoxs labels each pending gUID as "door", "window" or
 * "hole".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour {

	/// <summary>
	/// Uses exactly one of the three dtos, checked in the order door, window, hole; the hole dto is
	/// read whenever door and window are both null. The method returns without a box when proDto is
	/// null or when the wall, its game object or its end points are not found, but by then the gUID
	/// has already been added to loadingBoxs.
	/// </summary>
	public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto _doorData,RoomWallWindowDto _WinData,RoomWallHoleDto _holeData, Products proDto){
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D begin");
        if (proDto == null)
        {
            return;
        }
		// wallGUID wins; backWallGUID and its own distance are used only when wallGUID is null or
		// five characters or fewer. If neither qualifies, the GUID stays empty and the wall lookup
		// below is given an empty string.
		string _wallGUID = string.Empty;
		float _wallDistanceFromStart = 0 ;

		string _gUID = string.Empty;
		string _doorProductID = string.Empty;
		if(_doorData!=null){
			
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _doorData = "+ _doorData.doorProductID);
			if(_doorData.wallGUID!= null && _doorData.wallGUID.Length >5){
				_wallGUID = _doorData.wallGUID;
				_wallDistanceFromStart = (float)_doorData.distanceFromStart;
			}else if(_doorData.backWallGUID!= null && _doorData.backWallGUID.Length >5){
				_wallGUID = _doorData.backWallGUID;
				_wallDistanceFromStart = (float)_doorData.backWallDistanceFromStart;
			}
			_gUID = _doorData.gUID;
			_doorProductID = _doorData.doorProductID;
            // A gUID already present keeps its first label, so a repeat call does not throw on
            // Add.
            if (!loadingBoxs.ContainsKey(_gUID))
            {
                loadingBoxs.Add(_gUID, "door");
            }
		}else if(_WinData!=null){
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _WinData = "+ _WinData.doorProductID);
			if(_WinData.wallGUID!= null && _WinData.wallGUID.Length >5){
				_wallGUID = _WinData.wallGUID;
				_wallDistanceFromStart = (float)_WinData.distanceFromStart;
			}else if(_WinData.backWallGUID!= null && _WinData.backWallGUID.Length >5){
				_wallGUID = _WinData.backWallGUID;
				_wallDistanceFromStart = (float)_WinData.backWallDistanceFromStart;
			}
			_gUID = _WinData.gUID;
			_doorProductID = _WinData.doorProductID;
            if (!loadingBoxs.ContainsKey(_gUID))
            {
                loadingBoxs.Add(_gUID, "window");
            }
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _holeData = "+ _holeData.doorProductID);
			if(_holeData.wallGUID!= null && _holeData.wallGUID.Length >5){
				_wallGUID = _holeData.wallGUID;
				_wallDistanceFromStart = (float)_holeData.distanceFromStart;
			}else if(_holeData.backWallGUID!= null && _holeData.backWallGUID.Length >5){
				_wallGUID = _holeData.backWallGUID;
				_wallDistanceFromStart = (float)_holeData.backWallDistanceFromStart;
			}
			_gUID = _holeData.gUID;
			_doorProductID = _holeData.doorProductID;
            if (!loadingBoxs.ContainsKey(_gUID))
            {
                loadingBoxs.Add(_gUID, "hole");
            }
		
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D get wall point");
		GameObject _loadingBox2DObj = null;
		Vector3 _V3LoadingBox2D = Vector3.zero;
		// The wall data, its scene object and both end points are all needed to place the box, and
		// a missing one ends the method with no box created.
		RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallGUID);
        if (_wall == null)
            return;
        GameObject _wallGobj=ShareMethods.GetWallGObj(_wall);
        if(_wallGobj == null)
            return;

        RoomPointDto _WallBeginPoint = null;
        RoomPointDto _WallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _WallBeginPoint, out _WallEndPoint);
        if (_WallBeginPoint == null || _WallEndPoint == null)
        {
            return;
        }

        Vector2 _beginPoint = new Vector2((float)_WallBeginPoint.x, (float)_WallBeginPoint.y);
        Vector2 _endPoint = new Vector2((float)_WallEndPoint.x, (float)_WallEndPoint.y);
        // MoveTowards walks from the begin point toward the end point by the stored distance and
        // stops at the end point. With begin (0,0) and end (300,0), a distance of 120 gives
        // (120,0), while 500 gives (300,0).
        Vector2 _LoadingBoxCenterPoint = Vector2.MoveTowards(_beginPoint, _endPoint, _wallDistanceFromStart);

		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D create box2D");
		// The box is cloned from the ga2DBox prefab under houseParent, and its first child is
		// moved to layer 20 before the box is positioned.
		_loadingBox2DObj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		_loadingBox2DObj.transform.GetChild(0).gameObject.layer=20;
        bool _IsCanDelive = true;
        // In the ProviderVersion 2 branch the wall check is not run, so _IsCanDelive stays true
        // and every such box goes on to the download step.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            _loadingBox2DObj.transform.localPosition = new Vector3(_LoadingBoxCenterPoint.x, _LoadingBoxCenterPoint.y, -6f);
            _loadingBox2DObj.transform.eulerAngles = new Vector3(-90, -90, -90);
            int _tempScaleX = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                // Box width and depth come from the first model's Length and Weight divided by
                // furnitureScale and truncated to int. For example, a Length of 900 with a
                // furnitureScale of 10 gives 90. With no models both stay 0, while the middle
                // scale is fixed at 5.
                _tempScaleX = (int)(proDto.ModelList[0].Length/ShareMethods.furnitureScale);
            }
            int _tempScaleZ = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                _tempScaleZ = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }
            _loadingBox2DObj.transform.localScale = new Vector3(_tempScaleX, 5, _tempScaleZ);
            _loadingBox2DObj.name = _gUID;
            // A unit-sized collider under the scaled transform takes on the box's scaled size.
            BoxCollider _boxCollider = _loadingBox2DObj.AddComponent<BoxCollider>();
            _boxCollider.size = new Vector3(1, 1, 1);
        }
        else
        {
            _loadingBox2DObj.transform.eulerAngles = new Vector3(-90, -90, -90);
            int _tempScaleX = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                _tempScaleX = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            }
            int _tempScaleZ = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                _tempScaleZ = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }
            _loadingBox2DObj.transform.localScale = new Vector3(_tempScaleX,5, _tempScaleZ);
            _loadingBox2DObj.transform.localPosition = new Vector3(_LoadingBoxCenterPoint.x, _LoadingBoxCenterPoint.y, -6f);
            _loadingBox2DObj.name = _gUID;
            BoxCollider _boxCollider = _loadingBox2DObj.AddComponent<BoxCollider>();
            _boxCollider.size = new Vector3(1, 1, 1);
            // CheckDoorOrWinLoadingBoxWall decides whether the item can be kept. The position is
            // written again right after the check, so the box ends up at the wall point whatever
            // the check did to it.
            _IsCanDelive = CHouse2D.cHouse2D.CheckDoorOrWinLoadingBoxWall(_loadingBox2DObj);
            _loadingBox2DObj.transform.localPosition = new Vector3(_LoadingBoxCenterPoint.x, _LoadingBoxCenterPoint.y, -6f);
        }
        // Setting the parent keeps the box's world position, so its local position is now relative
        // to the wall object; createDoorWinIn2D later reads that position and that parent.
        _loadingBox2DObj.transform.parent = _wallGobj.transform;


       
        // Every box that reaches this point adds one to my2DProductAmount, whether it is kept or
        // rejected below. Each rejection here and each completed load in createDoorWinIn2D adds
        // one to my2DProductTheCurrentLoad.
        ShareMethods.my2DProductAmount++;
        if (_IsCanDelive)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is2DYes");
            // Each store is guarded by ContainsKey, so a second call with the same gUID leaves the
            // first box registered. The new box is still parented to the wall and passed to the
            // download.
            if (!_2DLoadingBoxDic.ContainsKey(_gUID))
            {
                _2DLoadingBoxDic.Add(_gUID, _loadingBox2DObj);
            }

            // waitingLoadDic maps gUID to product ID. createDoorWinIn2D finds boxes by comparing
            // these values with the ID of the downloaded product.
            if (!waitingLoadDic.ContainsKey(_gUID))
            {
                waitingLoadDic.Add(_gUID, _doorProductID);
            }

            // Only the dictionary for the supplied dto kind is filled; createDoorWinIn2D reads it
            // later to get the wall, flip status and realSize.
            if (_doorData != null && !_doorDtoDic.ContainsKey(_gUID))
            {
                _doorDtoDic.Add(_gUID, _doorData);
            }
            else if (_WinData != null && !_winDtoDic.ContainsKey(_gUID))
            {
                _winDtoDic.Add(_gUID, _WinData);
            }
            else if (_holeData != null && !_holeDtoDic.ContainsKey(_gUID))
            {
                _holeDtoDic.Add(_gUID, _holeData);
            }
            // Version 2 doors are raised by half their truncated depth in local y. For example, a
            // Weight of 250 with a furnitureScale of 10 gives 25, and 25 / 2 is 12 in integer
            // division. Assigning a Vector2 to localPosition also sets z to 0, replacing the -6.
            if (ShareMethods.currentProgramData.ProviderVersion == 2 && _doorData!=null && proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                int _tempScaleZ = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
                int _tempWeightZ = (_tempScaleZ / 2);
                _loadingBox2DObj.transform.localPosition = new Vector2(_loadingBox2DObj.transform.localPosition.x, _loadingBox2DObj.transform.localPosition.y + _tempWeightZ);
            }
            // With no models, no texture is requested here, so the box and its waiting entry stay
            // registered.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                // createDoorWinIn2D is given as the callback. It finds the box again through
                // _2DLoadingBoxDic and the gUID, not through its obj parameter.
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createDoorWinIn2D), _loadingBox2DObj, proDto);
            }

       }else{
            // A rejected item is removed from its wall's door, window or hole list and its box is
            // destroyed. The current-load counter still advances, so the rejection counts as done.
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is3DYes");
            if (_doorData != null && _wall.WallDoorList.Contains(_doorData))
            {
                _wall.WallDoorList.Remove(_doorData);
            }
            else if (_WinData != null && _wall.WallWindowList.Contains(_WinData))
            {
                _wall.WallWindowList.Remove(_WinData);
            }
            else if (_holeData != null && _wall.WallHoleList.Contains(_holeData))
            {
                _wall.WallHoleList.Remove(_holeData);
            }
			ShareMethods.my2DProductTheCurrentLoad++;
			Destroy(_loadingBox2DObj);
		}
	}


	/// <summary>
	/// Coroutine that builds a 3D placeholder box for a door, or for a window when cDoorDto is
	/// null, and starts the product asset download. All of the work runs before the single yield at
	/// the end. Nothing is built or downloaded when the wall or its end points are missing, though
	/// the gUID is already in loadingBoxs by then.
	/// </summary>
	public IEnumerator CreateDoorWinBoxIn3D(RoomWallDoorDto cDoorDto, RoomWallWindowDto cWinDto,Products proDto)
	{
		GameObject loadingBox3DObj = null;
        RoomWallDto _wall = null;
		float _wallDistanceFromStart = 0;

		string _gUID = string.Empty;
		string _doorProductID = string.Empty;
		float _plan2DBoxMarginFloor = 0f;
		string _FlipStatus = string.Empty;

		
		if (cDoorDto != null)
		{
			// Same wall rule as the 2D method: wallGUID first, backWallGUID only when wallGUID is
			// null or five characters or fewer.
			if (cDoorDto.wallGUID!= null && cDoorDto.wallGUID.Length >5)
			{
				_wall = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
				_wallDistanceFromStart =(float) cDoorDto.distanceFromStart;
			}
			else if (cDoorDto.backWallGUID!= null && cDoorDto.backWallGUID.Length >5)
			{
				_wall = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
				_wallDistanceFromStart =(float) cDoorDto.backWallDistanceFromStart;
			}
			
			_gUID = cDoorDto.gUID;
			_doorProductID = cDoorDto.doorProductID;
			// marginFloor becomes the box's height above the floor, in plan units, before the
			// division by exceptNum below.
			_plan2DBoxMarginFloor = (float)cDoorDto.marginFloor;
			_FlipStatus=cDoorDto.FlipStatus;


            if (!loadingBoxs.ContainsKey(_gUID))
            {
                loadingBoxs.Add(_gUID, "door");
            }

		}
		else {
			if (cWinDto.wallGUID!= null && cWinDto.wallGUID.Length >5)
			{
				_wall = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
				_wallDistanceFromStart = (float)cWinDto.distanceFromStart;
			}
			else if (cWinDto.backWallGUID!= null && cWinDto.backWallGUID.Length >5)
			{
				_wall = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
				_wallDistanceFromStart =(float) cWinDto.backWallDistanceFromStart;
			}


			_gUID = cWinDto.gUID;
			_doorProductID = cWinDto.doorProductID;
			_plan2DBoxMarginFloor =(float)cWinDto.marginFloor;
			_FlipStatus=cWinDto.FlipStatus;

            if (!loadingBoxs.ContainsKey(_gUID))
            {
                loadingBoxs.Add(_gUID, "window");
            }

		}
		if (_wall != null)
		{

			RoomPointDto _WallBeginPoint = null;
			RoomPointDto _WallEndPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _WallBeginPoint, out _WallEndPoint);
            if (_WallBeginPoint != null && _WallEndPoint != null)
            {
               
                Vector2 _beginPoint = new Vector2((float)_WallBeginPoint.x, (float)_WallBeginPoint.y);
                Vector2 _endPoint = new Vector2((float)_WallEndPoint.x, (float)_WallEndPoint.y);
                // The wall's angle from begin to end point sets the box's y rotation, negated,
                // below.
                float _rotateAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_beginPoint, _endPoint);

                Vector2 _LoadingBoxCenterPoint = Vector2.MoveTowards(_beginPoint, _endPoint, _wallDistanceFromStart);
               
                float _posX = _LoadingBoxCenterPoint.x;
                float _posY = _LoadingBoxCenterPoint.y;
				// Only these five product sorts get a visible 3D box. Other sorts still add the
				// waiting entry and start the download below.
				if(proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultChuangID||proDto.proSort == ProduceSortList.defaultLuoDiChuangID||proDto.proSort == ProduceSortList.defaultWallHole||proDto.proSort == ProduceSortList.defultYangTai){
					// The box also needs the ga2DBox prefab and at least one model entry.
					if (CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count>0)
					{
						// Model Length, Weight and Height are divided by 1000 to give the box's x,
						// y and z scale. For example, 900, 250 and 2100 give 0.9, 0.25 and 2.1.
						float _prefabWidth = (float)proDto.ModelList[0].Length / 1000f;
						float _prefabHeight = (float)proDto.ModelList[0].Weight / 1000f;
						float _prefabHeightForWall = (float)proDto.ModelList[0].Height / 1000f;
						Vector3 _scaleNumber = new Vector3(_prefabWidth, _prefabHeight, _prefabHeightForWall);
						// Plan x and y map to world x and z, and marginFloor maps to world y, each
						// divided by exceptNum.
						Vector3 _position = new Vector3(_posX / ShareMethods.exceptNum, _plan2DBoxMarginFloor / ShareMethods.exceptNum, _posY / ShareMethods.exceptNum);
						//创建2D类型 3d门窗模型
						GameObject _cubeObj = (GameObject)Instantiate (CHouse2D.cHouse2D.ga2DBox, _position, CHouse2D.cHouse2D.ga2DBox.transform.rotation); 
						_cubeObj.transform.localScale = _scaleNumber;
						BoxCollider _boxCollider = _cubeObj.AddComponent<BoxCollider>();
						_boxCollider.size = _cubeObj.transform.localScale;
						Vector3 _tempCurrentObjEulerAngle=CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
						//调整模型和墙体和地面平行
						_cubeObj.transform.localEulerAngles = new Vector3( -90f,  _cubeObj.transform.localEulerAngles.y,  _cubeObj.transform.localEulerAngles.z);
						// This rotation replaces the Euler angles set on the line before. It keeps
						// x at -90 and uses the negated wall angle for y, so the box follows the
						// wall's direction.
						_cubeObj.transform.localRotation = Quaternion.Euler(new Vector3(-90f,-_rotateAngle,0f));

                      
						// Windows (defaultChuangID) are the only sort here that keep the
						// marginFloor height; every other listed sort is set to world y = 0.
						if(proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID ||proDto.proSort == ProduceSortList.defaultWallHole ||proDto.proSort == ProduceSortList.defultYangTai)
						{
							//如果是门或者不带窗扇的落地窗调整模型和地面平行并和地面齐平
							_cubeObj.transform.position = new Vector3(_cubeObj.transform.position.x,0, _cubeObj.transform.position.z);
						}
							loadingBox3DObj = _cubeObj;
							// The object name uses the same gUID plus "_3D" form as its
							// waitingLoadDic key.
							loadingBox3DObj.name = _gUID + "_3D";
							if (!_3DLoadingBoxDic.ContainsKey(_gUID))
							{
								_3DLoadingBoxDic.Add(_gUID, loadingBox3DObj);
							}
					
					}
				}
                // The "_3D" suffix keeps this entry apart from the 2D entry for the same gUID, and
                // createDoorWinIn2D skips any key that contains it.
                if (!waitingLoadDic.ContainsKey(_gUID + "_3D"))
                {
                    waitingLoadDic.Add(_gUID + "_3D", _doorProductID);
                }

                // The same suffixed key is passed to the download along with
                // createDoorWinGobjIn3DCallBack, whose last parameter is a waitingGUID.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0,
                new DownloadManage.downLoadProductDtoAssetCallback(
                createDoorWinGobjIn3DCallBack), null, _gUID + "_3D");

            }
        }
        // The coroutine yields only once, after everything above has run.
        yield return 0;
    }


	/// <summary>
	/// Texture callback for the 2D plan. It iterates a copy of waitingLoadDic so entries can be
	/// removed from the real dictionary inside the loop. Every waiting 2D entry whose value equals
	/// proDto.ID is handled, so one download serves every item of that product.
	/// </summary>
	public void createDoorWinIn2D(Texture2D tex, GameObject obj,Products proDto, string downloadURL)
    {
		ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D begin");
        Dictionary<string, string> _w2D = new Dictionary<string, string>(waitingLoadDic);
        Dictionary<string, RoomWallDto> _walls = new Dictionary<string, RoomWallDto>();

        foreach (string _key in _w2D.Keys)
        {
            // Keys containing "_3D" belong to CreateDoorWinBoxIn3D and are left in place.
            if (_w2D[_key] == proDto.ID && !_key.Contains("_3D"))
            {
                waitingLoadDic.Remove(_key);
				ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D proDto.id = "+proDto.ID);
                // If no 2D box is registered for the key, only the waiting entry is removed.
                if (_2DLoadingBoxDic.ContainsKey(_key))
                {
                    GameObject _box2dObject = _2DLoadingBoxDic[_key];
                    RoomWallDoorDto _door = null;
                    RoomWallWindowDto _win = null;
					RoomWallHoleDto _hole =null;
                    string _wGUID = null;
                    string _goGUID = null;
                    string _theFlipStatus = null;
					int _type =0 ;
					string[] realSize = null;

                    // Windows are checked first, then doors, then holes, giving _type 1, 0 or 2.
                    if (_winDtoDic.ContainsKey(_key))
                    {
						ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _winDtoDic");
						_type = 1;
                        _win = _winDtoDic[_key];
						
						if (_win.wallGUID != null && _win.wallGUID.Length > 5)
						{
							_wGUID = _win.wallGUID;
						}
						else if (_win.backWallGUID != null && _win.backWallGUID.Length > 5)
						{
							_wGUID = _win.backWallGUID;
						}
						
                        
                        _goGUID = _win.gUID;
						_theFlipStatus=_win.FlipStatus;
						// realSize is split on '_' and needs at least two parts, for example
						// "900_2100". Both parts become the size arguments below, and in version 2
						// the second part is also the model height.
						realSize=_win.realSize.Split('_');
                    }
                    else if (_doorDtoDic.ContainsKey(_key))
                    {
						ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _doorDtoDic");
						_type =0;
						_door = _doorDtoDic[_key];
						
						if (_door.wallGUID != null && _door.wallGUID.Length > 5)
						{
							_wGUID = _door.wallGUID;
						}
						else if (_door.backWallGUID != null && _door.backWallGUID.Length > 5)
						{
							_wGUID = _door.backWallGUID;
						}
							
						_goGUID = _door.gUID;
						_theFlipStatus=_door.FlipStatus;
						realSize=_door.realSize.Split('_');
						
                    }
					else if (_holeDtoDic.ContainsKey(_key))
					{
						ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _holeDtoDic");
						_type =2;
						_hole = _holeDtoDic[_key];

						if (_hole.wallGUID != null && _hole.wallGUID.Length > 5)
						{
							_wGUID = _hole.wallGUID;
						}
						else if (_hole.backWallGUID != null && _hole.backWallGUID.Length > 5)
						{
							_wGUID = _hole.backWallGUID;
						}
						
						
						_goGUID = _hole.gUID;
						_theFlipStatus=_hole.FlipStatus;
						realSize=_hole.realSize.Split('_');
						
					}
					if (_win != null || _door != null||_hole != null)
                    {
                        // The wall is looked up from the dto's wall GUID, using the same priority
                        // as when the box was created.
                        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wGUID);
                        RoomPointDto _WallBeginPoint = null;
                        RoomPointDto _WallEndPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(_wall, out _WallBeginPoint, out _WallEndPoint);
                        if (_wall != null && _WallBeginPoint != null && _WallEndPoint != null)
                        {
                           
                            Vector2 _beginPoint = new Vector2((float)_WallBeginPoint.x, (float)_WallBeginPoint.y);
                            Vector2 _endPoint = new Vector2((float)_WallEndPoint.x, (float)_WallEndPoint.y);
                            float _rotateAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_beginPoint, _endPoint);

							// Counts the rooms whose WallGUIDList holds this wall, and _tempRoom
							// ends up as the last such room.
							int _tempWallCount = 0;
							RoomDto  _tempRoom = null;
							foreach (RoomDto  _tempRoomData in ShareMethods.currentProgramData.RoomList)
							{
								if (_tempRoomData.WallGUIDList.Contains(_wall.gUID))
									{
										++_tempWallCount;
										_tempRoom = _tempRoomData;
										
									}
									
								}

							// _isClockwise starts as true. It is recomputed only for balcony
							// products that have a room, from that room's ordered point list.
							bool _isClockwise = true;

							//加map的亚台 对的位置
							if (_tempRoom !=null &&(proDto.proSort == ProduceSortList.defultYangTai))
							{
								_isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall,_tempRoom));
							}
							// _walls collects each wall touched during this callback, keyed by
							// gUID.
							if (!_walls.ContainsKey(_wGUID))
                            {
                                _walls.Add(_wall.gUID, _wall);
                            }
                            // Each realSize part is parsed as a double and truncated, so
                            // "900.7_2100" gives 900 and 2100.
                            GameObject _goDoorWindow = Set2DPlanDoorWindowHoleTopImage(null, proDto,
                                (int)Convert.ToDouble(realSize[0]),(int)Convert.ToDouble(realSize[1]));
                            FurnitureInfo3D _FubericeInfo = _goDoorWindow.AddComponent<FurnitureInfo3D>();
                            _FubericeInfo.myProGUID = _goGUID;
                            _FubericeInfo.myProSort = proDto.proSort;
                            _FubericeInfo.furniture = null;
                            _FubericeInfo.dtoParms = proDto;
                            //门类型0,窗类型1
                            if (_type == 0)//门
                            {
                                // FurnitureInfo3D.myType uses 1 for door, 2 for window and 3 for
                                // hole, one more than _type, and the tag is set to match.
                                _FubericeInfo.myType = 1;
                                _goDoorWindow.tag = "Door";
                            }
                            else if (_type == 1)
                            {
                                _goDoorWindow.tag = "Window";
                                _FubericeInfo.myType = 2;
                            }else{
								_goDoorWindow.tag = "Hole";
								_FubericeInfo.myType = 3;
							}

                            _goDoorWindow.name = _goGUID;
                            _goDoorWindow.transform.localScale = new Vector3(1f, 1f, 1f);

                            // Version 1 copies the box's local position and rotates to the wall
                            // angle plus 180. Other versions copy the world position and use zero
                            // rotation. Both then parent to the box's parent, which is the wall
                            // object, and set local z to -10.
                            if (ShareMethods.currentProgramData.ProviderVersion == 1)
                            {
                                _goDoorWindow.transform.localPosition = _box2dObject.transform.localPosition;
                                _goDoorWindow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, _rotateAngle + 180f));
                                _goDoorWindow.transform.parent = _box2dObject.transform.parent;
                                _goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y, -10f);
                            }
                            else
                            {
                                _goDoorWindow.transform.position = _box2dObject.transform.position;
                                _goDoorWindow.transform.parent = _box2dObject.transform.parent;
                                _goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y, -10f);
                                _goDoorWindow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                            }
                            // Version 2 raises some items by half the model height, which is
                            // realSize[1] / 10 in integer math: "900_2100" gives 210, so the shift
                            // is 105. Holes get this shift, and so do categories 7320, 7342, and
                            // 6020 or 7325 when there is a "ChuangHu" child. Categories 7305 and
                            // 7310 get the shift minus 10. A hole check and a category check that
                            // both match add their shifts together.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                int _height = (int)(Convert.ToDouble(realSize[1])/10);//模型高度
								if(_goDoorWindow.CompareTag("Hole")){
									_goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2, -10f);
								}

                                if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                                {

									GameObject ChuangHu = null;
									if (_goDoorWindow.transform.FindChild("ChuangHu") != null)
									{
										ChuangHu =_goDoorWindow.transform.FindChild("ChuangHu").gameObject;
										if (ChuangHu!=null)
										{
											_goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2, -10f);
										}
									}
                                   
                                   
                                }
                                else if (proDto.CategoryID == 7320)
                                {
                                    _goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2, -10f);
                                }
                                else if (proDto.CategoryID == 7342)
                                {
                                    _goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2, -10f);
                                }
                                else if (proDto.CategoryID == 7305)
                                {
                                    _goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2 - 10f, -10f);
                                }
								else if (proDto.CategoryID == 7310)
								{
									_goDoorWindow.transform.localPosition = new Vector3(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y + _height/2 - 10f, -10f);

								}

                            
                            }

                            // Wall marking lines are redrawn after the new object is in its final
                            // place.
                            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

                            int _setOffsetX = 1;
                            int _setOffsetY = 1;

                            // GetFlipStatus turns the stored flip status into x and y scale
                            // factors. These replace the unit scale set earlier, so the flip is
                            // applied after positioning.
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(_theFlipStatus, out _setOffsetX, out _setOffsetY);
                            _goDoorWindow.transform.localScale = new Vector3(_setOffsetX, _setOffsetY, 1);

                            CHouse3D.cHouse3D.ShowModelMeshList();
                            // When any of the setDoorCurObj, setWinCurObj or setHoleCurObj flags
                            // is set, the new object becomes the tapped object and the current
                            // drawing object. It is then tinted white, and the wall size readout
                            // is refreshed at its local position.
                            if (ToCSpriteShareMethods.current.setDoorCurObj || ToCSpriteShareMethods.current.setWinCurObj || ToCSpriteShareMethods.current.setHoleCurObj)
                            {
                                DrawRoomScript.drawRoomScript.ontapGObj = _goDoorWindow;

                                DrawLineTo2D.current.currentDrawLine2DProductObj = _goDoorWindow;
                                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
                                Vector2 _currenPos=new Vector2(_goDoorWindow.transform.localPosition.x, _goDoorWindow.transform.localPosition.y);
                                DrawLineTo2D.current.refreshWallSize(_currenPos);
                            }

                        }

                    }
                    // The box is destroyed and the load count advanced even when no dto, wall or
                    // end points were found for it, so such a box still counts as loaded.
                    Destroy(_box2dObject);
                    ShareMethods.my2DProductTheCurrentLoad++;
					CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
                    // Removing the key from _2DLoadingBoxDic and loadingBoxs ends its pending
                    // state.
                    if (_2DLoadingBoxDic.ContainsKey(_key))
                    {
                        _2DLoadingBoxDic.Remove(_key);
                    }
                    if (loadingBoxs.ContainsKey(_key))
                    {
                        loadingBoxs.Remove(_key);
                    }
                    // Only the dto dictionary the entry came from is cleared, following the same
                    // window, door, hole lookup as above.
                    if (_door != null)
                    {
                        _doorDtoDic.Remove(_key);
                    }
                    else if (_win != null)
                    {
                        _winDtoDic.Remove(_key);
                    }
					else if (_hole != null)
					{
						_holeDtoDic.Remove(_key);
					}

                }
            }
        }
        _walls = null;
        _w2D = null;
		ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D end");
    }

   

    /// <summary>
    /// Download callback for the 3D asset. It starts the CreateDoorWinGobjIn3D coroutine with false
    /// in place of the isError it received, and passes proDto, roomProDto and waitingGUID through
    /// unchanged.
    /// </summary>
    public void createDoorWinGobjIn3DCallBack(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        StartCoroutine(CreateDoorWinGobjIn3D(proDto, roomProDto, false, waitingGUID));
    }


}
