/*
 * Receives string commands from the native host layer and routes them to the 2D drawing component,
 * the 3D house component, the drag helper and other scene singletons, and passes Unity-side events
 * back out through CUserInterface. Most incoming commands are underscore-separated fields or JSON
 * parsed with LitJson before they are dispatched. Local SQLite lookups go through one
 * CDataBaseLocal object that the query methods open at strDataLocalCurrenPath, use and close
 * again, so no connection is held between calls. Start stores the component in the static Instance
 * and caches the 2D and 3D scene objects; fnInitSence sets a default database path off iOS, and
 * fnStartInitDataBase replaces it and loads the wall category list once. Much shared state lives
 * in ShareMethods.currentProgramData, whose solutionTextures list several handlers read, add to
 * and remove from.
 */
using UnityEngine;
using System.Collections.Generic; 
using System; 
using LitJson; 
using Object = UnityEngine.Object;

public class CSencesController : MonoBehaviour
{
	/// <summary>
	/// Set in fnInitSence during Start, so other scripts that reach this controller through
	/// Instance before this component has started will find it null.
	/// </summary>
	public static CSencesController Instance;
	
	/// <summary>
	/// Filled by fnStartInitDataBase only on the branch where ShareMethods.isIOSandAndroid() is
	/// false, as the given path with "app.db" removed, which leaves the containing folder for a
	/// path ending in that file name.
	/// </summary>
	public   static string strAndroidPath {get;set;}

	/// <summary>
	/// Connection string handed to every CDataBaseLocal.OpenDB call in this class; it always
	/// carries the "URI=file:" prefix, and stays empty on iOS until fnStartInitDataBase runs,
	/// because fnInitSence sets it only off iOS.
	/// </summary>
	private static string strDataLocalCurrenPath = string.Empty;

	/// <summary>
	/// Scene object named "HouseAnchor"; Draw2D is read from it and stays null when the object is
	/// missing, which is why the drawing methods below test Draw2D before use.
	/// </summary>
	private GameObject ga2dObject;
	private DrawRoomScript Draw2D;
	/// <summary>
	/// Scene object named "CHouse3D"; Draw3D is read from it the same way. Many handlers skip
	/// Draw3D and use the static CHouse3D.cHouse3D instead.
	/// </summary>
	private GameObject ga3dObject;
	private CHouse3D Draw3D;
	private CDataBaseLocal database;
	private CHouse2D cHouse2D;
	/// <summary>
	/// One-shot guard: true until the first fnStartInitDataBase call loads the wall categories, so
	/// later path changes do not reload them.
	/// </summary>
	private bool setStartWallCategorys = true;

	/// <summary>
	/// Start runs fnInitSence once, so Instance, the cached scene components and the default
	/// database path are ready before any later message handler runs.
	/// </summary>
	private void Start ()
	{
		fnInitSence();
	}

	private void OnGUI ()
	{
	}
	           
	/// <summary>
	/// Logs the value of every public property of a Products object through reflection, one log
	/// line per property; it has no effect on the scene.
	/// </summary>
	private void fnGetClassValue( Products t)
	{
		string vv = string.Empty;
		foreach ( System.Reflection.PropertyInfo item in typeof( Products ).GetProperties() )
		{ 
			UnityEngine.Debug.Log( "xxx = " + item.GetValue( t, null ) );  
		} 
	}
	
	
	private void OnDisable ()
	{}
	
	private float x;
	private float y;
	/// <summary>
	/// Scratch accumulator used only by fnShowNoopsuchePutUnAddProductID, which resets it to null
	/// after building its message.
	/// </summary>
	private string q;

	/// <summary>
	/// Initialisation order matters: Instance is published first, then scene objects are looked up
	/// by name, then the database path is chosen, then AdaptiveUI shifts UI elements for the screen
	/// shape.
	/// </summary>
	private void fnInitSence ()
	{
		Instance = this;
		
		ga2dObject = GameObject.Find( "HouseAnchor" );
		ga3dObject = GameObject.Find( "CHouse3D" ); 
		// This second lookup of "HouseAnchor" is not null-checked, so a missing object stops the
		// method here before the checks and logs below run.
		cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
		
		if ( ga2dObject ) 
		{
			Draw2D = ga2dObject.GetComponent<DrawRoomScript>();
		}
		else
		{
			UnityEngine.Debug.Log( "Error Message ga2dObject is NUll!" );
		}  
		
		if ( ga3dObject ) 
		{
			Draw3D = ga3dObject.GetComponent<CHouse3D>();
		}
		else
		{
			UnityEngine.Debug.Log( "Error Message ga3dObject is NUll!" );
		}    
		
		database = new CDataBaseLocal ();

		// On iOS the path is left for fnStartInitDataBase to set; every other platform gets a
		// default under the project folder.
		if( !ShareMethods.CheckPlatformIsiOS() )
		{
			if (Application.platform == RuntimePlatform.OSXEditor) 
			{
				// Application.dataPath ends in "Assets"; removing it leaves the project root, e.g.
				// "/proj/Assets" becomes "URI=file:/proj/AssetBundles/app.sqlite3". Replace
				// removes every occurrence of "Assets" in the path, not only the last one.
				strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace( "Assets", string.Empty ) + "AssetBundles/app.sqlite3";
			} 
			else 
			{
				// Same path built with a backslash separator for non-macOS desktop players and
				// editors.
				strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace( "Assets", string.Empty ) + "AssetBundles\\app.sqlite3";
			}
		}

		AdaptiveUI();
    }

	/// <summary>
	/// Ends the rectangle-room drawing mode first and then the free house drawing mode, each
	/// through Draw2D and each skipped when Draw2D is missing.
	/// </summary>
	public void fnBackOnFullScreen()
	{
		fnEndDrawRoom();
		fnEndDrawHouse();
	}

	public void fnStartInitDataBase( string strPath )
	{
		// Both branches set the same connection string; only the non-mobile branch also records
		// strAndroidPath.
		if ( !ShareMethods.isIOSandAndroid() )
		{ 
			strDataLocalCurrenPath = "URI=file:" + strPath;
			strAndroidPath = strPath.Replace( "app.db", string.Empty );
		}
		else
		{
			strDataLocalCurrenPath = "URI=file:" + strPath;
		}
		// The wall category list is read from the database just once, on the first call, and
		// written straight into DrawRoomScript.drawRoomScript.wallCategorys, so that object has to
		// exist by then.
		if( setStartWallCategorys )
		{
			setStartWallCategorys = false;
			fnWallCategorys( out DrawRoomScript.drawRoomScript.wallCategorys );
		}
	}

	/// <summary>
	/// 开始户型
	/// </summary>
	public void fnStartDrawHouse()
	{
		// Draw2D is null when "HouseAnchor" or its DrawRoomScript is missing; the call then does
		// nothing.
		if ( !Draw2D )
		{
			return;
		}

		Draw2D.BeginDrawRoom();
	}

	/// <summary>
	/// 结束户型
	/// </summary>
	public void fnEndDrawHouse()
	{
		if ( !Draw2D )
		{
			return;
		}
		
		Draw2D.EndDrawRoom();
	}
	
	
	/// <summary>
	/// 开始户型
	/// </summary>
	public void fnStartDrawRoom()
	{
		if ( !Draw2D )
		{
			return;
		}
		
		Draw2D.BeginRectDrawRoom();
	}
	
	/// <summary>
	/// 结束户型
	/// </summary>
	public void fnEndDrawRoom()
	{
		if ( !Draw2D )
		{
			return;
		}
		
		Draw2D.EndRectDrawRoom();
	}


	/// <summary>
	/// 返回到2D视图
	/// </summary>
	public void fnReturn3Dto2D()
	{
		if ( !Draw3D )
		{
			return;
		}

		// The orbit camera's panning is reset before switching back to 2D, then the 3D lock flag
		// is cleared so a later entry into 3D starts unlocked.
		fnSetResetPanning();
		
		Draw3D.Back2D( true );
		IsLock3D = false;

	}
	
	/// <summary>
	/// 进入U3D视图
	/// </summary>
	public void fnGo3DToU3D()
	{ 
		Debug.Log( "fnGo3D 222" );
		DrawRoomScript.drawRoomScript.Goto3DClickDown();
	}


	/// <summary>
	/// 户型显示墙壁中差线
	/// </summary>
	public void fnWallsMidline()
	{
		if ( !Draw2D )
		{
			return;
		}
		// Rulers are made visible before the midline marking; fnWallsWithin uses the same two-step
		// order with inner-line marking.
		Draw2D.ShowLengthRulers();
		Draw2D.MarkWallCenter();
	}


	/// <summary>
	/// 户型内墙位线
	/// </summary>
	public void fnWallsWithin()
	{
		if ( !Draw2D )
		{
			return;
		}
		Draw2D.ShowLengthRulers();
		Draw2D.MarkWallInter();
	}

	/// <summary>
	/// 隐藏标尺
	/// </summary>
	public void fnHideRulers()
	{
		if ( !Draw2D )
		{
			return;
		}
		
		Draw2D.HideLengthRulers();
	}

	#region 产品对接

	/// <summary>
	/// 户型上用户创建拖动产品到U3D
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnUserDragEvent2D( string strID )
	{
		// Looks up the product's sort in the database and starts a drag with it; the sort is also
		// kept in pSort2D.
		database.OpenDB(strDataLocalCurrenPath);
		pSort2D = database.fnGetProductSort( strID );
		database.CloseDB();

		DragProductToU3D.dragProductToU3D.beginDrag( pSort2D );
	}

	/// <summary>
	/// Sort from the most recent fnUserDragEvent2D lookup, starting at
	/// ProduceSortList.defaultCommon.
	/// </summary>
	ProduceSortList pSort2D = ProduceSortList.defaultCommon;

