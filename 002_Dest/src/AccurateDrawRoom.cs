/*
 * Bridges a UI scene controller and a room-drawing engine for precise room drawing, starting
 * either from a free-standing entrance door or from an existing door, window or opening.
 * Double-tap handlers turn an object's engine size into a JSON payload multiplied by
 * ShareMethods.furnitureScale and send it to CSencesController. The change handlers take UI sizes
 * back, divide them by the same scale, and apply them through AccurateDrawCreateGObj. The expected
 * order is createEntranceDoor, then any size or angle changes, then beginDrawRoomByEntranceDoor.
 * That last call hands the door's end points to the engine, then removes the door object.
 */
using System.Collections.Generic;
using UnityEngine;
using BrareNia.ActionResults;
using BrareNia;
using BrareNia.Attachment;
using System;

public class AccurateDrawRoom : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake. If more than one instance exists, the last one to wake
	/// replaces it.
	/// </summary>
	public static AccurateDrawRoom current;
	[HideInInspector]
	public GameObject entranceDoor;
	/// <summary>
	/// Holds the entrance door's sizes in the scaled UI units sent by doubleTapEntranceDoor. Engine
	/// calls receive these values divided by furnitureScale.
	/// </summary>
	[HideInInspector]
	public ChangeGaiaDefaultDoorData entranceDoorData;
	[HideInInspector]
	public bool isHelp;

	[HideInInspector]
	public bool isFreeDrawHelp;

	/// <summary>
	/// Help step number that is sent as a string to fnHelpType. It goes up by one after each
	/// successful room start from the entrance door while isHelp is set.
	/// </summary>
	[HideInInspector]
	public int helpCurTap;

	[HideInInspector]
	public bool canMoveDoor;

	/// <summary>
	/// Starts true and is cleared on the first beginDrawRoomByDoubleFaceAttachment call. No code in
	/// this class sets it back, so each instance sends that notification only once.
	/// </summary>
	[HideInInspector]
	private bool returnJingZhunDrawSecondDoorPoint = true;



	// Use this for initialization
	void Awake () {
		current = this;
	}

	void Start(){

	}



	/// <summary>
	/// Resets drawing state before the door exists. Drawing is turned off, the house anchor goes
	/// back to the origin, and 2D undo recording is enabled. Both provider types are then set to 2
	/// on the current program data.
	/// </summary>
	public void createEntranceDoor(){
		current.canMoveDoor = false;
		DrawRoomScript.drawRoomScript.isDrawRoom = false;
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		DrawRoomScript.drawRoomScript.isAccurateDrawRoom = true;
		ShareMethods.currentProgramData.ProviderType = 2;
		ShareMethods.currentProgramData.basicsProviderType = 2;
        // The door must exist before the default data and tap registration below. Those steps
        // point other components at this object.
        entranceDoor = AccurateDrawCreateGObj.current.createEntranceDoor();
		entranceDoorData = new ChangeGaiaDefaultDoorData();
		// Defaults are in UI units. With a scale of 10, a length of 1000 becomes 100 when it
		// reaches the engine.
		entranceDoorData.length = 1000;
		entranceDoorData.width = 200;
		entranceDoorData.height = 2300;
		entranceDoorData.angle = 0;
		DrawRoomScript.drawRoomScript.ontapGObj = entranceDoor;
		DrawLineTo2D.current.setCurDrawLine2DObj(entranceDoor,DrawLineTo2D.current.lastTapPos);
		// Sends the new door's defaults to the UI right away, as a double tap would.
		doubleTapEntranceDoor();
    }

	/// <summary>
	/// Serializes the stored sizes and angle unchanged, so the UI receives the same scaled units
	/// that changeEntranceDoor stores.
	/// </summary>
	public void doubleTapEntranceDoor(){
		string  data = LitJson.JsonMapper.ToJson(entranceDoorData);
		CSencesController.Instance.fnChangeEntranceDoor( data );
    }

    /// <summary>
    /// Builds a size payload for a door, window or pass. Each type gets a fixed label. Any other
    /// type leaves the name unset but still sends sizes. Margin comes from HeightFromGround, and
    /// every value is scaled and truncated to int.
    /// </summary>
    public void doubleTapDefaultDoubleFaceAttachment(BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment)
    {
        ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData();
        if (doubleFaceAttachment.Type == BrareNia.Attachment.AttachmentType.Door)
        {
            data.name = "门";
        }
        else if (doubleFaceAttachment.Type == AttachmentType.Window)
        {
            data.name = "窗";
        }
        else if (doubleFaceAttachment.Type == AttachmentType.Pass)
        {
            data.name = "垭口";
        }

        data.angle = 0;
        data.length = (int)(doubleFaceAttachment.Specification.Length * ShareMethods.furnitureScale);
        data.width = (int)(doubleFaceAttachment.Specification.Width * ShareMethods.furnitureScale);
        data.height = (int)(doubleFaceAttachment.Specification.Height * ShareMethods.furnitureScale);
        data.margin = (int)(doubleFaceAttachment.HeightFromGround * ShareMethods.furnitureScale);

        string changeDoorOrWindowSizeData = LitJson.JsonMapper.ToJson(data);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(changeDoorOrWindowSizeData);
    }

    /// <summary>
    /// Same payload as for double-face attachments, with a fixed label for each floor mark type.
    /// Margin is always 0. A type not listed in the switch is sent with no name.
    /// </summary>
    public void doubleTapFloorMark(RoomFloorMark roomFloorMark)
    {
        ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData();
        switch (roomFloorMark.RoomFloorMarkType)
        {
            case BrareNia.Attachment.RoomFloorMarkType.Pillar:
                data.name = "柱子";
                break;
            case BrareNia.Attachment.RoomFloorMarkType.Toilet:
                data.name = "马桶位";
                break;
            case BrareNia.Attachment.RoomFloorMarkType.Drain:
                data.name = "地漏位";
                break;
            case BrareNia.Attachment.RoomFloorMarkType.UpWaterLevel:
                data.name = "上水位";
                break;
            case BrareNia.Attachment.RoomFloorMarkType.LowWaterLevel:
                data.name = "下水位";
                break;
        }

        data.angle = 0;
        data.length = (int)(roomFloorMark.Specification.Length * ShareMethods.furnitureScale);
        data.width = (int)(roomFloorMark.Specification.Width * ShareMethods.furnitureScale);
        data.height = (int)(roomFloorMark.Specification.Height * ShareMethods.furnitureScale);
        data.margin = 0;

        string changeDoorOrWindowSizeData = LitJson.JsonMapper.ToJson(data);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(changeDoorOrWindowSizeData);
    }


    /// <summary>
    /// Margin is Position.y minus half the height, both in scaled units. For example, a scaled y of
    /// 500 and a height of 200 give 500 - 100 = 400. Because data.height / 2 is integer division, a
    /// height of 201 also subtracts 100.
    /// </summary>
    public void doubleTapWallMark(WallMark wallMark)
    {

        ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData();
        switch (wallMark.WallMarkType)
        {
            case BrareNia.Attachment.WallMarkType.HangingStove:
                data.name = "壁挂炉";
                break;
            case BrareNia.Attachment.WallMarkType.Switch:
                data.name = "开关";
                break;
            case BrareNia.Attachment.WallMarkType.AirConditionVent:
                data.name = "空调孔";
                break;
            case BrareNia.Attachment.WallMarkType.Radiator:
                data.name = "暖气片";
                break;
            case BrareNia.Attachment.WallMarkType.ForceElectricityBox:
                data.name = "强电箱";
                break;
            case BrareNia.Attachment.WallMarkType.NaturalGasMeter:
                data.name = "燃气表";
                break;
            case BrareNia.Attachment.WallMarkType.WeekElectricityBox:
                data.name = "弱电箱";
                break;
            case BrareNia.Attachment.WallMarkType.ThreeHoles:
                data.name = "三孔";
                break;
            case BrareNia.Attachment.WallMarkType.WaterMeter:
                data.name = "水表";
                break;
            case BrareNia.Attachment.WallMarkType.NetWorkSocket:
                data.name = "网口";
                break;
            case BrareNia.Attachment.WallMarkType.FineHoles:
                data.name = "五孔";
                break;
            case BrareNia.Attachment.WallMarkType.CableTV:
                data.name = "有线";
                break;
        }

        data.angle = 0;
        data.length = (int)(wallMark.Specification.Length * ShareMethods.furnitureScale);
        data.width = (int)(wallMark.Specification.Width * ShareMethods.furnitureScale);
        data.height = (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);
        // Height is already scaled and truncated here, so the halving works on the int UI value
        // and not on the engine value.
        data.margin = (int)(wallMark.Position.y * ShareMethods.furnitureScale) - data.height / 2;

        string changeDoorOrWindowSizeData = LitJson.JsonMapper.ToJson(data);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(changeDoorOrWindowSizeData);
    }

    /// <summary>
    /// Unlike wall marks, the margin here subtracts the full scaled height from the scaled
    /// Position.y. A y of 2800 with a height of 300 gives 2500.
    /// </summary>
    public void doubleTapBeam(Beam beam)
    {
        ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData();
        data.name = "房梁";

        data.angle = 0;
        data.length = (int)(beam.Specification.Length * ShareMethods.furnitureScale);
        data.width = (int)(beam.Specification.Width * ShareMethods.furnitureScale);
        data.height = (int)(beam.Specification.Height * ShareMethods.furnitureScale);
        data.margin = (int)(beam.Position.y * ShareMethods.furnitureScale) - data.height;

        string changeDoorOrWindowSizeData = LitJson.JsonMapper.ToJson(data);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(changeDoorOrWindowSizeData);
    }

	/// <summary>
	/// The UI values are stored as received, while the object is resized with the values divided by
	/// furnitureScale. The angle is stored but not applied here; changeEntranceDoorAngle applies
	/// it.
	/// </summary>
	public void changeEntranceDoor(ChangeGaiaDefaultDoorData data){
		int height = (int) (data.height/ShareMethods.furnitureScale);
		int width = (int) (data.width/ShareMethods.furnitureScale);
		int length = (int) (data.length/ShareMethods.furnitureScale);
		entranceDoorData.height = data.height;
		entranceDoorData.width = data.width;
		entranceDoorData.length = data.length;
		entranceDoorData.angle = data.angle;
        AccurateDrawCreateGObj.current.changeEntranceDoorSize(entranceDoor, length , width , height);
	}

    /// <summary>
    /// Applies UI sizes to the currently selected double-face attachment. Length, width and height
    /// are divided by the scale and truncated to int.
    /// </summary>
    public void changeDoubleFaceAttachment(ChangeGaiaDefaultDoorData data)
    {
        Specification3 specification = new Specification3();
        specification.Height = (int)(data.height / ShareMethods.furnitureScale);
        specification.Width = (int)(data.width / ShareMethods.furnitureScale);
        specification.Length = (int)(data.length / ShareMethods.furnitureScale);
        DoubleFaceAttachment doubleFaceAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;
        // Non-windows keep their current height from the ground. For windows, a positive margin is
        // unscaled, and zero or a negative margin puts the window on the floor.
        int heightFromGround = (int)doubleFaceAttachment.HeightFromGround;
        if(doubleFaceAttachment.Type == AttachmentType.Window)
        {
           if(data.margin > 0)
           {
               heightFromGround = (int)(data.margin / ShareMethods.furnitureScale);
           }else{
               heightFromGround = 0;
           }
        }

        // A door or pass that already has a wall face GUID is refused with an alert before the
        // engine is called. Windows can still be resized while attached.
        if (doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.Type != AttachmentType.Window)
        {
            CSencesController.Instance.fnAlertMessage("已经有房间,不能修改.");
            return;
        }

       ManagerDoubleFaceAttachment result =  AccurateDrawCreateGObj.current.drawingEnginee.UpdateDoubleFaceAttachmentSpeication(doubleFaceAttachment, specification, heightFromGround);
       // When the engine rejects the update, the error is only logged. The scene object is not
       // resized, so it keeps its old size.
       if(!result.IsSuccess){
           Debug.Log("changeFritDoor error"+result.ErrorMessage);
           return;
       }
        AccurateDrawCreateGObj.current.changeDoubleFaceAttachmentSize(doubleFaceAttachment);

    }

	/// <summary>
	/// Destroys the door object and nulls the reference. The null check makes repeated calls
	/// harmless.
	/// </summary>
	public void clearEntranceDoor()
    {
		if(entranceDoor != null)
        {
			Destroy(entranceDoor);
			entranceDoor = null;
        }
	}

	/// <summary>
	/// Does nothing once the door has been cleared. This stops the angle from being stored for a
	/// door that no longer exists.
	/// </summary>
	public void changeEntranceDoorAngle(int angleNum){
		if(entranceDoor == null){
			return;
		}
		entranceDoorData.angle = angleNum;
		AccurateDrawCreateGObj.current.changeEntranceDoorAngle(entranceDoor, angleNum);
	}



	/// <summary>
	/// canMoveDoor is set before any engine check, so it stays true even if the engine start below
	/// fails.
	/// </summary>
	public void beginDrawRoomByEntranceDoor(){
		canMoveDoor = true;
		GameObject rightpoint = entranceDoor.GetSubGameObjectBySubName("rightpoint");
		GameObject leftpoint = entranceDoor.GetSubGameObjectBySubName("leftpoint");
		GameObject closingfalngpoint = entranceDoor.GetSubGameObjectBySubName("closingfalngpoint");
		// Child points are converted into the local space of the 2D drawing parent. Their local x
		// and y become x and z of engine points on the y = 0 plane.
		Vector2 rightPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
		Vector2 leftPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
		Vector2 closingFalngPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);

        Vector3 rightp = new Vector3(rightPoint.x, 0 , rightPoint.y);
        Vector3 leftp = new Vector3(leftPoint.x, 0 , leftPoint.y); 
        // The child points are moved to local y of -1 and sampled. They are then moved to minus
        // the unscaled door width and sampled again. Reading positions in between these moves is
        // what yields the offset points.
        rightpoint.transform.localPosition = new Vector3(rightpoint.transform.localPosition.x, -1, rightpoint.transform.localPosition.z);
        leftpoint.transform.localPosition = new Vector3(leftpoint.transform.localPosition.x, -1, leftpoint.transform.localPosition.z);

        Vector2 tmprightPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
        Vector2 tmpleftPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
        rightpoint.transform.localPosition = new Vector3(rightpoint.transform.localPosition.x, -(int)(entranceDoorData.width/ShareMethods.furnitureScale), rightpoint.transform.localPosition.z);
        leftpoint.transform.localPosition = new Vector3(leftpoint.transform.localPosition.x, -(int)(entranceDoorData.width/ShareMethods.furnitureScale), leftpoint.transform.localPosition.z);

        Vector2 newRightPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
        Vector2 newLeftPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);

        Vector3 tmprightp = new Vector3(tmprightPoint.x, 0, tmprightPoint.y);
        Vector3 tmpleftp = new Vector3(tmpleftPoint.x, 0, tmpleftPoint.y);
        Vector3 newrightp = new Vector3(newRightPoint.x, 0, newRightPoint.y);
        Vector3 newleftp = new Vector3(newLeftPoint.x, 0, newLeftPoint.y);
        Vector3 closingfalngp = new Vector3(closingFalngPoint.x, 0 , closingFalngPoint.y);
        List<Vector3> newVertices = new List<Vector3>();
        // Vertex order is the closing point, then the right point and left point sampled at the -1
        // offset.
        newVertices.Add(closingfalngp);
        newVertices.Add(tmprightp);
        newVertices.Add(tmpleftp);
        // Puts both child points back at local y of 0 so the door object is left as it was,
        // whether or not the engine call succeeds.
        rightpoint.transform.localPosition = new Vector3(rightpoint.transform.localPosition.x, 0, rightpoint.transform.localPosition.z);
        leftpoint.transform.localPosition = new Vector3(leftpoint.transform.localPosition.x, 0, leftpoint.transform.localPosition.z);


        // The door's UI sizes are divided by the scale, in the same way changeEntranceDoor does.
        Specification3 tmpSpecification = new Specification3();
        tmpSpecification.Height = (int)(entranceDoorData.height / ShareMethods.furnitureScale);
        tmpSpecification.Width = (int)(entranceDoorData.width / ShareMethods.furnitureScale);
        tmpSpecification.Length = (int)(entranceDoorData.length / ShareMethods.furnitureScale);
        int materialId = 0;

        Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(rightp, leftp);
        // Thickness is the distance from rightp to the point that getCenterPointOnLine returns for
        // the two end points. It is truncated to int when passed to the engine.
        float thickness = Vector3.Distance(rightp, centerPoint);

        StartDrawingResult result = AccurateDrawCreateGObj.current.drawingEnginee.Start(rightp, leftp, newVertices, tmpSpecification, (int)thickness ,materialId);
       
        // On failure the method returns before drawing is turned on. The entrance door therefore
        // stays in place, and isDrawRoom stays false from createEntranceDoor.
        if (!result.IsSuccess)
        {
            Debug.Log(result.ErrorMessage);
            return;
        }
        DrawRoomScript.drawRoomScript.isDrawRoom = true;
        // The door object is removed only after the engine accepts the start, and before the
        // current room is rendered.
        this.clearEntranceDoor();
        AccurateDrawCreateGObj.current.RenderCurrentRoom();
        if (this.isHelp)
        {
            CSencesController.Instance.fnHelpType("" + helpCurTap);
            current.helpCurTap += 1;
        }
    }

    /// <summary>
    /// Starts a new room from an existing door, window or pass object rather than from the entrance
    /// door. It uses the same point sampling, but with a single -1 offset.
    /// </summary>
    public void beginDrawRoomByDoubleFaceAttachment(GameObject attachmentGObj)
    {
        if (returnJingZhunDrawSecondDoorPoint)
        {
            returnJingZhunDrawSecondDoorPoint = false;
            CSencesController.Instance.fnReturnJingZhunDrawSecondDoorPoint();
        }
        GameObject rightpoint = attachmentGObj.GetSubGameObjectBySubName("rightpoint");
        GameObject leftpoint = attachmentGObj.GetSubGameObjectBySubName("leftpoint");
        GameObject closingfalngpoint = attachmentGObj.GetSubGameObjectBySubName("closingfalngpoint");
        Vector2 rightPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
        Vector2 leftPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
        Vector2 closingFalngPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);
        rightpoint.transform.localPosition = new Vector3(rightpoint.transform.localPosition.x, -1, rightpoint.transform.localPosition.z);
        leftpoint.transform.localPosition = new Vector3(leftpoint.transform.localPosition.x, -1, leftpoint.transform.localPosition.z);

        Vector2 newRightPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
        Vector2 newLeftPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
        Vector3 rightp = new Vector3(rightPoint.x, 0, rightPoint.y);
        Vector3 leftp = new Vector3(leftPoint.x, 0, leftPoint.y);
        Vector3 newrightp = new Vector3(newRightPoint.x, 0, newRightPoint.y);
        Vector3 newleftp = new Vector3(newLeftPoint.x, 0, newLeftPoint.y);

        Vector3 closingfalngp = new Vector3(closingFalngPoint.x, 0, closingFalngPoint.y);
        List<Vector3> newVertices = new List<Vector3>();
        newVertices.Add(closingfalngp);
        // Here the -1 offset points are the vertices used, taken from the pair sampled after the
        // move.
        newVertices.Add(newrightp);
        newVertices.Add(newleftp);


        // Restores the child points to local y of 0 before the engine call, so the object is not
        // left offset if the call fails.
        rightpoint.transform.localPosition = new Vector3(rightpoint.transform.localPosition.x, 0, rightpoint.transform.localPosition.z);
        leftpoint.transform.localPosition = new Vector3(leftpoint.transform.localPosition.x, 0, leftpoint.transform.localPosition.z);
       
        int materialId = 0;

        Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(rightp, leftp);
        float thickness = Vector3.Distance(rightp, centerPoint);

        // The engine model comes from the DoubleFaceAttachmentData component on the tapped object.
        // The object's own specification is passed unchanged, not a scaled copy.
        DoubleFaceAttachment doubleFaceAttachment = attachmentGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
        CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.CreateNewRoom(doubleFaceAttachment, rightp, leftp,doubleFaceAttachment.Specification , newVertices , (int)thickness);
        if (!result.IsSuccess)
        {
            Debug.Log(result.ErrorMessage);
            return;
        }
        // These state changes and the hiding of the BeginPoint marker under the left point happen
        // only after the engine has created the room.
        DrawRoomScript.drawRoomScript.isClickBiHeBtn = false;
        
        DrawRoomScript.drawRoomScript.isDrawRoom = true;
        GameObject beginPoint = leftpoint.GetSubGameObjectBySubName("BeginPoint");
        beginPoint.SetActive(false);
        // Clears any entrance door that is still present. This is harmless when none exists.
        this.clearEntranceDoor();
        AccurateDrawCreateGObj.current.RenderCurrentRoom();
    }

}
