using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Smart placement (智能摆放): puts the products the host names into the chosen room and gives
/// each kind its angle and position from the room's walls. The bed, sofa and dining table stand
/// against the main wall (the longest wall without door or window), the TV cabinet against the
/// wall facing it, wardrobes and sideboards against a side wall, the curtain at the largest
/// window. Positions are plan units ("x_y" of RoomProductDto.coordinate), angles are
/// RoomProductDto.angle: at angle a a product's front faces (sin a, -cos a).
/// </summary>
public class IntelligenceIsPut : MonoBehaviour
{
    public static IntelligenceIsPut current;

    /// <summary>
    /// True while the products of loadProduct are being made; DownloadManage clears it when the
    /// downloads are done.
    /// </summary>
    public bool isZhiNengBaiFang = false;

    /// <summary>
    /// Lengths (plan units) of the bed and sofa of the last loadProduct and of the largest window;
    /// the rug and the curtain take their length from them.
    /// </summary>
    public float chuangL = 0;
    public float shafaL = 0;
    public float chuanghuL = 0;

    /// <summary>
    /// Seat of the dining chair being placed (1 for the first); the caller raises it before
    /// ProductCanYiPos.
    /// </summary>
    public int createCanYiNum = 0;

    // The kinds of product that have a placing rule.
    private static readonly List<string> putCategoryNames = new List<string>
    {
        "衣柜", "床", "床头柜", "床品/床垫", "窗帘", "沙发", "地柜", "电视柜", "茶几/边桌", "地毯/地垫", "台灯", "餐桌", "餐椅", "餐边柜/餐车"
    };
    // Free space between the sofa and the tea table in front of it, in plan units.
    private const float chaJiSpace = 40f;

    // Sizes (plan units) of the pieces of the last loadProduct that others are placed by.
    private float chuangW = 0;
    private float shafaW = 0;
    private float canZhuoL = 0;
    private float canZhuoW = 0;
    private float chuangTouGuiL = 0;
    private float chuangTouGuiW = 0;
    private float chuangTouGuiH = 0;
    private int canYiCount = 0;
    // Bedside cabinets placed by loadProduct, and chairs given an angle by getChanYiAngle.
    private int chuangTouGuiNum = 0;
    private int canYiAngleNum = 0;

    /// <summary>
    /// A wall of the chosen room: its centre line (plan units), the unit normal into the room,
    /// half its thickness, and its door and largest window.
    /// </summary>
    private class PutWall
    {
        public Vector2 begin;
        public Vector2 direction;
        public Vector2 inward;
        public float length;
        public float thickness;
        public bool haveDoor;
        public float windowLength;
        public Vector2 windowCenter;
    }

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Puts the products (IDs) into the chosen room, each at its rule's place, through the same
    /// path as a product dropped on the floor. The IDs that cannot be put (unknown product, no
    /// model, no rule for the kind, a curtain without window, no room) go back to the host.
    /// </summary>
    public void loadProduct(List<string> productIDs)
    {
        RoomDto room = getCurrentRoom();
        GameObject floorObj = null;
        if (room != null)
        {
            if (ShareMethods.is3D)
            {
                GameObject ceilObj = null;
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceilObj, out floorObj);
            }
            else
            {
                floorObj = ShareMethods.GetFloorGObj(room.gUID);
            }
        }
        List<PutWall> walls = getPutWalls(room);
        PutWall windowWall = getWindowWall(walls);

        List<string> unAddIDs = new List<string>();
        List<Products> putProducts = new List<Products>();
        foreach (string productID in productIDs)
        {
            Products proDto = null;
            if (productID != null && productID.Length > 0)
            {
                proDto = CSencesController.Instance.fnGetProducts(productID);
            }
            if (floorObj == null || walls.Count < 3 || proDto == null || proDto.ModelList == null || proDto.ModelList.Count == 0
                || proDto.ModelList[0].ID == null || proDto.ModelList[0].ID == string.Empty
                || !putCategoryNames.Contains(proDto.categoryName) || (proDto.categoryName == "窗帘" && windowWall == null))
            {
                unAddIDs.Add(productID);
                continue;
            }
            putProducts.Add(proDto);
        }

