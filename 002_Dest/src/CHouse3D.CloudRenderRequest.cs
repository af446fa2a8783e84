/*
 * Builds the JSON payload for a cloud render of the current house and manages the panorama and
 * camera settings around it. CreateCloudRenderResult fills one CloudRenderResult by passing it
 * through the Set… methods for each room in a fixed order: camera first, then points, products,
 * walls, ceiling and floor, BoDaXian, lights and the TiJiaoXian/DingXian lines. The sun is added
 * in a second pass, after the bounding box of the points is known. The isSetQuanJingCamera flag
 * links the steps: the camera step activates the panorama camera when the flag is set, and the end
 * of CreateCloudRenderResult clears the flag and hides that camera again. Separately,
 * checkCloudPanoramaCallBack switches a 2D view into 3D to show a returned panorama texture,
 * SetCurCloudPerspective applies one camera setting from a key_value string, and CreateCADResult
 * converts the drawing engine's rooms, openings and floor marks into a CADResult scaled by 10.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using Dest.Math;

using BrareNia;
using BrareNia.Attachment;

public partial class CHouse3D : MonoBehaviour {

    /// <summary>
    /// Shows a panorama texture on obj. If the view is still 2D, it first switches the whole scene
    /// into 3D; the panorama object is shown and the normal 3D camera object is hidden on both
    /// paths.
    /// </summary>
    public void checkCloudPanoramaCallBack(Texture2D tex, GameObject obj)
    {　       
        // isCheckQuanJingIn2D records whether the view was 2D when the panorama arrived: false if
        // it was already 3D, true if this method had to perform the switch.
        if (ShareMethods.is3D)
        {

            isCheckQuanJingIn2D = false;
        }
        else
        {

            isCheckQuanJingIn2D = true;

            // The 3D camera object is activated before the 2D scripts are closed and the 3D
            // scripts opened, and ShareMethods.is3D is set only after both of those calls have
            // run.
            GlobalObject.camera3D.gameObject.SetActive(true);
            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;

            // The 2D camera is redirected into newRenderTexture2D and then disabled. The 3D
            // camera's targetTexture is cleared so that it draws straight to the screen again.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;  
            
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true);
            GlobalObject.camera3D.targetTexture = null;
            // Turns on the TBOrbit controls of the 3D camera so the panorama background can be
            // rotated and zoomed.
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);

            //设置全屏背景可拉近或者拉远  
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

            //允许全屏拖动  
            cHouse3D.CancelDragEnabled_True();
            ShareMethods.Goto3DSetHouseCenterPoint(null);

        }

        // These two lines run in both branches: the panorama sphere object becomes visible and the
        // regular 3D camera object is switched off so it does not draw over it.
        quanJingObj.SetActive(true);
        _3DCamera.SetActive(false);

        // Renderer.material returns a per-renderer material instance in Unity, so only this
        // object's material receives the panorama texture.
        obj.GetComponent<Renderer>().material.mainTexture = tex;

        // The controller is notified only after the texture is assigned, so anything it does next
        // already sees the panorama on screen.
        CSencesController.Instance.panoImgDisplayEnd();

    }


    //设置当前相机视野
    public void SetCurCloudPerspective(string cValue)
    {
        // cValue must have the form "key_value", for example "0_45", which sets the field of view
        // to 45. The split runs before the key is checked, so even key "3" needs an underscore;
        // without one, index [1] throws. A value that float.Parse cannot read also throws. An
        // unknown key changes nothing.
        string cKey = cValue.Split('_')[0];
        string cValue2 = cValue.Split('_')[1];
        //视角
        if (cKey == "0")
        {
            _3DCamera.GetComponent<Camera>().fieldOfView = float.Parse(cValue2);
        }
        else if (cKey == "1")
        {   //裁剪面
            
            _3DCamera.GetComponent<Camera>().nearClipPlane = float.Parse(cValue2);
        }
        else if (cKey == "2")
        {   //高度
            // Only the height of the camera target changes; its x and z are copied back unchanged.
            // For example, "2_1.7" puts the target at y = 1.7.
            _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, float.Parse(cValue2), _3DTarget.transform.localPosition.z);
        }
        else if (cKey == "3")
        {    //默认
            // Restores fixed values: field of view 60, near clip plane 0.3, and a target height of
            // 1.4. Whatever value follows the underscore is ignored.
            _3DCamera.GetComponent<Camera>().fieldOfView = 60;
            _3DCamera.GetComponent<Camera>().nearClipPlane = 0.3f;
            _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, 1.4f, _3DTarget.transform.localPosition.z);
        }
    }


    /// <summary>
    /// Converts the drawing engine's current data into a CADResult: one CADRoom per room with its
    /// walls, plus one list of landmarks that holds both wall attachments and floor marks. Every
    /// coordinate and size is multiplied by 10, and the 3D X and Z become CAD X and Y.
    /// </summary>
    private void CreateCADResult()
    {

        CADResult result = new CADResult();
        result.HouseName = ShareMethods.currentProgramData.name;
        result.Rooms = new List<CADRoom>();
        //得到绘制房间方案的当前二维信息
        List< GaiaRoom> roomList = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();

        // Rooms are output in the order GetRooms returns them, and each room's walls in the order
        // GetWalls returns them.
        foreach (GaiaRoom gaiaRoom in roomList)
        {

            CADRoom room = new CADRoom();
            //房间id
            room.RoomName = gaiaRoom.GUID;
            room.Walls = new List<CADWall>();

            foreach (GaiaWall item in gaiaRoom.GetWalls())
            {
                CADWall wall = new CADWall();
                // A wall starting at (1.2, 0, 3.5) becomes interiorBeginX = 12 and interiorBeginY
                // = 35. The Y (height) component is dropped.
                wall.interiorBeginX = item.StartingPoint.X * 10;
                wall.interiorBeginY = item.StartingPoint.Z * 10;

                wall.interiorEndX = item.EndingPoint.X* 10;
                wall.interiorEndY = item.EndingPoint.Z * 10;
                
                room.Walls.Add(wall);
            }

            result.Rooms.Add(room);
        }

        result.LandMarks = new List<CADLandMark>();
        //门窗数据
        List<DoubleFaceAttachment> fanchs = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        foreach (DoubleFaceAttachment item in fanchs)
        {

            CADLandMark landMark = new CADLandMark();

            // Type codes: Door 0, Window 1, Background 6. Any other attachment type keeps whatever
            // CurrentType a new CADLandMark starts with.
            if (item.Type == AttachmentType.Window)
            {
                landMark.CurrentType = 1;
            }
            else if (item.Type == AttachmentType.Door)
            {
                landMark.CurrentType = 0;
            }
            else if (item.Type == AttachmentType.Background)
            {
                landMark.CurrentType = 6;
            }
            

            // The front-face GUID is checked first, and the back face is used only when the front
            // GUID is null or empty. If both are empty, the landmark keeps its initial centre and
            // rotation, but its size is still filled below.
            if (item.AttachedWallFaceGUID != null && item.AttachedWallFaceGUID.Length > 0)
            { 
                //附着在正面墙体上
                GaiaWall gaiaWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(item.AttachedWallFaceGUID);
                Vector2 begin = new Vector2(gaiaWall.StartingPoint.ToVector3().x, gaiaWall.StartingPoint.ToVector3().z);
                Vector2 end = new Vector2(gaiaWall.EndingPoint.ToVector3().x, gaiaWall.EndingPoint.ToVector3().z);                
                // The rotation is the wall line's angle in the XZ plane, truncated to an int, plus
                // 180. For example, an angle of 90.7 gives 90 + 180 = 270.
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(begin, end);

                // Vector3.MoveTowards walks from the wall's start toward its end by the face
                // offset and stops at the end point. An offset longer than the wall therefore
                // places the landmark at the wall's end.
                Vector3 point = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), (float)item.OffsetOfFaceWallLineStartingPoint);

                landMark.CentralX = (point.x) * 10;
                landMark.CentralY = (point.z) * 10;
                landMark.RotationAngle = (int)angle + 180;

            }
            else if (item.AttachedWallBackGUID != null && item.AttachedWallBackGUID.Length > 0)
            {
                //附着在背面墙体上
                GaiaWall gaiaWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(item.AttachedWallBackGUID);
                // Same calculation as the front-face branch, but it uses the back-face offset
                // measured from the same starting point of the wall.
                Vector2 begin = new Vector2(gaiaWall.StartingPoint.ToVector3().x, gaiaWall.StartingPoint.ToVector3().z);
                Vector2 end = new Vector2(gaiaWall.EndingPoint.ToVector3().x, gaiaWall.EndingPoint.ToVector3().z);
                
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(begin, end);

                Vector3 point = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), (float)item.OffsetOfBackWallLineStartingPoint);

                landMark.CentralX = (point.x) * 10;
                landMark.CentralY = (point.z) * 10;
                landMark.RotationAngle = (int)angle + 180;
            }

            // Sizes are scaled by 10 and then truncated, so a length of 0.85 becomes 8.5 and then
            // 8.
            landMark.CurrentLen = (int)(item.Specification.Length * 10);
            landMark.CurrentWidth = (int)(item.Specification.Width * 10);

            result.LandMarks.Add(landMark);
        }

        //垭口和洞口数据
        List<RoomFloorMark> roomFloorMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();

        foreach (RoomFloorMark roomFloorMark in roomFloorMarks)
        {
            CADLandMark landMark = new CADLandMark();
            // Floor mark codes: Openings 7, Floorslot 5, Ditch 2, Hole 3, Pillar 4. An unlisted
            // type leaves CurrentType unchanged.
            switch (roomFloorMark.RoomFloorMarkType)
            {
                case RoomFloorMarkType.Openings:
                    landMark.CurrentType = 7;
                    break;
                case RoomFloorMarkType.Floorslot:
                    landMark.CurrentType = 5;
                    break;
                case RoomFloorMarkType.Ditch:
                    landMark.CurrentType = 2;
                    break;
                case RoomFloorMarkType.Hole:
                    landMark.CurrentType = 3;
                    break;
                case RoomFloorMarkType.Pillar:
                    landMark.CurrentType = 4;
                    break;
            }
            landMark.CurrentLen = (int)(roomFloorMark.Specification.Length * 10);
            landMark.CurrentWidth = (int)(roomFloorMark.Specification.Width * 10);
            
            // Floor marks take their position directly from the mark's own x and z, not from a
            // wall, and their rotation is always 0.
            landMark.CentralX = roomFloorMark.Position.x * 10;
            landMark.CentralY = roomFloorMark.Position.z * 10;
            landMark.RotationAngle = 0;

            result.LandMarks.Add(landMark);
        }

        //去掉外墙的输出
        result.ExteriorWalls = new List<CADWall>();
        // Serialises the result with LitJson into a string that is local to this method.
        string cadJsonResult = LitJson.JsonMapper.ToJson(result);
        
    }

    /// <summary>
    /// Builds the full cloud render request and hands its JSON to CSencesController. A room is
    /// processed when it is not deleted and either no room is selected or its GUID is in
    /// currentClickRoomGUID. For each room the steps add data to the same result lists. The sun is
    /// set in a separate loop after the bounding box is computed.
    /// </summary>
    public void CreateCloudRenderResult()
    {


        ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult begin ");
        // Clears the accumulated log text before the logging calls below begin.
        _logStr = string.Empty;
        CloudRenderResult result = new CloudRenderResult();
        string jsonString = null;
        // The camera data is taken first. When isSetQuanJingCamera is set, this step also
        // activates the panorama camera, which is only hidden again at the end of this method.
        SetCloudRenderResultCameraData(result, _3DCamera);

        result.GUID = ShareMethods.currentProgramData.gUID;
        result.ID = ShareMethods.currentProgramData.id;
        result.RoomHeight = ShareMethods.currentProgramData.houseHeight;
        result.Points = new List<CloudRenderPointDto>();
        result.Walls = new List<CloudRenderWallDto>();
        result.Products = new List<CloudRenderProductDto>();
        result.CustomizedLights = new List<CloudRenderLightDto>();
        result.Sun = new CloudRenderSunDto();
        // The sun starts closed. Only SetCloudRenderResultSun switches it on, and only for a room
        // whose sun data is open.
        result.Sun.IsOpen = false;

        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            // currentClickRoomGUID is a string, so Contains is a substring test. When it is empty,
            // no GUID is contained in it, so every logically deleted room is skipped.
            if (roomDto.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(roomDto.gUID))
            {//逻辑删除时，不处理该房间
                continue;
            }
            // When a room is selected, rooms whose GUID is not contained in currentClickRoomGUID
            // are skipped, so the output holds only that room's data.
            if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains(roomDto.gUID))
            {//按房间渲染时，只处理该房间数据
                continue;
            }
            
            // The room's lights are set up with SetLightGObj before the data steps run.
            // closeSetLight is called only after the JSON has been sent.
            SetLightGObj(roomDto, true);

            // RoomGUID is overwritten on each pass, so after the loop it holds the GUID of the
            // last room that was processed.
            result.RoomGUID = roomDto.gUID;
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
            SetCloudRenderResultPointData(result, roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
            SetCloudRenderResultProductData(result, roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
            SetCloudRenderResultWallData(result, roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
            SetCloudRenderResultCeilAndFloorData(result, roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
            SetCloudRenderResultBoDaXianData(result, roomDto);

            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
            SetCloudRenderResultLight(result, roomDto);
            
            ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
            // This step must run after the wall step, because it builds its outline from the Begin
            // points already collected in result.Walls.
            SetCloudRenderResultTiJiaoXianAndDingXian(result, roomDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult RoomCenter ");
        //计算中心点，长度，高度等参数
        if (result.Points != null && result.Points.Count > 0)
        {
            // All four bounds start at the first point so that the comparisons below need no
            // sentinel values. If no points were collected, the size, centre and radius fields are
            // never set.
            float minX, minY, maxX, maxY;
            minX = (float)result.Points[0].X;
            minY = (float)result.Points[0].Y;
            maxX = (float)result.Points[0].X;
            maxY = (float)result.Points[0].Y;
            foreach (CloudRenderPointDto pointDto in result.Points)
            {
                if (minX > pointDto.X)
                {
                    minX = (float)pointDto.X;
                }
                if (minY > pointDto.Y)
                {
                    minY = (float)pointDto.Y;
                }
                if (maxX < pointDto.X)
                {
                    maxX = (float)pointDto.X;
                }
                if (maxY < pointDto.Y)
                {
                    maxY = (float)pointDto.Y;
                }
            }
            // Example: points (0,0), (4,0), (4,3) and (0,3) give FloorLength 4, FloorHeight 3,
            // centre (2, 1.5), and Radius 2.5, which is half the diagonal of the bounding box.
            result.FloorLength = maxX - minX;
            result.FloorHeight = maxY - minY;
            result.CenterX = minX + (maxX - minX) / 2;
            result.CenterY = minY + (maxY - minY) / 2;
            result.Radius = Vector2.Distance(new Vector2(minX, minY), new Vector2(maxX, maxY)) / 2;
        }

        // Uses the same room filter as the first loop. Each qualifying room with an open sun
        // overwrites the Sun fields, so the last such room in RoomList decides the values.
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {

            if (roomDto.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(roomDto.gUID))
            {//逻辑删除时，不处理该房间
                continue;
            }
            if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains(roomDto.gUID))
            {//按房间渲染时，只处理该房间数据
                continue;
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultSun ");
            SetCloudRenderResultSun(result, roomDto);

        }

        // SendMessage is set before serialising so that it is part of the JSON passed to the
        // controller.
        result.SendMessage = "Success";

        jsonString = JsonMapper.ToJson(result);
        CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(jsonString);

        // Undoes the light setup made by SetLightGObj for the processed rooms, after the JSON has
        // already been handed off.
        closeSetLight();

        // Pairs with the camera step: the panorama camera that was activated for this request is
        // hidden again, and the flag is cleared so the next request uses the main camera unless
        // the flag is set again.
        if (isSetQuanJingCamera)
        {           
            isSetQuanJingCamera = false;
            GlobalObject.quanJingXiangJi.SetActive(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCloudRenderResult end ");
    }


    //组合提交线与顶线数据
    private void SetCloudRenderResultTiJiaoXianAndDingXian(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Reads the TiJiaoXian and DingXian products of the selected room's side of each wall. A
        // side is used only when a room is selected: mesh A if that room is the wall's left room,
        // mesh B if it is the right room. With no selection, currentWallMesh stays 0 and nothing
        // is added.
        bool isTiJiaoXian = false;
        bool isDingXian = false;
        foreach (string wallguid in _room.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallguid);
            int currentWallMesh = 0;
            // Here currentClickRoomGUID is compared with == to the neighbouring room GUIDs, not
            // with Contains as in CreateCloudRenderResult.
            if (ShareMethods.currentClickRoomGUID != string.Empty)
            {
                RoomDto _leftRoom = null;
                RoomDto _rightRoom = null;
                ShareMethods.Get2DWallMeshInRoom(wallDto, out _leftRoom, out _rightRoom);

                if (_leftRoom != null && _leftRoom.gUID == ShareMethods.currentClickRoomGUID)
                {
                    currentWallMesh = 1;
                }
                else if (_rightRoom != null && _rightRoom.gUID == ShareMethods.currentClickRoomGUID)
                {
                    currentWallMesh = 2;
                }
            }
            if (currentWallMesh == 1)
            {
                // An ID that is null, empty or "0" counts as no product. When several walls carry
                // one, each later wall overwrites the texture ID and height, so the last wall in
                // WallGUIDList wins.
                if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID != string.Empty && wallDto.WallMeshATiJiaoXianID != "0")
                {
                    isTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                }
                if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID != string.Empty && wallDto.WallMeshADingXianID != "0")
                {
                    isDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                }
            }
            else if (currentWallMesh == 2)
            {
                if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID != string.Empty && wallDto.WallMeshBTiJiaoXianID != "0")
                {
                    isTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                }
                if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID != string.Empty && wallDto.WallMeshBDingXianID != "0")
                {
                    isDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                }
            }
        }

        // Builds a closed outline from the Begin point of every wall in cloudRender.Walls, which
        // holds the walls collected so far for all processed rooms. The 2D (x, y) points become 3D
        // points (x, 0, y).
        if (isDingXian)
        {
            List<Vector2> siteList = new List<Vector2>();
            foreach (CloudRenderWallDto pointDto in cloudRender.Walls)
            {
                Vector2 _vector = new Vector2((float)pointDto.BeginX, (float)pointDto.BeginY);
                siteList.Add(_vector);
            }

            // If the outline is clockwise, the points keep their order; otherwise they are
            // reversed, which flips the winding. Example with begin points A, B, C: the clockwise
            // result is A, B, C, A, and the counter-clockwise result is C, B, A, C.
            bool isClockWise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(siteList);

            List<CloudRenderPointDto> pointDtoList = new List<CloudRenderPointDto>();
            if (isClockWise)
            {
                foreach (CloudRenderWallDto wallDto in cloudRender.Walls)
                {
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = wallDto.BeginX;
                    pointDto.Y = 0;
                    pointDto.Z = wallDto.BeginY;
                    pointDtoList.Add(pointDto);
                    // After the last wall is added, its successor, the first wall's begin point,
                    // is added again so that the outline closes on itself.
                    if (wallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        CloudRenderWallDto wallDtoLast = cloudRender.Walls[0];
                        CloudRenderPointDto pointDtoLast = new CloudRenderPointDto();
                        pointDtoLast.X = wallDtoLast.BeginX;
                        pointDtoLast.Y = 0;
                        pointDtoLast.Z = wallDtoLast.BeginY;
                        pointDtoList.Add(pointDtoLast);
                    }
                }
            }
            else
            {
                for (int i = cloudRender.Walls.Count - 1; i >= 0; i--)
                {
                    CloudRenderWallDto wallDto = cloudRender.Walls[i];
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = wallDto.BeginX;
                    pointDto.Y = 0;
                    pointDto.Z = wallDto.BeginY;
                    pointDtoList.Add(pointDto);
                    // In the reversed walk, the first wall is reached last. The last wall's begin
                    // point is then added again to close the outline.
                    if (wallDto == cloudRender.Walls[0])
                    {
                        CloudRenderWallDto wallDtoLast = cloudRender.Walls[cloudRender.Walls.Count - 1];
                        CloudRenderPointDto pointDtoLast = new CloudRenderPointDto();
                        pointDtoLast.X = wallDtoLast.BeginX;
                        pointDtoLast.Y = 0;
                        pointDtoLast.Z = wallDtoLast.BeginY;
                        pointDtoList.Add(pointDtoLast);
                    }
                }
            }
            cloudRender.DingXianPoints = pointDtoList;
        }

        // Same outline construction as for DingXian, built as its own list and stored in
        // TiJiaoXianPoints. If cloudRender.Walls is empty, both lists come out empty.
        if (isTiJiaoXian)
        {
            List<Vector2> siteList = new List<Vector2>();
            foreach (CloudRenderWallDto pointDto in cloudRender.Walls)
            {
                Vector2 _vector = new Vector2((float)pointDto.BeginX, (float)pointDto.BeginY);
                siteList.Add(_vector);
            }

            bool isClockWise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(siteList);

            List<CloudRenderPointDto> pointDtoList = new List<CloudRenderPointDto>();
            if (isClockWise)
            {
                foreach (CloudRenderWallDto wallDto in cloudRender.Walls)
                {
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = wallDto.BeginX;
                    pointDto.Y = 0;
                    pointDto.Z = wallDto.BeginY;
                    pointDtoList.Add(pointDto);
                    if (wallDto == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        CloudRenderWallDto wallDtoLast = cloudRender.Walls[0];
                        CloudRenderPointDto pointDtoLast = new CloudRenderPointDto();
                        pointDtoLast.X = wallDtoLast.BeginX;
                        pointDtoLast.Y = 0;
                        pointDtoLast.Z = wallDtoLast.BeginY;
                        pointDtoList.Add(pointDtoLast);
                    }
                }
            }
            else
            {
                for (int i = cloudRender.Walls.Count - 1; i >= 0; i--)
                {
                    CloudRenderWallDto wallDto = cloudRender.Walls[i];
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    pointDto.X = wallDto.BeginX;
                    pointDto.Y = 0;
                    pointDto.Z = wallDto.BeginY;
                    pointDtoList.Add(pointDto);
                    if (wallDto == cloudRender.Walls[0])
                    {
                        CloudRenderWallDto wallDtoLast = cloudRender.Walls[cloudRender.Walls.Count - 1];
                        CloudRenderPointDto pointDtoLast = new CloudRenderPointDto();
                        pointDtoLast.X = wallDtoLast.BeginX;
                        pointDtoLast.Y = 0;
                        pointDtoLast.Z = wallDtoLast.BeginY;
                        pointDtoList.Add(pointDtoLast);
                    }
                }
            }
            cloudRender.TiJiaoXianPoints = pointDtoList;
        }
    }


    //组合太阳光数据，进去之前数据检验是否通过
    private void SetCloudRenderResultSun(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Returns without touching cloudRender when the room or its sun data is null, or when the
        // sun is closed. In that case Sun.IsOpen keeps its current value.
        if (_room == null || _room.sunDto == null)
        {
            return;
        }
        if (_room.sunDto == null || _room.sunDto.isOpen == false)
        {
            return;
        }
        cloudRender.Sun.IsOpen = true;
        // A status of 1 marks the sun as AM; any other status, including 0, marks it as not AM.
        if (_room.sunDto.status == 1)
        {
            cloudRender.Sun.IsAM = true;
        }
        else
        {
            cloudRender.Sun.IsAM = false;
        }
        double xSite = 0;
        double ySite = 0;
        // The coordinate is read as "x_y", and each part is divided by ShareMethods.exceptNum. For
        // example, "350_120" gives X = 350 / exceptNum. A null coordinate, or one with no
        // underscore, leaves the sun at x = 0 and z = 0.
        if (_room.sunDto.coordinate != null && _room.sunDto.coordinate.Split('_').Length >= 2)
        {
            xSite = (double.Parse(_room.sunDto.coordinate.Split('_')[0])) / ShareMethods.exceptNum;
            ySite = (double.Parse(_room.sunDto.coordinate.Split('_')[1])) / ShareMethods.exceptNum;
        }

        cloudRender.Sun.Position = new CloudRenderPointDto();
        cloudRender.Sun.Position.X = xSite;
        // The height comes from marginFloor, divided by both exceptNum and furnitureScale. The 2D
        // y coordinate goes into Z.
        cloudRender.Sun.Position.Y = _room.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        cloudRender.Sun.Position.Z = ySite;
        cloudRender.Sun.waiJing = _room.sunDto.waiJing;//外景

    }

    //组合灯光数据
    private void SetCloudRenderResultLight(CloudRenderResult cloudRender, RoomDto _room)
    {
        // A room without added lights contributes nothing. Otherwise, one CloudRenderLightDto is
        // appended per LightDto, in list order.
        if (_room.addLightList == null || _room.addLightList.Count <= 0)
        {
            return;
        }

        foreach (LightDto lightDto in _room.addLightList)
        {
            CloudRenderLightDto _lightDto = new CloudRenderLightDto();
            // lightType must parse as an int, and size must be "length_width" with both parts
            // numeric. There is no check before parsing, so a malformed value throws and stops the
            // whole request.
            _lightDto.LightType = int.Parse(lightDto.lightType);
            _lightDto.Length = double.Parse(lightDto.size.Split('_')[0]);
            _lightDto.Width = double.Parse(lightDto.size.Split('_')[1]);

            double xSite = 0;
            // The light's height is computed in the same way as the sun's: marginFloor / exceptNum
            // / furnitureScale. When the coordinate is missing, x and z stay 0 while the height is
            // kept.
            double ySite = lightDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            double zSite = 0;

            if (lightDto.coordinate != null && lightDto.coordinate.Split('_').Length >= 2)
            {
                xSite = (double.Parse(lightDto.coordinate.Split('_')[0])) / ShareMethods.exceptNum;                
                zSite = (double.Parse(lightDto.coordinate.Split('_')[1])) / ShareMethods.exceptNum;

            }

            _lightDto.Pointion = new CloudRenderPointDto();
            _lightDto.Pointion.X = xSite;
            _lightDto.Pointion.Y = ySite;
            _lightDto.Pointion.Z = zSite;

            _lightDto.Brightness = lightDto.brightness;
            _lightDto.Color = lightDto.color;
            _lightDto.RotateAngle = new CloudRenderRotateAngle();
            _lightDto.RotateAngle.X = lightDto.angleX;
            // Types "201" and "202" get their Y rotation turned by 180; every other type keeps
            // lightDto.angle as it is.
            if (lightDto.lightType == "201" || lightDto.lightType == "202")
            {
                _lightDto.RotateAngle.Y = (lightDto.angle + 180 );
            }
            else
            {
                _lightDto.RotateAngle.Y = lightDto.angle;
            }
            
            _lightDto.RotateAngle.Z = lightDto.angleZ;
            //激光灯光没有第二个点
            if (lightDto.lightType != "201" && lightDto.lightType != "202" && lightDto.lightType != "203")
            {
                // The target point is the "VectorPoint" child under the light object's first
                // child. Setting parent to null keeps its world position, so localPosition reads
                // as world coordinates. Putting it back under the same child keeps it where it
                // was.
                GameObject lightObj = ShareMethods.getLightGObjByname(lightDto.GUID); 
                GameObject vectorPoint = ShareMethods.GetSubGameObjectBySubName(lightObj.transform.GetChild(0).gameObject, "VectorPoint"); ;

                vectorPoint.transform.parent = null;
                _lightDto.targetPointion = new CloudRenderPointDto();
                _lightDto.targetPointion.X = vectorPoint.transform.localPosition.x;
                _lightDto.targetPointion.Y = vectorPoint.transform.localPosition.y;
                _lightDto.targetPointion.Z = vectorPoint.transform.localPosition.z;
                vectorPoint.transform.parent = lightObj.transform.GetChild(0);
            }

            cloudRender.CustomizedLights.Add(_lightDto);

        }

    }

    //组合相机数据，进去之前数据检验是否通过
    private void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, GameObject mainCamera)
    {
        // The panorama camera is activated here and stays active until CreateCloudRenderResult
        // hides it after sending.
        if (isSetQuanJingCamera)
        {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }

        cloudRender.CameraCoordinate = new CloudRenderPointDto();
        if (isSetQuanJingCamera)
        {
            // With the panorama camera flag set, only the position comes from quanJingXiangJi.
            // Rotation, field of view and near clip plane are always read from mainCamera.
            cloudRender.CameraCoordinate.X = GlobalObject.quanJingXiangJi.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = GlobalObject.quanJingXiangJi.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = GlobalObject.quanJingXiangJi.transform.localPosition.z;
        }
        else
        {
            cloudRender.CameraCoordinate.X = mainCamera.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = mainCamera.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = mainCamera.transform.localPosition.z;
        }


        cloudRender.CameraAngleRotate = new CloudRenderRotateAngle();
        // eulerAngles are in degrees, in the range 0 to 360, so a small negative tilt is reported
        // as an angle just below 360.
        cloudRender.CameraAngleRotate.X = mainCamera.transform.localRotation.eulerAngles.x;
        cloudRender.CameraAngleRotate.Y = mainCamera.transform.localRotation.eulerAngles.y;
        cloudRender.CameraAngleRotate.Z = mainCamera.transform.localRotation.eulerAngles.z;

        cloudRender.CameraFieldOfView = mainCamera.GetComponent<Camera>().fieldOfView;
        cloudRender.CameraClippingPlanes = mainCamera.GetComponent<Camera>().nearClipPlane;

    }

    //组合点数据，进去之前数据检验是否通过
    private void SetCloudRenderResultPointData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Appends this room's outline to cloudRender.Points. Either the convex hull's points are
        // used, or each room point is checked and possibly replaced by the mesh corners of a wall
        // that leaves the room.
        List<RoomWallDto> wallEndList = new List<RoomWallDto>();
        List<RoomWallDto> wallBeginList = new List<RoomWallDto>();

        // pointArr keeps the same order as PointGUIDList, so the indices returned by the hull can
        // be mapped back to GUIDs.
        Vector2[] pointArr = new Vector2[_room.PointGUIDList.Count];
        int _index = 0;
        foreach (string pointGUIDTemp in _room.PointGUIDList)
        {
            RoomPointDto tempRoomPointDto = ShareMethods.GetPointDataByGUID(pointGUIDTemp);
            Vector2 roomPoint = new Vector2((float)tempRoomPointDto.x, (float)tempRoomPointDto.y);
            pointArr[_index] = roomPoint;
            _index++;
        }
        int[] convexHullPoint;
        int returnPointsCount;
        ConvexHull.Create2D(pointArr, out convexHullPoint, out returnPointsCount, 1e-05f);

        // When the third out value of Create2D is 2, only the hull points are emitted, each
        // divided by exceptNum. Any other value falls through to the per-point check.
        if (pointArr != null && convexHullPoint != null && returnPointsCount == 2)
        {
            for (int i = 0; i < convexHullPoint.Length; i++)
            {
                RoomPointDto roomPointDtoConvex = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[convexHullPoint[i]]);
                CloudRenderPointDto pointDtoConvex = new CloudRenderPointDto();
                float floatX = (float)(roomPointDtoConvex.x) / exceptNum;
                float floatY = (float)(roomPointDtoConvex.y) / exceptNum;
                pointDtoConvex.X = floatX;
                pointDtoConvex.Y = floatY;
                cloudRender.Points.Add(pointDtoConvex);
            }
        }
        else
        {

            int _count = 0;
            foreach (string pointGUIDTemp in _room.PointGUIDList)
            {
                RoomPointDto tempRoomPointDto = ShareMethods.GetPointDataByGUID(pointGUIDTemp);
                Vector2 roomPoint = new Vector2((float)tempRoomPointDto.x, (float)tempRoomPointDto.y);

                RoomPointDto preRoomPostDto = null;
                if (_count == 0)
                {
                    // The previous point wraps around: for the first point, it is the last point
                    // in PointGUIDList. Together, the previous and current points define the line
                    // used in the collinearity test below.
                    preRoomPostDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[_room.PointGUIDList.Count - 1]);
                }
                else if (_room.PointGUIDList.Count - 1 == _count)
                {
                    preRoomPostDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[_count - 1]);
                }
                else
                {
                    preRoomPostDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[_count - 1]);
                }

                Vector2 prevRoomPoint = new Vector2((float)preRoomPostDto.x, (float)preRoomPostDto.y);

                //判断房间点是否独立时的参数
                bool isPoint = true;

                //找出以此点为起点或终点的墙体
                wallBeginList.Clear();
                wallEndList.Clear();
                // Scans every wall in the program, not just this room's walls, for walls that
                // start or end at the current point.
                for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
                {
                    RoomWallDto wallDTO = ShareMethods.currentProgramData.WallList[i];
                    if (wallDTO.BeginPointGUID == pointGUIDTemp)
                    {
                        wallBeginList.Add(wallDTO);
                    }
                    if (wallDTO.EndPointGUID == pointGUIDTemp)
                    {
                        wallEndList.Add(wallDTO);
                    }
                }

                if (wallBeginList.Count > 0)
                {
                    for (int i = 0; i < wallBeginList.Count; i++)
                    {
                        RoomWallDto wallDTO = wallBeginList[i];
                        // A wall whose other end also belongs to this room is skipped; only walls
                        // leading out of the room's point set are considered.
                        if (_room.PointGUIDList.Contains(wallDTO.EndPointGUID))
                        {
                            continue;
                        }
                        RoomPointDto tempRoomPoint = ShareMethods.GetPointDataByGUID(wallDTO.EndPointGUID);
                        Vector2 compareRoomPoint = new Vector2((float)tempRoomPoint.x, (float)tempRoomPoint.y);
                        // If TriangleInPolygonOuter is false for the far end, and the far end is
                        // not on the segment or line through the previous and current points, the
                        // point is replaced by that wall's four mesh corners and the search stops.
                        if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, compareRoomPoint)
                            && !DrawRoomScript.drawRoomScript.shareMathD.isPointOnSegmentOrLine(prevRoomPoint, roomPoint, compareRoomPoint))
                        {
                            isPoint = false;
                            addWallMeshPointToCloudrenderPoints(cloudRender, _room, wallDTO, true);
                            break;
                        }
                    }
                }

                // End walls are checked only when no starting wall has already replaced the point,
                // so at most one wall is expanded per room point.
                if (wallEndList.Count > 0 && isPoint)
                {
                    for (int i = 0; i < wallEndList.Count; i++)
                    {
                        RoomWallDto wallDTO = wallEndList[i];
                        if (_room.PointGUIDList.Contains(wallDTO.BeginPointGUID))
                        {
                            continue;
                        }
                        RoomPointDto tempRoomPoint = ShareMethods.GetPointDataByGUID(wallDTO.BeginPointGUID);
                        Vector2 compareRoomPoint = new Vector2((float)tempRoomPoint.x, (float)tempRoomPoint.y);
                        if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, compareRoomPoint)
                            && !DrawRoomScript.drawRoomScript.shareMathD.isPointOnSegmentOrLine(prevRoomPoint, roomPoint, compareRoomPoint))
                        {
                            isPoint = false;
                            addWallMeshPointToCloudrenderPoints(cloudRender, _room, wallDTO, false);
                            break;
                        }
                    }
                }
                
                // A point that was not replaced is added as it is, divided by exceptNum, and its
                // position in the outline stays the same as in PointGUIDList.
                if (isPoint == true)
                {
                    CloudRenderPointDto pointDto = new CloudRenderPointDto();
                    float floatX = (float)(tempRoomPointDto.x) / exceptNum;
                    float floatY = (float)(tempRoomPointDto.y) / exceptNum;
                    pointDto.X = floatX;
                    pointDto.Y = floatY;
                    cloudRender.Points.Add(pointDto);
                }
                _count++;
            }
        }
    }

    /// <summary>
    /// Adds both sides of the wall as render walls, then four corner points: mesh B before A for a
    /// clockwise begin point or a counter-clockwise end point, otherwise A before B. Within each
    /// mesh, points[1] comes before points[0]. Nothing is added when the wall object is not
    /// found.
    /// </summary>
    private void addWallMeshPointToCloudrenderPoints(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _wall, bool isBeginPoint)
    {
        // The winding comes from the room's point order as composed for this wall, and it decides
        // which mesh's corners are emitted first.
        bool ClockWise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall, _room));

        GameObject _wallObj = ShareMethods.getWallObjectByGUID(_wall.gUID);
        // Both sides of the wall are added as render walls, with side 1 and side 2, before any
        // corner points are written.
        if (_wall != null && _wallObj != null)
        {
            AddCloudRenderResultWall(cloudRender, _room, _wall, _wallObj, 1);
            AddCloudRenderResultWall(cloudRender, _room, _wall, _wallObj, 2);
        }
        if (_wallObj == null)
        {
            return;
        }

        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(_wallObj, "wallmesh_a");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(_wallObj, "wallmesh_b");

        // Both children, "wallmesh_a" and "wallmesh_b", are expected to exist and to carry a
        // WallMeshInfo component. The mesh points' x and z become X and Y directly, without the
        // exceptNum division applied to room points.
        WallMeshInfo wallMeshInfoA = wallMeshA.GetComponent<WallMeshInfo>();
        WallMeshInfo wallMeshInfoB = wallMeshB.GetComponent<WallMeshInfo>();
        if ((isBeginPoint && ClockWise) || (!isBeginPoint && !ClockWise))
        {
            CloudRenderPointDto pointDto1 = new CloudRenderPointDto();
            pointDto1.X = wallMeshInfoB.points[1].x;
            pointDto1.Y = wallMeshInfoB.points[1].z;
            cloudRender.Points.Add(pointDto1);
            CloudRenderPointDto pointDto2 = new CloudRenderPointDto();
            pointDto2.X = wallMeshInfoB.points[0].x;
            pointDto2.Y = wallMeshInfoB.points[0].z;
            cloudRender.Points.Add(pointDto2);
            CloudRenderPointDto pointDto3 = new CloudRenderPointDto();
            pointDto3.X = wallMeshInfoA.points[1].x;
            pointDto3.Y = wallMeshInfoA.points[1].z;
            cloudRender.Points.Add(pointDto3);
            CloudRenderPointDto pointDto4 = new CloudRenderPointDto();
            pointDto4.X = wallMeshInfoA.points[0].x;
            pointDto4.Y = wallMeshInfoA.points[0].z;
            cloudRender.Points.Add(pointDto4);

            // The fill wall is added with 1 in this branch and with 2 in the other, matching the
            // order in which the two meshes' corners were written.
            AddCloudRenderResultFillWall(cloudRender, wallMeshInfoA, wallMeshInfoB, 1);

        }
        else
        {
            wallMeshInfoB = wallMeshB.GetComponent<WallMeshInfo>();
            wallMeshInfoA = wallMeshA.GetComponent<WallMeshInfo>();
            CloudRenderPointDto pointDto1 = new CloudRenderPointDto();
            pointDto1.X = wallMeshInfoA.points[1].x;
            pointDto1.Y = wallMeshInfoA.points[1].z;
            cloudRender.Points.Add(pointDto1);
            CloudRenderPointDto pointDto2 = new CloudRenderPointDto();
            pointDto2.X = wallMeshInfoA.points[0].x;
            pointDto2.Y = wallMeshInfoA.points[0].z;
            cloudRender.Points.Add(pointDto2);
            CloudRenderPointDto pointDto3 = new CloudRenderPointDto();
            pointDto3.X = wallMeshInfoB.points[1].x;
            pointDto3.Y = wallMeshInfoB.points[1].z;
            cloudRender.Points.Add(pointDto3);
            CloudRenderPointDto pointDto4 = new CloudRenderPointDto();
            pointDto4.X = wallMeshInfoB.points[0].x;
            pointDto4.Y = wallMeshInfoB.points[0].z;
            cloudRender.Points.Add(pointDto4);

            AddCloudRenderResultFillWall(cloudRender, wallMeshInfoA, wallMeshInfoB, 2);
        }

    }
}
