/*
 * Drags a selected 2D wall across its own direction and carries its two neighbouring walls along
 * with it. A drag runs as OnDragBeing, then OnDragUpDate on each move, then OnDragEnd. The begin
 * step stores several things in fields: the wall's end points, their 2D marker objects, and the
 * wall and far point on each side. The update and end steps read these fields, and the end step
 * clears them. Each update turns the pointer hit into a one-axis delta, asks the drawing engine
 * whether that move is legal, shifts the wall and its markers if it is, and then re-fits the
 * neighbours. The end step writes the marker positions back only if isDrag was set.
 * MoveFineTuningWall nudges the held wall by one unit, and the Limit methods test angle and
 * crossing rules for a dragged point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragPoingOrWall : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static DragPoingOrWall current = null;
	/// <summary>
	/// The wall being dragged. It is set only when an object tagged "Wall" starts a drag and is
	/// cleared when the drag ends, so update and end calls between drags do nothing.
	/// </summary>
	GameObject currentObj;
	Dictionary<string,float> allguashiDics;
	RoomPointDto currentPoint;
	/// <summary>
	/// Set true by an accepted update step or by a fine-tuning nudge. DragEndWallToC reads it to
	/// decide whether to write the result back, then resets it.
	/// </summary>
	bool isDrag = false;

	void Awake()
	{
		current = this;
	}

	//开始拖动物品
	public void OnDragBeing(GameObject _currentObj,Vector2 fingerPos,bool isUI = false)
	{
		// Only walls start a drag. Any other tag leaves currentObj as it was.
		if(_currentObj.CompareTag("Wall")) 
		{
			currentObj = _currentObj;

			// Records where the press hit, in the 2D drawing's local space. Each update measures
			// pointer movement from this anchor. If the ray misses, the anchor keeps its value
			// from the previous drag.
			Ray posRay = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition );
            RaycastHit posHit;
            if (Physics.Raycast(posRay, out posHit))
            {
				currentWallVs = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(posHit.point);
			}

			DragBeginWall(isUI);
		}

	}

    //拖动物品--经过
	public void OnDragUpDate(Vector2 fingerPos)
	{
		if(currentObj==null)
		{
			return;
		}
		if(currentObj.CompareTag("Wall")) 
		{
			DragUpDateWallToC();
		}

	}

	//拖动物品--结束
	public void OnDragEnd(Vector2 fingerPos,bool isUI = false)
	{
		if(currentObj==null)
		{
			return;
		}

		if( currentObj.CompareTag("Wall")) 
		{
			DragEndWallToC();
		} 
		// Clearing this makes later update calls no-ops until the next wall drag begins.
		currentObj = null;

	}


	/// <summary>
	/// Drag state filled by DragBeginWall: the dragged wall's begin and end point data, their
	/// marker objects, the far points lastP and nextP, and the adjoining walls _lastWall and
	/// _nextWall. DragEndWallToC sets all of them back to null.
	/// </summary>
	RoomPointDto curDragWallBeginPoint;
	RoomPointDto curDragWallEndPoint;
	GameObject curDragWallBeginPGObj;
	GameObject curDragWallEndPGObj;
	RoomPointDto lastP;
	RoomPointDto nextP;
	RoomWallDto _lastWall;
	RoomWallDto _nextWall;
	/// <summary>
	/// Last accepted pointer position in local space. Each accepted step adds its delta here, so
	/// the next delta is measured from where the wall now sits rather than from the press point.
	/// </summary>
	Vector3 currentWallVs = new Vector3();


	private void DragBeginWall(bool isUI)
	{
		// Only drags that do not come from UI make the CSencesController call with "2" first.
		if(!isUI)
		{
			CSencesController.Instance.fnTwoClickCloseIOSUI("2");
		}

		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin");
		// Publishes the chosen wall and sets the move-in-progress flags, so the rest of the
		// drawing code can see that a drag is running.
		DrawRoomScript.drawRoomScript.currentChooseWall = currentObj.gameObject;
		DrawRoomScript.drawRoomScript.isMovePointOrWall=true;
		ShareMethods.isDragWallandPoint = true;

		RoomWallDto _curWall = ShareMethods.GetWallDataByGUID(currentObj.name);
		ShareMethods.GetWallBeginAndEndPoint(_curWall,out curDragWallBeginPoint,out curDragWallEndPoint);

		List<RoomWallDto> welllList = new List<RoomWallDto>();
		foreach(RoomWallDto wall in ShareMethods.currentProgramData.WallList)
		{
			if(wall.DeleteStatus==0)
			{
				welllList.Add(wall);
			}
		}
		List<RoomPointDto> pointList = new List<RoomPointDto>();
		foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList)
		{
			if(point.DeleteStatus==0)
			{
				pointList.Add(point);
			}
		}

		// The neighbour lookup runs only when the wall and both its end points resolve. Otherwise
		// the markers and neighbours keep the nulls left by the last reset.
		if(_curWall!=null&&curDragWallBeginPoint!=null&&curDragWallEndPoint!=null)
		{
			curDragWallBeginPGObj = AccurateDrawShareMathods.current.get2DWallPoint(curDragWallBeginPoint.gUID);
			curDragWallEndPGObj = AccurateDrawShareMathods.current.get2DWallPoint(curDragWallEndPoint.gUID);

			// lastP and nextP are looked up from the begin and end points. Each one, when found,
			// is paired with that end point to find the adjoining wall. At the end of an open
			// chain that side stays null.
			ShareMethods.GetWallBeginPointByEndPoint(curDragWallBeginPoint,out lastP);
			ShareMethods.GetWallEndPointByBeginPoint(curDragWallEndPoint,out nextP);
			if(lastP!=null)
			{
				ShareMethods.GetWallBeginAndEndPointByWall(out _lastWall,lastP,curDragWallBeginPoint);
			}
			if(nextP!=null)
			{
				ShareMethods.GetWallBeginAndEndPointByWall(out _nextWall,curDragWallEndPoint,nextP);
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall  fnPressDoing begin begin");

	}
	Vector3 oldPosition = new Vector3();
	Vector3 LastTargetPos = new Vector3();
	Vector3 CurTargetPos = new Vector3();
	/// <summary>
	/// Runs once per pointer move. It does nothing while Unity is paused, while a room is being
	/// drawn, or while user control is off.
	/// </summary>
	private void DragUpDateWallToC()
	{
		if(ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}

		if(DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom)
		{
			return;
		}
		if(!DrawRoomScript.drawRoomScript.IsUserCntrol)
		{
			 return;
		}


		Vector3 posV3 = new Vector3();
		Ray posRay = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition );
		RaycastHit posHit;
		if (Physics.Raycast(posRay, out posHit))
		{
			posV3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(posHit.point);
		    // The follow-mouse helper tracks the raw world-space hit point, not the local one.
		    DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = posHit.point;
        }




		RoomWallDto currentWall = ShareMethods.GetWallDataByGUID (currentObj.name);
		// Angle buckets, using the absolute whole-degree angle: under 45, between 135 and 225, or
		// over 315 keeps only deltaY; anything else keeps only deltaX. Example: the pointer moves
		// from (0,0) to (7,5). At angle 10 the delta is (0,5,0); at angle 90 it is (7,0,0).
		// Exactly 45, 135, 225 and 315 fall into the X branch.
		int angle =Mathf.Abs((int)ShareMethods.GetWallAngle(null,currentObj.name));
		float deltaX = 0;
		float deltaY = 0;
		if(angle<45||(angle<225&&angle>135)||angle>315)
		{
			deltaY = posV3.y-currentWallVs.y;
		}
		else
		{
			deltaX = posV3.x-currentWallVs.x;
		}
		Vector3 totalDeltaPos = new Vector3(deltaX,deltaY,0);




		// A wall with no neighbour at one end (the first or last wall of an open chain) passes
		// null for that side, and the engine checks only the other.
		BrareNia.GaiaWall curWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(currentWall.gUID);
		BrareNia.GaiaWall lastWall = _lastWall == null ? null : AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(_lastWall.gUID);
		BrareNia.GaiaWall nextWall = _nextWall == null ? null : AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(_nextWall.gUID);

		// The engine receives the engine-side walls, the value 10, the one-axis delta and the
		// current marker positions, and decides whether this move is allowed.
		bool flagD= AccurateDrawCreateGObj.current.drawingEnginee.CheckDragWallMovingPositionIsLegal(curWall,lastWall,nextWall,10,totalDeltaPos,curDragWallBeginPGObj.transform.localPosition,curDragWallEndPGObj.transform.localPosition);
		if(flagD)
		{
			// On acceptance, the anchor, both end markers and the wall object all shift by the
			// same delta, so they stay aligned with one another.
			isDrag = true;


			currentWallVs = currentWallVs + totalDeltaPos;
			curDragWallBeginPGObj.transform.localPosition = curDragWallBeginPGObj.transform.localPosition + totalDeltaPos;
			curDragWallEndPGObj.transform.localPosition = curDragWallEndPGObj.transform.localPosition + totalDeltaPos;
			currentObj.transform.localPosition = currentObj.transform.localPosition + totalDeltaPos;
			dragWallChangeOtherWall();
		}
		else
		{
			// The neighbours are re-fitted even when a step is rejected, using the marker
			// positions as they currently stand.
			dragWallChangeOtherWall();
		} 
		
		
	}

	/// <summary>
	/// Re-fits the walls on both sides of the dragged wall. On the previous side it measures the
	/// line from lastP to the begin marker. If that line's truncated angle is a multiple of 90, the
	/// neighbour is simply re-laid along it. Otherwise the begin marker and the dragged wall move
	/// to an intersection, and both walls are re-laid to that point. The next side mirrors this
	/// using the end marker and nextP.
	/// </summary>
	private void dragWallChangeOtherWall()
	{
		if(_lastWall!=null)
		{
			GameObject lastWallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(_lastWall.gUID);
			Vector2 curBeginV2 = new Vector2(lastP.x,lastP.y);
			Vector2 curEndV2 = new Vector2(curDragWallBeginPGObj.transform.localPosition.x,curDragWallBeginPGObj.transform.localPosition.y);
			float angle3 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginV2,curEndV2);
			// The cast truncates the angle, so 90.4 becomes 90 and takes the straight branch,
			// while 89.9 becomes 89 and takes the intersection branch.
			if((int)angle3%90==0)
			{
				// Re-laying a wall works as follows. The anchor goes to the wall's start and the
				// rotation becomes angle+180 about Z. The widget width is set to the truncated
				// length. The collider gets that width, a height of 60, and a centre at half the
				// length. The "Sprite_B" child gets the same width, and its label shows the
				// truncated length times the int-cast furnitureScale. Example: a length of 123.7
				// with scale 10 gives width 123 and label "1230".
				lastWallGObj.transform.localPosition = new Vector3(curBeginV2.x,curBeginV2.y,0);
				float distanceD = Vector2.Distance(curBeginV2,curEndV2);
				lastWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				lastWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(angle3+180)));
				lastWallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				lastWallGObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);	
				GameObject lastWallSpriteB = lastWallGObj.transform.FindChild("Sprite_B").gameObject;
				lastWallSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				UILabel wallDistanceL = lastWallSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);
			}
			else
			{
				Vector2 _curBeginV2 = new Vector2(curDragWallBeginPoint.x,curDragWallBeginPoint.y);
				Vector2 _curEndV2 = new Vector2(curDragWallBeginPGObj.transform.localPosition.x,curDragWallBeginPGObj.transform.localPosition.y);
				Vector2 _curEndV2_2 = new Vector2(curDragWallEndPGObj.transform.localPosition.x,curDragWallEndPGObj.transform.localPosition.y);
				// Intersects the dragged wall's current line (begin marker to end marker) with the
				// line from lastP through the begin point as stored in the data. Nothing in this
				// class moves that stored point during the drag, so the neighbour keeps its data
				// direction.
				Vector2 interPoint1 = DrawRoomScript.drawRoomScript.shareMathD.TwoLineInteraction(_curEndV2,_curEndV2_2,curBeginV2,_curBeginV2);

				// The begin marker and the dragged wall, which is anchored at its begin, jump to
				// the intersection. The wall's length becomes the distance from there to the end
				// marker; its rotation is left unchanged.
				curDragWallBeginPGObj.transform.localPosition = interPoint1;
				currentObj.transform.localPosition = interPoint1;
				float distanceD = Vector2.Distance(interPoint1,_curEndV2_2);
				currentObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				currentObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				currentObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);
				GameObject currentObjSpriteB = currentObj.transform.FindChild("Sprite_B").gameObject;
				currentObjSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				UILabel wallDistanceL = currentObjSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);

				// Only the neighbour's length and rotation change. Its anchor stays at lastP, and
				// its rotation is taken from lastP to the intersection point.
				lastWallGObj.transform.localPosition = new Vector3(curBeginV2.x,curBeginV2.y,0);
				distanceD = Vector2.Distance(curBeginV2,interPoint1);
				angle3 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginV2,interPoint1);
				lastWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				lastWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(angle3+180)));
				lastWallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				lastWallGObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);	
				currentObjSpriteB = lastWallGObj.transform.FindChild("Sprite_B").gameObject;
				currentObjSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				wallDistanceL = currentObjSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);

			}
		
		}

		if(_nextWall!=null)
		{
			GameObject nextWallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(_nextWall.gUID);
			Vector2 curBeginV2 = new Vector2(curDragWallEndPGObj.transform.localPosition.x,curDragWallEndPGObj.transform.localPosition.y);
			Vector2 curEndV2 = new Vector2(nextP.x,nextP.y);
			float angle3 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginV2,curEndV2);
			// Same truncated right-angle test as on the previous side, applied to the line from
			// the end marker to nextP.
			if((int)angle3%90==0)
			{
				nextWallGObj.transform.localPosition = new Vector3(curBeginV2.x,curBeginV2.y,0);
				float distanceD = Vector2.Distance(curBeginV2,curEndV2);
				nextWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				nextWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(angle3+180)));
				nextWallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				nextWallGObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);	
				GameObject nextWallSpriteB = nextWallGObj.transform.FindChild("Sprite_B").gameObject;
				nextWallSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				UILabel wallDistanceL = nextWallSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);
			}
			else
			{
				// Mirror of the previous side: the dragged wall's line meets the line from the
				// stored end point to nextP. Only the end marker moves, and the dragged wall keeps
				// its anchor, so its length is measured from the begin marker's current position.
				Vector2 _curBeginV2 = new Vector2(curDragWallEndPoint.x,curDragWallEndPoint.y);
				Vector2 _curEndV2 = new Vector2(curDragWallBeginPGObj.transform.localPosition.x,curDragWallBeginPGObj.transform.localPosition.y);
				Vector2 _curEndV2_2 = new Vector2(curDragWallEndPGObj.transform.localPosition.x,curDragWallEndPGObj.transform.localPosition.y);
				Vector2 interPoint1 = DrawRoomScript.drawRoomScript.shareMathD.TwoLineInteraction(_curEndV2,_curEndV2_2,_curBeginV2,curEndV2);
				curDragWallEndPGObj.transform.localPosition = interPoint1;
				float distanceD = Vector2.Distance(_curEndV2,interPoint1);
				currentObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				currentObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				currentObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);
				GameObject currentObjSpriteB = currentObj.transform.FindChild("Sprite_B").gameObject;
				currentObjSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				UILabel wallDistanceL = currentObjSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);


				// The next wall is anchored at the intersection and aimed at nextP.
				nextWallGObj.transform.localPosition = new Vector3(interPoint1.x,interPoint1.y,0);
				distanceD = Vector2.Distance(interPoint1,curEndV2);
				angle3 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(interPoint1,curEndV2);
				nextWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distanceD;
				nextWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(angle3+180)));
				nextWallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distanceD,60,0);
				nextWallGObj.GetComponent<BoxCollider>().center = new Vector3(distanceD/2,0,0);	
				currentObjSpriteB = nextWallGObj.transform.FindChild("Sprite_B").gameObject;
				currentObjSpriteB.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distanceD;
				wallDistanceL = currentObjSpriteB.GetComponentInChildren<UILabel>();
				wallDistanceL.text = ((int)distanceD * (int)ShareMethods.furnitureScale).ToString();
				wallDistanceL.transform.localPosition = new Vector3(distanceD/2,10,0);
			}
		
		}



	}

	/// <summary>
	/// Ends the drag. It clears the move flag and the follow-mouse helper, returns lineTarget to
	/// the origin, writes back only if a move was accepted or a nudge ran, and then resets all drag
	/// state.
	/// </summary>
	private void DragEndWallToC()
	{
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end");
		DrawRoomScript.drawRoomScript.isMovePointOrWall=false;
		DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine ();
		GlobalObject.lineTarget.transform.localPosition = new Vector3(0,0,0);


 		if(isDrag)
		{
			RoomWallDto currentWall = ShareMethods.GetWallDataByGUID (currentObj.name);
			Vector2 curBeginV2 = new Vector2(curDragWallBeginPGObj.transform.localPosition.x,curDragWallBeginPGObj.transform.localPosition.y);
			Vector2 curEndV2= new Vector2(curDragWallEndPGObj.transform.localPosition.x,curDragWallEndPGObj.transform.localPosition.y);
			// Hands over the wall's GUID, its end points' GUIDs, and the final marker positions,
			// which are the outcome of the drag.
			AccurateDrawShareMathods.current.dragWallEndSetPoing(currentWall.gUID,curDragWallBeginPoint.gUID,curDragWallEndPoint.gUID,curBeginV2,curEndV2);
		}
      
		ShareMethods.isDragWallandPoint = false;
		// Parks the selection marker far off, at 10000 on every axis.
		GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000,10000,10000);
		isDrag = false;
		// Resetting the neighbours matters. dragWallChangeOtherWall only checks _lastWall and
		// _nextWall for null, so a later drag of a wall without neighbours would otherwise re-fit
		// stale walls.
		curDragWallBeginPoint = null;
		curDragWallEndPoint = null;
		curDragWallBeginPGObj = null;
		curDragWallEndPGObj = null;
		lastP = null;
		nextP = null;
		_lastWall = null;
		_nextWall = null;
		ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end end");
	}




	/// <summary>
	/// Nudges the held wall by one unit across its direction, using the same angle buckets as
	/// dragging. A mostly horizontal wall responds only to "up" and "down"; a mostly vertical one
	/// responds only to "left" and "right". Any other input gives a zero step, which is still
	/// passed to MoveWall_New. Example: at angle 90, "left" gives (-1,0,0) and "up" gives (0,0,0).
	/// </summary>
	public void MoveFineTuningWall(string tuningType)
	{
        if (this.currentObj == null)
        {
            return;
        }

		if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
		{
			return;
		}

		string _curUID = currentObj.name;
		int angle =Mathf.Abs((int)ShareMethods.GetWallAngle(null,_curUID));
		bool xOrY = false;
		if(angle<45||(angle<225&&angle>135)||angle>315)
		{
			xOrY = false;
		}
		else
		{
			xOrY = true;
		}

		// Marks the drag as changed so that a following drag end writes back. LastTargetPos and
		// CurTargetPos hold the before and after positions, which the Limit methods read when not
		// dragging. currentWallVs itself is not advanced.
		isDrag = true;
		LastTargetPos = currentWallVs ;
		Vector3 vector33 = LastTargetPos;
		if(tuningType == "left" && xOrY == true)
		{
			vector33 = new Vector3(LastTargetPos.x - 1, LastTargetPos.y, LastTargetPos.z);
		}
		if(tuningType == "right" && xOrY == true)
		{
			vector33 = new Vector3(LastTargetPos.x + 1, LastTargetPos.y, LastTargetPos.z);
		}
		if(tuningType == "up" && xOrY == false)
		{
			vector33 = new Vector3(LastTargetPos.x , LastTargetPos.y + 1, LastTargetPos.z);
		}
		if(tuningType == "down" && xOrY == false)
		{
			vector33 = new Vector3(LastTargetPos.x , LastTargetPos.y - 1, LastTargetPos.z);
		}
		CurTargetPos = vector33;


		Vector3 v33 = CurTargetPos - LastTargetPos;

		RoomWallDto currentWall = ShareMethods.GetWallDataByGUID(_curUID);
		RoomPointDto firstP = null ;
		RoomPointDto secondP = null ;

		ShareMethods.GetWallBeginAndEndPoint(currentWall,out firstP,out secondP);
		// Stops before anything moves if either end point is missing, but isDrag stays set.
		if( firstP == null || secondP == null)
		{
			return ;
		}


		float newBeginX = firstP.x + v33.x;
		float newBeginY = firstP.y + v33.y;
		float newEndX = secondP.x + v33.x;
		float newEndY = secondP.y + v33.y;
		
		// Places the follow-mouse helper at the point GetCenterPoint gives for the wall's ends
		// after the step.
		DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(newBeginX,newBeginY),new Vector2(newEndX,newEndY));



		DrawRoomScript.drawRoomScript.MoveWall_New (currentObj,v33);
        if (currentObj != null)
        {
            currentObj.transform.localPosition = new Vector3(0, 0, -8);
        }
	}

	/// <summary>
	/// Tests a candidate position for a held point. The Angle value at centerV2, between the first
	/// neighbour from GetDragPointObtainOtherPoint and each later neighbour, must not fall below
	/// twolineAngle in absolute value. The test passes when there are fewer than two neighbours,
	/// when the held object is not a point, or when the first neighbour is null. Null neighbours
	/// and those carrying the held GUID are skipped.
	/// </summary>
	private bool LimitCurrentPointAngleByV2(Vector2 centerV2)
	{
		if (this.currentObj == null)
		{
			return true;
		}

		RoomPointDto _curPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
		if(_curPoint==null)
		{
			return true;
		}

		List<RoomPointDto> pointS = new List<RoomPointDto>();
		ShareMethods.GetDragPointObtainOtherPoint(_curPoint,out pointS);
		if(pointS.Count>=2)
		{
			RoomPointDto point1 = pointS[0];
			if(point1==null)
			{
				return true;
			}
			Vector2 V2_1 = new Vector2(point1.x,point1.y);
			for(int i=1;i<pointS.Count;i++)
			{
				RoomPointDto point2 = pointS[i];
				if(point2 ==null)
				{
					continue;
				}
				if(point2.gUID == currentObj.name)
				{
					continue;
				}
				Vector2 V2_2 = new Vector2(point2.x,point2.y);
				float angleV2 = DrawRoomScript.drawRoomScript.shareMathD.Angle(centerV2,V2_1,V2_2);
				if(Mathf.Abs(angleV2)<DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
				{
					return false;
				}
			}
		}
		return true;
	}

    /// <summary>
    /// For each live neighbour of currentPoint, finds every live wall that starts or ends at it. It
    /// looks up that wall's two ends, leaving out currentPoint, and calls Angle with the neighbour,
    /// the far end and the target. Any result below twolineAngle fails; unlike the ByV2 variant, no
    /// absolute value is taken. For walls touching currentPoint one end stays null, so they are
    /// skipped.
    /// </summary>
    private bool LimitCurrentPointAngle(RoomPointDto currentPoint,bool isDrags)
    {
        List<RoomPointDto> pointS = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out pointS);

        Vector3 v3 = new Vector3();
        // The target is the pointer hit in the points layer while dragging, and CurTargetPos from
        // the last nudge otherwise.
        if (isDrags)
        {
            Ray posRay = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit posHit;
            if (Physics.Raycast(posRay, out posHit))
            {
                v3 = GlobalObject.points.transform.InverseTransformPoint(posHit.point);
            }
        }
        else
        {
            v3 = CurTargetPos;
        }


        foreach (RoomPointDto rp in pointS)
        {
            if (rp == null || rp.DeleteStatus == 1)
            {
                continue;
            }
            foreach (RoomWallDto curWall in ShareMethods.currentProgramData.WallList)
            {
                if(curWall == null || curWall.DeleteStatus == 1)
                {
                    continue;
                }
                if (rp.gUID == curWall.BeginPointGUID)
                {

                    RoomPointDto ep = null;
                    RoomPointDto p = null;
                    foreach (RoomPointDto _rp in ShareMethods.currentProgramData.PointList)
                    {
                        if(_rp == null || _rp.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_rp.gUID == curWall.BeginPointGUID && _rp.gUID != currentPoint.gUID)
                        {
                            p = _rp;
                        }
                        if (_rp.gUID == curWall.EndPointGUID && _rp.gUID != currentPoint.gUID)
                        {
                            ep = _rp;
                        }
                    }
                    if (ep != null && p != null)
                    {
                        float angl = DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2(p.x, p.y), new Vector2(ep.x, ep.y), new Vector2(v3.x, v3.y));
                        if (angl < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
                        {
                            return false;
                        }
                    }
                }

                if (rp.gUID == curWall.EndPointGUID)
                {
                    RoomPointDto ep = null;
                    RoomPointDto p = null;
                    foreach (RoomPointDto _rp in ShareMethods.currentProgramData.PointList)
                    {
                        if (_rp == null || _rp.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_rp.gUID == curWall.EndPointGUID && _rp.gUID != currentPoint.gUID )
                        {
                            p = _rp;
                        }
                        if (_rp.gUID == curWall.BeginPointGUID && _rp.gUID != currentPoint.gUID)
                        {
                            ep = _rp;
                        }
                    }
                    if (ep != null && p != null)
                    {
                        float angl = DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2(p.x, p.y), new Vector2(ep.x, ep.y), new Vector2(v3.x, v3.y));
                        if (angl < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
                        {
                            return false;
                        }
                    }
                }
            }
        }



        return true;
    }
	
	/// <summary>
	/// Fails when the line from a live neighbour of currentPoint to the target crosses a live wall
	/// that does not touch that neighbour. The target is the pointer hit while dragging, and
	/// LastTargetPos otherwise.
	/// </summary>
	private bool LimitCurrentPointIntersection(bool isDrags)
	{
		Vector3 v3 = new Vector3();
		if (isDrags)
		{
			Ray posRay = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition );
			RaycastHit posHit;
			if (Physics.Raycast(posRay, out posHit))
			{
				v3 = GlobalObject.points.transform.InverseTransformPoint(posHit.point);
			}
		}
		else
		{
			v3 = LastTargetPos;
		}


		List<RoomPointDto> pintS = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out pintS);

        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto bp = null;
            RoomPointDto ep = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out bp, out ep);
            if (bp == null || ep == null)
			{
				continue ;
			}
			bool isInside = false;
            Vector2 vD2 = new Vector2();
            // vD2 is the point GetVerticalIntersectionPoint returns for this wall and the held
            // object's position. The crossing test runs only when the held object lies more than 1
            // unit from vD2 on at least one axis.
            vD2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2(bp.x, bp.y), new Vector2(ep.x, ep.y), new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y), out isInside);
            foreach (RoomPointDto rp  in pintS)
			{
				if(rp == null || rp.DeleteStatus == 1)
				{
					continue ;
				}
				if(bp.gUID == rp.gUID || ep.gUID == rp.gUID)
				{
					continue ;
                }
                if (Mathf.Abs(vD2.x - currentObj.transform.localPosition.x) > 1 || Mathf.Abs(vD2.y - currentObj.transform.localPosition.y) > 1)
                {

                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2(bp.x, bp.y), new Vector2(ep.x, ep.y), new Vector2(rp.x, rp.y), new Vector2(v3.x, v3.y)))
                    {
                        // With exactly one neighbour and the target within twice twolineAngle of
                        // vD2, the held object snaps onto vD2 before the check fails.
                        if (pintS.Count == 1)
                        {
                            if (DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vD2, v3) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle * 2)
                            {
                                currentObj.transform.localPosition = new Vector3(vD2.x, vD2.y, currentObj.transform.localPosition.z);
                            }
                        }
                        return false;
                    }
                }
            }
        }
        return true;
	}

}
