using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Works through the static downloadManage set in Awake, and every loader runs as a coroutine on
/// this component, so destroying it or deactivating its GameObject stops downloads in flight.
/// </summary>
public class DownloadManage : MonoBehaviour
{
    /// <summary>
    /// FIFO of download entries with the keys URLStr, myCallBack, UserInfo and ErrorNum that have
    /// not started yet; FixedUpdate always takes index 0.
    /// </summary>
    [HideInInspector]
	public List<Dictionary<string,object>> waitingLoadList = new List<Dictionary<string, object>>();
	/// <summary>
	/// Entries whose downloadByURL coroutine is running, capped by maxLoadingNum. An entry stays
	/// here through its retries and leaves only when a loader or the final failure branch removes
	/// it, so while any entry remains every completion check in FixedUpdate keeps waiting.
	/// </summary>
	[HideInInspector]
	public List<Dictionary<string,object>> loadingList = new List<Dictionary<string, object>>();
	/// <summary>
	/// Requests whose UrlStr was already claimed in ShareMethods.downloadedURL when they were
	/// added. They download nothing and wait until FixedUpdate finds their asset in a cache or sees
	/// every download idle. These entries carry no ErrorNum.
	/// </summary>
	[HideInInspector]
    public List<Dictionary<string, object>> dontDownloadList = new List<Dictionary<string, object>>();
	/// <summary>
	/// userInfoDic objects of finished requests, added by checkProductDownloadEnd and handed to
	/// callbackFun oldest first, one per FixedUpdate tick.
	/// </summary>
	public List<Dictionary<string,object>> callbackList = new List<Dictionary<string, object>>();
    [HideInInspector]
    public static DownloadManage downloadManage;
    /// <summary>
    /// While true, addDownloadURL ignores new requests, FixedUpdate starts no downloads and runs no
    /// callbacks, and callbackFun returns at once; the house-load completion branch sets it back to
    /// false.
    /// </summary>
    public bool isCancelGo3D;
	private int callbacktimer ;
	/// <summary>
	/// Counts FixedUpdate ticks with all four lists empty while a texture quality change is
	/// pending.
	/// </summary>
	private int downloadEndTimer ;
	private static Dictionary<string,int> ft ;
	private static Dictionary<string,int> fu ;
	/// <summary>
	/// FixedUpdate starts a new download only while loadingList holds fewer entries than this.
	/// </summary>
	private int maxLoadingNum = 2;
	private void Awake(){
		downloadManage = this;
	}
	
	/// <summary>
	/// Drives the queue on the fixed timestep, and the order matters: start one download, settle
	/// parked requests, run one callback, then test the global loading flags. Every flag test
	/// requires all four lists to be empty.
	/// </summary>
	private void FixedUpdate()
    {
		if (!isCancelGo3D) {
			// Starts at most one download per tick, and only while ShareMethods.isWriteTxtEnd is
			// true. With a limit of 2 and three queued entries, the first two ticks start entries
			// one and two, and the third entry waits until one of them leaves loadingList.
			if (waitingLoadList.Count > 0 && ShareMethods.shareMethods.isWriteTxtEnd && loadingList.Count < maxLoadingNum) {
				try {
					// The entry moves into loadingList before its coroutine starts, so the limit
					// check on the next tick already counts it.
					Dictionary<string,object> currentDic = waitingLoadList [0];
					loadingList.Add (currentDic);
					waitingLoadList.RemoveAt (0);
					StartCoroutine (downloadByURL (currentDic));
				} catch (Exception ex) {
					ShareMethods.shareMethods.AddLogStrMessage ("download catch error = " + ex.Message);
				}
			}
			
			if (dontDownloadList.Count > 0) {
				// Iterates a copy because checkProductDownloadEnd, called at the end of each pass,
				// removes finished requests from dontDownloadList.
				var dontDownloadListTemp = new List<Dictionary<string,object>> (dontDownloadList);
			
				foreach (Dictionary<string,object> dontDownloadFileDic in dontDownloadListTemp) {
					Dictionary<string,object> dontDownloadUserInfoDic = dontDownloadFileDic ["UserInfo"] as Dictionary< string,object>;
					string functionType = dontDownloadUserInfoDic ["FunctionType"] as string;
					if (functionType == "downloadShaderAsset") {
						string urlStr = dontDownloadUserInfoDic ["UrlStr"] as string;
						// Shader requests resolve against ShareMethods.loadedMaterial, whose keys
						// are the local shader paths used as UrlStr.
						if (ShareMethods.loadedMaterial.ContainsKey (urlStr)) {
							Dictionary<string,int> dontDownloadStatus = dontDownloadUserInfoDic ["DownloadStatus"] as Dictionary<string,int>;
							if (dontDownloadStatus.ContainsKey (urlStr)) {
								dontDownloadStatus [urlStr] = 1;
							}
						} else if (waitingLoadList.Count == 0 && loadingList.Count == 0 && !ShareMethods.loadedMaterial.ContainsKey (urlStr)) {
							Dictionary<string,int> dontDownloadStatus = dontDownloadUserInfoDic ["DownloadStatus"] as Dictionary<string,int>;
							if (dontDownloadStatus.ContainsKey (urlStr)) {
								dontDownloadStatus [urlStr] = 2;
							}
						}
					} else {
						string urlStr = dontDownloadUserInfoDic ["UrlStr"] as string;

						// Other types count as done once their key is in either the model cache or
						// the texture cache.
						if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (urlStr) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							Dictionary<string,int> dontDownloadStatus = dontDownloadUserInfoDic ["DownloadStatus"] as Dictionary<string,int>;
							if (dontDownloadStatus.ContainsKey (urlStr)) {
								dontDownloadStatus [urlStr] = 1;
							}
						} else if (waitingLoadList.Count == 0 && loadingList.Count == 0 && !ShareMethods.shareMethods.loaderObjectDic.ContainsKey (urlStr) && !ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							Dictionary<string,int> dontDownloadStatus = dontDownloadUserInfoDic ["DownloadStatus"] as Dictionary<string,int>;
							// The loaders never cache a file whose isDisplay is false, so its
							// absence is expected; such a file is marked done rather than failed.
							bool isDisplay = true;
							if (dontDownloadUserInfoDic.ContainsKey ("isDisplay")) {
								object isDisplayObject = dontDownloadUserInfoDic ["isDisplay"];
								// isDisplay is stored as an object, so it is read through ToString
								// and bool.Parse; a value other than True or False throws here.
								isDisplay = bool.Parse (isDisplayObject.ToString ());
							}
							if (dontDownloadStatus.ContainsKey (urlStr)) {
								if (isDisplay) {
									dontDownloadStatus [urlStr] = 2;
								} else {
									dontDownloadStatus [urlStr] = 1;
								}
							}
						}
					}
					// Once all shown files are resolved, this call removes the entry from
					// dontDownloadList, so the entry is not evaluated again on later ticks.
					checkProductDownloadEnd (dontDownloadUserInfoDic);
				}
			}
			
			// Only one callback runs per tick, so a batch of finished requests is spread over
			// several ticks.
			if (callbackList.Count > 0) {
				callbacktimer = 0;
				Dictionary<string,object> callbackDic = callbackList [0];
				callbackFun (callbackDic);
				// The entry is removed only after callbackFun returns; if a delegate throws, the
				// rest of this tick is skipped and the same entry is tried again on the next tick.
				callbackList.Remove (callbackDic);
			} 
		}  
			
