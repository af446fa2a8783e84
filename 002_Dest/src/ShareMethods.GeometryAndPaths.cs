using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Dest.Math;
#if UNITY_EDITOR
using Map3D;
using UnityEditor;
#endif

public partial class ShareMethods : MonoBehaviour
{

	/*
	 * 刷新门和窗的显示位置2D
	 * */
	public static void RefreshDoorAndWinLocationTo2D (RoomWallDto _wall)
	{
		GameObject parent = GetWallGObj (_wall);
		RoomPointDto pointDto1 = null;
		RoomPointDto pointDto2 = null;
		GetWallBeginAndEndPoint (_wall, out pointDto1, out pointDto2);
		if (pointDto1 != null && pointDto2 != null) {
			Vector2 points1 = new Vector2 (pointDto1.x, pointDto1.y);
			Vector2 points2 = new Vector2 (pointDto2.x, pointDto2.y);

			float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (points1, points2);//计算向量角度

			_angle += 180f;
			if (_wall.WallWindowList != null) {
				foreach (var _window in _wall.WallWindowList) {
					if (_window == null || _window.DeleteStatus == 1)
						continue;
					GameObject win = GetWinAndDoor2DGObj (_window.gUID);
					Vector2 disPoint = GetDisStartPointLocation (_window.wallGUID, _window.distanceFromStart);
					if (win != null) {
						win.transform.localPosition = new Vector3 (disPoint.x, disPoint.y, -6.0f);
						float _winAngle = _angle;
						FurnitureInfo3D data = win.GetComponent<FurnitureInfo3D> ();
						if (data != null && data.myProSort == ProduceSortList.defultYangTai) {
							RoomDto _room = null;
							foreach (var r in currentProgramData.RoomList) {
								if (r.WallGUIDList.Contains (_wall.gUID)) {
									_room = r;
								}
							}
							if (_room != null) {
								bool _bl = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise (CompositionRoomOrderPointList (_wall, _room));
								if (!_bl) {  
									_winAngle -= 180.0f;
								}
							}
						}
						win.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, _winAngle);
					}
				}
			}
			if (_wall.WallDoorList != null) {//门判断
				foreach (var _door in _wall.WallDoorList) {
					if (_door == null || _door.DeleteStatus == 1)
						continue;
					GameObject door = GetWinAndDoor2DGObj (_door.gUID);

					Vector2 disPoint = GetDisStartPointLocation (_door.wallGUID, _door.distanceFromStart);
					if (door != null) {

						door.transform.localPosition = new Vector3 (disPoint.x, disPoint.y, -6.0f);
			            door.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, _angle);
					}
					
				}
			}

