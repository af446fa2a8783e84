/*
 * Holds the shared state for drawing a house in 2D: prefabs and parent objects for points, walls
 * and floors, the current selection, drawing and tracing-image mode flags, camera zoom limits, and
 * wall-marking settings. Awake publishes the instance through the static drawRoomScript field.
 * Start then caps the frame rate, creates the MathD helper and a LocalPoint child under
 * houseParent, and looks up CHouse2D and ChangeDoorWin on named scene objects. Last, it starts the
 * data-loading coroutine and calls MarkWallCenter.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using BrareNia;

public partial class DrawRoomScript : MonoBehaviour
{

    #region GameObject
    /// <summary>
    /// Stays null until Start runs, so code that runs earlier, such as another script's Awake,
    /// cannot use it yet.
    /// </summary>
    [HideInInspector]
    public MathD shareMathD;

    public GameObject mianGuang_Heng;
    public GameObject mianGuang_Shu;

    public GameObject mianGuang_Qiu;

    public GameObject SheDeng;

    public GameObject pointPrefab;
    public GameObject wallPrefab;//这个不仅仅是墙而已
    public GameObject houseParent;//放所有point和wall和房间家具等gameobject
    public GameObject floorPrefab;
    public GameObject floors;
    public Camera cam;//画图用的摄像机
    public GameObject horizontalLine;//测量墙长度的线
    public GameObject verticalLine;//测量墙长度的线

    public static DrawRoomScript drawRoomScript;//对自己的引用
    #endregion

    #region RoomPointDto

    Dictionary<string, Dictionary<string, string>> oldWallTex = new Dictionary<string, Dictionary<string, string>>();
    List<string> oldWallTexkeyStr = new List<string>();

    Dictionary<string, float> customImageDic = new Dictionary<string, float>();

    [HideInInspector]
    public RoomPointDto _lastPoint;

    public GameObject followMouseGObj;//作为更新point和wall的父类

    [HideInInspector]
    public bool isOverlapPoint;//判断是否有重叠的顶点
    [HideInInspector]
    public RoomPointDto overlapPoint;//多个顶点重叠的顶点
    [HideInInspector]
    public bool isMovePointOrWall = false;//判断是否挪动顶点或者墙
    [HideInInspector]
    public bool isDrawRoom;
    [HideInInspector]
    public bool isDrawRectRoom;
    public CHouse3D cHouse3D;

    [HideInInspector]
    public bool isAdsorbsWall = false;///是否在墙体附近

    [HideInInspector]
    public GameObject adsorbsWallObj = null;//吸附在哪个墙体上

    [HideInInspector]
    public bool isDragCameraLocation = false;//记录移动2D摄像机的位置

    GameObject localPointGObj;

    public bool isPinch = false;//双指缩放状态

    bool isMove = false;//记录摄像机是否成功移动
    public int recordProductNumber;//记录3D下产品选中的位置
    public int recordRoomNumber;//3D下房间选中了
    public GameObject currentChooseWall = null;//当前选中哪面墙体

    public GameObject currentChooseFloor;
    public GameObject currentChooseRoom;
    public GameObject currentChooseProduct;

    public GameObject currentChoosePoint;

    public bool deletMoveOutsideTheRoom;//壁纸移动的时候，移动到墙体以外，进行删除

    CHouse2D cHouse2D;



    [HideInInspector]
    public bool lockWallAndPoint = false;

    public CHouse3D_Set3DCameraTarget cHouse3D_Set3DCam;

    [HideInInspector]
    public bool IsAreaShow = false;

    [HideInInspector]
    public GameObject gaOrigenPoint;

    [HideInInspector]
    public bool facsimileStart = false;//设置是否启动功能

    ChangeDoorWin cChangeDoorWin;

    [HideInInspector]
    public bool beginLoad = false;
    [HideInInspector]
    public bool isLoadHouseFromData = false;

    [HideInInspector]
    public bool loadScene = false;

    public bool isBeiZhuLabelTag = false;

    [HideInInspector]
    public bool isFineTuningWallAndPoint = false;
    [HideInInspector]
    public List<D3ProductScreenshotRelationshipDto> origenSenolutionTextures;

    [HideInInspector]
    public bool isBeginFacsimileScanning = false;//判断是否是真扫

    public Transform houseAnParent;//记录一开始生产的父类 

    [HideInInspector]
    public bool isAccurateDrawRoom = false;//记录自由开始

    [HideInInspector]
    public GameObject ontapGObj;

    [HideInInspector]
    public bool isFreeDraw = false;//是否处于自由绘制状态

    public bool isquzhuangxiu;



    #endregion


    #region member
    int testmirror_2DDoor = 0;
    bool isCreate;
    bool isSaving = false;//控制保存次数
    #endregion

    #region public static value

    [HideInInspector]
    public string HouseOwnerRequestID;
    #endregion

    #region facsimile
    [HideInInspector]
    public bool facsimileState = false;//判断设置图片是否满足当前的功能
    [HideInInspector]
    public bool isLinmoDrag = false;

    float facsimileImgWidth = 0.0f;//记录传递过来的图片的宽和高
    float facsimileImgHeight = 0.0f;

    [HideInInspector]
    public Color facsimileWallColor = new Color(1f, 0.7372549f, 0.34901962f);
    [HideInInspector]
    public Color defaultWallColor = new Color(0.40392157f, 0.40392157f, 0.40392157f, 1f);
    #endregion


    #region variable

    RoomPointDto _curMoveWallLastBeginPoint;
    RoomPointDto _curMoveWallLastEndPoint;

    bool moveWallCreatBeginPoint = true;
    bool moveWallCreatEndPoint = true;

    [HideInInspector]
    public List<RoomPointDto> drawRoomFourPointList = new List<RoomPointDto>();//画矩形的四个点
    [HideInInspector]
    public Vector2 drawRoomBeginPoint = new Vector2();//画矩形的开始点
    public int currentRoomChooseNumber;//当前3D点击房间选中的次序
    public bool isClickBiHeBtn;//是否点击了闭合按钮
    #endregion

    #region var
    Vector3 mouseLastPoint = new Vector3(0, 0, 0);//记录中键拖拽摄像机上一点
    bool isMouseLeftBtnClick = true;

    /// <summary>
    /// Zoom values: curScaleSize starts at 1, uses scaleChangeNum as its step and is bounded by
    /// minScaleSize and maxScaleSize. At 0.05 per step, going from 1 up to 2 takes twenty steps and
    /// going down to 0.15 takes seventeen.
    /// </summary>
    float scaleChangeNum = 0.05f;
    float curScaleSize = 1f;
    float minScaleSize = 0.15f;
    float maxScaleSize = 2f;

    bool isLongPress = false;//记录长按状态
    bool isDoubleDrag = false;//判断是否双击拖拽
    bool isBeginDrag = false;//判断是否是开始拖拽
    bool isSetFirstPoint = false; //是否设置了第一个点的状态
    bool isDragWall = false;//是否拖拽墙
    [HideInInspector]
    public bool isDragFurniture;//是否拖拽家具

    float radiusNum = 0.0f;
    Vector3 sunCircleV3;//保存太阳按钮的V3
    bool isDragSun = false;//是否拖拽小太阳

    int overlapDifference = 20;//突出墙的长度
    bool userFingerDownV2 = false;//判断是够双指按下了

    Vector2 fingerTwoFirstPoint = Vector2.zero;
    Vector2 fingerTwoSecondPoint = Vector2.zero;
    Vector2 fingerDownV2 = Vector2.zero;

    float facsimileAngle = 0;//确定传递过来照片的X值


    public GameObject magnifierObj;//放大镜Obj
    public Camera magnifyCamera;

    #endregion


    #region wall move
    public Vector3 moveProPosition = Vector3.zero;//墙体移动时当前的位置

    #endregion


    #region draw wall

    public WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;

    string wallSize = "0";
    string BeiZhu = "输入备注";
    string floorMarkSizeLength = "0";
    string floorMarkSizeWidth = "0";
    string floorMarkSizeheight = "0";
    float arount = 1f;

    #endregion

    void Awake()
    {
        // Unity runs Awake before any Start in the loaded scene, so other scripts can read
        // drawRoomScript from their Start. If several instances exist, the one whose Awake runs
        // last is what the static field holds.
        drawRoomScript = this;
    }

    [HideInInspector]
    public bool IsLengthShow = true;//判断是否显示标尺
    public bool IsUserCntrol = true;//判断是否禁画图

    string _2DTestProID = "0";//记录用于生成贴片测试的产品ID

    Vector2 vecSpriteSize = new Vector2(15, 15);

    [HideInInspector]
    public List<string> wallCategorys = new List<string>();

    List<TransformationHouseLayoutData> transformationGUIDs = new List<TransformationHouseLayoutData>();

    int maxJsonNum = 40;//最大回撤结果

    void Start()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;

        // Built before the loading coroutine starts, so the instance already exists when loading
        // runs.
        shareMathD = new MathD();
        shareMathD.startMathD();


        // The field is public and serialized, so a value set in the Inspector would override its
        // initializer. This line forces drawing control back on at startup.
        IsUserCntrol = true;

        // Setting the parent keeps the new object's world position and adjusts its local values.
        // The two lines after it reset local position and scale, so LocalPoint sits exactly at
        // houseParent's origin and takes on its scale.
        localPointGObj = new GameObject();
        localPointGObj.name = "LocalPoint";
        localPointGObj.transform.parent = houseParent.transform;
        localPointGObj.transform.localPosition = new Vector3(0, 0, 0);
        localPointGObj.transform.localScale = new Vector3(1, 1, 1);

        // GameObject.Find only finds active objects by exact name and returns null otherwise. In
        // that case GetComponent throws a NullReferenceException and the rest of Start does not
        // run.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();


        string stuckinTest = "{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}";

        // LitJson's JsonMapper maps the JSON keys onto the matching members of PlayU3DData.
        // StartCoroutine then runs the coroutine right away up to its first yield and continues it
        // in later frames. As a result, MarkWallCenter runs after only that first part and may run
        // before loading is finished.
        PlayU3DData playTestData = JsonMapper.ToObject<PlayU3DData>(stuckinTest);
        //开始加载数据
        StartCoroutine(CurrentProgramDataJsonToObject(playTestData, false));
        //标记墙体中心线

        MarkWallCenter();
    }

}