		// The blocks below close global loading states, and each one waits until dontDownloadList,
		// waitingLoadList, loadingList and callbackList are all empty.
		if (DrawRoomScript.drawRoomScript != null) {
			// Clears IntelligenceIsPut's isZhiNengBaiFang as soon as all four lists are empty,
			// whether or not a house load is running.
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0 && IntelligenceIsPut.current.isZhiNengBaiFang)
			{
				IntelligenceIsPut.current.isZhiNengBaiFang = false ;
			}
			// A house load whose products are all in is first reported by DrawRoomScript.Update (_HouseLoadingComplete).
			if(DrawRoomScript.drawRoomScript.loadScene && !(DrawRoomScript.drawRoomScript.beginLoad && DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0) && dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
			{
				if(IntelligenceIsPut.current.isZhiNengBaiFang){
					IntelligenceIsPut.current.isZhiNengBaiFang = false ;
				}
				// Ends a house load: it reports loading "0" through CUserInterface, destroys the
				// placeholder boxes, clears both DrawRoomScript load flags and lifts isCancelGo3D
				// so that later requests are accepted again.
				CUserInterface.fnSetLoading ( "0" ) ;
				destroyLoadingBoxGObj();
				DrawRoomScript.drawRoomScript.loadScene = false;
				DrawRoomScript.drawRoomScript.beginLoad = false;
				isCancelGo3D = false;

				// In 3D, after the layout download check and fnfinishLoad3D, each entry recorded
				// in willDownloadedShiPin is passed to setShiPinHeightOrBedding with its value and
				// URL, now that the room's products have loaded.
				if(ShareMethods.is3D){
                    CSencesController.Instance.CheckHouseLayoutDownloadStatus();
                    CSencesController.Instance.fnfinishLoad3D();
					if(ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count>0){
						ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
						foreach(string willChangeURL in ShareMethods.shareMethods.willDownloadedShiPin.Keys){
							DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[willChangeURL],willChangeURL);
						}
						ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
					}
				}

				// Turns ToCSpriteShareMethods.setOnTap off once the house load has completed.
				ToCSpriteShareMethods.current.setOnTap = false;

				// isCloseSetLightGo3D holds fnCloseSetLightEnd back until this load completes; the
				// flag is cleared first, so the call fires once.
				if(CHouse3D.cHouse3D.isCloseSetLightGo3D){
					CHouse3D.cHouse3D.isCloseSetLightGo3D = false;
					CSencesController.Instance.fnCloseSetLightEnd();
				}
			}
		}

		// isBeginLoadSuDa stays set until the four lists drain. fnQuickCopyShowroomLoadComplete
		// then runs once, and the current product is selected through FastLoadShowRoom's 2D or 3D
		// method, chosen by ShareMethods.is3D.
		if(ShareMethods.shareMethods != null && ShareMethods.shareMethods.isBeginLoadSuDa)
		{
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
			{
				ShareMethods.shareMethods.isBeginLoadSuDa = false;
				CSencesController.Instance.fnQuickCopyShowroomLoadComplete();
				if(!ShareMethods.is3D)
					FastLoadShowRoom.current.CurrentChoose2DProduct();
				else
					FastLoadShowRoom.current.CurrentChoose3DProduct();
				CUserInterface.fnSetLoading ( "0" ) ;
			}
		}
		// isCreat3DZuHe also waits for DownloadAndCreateAssect._3DLoadingBoxDic to empty before
		// the flag is cleared and loading "0" is reported.
		if(DownloadAndCreateAssect.downloadAndCreateAssect != null && DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe)
		{
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0 && callbackList.Count == 0)
			{
				CUserInterface.fnSetLoading ( "0" ) ;
				DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe = false;
			}
		}
		// A texture quality change ends once downloads are idle and CHouse3D has no objects left
		// in waitingSetTexGObjs.
		if(CHouse3D.cHouse3D != null && CHouse3D.cHouse3D.changeTextureQuality)
		{
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)	{
				downloadEndTimer ++;
				if(CHouse3D.cHouse3D.waitingSetTexGObjs.Count == 0){
					CHouse3D.cHouse3D.changeTextureQuality = false ;
					CUserInterface.fnSetLoading ( "0" ) ;
				}else if(downloadEndTimer>50){
					downloadEndTimer = 0 ;
					CHouse3D.cHouse3D.waitingSetTexGObjs.Clear();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Runs the requester's delegate for one finished request and reads the arguments back out of
	/// userInfoDic. It checks the caches again first, so a delegate is skipped when its asset is
	/// missing. For product requests it passes isFileNotDisplay as the delegate's isError.
	/// </summary>
	private void callbackFun(Dictionary<string,object> userInfoDic)
	{
		// Returns at once for a null entry or while isCancelGo3D is set; FixedUpdate still removes
		// the entry afterwards.
		if(userInfoDic != null && !isCancelGo3D)
		{
			Dictionary<string,int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string,int>;
			string urlStr = userInfoDic["UrlStr"] as string;
			bool isFileNotDisplay = false;
			// isFileNotDisplay turns true when any file of the request failed (status 2) and the
			// request carries isDisplay, unless the failed file is this entry's own displayed
			// UrlStr. Example: for an entry of A with isDisplay true, the status {isCallBack:0,
			// A:1, B:2} gives true, and {A:2} alone gives false.
			foreach(string downURLStr in downloadStatus.Keys)
			{
				if(downURLStr == "isCallBack")
					continue;
				if(downloadStatus[downURLStr] == 2 && userInfoDic.ContainsKey("isDisplay"))
				{
					object isDisplayObject = userInfoDic["isDisplay"];
					bool isDisplay = bool.Parse(isDisplayObject.ToString());
					if(isDisplay && downURLStr == urlStr)
					{
					}else
						isFileNotDisplay = true;
				}else
				{
				}
			}
			if(userInfoDic.ContainsKey("FunctionType"))
			{
				ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end");
				switch(userInfoDic ["FunctionType"] as string)
				{
				case "downLoadProductDtoAsset":
					downLoadProductDtoAssetCallback downLoadProductDtoAssetAlterDelegate = userInfoDic ["DownloadCallBack"] as downLoadProductDtoAssetCallback;
					// The delegate runs only when it has the expected product-callback type and
					// all three context keys are present; otherwise the request ends without any
					// call.
					if (downLoadProductDtoAssetAlterDelegate != null && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("RoomProDto") && userInfoDic.ContainsKey ("WaitingGUID")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downLoadProductDtoAsset");
						Products proDto = userInfoDic ["ProDto"] as Products;
						RoomProductDto roomProDto = userInfoDic ["RoomProDto"] as RoomProductDto;
						string waitingGUID = userInfoDic ["WaitingGUID"] as string;
						// ProDto, RoomProDto and WaitingGUID are handed back exactly as
						// downLoadProductDtoAsset stored them.
						downLoadProductDtoAssetAlterDelegate (proDto, roomProDto, isFileNotDisplay, waitingGUID);
					}
					break;
				case "downloadTestureAsset2":
					DownLoadTextureCallBack downLoadCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadTextureCallBack;
					if (downLoadCallBackDelegate != null && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("TextureGObj") && userInfoDic.ContainsKey ("isDisplay")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadTestureAsset2");
						Products proDto = userInfoDic ["ProDto"] as Products;
						GameObject textureGObj = userInfoDic ["TextureGObj"] as GameObject;
						// For textures the delegate is called only when the URL is in
						// textureAssetDic and isDisplay is true; otherwise the request ends with
						// no call.
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							bool isDisplay = true;
							if (userInfoDic.ContainsKey ("isDisplay")) {
								object isDisplayObject = userInfoDic ["isDisplay"];
								isDisplay = bool.Parse (isDisplayObject.ToString ());
							}
							if (isDisplay) {
								downLoadCallBackDelegate (ShareMethods.shareMethods.textureAssetDic [urlStr], textureGObj, proDto, urlStr);
							}
						}
					}
					break;
				case "downloadLinMoTestureAsset":
					DownLoadTextureCallBack downloadlinmodelAssetCallBackTo = userInfoDic ["DownloadCallBack"] as DownLoadTextureCallBack;
					// Requests from downloadLinMoTestureAsset pass null as the product, and only
					// the GameObject key is required here.
					if (downloadlinmodelAssetCallBackTo != null && userInfoDic.ContainsKey ("TextureGObj")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadLinMoTestureAsset");
						GameObject textureGObj = userInfoDic ["TextureGObj"] as GameObject;
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							downloadlinmodelAssetCallBackTo (ShareMethods.shareMethods.textureAssetDic [urlStr], textureGObj, null, urlStr);
						}
					}
					break;
				case "downloadModelAssetCallBackTo":
					DownLoadModelCallBackTo downLoadModelCallBackToAlterDelegate = userInfoDic ["DownloadCallBack"] as DownLoadModelCallBackTo;
					// The model must already be in loaderObjectDic; a failed download therefore
					// never reaches this delegate.
					if (downLoadModelCallBackToAlterDelegate != null && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("FurData") && userInfoDic.ContainsKey ("FurInfo3D") && ShareMethods.shareMethods.loaderObjectDic.ContainsKey (urlStr)) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadModelAssetCallBackTo");
						ProductModels proDto = userInfoDic ["ProDto"] as ProductModels;
						FurnitureData furData = userInfoDic ["FurData"] as FurnitureData;
						FurnitureInfo3D furInfo3D = userInfoDic ["FurInfo3D"] as FurnitureInfo3D;
						UnityEngine.Object loadedObject = ShareMethods.shareMethods.loaderObjectDic [urlStr];
						// Each callback gets its own instance of the cached object, placed at
						// furLocation with x on the X axis, y on the Z axis and height 0, and
						// named GUID plus "_3D". downloadModelAssetCallBackTo builds the clone the
						// same way when the model was already cached. proDto is passed twice, once
						// as proDto and once as modelData.
						GameObject cloneObj = Instantiate (loadedObject) as GameObject;
						cloneObj.transform.position = new Vector3 (furData.furLocation.x, 0, furData.furLocation.y);
						cloneObj.name = furData.GUID + "_3D";
						ShareMethods.ModificationObjCollider (cloneObj);
						downLoadModelCallBackToAlterDelegate (proDto, cloneObj, furData, furInfo3D, proDto);
					}
					break;
				case "downloadShaderAsset":
					DownLoadShaderCallBack downLoadMatCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadShaderCallBack;
					if (downLoadMatCallBackDelegate != null && userInfoDic.ContainsKey ("ShaderGObj")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadShaderAsset");
						GameObject matGObj = userInfoDic ["ShaderGObj"] as GameObject;
						// The material cache is keyed by the local shader path, which
						// downloadShaderAsset stored as UrlStr.
						if (ShareMethods.loadedMaterial.ContainsKey (urlStr)) {
							downLoadMatCallBackDelegate (ShareMethods.loadedMaterial [urlStr], matGObj,urlStr);
						}
					}
					break;
				case "downloadPanoramaAsset":
					DownLoadPanoramaCallBack downLoadPanoramaCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadPanoramaCallBack;
					if (downLoadPanoramaCallBackDelegate != null && userInfoDic.ContainsKey ("PanoramaGObj")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadPanoramaAsset");
						GameObject panoramaObj = userInfoDic ["PanoramaGObj"] as GameObject;
						// The panorama delegate receives only the cached texture and the
						// GameObject stored as PanoramaGObj.
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							downLoadPanoramaCallBackDelegate (ShareMethods.shareMethods.textureAssetDic [urlStr],panoramaObj);
						}
					}
					break;
				case "downloadCustomTestureAsset2":
					DownLoadCustomTextureCallBack downLoadCustomTextureCallBack = userInfoDic ["DownloadCallBack"] as DownLoadCustomTextureCallBack;
					if (downLoadCustomTextureCallBack != null && userInfoDic.ContainsKey ("CustomGObj")) {
						ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end downloadCustomTestureAsset2");
						GameObject customGObj = userInfoDic ["CustomGObj"] as GameObject;
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							downLoadCustomTextureCallBack (ShareMethods.shareMethods.textureAssetDic [urlStr],customGObj);
						}
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Delegates that requesters pass in; each receives the cached asset together with the
	/// GameObject or data the requester supplied.
	/// </summary>
	public delegate void DownLoadTextureCallBack(Texture2D tex,GameObject obj,Products proLocal,string downloadURL);
	public delegate void DownLoadModelCallBackTo(ProductModels proDto,GameObject obj,FurnitureData furD ,FurnitureInfo3D furInfo3D, ProductModels modelData);
	public delegate void DownLoadShaderCallBack(Material mat,GameObject obj,string downloadUrl);
	public delegate void DownLoadPanoramaCallBack(Texture2D tex,GameObject obj);
	public delegate void DownLoadCustomTextureCallBack(Texture2D tex,GameObject obj);
	/// <summary>
	/// Signature of the per-download completion handler; every request method in this class passes
	/// myCallBack.
	/// </summary>
	public delegate void downloadByURLCallBack(WWW www ,Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic);
	/// <summary>
	/// isError carries callbackFun's isFileNotDisplay; the all-cached path in
	/// downLoadProductDtoAsset passes false.
	/// </summary>
	public delegate void downLoadProductDtoAssetCallback(Products proDto,RoomProductDto roomProDto,bool isError,string waitingGUID);
	
	/// <summary>
	/// url is what WWW loads, either a local path or the remote address, while
	/// userInfoDic["UrlStr"] is the key used for deduplication and caching. The first request for a
	/// key claims it in ShareMethods.downloadedURL and is queued. Later requests for that key are
	/// parked on dontDownloadList when isAddDontDownload is true and dropped otherwise. Loaders
	/// release the key on failure or for a file that is not displayed, so it can be requested
	/// again.
	/// </summary>
	public void addDownloadURL(string url, Dictionary< string,object> userInfoDic , downloadByURLCallBack myCallBack  ,bool isAddDontDownload)
	{
		if (!isCancelGo3D) {
            string urlStr = userInfoDic["UrlStr"] as string;
			if (!ShareMethods.downloadedURL.Contains (urlStr)) {
				ShareMethods.downloadedURL.Add (urlStr);
				Dictionary<string,object> downloadDic = new Dictionary<string,object> ();
				downloadDic.Add ("URLStr", url);
				downloadDic.Add ("myCallBack", myCallBack);
				downloadDic.Add ("UserInfo", userInfoDic);
				// ErrorNum is stored as a string and counts the retries made by downloadByURL.
				downloadDic.Add ("ErrorNum", "0");
				waitingLoadList.Add (downloadDic);
			} else if (isAddDontDownload) {
                Dictionary<string,object> downloadDic = new Dictionary<string,object> ();
                downloadDic.Add ("URLStr", url);
                downloadDic.Add ("myCallBack", myCallBack);
                downloadDic.Add ("UserInfo", userInfoDic);
                dontDownloadList.Add(downloadDic);
            }
        }
	}
	
	IEnumerator downloadByURL(Dictionary<string,object> downloadDic) {
		
		string url = downloadDic ["URLStr"] as string;
		if (url != null) {
			downloadByURLCallBack myCallBack = downloadDic ["myCallBack"] as downloadByURLCallBack;
			if (myCallBack != null) {
				WWW _www = new WWW (url);
				yield return _www;
				yield return new WaitForEndOfFrame ();
				
				bool isDownloadError = true;
				if (_www.error == null && _www.isDone) {
					Dictionary<string,object> userInfoDicDownload = downloadDic ["UserInfo"] as Dictionary<string,object>;
					// ResourceSize is stored as an object, so it is parsed through ToString; a
					// missing key throws here.
					object resourceSizeStr = userInfoDicDownload ["ResourceSize"];
					int resourceSize = int.Parse (resourceSizeStr.ToString ());
					if (resourceSize <= 0) {
						isDownloadError = false;
					} else if (resourceSize == _www.bytes.Length) {
						isDownloadError = false;
					}
				}
				
				// On success, control passes to myCallBack, and the loader it picks is responsible
				// for removing the entry from loadingList.
				if (!isDownloadError) {
					Dictionary<string,object> userInfoDic = downloadDic ["UserInfo"] as Dictionary<string,object>;
					myCallBack (_www, userInfoDic, downloadDic);
				} else {
					string errorNumStr = downloadDic ["ErrorNum"] as string;
					int errorNum = int.Parse (errorNumStr);
					// A retry keeps the entry in loadingList, so a retrying download still holds
					// one of the two slots. ErrorNum 0, 1 and 2 retry; at 3 the request gives up.
					if (errorNum < 3) {
						errorNum++;
						downloadDic ["ErrorNum"] = errorNum + "";
						StartCoroutine (downloadByURL (downloadDic));
					} else {
						Dictionary<string,object> userInfoDic = downloadDic ["UserInfo"] as Dictionary<string,object>;
						string downloadURL = downloadDic ["URLStr"] as string;
						// On final failure the file is marked 2 in the shared status, the request
						// is evaluated again at the end of the frame, and its key is released from
						// downloadedURL so that a new request can try again.
						if (userInfoDic.ContainsKey ("DownloadStatus")) {
							Dictionary<string, int> dontDownloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string, int>;
							string urlStr = userInfoDic ["UrlStr"] as string;
							if (downloadURL == url) {
								dontDownloadStatus [urlStr] = 2;
							}
							yield return new WaitForEndOfFrame ();
							checkProductDownloadEnd (userInfoDic);
							ShareMethods.downloadedURL.Remove (urlStr);
						}
						
                        
                        // Iterates a copy because the yields below let FixedUpdate and other
                        // loaders change dontDownloadList. Parked entries whose loader URL equals
                        // the failed one are marked failed. Every parked entry that has a
                        // DownloadStatus gets its key released and is evaluated again.
                        var temp = new List<Dictionary<string,object>> (dontDownloadList);
                        
                        foreach (Dictionary<string,object> dontDownload in temp) {
                            string dontDownloadurl = dontDownload ["URLStr"] as string;
                            Dictionary<string,object> dontDownloadUserInfoDic = dontDownload ["UserInfo"] as Dictionary<string,object>;
                            
                            if (dontDownloadUserInfoDic.ContainsKey ("DownloadStatus")) {
                                Dictionary<string, int> dontDownloadStatus = dontDownloadUserInfoDic["DownloadStatus"] as Dictionary<string, int>;
                                string dontUrlStr = dontDownloadUserInfoDic ["UrlStr"] as string;
                                if (dontDownloadurl == url) {
                                    dontDownloadStatus [dontUrlStr] = 2;
                                }
                                yield return new WaitForEndOfFrame ();
                                
                                ShareMethods.downloadedURL.Remove (dontUrlStr);
                                checkProductDownloadEnd (dontDownloadUserInfoDic);
                            }
                            
                        }
						// The entry leaves loadingList only after the parked entries are handled,
						// so FixedUpdate's completion checks keep waiting until then.
						loadingList.Remove (downloadDic);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sends a successful download on by FunctionType. Shader requests and button images get their
	/// own coroutines, and every other type goes to the threaded loader
	/// downLoadEndCreateAssetBundleAsync. These routes end by removing downloadDic from
	/// loadingList.
	/// </summary>
	void myCallBack(WWW _www ,Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic)
	{

		string functionType = userInfoDic ["FunctionType"] as string;
		if(functionType == "downloadShaderAsset"){
			StartCoroutine (shaderDownloadEndCreateAssetBundle (_www, userInfoDic, downloadDic));
		}else if(functionType == "downloadButtonImageUrl"){
			StartCoroutine (downLoadThreeDListImageEndSaveFile (_www, userInfoDic, downloadDic));
		}else{
			downLoadEndCreateAssetBundleAsync(_www,userInfoDic,downloadDic);
		}
	}
	
	
	
	/// <summary>
	/// Decides whether a request is finished by scanning its shared DownloadStatus, and if so
	/// queues its userInfoDic on callbackList. It is called after every file result, from loaders,
	/// final failures and FixedUpdate. It can therefore run many times for one request, which is
	/// why the isCallBack flag and the removal from dontDownloadList exist.
	/// </summary>
	void checkProductDownloadEnd(Dictionary<string,object> userInfoDic)
	{
		if (userInfoDic != null) {
			Dictionary<string,int> downloadStatus = userInfoDic  ["DownloadStatus"] as Dictionary<string,int>;
			string urlStr = userInfoDic  ["UrlStr"] as string;
			bool isFinishDownload = true;
			bool shouldDisplay = false;
			bool isFileNotDisplay = false;
			// A pending file (0) blocks completion unless AllFileDisplayStatus maps it to false.
			// Example with files A (shown) and B (hidden): {A:1, B:0} is finished, while {A:0,
			// B:1} is not.
			foreach (string str in downloadStatus.Keys) {
				if (str == "isCallBack")
					continue;
				if (downloadStatus [str] == 0) {
					bool isShouldDisplay = true;
					if(userInfoDic.ContainsKey ("AllFileDisplayStatus")){
						Dictionary<string,bool> AllFileDisplayStatusDic = userInfoDic  ["AllFileDisplayStatus"] as Dictionary<string,bool>;
						if(AllFileDisplayStatusDic.ContainsKey(str)){
							isShouldDisplay = AllFileDisplayStatusDic[str] ;
						}
					}
					
					if(isShouldDisplay)
						isFinishDownload = false;
				}
				// shouldDisplay turns true when a failed file is one this request shows: either
				// the request has no isDisplay key, or isDisplay is true and the failed key is
				// this entry's UrlStr. It then keeps the texture, panorama and custom callbacks
				// from being queued.
				if (downloadStatus [str] == 2) {
					if (userInfoDic.ContainsKey ("isDisplay")) {
						object isDisplayObject = userInfoDic ["isDisplay"];
						bool isDisplay = bool.Parse (isDisplayObject.ToString ());
						if (isDisplay && str == urlStr) {
							shouldDisplay = true;
						} else {
							isFileNotDisplay = true;
						}
					} else {
						shouldDisplay = true;
					}
				}
			}
			
			// A finished request leaves dontDownloadList. The match is by reference to the same
			// userInfoDic object, and only the first match is removed.
			if (isFinishDownload && dontDownloadList.Count > 0) {
                var dontDownloadListTemp = new List<Dictionary<string,object>> (dontDownloadList);
                
                foreach (Dictionary<string,object> dontDownloadFileDic in dontDownloadListTemp) {
                    Dictionary<string,object> dontDownloadUserInfoDic = dontDownloadFileDic ["UserInfo"] as Dictionary<string,object>;
                    if (dontDownloadUserInfoDic == userInfoDic) {
                        dontDownloadList.Remove (dontDownloadFileDic);
                        break;
                    }
                }
			}
			
               
			// isCallBack, present only in downLoadProductDtoAsset requests, makes queuing
			// one-shot. The first finished check flips 1 to 0, and any later check is treated as
			// not finished, as is any check made before the files are done. All files of one
			// product share this dictionary, so only one of them queues the callback.
			if (downloadStatus.ContainsKey ("isCallBack")) {
				if (downloadStatus ["isCallBack"] == 1 && isFinishDownload){
					downloadStatus ["isCallBack"] = 0;
				}else{
					isFinishDownload = false;
				}
			}
               

			// These cases only queue the request; the delegate itself runs later in callbackFun,
			// which reads the caches again. The delegate and the keys it needs must be present, or
			// nothing is queued.
			if (isFinishDownload && userInfoDic.ContainsKey ("FunctionType")) {
			
				ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end");
				switch (userInfoDic ["FunctionType"] as string) { 
				case "downLoadProductDtoAsset":
					downLoadProductDtoAssetCallback downLoadProductDtoAssetAlterDelegate = userInfoDic ["DownloadCallBack"] as downLoadProductDtoAssetCallback;
					if (downLoadProductDtoAssetAlterDelegate != null && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("RoomProDto") && userInfoDic.ContainsKey ("WaitingGUID")) {
						Products proDto = userInfoDic ["ProDto"] as Products;
						RoomProductDto roomProDto = userInfoDic ["RoomProDto"] as RoomProductDto;
						string waitingGUID =  userInfoDic ["WaitingGUID"] as string;
						callbackList.Add(userInfoDic);
					}
					break;
				case "downloadTestureAsset2":
				// Both texture request types share this check. downloadLinMoTestureAsset requests
				// store ProDto as null, but the key exists, so ContainsKey still passes.
				case "downloadLinMoTestureAsset":
					DownLoadTextureCallBack downLoadCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadTextureCallBack;
					if (downLoadCallBackDelegate != null && !shouldDisplay && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("TextureGObj")) {
						Products proDto = userInfoDic ["ProDto"] as Products;
						GameObject textureGObj = userInfoDic ["TextureGObj"] as GameObject;
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							bool isDisplay = true;
							if (userInfoDic.ContainsKey ("isDisplay")) {
								object isDisplayObject = userInfoDic ["isDisplay"];
								isDisplay = bool.Parse (isDisplayObject.ToString ());
							}
							if (isDisplay) {
								callbackList.Add(userInfoDic);
							}
						}
					}
					break;
				case "downloadModelAssetCallBackTo":
					DownLoadModelCallBackTo downLoadModelCallBackToAlterDelegate = userInfoDic ["DownloadCallBack"] as DownLoadModelCallBackTo;
					if (downLoadModelCallBackToAlterDelegate != null && userInfoDic.ContainsKey ("ProDto") && userInfoDic.ContainsKey ("FurData") && userInfoDic.ContainsKey ("FurInfo3D")) {
						ProductModels proDto = userInfoDic ["ProDto"] as ProductModels;
						FurnitureData furData = userInfoDic ["FurData"] as FurnitureData;
						FurnitureInfo3D furInfo3D = userInfoDic ["FurInfo3D"] as FurnitureInfo3D;
						callbackList.Add(userInfoDic);
					}
					break;
				case "downloadShaderAsset":
					DownLoadShaderCallBack downLoadMatCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadShaderCallBack;
					if (downLoadMatCallBackDelegate != null && userInfoDic.ContainsKey ("ShaderGObj")) {
						GameObject matGObj = userInfoDic ["ShaderGObj"] as GameObject;
						// A shader request is queued only when its material reached
						// loadedMaterial; a failed shader produces no callback.
						if (ShareMethods.loadedMaterial.ContainsKey (urlStr)) {
							callbackList.Add(userInfoDic);
						}
					}
					break;
				case "downloadPanoramaAsset":
					DownLoadPanoramaCallBack downLoadPanoramaCallBackDelegate = userInfoDic ["DownloadCallBack"] as DownLoadPanoramaCallBack;
					if (downLoadPanoramaCallBackDelegate != null && !shouldDisplay && userInfoDic.ContainsKey ("PanoramaGObj")) {
						GameObject panoramaObj = userInfoDic ["PanoramaGObj"] as GameObject;
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							callbackList.Add(userInfoDic);
						}
					}
					break;
				case "downloadCustomTestureAsset2":
					DownLoadCustomTextureCallBack downLoadCustomTextureCallBack = userInfoDic ["DownloadCallBack"] as DownLoadCustomTextureCallBack;
					if (downLoadCustomTextureCallBack != null && !shouldDisplay && userInfoDic.ContainsKey ("CustomGObj")) {
						GameObject customGObj = userInfoDic ["CustomGObj"] as GameObject;
						if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (urlStr)) {
							callbackList.Add(userInfoDic);
						}
					}
					break;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Stores a downloaded button image at ReturnChoosePath(UrlStr, product ID) and writes only
	/// when no file is there yet. It then disposes the WWW and removes the entry from loadingList
	/// one frame later. These entries carry no DownloadStatus or callback, so nothing else is
	/// notified.
	/// </summary>
	IEnumerator downLoadThreeDListImageEndSaveFile(WWW _www, Dictionary<string,object> userInfoDic, Dictionary<string,object> downloadDic)
	{
		ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile");
		string url = userInfoDic ["UrlStr"] as string;
		Products proDto = userInfoDic ["ProDto"] as Products;
		string localURL = ShareMethods.ReturnChoosePath (url,proDto.ID);
		string downloadURLStr = _www.url;
		FileInfo t = new FileInfo(localURL.Replace("file://",string.Empty));
		if (_www.error == null && _www.isDone) 
		{
			if(!t.Exists){
				ShareMethods.CreateAssetsFile(localURL.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}
		}else if (!string.IsNullOrEmpty(_www.error)) {
			
		}
		_www.Dispose ();
		yield return 0;
		loadingList.Remove (downloadDic);
		ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile end");
	}
	
	/// <summary>
	/// Handles shader downloads. url is the local shader path from downloadShaderAsset, so the file
	/// is written there and the same string keys loadedMaterial. The bytes are AES-decrypted with
	/// ShareMethods.key_3D and loaded as a bundle, and its mainAsset is cast to Material. Any
	/// failure marks the file 2, drops a cached material for this key and deletes the local file,
	/// so a later request downloads it fresh.
	/// </summary>
	IEnumerator shaderDownloadEndCreateAssetBundle(WWW _www ,Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic) 
	{
		byte[] encryptedData = null;
		Dictionary<string,int> downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string,int>;
		string url = userInfoDic ["UrlStr"] as string;
		object resourceSizeStr = userInfoDic ["ResourceSize"];
		int resourceSize = int.Parse (resourceSizeStr.ToString ());
		
		bool isError = true;

		long localFileSize = 0;
		if (_www.error == null && _www.isDone) {
			isError = false;
			FileInfo t = new FileInfo(url.Replace("file://",string.Empty));
			if(t.Exists){
				localFileSize = t.Length;
			}

			// Disk-write rules: with a known size, write when the bytes match it and the file is
			// missing or has a different length; with size 0 or less, write only when no file
			// exists. Example: size 2048, 2048 bytes received and 1900 bytes on disk, so the file
			// is rewritten; a 2048-byte file is left alone.
			if(resourceSize > 0 && resourceSize == _www.bytes.Length && !t.Exists)
			{
				ShareMethods.CreateAssetsFile(url.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}else if(resourceSize > 0 && resourceSize == _www.bytes.Length && t.Length != resourceSize)
			{
				ShareMethods.CreateAssetsFile(url.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}else if(resourceSize <= 0 && !t.Exists){
				ShareMethods.CreateAssetsFile(url.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}
			
			ShareMethods.shareMethods.AddLogStrMessage ("shader _www.url = " + _www.url +" _www.bytes =" +_www.bytes.Length + " resourceSize = " + resourceSize + " localFileSize = " + localFileSize );
			encryptedData = _www.bytes;
			AssetBundle assetbundles = null; 
			AssetBundleCreateRequest request = null; 
			
			
			if (encryptedData != null) {
				byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData,ShareMethods.key_3D);	
				if(decryptedData != null)
				{
					request = AssetBundle.LoadFromMemoryAsync(decryptedData);
					yield return request;				 
					assetbundles = request.assetBundle;
					if(assetbundles != null && assetbundles.mainAsset != null)
					{
						Material mat = (Material)assetbundles.mainAsset;
						if(!ShareMethods.loadedMaterial.ContainsKey(url))
						{
							ShareMethods.loadedMaterial.Add(url,mat) ;
						}
						
						// Unload(false) frees the bundle but keeps the loaded Material, which
						// stays referenced in loadedMaterial.
						assetbundles.Unload(false);
						assetbundles = null;  
					}


					if (downloadStatus.ContainsKey (url)) {
						downloadStatus [url] = 1;
					}
				}else
				{
					isError = true;
				}
			} else {
				isError = true;
			}
			
		} else {
			isError = true;
		}
		
		
		if(isError)
		{
			ShareMethods.shareMethods.AddLogStrMessage("shaderDownloadEndCreateAssetBundle error");
			if (downloadStatus.ContainsKey (url)) {
				downloadStatus [url] = 2;
			}
			if(ShareMethods.loadedMaterial.ContainsKey(url))
			{
				ShareMethods.loadedMaterial.Remove(url) ;
			}
			ShareMethods.DeleteAssetsFile(url.Replace("file://",string.Empty));
		}
		// Waits for the end of the frame, then evaluates the request again and frees its loading
		// slot.
		yield return new WaitForEndOfFrame ();
		checkProductDownloadEnd (userInfoDic);
		loadingList.Remove (downloadDic);
	}
	
	void downLoadEndCreateAssetBundleAsync(WWW _www ,Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic) 
	{
		string localURL = "";
		string UrlType = userInfoDic ["UrlType"] as string;
		string url = userInfoDic ["UrlStr"] as string;
		object resourceSizeStr = userInfoDic ["ResourceSize"];
		int resourceSize = int.Parse (resourceSizeStr.ToString ());

		Products proDto = null ;
		ProductModels modelDto = null;
		
		Dictionary<string,int> downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string,int>;
		
		string downloadURLStr = _www.url;
		string functionType = userInfoDic ["FunctionType"] as string;
		bool isDisplay = true ;
		// Local path by type: product and texture files go under the product ID, or under no ID
		// when ProDto is null. downloadLinMoTestureAsset files use the URL itself, models use the
		// model ID and panoramas the FangAnID. Custom textures use the Furnitures path with that
		// folder swapped for CustomerImages. For the first two types isDisplay is read without a
		// check, because both of their request methods always set it.
		switch (functionType) {
		case "downLoadProductDtoAsset":
		case "downloadTestureAsset2":
			proDto = userInfoDic ["ProDto"] as Products;
			if (proDto == null) {
				localURL = ShareMethods.ReturnChoosePath (url,string.Empty);
			} else {
				localURL = ShareMethods.ReturnChoosePath (url,proDto.ID);
			}
			
			object isDisplayObject = userInfoDic ["isDisplay"];
			isDisplay = bool.Parse (isDisplayObject.ToString ());
			break;
		case "downloadLinMoTestureAsset":
			localURL = url;
			break;
		case "downloadModelAssetCallBackTo":
			modelDto = userInfoDic ["ProDto"] as ProductModels;
			localURL = ShareMethods.ReturnChoosePath (url,modelDto.ID);
			break;
		case "downloadPanoramaAsset":
			string fangAnID = userInfoDic ["FangAnID"] as string;
			localURL = ShareMethods.ReturnPanoramaChoosePath (url, fangAnID);
			break;
		case "downloadCustomTestureAsset2":
			localURL = ShareMethods.ReturnChoosePath (url,string.Empty);
			localURL = localURL.Replace("/Furnitures/","/CustomerImages/");
			break;
		default:
			localURL = string.Empty;
			break;
		}
		
		// t describes the local file before anything is written; it decides whether to write and
		// which file to delete on failure.
		FileInfo t = new FileInfo(localURL.Replace("file://",string.Empty));

		
		long localFileSize = 0;
		
		bool isError = true;
		
		if (_www.error == null && _www.isDone) 
		{
			if(t.Exists){
				localFileSize = t.Length;
			}
			
			// The bytes are read from WWW on the main thread before the background task starts,
			// and that task works only on this array.
			byte[] encryptedData = _www.bytes;
			Loom.RunAsync(()=>{
				// Uses the same disk-write rules as the shader loader: with a known size, write
				// when the size matches and the file is missing or differs; with an unknown size,
				// write only when no file exists.
				if (resourceSize > 0 && resourceSize == encryptedData.Length && !t.Exists) {
					ShareMethods.CreateAssetsFile (localURL.Replace ("file://", string.Empty), encryptedData, encryptedData.Length);
				} else if (resourceSize > 0 && resourceSize == encryptedData.Length && t.Exists && t.Length != resourceSize) {
					ShareMethods.CreateAssetsFile (localURL.Replace ("file://", string.Empty), encryptedData, encryptedData.Length);
				} else if (resourceSize <= 0 && !t.Exists) {
					ShareMethods.CreateAssetsFile (localURL.Replace ("file://", string.Empty), encryptedData, encryptedData.Length);
				}
				// When there is an originalGUID, a panorama is also stored under the house layout
				// ID from CSencesController. For the IPadProductShowRoom entrance no lookup is
				// made and the ID stays 0, and ID 0 means no copy. An existing copy is kept.
				if(functionType == "downloadPanoramaAsset" 
				   && ShareMethods.currentProgramData.originalGUID != null 
				   && ShareMethods.currentProgramData.originalGUID != string.Empty 
				   && ShareMethods.currentProgramData.originalGUID.Length > 0)
				{
					int currentCodeID = 0;
					if(ShareMethods.currentProgramData.CurUsePort == ShareMethods.EProClickEntrance.IPadProductShowRoom){
						
					}else{
						currentCodeID = CSencesController.Instance.GetHouseLayoutIDByGUID(ShareMethods.currentProgramData.originalGUID);
					}
					if(currentCodeID != 0)
					{
						string panoramaLocalURLStr = ShareMethods.ReturnPanoramaChoosePath (url, currentCodeID + string.Empty);
						FileInfo panotsLocalURLStr = new FileInfo(panoramaLocalURLStr.Replace("file://",string.Empty));
						if (!panotsLocalURLStr.Exists) 
						{
                            ShareMethods.CreateAssetsFile(panoramaLocalURLStr.Replace("file://",string.Empty),encryptedData,encryptedData.Length);
						}
					}
				}
				
				isError = false;
				
				// UrlType "1" is a model bundle: it is decrypted here, then decryptedFileByData is
				// started on the main thread. A null decrypt result reaches the finisher with
				// isError true.
				if (UrlType == "1") {
					AssetBundle assetbundles = null; 
					AssetBundleCreateRequest request = null;
					byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData,ShareMethods.key_3D);	
					if(decryptedData != null)
					{
						Loom.QueueOnMainThread(()=>{
							StartCoroutine(decryptedFileByData(_www,UrlType,isDisplay,encryptedData,decryptedData,userInfoDic,downloadDic,localURL,downloadURLStr,t));
						});
					}else
					{
						isError = true;
						encryptedData = null;
						decryptedData = null;
						Loom.QueueOnMainThread(()=>{
							downLoadEndCreateAssetBundleIsError(userInfoDic,downloadDic,isError,localURL,downloadURLStr,t);
						});
					}
				}else if (UrlType == "2") {
				if (url.ToLower ().Contains (".jpg")
					|| url.ToLower ().Contains (".png")
					|| url.ToLower ().Contains (".jpeg")
					|| url.ToLower ().Contains (".JPEG")) {
					Loom.QueueOnMainThread(()=>{
						// A hidden image is not cached, and its key is released from downloadedURL
						// so that a later request can fetch it again.
						if(isDisplay){
							Texture2D temp = _www.texture ;
							if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
								ShareMethods.shareMethods.textureAssetDic.Add (url, temp);
							}
						}else{
							ShareMethods.downloadedURL.Remove (url);
						}
						if (downloadStatus.ContainsKey (url)) {
							downloadStatus [url] = 1;
						}
						// isError is false on this path, so the finisher only evaluates the
						// request again and frees the loading slot.
						downLoadEndCreateAssetBundleIsError(userInfoDic,downloadDic,isError,localURL,downloadURLStr,t);
						_www.Dispose ();
					});
				} else {
					byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData,ShareMethods.key_3D);	
					if(decryptedData != null)
					{
						Loom.QueueOnMainThread(()=>{
							StartCoroutine(decryptedFileByData(_www,UrlType,isDisplay,encryptedData,decryptedData,userInfoDic,downloadDic,localURL,downloadURLStr,t));
						});
					}else
					{
						isError = true;
						encryptedData = null;
						decryptedData = null;
						Loom.QueueOnMainThread(()=>{
							downLoadEndCreateAssetBundleIsError(userInfoDic,downloadDic,isError,localURL,downloadURLStr,t);
							_www.Dispose ();
						});
					}
				}
				}
				return ;
			});
		} else if (!string.IsNullOrEmpty(_www.error)) {
			// A reported WWW error skips the background work and goes straight to the finisher
			// with isError true.
			isError = true;
			downLoadEndCreateAssetBundleIsError(userInfoDic,downloadDic,isError,localURL,downloadURLStr,t);
			_www.Dispose ();
		}
	}

	/// <summary>
	/// Main-thread half of the threaded loader. It loads already-decrypted bytes as an asset
	/// bundle, stores the main asset in the matching cache, and reports to the shared finisher
	/// whether a model bundle failed to load.
	/// </summary>
	IEnumerator decryptedFileByData(WWW _www ,string UrlType ,bool isDisplay,byte[] encryptedData,byte[] decryptedData,
	                                Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic,string localURL,
	                                string downloadURLStr,FileInfo t){

		string url = userInfoDic ["UrlStr"] as string;
		Dictionary<string,int> downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string,int>;
		
		bool isBundleError = false;
		if (UrlType == "1") {
			AssetBundleCreateRequest request = null;
			request = AssetBundle.LoadFromMemoryAsync (decryptedData);
			yield return request;
			AssetBundle bundle = request.assetBundle;
			// A null bundle becomes the error flag for the finisher, which overwrites the status 1
			// set below with 2 and deletes the local file.
			isBundleError = bundle == null;
			
			// The model cache keeps the first mainAsset stored for a URL; a later load of the same
			// key is unloaded without being stored.
			if (!isBundleError && !ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url)) {
				ShareMethods.shareMethods.loaderObjectDic.Add (url, bundle.mainAsset);
			}
			if (!isBundleError) {
				bundle.Unload (false);
			}
			bundle = null;
			request = null ;
			
			if (downloadStatus.ContainsKey (url)) {
				downloadStatus [url] = 1;
			}
			
		} else if (UrlType == "2") {
			// A hidden texture file has been written to disk but is never loaded; its key is
			// released from downloadedURL instead.
			if (isDisplay) {
				AssetBundleCreateRequest request = null;
				request = AssetBundle.LoadFromMemoryAsync (decryptedData);
				yield return request;
				AssetBundle assetbundles = request.assetBundle;
				
				if (assetbundles != null && assetbundles.mainAsset != null) {
					ShareMethods.shareMethods.AddLogStrMessage ("texture assetbundles != null");
					Texture2D texturevalue = (Texture2D)assetbundles.mainAsset;
					if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
						ShareMethods.shareMethods.textureAssetDic.Add (url, texturevalue);
					}
					assetbundles.Unload (false);
					assetbundles = null; 
					ShareMethods.shareMethods.AddLogStrMessage ("texture assetbundles != null end");
				}
				request = null;
				
			} else {
				ShareMethods.downloadedURL.Remove (url);
			}
			if (downloadStatus.ContainsKey (url)) {
				downloadStatus [url] = 1;
			}
		}
		
		
		encryptedData = null;
		decryptedData = null;
		
		// Waits for the end of the frame before the finisher, and disposes the WWW last.
		yield return new WaitForEndOfFrame ();
		downLoadEndCreateAssetBundleIsError(userInfoDic,downloadDic,isBundleError,localURL,downloadURLStr,t);
		_www.Dispose ();
	}

	
	void downLoadEndCreateAssetBundleIsError(Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic,bool isError,string localURL,string downloadURLStr,FileInfo t)
	{
		Dictionary<string,int> downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string,int>;
		string url = userInfoDic ["UrlStr"] as string;
		
		if(isError)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundle error");
			if (downloadStatus.ContainsKey (url)) {
				downloadStatus [url] = 2;
			}
			string loadURL = userInfoDic ["UrlStr"] as string;
			// Releasing the key lets a later request for the same URL download it again instead of
			// being parked.
			ShareMethods.downloadedURL.Remove (loadURL);
			
			string error_file_url = null;
			if (t.Exists) {
				error_file_url = localURL;
				ShareMethods.shareMethods.AddLogStrMessage ("downloadProOverlookingImg t.Exists wwwLoaderURL = " + error_file_url);
			} else {
				error_file_url = downloadURLStr;
				ShareMethods.shareMethods.AddLogStrMessage ("downloadProOverlookingImg !!! t.Exists wwwLoaderURL = " + error_file_url);
			}
			ShareMethods.DeleteAssetsFile (error_file_url.Replace ("file://", string.Empty));
		}
		
		
		checkProductDownloadEnd (userInfoDic);
		loadingList.Remove (downloadDic);
	}
	
	/// <summary>
	/// Single coroutine that does on the main thread what downLoadEndCreateAssetBundleAsync and
	/// decryptedFileByData do together. It uses the same local path rules, disk-write rules and
	/// panorama copy, then decrypts and loads models into loaderObjectDic and textures into
	/// textureAssetDic. Its error handling matches downLoadEndCreateAssetBundleIsError, and it ends
	/// by evaluating the request again and leaving loadingList.
	/// </summary>
	IEnumerator downLoadEndCreateAssetBundle(WWW _www ,Dictionary<string,object> userInfoDic ,Dictionary<string,object> downloadDic) 
	{
		string UrlType = userInfoDic ["UrlType"] as string;
		string url = userInfoDic ["UrlStr"] as string;
		object resourceSizeStr = userInfoDic ["ResourceSize"];
		int resourceSize = int.Parse (resourceSizeStr.ToString ());
		
		Products proDto = null ;
		ProductModels modelDto = null;
		
		Dictionary<string,int> downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string,int>;
		
		string downloadURLStr = _www.url;
		string functionType = userInfoDic ["FunctionType"] as string;
		bool isDisplay = true ;
		
		string localURL = "";
		switch (functionType) {
		case "downLoadProductDtoAsset":
		case "downloadTestureAsset2":
			proDto = userInfoDic ["ProDto"] as Products;
			if (proDto == null) {
				localURL = ShareMethods.ReturnChoosePath (url,string.Empty);
			} else {
				localURL = ShareMethods.ReturnChoosePath (url,proDto.ID);
			}
			
			object isDisplayObject = userInfoDic ["isDisplay"];
			isDisplay = bool.Parse (isDisplayObject.ToString ());
			break;
		case "downloadLinMoTestureAsset":
			localURL = url;
			break;
		case "downloadModelAssetCallBackTo":
			modelDto = userInfoDic ["ProDto"] as ProductModels;
			localURL = ShareMethods.ReturnChoosePath (url,modelDto.ID);
			break;
		case "downloadPanoramaAsset":
			string fangAnID = userInfoDic ["FangAnID"] as string;
			localURL = ShareMethods.ReturnPanoramaChoosePath (url, fangAnID);
			break;
		case "downloadCustomTestureAsset2":
			localURL = ShareMethods.ReturnChoosePath (url,string.Empty);
			localURL = localURL.Replace("/Furnitures/","/CustomerImages/");
			break;
		default:
			localURL = string.Empty;
			break;
		}
		
		
		FileInfo t = new FileInfo(localURL.Replace("file://",string.Empty));
		
		
		long localFileSize = 0;
		
		bool isError = true;
		
		if (_www.error == null && _www.isDone) 
		{

			if(t.Exists){
				localFileSize = t.Length;
			}


			isError = false;
			
			if(resourceSize > 0 && resourceSize == _www.bytes.Length && !t.Exists)
			{
				ShareMethods.CreateAssetsFile(localURL.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}else if(resourceSize > 0 && resourceSize == _www.bytes.Length && t.Exists&& t.Length != resourceSize)
			{
				ShareMethods.CreateAssetsFile(localURL.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}else if(resourceSize <= 0 && !t.Exists){
				ShareMethods.CreateAssetsFile(localURL.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
			}
			
			if(functionType == "downloadPanoramaAsset" && ShareMethods.currentProgramData.originalGUID != null && ShareMethods.currentProgramData.originalGUID != string.Empty && ShareMethods.currentProgramData.originalGUID.Length > 0)
			{
				int currentCodeID = 0;
				if(ShareMethods.currentProgramData.CurUsePort == ShareMethods.EProClickEntrance.IPadProductShowRoom){

				}else{
					currentCodeID = CSencesController.Instance.GetHouseLayoutIDByGUID(ShareMethods.currentProgramData.originalGUID);
				}
				if(currentCodeID != 0)
				{
					string panoramaLocalURLStr = ShareMethods.ReturnPanoramaChoosePath (url, currentCodeID + string.Empty);
					FileInfo panotsLocalURLStr = new FileInfo(panoramaLocalURLStr.Replace("file://",string.Empty));
					if (!panotsLocalURLStr.Exists) 
					{
						ShareMethods.CreateAssetsFile(panoramaLocalURLStr.Replace("file://",string.Empty),_www.bytes,_www.bytes.Length);
					}
				}
			}
			
			if (UrlType == "1") {
				ShareMethods.shareMethods.AddLogStrMessage ("model _www.url = " + _www.url + " _www.bytes =" + _www.bytes.Length + " resourceSize = " + resourceSize + " localFileSize = " + localFileSize + "  functionType = " + functionType);
				AssetBundle bundle = null;
				AssetBundleCreateRequest request = null;
				
				byte[] encryptedData = _www.bytes;
				byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData,ShareMethods.key_3D);	
				if(decryptedData != null)
				{
					request = AssetBundle.LoadFromMemoryAsync (decryptedData);
					yield return request;
					bundle = request.assetBundle;
					
					if (!ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url)) {
						ShareMethods.shareMethods.loaderObjectDic.Add (url, bundle.mainAsset);
					}
					bundle.Unload (false);
					bundle = null;
					request = null ;
					
					if (downloadStatus.ContainsKey (url)) {
						downloadStatus [url] = 1;
					}
				}else
				{
					isError = true;
				}
				encryptedData = null;
				decryptedData = null ;
			} else if (UrlType == "2") {
				// Starts as an empty placeholder texture and is replaced by the decoded image or
				// by the bundle's main asset.
				Texture2D texturevalue = new Texture2D(0,0,TextureFormat.ARGB32,false) ;
				
				if (url.ToLower ().Contains (".jpg")
				    || url.ToLower ().Contains (".png")
				    || url.ToLower ().Contains (".jpeg")
				    || url.ToLower ().Contains (".JPEG")) {
					if(isDisplay){
						
						texturevalue = _www.texture ;
						
						if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
							ShareMethods.shareMethods.textureAssetDic.Add (url, texturevalue);
						}
					}else{
						ShareMethods.downloadedURL.Remove (url);
					}
					if (downloadStatus.ContainsKey (url)) {
						downloadStatus [url] = 1;
					}
				} else {
					ShareMethods.shareMethods.AddLogStrMessage ("texture _www.url = " + _www.url + " _www.bytes =" + _www.bytes.Length + " resourceSize = " + resourceSize + " localFileSize = " + localFileSize + "  functionType = " + functionType);
					AssetBundle assetbundles = null;
					AssetBundleCreateRequest request = null;
					
					byte[] encryptedData = _www.bytes;
					byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData,ShareMethods.key_3D);	
					if(decryptedData != null)
					{
						
						if(isDisplay){
							request = AssetBundle.LoadFromMemoryAsync (decryptedData);
							yield return request;
							assetbundles = request.assetBundle;
							
							if (assetbundles != null && assetbundles.mainAsset != null) {
								ShareMethods.shareMethods.AddLogStrMessage ("texture assetbundles != null");
								texturevalue = (Texture2D)assetbundles.mainAsset;
								if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
									ShareMethods.shareMethods.textureAssetDic.Add (url, texturevalue);
								}
								assetbundles.Unload (false);
								assetbundles = null; 
								ShareMethods.shareMethods.AddLogStrMessage ("texture assetbundles != null end");
							}
							request = null;
							
						}else{
							ShareMethods.downloadedURL.Remove (url);
						}
						if (downloadStatus.ContainsKey (url)) {
							downloadStatus [url] = 1;
						}
					}else
					{
						isError = true;
					}
					encryptedData = null;
					decryptedData = null ;
				}
			}
			
		} else if (!string.IsNullOrEmpty(_www.error)) {
			isError = true;
		}
		
		if(isError)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundle error");
			if (downloadStatus.ContainsKey (url)) {
				downloadStatus [url] = 2;
			}
			string loadURL = userInfoDic ["UrlStr"] as string;
			ShareMethods.downloadedURL.Remove (loadURL);
			
			string error_file_url = null;
			if (t.Exists) {
				error_file_url = localURL;
				ShareMethods.shareMethods.AddLogStrMessage ("downloadProOverlookingImg t.Exists wwwLoaderURL = " + error_file_url);
			} else {
				error_file_url = downloadURLStr;
				ShareMethods.shareMethods.AddLogStrMessage ("downloadProOverlookingImg !!! t.Exists wwwLoaderURL = " + error_file_url);
			}
			ShareMethods.DeleteAssetsFile (error_file_url.Replace ("file://", string.Empty));
		}
		// The WWW is disposed before the end-of-frame wait, after every read of its bytes, url and
		// texture is done.
		_www.Dispose ();
		yield return new WaitForEndOfFrame ();
		
		checkProductDownloadEnd (userInfoDic);
		loadingList.Remove (downloadDic);
	}
	
	/// <summary>
	/// Collects every file one product model needs and shares a single DownloadStatus and
	/// AllFileDisplayStatus across them before queuing each file. The product callback fires once
	/// through callbackList after the shown files are resolved. When every file is already cached,
	/// it fires at once with isError false. countindex selects the entry in ModelList and is also
	/// passed to checkProFileURLInUsedPro.
	/// </summary>
	public void  downLoadProductDtoAsset(Products proDto,int countindex,downLoadProductDtoAssetCallback mCallBack,RoomProductDto roomProDto,string waitingGUID)
	{
		ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto,countindex);
		
		Dictionary<string,bool> AllFileDisplayStatus = new Dictionary<string, bool>();
		List<string> urlList = new List<string>() ;
		string U3DFileUrl = string.Empty;
		List<string> textureShowFileUrl = new List<string>();
		Dictionary<string,int> fileResourceSizeDic = new Dictionary<string, int>();
		
		if (proDto.ModelList != null && proDto.ModelList.Count > 0) {
			// URLs of five characters or fewer are skipped as empty. The planform image has no
			// known size (0), so any download length is accepted and any local copy is reused.
			if (proDto.ModelList [countindex].PlanformUrl != null
				&& proDto.ModelList [countindex].PlanformUrl != string.Empty
				&& proDto.ModelList [countindex].PlanformUrl.Length > 5) {
				if (!urlList.Contains (proDto.ModelList [countindex].PlanformUrl)) {
					urlList.Add (proDto.ModelList [countindex].PlanformUrl);
					fileResourceSizeDic.Add(proDto.ModelList [countindex].PlanformUrl,0);
				}
				textureShowFileUrl.Add (proDto.ModelList [countindex].PlanformUrl);
			}
			
			if (proDto.ModelList [countindex].U3DFileUrl != null
			    && proDto.ModelList [countindex].U3DFileUrl != string.Empty
			    && proDto.ModelList [countindex].U3DFileUrl.Length > 5) {
				if (!urlList.Contains (proDto.ModelList [countindex].U3DFileUrl)) {
					urlList.Add (proDto.ModelList [countindex].U3DFileUrl);
					fileResourceSizeDic.Add(proDto.ModelList [countindex].U3DFileUrl,proDto.ModelList[countindex].U3DFileResourceSize);
				}
				U3DFileUrl = proDto.ModelList [countindex].U3DFileUrl;
				
				if (proDto.ModelList [countindex].ModelMakeUPList != null
				    && proDto.ModelList [countindex].ModelMakeUPList.Count > 0) {
					// Each makeup adds a large and a small texture, and both are downloaded;
					// curTextureQuality decides which one the request waits for. Example: quality
					// High with large A and small B gives A true and B false, so only A must
					// finish. Identical URLs give true. Any other quality adds no entry, so
					// isDisplay defaults to true and both files are waited for.
					foreach (ProductModelTextures makeUpDto in proDto.ModelList [countindex].ModelMakeUPList) {
						textureShowFileUrl.Add(makeUpDto.ImageU3DUrl);
						if(!textureShowFileUrl.Contains(makeUpDto.smallImageU3DUrl)){
							textureShowFileUrl.Add (makeUpDto.smallImageU3DUrl);
						}
						
						if (!urlList.Contains (makeUpDto.ImageU3DUrl)) {
							urlList.Add (makeUpDto.ImageU3DUrl);
							fileResourceSizeDic.Add(makeUpDto.ImageU3DUrl,makeUpDto.ImageU3DFileResourceSize);
						}
						if (!urlList.Contains (makeUpDto.smallImageU3DUrl)) {
							urlList.Add (makeUpDto.smallImageU3DUrl);
							fileResourceSizeDic.Add(makeUpDto.smallImageU3DUrl,makeUpDto.smallImageU3DUrlResourceSize);
						}
						
						if(makeUpDto.ImageU3DUrl == makeUpDto.smallImageU3DUrl){
							AllFileDisplayStatus[makeUpDto.ImageU3DUrl] = true;
						}else if (ShareMethods.shareMethods.curTextureQuality == "High") {
							AllFileDisplayStatus[makeUpDto.ImageU3DUrl] = true;
							AllFileDisplayStatus[makeUpDto.smallImageU3DUrl] = false;
						} else if(ShareMethods.shareMethods.curTextureQuality == "Low"){
							AllFileDisplayStatus[makeUpDto.ImageU3DUrl] = false;
							AllFileDisplayStatus[makeUpDto.smallImageU3DUrl] = true;
						}
					}
				}
			}
		}
		
		// The floor texture counts as a shown texture, with its own expected size.
		if (proDto.FloorTexturedownloadURL != null
		    && proDto.FloorTexturedownloadURL.Length > 5) {
			if (!urlList.Contains (proDto.FloorTexturedownloadURL)) {
				urlList.Add (proDto.FloorTexturedownloadURL);
				fileResourceSizeDic.Add(proDto.FloorTexturedownloadURL,proDto.FloorTextureResourceSize);
            }
			textureShowFileUrl.Add (proDto.FloorTexturedownloadURL);	
		}
		
		// Room products that CheckRoomProductIsPinHua accepts add their ProductDtoTextureURL as a
		// texture of unknown size.
		if (roomProDto != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua (roomProDto)) {
			if (!urlList.Contains (roomProDto.ProductDtoTextureURL)) {
				urlList.Add (roomProDto.ProductDtoTextureURL);
				fileResourceSizeDic.Add(roomProDto.ProductDtoTextureURL,0);
			}
			textureShowFileUrl.Add (roomProDto.ProductDtoTextureURL);
		}
		
		bool isStartDownload = false;
		// Shared by all files of this request: 1 for a URL already in a cache, 0 for one still to
		// fetch, plus the one-shot isCallBack flag starting at 1.
		Dictionary<string,int> userInfoDicDownloadStatus = new Dictionary<string,int> ();
		userInfoDicDownloadStatus.Add ("isCallBack",1);

		Dictionary<string,string> fileDownLoadTypeDic = new Dictionary<string,string>();
		foreach (string url in urlList) {
			if (url != null && url.Length > 0) {
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
					if(!userInfoDicDownloadStatus.ContainsKey(url)){
						userInfoDicDownloadStatus.Add (url ,1);
					}

				} else {
					isStartDownload = true;
					if(!userInfoDicDownloadStatus.ContainsKey(url)){
						userInfoDicDownloadStatus.Add (url ,0);
					}
				}
				
				// The model file is type "1" (bundle); every other collected URL is a texture,
				// type "2".
				if(U3DFileUrl != string.Empty && url == U3DFileUrl){
					if(!fileDownLoadTypeDic.ContainsKey(url)){
						fileDownLoadTypeDic.Add(url,"1");
					}
				}else if(textureShowFileUrl != null && textureShowFileUrl.Count > 0 && textureShowFileUrl.Contains(url)){
					if(!fileDownLoadTypeDic.ContainsKey(url)){
						fileDownLoadTypeDic.Add(url,"2");
					}
				}
			}
		}
		
		// When anything is missing, every URL is submitted, cached ones included. Those whose key
		// is already claimed in downloadedURL are parked on dontDownloadList, and FixedUpdate then
		// finds them in the cache.
		if (isStartDownload) {
			foreach(string downloadURL in urlList){
				if(downloadURL != null&& downloadURL.Length > 0)
				{
					string fileLocalURL = ShareMethods.ReturnChoosePath(downloadURL,proDto.ID);
					FileInfo wwwLoaderURLFile = new FileInfo(fileLocalURL.Replace("file://",string.Empty));
					string wwwLoaderURL = null;
					long localresourceSize = 0 ;
					// The local copy is used when it exists and its length matches the expected
					// size or the size is unknown. Example: expected 5000 with a 5000-byte file
					// loads locally; a 4800-byte file loads from the remote URL.
					if(wwwLoaderURLFile.Exists)
					{  
						localresourceSize = wwwLoaderURLFile.Length ;
						if(fileResourceSizeDic[downloadURL] > 0 && wwwLoaderURLFile.Length != fileResourceSizeDic[downloadURL]){
							wwwLoaderURL = downloadURL;
						}else{
							wwwLoaderURL = fileLocalURL;
						}
					}else{
						wwwLoaderURL = downloadURL;
					}
					// Each file gets its own userInfoDic, but they all share the status, display
					// and callback objects created above.
					Dictionary<string, object> userInfoDic = new Dictionary<string, object>();
					userInfoDic.Add("UrlType",fileDownLoadTypeDic[downloadURL]);
					userInfoDic.Add("DownloadStatus",userInfoDicDownloadStatus );
					userInfoDic.Add("AllFileDisplayStatus",AllFileDisplayStatus);
					userInfoDic.Add("DownloadCallBack",mCallBack);
					userInfoDic.Add("UrlStr",downloadURL);
					userInfoDic.Add("ProDto",proDto);
					userInfoDic.Add("RoomProDto",roomProDto);
					userInfoDic.Add("WaitingGUID",waitingGUID);
					userInfoDic.Add("FunctionType","downLoadProductDtoAsset");
					userInfoDic.Add("ResourceSize",fileResourceSizeDic[downloadURL]);
					if(AllFileDisplayStatus != null && AllFileDisplayStatus.ContainsKey(downloadURL)){
						userInfoDic.Add("isDisplay",AllFileDisplayStatus[downloadURL]);
					}else{
						userInfoDic.Add("isDisplay",true);
					}
					ShareMethods.shareMethods.AddLogStrMessage ("proDto = " + proDto.ID + " downLoadProductDtoAsset wwwLoaderURL= " + wwwLoaderURL + " localResourceSize = " + localresourceSize + " resourceSize = " + fileResourceSizeDic[downloadURL]);
					addDownloadURL(wwwLoaderURL,userInfoDic,myCallBack,true);
				}
			}
		} else{
			// Nothing needs downloading, so the callback runs right away instead of through
			// callbackList.
			mCallBack (proDto,roomProDto,false,waitingGUID);
		}
	}
	
	/// <summary>
	/// Requests a texture, and optionally its small twin, for a GameObject and applies the same
	/// quality rule as product makeups. When neither file needs downloading, it calls mCallBack at
	/// once with textureAssetDic[url]. When proLocal is given, its floor texture URL is first
	/// registered on its UsedProDto entry.
	/// </summary>
	public void downloadTestureAsset2(string url,int resourceSize,string smallUrl,int smallUrlResourceSize,DownLoadTextureCallBack mCallBack ,GameObject obj,Products proLocal)
	{
		if (url == null || url.Length <= 5) {
			return;
		}
		
		
		ShareMethods.shareMethods.AddLogStrMessage ("downloadTestureAsset2 = " + url);
		List<string> allUrlList = new List<string> () ;
		allUrlList.Add (url);
		// A smallUrl equal to url counts as absent, so only one file is requested.
		if (smallUrl != null && smallUrl != url) {
			allUrlList.Add (smallUrl);
		}
		
		if(proLocal != null){
			ShareMethods.shareMethods.checkProFileURLInUsedPro(proLocal,0);		
			UsedProDto usedDto = null ;
			if(ShareMethods.shareMethods._3DUsedPro.ContainsKey(proLocal.ID))
			{
				usedDto = ShareMethods.shareMethods._3DUsedPro[proLocal.ID];
			}
			if(proLocal.FloorTexturedownloadURL != null && proLocal.FloorTexturedownloadURL.Length > 5){
				ShareMethods.shareMethods.addFileURLToUsedProDto(usedDto,proLocal.FloorTexturedownloadURL);	
			}
		}
		
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		Dictionary<string , string> fileDownLoadTypeDic = new Dictionary<string , string>();
		Dictionary<string,bool> AllFileDisplayStatus = new Dictionary<string, bool>();
		Dictionary<string,int> fileResourceSizeDic = new Dictionary<string, int>();
		
		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
			downloadStatus.Add(url,1);
		} else {
			isStartDownload = true;
			downloadStatus.Add(url,0);
		}
		fileResourceSizeDic.Add(url,resourceSize);
		
		fileDownLoadTypeDic.Add(url,"2");
		if (smallUrl != null) {
			if (smallUrl != url) {
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (smallUrl) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (smallUrl)) {
					downloadStatus.Add(smallUrl,1);
				} else {
					isStartDownload = true;
					downloadStatus.Add(smallUrl,0);
				}
				fileDownLoadTypeDic.Add(smallUrl,"2");
				fileResourceSizeDic.Add(smallUrl,smallUrlResourceSize);
				// With a distinct small file, High waits only for url and Low only for smallUrl;
				// any other quality leaves both without an entry, and both then default to shown.
				if (ShareMethods.shareMethods.curTextureQuality == "High") {
					AllFileDisplayStatus.Add(url ,true);
					AllFileDisplayStatus.Add(smallUrl ,false);
				} else if(ShareMethods.shareMethods.curTextureQuality == "Low"){
					AllFileDisplayStatus.Add(url ,false);
					AllFileDisplayStatus.Add(smallUrl ,true);
				}
			} else {
				AllFileDisplayStatus.Add(url ,true);
			}

		}else{
			AllFileDisplayStatus.Add(url ,true);
		}

		
		if (isStartDownload) {
			foreach (string downloadURL in allUrlList) {
				string localURL = string.Empty;
				if(proLocal == null)
				{
					localURL = ShareMethods.ReturnChoosePath(downloadURL,string.Empty);				
				}else
				{
					localURL = ShareMethods.ReturnChoosePath(downloadURL,proLocal.ID);
				}
				
				if(downloadURL.ToLower().Contains(".unity3d")){
					ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 resourceSize = " + fileResourceSizeDic[downloadURL]);
				}
				FileInfo wwwLoaderURLFile = new FileInfo (localURL.Replace ("file://", string.Empty));
				string wwwLoaderURL = null;
				// The local copy is used when it exists and its length fits the expected size.
				// Otherwise the remote URL is used if it starts with http. Failing that, the local
				// path is used, moved from Furnitures to CustomerImages when the URL names
				// CustomerImages.
				if (wwwLoaderURLFile.Exists) {
					if(wwwLoaderURLFile.Exists){
						if(fileResourceSizeDic[downloadURL] > 0 && wwwLoaderURLFile.Length != fileResourceSizeDic[downloadURL]){
							if(downloadURL.ToLower().Contains(".unity3d")){
 							ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 error size t.Length = " + wwwLoaderURLFile.Length);
							}
							wwwLoaderURL = downloadURL;
						}else{
							wwwLoaderURL = localURL;
						}
					}else if(downloadURL.ToLower().StartsWith("http")){
						wwwLoaderURL = downloadURL;
					}else{
						wwwLoaderURL = localURL;
					}
				} else if(downloadURL.ToLower().StartsWith("http")){
					wwwLoaderURL = downloadURL;
				}else{
					if(downloadURL.Contains("CustomerImages")){
						localURL = localURL.Replace("/Furnitures/","/CustomerImages/");
					}
					wwwLoaderURL = localURL;
				}
				Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
				userInfoDic.Add ("UrlType", fileDownLoadTypeDic [downloadURL]);
				userInfoDic.Add ("DownloadStatus", downloadStatus);
				userInfoDic.Add("AllFileDisplayStatus",AllFileDisplayStatus);
				userInfoDic.Add ("DownloadCallBack", mCallBack);
				userInfoDic.Add ("UrlStr", downloadURL);
				userInfoDic.Add ("ProDto", proLocal);
				userInfoDic.Add ("TextureGObj", obj);
				userInfoDic.Add ("FunctionType", "downloadTestureAsset2");
				userInfoDic.Add ("ResourceSize", fileResourceSizeDic [downloadURL]);
				if (AllFileDisplayStatus != null && AllFileDisplayStatus.ContainsKey (downloadURL)) {
					userInfoDic.Add ("isDisplay", AllFileDisplayStatus [downloadURL]);
				} else {
					userInfoDic.Add ("isDisplay", true);
				}
				addDownloadURL (wwwLoaderURL, userInfoDic, myCallBack,true);
			}
		} else if (mCallBack != null) {
			mCallBack (ShareMethods.shareMethods.textureAssetDic [url], obj,proLocal,url);
		}
	}
	
	/// <summary>
	/// Loads one model bundle for furniture placement. A model that is already cached is cloned and
	/// handed to mCallBack at once, exactly as callbackFun does after a download. The local file
	/// path uses furInfo3D.dtoParms.ID rather than the model's own ID.
	/// </summary>
	public void downloadModelAssetCallBackTo(ProductModels proDto,DownLoadModelCallBackTo mCallBack,FurnitureData furData ,FurnitureInfo3D furInfo3D)
	{
		string url = proDto.U3DFileUrl;
		if (url == null || url.Length <= 5) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("downloadModelAssetCallBackTo = " + url);
		
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		Dictionary<string , string> fileDownLoadTypeDic = new Dictionary<string , string>();
		
		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
			downloadStatus.Add(url,1);
		} else {
			isStartDownload = true;
			downloadStatus.Add(url,0);
		}
		fileDownLoadTypeDic.Add(url,"1");
		
		if (isStartDownload) {
			string localURL = ShareMethods.ReturnChoosePath(proDto.U3DFileUrl,furInfo3D.dtoParms.ID);
			string wwwLoaderURL = string.Empty; 
			FileInfo wwwLoaderURLFile = new FileInfo(localURL.Replace("file://",string.Empty));
			
			if(wwwLoaderURLFile.Exists){
				// The local copy is used when its length matches U3DFileResourceSize or the size
				// is unknown; otherwise the model is downloaded again.
				if(proDto.U3DFileResourceSize > 0 && wwwLoaderURLFile.Length != proDto.U3DFileResourceSize){
					wwwLoaderURL = url;
				}else{
					wwwLoaderURL = localURL;
				}
			}else{
				wwwLoaderURL = url;
			}

			Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
			userInfoDic.Add ("UrlType", fileDownLoadTypeDic [url]);
			userInfoDic.Add ("DownloadStatus", downloadStatus);
			userInfoDic.Add ("DownloadCallBack", mCallBack);
			userInfoDic.Add ("UrlStr", url);
			userInfoDic.Add ("ProDto", proDto);
			userInfoDic.Add ("FurData", furData);
			userInfoDic.Add ("FurInfo3D", furInfo3D);
			userInfoDic.Add ("FunctionType", "downloadModelAssetCallBackTo");
			userInfoDic.Add ("ResourceSize", proDto.U3DFileResourceSize);
			addDownloadURL (wwwLoaderURL, userInfoDic , myCallBack ,true);
		} else {
			UnityEngine.Object loadedObject = ShareMethods.shareMethods.loaderObjectDic [url];
			GameObject cloneObj = Instantiate (loadedObject) as GameObject;
			cloneObj.transform.position = new Vector3 (furData.furLocation.x, 0, furData.furLocation.y);
			cloneObj.name = furData.GUID + "_3D";
			ShareMethods.ModificationObjCollider (cloneObj);
			if (mCallBack != null) {
				mCallBack (proDto, cloneObj, furData, furInfo3D , proDto);
			}
		}
	}
	
	/// <summary>
	/// curl is the remote address. ReturnChooseShaderPath gives the local path, which serves as
	/// cache key, UrlStr and write target. The local file is loaded when its length matches
	/// resourceSize or the size is unknown, otherwise curl is downloaded. A cached material goes to
	/// mCallBack at once. No UrlType is set because myCallBack sends shaders to their own loader.
	/// </summary>
	public void downloadShaderAsset(string curl,DownLoadShaderCallBack mCallBack , GameObject obj,Products proLocal,int resourceSize)
	{
		string url = ShareMethods.ReturnChooseShaderPath (curl);
		ShareMethods.shareMethods.AddLogStrMessage ("downloadShaderAsset = " + url);
		
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		
		if (ShareMethods.loadedMaterial.ContainsKey (url)) {
			downloadStatus.Add(url,1);
		} else {
			isStartDownload = true;
			downloadStatus.Add(url,0);
		}
		
		if (isStartDownload) {
			ShareMethods.shareMethods.AddLogStrMessage ("downloadShaderAsset isDownload");
			string wwwLoaderURL = string.Empty; 
			FileInfo wwwLoaderURLFile = new FileInfo(url.Replace("file://",string.Empty));
			if(wwwLoaderURLFile.Exists){
				if(resourceSize > 0 && wwwLoaderURLFile.Length != resourceSize){
					wwwLoaderURL = curl;
				}else{
					wwwLoaderURL = url;
				}
			}else{
				wwwLoaderURL = curl;
			}

			Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
			userInfoDic.Add ("DownloadStatus", downloadStatus);
			userInfoDic.Add ("DownloadCallBack", mCallBack);
			userInfoDic.Add ("UrlStr", url);
			userInfoDic.Add ("ProDto", proLocal);
			userInfoDic.Add ("ShaderGObj", obj);
			userInfoDic.Add ("FunctionType", "downloadShaderAsset");
			userInfoDic.Add ("ResourceSize", resourceSize);
			addDownloadURL (wwwLoaderURL, userInfoDic, myCallBack,true);
		} else {
			ShareMethods.shareMethods.AddLogStrMessage ("downloadShaderAsset ! isDownload");
			mCallBack (ShareMethods.loadedMaterial [url], obj, url);
		}
	}
	
	/// <summary>
	/// Always submits a load without checking textureAssetDic. The local file under FangAnID is
	/// used whenever it exists, whatever its size, and ResourceSize 0 accepts any byte count. If
	/// the key is already claimed, the request is parked and FixedUpdate resolves it from
	/// textureAssetDic.
	/// </summary>
	public void downloadPanoramaAsset(string url,DownLoadPanoramaCallBack mCallBack , GameObject obj,string FangAnID)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("downloadPanoramaAsset = " + url);
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		
		Dictionary<string , string> fileDownLoadTypeDic = new Dictionary<string , string>();
		
		downloadStatus.Add(url,0);
		fileDownLoadTypeDic.Add(url,"2");
		
		string localURL = ShareMethods.ReturnPanoramaChoosePath(url,FangAnID);
		string wwwLoaderURL = string.Empty ;
		
		FileInfo wwwLoaderURLFile = new FileInfo(localURL.Replace("file://",string.Empty));
		
		if(wwwLoaderURLFile.Exists){
			wwwLoaderURL = localURL;
		}else{
			wwwLoaderURL = url;
		}

		Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
		userInfoDic.Add ("UrlType", fileDownLoadTypeDic [url]);
		userInfoDic.Add ("DownloadStatus", downloadStatus);
		userInfoDic.Add ("DownloadCallBack", mCallBack);
		userInfoDic.Add ("UrlStr", url);
		userInfoDic.Add("FangAnID" ,FangAnID);
		userInfoDic.Add ("PanoramaGObj", obj);
		userInfoDic.Add ("FunctionType", "downloadPanoramaAsset");
		userInfoDic.Add ("ResourceSize", 0);
		addDownloadURL (wwwLoaderURL, userInfoDic, myCallBack,true);
	}
	
	/// <summary>
	/// Customer textures are stored under CustomerImages instead of Furnitures. A cached texture is
	/// returned at once; otherwise the local copy is preferred, then an http URL, then the local
	/// path. ResourceSize 0 accepts any length.
	/// </summary>
	public void downloadCustomTestureAsset2(string url,DownLoadCustomTextureCallBack mCallBack , GameObject obj)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("downloadCustomTestureAsset2 = " + url);
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		FileInfo wwwLoaderURLFile = null ;
		Dictionary<string , string> fileDownLoadTypeDic = new Dictionary<string , string>();
		
		if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
			downloadStatus.Add(url,1);
		} else {
			isStartDownload = true;
			downloadStatus.Add(url,0);
		}
		fileDownLoadTypeDic.Add(url,"2");
		
		if (isStartDownload) {
			string localURL = ShareMethods.ReturnChoosePath(url,string.Empty);	
			localURL = localURL.Replace("/Furnitures/","/CustomerImages/");
			string wwwLoaderURL = string.Empty;
			
			wwwLoaderURLFile = new FileInfo(localURL.Replace("file://",string.Empty));
			if(wwwLoaderURLFile.Exists){
				wwwLoaderURL = localURL;
			}else if(url.ToLower().StartsWith("http")){
				wwwLoaderURL = url;
			}else{
				wwwLoaderURL = localURL;
			}
			Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
			userInfoDic.Add ("UrlType", fileDownLoadTypeDic [url]);
			userInfoDic.Add ("DownloadStatus", downloadStatus);
			userInfoDic.Add ("DownloadCallBack", mCallBack);
			userInfoDic.Add ("UrlStr", url);
			userInfoDic.Add ("CustomGObj", obj);
			userInfoDic.Add ("FunctionType", "downloadCustomTestureAsset2");
			userInfoDic.Add ("ResourceSize", 0);
			addDownloadURL (wwwLoaderURL, userInfoDic, myCallBack,true);
		} else {
			mCallBack (ShareMethods.shareMethods.textureAssetDic [url], obj);
		}
	}

	
	/// <summary>
	/// Loads the URL as given, with no local-path lookup or size check, and stores ProDto as null;
	/// the loaders then use the URL itself as the local path.
	/// </summary>
	public void downloadLinMoTestureAsset(string url,DownLoadTextureCallBack mCallBack ,GameObject obj)
	{
		if (url == null || url.Length <= 5) {
			return;
		}
		
		
		ShareMethods.shareMethods.AddLogStrMessage ("downloadLinMoTestureAsset = " + url);
		
		bool isStartDownload = false;
		Dictionary<string , int > downloadStatus =  new Dictionary<string , int >();
		Dictionary<string , string> fileDownLoadTypeDic = new Dictionary<string , string>();
		
		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (url) || ShareMethods.shareMethods.textureAssetDic.ContainsKey (url)) {
			downloadStatus.Add(url,1);
		} else {
			isStartDownload = true;
			downloadStatus.Add(url,0);
		}
		
		fileDownLoadTypeDic.Add(url,"2");
		
		if (isStartDownload) {
			Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
			userInfoDic.Add ("UrlType", fileDownLoadTypeDic [url]);
			userInfoDic.Add ("DownloadStatus", downloadStatus);
			userInfoDic.Add ("DownloadCallBack", mCallBack);
			userInfoDic.Add ("UrlStr", url);
			userInfoDic.Add ("ProDto", null);
			userInfoDic.Add ("TextureGObj", obj);
			userInfoDic.Add ("FunctionType", "downloadLinMoTestureAsset");
			userInfoDic.Add ("ResourceSize", 0);
			addDownloadURL (url, userInfoDic, myCallBack,true);
			
		} else if (mCallBack != null) {
			mCallBack (ShareMethods.shareMethods.textureAssetDic [url], obj,null,url);
		}
	}
	
	/// <summary>
	/// Fetches a product's button image only when it is not yet stored under
	/// ReturnChoosePath(urlStr, product ID). isAddDontDownload is false, so a repeat request while
	/// the key is claimed is dropped. The entry carries no DownloadStatus or callback, and
	/// downLoadThreeDListImageEndSaveFile only writes the file.
	/// </summary>
	public void downloadButtonImageUrl(string urlStr,Products proLocal)
	{
		if (urlStr == null || urlStr.Length <= 5) {
			return;
		}
		if(proLocal == null){
			return ;
		}
		string sss = ShareMethods.ReturnChoosePath (urlStr,proLocal.ID);
		FileInfo t = new FileInfo(sss.Replace("file://",string.Empty));
		if(!t.Exists){
			ShareMethods.shareMethods.AddLogStrMessage("downloadButtonImageUrl = " + urlStr + " proLocal = " + proLocal.ID);
			Dictionary<string, object> userInfoDic = new Dictionary<string, object> ();
			userInfoDic.Add ("UrlStr", urlStr);
			userInfoDic.Add ("ProDto", proLocal);
			userInfoDic.Add ("FunctionType", "downloadButtonImageUrl");
			userInfoDic.Add ("ResourceSize", 0);
			
			addDownloadURL (urlStr, userInfoDic, myCallBack,false);
		}
	}



	/// <summary>
	/// Drops queued and parked requests and destroys the loading placeholders. Downloads already in
	/// loadingList and entries in callbackList are left to finish.
	/// </summary>
	public void clearSceneDeleteWaitingLoad()
	{
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad begin");
		waitingLoadList.Clear() ;
		dontDownloadList.Clear();
		destroyLoadingBoxGObj();
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad end");
	}
	

	/// <summary>
	/// Destroys every non-null placeholder in DownloadAndCreateAssect's 2D and 3D loading-box
	/// dictionaries and then empties them. It is called on scene clear and when a house load
	/// completes.
	/// </summary>
	void destroyLoadingBoxGObj()
	{
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _2DLoadingBoxDic");
		if(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic != null){
			if(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys.Count > 0){
				foreach(string s in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys){
					GameObject _2DLoadingBoxObj = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[s] ;
					if(_2DLoadingBoxObj != null){
						Destroy(_2DLoadingBoxObj);
					}
				}
				DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear() ;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _3DLoadingBoxDic");
		if(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic != null){
			if(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys.Count > 0){
				foreach(string s in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys){
					GameObject _3DLoadingBoxObj = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[s] ;
					if(_3DLoadingBoxObj != null){
						Destroy(_3DLoadingBoxObj);
					}
				}
				DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear() ;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("destroyLoadingBoxGObj end");
	}
}
