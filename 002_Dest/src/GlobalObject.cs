using UnityEngine;

/// <summary>
/// Exposes inspector-assigned scene objects, prefabs, materials and textures through static fields,
/// so other scripts can reach them without a reference to this component.
/// </summary>
public class GlobalObject : MonoBehaviour
{
    /// <summary>
    /// 3D箭头GameObject
    /// </summary>
    public GameObject _threeDJianTou;
    /// <summary>
    /// Each static mirrors the inspector field with the same name minus the underscore. It stays
    /// null until Start on this component has run.
    /// </summary>
    public static GameObject threeDJianTou;

    /// <summary>
    /// 3D全景相机GameObject
    /// </summary>
    public GameObject _quanJingXiangJi;
    public static GameObject quanJingXiangJi;

    /// <summary>
    /// 灯光范围GameObject
    /// </summary>
    public GameObject _lightRange;
    public static GameObject lightRange;

    /// <summary>
    /// 射灯1 GameObject
    /// </summary>
    public GameObject _sheDeng1;
    public static GameObject sheDeng1;

    /// <summary>
    /// 射灯2 GameObject
    /// </summary>
    public GameObject _sheDeng2;
    public static GameObject sheDeng2;

    /// <summary>
    /// 射灯3 GameObject
    /// </summary>
    public GameObject _sheDeng3;
    public static GameObject sheDeng3;

    /// <summary>
    /// 射灯4 GameObject
    /// </summary>
    public GameObject _sheDeng4;
    public static GameObject sheDeng4;

    /// <summary>
    /// 射灯5 GameObject
    /// </summary>
    public GameObject _sheDeng5;
    public static GameObject sheDeng5;

    /// <summary>
    /// 射灯6 GameObject
    /// </summary>
    public GameObject _sheDeng6;
    public static GameObject sheDeng6;

    /// <summary>
    /// 射灯7 GameObject
    /// </summary>
    public GameObject _sheDeng7;
    public static GameObject sheDeng7;

    /// <summary>
    /// 面光 GameObject
    /// </summary>
    public GameObject _mianGuang;
    public static GameObject mianGuang;

    /// <summary>
    /// 球光 GameObject
    /// </summary>
    public GameObject _qiuGuang;
    public static GameObject qiuGuang;

    /// <summary>
    /// 太阳光 GameObject
    /// </summary>
    public GameObject _taiYang;
    public static GameObject taiYang;

    /// <summary>
    /// 灯光父物体
    /// </summary>
    public GameObject _lightsParent;
    public static GameObject lightsParent;

    /// <summary>
    /// 云渲染Label
    /// </summary>
    public UISprite _cloudRenderStatusLabel;
    public static UISprite cloudRenderStatusLabel;

    /// <summary>
    /// 云渲染状态
    /// </summary>
    public UISprite _cloudRenderStatus;
    public static UISprite cloudRenderStatus;

    /// <summary>
    /// 3D子相机
    /// </summary>
    public Camera _camera3D;
    public static Camera camera3D;

    /// <summary>
    /// 2D子相机
    /// </summary>
    public Camera _camera2D;
    public static Camera camera2D;

    /// <summary>
    /// 漫游相机
    /// </summary>
    public GameObject _cameraRoam;
    public static GameObject cameraRoam;

	public GameObject _roamObj;
    public static GameObject roamObj;

    /// <summary>
    /// 家具departMentView
    /// </summary>
    public GameObject _furniturePanel;
    public static GameObject furniturePanel;

    /// <summary>
    /// 墙线容器
    /// </summary>
    public GameObject _lines;
    public static GameObject lines;

    /// <summary>
    /// 墙顶点容器
    /// </summary>
    public GameObject _points;
    public static GameObject points;

    /// <summary>
    /// 地面容器
    /// </summary>
    public GameObject _flools;
    public static GameObject flools;