	/// <summary>
	/// 户型上用户产品移动事件
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnUserMovingEvent2D( string strID )
	{  
		// Expects "id_x_y"; field 0 is ignored here and fields 1 and 2 become the drag position,
		// e.g. "88_120.5_40" moves to (120.5, 40). Fewer than three fields or a non-numeric field
		// throws.
		string[] aryParams = strID.Split( '_' );

		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 1 ] );
		postion.y      = float.Parse( aryParams[ 2 ] );

		DragProductToU3D.dragProductToU3D.moveDrag( postion ,false );
	}

	/// <summary>
	/// 户型上用户创建拖动产品到U3D
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnUserReleaseEvent2D( string strID )
	{
		string[] aryParams = strID.Split( '_' );
		
		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 1 ] );
		postion.y      = float.Parse( aryParams[ 2 ] );
		
		// The product is read from the database before the branch below, so the lookup runs even
		// when the group path ignores it.
		database.OpenDB( strDataLocalCurrenPath );
		Products pProduct = new Products ();
		pProduct = database.fnGetReleaseData( aryParams[ 0 ] );
		database.CloseDB();  

		// IDs longer than ten characters take the group path, which gets the raw ID instead of a
		// Products object; e.g. "12345" (five characters) goes to endDrag, while an
		// eleven-character ID goes to endDragZuHe. The false flag marks the 2D view.
		if( aryParams[0].Length > 10 ) //组件
		{
			DragProductToU3D.dragProductToU3D.endDragZuHe( aryParams[0], postion , false); 
		}
		else
		{
			DragProductToU3D.dragProductToU3D.endDrag( pProduct, postion , false); 
		}
	}
	
	/// <summary>
	/// 按属性获取产品分类ID
	/// </summary>
	/// <param name="properties">属性.</param>
	public List<string> fnGetCategoryIDsByProperties( string properties )
	{
		database.OpenDB( strDataLocalCurrenPath );
		List<string> ppInfo = database.fnGetProductSortOnProperties( properties );
		database.CloseDB(); 
		return ppInfo;
	}
	
	public string fnGetD3ProductTexDownloadURLByProID( long proID )
	{
		
		database.OpenDB( strDataLocalCurrenPath );
		string downloadName = database.fnGetD3ProductTexDownloadNameByProID( proID );  
		database.CloseDB(); 
		
		return downloadName;
	}
	
	public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetail( string dID, string dGUID )
	{
		database.OpenDB( strDataLocalCurrenPath );
		ProductPriceOptionDetails ppInfo = database.fnGetD3ProductPriceOptionDetailByIDOrGUID( dID, dGUID );  
		database.CloseDB(); 
		
		return ppInfo;
	}
	
	
	public Products fnGetProducts( string proID)
	{
		database.OpenDB( strDataLocalCurrenPath );
		Products ppInfo = new Products(); 
		ppInfo = database.fnGetReleaseData( proID );  
		database.CloseDB(); 
		
		return ppInfo;
	}
	
	public List<Products> fnGetProductsByProductIDs( List<string> productIDs  )
	{
		database.OpenDB( strDataLocalCurrenPath );
		List<Products> ppInfo = new List<Products > (); 
		ppInfo = database.fnGetProductReleaseDataByProductIDs( productIDs );  
		database.CloseDB(); 
		
		return ppInfo;
	}
	
	public long fnGetTextureIDByProductID( string proID)
	{
		database.OpenDB( strDataLocalCurrenPath );
		long texID =  database.getTextureIDByProductID( proID ); 
		database.CloseDB();  
		
		return texID;
	}
	
	/// <summary>
	/// Opens one connection for the whole batch instead of one per ID. A repeated ID is still
	/// queried again, but only its first result is kept in the dictionary.
	/// </summary>
	public Dictionary<string, ProduceSortList> fnGetProductSort( List<string> allproids)
	{
		database.OpenDB( strDataLocalCurrenPath );
		
		Dictionary< string, ProduceSortList > proSortListDic = new Dictionary< string, ProduceSortList >();
		foreach ( var item in allproids )
		{
			ProduceSortList pp = database.fnGetProductSort( item );
			if( !proSortListDic.ContainsKey( item ) )
			{
				proSortListDic.Add( item, pp );
			} 
		} 
		
		database.CloseDB();
		return proSortListDic;
	}
	
	public void fnGroupDownloadedUpdateByGroupGUID(string groupGUID)
	{
		database.OpenDB( strDataLocalCurrenPath );
		database.fnGroupDownloadedUpdateDB( groupGUID );
		database.CloseDB();
	}
	
	/// <summary>
	/// 获取关联产品数据
	/// </summary>
	/// <returns>The relation product.</returns>
	public RelationProduct fnGetRelationProduct( string proID )
	{
		database.OpenDB( strDataLocalCurrenPath );
		RelationProduct rP = null;
		rP = database.fnGetRelationProduct(proID);  
		database.CloseDB(); 
		return rP;
	}   
	/// <summary>
	/// 3D 场景上用户创建拖动产品到U3D
	/// </summary>
	/// <param name="strID">通过字符串传来的数据.</param>
	public void fnUserReleaseEvent3D( string strID )
	{
		// Expects "id_x_y" plus, for the three built-in material kinds, three more fields that
		// form the name. For "qiang_5_6_a_b_c" the product gets ID "0", IsMaterial true, name
		// "a_b_c" and the default sort for that kind, at position (5, 6).
		string[] aryParams = strID.Split( '_' );

		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 1 ] );
		postion.y      = float.Parse( aryParams[ 2 ] );

		Products pProduct = new Products ();
		// The literals "qiang", "ding" and "yaoxian" build a material product in memory without
		// the database; any other first field is read from the database as a product ID.
		if ( aryParams[ 0 ] == "qiang" ) 
		{
			pProduct.ID = "0";
			pProduct.IsMaterial = true;
			pProduct.Name = aryParams[3]+"_"+aryParams[4]+"_"+aryParams[5];
			pProduct.proSort = ProduceSortList.defaultQiangZhiID;
		}
		else if ( aryParams[ 0 ] == "ding" ) 
		{
			pProduct.ID = "0";
			pProduct.IsMaterial = true;
			pProduct.Name = aryParams[3]+"_"+aryParams[4]+"_"+aryParams[5];
			pProduct.proSort = ProduceSortList.defaultTianHuaBanID;
		}
		else if ( aryParams[ 0 ] == "yaoxian" ) 
		{
			pProduct.ID = "0";
			pProduct.IsMaterial = true;
			pProduct.Name = aryParams[3]+"_"+aryParams[4]+"_"+aryParams[5];
			pProduct.proSort = ProduceSortList.defaultYaoXian;
		}
		else
		{
			database.OpenDB( strDataLocalCurrenPath );
			pProduct = database.fnGetReleaseData( aryParams[ 0 ] );  
			database.CloseDB(); 
		} 

		// Same group test as fnUserReleaseEvent2D; the three literals are at most seven characters
		// long, so they always reach endDrag. The true flag marks the 3D view.
		if( aryParams[0].Length > 10 ) //组件
		{
			DragProductToU3D.dragProductToU3D.endDragZuHe( aryParams[0], postion , true); 
		}
		else
		{
			DragProductToU3D.dragProductToU3D.endDrag( pProduct, postion , true); 
		}
	}

	/// <summary>
	/// 用户3D视图上创建拖动产品到U3D
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnUserDragEvent3D( string strID )
	{
		// Starts with the "qiang" default, so an unmatched literal still falls through to the
		// database lookup in the final branch.
		ProduceSortList pSort = ProduceSortList.defaultQiangZhiID;
		if ( strID == "qiang" )
		{
			pSort = ProduceSortList.defaultQiangZhiID;
		}
		else if ( strID == "ding" )
		{
			pSort = ProduceSortList.defaultTianHuaBanID;
		}
		else if ( strID == "yaoxian" )
		{
			pSort = ProduceSortList.defaultYaoXian;
		}
		else
		{
			database.OpenDB( strDataLocalCurrenPath );
			pSort = database.fnGetProductSort( strID );
			database.CloseDB();
		}
		DragProductToU3D.dragProductToU3D.beginDrag( pSort );
	}
	
	/// <summary>
	/// 户型上用户创建拖动自定义图片产品到U3D
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnsendOnFingerCustomMove3D( string strID )
	{
		// Unlike the release handler, this message carries only "x_y" in fields 0 and 1.
		string[] aryParams = strID.Split( '_' );
		
		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 0 ] );
		postion.y      = float.Parse( aryParams[ 1 ] );
		
		// On iOS the incoming position is converted to Unity coordinates by
		// ShareMethods.IosPositionToU3D before it is used; other platforms pass it through
		// unchanged.
		if(ShareMethods.CheckPlatformIsiOS())
		{
			postion = ShareMethods.IosPositionToU3D( postion );
		}

		CHouse3D_DragObject.current.fingerBeginEventCreateUserCustomImage( postion );
	}

	/// <summary>
	/// 3D户型上用户创建拖动自定义图片产品到U3D
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnsendCreateCustomObject3D( string strID )
	{
		// Expects "name_x_y"; field 0 is passed along as the custom image identifier after the
		// position is built and, on iOS, converted.
		string[] aryParams = strID.Split( '_' );
		
		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 1 ] );
		postion.y      = float.Parse( aryParams[ 2 ] );

		if(ShareMethods.CheckPlatformIsiOS())
		{
			postion = ShareMethods.IosPositionToU3D( postion );
		}
		
		CHouse3D_DragObject.current.fingerUpEventCreateUserCustomImage( postion,aryParams[0] );
	}

	public void fnsendClickCustomObject3D( string jsonvalue )
	{
		CHouse3D.cHouse3D.ModificationCustomImageTransitionData( jsonvalue );
	}

	public void fnsendDeleteCustomObject3D()
	{
		CHouse3D.cHouse3D.DeleteCustomImageTransitionData();
	}

	/*U3D场景禁止点击*/
	/// <summary>
	/// 3D场景恢复点击.
	/// </summary>
	public void fnCancelDragEnabled_True3D()
	{
		CHouse3D.cHouse3D.CancelDragEnabled_True();
	}
	
	public void fnCancelDragEnabled_False3D()
	{
		CHouse3D.cHouse3D.CancelDragEnabled_False();
	}

	// 2D 相关
	public void fnCancelDragEnabled_True2D()
	{
		DrawRoomScript.drawRoomScript.IsUserCntrol = true;
	}
	
	public void fnCancelDragEnabled_False2D()
	{
		DrawRoomScript.drawRoomScript.IsUserCntrol = false;
	}

	/// <summary>
	/// 设置户主请求ID
	/// </summary>
	/// <param name="jsonvalue">户主请求数据.</param>
	public void fnSetHouseOwnerRequestIDToU3D( string jsonvalue )
	{
		Draw2D.SetHouseOwnerRequestID( jsonvalue );
	}

	public void fnShowHideInterWall3D( string state)
	{
		CHouse3D.cHouse3D.ShowHideInterWall( state );
	}

	public void fnShowHideFloor2D( string state)
	{
		Draw2D.ShowHideFacsimileImage( state );
	}

	/// <summary>
	/// 生成云渲染数据
	/// </summary>
	public void fnCloudRenderJSON()
	{
		CHouse3D.cHouse3D.CreateCloudRenderResult();
	}

	public void fnSetCloudRender(string state)
	{
		CHouse3D.cHouse3D.SetCurCloudRenderStatus( state );
	}

	public void fnSetCurCloudPanorama( string state )
	{
		CHouse3D.cHouse3D.SetCurCloudPanorama( state );
	}

	public void fnDisplayRenderImgOrPanoramaClearAll3D()
	{
		ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
	}

	public void fnCloseRenderImgOrPanoramaDisplay3D()
	{
		ShareMethods.shareMethods.closeRenderImgOrPanoramaDisplay3D();
	}

	/// <summary>
	/// 全景图上传成功过后的处理
	/// </summary>
	/// <param name="info">String I.</param>
	public void fnCheckCloudPanorama( string info )
	{
		CHouse3D.cHouse3D.checkCloudPanorama( info );
	}
	
	/// <summary>
	/// 获取云渲染进度
	/// </summary>
	/// <param name="state"></param>
	public void fnCloudRenderProgress ( string state)
	{
		// Short payloads are ignored before parsing; any string of five characters or fewer,
		// including empty, returns here.
		if ( state == null || state == string.Empty || state.Length <= 5 )
		{
			return;
		}

		SetRenderProgressData d = JsonMapper.ToObject<SetRenderProgressData> (state);
		// Only the first texture whose CloudRenderID equals the reported RenderID is updated; the
		// break below stops the search.
		foreach (var tex in ShareMethods.currentProgramData.solutionTextures) 
		{
			if (tex.CloudRenderID == d.RenderID)
			{
				tex.CloudRenderProgress = d.RenderProgress;

				// 渲染完成  找到指定效果图图纸
				if ( d.RenderProgress >= 100 )
				{
					// Once progress reaches 100 the full image URL is stored both as downLoadUrl
					// and downLoadAllUrl, alongside the small image URL.
					tex.downLoadUrl = d.ImageURL;
					tex.SmallImageUrl = d.SmallImageURL;
					tex.downLoadAllUrl = d.ImageURL;
				}
				break;
			}
		}
	}
	

	/// <summary>
	/// 设置云渲染相机方式
	/// </summary>
	/// <param name="cValue">C value.</param>
	public void fnSetCloudPerspective( string cValue )
	{
		CHouse3D.cHouse3D.SetCurCloudPerspective( cValue );
	}

	public void SetYaoXianTypeToU3D( string cValue )
	{
		// Expects "width_margin_flag", applied to the yaoXianDto of the currently chosen 3D
		// product, which must exist and carry FurnitureInfo3D.
		string[] aryParams = cValue.Split( '_' );
		
		YaoXianDto d = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
		// With flag "1" and a non-empty MyGroupGUID, the new width and floor margin go to every
		// entry in allYaoXianDtoList sharing that group, each refreshed on its own; otherwise only
		// the chosen entry changes.
		if (aryParams [2] == "1") 
		{
			if (d.MyGroupGUID != null && d.MyGroupGUID.Length > 0) 
			{
				foreach (var one in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList) 
				{
					if (one.MyGroupGUID == d.MyGroupGUID) 
					{
						one.Width = float.Parse (aryParams [0]);
						one.MarginFloor = float.Parse (aryParams [1]);
						DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian (one, false);
					}
				}
			} 
			else 
			{
				d.Width = float.Parse (aryParams [0]);
				d.MarginFloor = float.Parse (aryParams [1]);
				DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian (d, false);
			}
		} 
		else 
		{
			d.Width = float.Parse (aryParams [0]);
			d.MarginFloor = float.Parse (aryParams [1]);
			DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian (d, false);
		}
	}

	public void CreateBoDaXianByStrToU3D( string cValue )
	{
		// Only the exact value "Hand" switches on manual drawing; any other value does nothing.
		if( cValue == "Hand" )
		{
			CHouse3D.cHouse3D.isBeginDrawBoDaXian = true;
			CHouse3D.cHouse3D.setBoDaXianOpenDrawState( true);
		}
	}

	public void AutoCreateBoDaXianToU3D( string cValue )
	{
		DownloadAndCreateAssect.downloadAndCreateAssect.autoCreateBoDaXianData( cValue );
	}

	public void fnSetBoDaXianTypeToU3D( string cValue )
	{
		// The whole message must parse as a float, or float.Parse throws.
		Draw3D.SetCurrentBoDaXianLength( float.Parse(cValue) );
	}

	public void CiZhuanGuiGeToU3D( string cValue )
	{
		// The branch is picked by the tag of the selected 3D object: "Floor", "boDaXianFenQu", or
		// anything else, which is treated as the yaoxian case.
		if ( Draw3D.currentChooseProduct.tag == "Floor" ) 
		{
			RoomDto tRoomDto = ShareMethods.GetRoomDtoDataByGUID( Draw3D.currentChooseProduct.name );
			
			// For a floor, the UV change is applied only when its room already has a floor texture
			// ID, looked up through the object's name as room GUID.
			if ( tRoomDto.floorTextureID != null && tRoomDto.floorTextureID.Length > 0 ) 
			{
				Products pro = Instance.fnGetProducts( tRoomDto.floorTextureID );
				ShareMethods.SetNewFloorUVMeshChange( Draw3D.currentChooseProduct, cValue );
			} 
		} 
		else if ( Draw3D.currentChooseProduct.tag == "boDaXianFenQu" ) 
		{
			BoDaXianDto bodaxianDto = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
			if ( bodaxianDto.FloorTex != null && bodaxianDto.FloorTex.ProductID != null ) 
			{
				ShareMethods.SetNewFloorUVMeshChange( Draw3D.currentChooseProduct, cValue );
			} 
		}
		else 
		{

			//腰线增加厚度
			if(cValue.Contains ("1_"))
			{
				// Any value containing "1_" anywhere gets a trailing "_0", e.g. "1_600_300"
				// becomes "1_600_300_0" before it reaches SetYaoxianUVMeshChange.
				cValue += "_0";
			}
			ShareMethods.SetYaoxianUVMeshChange(Draw3D.currentChooseProduct, cValue);
		}
	}
	/// <summary>
	/// 贴花换模型，平移，旋转，缩放
	/// </summary>
	/// <param name="cValue">C value.</param>
	public void PinHuaGuiGeTo3D(string cValue)
	{
		// The target comes from the 3D selection or the 2D selection depending on
		// ShareMethods.is3D; with no selection the whole command is ignored.
		GameObject obj = null;
		if (ShareMethods.is3D) 
		{
			 obj = CHouse3D.cHouse3D.currentChooseProduct;
		}
		else
		{
			obj = DrawRoomScript.drawRoomScript.currentChooseProduct;

		}
		if (obj!=null) 
		{
			
			// Field 0 is an opcode: 0 move one step, 1 resize, 2 rotate, 3 change texture, 4 copy,
			// 5 mirror, 6 delete. Unknown opcodes do nothing.
			string []strarray = cValue.Split('_');         
			float offsetx = 0f;
			float offsetz = 0f;
			//--贴花平移
			if (strarray[0]=="0") 
			{  
				// One unit per message along x or z: "up" is +z, "down" -z, "left" -x, "right" +x;
				// an unknown direction sends a zero offset.
				string direction = strarray[1];
				if(direction == "up")
				{
					offsetz = 1;
				}
				else if(direction == "down")
				{
					offsetz = -1;
				}
				else if(direction == "left")
				{
					offsetx = -1;
				}
				else if(direction == "right")
				{
					offsetx = 1;
				}

				DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaPos(obj,offsetx,offsetz);
			}
			//--贴花缩放
			else if (strarray[0]=="1")
			{
				// e.g. "1_2.5_3" sets the size to x 2.5 and z 3.
				float x = float.Parse(strarray[1]);
				float z = float.Parse(strarray[2]);
				DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaSize(obj,x,z);
			}
			//--贴花旋转
			else if (strarray[0]=="2")
			{ 
				float angle = float.Parse(strarray[1]);
				DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaAngle(obj,angle);
			}
			//--贴花换材质
			else if (strarray[0]=="3")
			{
				string ID = strarray[1];
				string textureName  = strarray[2];			
				DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaTexture(obj,ID,textureName);
			}
		
			else if(strarray[0] == "4")
			{
				// Copying is a coroutine, so it finishes over later frames rather than before this
				// method returns.
				StartCoroutine( ChangeProduct.Instance.FurnitureCopyTo( obj, ShareMethods.is3D));
			}
			else if(strarray[0] == "5")
			{
				string mirrorClassify = strarray[1];
				ChangeProduct.Instance.FurnitureMirrorImage(mirrorClassify, obj ,ShareMethods.is3D,true);
			}
			else if(strarray[0] == "6")
			{
				ChangeProduct.Instance.DeleteFurniture ( obj,true, ShareMethods.is3D);
			}
		}
	}
	
	/// <summary>
	/// 设置U3D纹理显示质量
	/// </summary>
	/// <param name="str">String.</param>
	public void fnSetTextureQualityToU3D( string str )
	{
		// Expects "quality_mode". When the quality equals the current one the call returns before
		// the mode is read at all.
		string[] array = str.Split ('_');
		if( ShareMethods.shareMethods.curTextureQuality == array [ 0 ] )
		{
			return;
		}
		
		ShareMethods.shareMethods.curTextureQuality = array [ 0 ];
		
		
		// Only "iOSSet" refreshes textures; "U3DGet" and any other mode just record the new
		// quality.
		if ( array [ 1 ] == "iOSSet" )
		{
			CHouse3D.cHouse3D.refreshTextureByCurTextureQuality ();
		}
		else if ( array [ 1 ] == "U3DGet" )
		{
		}
	}
	/// <summary>
	/// 收到IOS产品列表请求
	/// </summary>
	/// <param name="str">String.</param>
	public void fnBaseCompileModelSetList( string str )
	{
		CHouse3D.cHouse3D.GetModelMeshCountList( str );
	}

	public void fnClickHomePageLevel()
	{
		CUserInterface.fnModifyRecordMessage( ShareMethods.IsHaveModifyRecord() );
	}

	public void fnPrintInventoryData()
	{
		CUserInterface.fnPrintInventoryDataToIos( CHouse3D.cHouse3D.RequestPrintInventoryData() );
	}

	public void fnBuyProductsData()
	{
		CUserInterface.fnBuyProductsDataToiOS( CHouse3D.cHouse3D.RequestBuyProductsData() );
	}

	/// <summary>
	/// 3D户型上用户物体拖动移动事件
	/// </summary>
	/// <param name="strID">String I.</param>
	public void fnUserMovingEvent3D( string strID )
	{  
		string[] aryParams = strID.Split( '_' );
		
		Vector2 postion;   
		postion        = new Vector2();
		postion.x      = float.Parse( aryParams[ 0 ] );
		postion.y      = float.Parse( aryParams[ 1 ] );
		
		DragProductToU3D.dragProductToU3D.moveDrag( postion,true );
	}
	
	/// <summary>
	/// 3D户型上用户物体拖动修改事件
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void fnUserModifyProduce3D( string strMessage )
	{
		CHouse3D.cHouse3D.Modification3DHouseParams( strMessage );
	}
	
	/// <summary>
	/// 3D户型上门窗拖动修改事件
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void fnUserModifyWinAndDoor3D( string strMessage )
	{
		CHouse3D.cHouse3D.Modification3DHouseWinDoor( strMessage );
	}
	#endregion
	
	/// <summary>
	/// 户型有更新数据
	/// </summary>
	public void fnModifySaveDataBaseTo( string strMessage )
	{
		// The returned value is whether every room is closed, despite the local name; the save
		// coroutine runs only then, otherwise the host gets the alert text.
		bool IsHaveHole = AccurateDrawShareMathods.current.AllRoomIsClosed();
		if ( IsHaveHole )
		{
			StartCoroutine( Draw2D.SaveProgramDataToJson( false ) );
		}
		else
		{
			fnAlertMessage( "请先闭合房间." );
		}
	}

	/// <summary>
	/// 临摹图路径参数
	/// </summary>
	public void facsimileImageFilePathTo2D( string strMessage )
	{
		StartCoroutine( Draw2D.facsimileImageFilePath2( strMessage, true ,false) );

	}

	/// <summary>
	/// 临摹图真实比例参数
	/// </summary>
	public void fnFacsimileRealScaleTo2D( string strMessage )
	{
		Draw2D.facsimileChooseProportion( strMessage,0, true );
	}

	/// <summary>
	/// 临摹图扫描结束
	/// </summary>
	public void facsimileScanningEnd( string strMessage )
	{
		DrawRoomScript.drawRoomScript.ReadOpenCVJson( strMessage );
	}


	/// <summary>
	/// 关闭临摹图扫描状态
	/// </summary>
	public void closeFacsimileScanningStatus( string strMessage )
	{
		DrawRoomScript.drawRoomScript.isBeginFacsimileScanning = false;
		GameObject go = GlobalObject.littleMapTextureObj;
		// Puts the small-map object at a fixed height, keeping its x and z.
		go.transform.localPosition = new Vector3( go.transform.localPosition.x, 325.3217f, go.transform.localPosition.z );

		if( strMessage == "1") //立马关闭
		{
		}
		else if( strMessage == "2") //确定关闭清除数据
		{
			// "2" also clears the scan data; "1" and other values only end scanning and move the
			// map.
			DrawRoomScript.drawRoomScript.clearOpenCVData();
		}
	}

	public void fnUserDrawRectRoom_End( string jsonstr )
	{
		Draw2D.SetRoomLocation( jsonstr );
	}

	/// <summary>
	/// 提交线、顶线的高度
	/// </summary>
	/// <param name="jsonstr">Jsonstr.</param>
	public void fnChangeTiJiaoXianAndDingXianHeight( string jsonstr )
	{
		// Integer division: "125" becomes 12, "9" becomes 0. Non-numeric input throws.
		CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight( int.Parse( jsonstr ) / 10, true );
	}

	/// <summary>
	/// 删除提交线。顶项
	/// </summary>
	public void fnDeleteTiJiaoXianAndDingXian()
	{
		CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian (true);
	}

	//UndoAndRedo---2D
	public void fnUndoOrRedoOperation( UndoOrRedoStatus status )
	{
		CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(status);
	}
	public void fnUndoOrRedoOperation3D( UndoOrRedoStatus status )
	{
		CHous3D_UndoAndRedo.Instance.UndoOrRedoOperation( status );
	}

	#region 详情数据
	public void fnGoto3DIsHaveWall3D()
	{
		// Reported to the host as the string "1" when the current house has walls and "0"
		// otherwise.
		string IsHaveWall = "0";
		if ( ShareMethods.CurrentHouseIsHaveWall() )
		{
			IsHaveWall = "1";
		}
		CUserInterface.fnReturnCurrentHouseIsHaveWall( IsHaveWall );
	}


	/// <summary>
	/// 显示隐藏房间标签
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void fnShowHideAreaLabel3D( string jsonvalue )
	{
		if( jsonvalue ==  "show")
		{
			Draw2D.ShowAreaRulers();
		}
		else if( jsonvalue == "hide")
		{
			Draw2D.HideAreaRulers();
		}

	}

	/// <summary>
	/// 修改户型名称与地址
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void fnChangeNameAndAddress3D( string jsonvalue)
	{
		Draw2D.ChangeNameAndAddress( jsonvalue );
	}


	/// <summary>
	/// Fnfavorite group to U3D.
	/// 添加该组合到家的NIb 
	/// </summary>
	public void fnFavoriteGroupToU3D()
	{
		if ( ShareMethods.is3D ) 
		{
			if ( CHouse3D.cHouse3D.currentChooseProduct != null )
			{
				Draw2D.TapFavoritesGroupData( CHouse3D.cHouse3D.currentChooseProduct.name );
			}
		} 
		else 
		{
			if ( Draw2D.currentChooseProduct != null )
			{
				Draw2D.TapFavoritesGroupData( Draw2D.currentChooseProduct.name );
			}
		}
	}

	/// <summary>
	/// 获取当前物体的周边产品数据
	/// </summary>
	/// <returns>The current around data to U3D.</returns>
	public void fnGetCurrentAroundDataToU3D()
	{
		Draw2D.TapCurrentAroundData();
	}

	/// <summary>
	/// Fnfavorite group end to U3D.
	/// CNib传递过来的数据 
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void fnFavoriteGroupEndToU3D( string jsonvalue )
	{
		// The payload is parsed before the selection is checked, so it is parsed even when nothing
		// is selected.
		HouseGroupProduct serverHouseGroupProduct = JsonMapper.ToObject <HouseGroupProduct>( jsonvalue );
		HouseGroupProduct currentHouseGroupProduct = null;
		HouseGroupProduct level1GroupProduct = null;
		if ( ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null ) 
		{
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group( CHouse3D.cHouse3D.currentChooseProduct.name, 
		                                                               out currentHouseGroupProduct, 
		                                                               out level1GroupProduct );
			if ( level1GroupProduct != null )
			{
				// A non-empty FavoriteGroupGUID from the payload is stored on the selection's
				// top-level group; otherwise the handler treats the favourite as removed.
				if ( jsonvalue != null && jsonvalue != string.Empty && serverHouseGroupProduct != null && serverHouseGroupProduct.FavoriteGroupGUID != string.Empty )
				{
					level1GroupProduct.FavoriteGroupGUID = serverHouseGroupProduct.FavoriteGroupGUID;

				}
				else
				{
					// Removal clears the GUID from every group in groupProductList that shares it,
					// not just the selected one, so all copies of that favourite are unmarked
					// together.
					string FGUID = level1GroupProduct.FavoriteGroupGUID;
					for ( int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i ++ )
					{
						HouseGroupProduct pHGP = ShareMethods.currentProgramData.groupProductList[i];
						if ( pHGP.FavoriteGroupGUID == FGUID )
						{
							pHGP.FavoriteGroupGUID = null;
						}
					}
				}
			}
		} 
		else if ( Draw2D.currentChooseProduct != null )
		{
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group( Draw2D.currentChooseProduct.name, 
			                                                          out currentHouseGroupProduct, 
			                                                          out level1GroupProduct );
			if ( level1GroupProduct != null )
			{
				if ( jsonvalue != null && jsonvalue != string.Empty && serverHouseGroupProduct != null && serverHouseGroupProduct.FavoriteGroupGUID != string.Empty )
				{
					level1GroupProduct.FavoriteGroupGUID = serverHouseGroupProduct.FavoriteGroupGUID;
				}
				else
				{
					string FGUID = level1GroupProduct.FavoriteGroupGUID;
					for ( int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i ++ )
					{
						HouseGroupProduct pHGP = ShareMethods.currentProgramData.groupProductList[i];
						if ( pHGP.FavoriteGroupGUID == FGUID )
						{
							pHGP.FavoriteGroupGUID = null;
						}
					}
				}
			}
		}
	}

	#endregion

	#region 周边等吩咐

	/// <summary>
	/// 创建周边
	/// </summary>
	/// <param name="jsonvalue">周边信息.</param>
	public void fnCreateAroundToU3d( string jsonvalue )
	{	
		// AroundType is a comma-separated list of integers; one surround-creation coroutine starts
		// per type, all for the selected 2D product.
		HouseProAround houseProAround = JsonMapper.ToObject <HouseProAround>( jsonvalue );
		if ( DrawRoomScript.drawRoomScript.currentChooseProduct != null )
		{
			string[] typeArray = houseProAround.AroundType.Split( new Char[]{','} );
			foreach (string vtype in typeArray ) 
			{
				int type = System.Convert.ToInt32( vtype );
				// Both spacings are divided by ShareMethods.furnitureScale and truncated to int,
				// e.g. 805 with a scale of 10 gives 80.
				StartCoroutine( Draw2D.CreateSurroundDeskChair( DrawRoomScript.drawRoomScript.currentChooseProduct.name,
			                                               houseProAround.AroundProID,
			                                               houseProAround.AroundProNum,
			                                               ( int )( houseProAround.AroundProSpace / ShareMethods.furnitureScale ),
			                                               ( int )( houseProAround.MainProSpace / ShareMethods.furnitureScale ),
			                                               type
					                                               ) );
			}
		}
	}

	/// <summary>
	/// 修改周边朝向
	/// </summary>
	/// <param name="jsonvalue">周边朝向.</param>
	public void fnChangeAroundRadianToU3d( string jsonvalue )
	{
		if ( ShareMethods.is3D )
		{
			// In 3D the object's name is cut at the first underscore, so "abc_2" is passed as
			// "abc"; in 2D the full name is used.
			ChangeProduct.Instance.ChangeSurroundDeskChairRadian( Draw3D.currentChooseProduct.name.Split( new Char[]{'_'} )[0] , ( float )System.Convert.ToDouble( jsonvalue ) );
		}
		else
		{
			ChangeProduct.Instance.ChangeSurroundDeskChairRadian( Draw2D.currentChooseProduct.name , ( float )System.Convert.ToDouble( jsonvalue ) );
		}
	}
		
	#endregion
	
	#region 2D户型相关

	/// <summary>
	/// 户型画墙IOS消息 U3D->IOS
	/// </summary>
	public void fnDrawDrawWallComplete( string jsonvalue )
	{
		CUserInterface.fnDrawDrawWallComplete2DtoIOS( jsonvalue );
	}
	
	/// <summary>
	/// 户型临摹图完成 U3D->IOS
	/// </summary>
	public void fnDrawFacsimileComplete( string jsonvalue )
	{
		CUserInterface.fnDrawFacsimileComplete2DtoIOS( jsonvalue );
	}
	
	/// <summary>
	/// 户型临摹图设置真实比例开始U3D->IOS
	/// </summary>
	public void fnFacsimileRealScaleEnd( string jsonvalue )
	{
		CUserInterface.fnFacsimileRealScaleEndIOS( jsonvalue );
	}
	
	/// <summary>
	/// 户型临摹图加载完成 U3D->IOS
	/// </summary>
	public void fnLoadFacsimileImageEnd( )
	{
		CUserInterface.fnLoadFacsimileImageEndIOS( );
	}
	#endregion

	#region 物体响应用户等消息处理

	/// <summary>
	/// 户型上用户单击事件消息 U3D->IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEvent2D( string strJSON )
	{
		CUserInterface.fnUserChickEvent2DtoIOS( strJSON );
	}

	/// <summary>
	/// 双击物品消息 U3D->IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnDoubleClickPros( string strJSON )
	{
		CUserInterface.fnDoubleClickProsToIOS( strJSON );
	}

	/// <summary>
	/// IOS调用保存数据
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventSaveProgramData( string strJSON )
	{
		CUserInterface.fnUserHouseSaveToDataBasetoIOS( strJSON );
	}
	
	/// <summary>
	/// 进入装修保存方案数据 U3D->IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnEnterDecoSaveProgramData( string strJSON )
	{
		CUserInterface.fnEnterDecoSaveProgramDatatoIOS( strJSON );
	}

	/// <summary>
	/// 3D视图上用户单击事件消息 U3D->IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEvent3D( string strJSON )
	{
		CUserInterface.fnUserChickEvent3DtoIOS( strJSON );
	}
	
	/// <summary>
	/// 户型内点击贴花传ID到ios
	/// </summary>
	/// <param name="strJson">String Json.</param>
	public void fnUserClickPinHuaEvent3D( string strJson )
	{
		CUserInterface.fnUserClickEventPinHua3DtoIOS( strJson );
	}

	
	public void fnUserClickPinHuaEvent2D(string strJson)
	{
		CUserInterface.fnUserClickEventPinHua3DtoIOS( strJson );
	}
	
	/// <summary>
	/// 点击素材消息
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventSucai3D( string strJSON )
	{
		CUserInterface.fnUserChickEventSucaiToIOS( strJSON );
	}

	/// <summary>
	/// 点击提交线、顶线事件
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickTiJiaoXianAndDingXian( string strJSON )
	{
		CUserInterface.fnUserChickTiJiaoXianAndDingXian3DtoIOS( strJSON );
	}

	/// <summary>
	/// 点击洞
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventHole3D( string strJSON )
	{
		CUserInterface.fnUserChickEventHole3DtoIOS( strJSON );
	}

	/// <summary>
	/// 点击吊顶
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventFurredCeiling3D( string strJSON )
	{
		CUserInterface.fnUserChickEventFurredCeiling3DtoIOS( strJSON );
	}

	/// <summary>
	/// 点击射灯
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventCeilingLight3D( string strJSON )
	{
		CUserInterface.fnUserChickEventCeilingLight3DtoIOS( strJSON );
	}
	
	/// <summary>
	/// 点击雕刻
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventSculpture3D( string strJSON )
	{
		CUserInterface.fnUserChickEventSculpture3DtoIOS( strJSON );
	}
	
	/// <summary>
	/// 点击影子
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventShadow3D( string strJSON )
	{
		CUserInterface.fnUserChickEventShadow3DtoIOS( strJSON );
	}

	/// <summary>
	/// 点击腰线
	/// </summary>
	/// <param name="strJson">String Json.</param>
	public void fnUserChickEventYaoXian3D( string strJson )
	{
		CUserInterface.fnUserChickEventYaoXian3DtoIOS( strJson );
	}

	/// <summary>
	/// 点击墙砖
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventWallDecor3D( string strJSON )
	{
		CUserInterface.fnUserChickEventWallDecor3DtoIOS( strJSON );
	}

	/// <summary>
	/// 点击自定义图片
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickEventCustomImage3D( string strJSON )
	{
		CUserInterface.fnUserChickEventCustomImage3DtoIOS( strJSON );
	}
	
	/// <summary>
	/// 点击小眼睛的时候
	/// </summary>
	public void fnUserClickMapGoto2D()
	{
		CUserInterface.fnUserClickMapGoto2D();
	}
	
	/// <summary>
	/// 点击小眼睛的时候
	/// </summary>
	public void fnUserClickMapGoto3D()
	{
		CUserInterface.fnUserClickMapGoto3D();
	}
	
	/// <summary>
	/// 监听生成日志
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void ListeningLogMessage( string strJSON )
	{
		CUserInterface.fnListeningLogMessage( strJSON );
	}
	#endregion

	public void fnClearCurrentProgramDataTo3D( string strMessage )
	{
		Debug.Log( "新方案清空新方案清空新方案清空新方案清空" + strMessage );
		if( strMessage == "QuitUnity")
		{
			StartCoroutine( CHouse3D.cHouse3D.ClearCurrentProgramData( true ) ); 
		}
		else
		{
			StartCoroutine( CHouse3D.cHouse3D.ClearCurrentProgramData( false ) ); 
		}
	}

	/// <summary>
	/// 户型画框完成 U3D->IOS
	/// </summary>
	public void fnUserDrawRectRoomEnd( string jsonvalue )
	{
		CUserInterface.fnUserDrawRectRoomEndToIOS( jsonvalue );
	}

	/// <summary>
	/// 画点成新房间 U3D->IOS
	/// </summary>
	public void fnUserDrawPoint( )
	{
		CUserInterface.fnUserDrawPointAddedNewRoom( );
	}

	/// <summary>
	/// 户型画框房间为空 U3D->IOS
	/// </summary>
	public void fnUserHouseNull( )
	{
		CUserInterface.fnUserHouseNullToIOS( );
	}

	#region 效果图

	/// <summary>
	/// 获取制定方案渲染下来的数据信息
	/// </summary>
	public void fnProCaptureEffectPictureTo3D()
	{
		StartCoroutine( CHouse3D.cHouse3D.CutImage( false ) );
	}
	
	/// <summary>
	/// 效果图图库 U3D - IOS
	/// </summary>
	public void fnEffectPictureLibraryTo3D()
	{
		RoomImageLibrary roomImageLib = new RoomImageLibrary();
		roomImageLib.MainImageFullName = ShareMethods.currentProgramData.MainImageFullName;

		foreach (var dd in ShareMethods.currentProgramData.solutionTextures) 
		{
			RoomImage room = new RoomImage ();

			// A non-empty downLoadAllUrl wins over downLoadUrl as the image path.
			if (dd.downLoadAllUrl != null && dd.downLoadAllUrl.Length > 0) 
			{
				room.imagepath = dd.downLoadAllUrl;
			} 
			else
			{
				room.imagepath = dd.downLoadUrl;
			}
			room.SmallImageUrl = dd.SmallImageUrl;
			room.imageID = dd.gUID;
			Debug.Log ("效果图图库 =" + room.imageID);
			room.Type = dd.Type;
			room.CloudRenderID = dd.CloudRenderID;
			room.CloudRenderProgress = dd.CloudRenderProgress;
			room.CloudRenderImageSize = dd.CloudRenderImageSize;

			room.RoomGUID = dd.RoomGUID;
			room.HouseGUID = ShareMethods.currentProgramData.gUID;
			// When CurUsePort is 1 only images of the room CPortRoomGUID are listed; any other
			// value lists every entry.
			if (ShareMethods.currentProgramData.CurUsePort == 1) 
			{
				if (room.RoomGUID == ShareMethods.currentProgramData.CPortRoomGUID) 
				{
					roomImageLib.RoomImages.Add (room);
				}
			}
			else
			{
				roomImageLib.RoomImages.Add (room);
			}
		}
		
		// The collected library is serialised once and sent to the host in one message.
		string jsonStr = JsonMapper.ToJson (roomImageLib);
		CUserInterface.fnOpenEffectPictureLibraryToIos (jsonStr);
	}
	
	/// <summary>
	/// 新增效果图到图库
	/// </summary>
	/// <param name="jsonvalue">效果图信息.</param>
	public void fnAddEffectPictureLibrary( string jsonvalue )
	{
		
		// The new entry starts with empty URLs and statusUpload 0; fnAddHouseLayoutImageToU3D or a
		// render progress update fills in URLs later for the same gUID or render ID.
		AddScreenshotRelationship a = JsonMapper.ToObject <AddScreenshotRelationship>( jsonvalue );
		D3ProductScreenshotRelationshipDto tex = new D3ProductScreenshotRelationshipDto ();
		tex.gUID = a.gUID;
		tex.downLoadUrl = string.Empty;
		tex.downLoadAllUrl = string.Empty;
		tex.SmallImageUrl = string.Empty;
		tex.statusUpload = 0;
		
		tex.houseGUID = ShareMethods.currentProgramData.gUID;
		tex.Type = a.Type;
		tex.CloudRenderID = a.CloudRenderID;
		tex.CloudRenderProgress = a.CloudRenderProgress;
		tex.CloudRenderImageSize = a.CloudRenderImageSize;

		// The room is taken from ShareMethods.currentClickRoomGUID at this moment, not from the
		// payload.
		tex.RoomGUID = ShareMethods.currentClickRoomGUID;
		ShareMethods.currentProgramData.solutionTextures.Add (tex);
		
		string json = JsonMapper.ToJson (tex);
		// The entry is sent to the host and then the current house data is written, in that order.
		Instance.fnCreateEffectPictureEndAddDBSendMessage (json);
		ShareMethods.shareMethods.writeCurHouseLayoutData();
	}
	
	/// <summary>
	/// 户型图
	/// </summary>
	/// <param name="json">Json.</param>
	public void fnAddHouseLayoutImageToU3D( string json )
	{
		RoomImage a = JsonMapper.ToObject <RoomImage>( json );
		bool ISAdd = true;
		// An existing entry with the same gUID as imageID is updated in place; ISAdd stays true
		// only when none matches.
		foreach (var vtex in ShareMethods.currentProgramData.solutionTextures) 
		{
			if ( vtex.gUID == a.imageID ) 
			{
				ISAdd = false;
				// downLoadUrl keeps the last path segment and downLoadAllUrl the full path, e.g.
				// "a/b/c.jpg" gives "c.jpg" and "a/b/c.jpg".
				string[] itsF = a.imagepath.Split ('/');
				vtex.downLoadUrl = itsF[itsF.Length-1];
				vtex.SmallImageUrl = a.SmallImageUrl;
				vtex.downLoadAllUrl = a.imagepath;
				break;
			}
		}
		
		if ( ISAdd ) 
		{
			D3ProductScreenshotRelationshipDto tex = new D3ProductScreenshotRelationshipDto ();
			tex.gUID = a.imageID;
			string[] itsF = a.imagepath.Split ('/');
			tex.downLoadUrl = itsF[itsF.Length-1];
			tex.SmallImageUrl = a.SmallImageUrl;
			tex.downLoadAllUrl = a.imagepath;
			tex.statusUpload = 0;
			
			tex.houseGUID = a.HouseGUID;
			tex.Type = a.Type;
			tex.CloudRenderID = a.CloudRenderID;
			tex.CloudRenderProgress = a.CloudRenderProgress;
			tex.CloudRenderImageSize = a.CloudRenderImageSize;

			tex.RoomGUID = a.RoomGUID;
			ShareMethods.currentProgramData.solutionTextures.Add (tex);
		}
		
		// Written in both cases, update or add.
		ShareMethods.shareMethods.writeCurHouseLayoutData();
	}

	
	/// <summary>
	/// 删除效果图到图库
	/// </summary>
	/// <param name="jsonvalue">效果图信息.</param>
	public void fnDelEffectPictureLibrary( string jsonvalue )
	{
		AddScreenshotRelationship a = JsonMapper.ToObject <AddScreenshotRelationship>( jsonvalue );
		foreach (var vtex in ShareMethods.currentProgramData.solutionTextures) 
		{
			if ( vtex.gUID == a.gUID ) 
			{
				// The break is needed: removing from a List<T> during foreach makes the next
				// MoveNext throw, so only the first matching entry is removed.
				ShareMethods.currentProgramData.solutionTextures.Remove( vtex );
				break;
			}
		}
	}

	#endregion

	#region 物品响应状态-没有使用

	/// <summary>
	/// 门窗点击事件2D- U3D - IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickWindowEvent2D( string strJSON )
	{
		CUserInterface.fnUserChickWindowEvent2DtoIOS( strJSON );
	}

	/// <summary>
	/// 房间点击事件2D- U3D - IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickRoomEvent2D( string strJSON )
	{
		CUserInterface.fnUserChickRoomEvent2DtoIOS( strJSON );
	}

	/// <summary>
	/// 门窗点击事件3D- U3D - IOS
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnUserChickWindowEvent3D( string strJSON )
	{
		CUserInterface.fnUserChickWindowEvent3DtoIOS( strJSON );
	}
	#endregion

	/// <summary>
	/// 2次点击状态处理
	/// </summary>
	/// <param name="typename">Typename.</param>
	public void fnTwoClickCloseIOSUI( string typename )
	{
		CUserInterface.fnTwoClickCloseToIOSUI( typename );
		//如果不是宜搭，恢复U3D点击
		if ( ShareMethods.currentProgramData.CurUsePort != 1 )
		{
			// Dragging in 3D is switched back on unless CurUsePort is 1.
			CHouse3D.cHouse3D.CancelDragEnabled_True();
		}    
	}

	/// <summary>
	/// 2D方案视图 产品旋转消息
	/// </summary>
	/// <param name="isStart">Is start.</param>
	public void fnStartOrEndRotateProductIn2D( bool isStart )
	{
		Draw2D.isStartOrEndRotateProduct( isStart );
	}
	
	/// <summary>
	/// 2D方案视图 户型旋转、物体缩放
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void fnUserModifyProduce2D( string strMessage )
	{
		Draw2D.Modification2DHouseParams( strMessage );
	}
	/// <summary>
	/// 2D户型上墙拖动修改事件
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void fnUserModify2dWall( string strMessage )
	{
		Draw2D.Modification2DHouseParams( strMessage );
	}

	/// <summary>
	/// 删除效果图
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void fnDeleteSolutionTexture3D( string jsonvalue  )
	{
		Debug.Log( "传值，图片guid =" + jsonvalue );
		// Accepts several GUIDs joined by underscores, e.g. "g1_g2"; each is removed once if
		// found.
		string[] vArray = jsonvalue.Split( '_' );
		foreach ( var guid in vArray ) {
			foreach ( var d3Product in ShareMethods.currentProgramData.solutionTextures ) {
				Debug.Log( "d3Product.gUID =" + d3Product.gUID );
				// Same rule as fnDelEffectPictureLibrary: the inner loop must stop right after
				// Remove or the enumerator throws.
				if ( guid == d3Product.gUID ) {
					ShareMethods.currentProgramData.solutionTextures.Remove( d3Product );
					Debug.Log( "删除成功" );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// 2D户型上门窗修改事件
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void fnUserModifyDoorAndWindow2D( string strMessage )
	{
		Draw2D.Modification2DHouseParams( strMessage );
	}

	/// <summary>
	/// 进入方案获取ios的JSON数据
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void EnterSolutionDetails( string strJSON )
	{
		ShareMethods.shareMethods.AddLogStrMessage ("EnterSolutionDetails "); 
		Draw2D.setHouseJsonToU3D( strJSON, true );
	}

	/// <summary>
	/// 修改选中的墙数据
	/// </summary>
	/// <param name="strJSON">String Json.</param>
	public void fnDrawSingleWallDataTo2D( string strJSON ) 
	{
		Draw2D.SetWallLengthThinknessAngle( strJSON );
	}

	/// <summary>
	/// 2D快速复制展厅选中状态更新
	/// </summary>
	public void fnQuickCopyShowroomDragUpDateToU3D( string jsonvalue )
	{
		// Expects "x_y", converted with the drawing script's StringToFloat and then, on iOS, into
		// Unity coordinates.
		string[] vNumber = jsonvalue.Split( new Char[]{'_'} );
		
		Vector2 postion = new Vector2( DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( vNumber[0] ),
		                                  DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( vNumber[1] ) );
		if ( ShareMethods.CheckPlatformIsiOS() )
		{
			postion = ShareMethods.IosPositionToU3D( postion );
		}
		
		DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragUpDate ( postion );
	}

	/// <summary>
	/// 2D快速复制展厅选中状态结束
	/// </summary>
	public void fnQuickCopyShowroomDragEndToU3D( string jsonvalue )
	{
		string[] vNumber = jsonvalue.Split( new Char[]{'_'} );
		
		Vector2 postion = new Vector2( DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( vNumber[0] ),
		                                  DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( vNumber[1] ) );
		if ( ShareMethods.CheckPlatformIsiOS() )
		{
			postion = ShareMethods.IosPositionToU3D( postion );
		}
		
		DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragEnd ( postion );
	}

	/// <summary>
	/// 快速复制展厅加载
	/// </summary>
	public void fnLoadQuickCopyToU3D( string jsonvalue )
	{
		FastLoadShowRoom.current.LoadQuickCopy( jsonvalue );
	}

	/// <summary>
	/// 快速复制展厅换样完成
	/// </summary>
	public void fnQuickCopyShowroomChangeCompleteToU3D()
	{
		FastLoadShowRoom.current.QuickCopyShowroomChangeComplete();
	}

	/// <summary>
	/// 宜搭选择素材
	/// </summary>
	public void fnSendSingleZuHeToU3D( string jsonvalue )
	{
		FastLoadShowRoom.current.CreateUseSingleGroup( jsonvalue );
	}

	public void fnSaveProgramDataSuccessTo2D()
	{
		Draw2D.SaveProgramDataSuccess ();
	}

	public void fnChangeMainPhoto( string jsonvalue )
	{
		ShareMethods.currentProgramData.MainImageFullName = jsonvalue;
	}

	/// <summary>
	/// 设置选中双击
	/// </summary>
	public void fnSelectDoubleClickFurGUID( string jsonvalue )
	{
		// The GUID is resolved to a scene object and treated as a double tap in the 2D script; the
		// false argument is passed as given.
		GameObject furGObj = ShareMethods.GetProductGObj( jsonvalue );
		DrawRoomScript.drawRoomScript.doubleTapFurniture( furGObj,false);
	}


	/// <summary>
	/// 通过方案GUID返回HouseLayoutID
	/// </summary>
	/// <returns>The house layoutby GUID.</returns>
	/// <param name="guid">Guid.</param>
	public int GetHouseLayoutIDByGUID( string guid )
	{
		database.OpenDB( strDataLocalCurrenPath );
		int houseLayoutID = database.fnGetHouseLayoutIDByGUID( guid ); 
		database.CloseDB();
		return houseLayoutID;
	}

	public void CheckHouseLayoutDownloadStatus()
	{
		database.OpenDB( strDataLocalCurrenPath );
		database.fnCheckHouseLayoutDownloadStatus(); 
		database.CloseDB();
	}


	/// <summary>
	/// 更新产品本地载入状态
	/// </summary>
	/// <param name="strProductID">产品ID.</param>
	/// <param name="enumRenew">状态 </param>
	public void fnSetModelLoadStatus( string strProductID ,SourcesLoadStatus enumRenew)
	{
		database.OpenDB( strDataLocalCurrenPath );
		// The enum is stored as its integer value in string form, e.g. a member with value 2 is
		// written as "2".
		database.fnUpdateLoadStatusModel( strProductID , ( (int)enumRenew ).ToString() );
		database.CloseDB();
	}

	/// <summary>
	/// 获取IOS的墙类别ID 存入wallCategorys,以便户型上的物品放置到墙壁上的方法使用。
	/// </summary>
	/// <param name="categoryList">Category list.</param>
	public void fnWallCategorys( out List<string> categoryList )
	{
		database.OpenDB( strDataLocalCurrenPath );

		// The database returns the category IDs for the given name as one comma-separated string.
		string json = database.fnGetCategorysOnName( "墙壁" );

		database.CloseDB();

		// Splitting gives one list entry per comma-separated piece; an empty string yields a list
		// with one empty entry.
		string[] proArray = json.Split( new[]{','} );
		
		categoryList = new List<string>( proArray );
	}

	/// <summary>
	/// 获取产品的图片
	/// </summary>
	/// <returns>The product image by I ds.</returns>
	/// <param name="ids">Ids.</param>
	public List<string> fnGetD3ProductDtoOverlookingImgPathByIDs(string ids)
	{
		List<string> proImg = new List<string> ();
		database.OpenDB( strDataLocalCurrenPath );
		proImg = database.fnGetOverlookingImgPathByIDs(ids);
		database.CloseDB();
		return proImg;
	}

	/// <summary>
	/// 获取模型下载数据
	/// </summary>
	/// <returns>The product models.</returns>
	/// <param name="strID">String I.</param>
	public ProductModels fnGetProductModels( string strID )
	{
		ProductModels pModels = new ProductModels();
		database.OpenDB( strDataLocalCurrenPath );
		pModels = database.fnGetModelLocal( strID );
		database.CloseDB();
		return pModels;
	}
	
	/// <summary>
	/// 获取模型材质下载数据
	/// </summary>
	/// <returns>The product model textures.</returns>
	/// <param name="strID">String I.</param>
	public ProductModelTextures fnGetProductModelTextures( string strID )
	{    
		ProductModelTextures pModels = new ProductModelTextures();
		database.OpenDB( strDataLocalCurrenPath );
		pModels = database.fnGetProductModelTextures( strID ); 
		database.CloseDB();
		return pModels;
	}

	public UserCustomImage fnGetUserCustomImageLocal( string strID )
	{
		UserCustomImage Model = new UserCustomImage();
		database.OpenDB( strDataLocalCurrenPath );
		Model = database.fnGetUserCustomImageData( strID );
		database.CloseDB();
		return Model;
	}

	/// <summary>
	/// 获取地砖的大小
	/// </summary>
	/// <returns>The texture size.</returns>
	/// <param name="strID">String I.</param>
	public void fnGetTextureWidthHeight(string strID, out double width, out double height)
	{
		width = -10;
		height = -10;
		database.OpenDB( strDataLocalCurrenPath );
		database.fnGetFloorTextureWidthHegiht(strID,out width,out height);
		database.CloseDB();
	}

	/// <summary>
	/// 获取贴花的规格属性
	/// </summary>
	/// <returns>The pin hua price options.</returns>
	/// <param name="productID">Product I.</param>
	public List<ProductPriceOptionDetails> fnGetPinHuaPriceOptions( string productID )
	{
		database.OpenDB( strDataLocalCurrenPath );
		List<ProductPriceOptionDetails> ppInfo = database.getPinHuaPriceOptions (productID);  
		database.CloseDB(); 
		
		return ppInfo;
	}
	
	/// <summary>
	/// Reorders the caller's list in place and returns its first element, or null for a null or
	/// empty list. Entries with ID 0 are never moved by the comparison. Traced on IDs [3, 5, 0, 7],
	/// the swaps leave [3, 5, 0, 7] and the entry with ID 3 is returned.
	/// </summary>
	public ProductPriceOptionDetails fnGetPinHuaDefaultPriceOption( List<ProductPriceOptionDetails> cList )
	{
		ProductPriceOptionDetails cPDetails =null;
		if (cList != null && cList.Count > 0)
		{
			for ( int i = 0; i < cList.Count; i ++ )
			{
				if ( cList[i].ID != 0 )
				{
					for ( int j = 0; j < cList.Count; j++ )
					{
						
						if ( cList[j].ID != 0 && cList[i].ID < cList[j].ID )
						{
							ProductPriceOptionDetails p = cList[i];
							cList[i] = cList[j];
							cList[j] = p;
						}
					}
				}
			}
			cPDetails = cList[0];
		}
		return cPDetails ;
		
	}

	/// <summary>
	/// 此方案下面已经有别的房间不能进行复制操作
	/// </summary>
	public void fnNewRoomInOtherRoom()
	{
		CUserInterface.fnAlertMessageNewRoomInOtherRoom();
	}

	
	/// <summary>
	/// 户型载入完成
	/// </summary>
	public void fnLoadHouseEnd()
	{
		CUserInterface.fnHouseLoadingComplete();
	}

	/// 清除方案完成
	public void fnClearCurrentProgramDataEmd()  
	{
		CUserInterface.fnClearDataEmd();
	}

	public void panoImgDisplayEnd()
	{
		CUserInterface.fnPanoImgDisplayEnd ();
	}

	public void fnLockWallAndPointToU3D( string isLock )
	{


		// The point and wall selection markers are parked far off screen to hide them, and the
		// current point and wall selection is cleared before the lock state changes.
		GlobalObject.pointChooseState.transform.localPosition = new Vector3( 10000, 10000, 10000 );
		GlobalObject.wallChooseState.transform.localPosition = new Vector3( 10000, 10000, 10000 );
		DrawRoomScript.drawRoomScript.currentChoosePoint = null;
		if ( DrawRoomScript.drawRoomScript.currentChooseWall != null )
		{
			DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
			DrawRoomScript.drawRoomScript.currentChooseWall = null;
		}


		// Only the exact string "true" locks; anything else unlocks.
		if( isLock == "true" )
		{
			Draw2D.lockWallAndPoint = true;
		}
		else
		{
			Draw2D.lockWallAndPoint = false;
		}
	}

	public void fnUserInterFace (string strMessage)
	{
		// Expects "mode_x_y"; in mode "1" the x is offset by -760, e.g. "1_20_30" places the panel
		// at (-740, 30), otherwise "0_20_30" places it at (20, 30).
		string[] aryParams = strMessage.Split( '_' );

		float rotationZ = float.Parse( aryParams[1] );
		float yvalue = float.Parse( aryParams[2] );
		if( aryParams[0] == "1" )
		{
			GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3( - 760f + rotationZ, yvalue, 0f );
		}
		else
		{
			GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3( rotationZ, yvalue, 0f );
		}
	}

	/// <summary>
	/// 关闭临摹图行距弹窗
	/// </summary>
	public void fnCloseBiLiChi()
	{
		DrawRoomScript.drawRoomScript.DeleteBiLiChiWall();
	}

	public void fnDragProDontAdd( bool dontAdd )
	{
		// The host is told first; when adding is allowed, Unity input is unpaused as well.
		CUserInterface.fnDragProDontAddToiOS( dontAdd );
		if( !dontAdd )
		{
			ShareMethods.shareMethods.isPauseUnity = false;
		}
	}
	
	public void fnDragProDataError()
	{
		CUserInterface.fnDragProDataErrorToiOS();
	}

	/// <summary>
	/// 统一弹窗处理
	/// </summary>
	public void fnAlertMessage(string alertStr)
	{
		CUserInterface.fnAlertMessageToiOS( alertStr );
	}
	
	/// <summary>
	/// 告诉android隐藏loading
	/// </summary>
	public void fnCallAndroidRemoveLoading()
	{
		CUserInterface.fnCallAndroidRemoveLoadingToAndroid();
	}

	/// <summary>
	/// 告诉android 效果图生成完成
	/// </summary>
	public void fnCaptureEffectPictureEnd()
	{
		CUserInterface.fnAlertCaptureEffectPictureEnd();
	}

	/// <summary>
	/// 通知iOS截图结束 通知iOS请求成功渲染  使其渲染进度上报
	/// </summary>
	/// <param name="json">Json.</param>
	public void fnCreateCloudRenderResultEndSendMessage( string json )
	{
		CUserInterface.fnCreateCloudRenderResultEnd( json );
	}

	/// <summary>
	/// 向IOS发送消息，新增效果图入库
	/// </summary>
	/// <param name="json">Json.</param>
	public void fnCreateEffectPictureEndAddDBSendMessage( string json )
	{
		CUserInterface.fnCreateEffectPictureEndAddDB(json);
	}
	
	public void fnCreateSmallImgByLocalPath( string json )
	{
		CUserInterface.fnSendiOSCreateSmallImgByLocalPath(json);
	}

	/// <summary>
	/// 判断屏幕分辨率
	/// </summary>
	public void AdaptiveUI()
	{
		// Runs only when isIOSandAndroid() is false; on those devices the layout is left as
		// authored.
		if ( ShareMethods.isIOSandAndroid() )
		{ 
			return;
		}

		// 获取屏幕分辨率
		float viewRate = ( float )Screen.width / ( float )Screen.height;
		GameObject mapBtn = GlobalObject.littleMapTextureObj;
		GameObject mapBg = GameObject.Find("mapBG");
		GameObject titleBtn = GameObject.Find("Title");
		
		// Aspect 1.4 to 1.6 adds 100 to each element's local x, wider screens add 150, narrower
		// ones nothing; e.g. 1920x1080 is 1.78 and gets 150, 1440x960 is 1.5 and gets 100.
		if ( viewRate >= 1.4f &&  viewRate <= 1.6f )//1.777 16/9
		{
			// 左移100个单位
			if ( mapBtn != null )
			{
				mapBtn.transform.localPosition += new Vector3( 100, 0, 0 );
			}
			
			// 左移100个单位
			if ( mapBg != null )
			{
				mapBg.transform.localPosition += new Vector3( 100, 0, 0 );
			}
			
			// 左移100个单位
			if ( titleBtn != null )
			{
				titleBtn.transform.localPosition += new Vector3( 100, 0, 0 );
			}
		}
		else if ( viewRate > 1.6f )//大于1.6的屏幕
		{
			// 左移150个单位
			if ( mapBtn != null )
			{
				mapBtn.transform.localPosition += new Vector3( 150, 0, 0 );
			}
			
			// 左移150个单位
			if ( mapBg != null )
			{
				mapBg.transform.localPosition += new Vector3( 150, 0, 0 );
			}
			
			// 左移150个单位
			if ( titleBtn != null )
			{
				titleBtn.transform.localPosition += new Vector3( 150, 0, 0 );
			}
		}
	}
	
	/// <summary>
	/// Applies the same aspect-based x shift as AdaptiveUI to one given object, with the same
	/// platform guard.
	/// </summary>
	public void fnSetPanForAndro( GameObject gaObject )
	{
		if ( ShareMethods.isIOSandAndroid() )
		{ 
			return;
		}

		float viewRate = ( float )Screen.width / ( float )Screen.height;
		if ( viewRate >= 1.4f &&  viewRate <= 1.6f )//1.777 16/9
		{
			if ( gaObject != null )
			{
				gaObject.transform.localPosition += new Vector3( 100, 0, 0 );
			}
		}
		else if ( viewRate > 1.6f )
		{
			if ( gaObject != null )
			{
				gaObject.transform.localPosition += new Vector3( 150, 0, 0 );
			}
		}
	}

	public bool IsLock3D = false;
	/// <summary>
	/// Any message containing "True" locks; every other message, including one containing "False",
	/// unlocks.
	/// </summary>
	public void fnSetLock3D( string strMessage )
	{
		if( strMessage.Contains("True") )
		{
			IsLock3D = true;
		}
		else if( strMessage.Contains("False") )
		{
			IsLock3D = false;
		}
		else
		{
			IsLock3D = false;
		}
	}

	public bool IsLock2Dand3D = false;
	/// <summary>
	/// Same substring rule as fnSetLock3D, applied to the combined 2D and 3D lock flag.
	/// </summary>
	public void fnSetLock2Dand3D( string strMessage )
	{
		if( strMessage.Contains("True") )
		{
			IsLock2Dand3D = true;
		}
		else if( strMessage.Contains("False") )
		{
			IsLock2Dand3D = false;
		}
		else
		{
			IsLock2Dand3D = false;
		}
	}

	/// <summary>
	/// Requires GlobalObject.camera3D to carry a TBOrbit component; fnReturn3Dto2D calls this
	/// before leaving 3D.
	/// </summary>
	public void fnSetResetPanning()
	{
		TBOrbit orbitCamera = GlobalObject.camera3D.GetComponent<TBOrbit>();
		orbitCamera.ResetPanning();
	}


	/// <summary>
	/// 获取多个产品的类型（自制 外采）
	/// </summary>
	/// <param name="products">产品ID</param>
	/// <param name="proTypeDic"></param>
	public void GetProductInfoByProducts( string products , out Dictionary<int,Products> proTypeDic )
	{

		database.OpenDB( strDataLocalCurrenPath );
		proTypeDic = database.GetProductInfoByProductIDs( products );
		database.CloseDB();
	}


	/// <summary>
	/// 获取多个产品是否显示价格
	/// </summary>
	/// <param name="products">产品ID</param>
	/// <param name="ifShowPriceDic"></param>
	public void GetProductIfShowPriceByProducts( string products , out Dictionary<int,int> ifShowPriceDic   )
	{
		database.OpenDB( strDataLocalCurrenPath );
		ifShowPriceDic = database.GetIfShowPriceByProductIDs( products );
		database.CloseDB();
	}

	/// <summary>
	/// 获取多个产品的规格标题（长宽高）
	/// </summary>
	/// <param name="priceIDs">规格ids</param>
	/// <param name="priceOption"></param>
	public void GetProductPriceOptionTitleByPriceIDs( string priceIDs , out Dictionary<int,List<string>>  priceOption )
	{
		
		database.OpenDB( strDataLocalCurrenPath );
		priceOption = database.GetProductPriceOptionByPriceIDs(priceIDs);
		database.CloseDB();
	}

	/// <summary>
	/// 获取多个产品的门店地址
	/// </summary>
	/// <param name="products">产品ID</param>
	/// <param name="storeAddressDic"></param>
	public void GetProductStoreAddressByProducts( string products , out Dictionary<int,List<ProductJingXiaoShang>> storeAddressDic )
	{
		
		database.OpenDB( strDataLocalCurrenPath );
		storeAddressDic = database.GetProductStoreAddressByProductIDs( products );
		database.CloseDB();
	}

	/// <summary>
	/// 获取产品的价格
	/// </summary>
	/// <param name="priceID">规格ID</param>
	public double GetProductPriceByPriceID( int priceID )
	{
		
		database.OpenDB( strDataLocalCurrenPath );
		double price = database.GetProPriceByPriceID( priceID );
		database.CloseDB();
		return price; 
	}


	/// <summary>
	/// 获取多个产品的价格
	/// </summary>
	/// <param name="products">产品ID</param>
	/// <param name="proTypeDic"></param>
	public void fnGetProductPricesByPriceIDs( string products, out Dictionary<int,float> proTypeDic)
	{
		
		database.OpenDB( strDataLocalCurrenPath );
		proTypeDic = database.GetProPricesByPriceIDs(products);
		database.CloseDB();
	}

	#region 临时屏蔽操作

	/// <summary>
	/// 快速复制展厅拖拽第一次操作屏蔽事件消息
	/// </summary>
	public void fnFristLeftDragProDont()
	{
		CUserInterface.fnFristLeftDragProDontToiOS();
	}

	/// <summary>
	/// 快速复制展厅创建房间 第一次操作屏蔽事件消息
	/// </summary>
	public void fnFristCreateRoomDont()
	{
		CUserInterface.fnFristCreateRoomDontToiOS();
	}

	/// <summary>
	/// 快速复制3D产品的时候第一次操作屏蔽事件消息
	/// </summary>
	public void fnLeftDragPro3DDont()
	{
		CUserInterface.fnLeftDragPro3DDontToIOS();
	}

	/// <summary>
	/// 告诉IOS当前方案是否有房间 1：0
	/// </summary>
	/// <returns>The inform current have some room.</returns>
	public string fnInformCurrentHaveSomeRoom()
	{
		// Always answers "1", whatever the current rooms.
		return "1";
	}
	
	/// <summary>
	/// IOS调用U3D渲染场景上的效果图
	/// </summary>
	public string fnRenderingAllArticle()
	{
		return ShareMethods.GetRenderingAllArticle();
	}
	#endregion




	//博导线
	public void fnCreateBoDaXianMessage()
	{
		CUserInterface.fnCreateBoDaXianMessageToiOS();
	}

	public void fnCiZhuanViewMessage( string jsonvalue )
	{
		CUserInterface.fnCiZhuanViewMessageToiOS( jsonvalue );
	}

	public void fnBoDaXianMessage( string jsonvalue  )
	{
		CUserInterface.fnBoDaXianMessageToiOS( jsonvalue );
	}

	public void fnHandBoDaXianComplete( string value )
	{
		CUserInterface.fnHandBoDaXianCompleteToiOS( value );
	}

	public void fnCancelHandBoDaXian()
	{
		CHouse3D.cHouse3D.cancelHandBoDaXian();
	}


	/// <summary>
	/// 告诉旧J当前选中产品的周边
	/// </summary>
	/// <param name="jsonvalue">周边信息.</param>
	public void fnCurrentAroundData( string jsonvalue )
	{
		CUserInterface.fnCurrentAroundDataToiOS( jsonvalue );
	}

	/// <summary>
	/// 告诉旧J当前选中产品的房间组合
	/// </summary>
	/// <param name="jsonvalue">房间 组合信息.</param>
	public void fnCurrentGroupData( string jsonvalue )
	{
		CUserInterface.fnCurrentGroupDataToiOS( jsonvalue );
	}
	
	/// <summary>
	/// 打开关闭是否加入单击ios的ui(主要是组合复制按钮)
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void fnOpenCloseSingleClickIosUIToU3d( string jsonvalue )
	{
		
		// "0" turns group-adding on; any other value turns it off.
		if ( jsonvalue == "0" ) 
		{
			ShareMethods.shareMethods.isAddProductGroup = true;
		}
		else
		{
			ShareMethods.shareMethods.isAddProductGroup = false;
		}
	}
	
	/// <summary>
	/// 选择一个产品周边收藏组合的数据
	/// </summary>
	/// <returns>The groups data by guid.</returns>
	/// <param name="guid">Guid.</param>
	public FavoritesGroup fnFavoritesGroupData( string guid )
	{ 
		database.OpenDB( strDataLocalCurrenPath );
		FavoritesGroup fg = database.fnFavoritesGroupDataByGUID (guid);  
		database.CloseDB(); 
		return fg;
	}

	/// <summary>
	/// 获取特定方案的特定图片数据
	/// </summary>
	public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByHouseGUID( string guid )
	{  
		database.OpenDB( strDataLocalCurrenPath );
		List<D3ProductScreenshotRelationshipDto> l = database.getHouseImageByHouseGUID( guid );  
		database.CloseDB(); 
		return l;
	}

	/// <summary>
	/// 获取特定房间的特定图片数据
	/// </summary>
	public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByRoomGUID( string guid )
	{  
		database.OpenDB( strDataLocalCurrenPath );
		List<D3ProductScreenshotRelationshipDto> l = database.getHouseImageByRoomGUID( guid );  
		database.CloseDB(); 
		return l;
	}

	/// <summary>
	/// 获取方案下面的图片 缩略() NOSmallImg
	/// </summary>
	/// <returns>The NO small image by GUI ds.</returns>
	/// <param name="guids">Guids.</param>
	public Dictionary<string,string> fnGetNoSmallImgHouseImageByGUIDs( string guids )
	{  
		database.OpenDB( strDataLocalCurrenPath );
		Dictionary<string,string> l = database.getNoSmallImgHouseImageByGUIDs( guids );  
		database.CloseDB(); 
		return l;
	}
	
	/// <summary>
	/// 确定拆分组合
	/// </summary>
	public void ConfirmSplitGroupToU3d()
	{
		cHouse2D.SplitGroup ();
	}
	
	/// <summary>
	/// 确定家具对齐
	/// </summary>
	public void ConfirmFurnitureAlignToU3d()
	{
		cHouse2D.SetFurnitureAlignLocation ();
	}
	
	/// <summary>
	/// 下载成功组合实例化gameObject
	/// </summary>
	public void GruopDownloadedToU3d( string guid)
	{
		ShareMethods.shareMethods.AddLogStrMessage( "GruopDownloadedToU3d guid = " + guid );
		DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateGobj( guid );
	}
	
	/// <summary>
	/// 删除组合载入框
	/// </summary>
	public void DeleteLoadingBoxToU3d()
	{
		DownloadAndCreateAssect.downloadAndCreateAssect.DeleteLoadingBox ();
	}
	
	/// <summary>
	/// 打开组合模式或者关闭组合模式
	/// </summary>
	public void fnOpenOrCloseAddGroup( string value )
	{
		ShareMethods.shareMethods.AddLogStrMessage ("fnOpenOrCloseAddGroup value = "+value); 
		// "0" enters group mode: the room filter is cleared, the highlighted objects are reset to
		// white, the drawn 2D line selection and the group delete button are cleared, and the
		// selection list is emptied.
		if ( value == "0" )
		{
			ShareMethods.shareMethods.isAddProductGroup = true;
			ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
			for ( int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++ )
			{
				ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;
			}

			if( DrawLineTo2D.current.currentDrawLine2DProductObj != null )
			{
				DrawLineTo2D.current.setGroupObjsColor( DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white );
				DrawLineTo2D.current.currentDrawLine2DProductObj = null;
			}
			if( GlobalObject.groupDeleteBtn.activeSelf )
			{
				GlobalObject.groupDeleteBtn.SetActive( false );
			}
			ShareMethods.shareMethods.currentGroupObjs.Clear ();
		}
		else
		{
			/*1 or anything*/
			ShareMethods.shareMethods.isAddProductGroup = false;
			ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
			// The leaving branch skips null objects and objects without UITexture while resetting
			// colours; the entering branch above does not.
			if ( ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0 ) 
			{
				for ( int i = 0; i <  ShareMethods.shareMethods.currentGroupObjs.Count; i++ )
				{
					GameObject gobj =ShareMethods.shareMethods.currentGroupObjs[i];
					if ( gobj == null || gobj.GetComponent<UITexture>() == null ) 
					{
						continue;
					}
					gobj.GetComponent<UITexture>().color = Color.white;
				}
			}
			
			ShareMethods.shareMethods.currentGroupObjs.Clear ();
		}
	}
	
	/// <summary>
	/// 确定添加组合
	/// </summary>
	public void fnAddGroupOK( string jsonvalue )
	{
		// Group mode is left before the group is built, and the selection is always recoloured and
		// emptied at the end whether or not a group was created.
		ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
		ShareMethods.shareMethods.isAddProductGroup = false;
		if ( ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0 ) 
		{
			Vector2 minPoint = new Vector2 ();
			Vector2 maxPoint = new Vector2 ();
			Vector2 bottomMid = new Vector2 ();
			// bottomMid from the selection bounds becomes the new group's position, sent as
			// "x_y_0".
			ShareMethods.shareMethods.getMinAndMaxPointInGroup( ShareMethods.shareMethods.currentGroupObjs,
			                                                    null, out minPoint, out maxPoint,
			                                                    out bottomMid);
			
			List<string> needHouseGroupProduct = new List<string> ();
			List<HouseGroupProduct> NeedGroupProduct = new List<HouseGroupProduct> ();
			List<string> needLevel1GroupGUIDs = new List < string >();
			
			// Each selected object either joins as a loose product name or brings its top-level
			// group; a top-level group is taken once even when several selected objects belong to
			// it.
			for ( int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++ )
			{
				HouseGroupProduct currentHouseGroupProduct = null;
				HouseGroupProduct level1GroupProduct = null;
				ShareMethods.shareMethods.GetProductInGroupAndLevel1Group( ShareMethods.shareMethods.currentGroupObjs[i].name, 
				                                                           out currentHouseGroupProduct, 
				                                                           out level1GroupProduct );
				if( level1GroupProduct != null )
				{
					if( !needLevel1GroupGUIDs.Contains( level1GroupProduct.GUID ) )
					{
						needLevel1GroupGUIDs.Add( level1GroupProduct.GUID );
						NeedGroupProduct.Add( level1GroupProduct );
					}
				}
				else
				{
					needHouseGroupProduct.Add( ShareMethods.shareMethods.currentGroupObjs[i].name );
				}
			}

			// A group is created only when at least two units are involved: two or more existing
			// groups, two or more loose products, or one loose product plus at least one group.
			// One loose product alone, or one group alone, creates nothing.
			if ( ( needHouseGroupProduct.Count == 0 && NeedGroupProduct.Count > 1 ) || 
				 ( needHouseGroupProduct.Count > 1   || 
			      ( needHouseGroupProduct.Count == 1 && NeedGroupProduct.Count > 0) ) ) 
			{

				HouseGroupProduct _product = ShareMethods.shareMethods.addGroup( needHouseGroupProduct, 
				                                         NeedGroupProduct, 
				                                         bottomMid.x + "_" + bottomMid.y + "_0" );
				 
				// The new group is recorded as an AddGroup step so the 2D undo and redo history
				// can reverse it.
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(
				UndoOrRedoType.AddGroup,
				null, null, null, null, 
				null, null, 
				null, null, 
				null, null, 
				null, null, 
				null, null, 
				null, null,
				null, null, null, _product, null, null);
			}
		}
		
		for ( int i = 0; i <  ShareMethods.shareMethods.currentGroupObjs.Count; i++ )
		{
			ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;
		}
		
		ShareMethods.shareMethods.currentGroupObjs.Clear ();
	}

	public void fnDeleteLoadingBoxMessage()
	{
		CUserInterface.fnDeleteLoadingBoxMessageToIOS();
	}
	
	/// <summary>
	/// 拆分组合提示消息
	/// </summary>
	public void fnSplitGroupAlert()
	{
		CUserInterface.fnSplitGroupAlertToiOS();
	}
	
	/// <summary>
	/// 家具对齐提示消息
	/// </summary>
	public void fnFurnitureAlignAlert()
	{
		CUserInterface.fnFurnitureAlignAlertToiOS();
	}

	/// <summary>
	/// 设置组合的显示隐藏状态ios传来ios代表为false,否之为true
	/// </summary>
	public void fnSetZuHeBtnShowOrHidden( bool isShow )
	{
		CUserInterface.fnSetZuHeBtnShowOrHiddenToiOS( isShow );
	}

	public void fnSetCloudRenderBtnStatus( bool isRender )
	{
		CUserInterface.fnSetCloudRenderBtnStatusToiOS( isRender );
	}

	public void fnOpenUnityFingerToU3d()
	{
		ShareMethods.shareMethods.isPauseUnity = false;
	}

	public void fnFineTuningDrawCeilingPartitionToU3D( string value )
	{
		DrawCeilingPartition.current.FineTuningCeiling( value );
	}

	public void fnDeleteDrawCeilingPartitionToU3d()
	{
		DrawCeilingPartition.current.DeleteCeilingPartition( DrawCeilingPartition.current.currentChooseCeilingObj );
	}

	public void fnExitCeilingPartitionDeleteToU3d()
	{
		DrawCeilingPartition.current.ExitCeilingPartitionDelete();
	}

	public void fnCompleteDrawCeilingPartitionToU3d()
	{
		DrawCeilingPartition.current.setCeilingOpenDrawState( false );
	}

	public void fnBeginOrEndDrawCeilingPartitionToU3D( string value )
	{
		DrawCeilingPartition.current.BeingDrawCeilingPartition( value );
	}

	public void fnExitCeilingDrawRequestToU3D()
	{
		DrawCeilingPartition.current.ExitCeilingDrawFeedbackInformation();
	}

	public void fnDoubleCeiling( string productID )
	{
		CUserInterface.fnDoubleCeiling( productID );
	}

	public void fnDoubleCeilingPartition()
	{
		CUserInterface.fnDoubleCeilingPartitionToiOS();
	}

	public void fnDoubleCeilingPartitionModify( string jsonvalue )
	{
		CUserInterface.fnDoubleCeilingPartitionModifyToiOS( jsonvalue );
	}

	public void fnDrawCeilingPartitionEnd()
	{
		CUserInterface.fnDrawCeilingPartitionEndToiOS();
	}

	public void fnExitCeilingDrawFeedbackInformation( string jsonvalue )
	{
		CUserInterface.fnExitCeilingDrawFeedbackInformationToiOS( jsonvalue );
	}

	/// <summary>
	/// 关闭绘制顶棚
	/// </summary>
	public void fnCloseCeilingDrawView()
	{
		CUserInterface.fnCloseCeilingDrawViewToiOS();
	}

	/// <summary>
	/// 快速复制展厅IOS确认拖动产品是否在房间
	/// </summary>
	public void fnCheckQuickCopyIsInRoom( string jsonvalue )
	{
		CUserInterface.fnCheckQuickCopyIsInRoomToIOS( jsonvalue );
	}

	/// <summary>
	/// 快速复制展厅单个加载完成
	/// </summary>
	public void fnQuickCopyShowroomLoadComplete()
	{
		CUserInterface.fnQuickCopyShowroomLoadCompleteToIOS();
	}

	/// <summary>
	/// 快速复制展厅全部加载完成
	/// </summary>
	public void fnQuickCopyShowroomLoadAllComplete( string jsonvalue )
	{
		CUserInterface.fnQuickCopyShowroomLoadAllCompleteToIOS( jsonvalue );
	}
	
	public void fnGetPanoramasToU3d( string str )
	{
		// Set when an image's room cannot be found; the host then gets an alert instead of the
		// panorama JSON.
		bool dontGetPanoramas = false;
		
		Panorama panos = new Panorama();
		panos.CustomerID = ShareMethods.currentProgramData.D3UserID;
		
		Solution solu = new Solution();
		// A missing or empty house name falls back to a fixed literal; Description and the main
		// image are copied only when non-empty.
		if( ShareMethods.currentProgramData.name != null && ShareMethods.currentProgramData.name.Length > 0 )
		{
			solu.Name = ShareMethods.currentProgramData.name;
		}
		else
		{
			solu.Name = "未命名样板间";
		}
		solu.DecorationStyle = ShareMethods.currentProgramData.decorationStyleCode; 
		
		if( ShareMethods.currentProgramData.Description != null && ShareMethods.currentProgramData.Description.Length > 0 )
		{
			solu.Description = ShareMethods.currentProgramData.Description;
		}
		solu.GUID = ShareMethods.currentProgramData.gUID; 
		if( ShareMethods.currentProgramData.MainImageFullName != null && ShareMethods.currentProgramData.MainImageFullName.Length > 0 )
		{
			solu.MainImageUrl = ShareMethods.currentProgramData.MainImageFullName;
		}
		panos.Solutions.Add (solu);
		
		foreach (var t in ShareMethods.currentProgramData.solutionTextures) 
		{
			
			// Only images with Type 3 are considered.
			if( t.Type == 3 )
			{
				string CloudRenderID = t.CloudRenderID + string.Empty;
				// Matching is a substring test on the incoming text: by gUID, or by the render
				// ID's decimal text when that ID is 500000 or more.
				if( str.Contains( t.gUID ) || ( t.CloudRenderID >= 500000 && str.Contains( CloudRenderID )))
				{  
					Room rr = new Room();
					if( t.RoomGUID != null && t.RoomGUID.Length > 0 )
					{
						RoomDto rd = ShareMethods.GetRoomDtoDataByGUID( t.RoomGUID ); 

						if( rd == null )
						{
							dontGetPanoramas = true;
							break;
						}

						// The room type code must parse as an integer or Convert.ToInt32 throws.
						rr.RoomType = System.Convert.ToInt32( rd.romeTypeCode );
						rr.GUID = t.RoomGUID; 
						if( rd.name != null && rd.name.Length > 0 )
						{
							rr.Name = rd.name;
						}
						rr.RoomTypeDescription = rd.roomStyleID;
					}
					solu.Rooms.Add( rr );
					
					Image iimg = new Image();
					iimg.GUID = t.gUID; 
					if( t.downLoadUrl.ToLower().Contains( "http:" ) )
					{
						iimg.ImageUrl = t.downLoadUrl;
					}
					else if( t.downLoadAllUrl.ToLower().Contains( "http:" ) )
					{
						iimg.ImageUrl = t.downLoadAllUrl;
					}
					
					rr.Images.Add( iimg );
					// The outer loop stops after the first matching image, so the result holds at
					// most one room and one image.
					break;
				} 
			}
		} 
		
		// The JSON is sent only when no room lookup failed.
		if( dontGetPanoramas )
		{
			Instance.fnAlertMessage("DontSharePanoramasToVR");
		}
		else
		{	
			string json = JsonMapper.ToJson( panos );
			CUserInterface.fnReturnPanoramas( json ); 
		}
	}

	/// <summary>
	/// 告诉旧J VR 当前户型方案GUID
	/// </summary>
	/// <param name="guid">Guid.</param>
	public void fnCurrentHouseLayoutGUID( string guid )
	{
		CUserInterface.fnCurrentHouseLayoutGUIDToIOS( guid );
	} 


	/// <summary>
	/// 关闭设置打光界面结束
	/// </summary>
	public void fnCloseSetLightEnd()
	{
		CUserInterface.fnCloseSetLightEndToiOS( );
	}
	
	public void fnClickSun( string strJSON )
	{
		CUserInterface.fnClickSunToiOS( strJSON );
		
	}
	
	public void fnClickLight( string strJSON )
	{
		CUserInterface.fnClickLightToiOS( strJSON );
		
	}

	public void fnOpenOrCloseAddLightToU3D( string str )
	{
		if( str == "Open")
		{
			CHouse3D.cHouse3D.OpenOrCloseCloudLight( true );
		}
		else if( str == "Close")
		{
			CHouse3D.cHouse3D.OpenOrCloseCloudLight( false );  
		}
	}

	public void fnResetAddLightToU3D()
	{
		CHouse3D.cHouse3D.resetAddLight();
	}

	public void fnQuitAddLightToU3D()
	{
		CHouse3D.cHouse3D.quitAddLight();
	}
	
	/// <summary>
	/// 在指定方案的指定房间添加射灯
	/// </summary>
	public void fnAddLightToU3D( string str )
	{
		CHouse3D.cHouse3D.clearTapOneSelectLight();
		
		GlobalObject.threeDJianTou.SetActive (false);
		AddLightDto addLight = JsonMapper.ToObject <AddLightDto>( str );
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto( addLight, null );
	}
	
	/// <summary>
	/// 修改射灯
	/// </summary>
	public void fnChangeLightToU3D( string str )
	{
		ChangeLightDto change = JsonMapper.ToObject <ChangeLightDto>( str );
		GlobalObject.threeDJianTou.SetActive (false);
		switch ( change.ChangeType )
		{
		case "Save":
			ChangeProduct.Instance.saveChangeLight( change ); 
			break;
		case "Delete":
			ChangeProduct.Instance.deleteLight();
			break;
		case "Copy":
			ChangeProduct.Instance.copyLight();
			break;	
		}
	}
	
	/// <summary>
	/// 射灯围绕父对象
	/// </summary>
	public void fnWeiTiaoLightToU3D( string value )
	{
		ChangeProduct.Instance.WeiTiaoOrXuanZhuanLight( value );
	}
	
	/// <summary>
	///设置太阳
	/// </summary>
	public void fnChangeSunToU3D( string str )
	{
		SunDto sunTemp = JsonMapper.ToObject <SunDto>( str );
		ChangeProduct.Instance.saveChangeSun( sunTemp );
	}
	
	/// <summary>
	/// 关闭设置打光弹窗
	/// </summary>
	public void fnClickCloseLightPopUI()
	{
		CUserInterface.fnClickCloseLightPopUIToIOS();
	}

	public void fnfinishScaleRoom()
	{
		CUserInterface.fnfinishScaleRoomToIOS();
	}
	public void fnfinishLoad3D()
	{
		CUserInterface.fnfinishLoad3DToIOS();
	}

	public void fnCreateOneRoomByTypeToU3D( string value )
	{
		// A default room resets the provider fields to 1, 1 and 2 and the house height to 2.8
		// before the room is created.
		ShareMethods.currentProgramData.basicsProviderType = 1;
		ShareMethods.currentProgramData.ProviderType = 1;
		ShareMethods.currentProgramData.ProviderVersion = 2;
		ShareMethods.currentProgramData.houseHeight = 2.8f;
		
		// Expects "roomType_help", e.g. "2_1" turns free-draw help on and creates room type 2. A
		// missing or non-numeric help field leaves the help flag as it was, and a non-numeric room
		// type creates nothing.
		if ( value != null ) {
			string[] sArray = value.Split ('_');
			if ( sArray.Length >= 1 ) {
				if ( sArray.Length >= 2 ) {
					int tt = 0;
					if ( int.TryParse (	sArray[1], out tt ) ) 
					{
						if ( tt == 1 ) 
						{
							AccurateDrawRoom.current.isFreeDrawHelp = true;
						} 
						else 
						{
							AccurateDrawRoom.current.isFreeDrawHelp = false;
						}
					}
				}
				int i = 0;
				if ( int.TryParse (	sArray [ 0 ], out i ) ) 
				{
					DrawRoomScript.drawRoomScript.CreateDefaultRoomByRoomType ( ( CreateRoomType )i );
				}
			}
		}
	}

	public void fnCreateAccurateDrawRoomToU3D( string value )
	{ 
		if ( value != null ) {
			int helpValue = 0;
			// "1" turns help on and any other integer turns it off; a non-numeric value leaves it
			// unchanged, while the provider fields below are still set to 2, 1... namely basics 2,
			// provider 2, version 2.
			if ( int.TryParse ( value, out helpValue ) ) {
				if( helpValue == 1 ){
					AccurateDrawRoom.current.isHelp = true;
				}else{
					AccurateDrawRoom.current.isHelp = false;
				}
			}
		}
		
		ShareMethods.currentProgramData.basicsProviderType = 2;
		ShareMethods.currentProgramData.ProviderType = 2;
		ShareMethods.currentProgramData.ProviderVersion = 2;
		DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
		AccurateDrawRoom.current.createEntranceDoor ();
	}

	public void fnCanEnterDecoToU3D()
	{
		AccurateDrawShareMathods.current.CanEnterDeco();
	}

	public void fnEnterDecoToU3D( string value )
	{
		StartCoroutine(AccurateDrawShareMathods.current.EnterDecoration ( value ));
	} 

	public void fnChangeEntranceDoorAngleToU3D( string value )
	{
		if( value != null )
		{
			// Parsed as a float then truncated toward zero, so "45.7" becomes 45.
			int vv = ( int )float.Parse( value );
			AccurateDrawRoom.current.changeEntranceDoorAngle( vv );
		}
	}

	public void fnChangeEntranceDoorSizeToU3D( string value )
	{
		if( value != null )
		{  
			ChangeGaiaDefaultDoorData changeGaiaDefaultDoorData = JsonMapper.ToObject <ChangeGaiaDefaultDoorData>( value );
			// With an entrance door present the change goes to it; otherwise it is applied to the
			// double-face attachment instead.
			if( AccurateDrawRoom.current.entranceDoor != null )
			{
				AccurateDrawRoom.current.changeEntranceDoor( changeGaiaDefaultDoorData );
			}
			else
			{
				AccurateDrawRoom.current.changeDoubleFaceAttachment( changeGaiaDefaultDoorData );
			}
		}
	}

	public void fnChangeFloorOrWallMarkSizeToU3D( string Value )
	{
		ChangeFloorMarkOrWallMarkData _curData = JsonMapper.ToObject <ChangeFloorMarkOrWallMarkData>( Value );
		// Sizes are divided by ShareMethods.furnitureScale and truncated to int, as in
		// fnCreateAroundToU3d.
		int l = ( int )( _curData.length / ShareMethods.furnitureScale );
		int w = ( int )( _curData.width / ShareMethods.furnitureScale );
		int h = ( int )( _curData.height / ShareMethods.furnitureScale );
		
		// For the first name group width is forced equal to length, and for the next single name
		// height is; these overrides happen before the marks are dispatched by name below.
		if (_curData.name == "马桶位" || _curData.name == "上水位" || _curData.name == "下水位") 
		{
			w = l;
		}
		
		if (_curData.name == "空调孔") 
		{
			h = l;
		}
		
		int m = ( int )( _curData.margin / ShareMethods.furnitureScale );
		
		// Mark names select one of four updaters: floor marks, wall marks, beams, or door-like
		// attachments. A name outside every list is ignored.
		if (_curData.name == "柱子" || _curData.name == "马桶位" || _curData.name == "地漏位" || _curData.name == "上水位" || _curData.name == "下水位") 
		{
			AccurateDrawCreateGObj.current.updateRoomFloorMark( l, w, h );
		} 
		else if (_curData.name == "强电箱" || _curData.name == "弱电箱" || _curData.name == "暖气片" || 
		         _curData.name == "燃气表" || _curData.name == "壁挂炉" || _curData.name == "空调孔" || 
		         _curData.name == "开关" || _curData.name == "水表" || _curData.name == "三孔" || 
		         _curData.name == "五孔" || _curData.name == "有线" || _curData.name == "网口") 
		{
			AccurateDrawCreateGObj.current.updateWallMark3DSizeAndMarginFloor( l, w, h, m );
		}
		else if( _curData.name == "房梁" )
		{
			AccurateDrawCreateGObj.current.updateBeam3DSizeAndMarginFloor( l, w, h, m ); 
		}
		else if (_curData.name == "门" || _curData.name == "窗" || _curData.name == "垭口") 
		{
			// Door-like attachments get the unscaled values from the payload, including angle,
			// rather than the scaled integers.
			ChangeGaiaDefaultDoorData _changeValue = new ChangeGaiaDefaultDoorData();
			_changeValue.length = _curData.length;
			_changeValue.width = _curData.width;
			_changeValue.height = _curData.height;
			_changeValue.angle = _curData.angle;
			_changeValue.margin = _curData.margin;
			AccurateDrawRoom.current.changeDoubleFaceAttachment( _changeValue );
		}
	} 

	public void fnMarkDragBeginToU3D( string value )
	{
		AccurateDrawShareMathods.current.MarkDragBegin ( value );
	}

	public void fnMarkDragUpDateToU3D( string value )
	{
		AccurateDrawShareMathods.current.MarkDragUpDate ( value );
	}

	public void fnMarkDragEndToU3D( string value )
	{
		AccurateDrawShareMathods.current.MarkDragEnd ( value );
	}

	public void fnDeleteFloorOrWallMarkToU3D()
	{
		// Only one kind is deleted per call, tested in this order: double-face attachment, floor
		// mark, wall mark, beam.
		if (AccurateDrawCreateGObj.current.curTapObj != null) 	
		{
			if( AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null ) 
			{
				AccurateDrawCreateGObj.current.deleteDoubleFaceAttachment( );
			}
			else if ( AccurateDrawCreateGObj.current.curfloorMark != null ) 
			{
				AccurateDrawCreateGObj.current.deleteRoomFloorMark( );
			} 
			else if (AccurateDrawCreateGObj.current.curWallMark != null) 
			{
				AccurateDrawCreateGObj.current.deleteRoomWallMark3D ( );
			}
			else if( AccurateDrawCreateGObj.current.curBeam != null )
			{
				AccurateDrawCreateGObj.current.deleteBeam3D();
			}
		}
	}

	public void fnChangeMarginNumToU3D( string value )
	{
		// The new margin is written into the tapped marking-line data before it is dispatched by
		// its curTapType; types outside 1 to 5 keep the new value but trigger no update.
		if ( AccurateDrawCreateGObj.current.curTapMarkingLineData != null && 
		    AccurateDrawCreateGObj.current.curTapObj != null && 
		    value != null ) 
		{
			TapMarkLineToiOSData vTapMark = JsonMapper.ToObject <TapMarkLineToiOSData>( value );
			AccurateDrawCreateGObj.current.curTapMarkingLineData.changedLength = vTapMark.MarginNum;
			switch( AccurateDrawCreateGObj.current.curTapMarkingLineData.curTapType )
			{
			case 1:
				AccurateDrawCreateGObj.current.modified2DFloorMarkPosition( AccurateDrawCreateGObj.current.curTapMarkingLineData );
				break;
			case 2 :
				AccurateDrawCreateGObj.current.modified2DDoubleFaceAttachmentPosition( AccurateDrawCreateGObj.current.curTapMarkingLineData );
				break;
			case 3 :
				AccurateDrawCreateGObj.current.modified3DFloorMarkPosition( AccurateDrawCreateGObj.current.curTapMarkingLineData );
				break;
			case 4 :
				AccurateDrawCreateGObj.current.modified3DWallMarkPosition( AccurateDrawCreateGObj.current.curTapMarkingLineData );
				break;
			case 5 :
				AccurateDrawCreateGObj.current.modified3DBeamPosition( AccurateDrawCreateGObj.current.curTapMarkingLineData );
				break;
			}
		}
	}

	public void fnChangeEntranceDoor( string strJSON )
	{
		CUserInterface.fnChangeEntranceDoortoIOS( strJSON );
	}

	public void fnChangeFloorMarkOrWallMarkSize( string strJSON )
	{
		CUserInterface.fnChangeFloorMarkOrWallMarkSizetoIOS( strJSON ); 
	}

	public void fnUndoOrRedoDisplayStatus( string strJson )
	{
		CUserInterface.fnUndoOrRedoDisplayStatustoIOS( strJson );
	}

	public void fnShowEnterDecoAlert()
	{
		CUserInterface.fnShowEnterDecoAlertToIOS ();
	}

	public void fnTapMarginLine( string strJSON )
	{
		CUserInterface.fnTapMarginLinetoIOS( strJSON );
	}

	public void fnHelpType( string strJSON )
	{
		// "3" switches help off before the value is forwarded to the host; other values are only
		// forwarded.
		if( strJSON == "3" )
		{				
			AccurateDrawRoom.current.isHelp = false;
		}
		CUserInterface.fnHelpTypetoIOS( strJSON );
	}

	public void fnFreeDrawHelpType( string strJSON )
	{
		if( strJSON == "3" )
		{				
			AccurateDrawRoom.current.isFreeDrawHelp = false;
		}
		CUserInterface.fnFreeDrawHelpType( strJSON );
	}
	
	public void fnReturnJingZhunDrawSecondDoorPoint()
	{
		CUserInterface.fnReturnJingZhunDrawSecondDoorPointToiOS();
	}

	public void fnReturnJingZhunDrawSecondDoor()
	{
		CUserInterface.fnReturnJingZhunDrawSecondDoorToiOS();
	}

	public void fnDragMarkDontAdd( bool dontAdd )
	{
		CUserInterface.fnDragMarkDontAddToiOS( dontAdd );
		if( !dontAdd )
		{
			ShareMethods.shareMethods.isPauseUnity = false;
		}

	}

	public void fnFloorWithMessage3D( string strJSON )
	{
		CUserInterface.fnFloorWithMessage3DtoIOS( strJSON );
	} 

	/// <summary>
	/// 4系列V2.0产品替换接口
	/// </summary>
	public void fnChangeProductToU3D( string productID ) 
	{
		if ( productID != null )
		{
			if ( ShareMethods.is3D ) 
			{
				// In 3D the object held by DrawWallSizeInfo decides the replacement by its tag:
				// furniture, floor, ceiling or wall. In 2D any tapped object takes the furniture
				// replacement.
				if ( DrawWallSizeInfo.current.currentObj != null ) 
				{
					if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Furniture") ) {
						ToCSpriteShareMethods.current.replaceProduct( productID );
					} 
					else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Floor") ) {
						ToCSpriteShareMethods.current.replaceProductFloor( productID );
					} 
					else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Celling") ) {
						ToCSpriteShareMethods.current.replaceProductDing( productID );
					}else if (DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Wall"))
					{
						ToCSpriteShareMethods.current.replaceProductWall(productID);
					}
				}

			}
			else
			{
				if ( DrawRoomScript.drawRoomScript.ontapGObj != null ) 
				{
					ToCSpriteShareMethods.current.replaceProduct ( productID );
				}
			}
		}
	}

	public void fnDeleteFloorTopWallPaperWithProductToU3D()
	{
		// Only floor, ceiling or wall objects are cleared; furniture is left alone here.
		if ( DrawWallSizeInfo.current.currentObj != null ) 
		{
			if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Floor") ) {
				ToCSpriteShareMethods.current.deleteFloor ();
			} else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Celling") ) {
				ToCSpriteShareMethods.current.deleteCelling ();
			}else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Wall") )
			{
				ToCSpriteShareMethods.current.deletewall();
			}
		}
	} 

	public void fnDeleteProductFromCClientToU3D()
	{
		
		// In 3D a selected surface and a selected furniture item can both be acted on in the same
		// call.
		if ( ShareMethods.is3D ) 
		{
			if ( DrawWallSizeInfo.current.currentObj != null ) 
			{
				if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Floor") )
				{
					ToCSpriteShareMethods.current.deleteFloor ();
				} 
				else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Celling") )
				{
					ToCSpriteShareMethods.current.deleteCelling ();
				}else if ( DrawWallSizeInfo.current.currentObj.transform.CompareTag ("Wall") )
				{
					ToCSpriteShareMethods.current.deletewall();
				}
			}

			if( CHouse3D.cHouse3D.currentChooseProduct != null  && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag ("Furniture") )
			{
				ChangeType changeTypeData = new ChangeType ();
				FurnitureInfo3D furInfo = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
				// myType 0 items go to the 3D product handler, with a separate delete method for
				// the defaultZaoXinQiang sort; types 1 to 3 go to the door-and-window handler;
				// other types are ignored.
				if ( furInfo.myType == 0 ) // 产品
				{
					if ( furInfo.myProSort == ProduceSortList.defaultZaoXinQiang ) 
					{
						//异性墙
						changeTypeData.methodType = "delete_3DZaoxingQiang";
						string josonData = LitJson.JsonMapper.ToJson( changeTypeData );
						CHouse3D.cHouse3D.Modification3DHouseParams( josonData );
					} 
					else 
					{
						//普通产品
						changeTypeData.methodType = "delete_3DProduct";
						string josonData = LitJson.JsonMapper.ToJson( changeTypeData );
						CHouse3D.cHouse3D.Modification3DHouseParams( josonData );
					}
				} 
				else if ( furInfo.myType == 1 || furInfo.myType == 2 || furInfo.myType == 3 ) // 门,窗,垭口
				{
					changeTypeData.methodType = "delete_3DDoorAndWindow";
					string josonData = LitJson.JsonMapper.ToJson( changeTypeData );
					CHouse3D.cHouse3D.Modification3DHouseWinDoor( josonData );
				}
			}
		}
		else
		{
			if ( DrawRoomScript.drawRoomScript.currentChooseProduct != null ) 
			{
				ChangeType changeTypeData = new ChangeType ();
				FurnitureInfo3D furInfo = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
				if ( furInfo.myType == 0 )
				{
					changeTypeData.methodType = "delete_2DProduct";
					string josonData = LitJson.JsonMapper.ToJson( changeTypeData );
					Draw2D.Modification2DHouseParams( josonData );
				} 
				else if (furInfo.myType == 1 || furInfo.myType == 2 || furInfo.myType == 3 )
				{
					changeTypeData.methodType = "delete_2DDoorAndWindow";
					string josonData = LitJson.JsonMapper.ToJson( changeTypeData );
					Draw2D.Modification2DHouseParams( josonData );
				}
			}
		}
	}

	public void fnMirrorProductFromCClientToU3D ( string cValue )
	{
		int theMirrorNumber = 0 ;
		// Only whole-number strings are accepted; the original string, not the parsed number, is
		// sent as MirrorValue.
		bool ismirror = int.TryParse ( cValue, out theMirrorNumber);
		if ( ismirror ) 
		{
			if (ShareMethods.is3D) 
			{
				if ( CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag ("Furniture") )
				{
					ChangeType changeTypeData = new ChangeType ();
					FurnitureInfo3D furInfo = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D> ();
					if (furInfo.myType == 0) {
						changeTypeData.methodType = "mirror_3DProduct";
						changeTypeData.paramsAry = new Params ();
						changeTypeData.paramsAry.MirrorValue = cValue;
						string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
						CHouse3D.cHouse3D.Modification3DHouseParams (josonData);
					} else if (furInfo.myType == 1 || furInfo.myType == 2 || furInfo.myType == 3) {
						changeTypeData.methodType = "mirror_3DDoorAndWindow";
						changeTypeData.paramsAry = new Params ();
						changeTypeData.paramsAry.MirrorValue = cValue;
						string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
						CHouse3D.cHouse3D.Modification3DHouseWinDoor (josonData);
					}
				}
			}
			else
			{
				if ( DrawRoomScript.drawRoomScript.currentChooseProduct != null ) 
				{
					ChangeType changeTypeData = new ChangeType ();
					FurnitureInfo3D furInfo = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
					if ( furInfo.myType == 0 ) 
					{
						changeTypeData.methodType = "mirror_2DProduct";
						changeTypeData.paramsAry = new Params ();
						changeTypeData.paramsAry.MirrorValue = cValue;
						string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
						Draw2D.Modification2DHouseParams (josonData);
					} 
					else if (furInfo.myType == 1 || furInfo.myType == 2 || furInfo.myType == 3) 
					{
						changeTypeData.methodType = "mirror_2DDoorAndWindow";
                        changeTypeData.paramsAry = new Params ();
                        changeTypeData.paramsAry.MirrorValue = cValue;
                        string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
                        Draw2D.Modification2DHouseParams (josonData);
					}
				}
			}
		}

	}

	public void fnRotationProductFromCClientToU3D( string cValue )
	{
		double theMirrorNumber = 0.0d; 
		// Any value that parses as a double is sent as the rotation angle; the rotation is sent
		// whatever is selected.
		bool isrotation = double.TryParse ( cValue, out theMirrorNumber );
		if (isrotation) 
		{
			if (ShareMethods.is3D) 
			{
					ChangeType changeTypeData = new ChangeType ();
					changeTypeData.methodType = "rotation_3DProduct";
					changeTypeData.paramsAry = new Params ();
					changeTypeData.paramsAry.angle = theMirrorNumber;
					string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
					CHouse3D.cHouse3D.Modification3DHouseParams (josonData); 
			} 
			else 
			{
					ChangeType changeTypeData = new ChangeType ();
					changeTypeData.methodType = "rotation_2DProduct";
					changeTypeData.paramsAry = new Params ();
					changeTypeData.paramsAry.angle = theMirrorNumber;
					string josonData = LitJson.JsonMapper.ToJson (changeTypeData);
					Draw2D.Modification2DHouseParams (josonData);
			}
		}
	}

	public void fnreutrnDownLoadNum2D( int num )
	{
		// The count is clamped to the total and reported as "total_count", e.g. total 10 and num
		// 12 gives "10_10".
		if( num >= ShareMethods.my2DProductAmount )
		{
			num = ShareMethods.my2DProductAmount;
		} 
		string  downNum = ShareMethods.my2DProductAmount + "_" + num;
		CUserInterface.fnreturnDownloadNum2DToiOS( downNum );

		// Once every product has been counted, tapping is switched off on
		// ToCSpriteShareMethods.current.
		if ( num >= ShareMethods.my2DProductAmount )
		{
			ToCSpriteShareMethods.current.setOnTap = false;
		}
	}
	
	public void fnreutrnDownLoadNum3D( int num )
	{
		if( num >= ShareMethods.my3DProductAmount )
		{
			num = ShareMethods.my3DProductAmount;
		} 
		string  downNum = ShareMethods.my3DProductAmount + "_" + num;
		CUserInterface.fnreturnDownloadNum3DToiOS( downNum );

		if ( num >= ShareMethods.my3DProductAmount )
		{
			ToCSpriteShareMethods.current.setOnTap = false;
		}
	}

	public void fnIsDeleteMoveOutsideTheRoom()
	{
		CUserInterface.fnIsDeleteMoveOutsideTheRoomToiOS();
	}

	public void fnIsDeleteProductToU3D( string num )
	{
		// The message must be an integer string or int.Parse throws.
		int cValue = int.Parse( num );
		cHouse2D.deleteMoveProduct( cValue );

	}

	public void fncancelReturn2DEmpty3DResourceToU3D()
	{
		ShareMethods.shareMethods.cancelReturn2DEmpty3DResource();
	}

	public void fnreturnCancleSingleRoom( string num )
	{
		string cValue = num;
		CUserInterface.fnreturnCancleSingleRoomToiOS ( cValue );
	}


	public void fnCancelSuDaToU3D()
	{
		FastLoadShowRoom.current.CancelSuDa();
	}

	public void fnCanceEmptyReturn2DSuccess( string strJSON )
	{
		CUserInterface.fnCanceEmptyReturn2DSuccesstoIOS( strJSON );	
	}


	//宜搭实时3d视图放大缩小产品
	public void fnZoomIn2DRoom()
	{
		CUserInterface.fnUserZoomIn2DTheRoom3DtoIOS();	
	}

	public void fnSlideIn2DRoom()
	{
		CUserInterface.fnUserSlideIn2DTheRoom3DtoIOS();		
	}

	public  void fncloseRoomInFreedDraw( string num )
	{
		CUserInterface.fnCloseRoomInFreeDraw3DtoIOS( num );
	}

	public void fnClosrRoomInFreedDrawToU3D( int num )
	{
		// Only 1 and 2 close a room, each through biHeRoom; other values are ignored.
		if ( num == 1) 
		{
			GameObject goo =AccurateDrawCreateGObj.current.biHeBtn;
			AccurateDrawShareMathods.current.biHeRoom( 1, true );
		}
		else if( num == 2 )
		{
			GameObject goo =AccurateDrawCreateGObj.current.biHeBtn1;
			AccurateDrawShareMathods.current.biHeRoom( 2, true );
		}
	}

	public void fnNoopsychePutToU3D( string num )
	{
		// Every underscore-separated piece becomes one product ID for the placement loader,
		// including empty pieces.
		string[] str = num.Split( '_' );
		List<string> strList = new List<string>();
		foreach ( string idStr in str ) 
		{
			strList.Add( idStr );
		}
		IntelligenceIsPut.current.loadProduct( strList );
	}

	public void fnIsShowNoopsuchePutButton( string num )
	{
		if ( num == "1" ) 
		{
			// "1" is extended with the current room type and style before being forwarded; other
			// values go out unchanged.
			num = num + "_" + ShareMethods.currentProgramData.RoomType + "_" + ShareMethods.currentProgramData.RoomStyle;
		}
		CUserInterface.fnIsShowNoppsychePutButton3DtoIOS( num );
	}

	public void fnIsApplyNoopsuchePut( string num )
	{
		CUserInterface.fnIsApplyNoopsuchePut3DtoIOS( num );
	}

	public void fnShowNoopsuchePutUnAddProductID( List<string> productIDs )
	{
		// IDs are prepended through q, so [a, b, c] gives "a_", then "b_a_", then "c_b_a_":
		// reversed order with a trailing underscore. An empty list sends null.
		string vid = null;
		foreach ( var id in productIDs ) 
		{
			vid = id + "_" + q;
			q = vid;
		}
		// q is cleared so the next call starts from nothing.
		q = null;
		CUserInterface.fnShowNoopsuchePutUnAddProductID3DtoIOS( vid );
	}

	public void fnReturnIszhinengbaifangToU3D()
	{
		IntelligenceIsPut.current.returnIszhinengbaifang();
	}

	public void fnIsShowProductSizeToU3D()
	{
		// The size markers are drawn by the 3D or 2D helper according to ShareMethods.is3D, and
		// wall margins are then switched off either way.
		if ( ShareMethods.is3D ) 
		{
			DrawWallSizeInfo.current.setPro3DSizePoint();
		} 
		else
		{
			DrawLineTo2D.current.setProSizePoint();
		}
		ShareMethods.shareMethods.isShowMarginWall = false;
	}

	public void fnEnterDecoModifyfloorToU3D( bool returnIsZhiNengBaiFang )
	{
		AccurateDrawCreateGObj.current.createFloorMater( returnIsZhiNengBaiFang );
	}

	public void fnreturnIsApplyNoopsuchePutToU3D()
	{
		IntelligenceIsPut.current.returnIsApplyNoopsuchePut();
	}

	public void fnReloadRoomDataToU3D(string solutionID)
	{
		ShareMethods.shareMethods.saveEndReloadRoomData(solutionID);
	}
	
	public void fnTakePhotosHouseTypeToU3D()
	{
		StartCoroutine( ToCSpriteShareMethods.current.NumCutImage ( true ) );
	}
	public void fnUpdaHouseTypeUrlToU3D( string url )
	{
		ToCSpriteShareMethods.current.updateMainImaegUrl ( url );
	}
}
