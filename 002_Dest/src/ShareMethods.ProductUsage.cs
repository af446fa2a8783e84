/*
 * Tracks how many times each product is placed (the _3DUsedPro counts) and which downloaded files
 * each product brought in, so cached textures and loaded objects can be dropped from
 * textureAssetDic, loaderObjectDic and downloadedURL once a product's count reaches zero.
 * createOrRemoveProductNumByRoom walks a room's textures, wall lines and products and calls
 * createProToUsed or removeProToUsed once per occurrence. checkProFileURLInUsedPro then attaches
 * file URLs to an entry that must already exist. The clear methods free the files of zero-count
 * entries. The same partial class also appends the operation log and a JSON snapshot of the
 * program data to persistent storage, builds default lights and snaps wall-mounted 3D products
 * onto their wall with raycasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using LitJson;
public partial class ShareMethods : MonoBehaviour {

	//添加方法内存log信息
	public void AddCurMemoryLogStrMessage()
	{
		// The entry is only buffered in logStrList, not written to disk. It reads
		// useMemoryInPadValue right after calling fnGetMemoryToIOS.
		if(isSaveLog)
		{
			CUserInterface.fnGetMemoryToIOS();
			string curMemoryStr = "---------------Cur Memory = "+useMemoryInPadValue+"M timer = "+System.DateTime.Now.ToString()+" \n";
			logStrList.Add(curMemoryStr);
		}
	}

	/// <summary>
	/// Coroutine that appends one log entry, snapshots currentProgramData as JSON into
	/// temporary.txt, then unloads unused assets. isWriteTxtEnd is false for the whole run and
	/// becomes true only after clearMyMemory has finished, so callers can poll it to know the write
	/// is complete.
	/// </summary>
	IEnumerator writeLogStrToTxt(string logStr)
	{
		isWriteTxtEnd = false;
		string path = Application.persistentDataPath + "/APP/U3DOperationLog.txt";//文件路径
		string[] paths = path.Split ('/');
		// Removes the last path segment to get the folder. For example
		// ".../APP/U3DOperationLog.txt" splits to the last part "U3DOperationLog.txt", and
		// replacing that with an empty string leaves ".../APP/".
		string urls = path.Replace (paths [paths.Length - 1], string.Empty);
		if (!Directory.Exists (urls)) {
			Directory.CreateDirectory(urls);
		}
		FileInfo t = new FileInfo (path);
		StreamWriter sw;
		// The file is created on first use and appended to after that, so earlier entries are kept
		// across runs.
		if (!t.Exists) {
			sw = t.CreateText ();
		} else {
			sw = t.AppendText ();
		}
		sw.WriteLine (logStr);
		// The writer is closed before the first yield, so the log is flushed and the file released
		// before the next frame begins.
		sw.Close();
		sw.Dispose();
		yield return new WaitForEndOfFrame();
		// The drawing engine state is copied into currentProgramData first, so the JSON snapshot
		// below includes it.
		currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
		//生成temporary.txt 这个文件用来记录程序崩溃时的数据
		string jsonvalue = JsonMapper.ToJson (currentProgramData);
		string temporaryPath = Application.persistentDataPath + "/APP/temporary.txt";
		CreateU3dLogFile (temporaryPath,jsonvalue,0);
		yield return 0;
		// Waiting on clearMyMemory delays isWriteTxtEnd until the unload has been started and
		// another frame has passed.
		yield return StartCoroutine(clearMyMemory());
		isWriteTxtEnd = true;
	}
	/// <summary>
	/// Synchronous version of the log write. It flushes every buffered entry at once by joining
	/// them with no separator, so line breaks come only from the entries themselves
	/// (AddCurMemoryLogStrMessage ends each one with "\n").
	/// </summary>
	public void exceptionWriteAllLog(){
		isWriteTxtEnd = false;
		string logStr = string.Join (string.Empty,logStrList.ToArray());
		// The buffer is emptied before the file is opened, so buffered entries are lost from
		// memory even if the write below throws.
		logStrList.Clear ();
		string path = Application.persistentDataPath + "/APP/U3DOperationLog.txt";//文件路径
		string[] paths = path.Split ('/');
		string urls = path.Replace (paths [paths.Length - 1], string.Empty);
		if (!Directory.Exists (urls)) {
			Directory.CreateDirectory(urls);
		}
		FileInfo t = new FileInfo (path);
		StreamWriter sw;
		if (!t.Exists) {
			sw = t.CreateText ();
		} else {
			sw = t.AppendText ();
		}
		sw.WriteLine (logStr);
		sw.Close();
		sw.Dispose();
	}
	//通过名称获取灯光信息
	public static LightDto getLightByName(RoomDto curRoom,string name)
	{
		// Matches on GUID rather than on a display name. There is no break, so with duplicate
		// GUIDs the last match wins, and null is returned when nothing matches.
		// curRoom.addLightList must not be null.
		LightDto lightDto = null;
		foreach (LightDto curLightDto in curRoom.addLightList) {
			if(curLightDto.GUID == name)
			{
				lightDto = curLightDto;
			}
		}
		return lightDto;
	}
	public static GameObject getLightGObjByname(string name){
		// Only direct children of GlobalObject.lightsParent are checked. The last child with the
		// exact name wins, and null is returned if none match.
		GameObject img = null;
		for(int i=0;i<GlobalObject.lightsParent.transform.childCount;i++)
		{
			GameObject curGObj = GlobalObject.lightsParent.transform.GetChild(i).gameObject;
			if(curGObj.name == name)
				img = curGObj;
		}
		return img;
	}
	//重新设置设计图点击点，来解决IOS和Android屏幕参数不同的问题
	public static Vector2 to3DPoint(Vector2 pos)
	{
		// Design points have their origin at the top left, so y is flipped against Screen.height
		// to get Unity's bottom-left screen origin. Off mobile, only the flip is applied.
		if (!isIOSandAndroid ()) {
			return new Vector2 (pos.x,Screen.height-pos.y);
		} else {

			if(currentProgramData.CurUsePort == 1)
			{
				// On port 1 the scale ratios are truncated to whole numbers. For example, a screen
				// 1.5 times the default width scales x by 1, while a screen 2.5 times as wide
				// scales it by 2.
				int proportionX = (int)((float)Screen.width/iOSDefScreenWidth);
				int proportionZ = (int)((float)Screen.height/iOSDefScreenHeight);
				Vector3 posNumIOS = new Vector2 (pos.x*proportionX,Screen.height-pos.y*proportionZ);
				return (Vector2)posNumIOS;
			}
			else
			{
				// On the other ports the float ratio is kept, so a 1.5 times wider screen scales x
				// by 1.5. The z of the Vector3 is 0 and is dropped by the cast back to Vector2.
				Vector3 posNumIOS = new Vector2 (pos.x*((float)Screen.width/iOSDefScreenWidth),Screen.height-pos.y*((float)Screen.height/iOSDefScreenHeight));
				return (Vector2)posNumIOS;
			}
		}
	}
	//------------------资源管理-------------------
	public void addFileURLToUsedProDto(UsedProDto usedProDto,string urlStr)
	{
		// Ignores a null entry, a null URL and duplicates, so fileURLs behaves as a set. A product
		// that has not been created yet therefore silently collects no URLs.
		if (usedProDto != null 
			&& urlStr != null 
			&& !usedProDto.fileURLs.Contains (urlStr)) {
			usedProDto.fileURLs.Add (urlStr);
		}
	}
	//创建产品到资源管理器
	public void createProToUsed(string productID)
	{
		// Gets or creates the entry and increments usedNum. This is the only method here that adds
		// keys to _3DUsedPro. Unlike addProToUsed, it also revives an entry whose count is already
		// 0.
		UsedProDto usedProDto = null;
		//创建资源管理器中的产品数据
		if (shareMethods._3DUsedPro.ContainsKey (productID)) {
			usedProDto = shareMethods._3DUsedPro [productID];
		} else {
			usedProDto = new UsedProDto();
			shareMethods._3DUsedPro.Add (productID, usedProDto);
		}

		usedProDto.usedNum++;
		usedProDto.productID = productID;
	}
	//增加产品的，文件url到UsedProDto
	public void checkProFileURLInUsedPro(Products proDto,int countindex)
	{
		shareMethods.AddLogStrMessage ("checkProFileURLInUsedPro productID = "+(proDto != null ? proDto.ID : null));
		// Empty or null product IDs are rejected before any lookup.
		if (proDto == null || proDto.ID == null || proDto.ID.Length <= 0) {
			shareMethods.AddLogStrMessage ("checkProFileURLInUsedPro productID is null");
			return;
		}
		UsedProDto usedProDto = null;
		if (shareMethods._3DUsedPro.ContainsKey (proDto.ID)) {
			// No entry is created here. If createProToUsed has not run for this ID, usedProDto
			// stays null and addFileURLToUsedProDto ignores every URL below.
			usedProDto = _3DUsedPro [proDto.ID];
		}


		// countindex indexes ModelList, but only Count > 0 is checked, so the caller must pass an
		// index inside the list. The model file URL must be longer than 5 characters, and the
		// makeup texture URLs are collected only when that model URL qualifies.
		if (proDto.ModelList != null
			&& proDto.ModelList.Count > 0
			&&  proDto.ModelList[countindex].U3DFileUrl != null 
			&& proDto.ModelList[countindex].U3DFileUrl != string.Empty && proDto.ModelList[countindex].U3DFileUrl.Length > 5) {

			addFileURLToUsedProDto (usedProDto, proDto.ModelList[countindex].U3DFileUrl);
			if(proDto.ModelList[countindex].ModelMakeUPList != null
				&& proDto.ModelList[countindex].ModelMakeUPList.Count > 0)
			{
				foreach (ProductModelTextures curProModelMake in proDto.ModelList[countindex].ModelMakeUPList) {
					addFileURLToUsedProDto (usedProDto, curProModelMake.ImageU3DUrl);
				}
			}
		}

		// The floor texture URL is checked independently of the model, using the same "longer than
		// 5 characters" rule.
		if(proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
		{
			addFileURLToUsedProDto (usedProDto, proDto.FloorTexturedownloadURL);
		}


		// A PinHua product with no models has no model file, so its image comes from the default
		// price option returned by CSencesController.
		if(proDto.proSort == ProduceSortList.defaultPinHua)
		{
			if(proDto.ModelList == null ||
				(proDto.ModelList != null && proDto.ModelList.Count == 0))
			{
				List<ProductPriceOptionDetails> priceOptions = CSencesController.Instance.fnGetPinHuaPriceOptions(proDto.ID);
				ProductPriceOptionDetails defPrice = CSencesController.Instance.fnGetPinHuaDefaultPriceOption(priceOptions);
				if(defPrice != null)
				{
					addFileURLToUsedProDto(usedProDto,defPrice.ImageU3DUrl);
				}
			}
		}

		shareMethods.AddLogStrMessage ("checkProFileURLInUsedPro end");
	}
	//增加产品数量,
	public void addProToUsed(string proID)
	{
		// Increments only entries that already have usedNum > 0. It never creates an entry and
		// never revives one that has been released.
		shareMethods.AddLogStrMessage ("addProToUsed proID = "+proID);
		UsedProDto usedProDto = null;
		if (shareMethods._3DUsedPro.ContainsKey (proID)) {
			usedProDto = shareMethods._3DUsedPro [proID];
		}
		if (usedProDto != null && usedProDto.usedNum > 0) {
			usedProDto.usedNum++;
		}

		shareMethods.AddLogStrMessage ("addProToUsed end");
	}
	//减少产品数量
	public void removeProToUsed(string proID)
	{
		// Decrements but stops at 0, and unknown IDs are ignored. An entry that reaches 0 stays in
		// _3DUsedPro with its URLs, so the clear methods can still find its files.
		shareMethods.AddLogStrMessage ("removeProToUsed proID = "+proID);
		UsedProDto usedProDto = null;
		if (shareMethods._3DUsedPro.ContainsKey (proID)) {
			usedProDto = shareMethods._3DUsedPro [proID];
		}
		if (usedProDto != null && usedProDto.usedNum > 0) {
			usedProDto.usedNum--;
		}
		shareMethods.AddLogStrMessage ("removeProToUsed end");
	}
	//清除没有使用到的产品
	public void clearAll2DDontUsedPro()
	{
		// An ID is released only if every RoomProductDto carrying it has a DeleteStatus other than
		// 0. For example, for records A(id 7, status 1), B(id 7, status 0) and C(id 7, status 1):
		// A queues 7 with [A], B marks 7 used and drops the queued entry, and C is then skipped
		// because 7 is already used.
		Dictionary<string,List<string>> dontUsedProDic = new Dictionary<string, List<string>> ();
		List<string> usedProIDs = new List<string> ();
		foreach (RoomProductDto roomProDto in currentProgramData.RoomProductDtoList) {
			if(roomProDto.productID != null && roomProDto.productID != string.Empty && roomProDto.productID != "0")
			{
				bool isCanClear = true;
				if(roomProDto.DeleteStatus == 0 || usedProIDs.Contains(roomProDto.productID))
				{
					isCanClear = false;
				}
				if(isCanClear)
				{
					if(dontUsedProDic.ContainsKey(roomProDto.productID))
					{
						dontUsedProDic[roomProDto.productID].Add(roomProDto.gUID);
					}
					else
					{
						List<string> curIDs = new List<string>();
						curIDs.Add(roomProDto.gUID);
						dontUsedProDic.Add(roomProDto.productID,curIDs);
					}
				}
				else
				{
					if(!usedProIDs.Contains(roomProDto.productID))
					{
						usedProIDs.Add (roomProDto.productID);
					}
					if(dontUsedProDic.ContainsKey(roomProDto.productID))
					{
						dontUsedProDic.Remove(roomProDto.productID);
					}
				}
			}
		}
		List<string> allClearProidsL = new List<string> ();
		foreach (string curProid in dontUsedProDic.Keys) {

			allClearProidsL.Add (curProid);
			List<string> roomProDtoGuids = dontUsedProDic[curProid];
			foreach (string curGUID in roomProDtoGuids) {
				// Each queued GUID's game object is destroyed. Its UITexture is unlinked first
				// because Destroy only takes effect at the end of the frame.
				GameObject curProImgGobj = GetProductGObj(curGUID);
				if(curProImgGobj != null)
				{
					if(curProImgGobj.GetComponent<UITexture>() != null)
					{
						curProImgGobj.GetComponent<UITexture>().mainTexture = null;
					}
					Destroy(curProImgGobj);
				}
			}
		}
		string strtemp = string.Join (",",allClearProidsL.ToArray());
		// The comma-joined IDs are mapped by CSencesController to cache keys, and those keys are
		// then dropped from textureAssetDic and downloadedURL.
		List<string> dontUserIDKeys = CSencesController.Instance.fnGetD3ProductDtoOverlookingImgPathByIDs (strtemp);
		foreach (string curProKey in dontUserIDKeys) {
			if(textureAssetDic.ContainsKey(curProKey))
			{
				textureAssetDic[curProKey] = null;
				textureAssetDic.Remove(curProKey);
				downloadedURL.Remove(curProKey);
			}
		}
		dontUsedProDic = null;
		usedProIDs = null;
	}
	//清除没有使用到的产品
	public void clearAll3DDontUsedPro()
	{
		
		// Releases files for every zero-count product. Only textureAssetDic, loaderObjectDic and
		// downloadedURL are changed, never _3DUsedPro, so enumerating its Keys stays valid. The
		// entries and their URL lists are kept.
		shareMethods.AddLogStrMessage ("clearAll3DDontUsedPro");
		if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0) {
			foreach (string curProid in _3DUsedPro.Keys) {

				UsedProDto curProDto = _3DUsedPro [curProid];

				if (curProDto.usedNum == 0 && curProDto.fileURLs!=null && curProDto.fileURLs.Count > 0) {

					foreach (string curFileurl in curProDto.fileURLs) {
						if (textureAssetDic.ContainsKey (curFileurl)) {
							textureAssetDic [curFileurl] = null;
							textureAssetDic.Remove (curFileurl);
							downloadedURL.Remove (curFileurl);
						}
					}

				}
			}
			// This second pass handles loaded objects. A URL held in both caches is removed from
			// both, whereas clearDontUsedProByIDs removes it from only one.
			foreach (string curProid in _3DUsedPro.Keys) {

				UsedProDto curProDto = _3DUsedPro [curProid];

				if (curProDto.usedNum == 0 && curProDto.fileURLs!=null && curProDto.fileURLs.Count > 0) {
					foreach (string curFileurl in curProDto.fileURLs) {
						if (loaderObjectDic.ContainsKey (curFileurl)) {
							loaderObjectDic [curFileurl] = null;
							loaderObjectDic.Remove (curFileurl);
							downloadedURL.Remove (curFileurl);
						}
					}
				}
			}
		}
		shareMethods.AddLogStrMessage ("clearAll3DDontUsedPro end");
	}

	public void clearDontUsedProByIDs(List<string> proIDs,RoomDto room)
	{
		shareMethods.AddLogStrMessage ("clearDontUsedProByIDs begin");
		// Every room in RoomList is passed, whatever its DeleteStatus, except the one matching
		// room.gUID.
		foreach (RoomDto curRoomDto in currentProgramData.RoomList) {
			if(room != null)
			{
				if(curRoomDto.gUID != room.gUID)
				{
					DrawRoomScript.drawRoomScript.ClearOtherRoomObj(curRoomDto,room);
				}
			}
			else
			{
				DrawRoomScript.drawRoomScript.ClearOtherRoomObj(curRoomDto,null);
			}
		}
		if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0) {
			foreach (string curProid in _3DUsedPro.Keys) {
				if(proIDs == null || !proIDs.Contains(curProid))
				{
					UsedProDto curProDto = _3DUsedPro [curProid];
					
					if (curProDto.usedNum == 0 && curProDto.fileURLs!=null && curProDto.fileURLs.Count > 0) {
						
						foreach (string curFileurl in curProDto.fileURLs) {
							// Because of the else-if, a URL found in textureAssetDic is not also
							// removed from loaderObjectDic.
							if (textureAssetDic.ContainsKey (curFileurl)) {
								textureAssetDic.Remove (curFileurl);
								downloadedURL.Remove (curFileurl);
							}
							else if (loaderObjectDic.ContainsKey (curFileurl)) {
								loaderObjectDic.Remove (curFileurl);
								downloadedURL.Remove (curFileurl);
							}
						}
						
					}
				}
			}
		}
		shareMethods.AddLogStrMessage ("clearDontUsedProByIDs end");
	}

	public void displayRenderImgOrPanoramaClearAll3D()
	{
		shareMethods.AddLogStrMessage ("displayRenderImgOrPanoramaClearAll3D");
		// Zeroing every count makes all products eligible, so the call with two nulls frees every
		// tracked file. isClearAll3D records that the scene must be rebuilt later.
		isClearAll3D = true;
		foreach (UsedProDto curUse in shareMethods._3DUsedPro.Values) {
			curUse.usedNum = 0;
		}
		clearDontUsedProByIDs (null,null);
		shareMethods.AddLogStrMessage ("displayRenderImgOrPanoramaClearAll3D end");
	}
	public void closeRenderImgOrPanoramaDisplay3D()
	{
		shareMethods.AddLogStrMessage ("closeRenderImgOrPanoramaDisplay3D");
		// The 3D scene is rebuilt only when a full clear happened and the view is in 3D. The flag
		// is reset in every case.
		if (isClearAll3D && is3D) {
			CUserInterface.fnSetLoading("1");
			shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D go3D");
			DrawRoomScript.drawRoomScript.Go3D (false);
		}
		isClearAll3D = false;
		shareMethods.AddLogStrMessage ("closeRenderImgOrPanoramaDisplay3D end");
	}
	public int getNumTypeByCategoryID(ProduceSortList proSort,int category)
	{
		
		shareMethods.AddLogStrMessage ("getNumTypeByCategoryID");
		// The sort test runs first. Products of sort defaultDiZhuanID, defaultDiBanID,
		// defaultBoDaXian or defaultPinHua get 2 even if isOnlyCreateIn3D would accept their
		// category; otherwise the result is 1 or 0.
		int numType = 0;
		if(proSort == ProduceSortList.defaultDiZhuanID ||
			proSort == ProduceSortList.defaultDiBanID ||
			proSort == ProduceSortList.defaultBoDaXian ||
			proSort == ProduceSortList.defaultPinHua)
		{
			numType = 2;
		}else if(shareMethods.isOnlyCreateIn3D(category))
		{
			numType = 1;
		}
		shareMethods.AddLogStrMessage ("getNumTypeByCategoryID end numType = "+numType);
		return numType;
	}
	/// <summary>
	/// Creates the or remove product number by room.
	/// </summary>
	/// <param name="room">Room.</param>
	/// <param name="isCreate">If set to <c>true</c> is create.</param>
	public void createOrRemoveProductNumByRoom(RoomDto room,bool isCreate)
	{
		// isCreate chooses between createProToUsed and removeProToUsed for every occurrence. An ID
		// counts only when it is non-null, non-empty and not "0". The same product on two walls
		// adds or removes 2, so create and remove calls must see the same room contents or the
		// counts drift. Child items with DeleteStatus 1 are skipped, while the room's own ceiling
		// and floor are always counted.
		if (room == null) {
			return;
		}
		shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom");
		#region
		if (room != null
		    && room.CeilingTex != null
		    && room.CeilingTex.ProductID != null 
		    && room.CeilingTex.ProductID != string.Empty
		    && room.CeilingTex.ProductID != "0") {
			shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom room.CeilingTex");
			if(isCreate){
				shareMethods.createProToUsed (room.CeilingTex.ProductID);
			}
			else{
				shareMethods.removeProToUsed(room.CeilingTex.ProductID);
			}
		}
		if (room != null
		    && room.FloorTex != null 
		    && room.FloorTex.ProductID != null 
		    && room.FloorTex.ProductID != string.Empty
		    && room.FloorTex.ProductID != "0") {
			shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom room.FloorTex");
			if(isCreate)
				shareMethods.createProToUsed (room.FloorTex.ProductID);
			else
				shareMethods.removeProToUsed(room.FloorTex.ProductID);
		}
		if (room != null 
		    && room.BoDaXianList != null 
		    && room.BoDaXianList.Count > 0) {
			shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom room.BoDaXianList ");
			foreach (BoDaXianDto curBoDaXianDto in room.BoDaXianList) {
				if(curBoDaXianDto == null || curBoDaXianDto.DeleteStatus == 1 )
				{
					continue;
				}
				
				// BoDaXianTex is checked for null, like FloorTex below.
				if(curBoDaXianDto.BoDaXianTex != null 
				   && curBoDaXianDto.BoDaXianTex.ProductID != null 
				   && curBoDaXianDto.BoDaXianTex.ProductID != string.Empty 
				   && curBoDaXianDto.BoDaXianTex.ProductID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curBoDaXianDto.BoDaXianTex.ProductID);
					else
						shareMethods.removeProToUsed(curBoDaXianDto.BoDaXianTex.ProductID);
				}
				if(curBoDaXianDto.FloorTex != null 
				   && curBoDaXianDto.FloorTex.ProductID != null 
				   && curBoDaXianDto.FloorTex.ProductID != string.Empty 
				   && curBoDaXianDto.FloorTex.ProductID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curBoDaXianDto.FloorTex.ProductID);
					else
						shareMethods.removeProToUsed(curBoDaXianDto.FloorTex.ProductID);
				}
			}
		}
		// room.WallGUIDList must not be null. Walls that GetWallDataByGUID cannot resolve are
		// skipped.
		if (room != null) {
			shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom room.WallGUIDList");
			foreach (string curWallGUID in room.WallGUIDList) {
				RoomWallDto curWallDto = GetWallDataByGUID (curWallGUID);
				if(curWallDto == null || curWallDto.DeleteStatus == 1 )
				{
					continue;
				}
				
				if(curWallDto.WallMeshATex != null 
				   && curWallDto.WallMeshATex.ProductID != null 
				   && curWallDto.WallMeshATex.ProductID != string.Empty 
				   && curWallDto.WallMeshATex.ProductID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshATex.ProductID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshATex.ProductID);
				}
				if(curWallDto.WallMeshBTex != null 
				   && curWallDto.WallMeshBTex.ProductID != null 
				   && curWallDto.WallMeshBTex.ProductID != string.Empty 
				   && curWallDto.WallMeshBTex.ProductID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshBTex.ProductID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshBTex.ProductID);
				}
				// Line products are stored as plain ID strings on the wall, not inside a texture
				// object.
				if(curWallDto.WallMeshATiJiaoXianID != null 
				   && curWallDto.WallMeshATiJiaoXianID != string.Empty 
				   && curWallDto.WallMeshATiJiaoXianID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshATiJiaoXianID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshATiJiaoXianID);
				}
				if(curWallDto.WallMeshBTiJiaoXianID != null 
				   && curWallDto.WallMeshBTiJiaoXianID != string.Empty 
				   && curWallDto.WallMeshBTiJiaoXianID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshBTiJiaoXianID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshBTiJiaoXianID);
				}
				
				if(curWallDto.WallMeshADingXianID != null 
				   && curWallDto.WallMeshADingXianID != string.Empty 
				   && curWallDto.WallMeshADingXianID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshADingXianID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshADingXianID);
				}
				if(curWallDto.WallMeshBDingXianID != null 
				   && curWallDto.WallMeshBDingXianID != string.Empty 
				   && curWallDto.WallMeshBDingXianID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curWallDto.WallMeshBDingXianID);
					else
						shareMethods.removeProToUsed(curWallDto.WallMeshBDingXianID);
				}
				if(curWallDto.YaoXianList != null && curWallDto.YaoXianList.Count > 0)
				{
					foreach(YaoXianDto curYaoXianDto in curWallDto.YaoXianList)
					{
						if(curYaoXianDto == null || curYaoXianDto.DeleteStatus == 1 )
						{
							continue;
						}
						if(curYaoXianDto.YaoXianTex.ProductID != null 
						   && curYaoXianDto.YaoXianTex.ProductID != string.Empty 
						   && curYaoXianDto.YaoXianTex.ProductID != "0")
						{
							if(isCreate)
								shareMethods.createProToUsed (curYaoXianDto.YaoXianTex.ProductID);
							else
								shareMethods.removeProToUsed(curYaoXianDto.YaoXianTex.ProductID);
						}
						if(curYaoXianDto.WallTex != null 
						   && curYaoXianDto.WallTex.ProductID != null 
						   && curYaoXianDto.WallTex.ProductID != string.Empty 
						   && curYaoXianDto.WallTex.ProductID != "0")
						{
							if(isCreate)
								shareMethods.createProToUsed (curYaoXianDto.WallTex.ProductID);
							else
								shareMethods.removeProToUsed(curYaoXianDto.WallTex.ProductID);
						}
					}
				}
			}
		}
		if (room != null) {
			shareMethods.AddLogStrMessage ("createOrRemoveProductNumByRoom room.RoomProductDtoGUIDList");
			// Products are resolved through GetProductDataByGUID. Unresolved products and those
			// with DeleteStatus 1 are not counted.
			foreach (string curRoomProDtoGUID in room.RoomProductDtoGUIDList) {
				RoomProductDto curRoomProDto = GetProductDataByGUID (curRoomProDtoGUID);
				if(curRoomProDto == null || curRoomProDto.DeleteStatus == 1 )
				{
					continue;
				}
			
				if(curRoomProDto.productID != null 
				   && curRoomProDto.productID != string.Empty 
				   && curRoomProDto.productID != "0")
				{
					if(isCreate)
						shareMethods.createProToUsed (curRoomProDto.productID);
					else
						shareMethods.removeProToUsed(curRoomProDto.productID);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Gets the remove product I ds by room.
	/// </summary>
	/// <returns>The remove product I ds by room.</returns>
	/// <param name="room">Room.</param>
	public List<string> getRemoveProductIDsByRoom(RoomDto room)
	{
		// Follows the same traversal and ID rules as createOrRemoveProductNumByRoom, but collects
		// the IDs instead of changing counts. Duplicates are kept, one per occurrence, and a null
		// room gives an empty list.
		List<string> productIDs = new List<string>();
		if (room == null) {
			return productIDs;
		}
		if (room.CeilingTex != null  && room.CeilingTex.ProductID != null 
			 && room.CeilingTex.ProductID != string.Empty 
			 && room.CeilingTex.ProductID != "0") {
			productIDs.Add (room.CeilingTex.ProductID);
		}
		if (room.FloorTex != null && room.FloorTex.ProductID != null 
			 && room.FloorTex.ProductID != string.Empty 
			 && room.FloorTex.ProductID != "0") {
			productIDs.Add (room.FloorTex.ProductID);
		}
		if (room.BoDaXianList != null && room.BoDaXianList.Count > 0) {
			foreach (BoDaXianDto curBoDaXian in room.BoDaXianList) {
				if (curBoDaXian == null || curBoDaXian.DeleteStatus == 1 ) {
					continue;
				}
				
				if (curBoDaXian.BoDaXianTex != null && curBoDaXian.BoDaXianTex.ProductID != null 
				    && curBoDaXian.BoDaXianTex.ProductID != string.Empty 
				    && curBoDaXian.BoDaXianTex.ProductID != "0") {
					productIDs.Add (curBoDaXian.BoDaXianTex.ProductID);
				}
				if (curBoDaXian.FloorTex != null && curBoDaXian.FloorTex != null 
				    && curBoDaXian.FloorTex.ProductID != null 
				    && curBoDaXian.FloorTex.ProductID != string.Empty 
				    && curBoDaXian.FloorTex.ProductID != "0") {
					productIDs.Add (curBoDaXian.FloorTex.ProductID);
				}
			}
		}
		// Walls whose data is not found are skipped, like in the room product loop below.
		foreach (string curWallGUID in room.WallGUIDList) {
			RoomWallDto curWallDto = GetWallDataByGUID (curWallGUID);
			if (curWallDto == null || curWallDto.DeleteStatus == 1 ) {
				continue;
			}
			
			if (curWallDto.WallMeshATex != null && curWallDto.WallMeshATex.ProductID != null 
			    && curWallDto.WallMeshATex.ProductID != string.Empty 
			    && curWallDto.WallMeshATex.ProductID != "0") {
				productIDs.Add (curWallDto.WallMeshATex.ProductID);
			}
			if (curWallDto.WallMeshBTex != null && curWallDto.WallMeshBTex.ProductID != null 
			    && curWallDto.WallMeshBTex.ProductID != string.Empty 
			    && curWallDto.WallMeshBTex.ProductID != "0") {
				productIDs.Add (curWallDto.WallMeshBTex.ProductID);
			}
			if (curWallDto.WallMeshATiJiaoXianID != null && curWallDto.WallMeshATiJiaoXianID != string.Empty 
			    && curWallDto.WallMeshATiJiaoXianID != "0") {
				productIDs.Add (curWallDto.WallMeshATiJiaoXianID);
			}
			if (curWallDto.WallMeshBTiJiaoXianID != null && curWallDto.WallMeshBTiJiaoXianID != string.Empty 
			    && curWallDto.WallMeshBTiJiaoXianID != "0") {
				productIDs.Add (curWallDto.WallMeshBTiJiaoXianID);
			}

			if (curWallDto.WallMeshADingXianID != null && curWallDto.WallMeshADingXianID != string.Empty 
			    && curWallDto.WallMeshADingXianID != "0") {
				productIDs.Add (curWallDto.WallMeshADingXianID);
			}
			if (curWallDto.WallMeshBDingXianID != null && curWallDto.WallMeshBDingXianID != string.Empty 
			    && curWallDto.WallMeshBDingXianID != "0") {
				productIDs.Add (curWallDto.WallMeshBDingXianID);
			}
			if (curWallDto.YaoXianList != null && curWallDto.YaoXianList.Count > 0) {
				foreach (YaoXianDto curYaoXianDto in curWallDto.YaoXianList) {
					if (curYaoXianDto.DeleteStatus == 1) {
						continue;
					}
					if (curYaoXianDto.YaoXianTex.ProductID != null 
					    && curYaoXianDto.YaoXianTex.ProductID != string.Empty 
					    && curYaoXianDto.YaoXianTex.ProductID != "0") {
						productIDs.Add (curYaoXianDto.YaoXianTex.ProductID);
					}
					if (curYaoXianDto.WallTex != null && curYaoXianDto.WallTex.ProductID != null 
					    && curYaoXianDto.WallTex.ProductID != string.Empty 
					    && curYaoXianDto.WallTex.ProductID != "0") {
						productIDs.Add (curYaoXianDto.WallTex.ProductID);
					}
				}
			}
		}
		// Product GUIDs that GetProductDataByGUID cannot resolve are left out.
		foreach (string curRoomProDtoGUID in room.RoomProductDtoGUIDList) {
			RoomProductDto curRoomProDto = GetProductDataByGUID (curRoomProDtoGUID);
			if (curRoomProDto != null) {
				if (curRoomProDto.DeleteStatus == 1) {
					continue;
				}
				
				if (curRoomProDto.productID != null 
				    && curRoomProDto.productID != string.Empty 
				    && curRoomProDto.productID != "0") {
					productIDs.Add (curRoomProDto.productID);
				}
			}
		}
		return productIDs;
	}
	/// <summary>
	/// 清理内存
	/// </summary>
	/// <returns>The my memory.</returns>
	IEnumerator clearMyMemory()
	{
		// One frame passes on each side of Resources.UnloadUnusedAssets. The operation it returns
		// is not yielded on, so the coroutine ends without waiting for the unload to finish.
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
	}
	public static LightDto createDefaultLight(){

		// Each call gets a new GUID, so several default lights never share a key in
		// getLightByName. Type, brightness and color come from the shared static defaults.
		LightDto curLightDto = new LightDto ();
		curLightDto.GUID = System.Guid.NewGuid ().ToString ();
		curLightDto.lightType = defaultSheDengType; 
		curLightDto.brightness = defaultSheDengBrightness;
		curLightDto.color = defaultSheDengColor; 
		curLightDto.angle = 0;
		// The height comes from the comment's own label of height above the floor; the size is
		// stored as the string "500_500".
		curLightDto.marginFloor = 1600;//灯距地高度 
		curLightDto.size = "500_500";
		return curLightDto;
	}


	public static LightDto createDefaultWindowLight(){

		// Only the type, brightness, color and angleX 90 are set; every other field keeps the
		// LightDto default.
		LightDto curLightDto = new LightDto ();
		curLightDto.GUID = System.Guid.NewGuid ().ToString ();
		curLightDto.lightType = defaultMianGuangType;
		curLightDto.brightness = defaultMianGuangBrightness;
		curLightDto.color = defaultMianGuangColor;
		curLightDto.angleX = 90;
		return curLightDto;
	}

	public void deleteDefaultLightByProGUID(string proGUID)
	{
		// Does nothing when no default-light markers exist. Rooms with DeleteStatus 1 are skipped.
		if(currentProgramData.addedDefLightProGUID != null)
		{
			foreach (RoomDto room in currentProgramData.RoomList) {
				if(room.DeleteStatus == 1)
					continue;
				if(room.addLightList != null && room.addLightList.Count > 0)
				{
					// Walking backwards lets entries be removed without shifting the indices still
					// to be visited.
					for(int j = room.addLightList.Count - 1;j >= 0;j--)
					{
						LightDto curLightDto = room.addLightList[j];
						if(curLightDto.productGUID != null
						   && curLightDto.productGUID == proGUID)
						{
							room.addLightList.Remove(curLightDto);
							if(currentProgramData.addedDefLightProGUID.Contains(proGUID))
							{
								currentProgramData.addedDefLightProGUID.Remove(proGUID);
							}
							// Both marker forms are removed: the bare product GUID and the
							// room-specific form. For product "p" in room "r", that is "p" and
							// "p_r".
							if(currentProgramData.addedDefLightProGUID.Contains(proGUID+"_"+room.gUID))
							{
								currentProgramData.addedDefLightProGUID.Remove(proGUID+"_"+room.gUID);
							}
						}
					}
				}
			}
		}
	}
	public static string getSmallImageNameByName(string name)
	{
		string smallName = string.Empty;
		// Drops any folder and inserts "_s" before the extension. For example "img/photo.jpg"
		// becomes "photo_s.jpg", and a null name gives an empty string.
		if (name != null) {
			string extensionStr = Path.GetExtension (name);
			smallName = Path.GetFileNameWithoutExtension (name);
			smallName = smallName + "_s" +  extensionStr;
		}
		return smallName;
	}

	public void check3DQiangShiPoint(GameObject _3DGObj,RoomProductDto _roomProDto)
	{
		// Runs only for products attached to a real wall. Floor and ceiling markers and wall GUIDs
		// of 5 characters or fewer are excluded.
		if (_3DGObj != null
			&& _roomProDto != null 
			&& _roomProDto.wallGUID != null
			&& _roomProDto.wallGUID.Length > 5
			&& !_roomProDto.wallGUID.Contains ("_3DFloor")
			&& !_roomProDto.wallGUID.Contains ("_3DCeil")) {
			List<string> wallProGUIDs = new List<string>();
			foreach (RoomProductDto curRoomProDto in currentProgramData.RoomProductDtoList) {
				if(curRoomProDto  == null || curRoomProDto.DeleteStatus == 1)
				{
					continue;
				}
				// Products whose GUID appears in the object's name are skipped, so the object does
				// not count itself. The list that remains holds the other live products on the
				// same wall.
				if(_3DGObj.name.Contains(curRoomProDto.gUID))
				{
					continue;
				}
				if(curRoomProDto.wallGUID == _roomProDto.wallGUID )
				{
					wallProGUIDs.Add(curRoomProDto.gUID);
				}
			}
			// The local position is saved so it can be restored if no surface stops the ray.
			Vector3 posTem = new Vector3(_3DGObj.transform.localPosition.x,_3DGObj.transform.localPosition.y,_3DGObj.transform.localPosition.z);
			
			bool isRuan = true;
			// Translate works in the object's own space. The ray starts 5 units in front of the
			// object and points backwards for 100 units, so it covers the original spot and up to
			// 95 units behind it.
			_3DGObj.transform.Translate (Vector3.forward * 5);
			RaycastHit[] hits = Physics.RaycastAll (_3DGObj.transform.localPosition,-_3DGObj.transform.forward, 100);
			// Physics.RaycastAll returns hits in no guaranteed order, so this loop follows array
			// order, not distance.
			foreach (RaycastHit hit in hits) {
				if (hit.collider.CompareTag ("Furniture")) {
					// A furniture hit snaps the object to that point. The loop stops there only if
					// the hit object's grandparent is another product on the same wall with the
					// same y rotation.
					_3DGObj.transform.position = hit.point;
					if(hit.transform.parent != null && hit.transform.parent.parent != null)
					{
						bool isBreak = false;
						foreach(string curGUID in wallProGUIDs)
						{
							if(hit.transform.parent.parent.name.Contains(curGUID)){
								if(hit.transform.parent.parent.localRotation.eulerAngles.y == _3DGObj.transform.localRotation.eulerAngles.y)
								{
									isBreak = true;
									isRuan = false;
									break;
								}
							}
						}
						if(isBreak)
						{
							break;
						}
					}
				} else if (hit.collider.CompareTag ("Wall")
					&& hit.collider.transform.parent.name == _roomProDto.wallGUID) {
					// A hit on the product's own wall, found through the collider's parent name,
					// snaps the object to the wall and ends the search.
					_3DGObj.transform.position = hit.point;
					isRuan = false;
					break;
				}
			}
			if (isRuan) {
				// If nothing stopped the ray, the saved position is restored, which also undoes
				// any furniture snaps made in the loop.
				_3DGObj.transform.localPosition = posTem;
			}
			Products pro = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
			float distance = 0;
			if (!isRuan) {
				// The product is fetched even when no offset is applied. Some sorts divide
				// ModelList[0].Weight, so those products need at least one model.
				switch(pro.proSort)
				{
				case ProduceSortList.defaultZaoXinQiang:
				{
					// Half of Weight / exceptNum / 10. For example, with Weight 200 and exceptNum
					// 100: 200 / 100 / 10 / 2 = 0.1 units forward.
					distance = (float)pro.ModelList[0].Weight / exceptNum / 10 / 2;
					break;
				}
				case ProduceSortList.default3DWallParentID:
				case ProduceSortList.defaultShiGaoXian:
					distance = 0;
					break;
				case ProduceSortList.defaultChuangLianID:
				{
					distance = (float)pro.ModelList[0].Weight / exceptNum / 10 / 2;
					break;
				}
				case ProduceSortList.defaultJiaYing:
					distance = 0.01f;
					break;
				case ProduceSortList.defultYangTai:
					distance = 0.01f;
					break;
				case ProduceSortList.defaultMenID:
				case ProduceSortList.defaultChuangID:
				case ProduceSortList.defaultLuoDiChuangID:
					// Doors and windows move backwards by half of Weight / exceptNum divided by
					// furnitureScale, which sets them into the wall rather than in front of it.
					distance = - ((float)pro.ModelList[0].Weight / exceptNum) / furnitureScale / 2;

					break;
				default:
					break;
				}
			}
			_3DGObj.transform.Translate (Vector3.forward * distance);
			// The extra 0.001 forward is applied even when the position was restored.
			_3DGObj.transform.Translate (Vector3.forward * 0.001f);
			
			// Stores the local x and z multiplied by exceptNum as "x_z". For example, x 1.5 and z
			// -2 with exceptNum 100 give "150_-200".
			_roomProDto.coordinate = (_3DGObj.transform.localPosition.x * exceptNum).ToString () 
				+ "_" + (_3DGObj.transform.localPosition.z * exceptNum).ToString ();
		}

	}
}