    /// <summary>
    /// 中心点
    /// </summary>
    public GameObject _lineTarget;
    public static GameObject lineTarget;

    /// <summary>
    /// 模型轮廓遮罩
    /// </summary>
    public GameObject _facsimileTexture;
    public static GameObject facsimileTexture;

    /// <summary>
    /// 房间锚点
    /// </summary>
    public GameObject _houseAnchor;
    public static GameObject houseAnchor;

    /// <summary>
    /// 小地图、全景图、视角模式按钮
    /// </summary>
    public GameObject _playerPanel;
    public static GameObject playerPanel;

    /// <summary>
    /// 第一人称的移动控制
    /// </summary>
    public GameObject _playerController;
    public static GameObject playerController;

    /// <summary>
    /// 截图遮罩
    /// </summary>
    public GameObject _screenshotPanel;
    public static GameObject screenshotPanel;

    /// <summary>
    /// 漫游左手控制杆
    /// </summary>
    public GameObject _leftjoy;
    public static GameObject leftjoy;

    /// <summary>
    /// 漫游右手控制杆
    /// </summary>
    public GameObject _rightjoy;
    public static GameObject rightjoy;

    /// <summary>
    /// 当选中墙的时候使用的标记点
    /// </summary>
    public GameObject _wall_choosestate;
    public static GameObject wall_choosestate;

    /// <summary>
    /// 当选中整面墙时选中顶点的标记
    /// </summary>
    public GameObject _point_choosestate;
    public static GameObject point_choosestate;

    /// <summary>
    /// 比例尺 GameObject
    /// </summary>
    public GameObject _bilichiBar;
    public static GameObject bilichiBar;

    /// <summary>
    /// 贴图 图片资源
    /// </summary>
    public GameObject _customImageItem;
    public static GameObject customImageItem;

    /// <summary>
    /// 效果图资源图片
    /// </summary>
    public GameObject _effectImageItem;
    public static GameObject effectImageItem;

    /// <summary>
    /// 2D截图渲染贴图
    /// </summary>
    public RenderTexture _newRenderTexture2D;
    public static RenderTexture newRenderTexture2D;

    /// <summary>
    /// 2D地图父物体
    /// </summary>
    public GameObject _mapPanelObj2D;
    public static GameObject mapPanelObj2D;

    /// <summary>
    /// 手动旋转轮廓-参照物
    /// </summary>
    public GameObject _RotateFacsimile;
    public static GameObject RotateFacsimile;

    /// <summary>
    /// 默认墙漆材质球
    /// </summary>
    public Material _defWallMat;
    public static Material defWallMat;

    /// <summary>
    /// 墙漆色块材质球
    /// </summary>
    public Material _defWallColorMat;
    public static Material defWallColorMat;

    /// <summary>
    /// 白地板材质
    /// </summary>
    public Material _floor52855;
    public static Material floor52855;

    /// <summary>
    /// 白实木地板材质
    /// </summary>
    public Material _floor52838;
    public static Material floor52838;

    /// <summary>
    /// 木地板材质
    /// </summary>
    public Material _floor52856;
    public static Material floor52856;

    /// <summary>
    /// 灰色地板材质
    /// </summary>
    public Material _floorHuiSe;
    public static Material floorHuiSe;

    /// <summary>
    /// 阴影剪裁物体
    /// </summary>
    public GameObject _shadowsclieItem;
    public static GameObject shadowsclieItem;

    /// <summary>
    /// 踢脚线GameObject
    /// </summary>
    public GameObject _tijiaoxian;
    public static GameObject tijiaoxian;

    /// <summary>
    /// 顶线GameObject
    /// </summary>
    public GameObject _dingxian;
    public static GameObject dingxian;

    /// <summary>
    /// 波打线转角预设
    /// </summary>
    public static GameObject boDaXianZhuanJiao;
    public GameObject _boDaXianZhuanJiao;