			if (_wall.WallHoleList != null) {//门洞判断
				foreach (var _hole in _wall.WallHoleList) {
					if (_hole == null || _hole.DeleteStatus == 1)
						continue;
					GameObject holeO = GetWinAndDoor2DGObj (_hole.gUID);
					
					Vector2 disPoint = GetDisStartPointLocation (_hole.wallGUID, _hole.distanceFromStart);
					if (holeO != null) {
						
						holeO.transform.localPosition = new Vector3 (disPoint.x, disPoint.y, -6.0f);
						holeO.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, _angle);
					}
					
				}
			}

		}
	}

	/// <summary>
	/// 获得该墙是否在房间内
	/// </summary>
	/// <param name="guid"></param>
	/// <returns></returns>
	public static bool GetWallInRoomInter (string guid)
	{
		
		foreach (var d in currentProgramData.RoomList) {
			if(d.DeleteStatus == 1)continue;
			foreach (var point in d.WallGUIDList) {
				if (guid == point) {
					return true;	
				}
				
			}
		}
		return false;
	}

	
	/// <summary>
	/// 获得该点是否在房间内
	/// </summary>
	/// <param name="guid"></param>
	/// <returns></returns>
	public static bool GetPointInRoomInter (string guid)
	{
		
		foreach (var d in currentProgramData.RoomList) {
			if(d.DeleteStatus == 1)continue;
			foreach (var point in d.PointGUIDList) {
				if (guid == point) {
					return true;	
				}
				
			}
		}
		return false;
	}
	
	/// <summary>
	/// 开始刷新3D门窗
	/// </summary>
	/// <returns>The refresh door and win to3 d.</returns>
	/// <param name="_wallName">Wall name.</param>
	public static List<GameObject> BeginRefreshDoorAndWinTo3D (string _wallName)
	{
		List<GameObject> allwallChilds = new List<GameObject> ();
		RoomWallDto _wall = GetWallDataByGUID (_wallName);
		if(_wall == null)
		{
			_wall = GetDeleteWallDataByGUID (_wallName);
		}
		if (_wall != null) {
			if (_wall.WallWindowList != null) {
				foreach (var _window in _wall.WallWindowList) {
					if (_window == null || _window.DeleteStatus == 1)
						continue;
					GameObject win = GetWinAndDoor3DGObj (_window.gUID);
					if (win != null) {
						allwallChilds.Add (win);
						win.transform.parent = null;
					}
				}
			}

			if (_wall.WallDoorList != null) {//门判断

				foreach (var _door in _wall.WallDoorList) {
					if (_door == null || _door.DeleteStatus == 1)
						continue;
					GameObject _doorG = GetWinAndDoor3DGObj (_door.gUID);
					if (_doorG != null) {
						allwallChilds.Add (_doorG);
						_doorG.transform.parent = null;
					}
				}

			}
			if (_wall.WallHoleList != null) {//门洞判断
			
				foreach (var _hole in _wall.WallHoleList) {
					if (_hole == null || _hole.DeleteStatus == 1)
						continue;
					GameObject _holeG = GetWinAndDoor3DGObj (_hole.gUID);
					if (_holeG != null) {
						allwallChilds.Add (_holeG);
						_holeG.transform.parent = null;
					}
				}

			}
		}

		return allwallChilds;
	}

	/// <summary>
	/// 刷新门窗3D     wall更新完成后调用
	/// </summary>
	/// <param name="_wallName">Wall name.</param>
	/// <param name="allwallChilds">Allwall childs.</param>
	public static void EndRefreshDoorAndWinTo3D (string _wallName,List<GameObject> allwallChilds)
	{

		shareMethods.AddLogStrMessage ("EndRefreshDoorAndWinTo3D begin!");
		GameObject parent = null;
		foreach (var p in CHouse3D.all3DWallParent) {
			if (p.name.Contains (_wallName)) {
				parent = p;
				break;
			}
		}
		if (parent != null && allwallChilds != null && allwallChilds.Count > 0) {
			
			foreach (var w in allwallChilds) {
				if (w == null)
					continue;
				int iscontains = 0;
				RoomWallWindowDto _window = searchWindowFromData (w.name);
				if (_window != null) {
					iscontains = _window.DeleteStatus;
				}
				RoomWallDoorDto _door = searchDoorFromData (w.name);
				if (_door != null) {
					iscontains = _door.DeleteStatus;
				}
				RoomWallHoleDto _hole = searchHoleFromData (w.name);
				if (_hole != null) {
					iscontains = _hole.DeleteStatus;
				}
				if (iscontains == 1)
					continue;
				w.transform.parent = parent.transform;
				GameObject wfol = GetWinAndDoor2DGObj (w.name);
				if (wfol != null) {
					FurnitureInfo3D pd = wfol.GetComponent<FurnitureInfo3D> ();
					if (pd != null) {
						if (pd.myType == 2) {
							CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall (wfol, 1);
						} else if (pd.myType == 1) {
							CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall (wfol, 0);
						} else if (pd.myType == 3) {
							CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall (wfol, 2);
						}
					}
				}
			}
		}
		shareMethods.AddLogStrMessage ("EndRefreshDoorAndWinTo3D end!");
	}

	/// <summary>
	/// 知道墙数据 返回 角度
	/// </summary>
	/// <returns>The wall angle.</returns>
	/// <param name="_wall">Wall.</param>
	/// <param name="GUID">GUI.</param>
	public static float GetWallAngle (RoomWallDto _wall, string GUID)
	{

		float _angle = 0.0f;
		RoomPointDto pointDto1 = null;
		RoomPointDto pointDto2 = null;
		if (_wall != null) {
			GetWallBeginAndEndPoint (_wall, out pointDto1, out pointDto2);
		} else if (GUID != null) {
			foreach (var d in currentProgramData.WallList) {
				if(d.DeleteStatus == 1)continue;
				if (d.gUID == GUID) {
					GetWallBeginAndEndPoint (d, out pointDto1, out pointDto2);	
					break;
				}
				
			}
		}

		if (pointDto1 != null && pointDto2 != null) {
			
			_angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (new Vector2 (pointDto1.x, pointDto1.y), new Vector2 (pointDto2.x, pointDto2.y));//计算向量角度
			
		}

		return _angle;

	}
	/// <summary>
	/// 查找墙是否自身封闭
	/// </summary>
	/// <returns><c>true</c>, if the enclosed area was whethered, <c>false</c> otherwise.</returns>
	/// <param name="beginPoint">Begin point.</param>
	/// <param name="nextPoint">Next point.</param>
	public static bool WhetherTheEnclosedArea (RoomPointDto beginPoint, RoomPointDto nextPoint)
	{
		List<RoomWallDto> Walls = null;
		List<RoomWallDto> DeleteWalls = null;
		GetWallsByPoint (nextPoint, out Walls, out DeleteWalls);
		if (Walls.Count == 1) {
			RoomPointDto _begin = null, _end = null;
			GetWallBeginAndEndPoint (Walls [0], out _begin, out _end);
			
			if (beginPoint.gUID == nextPoint.gUID)
				return false;
			WhetherTheEnclosedArea (beginPoint, (_end != null && _end.gUID == nextPoint.gUID) ? _begin : _end);
		} else if (Walls.Count > 1) {
			return true;
			
		}
		
		
		if (DeleteWalls.Count == 1) {
			RoomPointDto _begin = null, _end = null;
			GetWallBeginAndEndPoint (DeleteWalls [0], out _begin, out _end);
			
			WhetherTheEnclosedArea (beginPoint, _begin);
			if (beginPoint.gUID == nextPoint.gUID)
				return false;
		} else if (DeleteWalls.Count > 1) {
			return true;
		}
		
		
		return true;
	}

	/// <summary>
	/// 查找当前新的房间 是否是原来的
	/// </summary>
	/// <returns><c>true</c>, if the current room was whethered, <c>false</c> otherwise.</returns>
	/// <param name="points">Points.</param>
	/// <param name="walls">Walls.</param>
	public static bool WhetherTheCurrentRoom (List<RoomPointDto> points, List<RoomWallDto> walls, RoomDto room)
	{

		if (points != null && points.Count > 0) {

			int num = 0;
			foreach (var p in points) {

				if(p.DeleteStatus == 1)continue;
				foreach(var i in room.PointGUIDList)
				{
					RoomPointDto _point = GetPointDataByGUID(i);
					if(_point == null || _point.DeleteStatus == 1)
						continue;
					if(p.gUID == _point.gUID)
					{
						num ++;
					}
				}

			}
			if(num == points.Count && points.Count == room.PointGUIDList.Count)
			{
				return true;
			}
			else
			{
				return false;
			}

		
		} else if (walls != null && walls.Count > 0) {
			int num = 0;
			foreach (var w in walls) {

				if(w.DeleteStatus == 1)continue;
				foreach(var i in room.WallGUIDList)
				{
					RoomWallDto _wall = GetWallDataByGUID(i);
					if(_wall == null || _wall.DeleteStatus == 1)continue;
					if(w.gUID == _wall.gUID)
					{
						num ++;
					}
				}
				
			}
			if(num == walls.Count && walls.Count == room.WallGUIDList.Count)
			{
				return true;
			}
			else
			{
				return false;
			}

		} else {
			return false;
		}

	}

	/// <summary>
	/// 获取房子的中心位置
	/// </summary>
	/// <param name="pointList">Point list.</param>
	public static void Goto3DSetHouseCenterPoint (List<RoomPointDto> pointList = null)
	{

		shareMethods.AddLogStrMessage ("Goto3DSetHouseCenterPoint");
		
		float minX = -11111f, maxX = -11111f, minY = -11111f, maxY = -11111f;
		if (pointList == null) {
			pointList = currentProgramData.PointList;
		}
		
		bool isNotNull = false;
		foreach (var p in pointList) {
			
			if(p.DeleteStatus == 1)continue;
			isNotNull = true;

			if (minX == -11111f || minX > p.x) {
				
				minX = p.x;	
			}
			if (maxX == -11111f || maxX < p.x) {	
				
				maxX = p.x;	
			}
			if (minY == -11111f || minY > p.y) {	
				
				minY = p.y;	
			}
			if (maxY == -11111f || maxY < p.y) {
				
				maxY = p.y;	
			}
		}
		
		if (isNotNull) {
		
		
			float _scale = 0.6f;
			if(currentProgramData.CurUsePort == 1)
			{
				_scale = 1;
			}
			Vector3 location = new Vector3 (((-(minX + maxX)) / 2f) * _scale, ((-(minY + maxY)) / 2f) * _scale, GlobalObject.houseAnchor.transform.localPosition.z);
			
			GlobalObject.houseAnchor.transform.localPosition = location;
			
			GlobalObject.houseAnchor.transform.localScale = new Vector3(_scale, _scale, _scale);
		}
	}


	/// <summary>
	/// 通过点guid 找到 对应的move3d 值
	/// </summary>
	/// <returns>The roorm point dto.</returns>
	/// <param name="pointGUIDs">Point GU ds.</param>
	public static List<Vector2> ReturnRoomPointDto (List<string> pointGUIDs)
	{

		List<Vector2> PointDtos = new List<Vector2> ();

		foreach (var p in pointGUIDs) {

			RoomPointDto _point = GetPointDataByGUID (p);
			if (_point == null || _point.DeleteStatus == 1)
				continue;

			PointDtos.Add (new Vector2 (_point.x, _point.y));
		}

		return PointDtos;
	}


	/// <summary>
	/// 判断点是否在多边形中
	/// </summary>
	/// <returns><c>true</c>, if in polygon outer was trianglesed, <c>false</c> otherwise.</returns>
	/// <param name="wallList">Wall list.</param>
	/// <param name="p1">P1.</param>
	public static bool TriangleInPolygonOuter (List<string> wallList, Vector2 p1)
	{
		int withExcount = 0;
		//判断点是否和任一边在一条线上
		

		foreach (var _wall in wallList) {

			RoomWallDto wall = GetWallDataByGUID (_wall);
			if (wall == null || wall.DeleteStatus == 1)
				continue;
			
			RoomPointDto point1 = null;
			RoomPointDto point2 = null;
			GetWallBeginAndEndPoint(wall, out point1, out point2);
			 

			if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine (p1.x, p1.y, point1.x, point1.y, point2.x, point2.y) == 0) {
				
				withExcount ++;
				continue;
			} else if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine (p1.x, p1.y, point1.x, point1.y, point2.x, point2.y) == 2) {
				
				withExcount = 1;
				break;
			}

			

		}

		if (withExcount % 2 == 0) {
			
			return true;
			
		} else {
			withExcount = 0;
			return false;
		}

	}








    //以点坐标模式判断点是否在多边形内部    
    public static  bool isInPolygonOuterByVecs(List<Vector2> points, Vector2 cPoint)  
    {  
        int _withExcount = 0;
        //判断点是否和任一边在一条线上
        for (int i=0; i<points.Count; i++) {


            Vector2  depoint = points[i];
            Vector2 nextPoint = new Vector2();

            if(i == points.Count -1)
            {
                nextPoint = points[0];
            }
            else
            {
                nextPoint = points[i + 1];
            }

            
            if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine (cPoint.x, cPoint.y, depoint.x, depoint.y, nextPoint.x, nextPoint.y) == 0) {

                _withExcount ++;
                continue;
            } else if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine (cPoint.x, cPoint.y, depoint.x, depoint.y, nextPoint.x, nextPoint.y) == 2) {

                _withExcount = 1;
                break;
            }



        }
            
        if (_withExcount % 2 == 0) {

            return true;
            
        } else {
            _withExcount = 0;
            return false;
        }


    }




	/// <summary>
	/// 判断点是否在多边形中
	/// </summary>
	/// <returns><c>true</c>, if in polygon outer was triangles other, <c>false</c> otherwise.</returns>
	/// <param name="wallList">Wall list.</param>
	/// <param name="p1">P1.</param>
	public static bool TriangleInPolygonOuterOther (List<string> wallList, Vector2 p1)
	{
		List<Vector2> points = new List<Vector2> ();

		foreach (var _wall in wallList) {
			
			RoomWallDto wall = GetWallDataByGUID (_wall);
			if(wall == null){
				
				continue;
			}
			if (wall.DeleteStatus == 1)
				continue;
			
			RoomPointDto point1 = null;
			RoomPointDto point2 = null;
			GetWallBeginAndEndPoint (wall, out point1, out point2);
			
			if (point1 != null) {
				Vector2 _point = new Vector2 (point1.x, point1.y);
				points.Add (_point);
			}
		}
		Polygon2 polygon = new Polygon2 (points.ToArray ());

		for (int i = 0; i < points.Count; i++) {
			polygon [i] = new Vector2 (points [i].x, points [i].y);
		}

		polygon.UpdateEdges ();


		var landPolygonExtractor1 = polygon.ContainsSimple (p1);

		polygon = null;


		return !landPolygonExtractor1;

	}

	/// <summary>
	/// 用Y轴射线法 判断点是否在多边形内
	/// </summary>
	/// <returns><c>true</c>, if ray_ y was guidelinesed, <c>false</c> otherwise.</returns>
	/// <param name="polygon">Polygon.</param>
	/// <param name="pt">Proint.</param>
	private static bool GuidelinesRay_Y (List<string> polygon, Vector2 pt)
	{
		bool bolWithin = false;
		bool bolRedo = true;
		int __redoBase = 0;
		
		while (bolRedo) {
			bolRedo = false;
			bolWithin = false;
			
			foreach (var _wall in polygon) {
				
				RoomWallDto wall = GetWallDataByGUID (_wall);
				if (wall == null) {
					
					continue;
				}
				if (wall.DeleteStatus == 1)
					continue;
				RoomPointDto point0 = null;
				RoomPointDto	point1 = null;
				GetWallBeginAndEndPoint (wall, out point0, out point1);
				
				if (point0 != null && point1 != null) {
					if ((point0.y < pt.y && pt.y < point1.y) || (point1.y < pt.y && pt.y < point0.y)) {		
						if (pt.x <= point0.x || pt.x <= point1.x) {
							float _x = (float)((pt.y - point0.y) * (point1.x - point0.x) / (point1.y - point0.y) + point0.x);
							if (pt.x < _x)
								bolWithin = !bolWithin;
							else if (Mathf.Abs (pt.x - _x) < 1) {
								bolWithin = true;
								break;
							}
						}
					} else {
						if (Mathf.Abs (pt.y - point0.y) < 1 || Mathf.Abs (pt.y - point1.y) < 1) {
							if (pt.x < point0.x) {
								if (point0.y > point1.y)
									pt.y -= 1;
								else
									pt.y += 1;
								
								bolRedo = true;
								break;
							}
						} else if (Mathf.Abs (point0.y - point1.y) < 1 && Mathf.Abs (pt.y - point0.y) < 1) {
							if ((point0.x < pt.x && pt.x < point1.x) || (point1.x < pt.x && pt.x < point0.x)) {
								bolWithin = true;
								break;
							}
						}
					}
				}
			}
			
			__redoBase++;
			if (__redoBase > 1000) {
				
				break;
			}
		}
		
		return bolWithin;
	}

	/// <summary>
	/// 用X轴射线法 判断点是否在多边形内
	/// </summary>
	/// <returns><c>true</c>, if ray_ x was guided, <c>false</c> otherwise.</returns>
	/// <param name="polygon">Polygon.</param>
	/// <param name="pt">Point.</param>
	private static bool GuidelinesRay_X (List<string> polygon, Vector2 pt)
	{
		bool bolWithin = false;
		bool bolRedo = true;
		int __redoBase = 0;

		while (bolRedo) {
			bolRedo = false;
			bolWithin = false;

			foreach (var _wall in polygon) {

				RoomWallDto wall = GetWallDataByGUID (_wall);
				if (wall == null) {

					continue;
				}
				if (wall.DeleteStatus == 1)
					continue;
				RoomPointDto point0 = null;
				RoomPointDto	point1 = null;
				GetWallBeginAndEndPoint (wall, out point0, out point1);
				if (point0 != null && point1 != null) {
					if ((point0.x < pt.x && pt.x < point1.x) || (point1.x < pt.x && pt.x < point0.x)) {
						if (pt.y <= point0.y || pt.y <= point1.y) {
							float _y = (float)((pt.x - point0.x) * (point1.y - point0.y) / (point1.x - point0.x) + point0.y);
							if (pt.y < _y)
								bolWithin = !bolWithin;
							else if (Mathf.Abs (pt.y - _y) < 1) {
								bolWithin = true;
								break;
							}
						}
					} else {
						if (Mathf.Abs (pt.x - point0.x) < 1 || Mathf.Abs (pt.x - point1.x) < 1) {
							if (pt.y < point0.y) {
								if (point0.x > point1.x)
									pt.x -= 1;
								else
									pt.x += 1;

								bolRedo = true;
								break;
							}
						} else if (Mathf.Abs (point0.x - point1.x) < 1 && Mathf.Abs (pt.x - point0.x) < 1) {
							if ((point0.y < pt.y && pt.y < point1.y) || (point1.y < pt.y && pt.y < point0.y)) {
								bolWithin = true;
								break;
							}
						}
					}
				}
			}

			__redoBase++;
			if (__redoBase > 1000) {
				
				break;
			}
		}

		return bolWithin;
	}

	/// <summary>
	/// 获取墙上窗和门洞的面积
	/// </summary>
	/// <returns>The window door hole area in wall.</returns>
	/// <param name="_wall">Wall.</param>
	public static float GetWinDoorHoleAreaInWall (RoomWallDto _wall)
	{
		float _area = 0;
		for (int i = 0; i < _wall.WallDoorList.Count; i++) {
			if (_wall.WallDoorList [i] == null || _wall.WallDoorList [i].DeleteStatus == 1)
				continue;
			
			string[] sizes = _wall.WallDoorList [i].realSize.Split ('_');
			_area += float.Parse (sizes [0]) / 1000 * float.Parse (sizes [2]) / 1000;
			
		}
		
		for (int i = 0; i < _wall.WallHoleList.Count; i++) {
			if (_wall.WallHoleList [i] == null || _wall.WallHoleList [i].DeleteStatus == 1)
				continue;
			
			string[] sizes = _wall.WallHoleList [i].realSize.Split ('_');
			_area += float.Parse (sizes [0]) / 1000 * float.Parse (sizes [2]) / 1000;
			
		}
		for (int i = 0; i < _wall.WallWindowList.Count; i++) {
			if (_wall.WallWindowList [i] == null || _wall.WallWindowList [i].DeleteStatus == 1)
				continue;
			
			string[] sizes = _wall.WallWindowList [i].realSize.Split ('_');
			_area += float.Parse (sizes [0]) / 1000 * float.Parse (sizes [2]) / 1000;
		}

		return _area;
	}


	/// <summary>
	/// 在墙中查找另外一个点
	/// </summary>
	/// <returns>The wall and find another point.</returns>
	/// <param name="wall">Wall.</param>
	/// <param name="point">Point.</param>
	/// <param name="otherPoint">Other point.</param>
	public static void GetWallAndFindAnotherPoint (RoomWallDto wall, RoomPointDto point, out RoomPointDto otherPoint)
	{
		otherPoint = null;
		string _pointguid = null;
		foreach (var _wall in currentProgramData.WallList) {
			if(_wall.DeleteStatus == 1)continue;
			if(wall.gUID == _wall.gUID)
			{
				if(_wall.BeginPointGUID == point.gUID)
				{
					_pointguid = _wall.EndPointGUID;
					break;
				}
				else if(_wall.EndPointGUID == point.gUID)
				{
					_pointguid = _wall.BeginPointGUID;
					break;
				}
			}
		}
		if (_pointguid != null) {
			
			otherPoint = GetPointDataByGUID (_pointguid);
		}
	}
	/// <summary>
	/// 判断两个家具是否相交
	/// </summary>
	/// <param name="fur1">Fur1.</param>
	/// <param name="fur2">Fur2.</param>
	public static bool isTwoFunitureIntersect (GameObject fur1, GameObject fur2)
	{
		
		bool yesORno = false;
		
		//比较两个家具的 横纵坐标
		float _hx = Mathf.Abs (fur1.transform.localPosition.x - fur2.transform.localPosition.x);
		float _hy = Mathf.Abs (fur1.transform.localPosition.y - fur2.transform.localPosition.y);
		
		
		float _sizex = fur1.GetComponent<BoxCollider> ().size.x / 2f + fur2.GetComponent<BoxCollider> ().size.x / 2f;
		float _sizey = fur1.GetComponent<BoxCollider> ().size.y / 2f + fur2.GetComponent<BoxCollider> ().size.y / 2f;
		
		if (_hy < (_sizey) && _hx < (_sizex)) {
			
			yesORno = true;
		} else {
			yesORno = false;	
		}
		return yesORno;
	}


	/// <summary>
	/// 修改白模家具碰撞面体
	/// </summary>
	/// <param name="productObj">Product object.</param>
	public static void ModificationObjCollider (GameObject productObj)
	{

		if (productObj != null && productObj.transform.childCount > 0) {

			for (int ib = 0; ib < productObj.transform.GetChild (0).childCount; ib++) {
				
				
				GameObject _o = productObj.transform.GetChild (0).GetChild (ib).gameObject;

				
				if (_o.GetComponent<BoxCollider> () != null && !_o.name.Contains ("XNT")) {
					
					Destroy (_o.GetComponent<BoxCollider> ());
				} else {
					/*虚拟体*/
					if (_o.name.Contains ("XNT")) {
						
						if (_o.GetComponent<MeshRenderer> () != null) {
							_o.GetComponent<MeshRenderer> ().enabled = false;
						}
						
						_o.GetComponent<BoxCollider> ().enabled = false;
						
						if (_o.GetComponent<MeshCollider> () == null) {
							
							_o.AddComponent<MeshCollider> ();
						}
						FurnitureInfo3D _infot2 = _o.AddComponent<FurnitureInfo3D> ();
						
						string w = productObj.name;
						
						if (w.Contains ("_")) {
							w = productObj.name.Split ('_') [0];
						}
						_infot2.myProGUID = w;
						
						
						_infot2.furniture = productObj;
						CHouse3D.FurnitureInfoList.Add (_infot2);
						
						
					}
				}
			}
			
		}

	}



	/// <summary>
	/// 获取已下载的贴图
	/// </summary>
	/// <returns>The download texture.</returns>
	/// <param name="url">URL.</param>
	public static Texture2D searchDownLoadTexture(string url){

		Texture2D textu2D = new Texture2D (0, 0, TextureFormat.ARGB32, false);

		if (shareMethods.textureAssetDic.ContainsKey (url)) {
			textu2D = shareMethods.textureAssetDic [url];
		}

		return textu2D;

	}

	public static string ReturnChooseShaderPath (string path)
	{
		
		string[] pathArray = path.Split ('/');
		string fileName = pathArray [pathArray.Length - 1];
		
		
		if (Application.platform == RuntimePlatform.OSXEditor) {
			
			path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/";
			
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			
			path = Application.dataPath.Replace ("Assets", string.Empty) + "AssetBundles\\";
			
		} else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			
			return path;
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			path = Application.persistentDataPath + "/APP/Furnitures/Shader/";
			
		} else if (Application.platform == RuntimePlatform.Android) {
			
			
			path = CSencesController.strAndroidPath + "Shader/";
			
		}
		path = "file://" + path + fileName;
		
		return path;
	}


	/// <summary>
	/// 计算存储路径
	/// </summary>
	/// <returns>The choose path.</returns>
	/// <param name="path">Path.</param>
	/// <param name="productID">Product I.</param> 
	public static string ReturnChoosePath (string path, string productID)
	{
		
		string[] pathArray = path.Split ('/');
		string fileName = pathArray [pathArray.Length - 1];
		if (productID != null && productID != string.Empty && productID.Length > 0 && productID != "null")
			productID += "/";
		
		if (Application.platform == RuntimePlatform.OSXEditor) {

			if (path.ToLower ().Contains ("productcategorystandardmodels")) {
				string str = path.Replace ("http://", string.Empty);
				string[] str1 = str.Split ('/');
				if (str1.Length >= 3 && str1 [1].ToLower () == "productcategorystandardmodels") {
					path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/CategoryModel/" + str1 [2] + "/";
				} else {
					path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/" + productID;
				}
			} else {
				path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/" + productID;
			}
			
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			
			path = Application.dataPath.Replace ("Assets", string.Empty) + "AssetBundles\\" + (productID ?? string.Empty).Replace ("/", "\\");
			
			
		} else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			
			return path;
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {

			if (path.ToLower ().Contains ("productcategorystandardmodels")) {
				string str = path.Replace ("http://", string.Empty);
				string[] str1 = str.Split ('/');
				if (str1.Length >= 3 && str1 [1].ToLower () == "productcategorystandardmodels") {
					path = Application.persistentDataPath + "/APP/CategoryModel/" + str1 [2] + "/";
				} else {
					path = Application.persistentDataPath + "/APP/Furnitures/" + productID;
				}
			} else {
				path = Application.persistentDataPath + "/APP/Furnitures/" + productID;
			}
			
		} else if (Application.platform == RuntimePlatform.Android) {

			if (path.ToLower ().Contains ("productcategorystandardmodels")) {
				string str = path.Replace ("http://", string.Empty);
				string[] str1 = str.Split ('/');
				if (str1.Length >= 3 && str1 [1].ToLower () == "productcategorystandardmodels") {
					path = CSencesController.strAndroidPath + "CategoryModel/" + str1 [2] + "/";
				} else {
					path = CSencesController.strAndroidPath + "Furnitures/" + productID;
				}
			} else {
				path = CSencesController.strAndroidPath + "Furnitures/" + productID;
			}
		}
		path = "file://" + path + fileName;
		
		return path;
	}

	/// <summary>
	/// 计算全景存储路径
	/// </summary>
	/// <returns>The panorama choose path.</returns>
	/// <param name="path">Path.</param>
	/// <param name="FangAnID">Fang A n I.</param>
	public static string ReturnPanoramaChoosePath (string path, string FangAnID)
	{

		string[] pathArray = path.Split ('/');
		string fileName = pathArray [pathArray.Length - 1];
		
		if (FangAnID == "0") {
			if (Application.platform == RuntimePlatform.OSXEditor) {
				
				path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/";
				
			} else if (Application.platform == RuntimePlatform.WindowsEditor) {
				
				path = Application.dataPath.Replace ("Assets", string.Empty) + "AssetBundles\\";
				
				
			} else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
				
				return path;
				
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				
				path = Application.persistentDataPath + "/APP/FangAnBrowse/";
				
			} else if (Application.platform == RuntimePlatform.Android) {
				
				path = CSencesController.strAndroidPath + "FangAnBrowse/";
				
			}
		} else {
			if (Application.platform == RuntimePlatform.OSXEditor) {
				path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/";
				
			} else if (Application.platform == RuntimePlatform.WindowsEditor) {
				
				path = Application.dataPath.Replace ("Assets", string.Empty) + "AssetBundles\\";
				
				
			} else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
				
				return path;
				
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				
				path = Application.persistentDataPath + "/APP/FangAnBrowse/" + FangAnID + "/";
				
			} else if (Application.platform == RuntimePlatform.Android) {
				
				path = CSencesController.strAndroidPath + "FangAnBrowse/" + FangAnID + "/";
				
			}
		}

		
		path = "file://" + path + fileName;
		
		return path;
	}

	/// <summary>
	/// 生成本地文件
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="info">Info.</param>
	/// <param name="length">Length.</param>
	public static void CreateAssetsFile (string path, byte [] info, int length)
	{
		
		string[] pathArray = path.Split ('/');
		
		string filepath = path.Replace (pathArray [pathArray.Length - 1], string.Empty);
		
		if (!Directory.Exists (filepath)) {
			Directory.CreateDirectory (filepath);
		}
		FileStream stream = new FileStream (path, FileMode.Create);
		
		
		
		stream.Write (info, 0, length);
		stream.Close ();
		stream.Dispose ();
		
		
	}

	/// <summary>
	/// 删除文件
	/// </summary>
	/// <param name="path">Path.</param>
	public static void DeleteAssetsFile (string path)
	{
		
		FileInfo _localAssetInfo = new FileInfo (path);
		
		if (_localAssetInfo.Exists) {
			_localAssetInfo.Delete ();
		}
		
	}
	
 
	

}