        chuangL = chuangW = shafaL = shafaW = canZhuoL = canZhuoW = 0;
        chuangTouGuiL = chuangTouGuiW = chuangTouGuiH = 0;
        canYiCount = 0;
        chuanghuL = windowWall != null ? windowWall.windowLength : 0;
        foreach (Products proDto in putProducts)
        {
            ProductModels model = proDto.ModelList[0];
            if (proDto.categoryName == "床" && chuangL == 0)
            {
                chuangL = model.Length / ShareMethods.furnitureScale;
                chuangW = model.Weight / ShareMethods.furnitureScale;
            }
            else if (proDto.categoryName == "沙发" && shafaL == 0)
            {
                shafaL = model.Length / ShareMethods.furnitureScale;
                shafaW = model.Weight / ShareMethods.furnitureScale;
            }
            else if (proDto.categoryName == "餐桌" && canZhuoL == 0)
            {
                canZhuoL = model.Length / ShareMethods.furnitureScale;
                canZhuoW = model.Weight / ShareMethods.furnitureScale;
            }
            else if (proDto.categoryName == "床头柜" && chuangTouGuiL == 0)
            {
                chuangTouGuiL = model.Length / ShareMethods.furnitureScale;
                chuangTouGuiW = model.Weight / ShareMethods.furnitureScale;
                chuangTouGuiH = model.Height / ShareMethods.furnitureScale;
            }
            else if (proDto.categoryName == "餐椅")
            {
                canYiCount++;
            }
        }

