/*
 * Builds the wall entries of a CloudRenderResult for one room, reading each wall's scene objects
 * and its RoomWallDto data. SetCloudRenderResultWallData is the entry point. It sends each of the
 * room's own walls through AddCloudRenderResultWall with type 0. It also emits both faces, plus
 * two fill segments, for free-standing walls that no other room owns and that touch none of this
 * room's points. AddCloudRenderResultWall picks the face whose room matches, takes its corner
 * points, clamps height and attaches YaoXian data, then applies texture or custom-image settings
 * and fills doors, windows and holes. The product helpers briefly unparent each scene object, and
 * the window helper briefly moves it, restoring both before the next item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 获取墙里面的mesh墙并 提交限定部分和其它应对数据
    /// </summary>
    private void GetWallMeshInfoAndTiJiaoXianDingXianData(RoomDto _meshARoom, RoomDto _meshBRoom, RoomDto _room, RoomWallDto _roomWall, CloudRenderWallDto _cloudW, GameObject otherWallMeshA, GameObject otherWallMeshB, out WallMeshInfo wmi, out long TextureProductID, out bool isMeshA)
    {
        // Defaults for the no-match case: a null wmi tells AddCloudRenderResultWall to emit
        // nothing for this call.
        wmi = null;
        TextureProductID = 0;
        isMeshA = true;
        // Face A is tested first, so if both mesh rooms equal the room, face A wins and face B is
        // never examined.
        if (_meshARoom != null && _meshARoom.gUID == _room.gUID)
        {
            isMeshA = true;
            wmi = otherWallMeshA.GetComponent<WallMeshInfo>();
            // The texture ID string must be non-empty and parse to a positive value; "0" leaves
            // TextureProductID at 0, and a non-numeric string makes long.Parse throw.
            if (_roomWall.WallmeshATextureID != null && _roomWall.WallmeshATextureID.Length > 0 && long.Parse(_roomWall.WallmeshATextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshATextureID);
            }
        }
        else if (_meshBRoom != null && _meshBRoom.gUID == _room.gUID)
        {
            isMeshA = false;
            // Face B is chosen only when face A did not match; its texture string goes through the
            // same positive-value test.
            wmi = otherWallMeshB.GetComponent<WallMeshInfo>();
            if (_roomWall.WallmeshBTextureID != null && _roomWall.WallmeshBTextureID.Length > 0 && long.Parse(_roomWall.WallmeshBTextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshBTextureID);
            }
        }
    }
    /// <summary>
    /// Converts each live door on the wall into a CloudRenderProductDto and appends it to the
    /// caller's list, which AddCloudRenderResultWall creates empty just before this call.
    /// </summary>
    private void GetWallDoorList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallDoorList)
    {
        foreach (var _wall_door in _roomWall.WallDoorList)
        {
            // Items flagged with DeleteStatus 1 are skipped entirely and never looked up in the
            // scene.
            if (_wall_door.DeleteStatus == 1)
            {
                continue;
            }
            GameObject wallDoorobj = ShareMethods.GetProduct3DGObj(_wall_door.gUID);

            #region  old
            // While the object has no parent, Unity's localPosition, localRotation and localScale
            // equal its world values, so all values below are world-space; the parent is restored
            // at the end of the loop body.
            GameObject wallDoorParent = null;
            if (wallDoorobj != null && wallDoorobj.transform.parent != null)
            {
                wallDoorParent = wallDoorobj.transform.parent.gameObject;
                wallDoorobj.transform.parent = null;
            }
            CloudRenderProductDto cloudwall_door_dto = new CloudRenderProductDto();
            // originalSize is split on '_' as length_width_height, e.g. "900_240_2100" gives
            // Length 900, Width 240, Height 2100; this parsing runs before the scene-object check
            // and throws if there are fewer than three parts.
            cloudwall_door_dto.ProductID = long.Parse(_wall_door.doorProductID);
            cloudwall_door_dto.Length = double.Parse(_wall_door.originalSize.Split('_')[0]);
            cloudwall_door_dto.Width = double.Parse(_wall_door.originalSize.Split('_')[1]);
            cloudwall_door_dto.Height = double.Parse(_wall_door.originalSize.Split('_')[2]);
            // A DTO is added to the list only when the door has a scene object; otherwise the
            // parsed sizes are discarded.
            if (wallDoorobj != null)
            {
                cloudwall_door_dto.Scale = new CloudRenderScale();
                Products product = CSencesController.Instance.fnGetProducts(_wall_door.doorProductID);
                // For products in category 7305, X scale is negated, and Z keeps its sign when X
                // and Z agree but is negated when they differ: x=1,z=-1 gives X=-1,Z=1; x=-1,z=-1
                // gives X=1,Z=-1.
                if (product.CategoryID == 7305)
                {
                    cloudwall_door_dto.Scale.X = -wallDoorobj.transform.localScale.x;
                    if ((wallDoorobj.transform.localScale.x > 0 && wallDoorobj.transform.localScale.z>0)|| (wallDoorobj.transform.localScale.x < 0 && wallDoorobj.transform.localScale.z < 0))
                    {
                        cloudwall_door_dto.Scale.Z = wallDoorobj.transform.localScale.z ;
                    }else
                    {
                        cloudwall_door_dto.Scale.Z = -wallDoorobj.transform.localScale.z;
                    }
                  }
                else
                {
                    cloudwall_door_dto.Scale.X = wallDoorobj.transform.localScale.x;
                    cloudwall_door_dto.Scale.Z = wallDoorobj.transform.localScale.z;
                }
                cloudwall_door_dto.Scale.Y = wallDoorobj.transform.localScale.y;


                cloudwall_door_dto.Coordinate = new CloudRenderPointDto();
                cloudwall_door_dto.Coordinate.X = wallDoorobj.transform.localPosition.x;
                cloudwall_door_dto.Coordinate.Y = wallDoorobj.transform.localPosition.y;
                cloudwall_door_dto.Coordinate.Z = wallDoorobj.transform.localPosition.z;


                cloudwall_door_dto.RotateAngle = new CloudRenderRotateAngle();
                // eulerAngles are in degrees in the range 0 to 360, read from the detached object,
                // so they describe world rotation.
                cloudwall_door_dto.RotateAngle.X = wallDoorobj.transform.localRotation.eulerAngles.x;
                cloudwall_door_dto.RotateAngle.Y = wallDoorobj.transform.localRotation.eulerAngles.y;
                cloudwall_door_dto.RotateAngle.Z = wallDoorobj.transform.localRotation.eulerAngles.z;
             
          

                cloudwall_door_dto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_wall_door.doorProductID);
                wallDoorList.Add(cloudwall_door_dto);
            }
            // Reattaches the object to the parent it had before detaching, so the scene hierarchy
            // is left as it was found.
            if (wallDoorParent != null)
            {
                wallDoorobj.transform.parent = wallDoorParent.transform;
            }
            #endregion
        }
    }

    /// <summary>
    /// Converts each live window on the wall into a CloudRenderProductDto with scale, position,
    /// rotation, texture and a WaiJingCoordinate chosen by testing probe points against a room
    /// outline.
    /// </summary>
    private void GetWallWindowList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallWindowList)
    {
        // The outline comes from the room at ShareMethods.currentClickRoomGUID, with each point's
        // x and y divided by exceptNum; it is built once and reused for every window.
        List<Vector2> everyPoints = new List<Vector2>();
        RoomDto currentClickRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        foreach (var p in currentClickRoom.PointGUIDList)
        {
            RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(p);
            Vector2 point = new Vector2((float)pointDto.x / exceptNum, (float)pointDto.y / exceptNum);
            everyPoints.Add(point);
        }
        foreach (var _wall_window in _roomWall.WallWindowList)
        {
            if (_wall_window.DeleteStatus == 1)
            {
                continue;
            }
            GameObject wallWindowobj = ShareMethods.GetProduct3DGObj(_wall_window.gUID);
           
            #region  old
            GameObject wallWindowParent = null;
            if (wallWindowobj != null && wallWindowobj.transform.parent != null)
            {
                wallWindowParent = wallWindowobj.transform.parent.gameObject;
                wallWindowobj.transform.parent = null;
            }
            CloudRenderProductDto cloudWindowProductDto = new CloudRenderProductDto();
            // Windows store their product ID in doorProductID; sizes follow the same
            // length_width_height split as doors.
            cloudWindowProductDto.ProductID = long.Parse(_wall_window.doorProductID);
            cloudWindowProductDto.Length = double.Parse(_wall_window.originalSize.Split('_')[0]);
            cloudWindowProductDto.Width = double.Parse(_wall_window.originalSize.Split('_')[1]);
            cloudWindowProductDto.Height = double.Parse(_wall_window.originalSize.Split('_')[2]);
            if (wallWindowobj != null)
            {
                cloudWindowProductDto.Scale = new CloudRenderScale();
                // With FlipStatus "00" or "11", X scale is negated when the Y rotation lies
                // strictly between 45 and 135 or between 225 and 315: 90 negates, while 0, 180 and
                // exactly 45 keep the sign; other FlipStatus values always keep it.
                if (_wall_window.FlipStatus == "00" || _wall_window.FlipStatus == "11")
                {
                    float _wallRotateY = wallWindowobj.transform.localRotation.eulerAngles.y;
                    if ((_wallRotateY > 45 && _wallRotateY < 135) || (_wallRotateY > 225 && _wallRotateY < 315))
                    {
                        cloudWindowProductDto.Scale.X = -wallWindowobj.transform.localScale.x;
                    }
                    else
                    {
                        cloudWindowProductDto.Scale.X = wallWindowobj.transform.localScale.x;
                    }
                }
                else
                {
                    cloudWindowProductDto.Scale.X = wallWindowobj.transform.localScale.x;
                }
                cloudWindowProductDto.Scale.Y = wallWindowobj.transform.localScale.y;
                cloudWindowProductDto.Scale.Z = wallWindowobj.transform.localScale.z;

                cloudWindowProductDto.Coordinate = new CloudRenderPointDto();
                cloudWindowProductDto.Coordinate.X = wallWindowobj.transform.localPosition.x;
                cloudWindowProductDto.Coordinate.Y = wallWindowobj.transform.localPosition.y;
                cloudWindowProductDto.Coordinate.Z = wallWindowobj.transform.localPosition.z;

                // The second '_' field of realSize, divided by 1000, is the probe distance:
                // "1200_240_1500" gives length_ = 0.24.
                string[] Scales = _wall_window.realSize.Split('_');
                float length_ = (float.Parse(Scales[1])) / 1000;
                cloudWindowProductDto.WaiJingCoordinate = new CloudRenderPointDto();
                Products product = CSencesController.Instance.fnGetProducts(_wall_window.doorProductID);
                // Products sorted as defultYangTai always probe at the full distance on each side,
                // whatever ProviderVersion is.
                if (product.proSort == ProduceSortList.defultYangTai)
                {
                    // Translate defaults to Space.Self, so these steps move along the window's own
                    // forward axis: +L records point A, -2L records point B, +L returns it,
                    // leaving a net offset of zero.
                    wallWindowobj.transform.Translate(Vector3.forward * length_);
                    Vector3 wallWindowA = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                    wallWindowobj.transform.Translate(Vector3.forward * (-length_));
                    wallWindowobj.transform.Translate(Vector3.forward * (-length_));
                    Vector3 wallWindowB = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                    wallWindowobj.transform.Translate(Vector3.forward * length_);
                    // The test uses A's x and z as plan coordinates; when it returns false for A,
                    // point B is stored, otherwise point A.
                    if (!ShareMethods.isInPolygonOuterByVecs(everyPoints, new Vector2(wallWindowA.x, wallWindowA.z)))
                    {
                        cloudWindowProductDto.WaiJingCoordinate.X = wallWindowB.x;
                        cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowB.y;
                        cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowB.z;
                    }
                    else
                    {
                        cloudWindowProductDto.WaiJingCoordinate.X = wallWindowA.x;
                        cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowA.y;
                        cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowA.z;
                    }
                }
                else
                {
                    // ProviderVersion 1 probes at half the distance, so 0.24 becomes 0.12 on each
                    // side; the test and selection are the same.
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        wallWindowobj.transform.Translate(Vector3.forward * (length_ / 2));
                        Vector3 wallWindowA = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                        wallWindowobj.transform.Translate(Vector3.forward * (-length_ / 2));
                        wallWindowobj.transform.Translate(Vector3.forward * (-length_ / 2));
                        Vector3 wallWindowB = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                        wallWindowobj.transform.Translate(Vector3.forward * (length_ / 2));
                        if (!ShareMethods.isInPolygonOuterByVecs(everyPoints, new Vector2(wallWindowA.x, wallWindowA.z)))
                        {
                            cloudWindowProductDto.WaiJingCoordinate.X = wallWindowB.x;
                            cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowB.y;
                            cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowB.z;
                        }
                        else
                        {
                            cloudWindowProductDto.WaiJingCoordinate.X = wallWindowA.x;
                            cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowA.y;
                            cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowA.z;
                        }
                    }
                    else
                    {
                        // Any other ProviderVersion probes at the full distance, exactly as the
                        // defultYangTai branch does.
                        wallWindowobj.transform.Translate(Vector3.forward * length_);
                        Vector3 wallWindowA = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                        wallWindowobj.transform.Translate(Vector3.forward * (-length_));
                        wallWindowobj.transform.Translate(Vector3.forward * (-length_));
                        Vector3 wallWindowB = new Vector3(wallWindowobj.transform.localPosition.x, wallWindowobj.transform.localPosition.y, wallWindowobj.transform.localPosition.z);
                        wallWindowobj.transform.Translate(Vector3.forward * length_);
                        if (!ShareMethods.isInPolygonOuterByVecs(everyPoints, new Vector2(wallWindowA.x, wallWindowA.z)))
                        {
                            cloudWindowProductDto.WaiJingCoordinate.X = wallWindowB.x;
                            cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowB.y;
                            cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowB.z;
                        }
                        else
                        {
                            cloudWindowProductDto.WaiJingCoordinate.X = wallWindowA.x;
                            cloudWindowProductDto.WaiJingCoordinate.Y = wallWindowA.y;
                            cloudWindowProductDto.WaiJingCoordinate.Z = wallWindowA.z;
                        }
                    }
                }

                // Rotation is read after the probe moves are undone; translation does not change
                // rotation, so the order does not affect it.
                cloudWindowProductDto.RotateAngle = new CloudRenderRotateAngle();
                cloudWindowProductDto.RotateAngle.X = wallWindowobj.transform.localRotation.eulerAngles.x;
                cloudWindowProductDto.RotateAngle.Y = wallWindowobj.transform.localRotation.eulerAngles.y;
                cloudWindowProductDto.RotateAngle.Z = wallWindowobj.transform.localRotation.eulerAngles.z;
                cloudWindowProductDto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_wall_window.doorProductID);
                wallWindowList.Add(cloudWindowProductDto);
            }
            // Restores the original parent, as in the door helper.
            if (wallWindowParent != null)
            {
                wallWindowobj.transform.parent = wallWindowParent.transform;
            }
            #endregion
        }
    }

    /// <summary>
    /// Converts each live wall hole into a CloudRenderProductDto; the logic matches the door helper
    /// but never mirrors scale.
    /// </summary>
    private void GetWallHoleList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallHoleList)
    {
        foreach (var _wall_hole in _roomWall.WallHoleList)
        {
            if (_wall_hole.DeleteStatus == 1)
            {
                continue;
            }
            // A hole without a scene object still has its sizes parsed but is not added.
            GameObject wallHoleobj = ShareMethods.GetProduct3DGObj(_wall_hole.gUID);

            #region  old
            GameObject wallHoleParent = null;
            if (wallHoleobj != null && wallHoleobj.transform.parent != null)
            {
                wallHoleParent = wallHoleobj.transform.parent.gameObject;
                wallHoleobj.transform.parent = null;
            }
            CloudRenderProductDto cloudWallHoleProductDto = new CloudRenderProductDto();
            cloudWallHoleProductDto.ProductID = long.Parse(_wall_hole.doorProductID);
            cloudWallHoleProductDto.Length = double.Parse(_wall_hole.originalSize.Split('_')[0]);
            cloudWallHoleProductDto.Width = double.Parse(_wall_hole.originalSize.Split('_')[1]);
            cloudWallHoleProductDto.Height = double.Parse(_wall_hole.originalSize.Split('_')[2]);
            if (wallHoleobj != null)
            {
                cloudWallHoleProductDto.Scale = new CloudRenderScale();
                cloudWallHoleProductDto.Scale.X = wallHoleobj.transform.localScale.x;
                cloudWallHoleProductDto.Scale.Y = wallHoleobj.transform.localScale.y;
                cloudWallHoleProductDto.Scale.Z = wallHoleobj.transform.localScale.z;

                cloudWallHoleProductDto.Coordinate = new CloudRenderPointDto();
                cloudWallHoleProductDto.Coordinate.X = wallHoleobj.transform.localPosition.x;
                cloudWallHoleProductDto.Coordinate.Y = wallHoleobj.transform.localPosition.y;
                cloudWallHoleProductDto.Coordinate.Z = wallHoleobj.transform.localPosition.z;

                cloudWallHoleProductDto.RotateAngle = new CloudRenderRotateAngle();
                cloudWallHoleProductDto.RotateAngle.X = wallHoleobj.transform.localRotation.eulerAngles.x;
                cloudWallHoleProductDto.RotateAngle.Y = wallHoleobj.transform.localRotation.eulerAngles.y;
                cloudWallHoleProductDto.RotateAngle.Z = wallHoleobj.transform.localRotation.eulerAngles.z;
                cloudWallHoleProductDto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_wall_hole.doorProductID);
                wallHoleList.Add(cloudWallHoleProductDto);
            }
            if (wallHoleParent != null)
            {
                wallHoleobj.transform.parent = wallHoleParent.transform;
            }
            #endregion
        }
    }

    /// <summary>
    /// Collects every wall to render for _room: first the room's own walls, then free-standing
    /// walls found in currentProgramData.WallList.
    /// </summary>
    private void SetCloudRenderResultWallData(CloudRenderResult cloudRender, RoomDto _room)
    {
        foreach (var _wall_guid in _room.WallGUIDList)
        {
            RoomWallDto _roomWall = ShareMethods.GetWallDataByGUID(_wall_guid);
            GameObject _roomWallGobj = ShareMethods.getWallObjectByGUID(_wall_guid);

            // A wall whose data or scene object cannot be found is skipped silently.
            if (_roomWall == null || _roomWallGobj == null)
            {
                continue;
            }
            // Type 0 passes both mesh rooms, so whichever face belongs to _room becomes the entry.
            AddCloudRenderResultWall(cloudRender, _room, _roomWall, _roomWallGobj, 0);
        }



        //不属于任何其他房间、且与本房间不相连的墙体
        foreach (var _wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (_wallDto.DeleteStatus == 1)
            {
                continue;
            }
            // A candidate is a wall not listed by this room whose begin and end points are both
            // outside the room's point list.
            if (!_room.WallGUIDList.Contains(_wallDto.gUID) && !_room.PointGUIDList.Contains(_wallDto.BeginPointGUID) && !_room.PointGUIDList.Contains(_wallDto.EndPointGUID))
            {
                bool isNotWallPartRoom = true;


                // The wall is excluded if any other non-deleted room lists it; rooms with
                // DeleteStatus 1 and this room itself are ignored.
                foreach (var _roomDto in ShareMethods.currentProgramData.RoomList)
                {
                    if (_roomDto.DeleteStatus == 1 || _roomDto.gUID == _room.gUID)
                    {
                        continue;
                    }
                    else if (_roomDto.WallGUIDList.Contains(_wallDto.gUID))
                    {
                        isNotWallPartRoom = false;
                        break;
                    }
                }
                if ((isNotWallPartRoom == true))
                {
                    RoomPointDto _wPointBegin = ShareMethods.GetPointDataByGUID(_wallDto.BeginPointGUID);
                    RoomPointDto _wPointEnd = ShareMethods.GetPointDataByGUID(_wallDto.EndPointGUID);
                    // Both end points must exist and have DeleteStatus 0 before anything is
                    // emitted for the wall.
                    if (_wPointBegin != null && _wPointEnd != null && _wPointBegin.DeleteStatus == 0 && _wPointEnd.DeleteStatus == 0)
                    {
                        GameObject _roomWallGobj = ShareMethods.getWallObjectByGUID(_wallDto.gUID);

                        if (_wallDto != null && _roomWallGobj != null)
                        {
                            // Type 1 keeps only face A and type 2 only face B; each call adds an
                            // entry only if that face's room resolves to _room, so zero, one or
                            // two entries may result.
                            AddCloudRenderResultWall(cloudRender, _room, _wallDto, _roomWallGobj, 1);
                            AddCloudRenderResultWall(cloudRender, _room, _wallDto, _roomWallGobj, 2);
                        }

                        // The fill segments need both mesh children and both WallMeshInfo
                        // components; if either is missing, the loop moves to the next wall.
                        GameObject wallmesh_aobj = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_a");
                        GameObject wallmesh_bobj = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_b");
                        if (wallmesh_aobj == null || wallmesh_bobj == null)
                        {
                            continue;
                        }
                        WallMeshInfo firstWMi = wallmesh_aobj.GetComponent<WallMeshInfo>();
                        WallMeshInfo secondWMi = wallmesh_bobj.GetComponent<WallMeshInfo>();
                        if (firstWMi == null || secondWMi == null)
                        {
                            continue;
                        }
                        // Two fill walls are added, type 2 (A0 to B1) and then type 1 (B0 to A1),
                        // joining corners across the two faces.
                        AddCloudRenderResultFillWall(cloudRender, firstWMi, secondWMi, 2);
                        AddCloudRenderResultFillWall(cloudRender, firstWMi, secondWMi, 1);
                    }
                }
            }

        }




    }
    /// <summary>
    /// Adds a plain wall segment joining a corner of one face mesh to a corner of the other, with
    /// no texture, products or YaoXian data.
    /// </summary>
    private void AddCloudRenderResultFillWall(CloudRenderResult cloudRender, WallMeshInfo wmiA, WallMeshInfo wmiB, int addType)
    {
        CloudRenderWallDto cloudWall = new CloudRenderWallDto();
        if (addType == 1)
        {
            // Type 1 runs from wmiB corner 0 to wmiA corner 1; plan Y is taken from the world z
            // coordinate.
            cloudWall.BeginX = wmiB.points[0].x;
            cloudWall.BeginY = wmiB.points[0].z;
            cloudWall.EndX = wmiA.points[1].x;
            cloudWall.EndY = wmiA.points[1].z;
            cloudWall.WallLength = Vector3.Distance(wmiB.points[0], wmiA.points[1]);
            // Height is always the distance between wmiA corners 1 and 2, in both branches.
            cloudWall.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        }
        else
        {
            // Any type other than 1 runs from wmiA corner 0 to wmiB corner 1.
            cloudWall.BeginX = wmiA.points[0].x;
            cloudWall.BeginY = wmiA.points[0].z;
            cloudWall.EndX = wmiB.points[1].x;
            cloudWall.EndY = wmiB.points[1].z;
            cloudWall.WallLength = Vector3.Distance(wmiA.points[0], wmiB.points[1]);
            cloudWall.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        }


        #region 门窗逻辑
        // Every list is created empty and the texture is 0, so consumers receive empty collections
        // rather than nulls.
        cloudWall.WallTextureID = 0;
        cloudWall.Doors = new List<CloudRenderProductDto>();
        cloudWall.Windows = new List<CloudRenderProductDto>();
        cloudWall.Holes = new List<CloudRenderProductDto>();
        cloudWall.YaoXians = new List<CloudRenderYaoXianDto>();
        #endregion
        cloudRender.Walls.Add(cloudWall);
    }

    /// <summary>
    /// Builds one CloudRenderWallDto for the face of _roomWall that belongs to _room and appends it
    /// to cloudRender.Walls; addWallMeshType 0 allows either face, 1 only face A, 2 only face B.
    /// </summary>
    private void AddCloudRenderResultWall(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _roomWall, GameObject _roomWallGobj, int addWallMeshType)
    {
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_a");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_b");
        // ProviderVersion 1 requires both mesh children; other versions require only wallmesh_a,
        // so wallMeshB may be null below.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            if (wallMeshA == null || wallMeshB == null)
            {
                return;
            }
        }
        else
        {
            if (wallMeshA == null)
            {
                return;
            }
        }
        
        // Resolves which room each face lies in; GetWallMeshInInRoom results are compared by gUID
        // against _room in the helper.
        RoomDto meshARoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshA);
        RoomDto meshBRoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshB);
        CloudRenderWallDto cloudWall = new CloudRenderWallDto();
        WallMeshInfo wmi = null;
        long TextureProductID = 0;
        bool isMeshA = true;
        // Passing null for one mesh room stops that face from matching, which restricts the lookup
        // to a single face.
        if (addWallMeshType == 1)
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(meshARoom, null, _room, _roomWall, cloudWall, wallMeshA, wallMeshB, out wmi, out TextureProductID, out isMeshA);
        }
        else if (addWallMeshType == 2)
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(null, meshBRoom, _room, _roomWall, cloudWall, wallMeshA, wallMeshB, out wmi, out TextureProductID, out isMeshA);
        }
        else
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(meshARoom, meshBRoom, _room, _roomWall, cloudWall, wallMeshA, wallMeshB, out wmi, out TextureProductID, out isMeshA);
        }
        // When no face belongs to _room, nothing is added for this call.
        if (wmi == null)
        {
            return;
        }
        // The segment runs from corner 3 to corner 2, with x and z as plan coordinates; height is
        // the distance from corner 1 to corner 2.
        cloudWall.BeginX = wmi.points[3].x;
        cloudWall.BeginY = wmi.points[3].z;
        cloudWall.EndX = wmi.points[2].x;
        cloudWall.EndY = wmi.points[2].z;
        cloudWall.WallLength = Vector3.Distance(wmi.points[3], wmi.points[2]);
        cloudWall.WallHigh = Vector3.Distance(wmi.points[1], wmi.points[2]);
        // YaoXian handling runs before the texture step and may lower WallHigh to the lowest
        // YaoXian MarginFloor that passes the face filter.
        SetCloudrenderResultYaoXianData(cloudRender, cloudWall, _roomWall, isMeshA);
        cloudWall.WallTextureID = 0;
        // UV size, rotation and offset are copied only when a positive texture product ID was
        // found and the chosen face has a MyTextureDto.
        if (TextureProductID > 0)
        {
            cloudWall.WallTextureID = CSencesController.Instance.fnGetTextureIDByProductID(TextureProductID + "");
            MyTextureDto myTex = null;
            if (_roomWall.WallMeshATex != null && isMeshA)
            {
                myTex = _roomWall.WallMeshATex;
            }
            else if (_roomWall.WallMeshBTex != null && !isMeshA)
            {
                myTex = _roomWall.WallMeshBTex;
            }
            if (myTex != null)
            {
                double width, height, rotate, offsetX, offsetY;
                GetTexDtoData(myTex, out width, out height, out rotate, out offsetX, out offsetY);
                cloudWall.Width = width;
                cloudWall.Height = height;
                cloudWall.TextureUVRotate = rotate;
                cloudWall.TextureUVXOffset = offsetX;
                cloudWall.TextureUVYOffset = offsetY;
            }
        }
        // Defaults to 0; a matching non-JuZhong custom image below can change it.
        cloudWall.WallCustomType = 0;
        foreach (HouseUsedCustomImage _used in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            // Custom-image records with State 1 are ignored.
            if (_used.State == 1)
            {
                continue;
            }
            if (_used.WallGUID == _roomWall.gUID)
            {
                // JuZhong images on this wall are passed to AddCustomImageToCloud and leave the
                // wall's own texture unchanged.
                if (_used.ShowType == CustomImageType.JuZhong)//门装饰墙体
                {
                    AddCustomImageToCloud(cloudRender, _used);
                }
                else
                {
                    UserCustomImage _userImage = CSencesController.Instance.fnGetUserCustomImageLocal(_used.ImageGUID);
                    // Other show types replace the texture: WallTextureID is reset to 0 and the
                    // image ID, size and type are set; if several records match, the last one
                    // processed wins.
                    if (_userImage.ID != null && long.Parse(_userImage.ID) != 0)
                    {
                        cloudWall.WallTextureID = 0;
                        cloudWall.WallCustomizedImageID = long.Parse(_userImage.ID);
                        cloudWall.Width = _used.Width;
                        cloudWall.Height = _used.Height;
                        switch (_used.ShowType)
                        {
                            // PingPu maps to WallCustomType 1 and ZhengPu to 0; any other show
                            // type keeps the previous value.
                            case CustomImageType.PingPu:
                                cloudWall.WallCustomType = 1;
                                break;
                            case CustomImageType.ZhengPu:
                                cloudWall.WallCustomType = 0;
                                break;
                        }


                    }
                }
            }
        }
        #region 门窗逻辑
        // Doors, windows and holes are each collected into fresh lists before the wall is
        // appended.
        cloudWall.Doors = new List<CloudRenderProductDto>();
        GetWallDoorList(_roomWall, cloudWall.Doors);
        cloudWall.Windows = new List<CloudRenderProductDto>();
        GetWallWindowList(_roomWall, cloudWall.Windows);
        cloudWall.Holes = new List<CloudRenderProductDto>();
        GetWallHoleList(_roomWall, cloudWall.Holes);
        #endregion
        cloudRender.Walls.Add(cloudWall);
    }
    /// <summary>
    /// 得到纹理数据
    /// </summary>
    private void GetTexDtoData(MyTextureDto _texDto, out double width, out double height, out double rotate, out double offsetX, out double offsetY)
    {
        // All outputs start at 0, so a missing or malformed field yields 0 for that value.
        width = 0;
        height = 0;
        rotate = 0;
        offsetX = 0;
        offsetY = 0;
        // TexSize must split into exactly two '_' parts and must not contain "Infinity": "800_600"
        // gives 800 and 600, while "800_600_1" leaves both at 0.
        if (_texDto.TexSize != null && _texDto.TexSize.Split('_').Length == 2 && !_texDto.TexSize.Contains("Infinity"))
        {
            width = double.Parse(_texDto.TexSize.Split('_')[0]);
            height = double.Parse(_texDto.TexSize.Split('_')[1]);
        }
        if (_texDto.TexAngle != 0)
        {
            rotate = _texDto.TexAngle;
        }
        // TexOffset follows the same two-part rule, giving the X and Y UV offsets.
        if (_texDto.TexOffset != null && _texDto.TexOffset.Split('_').Length == 2 && !_texDto.TexOffset.Contains("Infinity"))
        {
            offsetX = double.Parse(_texDto.TexOffset.Split('_')[0]);
            offsetY = double.Parse(_texDto.TexOffset.Split('_')[1]);
        }
    }



    /// <summary>
    /// 设置妖线信息
    /// </summary>
    private void SetCloudrenderResultYaoXianData(CloudRenderResult cloudRender, CloudRenderWallDto _cloudW, RoomWallDto _roomWall, bool isMeshA)
    {
        // For each live YaoXian on the wall's chosen face, builds a CloudRenderYaoXianDto with
        // line points, inner segment and textures, and appends it to _cloudW.YaoXians.
        foreach (var yaoxian in _roomWall.YaoXianList)
        {
            if (yaoxian.DeleteStatus == 1)
            {
                continue;
            }
            // Face filtering uses the lower-cased WallMeshName: names containing "b" are skipped
            // for face A and names containing "a" for face B, so a name containing both letters is
            // skipped on either face.
            if (isMeshA && yaoxian.WallMeshName.ToLower().Contains("b"))
            {
                continue;
            }
            if (!isMeshA && yaoxian.WallMeshName.ToLower().Contains("a"))
            {
                continue;
            }
            // WallHigh is lowered to MarginFloor / exceptNum / furnitureScale when that is
            // smaller, so after the loop it holds the minimum over the lines checked; this runs
            // even for lines skipped later.
            if ((float)_cloudW.WallHigh > yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)
            {
                _cloudW.WallHigh = yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            }
            // The line's mesh is found by GUID under GlobalObject.yaoXianParent; without it the
            // line is skipped.
            GameObject yaoxianGobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoxian.GUID);
            if (yaoxianGobj==null)
            {
                continue;
            }
            MeshFilter yaoXianMeshf= yaoxianGobj.GetComponent<MeshFilter>();

            CloudRenderYaoXianDto cloudYaoX = new CloudRenderYaoXianDto();
            // Mesh vertices, face and MarginFloor are passed to GetYaoXianPoint to produce the
            // point list.
            cloudYaoX.points = GetYaoXianPoint(_roomWall, yaoXianMeshf.mesh.vertices, isMeshA, (float)yaoxian.MarginFloor);


            cloudYaoX.SelfTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yaoxian.YaoXianTex.ProductID);
            // Width is converted by the same divisors as MarginFloor; length is the wall length
            // plus half that width.
            cloudYaoX.YaoXianWidth = yaoxian.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            cloudYaoX.YaoXianLength = (double)_cloudW.WallLength + cloudYaoX.YaoXianWidth / 2.0f;
             
            cloudYaoX.InnerPoints = new List<CloudRenderPointDto>();
            // The inner segment object is found by WallTex.GUID; if it or its MeshFilter is
            // missing, the line is skipped even though its DTO is partly built.
            GameObject innerObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoxian.WallTex.GUID);
            if (innerObj == null)
            {
                continue;
            }
            MeshFilter InnerMeshf = innerObj.GetComponent<MeshFilter>();
            if (InnerMeshf==null)
            {
                continue;
            }
            // Inner points come from vertices 3 and 2; mesh z becomes the DTO's Y and mesh y,
            // raised by half the line width, becomes its Z.
            CloudRenderPointDto cloudYaoXPointA = new CloudRenderPointDto();
            cloudYaoXPointA.X = InnerMeshf.mesh.vertices[3].x;
            cloudYaoXPointA.Y = InnerMeshf.mesh.vertices[3].z;
            cloudYaoXPointA.Z = InnerMeshf.mesh.vertices[3].y + cloudYaoX.YaoXianWidth /2;

            CloudRenderPointDto cloudYaoXPointB = new CloudRenderPointDto();
            cloudYaoXPointB.X = InnerMeshf.mesh.vertices[2].x;
            cloudYaoXPointB.Y = InnerMeshf.mesh.vertices[2].z;
            cloudYaoXPointB.Z = InnerMeshf.mesh.vertices[2].y+ cloudYaoX.YaoXianWidth /2;
            cloudYaoX.InnerPoints.Add(cloudYaoXPointA);
            cloudYaoX.InnerPoints.Add(cloudYaoXPointB);


            // The inner texture is applied only for a ProductID that is non-empty, not "null" in
            // any case, and parses to a non-zero int.
            if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID != string.Empty && yaoxian.WallTex.ProductID.ToLower() != "null" 
                && yaoxian.WallTex.ProductID.Length > 0 && int.Parse(yaoxian.WallTex.ProductID) != 0)
            {
                cloudYaoX.InnerTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yaoxian.WallTex.ProductID);
                double width, height, rotate, offsetX, offsetY;
                GetTexDtoData(yaoxian.WallTex, out width, out height, out rotate, out offsetX, out offsetY);
                cloudYaoX.InnerWallTextureLength = width;
                cloudYaoX.InnerWallTextureWidth = height;
                cloudYaoX.InnerWallTextureUVRotate = rotate;
                cloudYaoX.InnerWallTextureUVX = offsetX;
                cloudYaoX.InnerWallTextureUVY = offsetY;
            }
            foreach (HouseUsedCustomImage _used in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (_used.State == 1)
                {
                    continue;
                }
                // Custom images apply when BelongCategory is "yaoxianfenqu" and the record's
                // WallGUID contains the inner segment GUID, ignoring case.
                if (_used.BelongCategory == "yaoxianfenqu"&& _used.WallGUID.ToLower().Contains(yaoxian.WallTex.GUID.ToLower()))
                {
                    if (_used.ShowType == CustomImageType.JuZhong)
                    {
                        AddCustomImageToCloud(cloudRender, _used);
                    }
                    else
                    {
                        UserCustomImage _userImage = CSencesController.Instance.fnGetUserCustomImageLocal(_used.ImageGUID);
                        // Non-JuZhong images override the inner texture size with the image's
                        // width and height; PingPu sets type 1 and ZhengPu type 0.
                        if (_userImage.ID != null && long.Parse(_userImage.ID) != 0) 
                        {
                            cloudYaoX.WallCustomType = 0;
                            cloudYaoX.WallCustomizedImageID = long.Parse(_userImage.ID);
                            cloudYaoX.InnerWallTextureLength = _used.Width;
                            cloudYaoX.InnerWallTextureWidth = _used.Height;
                            switch (_used.ShowType)
                            {
                                case CustomImageType.PingPu:
                                    cloudYaoX.WallCustomType = 1;
                                    break;
                                case CustomImageType.ZhengPu:
                                    cloudYaoX.WallCustomType = 0;
                                    break;
                            }
                         
                        }
                    }
                }
            }
            cloudYaoX.InnerLength = _cloudW.WallLength;
            // The height above the line is houseHeight minus (MarginFloor + Width/2) / k, where k
            // = exceptNum × furnitureScale; houseHeight is scaled up by k before the subtraction.
            // With houseHeight 2.8, k 1000, MarginFloor 2400 and Width 100, InnerWidth is 2.8 −
            // 2.45 = 0.35.
            cloudYaoX.InnerWidth = (ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale - yaoxian.MarginFloor - (yaoxian.Width / 2)) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            // AddCloudRenderResultWall does not create this list, so it is created on the first
            // line added.
            if (_cloudW.YaoXians == null)
            {
                _cloudW.YaoXians = new List<CloudRenderYaoXianDto>();
            }
            _cloudW.YaoXians.Add(cloudYaoX);
        }
    }
}