    /// <summary>
    /// 踢脚线父物体
    /// </summary>
    public GameObject _tijiaoxianParent;
    public static GameObject tijiaoxianParent;

    /// <summary>
    /// 顶线父物体
    /// </summary>
    public GameObject _dingxianParent;
    public static GameObject dingxianParent;

    /// <summary>
    /// 墙面 Mesh父物体
    /// </summary>
    public GameObject _faceMeshParentObj;
    public static GameObject faceMeshParentObj;

    /// <summary>
    /// 墙面 Mesh单体
    /// </summary>
    public GameObject _faceMeshItemObj;
    public static GameObject faceMeshItemObj;

    /// <summary>
    /// 拖线左点预设
    /// </summary>
    public GameObject _leftDragPointObj;
    public static GameObject leftDragPointObj;

    /// <summary>
    /// 拖线右点预设
    /// </summary>
    public GameObject _rightDragPointObj;
    public static GameObject rightDragPointObj;

    /// <summary>
    /// 比例尺 GameObject
    /// </summary>
    public GameObject _bilichiObj;
    public static GameObject bilichiObj;

    /// <summary>
    /// 比例尺 资源图片
    /// </summary>
    public Texture2D _bilichiTexture;
    public static Texture2D bilichiTexture;

    /// <summary>
    /// 腰线父物体
    /// </summary>
    public GameObject _yaoXianParent;
    public static GameObject yaoXianParent;

    /// <summary>
    /// 波打线父物体
    /// </summary>
    public GameObject _boDaXianParent;
    public static GameObject boDaXianParent;

    /// <summary>
    /// 波打线转角贴图资源
    /// </summary>
    public Texture2D _BoDaXianCornerTex;
    public static Texture2D boDaXianCornerTex;

    /// <summary>
    /// 组选中后的删除按钮
    /// </summary>
    public GameObject _GroupDeleteBtn;
    public static GameObject groupDeleteBtn;

    /// <summary>
    /// 窗户 GameObject
    /// </summary>
    public GameObject _ChuangHuObj;
    public static GameObject ChuangHuObj;

    /// <summary>
    /// 单开门 GameObject
    /// </summary>
    public GameObject _DanKaiMenObj;
    public static GameObject DanKaiMenObj;

    /// <summary>
    /// 落地窗 GameObject
    /// </summary>
    public GameObject _LuoDiChuangObj;
    public static GameObject LuoDiChuangObj;

    /// <summary>
    /// 飘窗 GameObject
    /// </summary>
    public GameObject _PiaoChuangObj;
    public static GameObject PiaoChuangObj;

    /// <summary>
    /// 双开门 GameObject
    /// </summary>
    public GameObject _ShuangKaiMenObj;
    public static GameObject ShuangKaiMenObj;

    /// <summary>
    /// 推拉门 GameObject
    /// </summary>
    public GameObject _TuiLaMenObj;
    public static GameObject TuiLaMenObj;

    /// <summary>
    /// 波打线父物体 - 2D
    /// </summary>
    public GameObject _BoDaXianParent_2D;
    public static GameObject BoDaXianParent_2D;

    /// <summary>
    /// 墙面选中状态
    /// </summary>
    public GameObject _wallChooseState;
    public static GameObject wallChooseState;

    /// <summary>
    /// 墙面顶点选中状态
    /// </summary>
    public GameObject _pointChooseState;
    public static GameObject pointChooseState;

    /// <summary>
    /// 吊顶隔断父物体
    /// </summary>
    public GameObject _CeilingPartitionParent;
    public static GameObject CeilingPartitionParent;

    /// <summary>
    /// 2D小地图物体
    /// </summary>
    public GameObject _littleMapTextureObj;
    public static GameObject littleMapTextureObj;

    /// <summary>
    /// 对称参考线物体
    /// </summary>
    public GameObject _Linmo_ReferenceLine;
    public static GameObject Linmo_ReferenceLine;