        isZhiNengBaiFang = true;
        createCanYiNum = 0;
        chuangTouGuiNum = 0;
        canYiAngleNum = 0;
        Vector3 center = getRoomCenter(room);
        foreach (Products proDto in putProducts)
        {
            Vector3 pos = getPutPos(proDto, center);
            // The product is dropped on the room's floor at its place, as DragProductToU3D does.
            Vector3 hitPoint;
            if (ShareMethods.is3D)
            {
                hitPoint = new Vector3(pos.x / ShareMethods.exceptNum, 0, pos.y / ShareMethods.exceptNum);
                ShareMethods.shareMethods.createProToUsed(proDto.ID);
                ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto, 0);
            }
            else
            {
                hitPoint = DrawRoomScript.drawRoomScript.houseParent.transform.TransformPoint(new Vector3(pos.x, pos.y, 0));
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(proDto, ShareMethods.is3D, floorObj, hitPoint);
        }
        // The 2D pieces are built as their pictures arrive and count the chairs again.
        createCanYiNum = 0;
        CSencesController.Instance.fnShowNoopsuchePutUnAddProductID(unAddIDs);
    }

    /// <summary>
    /// Tells the host whether the placing button shows: "1" when the chosen room is closed by at
    /// least three walls, else "0".
    /// </summary>
    public void returnIszhinengbaifang()
    {
        CSencesController.Instance.fnIsShowNoopsuchePutButton(getPutWalls(getCurrentRoom()).Count >= 3 ? "1" : "0");
    }

    /// <summary>
    /// Tells the host whether the chosen room has a door: "1" or "0".
    /// </summary>
    public void returnIsApplyNoopsuchePut()
    {
        bool haveDoor = false;
        foreach (PutWall wall in getPutWalls(getCurrentRoom()))
        {
            haveDoor = haveDoor || wall.haveDoor;
        }
        CSencesController.Instance.fnIsApplyNoopsuchePut(haveDoor ? "1" : "0");
    }

    #region 角度

    /// <summary>
    /// Wardrobe: its doors face into the room from the side wall.
    /// </summary>
    public void grtYiguimenAngle(out double angle)
    {
        angle = getWallAngle(getChestWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Bed (and bedside cabinet, bedding): its head at the main wall.
    /// </summary>
    public void getchuangAngle(out double angle)
    {
        angle = getWallAngle(getMainWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Curtain: along the window wall, facing into the room.
    /// </summary>
    public void getchuanglianAngle(out double angle)
    {
        angle = getWallAngle(getWindowWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Sofa: its back at the main wall.
    /// </summary>
    public void getshafaAngle(out double angle)
    {
        angle = getWallAngle(getMainWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// TV cabinet: its back at the wall facing the main wall.
    /// </summary>
    public void getdianshiguiAngle(out double angle)
    {
        List<PutWall> walls = getPutWalls(getCurrentRoom());
        angle = getWallAngle(getOppositeWall(walls, getMainWall(walls)));
    }

    /// <summary>
    /// Dining table: the main wall's angle; the caller turns the table a quarter so its length
    /// runs from the wall into the room.
    /// </summary>
    public void getChanZhuoAngle(out double angle)
    {
        angle = getWallAngle(getMainWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Dining chair of the next seat (each call takes the next one), facing the table as
    /// ProductCanYiPos places it.
    /// </summary>
    public double getChanYiAngle()
    {
        canYiAngleNum++;
        PutWall wall = getMainWall(getPutWalls(getCurrentRoom()));
        if (wall == null)
        {
            return 0;
        }
        return getFrontAngle(wall.direction * (canYiAngleNum % 2 == 1 ? 1f : -1f));
    }

    /// <summary>
    /// Sideboard: against the side wall as the wardrobe.
    /// </summary>
    public void getcanbianguiAngle(out double angle)
    {
        angle = getWallAngle(getChestWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Rug: along the main wall.
    /// </summary>
    public void getditanAngle(out double angle)
    {
        angle = getWallAngle(getMainWall(getPutWalls(getCurrentRoom())));
    }

    /// <summary>
    /// Table lamp: standing on the bedside cabinet, at its height (plan units).
    /// </summary>
    public void getTaiDengmarginFloor(out double marginFloor)
    {
        marginFloor = chuangTouGuiH;
    }

    #endregion

    #region 位置
    // Each rule keeps the position of pos along its wall where it can, so a piece already at its
    // place stays there; without the wall pos is returned as it is.

    /// <summary>
    /// Wardrobe, sideboard: back against the side wall; weight is the depth (mm).
    /// </summary>
    public void RetumChestPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        outPos = getBackPos(getChestWall(getPutWalls(getCurrentRoom())), pos, 0, (float)weight / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Bed, bedding: head against the main wall; weight is the depth (mm).
    /// </summary>
    public void RetumBEDPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        outPos = getBackPos(getMainWall(getPutWalls(getCurrentRoom())), pos, chuangL / 2f, (float)weight / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Bedside cabinet: at the main wall beside the bed, on the side pos lies on; from the bed's
    /// middle the cabinets take the two sides in turn.
    /// </summary>
    public void RetumChuangtouguiPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        float depth = (float)weight / ShareMethods.furnitureScale;
        outPos = getBesidePos(getMainWall(getPutWalls(getCurrentRoom())), pos, chuangL, chuangTouGuiL > 0 ? chuangTouGuiL : depth, depth, 0);
    }

    /// <summary>
    /// Rug: halfway between the main wall and the room's centre line across it.
    /// </summary>
    public void RetumDiTanPos(Vector3 pos, out Vector3 outPos)
    {
        RoomDto room = getCurrentRoom();
        PutWall wall = getMainWall(getPutWalls(room));
        if (wall == null)
        {
            outPos = pos;
            return;
        }
        Vector3 center = getRoomCenter(room);
        float distance = dot(new Vector2(center.x, center.y) - wall.begin, wall.inward);
        Vector2 along = getAlongPoint(wall, pos, 0);
        Vector2 put = along + wall.inward * distance;
        outPos = new Vector3(put.x, put.y, pos.z);
    }

    /// <summary>
    /// Table lamp: on the bedside cabinet of the side pos lies on, the first cabinet's side from
    /// the bed's middle.
    /// </summary>
    public void RetumTaiDengPos(Vector3 pos, out Vector3 outPos)
    {
        outPos = getBesidePos(getMainWall(getPutWalls(getCurrentRoom())), pos, chuangL, chuangTouGuiL, chuangTouGuiW, -1);
    }

    /// <summary>
    /// Sofa: back against the main wall; weight is the depth (mm).
    /// </summary>
    public void RetumProductPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        outPos = getBackPos(getMainWall(getPutWalls(getCurrentRoom())), pos, shafaL / 2f, (float)weight / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Tea table: a round one (type 5) stands beside the sofa, any other in front of it with
    /// chaJiSpace between; weight is the depth (mm).
    /// </summary>
    public void RetumProductChaJiPos(Vector3 pos, double weight, int chajiType, out Vector3 outPos)
    {
        PutWall wall = getMainWall(getPutWalls(getCurrentRoom()));
        float depth = (float)weight / ShareMethods.furnitureScale;
        if (wall == null || chajiType == 5)
        {
            outPos = getBesidePos(wall, pos, shafaL, depth, shafaW, 1);
            return;
        }
        Vector2 put = getAlongPoint(wall, pos, 0) + wall.inward * (wall.thickness + shafaW + chaJiSpace + depth / 2f);
        outPos = new Vector3(put.x, put.y, pos.z);
    }

    /// <summary>
    /// TV cabinet, floor cabinet: back against the wall facing the main wall; weight is the
    /// depth (mm).
    /// </summary>
    public void RetumProductDianShiGuiPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        List<PutWall> walls = getPutWalls(getCurrentRoom());
        outPos = getBackPos(getOppositeWall(walls, getMainWall(walls)), pos, 0, (float)weight / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Curtain: in front of the middle of the largest window; weight is the depth (mm).
    /// </summary>
    public void RetumProductChuangLianPos(Vector3 pos, double weight, out Vector3 outPos)
    {
        PutWall wall = getWindowWall(getPutWalls(getCurrentRoom()));
        if (wall == null)
        {
            outPos = pos;
            return;
        }
        outPos = getBackPos(wall, new Vector3(wall.windowCenter.x, wall.windowCenter.y, pos.z), 0, (float)weight / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Dining table at the wall named ("cantingbeijingqiang", the dining room's background wall,
    /// is the main wall): its end against the wall, length (mm) running into the room.
    /// </summary>
    public void ProductPos(string wallName, Vector3 pos, double length, out Vector3 outPos)
    {
        outPos = getBackPos(getWallByName(wallName), pos, 0, (float)length / ShareMethods.furnitureScale);
    }

    /// <summary>
    /// Dining chair of seat createCanYiNum around the table at the wall named: odd seats on one
    /// long side, even seats on the other, spread along the table; the chair (length in mm)
    /// faces the table.
    /// </summary>
    public void ProductCanYiPos(string wallName, Vector3 pos, double length, out Vector3 outPos, out double angle)
    {
        RoomDto room = getCurrentRoom();
        PutWall wall = getWallByName(wallName);
        if (wall == null)
        {
            outPos = pos;
            angle = 0;
            return;
        }
        float chairL = (float)length / ShareMethods.furnitureScale;
        Vector3 table = getBackPos(wall, getRoomCenter(room), 0, canZhuoL);
        int seat = Math.Max(createCanYiNum, 1);
        int perSide = Math.Max(1, (canYiCount + 1) / 2);
        int row = ((seat - 1) / 2) % perSide;
        float side = seat % 2 == 1 ? -1f : 1f;
        float space = canZhuoL > 0 ? canZhuoL / perSide : chairL;
        Vector2 put = new Vector2(table.x, table.y)
            + wall.inward * ((row - (perSide - 1) / 2f) * space)
            + wall.direction * (side * (canZhuoW / 2f + chairL / 2f));
        outPos = new Vector3(put.x, put.y, pos.z);
        angle = getFrontAngle(wall.direction * -side);
    }

    #endregion

    /// <summary>
    /// Where loadProduct puts a product: its kind's rule applied to the room's centre, in the
    /// order the 2D pieces are placed in.
    /// </summary>
    private Vector3 getPutPos(Products proDto, Vector3 center)
    {
        ProductModels model = proDto.ModelList[0];
        Vector3 pos = center;
        double angle = 0;
        switch (proDto.categoryName)
        {
            case "衣柜":
            case "餐边柜/餐车":
                RetumChestPos(center, model.Weight, out pos);
                break;
            case "床":
            case "床品/床垫":
                RetumBEDPos(center, model.Weight, out pos);
                break;
            case "床头柜":
                RetumChuangtouguiPos(center, model.Weight, out pos);
                break;
            case "地毯/地垫":
                RetumDiTanPos(center, out pos);
                break;
            case "台灯":
                RetumTaiDengPos(center, out pos);
                break;
            case "沙发":
                RetumProductPos(center, model.Weight, out pos);
                break;
            case "茶几/边桌":
                // The round size range of the 2D placing (type 5).
                int chajiType = model.Length >= 400 && model.Length <= 750 && model.Weight >= 400 && model.Weight <= 1100 ? 5 : 0;
                RetumProductChaJiPos(center, model.Weight, chajiType, out pos);
                break;
            case "电视柜":
            case "地柜":
                RetumProductDianShiGuiPos(center, model.Weight, out pos);
                break;
            case "窗帘":
                RetumProductChuangLianPos(center, model.Weight, out pos);
                break;
            case "餐桌":
                ProductPos("cantingbeijingqiang", center, model.Length, out pos);
                break;
            case "餐椅":
                createCanYiNum++;
                ProductCanYiPos("cantingbeijingqiang", center, model.Length, out pos, out angle);
                break;
        }
        return pos;
    }

    /// <summary>
    /// The room placement works on: the clicked room, or the only room of the plan.
    /// </summary>
    private RoomDto getCurrentRoom()
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.currentProgramData.RoomList.Count == 1)
        {
            room = ShareMethods.currentProgramData.RoomList[0];
        }
        return room;
    }

    /// <summary>
    /// Mean of the room's corners, in plan units.
    /// </summary>
    private Vector3 getRoomCenter(RoomDto room)
    {
        Vector2 sum = Vector2.zero;
        List<Vector2> points = room != null ? ShareMethods.ReturnRoomPointDto(room.PointGUIDList) : new List<Vector2>();
        foreach (Vector2 point in points)
        {
            sum += point;
        }
        if (points.Count > 0)
        {
            sum = sum / points.Count;
        }
        return new Vector3(sum.x, sum.y, -6);
    }

    /// <summary>
    /// The live walls of the room with their side facing into it.
    /// </summary>
    private List<PutWall> getPutWalls(RoomDto room)
    {
        List<PutWall> walls = new List<PutWall>();
        if (room == null)
        {
            return walls;
        }
        List<Vector2> roomPoints = ShareMethods.ReturnRoomPointDto(room.PointGUIDList);
        foreach (string wallGUID in room.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDto == null || wallDto.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint, out endPoint);
            if (beginPoint == null || endPoint == null)
            {
                continue;
            }
            PutWall wall = new PutWall();
            wall.begin = new Vector2(beginPoint.x, beginPoint.y);
            Vector2 end = new Vector2(endPoint.x, endPoint.y);
            wall.length = Vector2.Distance(wall.begin, end);
            if (wall.length <= 0)
            {
                continue;
            }
            wall.direction = (end - wall.begin) / wall.length;
            wall.thickness = (float)wallDto.thickness;
            // The room is on the side where a point just off the wall's middle lies inside it.
            Vector2 left = new Vector2(-wall.direction.y, wall.direction.x);
            Vector2 probe = (wall.begin + end) / 2f + left * (wall.thickness + 1f);
            wall.inward = ShareMethods.isInPolygonOuterByVecs(roomPoints, probe) ? -left : left;
            foreach (RoomWallDoorDto door in wallDto.WallDoorList)
            {
                if (door != null && door.DeleteStatus != 1)
                {
                    wall.haveDoor = true;
                }
            }
            foreach (RoomWallWindowDto window in wallDto.WallWindowList)
            {
                if (window == null || window.DeleteStatus == 1 || window.realSize == null)
                {
                    continue;
                }
                // realSize starts with the width (mm); the window's middle lies distanceFromStart
                // along the wall it is listed on.
                float windowLength = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(window.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                if (windowLength > wall.windowLength)
                {
                    wall.windowLength = windowLength;
                    double distance = window.backWallGUID == wallDto.gUID && window.wallGUID != wallDto.gUID ? window.backWallDistanceFromStart : window.distanceFromStart;
                    wall.windowCenter = ShareMethods.GetDisStartPointLocation(wallDto.gUID, distance);
                }
            }
            walls.Add(wall);
        }
        return walls;
    }

    /// <summary>
    /// The longest wall without door and window; else the longest without door; else the
    /// longest.
    /// </summary>
    private PutWall getMainWall(List<PutWall> walls)
    {
        PutWall mainWall = null;
        for (int pass = 0; pass < 3 && mainWall == null; pass++)
        {
            foreach (PutWall wall in walls)
            {
                if ((pass == 0 && (wall.haveDoor || wall.windowLength > 0)) || (pass == 1 && wall.haveDoor))
                {
                    continue;
                }
                if (mainWall == null || wall.length > mainWall.length)
                {
                    mainWall = wall;
                }
            }
        }
        return mainWall;
    }

    /// <summary>
    /// The wall facing mainWall: the farthest one parallel to it; else the longest other wall.
    /// </summary>
    private PutWall getOppositeWall(List<PutWall> walls, PutWall mainWall)
    {
        if (mainWall == null)
        {
            return null;
        }
        PutWall opposite = null;
        float maxDistance = 0;
        foreach (PutWall wall in walls)
        {
            if (wall == mainWall || Mathf.Abs(dot(wall.direction, mainWall.direction)) < 0.9f)
            {
                continue;
            }
            float distance = dot(wall.begin + wall.direction * (wall.length / 2f) - mainWall.begin, mainWall.inward);
            if (distance > maxDistance)
            {
                maxDistance = distance;
                opposite = wall;
            }
        }
        if (opposite == null)
        {
            foreach (PutWall wall in walls)
            {
                if (wall != mainWall && (opposite == null || wall.length > opposite.length))
                {
                    opposite = wall;
                }
            }
        }
        return opposite != null ? opposite : mainWall;
    }

    /// <summary>
    /// A side wall (neither the main wall nor the one facing it): the longest without door and
    /// window; else the longest without window; else the longest; else the facing wall.
    /// </summary>
    private PutWall getChestWall(List<PutWall> walls)
    {
        PutWall mainWall = getMainWall(walls);
        PutWall opposite = getOppositeWall(walls, mainWall);
        PutWall chestWall = null;
        for (int pass = 0; pass < 3 && chestWall == null; pass++)
        {
            foreach (PutWall wall in walls)
            {
                if (wall == mainWall || wall == opposite || (pass == 0 && (wall.haveDoor || wall.windowLength > 0)) || (pass == 1 && wall.windowLength > 0))
                {
                    continue;
                }
                if (chestWall == null || wall.length > chestWall.length)
                {
                    chestWall = wall;
                }
            }
        }
        return chestWall != null ? chestWall : opposite;
    }

    /// <summary>
    /// The wall with the largest window, or null.
    /// </summary>
    private PutWall getWindowWall(List<PutWall> walls)
    {
        PutWall windowWall = null;
        foreach (PutWall wall in walls)
        {
            if (wall.windowLength > 0 && (windowWall == null || wall.windowLength > windowWall.windowLength))
            {
                windowWall = wall;
            }
        }
        return windowWall;
    }

    private PutWall getWallByName(string wallName)
    {
        if (wallName == "cantingbeijingqiang")
        {
            return getMainWall(getPutWalls(getCurrentRoom()));
        }
        return null;
    }

    /// <summary>
    /// Angle of a piece whose back is at the wall: it faces into the room. 0 without a wall.
    /// </summary>
    private double getWallAngle(PutWall wall)
    {
        return wall == null ? 0 : getFrontAngle(wall.inward);
    }

    /// <summary>
    /// RoomProductDto.angle (0 to 360) of a piece facing front.
    /// </summary>
    private double getFrontAngle(Vector2 front)
    {
        double angle = Math.Atan2(front.x, -front.y) * 180.0 / Math.PI;
        return (angle + 360) % 360;
    }

    private static float dot(Vector2 a, Vector2 b)
    {
        return a.x * b.x + a.y * b.y;
    }

    /// <summary>
    /// Foot of pos on the wall, kept halfLength from both of its ends.
    /// </summary>
    private Vector2 getAlongPoint(PutWall wall, Vector3 pos, float halfLength)
    {
        float t = dot(new Vector2(pos.x, pos.y) - wall.begin, wall.direction);
        if (wall.length < halfLength * 2f)
        {
            t = wall.length / 2f;
        }
        else
        {
            t = Math.Min(Math.Max(t, halfLength), wall.length - halfLength);
        }
        return wall.begin + wall.direction * t;
    }

    /// <summary>
    /// Centre of a piece depth deep standing with its back at the inner face of the wall, at the
    /// foot of pos.
    /// </summary>
    private Vector3 getBackPos(PutWall wall, Vector3 pos, float halfLength, float depth)
    {
        if (wall == null)
        {
            return pos;
        }
        Vector2 put = getAlongPoint(wall, pos, halfLength) + wall.inward * (wall.thickness + depth / 2f);
        return new Vector3(put.x, put.y, pos.z);
    }

    /// <summary>
    /// Centre of a piece (length along the wall, depth) at the wall beside the piece of
    /// middleLength placed from the room's centre, on the side of pos; from the middle the side
    /// is defaultSide, or with 0 the sides are taken in turn.
    /// </summary>
    private Vector3 getBesidePos(PutWall wall, Vector3 pos, float middleLength, float length, float depth, int defaultSide)
    {
        if (wall == null)
        {
            return pos;
        }
        Vector2 middle = getAlongPoint(wall, getRoomCenter(getCurrentRoom()), middleLength / 2f);
        float offset = dot(new Vector2(pos.x, pos.y) - middle, wall.direction);
        float side = defaultSide;
        if (Mathf.Abs(offset) >= 1f)
        {
            side = offset > 0 ? 1f : -1f;
        }
        else if (defaultSide == 0)
        {
            chuangTouGuiNum++;
            side = chuangTouGuiNum % 2 == 1 ? -1f : 1f;
        }
        Vector2 put = middle + wall.direction * (side * (middleLength / 2f + length / 2f)) + wall.inward * (wall.thickness + depth / 2f);
        return new Vector3(put.x, put.y, pos.z);
    }
}
