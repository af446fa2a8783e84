/*
 * Sets up the 3D house scene component. Awake publishes the instance through the static cHouse3D
 * field, and Start finds the ChangeDoorWin component on the scene object named "Initial". On every
 * platform except iOS, OnGUI draws a grid of immediate-mode buttons. Each button forwards a fixed
 * command string, JSON payload or product ID to CSencesController.Instance,
 * ToCSpriteShareMethods.current, AccurateDrawShareMathods.current, DrawCeilingPartition.current or
 * one of this object's own methods. A second group of buttons appears only while isRoam is false
 * and ShareMethods.is3D is true. InitAllClearedDicAndList lazily allocates shared lists and
 * dictionaries, and it needs the ShareMethods.shareMethods and
 * DownloadAndCreateAssect.downloadAndCreateAssect instances to exist first.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public partial class CHouse3D : MonoBehaviour
{
    public GameObject houseParent;

    public UIScrollView scrollView;
    public UIGrid uigrid;
    public GameObject gridPanel, texturePanel;
    public GameObject screenshotItem;
    public GameObject testMenModel, textChuangModel;

    /// <summary>
    /// Assigned in Awake, so it is valid only after this component has woken; if several CHouse3D
    /// components exist, the last one to wake wins.
    /// </summary>
    public static CHouse3D cHouse3D;
    private int pointindex = 0;

    public GameObject currentChooseProduct;

    public GameObject _3DCamera;
    public GameObject _3DTarget;
    /// <summary>
    /// A 0–255 value rescaled to Unity's 0–1 range: 150 / 255 is about 0.588.
    /// </summary>
    private const float fMainColor = 150f / 255f;
    private const float fManColorXishu = 0.08f;

    /// <summary>
    /// 二维线段上的点，每次进入3D时初始化
    /// </summary>
    public List<BoDaXianPointDto> boDaXianPointList = new List<BoDaXianPointDto>();
    /// <summary>
    /// 二维线段上的墙体，每次进入3D时初始化
    /// </summary>
    public List<BoDaXianWallDto> boDaXianWallList = new List<BoDaXianWallDto>();

    Texture2D screenShot = null;
    ChangeDoorWin cChangeDoorWin;
    /// <summary>
    /// 记录等待设置纹理的物体集合，等待进度条出现完毕后再统一设置纹理
    /// </summary>
    [HideInInspector]
    public List<GameObject> waitingSetTexGObjs = new List<GameObject>();
    /// <summary>
    /// 赠送线，（踢脚线、顶线）的父物体
    /// </summary>
    [HideInInspector]
    public GameObject curTiJiaoXianAndDingXian;
    /// <summary>
    /// Read by the "cloud render status" button to decide which value to send.
    /// </summary>
    public bool cloudRenderStatus;
    public int recordProductNumber;
    public GameObject in2DMainCamera;
    [HideInInspector]
    public bool isCloudPanorama;
    [HideInInspector]
    public bool isSetCloudLight;
    /// <summary>
    /// 当前打开的是否是量尺报价单（从量尺报价单打开的setLight标记为true，不响应指令）
    /// </summary>
    [HideInInspector]
    public bool isCloseSetLightGo3D;

    public GameObject quanJingObj;
    public GameObject quanJingQiuObj;
    public GameObject quanJingCameraObj;
    public GameObject littleMapTextureObj;
    public bool isCheckQuanJingIn2D;

    public GameObject onTapDownObj;
    public Texture2D cTestQuanJing;

    private Transform curCameraTran;
    private float curCameraNear;
    private float curidealDistance;

    [HideInInspector]
    public bool changeTextureQuality;
    private bool isDoubleDrag;
    private bool isPinch;
    /// <summary>
    /// 当前选中的灯的物体，外包围线用
    /// </summary>
    [HideInInspector]
    public GameObject curTapOneSelectLight;
    private float lastTapOneTime = 0;
    private bool isLongPress = false;

    public bool TestClock = false;
    [HideInInspector]
    public OriginalRoomLight originalRoomLightData = new OriginalRoomLight();
    [HideInInspector]
    public bool isSetQuanJingCamera;

    private string curPanoramaURL;
    private string curPanoramSolutionID;
    private bool isShowModelFace;
    private int allFaceCount = 0;
    /// <summary>
    /// 是否正在拖动画线板上的二维线段（区分此墙体是二维线段还是单个墙体）
    /// </summary>
    [HideInInspector]
    public bool isBeginDrawBoDaXian;

    /// <summary>
    /// Unity runs Awake on scene objects before any Start, so other components can already read
    /// CHouse3D.cHouse3D in their Start methods.
    /// </summary>
    void Awake()
    {
        cHouse3D = this;
    }
    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null when no active object is named "Initial", and GetComponent
        // would then throw a NullReferenceException; the result is cached so later calls need no
        // scene search.
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    public Vector3 mainCameraTargetOldPos = new Vector3(0, 0, 0);

    [HideInInspector]
    public string my3DMarkingLineSize = "0";

    private float exceptNum = 100;
    private List<RoomWallDto> walls = new List<RoomWallDto>();

    /// <summary>
    /// Unity may call OnGUI several times per frame for layout and input events, but GUI.Button
    /// returns true only for the event in which the click completes over it, so each branch runs
    /// once per click.
    /// </summary>
    void OnGUI()
    {
        // On iOS every button is skipped; elsewhere the fixed rectangles reach x = 1330 (1150 +
        // 180), so a narrower screen clips the rightmost column.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            // Calls go through the static cHouse3D rather than this; with a single instance both
            // refer to the same object, and CancelDragEnabled_True runs before the controller is
            // called with true.
            if (GUI.Button(new Rect(1000, 560, 180, 50), "qu zhuang xiu"))
            {
                cHouse3D.CancelDragEnabled_True();
                CSencesController.Instance.fnEnterDecoModifyfloorToU3D(true);
            }
            if (GUI.Button(new Rect(600, 0, 180, 50), "ti huan ZXQ 1"))
            {
                ToCSpriteShareMethods.current.replaceProduct("38763");
            }
            if (GUI.Button(new Rect(600, 50, 180, 50), "ti huan ZXQ 2"))
            {
                ToCSpriteShareMethods.current.replaceProduct("51572");
            }
            if (GUI.Button(new Rect(600, 100, 180, 50), "ti huan ZXQ 3"))
            {
                ToCSpriteShareMethods.current.replaceProduct("52777");
            }
            if (GUI.Button(new Rect(700, 0, 180, 50), "ti diaodeng 1"))
            {
                ToCSpriteShareMethods.current.replaceProduct("42268");
            }
            if (GUI.Button(new Rect(700, 50, 180, 50), "ti diaodeng 2"))
            {
                ToCSpriteShareMethods.current.replaceProduct("46563");
            }
            if (GUI.Button(new Rect(700, 100, 180, 50), "ti huan bizhi 3"))
            {
                // Unlike its neighbours, this button routes its ID through replaceProductWall
                // rather than replaceProduct.
                ToCSpriteShareMethods.current.replaceProductWall("49542");
            }
            if (GUI.Button(new Rect(800, 0, 180, 50), "ti huan shafa 1"))
            {
                ToCSpriteShareMethods.current.replaceProduct("51618");
            }
            if (GUI.Button(new Rect(900, 0, 180, 50), "ti huan shafa 2"))
            {
                ToCSpriteShareMethods.current.replaceProduct("51383");
            }
            if (GUI.Button(new Rect(900, 50, 180, 50), "ti huan men 1"))
            {
                ToCSpriteShareMethods.current.replaceProduct("53393");
            }
            if (GUI.Button(new Rect(900, 100, 180, 50), "ti huan men 2"))
            {
                ToCSpriteShareMethods.current.replaceProduct("53386");
            }
            if (GUI.Button(new Rect(1150, 200, 180, 50), "create marktype 2"))
            {
                // Builds a MarkType 2 mark sized 5 by 1 by 5; the "create liang" button below
                // reuses ID 2 and MarkType 2 but with 280 by 100 by 100.
                AddMarkData ced = new AddMarkData();
                ced.ID = 2;
                ced.Name = "三孔";
                ced.Length = 5;
                ced.Width = 1;
                ced.Height = 5;
                ced.MarkType = 2;
                GameObject hitObj = null;
               
                // Casts from the current mouse position through GlobalObject.camera3D and keeps
                // the hit only when the collider's name is exactly "WallMesh_A"; any other hit, or
                // no hit, leaves hitObj null.
                Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The temporary object has no parent, so its localPosition equals its world
                // position; when nothing qualifying is hit it stays at the origin, and (0, 0, 0)
                // is what gets passed on.
                GameObject c3dHitPointGobj = new GameObject("tempGObj");
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider != null)
                    {
                        if (hit.collider.name == "WallMesh_A")
                        {
                            hitObj = hit.collider.gameObject;
                            c3dHitPointGobj.transform.position = hit.point;
                        }
                    }
                }
                // Vector3 is a struct, so the coordinates are copied out before Destroy, which
                // itself only takes effect at the end of the frame.
                Vector3 positionVec3 = new Vector3(c3dHitPointGobj.transform.localPosition.x, c3dHitPointGobj.transform.localPosition.y, c3dHitPointGobj.transform.localPosition.z);
                Destroy(c3dHitPointGobj);
                // Receives either the wall that was hit together with its hit point, or null
                // together with the origin.
                AccurateDrawShareMathods.current.addMarkByData(ced, positionVec3, hitObj);
            }
            if (GUI.Button(new Rect(1150, 250, 180, 50), "create liang"))
            {
                AddMarkData ced = new AddMarkData();
                ced.ID = 2;
                ced.Name = "房梁";
                ced.Length = 280;
                ced.Width = 100;
                ced.Height = 100;
                ced.MarkType = 2;
                GameObject hitObj = null;
                
                Ray ray2 = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit2;
                GameObject c3dHitPointGobj = new GameObject("tempGObj");
                if (Physics.Raycast(ray2, out hit2))
                {
                    if (hit2.collider != null)
                    {
                        // Same raycast pattern as the wall mark, but the hit must carry the tag
                        // "Celling" instead of a specific collider name; CompareTag compares
                        // without allocating the tag string.
                        if (hit2.collider.CompareTag("Celling"))
                        {
                            hitObj = hit2.collider.gameObject;
                            c3dHitPointGobj.transform.position = hit2.point;
                        }
                    }
                }
                Vector3 positionVec3 = new Vector3(c3dHitPointGobj.transform.localPosition.x, c3dHitPointGobj.transform.localPosition.y, c3dHitPointGobj.transform.localPosition.z);
                Destroy(c3dHitPointGobj);
                AccurateDrawShareMathods.current.addMarkByData(ced, positionVec3, hitObj);
            }
            if (GUI.Button(new Rect(1150, 300, 180, 50), "change margin line"))
            {
                // Only MarginNum is set, so JsonMapper serializes the other TapMarkLineToiOSData
                // fields with their default values, and the controller receives that JSON text.
                string jsonStr = JsonMapper.ToJson(new TapMarkLineToiOSData() { MarginNum = 300 });
                CSencesController.Instance.fnChangeMarginNumToU3D(jsonStr);
            }

            if (GUI.Button(new Rect(450, 280, 150, 60), "close light"))
            {
                CSencesController.Instance.fnOpenOrCloseAddLightToU3D("Close");
            }
            if (GUI.Button(new Rect(620, 350, 150, 60), "load low tex"))
            {
                CSencesController.Instance.fnSetTextureQualityToU3D("Low_iOSSet");
            }
            if (GUI.Button(new Rect(620, 420, 150, 60), "load high tex"))
            {
                CSencesController.Instance.fnSetTextureQualityToU3D("High_iOSSet");
            }
            if (GUI.Button(new Rect(620, 280, 150, 60), "quit light"))
            {
                CSencesController.Instance.fnQuitAddLightToU3D();
            }
            if (GUI.Button(new Rect(780, 280, 150, 60), "reset light"))
            {
                CSencesController.Instance.fnResetAddLightToU3D();
            }
            if (GUI.Button(new Rect(780, 360, 150, 60), "add light"))
            {
                // Light payloads are JSON text whose pos and color values are numbers joined by
                // underscores rather than arrays; the second button differs only in LightType (102
                // versus 203) and pos.
                CSencesController.Instance.fnAddLightToU3D("{\"brightness\":27000,\"LightType\":\"203\",\"pos\":\"759.000000_571.500000\",\"color\":\"255_214_191\"}");
            }
            if (GUI.Button(new Rect(780, 430, 150, 60), "add light 2"))
            {
                CSencesController.Instance.fnAddLightToU3D("{\"brightness\":27000,\"LightType\":\"102\",\"pos\":\"359.000000_371.500000\",\"color\":\"255_214_191\"}");
            }
            if (GUI.Button(new Rect(780, 480, 150, 50), "c client delete"))
            {
                CSencesController.Instance.fnDeleteProductFromCClientToU3D();
            }
            if (GUI.Button(new Rect(780, 530, 150, 50), "c client rotate"))
            {
                CSencesController.Instance.fnRotationProductFromCClientToU3D("45");
            }
            if (GUI.Button(new Rect(780, 580, 150, 50), "c client mirror"))
            {
                CSencesController.Instance.fnMirrorProductFromCClientToU3D("01");
            }
            if (GUI.Button(new Rect(940, 360, 150, 60), "change sun"))
            {
                CSencesController.Instance.fnChangeSunToU3D("{\"isOpen\":true,\"GUID\":\"182b10b9-668c-458d-be56-a02a6c12f15d\",\"coordinate\":\"452.438_-22.4995\",\"marginFloor\":3799,\"status\":1,\"angle\":45,\"waiJing\":0}");
            }
            if (GUI.Button(new Rect(940, 430, 150, 60), "rotate angle z"))
            {
                // Both rotate buttons send the same fine-tune command, with num 15 and action
                // "add" for one GUID, and differ only in zhouXiang, "z" versus "y".
                CSencesController.Instance.fnWeiTiaoLightToU3D("{\"type\":2,\"num\":15,\"action\":\"add\",\"GUID\":\"5bbe764d-fb98-46f7-98d0-2dba8dc7f678\",\"zhouXiang\":\"z\"}");
            }
            if (GUI.Button(new Rect(940, 500, 150, 60), "rotate angle y"))
            {
                CSencesController.Instance.fnWeiTiaoLightToU3D("{\"type\":2,\"num\":15,\"action\":\"add\",\"GUID\":\"5bbe764d-fb98-46f7-98d0-2dba8dc7f678\",\"zhouXiang\":\"y\"}");
            }
            // These two call this component's own result builders directly and are shown even when
            // the 3D-only guard below fails.
            if (GUI.Button(new Rect(10, 250, 150, 60), "Create Cloud Render Result"))
            {
                CreateCloudRenderResult();
            }
            if (GUI.Button(new Rect(10, 310, 150, 60), "Create Cad Result"))
            {
                CreateCADResult();
            }
            // Closing sends "0" and sits outside the guarded group, while the matching "1" button
            // appears only when the guard holds.
            if (GUI.Button(new Rect(250, 280, 150, 60), "close quan jing"))
            {
                SetCurCloudPanorama("0");
            }
            // isRoam and ShareMethods.is3D are checked on every OnGUI call, so this group appears
            // or vanishes as soon as either changes.
            if (!isRoam && ShareMethods.is3D)
            {
                if (GUI.Button(new Rect(450, 350, 150, 60), "open light"))
                {
                    CSencesController.Instance.fnOpenOrCloseAddLightToU3D("Open");
                }
                if (GUI.Button(new Rect(250, 80, 150, 60), "cloud render status"))
                {
                    // Sends the opposite of the current flag, "0" when cloudRenderStatus is true
                    // and otherwise "1"; this block does not write the flag itself.
                    if (cloudRenderStatus)
                    {
                        SetCurCloudRenderStatus("0");
                    }
                    else
                    {
                        SetCurCloudRenderStatus("1");
                    }
                }
                if (GUI.Button(new Rect(250, 350, 150, 60), "open quan jing"))
                {
                    SetCurCloudPanorama("1");
                }

                // Opening and closing use different calls: BeingDrawCeilingPartition takes the
                // string "true", while setCeilingOpenDrawState takes the bool false.
                if (GUI.Button(new Rect(400, 10, 150, 50), "open Draw ceiling"))
                {
                    DrawCeilingPartition.current.BeingDrawCeilingPartition("true");
                }
                if (GUI.Button(new Rect(600, 10, 150, 50), "close Draw ceiling"))
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
                if (GUI.Button(new Rect(700, 70, 150, 50), "finetuning zxd left"))
                {
                    // Both fine-tune buttons wrap a paramsAry object in the same methodType
                    // envelope and differ only in changeType, "left" or "up".
                    string jsonData = "{\"methodType\":\"finetuning_3DZaoXingDing\",\"paramsAry\":{\"changeType\":\"left\"}}";
                    Modification3DHouseParams(jsonData);
                }
                if (GUI.Button(new Rect(700, 130, 150, 50), "finetuning zxd up"))
                {
                    string jsonData = "{\"methodType\":\"finetuning_3DZaoXingDing\",\"paramsAry\":{\"changeType\":\"up\"}}";
                    Modification3DHouseParams(jsonData);
                }

                if (GUI.Button(new Rect(530, 140, 150, 50), "copy pro"))
                {
                    // The same entry point is fed different methodType values: sure_3DProductSucai
                    // with size fields here, and ChangeModel_3DProduct with three IDs in the next
                    // two buttons.
                    CSencesController.Instance.fnUserModifyProduce3D("{\"paramsAry\":{\"length\":975.0,\"width\":1000.0,\"height\":1534.0,\"margin\":27999.0},\"methodType\":\"sure_3DProductSucai\"}");
                }
                if (GUI.Button(new Rect(370, 140, 150, 50), "change pro model"))
                {
                    CSencesController.Instance.fnUserModifyProduce3D("{\"methodType\":\"ChangeModel_3DProduct\",\"paramsAry\":{\"MakeupID\":840588,\"ModelID\":572499,\"PriceID\":803848}}");
                }
                if (GUI.Button(new Rect(370, 190, 150, 50), "change pro model 2"))
                {
                    CSencesController.Instance.fnUserModifyProduce3D("{\"methodType\":\"ChangeModel_3DProduct\",\"paramsAry\":{\"MakeupID\":840587,\"ModelID\":572498,\"PriceID\":803784}}");
                }

                if (GUI.Button(new Rect(530, 200, 150, 50), "changewallpaperdiban"))
                {
                    // The tile setting is passed as three underscore-separated numbers; the two
                    // buttons share the first number and differ in the last two, 900_125 versus
                    // 530_1050.
                    CSencesController.Instance.CiZhuanGuiGeToU3D("1_900_125");
                }
                if (GUI.Button(new Rect(530, 250, 150, 50), "changewallpapercizhuan"))
                {
                    CSencesController.Instance.CiZhuanGuiGeToU3D("1_530_1050");
                }

                // This is the only button positioned relative to the screen edge: its left side
                // sits 300 pixels in from the right, for example at x = 1620 on a screen 1920
                // pixels wide.
                if (GUI.Button(new Rect(Screen.width - 300, 10, 150, 50), "back2d"))
                {
                    Back2D(true);
                }
                if (GUI.Button(new Rect(1000, 150, 180, 50), "fanhui"))
                {
                    ShareMethods.shareMethods.cancelReturn2DEmpty3DResource();
                }
                if (GUI.Button(new Rect(1000, 50, 180, 50), "delete Floor"))
                {
                    ToCSpriteShareMethods.current.deleteFloor();
                }
                if (GUI.Button(new Rect(1000, 100, 180, 50), "dayinqingdan"))
                {
                    CSencesController.Instance.fnPrintInventoryData();
                }
            }
        }
    }

    /// <summary>
    /// Allocates an empty collection only where one is null; an existing collection keeps all its
    /// entries, so nothing is emptied here and repeated calls change nothing after the first.
    /// </summary>
    public void InitAllClearedDicAndList()
    {
        if (ShareMethods.downloadedURL == null)
        {
            ShareMethods.downloadedURL = new List<string>();
        }
        // ShareMethods.shareMethods is dereferenced directly, so that instance must exist before
        // this runs or a NullReferenceException is thrown;
        // DownloadAndCreateAssect.downloadAndCreateAssect below has the same requirement.
        if (ShareMethods.shareMethods.willDownloadedShiPin == null)
        {
            ShareMethods.shareMethods.willDownloadedShiPin = new Dictionary<string, Products>();
        }
        if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic = new Dictionary<string, GameObject>();
        }
        if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic = new Dictionary<string, GameObject>();
        }
        if (all3DWallParent == null)
        {
            all3DWallParent = new List<GameObject>();
        }
        if (all3DCeilingParent == null)
        {
            all3DCeilingParent = new List<GameObject>();
        }
        if (all3DFloorParent == null)
        {
            all3DFloorParent = new List<GameObject>();
        }
        if (ShareMethods.shareMethods.textureAssetDic == null)
        {
            ShareMethods.shareMethods.textureAssetDic = new Dictionary<string, Texture2D>();
        }
        if (ShareMethods.loadedMaterial == null)
        {
            ShareMethods.loadedMaterial = new Dictionary<string, Material>();
        }
        if (FurnitureInfoList == null)
        {
            FurnitureInfoList = new List<FurnitureInfo3D>();
        }
        if (clockwisePoints == null)
        {
            clockwisePoints = new List<List<RoomPointDto>>();
        }
        if (roomPoints == null)
        {
            roomPoints = new List<RoomPointDto>();
        }
        if (ShareMethods._aloneWallList == null)
        {
            ShareMethods._aloneWallList = new List<RoomWallDto>();
        }
        if (ShareMethods._outerWall == null)
        {
            ShareMethods._outerWall = new List<RoomWallDto>();
        }
        if (ShareMethods._interWall == null)
        {
            ShareMethods._interWall = new List<RoomWallDto>();
        }
    }

    private Vector3 mouseLastPoint = new Vector3();

    private int arount = 1;

    public string TestGUID = string.Empty;

    /// <summary>
    /// curScaleSize starts equal to minScaleSize, and the span from 2 to 20 is 90 steps of
    /// scaleChangeNum (18 / 0.2).
    /// </summary>
    private float scaleChangeNum = 0.2f;
    private float curScaleSize = 2f;
    private float minScaleSize = 2f;
    private float maxScaleSize = 20f;
    [HideInInspector]
    public string alreadydetectionwall = string.Empty;
    private string _logStr = string.Empty;
}