    /// <summary>
    /// Copies every inspector field into its static. Scripts that read the statics in Awake, or
    /// before this component's Start, see null. If several instances exist, the last one to run
    /// Start overwrites the values.
    /// </summary>
    void Start()
    {
        threeDJianTou = _threeDJianTou;
        quanJingXiangJi = _quanJingXiangJi;
        lightRange = _lightRange;
        sheDeng1 = _sheDeng1;
        sheDeng2 = _sheDeng2;
        sheDeng3 = _sheDeng3;
        sheDeng4 = _sheDeng4;
        sheDeng5 = _sheDeng5;
        sheDeng6 = _sheDeng6;
        sheDeng7 = _sheDeng7;
        mianGuang = _mianGuang;
        qiuGuang = _qiuGuang;
        taiYang = _taiYang;
        lightsParent = _lightsParent;

        cloudRenderStatus = _cloudRenderStatus;
        cloudRenderStatusLabel = _cloudRenderStatusLabel;

        camera3D = _camera3D;
        camera2D = _camera2D;
        cameraRoam = _cameraRoam;

        lines = _lines;
        points = _points;
        lineTarget = _lineTarget;
        houseAnchor = _houseAnchor;
        flools = _flools;
        furniturePanel = _furniturePanel;
        playerPanel = _playerPanel;
        playerController = _playerController;
        leftjoy = _leftjoy;
        rightjoy = _rightjoy;
        screenshotPanel = _screenshotPanel;
        facsimileTexture = _facsimileTexture;
        point_choosestate = _point_choosestate;
        wall_choosestate = _wall_choosestate;
        bilichiBar = _bilichiBar;
        customImageItem = _customImageItem;
        effectImageItem = _effectImageItem;
        newRenderTexture2D = _newRenderTexture2D;
        roamObj = _roamObj;
        mapPanelObj2D = _mapPanelObj2D;
        defWallMat = _defWallMat;
        defWallColorMat = _defWallColorMat;
        shadowsclieItem = _shadowsclieItem;
        RotateFacsimile = _RotateFacsimile;
        floor52856 = _floor52856;
        floor52838 = _floor52838;
        floor52855 = _floor52855;
        floorHuiSe = _floorHuiSe;
        tijiaoxian = _tijiaoxian;
        dingxian = _dingxian;
        // The static is declared before its inspector field here, unlike the other pairs, but it
        // is copied the same way.
        boDaXianZhuanJiao = _boDaXianZhuanJiao;
        tijiaoxianParent = _tijiaoxianParent;
        dingxianParent = _dingxianParent;
        faceMeshParentObj = _faceMeshParentObj;
        faceMeshItemObj = _faceMeshItemObj;
        leftDragPointObj = _leftDragPointObj;
        rightDragPointObj = _rightDragPointObj;
        bilichiObj = _bilichiObj;
        bilichiTexture = _bilichiTexture;
        yaoXianParent = _yaoXianParent;
        boDaXianParent = _boDaXianParent;
        // The inspector field name is capitalised differently from the static.
        boDaXianCornerTex = _BoDaXianCornerTex;
        // The inspector field name is capitalised differently from the static.
        groupDeleteBtn = _GroupDeleteBtn;
        ChuangHuObj = _ChuangHuObj;
        DanKaiMenObj = _DanKaiMenObj;
        LuoDiChuangObj = _LuoDiChuangObj;
        PiaoChuangObj = _PiaoChuangObj;
        ShuangKaiMenObj = _ShuangKaiMenObj;
        TuiLaMenObj = _TuiLaMenObj;
        BoDaXianParent_2D = _BoDaXianParent_2D;
        wallChooseState = _wallChooseState;
        pointChooseState = _pointChooseState;
        CeilingPartitionParent = _CeilingPartitionParent;
        littleMapTextureObj = _littleMapTextureObj;
        Linmo_ReferenceLine = _Linmo_ReferenceLine;
    }
}
