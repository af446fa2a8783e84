/*
 * Snaps doors, windows and wall holes onto walls of the current plan and finishes furniture drags
 * by snapping products to room walls, testing overlaps, stacking products on one another and
 * recording room membership. Each wall snap projects the object's local position onto undeleted
 * wall segments through shareMathD, then rewrites position, rotation, parent and the wall's
 * opening lists before CHouse3D regenerates wall meshes. Positions are stored as "x_y" coordinate
 * strings and mirrored between 2D and 3D by ShareMethods.exceptNum. MoveProductEnd fills
 * moveFurData and intersectReferDto for SetFurnitureAlignLocation, and
 * checkFurnitureIsAdsorbentWall fills the fields deleteMoveProduct reads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dest.Math;
/// <summary>
/// Unity component that publishes itself through the static cHouse2D field. Other scripts reach the
/// placement and drag-end methods through that field. If several instances exist, the one whose
/// Awake ran last is the one published.
/// </summary>
public class CHouse2D : MonoBehaviour
{
    #region 参数声明
    /// <summary>
    /// 墙面的后缀贴图
    /// </summary>
    public Texture textMenTop;
    /// <summary>
    /// 墙面背景的贴图
    /// </summary>
    public Texture textChuangTop;
    /// <summary>
    /// 墙面的贴图
    /// </summary>
    public GameObject _2DTopImage;
    /// <summary>
    /// Found on the HouseAnchor object in Start. Its houseParent transform is the space into which
    /// collider bounds are converted before wall and room tests, so those methods need Start to
    /// have run.
    /// </summary>
    private DrawRoomScript drawRoomScript;
    public Texture textProductTop;//产品白色的
    /// <summary>
    /// Filled in Start from the scene object named CHouse3D. The wall-mesh rebuilds in this class
    /// go through the static CHouse3D.cHouse3D instance.
    /// </summary>
    public CHouse3D cHouse3D;
    /// <summary>
    /// Assigned in Awake, so it is valid for other scripts only after this component has woken.
    /// </summary>
    public static CHouse2D cHouse2D;
    /// <summary>
    /// 这个是屏幕分辨率适配比例
    /// </summary>
    public float ScreenWidthScale;
    /// <summary>
    /// 这个是屏幕分辨率适配比例
    /// </summary>
    public float ScreenHeightScale;
    /// <summary>
    /// 加载中显示的模拟加载方块的东西
    /// </summary>
    public GameObject gaTEST; 
    /// <summary>
    /// 加载中显示的模拟加载方块的东西
    /// </summary>
    public GameObject gaLoadingBox;
    /// <summary>
    /// ga2D盒子
    /// </summary>
    public GameObject ga2DBox;
    /// <summary>
    /// 所有门窗加载中的模拟方块的集合
    /// </summary>
    public List<GameObject> gaLoadBox2DList = new List<GameObject>();
    #region 初始化门和窗的位置
    /// <summary>
    /// 所有门窗的集合
    /// </summary>
    private Dictionary<string, List<GameObject>> allwindoorDics;
    /// <summary>
    /// 所有挂装饰画的距离地面的距离的集合
    /// </summary>
    private Dictionary<string, float> allguashiDics;
    #endregion
    /// <summary>
    /// 加载中显示的Loading图片
    /// </summary>
    public Texture loading321;
    #endregion
    
    /// <summary>
    /// On platforms other than iOS and Android both scale factors stay at 1. On those two platforms
    /// they are the real screen size divided by the design size held in ShareMethods. For example,
    /// a 2048-pixel-wide screen against a 1024 design width gives a ScreenWidthScale of 2.
    /// </summary>
    void Awake()
    {
        if (!ShareMethods.isIOSandAndroid())
        {
            ScreenWidthScale = 1;
            ScreenHeightScale = 1;
        }
        else
        {
            // 这个设计比例需要根据设计分辨率计算适配比例，安卓和IOS在获取容器信息是有区别的
            ScreenWidthScale = Screen.width / ShareMethods.iOSDefScreenWidth;
            ScreenHeightScale = Screen.height / ShareMethods.iOSDefScreenHeight;
        }
            
        // Published after the scale factors are computed, so any reader of CHouse2D.cHouse2D sees
        // them already set.
        cHouse2D = this;
    }

    // Use this for initialization
    void Start()
    {
        // Both references are looked up once, by scene object name. The HouseAnchor and CHouse3D
        // objects, with their components, must exist when Start runs.
        drawRoomScript = GameObject.Find("HouseAnchor").GetComponent<DrawRoomScript>();
        cHouse3D = GameObject.Find("CHouse3D").GetComponent<CHouse3D>();
        
    }

    /// <summary>
    /// Snaps a door or window onto the first wall in WallList order whose perpendicular foot lies
    /// within 120 units of the object's local position; it does not search for the nearest wall. On
    /// success the object moves to the foot point, is turned along the wall and is reparented under
    /// that wall's scene object. If no wall qualifies, the object is destroyed and false is
    /// returned, so callers must not keep using doorOrWin after a false result.
    /// </summary>
    public bool CheckDoorOrWinLoadingBoxWall(GameObject doorOrWin)
    {
        // Snap radius, in the same units as the wall point coordinates. A wall further away than
        // this cannot take the object.
        float maxDistance = 120;
        bool isRight = false;
        //开始计算与每个wall的最短的距离面，判断和与
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            // Null walls and walls flagged DeleteStatus 1 are passed over, so removed walls never
            // capture an opening.
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto points01; RoomPointDto points02;
            // The wall's two end points come back as out parameters and define the segment used
            // for the projection below.
            ShareMethods.GetWallBeginAndEndPoint(wall, out points01, out points02);

            //这里是walldata.realsize乘以1000，由于之前保存的那么墙厚都乘以10了，还需要在乘以10才是真正的厘米
            //首先计算km的直线方程
            Vector2 furGirds_Paras1 = new Vector2((float)points01.x, (float)points01.y);
            Vector2 furGirds_Paras2 = new Vector2((float)points02.x, (float)points02.y);
            // Only x and y of the local position take part in the projection. The z value is
            // carried over unchanged when the object is moved.
            Vector2 furGirds_Paras = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);
            // Distance from the object to that foot point, which is compared with maxDistance.
            float Dis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(furPoints, furGirds_Paras);
            //门或者床允许四个点距离中心线的最大距离
            if (Dis < maxDistance)
            {
                doorOrWin.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWin.transform.localPosition.z);//贴墙
                // anglefromLine gives the wall direction in degrees. Adding 180 turns the object
                // to face the other way along the wall; for example, a wall at 30 degrees yields a
                // rotation of 210.
                float angles = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(furGirds_Paras1, furGirds_Paras2); //计算角度
                angles += 180;
                // Unlike the other snapping methods, this one turns 90 degrees about Y as well as
                // applying the wall angle about Z.
                doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, angles));
                isRight = true;


                // The wall's scene object. When it is found, the opening becomes its child, so a
                // transform change on the wall carries the opening with it.
                GameObject w3DMData = ShareMethods.GetWallGObj(wall);
                if (doorOrWin != null && w3DMData != null)
                {
                    doorOrWin.transform.parent = w3DMData.transform;
                }

                // Stops at the first wall within range. When two walls are both within 120 units,
                // the one listed earlier in WallList wins even if the other is closer.
                break;
            }
        }
        if (!isRight)
        {
            // An object that fits no wall is removed from the scene rather than left unattached.
            GameObject.Destroy(doorOrWin);
        }
        return isRight;
    }
    /// <summary>
    /// 检查门窗要加入的墙体
    /// </summary>
    /// <param name="doorOrWin"></param>
    /// <returns></returns>
    public bool CheckDoorOrWinAdsorptionWall(GameObject doorOrWin, bool isDoor,Products proDto)
    {
        // Uses the same first-within-120-units wall search as CheckDoorOrWinLoadingBoxWall, but on
        // success it also creates the data record. That record is a RoomWallDoorDto or
        // RoomWallWindowDto appended to the wall's list, with sizes copied from the product's
        // first model, plus a FurnitureInfo3D marking the object as type 1 (door) or 2 (window).
        // proDto.ModelList must hold at least one entry. On failure the object is destroyed and
        // false is returned.
        float maxDistance = 120;
        bool isRight = false;
        //开始计算与每个wall的最短的距离面，判断和与
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            // Deleted walls (DeleteStatus 1) are passed over and cannot receive the new opening.
            if (wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto points01; RoomPointDto points02;
            ShareMethods.GetWallBeginAndEndPoint(wall, out points01, out points02);

            //这里是walldata.realsize乘以1000，由于之前保存的那么墙厚都乘以10了，还需要在乘以10才是真正的厘米
            //首先计算km的直线方程
            Vector2 furGirds_Paras1 = new Vector2((float)points01.x, (float)points01.y);
            Vector2 furGirds_Paras2 = new Vector2((float)points02.x, (float)points02.y);
            Vector2 furGirds_Paras = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);
            float Dis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(furPoints, furGirds_Paras);
            //门或者床允许四个点距离中心线的最大距离
            if (Dis < maxDistance)
            {
                doorOrWin.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWin.transform.localPosition.z);//贴墙
                float angles = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(furGirds_Paras1, furGirds_Paras2); //计算角度
                angles += 180;
                // Only the Z rotation is set here: the wall angle plus 180 degrees.
                doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angles));
                isRight = true;

                GameObject w3DMData = ShareMethods.GetWallGObj(wall);

                if (isDoor)
                {
                    RoomWallDoorDto roomDoorDto = new RoomWallDoorDto();
                    // The record's gUID is the object's name. searchDoorFromData,
                    // searchWindowFromData and the name.Contains checks in the refresh methods
                    // rely on this link between object and record.
                    roomDoorDto.gUID = doorOrWin.name;
                    roomDoorDto.DeleteStatus = 0;
                    roomDoorDto.marginFloor = 0;
                    // distanceFromStart is the length from the wall's begin point to the snapped
                    // position. For example, a begin point of (0,0) and a foot point of (300,0)
                    // store 300.
                    roomDoorDto.distanceFromStart = Vector2.Distance(furGirds_Paras1, furPoints);
                    roomDoorDto.wallGUID = wall.gUID;
                    // realSize and originalSize are "length_weight_height" strings. The refresh
                    // and drag methods split them on '_' and read part 0 as width and part 1 as
                    // height.
                    roomDoorDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                    roomDoorDto.doorProductID = proDto.ID;
                    // "00" is the value SplitGroup writes for an object whose x and y scales are
                    // both positive, meaning not mirrored.
                    roomDoorDto.FlipStatus = "00";
                    roomDoorDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                    wall.WallDoorList.Add(roomDoorDto);

                    // The component ties the object to its record: myProGUID equals the record's
                    // gUID, and myType 1 marks a door. The drag-time overload checks myType before
                    // it reads the size.
                    FurnitureInfo3D furInfo = doorOrWin.AddComponent<FurnitureInfo3D>();
                    furInfo.myProGUID = roomDoorDto.gUID;
                    furInfo.myProSort = proDto.proSort;
                    furInfo.myType = 1;
                }
                else
                {
                    RoomWallWindowDto roomWindowDto = new RoomWallWindowDto();
                    roomWindowDto.gUID = doorOrWin.name;
                    roomWindowDto.DeleteStatus = 0;
                    roomWindowDto.marginFloor = 0;
                    // Products of the defaultChuangID sort sit 120 units above the floor. The
                    // defaultLuoDiChuangID sort, and any other sort, keeps the 0 set just above.
                    if (proDto.proSort == ProduceSortList.defaultChuangID)
                    {
                        roomWindowDto.marginFloor = 120;
                    }
                    else if (proDto.proSort == ProduceSortList.defaultLuoDiChuangID)
                    {
                        roomWindowDto.marginFloor = 0;
                    }
                    roomWindowDto.distanceFromStart = Vector2.Distance(furGirds_Paras1, furPoints);
                    roomWindowDto.wallGUID = wall.gUID;
                    roomWindowDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                    roomWindowDto.doorProductID = proDto.ID;
                    roomWindowDto.FlipStatus = "00";
                    roomWindowDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                    wall.WallWindowList.Add(roomWindowDto);

                    FurnitureInfo3D furInfo = doorOrWin.AddComponent<FurnitureInfo3D>();
                    furInfo.myProGUID = roomWindowDto.gUID;
                    furInfo.myProSort = proDto.proSort;
                    // myType 2 marks a window. The int overload pairs it with isDoor 1.
                    furInfo.myType = 2;
                }
                // Reparents under the snapped wall's scene object so the opening follows that
                // wall.
                doorOrWin.transform.parent = w3DMData.transform;
                break;
            }
        }
        if (!isRight)
        {
            GameObject.Destroy(doorOrWin);
        }
        return isRight;
    }
    /// <summary>
    /// 拖动门窗时，吸附于墙壁
    /// </summary>
    /// <param name="doorOrWin"></param>
    /// <param name="isDoor"></param>
    public void CheckDoorOrWinAdsorptionWall(GameObject doorOrWin, int isDoor)
    {
        // Called while a door, window or hole is dragged. Unlike the bool overloads, it looks for
        // the wall with the smallest perpendicular distance among all undeleted walls that have
        // two end points, with no range limit. It then clamps the object back inside the wall if
        // it overhangs an end, moves the record via RefreshWindowAndDoorLocation, aligns the 3D
        // object, and redraws marking lines and size labels. isDoor 0, 1 and 2 mean door, window
        // and hole, matched against myType 1, 2 and 3.
        float minWallDis = -1;
        RoomWallDto minWallData = null;
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto points01; RoomPointDto points02;
            ShareMethods.GetWallBeginAndEndPoint(wall, out points01, out points02);

            // Walls whose end points cannot be resolved take no part in the search.
            if (points01 == null || points02 == null)
            {
                continue;
            }

            //这里是walldata.realsize乘以1000对应现实中的毫米，但是数据表中存入的方式是乘以10,因此还需要乘以10才是真正的厘米长度
            //首先计算门窗中心点的直线方程
            Vector2 furGirds_Paras1 = new Vector2((float)points01.x, (float)points01.y);
            Vector2 furGirds_Paras2 = new Vector2((float)points02.x, (float)points02.y);
            Vector2 furGirds_Paras = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);
            float Dis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(furPoints, furGirds_Paras);
            // Keeps the strictly closer wall. On a tie, the wall earlier in WallList stays chosen.
            if (minWallDis == -1 || Dis < minWallDis)
            {
                minWallData = wall;
                minWallDis = Dis;
            }
        }

        if (minWallData != null)
        {
            RoomPointDto points01; RoomPointDto points02;
            // The projection is computed again for the chosen wall because the loop keeps neither
            // the winner's foot point nor its in-segment flag.
            ShareMethods.GetWallBeginAndEndPoint(minWallData, out points01, out points02);

            //门窗加载的时候需要赋予2D物体的坐标
            Vector2 furGirds_Paras1 = new Vector2((float)points01.x, (float)points01.y);
            Vector2 furGirds_Paras2 = new Vector2((float)points02.x, (float)points02.y);
            Vector2 furGirds_Paras = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);
            #region 计算门窗的宽度和拖动门窗不同
            FurnitureInfo3D doorOrWinInfo = doorOrWin.GetComponent<FurnitureInfo3D>();
            float doorOrWinWidth = 0;
            float doorOrWinHeight = 0;
            // Width and height come from the record's realSize, split on '_' into parts 0 and 1,
            // but only when isDoor and the component's myType agree. On a mismatch or a missing
            // record both stay 0, and the end-clamp margin below becomes 0.
            if (isDoor == 0 && doorOrWinInfo.myType == 1)
            {
                RoomWallDoorDto curDoorData = ShareMethods.searchDoorFromData(doorOrWinInfo.myProGUID);
                if (curDoorData != null)
                {
                    string[] realarray = curDoorData.realSize.Split('_');
                    doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
                    doorOrWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[1]);
                }
            }
            else if (isDoor == 1 && doorOrWinInfo.myType == 2)
            {
                RoomWallWindowDto curWinData = ShareMethods.searchWindowFromData(doorOrWinInfo.myProGUID);
                if (curWinData != null)
                {
                    string[] realarray = curWinData.realSize.Split('_');
                    doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
                    doorOrWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[1]);
                }
            }
            else if (isDoor == 2 && doorOrWinInfo.myType == 3)
            {
                RoomWallHoleDto curHoleData = ShareMethods.searchHoleFromData(doorOrWinInfo.myProGUID);
                if (curHoleData != null)
                {
                    string[] realarray = curHoleData.realSize.Split('_');
                    doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
                    doorOrWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[1]);
                }
            }
            #endregion
            // Moves the object onto the foot point before the overhang test reads its collider
            // bounds.
            doorOrWin.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWin.transform.localPosition.z);//贴墙
            // Wall direction in degrees. It is used with +180 for the 2D rotation and negated for
            // the 3D object's Y rotation.
            float angles = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(furGirds_Paras1, furGirds_Paras2); //计算角度

            #region
            FurnitureInfo3D doorOrWinInfo1 = doorOrWin.GetComponent<FurnitureInfo3D>();
            if (doorOrWinInfo1 != null && doorOrWinInfo1.myProSort == ProduceSortList.defultYangTai)
            {
                RoomDto nRoomData = null;
                //测试阳台添加到墙上的逻辑则修改位置
                foreach (var item in ShareMethods.currentProgramData.RoomList)
                {
                    // There is no break, so when several rooms share this wall the last one listed
                    // in RoomList is kept.
                    if (item.WallGUIDList.Contains(minWallData.gUID))
                        nRoomData = item;
                }

                if (nRoomData != null)
                {
                    bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(minWallData, nRoomData));
                }
            }
            #endregion
            //解决门或者窗户挤出墙面
            bool outLeft = false;
            bool outRight = false;
            // The collider's world-space max and min corners are converted into the house's local
            // space. Despite their names, leftPos is the max corner and rightPos the min corner.
            Vector2 leftPos = drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.max);
            Vector2 rightPos = drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.min);
            // Only the in-segment flags of these two projections are used. Each one reports
            // whether that corner of the collider still projects onto the wall.
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, leftPos, out outLeft);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, rightPos, out outRight);
            // If the centre or either corner falls off the segment, the object is moved using
            // GetPointByMarginSegmentBeginPointTo2D. The nearer wall end is the start point, and
            // the margin is the width divided by 10 then halved. For example, a realSize width of
            // 900 gives a margin of 45.
            if (!is_or_not || !outLeft || !outRight)
            {
                if (Vector2.Distance(furPoints, furGirds_Paras1) > Vector2.Distance(furPoints, furGirds_Paras2))
                {
                    furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(furGirds_Paras2, furGirds_Paras1, doorOrWinWidth / 10f / 2);
                }
                else
                {
                    furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(furGirds_Paras1, furGirds_Paras2, doorOrWinWidth / 10f / 2);
                }
            }
            doorOrWin.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWin.transform.localPosition.z);//贴墙

            GameObject doorOrWinParent = ShareMethods.GetWallGObj(minWallData);
            // In 3D mode only the 2D parent changes. The early return skips the record update, the
            // 3D alignment and the marking-line refresh at the end.
            if (ShareMethods.is3D)
            {
                doorOrWin.transform.parent = doorOrWinParent.transform;
                return;
            }

            // Moves the opening's record to the chosen wall and regenerates the affected wall
            // meshes. The argument slot the object is passed in selects window, door or hole.
            if(isDoor == 0)
            {
                RefreshWindowAndDoorLocation(doorOrWinParent, null, doorOrWin, null);
            }
            else if (isDoor == 1)
            {
                RefreshWindowAndDoorLocation(doorOrWinParent, doorOrWin, null, null);
            } else if (isDoor == 2)
            {
                RefreshWindowAndDoorLocation(doorOrWinParent, null, null, doorOrWin);
            }
             
            // Rotation and reparenting come after the refresh. The refresh measures
            // distanceFromStart from the object's local position, which is in wall-point
            // coordinates only until the parent changes, because reparenting keeps the world
            // position and rewrites localPosition.
            doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angles + 180));
            doorOrWin.transform.parent = doorOrWinParent.transform;
            //添加门窗间距
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                // With ProviderVersion 2 the object, now under the wall, is offset along local Y
                // by its height value divided by 10 and halved. For example, a realSize second
                // part of 240 moves it 12 units.
                doorOrWin.transform.localPosition = new Vector3(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y + doorOrWinHeight / 10 / 2, doorOrWin.transform.localPosition.z);
            }

            // The 3D counterpart is found by the 2D object's name.
            GameObject doorOrWin3DObj = ShareMethods.GetWinAndDoor3DGObj(doorOrWin.name);

            GameObject doorOrWinParent3D = null;
            // The 3D wall parent is the first entry of CHouse3D.all3DWallParent whose name
            // contains the chosen wall's gUID.
            foreach (var item in CHouse3D.all3DWallParent)
            {
                if (item.name.Contains(minWallData.gUID))
                {
                    doorOrWinParent3D = item;
                    break;
                }
            }
            if (doorOrWin3DObj != null && doorOrWinParent3D != null)
            {
                // ProviderVersion 2 reparents the 3D object first and then writes the clamped foot
                // point, divided by exceptNum, as its local X and Z under the 3D wall. The other
                // path writes the 2D object's local position and reparents afterwards. In both, 2D
                // x maps to 3D x and 2D y maps to 3D z.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    doorOrWin3DObj.transform.parent = doorOrWinParent3D.transform;
                    if (doorOrWinInfo.myType == 1 || doorOrWinInfo.myType == 3)
                    {
                        doorOrWin3DObj.transform.localPosition = new Vector3(furPoints.x / ShareMethods.exceptNum,
                            doorOrWin3DObj.transform.localPosition.y,
                            furPoints.y / ShareMethods.exceptNum);
                    }
                    else if (doorOrWinInfo.myType == 2)
                    {
                        doorOrWin3DObj.transform.localPosition = new Vector3(furPoints.x / ShareMethods.exceptNum,
                             doorOrWin3DObj.transform.localPosition.y,
                             furPoints.y / ShareMethods.exceptNum);
                    }
                }
                else
                {
                    doorOrWin3DObj.transform.localPosition = new Vector3(doorOrWin.transform.localPosition.x / ShareMethods.exceptNum,
                        doorOrWin3DObj.transform.localPosition.y,
                        doorOrWin.transform.localPosition.y / ShareMethods.exceptNum);

                    doorOrWin3DObj.transform.parent = doorOrWinParent3D.transform;
                }

                // The 3D object turns about Y by the negative wall angle, without the 180-degree
                // offset used in 2D.
                doorOrWin3DObj.transform.localEulerAngles = new Vector3(0f, -angles, 0f);

                // When getXNT finds an object, its FurnitureInfo3D is told which 3D wall now holds
                // the opening.
                GameObject xnt = CHouse3D_Drag.getXNT(doorOrWin3DObj);
                if (xnt != null)
                {
                    FurnitureInfo3D xntFur = xnt.GetComponent<FurnitureInfo3D>();
                    xntFur.parentWall = doorOrWinParent3D;

                }
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    if (doorOrWinInfo.myType == 1 || doorOrWinInfo.myType == 3)//门
                    {
                        // For doors and holes under ProviderVersion 2, the 3D object is pushed
                        // back along its own forward axis by the height value divided by 1000 and
                        // halved. For example, 240 gives 0.12.
                        float adj = doorOrWinHeight / 1000 / 2;
                        doorOrWin3DObj.transform.position += doorOrWin3DObj.transform.TransformDirection(Vector3.forward * -adj);
                    }
                }
                // Products of the defultYangTai sort on other provider versions are nudged 0.06
                // along their own forward axis.
                if (doorOrWinInfo1.myProSort == ProduceSortList.defultYangTai)
                {
                    if (ShareMethods.currentProgramData.ProviderVersion != 2)
                        doorOrWin3DObj.transform.position += doorOrWin3DObj.transform.TransformDirection(Vector3.forward * 0.06f);
                }
            }
        }
        // Wall marking lines and door/wall size labels are redrawn whenever no early return
        // happened, even if no wall was found.
        drawRoomScript.ReloadWallMarkingLine();
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
    }
    /// <summary>
    /// 刷新门窗位置
    /// </summary>
    /// <param name="_currentWallObj"></param>
    /// <param name="_winObj"></param>
    /// <param name="_doorObj"></param>
    /// <param name="_holeObj"></param>
    public void RefreshWindowAndDoorLocation(GameObject _currentWallObj, GameObject _winObj, GameObject _doorObj, GameObject _holeObj)
    {
        #region 窗户
        // Moves one opening's record onto the wall named by _currentWallObj. Only the first
        // non-null of window, door and hole is handled. The record's wallGUID becomes the wall
        // object's name, and distanceFromStart is measured again from the new wall's begin point
        // to the object's local position. If the wall changed, the record moves from the old
        // wall's list to the new one, and both walls' meshes are then regenerated. The wall
        // object's name must equal a wall gUID.
        if (_winObj != null)
        {
            FurnitureInfo3D furInfo = _winObj.GetComponent<FurnitureInfo3D>();

            // Resolves this component's window record. Without a record, nothing changes.
            RoomWallWindowDto windowData = furInfo.GetMyWinDto();
            if (windowData != null)
            {
                // The old wall is fetched before wallGUID is overwritten on the next line;
                // afterwards the previous wall could no longer be found from the record.
                RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(windowData.wallGUID);
                windowData.wallGUID = _currentWallObj.name;
                RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                RoomPointDto pstart; RoomPointDto pend;
                ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
                // Measured in the object's current local space, so callers run this before
                // reparenting the object under the wall.
                windowData.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(_winObj.transform.localPosition.x, _winObj.transform.localPosition.y));



                RoomWallWindowDto buff = null;
                // If the wall is unchanged, list membership stays as it is and only the distance
                // and meshes are updated.
                if (oldWallData.gUID != newWallData.gUID)
                {
                    #region
                    if (oldWallData.WallWindowList != null)
                    {
                        foreach (var w in oldWallData.WallWindowList)
                        {
                            if (w == null)
                            {
                                continue;
                            }
                            // An entry matches when its gUID is contained in the object's name, so
                            // a name carrying a suffix still matches. Only the first match is
                            // moved.
                            if (_winObj.name.Contains(w.gUID))
                            {
                                buff = w;
                                // The break right after Remove stops the foreach before it would
                                // advance over the changed list.
                                oldWallData.WallWindowList.Remove(w);
                                break;
                            }
                        }
                    }
                    // buff is still null when no entry matched. In that case a null entry is
                    // appended to the new wall's list, and the loop above skips such entries on
                    // later moves.
                    newWallData.WallWindowList.Add(buff);
                    #endregion
                }

                if (oldWallData != null)
                {
                    // Both old and new wall meshes are regenerated, including when they are the
                    // same wall, so the updated distanceFromStart takes effect on the mesh.
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                }
                if (newWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                }
            }
        }
        #endregion
        #region 门
        else if (_doorObj != null)
        {
            FurnitureInfo3D furInfo = _doorObj.GetComponent<FurnitureInfo3D>();

            // The door branch also requires myType 1. A component of any other type passed in the
            // door slot leaves everything unchanged.
            if (furInfo.myType == 1)
            {
                RoomWallDoorDto doorData = furInfo.GetMyDoorDto();
                if (doorData != null)
                {
                    RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(doorData.wallGUID);
                    doorData.wallGUID = _currentWallObj.name;
                    RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                    RoomPointDto pstart; RoomPointDto pend;
                    ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
                    doorData.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(_doorObj.transform.localPosition.x, _doorObj.transform.localPosition.y));

                    RoomWallDoorDto buff = null;
                    if (oldWallData.gUID != newWallData.gUID)
                    {
                        #region
                        if (oldWallData.WallDoorList != null)
                        {
                            foreach (var w in oldWallData.WallDoorList)
                            {
                                if (w == null)
                                {
                                    continue;
                                }
                                if (_doorObj.name.Contains(w.gUID))
                                {
                                    buff = w;
                                    oldWallData.WallDoorList.Remove(w);
                                    break;
                                }
                            }
                        }
                        newWallData.WallDoorList.Add(buff);
                        #endregion
                    }

                    if (oldWallData != null)
                    {
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                    }
                    if (newWallData != null)
                    {
                        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                    }
                }
            }
        }
        #endregion
        #region 洞
        else if (_holeObj != null)
        {
            FurnitureInfo3D furInfo = _holeObj.GetComponent<FurnitureInfo3D>();
            // The hole record is resolved through GetMyHoleDto and handled exactly like the window
            // case.
            RoomWallHoleDto holeData = furInfo.GetMyHoleDto();
            if (holeData != null)
            {
                RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(holeData.wallGUID);
                holeData.wallGUID = _currentWallObj.name;
                RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);

                RoomPointDto pstart; RoomPointDto pend;
                ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
                holeData.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(_holeObj.transform.localPosition.x, _holeObj.transform.localPosition.y));



                RoomWallHoleDto buff = null;
                if (oldWallData.gUID != newWallData.gUID)
                {
                    #region
                    if (oldWallData.WallHoleList != null)
                    {
                        foreach (var w in oldWallData.WallHoleList)
                        {
                            if (w == null)
                            {
                                continue;
                            }
                            if (_holeObj.name.Contains(w.gUID))
                            {
                                buff = w;
                                oldWallData.WallHoleList.Remove(w);
                                break;
                            }

                        }
                    }
                    newWallData.WallHoleList.Add(buff);
                    #endregion
                }

                if (oldWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
                }
                if (newWallData != null)
                {
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 拖动结束后的门窗刷新方法
    /// </summary>
    /// <param name="_2dObj"></param>
    /// <param name="cDoor"></param>
    /// <param name="cWin"></param>
    /// <param name="cHole"></param>
    public void new_MoveWinAndDoorEnd(GameObject _2dObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        // Drag-end variant that receives the opening's record directly instead of reading it from
        // FurnitureInfo3D. It finds the nearest undeleted wall, snaps and rotates the object, and
        // clamps it inside the wall ends using the record's width. Outside 3D mode it then hands
        // the record to new_RefreshWindowAndDoorLocation before reparenting under the wall. The
        // width is read door-first, while the refresh checks window first. Each stage is logged
        // through AddLogStrMessage.
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd begin");
        // A null object ends the call before any wall search and skips the marking-line refresh.
        if (_2dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _2dObj != null");
        GameObject doorOrWinObj = _2dObj; 
        //开始计算与每个wall的最短的距离面，判断和与
        float minWallDis = -1;
        RoomWallDto minWallData = null;
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            // End points are not null-checked in this loop, so every undeleted wall in WallList
            // must resolve to two points.
            if (wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto pstart; RoomPointDto pend;
            ShareMethods.GetWallBeginAndEndPoint(wall, out pstart, out pend);

            Vector2 furGirds_Paras1 = new Vector2((float)pstart.x, (float)pstart.y);
            Vector2 furGirds_Paras2 = new Vector2((float)pend.x, (float)pend.y);
            Vector2 furGirds_Paras = new Vector2(doorOrWinObj.transform.localPosition.x, doorOrWinObj.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);
            float Dis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(furPoints, furGirds_Paras);
            // Keeps the strictly closer wall; on a tie the earlier wall in WallList stays chosen.
            if (minWallDis == -1 || Dis < minWallDis)
            {
                minWallData = wall;
                minWallDis = Dis;
            }
        }

        if (minWallData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _minWall != null");
            RoomPointDto pstart; RoomPointDto pend;
            ShareMethods.GetWallBeginAndEndPoint(minWallData, out pstart, out pend);
            //furGirds_Paras门窗加载的时候需要赋予2D物体的坐标
            Vector2 furGirds_Paras1 = new Vector2((float)pstart.x, (float)pstart.y);
            Vector2 furGirds_Paras2 = new Vector2((float)pend.x, (float)pend.y);
            Vector2 furGirds_Paras = new Vector2(doorOrWinObj.transform.localPosition.x, doorOrWinObj.transform.localPosition.y);

            bool is_or_not = false;
            //得到交点
            Vector2 furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, furGirds_Paras, out is_or_not);


            #region 计算门窗的宽度和拖动门窗不同
            float doorOrWinWidth = 0;
            // Only realSize part 0, the width, is read here; it sets the clamp margin below. With
            // all three records null the width stays 0.
            if (cDoor != null)
            {
                string[] realarray = cDoor.realSize.Split('_');
                doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
            }
            else if (cWin != null)
            {
                string[] realarray = cWin.realSize.Split('_');
                doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
            }
            else if (cHole != null)
            {
                string[] realarray = cHole.realSize.Split('_');
                doorOrWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realarray[0]);
            }
            #endregion

            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition");
            doorOrWinObj.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWinObj.transform.localPosition.z);//贴墙
            float Angles = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(furGirds_Paras1, furGirds_Paras2); //计算角度
            Angles += 180;
            // Unlike the drag-time overload, the rotation is set before the overhang test, so the
            // corners below are taken from the already-turned object.
            doorOrWinObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Angles));

            //解决门或者窗户挤出墙面
            bool outLeft = false;
            bool outRight = false;
            Vector2 leftPos = drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWinObj.GetComponent<BoxCollider>().bounds.max);
            Vector2 rightPos = drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWinObj.GetComponent<BoxCollider>().bounds.min);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, leftPos, out outLeft);
            DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(furGirds_Paras1, furGirds_Paras2, rightPos, out outRight);
            // Same overhang rule as the drag-time overload: the nearer wall end is the start
            // point, and the margin is width / 10 / 2. For example, a width of 900 gives 45.
            if (!is_or_not || !outLeft || !outRight)
            {
                if (Vector2.Distance(furPoints, furGirds_Paras1) > Vector2.Distance(furPoints, furGirds_Paras2))
                {
                    furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(furGirds_Paras2, furGirds_Paras1, doorOrWinWidth / 10f / 2);
                }
                else
                {
                    furPoints = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(furGirds_Paras1, furGirds_Paras2, doorOrWinWidth / 10f / 2);
                }
            }
            doorOrWinObj.transform.localPosition = new Vector3(furPoints.x, furPoints.y, doorOrWinObj.transform.localPosition.z);//贴墙
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition end");
            GameObject doorOrWinParent = ShareMethods.GetWallGObj(minWallData);
            // In 3D mode the object is only reparented; its record keeps its old wall and
            // distance.
            if (ShareMethods.is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd ShareMethods.is3D");
                doorOrWinObj.transform.parent = doorOrWinParent.transform;
                return;
            }
            // The refresh runs before reparenting because it reads the object's local position as
            // a point in wall coordinates.
            new_RefreshWindowAndDoorLocation(doorOrWinParent, cDoor, cWin, cHole);
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd new_RefreshWindowAndDoorLocation end");

            doorOrWinObj.transform.parent = doorOrWinParent.transform;
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd end");
        // Marking lines are redrawn even when no wall was found.
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }
    /// <summary>
    /// 实时刷新房间内部的东西的位置，当做完房间的时候重建墙面
    /// </summary>
    /// <param name="cDoor"></param>
    /// <param name="cWin"></param>
    public void new_RefreshWindowAndDoorLocation(GameObject _currentWallObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        // Record-driven counterpart of RefreshWindowAndDoorLocation: window is checked first, then
        // door, then hole. The scene object is looked up by the record's gUID with
        // GetWinAndDoor2DGObj and must exist, since its local position gives the new
        // distanceFromStart. The record moves between the walls' lists only if the wall changed,
        // and both walls' meshes are regenerated.
        if (cWin != null)
        {
            GameObject w3dObj = ShareMethods.GetWinAndDoor2DGObj(cWin.gUID);

            // Read before wallGUID is replaced, so the previous wall can still be found.
            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cWin.wallGUID);
            //原来的墙的GUID别忘记替换
            cWin.wallGUID = _currentWallObj.name;
            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto pstart; RoomPointDto pend;
            ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
            cWin.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(w3dObj.transform.localPosition.x, w3dObj.transform.localPosition.y));

            RoomWallWindowDto buff = null;
            if (oldWallData.gUID != newWallData.gUID)
            {
                #region
                if (oldWallData.WallWindowList != null)
                {
                    foreach (var w in oldWallData.WallWindowList)
                    {
                        // The entry to move is the one whose gUID is contained in the object's
                        // name; the first match is taken.
                        if (w3dObj.name.Contains(w.gUID))
                        {
                            buff = w;
                            oldWallData.WallWindowList.Remove(w);
                            break;
                        }
                    }
                }
                // buff is appended whether or not a match was found; with no match it is null.
                newWallData.WallWindowList.Add(buff);
                #endregion
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }
            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }
        else if (cDoor != null)
        {
            GameObject w3dObj = ShareMethods.GetWinAndDoor2DGObj(cDoor.gUID);

            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cDoor.wallGUID);
            //原来的墙的GUID别忘记替换
            cDoor.wallGUID = _currentWallObj.name;
            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto pstart; RoomPointDto pend;
            ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
            cDoor.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(w3dObj.transform.localPosition.x, w3dObj.transform.localPosition.y));

            RoomWallDoorDto buff = null;
            if (oldWallData.gUID != newWallData.gUID)
            {
                #region
                if (oldWallData.WallDoorList != null)
                {
                    foreach (var w in oldWallData.WallDoorList)
                    {
                        if (w3dObj.name.Contains(w.gUID))
                        {
                            buff = w;
                            oldWallData.WallDoorList.Remove(w);
                            break;
                        }
                    }
                }
                newWallData.WallDoorList.Add(buff);
                #endregion
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }
            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }
        else if (cHole != null)
        {
            GameObject w3dObj = ShareMethods.GetWinAndDoor2DGObj(cHole.gUID);

            RoomWallDto oldWallData = ShareMethods.GetWallDataByGUID(cHole.wallGUID);
            //原来的墙的GUID别忘记替换
            cHole.wallGUID = _currentWallObj.name;
            RoomWallDto newWallData = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto pstart; RoomPointDto pend;
            ShareMethods.GetWallBeginAndEndPoint(newWallData, out pstart, out pend);
            cHole.distanceFromStart = Vector2.Distance(new Vector2((float)pstart.x, (float)pstart.y), new Vector2(w3dObj.transform.localPosition.x, w3dObj.transform.localPosition.y));

            RoomWallHoleDto buff = null;
            if (oldWallData.gUID != newWallData.gUID)
            {
                #region
                if (oldWallData.WallHoleList != null)
                {
                    foreach (var w in oldWallData.WallHoleList)
                    {
                        if (w3dObj.name.Contains(w.gUID))
                        {
                            buff = w;
                            oldWallData.WallHoleList.Remove(w);
                            break;
                        }

                    }
                }
                newWallData.WallHoleList.Add(buff);
                #endregion
            }

            if (oldWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(oldWallData);
            }
            if (newWallData != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(newWallData);
            }
        }
    }
    /// <summary>
    /// 场景加载中开始显示增长模拟效果
    /// </summary>
    /// <param name="productParms2dTo3d"></param>
    /// <param name="vec2"></param>
    /// <param name="ga2D"></param>
    /// <param name="box"></param>
    /// <param name="boxName"></param>
    /// <param name="marginFloor"></param>
    public void fnStartLoadBoxIn3D(Products productParms2dTo3d, Vector2 vec2, GameObject ga2D, out GameObject box, string boxName, float marginFloor)
    {
        // Creates a box in the 3D scene for a product while its model loads, returns it through
        // box and adds it to gaLoadBox2DList. Scene X and Z are the plan position divided by
        // exceptNum, and the box size is the first model's Length, Weight and Height divided by
        // 1000. Doors, windows, holes and the defultYangTai sort use ga2DBox turned to the parent
        // wall's angle. Other products use gaLoadingBox, or a 1 × 1 × 0.1 box when no model size
        // is known.
        box = null;
        FurnitureData furData = new FurnitureData();
        //*********************开始给数据赋值
        furData.furLocation = new Vector2((vec2.x / ShareMethods.exceptNum), (vec2.y / ShareMethods.exceptNum));
        // For the defaultShiPinID sort a ray is cast straight down from height 2 at that spot. The
        // height of the first surface hit, multiplied back by exceptNum, becomes marginFloor; with
        // no hit it is 0. The marginFloor argument is ignored for this sort.
        if (productParms2dTo3d.proSort == ProduceSortList.defaultShiPinID)
        {
            Vector3 start = new Vector3(furData.furLocation.x, 2, furData.furLocation.y);
            Ray radio = new Ray(start, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(radio, out hit))
            {
                furData.marginFloor = (hit.point.y * ShareMethods.exceptNum);
            }
            else
            {
                furData.marginFloor = 0;

            }
        }
        else
        {
            furData.marginFloor = marginFloor;
        }
        //开始来实例化模拟加载的东西，模拟加载的时候需要通过服务器传返回来的size加载
        if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID || productParms2dTo3d.proSort == ProduceSortList.defaultChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole || productParms2dTo3d.proSort == ProduceSortList.defultYangTai)
        {
            if (ga2DBox)
            {
                // Model sizes are divided by 1000 into scene scale. For example, a Length of 900
                // gives an X scale of 0.9.
                float w1 = (float)productParms2dTo3d.ModelList[0].Length / 1000f;
                float h1 = (float)productParms2dTo3d.ModelList[0].Weight / 1000f;
                float t1 = (float)productParms2dTo3d.ModelList[0].Height / 1000f;
                Vector3 furSize = new Vector3(w1, h1, t1);
                Vector3 vec3 = new Vector3(furData.furLocation.x, furData.marginFloor / ShareMethods.exceptNum, furData.furLocation.y);
                GameObject go = GameObject.Instantiate(ga2DBox, vec3, ga2DBox.transform.rotation) as GameObject;
                go.transform.localScale = furSize;
                Vector3 angles = ga2DBox.transform.localEulerAngles;
                // The wall angle comes from the name of ga2D's parent, so ga2D must already sit
                // under its wall. The box turns by the negative wall angle about Y, and its X
                // rotation is then forced to -90.
                go.transform.Rotate(angles.x, -ShareMethods.GetWallAngle(null, ga2D.transform.parent.name), angles.z);
                go.transform.localEulerAngles = new Vector3(-90, go.transform.localEulerAngles.y, go.transform.localEulerAngles.z);
                // Doors, floor windows, holes and the defultYangTai sort are dropped to height 0.
                // The defaultChuangID sort keeps the height derived from marginFloor.
                if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID || productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole || productParms2dTo3d.proSort == ProduceSortList.defultYangTai)
                {
                    go.transform.position = new Vector3(go.transform.position.x, 0, go.transform.position.z);
                }
                box = go;
            }

        }
        else
        {
            if (gaLoadingBox)
            {
                // Products without model data still get a placeholder, of fixed size.
                if (productParms2dTo3d.ModelList != null && productParms2dTo3d.ModelList.Count > 0)
                {
                    float w = (float)productParms2dTo3d.ModelList[0].Length / 1000f;
                    float h = (float)productParms2dTo3d.ModelList[0].Weight / 1000f;
                    float t = (float)productParms2dTo3d.ModelList[0].Height / 1000f;
                    Vector3 furSize = new Vector3(w, h, t);
                    Vector3 vec3 = new Vector3(furData.furLocation.x, furData.marginFloor / ShareMethods.exceptNum, furData.furLocation.y);
                    GameObject go = GameObject.Instantiate(gaLoadingBox, vec3, gaLoadingBox.transform.rotation) as GameObject;
                    go.transform.localScale = furSize;
                    box = go;
                }
                else
                {
                    float w = 1f;
                    float h = 1f;
                    float t = 0.1f;
                    Vector3 furSize = new Vector3(w, h, t);
                    Vector3 vec3 = new Vector3(furData.furLocation.x, furData.marginFloor / ShareMethods.exceptNum, furData.furLocation.y);
                    GameObject go = GameObject.Instantiate(gaLoadingBox, vec3, gaLoadingBox.transform.rotation) as GameObject;
                    go.transform.localScale = furSize;
                    box = go;
                }
            }
        }
        // With an empty boxName the box keeps the name Unity gave the clone.
        if (boxName != string.Empty)
        {
            box.name = boxName + "_3D";
        }

        // gaLoadBox2DList collects every box this method creates.
        gaLoadBox2DList.Add(box);
    }
    /// <summary>
    /// Room the last checked product was attributed to by checkFurnitureIsAdsorbentWall.
    /// deleteMoveProduct compares against it.
    /// </summary>
    private RoomDto productInRoom;
    /// <summary>
    /// Object saved when a product ends up outside every room, for deleteMoveProduct to restore.
    /// </summary>
    private GameObject _proObj;
    /// <summary>
    /// Plan position of that object's centre at the moment it was found outside every room.
    /// </summary>
    private Vector2 _proV2 = Vector2.zero;
    /// <summary>
    /// 拖动生产效验是否在房间内
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="cProductDto"></param>
    private void checkFurnitureIsAdsorbentWall(GameObject proObj, RoomProductDto cProductDto)
    {
        //判断家具是否在room里面吸附，如果没有在room里面则不吸附，是门窗家具类型的不需要知道
        productInRoom = null;
        // Finds the room a dragged product belongs to and pushes it against nearby walls or back
        // into that room. The room is taken from the product's RoomDtoGuid or, failing that, from
        // the first of the four collider corners lying in a room, which is then written back to
        // the product. The nearest wall is found per axis, and the object is moved according to
        // which corners are inside. All four inside snaps toward close walls; fewer pushes inward.
        // With no room, the object is saved and CSencesController is notified.
        Vector2 cenPoint = new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y);
        if (proObj.GetComponent<BoxCollider>() != null)
        {
            BoxCollider boxCollider = proObj.GetComponent<BoxCollider>();
            // Collider corners are converted from world space into the house's local space so they
            // share coordinates with wall points and room tests.
            Vector2 furGirds_min = drawRoomScript.houseParent.transform.InverseTransformPoint(boxCollider.bounds.min);
            Vector2 furGirds_max = drawRoomScript.houseParent.transform.InverseTransformPoint(boxCollider.bounds.max);
            // leftUpPoint and rightDownPoint complete the axis-aligned rectangle. The four test
            // corners are A = min, B = max, C = (min.x, max.y) and D = (max.x, min.y).
            Vector2 leftUpPoint = new Vector2(furGirds_min.x, furGirds_max.y);
            Vector2 rightDownPoint = new Vector2(furGirds_max.x, furGirds_min.y);

            // length is the rectangle's X extent and width its Y extent. For example, min (0,0)
            // and max (80,40) give a length of 80 and a width of 40.
            float length = Mathf.Abs(furGirds_max.x - leftUpPoint.x);
            float width = Mathf.Abs(furGirds_max.y - rightDownPoint.y);
            //求出当前物体属于哪个房间，根据室内外进行第一次判断
            //如果以前存储的有，则进行判断是否于当前位置不处于一个房间若处于一个房间的情况下则不变，如果不在一个房间则查找并更改
            if (cProductDto.RoomDtoGuid == null || cProductDto.RoomDtoGuid == string.Empty)
            {

            }
            else
            {
                // A stored room gUID is used even if the product has moved; the corner search
                // below runs only when this yields no room.
                productInRoom = ShareMethods.GetRoomDtoDataByGUID(cProductDto.RoomDtoGuid);

            }
            // Each corner is tested on its own. GetLoactionInRoomInside returns the gUID of the
            // room containing the point, or null outside every room.
            string furGirdsAInRoom = ShareMethods.GetLoactionInRoomInside(furGirds_min);
            string furGirdsBInRoom = ShareMethods.GetLoactionInRoomInside(furGirds_max);
            string furGirdsCInRoom = ShareMethods.GetLoactionInRoomInside(leftUpPoint);
            string furGirdsDInRoom = ShareMethods.GetLoactionInRoomInside(rightDownPoint);

            if (productInRoom == null)
            {
                // Corners are tried in the order A, B, C, D. The first one inside a room decides
                // both productInRoom and the product's stored RoomDtoGuid.
                if (furGirdsAInRoom != null || furGirdsBInRoom != null || furGirdsCInRoom != null || furGirdsDInRoom != null)
                {
                    if (furGirdsAInRoom != null)
                    {
                        cProductDto.RoomDtoGuid = furGirdsAInRoom;
                        productInRoom = ShareMethods.GetRoomDtoDataByGUID(furGirdsAInRoom);
                    }
                    else if (furGirdsBInRoom != null)
                    {
                        cProductDto.RoomDtoGuid = furGirdsBInRoom;
                        productInRoom = ShareMethods.GetRoomDtoDataByGUID(furGirdsBInRoom);
                    }
                    else if (furGirdsCInRoom != null)
                    {
                        cProductDto.RoomDtoGuid = furGirdsCInRoom;
                        productInRoom = ShareMethods.GetRoomDtoDataByGUID(furGirdsCInRoom);
                    }
                    else if (furGirdsDInRoom != null)
                    {
                        cProductDto.RoomDtoGuid = furGirdsDInRoom;
                        productInRoom = ShareMethods.GetRoomDtoDataByGUID(furGirdsDInRoom);
                    }
                }

            }
            // Fixed 5-unit offset applied with every push below.
            float findRange = 5f;//查找范围【坐标系单位需要除以房间的比例】
            if (productInRoom != null)
            {
                // minLength and inWallVertical track the closest wall measured by x distance;
                // minZhenLength and inZhenWallVertical track the closest measured by y distance.
                // tag and zhen mark whether a first candidate has been seen. If no wall qualifies
                // on an axis, its minimum stays 0.
                float minLength = 0;
                float minZhenLength = 0;
                bool tag = true;
                bool zhen = true;
                RoomWallDto inWallVertical = null;
                RoomWallDto inZhenWallVertical = null;
                foreach (string i in productInRoom.WallGUIDList)
                {
                    RoomWallDto cWall = ShareMethods.GetWallDataByGUID(i);
                    if (cWall == null || cWall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    RoomPointDto points01; RoomPointDto points02;
                    ShareMethods.GetWallBeginAndEndPoint(cWall, out points01, out points02);
                    if (points01 == null || points02 == null)
                    {
                        continue;
                    }
                    Vector2 gridsA = new Vector2((float)points01.x, (float)points01.y);
                    Vector2 gridsB = new Vector2((float)points02.x, (float)points02.y);

                    // Walls within 45 degrees of horizontal (angle below 45, between 135 and 225,
                    // or above 315) are measured by y distance; the rest by x distance. For
                    // example, an angle of 170 falls in the first group. The int cast truncates
                    // before Abs.
                    int angv = Mathf.Abs((int)ShareMethods.GetWallAngle(cWall, null));
                    if (angv < 45 || (angv < 225 && angv > 135) || angv > 315)//左右
                    {
                        bool isIntersection2 = false;
                        Vector2 linePointFurGirds2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(gridsA, gridsB, cenPoint, out isIntersection2);
                        float distance2 = Mathf.Abs((cenPoint.y - linePointFurGirds2.y));

                        // Only walls for which the projection reports an intersection become
                        // candidates.
                        if (isIntersection2)
                        {
                            if (zhen)
                            {
                                zhen = false;
                                minZhenLength = distance2;
                                inZhenWallVertical = cWall;
                            }
                            else if (distance2 < minZhenLength)
                            {
                                minZhenLength = distance2;
                                inZhenWallVertical = cWall;
                            }
                        }
                    }
                    else//上下
                    {
                        bool isIntersection2 = false;
                        Vector2 linePointFurGirds2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(gridsA, gridsB, cenPoint, out isIntersection2);
                        float distance2 = Mathf.Abs((cenPoint.x - linePointFurGirds2.x));

                        if (isIntersection2)
                        {
                            if (tag)
                            {
                                tag = false;
                                minLength = distance2;
                                inWallVertical = cWall;
                            }
                            else if (distance2 < minLength)
                            {
                                minLength = distance2;
                                inWallVertical = cWall;
                            }
                        }
                    }
                }
                // Case where all four corners lie in this same room.
                if (furGirdsDInRoom != null && furGirdsCInRoom != null && furGirdsBInRoom != null && furGirdsAInRoom != null && furGirdsAInRoom == productInRoom.gUID && furGirdsBInRoom == productInRoom.gUID && furGirdsCInRoom == productInRoom.gUID && furGirdsDInRoom == productInRoom.gUID)
                {
                    // Half the extent is subtracted, so the minima become gaps between the
                    // object's edge and the wall. For example, a centre 100 from the wall with a
                    // length of 80 leaves a gap of 60. X snaps only when such a wall exists and
                    // the gap is below productAdsorbentMaxDistance.
                    minLength -= length / 2f;
                    minZhenLength -= width / 2f;
                    //合适的数据，执行添加
                    if (inWallVertical != null && Mathf.Abs(minLength) < ShareMethods.productAdsorbentMaxDistance)//如果存在合适的墙
                    {
                        #region
                        RoomPointDto pstart; RoomPointDto pend;
                        ShareMethods.GetWallBeginAndEndPoint(inWallVertical, out pstart, out pend);

                        Vector2 gridsA = new Vector2((float)pstart.x, (float)pstart.y);
                        Vector2 gridsB = new Vector2((float)pend.x, (float)pend.y);

                        // To choose a direction, the left-up corner is shifted by the gap both
                        // ways, and the shift landing closer to the wall line decides whether the
                        // object moves by +gap or -gap. In either case it is then backed off by
                        // findRange.
                        Vector2 gridsA1 = new Vector2(leftUpPoint.x + minLength, leftUpPoint.y);
                        Vector2 gridsA2 = new Vector2(leftUpPoint.x - minLength, leftUpPoint.y);

                        float distance2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(gridsA, gridsB, gridsA1);
                        float distance3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(gridsA, gridsB, gridsA2);

                        if (distance2 < distance3)
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + minLength - findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                        }
                        else
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - minLength + findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                        }

                        #endregion
                    }
                    if (inZhenWallVertical != null && Mathf.Abs(minZhenLength) < ShareMethods.productAdsorbentMaxDistance)//如果存在合适的墙
                    {
                        #region
                        RoomPointDto pstart; RoomPointDto pend;
                        ShareMethods.GetWallBeginAndEndPoint(inZhenWallVertical, out pstart, out pend);

                        Vector2 gridsA = new Vector2((float)pstart.x, (float)pstart.y);
                        Vector2 gridsB = new Vector2((float)pend.x, (float)pend.y);

                        // Same direction test on the Y axis against the closest wall measured by y
                        // distance.
                        Vector2 gridsA1 = new Vector2(leftUpPoint.x, leftUpPoint.y + minZhenLength);
                        Vector2 gridsA2 = new Vector2(leftUpPoint.x, leftUpPoint.y - minZhenLength);

                        float distance2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(gridsA, gridsB, gridsA1);
                        float distance3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(gridsA, gridsB, gridsA2);

                        if (distance2 < distance3)
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y + minZhenLength - findRange, proObj.transform.localPosition.z);
                        }
                        else
                        {
                            proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y - minZhenLength + findRange, proObj.transform.localPosition.z);
                        }
                        #endregion
                    }
                }
                else if (furGirdsAInRoom != null && furGirdsCInRoom != null && furGirdsAInRoom == productInRoom.gUID && furGirdsCInRoom == productInRoom.gUID)//左右
                {
                    // If the centre is still in the room, the shift is half the extent minus the
                    // wall distance; otherwise half the extent plus it. findRange is added either
                    // way.
                    string leftInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (leftInRoom != null && leftInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2f - minLength) - findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2f + minLength) - findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                }
                else if (furGirdsBInRoom != null && furGirdsDInRoom != null && furGirdsBInRoom == productInRoom.gUID && furGirdsDInRoom == productInRoom.gUID)//左右
                {
                    string leftInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (leftInRoom != null && leftInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 - minLength) + findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 + minLength) + findRange, proObj.transform.localPosition.y, proObj.transform.localPosition.z);
                }
                else if (furGirdsAInRoom != null && furGirdsDInRoom != null && furGirdsAInRoom == productInRoom.gUID && furGirdsDInRoom == productInRoom.gUID)//左右
                {
                    string leftInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (leftInRoom != null && leftInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y - (width / 2 - minZhenLength) - findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y - (width / 2 + minZhenLength) - findRange, proObj.transform.localPosition.z);
                }
                else if (furGirdsBInRoom != null && furGirdsCInRoom != null && furGirdsBInRoom == productInRoom.gUID && furGirdsCInRoom == productInRoom.gUID)//左右
                {
                    string leftInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (leftInRoom != null && leftInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y + (width / 2 - minZhenLength) + findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x, proObj.transform.localPosition.y + (width / 2 + minZhenLength) + findRange, proObj.transform.localPosition.z);
                }
                else if (furGirdsAInRoom != null)
                {
                    // Only one corner is inside, so the object is pushed diagonally toward that
                    // corner on both axes. The same centre-inside rule as the two-corner cases
                    // applies.
                    string midInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (midInRoom != null && midInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2 - minLength) - findRange, proObj.transform.localPosition.y - (width / 2 - minZhenLength) - findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2 + minLength) - findRange, proObj.transform.localPosition.y - (width / 2 + minZhenLength) - findRange, proObj.transform.localPosition.z);
                }
                else if (furGirdsDInRoom != null)
                {
                    string midInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (midInRoom != null && midInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 - minLength) + findRange, proObj.transform.localPosition.y - (width / 2 - minZhenLength) - findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 + minLength) + findRange, proObj.transform.localPosition.y - (width / 2 + minZhenLength) - findRange, proObj.transform.localPosition.z);
                }
                else if (furGirdsCInRoom != null)
                {
                    string midInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (midInRoom != null && midInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2 - minLength) - findRange, proObj.transform.localPosition.y + (width / 2 - minZhenLength) + findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x - (length / 2 + minLength) - findRange, proObj.transform.localPosition.y + (width / 2 + minZhenLength) + findRange, proObj.transform.localPosition.z);
                }
                else if (furGirdsBInRoom != null)
                {
                    string midInRoom = ShareMethods.GetLoactionInRoomInside(cenPoint);
                    if (midInRoom != null && midInRoom == productInRoom.gUID)
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 - minLength) + findRange, proObj.transform.localPosition.y + (width / 2 - minZhenLength) + findRange, proObj.transform.localPosition.z);
                    else
                        proObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x + (length / 2 + minLength) + findRange, proObj.transform.localPosition.y + (width / 2 + minZhenLength) + findRange, proObj.transform.localPosition.z);
                }
            }
            else
            {
                // No room was found for any corner. The object and its centre are saved, then
                // CSencesController.fnIsDeleteMoveOutsideTheRoom is called; deleteMoveProduct
                // later acts on the saved values.
                Debug.Log("通知ios有在房间外的111");
                _proObj = proObj;
                _proV2 = cenPoint;
                CSencesController.Instance.fnIsDeleteMoveOutsideTheRoom();
            }
        }
    }
    public void deleteMoveProduct(int num)
    {
        Debug.Log("根据ios返回删除或者移动回原来位置" + num);
        // num 1 puts the saved object back at drawRoomScript.moveProPosition, num 0 asks
        // CSencesController to delete the product, and any other value does nothing. Both branches
        // of the room test restore the same position.
        if (num == 1)
        {
            //移动回原来位置
            string furGirdsAInRoom = ShareMethods.GetLoactionInRoomInside(_proV2);
            if (furGirdsAInRoom != null && furGirdsAInRoom == productInRoom.gUID)
            {
                _proObj.transform.localPosition = drawRoomScript.moveProPosition;

            }
            else
            {
                _proObj.transform.localPosition = drawRoomScript.moveProPosition;
            }
        }
        else if (num == 0)
        {
            CSencesController.Instance.fnDeleteProductFromCClientToU3D();
        }
    }
    /// <summary>
    /// 拖动家具结束
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="is3D"></param>
    public void MoveProductEnd(GameObject proObj, bool is3D)
    {
        // Finishes a furniture drag in 2D or 3D. In 2D it writes the coordinate, mirrors it to 3D,
        // records the room and runs the wall snap, then rewrites the coordinate and 3D position
        // from the snapped result. In 3D it copies X/Z back into 2D and settles the height via
        // SetHeightForMoveProductEnd. Except for the defaultShiPinID and defaultDiaoDing sorts, it
        // then tests the padded footprint against other live products with the same tag, recording
        // the first overlap in intersectReferDto. Finally it files the 2D object into its room.
        Debug.Log("结束拖动调用的方法");
        if (proObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd begin");
        GameObject _2dObj = null;
        RoomProductDto moveDto = null;
        ProduceSortList moveSort = ProduceSortList.defaultCommon;
        #region 2D
        if (!is3D)//2D
        {
            Debug.Log("1111111");
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D");
            _2dObj = proObj;
            FurnitureInfo3D proInfo = proObj.GetComponent<FurnitureInfo3D>();
            // moveFurData is read later by SetFurnitureAlignLocation.
            moveFurData = proInfo;
            RoomProductDto _2dDto = ShareMethods.GetProductDataByGUID(proInfo.myProGUID);

            // The coordinate is written before the snap so the room test and wall snap start from
            // the dropped position. It is written again afterwards because the snap can move the
            // object.
            _2dDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;

            GameObject _3dObj = ShareMethods.GetProduct3DGObj(proInfo.myProGUID);

            if (_3dObj != null)
            {
                // The 3D object is updated both before and after the snap; the second update
                // carries the snapped position.
                _3dObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x / ShareMethods.exceptNum,
                    _3dObj.transform.localPosition.y,
                    proObj.transform.localPosition.y / ShareMethods.exceptNum);
            }
            string furGirdsAInRoom = ShareMethods.GetLoactionInRoomInside(
                    new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y));
            // A drop outside every room clears RoomDtoGuid, which makes
            // checkFurnitureIsAdsorbentWall search the corners afresh.
            if (furGirdsAInRoom != null)
            {
                _2dDto.RoomDtoGuid = furGirdsAInRoom;
            }
            else
            {
                _2dDto.RoomDtoGuid = string.Empty;
            }
            moveDto = _2dDto;
            moveSort = proInfo.myProSort;
            checkFurnitureIsAdsorbentWall(proObj, _2dDto);

            //重置坐标
            _2dDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;
            if (_3dObj != null)
            {
                _3dObj.transform.localPosition = new Vector3(proObj.transform.localPosition.x / ShareMethods.exceptNum,
                        _3dObj.transform.localPosition.y,
                        proObj.transform.localPosition.y / ShareMethods.exceptNum);
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D end");

        }
        #endregion
        #region 3D
        else//3D
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D");
            GameObject xnt = CHouse3D_Drag.getXNT(proObj);
            if (xnt != null)
            {
                FurnitureInfo3D curFur = xnt.GetComponent<FurnitureInfo3D>();
                if (curFur != null)
                {
                    moveFurData = curFur;
                    _2dObj = ShareMethods.GetProductGObj(curFur.myProGUID);

                    // The 3D local position is the drop point: its x and z, multiplied by
                    // exceptNum, become the plan x and y.
                    Vector3 _2dVec3 = proObj.transform.localPosition;
                    RoomProductDto _2dDto = ShareMethods.GetProductDataByGUID(curFur.myProGUID);
                    if (_2dDto != null)
                    {
                        if (_2dObj != null)
                        {
                            // The 2D object is placed at fixed depth -6.
                            _2dObj.transform.localPosition = new Vector3(_2dVec3.x * ShareMethods.exceptNum,
                                 _2dVec3.z * ShareMethods.exceptNum,
                                -6);
                            _2dDto.coordinate = (_2dVec3.x * ShareMethods.exceptNum) + "_" + (_2dVec3.z * ShareMethods.exceptNum);
                        }
                        else
                        {
                            _2dDto.coordinate = (_2dVec3.x * ShareMethods.exceptNum) + "_" + (_2dVec3.z * ShareMethods.exceptNum);
                        }
                        string furGirdsAInRoom = ShareMethods.GetLoactionInRoomInside(
                        new Vector2(_2dVec3.x * ShareMethods.exceptNum, _2dVec3.z * ShareMethods.exceptNum));
                        if (furGirdsAInRoom != null)
                        {
                            _2dDto.RoomDtoGuid = furGirdsAInRoom;
                        }
                        else
                        {
                            _2dDto.RoomDtoGuid = string.Empty;
                        }
                        moveDto = _2dDto;
                        moveSort = curFur.myProSort;
                        //给2D赋值后判断不在3D重设置高度
                        SetHeightForMoveProductEnd(proObj, is3D);
                    }
                }

            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D end");
        }
        #endregion

        #region 处理家具在水平移动计算三维物品孰矮孰择方法
        if (moveDto != null && moveSort != ProduceSortList.defaultShiPinID && moveSort != ProduceSortList.defaultDiaoDing)
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product xifu");
            string[] moveFurRealArray = moveDto.realSize.Split('_');
            string[] moveFurCoordinateArray = moveDto.coordinate.Split('_');

            float xxc = (float)System.Convert.ToDouble(moveFurCoordinateArray[0]);
            float yyc = (float)System.Convert.ToDouble(moveFurCoordinateArray[1]);
            float xxi = (float)System.Convert.ToDouble(moveFurRealArray[0]);
            float yyi = (float)System.Convert.ToDouble(moveFurRealArray[1]);

            // Footprint of the moved product: realSize length and width divided by furnitureScale,
            // each padded by 5. It is centred on the coordinate and rotated by 360 minus the
            // stored angle, in radians. For instance, if furnitureScale were 10, a length of 2000
            // would give a side of 205.
            List<Vector2> marginVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((xxi / ShareMethods.furnitureScale) + 5, (yyi / ShareMethods.furnitureScale) + 5,
                new Vector2(xxc, yyc),
                Mathf.PI / 180.0f * (360 - (float)moveDto.angle));

            bool isCross = false;

            // The first pass collects the productIDs of all other live products so their sorts
            // come back in a single fnGetProductSort call, keyed by productID.
            List<string> productIDList = new List<string>();
            foreach (RoomProductDto pd in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pd.DeleteStatus == 1)
                {
                    continue;
                }
                if (pd.gUID == moveDto.gUID)
                {
                    continue;
                }
                productIDList.Add(pd.productID);
            }
            Dictionary<string, ProduceSortList> productSortDic = CSencesController.Instance.fnGetProductSort(productIDList);

            foreach (RoomProductDto pd in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pd.DeleteStatus == 1)
                {
                    continue;
                }
                if (pd.gUID == moveDto.gUID)
                {
                    continue;
                }
                // Every live product's ID was collected above, so this lookup finds its key.
                ProduceSortList pdSort = productSortDic[pd.productID];
                // Only products with the same TypeManager tag as the moved one are compared, and
                // defaultDiaoDing products are skipped.
                if (TypeManager.getTag(pdSort) != TypeManager.getTag(moveSort))
                {
                    continue;
                }
                if (pdSort == ProduceSortList.defaultDiaoDing)
                {
                    continue;
                }
                // These checks use break, not continue. Meeting a defaultShiPinID product while
                // moving something else, or a bed and bedding pair, ends the whole scan, so
                // products later in the list are not tested.
                if (pdSort == ProduceSortList.defaultShiPinID && moveSort != ProduceSortList.defaultShiPinID)
                {
                    break;
                }
                if (pdSort == ProduceSortList.defaultBedID && moveSort == ProduceSortList.defaultBeddingID)
                {
                    break;
                }
                if (pdSort == ProduceSortList.defaultBeddingID && moveSort == ProduceSortList.defaultBedID)
                {
                    break;
                }
                string[] pdFurRealArray = pd.realSize.Split('_');
                string[] pdFurCoordinateArray = pd.coordinate.Split('_');

                float xpdc = (float)System.Convert.ToDouble(pdFurCoordinateArray[0]);
                float ypdc = (float)System.Convert.ToDouble(pdFurCoordinateArray[1]);
                float xpdi = (float)System.Convert.ToDouble(pdFurRealArray[0]);
                float ypdi = (float)System.Convert.ToDouble(pdFurRealArray[1]);

                List<Vector2> singleMarginVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((xpdi / ShareMethods.furnitureScale) + 5, (ypdi / ShareMethods.furnitureScale) + 5,
                         new Vector2(xpdc, ypdc),
                         Mathf.PI / 180.0f * (360 - (float)pd.angle));

                // An overlap is found when a corner of one footprint is not outside the other. The
                // check runs both ways, so a small footprint lying fully inside a larger one is
                // also caught.
                foreach (Vector2 mqv in marginVecList)
                {
                    if (!ShareMethods.isInPolygonOuterByVecs(singleMarginVecList, mqv))
                    {
                        isCross = true;
                        break;
                    }
                }
                if (!isCross)
                {
                    foreach (Vector2 spv in singleMarginVecList)
                    {
                        if (!ShareMethods.isInPolygonOuterByVecs(marginVecList, spv))
                        {
                            isCross = true;
                            break;
                        }
                    }
                }
                if (isCross)
                {
                    // Only the first overlapping product is recorded before the align alert is
                    // raised.
                    intersectReferDto = pd;

                    CSencesController.Instance.fnFurnitureAlignAlert();
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product end");
        }
        #endregion
        // Room membership is updated whenever a 2D object was resolved, on both the 2D and 3D
        // paths.
        if (_2dObj != null)
        {
            SetProductInRoom(_2dObj);
        }
    }
    /// <summary>
    /// 拖动家具结束处理家具对齐位置
    /// </summary>
    public void SetFurnitureAlignLocation()
    {
        // Places the moved product against a side of the product it overlapped. It takes the
        // axis-aligned bounds of the moved footprint and grows the reference footprint by those
        // extents. From that grown shape's axis-aligned box, it finds the edge closest to the
        // moved centre and puts the centre on that edge's perpendicular foot. Coordinate, 2D and
        // 3D positions are all updated. It needs moveFurData and intersectReferDto from
        // MoveProductEnd.
        if (moveFurData == null)
        {
            return;
        }
        RoomProductDto moveFurRoomProductDto = ShareMethods.GetProductDataByGUID(moveFurData.myProGUID);
        GameObject moveFur3DGo = ShareMethods.GetProduct3DGObj(moveFurData.myProGUID);

        string[] moveFurRealArray = moveFurRoomProductDto.realSize.Split('_');
        string[] moveFurCoordinateArray = moveFurRoomProductDto.coordinate.Split('_');

        float xc = (float)System.Convert.ToDouble(moveFurCoordinateArray[0]);
        float yc = (float)System.Convert.ToDouble(moveFurCoordinateArray[1]);
        float xi = (float)System.Convert.ToDouble(moveFurRealArray[0]);
        float yi = (float)System.Convert.ToDouble(moveFurRealArray[1]);

        // No 5-unit padding here, unlike the overlap test, so alignment uses the exact footprint.
        List<Vector2> moveFurVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(xi / ShareMethods.furnitureScale, yi / ShareMethods.furnitureScale,
            new Vector2(xc, yc),
            Mathf.PI / 180.0f * (360 - (float)moveFurRoomProductDto.angle));
        float xMoveFurMin = moveFurVecList[0].x;
        float xMoveFurMax = moveFurVecList[0].x;
        float yMoveFurMin = moveFurVecList[0].y;
        float yMoveFurMax = moveFurVecList[0].y;
        foreach (Vector2 vec2 in moveFurVecList)
        {
            if (vec2.x > xMoveFurMax)
            {
                xMoveFurMax = vec2.x;
            }
            if (vec2.x < xMoveFurMin)
            {
                xMoveFurMin = vec2.x;
            }
            if (vec2.y > yMoveFurMax)
            {
                yMoveFurMax = vec2.y;
            }
            if (vec2.y < yMoveFurMin)
            {
                yMoveFurMin = vec2.y;
            }
        }

        string[] realArray = intersectReferDto.realSize.Split('_');
        string[] coordinateArray = intersectReferDto.coordinate.Split('_');

        float zhuozix = (float)System.Convert.ToDouble(coordinateArray[0]);
        float zhuoziy = (float)System.Convert.ToDouble(coordinateArray[1]);
        float zhuoziWidth = (float)System.Convert.ToDouble(realArray[0]);
        float zhuoziHeight = (float)System.Convert.ToDouble(realArray[1]);

        // The reference footprint is grown by the moved product's full extents, so a centre on the
        // grown edge leaves the two just touching along that axis. For example, a 100-wide
        // reference and a 40-wide moved product give a 140-wide box, putting the moved centre 70
        // from the reference centre.
        List<Vector2> markVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((zhuoziWidth / ShareMethods.furnitureScale) + Mathf.Abs(xMoveFurMax - xMoveFurMin), (zhuoziHeight / ShareMethods.furnitureScale) + Mathf.Abs(yMoveFurMax - yMoveFurMin),
            new Vector2(zhuozix, zhuoziy),
            Mathf.PI / 180.0f * (360 - (float)intersectReferDto.angle));
        float xMarkMin = markVecList[0].x;
        float xMarkMax = markVecList[0].x;
        float yMarkMin = markVecList[0].y;
        float yMarkMax = markVecList[0].y;
        foreach (Vector2 vec2 in markVecList)
        {
            if (vec2.x > xMarkMax)
            {
                xMarkMax = vec2.x;
            }
            if (vec2.x < xMarkMin)
            {
                xMarkMin = vec2.x;
            }
            if (vec2.y > yMarkMax)
            {
                yMarkMax = vec2.y;
            }
            if (vec2.y < yMarkMin)
            {
                yMarkMin = vec2.y;
            }
        }
        // Corners in order bottom-left, top-left, top-right, bottom-right. Each corner paired with
        // the next, wrapping at the end, forms one edge.
        List<Vector2> markNewVecList = new List<Vector2>();
        markNewVecList.Add(new Vector2(xMarkMin, yMarkMin));
        markNewVecList.Add(new Vector2(xMarkMin, yMarkMax));
        markNewVecList.Add(new Vector2(xMarkMax, yMarkMax));
        markNewVecList.Add(new Vector2(xMarkMax, yMarkMin));

        // Start value far above normal distances, so the first edge is taken unless distances are
        // larger still.
        float minDis = 1000000;
        Vector2 realPoint;
        realPoint = new Vector2();
        for (int i = 0; i < markNewVecList.Count; i++)
        {
            Vector2 cp1 = markNewVecList[i];
            Vector2 cp2;
            cp2 = new Vector2();
            if (i == markNewVecList.Count - 1)
            {
                cp2 = markNewVecList[0];
            }
            else
            {
                cp2 = markNewVecList[i + 1];
            }
            float cPointToLineDis = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(cp1, cp2, new Vector2(xc, yc));
            if (cPointToLineDis < minDis)
            {
                minDis = cPointToLineDis;
                bool isIntersection = false;
                // Foot point on the edge's extended line; the in-segment flag is not needed.
                realPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(cp1, cp2, new Vector2(xc, yc), out isIntersection);
            }
        }

        moveFurRoomProductDto.coordinate = realPoint.x + "_" + realPoint.y;
        GameObject moveFurGo = ShareMethods.GetProductGObj(moveFurData.myProGUID);
        if (moveFurGo != null)
        {
            moveFurGo.transform.localPosition = new Vector3(realPoint.x, realPoint.y, moveFurGo.transform.localPosition.z);
        }

        if (moveFur3DGo != null)
        {
            moveFur3DGo.transform.localPosition = new Vector3(realPoint.x / ShareMethods.exceptNum, moveFur3DGo.transform.localPosition.y, realPoint.y / ShareMethods.exceptNum);
        }
    }
    /// <summary>
    /// FurnitureInfo3D of the product last finished by MoveProductEnd. SetFurnitureAlignLocation
    /// returns at once while it is null.
    /// </summary>
    private FurnitureInfo3D moveFurData;
    private float doorWinBoxFixNum = 10f;
    /// <summary>
    /// 判断重叠的东西中哪个是吸附
    /// </summary>
    public bool SetAdsorption(RoomProductDto product, RoomProductDto pro)
    {
        // Returns true when the two products' padded footprints touch or overlap. The footprints
        // are built from the 2D objects' current local positions and Z rotations. A shared corner,
        // or a corner of either footprint not outside the other, counts as overlap. Both objects
        // are parented to houseAnchor while measuring so their local positions share one space,
        // then put back under their original parents. Returns false when either 2D object is
        // missing.
        GameObject cFurnitureProdcut = ShareMethods.GetProductGObj(product.gUID);
        GameObject T1dm = ShareMethods.GetProductGObj(pro.gUID);

        if (cFurnitureProdcut == null || T1dm == null)
        {
            return false;
        }
        GameObject SKSKT1 = cFurnitureProdcut.transform.parent.gameObject;
        GameObject SKSKT2 = T1dm.transform.parent.gameObject;

        // Reparenting keeps world positions, so the local positions read next are in houseAnchor
        // space.
        cFurnitureProdcut.transform.parent = GlobalObject.houseAnchor.transform;
        T1dm.transform.parent = GlobalObject.houseAnchor.transform;
        string[] realArray = product.realSize.Split('_');
        float xc = (float)System.Convert.ToDouble(cFurnitureProdcut.transform.localPosition.x);
        float yc = (float)System.Convert.ToDouble(cFurnitureProdcut.transform.localPosition.y);
        float xi = (float)System.Convert.ToDouble(realArray[0]);
        float yi = (float)System.Convert.ToDouble(realArray[1]);

        // Rotation here is the object's Z euler angle in radians, not 360 minus the stored angle
        // as in MoveProductEnd.
        List<Vector2> markerCList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((xi / ShareMethods.furnitureScale) + 5, (yi / ShareMethods.furnitureScale) + 5,
            new Vector2(xc, yc),
            Mathf.PI / 180.0f * cFurnitureProdcut.transform.localEulerAngles.z);

        bool tag = false;

        string[] pRealArray = pro.realSize.Split('_');

        float xpc = (float)System.Convert.ToDouble(T1dm.transform.localPosition.x);
        float ypc = (float)System.Convert.ToDouble(T1dm.transform.localPosition.y);
        float xpi = (float)System.Convert.ToDouble(pRealArray[0]);
        float ypi = (float)System.Convert.ToDouble(pRealArray[1]);

        List<Vector2> singleMarginVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((xpi / ShareMethods.furnitureScale) + 5, (ypi / ShareMethods.furnitureScale) + 5,
                            new Vector2(xpc, ypc),
                            Mathf.PI / 180.0f * T1dm.transform.localEulerAngles.z);
        // Corners are first checked for an exact match in the other list, then for lying outside
        // the other footprint.
        foreach (Vector2 mqv in markerCList)
        {
            if (singleMarginVecList.Contains(mqv))
            {
                tag = true;
                break;
            }
            if (!ShareMethods.isInPolygonOuterByVecs(singleMarginVecList, mqv))
            {
                tag = true;
                break;
            }
        }
        if (!tag)
        {
            foreach (Vector2 spv in singleMarginVecList)
            {
                if (markerCList.Contains(spv))
                {
                    tag = true;
                    break;
                }
                if (!ShareMethods.isInPolygonOuterByVecs(markerCList, spv))
                {
                    tag = true;
                    break;
                }
            }
        }


        cFurnitureProdcut.transform.parent = SKSKT1.transform;
        T1dm.transform.parent = SKSKT2.transform;

        return tag;
    }
    /// <summary>
    /// 拖动结束的时候为了给无用的数据重置坐标偶尔会有物体脱离现象
    /// </summary>
    public void SetHeightForMoveProductEnd(GameObject cProObj, bool is3D)
    {
        // Settles a dropped product vertically. A defaultShiPinID product that overlaps others is
        // dropped by rays from above the tallest one onto the highest surface under its corners
        // and centre. Category 3175 pairs with a bed at its bed_point; anything else rests on the
        // highest qualifying hit. With no overlap it goes to height 0, and support links are
        // rewired. defaultDiaoDengID and defaultXiDingDengID products instead raycast upward for a
        // category-7333 surface.
        GameObject dm = null;
        bool isShuPin = false;
        FurnitureInfo3D cProFurInfo = null;

        if (!is3D)//如果为2D则
        {
            //首先得到pro的FurnitureInfo3D;
            FurnitureInfo3D proFurInfo = cProObj.GetComponent<FurnitureInfo3D>();
            // In 2D the 3D object is found by the product's gUID, and the FurnitureInfo3D comes
            // from getXNT of it. In 3D the passed object is used directly.
            dm = ShareMethods.GetProduct3DGObj(proFurInfo.myProGUID);
            if (dm != null)
            {
                GameObject xnt = CHouse3D_Drag.getXNT(dm);
                cProFurInfo = xnt.GetComponent<FurnitureInfo3D>();
            }
        }
        else//如果为3D则
        {
            GameObject xnt = CHouse3D_Drag.getXNT(cProObj);
            cProFurInfo = xnt.GetComponent<FurnitureInfo3D>();
            dm = cProObj;
        }
        RoomProductDto proDto = null;
        if (cProFurInfo != null)
        {
            proDto = ShareMethods.GetProductDataByGUID(cProFurInfo.myProGUID);

            if (cProFurInfo.myProSort == ProduceSortList.defaultShiPinID)
            {
                isShuPin = true;
            }
            else
            {
                isShuPin = false;
            }
        }
        RaycastHit[] hits;
        #region 开始修改垂直高度
        if (isShuPin && dm != null)
        {
            //根据新的pro为中心修改方位得到房间的边范围
            //设置基本数据
            List<Vector2> oriVecList = new List<Vector2>();
            //创建一个放箱子的东西解决矩阵的问题
            Vector3 newM = new Vector3();
            bool isOverLap = false;//物体重叠标示
            float dmWidth = 0;
            float dmLength = 0;

            RoomProductDto overlapProDto = null;
            List<RoomProductDto> overlapProDtos = new List<RoomProductDto>();
            //*********对移动的重叠物体进行预测
            GetProBoxcolliderMinAndMaxPoint(dm, out dmLength, out dmWidth);//得到无用物体的长与宽
            // dm's size is read in scene units. overlapProDto ends as the last overlapping product
            // found and overlapProDtos holds all of them.
            isOverLap = isOverLapProduct(dm, dmLength, dmWidth, out overlapProDto, out overlapProDtos);
            GameObject initOverLapProGo = null;//开始重叠的物体
            RoomProductDto overLapProDto = null;//开始重叠的对象
            bool is3dPutOnBedding = false;
            if (isOverLap)
            {
                if (overlapProDto != null)
                {
                    overLapProDto = overlapProDto;
                    GameObject overlapProGo = ShareMethods.GetProduct3DGObj(overlapProDto.gUID);
                    initOverLapProGo = overlapProGo;
                    ProductModels productModels = CSencesController.Instance.fnGetProductModels(overlapProDto.ModelID);
                    float overLapProHeigth = 0;
                    // The tallest model Height among the overlapping products, divided by
                    // exceptNum and furnitureScale, sets how high above the overlapped object the
                    // rays start.
                    if (overlapProDtos != null && overlapProDtos.Count > 0)
                    {
                        for (int ii = 0; ii < overlapProDtos.Count; ii++)
                        {
                            ProductModels tempModels = CSencesController.Instance.fnGetProductModels(overlapProDtos[ii].ModelID);
                            if (overLapProHeigth < tempModels.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale)
                            {
                                overLapProHeigth = (float)tempModels.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                            }
                        }
                    }
                    else
                    {
                        overLapProHeigth = (float)productModels.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }
                    //得到物体的平面交叉向量要与覆盖的物体中心对齐
                    RoomProductDto cdm = cProFurInfo.GetMyProductDto();
                    string[] realArray = cdm.realSize.Split('_');
                    float xi = (float)System.Convert.ToDouble(realArray[0]);
                    float yi = (float)System.Convert.ToDouble(realArray[1]);
                    // Corners of the product's own footprint in scene X/Z, rotated by its stored
                    // angle; the centre is appended next, giving five ray origins. The start
                    // height, newM.y, is the overlapped object's Y plus the tallest height plus
                    // 2.8.
                    oriVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(xi / ShareMethods.furnitureScale / ShareMethods.exceptNum, yi / ShareMethods.furnitureScale / ShareMethods.exceptNum,
                            new Vector2(dm.transform.position.x, dm.transform.position.z),
                            Mathf.PI / 180.0f * (float)cdm.angle);
                    //确定最大能放置的高度
                    newM = new Vector3(dm.transform.position.x, overlapProGo.transform.position.y + overLapProHeigth + 2.8f, dm.transform.position.z);

                    oriVecList.Add(new Vector2(dm.transform.position.x, dm.transform.position.z));//添加本身物体的中心点
                }
                // height keeps the smallest drop from a ray start to a furniture surface, meaning
                // the highest surface under any of the five points. r_taiV3 keeps the ray start
                // that found it.
                float height = 10000;
                Vector3 r_taiV3 = new Vector3();
                //重新设置坐标
                for (int j = 0; j < oriVecList.Count; j++)
                {
                    Vector3 fatKT1 = new Vector3(oriVecList[j].x, newM.y, oriVecList[j].y);
                    // Each ray starts at newM's height above one footprint point and reaches 1000
                    // units down.
                    hits = Physics.RaycastAll(fatKT1, Vector3.down, 1000);
                    if (hits.Length > 0)
                    {
                        float tempHeigth = 100000;
                        for (int k = hits.Length - 1; k >= 0; k--)
                        {
                            if (hits[k].collider.CompareTag("Furniture"))
                            {
                                // Hits without a grandparent are skipped. Hits on the product's
                                // own model are skipped by comparing the collider's grandparent
                                // name with dm's name.
                                if (hits[k].collider.transform.parent == null || hits[k].collider.transform.parent.parent == null)
                                {
                                    continue;
                                }
                                if (hits[k].collider.transform.parent.parent.name == dm.name)
                                {
                                    continue;
                                }

                                float ttH = fatKT1.y - hits[k].point.y;
                                if (tempHeigth > ttH)
                                {
                                    tempHeigth = ttH;
                                }
                            }
                        }

                        // If no point sees furniture, r_taiV3 stays at the zero vector and the
                        // second cast starts from there.
                        if (height > tempHeigth)
                        {
                            height = tempHeigth;
                            r_taiV3 = fatKT1;
                        }
                    }
                }

                // The second cast, from the chosen start, collects every hit up to 1000 units
                // below it.
                hits = Physics.RaycastAll(r_taiV3, Vector3.down, 1000);
                if (hits.Length > 0)
                {
                    Vector3 endHit = new Vector3(0f, 0f, 0f);
                    // Category 3175 takes the bed-pairing path; other products rest on the highest
                    // suitable hit.
                    if (proDto.categoryID == 3175)//处理床垫
                    {
                        for (int k = 0; k < hits.Length; k++)
                        {
                            if (hits[k].transform.CompareTag("Furniture") && hits[k].transform.parent.parent != null)
                            {
                                // The hit's grandparent name, up to the first '_', is used as the
                                // product gUID.
                                string furGuid = (hits[k].transform.parent.parent.name).Split('_')[0];
                                RoomProductDto curProductDto = ShareMethods.GetProductDataByGUID(furGuid);
                                if (curProductDto == null)
                                {
                                    continue;

                                }

                                Products products = CSencesController.Instance.fnGetProducts(curProductDto.productID);

                                // Only products of the defaultBedID or defaultCommon sort can
                                // receive it.
                                if (products.proSort != ProduceSortList.defaultBedID && products.proSort != ProduceSortList.defaultCommon)
                                {
                                    continue;
                                }

                                bool isChange = false;

                                // marginFloor is set to the hit height tentatively and restored
                                // from the copy if no pairing change happens.
                                float marginFloorCopy = (float)proDto.marginFloor;
                                proDto.marginFloor = hits[k].point.y * ShareMethods.exceptNum;
                                // Only categories 1010 and 1160 take part in pairing. For other
                                // categories the loop continues and the height just written stays.
                                if (curProductDto != null && (curProductDto.categoryID == 1010 || curProductDto.categoryID == 1160))
                                {

                                    // If the target already carries a different bedding, that
                                    // bedding's 2D and 3D objects are hidden and its record is
                                    // marked deleted. In 2D mode with more than one undo entry,
                                    // the latest entry also stores a clone of that bedding and the
                                    // target's gUID.
                                    if (curProductDto.BeddingGUID != null && curProductDto.BeddingGUID.Length > 5 && proDto.BeddingGUID != curProductDto.gUID)
                                    {
                                        //第一件移除
                                        GameObject curProDm = ShareMethods.GetProduct3DGObj(curProductDto.BeddingGUID);
                                        if (curProDm != null)
                                        {
                                            curProDm.SetActive(false);
                                        }
                                        GameObject curProObj = ShareMethods.GetProductGObj(curProductDto.BeddingGUID);
                                        if (curProObj != null)
                                        {
                                            curProObj.SetActive(false);
                                        }

                                        RoomProductDto curBeddingDto = ShareMethods.GetProductDataByGUID(curProductDto.BeddingGUID);
                                        if (!is3D && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList != null && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count > 1)
                                        {
                                            if (curBeddingDto != null)
                                            {
                                                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].lastBeddingDto = (RoomProductDto)curBeddingDto.Clone();
                                            }
                                            if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto != null)
                                            {
                                                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto.BeddingGUID = curProductDto.gUID;
                                            }
                                        }
                                        if (curBeddingDto != null)
                                        {
                                            curBeddingDto.DeleteStatus = 1;
                                        }
                                        isChange = true;
                                    }
                                    // A product not yet paired with anything always pairs.
                                    if (proDto.BeddingGUID == null || proDto.BeddingGUID == string.Empty)
                                    {
                                        isChange = true;
                                    }
                                    GameObject movePro = ShareMethods.GetProduct3DGObj(proDto.gUID);
                                    if (isChange)
                                    {
                                        is3dPutOnBedding = true;
                                        // Before pairing, the product's previous partner loses its
                                        // BeddingGUID, and the product is dropped from its
                                        // previous holder's OnProductsGUID.
                                        if (proDto.BeddingGUID != null && proDto.BeddingGUID.Length > 5)
                                        {
                                            RoomProductDto bdl1 = ShareMethods.GetProductDataByGUID(proDto.BeddingGUID);
                                            if (bdl1 != null)
                                            {
                                                bdl1.BeddingGUID = null;

                                            }
                                        }
                                        // The product takes the target's angle so it lies in line
                                        // with it.
                                        if (curProductDto.angle != proDto.angle)
                                        {
                                            proDto.angle = curProductDto.angle;
                                        }
                                        curProductDto.BeddingGUID = proDto.gUID;
                                        proDto.BeddingGUID = curProductDto.gUID;
                                        if (proDto.UpProductGUID != null && proDto.UpProductGUID != string.Empty)
                                        {
                                            RoomProductDto uppro2 = ShareMethods.GetProductDataByGUID(proDto.UpProductGUID);
                                            if (uppro2 != null && uppro2.OnProductsGUID.Contains(proDto.gUID))
                                                uppro2.OnProductsGUID = getOnProductsGUIDStr(uppro2.OnProductsGUID, proDto.gUID, false);
                                        }

                                        string[] realArray = proDto.realSize.Split('_');
                                        string[] oriArray = proDto.originalSize.Split('_');
                                        string[] realArray1 = curProductDto.realSize.Split('_');
                                        // The product takes the target's length and width but
                                        // keeps its own height part.
                                        realArray[0] = realArray1[0];
                                        realArray[1] = realArray1[1];

                                        GameObject movePro1 = ShareMethods.GetProductGObj(proDto.gUID);
                                        // The 2D widget and collider are resized to these sizes
                                        // divided by furnitureScale, truncated by the int cast;
                                        // for example, 180.5 becomes 180.
                                        int w = (int)(float.Parse(realArray[0]) / ShareMethods.furnitureScale);
                                        int h = (int)(float.Parse(realArray[1]) / ShareMethods.furnitureScale);
                                        movePro1.GetComponent<UITexture>().GetComponent<UIWidget>().width = w;
                                        movePro1.GetComponent<UITexture>().GetComponent<UIWidget>().height = h;
                                        movePro1.GetComponent<BoxCollider>().size = new Vector3(w, h, 1);
                                        movePro1.transform.localEulerAngles = new Vector3(0f, 0f, (float)proDto.angle);

                                        // Each axis of the model child is scaled by real over
                                        // original size. For example, 1800 over 1500 gives an X
                                        // scale of 1.2. The height scale stays 1 when the original
                                        // height part is "0".
                                        float bedXScale = float.Parse(realArray[0]) / float.Parse(oriArray[0]);
                                        float bedYScale = 1;
                                        if (oriArray[2] != "0")
                                            bedYScale = float.Parse(realArray[2]) / float.Parse(oriArray[2]);
                                        float bedZScale = float.Parse(realArray[1]) / float.Parse(oriArray[1]);
                                        movePro.transform.GetChild(0).localScale = new Vector3(bedXScale, bedYScale, bedZScale);



                                        // The 3D Y rotation is 180 minus the 2D angle, the same
                                        // mapping between 2D Z and 3D Y used elsewhere in this
                                        // class.
                                        movePro.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)proDto.angle + 180, 0f);
                                        proDto.realSize = realArray[0] + "_" + realArray[1] + "_" + realArray[2];
                                        //找到对应的bedpointx
                                        GameObject pp = hits[k].transform.parent.gameObject;
                                        // The first child of the hit's parent whose lowercased
                                        // name contains "bed_point" sets the exact 3D position.
                                        // marginFloor, the 2D position and the coordinate follow
                                        // from it, and in 2D mode the latest undo entry receives
                                        // the new marginFloor.
                                        for (int i = 0; i < pp.transform.childCount; i++)
                                        {
                                            if (pp.transform.GetChild(i).name.ToLower().Contains("bed_point"))
                                            {
                                                movePro.transform.position = pp.transform.GetChild(i).position;
                                                proDto.marginFloor = ShareMethods.exceptNum * movePro.transform.localPosition.y;
                                                movePro1.transform.localPosition = new Vector3(movePro.transform.localPosition.x * ShareMethods.exceptNum, movePro.transform.localPosition.z * ShareMethods.exceptNum, movePro1.transform.localPosition.z);
                                                proDto.coordinate = movePro1.transform.localPosition.x + "_" + movePro1.transform.localPosition.y;
                                                if (!is3D && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count > 0 && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto != null)
                                                {
                                                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto.marginFloor = proDto.marginFloor;
                                                }
                                                break;
                                            }
                                        }


                                    }
                                    else
                                    {
                                        proDto.marginFloor = marginFloorCopy;
                                    }


                                    // Only the first bed of category 1010 or 1160 is processed.
                                    break;
                                }




                            }


                        }
                    }
                    else
                    {
                        for (int k = 0; k < hits.Length; k++)
                        {
                            // Among hits carrying a FurnitureInfo3D, other than the product itself
                            // and the listed categories, the highest hit point wins. A product
                            // already listed in this product's OnProductsGUID is not chosen, and
                            // meeting one clears any support chosen before it.
                            if (hits[k].transform.GetComponent<FurnitureInfo3D>() != null && hits[k].transform.GetComponent<FurnitureInfo3D>().myProGUID != null)
                            {
                                FurnitureInfo3D proInfo = hits[k].transform.GetComponent<FurnitureInfo3D>();
                                if (!dm.name.Contains(proInfo.myProGUID)
                                    && proInfo.GetMyProductDto() != null
                                    && proInfo.GetMyProductDto().categoryID != 7333
                                    && proInfo.GetMyProductDto().categoryID != 3305
                                    && proInfo.GetMyProductDto().categoryID != 3310
                                     && proInfo.GetMyProductDto().categoryID != 7050
                                    && proInfo.GetMyProductDto().categoryID != 7050
                                    && proInfo.GetMyProductDto().categoryID != 7110
                                    && proInfo.GetMyProductDto().categoryID != 7115
                                    && proInfo.GetMyProductDto().categoryID != 7120
                                    && proInfo.GetMyProductDto().categoryID != 7125
                                    && proInfo.GetMyProductDto().categoryID != 7130
                                    && proInfo.GetMyProductDto().categoryID != 7396
                                    )
                                {
                                     if (hits[k].point.y > endHit.y)
                                     {
                                         overLapProDto = ShareMethods.GetProductDataByGUID(proInfo.myProGUID);
                                         if (overLapProDto != null)
                                         {
                                             if (proDto.OnProductsGUID != null && proDto.OnProductsGUID.Contains(overLapProDto.gUID))
                                             {

                                                 overLapProDto = null;
                                             }
                                             else
                                             {
                                                 endHit = hits[k].point;
                                             }

                                         }
                                     }
                                }
                            }
                        }

                        // With no suitable hit, endHit stays at y 0 and the product drops to the
                        // floor.
                        dm.transform.position = new Vector3(dm.transform.position.x,
                            endHit.y,
                            dm.transform.position.z);
                        proDto.marginFloor = dm.transform.position.y * ShareMethods.exceptNum;
                    }

                }

            }
            else
            {
                // No overlap: the product returns to height 0 and has no support.
                overLapProDto = null;

                dm.transform.position = new Vector3(dm.transform.position.x,
                    0,
                    dm.transform.position.z);
                proDto.marginFloor = dm.transform.position.y * ShareMethods.exceptNum;
            }
            //*******************************如果要移动的东西有上有下则需要处理老记录上东西的操作
            if (proDto != null && !is3dPutOnBedding)
            {
                // Support links are rewired only when no bedding was just paired, and only for a
                // product without a bedding partner. It is removed from its old holder's
                // OnProductsGUID and, if a support was found, added to that support's list with
                // UpProductGUID pointing back.
                if (proDto.BeddingGUID == null || proDto.BeddingGUID == string.Empty)
                {
                    if (proDto.UpProductGUID != string.Empty && proDto.UpProductGUID != null)//没有上级的不插入进去会报错，首先去掉上级的关联
                    {
                        RoomProductDto oldProduct = ShareMethods.GetProductDataByGUID(proDto.UpProductGUID);

                        if (oldProduct != null && oldProduct.OnProductsGUID != null && oldProduct.OnProductsGUID != string.Empty && oldProduct.OnProductsGUID.Contains(proDto.gUID))//先判断再remove
                        {
                            oldProduct.OnProductsGUID = getOnProductsGUIDStr(oldProduct.OnProductsGUID, proDto.gUID, false);
                        }
                        if (overLapProDto != null)
                        {
                            proDto.UpProductGUID = overLapProDto.gUID;
                            if (overLapProDto.OnProductsGUID == null)
                            {
                                overLapProDto.OnProductsGUID = string.Empty;
                            }
                            if (!overLapProDto.OnProductsGUID.Contains(proDto.gUID))
                            {
                                overLapProDto.OnProductsGUID = getOnProductsGUIDStr(overLapProDto.OnProductsGUID, proDto.gUID, true);
                            }
                        }
                        else
                        {
                            // With no new support, the old UpProductGUID is cleared.
                            proDto.UpProductGUID = null;

                        }
                    }
                    else
                    {
                        if (overLapProDto != null)
                        {
                            proDto.UpProductGUID = overLapProDto.gUID;
                            if (overLapProDto.OnProductsGUID == null)
                            {
                                overLapProDto.OnProductsGUID = string.Empty;
                            }
                            if (!overLapProDto.OnProductsGUID.Contains(proDto.gUID))
                            {
                                overLapProDto.OnProductsGUID = getOnProductsGUIDStr(overLapProDto.OnProductsGUID, proDto.gUID, true);
                            }
                        }
                    }
                }
            }
        }
        else if (cProFurInfo != null && (cProFurInfo.myProSort == ProduceSortList.defaultDiaoDengID || cProFurInfo.myProSort == ProduceSortList.defaultXiDingDengID))
        {
            // The ray starts at height 0.5 under the product's X/Z and goes up. The first hit on a
            // category-7333 product sets marginFloor, and the local Y is then taken from
            // marginFloor whether or not such a hit was found.
            Vector3 fatKT1 = new Vector3(dm.transform.position.x, 0.5f, dm.transform.position.z);
            hits = Physics.RaycastAll(fatKT1, Vector3.up, 10000);
            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.CompareTag("Furniture") && hits[i].transform.parent != null && hits[i].transform.parent.parent != null)
                    {
                        string furGuid = (hits[i].transform.parent.parent.name).Split('_')[0];
                        RoomProductDto curProductDto = ShareMethods.GetProductDataByGUID(furGuid);

                        if (curProductDto.categoryID == 7333)
                        {
                            proDto.marginFloor = hits[i].point.y * ShareMethods.exceptNum;

                            break;
                        }
                    }
                }
            }
            dm.transform.localPosition = new Vector3(dm.transform.localPosition.x,
                    (float)proDto.marginFloor / ShareMethods.exceptNum,
                    dm.transform.localPosition.z);
        }
        #endregion
    }
    /// <summary>
    /// Lays the products in yiziMultipleAry along an arc facing a reference product at (zhuozix,
    /// zhuoziy). length and width are the reference's size, and aroundFurniture gives each item's
    /// size. createAroundLocation 1 or 2 places the arc along X, 3 or 4 along Y. value scales the
    /// arc angle in tenths of its maximum, with 1 giving a hundredth. Positions and angles are
    /// computed in houseAnchor space and written back to each item's data. With one item or none,
    /// nothing changes.
    /// </summary>
    public void changeAroundyiziRotationwithnew(double zhuozix, double zhuoziy, int length, int width, int value, RoomProductDto aroundFurniture, float yispace, float zhuoyispace, int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
    {
        double xc = (double)length / ShareMethods.furnitureScale;
        double yc = (double)width / ShareMethods.furnitureScale;
        Vector2 zhuozi = new Vector2((float)zhuozix, (float)zhuoziy);
        string[] realArray = aroundFurniture.realSize.Split('_');
        double zhuoziWidth = (double)System.Convert.ToDouble(realArray[0]) / ShareMethods.furnitureScale;
        double zhuoziHeight = (double)System.Convert.ToDouble(realArray[1]) / ShareMethods.furnitureScale;

        int cfdm = yiziMultipleAry.Count;
        if (cfdm > 1)
        {
            float x1 = (float)xc;
            float y1 = (float)yc;
            float xz = (float)zhuoziWidth;
            float yz = (float)zhuoziHeight;
            float newR = 0;
            float newH = 0;
            float xChange = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                // newR is the radius of the circle on which a chord of length x1 has a sagitta of
                // y1/2. For example, x1 = 4 and y1 = 2 give (16 + 4) / 8 = 2.5.
                newR = (x1 * x1 + y1 * y1) / (y1 * 4);
                // newH is that radius pushed out by zhuoyispace and reduced by half the item depth
                // yz.
                newH = newR + zhuoyispace - yz / 2f;
                // xChange is the arc length at radius newH over the central angle 2·asin(x1 /
                // (2·newR)), less one item width.
                xChange = 2 * Mathf.Asin(0.5f * x1 / newR) * newH;
                xChange -= xz;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                newR = (x1 * x1 + y1 * y1) / (x1 * 4);
                newH = newR + zhuoyispace - yz / 2f;
                xChange = 2 * Mathf.Asin(0.5f * y1 / newR) * newH;
                xChange -= xz;
            }
            // cfdm becomes the number of items of width xz and gap yispace that fit on that arc,
            // rounded, plus one. xChange then becomes the length those items use less one width.
            // For example, xChange 10, xz 2 and yispace 1 give round(10/3) + 1 = 4 items and 4·3 −
            // 1 − 2 = 9.
            cfdm = (int)Mathf.Round(xChange / (yispace + xz)) + 1;
            xChange = cfdm * (yispace + xz) - yispace;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                xChange -= xz;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                xChange -= xz;

            }
            // jjj is a small margin kept off maxruixil, the full central angle of the chord.
            float jjj = 0.001f;
            float maxruixil = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                maxruixil = 2 * Mathf.Asin(0.5f * x1 / newR);
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                maxruixil = 2 * Mathf.Asin(0.5f * y1 / newR);
            }
            float newX = 0;
            if (value == 1)
            {
                newX = 0.1f * (maxruixil - jjj) / 10f;
            }
            else
            {
                newX = value * (maxruixil - jjj) / 10f;
            }
            // newA, the used length divided by the chosen angle newX, is the radius at which items
            // sit. newChange is the angular step, so item i sits at newX/2 − i·newChange from the
            // centre line.
            float newA = xChange / newX;
            float newChange = newX / (cfdm - 1);
            float zx = zhuozi.x;
            // The arc's centre is placed newA beyond the reference's y, minus half the reference
            // width, half the item depth and the spacing.
            float zy = zhuozi.y + newA - y1 / 2f - yz / 2f - zhuoyispace;
            for (int i = 0; i < yiziMultipleAry.Count; i++)
            {

                RoomProductDto currentMd = yiziMultipleAry[i];
                GameObject yiziGa = ShareMethods.GetProductGObj(currentMd.gUID);
                RoomProductDto currentFurData = null;
                if (yiziGa.GetComponent<FurnitureInfo3D>() == null)
                {
                    currentFurData = ShareMethods.GetProductDataByGUID(currentMd.gUID);

                }
                else
                {
                    currentFurData = yiziGa.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                }
                Transform curParentTr = yiziGa.transform.parent;
                // Each item is placed while parented to houseAnchor and then returned to its
                // previous parent. Its stored coordinate and angle are read after that, in the
                // restored parent's space.
                yiziGa.transform.parent = GlobalObject.houseAnchor.transform;
                switch (createAroundLocation)
                {
                    case 1:
                        {
                            // Case 1 mirrors the result about the reference's y (2·zhuozi.y −
                            // newZ), putting the arc on the opposite side from case 2, and turns
                            // each item by 360 minus its arc angle.
                            float newY = zx - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float newZ = zy - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            newZ = zhuozi.y * 2 - newZ;
                            float endRotation = ((-newX / 2 + newChange * i) / Mathf.PI * 180);
                            yiziGa.transform.localPosition = new Vector3(newY, newZ, yiziGa.transform.localPosition.z);
                            yiziGa.transform.localEulerAngles = new Vector3(0, 0, (360 - (endRotation)));
                        }
                        break;
                    case 2:
                        {
                            float newY = zx - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float newZ = zy - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float endRotation = ((newX / 2 - newChange * i + Mathf.PI) / Mathf.PI * 180);
                            yiziGa.transform.localPosition = new Vector3(newY, newZ, yiziGa.transform.localPosition.z);
                            yiziGa.transform.localEulerAngles = new Vector3(0, 0, (360 - (endRotation)));


                        }
                        break;
                    case 3:
                        {
                            // Cases 3 and 4 move the centre along X instead and swap sine and
                            // cosine so the arc runs along Y.
                            zx = zhuozi.x + newA - x1 / 2 - xz / 2f - zhuoyispace;
                            zy = zhuozi.y;
                            float newY = zx - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float newZ = zy - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float endRotation = ((-newX / 2 + newChange * i + Mathf.PI / 2) / Mathf.PI * 180);
                            yiziGa.transform.localPosition = new Vector3(newY, newZ, yiziGa.transform.localPosition.z);
                            yiziGa.transform.localEulerAngles = new Vector3(0, 0, (180 - (endRotation)));
                        }

                        break;
                    case 4:
                        {
                            zx = zhuozi.x + newA - x1 / 2 - xz / 2f - zhuoyispace;
                            zy = zhuozi.y;
                            float newY = zx - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float newZ = zy - newA * Mathf.Sin(newX / 2 - newChange * i);
                            // Case 4 mirrors X about the reference's x, putting the arc on the
                            // opposite side from case 3.
                            newY = zhuozi.x * 2 - newY;
                            float endRotation = ((newX / 2 - newChange * i - Mathf.PI / 2) / Mathf.PI * 180);
                            yiziGa.transform.localPosition = new Vector3(newY, newZ, yiziGa.transform.localPosition.z);
                            yiziGa.transform.localEulerAngles = new Vector3(0, 0, (180 - (endRotation)));


                        }
                        break;
                }
                yiziGa.transform.parent = curParentTr;
                currentFurData.coordinate = yiziGa.transform.localPosition.x + "_" + yiziGa.transform.localPosition.y;
                currentFurData.angle = yiziGa.transform.localEulerAngles.z;


            }
        }
    }
    public void changeAroundyiziRotationwith(double zhuozix, double zhuoziy, int length, int width, int value, RoomProductDto aroundFurniture, float yispace, float zhuoyispace, int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
    {
        // Same arc layout as changeAroundyiziRotationwithnew, but computed on helper objects under
        // a temporary carrier placed at the group's position. The centre comes from the group's
        // MainProCenterPoint child in houseAnchor space; the passed zhuozix and zhuoziy are
        // replaced. Results are copied to the real items and their data, and in 3D mode to the 3D
        // objects and the group's 3D node. The group object is the first item's parent.
        GameObject cyiziG = ShareMethods.GetProductGObj(yiziMultipleAry[0].gUID).transform.parent.gameObject;

        //用之前扩展中心点 MainProCenterPoint
        //创建新的扩展为SPE的父类
        GameObject carriertmp = new GameObject();
        carriertmp.transform.parent = GlobalObject.houseAnchor.transform;
        carriertmp.transform.localScale = new Vector3(1, 1, 1);
        carriertmp.transform.localPosition = cyiziG.transform.localPosition;

        GameObject cyiziGC = ShareMethods.GetSubGameObjectBySubName(cyiziG, "MainProCenterPoint");

        List<GameObject> yiziObjs = new List<GameObject>();
        foreach (RoomProductDto dto in yiziMultipleAry)
        {
            GameObject curYiziObj = ShareMethods.GetProductGObj(dto.gUID);
            GameObject curYiziParentObj = new GameObject();
            curYiziParentObj.transform.parent = carriertmp.transform;
            curYiziParentObj.transform.localScale = new Vector3(1, 1, 1);
            curYiziParentObj.transform.localPosition = curYiziObj.transform.localPosition;
            // One helper per item, in list order, so yiziObjs[i] corresponds to
            // yiziMultipleAry[i].
            yiziObjs.Add(curYiziParentObj);
        }

        GameObject curYiziObjC1 = new GameObject();
        curYiziObjC1.transform.parent = carriertmp.transform;
        curYiziObjC1.transform.localPosition = cyiziGC.transform.localPosition;
        curYiziObjC1.transform.localScale = new Vector3(1, 1, 1);

        // The centre helper is moved under houseAnchor just long enough to read its position in
        // that space, then returned to the carrier.
        curYiziObjC1.transform.parent = GlobalObject.houseAnchor.transform;
        zhuozix = (double)curYiziObjC1.transform.localPosition.x;
        zhuoziy = (double)curYiziObjC1.transform.localPosition.y;

        curYiziObjC1.transform.parent = carriertmp.transform;

        double xc = (double)length / ShareMethods.furnitureScale;
        double yc = (double)width / ShareMethods.furnitureScale;

        Vector2 zhuozi = new Vector2((float)zhuozix, (float)zhuoziy);
        string[] realArray = aroundFurniture.realSize.Split('_');
        double zhuoziWidth = (double)System.Convert.ToDouble(realArray[0]) / ShareMethods.furnitureScale;
        double zhuoziHeight = (double)System.Convert.ToDouble(realArray[1]) / ShareMethods.furnitureScale;

        int cfdm = yiziMultipleAry.Count;
        if (cfdm > 1)
        {
            float x1 = (float)xc;
            float y1 = (float)yc;
            float xz = (float)zhuoziWidth;
            float yz = (float)zhuoziHeight;
            float newR = 0;
            float newH = 0;
            float xChange = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                newR = (x1 * x1 + y1 * y1) / (y1 * 4);
                newH = newR + zhuoyispace - yz / 2f;
                xChange = 2 * Mathf.Asin(0.5f * x1 / newR) * newH;
                xChange -= xz;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                newR = (x1 * x1 + y1 * y1) / (x1 * 4);
                newH = newR + zhuoyispace - yz / 2f;
                xChange = 2 * Mathf.Asin(0.5f * y1 / newR) * newH;
                xChange -= xz;
            }
            cfdm = (int)Mathf.Round(xChange / (yispace + xz)) + 1;
            xChange = cfdm * (yispace + xz) - yispace;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                xChange -= xz;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                xChange -= xz;

            }
            float jjj = 0.001f;
            float maxruixil = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                maxruixil = 2 * Mathf.Asin(0.5f * x1 / newR);
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                maxruixil = 2 * Mathf.Asin(0.5f * y1 / newR);
            }
            float newX = 0;
            if (value == 1)
            {
                newX = 0.1f * (maxruixil - jjj) / 10f;
            }
            else
            {
                newX = value * (maxruixil - jjj) / 10f;
            }
            float newA = xChange / newX;
            float newChange = newX / (cfdm - 1);
            float zx = zhuozi.x;
            float zy = zhuozi.y + newA - y1 / 2f - yz / 2f - zhuoyispace;
            for (int i = 0; i < yiziObjs.Count; i++)
            {

                GameObject go = yiziObjs[i];
                Transform cgpr = go.transform.parent;
                go.transform.parent = GlobalObject.houseAnchor.transform;
                switch (createAroundLocation)
                {
                    case 1:
                        {
                            float newY = zx - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float newZ = zy - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            newZ = zhuozi.y * 2 - newZ;
                            float endRotation = ((-newX / 2 + newChange * i) / Mathf.PI * 180);
                            go.transform.localPosition = new Vector3(newY, newZ, go.transform.localPosition.z);
                            go.transform.localEulerAngles = new Vector3(0, 0, (360 - (endRotation)));
                        }
                        break;
                    case 2:
                        {
                            float newY = zx - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float newZ = zy - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float endRotation = ((newX / 2 - newChange * i + Mathf.PI) / Mathf.PI * 180);
                            go.transform.localPosition = new Vector3(newY, newZ, go.transform.localPosition.z);
                            go.transform.localEulerAngles = new Vector3(0, 0, (360 - (endRotation)));
                        }
                        break;
                    case 3:
                        {
                            zx = zhuozi.x + newA - x1 / 2 - xz / 2f - zhuoyispace;
                            zy = zhuozi.y;
                            float newY = zx - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float newZ = zy - newA * Mathf.Sin(newX / 2 - newChange * i);
                            float endRotation = ((-newX / 2 + newChange * i + Mathf.PI / 2) / Mathf.PI * 180);
                            go.transform.localPosition = new Vector3(newY, newZ, go.transform.localPosition.z);
                            go.transform.localEulerAngles = new Vector3(0, 0, (180 - (endRotation)));
                        }

                        break;
                    case 4:
                        {
                            zx = zhuozi.x + newA - x1 / 2 - xz / 2f - zhuoyispace;
                            zy = zhuozi.y;
                            float newY = zx - newA * Mathf.Cos(Mathf.Abs(newX / 2 - newChange * i));
                            float newZ = zy - newA * Mathf.Sin(newX / 2 - newChange * i);
                            newY = zhuozi.x * 2 - newY;
                            float endRotation = ((newX / 2 - newChange * i - Mathf.PI / 2) / Mathf.PI * 180);
                            go.transform.localPosition = new Vector3(newY, newZ, go.transform.localPosition.z);
                            go.transform.localEulerAngles = new Vector3(0, 0, (180 - (endRotation)));


                        }
                        break;
                }
                go.transform.parent = cgpr;

            }
            //把计算好的位置同步到真实的椅子上
            for (int i = 0; i < yiziMultipleAry.Count; i++)
            {
                GameObject yiziGa = ShareMethods.GetProductGObj(yiziMultipleAry[i].gUID);
                // Helper results are copied to the real items by index.
                yiziGa.transform.localPosition = yiziObjs[i].transform.localPosition;
                yiziGa.transform.localEulerAngles = yiziObjs[i].transform.localEulerAngles;
                RoomProductDto currentFurData = null;
                if (yiziGa.GetComponent<FurnitureInfo3D>() == null)
                {
                    currentFurData = ShareMethods.GetProductDataByGUID(yiziMultipleAry[i].gUID);
                }
                else
                {
                    currentFurData = yiziGa.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                }
                currentFurData.coordinate = yiziGa.transform.localPosition.x + "_" + yiziGa.transform.localPosition.y;
                currentFurData.angle = yiziGa.transform.localEulerAngles.z;
                if (ShareMethods.is3D)
                {
                    // In 3D mode the 3D object follows the 2D position divided by exceptNum, with
                    // its child's Y rotation set to 180 minus the 2D angle. The group's 3D node is
                    // moved and turned to match the group's 2D transform.
                    GameObject yizi3DObj = ShareMethods.GetProduct3DGObj(yiziMultipleAry[i].gUID);
                    if (yizi3DObj != null)
                    {
                        yizi3DObj.transform.localPosition = new Vector3(yiziGa.transform.localPosition.x / ShareMethods.exceptNum,
                            yizi3DObj.transform.localPosition.y,
                            yiziGa.transform.localPosition.y / ShareMethods.exceptNum);
                        yizi3DObj.transform.GetChild(0).localEulerAngles = new Vector3(0f, -yiziGa.transform.localEulerAngles.z + 180, 0f);
                    }
                    GameObject group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cyiziG.name);
                    if (group3DObj != null)
                    {
                        group3DObj.transform.localPosition = new Vector3(cyiziG.transform.localPosition.x / ShareMethods.exceptNum, 0f, cyiziG.transform.localPosition.y / ShareMethods.exceptNum);
                        group3DObj.transform.localEulerAngles = new Vector3(0f, -cyiziG.transform.localEulerAngles.z, 0f);
                    }
                }
            }
            // The carrier and its helpers are destroyed once the results are copied.
            GameObject.Destroy(carriertmp);
        }
    }
    /// <summary>
    /// 得到物体包裹体数据，根据碰撞数据得到物体长宽
    /// </summary>
    /// <param name="proObj">物体之前盛放高度</param>
    /// <param name="length"></param>
    /// <param name="width"></param>
    public void GetProBoxcolliderMinAndMaxPoint(GameObject proObj, out float length, out float width)
    {
        // Returns an object's footprint in scene units. If a FurnitureInfo3D is found on it or a
        // child, the realSize length and width divided by exceptNum and furnitureScale are used.
        // Otherwise each direct child measures its own children, or its own collider when it has
        // none. Only the last direct child's result is kept, because each child overwrites length
        // and width.
        length = 0;
        width = 0;
        FurnitureInfo3D proInfo = proObj.GetComponentInChildren<FurnitureInfo3D>();
        if (proInfo != null)
        {
            length = float.Parse(proInfo.GetMyProductDto().realSize.Split('_')[0]) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            width = float.Parse(proInfo.GetMyProductDto().realSize.Split('_')[1]) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        else
        {
            float minX = 0; float maxX = 0;
            float minY = 0; float maxY = 0;
            for (int i = 0; i < proObj.transform.childCount; i++)
            {
                GameObject child = proObj.transform.GetChild(i).gameObject;
                if (child.transform.childCount > 0)
                {
                    bool isFirst = true;
                    for (int j = 0; j < child.transform.childCount; j++)
                    {
                        if (isFirst && child.transform.GetChild(j).GetComponent<Renderer>() != null)
                        {
                            isFirst = false;
                            // A Renderer's bounds count only for the first grandchild that has
                            // one; after that only Collider bounds widen the box. World X and Z
                            // are used because the scene plan lies in X/Z.
                            minX = child.transform.GetChild(j).GetComponent<Renderer>().bounds.min.x;
                            maxX = child.transform.GetChild(j).GetComponent<Renderer>().bounds.max.x;
                            minY = child.transform.GetChild(j).GetComponent<Renderer>().bounds.min.z;
                            maxY = child.transform.GetChild(j).GetComponent<Renderer>().bounds.max.z;
                        }
                        else if (isFirst && child.transform.GetChild(j).GetComponent<Collider>() != null)
                        {
                            isFirst = false;
                            minX = child.transform.GetChild(j).GetComponent<Collider>().bounds.min.x;
                            maxX = child.transform.GetChild(j).GetComponent<Collider>().bounds.max.x;
                            minY = child.transform.GetChild(j).GetComponent<Collider>().bounds.min.z;
                            maxY = child.transform.GetChild(j).GetComponent<Collider>().bounds.max.z;
                        }
                        else if (child.transform.GetChild(j).GetComponent<Collider>() != null)
                        {
                            if (minX > child.transform.GetChild(j).GetComponent<Collider>().bounds.min.x)
                            {
                                minX = child.transform.GetChild(j).GetComponent<Collider>().bounds.min.x;
                            }
                            if (minY > child.transform.GetChild(j).GetComponent<Collider>().bounds.min.z)
                            {
                                minY = child.transform.GetChild(j).GetComponent<Collider>().bounds.min.z;
                            }
                            if (maxX < child.transform.GetChild(j).GetComponent<Collider>().bounds.max.x)
                            {
                                maxX = child.transform.GetChild(j).GetComponent<Collider>().bounds.max.x;
                            }
                            if (maxY < child.transform.GetChild(j).GetComponent<Collider>().bounds.max.z)
                            {
                                maxY = child.transform.GetChild(j).GetComponent<Collider>().bounds.max.z;
                            }
                        }
                    }
                    length = maxX - minX;
                    width = maxY - minY;
                }
                else
                {
                    length = child.transform.GetComponent<Collider>().bounds.max.x - child.transform.GetComponent<Collider>().bounds.min.x;
                    width = child.transform.GetComponent<Collider>().bounds.max.z - child.transform.GetComponent<Collider>().bounds.min.z;

                }
            }
        }
    }
    /// <summary>
    /// 判断是否和房间内的数据重叠，并吸附到重叠成功
    /// </summary>
    /// <returns>如果存在则吸附否则不吸附</returns>
    public bool isOverLapProduct(GameObject currDragObj, float length, float width, out RoomProductDto overlapObj, out List<RoomProductDto> overLapObjs)
    {
        // Tests the dragged object against every live product outside the listed categories, other
        // than itself, whose object for the current mode is present and active. In 2D the test
        // compares centre distances with half the summed sizes; in 3D it defers to SetAdsorption.
        // Returns true on any overlap, with overlapObj the last overlapping product and
        // overLapObjs all of them, without duplicates.
        bool flag = false;
        overlapObj = null;
        overLapObjs = new List<RoomProductDto>();
        // A FurnitureInfo3D must be present on currDragObj or a child, since its product gUID is
        // used to skip the object itself.
        FurnitureInfo3D cfurni = currDragObj.GetComponentInChildren<FurnitureInfo3D>();
        if (currDragObj != null)
        {
            foreach (RoomProductDto cProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (cProduct == null || cProduct.DeleteStatus == 1)
                {
                    continue;
                }
                if (cProduct.DeleteStatus == 0 && cProduct.categoryID != 7333 && cProduct.categoryID != 3305
                    && cProduct.categoryID != 3310
                     && cProduct.categoryID != 7050
                    && cProduct.categoryID != 7110 && cProduct.categoryID != 7115 && cProduct.categoryID != 7120
                    && cProduct.categoryID != 7125
                    && cProduct.categoryID != 7130 && cProduct.categoryID != 7396)
                {
                    GameObject furProductGo = ShareMethods.GetProduct3DGObj(cProduct.gUID);
                    if (!ShareMethods.is3D)
                    {
                        furProductGo = ShareMethods.GetProductGObj(cProduct.gUID);
                    }
                    if (furProductGo == null)
                    {
                        continue;
                    }
                    if (furProductGo != null && furProductGo.activeSelf && cProduct.gUID != cfurni.GetMyProductDto().gUID)
                    {
                        float pmaxLength;
                        float pmaxZhenLength;
                        GetProBoxcolliderMinAndMaxPoint(furProductGo, out pmaxLength, out pmaxZhenLength);
                        if (!ShareMethods.is3D)
                        {
                            // In 2D mode the other product's scene-unit size is multiplied back by
                            // exceptNum and furnitureScale before the comparison.
                            pmaxLength = pmaxLength * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            pmaxZhenLength = pmaxZhenLength * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        }
                        if (!ShareMethods.is3D)
                        {
                            Vector3 minus = currDragObj.transform.localPosition - furProductGo.transform.localPosition;

                            float length1 = ((length + pmaxLength) / 2f) / ShareMethods.furnitureScale;
                            float zhenlength1 = ((width + pmaxZhenLength) / 2f) / ShareMethods.furnitureScale;

                            // Overlap requires |dx| < (length + other length) / 2 / furnitureScale
                            // and the same test on y with the widths.
                            if (Mathf.Abs(minus.x) < Mathf.Abs(length1) && Mathf.Abs(minus.y) < Mathf.Abs(zhenlength1))
                            {
                                overlapObj = cProduct;
                                if (!overLapObjs.Contains(overlapObj))
                                {
                                    overLapObjs.Add(overlapObj);
                                }
                                flag = true;
                            }
                        }
                        else
                        {
                            if (SetAdsorption(cfurni.GetMyProductDto(), cProduct))
                            {
                                overlapObj = cProduct;
                                if (!overLapObjs.Contains(overlapObj))
                                {
                                    overLapObjs.Add(overlapObj);
                                }
                                flag = true;
                            }
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// 设置Dto至Room中
    /// </summary>
    /// <param name="_2dObj"></param>
    public void SetProductInRoom(GameObject _2dObj)
    {
        // Removes the 2D object's name from every room's product list, then adds it to the first
        // undeleted room whose wall polygon contains the object's local position;
        // TriangleInPolygonOuter returning false counts as inside. A position inside no room
        // leaves the product in no room.
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom begin");
        if (_2dObj != null)
        {
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.RoomProductDtoGUIDList != null && room.RoomProductDtoGUIDList.Count > 0 && room.RoomProductDtoGUIDList.Contains(_2dObj.name))
                {
                    room.RoomProductDtoGUIDList.Remove(_2dObj.name);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom delete from old room");
            Vector2 furGirdsA = new Vector2(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y);
            foreach (RoomDto rdata in ShareMethods.currentProgramData.RoomList)
            {
                if (rdata.DeleteStatus == 1)
                {
                    continue;
                }
                if (!ShareMethods.TriangleInPolygonOuter(rdata.WallGUIDList, furGirdsA))
                {
                    if (rdata.RoomProductDtoGUIDList == null)
                    {
                        rdata.RoomProductDtoGUIDList = new List<string>();
                    }
                    if (!rdata.RoomProductDtoGUIDList.Contains(_2dObj.name))
                    {
                        rdata.RoomProductDtoGUIDList.Add(_2dObj.name);
                    }
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom add to new room");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom end");
    }
    /// <summary>
    /// 设置Dto至Room中
    /// </summary>
    /// <param name="_2dObjName"></param>
    public void SetProductInRoomByGUID(string _2dObjName, string roomGUID)
    {
        // Same removal, then adds the name to the room with roomGUID if that room exists. Its
        // RoomProductDtoGUIDList must already be non-null.
        if (_2dObjName != null)
        {
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.RoomProductDtoGUIDList != null && room.RoomProductDtoGUIDList.Count > 0 && room.RoomProductDtoGUIDList.Contains(_2dObjName))
                {
                    room.RoomProductDtoGUIDList.Remove(_2dObjName);
                }
            }
            RoomDto room1 = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
            if (room1 != null && !room1.RoomProductDtoGUIDList.Contains(_2dObjName))
            {
                room1.RoomProductDtoGUIDList.Add(_2dObjName);
            }
        }
    }
    /// <summary>
    /// Product that MoveProductEnd found overlapping the moved product; SetFurnitureAlignLocation
    /// aligns against it. It is assigned only when an overlap is found.
    /// </summary>
    [HideInInspector]
    public RoomProductDto intersectReferDto;

    /// <summary>
    /// 拖动物体的相对父物体位置隔层级的存储关系
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Transform> onProductsRelativePosDic = new Dictionary<string, Transform>();


    /// <summary>
    /// 拖动物体的相对父物体位置隔层级的存储关系
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Transform> onProductsRelativePosInDrag2DDic = new Dictionary<string, Transform>();

    /// <summary>
    /// 获取旋转物体上面的所有物体
    /// </summary>
    private List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();

    /// <summary>
    /// 旋转盆栽类型
    /// </summary>
    /// <param name="proObj"></param>
    public void BeginRotateProduct(GameObject proObj)
    {
        // Before a 2D rotation, every live product stacked on this one, followed recursively
        // through OnProductsGUID, is parented under it so it turns along. EndRotateProduct
        // releases them.
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D proInfo = proObj.GetComponent<FurnitureInfo3D>();
        recordOnProductsRelativePosInDrag2D(proInfo.GetMyProductDto(), true, true);

    }
    /// <summary>
    /// 旋转盆栽结束
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    public void EndRotateProduct(GameObject proObj, bool isInsertUndoAndRedo)
    {
        // Without isInsertUndoAndRedo nothing is done. For a product in a group, a RotationGroup
        // undo entry is inserted in 2D mode and the top-level group's angle is then read from its
        // 2D node. Otherwise stacked products are released with their data unchanged, a
        // RotationFurniture undo entry is inserted with them and any bedding, the product's angle
        // is written, and they are released again with angle and coordinate updates.
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D proInfo = proObj.GetComponent<FurnitureInfo3D>();
        if (isInsertUndoAndRedo)
        {
            #region InsertUndoAndRedo
            if (proInfo != null && proInfo.myType == 0)
            {
                RoomProductDto curPro = proInfo.GetMyProductDto();
                if (curPro != null)
                {

                    HouseGroupProduct curGroup = null;
                    HouseGroupProduct curLevel1Group = null;
                    if (curPro != null)
                    {

                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curPro.gUID, out curGroup, out curLevel1Group);
                    }
                    // The group's angle is written after the undo entry is inserted.
                    if (curLevel1Group != null)
                    {//根据场景查找2D编辑的结果
                        if (!ShareMethods.is3D)
                        {

                            GameObject curObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curLevel1Group.GUID);
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, curLevel1Group, null, null);
                            curLevel1Group.angel = curObj.transform.localEulerAngles.z;
                        }
                    }
                    else if (proInfo != null && proInfo.myType == 0)
                    {
                        // The list is rebuilt from scratch, since getOnCurrentProducts only
                        // appends.
                        onCurrentProducts = new List<RoomProductDto>();
                        getOnCurrentProducts(curPro);
                        if (onCurrentProducts != null && onCurrentProducts.Count > 0)
                        {
                            recordOnProductsRelativePosInDrag2D(curPro, false, false);
                        }
                        RoomProductDto bDto = null;
                        if (curPro.BeddingGUID != null && curPro.BeddingGUID.Length > 5)
                        {
                            bDto = ShareMethods.GetProductDataByGUID(curPro.BeddingGUID);
                        }
                        // The undo entry is inserted before curPro.angle is written.
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationFurniture, null, null, null, curPro, null, null, null, null, null, null, null, null, null, null, onCurrentProducts, null, null, null, bDto, null, null, null);

                        curPro.angle = proObj.transform.localEulerAngles.z;
                        recordOnProductsRelativePosInDrag2D(curPro, false, true);
                    }
                }
            }
            // Clears the 2D stacking records whenever the flag is set, so the next
            // BeginRotateProduct starts fresh.
            onProductsRelativePosInDrag2DDic.Clear();
            #endregion
        }
    }
    /// <summary>
    /// 暂停下载
    /// </summary>
    public void fnStopDownloadSheel()
    {
        // Stops every coroutine running on this component, whichever method started it.
        StopAllCoroutines();
    }

    #region 属于3D部分代码
    /// <summary>
    /// 点击拆解的按钮
    /// </summary>
    public void SplitGroupClick()
    {
        // On iOS an alert is raised through CSencesController instead of splitting at once;
        // elsewhere the group is split immediately.
        if(ShareMethods.CheckPlatformIsiOS())
        {
            CSencesController.Instance.fnSplitGroupAlert();
        }
        else
        {
            SplitGroup();
        }
    }

    /// <summary>
    /// 拆分成员
    /// </summary>
    public void SplitGroup()
    {
        // Dissolves the top-level group of the selected 2D object. It records a SplitGroup undo
        // entry with all subgroups and deletes the group data. Each child of the group's 2D node
        // then moves under houseAnchor, and its coordinate ("x_y_z"), angle and FlipStatus are
        // written from its transform before scale resets to 1 and the mirror is reapplied. 3D
        // objects and subgroup 3D nodes move under furniturePanel, and the 2D group node and the
        // delete button are hidden.
        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
        {
            return;
        }
      
        HouseGroupProduct curGroup =null;
        HouseGroupProduct curLevel1Group=null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(DrawLineTo2D.current.currentDrawLine2DProductObj.name,out curGroup,out curLevel1Group);
        
        GameObject groupObj = DrawLineTo2D.current.currentDrawLine2DProductObj;



        if (curLevel1Group == null)
        {
            return;
        }
        
        if (groupObj != null)
        {
            DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            DrawLineTo2D.current.setGroupObjsColor(groupObj, Color.white);
        }
        
        List<HouseGroupProduct> allSubGroup = ShareMethods.shareMethods.GetGroupSubGroups(curLevel1Group);
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, curLevel1Group, null, allSubGroup);
        //删除群组
        ShareMethods.shareMethods.deleteGroup(curLevel1Group);
        GameObject curGroupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curLevel1Group.GUID);
        if (curGroupObj == null)
        {
            return;
        }
        // Children are walked backwards because each reparent removes one from this node's child
        // list.
        for (int i = curGroupObj.transform.childCount-1;i>=0;i--)
        {
            GameObject temp = curGroupObj.transform.GetChild(i).gameObject;
            temp.transform.parent = GlobalObject.houseAnchor.transform;

            RoomProductDto tempPro = ShareMethods.GetProductDataByGUID(temp.name);
            if (tempPro != null)
            {
                tempPro.GroupGUID = string.Empty;
                tempPro.coordinate = temp.transform.localPosition.x + "_" + temp.transform.localPosition.y + "_" + temp.transform.localPosition.z;
                tempPro.angle = temp.transform.localEulerAngles.z;
                // The first digit of FlipStatus is 1 when x scale is negative, the second when y
                // scale is negative; for example, scale (-1, 1) gives "10". A zero scale component
                // matches no case and leaves FlipStatus as it was.
                if (temp.transform.localScale.x > 0 && temp.transform.localScale.y > 0)
                    tempPro.FlipStatus = "00";
                else if (temp.transform.localScale.x > 0 && temp.transform.localScale.y < 0)
                    tempPro.FlipStatus = "01";
                else if (temp.transform.localScale.x < 0 && temp.transform.localScale.y < 0)
                    tempPro.FlipStatus = "11";
                else if (temp.transform.localScale.x < 0 && temp.transform.localScale.y > 0)
                    tempPro.FlipStatus = "10";
                // Scale is reset to 1 and the mirroring is reapplied from FlipStatus through
                // MirrorOverturn.
                temp.transform.localScale = new Vector3(1f, 1f, 1f);
                ChangeProduct.Instance.MirrorOverturn(tempPro.FlipStatus, temp, false, false);
                // An inlay's 3D object is its own mesh, turned on itself (createPinHuaGobjIn3D):
                // it has no model child to set again.
                if (ShareMethods.GetProduct3DGObj(tempPro.gUID) != null && !ShareMethods.shareMethods.CheckRoomProductIsPinHua(tempPro))
                {
                    GameObject dm = ShareMethods.GetProduct3DGObj(tempPro.gUID);
                    dm.transform.parent = GlobalObject.furniturePanel.transform;
                    // Products whose wallGUID contains "Floor" or "Ceil", and products without a
                    // wallGUID, have their 3D scale and rotation reset and the mirror reapplied.
                    // Products on another wall keep their 3D transform apart from the new parent.
                    if (tempPro.wallGUID != null && tempPro.wallGUID.Length > 5)
                    {
                        if (tempPro.wallGUID.Contains("Floor") || tempPro.wallGUID.Contains("Ceil"))
                        {
                            dm.transform.localScale = new Vector3(1f, 1f, 1f);
                            dm.transform.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                            dm.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)tempPro.angle + 180, 0f);
                            ChangeProduct.Instance.MirrorOverturn(tempPro.FlipStatus, dm, true, false);
                        }
                    }
                    else
                    {

                        dm.transform.localScale = new Vector3(1f, 1f, 1f);
                        dm.transform.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                        dm.transform.GetChild(0).localEulerAngles = new Vector3(0f, -(float)tempPro.angle + 180, 0f);
                        ChangeProduct.Instance.MirrorOverturn(tempPro.FlipStatus, dm, true, false);
                    }
                }
            }
            else
            {
                HouseGroupProduct tempLevel1 = ShareMethods.shareMethods.GetHouseGroupProductByGUID(temp.name);
                if (tempLevel1 != null)
                {
                    tempLevel1.coordinate = temp.transform.localPosition.x + "_" + temp.transform.localPosition.y + "_" + temp.transform.localPosition.z;
                    tempLevel1.angel = temp.transform.localEulerAngles.z;

                    if (temp.transform.localScale.x > 0 && temp.transform.localScale.y > 0)
                        tempLevel1.FlipStatus = "00";
                    else if (temp.transform.localScale.x > 0 && temp.transform.localScale.y < 0)
                        tempLevel1.FlipStatus = "01";
                    else if (temp.transform.localScale.x < 0 && temp.transform.localScale.y < 0)
                        tempLevel1.FlipStatus = "11";
                    else if (temp.transform.localScale.x < 0 && temp.transform.localScale.y > 0)
                        tempLevel1.FlipStatus = "10";
                    temp.transform.localScale = new Vector3(1f, 1f, 1f);
                    ChangeProduct.Instance.MirrorOverturn(tempLevel1.FlipStatus, temp, false, true);
                    if (ShareMethods.shareMethods.getGroupNodeObjIn3D(tempLevel1.GUID) != null)
                    {
                        GameObject curGroupObj1 = ShareMethods.shareMethods.getGroupNodeObjIn3D(tempLevel1.GUID);
                        curGroupObj1.transform.parent = GlobalObject.furniturePanel.transform;
                    }
                }
            }
        }
        curGroupObj.SetActive(false);
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }

    }


    #endregion

    public IEnumerator setBeddingAngle(RoomProductDto c3DProDto, GameObject c3DObj)
    {

        // The model child's world rotation is set while the object is parented to furniturePanel's
        // parent; the object then returns under furniturePanel and the coroutine yields once.
        c3DObj.transform.parent = GlobalObject.furniturePanel.transform.parent;
        c3DObj.transform.GetChild(0).rotation = Quaternion.Euler(0f, -(float)c3DProDto.angle + 180, 0);
        c3DObj.transform.parent = GlobalObject.furniturePanel.transform;
        yield return 0;
    }
    /// <summary>
    /// 开始4 结束3 结束4
    /// </summary>
    /// <param name="cObj">要复制父类的物体</param>
    public void recordOnProductsRelativePos(GameObject cObj, bool isRecord, bool isRotate)
    {
        // 3D counterpart of recordOnProductsRelativePosInDrag2D. With isRecord, it parents every
        // live stacked product under cObj (or its first child when isRotate), recurses, and notes
        // the holder in onProductsRelativePosDic. Otherwise each noted product returns to its
        // holder's parent (or the main camera's parent), recurses, and writes its 3D position back
        // to the 2D object and coordinate. With isRotate it also folds the object's own rotation
        // into its model child.
        ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos");
        if (cObj == null)
        {
            return;
        }
        string curGUID = cObj.name;
        // Object names may carry a suffix after '_'; the part before it is the product gUID.
        if (cObj.name.Split('_').Length > 1)
        {
            curGUID = cObj.name.Split('_')[0];
        }
        RoomProductDto cP = ShareMethods.GetProductDataByGUID(curGUID);
        // An OnProductsGUID of five characters or fewer counts as no stack.
        if (cP != null && cP.OnProductsGUID != null && cP.OnProductsGUID.Length > 5)
        {
            string[] onProducts = cP.OnProductsGUID.Split(',');
            for (int i = 0; i < onProducts.Length; i++)
            {
                RoomProductDto temp = ShareMethods.GetProductDataByGUID(onProducts[i]);
                if (temp != null && temp.DeleteStatus == 0 && ShareMethods.GetProduct3DGObj(temp.gUID) != null)
                {
                    GameObject dm = ShareMethods.GetProduct3DGObj(temp.gUID);
                    if (isRecord && dm != null)
                    {
                        // The ContainsKey check keeps a product that is already recorded from
                        // being reparented or recursed into again.
                        if (!onProductsRelativePosDic.ContainsKey(temp.gUID))
                        {
                            onProductsRelativePosDic.Add(temp.gUID, cObj.transform);
                            if (isRotate)
                            {
                                dm.transform.parent = cObj.transform.GetChild(0);
                            }
                            else
                            {
                                dm.transform.parent = cObj.transform;
                            }

                            recordOnProductsRelativePos(dm, true, isRotate);
                        }

                    }
                    else if (dm != null && onProductsRelativePosDic.ContainsKey(temp.gUID))
                    {
                        if (onProductsRelativePosDic[temp.gUID].name == "Main Camera")
                        {
                            dm.transform.parent = Camera.main.transform.parent;
                            if (dm != null)
                                recordOnProductsRelativePos(dm, false, isRotate);
                        }
                        else
                        {
                            dm.transform.parent = onProductsRelativePosDic[temp.gUID].parent;
                            if (dm != null)
                                recordOnProductsRelativePos(dm, false, isRotate);
                        }
                        //更改下属位置

                        Vector3 dmPo = dm.transform.localPosition;
                        GameObject g2d = ShareMethods.GetProductGObj(temp.gUID);

                        RoomProductDto dat = ShareMethods.GetProductDataByGUID(temp.gUID);
                        if (g2d != null)
                        {
                            Products products = CSencesController.Instance.fnGetProducts(temp.productID);
                            if (products.proSort == ProduceSortList.defaultShiPinID)
                            {
                                // The 2D depth is -7 for defaultShiPinID products and -6 for all
                                // others.
                                g2d.transform.localPosition = new Vector3(dmPo.x * ShareMethods.exceptNum, dmPo.z * ShareMethods.exceptNum, -7);
                            }
                            else
                            {
                                g2d.transform.localPosition = new Vector3(dmPo.x * ShareMethods.exceptNum, dmPo.z * ShareMethods.exceptNum, -6);
                            }
                        }
                        if (dat != null)
                        {
                            dat.coordinate = (dmPo.x * ShareMethods.exceptNum) + "_" + (dmPo.z * ShareMethods.exceptNum);
                        }
                        if (isRotate)
                        {
                            if (g2d != null)
                            {
                                // The object's own rotation is moved onto its first child and
                                // cleared. The 2D angle is then −childY − 180.
                                dm.transform.GetChild(0).localEulerAngles += dm.transform.localEulerAngles;
                                dm.transform.localEulerAngles = new Vector3(0f, 0f, 0);
                                g2d.transform.localEulerAngles = new Vector3(0, 0f, (-dm.transform.GetChild(0).localEulerAngles.y - 180));
                                if (dat != null)
                                {
                                    dat.angle = g2d.transform.localEulerAngles.z;
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// 开始4 结束3 结束4
    /// </summary>
    /// <param name="cDragDtoData">要复制父类的物体</param>
    public void recordOnProductsRelativePosInDrag2D(RoomProductDto cDragDtoData, bool isRecord, bool isRotate)
    {
        // 2D version of the stacking helper, used for drags and rotations. With isRecord, every
        // live product in OnProductsGUID is parented under the dragged 2D object, the walk
        // recurses into its own stack, and the holder transform is noted in
        // onProductsRelativePosInDrag2DDic. Otherwise each noted product returns to its holder's
        // parent, and with isRotate its angle, coordinate and 3D object are updated from the new
        // 2D transform. The dictionary is left as it is; EndRotateProduct clears it.
        if (cDragDtoData == null)
        {
            return;
        }
        //isRotate为false代表移动方式

        GameObject currentDragObj = ShareMethods.GetProductGObj(cDragDtoData.gUID);
        if (currentDragObj != null && cDragDtoData != null && cDragDtoData.OnProductsGUID != null && cDragDtoData.OnProductsGUID.Length > 5)
        {
            string[] onProducts = cDragDtoData.OnProductsGUID.Split(',');
            for (int i = 0; i < onProducts.Length; i++)
            {
                RoomProductDto temp = ShareMethods.GetProductDataByGUID(onProducts[i]);
                if (temp != null && temp.DeleteStatus == 0)
                {
                    GameObject dm = null;
                    // A stacked product is found by its registered 2D object first, then by a
                    // scene-wide name search.
                    if (ShareMethods.GetProductGObj(temp.gUID) != null)
                    {
                        dm = ShareMethods.GetProductGObj(temp.gUID);
                    }
                    else if (GameObject.Find(temp.gUID) != null)
                    {
                        dm = GameObject.Find(temp.gUID);
                    }

                    if (dm != null)
                    {

                        if (isRecord)//开始
                        {
                            if (!onProductsRelativePosInDrag2DDic.ContainsKey(temp.gUID))
                            {
                                // Recursion follows each stacked product's own stack, so
                                // multi-level stacks move together.
                                onProductsRelativePosInDrag2DDic.Add(temp.gUID, currentDragObj.transform);
                                dm.transform.parent = currentDragObj.transform;
                                recordOnProductsRelativePosInDrag2D(temp, true, isRotate);
                            }

                        }
                        else if (onProductsRelativePosInDrag2DDic.ContainsKey(temp.gUID))
                        {
                            // The product goes back to the parent of the transform it was recorded
                            // against.
                            dm.transform.parent = onProductsRelativePosInDrag2DDic[temp.gUID].parent;

                            //更改下属位置
                            if (isRotate)
                            {
                                temp.angle = dm.transform.localEulerAngles.z;
                                GameObject g3d = ShareMethods.GetProduct3DGObj(temp.gUID);
                                if (g3d != null)
                                {

                                    // The 3D child's Y rotation is 180 minus the 2D Z angle. The
                                    // 3D position is the 2D position divided by exceptNum, with 2D
                                    // y mapped to 3D z.
                                    g3d.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0f, 180 - dm.transform.localEulerAngles.z, 0f));
                                    g3d.transform.localPosition = new Vector3(dm.transform.localPosition.x / ShareMethods.exceptNum,
                                       g3d.transform.localPosition.y,
                                       dm.transform.localPosition.y / ShareMethods.exceptNum);
                                }
                                temp.coordinate = dm.transform.localPosition.x + "_" + dm.transform.localPosition.y;
                            }
                            recordOnProductsRelativePosInDrag2D(temp, false, isRotate);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 得到下属GUID逗号分割
    /// </summary>
    /// <param name="onProducts"></param>
    /// <param name="cguid"></param>
    /// <param name="isAdd"></param>
    /// <returns></returns>
    public string getOnProductsGUIDStr(string onProducts, string cguid, bool isAdd)
    {
        // Adds or removes one gUID in a comma-separated list and returns the rebuilt string. Null
        // or empty input starts from an empty list. Adding skips a gUID that is already present,
        // and removing takes out the first exact match only. For example, ("a,b", "c", true) gives
        // "a,b,c", and ("a,b", "a", false) gives "b". Removing the last entry yields an empty
        // string.
        string rStr = string.Empty;
        string[] onProductGUIDs;
        List<string> onProductGUIDList = new List<string>();
        if (onProducts != null && onProducts.Contains(","))
        {
            onProductGUIDs = onProducts.Split(',');
            onProductGUIDList = new List<string>(onProductGUIDs);
        }
        else if (onProducts != string.Empty && onProducts != null)
        {
            onProductGUIDList.Add(onProducts);
        }
        if (isAdd)
        {
            if (!onProductGUIDList.Contains(cguid))
            {
                onProductGUIDList.Add(cguid);
            }
        }
        else
        {
            // Removing a gUID that is not listed leaves the list unchanged.
            onProductGUIDList.Remove(cguid);
        }
        if (onProductGUIDList.Count > 0)
        {
            for (int i = 0; i < onProductGUIDList.Count; i++)
            {
                if (i == 0)
                {
                    rStr = rStr + onProductGUIDList[i];
                }
                else
                {
                    rStr = rStr + "," + onProductGUIDList[i];
                }
            }
        }

        return rStr;
    }

    /// <summary>
    /// 用于拖动主体添加到场景中使用
    /// </summary>
    /// <param name="cDragDtoData"></param>
    public void getOnCurrentProducts(RoomProductDto cDragDtoData)
    {
        // Appends every live product stacked on the given one to onCurrentProducts, depth first
        // through OnProductsGUID. The caller resets the list beforehand, as EndRotateProduct does.
        // The given product must have a 2D object, or nothing is added.
        GameObject currentDragObj = ShareMethods.GetProductGObj(cDragDtoData.gUID);
        if (currentDragObj != null && cDragDtoData != null && cDragDtoData.OnProductsGUID != null && cDragDtoData.OnProductsGUID.Length > 5)
        {
            string[] onProducts = cDragDtoData.OnProductsGUID.Split(',');
            for (int i = 0; i < onProducts.Length; i++)
            {
                RoomProductDto temp = ShareMethods.GetProductDataByGUID(onProducts[i]);
                if (temp != null && temp.DeleteStatus == 0)
                {
                    onCurrentProducts.Add(temp);
                    getOnCurrentProducts(temp);
                }
            }
        }
    }
}
