// Stand-in for the Unity scene the player loads: its objects, scripts and prefabs, as blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The client's scene as Unity loads it: the objects the code finds by name ("HouseAnchor",
/// "CHouse3D", "Initial", ...), its scripts and their inspector fields. Prefabs, materials and
/// textures are blank placeholders that carry the children, components and tags the code looks up
/// on their copies. Awake runs as each script is added, Start in the order they were added.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The objects that hold gesture recognizers: the 2D house anchor, the 3D house and the 3D camera.
    /// </summary>
    public static List<GameObject> gestureObjects = new List<GameObject>();

    static GameObject placeholders;

    public static void Build()
    {
        gestureObjects.Clear();
        placeholders = Add("Placeholders", null);

        // 2D: an orthographic UI camera one unit to the pixel below the UI Root, which scales the
        // screen to two world units high as NGUI's does; the plan hangs below it and is panned
        // (houseParent) and zoomed (houseAnParent) as a whole. The root is far above the 3D house, so
        // rays of one camera never meet the other's objects.
        GameObject uiRoot = Add("UI Root", null);
        uiRoot.transform.position = new Vector3(0f, 100f, 0f);
        Camera camera2D = Add("Camera2D", uiRoot, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
        camera2D.orthographic = true;
        camera2D.orthographicSize = 1f;
        camera2D.nearClipPlane = -2f;
        // The plan is the camera's sibling, as NGUI's panels are: the code turns the 2D camera's
        // object off in 3D (a capture from 3D too) while the plan's scripts go on.
        GameObject houseParent = Add("HouseParent", uiRoot);
        GameObject drawBG = Add("DrawBG", houseParent, typeof(UITexture), typeof(BoxCollider));
        drawBG.tag = "DrawBG";
        drawBG.transform.localPosition = new Vector3(0f, 0f, 10f);
        drawBG.GetComponent<BoxCollider>().size = new Vector3(20000f, 20000f, 1f);
        GameObject houseAnParent = Add("HouseAnParent", houseParent);
        GameObject houseAnchor = Add("HouseAnchor", houseAnParent);
        GameObject lines = Add("Lines", houseAnchor);
        GameObject points = Add("Points", houseAnchor);
        GameObject floors = Add("Floors", houseAnchor);
        GameObject accurateDraw2D = Add("AccurateDraw2D", houseAnchor);
        GameObject followMouse = Add("FollowMouse", houseAnchor, typeof(UISprite));
        followMouse.transform.localPosition = new Vector3(10000f, 10000f, -10f);

        // 3D: the house, the orbit camera about its target, and the roaming camera.
        GameObject house3D = Add("House3D", null);
        GameObject target3D = Add("3DTarget", null);
        target3D.transform.position = new Vector3(0f, 1.4f, 0f);
        GameObject camera3DObj = Add("Camera3D", null, typeof(Camera));
        camera3DObj.tag = "MainCamera";
        camera3DObj.SetActive(false);
        camera3DObj.transform.position = new Vector3(0f, 20f, -20f);
        Camera camera3D = camera3DObj.GetComponent<Camera>();
        GameObject cameraRoam = Add("CameraRoam", null, typeof(Camera));
        cameraRoam.SetActive(false);
        GameObject taiYang = Add("TaiYang", house3D);
        // The sun's body: a double tap on it opens the sun's settings. It shows while lights are set.
        Add("taiyang", taiYang, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider)).tag = "MyLightTag";
        taiYang.SetActive(false);
        GameObject quanJing = Add("QuanJing", house3D);
        quanJing.SetActive(false);

        // The scripts, in the order their Start must run (GlobalObject first, DrawRoomScript last).
        GlobalObject globalObject = Script<GlobalObject>("GlobalObject");
        Script<CSencesController>("CSencesController");
        Script<ChangeProduct>("ChangeProduct");
        AccurateDrawCreateGObj accurateDrawCreateGObj = Script<AccurateDrawCreateGObj>("AccurateDrawCreateGObj");
        Script<ChangeDoorWin>("Initial");
        CHouse2D cHouse2D = houseAnchor.AddComponent<CHouse2D>();
        GameObject cHouse3DObj = Add("CHouse3D", null);
        CHouse3D cHouse3D = cHouse3DObj.AddComponent<CHouse3D>();
        Script<DragFurnitureOrDoorWin>("DragFurnitureOrDoorWin");
        Script<CUserInterface>("CUserInterface");
        ShareMethods shareMethods = Script<ShareMethods>("ShareMethods");
        Script<DownloadManage>("DownloadManage");
        Script<DownloadAndCreateAssect>("DownloadAndCreateAssect");
        Script<AccurateDrawRoom>("AccurateDrawRoom");
        Script<AccurateDrawShareMathods>("AccurateDrawShareMathods");
        Script<DrawHouseImage>("DrawHouseImage");
        Script<DragProductToU3D>("DragProductToU3D");
        Script<DragPoingOrWall>("DragPoingOrWall");
        Script<FastLoadShowRoom>("FastLoadShowRoom");
        ToCSpriteShareMethods toCSprite = Script<ToCSpriteShareMethods>("ToCSpriteShareMethods");
        Script<ToCSelectState>("ToCSelectState");
        Script<IntelligenceIsPut>("IntelligenceIsPut");
        Script<DrawCeilingPartition>("DrawCeilingPartition");
        Script<FreeDrawRoom>("FreeDrawRoom");
        Script<CHouse2D_UndoAndRedo>("CHouse2D_UndoAndRedo");
        Script<CHous3D_UndoAndRedo>("CHous3D_UndoAndRedo");
        cHouse3DObj.AddComponent<CHouse3D_Drag>();
        CHouse3D_DragObject dragObject = cHouse3DObj.AddComponent<CHouse3D_DragObject>();
        CHouse3D_Set3DCameraTarget set3DCam = cHouse3DObj.AddComponent<CHouse3D_Set3DCameraTarget>();
        DrawLineTo2D drawLineTo2D = camera2D.gameObject.AddComponent<DrawLineTo2D>();
        DrawWallSizeInfo drawWallSizeInfo = camera3DObj.AddComponent<DrawWallSizeInfo>();
        TBOrbit orbit = camera3DObj.AddComponent<TBOrbit>();
        orbit.target = target3D.transform;
        camera3DObj.AddComponent<DragRecognizer>();
        // Two fingers pan the orbit camera, a pinch moves it nearer or farther.
        DragRecognizer pan = camera3DObj.AddComponent<DragRecognizer>();
        pan.EventMessageName = "OnDoubleDrag";
        pan.RequiredFingerCount = 2;
        camera3DObj.AddComponent<PinchRecognizer>();

        // The gestures: on the house anchor for 2D, on CHouse3D (off until 3D) for 3D.
        Recognizers(houseAnchor, true);
        Recognizers(cHouse3DObj, false);
        gestureObjects.Add(houseAnchor);
        gestureObjects.Add(cHouse3DObj);
        gestureObjects.Add(camera3DObj);

        // GlobalObject: the scene's parents, cameras and markers, prefabs, materials and textures.
        globalObject._camera2D = camera2D;
        globalObject._camera3D = camera3D;
        globalObject._cameraRoam = cameraRoam;
        globalObject._houseAnchor = houseAnchor;
        globalObject._lines = lines;
        globalObject._points = points;
        globalObject._flools = floors;
        globalObject._taiYang = taiYang;
        globalObject._furniturePanel = Add("FurniturePanel", house3D);
        globalObject._BoDaXianParent_2D = Add("BoDaXianParent_2D", houseAnchor);
        globalObject._wall_choosestate = Add("wall_choosestate", lines, typeof(UISprite));
        globalObject._wallChooseState = Add("ChooesWallState", lines, typeof(UISprite));
        globalObject._point_choosestate = Add("point_choosestate", points, typeof(UISprite));
        globalObject._pointChooseState = Add("ChooesPointState", points, typeof(UISprite));
        globalObject._facsimileTexture = Add("FacsimileTexture", houseAnchor, typeof(MeshFilter), typeof(MeshRenderer));
        globalObject._RotateFacsimile = Add("RotateFacsimile", houseAnchor, typeof(UISprite), typeof(BoxCollider));
        globalObject._RotateFacsimile.SetActive(false);
        // The tracing image's scale bar, with its two drag points at the ends of its default length.
        globalObject._bilichiObj = Add("bilichiObj", houseAnchor, typeof(MeshFilter), typeof(MeshRenderer));
        globalObject._bilichiObj.SetActive(false);
        globalObject._leftDragPointObj = Add("leftDragPoint", houseAnchor, typeof(UISprite), typeof(BoxCollider));
        globalObject._leftDragPointObj.transform.localPosition = new Vector3(-171f, 0f, 0f);
        globalObject._leftDragPointObj.SetActive(false);
        globalObject._rightDragPointObj = Add("rightDragPoint", houseAnchor, typeof(UISprite), typeof(BoxCollider));
        globalObject._rightDragPointObj.transform.localPosition = new Vector3(171f, 0f, 0f);
        globalObject._rightDragPointObj.SetActive(false);
        Add("mapBG", uiRoot);
        Add("Title", uiRoot);
        Add("OverlapProductPoint", uiRoot);
        globalObject._bilichiBar = Add("bilichiBar", uiRoot, typeof(UISprite));
        Add("Label", globalObject._bilichiBar, typeof(UILabel));
        // The little map sits in a corner of the screen, off the plan.
        globalObject._littleMapTextureObj = Add("littleMapTexture", uiRoot, typeof(UITexture), typeof(BoxCollider));
        globalObject._littleMapTextureObj.transform.localPosition = new Vector3(-Screen.width / 2f + 60f, Screen.height / 2f - 60f, 0f);
        globalObject._GroupDeleteBtn = Add("GroupDeleteBtn", houseAnchor, typeof(UISprite), typeof(BoxCollider));
        globalObject._GroupDeleteBtn.SetActive(false);
        globalObject._threeDJianTou = Add("threeDJianTou", house3D);
        globalObject._threeDJianTou.SetActive(false);
        // The light range is the disc a dragged light must stay over; the panorama camera is dragged.
        globalObject._lightRange = Add("LightRange", house3D, typeof(BoxCollider));
        globalObject._lightRange.tag = "LightRange";
        // It lies on the floor: its x and y scale span the room.
        globalObject._lightRange.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
        globalObject._lightRange.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.02f);
        globalObject._lightRange.SetActive(false);
        globalObject._quanJingXiangJi = Add("QuanJingXiangJi", house3D, typeof(BoxCollider));
        globalObject._quanJingXiangJi.tag = "QuanJingXiangJi";
        globalObject._quanJingXiangJi.SetActive(false);
        foreach (string name in new[] { "_tijiaoxianParent", "_dingxianParent", "_faceMeshParentObj", "_yaoXianParent", "_boDaXianParent", "_CeilingPartitionParent", "_lightsParent" })
        {
            typeof(GlobalObject).GetField(name).SetValue(globalObject, Add(name.Substring(1), house3D));
        }
        foreach (string name in new[] { "_sheDeng1", "_sheDeng2", "_sheDeng3", "_sheDeng4", "_sheDeng5", "_sheDeng6", "_sheDeng7", "_mianGuang", "_qiuGuang" })
        {
            GameObject light = Prefab(name.Substring(1), typeof(Light));
            // The lamp's body, which taps hit: the light is its parent.
            GameObject lamp = Add("Lamp", light, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            lamp.tag = "MyLightTag";
            // A spot light's target point, a metre below the lamp as it turns (cloud render reads it).
            if (name.StartsWith("_sheDeng"))
            {
                Add("VectorPoint", lamp).transform.localPosition = new Vector3(0f, -1f, 0f);
            }
            typeof(GlobalObject).GetField(name).SetValue(globalObject, light);
        }
        globalObject._ChuangHuObj = Plan2DPrefab("ChuangHuObj", "ChuangHu");
        globalObject._LuoDiChuangObj = Plan2DPrefab("LuoDiChuangObj", "LuoDiChuang");
        globalObject._PiaoChuangObj = Plan2DPrefab("PiaoChuangObj", "PiaoChuang");
        globalObject._DanKaiMenObj = Plan2DPrefab("DanKaiMenObj", "Men", "MenBan", "MenKuang");
        globalObject._ShuangKaiMenObj = Plan2DPrefab("ShuangKaiMenObj", "Men", "LeftMenBan", "RightMenBan", "MenKuang");
        globalObject._TuiLaMenObj = Plan2DPrefab("TuiLaMenObj", "TuiLaMen");
        foreach (string name in new[] { "_tijiaoxian", "_boDaXianZhuanJiao", "_faceMeshItemObj", "_shadowsclieItem" })
        {
            typeof(GlobalObject).GetField(name).SetValue(globalObject, Prefab(name.Substring(1), typeof(MeshFilter), typeof(MeshRenderer)));
        }
        // The strip prefab's box is sized by the code that makes a skirting of it (for taps).
        globalObject._tijiaoxian.AddComponent<BoxCollider>().size = Vector3.zero;
        // A row of the model face count list: the model's name and its number of triangles.
        Add("NameLabel", globalObject._faceMeshItemObj, typeof(UILabel));
        Add("NumberLabel", globalObject._faceMeshItemObj, typeof(UILabel));
        Fill(globalObject);

        // CHouse2D: the 2D and 3D loading boxes, each a root with one box child "Cube" (a double tap
        // tells a loading box by it).
        cHouse2D.cHouse3D = cHouse3D;
        cHouse2D.ga2DBox = Prefab("ga2DBox", typeof(BoxCollider));
        Add("Cube", cHouse2D.ga2DBox, typeof(MeshFilter), typeof(MeshRenderer));
        cHouse2D.gaLoadingBox = Prefab("gaLoadingBox", typeof(BoxCollider));
        Add("Cube", cHouse2D.gaLoadingBox, typeof(MeshFilter), typeof(MeshRenderer));
        cHouse2D._2DTopImage = Prefab("_2DTopImage", typeof(UITexture));
        Fill(cHouse2D, "textMenTop", "textChuangTop", "textProductTop", "loading321");

        // CHouse3D.
        cHouse3D.houseParent = house3D;
        cHouse3D._3DCamera = camera3DObj;
        cHouse3D._3DTarget = target3D;
        cHouse3D.in2DMainCamera = camera2D.gameObject;
        cHouse3D.littleMapTextureObj = globalObject._littleMapTextureObj;
        cHouse3D.quanJingObj = quanJing;
        cHouse3D.quanJingQiuObj = Add("QuanJingQiu", quanJing, typeof(MeshFilter), typeof(MeshRenderer));
        cHouse3D.quanJingCameraObj = Add("QuanJingCamera", quanJing, typeof(Camera));
        Fill(cHouse3D, "scrollView", "uigrid", "gridPanel", "texturePanel", "screenshotItem", "testMenModel", "textChuangModel", "cTestQuanJing");
        dragObject.gaLoadingBoxWinAndDoor = Prefab("gaLoadingBoxWinAndDoor", typeof(BoxCollider));
        Add("Cube", dragObject.gaLoadingBoxWinAndDoor, typeof(MeshFilter), typeof(MeshRenderer));

        // AccurateDrawCreateGObj: the accurate-draw plan pieces, their markers and the 3D marks.
        AccurateDrawCreateGObj a = accurateDrawCreateGObj;
        a.accurateDraw2DParent = accurateDraw2D;
        a.LinePrefab = LinePrefab("LinePrefab");
        a.MyToCLinePrefab = LinePrefab("MyToCLinePrefab");
        a.AccurateDrawDoorPrefab = AttachmentPrefab("AccurateDrawDoorPrefab", "2DDefaultDoorTag");
        a.AccurateDrawWinPrefab = AttachmentPrefab("AccurateDrawWinPrefab", "2DDefaultWinTag");
        a.AccurateDrawHolePrefab = AttachmentPrefab("AccurateDrawHolePrefab", "2DDefaultYaKouTag");
        a.FloorMark_2DPrefab = Prefab("FloorMark_2DPrefab", typeof(UISprite), typeof(BoxCollider), typeof(FloorMarkData));
        a.FloorMark_2DPrefab.tag = "2DFloorMarkTag";
        Add("BoxSize", a.FloorMark_2DPrefab, typeof(BoxCollider));
        a.BeiZhuLabelPrefab = Prefab("BeiZhuLabelPrefab", typeof(UILabel), typeof(BoxCollider), typeof(CommentData));
        a.BeiZhuLabelPrefab.tag = "BeiZhuLabelTag";
        a.BeiZhuAnchorPrefab = Prefab("BeiZhuAnchorPrefab", typeof(UISprite), typeof(BoxCollider), typeof(CommentData));
        a.BeiZhuAnchorPrefab.tag = "BeiZhuAnchorTag";
        a.BeiZhuLinePrefab = Prefab("BeiZhuLinePrefab", typeof(UITexture));
        a.my3DWallMarkPrefab = Mark3DPrefab("my3DWallMarkPrefab", "3DWallMark", "3DWallMarkTag");
        a.my3DFloorMarkPrefab = Mark3DPrefab("my3DFloorMarkPrefab", "FloorMakr_3DPrefab", "3DFloorMarkTag");
        a.my3DBeamPrefab = Mark3DPrefab("my3DBeamPrefab", "Beam", "3DBeamTag");
        a.my3DDoorPrefab = Mark3DPrefab("my3DDoorPrefab", "Furniture_XNT", "3DDefaultDoorTag");
        a.my3DWindowPrefab = Mark3DPrefab("my3DWindowPrefab", "Furniture_XNT", "3DDefaultWinTag");
        a.my3DPassPrefab = Mark3DPrefab("my3DPassPrefab", "Furniture_XNT", "3DDefaultYaKouTag");
        foreach (string name in new[] { "MarkingLine1", "MarkingLine2", "MarkingLine3", "MarkingLine4" })
        {
            GameObject line = Add(name, accurateDraw2D, typeof(UITexture), typeof(BoxCollider));
            line.tag = "MarkingLine";
            // The distance label of a floor mark's line: its first child, a sprite with the label.
            Add("Label", Add("Sprite_B", line, typeof(UISprite)), typeof(UILabel));
            line.SetActive(false);
            typeof(AccurateDrawCreateGObj).GetField(name).SetValue(a, line);
        }
        foreach (string name in new[] { "DoorMarkingLine1", "DoorMarkingLine2" })
        {
            GameObject line = Add(name, accurateDraw2D, typeof(UISprite), typeof(BoxCollider));
            line.tag = "DoubleFaceAttachmentMarkingLineTag";
            Add("Label", line, typeof(UILabel));
            line.SetActive(false);
            typeof(AccurateDrawCreateGObj).GetField(name).SetValue(a, line);
        }
        // The suggested closing points (the code shows biHePoint1/2, never the buttons) close the room when tapped.
        foreach (string name in new[] { "biHePoint1", "biHePoint2", "biHeBtn", "biHePoint11", "biHePoint22", "biHeBtn1" })
        {
            GameObject marker = Add(name, accurateDraw2D, typeof(UISprite), typeof(BoxCollider));
            marker.tag = "biheBtn";
            marker.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
            marker.SetActive(false);
            typeof(AccurateDrawCreateGObj).GetField(name).SetValue(a, marker);
        }
        foreach (string name in new[] { "Marking3DLineLeft", "Marking3DLineRight", "Marking3DLineUp", "Marking3DLineDown" })
        {
            GameObject line = Add(name, house3D);
            Add("Marking3DLine", line, typeof(MeshFilter), typeof(MeshRenderer)).tag = "Marking3DLine";
            line.SetActive(false);
            typeof(AccurateDrawCreateGObj).GetField(name).SetValue(a, line);
        }
        Fill(a);

        // DrawRoomScript: the plan's parents, cameras and its point, wall and floor prefabs.
        DrawRoomScript drawRoomScript = houseAnchor.AddComponent<DrawRoomScript>();
        // The plan's objects (walls, points, products) hang below the anchor: the code makes
        // products under houseParent and looks them up below GlobalObject.houseAnchor.
        drawRoomScript.houseParent = houseAnchor;
        drawRoomScript.houseAnParent = houseAnParent.transform;
        drawRoomScript.floors = floors;
        drawRoomScript.cam = camera2D;
        drawRoomScript.cHouse3D = cHouse3D;
        drawRoomScript.cHouse3D_Set3DCam = set3DCam;
        drawRoomScript.followMouseGObj = followMouse;
        drawRoomScript.horizontalLine = Add("HorizontalLine", houseAnchor, typeof(UITexture));
        drawRoomScript.verticalLine = Add("VerticalLine", houseAnchor, typeof(UITexture));
        drawRoomScript.magnifierObj = Add("Magnifier", uiRoot);
        drawRoomScript.magnifierObj.SetActive(false);
        drawRoomScript.magnifyCamera = Add("MagnifyCamera", drawRoomScript.magnifierObj, typeof(Camera)).GetComponent<Camera>();
        drawRoomScript.pointPrefab = Prefab("pointPrefab", typeof(UISprite), typeof(BoxCollider));
        drawRoomScript.wallPrefab = Prefab("wallPrefab", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        Add("Sprite_A", drawRoomScript.wallPrefab, typeof(UISprite));
        Add("Label", Add("Sprite_B", drawRoomScript.wallPrefab, typeof(UISprite)), typeof(UILabel));
        Add("BOX", drawRoomScript.wallPrefab, typeof(UIWidget), typeof(BoxCollider)).GetComponent<UIWidget>().autoResizeBoxCollider = true;
        drawRoomScript.floorPrefab = Prefab("floorPrefab", typeof(MeshFilter), typeof(MeshRenderer));
        Add("AreaLabel", drawRoomScript.floorPrefab, typeof(UILabel));
        Add("NameLabel", drawRoomScript.floorPrefab, typeof(UILabel));
        Fill(drawRoomScript, "mianGuang_Heng", "mianGuang_Shu", "mianGuang_Qiu", "SheDeng");

        // The other inspector fields.
        Fill(shareMethods, "furnitureDefMat", "door", "sunOpenImage", "sunCloseImage");
        Fill(toCSprite, "my2DBG", "myCduan3dWallTexture", "myBduan3dWallTexture");
        toCSprite.my2DBGGobj = Add("my2DBGGobj", uiRoot, typeof(UITexture));
        toCSprite.onTap3DGObj = Add("onTap3DGObj", placeholders);
        Fill(drawLineTo2D, "skin", "matGL", "matGreen");
        Fill(drawWallSizeInfo, "skin", "matGL", "matGreen");

        // Scaled last, so its children keep a scale of one.
        uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
        Player.RunPendingStarts();
    }

    /// <summary>
    /// A new object named name below parent (at its origin), with the given components.
    /// </summary>
    static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.layer = parent.layer;
        }
        return With(go, components);
    }

    static T Script<T>(string name) where T : Component
    {
        return Add(name, null).AddComponent<T>();
    }

    /// <summary>
    /// A prefab: kept out of the scene before its components are added, so no script of it wakes.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        Player.MakePrefab(go);
        return With(go, components);
    }

    /// <summary>
    /// Adds the components; a renderer gets a blank material.
    /// </summary>
    static GameObject With(GameObject go, Type[] components)
    {
        foreach (Type type in components)
        {
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        }
        if (go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material = Material();
        }
        return go;
    }

    /// <summary>
    /// A 2D door or window symbol: a collider with a sprite for each named part.
    /// </summary>
    static GameObject Plan2DPrefab(string name, params string[] parts)
    {
        GameObject prefab = Prefab(name, typeof(BoxCollider));
        foreach (string part in parts)
        {
            Add(part, prefab, typeof(UISprite));
        }
        return prefab;
    }

    /// <summary>
    /// A wall line of the plan: a texture with a collider, and its length sprite with a label.
    /// </summary>
    static GameObject LinePrefab(string name)
    {
        GameObject prefab = Prefab(name, typeof(UITexture), typeof(BoxCollider));
        Add("Label", Add("Sprite_B", prefab, typeof(UISprite)), typeof(UILabel));
        return prefab;
    }

    /// <summary>
    /// An accurate-draw door, window or opening, 100 by 20 (the default entrance door of 1000 by 200
    /// at furnitureScale 10): its end points, the closing point and the begin point of a new room.
    /// </summary>
    static GameObject AttachmentPrefab(string name, string tag)
    {
        GameObject prefab = Prefab(name, typeof(UISprite), typeof(BoxCollider), typeof(DoubleFaceAttachmentData));
        prefab.tag = tag;
        prefab.GetComponent<UISprite>().width = 100;
        prefab.GetComponent<UISprite>().height = 20;
        prefab.GetComponent<BoxCollider>().size = new Vector3(100f, 20f, 1f);
        Add("rightpoint", prefab, typeof(UISprite)).transform.localPosition = new Vector3(50f, 0f, 0f);
        GameObject leftPoint = Add("leftpoint", prefab, typeof(UISprite));
        leftPoint.transform.localPosition = new Vector3(-50f, 0f, 0f);
        Add("closingfalngpoint", prefab, typeof(UISprite)).transform.localPosition = new Vector3(0f, -20f, 0f);
        GameObject beginPoint = Add("BeginPoint", leftPoint, typeof(UISprite), typeof(BoxCollider));
        beginPoint.tag = "2DBeginPoint";
        // In front of the attachment's own collider, which a resize makes 5 deep.
        beginPoint.transform.localPosition = new Vector3(0f, 0f, -5f);
        beginPoint.GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
        return prefab;
    }

    /// <summary>
    /// A 3D mark: the tagged mesh child that rays hit, with its size box.
    /// </summary>
    static GameObject Mark3DPrefab(string name, string meshName, string tag)
    {
        GameObject prefab = Prefab(name);
        GameObject mesh = Add(meshName, prefab, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        mesh.tag = tag;
        Add("BoxSize", mesh, typeof(BoxCollider));
        return prefab;
    }

    static Material Material()
    {
        Material material = new Material(Shader.Find("Diffuse"));
        material.mainTexture = Texture();
        return material;
    }

    static Texture2D Texture()
    {
        return new Texture2D(4, 4, TextureFormat.RGBA32, false);
    }

    /// <summary>
    /// Gives each named inspector field that is still empty (all public ones when none are named) a
    /// blank placeholder of its type, named after the field.
    /// </summary>
    static void Fill(Component script, params string[] fields)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if ((fields.Length > 0 && Array.IndexOf(fields, field.Name) < 0) || field.GetValue(script) != null
                || field.IsDefined(typeof(HideInInspector), false) || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                continue;
            }
            Type type = field.FieldType;
            string name = field.Name.TrimStart('_');
            object value = null;
            if (type == typeof(GameObject))
            {
                value = Add(name, placeholders);
            }
            else if (type == typeof(Material))
            {
                value = Material();
            }
            else if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                value = Texture();
            }
            else if (type == typeof(RenderTexture))
            {
                value = new RenderTexture(Screen.width, Screen.height, 24);
            }
            else if (type == typeof(GUISkin))
            {
                value = new GUISkin();
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                value = Add(name, placeholders, type).GetComponent(type);
            }
            if (value != null)
            {
                field.SetValue(script, value);
            }
        }
    }

    /// <summary>
    /// The recognizers of a gesture object: tap, double tap, long press, drag, two-finger drag, pinch.
    /// </summary>
    static void Recognizers(GameObject holder, bool enabled)
    {
        holder.AddComponent<TapRecognizer>().enabled = enabled;
        TapRecognizer doubleTap = holder.AddComponent<TapRecognizer>();
        doubleTap.EventMessageName = "OnDoubleTap";
        doubleTap.enabled = enabled;
        holder.AddComponent<LongPressRecognizer>().enabled = enabled;
        holder.AddComponent<DragRecognizer>().enabled = enabled;
        DragRecognizer doubleDrag = holder.AddComponent<DragRecognizer>();
        doubleDrag.EventMessageName = "OnDoubleDrag";
        doubleDrag.RequiredFingerCount = 2;
        doubleDrag.enabled = enabled;
        holder.AddComponent<PinchRecognizer>().enabled = enabled;
    }
}
