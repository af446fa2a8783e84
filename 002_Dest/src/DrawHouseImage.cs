/*
 * Edits a 2D floor plan held in ShareMethods.currentProgramData and rebuilds its 2D and 3D scene
 * objects from that data. Walls are drawn point by point: ClickedCreatePoint validates a click and
 * then calls AddPointByVector3 or AddCenterPointByVector3, which chain new walls from
 * DrawRoomScript.drawRoomScript._lastPoint. Rectangles are drawn with CreateRectRoom, then
 * UpDateRectRoom on each move, then EndRectRoom. These paths call ReloadAllWall, which redraws
 * wall meshes and labels through CreateWallGObj and can run CycleAllLine to find rooms as faces of
 * a planar graph. Points and walls are removed by setting DeleteStatus to 1 and stay in their
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Works through static singletons (DrawRoomScript.drawRoomScript, ShareMethods,
/// CHouse2D_UndoAndRedo) and edits the shared lists of currentProgramData in place, so the order of
/// calls in each method matters.
/// </summary>
public class DrawHouseImage : MonoBehaviour {
	
	/// <summary>
	/// Static handle to this component, set in Awake. If more than one instance wakes, the last one
	/// to wake is kept.
	/// </summary>
	public static DrawHouseImage current=null;
	/// <summary>
	/// Number of rooms counted at the end of the previous full CycleAllLine pass, starting at 0.
	/// The next pass compares its own count against it to see whether a room was added.
	/// </summary>
	private int oldRoomCount;
	/// <summary>
	/// Set to empty at the start of EndRectRoom. When a rectangle is kept, it gets the result of
	/// GetPointWhetherTheCurrentRoom for the rectangle's points. A cancelled rectangle leaves it
	/// empty.
	/// </summary>
	[HideInInspector]
	public string _lastRoomGuid=string.Empty;
	
	/// <summary>
	/// 墙块的粗细
	/// </summary>
	int wallBoxNum=20;
	/// <summary>
	/// 顶点放大倍数
	/// </summary>
	private float fFangDa = 1.5f;
	/// <summary>
	/// 顶点图片大小
	/// </summary>
	private Vector2 vecSpriteSize = new Vector2(15f, 15f);
	
	/// <summary>
	/// 重叠的点的差值
	/// </summary>
	private int overlapDifference=20;
	/// <summary>
	/// 矩形房间的边长限制
	/// </summary>
	private int rectRoomMin=50;
	/// <summary>
	/// 房屋标墙线绘制类型
	/// CenterWall为中线墙,InteriorWall:为内墙,ExteriorWall:为外墙
	/// </summary>
	DrawRoomScript.WallMarkingLine wallMarkingLineType { get { return DrawRoomScript.drawRoomScript.wallMarkingLineType; } }
	
	
	/// <summary>
	/// 绘制矩形房间的时候储存墙体数据
	/// </summary>
	private List<RoomWallDto> drawRoomFourWallList=new List<RoomWallDto>();
	
	/// <summary>
	/// Awake runs before any Start, so other scripts can reach this component through
	/// DrawHouseImage.current from their own Start onward.
	/// </summary>
	void Awake() {
		current=this;
		
	}
	
	void Start () {
	
	}
	/// <summary>
	/// 创建墙的顶点
	/// </summary>
	public void ClickedCreatePoint()
	{
		// Handles a click in point-drawing mode in three exclusive cases. First, an existing point
		// is clicked while no chain is open: that point becomes _lastPoint. Second, an existing
		// point is clicked while a chain is open: a wall is closed onto it. Otherwise a new point
		// is placed, or the wall the cursor is snapped to is split. Each early return leaves the
		// data unchanged.
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint begin");
		// Used only by the closing case below, where it collects the new wall and the walls at the
		// chain end so they redraw together.
		List<RoomWallDto> newWallLines=new List<RoomWallDto>();
		//点击墙点，如果这个墙点和之前的墙点发生重叠，则不允许新建墙。
		if(DrawRoomScript.drawRoomScript.isOverlapPoint && DrawRoomScript.drawRoomScript._lastPoint==null)
		{
			// Starting from an existing point: no point or wall is created. The next click draws a
			// wall from this point.
			DrawRoomScript.drawRoomScript._lastPoint=DrawRoomScript.drawRoomScript.overlapPoint;
			if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
			{
				// Moves the highlight from the previously marked point to this one. The old sprite
				// goes back to "hei" at 15x15. The new one becomes "cheng" at 15*1.5 = 22.5, which
				// truncates to 22x22.
				UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();//拖动完成后，点恢复原状
				sp.spriteName="hei";
				sp.width=(int)vecSpriteSize.x;
				sp.height=(int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint=ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript._lastPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					sp.spriteName="cheng";
					sp.width=(int)(vecSpriteSize.x*fFangDa);
					sp.height=(int)(vecSpriteSize.y*fFangDa);
				}
			}
			else
			{
				
				// No point was highlighted yet, so this branch only marks the new one.
				DrawRoomScript.drawRoomScript.gaOrigenPoint=ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript._lastPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					sp.spriteName="cheng";
					sp.width=(int)(vecSpriteSize.x*fFangDa);
					sp.height=(int)(vecSpriteSize.y*fFangDa);
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 1");
			// Returns before any wall check. The chosen point waits in _lastPoint for the
			// following click.
			return;
		}
		else if(DrawRoomScript.drawRoomScript.isOverlapPoint && DrawRoomScript.drawRoomScript._lastPoint!=null) //目前需要画的墙和原有的墙产生了重叠
		{
			// Clicking the point the chain already ends at would make a zero-length wall, so
			// nothing happens.
			if(DrawRoomScript.drawRoomScript.overlapPoint.gUID==DrawRoomScript.drawRoomScript._lastPoint.gUID)
			{
				ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 2");
				return;
			}
			bool isIntersection=false;
			// Rejects the closing wall if it crosses any live wall. Walls that touch overlapPoint
			// are skipped, so walls meeting at the target point do not count as crossings. The
			// tested segment runs from _lastPoint to followMouseGObj's local position, not to
			// overlapPoint's stored coordinates.
			foreach( RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if(wall.DeleteStatus!=1)
				{
					RoomPointDto pointBegin=null;
					RoomPointDto pointEnd=null;
					ShareMethods.GetWallBeginAndEndPoint(wall,out pointBegin,out pointEnd);
					if(pointBegin==null || pointBegin.DeleteStatus==1)continue;
					if(pointEnd==null || pointEnd.DeleteStatus==1)continue;
					if(pointBegin.gUID==DrawRoomScript.drawRoomScript.overlapPoint.gUID || pointEnd.gUID==DrawRoomScript.drawRoomScript.overlapPoint.gUID)continue;
					if(pointBegin!=null)
					{
						//创建的时候，判断是否有墙线相交，相交则不创建
						if(DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(
							new Vector2((float)pointBegin.x,(float)pointBegin.y),new Vector2((float)pointEnd.x,(float)pointEnd.y),
							new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y),
							new Vector2((float)DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,(float)DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y)))
						{
							isIntersection=true;
							break;
						}
					}
				}
			}
			if(isIntersection) //如果出现墙线相交的情况 不允许创建墙体
			{
				ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 3");
				return;
			}
			// p1 and p2 bound the proposed wall. The loop below rejects it if any other live point
			// lies on it.
			Vector2 p1=new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y);
			Vector2 p2=new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y);
			foreach(RoomPointDto p in ShareMethods.currentProgramData.PointList)
			{
				if(p.DeleteStatus==1)continue;
				if(p.gUID==DrawRoomScript.drawRoomScript._lastPoint.gUID)continue;
				if(p.gUID==DrawRoomScript.drawRoomScript.overlapPoint.gUID)continue;
				Vector2 p3=new Vector2((float)p.x,(float)p.y);
				// Tests collinearity using the triangle inequality. Example: p1 (0,0), p2 (100,0),
				// p3 (50,1) give 100 - 50.01 - 50.01, an absolute value of about 0.02. That is
				// under 5, so p3 counts as on the segment and the click is refused.
				if(Mathf.Abs(Vector2.Distance(p1,p2)-Vector2.Distance(p1,p3)-Vector2.Distance(p2,p3))<5f)
				{
					ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 4");
					return;
				}
			}
			//判断修改之后会不会出现和原墙重叠
			foreach(RoomWallDto w in ShareMethods.currentProgramData.WallList)
			{
				if(w.DeleteStatus==1)continue;
				// A wall already joining these two points, in either direction, would be
				// duplicated, so the click is refused.
				if((w.BeginPointGUID==DrawRoomScript.drawRoomScript._lastPoint.gUID && w.EndPointGUID==DrawRoomScript.drawRoomScript.overlapPoint.gUID) || (w.EndPointGUID==DrawRoomScript.drawRoomScript._lastPoint.gUID && w.BeginPointGUID==DrawRoomScript.drawRoomScript.overlapPoint.gUID))
				{
					ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 5");
					return;
				}
			}
			// All checks passed. The highlight moves to overlapPoint, which is where the chain
			// ends.
			if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
			{
				UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				sp.spriteName="hei";
				sp.width=(int)vecSpriteSize.x;
				sp.height=(int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint=ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript.overlapPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					sp.spriteName="cheng";
					sp.width=(int)(vecSpriteSize.x*fFangDa);
					sp.height=(int)(vecSpriteSize.y*fFangDa);
				}
			}
			else
			{
				DrawRoomScript.drawRoomScript.gaOrigenPoint=ShareMethods.GetPointGObj(DrawRoomScript.drawRoomScript.overlapPoint);
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					sp.spriteName="cheng";
					sp.width=(int)(vecSpriteSize.x*fFangDa);
					sp.height=(int)(vecSpriteSize.y*fFangDa);
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint create wall");
			//以上情况全部不成立 说明可以创建墙线
			RoomWallDto roomWallDto=new RoomWallDto();
			// The closing wall reuses both existing points. No new point record is made in this
			// case.
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=DrawRoomScript.drawRoomScript._lastPoint.gUID;
			roomWallDto.EndPointGUID=DrawRoomScript.drawRoomScript.overlapPoint.gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
			
			//再次显示该两个点相关的所有墙线
			List<RoomWallDto> wallListBegin;List<RoomWallDto> wallListEnd;
			// Adds the walls at _lastPoint so its joints are rebuilt together with the new wall.
			// With both flags true, ReloadAllWall also runs CycleAllLine, which may detect a new
			// room now that the outline is closed.
			ShareMethods.GetWallsByPoint( DrawRoomScript.drawRoomScript._lastPoint,out wallListBegin,out wallListEnd);
			
			
			newWallLines.Add(roomWallDto);
			newWallLines.AddRange(wallListBegin);
			newWallLines.AddRange(wallListEnd);
			
			ReloadAllWall(true,true,newWallLines);
			
			//清楚上一个点数据
			DrawRoomScript.drawRoomScript._lastPoint=null;
			
			// CycleAllLine appends newly found rooms to the end of RoomList, so the last entry is
			// checked as the room this wall may have closed.
			if(ShareMethods.currentProgramData.RoomList.Count>0)
			{
				RoomDto nearRoomData=ShareMethods.currentProgramData.RoomList[ShareMethods.currentProgramData.RoomList.Count-1];
				List<RoomPointDto> nearRoomDataPoints=new List<RoomPointDto>();
				List<RoomWallDto> nearRoomDataWalls=new List<RoomWallDto>();
				//获取最后一个房间的所有点和墙
				foreach(string guid in nearRoomData.PointGUIDList)
				{
					nearRoomDataPoints.Add(ShareMethods.GetPointDataByGUID(guid));
				}
				foreach(string guid in nearRoomData.WallGUIDList)
				{
					nearRoomDataWalls.Add(ShareMethods.GetWallDataByGUID(guid));
				}
				
				//判断这个房间是否是新建的
				bool isCreate=true;
				// isCreate stays true only if no other live room shares any wall GUID with the
				// candidate room. Only in that case is the containment test below run.
				foreach(var item in ShareMethods.currentProgramData.RoomList)
				{
					if(item.DeleteStatus==1 || item.gUID==nearRoomData.gUID)continue;
					foreach(string guid in nearRoomData.WallGUIDList)
					{
						foreach(string guidO in item.WallGUIDList)
						{
							if(guidO==guid)
							{
								isCreate=false;
								break;
							}
						}
						if(!isCreate)
						{
							break;
						}
					}
					if(!isCreate)
					{
						break;
					}
				}
				// CheckNewRoomIsInOtherRoom returns true when the room overlaps another room. In
				// that case it deletes the last wall in the room's wall list itself, and no undo
				// entry is added for this click.
				bool isIn=CheckNewRoomIsInOtherRoom(nearRoomDataPoints,nearRoomDataWalls,isCreate);
				if(!isIn){
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,null,roomWallDto,null,null,null,null,null,null,null,null
					,null,null,null,null,null,null,null,null,null,null,null,null);
				}
				// recordRoomNumber is 0 only before the first room of the session. The callback
				// therefore fires once, and the counter then moves past 0.
				if(DrawRoomScript.drawRoomScript.recordRoomNumber==0){
					CSencesController.Instance.fnFristCreateRoomDont();
					DrawRoomScript.drawRoomScript.recordRoomNumber++;
				}
			}
			else{
					
				// With no rooms yet, the closing wall is always recorded for undo.
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,null,roomWallDto,null,null,null,null,null,null,null,null
					,null,null,null,null,null,null,null,null,null,null,null,null);
			}
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint return 6");
			return;
		}
		
		// Third case: the click is not on an existing point. isIntersection2 collects every reason
		// to refuse it.
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint check isIntersection");
		//检验一下 看是否是垂直于另一条墙线
		bool isIntersection2=false;
		// The crossing test is skipped while the cursor is snapped to a wall, because that click
		// splits the wall instead of drawing a segment across it.
		if(DrawRoomScript.drawRoomScript._lastPoint!=null && !DrawRoomScript.drawRoomScript.isAdsorbsWall){
			foreach( RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if(wall!=null && wall.DeleteStatus!=1)
				{
					RoomPointDto pointBegin=null;
					RoomPointDto pointEnd=null;
					ShareMethods.GetWallBeginAndEndPoint(wall,out pointBegin,out pointEnd);
					if(pointBegin!=null && pointEnd!=null)
					{
						//创建的时候，判断是否有墙线相交，相交则不创建
						if(DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(
							new Vector2((float)pointBegin.x,(float)pointBegin.y),new Vector2((float)pointEnd.x,(float)pointEnd.y),
							new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y),
							new Vector2((float)DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,(float)DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y)))
						{
							isIntersection2=true;
							break;
						}
					}
				}
			}
			
			//需要判断最新的点是否和当前鼠标挨得过近
			//判定:如果两点距离过近则不创建
			
			if(DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y),
				new Vector2( (float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y))
				<DrawRoomScript.drawRoomScript.shareMathD.twoPointDis)
			{
				// The click is also refused when the cursor is closer to the chain end than
				// shareMathD.twoPointDis.
				isIntersection2=true;
			}
		}
		
		//检测墙的垂直判定
		if(DrawRoomScript.drawRoomScript._lastPoint!=null && !isIntersection2)
		{
			// Runs only when the segment passed the earlier checks. It compares the proposed
			// segment with each wall already meeting _lastPoint.
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint DrawRoomScript.drawRoomScript._lastPoint != null && !isIntersection");
			List<RoomWallDto> _walls;
			List<RoomWallDto> _walls2;
			// Each wall at the last point is checked with CheckTwolineAngle against the proposed
			// segment. Any wall that makes a forbidden angle sets isIntersection2, and later walls
			// do not clear it.
			ShareMethods.GetWallsByPoint(DrawRoomScript.drawRoomScript._lastPoint,out _walls,out _walls2);
			Vector2 vec1=new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y);
			Vector2 vec2=new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y);
			if(_walls!=null && _walls.Count>0)
			{
				foreach(RoomWallDto _w in _walls)
				{
					// Walls in _walls start at _lastPoint, so their far end is EndPointGUID. The
					// second loop handles walls ending there and uses BeginPointGUID.
					RoomPointDto _p=ShareMethods.GetPointDataByGUID(_w.EndPointGUID);
					if(_p!=null)
					{
						Vector2 vec3=new Vector2((float)_p.x,(float)_p.y);
						
						isIntersection2|=DrawRoomScript.drawRoomScript.shareMathD.CheckTwolineAngle(vec3,vec1,vec2);
					}
				}
			}
			if(_walls2!=null && _walls2.Count>0)
			{
				foreach(RoomWallDto _w in _walls2)
				{
					RoomPointDto _p=ShareMethods.GetPointDataByGUID(_w.BeginPointGUID);
					if(_p!=null)
					{
						Vector2 vec3=new Vector2((float)_p.x,(float)_p.y);
						
						isIntersection2|=DrawRoomScript.drawRoomScript.shareMathD.CheckTwolineAngle(vec3,vec1,vec2);
					}
				}
			}
		}
		
		
		if(!isIntersection2)
		{
			ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint !isIntersection");
			// A snapped click splits the wall under the cursor at the foot of the perpendicular
			// from the cursor. A plain new point is not placed.
			if(DrawRoomScript.drawRoomScript.isAdsorbsWall)
			{
				
				foreach(RoomWallDto _wallDto in ShareMethods.currentProgramData.WallList)
				{
					// The snapped wall is found by GUID, since CreateWallGObj names each 2D wall
					// object after its wall's GUID.
					if(_wallDto!=null && _wallDto.DeleteStatus!=1 && _wallDto.gUID==DrawRoomScript.drawRoomScript.adsorbsWallObj.name)
					{
						RoomPointDto wallBeginPoint=null;
						RoomPointDto wallEndPoint=null;
						ShareMethods.GetWallBeginAndEndPoint(_wallDto,out wallBeginPoint,out wallEndPoint);
						if(wallBeginPoint!=null)
						{
							Vector2 wallBeginV2=new Vector2((float)wallBeginPoint.x,(float)wallBeginPoint.y);
							Vector2 wallEndV2=new Vector2((float)wallEndPoint.x,(float)wallEndPoint.y);
							
							// The old wall is hidden and its YaoXian items are deleted. It is
							// soft-deleted, and its 3D object is removed from
							// CHouse3D.all3DWallParent before being destroyed.
							DrawRoomScript.drawRoomScript.adsorbsWallObj.SetActive(false);
							foreach(YaoXianDto yaoXiandto in _wallDto.YaoXianList)
							{
								DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXiandto);
							}
							
							_wallDto.DeleteStatus=1;
							GameObject _wallGObj=ShareMethods.getWallObjectByGUID(_wallDto.gUID);
							if(_wallGObj!=null)
							{
								CHouse3D.all3DWallParent.Remove(_wallGObj);
								Destroy(_wallGObj);
							}
							// Finds the index of the wall's begin point, so
							// AddCenterPointByVector3 can insert the split point directly after it
							// in PointList.
							for(int i=0;i<ShareMethods.currentProgramData.PointList.Count;i++)
							{
								if(ShareMethods.currentProgramData.PointList[i].DeleteStatus==1)continue;
								if(wallBeginPoint.gUID== ShareMethods.currentProgramData.PointList[i].gUID)
								{
									bool isMove=false;
									// Projects the cursor onto the old wall's line. The isMove
									// output is not used here.
									Vector2 _vec2=DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallBeginV2,wallEndV2,
									                                                                                    new Vector2(DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.x,DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition.y) ,out isMove);
									
									
									
									// Creates the split point with walls begin→new and new→end. If
									// a chain is open, it also adds a wall from _lastPoint.
									// setLastPoint true lets the chain continue or close,
									// depending on whether _lastPoint was set.
									RoomPointDto _rPoint= AddCenterPointByVector3(new Vector3(_vec2.x,_vec2.y,0),i,wallBeginPoint,wallEndPoint,true);
									// SplitWall records both the new point and the deleted wall,
									// so the split can be undone as one step.
									CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitWall,_rPoint,_wallDto,null,null,null,null,null,null,null,null
											,null,null,null,null,null,null,null,null,null,null,null,null);
									List<RoomWallDto> wall1s;List<RoomWallDto> wall2s;
									ShareMethods.GetWallsByPoint(_rPoint,out wall1s,out wall2s);
									List<RoomWallDto> wallass=new List<RoomWallDto>();
									wallass.AddRange(wall1s);
									wallass.AddRange(wall2s);
									ReloadAllWall(true,true,wallass);
									break;
								}
							}
							// Setting the flag stops the plain point creation below. The break
							// ends the search after the first matching wall.
							isIntersection2=true;
							break;
						}
					}
				}
			}
			
			if(!isIntersection2){
				// Passes a world position. AddPointByVector3 converts it to the local space of
				// GlobalObject.points.
				AddPointByVector3(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position,false);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint end");
		
	}	
	
	/// <summary>
	/// 根据鼠标点击的坐标是否标记的点
	/// </summary>
	public void AddPointByVector3(Vector3 _newP,bool isLocalPosition)
	{
		// Builds the new point and checks it, then adds it and joins it to _lastPoint. The point
		// becomes the new chain end. Any failed check returns before anything is added.
		RoomPointDto roomPointDto=new RoomPointDto();
		roomPointDto.gUID=Guid.NewGuid().ToString();
		roomPointDto.x =_newP.x;
		roomPointDto.y =_newP.y;
		roomPointDto.DeleteStatus=0;
		
		// With an open chain, the point is snapped onto a horizontal or vertical line through
		// _lastPoint, keeping its distance from _lastPoint.
		if(DrawRoomScript.drawRoomScript._lastPoint!=null)
		{
			if(!isLocalPosition)
			{
				// Converts to local space once and updates isLocalPosition, so CreatePointGObj
				// later places the object by localPosition.
				_newP= GlobalObject.points.transform.InverseTransformPoint(_newP);
				isLocalPosition=true;
			}
			float angle= DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new  Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y),new  Vector2(_newP.x,_newP.y));
			float dis= Vector2.Distance(new  Vector2(_newP.x,_newP.y),new  Vector2( (float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y));
			
			float x=0;
			float y=0;
			
			// Angles in (45,135) or (225,315) keep x and move only y; other angles keep y.
			// Example: _lastPoint (0,0), dis 100, angle 90 gives y = 0 - 100*sin(90°) = -100 and x
			// = 0. The 0.0174532925 factor turns degrees into the radians that Mathf.Sin and
			// Mathf.Cos take.
			if((angle<315 && angle>225) || (angle>45&&angle<135))
			{
				//Y轴 平行线
				y=(float)DrawRoomScript.drawRoomScript._lastPoint.y-dis*Mathf.Sin((0.0174532925f)*angle);
				x=(float)DrawRoomScript.drawRoomScript._lastPoint.x;
			}else
			{
				//X轴 平行线
				x=(float)DrawRoomScript.drawRoomScript._lastPoint.x-dis*Mathf.Cos((0.0174532925f)*angle);
				y=(float)DrawRoomScript.drawRoomScript._lastPoint.y;
			}
			
			
			
			roomPointDto.x=x;
			roomPointDto.y=y;
			// z is set to -15, the depth CreatePointGObj also gives point objects.
			_newP=new Vector3(x,y,-15f);
			//判断修改之后会不会出现和原墙重叠
			foreach(RoomWallDto w in ShareMethods.currentProgramData.WallList)
			{
				// Refuses the snapped point if it lies on any live wall, using the same
				// distance-sum test with a tolerance of 5.
				if(w.DeleteStatus==1)continue;

				RoomPointDto pointBegin=null;
				RoomPointDto pointEnd=null;
				ShareMethods.GetWallBeginAndEndPoint(w,out pointBegin,out pointEnd);
				if(pointBegin==null || pointBegin.DeleteStatus==1)continue;
				if(pointEnd==null || pointEnd.DeleteStatus==1)continue;
				Vector2 p1=new Vector2((float)pointBegin.x,(float)pointBegin.y);
				Vector2 p2=new Vector2((float)pointEnd.x,(float)pointEnd.y);
				Vector2 p3=new Vector2(x,y);
				//判断3个点 如果 P1P2-P1P3-P2P3<5 说明三点共线了
				if(Mathf.Abs(Vector2.Distance(p1,p2)-Vector2.Distance(p1,p3)-Vector2.Distance(p2,p3))<5f)
				{
					return ;
				}
				
			}
			// Refuses the point if any live point other than _lastPoint lies on the segment from
			// _lastPoint to the snapped position. The sum is d(last,new) - d(existing,new) -
			// d(last,existing).
			foreach(RoomPointDto p in ShareMethods.currentProgramData.PointList)
			{
				if(p.DeleteStatus==1)continue;
				if(p.gUID==DrawRoomScript.drawRoomScript._lastPoint.gUID)continue;
				Vector2 p1=new Vector2((float)p.x,(float)p.y);
				Vector2 p2=new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,(float)DrawRoomScript.drawRoomScript._lastPoint.y);
				Vector2 p3=new Vector2(x,y);
				//判断3个点 如果 P2P3-P1P3-P1P2<5 说明三点共线了
				if(Mathf.Abs(Vector2.Distance(p2,p3)-Vector2.Distance(p1,p3)-Vector2.Distance(p2,p1))<5f)
				{
					return;
				}
			}
		}
		
		//AddPointList 添加顶点的数据
		ShareMethods.currentProgramData.PointList.Add(roomPointDto);
		
		
		
		//新建顶点显示在界面上
		CreatePointGObj(roomPointDto,_newP,isLocalPosition);
		
		
		
		// The point is already in PointList and on screen at this step. The wall from the chain
		// end is added only when a chain was open.
		if(DrawRoomScript.drawRoomScript._lastPoint!=null)
		{
			//新建墙线的数据 如果和之前的存在点 就创建墙体
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=DrawRoomScript.drawRoomScript._lastPoint.gUID;
			roomWallDto.EndPointGUID=roomPointDto.gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
			
			//计算墙线顶点的数量 并创建出顶点精灵图
			if( DrawRoomScript.drawRoomScript.facsimileStart)//如果是传真的话就都会生成默认的墙线  不需要重新计算了
			{
			}else{
				// When facsimileStart is set, length reporting is skipped. Otherwise the new
				// wall's length, thickness and angle are sent through GetWallLengthThinknessAngle.
				GetWallLengthThinknessAngle(roomPointDto);
			}
			
			//lastPoint和新建的顶点  相关线条的刷新
			List<RoomWallDto> roomWallDtos=new List<RoomWallDto>();
			List<RoomWallDto> wall1s;List<RoomWallDto> wall2s;
			// The new wall starts at _lastPoint, so it is among the walls returned here and is
			// drawn along with that point's other walls.
			ShareMethods.GetWallsByPoint(DrawRoomScript.drawRoomScript._lastPoint,out wall1s,out wall2s);
			roomWallDtos.AddRange(wall1s);
			roomWallDtos.AddRange(wall2s);
			ReloadAllWall(true,true,roomWallDtos);
			
			// Records the previous chain end, the new wall and the new point together. The last
			// line then makes the new point the chain end.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,DrawRoomScript.drawRoomScript._lastPoint,roomWallDto,null,null,null,null,null,null,null,null
            ,null,null,roomPointDto,null,null,null,null,null,null,null,null,null);
		}else
		{
			// First point of a chain: only the point is recorded for undo, since no wall exists
			// yet.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,null,null,null,null,null,null,null,null,null,null
            ,null,null,roomPointDto,null,null,null,null,null,null,null,null,null);
		}
		//最后 把这个点做为最后一个点去给下一个点相连接
		DrawRoomScript.drawRoomScript._lastPoint=roomPointDto;
		
		
	}
	
	/// <summary>
	/// 享tuya的更新 可以创建如果是新建的是一个点的情况
	/// </summary>
	public RoomPointDto AddCenterPointByVector3(Vector3 _newP,int index,RoomPointDto _newlastPoint,RoomPointDto _newnextPoint,bool setLastPoint)
	{
		// Inserts the point at index+1 in PointList, not at the end, and adds up to three walls.
		// Directions: _lastPoint→new, _newlastPoint→new, new→_newnextPoint. Each wall is made only
		// when its other point is non-null and not deleted.
		RoomPointDto roomPointDto=new RoomPointDto();
		roomPointDto.gUID=Guid.NewGuid().ToString();
		roomPointDto.x =_newP.x;
		roomPointDto.y =_newP.y;
		roomPointDto.DeleteStatus=0;
		//AddPointList 添加顶点的数据
		ShareMethods.currentProgramData.PointList.Insert(index+1,roomPointDto);
		
		
		//新建顶点显示在界面上
		CreatePointGObj(roomPointDto,_newP,true);
		
		// Collects the walls made here. The method returns only the point.
		List<RoomWallDto> results=new List<RoomWallDto>();
		if(DrawRoomScript.drawRoomScript._lastPoint!=null && DrawRoomScript.drawRoomScript._lastPoint.DeleteStatus!=1)
		{
			//新建墙线的数据 如果和之前的存在点 就创建墙体
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=DrawRoomScript.drawRoomScript._lastPoint.gUID;
			roomWallDto.EndPointGUID=roomPointDto.gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			results.Add(roomWallDto);
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
		}
		
		if(_newlastPoint!=null && _newlastPoint.DeleteStatus!=1)
		{
			//新建墙线的数据 如果和之前的存在点 就创建墙体
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=_newlastPoint.gUID;
			roomWallDto.EndPointGUID=roomPointDto.gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			results.Add(roomWallDto);
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
		}
		if(_newnextPoint!=null && _newnextPoint.DeleteStatus!=1)
		{
			//新建墙线的数据 如果和之前的存在点 就创建墙体
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=roomPointDto.gUID;
			roomWallDto.EndPointGUID=_newnextPoint.gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			results.Add(roomWallDto);
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
		}
		
		// With setLastPoint true, a closed chain (null _lastPoint) makes the split point the new
		// chain end, and an open chain is ended. With false, the chain is always cleared.
		if(setLastPoint)
		{
			if(DrawRoomScript.drawRoomScript._lastPoint==null)
				DrawRoomScript.drawRoomScript._lastPoint=roomPointDto;
			else
			//最后 把这个点做为最后一个点去给下一个点相连接
				DrawRoomScript.drawRoomScript._lastPoint=null;
		}else
		{
			DrawRoomScript.drawRoomScript._lastPoint=null;
		}
		
		return roomPointDto;
		
	}
	/// <summary>
	/// 创建顶点的GameObject
	/// </summary>
	public void CreatePointGObj(RoomPointDto  pointObj,Vector3 v3,bool isLocalPosition)
	{
		//创建point 的 GameObject
		GameObject pointGObj=NGUITools.AddChild(GlobalObject.points,DrawRoomScript.drawRoomScript.pointPrefab);
		// Naming the object after the point's GUID is what ShareMethods.GetPointGObj and other
		// lookups rely on.
		pointGObj.name=pointObj.gUID;
		pointGObj.transform.localScale=new Vector3(1f,1f,1f);
		pointGObj.tag="Point";
		// Local input is used as is. World input is placed first and then read back, so the stored
		// x and y are always in the local space of GlobalObject.points.
		if(isLocalPosition)
		{
			pointGObj.transform.localPosition=new Vector3(v3.x,v3.y,0);
		}else
		{
			pointGObj.transform.position=new Vector3(v3.x,v3.y,0);
			pointObj.x=pointGObj.transform.localPosition.x;
			pointObj.y=pointGObj.transform.localPosition.y;
		}
		// Forces z to -15 whichever way the position was set.
		pointGObj.transform.localPosition=new Vector3(pointGObj.transform.localPosition.x,pointGObj.transform.localPosition.y,-15f);
		//如果按住滑动正在画房间 则清楚资源切换图片
		if(DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			// While isDrawRoom is true, the new point takes over the enlarged "cheng" highlight
			// from the previously marked point.
			if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
			{
				UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				sp.spriteName="hei";
				sp.width=(int)vecSpriteSize.x;
				sp.height=(int)vecSpriteSize.y;
				DrawRoomScript.drawRoomScript.gaOrigenPoint=pointGObj;
				sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				sp.spriteName="cheng";
				sp.width=(int)(vecSpriteSize.x*fFangDa);
				sp.height=(int)(vecSpriteSize.y*fFangDa);
			}
			else
			{
				DrawRoomScript.drawRoomScript.gaOrigenPoint=pointGObj;
				UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
				sp.spriteName="cheng";
				sp.width=(int)(vecSpriteSize.x*fFangDa);
				sp.height=(int)(vecSpriteSize.y*fFangDa);
			}
		}
		
		
		
	}
	/// <summary>
	/// 获取墙长，宽度，角度
	/// </summary>
	public void GetWallLengthThinknessAngle(RoomPointDto pointDto)
    {
		// Reports the wall that ends at pointDto to CSencesController as JSON. It finds that
		// wall's begin point and then the wall record between the two points.
		ChangeType changeType=new  ChangeType();
		
		if(pointDto!=null)
		{
			//计算第一个点生成的墙体
			RoomPointDto pointB=null;
			ShareMethods.GetWallBeginPointByEndPoint(pointDto,out pointB);
			RoomWallDto currWall;
			ShareMethods.GetWallBeginAndEndPointByWall(out currWall,pointB,pointDto);
			
			//取得当前墙体的 顶点list
			List<Vector2> newV2WallVertexList;
			
			List<Vector2> leftV2WallVertexList;
			List<Vector2> rightV2WallVertexList;
			//取得左右两边的顶点list
			newV2WallVertexList=ShareMethods.GetWallVertexs(currWall,out leftV2WallVertexList,out rightV2WallVertexList);
			//取得墙体的长度
			int wallLength1;
			// Uses GetWallLength, so the reported length follows the current wall marking line
			// mode, not just the distance between points.
			wallLength1=GetWallLength(newV2WallVertexList, pointB, pointDto,true);
			
			// Thickness and length are both multiplied by 10 before being serialised. The angle is
			// taken from the begin point to pointDto.
			changeType.paramsAry.Thickness=currWall.thickness*10;
			changeType.paramsAry.length=wallLength1*10;
			changeType.paramsAry.angle=DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new  Vector2((float)pointB.x,(float)pointB.y),new  Vector2((float)pointDto.x,(float)pointDto.y));
			
			string json=LitJson.JsonMapper.ToJson(changeType);
			CSencesController.Instance.fnDrawDrawWallComplete(json);
		}
    }
	
	
	
		
	/// <summary>
    /// 绘制矩形房间
	/// </summary>
	public void CreateRectRoom(Vector2 fingerPos)
	{
		// Moves the point and wall choose-state markers to 10000 on each axis, away from the
		// drawing area.
		GlobalObject.pointChooseState.transform.localPosition=new Vector3(10000,10000,10000);
		GlobalObject.wallChooseState.transform.localPosition=new Vector3(10000,10000,10000);
		// Clears the corner and side lists left from the previous rectangle, so every rectangle
		// starts from four new points.
		if(DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count>0){
			DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
		}
		
		if(drawRoomFourWallList.Count>0){
			drawRoomFourWallList.Clear();
        }
		//判断手指坐标是否和之前的墙重叠
		foreach(RoomWallDto w in ShareMethods.currentProgramData.WallList)
		{
			// Snaps the first corner to nearby axis-aligned walls. A wall counts as vertical when
			// its ends differ by less than 1 in x, and as horizontal when they differ by less than
			// 1 in y.
			if(w!=null && w.DeleteStatus==1)continue;
			
			RoomPointDto pointBegin=null;
			RoomPointDto pointEnd=null;
			ShareMethods.GetWallBeginAndEndPoint(w,out pointBegin,out pointEnd);
			if(pointBegin!=null && pointEnd!=null)
			{
				Vector2 p1=new Vector2((float)pointBegin.x,(float)pointBegin.y);
				Vector2 p2=new Vector2((float)pointEnd.x,(float)pointEnd.y);
				if(Mathf.Abs(p1.x-p2.x)<1)
				{
					// Within 20 units of a vertical wall, the corner's x is set to the wall's x
					// and y is kept. The horizontal case below does the same for y.
					if(DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(p1,p2,fingerPos)<20)
					{
						
						fingerPos=new Vector2(p1.x,fingerPos.y);
					
					}
				}
				
				if(Mathf.Abs(p1.y-p2.y)<1)
				{
					if(DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(p1,p2,fingerPos)<20)
					{
						fingerPos=new Vector2(fingerPos.x,p1.y);
					}
				}
			}
			
			
		}
		
		
		Vector3 _newP=new Vector3(fingerPos.x,fingerPos.y,0);
		// drawRoomBeginPoint stays fixed as corner 0 while UpDateRectRoom moves the other corners.
		DrawRoomScript.drawRoomScript.drawRoomBeginPoint=fingerPos;
		
		// All four corners start at the same position. They separate only as UpDateRectRoom moves
		// corners 1, 2 and 3.
		for(int i=0;i<4;i++)
		{
			//创建出矩形的4个点
			RoomPointDto roomPointDto=new RoomPointDto();
			roomPointDto.gUID=Guid.NewGuid().ToString();
			roomPointDto.x =_newP.x;
			roomPointDto.y =_newP.y;
			roomPointDto.DeleteStatus=0;
			//新建顶点显示在界面上
			CreatePointGObj(roomPointDto,_newP,true);
			DrawRoomScript.drawRoomScript.drawRoomFourPointList.Add(roomPointDto);
			
			
			ShareMethods.currentProgramData.PointList.Add(roomPointDto);
		}
		
		// Joins the corners in a closed loop 0→1, 1→2, 2→3, 3→0. Index 3 wraps to 0.
		for(int j=0;j<DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count;j++)
		{
			
			int _start=j;
			int _end=j+1;
			if(j==DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count-1)
			{
				_end=0;
			}
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=DrawRoomScript.drawRoomScript.drawRoomFourPointList[_start].gUID;
			roomWallDto.EndPointGUID=DrawRoomScript.drawRoomScript.drawRoomFourPointList[_end].gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			drawRoomFourWallList.Add(roomWallDto);
			ShareMethods.currentProgramData.WallList.Add(roomWallDto);
		}
	}
	/// <summary>
    /// 刷新绘制矩形房间
	/// </summary>
	public void UpDateRectRoom()
	{

		//先新建一个点来标记手的位置
		Vector3 _newP=GlobalObject.points.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position);
		
		//进行手指的和墙壁相吸附
		foreach(RoomWallDto drawRoomFourWall in drawRoomFourWallList)
		{
			// For each side of the rectangle, the cursor may be snapped onto the line of another
			// live wall. The sides tested still hold the corner positions from the previous
			// update.
			if(drawRoomFourWall==null)continue;
			if(drawRoomFourWall.DeleteStatus==1)continue;
			RoomPointDto pointBeginRect=null;
			RoomPointDto pointEndRect=null;
			ShareMethods.GetWallBeginAndEndPoint(drawRoomFourWall,out pointBeginRect,out pointEndRect);
			if(pointBeginRect==null || pointEndRect==null)continue;

			foreach( RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if(wall==null)continue;
				//墙存在，并且并不是正在绘制的房间
				//依次检测是否和其他每一条墙相吸附
				if(wall.DeleteStatus!=1 && wall.gUID!=drawRoomFourWall.gUID)
				{
					RoomPointDto pointBegin=null;
					RoomPointDto pointEnd=null;
					ShareMethods.GetWallBeginAndEndPoint(wall,out pointBegin,out pointEnd);
					if(pointBegin!=null && pointEnd!=null){
						bool isMove;//临时变量 为了接收是否需要把点吸附在编过
						// v2 is the foot of the perpendicular from the cursor to the other wall's
						// line. It limits how far the cursor can be pulled.
						Vector2 v2=DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new  Vector2((float)pointBegin.x,(float)pointBegin.y),new  Vector2((float)pointEnd.x,(float)pointEnd.y),(Vector2)_newP,out isMove);
						// A vertical snap needs the side's begin and end to be within 20 in x of
						// the wall's begin and end respectively, and the cursor's foot point
						// within 80 (20*4) in x.
						if(Mathf.Abs((float)(pointBeginRect.x-pointBegin.x))<overlapDifference && 
						   Mathf.Abs((float)(pointEndRect.x-pointEnd.x))<overlapDifference &&
						   Mathf.Abs( v2.x-_newP.x)<(overlapDifference*4)
						   )
						{
							// The y ranges must overlap in the open sense: one segment's endpoint
							// lies strictly between the other's ends. Equal end values do not
							// count.
							if(
								(pointBeginRect.y>pointBegin.y && pointBeginRect.y<pointEnd.y) || //判断第一个点的Y轴坐标是否在墙线的Y轴之间
								(pointBeginRect.y<pointBegin.y && pointBeginRect.y>pointEnd.y) ||
								(pointEndRect.y>pointBegin.y && pointEndRect.y<pointEnd.y) || //判断第二个点的Y轴坐标是否在墙线的Y轴之间
								(pointEndRect.y<pointBegin.y && pointEndRect.y>pointEnd.y) ||
								(pointBegin.y>pointBeginRect.y && pointBegin.y<pointEndRect.y) ||//判断墙的第一个点的Y轴坐标 是否属于正在绘制的房间的y轴坐标内
								(pointBegin.y<pointBeginRect.y && pointBegin.y>pointEndRect.y) ||
								(pointEnd.y>pointBeginRect.y && pointEnd.y<pointEndRect.y) ||//判断墙的第二个点的Y轴坐标 是否属于正在绘制的房间的y轴坐标内
								(pointEnd.y<pointBeginRect.y && pointEnd.y>pointEndRect.y)
								)
							{
								_newP.x=(float)pointBegin.x;
							}
						}
						// The same test on the y axis decides a horizontal snap. It runs after the
						// x test, so both snaps can apply in one pass.
						if(Mathf.Abs((float)(pointBeginRect.y-pointBegin.y))<overlapDifference &&
							Mathf.Abs((float)(pointEndRect.y-pointEnd.y))<overlapDifference  && 
							Mathf.Abs( v2.y-_newP.y)<(overlapDifference*4)
						)
						{
							//判断点是否在墙线的区域内
							if(
									(pointBeginRect.x>pointBegin.x && pointBeginRect.x<pointEnd.x) || //判断第一个点的X轴坐标是否在墙线的X轴之间
									(pointBeginRect.x<pointBegin.x && pointBeginRect.x>pointEnd.x) ||
									(pointEndRect.x>pointBegin.x && pointEndRect.x<pointEnd.x) || //判断第二个点的X轴坐标是否在墙线的X轴之间
									(pointEndRect.x<pointBegin.x && pointEndRect.x>pointEnd.x) ||
									(pointBegin.x>pointBeginRect.x && pointBegin.x<pointEndRect.x) || //判断墙的第一个点的X轴坐标 是否属于正在绘制的房间的X轴的坐标内
									(pointBegin.x<pointBeginRect.x && pointBegin.x>pointEndRect.x) ||
									(pointEnd.x>pointBeginRect.x && pointEnd.x<pointEndRect.x) ||//判断墙的第二个点的X轴坐标 是否属于正在绘制的房间的X轴的坐标内
									(pointEnd.x<pointBeginRect.x && pointEnd.x>pointEndRect.x)
								)
							{
								_newP.y=(float)pointBegin.y;
							}
						}
					}
				}
			}
		}

		// Lays out the corners from the fixed begin B and the cursor C: 0=(Bx,By), 1=(Cx,By),
		// 2=(Cx,Cy), 3=(Bx,Cy). Example: B (0,0), C (300,200) gives (0,0), (300,0), (300,200),
		// (0,200).
		for(int i=0;i<DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count;i++)
		{
			RoomPointDto rp=DrawRoomScript.drawRoomScript.drawRoomFourPointList[i];
			if(rp==null)continue;
			if(rp.DeleteStatus==1)continue;
			float x=0;float y=0;
			switch(i)
			{
				case 0:
					x=DrawRoomScript.drawRoomScript.drawRoomBeginPoint.x;
					y=DrawRoomScript.drawRoomScript.drawRoomBeginPoint.y;
					break;
				case 1:
					x=_newP.x;
					y=DrawRoomScript.drawRoomScript.drawRoomBeginPoint.y;
					break;
				case 2:
					x=_newP.x;
					y=_newP.y;
					break;
				case 3:
					x=DrawRoomScript.drawRoomScript.drawRoomBeginPoint.x;
					y=_newP.y;
					break;
			}
			
			rp.x=x;
			rp.y=y;
			GameObject gObj= ShareMethods.GetPointGObj(rp);
			// Keeps each point object's z and moves only x and y.
			gObj.transform.localPosition=new Vector3(x,y,gObj.transform.localPosition.z);
		}
		
		// Redraws only the four sides, with no room detection or 3D rebuild, so it stays cheap
		// while dragging.
		ReloadAllWall(false,false,drawRoomFourWallList);
	}
	
	/// <summary>
    /// 绘制矩形房间结束
	/// </summary>
	public void EndRectRoom()
	{
		// Ends a rectangle: either discards it as too small, or merges it into the plan. Merging
		// joins nearby points, splits overlapping walls, records undo and redraws.
		ShareMethods.shareMethods.AddLogStrMessage("EndRectRoom begin");
		List<string> removeWallGuids=new List<string>();
			_lastRoomGuid=string.Empty;
		if(DrawRoomScript.drawRoomScript.drawRoomFourPointList.Count>0){
			//判断墙体绘制的是否小于rectRoomMin cm
			
			List<RoomPointDto> roomCreateOverPoints=new List<RoomPointDto>();
			List<RoomPointDto> overRoomPoints=new List<RoomPointDto>();
			
			// Width is |x0-x1| and height is |y1-y2|. Example: corners (0,0), (40,0), (40,200)
			// give a width of 40, below 50, so the rectangle is discarded.
			if(Mathf.Abs((float)(DrawRoomScript.drawRoomScript.drawRoomFourPointList[0].x-DrawRoomScript.drawRoomScript.drawRoomFourPointList[1].x))<rectRoomMin
				||
				Mathf.Abs((float)(DrawRoomScript.drawRoomScript.drawRoomFourPointList[1].y-DrawRoomScript.drawRoomScript.drawRoomFourPointList[2].y))<rectRoomMin
				)
			{
				//如果两条边的长度有一条小于50个厘米，就取消
				foreach(RoomPointDto p in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					// Discarded corners are hidden and soft-deleted. Their records stay in
					// PointList.
					RoomPointDto pp= ShareMethods.GetPointDataByGUID(p.gUID);
					if(pp!=null){
						GameObject gObj= ShareMethods.GetPointGObj(pp);
						if(gObj!=null){
							gObj.SetActive(false);
						}
						pp.DeleteStatus=1;	
					}
				}
				
				foreach(RoomWallDto p in drawRoomFourWallList)
				{
					RoomWallDto rwd= ShareMethods.GetWallDataByGUID(p.gUID);
					if(rwd==null)continue;
					
					GameObject wgObj= ShareMethods.GetWallGObj(rwd);
					if(wgObj!=null){
						wgObj.SetActive(false);
					}
					rwd.DeleteStatus=1;
				}
				// ReloadAllWall hides the deleted sides and reruns room detection, now without
				// them.
				ReloadAllWall(true,true,drawRoomFourWallList);
				DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
			}else{
				List<RoomWallDto> overlapWalls=new List<RoomWallDto>();
				// isAddNewRoom turns false when the rectangle touches an existing room's interior
				// through a merged point or a removed wall. That skips the containment test
				// further down.
				bool isAddNewRoom=true;
				
				//如果边大于50cm了，判断是否这条边中的点和原有的房间里面的点有重叠，有则替换
				foreach(RoomPointDto p in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					foreach(RoomPointDto roomPoint in ShareMethods.currentProgramData.PointList)
					{
						if(roomPoint.DeleteStatus==1)continue;
						// Merges a corner into any live point within 20 units. Example: corner
						// (300,200) and existing point (310,205) are about 11.2 apart, so the
						// corner is replaced.
						if(p.gUID!=roomPoint.gUID && DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2((float)p.x,(float)p.y),new Vector2((float)roomPoint.x,(float)roomPoint.y))<overlapDifference)
						{
							//重叠
							//永久性删除这个点和墙
							List<RoomWallDto> wallBeginList;List<RoomWallDto> wallEndList;
							ShareMethods.GetWallsByPoint(p,out wallBeginList,out wallEndList);
							
							GameObject pGObj= ShareMethods.GetPointGObj(p);
							if(pGObj!=null){
								pGObj.SetActive(false);
							}
							// The corner is soft-deleted, and the rectangle walls that used it are
							// re-pointed to the existing point. This keeps the walls connected.
							p.DeleteStatus=1;
							
							foreach(RoomWallDto wallGO in wallBeginList)
							{
								wallGO.BeginPointGUID=roomPoint.gUID;
							}
							foreach(RoomWallDto wallGO in wallEndList)
							{
								wallGO.EndPointGUID=roomPoint.gUID;
							}
							// The existing point is added to overRoomPoints, which later feeds
							// GetPointWhetherTheCurrentRoom.
							overRoomPoints.Add(roomPoint);
							if(ShareMethods.GetPointInRoomInter(roomPoint.gUID))
							{
								isAddNewRoom=false;
							}
						}
					}
				}
				
				// Refreshes all walls after re-pointing, before the overlap scan reads wall
				// endpoints.
				ShareMethods.RefreshAllWall();
				
				List<RoomWallDto> newWallDto=new List<RoomWallDto>();
				//遍历现在房间的边，判断现在房间的的边是否和其他房间的边相交
				foreach(RoomWallDto drawRoomFourWall in drawRoomFourWallList)
				{
					// For each side, finds live walls lying along it. The matched walls are
					// replaced by a chain of shorter walls through all the endpoints involved.
					RoomPointDto pointBeginRect=null;
					RoomPointDto pointEndRect=null;
					ShareMethods.GetWallBeginAndEndPoint(drawRoomFourWall,out pointBeginRect,out pointEndRect);
					if(pointBeginRect==null || pointEndRect==null)continue;
					
					List<RoomPointDto> addNewWallLines1=new List<RoomPointDto>();
					List<RoomPointDto> addNewWallLines2=new List<RoomPointDto>();
					
					foreach( RoomWallDto wall in ShareMethods.currentProgramData.WallList)
					{
						if(wall.DeleteStatus!=1 && wall.gUID!=drawRoomFourWall.gUID)
						{
							RoomPointDto pointBegin=null;
							RoomPointDto pointEnd=null;
							ShareMethods.GetWallBeginAndEndPoint(wall,out pointBegin,out pointEnd);
							if(pointBegin!=null){
								//1 边的X轴相同 2 边的Y轴相同
								int overlapType=0;
								// overlapType 1 is a shared vertical line: begin is near begin and
								// end is near end in x, within 20, and the y ranges overlap. Type
								// 2 is the same along y. When both hold, type 2 wins because it is
								// set later.
								if(
									Mathf.Abs((float)(pointBeginRect.x-pointBegin.x))<overlapDifference && //边的X轴相同
									Mathf.Abs((float)(pointEndRect.x-pointEnd.x))<overlapDifference  
								   )
								{
									if(
										(pointBeginRect.y>pointBegin.y && pointBeginRect.y<pointEnd.y) || 
										(pointBeginRect.y<pointBegin.y && pointBeginRect.y>pointEnd.y) ||
										(pointEndRect.y>pointBegin.y && pointEndRect.y<pointEnd.y) || 
										(pointEndRect.y<pointBegin.y && pointEndRect.y>pointEnd.y) ||
										(pointBegin.y>pointBeginRect.y && pointBegin.y<pointEndRect.y) ||
										(pointBegin.y<pointBeginRect.y && pointBegin.y>pointEndRect.y) ||
										(pointEnd.y>pointBeginRect.y && pointEnd.y<pointEndRect.y) ||
										(pointEnd.y<pointBeginRect.y && pointEnd.y>pointEndRect.y)
									)
									{
										overlapType=1;
									}
								}
								
								if(Mathf.Abs((float)(pointBeginRect.y-pointBegin.y))<overlapDifference &&//边的Y轴相同
									Mathf.Abs((float)(pointEndRect.y-pointEnd.y))<overlapDifference  )
								{
									if(
										(pointBeginRect.x>pointBegin.x && pointBeginRect.x<pointEnd.x) || 
										(pointBeginRect.x<pointBegin.x && pointBeginRect.x>pointEnd.x) ||
										(pointEndRect.x>pointBegin.x && pointEndRect.x<pointEnd.x) || 
										(pointEndRect.x<pointBegin.x && pointEndRect.x>pointEnd.x) ||
										(pointBegin.x>pointBeginRect.x && pointBegin.x<pointEndRect.x) ||
										(pointBegin.x<pointBeginRect.x && pointBegin.x>pointEndRect.x) ||
										(pointEnd.x>pointBeginRect.x && pointEnd.x<pointEndRect.x) ||
										(pointEnd.x<pointBeginRect.x && pointEnd.x>pointEndRect.x)
									)
									{
										overlapType=2;
									}
								}
								
								if(overlapType==1)
								{
									// Removing a wall that belongs to a room's interior means the
									// rectangle is touching that room, which turns isAddNewRoom
									// false.
									if(ShareMethods.GetWallInRoomInter(wall.gUID))
									{
										isAddNewRoom=false;
									}
									removeWallGuids.Add(wall.gUID );
									GameObject wallGObj= ShareMethods.GetWallGObj(wall);
									if(wallGObj!=null){
										wallGObj.SetActive(false);
									}
									//删除墙门窗吊顶
									foreach(YaoXianDto yyxx in wall.YaoXianList)
									{
										DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yyxx);
									}
									wall.DeleteStatus=1;
									overlapWalls.Add(wall);
									//删除当前墙面的家具和饰品资料
									foreach(RoomProductDto rpd in ShareMethods.currentProgramData.RoomProductDtoList)
									{
										// Products whose wallGUID string contains the removed
										// wall's GUID are soft-deleted and their 3D objects
										// hidden. Empty or null wallGUID values are skipped.
										if(rpd.wallGUID==null || rpd.wallGUID.Length==0)continue;
										if(!rpd.wallGUID.Contains(wall.gUID))continue;
										rpd.DeleteStatus=1;
										GameObject p3DGObj= ShareMethods.GetProduct3DGObj(rpd.gUID);
										if(p3DGObj!=null){
											p3DGObj.SetActive(false);
										}
									}
									
									// Collects both segments' endpoints for
									// OverlapPointSortCreateWall to sort along the shared line.
									addNewWallLines1.Add(pointBeginRect);
									addNewWallLines1.Add(pointEndRect);
									addNewWallLines1.Add(pointBegin);
									addNewWallLines1.Add(pointEnd);
								}
								
								if(overlapType==2)
								{
									if(ShareMethods.GetWallInRoomInter(wall.gUID))
									{
										isAddNewRoom=false;
									}
									removeWallGuids.Add(wall.gUID );
									GameObject wallGObj= ShareMethods.GetWallGObj(wall);
									if(wallGObj!=null){
										wallGObj.SetActive(false);
									}
									//删除墙门窗吊顶
									foreach(YaoXianDto yyxx in wall.YaoXianList)
									{
										DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yyxx);
									}
									wall.DeleteStatus=1;
									overlapWalls.Add(wall);
									//删除当前墙面的家具和饰品资料
									foreach(RoomProductDto rpd in ShareMethods.currentProgramData.RoomProductDtoList)
									{
										if(rpd.wallGUID==null)continue;
										if(rpd.wallGUID.Contains(wall.gUID)){
											rpd.DeleteStatus=1;
											GameObject p3DGObj= ShareMethods.GetProduct3DGObj(rpd.gUID);
											if(p3DGObj!=null){
												p3DGObj.SetActive(false);
											}
										}
									}
									
									addNewWallLines2.Add(pointBeginRect);
									addNewWallLines2.Add(pointEndRect);
									addNewWallLines2.Add(pointBegin);
									addNewWallLines2.Add(pointEnd);
								}
							}
						}
					}
					
					//重叠的边删除，用排序后的点创建新墙体
					if(addNewWallLines2.Count>0 || addNewWallLines1.Count>0)
					{
						// A side that overlapped any wall is soft-deleted. The rebuilt chain
						// replaces both it and the overlapped walls.
						GameObject rectWallGObj= ShareMethods.GetWallGObj(drawRoomFourWall);
						if(rectWallGObj!=null){
							rectWallGObj.SetActive(false);
						}
						drawRoomFourWall.DeleteStatus=1;
					}
					
					//创建新墙体
					if(addNewWallLines2.Count>0)
					{
						// Vertical overlaps are sorted by y and horizontal ones by x. The
						// resulting chain walls are collected for all sides.
						newWallDto.AddRange(OverlapPointSortCreateWall(addNewWallLines2,2));
					}
					if(addNewWallLines1.Count>0)
					{
						newWallDto.AddRange(OverlapPointSortCreateWall(addNewWallLines1,1));
					}
				}
				List<RoomWallDto> addNewWallLinesNotOverlap=new List<RoomWallDto>();
				
				foreach(RoomWallDto nw in newWallDto)
				{
					// Skips a wall whose two points, in either order, already appear in a kept
					// wall. Two sides rebuilt from the same points would otherwise give duplicate
					// walls.
					int iii=0;
					foreach( RoomWallDto nwa in addNewWallLinesNotOverlap)
					{
						if(nw.BeginPointGUID==nwa.BeginPointGUID && nw.EndPointGUID==nwa.EndPointGUID || 
						   nw.BeginPointGUID==nwa.EndPointGUID && nw.EndPointGUID==nwa.BeginPointGUID
						  )
						{
							iii++;
						}
					}
					if(iii==0)
						addNewWallLinesNotOverlap.Add(nw);
				}
				
				// Called before the rebuilt walls are added to WallList. The test uses the four
				// corners and the original sides, and runs only when isAddNewRoom is still true.
				CheckNewRoomIsInOtherRoom(DrawRoomScript.drawRoomScript.drawRoomFourPointList, drawRoomFourWallList, isAddNewRoom);
				
				// The deduplicated chain walls enter the plan here.
				ShareMethods.currentProgramData.WallList.AddRange(addNewWallLinesNotOverlap);
				
				List<RoomWallDto> currRoomWalls=new List<RoomWallDto>();
				
				foreach(RoomWallDto drawRoomFourWall in drawRoomFourWallList)
				{
					// The undo record holds the live sides, the rebuilt walls, the surviving
					// corners and the removed walls. Undoing can restore the plan as it was before
					// this rectangle.
					if(drawRoomFourWall.DeleteStatus!=1)
					{
						currRoomWalls.Add(drawRoomFourWall);
					}
				}
				if(addNewWallLinesNotOverlap.Count>0)
				currRoomWalls.AddRange(addNewWallLinesNotOverlap);
				foreach(RoomPointDto p in DrawRoomScript.drawRoomScript.drawRoomFourPointList)
				{
					if(p.DeleteStatus!=1)
					{
						roomCreateOverPoints.Add(p);
						overRoomPoints.Add(p);
					}
				}
				
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRectRoom,null,null,null,null,null,null,null,roomCreateOverPoints,null,currRoomWalls
				,overlapWalls,null,null,null,null,null,null,null,null,null,null,null);
				
				// Passes "2" to fnTwoClickCloseIOSUI once the rectangle has been kept.
				CSencesController.Instance.fnTwoClickCloseIOSUI("2");
				
                if(DrawRoomScript.drawRoomScript.recordRoomNumber==0){
					CSencesController.Instance.fnFristCreateRoomDont();
					DrawRoomScript.drawRoomScript.recordRoomNumber++;
				}
				// Removed walls are included so ReloadAllWall hides their objects. The current
				// walls are rebuilt, and room detection runs over the new layout.
				List<RoomWallDto> roomWallsss=new List<RoomWallDto>();
				roomWallsss.AddRange(overlapWalls);
				roomWallsss.AddRange(currRoomWalls);
				ReloadAllWall(true,true,roomWallsss);
				// Must follow ReloadAllWall, because room detection during that call decides which
				// room these points now belong to.
				_lastRoomGuid=	ShareMethods.GetPointWhetherTheCurrentRoom(overRoomPoints);
				
				// Aims the 3D camera using every entry of PointList, deleted ones included, with
				// 2800 as the second argument.
				DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList,2800f);
				DrawRoomScript.drawRoomScript.EndDrawRectRoomMessage();
				
				// Clearing the corner list ends the rectangle. drawRoomFourWallList is cleared
				// only when the next rectangle starts.
				DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
			}
			
		}
		ShareMethods.shareMethods.AddLogStrMessage("EndRectRoom end");
	}
	
	/// <summary>
	/// 把点进行排序，然后生成墙体
	/// </summary>
	public List<RoomWallDto> OverlapPointSortCreateWall(List<RoomPointDto> overlapWallPoints,int index)
	{
		// Drops repeated point records by GUID. Two overlapping segments that share an end would
		// otherwise add that point twice.
		List<RoomPointDto> overlapWallPoints2=new List<RoomPointDto>();
		
		foreach(RoomPointDto p in overlapWallPoints)
		{
			int iii=0;
			foreach(RoomPointDto pp in overlapWallPoints2)
			{
				if(pp.gUID==p.gUID)
				{
					iii++;
				}
			}
			if(iii==0)
			{
				overlapWallPoints2.Add(p);
			}
		}
		
		//index   //1 CAB 纵向  2 DEF 横向
		if(index==1)
		{
			// Bubble sort, largest first: by y for index 1, by x otherwise. Example: vertical
			// points at y 0, 300, 100, 500 become 500, 300, 100, 0.
			for(int i=0;i<overlapWallPoints2.Count;i++)
			{
				for(int j=0;j<overlapWallPoints2.Count-i;j++)
				{
					if(j+1==overlapWallPoints2.Count)continue;
					
					//由大到小排序
					if(overlapWallPoints2[j].y<overlapWallPoints2[j+1].y)
					{
						RoomPointDto k=overlapWallPoints2[j];
						overlapWallPoints2[j]=overlapWallPoints2[j+1];
						overlapWallPoints2[j+1]=k;
					}
				}
			}
		}else
		{
			for(int i=0;i<overlapWallPoints2.Count;i++)
			{
				for(int j=0;j<overlapWallPoints2.Count-i;j++)
				{
					if(j+1==overlapWallPoints2.Count)continue;
					
					//由大到小排序
					if(overlapWallPoints2[j].x<overlapWallPoints2[j+1].x)
					{
						RoomPointDto k=overlapWallPoints2[j];
						overlapWallPoints2[j]=overlapWallPoints2[j+1];
						overlapWallPoints2[j+1]=k;
					}
				}
			}
		}
		
		
		
		List<RoomWallDto> newWallDto2=new List<RoomWallDto>();
		// Joins each sorted point to the next. Continuing the example gives walls 500→300, 300→100
		// and 100→0, so the shared stretch 300→100 becomes one wall.
		for(int m=0;m<overlapWallPoints2.Count;m++)
		{
			if(m==overlapWallPoints2.Count-1)break;
			
			int s1=m;
			int s2=m+1;
			RoomWallDto roomWallDto=new RoomWallDto();
			roomWallDto.gUID=Guid.NewGuid().ToString();
			roomWallDto.BeginPointGUID=overlapWallPoints2[s1].gUID;
			roomWallDto.EndPointGUID=overlapWallPoints2[s2].gUID;
			roomWallDto.DeleteStatus=0;
			roomWallDto.thickness=ShareMethods.lineWidth;
			newWallDto2.Add(roomWallDto);
		}
		return newWallDto2;
	}
	
	/// <summary>
	/// 根据传进来的角度值，将相邻的墙线进行购进
	/// </summary>
	public int GetWallLength(List<Vector2> v2, RoomPointDto beginP,RoomPointDto endP,bool isClockwise)
	{
		// Counts the walls meeting at each end, including this wall. Example: a free end counts 1,
		// a corner 2, a T junction 3, so "> 2" means three or more walls meet there.
		int wallLength=0;
		List<RoomWallDto> wallLines;List<RoomWallDto> wallLines2;
		ShareMethods.GetWallsByPoint(beginP,out wallLines,out wallLines2);
		int wallLinesCount=wallLines.Count+wallLines2.Count;
		ShareMethods.GetWallsByPoint(endP,out wallLines,out wallLines2);
		int endWallLinesCount=wallLines.Count+wallLines2.Count;
		
		//墙线的长度修改为两个点的实际长度
		if(wallMarkingLineType==DrawRoomScript.WallMarkingLine.CenterWall)
		{
			// CenterWall measures straight between the two points and rounds to the nearest
			// integer. The other modes measure between vertices of v2 and truncate.
			wallLength=(int)Mathf.Round( DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new  Vector2((float)beginP.x,(float)beginP.y),new  Vector2((float)endP.x,(float)endP.y)));
		}else{
		
			int yyy=0;
			// ExteriorWall with isClockwise measures along one side (yyy 0), and InteriorWall with
			// isClockwise along the other. A false isClockwise swaps the two.
			if(wallMarkingLineType == DrawRoomScript.WallMarkingLine.ExteriorWall)
			{
				if(isClockwise)
				{
					yyy= 0;
				}else{
					yyy= 1;
				}
			}else{
				if(isClockwise)
				{
					yyy= 1;
				}else{
					yyy= 0;
				}
			}
			// Side 0 measures from v2[0] to v2[3], v2[4] or v2[5]. The index rises by one for each
			// end where three or more walls meet. Example: three walls at the begin and one at the
			// end select v2[4].
			if(yyy==0)
			{
				Vector2 v20=v2[0];
				Vector2 v219=new Vector2(0,0);//需要判断这个点在不在一个直线上
				if(wallLinesCount>2)
				{
					if(endWallLinesCount>2)
					{
						v219=v2[5];
						
					}else
					{
						v219=v2[4];
					}
				}else
				{
					if(endWallLinesCount>2)
					{
						v219=v2[4];
					}else
					{
						v219=v2[3];
					}
					
				}
				wallLength=(int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(v20,v219);
			}else
			{
				Vector2 v213=new Vector2(0,0);//需要判断这个点在不在一个直线上
				Vector2 v23=new Vector2(0,0);//需要判断这个点在不在一个直线上
				// Side 1 measures v2[1]→v2[2]. It shifts to v2[2]→v2[3] when three or more walls
				// meet at the begin; the end count is not used.
				if(wallLinesCount>2)
				{
					v213=v2[2];
					v23=v2[3];
				}else
				{
					v213=v2[1];
					v23=v2[2];
				}
				wallLength=(int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(v213,v23);
			}
		
		}
		return wallLength;
	}
	
	/// <summary>
	/// 绘制结束后，刷新墙面的贴图，是否创建3D房间
	/// </summary>
	public void ReloadAllWall(bool isCreate3DWall,bool isCycleAllLine,List<RoomWallDto> changeWalls)
	{
		// isAddNew is never set to true here, so CycleAllLine always receives false for isChange
		// from this method.
		List<RoomWallDto> newWallss=new List<RoomWallDto>();
        bool isAddNew=false;
		
		foreach( RoomWallDto wall in changeWalls)
		{
			if(wall==null)continue;
			// Looks up the 2D wall object first, so both live and deleted walls can act on it.
			GameObject wallGObj= ShareMethods.GetWallGObj(wall);
            if(wall.DeleteStatus!=1)
			{
				List<Vector2> wallLines;
				List<Vector2> wallLines2;
				if(wallGObj!=null)
				{
					wallGObj.SetActive(true);
				}
				// Live walls are shown again and rebuilt from the vertex lists of
				// ShareMethods.GetWallVertexs. The two side lists go to CreateWallGObj for the 3D
				// wall.
				List<Vector2> newV2WallVertexList= ShareMethods.GetWallVertexs(wall,out wallLines,out wallLines2);
				CreateWallGObj(wallGObj,wall.gUID,newV2WallVertexList,isCreate3DWall,wallLines,wallLines2,isCycleAllLine);
			}else if(wall.DeleteStatus==1 && wallGObj!=null)
			{
				if(wallGObj!=null)
				{
					wallGObj.SetActive(false);
				}
				
				// A deleted wall is hidden in 2D, along with the first 3D wall object whose name
				// contains its GUID. Neither object is destroyed here.
				foreach( GameObject wallObj in CHouse3D.all3DWallParent)
				{
					if(wallObj!=null && wallObj.name.Contains(wall.gUID))
					{
						wallObj.SetActive(false);
						break;
					}
				}
			}
		}
		
		
		// With isCycleAllLine false, only the listed walls are redrawn. Rooms, labels elsewhere
		// and 3D rooms are left alone.
		if(isCycleAllLine)
		{
			
			if(DrawRoomScript.drawRoomScript.facsimileState)
			{
				DrawRoomScript.drawRoomScript.SetWallOrPointColor("show");
			}
			//创建房间
			if(ShareMethods.currentProgramData.CPortRoomGUID!=null && ShareMethods.currentProgramData.CPortRoomGUID.Length>10)
			{
				// A CPortRoomGUID longer than 10 characters limits room detection to that room's
				// live walls. Otherwise every wall in WallList is used.
				RoomDto roomDTO=ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.CPortRoomGUID);
				
				List<RoomWallDto> wallsr=new List<RoomWallDto>();
				if(roomDTO!=null)
				foreach(string gg in roomDTO.WallGUIDList)
				{
					RoomWallDto wwww=ShareMethods.GetWallDataByGUID(gg);
					if(wwww==null || wwww.DeleteStatus==1)continue;
					wallsr.Add(wwww);
				}
				
				CycleAllLine(wallsr,isCreate3DWall,isAddNew);
				DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
			}else{
				CycleAllLine(ShareMethods.currentProgramData.WallList,isCreate3DWall,isAddNew);
				DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
			}
	
		}
		
	}
	
	/// <summary>
	/// 创建WallGObject
	/// </summary>
	public void CreateWallGObj(GameObject wallGObj,string GUID,List<Vector2> v2,bool isCreate3DWall,List<Vector2> bl,List<Vector2> el,bool isCycleAllLine)
	{
		// Returns without changes when the wall has no vertices or either side list is missing.
		if(v2==null || v2.Count<=0)
		{
			return;
		}
		if(bl==null || el==null)
		{	
			return;
		}
		
		// The existing mesh counts as unchanged when each of its vertices lies within 0.01 of some
		// new vertex. Extra new vertices are not checked. Unchanged walls skip the 2D rebuild, and
		// the flag goes to Create3DWall.
		bool isSameWallGObj=false;
		if(wallGObj!=null)
		{
			int xx=0;
			MeshFilter mesh= wallGObj.GetComponent<MeshFilter>();
			if(mesh!=null && mesh.mesh!=null && mesh.mesh.vertices!=null && mesh.mesh.vertices.Length>0)
			{
				foreach(Vector3 v3 in mesh.mesh.vertices)
				{
					foreach(Vector2 v22 in v2)
					{
						if(Vector2.Distance(v22,new Vector2(v3.x,v3.y))<0.01f)
						{
							xx++;
							break;
						}
					}
				}
				if(xx==mesh.mesh.vertices.Length)
				{
					isSameWallGObj=true;
				}
			}
			
		}
		RoomWallDto rw=ShareMethods.GetWallDataByGUID(GUID);
		// The wall record is looked up again by GUID. A missing record ends the call before any 2D
		// or 3D work.
		if(rw==null)return;
		
		if(!isSameWallGObj)
		{
			RoomPointDto pointBegin;
			RoomPointDto pointEnd;
			ShareMethods.GetWallBeginAndEndPoint(rw,out pointBegin,out pointEnd);
			if(pointBegin==null || pointEnd==null)return;
			
			int wallLength2 = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2((float)pointBegin.x,(float)pointBegin.y),new Vector2((float)pointEnd.x,(float)pointEnd.y));
			// Walls shorter than 1 unit between their points, after truncation to int, are not
			// drawn.
			if(wallLength2<1)
			{
				return;
			}
			
			
			//取得墙的长度
			int wallLength;
			wallLength=GetWallLength(v2, pointBegin, pointEnd,true);
			
			
			
			GameObject newWallGObj=null;
			// A new object is made under GlobalObject.lines and named after the wall GUID, which
			// is how later lookups find it. An existing object is reused.
			if(wallGObj==null)
			{
				newWallGObj = NGUITools.AddChild(GlobalObject.lines,DrawRoomScript.drawRoomScript.wallPrefab);
				newWallGObj.name=GUID;
				newWallGObj.tag="Wall";
			}else
			{
				newWallGObj=wallGObj;	
			}
			// Mesh vertices are in lines-space coordinates, so the object sits at the origin with
			// only a z offset of -8.
			newWallGObj.transform.localPosition=new Vector3(0,0,-8);
			
			MeshFilter mesh= newWallGObj.GetComponent<MeshFilter>();
			UnityEngine.Mesh procMesh = mesh.mesh;
			// Clear empties the reused mesh first. Setting vertices and then triangles of a
			// different count would otherwise conflict with the old data.
			procMesh.Clear();
			
			MeshRenderer mr = newWallGObj.GetComponent<MeshRenderer>();
			
			Vector3[] vertices = new Vector3[v2.Count];
			// uvMap keeps its default zero entries, so every vertex gets UV (0,0).
			Vector2[] uvMap = new Vector2[v2.Count];
			int[] triangles =new int[0];
			triangles= TriangleSubdivision.TriangulatePolygon(v2.ToArray());//分解墙的顶点列表
			
			for(int i=0;i<vertices.Length;i++)
			{
				vertices[i].x=v2[i].x;
				vertices[i].y=v2[i].y;
				vertices[i].z=0f;
			}
			procMesh.vertices=vertices;
			procMesh.uv=uvMap;
			procMesh.triangles=triangles;
			
			
			procMesh.RecalculateNormals();
			
			//新建墙标注
			float angle2=DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new  Vector2((float)pointBegin.x,(float)pointBegin.y),new  Vector2((float)pointEnd.x,(float)pointEnd.y))+180;
			
			
			// The label is centred on the wall. Its rotation, angle2, is the line angle plus 180.
			Vector3 centerPoint=(Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new  Vector2((float)pointBegin.x,(float)pointBegin.y),new  Vector2((float)pointEnd.x,(float)pointEnd.y));
			
			centerPoint=new Vector3(centerPoint.x,centerPoint.y,-15f);
			//找墙线标注
			if(!float.IsNaN(centerPoint.x) && !float.IsNaN(centerPoint.y))
			{
				
				// fScale cancels the zoom of houseAnchor. Example: an anchor scale of 2 gives
				// labels a scale of 0.5, so their size on screen stays the same.
				float fScale = 1f / GlobalObject.houseAnchor.transform.localScale.x;
				GameObject childs=null;
				GameObject childss=null;
				GameObject childBox=null;
				// Finds the children Sprite_A, Sprite_B and BOX by name, stopping once all three
				// are found.
				for (int i = 0; i < newWallGObj.transform.childCount; i++) {
					GameObject ss = newWallGObj.transform.GetChild (i).gameObject;
					if (ss.name == "Sprite_A") {
						childs = ss;
					} else if (ss.name == "Sprite_B") {
						childss = ss;
					}else if(ss.name=="BOX"){
						childBox = ss;
					}
					if (childs != null && childss != null && childBox!=null) {
						break;
					}
				}
				
				UISprite uis= childss.GetComponent<UISprite>();
				// Sprite_B is moved under GlobalObject.lines while its position and rotation are
				// set, so they are given in the same space as the wall points. It is then put back
				// under the wall object.
				uis.transform.parent = GlobalObject.lines.transform;
				uis.transform.localPosition =centerPoint ;
				uis.transform.localRotation=Quaternion.Euler(new Vector3(0,0,angle2));
				
				
				uis.transform.GetComponentInChildren<UIWidget>().width=wallLength;
				
				uis.transform.parent = newWallGObj.transform;
				
				
				
				//添加检测 如果标注和其他标注重叠 则平移标注
				if(isCycleAllLine)
				{
					// Takes two candidate label spots from the four points getp returns for an
					// offset of 30: _v31 from points 0 and 1, and _v32 from points 2 and 3.
					Vector2[] _v2s=	DrawRoomScript.drawRoomScript.shareMathD.getp( new  Vector2((float)pointBegin.x,(float)pointBegin.y) , new  Vector2((float)pointEnd.x,(float)pointEnd.y),30);
					Vector2 _v31=(_v2s[0]+_v2s[1])/2;
					
					Vector2 _v32=(_v2s[3]+_v2s[2])/2;
					
					if(ShareMethods.currentProgramData.RoomList.Count>0)
					{
						foreach(RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
						{
							if(roomDto.DeleteStatus==1)continue;
							// For each live room, the label goes to _v32 when the test returns
							// true for _v32, and back to the centre when it returns true for _v31.
							// The later test and the later room win.
							if(ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList,_v32))
							{
								uis.transform.localPosition=new Vector3(_v32.x,_v32.y,-5);
							}
									
							if(ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList,_v31))
							{
								uis.transform.localPosition=centerPoint ;
							}
						}
					}
					
				}
				
				
				UILabel uil= uis.GetComponentInChildren<UILabel>();
				// The label shows the wall length times ShareMethods.furnitureScale, while the
				// label's width uses the unscaled length.
				uil.text=(wallLength*ShareMethods.furnitureScale).ToString();
				float wallAngle=uis.transform.localEulerAngles.z;
				// Text keeps zero rotation when the label's z angle is in (0,90] or [-90,0]. Any
				// other angle turns it 180 degrees.
				if( (wallAngle<=90 && wallAngle>0) || (wallAngle<=0 && wallAngle>=-90))
				{
					uil.transform.localEulerAngles=Vector3.zero;
				}else{
					uil.transform.localEulerAngles=new Vector3(0,0,180);
				}
				// The sign of the y scale is kept while the size is set to fScale, so a flipped
				// label stays flipped.
				if(uil.transform.localScale.y<0){
					uil.transform.localScale=new Vector3(fScale,-fScale,fScale);
				}else{
					uil.transform.localScale=new Vector3(fScale,fScale,fScale);
				}
				
				UISprite uis2= childs.GetComponent<UISprite>();
				// Sprite_A is hidden. BOX is laid along the wall with the wall's length as width
				// and wallBoxNum (20) as height, using the same reparenting as the label.
				uis2.enabled=false;
				Transform tt=childBox.transform;
				tt.parent = GlobalObject.lines.transform;
				tt.localPosition=centerPoint;
				tt.localRotation=Quaternion.Euler(new Vector3(0,0,angle2));
				
				tt.GetComponent<UIWidget>().width=wallLength;
				tt.GetComponent<UIWidget>().height=wallBoxNum;
				
				tt.parent = newWallGObj.transform;
			
		}
			
		}
		
		// The 3D wall is built only during a full pass (isCycleAllLine) and when
		// ShareMethods.isNewDrawHouseCode is false.
		if(isCreate3DWall && isCycleAllLine && !ShareMethods.isNewDrawHouseCode)
		{
			DrawRoomScript.drawRoomScript.cHouse3D.Create3DWall(rw,v2,bl,el,isSameWallGObj);
		}
		
		
	}
	/// <summary>
	/// 循环遍历所有的直线
	/// </summary>
	public void CycleAllLine(List<RoomWallDto> _wallLists,bool isCreate3DWall,bool isChange)
	{
		// While a point or wall is being dragged, rooms are not detected again. Each live room's
		// floor mesh is only refreshed from the stored order of its points.
		if(!isChange && ShareMethods.isDragWallandPoint && DrawRoomScript.drawRoomScript.isMovePointOrWall)
		{
			foreach(RoomDto rd in ShareMethods.currentProgramData.RoomList)
			{
				if(rd.DeleteStatus==1)continue;
				
				List<Vector2> _roomWallVec2s=new List<Vector2>();
				foreach(string _pointGUID in rd.PointGUIDList)
				{
					RoomPointDto rpd= ShareMethods.GetPointDataByGUID(_pointGUID);
					_roomWallVec2s.Add(new Vector2((float)rpd.x,(float)rpd.y));
				}
				GameObject gObj= ShareMethods.GetFloorGObj(rd.gUID);
				if(gObj!=null)
				{
					ShareMethods.RefreshFloor(gObj,_roomWallVec2s,false);
				}
			}
			return;
		}
		
		//在重新创建房间的时候 先遍历以前的房间是否需要保留
		List<BoDaXianDto> thisTimeBoDaXian=new List<BoDaXianDto>();
		// Every room is first marked deleted, and its BoDaXian entries are saved. Rooms found
		// again below are revived; the rest are destroyed at the end.
		if(ShareMethods.currentProgramData.RoomList.Count>0){
			foreach(RoomDto rd in ShareMethods.currentProgramData.RoomList)
			{
				rd.DeleteStatus=1;
				thisTimeBoDaXian.AddRange(rd.BoDaXianList);
			}
		}
		
		List<RoomPointDto> roomPointDtos=new List<RoomPointDto>();
		bool isAddPoint=false;
		//获取所有的需要作为最基础的点
		foreach(RoomPointDto rp in ShareMethods.currentProgramData.PointList)
		{
			// Only live points with connected points, as reported by GetDragPointObtainOtherPoint,
			// become graph vertices.
			if(rp.DeleteStatus!=1)
			{
				List<RoomPointDto> aloneRp;
				ShareMethods.GetDragPointObtainOtherPoint(rp,out aloneRp);
				if(aloneRp.Count>0)
				{
					roomPointDtos.Add(rp);
					if(isAddPoint)
					{
						rp.x=rp.x+0.001f;
						rp.y=rp.y+0.001f;
					}
				}
			}
			// The flag flips for each entry of PointList, deleted ones included. Kept points at
			// odd positions are shifted by 0.001 in x and y, and each call adds another shift.
			isAddPoint=!isAddPoint;
		}
		
		List<Line> lines2=new List<Line>();
		//获取所有的墙
		foreach(RoomWallDto rw in _wallLists)
		{
			if(rw.DeleteStatus!=1)
			{
				RoomPointDto rpBegin=null;
				RoomPointDto rpEnd=null;
				ShareMethods.GetWallBeginAndEndPoint(rw,out rpBegin,out rpEnd);
				// Edges refer to positions in roomPointDtos. An endpoint not found there keeps
				// index 0.
				int beginIndex=0;
				int endIndex=0;
				for(int i=0;i<roomPointDtos.Count;i++)
				{
					if(rpBegin!=null && rpBegin.gUID==roomPointDtos[i].gUID)
					{
						beginIndex=i;
					}
					if(rpEnd!=null && rpEnd.gUID==roomPointDtos[i].gUID)
					{
						endIndex=i;
					}
				}
				Line line2=new Line();
				line2.startindex=beginIndex;
				line2.endindex=endIndex;
				lines2.Add(line2);
			}
		}
		//建平面图
		PlannarGraph plannarGraph2=new PlannarGraph();
		// Vertices are added in the order of roomPointDtos, so the edge indexes built above line
		// up with the graph.
		foreach(RoomPointDto p in roomPointDtos)
		{
			plannarGraph2.addVertex((float)p.x,(float)p.y);
		}
		foreach(Line ll in lines2)
		{
			plannarGraph2.addEdge(ll.startindex,ll.endindex);
		}
		
		// After embedding, each subgraph's faces are lists of vertex indexes. Each face is handled
		// as a candidate room.
		plannarGraph2.embedding();
		//所有的顶点重新排序 之前是祖传 已经成了子子孙孙无穷尽的东西了。。
		List<List<RoomWallDto>> roomWallsS=new List<List<RoomWallDto>>();
		List<List<string>> roomPointsS=new List<List<string>>();
		
		foreach(SubPlannarGraph spg in plannarGraph2.subGraphSet)
		{
			if(spg.faces!=null  && spg.faces.Count>0)
			{
				foreach( List<int> fs in spg.faces)
				{
					List<RoomWallDto> wlls=new List<RoomWallDto>();
					List<string> wllss=new List<string>();
					for(int i=0;i<fs.Count;i++)
					{
						RoomPointDto p1=null;
						RoomPointDto p2=null;
						// Walks each face as a closed loop. Index 0 pairs with the last vertex, so
						// a face of n vertices yields up to n walls.
						if(i==0)
						{
							//如果p1=0,p2=end
							p1=roomPointDtos[fs[fs.Count-1]];
						}else{
							p1=roomPointDtos[fs[i-1]];
						}
						
						p2=roomPointDtos[fs[i]];
						RoomWallDto w=null;
						// Wall records are directed, so the lookup is tried both ways. Pairs with
						// no wall are left out of the room's wall list.
						ShareMethods.GetWallBeginAndEndPointByWall(out w,p1,p2);
						if(w==null)
						{
							ShareMethods.GetWallBeginAndEndPointByWall(out w,p2,p1);
						}
						if(w!=null)
						{
							wlls.Add(w);
						}
						wllss.Add(roomPointDtos[fs[i]].gUID);
					}
					roomWallsS.Add(wlls);
					roomPointsS.Add(wllss);
				}
			}
		}
		
		for(int roomIndex=0;roomIndex<roomWallsS.Count;roomIndex++)
		{
			List<RoomWallDto> roomWallss=roomWallsS[roomIndex];
			if(roomWallss==null || roomWallss.Count==0)continue;
			List<Vector2> wallNewVector=new List<Vector2>();
			List<RoomPointDto> roomWallNewFushi=new List<RoomPointDto>();
			
			List<string> _orderPointGUID=roomPointsS[roomIndex];
			foreach(string pointGUID in _orderPointGUID)
			{
				RoomPointDto rpd=ShareMethods.GetPointDataByGUID(pointGUID);
				if(rpd==null || rpd.DeleteStatus==1)continue;
				
				roomWallNewFushi.Add(rpd);
				wallNewVector.Add(new Vector2((float)rpd.x,(float)rpd.y));
			}
			
			// Walks from the end and removes a vertex lying within 0.01 of any earlier one, so the
			// first occurrence is kept. Only the floor outline is changed this way;
			// roomWallNewFushi is not.
			for(int i=wallNewVector.Count-1;i>=0;i--)
			{
				Vector3 aaa=wallNewVector[i];
				if(i-1>=0)
				{
					for(int j=i-1;j>=0;j--)
					{
						Vector3 bbb=wallNewVector[j];
						if(Vector3.Distance(aaa,bbb)<0.01f)
						{
							wallNewVector.RemoveAt(i);
							break;
						}
					}
				}
			}
			
			
			
			
			
			RoomDto roomDto=null;
			bool isSaveOldRoomData=false;
			
			// A face matching an existing room, as decided by ShareMethods.WhetherTheCurrentRoom,
			// revives that room. Its GUID and data are kept instead of making a new room.
			foreach(RoomDto rd  in ShareMethods.currentProgramData.RoomList)
			{
				if(rd==null)continue;
				if(	ShareMethods.WhetherTheCurrentRoom(roomWallNewFushi,null,rd))
				{
					roomDto=rd;
					roomDto.DeleteStatus=0;
					isSaveOldRoomData=true;
					//原有的房间隐藏起来 不需要重新创建
					break;
				}
			}
			
			bool isSameGObj=false;
			bool isNewCreate=true;
			// A new room gets default settings and a floor object named GUID plus "_myFloor". When
			// facsimileState is set, the floor is half transparent.
			if(!isSaveOldRoomData)
			{
                //如果不是原有的房间需要新增一个房间数据
				roomDto=new RoomDto();
				roomDto.isOpenedSetLight=false;
                roomDto.WallGUIDList=new List<string>();
				roomDto.gUID=Guid.NewGuid().ToString();
				roomDto.PointGUIDList=new List<string>();
				roomDto.DeleteStatus=0;
				roomDto.ceilingTextureColor="1_1_1";
				roomDto.PointGUIDList=_orderPointGUID;
				
				ShareMethods.currentProgramData.RoomList.Add(roomDto);
				GameObject floorData= NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors,DrawRoomScript.drawRoomScript.floorPrefab);
				
				floorData.name=roomDto.gUID+"_myFloor";
				floorData.transform.localScale=new Vector3(1f,1f,1f);
				floorData.tag="Floor";
				floorData.transform.localPosition=new Vector3(0,0,0);
				floorData.GetComponent<Renderer>().material =GlobalObject.defWallMat;
				if(!DrawRoomScript.drawRoomScript.facsimileState)
				{
					floorData.GetComponent<Renderer>().material.shader= Shader.Find("Diffuse");
				}else
				{
					floorData.GetComponent<Renderer>().material.shader=Shader.Find("Transparent/Diffuse");
					floorData.GetComponent<Renderer>().material.color=new Color(1f,1f,1f,0.5f);
				}
				
				foreach(RoomWallDto rww in roomWallss)
				{
					if(rww!=null && rww.DeleteStatus!=1)
					{
						roomDto.WallGUIDList.Add(rww.gUID);
					}
					
				}
				
				ShareMethods.RefreshFloor(floorData,wallNewVector,false);
				
				
				// Old MeshColliders are destroyed and a new one is added, so the collider is built
				// from the freshly refreshed floor mesh.
				if(floorData.GetComponent<MeshCollider>()!=null)
				{
					MeshCollider[] mcc=floorData.GetComponents<MeshCollider>();
					foreach(MeshCollider mc in mcc)
					{
						Destroy(mc);
					}
				}
				floorData.AddComponent<MeshCollider>();
			}else
			{
				// A revived room's wall list is rebuilt from this face, since splits or merges may
				// have changed its walls.
				if(roomDto.WallGUIDList.Count>0)
				{
					roomDto.WallGUIDList.Clear();
				}
				foreach(RoomWallDto rws in roomWallss)
				{
					if(rws!=null && rws.DeleteStatus!=1)
					{
						roomDto.WallGUIDList.Add(rws.gUID);
					}
				}
				
				GameObject copyWallPoint= ShareMethods.GetFloorGObj(roomDto.gUID);
				
				if(copyWallPoint!=null)
				{
					// The floor counts as unchanged when each current floor vertex lies within
					// 0.01 of some outline point.
					int kkk=0;
					MeshFilter newFM2= copyWallPoint.GetComponent<MeshFilter>();
					foreach(Vector3 v2f in newFM2.mesh.vertices)
					{
						foreach(Vector2 v22 in wallNewVector)
						{
							if(Vector2.Distance(v22,new Vector2(v2f.x,v2f.y))<0.01f)
							{
								kkk++;
								break;
							}
						}
					}
					if(kkk==newFM2.mesh.vertices.Length)
					{
						isSameGObj=true;
					}
					
					GameObject gObjOld2D;GameObject gObjOld3D;
					ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(roomDto.gUID,out gObjOld2D,out gObjOld3D);
					if(gObjOld2D!=null)
					{
						// If the first object from GetRoom3DCeilAnd3DFloorByRoomGUID exists, its
						// height decides instead of the vertex match. Example: 278.5 against a
						// target of 280 differs by 1.5, under 3, so the floor counts as unchanged.
						float _height=gObjOld2D.transform.localPosition.y;
						_height=_height*ShareMethods.exceptNum;
						if(Mathf.Abs(_height-((float)ShareMethods.currentProgramData.houseHeight/ShareMethods.furnitureScale))<3)
						{
							isSameGObj=true;
						}else{
							isSameGObj=false;
						}
					}
					if(!isSameGObj)
					{
						ShareMethods.RefreshFloor(copyWallPoint,wallNewVector,false);
						
						if(copyWallPoint.GetComponent<MeshCollider>()!=null)
						{
							MeshCollider[] mcc=copyWallPoint.GetComponents<MeshCollider>();
							foreach(MeshCollider mc in mcc)
							{
								Destroy(mc);
							}
						}
						copyWallPoint.AddComponent<MeshCollider>();
						
						
						// Floors using the default tile product mark isNewCreate false. Those with
						// an ID above newDizhuanID have their mesh re-tiled using the two TexSize
						// parts.
						if(roomDto.floorTextureID!=null && roomDto.floorTextureID.Length>0)
						{
							Products p1= CSencesController.Instance.fnGetProducts(roomDto.floorTextureID);
							if(p1.proSort==ProduceSortList.defaultDiZhuanID)
							{
								isNewCreate=false;
								int tempID=int.Parse(p1.ID);
								if(tempID>ShareMethods.newDizhuanID)
								{
									string[] _size=roomDto.FloorTex.TexSize.Split(new char[]{'_'});
									float __A=DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_size[0]);//尺寸为 880.698_880.698
									float __B=DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_size[1]);
									ShareMethods.Refresh2DFloorMesh(copyWallPoint,__A,__B,true);
								}
							}
							
						}
					}
				}else{
					// The room data was kept but its floor object is missing, so a new floor is
					// built the same way as for a new room.
					GameObject floorData= NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors,DrawRoomScript.drawRoomScript.floorPrefab);
					floorData.name=roomDto.gUID+"_myFloor";
					floorData.transform.localScale=new Vector3(1f,1f,1f);
					floorData.tag="Floor";
					floorData.transform.localPosition=new Vector3(0,0,0);
					floorData.GetComponent<Renderer>().material =GlobalObject.defWallMat;
					if(!DrawRoomScript.drawRoomScript.facsimileState)
					{
					floorData.GetComponent<Renderer>().material.shader= Shader.Find("Diffuse");
					}else
					{
						floorData.GetComponent<Renderer>().material.shader=Shader.Find("Transparent/Diffuse");
						floorData.GetComponent<Renderer>().material.color=new Color(1f,1f,1f,0.5f);
					}
					ShareMethods.RefreshFloor(floorData,wallNewVector,false);
					if(floorData.GetComponent<MeshCollider>()!=null)
					{
						MeshCollider[] mcc=floorData.GetComponents<MeshCollider>();
						foreach(MeshCollider mc in mcc)
						{
							Destroy(mc);
						}
					}
					floorData.AddComponent<MeshCollider>();
					if(roomDto.floorTextureID!=null && roomDto.floorTextureID.Length>0)
					{
						Products p2=CSencesController.Instance.fnGetProducts(roomDto.floorTextureID);
						if(p2.proSort==ProduceSortList.defaultDiZhuanID)
						{
							isNewCreate=false;
							int tempID=int.Parse(p2.ID);
							if(tempID>ShareMethods.newDizhuanID)
							{
								string[] _size=roomDto.FloorTex.TexSize.Split(new char[]{'_'});
								float __A=DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_size[0]);//尺寸为 880.698_880.698
								float __B=DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_size[1]);
								ShareMethods.Refresh2DFloorMesh(floorData,__A,__B,true);
							}
						}
					}
				}
			}
			
			//刷新原有的地板的标上
			foreach(RoomWallDto rww in roomWallss)
			{
				// Repositions each wall's Sprite_B against this room's outline: to _v34 when the
				// test returns true for it and it is not NaN, and then to the centre when the test
				// returns true for _v32.
				if(rww!=null && rww.DeleteStatus!=1)
				{
					GameObject aa2 = ShareMethods.GetWallGObj(rww);
					if(aa2!=null)
					{
						RoomPointDto _rwT1;
						RoomPointDto _rwT2;
						ShareMethods.GetWallBeginAndEndPoint(rww,out _rwT1,out _rwT2);
						
						//重新确定地板标注的位置
						GameObject path = aa2.transform.FindChild("Sprite_B").gameObject;
						Vector2[] _v2s=	DrawRoomScript.drawRoomScript.shareMathD.getp( new  Vector2((float)_rwT1.x,(float)_rwT1.y) , new  Vector2((float)_rwT2.x,(float)_rwT2.y),30);
						Vector3 _v31=(Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint( new  Vector2((float)_rwT1.x,(float)_rwT1.y), new  Vector2((float)_rwT2.x,(float)_rwT2.y) );
						_v31=new Vector3(_v31.x,_v31.y,-7);
						
						Vector2 _v32=(_v2s[0]+_v2s[1])/2;
						
						Vector2 _v34=(_v2s[3]+_v2s[2])/2;
						
						if(ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList,_v34) && !float.IsNaN(_v34.x) && !float.IsNaN(_v34.y))
						{
							path.transform.localPosition=new Vector3(_v34.x,_v34.y,-5);
						}
						
						if(ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList,_v32))
						{
							path.transform.localPosition=_v31;
						}
					}
				}
			}
			
			// The 3D ceiling and floor are rebuilt only when the 2D floor changed and
			// isNewDrawHouseCode is false.
			if(isCreate3DWall && !isSameGObj  && !ShareMethods.isNewDrawHouseCode)
			{
				DrawRoomScript.drawRoomScript.cHouse3D.Create3DCeilAndFloor(roomDto,isNewCreate);
			}
		}
		
		
		
		
		
		
		//清除所有为删除的房间 包括3D数据 移除List中的关系
		List<RoomDto> roomDtoDels=new List<RoomDto>();
		// Rooms still marked deleted were not matched by any face. Their 2D floor and the first 3D
		// floor and ceiling whose names contain the GUID are destroyed.
		foreach(RoomDto rd in ShareMethods.currentProgramData.RoomList)
		{
			if(rd.DeleteStatus==1)
			{
				GameObject removeFloor=ShareMethods.GetFloorGObj(rd.gUID);
				if(removeFloor!=null)
				{
					Destroy(removeFloor);
				}
				roomDtoDels.Add(rd);
				//3D
				GameObject copy3DGObj=null;
				foreach(GameObject g3f in CHouse3D.all3DFloorParent)
				{
					if(g3f.name.Contains(rd.gUID))
					{
						copy3DGObj=g3f;
						break;
					}
				}
				if(copy3DGObj!=null)
				{
					CHouse3D.all3DFloorParent.Remove(copy3DGObj);
					Destroy(copy3DGObj);
					copy3DGObj=null;
				}
				GameObject copy3DGObjC=null;
				foreach(GameObject g3f in CHouse3D.all3DCeilingParent)
				{
					if(g3f.name.Contains(rd.gUID))
					{
						copy3DGObjC=g3f;
						break;
					}
				}
				if(copy3DGObjC!=null)
				{
					CHouse3D.all3DCeilingParent.Remove(copy3DGObjC);
					Destroy(copy3DGObjC);
					copy3DGObjC=null;
				}
			}
		}
		// Rooms are removed after the loop, because removing items from a List while enumerating
		// it with foreach throws InvalidOperationException.
		foreach(RoomDto rdd in roomDtoDels)
		{
			ShareMethods.currentProgramData.RoomList.Remove(rdd);
		}
		
		
		
		
		
		
		//重新保存 波打线 问题 
		foreach(RoomDto room in ShareMethods.currentProgramData.RoomList)
		{
			// BoDaXian lists are cleared and refilled from the entries saved before detection. An
			// entry can move to whichever room now holds it.
			room.BoDaXianList.Clear();
		}
		foreach(BoDaXianDto _bdx in thisTimeBoDaXian)
		{
			float gg=0;
			float bb=0;
			foreach(BoDaXianPointDto _bdxpPoint in _bdx.BoDaXianPoints)
			{
				gg+=(float)_bdxpPoint.X;
				bb+=(float)_bdxpPoint.Y;
			}
			
			//如果顶点UUID没有变化 或者 产品的你没变化 无需新建
			bool needNewCreate=false;
			foreach(RoomDto rd in ShareMethods.currentProgramData.RoomList)
			{
				// Uses the average of the entry's points. Example: (0,0), (100,0), (100,100),
				// (0,100) average to (50,50). The entry goes to the first room for which the test
				// returns false.
				Vector2 _centerPoint=new  Vector2(gg/_bdx.BoDaXianPoints.Count,bb/_bdx.BoDaXianPoints.Count);
				if(!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList,_centerPoint))
				{
					rd.BoDaXianList.Add(_bdx);
					needNewCreate=true;
					break;
				}
			}
			
			// An entry no room accepts has its 3D and 2D objects destroyed. Since the lists were
			// cleared above, it is also dropped from the data.
			if(!needNewCreate)
			{
				List<GameObject> numss=	DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_bdx,false);
				for(int i=0;i<numss.Count;i++)
				{
					if(numss[i]==null)
					continue;
					Destroy(numss[i]);
				}
				List<GameObject> numss2D=	DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(_bdx,false);
				for(int i=0;i<numss2D.Count;i++)
				{
					if(numss2D[i]==null)
					continue;
					Destroy(numss2D[i]);
				}
			}
		}
		
		//重新计算饰品和模型所挂父墙的数据
		foreach(RoomDto rood in ShareMethods.currentProgramData.RoomList)
		{
			if(rood.DeleteStatus==1)continue;
			// Product membership is rebuilt from scratch. If several rooms accept a product, the
			// last room in the loop sets its RoomDtoGuid, and each of those rooms lists it.
			rood.RoomProductDtoGUIDList.Clear();
			foreach(RoomProductDto p in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if(p.DeleteStatus==1)continue;
				GameObject 	gg=	ShareMethods.GetProductGObj(p.gUID);
				if(gg!=null)
				{
					// A product with a scene object is located by its world position, turned into
					// the local space of houseAnchor.
					Vector3 ggg=GlobalObject.houseAnchor.transform.InverseTransformPoint(gg.transform.position);
					Vector2 _centerPoint=new Vector2(ggg.x,ggg.y);
					if(!ShareMethods.TriangleInPolygonOuterOther(rood.WallGUIDList,_centerPoint))
					{
						p.RoomDtoGuid=rood.gUID;
						if(!rood.RoomProductDtoGUIDList.Contains(p.gUID)){
							rood.RoomProductDtoGUIDList.Add(p.gUID);
						}
					}
				}else 
				{
					// Without a scene object, the stored coordinate string is split on '_' and its
					// first two parts are read as x and y.
					string[] aad=p.coordinate.Split(new char[]{'_'});
					Vector2 _centerPoint=new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(aad[0]),DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(aad[1]));
					if(!ShareMethods.TriangleInPolygonOuterOther(rood.WallGUIDList,_centerPoint))
					{
						p.RoomDtoGuid=rood.gUID;
						if(!rood.RoomProductDtoGUIDList.Contains(p.gUID)){
							rood.RoomProductDtoGUIDList.Add(p.gUID);
						}
					}
				}
			}
			
			// Group products get their RoomDtoGUID the same way from their coordinate. The room
			// keeps no list of them.
			if(ShareMethods.currentProgramData.groupProductList!=null && ShareMethods.currentProgramData.groupProductList.Count>0)
			{
				foreach(HouseGroupProduct hss in ShareMethods.currentProgramData.groupProductList)
				{
					if(hss.DeleteStatus==1)continue;
					string[] aad=hss.coordinate.Split(new char[]{'_'});
					Vector2 _centerPoint=new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(aad[0]),DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(aad[1]));
					if(!ShareMethods.TriangleInPolygonOuterOther(rood.WallGUIDList,_centerPoint))
					{
						hss.RoomDtoGUID=rood.gUID;
					}
				}
			}
			
		}
		
		
		
		//判断天花板和地转分配的问题。给房间分配天花板   给单独的天花板分配房间
		int xxxA=0;
		foreach(RoomDto rd in ShareMethods.currentProgramData.RoomList)
		{
			if(rd.DeleteStatus==1)continue;
			
			foreach(RoomWallDto rwd in ShareMethods.currentProgramData.WallList)
			{
				if(rwd.DeleteStatus==1)continue;
				// issP becomes true when the wall is in some live room's wall list. Only walls in
				// no room are placed by their midpoint.
				bool issP=false;
				foreach(RoomDto rdv in ShareMethods.currentProgramData.RoomList)
				{
					if(rdv.DeleteStatus==1)continue;
					foreach(string wallll in rdv.WallGUIDList)
					{
						if( wallll==rwd.gUID)
						{
							issP=true;
							break;
						}
					}
					
				}
				if(!issP)
				{
					RoomPointDto roomPBegin=null;
					RoomPointDto roomPEnd=null;
					ShareMethods.GetWallBeginAndEndPoint(rwd,out roomPBegin,out roomPEnd);
					if(roomPBegin==null || roomPBegin.DeleteStatus==1)continue;
					if(roomPEnd==null || roomPEnd.DeleteStatus==1)continue;
					Vector2 _centerPoint=new Vector2(((float)roomPBegin.x+(float)roomPEnd.x)/2,((float)roomPBegin.y+(float)roomPEnd.y)/2);
					if(!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList,_centerPoint))
					{
						rwd.RoomDtoGuid=rd.gUID;
					}
				}
				
				
			}
			xxxA++;
		}
		// After the cleanup every room left is live, so xxxA is the room count. A rise over
		// oldRoomCount while drawing means a room was just closed, which ends drawing mode and
		// hides the points.
		if(xxxA>oldRoomCount )
		{
			if(DrawRoomScript.drawRoomScript.isDrawRoom)
			{
				CSencesController.Instance.fnUserDrawPoint();
				DrawRoomScript.drawRoomScript.isDrawRoom=false;
				
				if(DrawRoomScript.drawRoomScript.gaOrigenPoint!=null)
				{
					UISprite sp= DrawRoomScript.drawRoomScript.gaOrigenPoint.GetComponent<UISprite>();
					sp.spriteName="hei";
					sp.width=(int)vecSpriteSize.x;
					sp.height=(int)vecSpriteSize.y;

				}
				ShareMethods.showOrHidden2DRoomPoint(false);
			}
			
		}
		// Stored so the next pass can tell whether its room count rose.
		oldRoomCount=xxxA;
		
	}
	
	/// <summary>
	/// 判断新创建的房间是否属于其他房间
	/// </summary>
	/// <param name="_newPoints">_newPoints</param>
	/// <returns>返回</returns>
	private bool CheckNewRoomIsInOtherRoom (List<RoomPointDto> _newPoints,List<RoomWallDto> _newWalls,bool isShareWall)
	{
		// The new walls' GUIDs form the outline used to test whether existing rooms' points fall
		// inside the new room.
		List<string> newWallGUIDs=new List<string>();
		foreach(RoomWallDto r in _newWalls)
		{
			newWallGUIDs.Add(r.gUID);
		}
		bool isNewInOtherRoom=false;
		// The tests run only when isShareWall is true. Otherwise the method returns false and
		// changes nothing.
		if(isShareWall)
		{
			//如果已有房间数量大于0
			foreach(var itemRoom in ShareMethods.currentProgramData.RoomList)
			{
				// Rooms with the same points as the new room, according to WhetherTheCurrentRoom,
				// are not compared.
				if(itemRoom.DeleteStatus==1 || ShareMethods.WhetherTheCurrentRoom(_newPoints,null,itemRoom))continue;
				int number=0;
				foreach(var p in _newPoints)
				{
					if(itemRoom.PointGUIDList.Contains(p.gUID))continue;
					// Counts new points that are not part of this room and for which the test
					// returns false against the room's walls. One such point flags the overlap.
					if(!ShareMethods.TriangleInPolygonOuterOther(itemRoom.WallGUIDList, new Vector2((float)p.x,(float)p.y)))
					{
						number++;
					}
				}
				if(number>0)
				{
					isNewInOtherRoom=true;
					break;
				}
				if(!isNewInOtherRoom)
				{
					// The reverse test: room points not in the new set are tested against the new
					// walls. One point for which the test returns false flags the overlap.
					foreach(string outerPoint in itemRoom.PointGUIDList)
					{
						//遍历所有的点
						bool isO=false;
						foreach(var p in _newPoints)
						{
							if(p.gUID==outerPoint)
							{
								isO=true;
								break;
							}
						}
						if(isO)continue;	
						RoomPointDto roomPoint=		ShareMethods.GetPointDataByGUID(outerPoint);
						if(!ShareMethods.TriangleInPolygonOuterOther(newWallGUIDs,new Vector2((float)roomPoint.x,(float)roomPoint.y)))
						{
							number++;
						}
					}
					if(number>0)
					{
						isNewInOtherRoom=true;
						break;
					}
				}
				
			}
		}
		
		// On overlap, rectangle drawing ends and the host is notified. Only the last wall in
		// _newWalls is hidden and soft-deleted, which breaks the new outline, and the points are
		// hidden.
		if(isNewInOtherRoom)
		{
			DrawRoomScript.drawRoomScript.isDrawRectRoom=false;
			CSencesController.Instance.fnNewRoomInOtherRoom();
			GameObject delWallObj=ShareMethods.GetWallGObj(_newWalls[_newWalls.Count-1]);
			if(delWallObj!=null)
			{
				delWallObj.SetActive(false);
			}
			_newWalls[_newWalls.Count-1].DeleteStatus=1;
			ShareMethods.showOrHidden2DRoomPoint(false);
			
		}
		// Redraws the new walls with room detection, so the broken outline no longer forms a room.
		if(isNewInOtherRoom)
		{
			ReloadAllWall(true,true,_newWalls);
		}
		return isNewInOtherRoom;
	}
}
