using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list members below start empty, but the object members CameraCoordinate, CameraAngleRotate
/// and Sun start as null.
/// </summary>
public class CloudRenderResult
{
    public CloudRenderResult() { }

    /// <summary>
    /// 户型布局GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }

    /// <summary>
    /// 渲染队列ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// Json化提交储存过程的数据
    /// </summary>
    public string SendMessage { get; set; }

    /// <summary>
    /// 使用地砖的纹理ID(地砖铺贴动态)
    /// </summary>
    public long FloorTextureID { get; set; }

    /// <summary>
    /// 使用地砖的自定义上传纹理贴图ID
    /// </summary>
    public long FloorTextureCustomizedImageID { get; set; }

    /// <summary>
    /// 贴图显示方式：0：正常、1：平铺
    /// </summary>
    public int FloorCustomImageDisplayType { get; set; }

    /// <summary>
    /// 地砖纹理宽度
    /// </summary>
    public int FloorTextureWidth { get; set; }

    /// <summary>
    /// 地砖纹理高度
    /// </summary>
    public int FloorTextureHeight { get; set; }

    /// <summary>
    /// 地砖纹理坐标系旋转角度度数
    /// </summary>
    public double FloorTextureRotate { get; set; }

    /// <summary>
    /// 地砖纹理坐标偏移量X
    /// </summary>
    public double FloorTextureXOffset { get; set; }

    /// <summary>
    /// 地砖纹理坐标偏移量Y
    /// </summary>
    public double FloorTextureYOffset { get; set; }

    /// <summary>
    /// 地砖模型长度
    /// </summary>
    public double FloorLength { get; set; }

    /// <summary>
    /// 地砖模型高度
    /// </summary>
    public double FloorHeight { get; set; }

    /// <summary>
    /// 使用吊顶的纹理ID(地砖铺贴动态)
    /// </summary> 
    public long CeilingTextureID { get; set; }

    /// <summary>
    /// 使用地砖的自定义上传纹理贴图ID
    /// </summary>
    public long CeilingTextureCustomizedImageID { get; set; }

    /// <summary>
    /// 吊顶贴图显示方式：0：正常、1：平铺
    /// </summary>
    public int CeilingCustomizedImageDisplayType { get; set; }

    /// <summary>
    /// 吊顶纹理宽度
    /// </summary>
    public double CeilingTextureWidth { get; set; }

    /// <summary>
    /// 吊顶纹理高度
    /// </summary>
    public double CeilingTextureHeight { get; set; }

    /// <summary>
    /// 房间高度
    /// </summary>
    public double RoomHeight { get; set; }

    /// <summary>
    /// 中心点X坐标
    /// 实际坐标需要除以1000
    /// </summary>
    public double CenterX { get; set; }

    /// <summary>
    /// 中心点Y坐标
    /// 实际坐标需要除以1000
    /// </summary>
    public double CenterY { get; set; }

    /// <summary>
    /// 房间半径
    /// </summary>
    public double Radius { get; set; }


    /// <summary>
    /// 相机坐标信息
    /// Cam.transform.position
    /// </summary>
    public CloudRenderPointDto CameraCoordinate { get; set; }
    /// <summary>
    /// 相机的旋转信息
    /// Cam.transform.localEulerAngles
    /// </summary>
    public CloudRenderRotateAngle CameraAngleRotate { get; set; }
    /// <summary>
    /// Camera渲染范围
    /// Cam.farClipPlane * 10
    /// </summary>
    public double CameraClippingPlanes { get; set; }
    /// <summary>
    /// Camera视角
    /// 这个地方可能要根据截屏的大小来进行修正
    /// Cam.fieldOfView
    /// </summary>
    public double CameraFieldOfView { get; set; }

    /// <summary>
    /// 踢脚线纹理ID
    /// </summary>
    public long TiJiaoXianTextureID { get; set; }

    /// <summary>
    /// 踢脚线高度
    /// </summary>
    public double TiJiaoXianHeight { get; set; }

    /// <summary>
    /// 顶线纹理ID
    /// </summary>
    public long DingXianTextureID { get; set; }

    /// <summary>
    /// 顶线高度
    /// </summary>
    public double DingXianHeight { get; set; }

    /// <summary>
    /// 踢脚线点信息集合
    /// </summary>
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();

    /// <summary>
    /// 顶线点信息集合
    /// </summary>
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();


    /// <summary>
    /// 点的集合
    /// </summary>
    public List<CloudRenderPointDto> Points = new List<CloudRenderPointDto>();



    /// <summary>
    /// 墙壁集合
    /// </summary>
    public List<CloudRenderWallDto> Walls = new List<CloudRenderWallDto>();



    /// <summary>
    /// 产品集合
    /// </summary>
    public List<CloudRenderProductDto> Products = new List<CloudRenderProductDto>();

    /// <summary>
    /// 波打线集合
    /// </summary>
    public List<CloudRenderBoDaXianDto> BoDaXians = new List<CloudRenderBoDaXianDto>();



    /// <summary>
    /// 自定义图片集合
    /// </summary>
    public List<CloudRenderCustomImageDto> CustomizedImages = new List<CloudRenderCustomImageDto>();


    /// <summary>
    /// 自定义的灯光
    /// </summary>
    public List<CloudRenderLightDto> CustomizedLights = new List<CloudRenderLightDto>();
    /// <summary>
    /// 梁或者柱面墙
    /// </summary>
    public List<CloudRenderLiangOrZhuMianDto> liangOrZhuMians = new List<CloudRenderLiangOrZhuMianDto>();



    /// <summary>
    /// 太阳设置
    /// </summary>
    public CloudRenderSunDto Sun { get; set; }
}

/// <summary>
/// The point list starts empty. Unset doubles and the texture ID start at 0.
/// </summary>
public class CloudRenderLiangOrZhuMianDto
{
    /// <summary>
    /// 这个是绘制面用的点
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();

    /// <summary>
    /// Undocumented here, and kept apart from mianWidth and mianHigh.
    /// </summary>
    public double Width { get; set; }
    public double Height { get; set; }

    /// <summary>
    /// 柱子或者梁高
    /// </summary>
    public double mianWidth { get; set; }
    /// <summary>
    /// Undocumented here. It pairs with mianWidth, whose comment speaks of pillar or beam height.
    /// </summary>
    public double mianHigh { get; set; }

    /// <summary>
    /// Uses the long type like the other texture IDs. A value of 0 means the ID was never set.
    /// </summary>
    public long textureID { get; set; }
}

/// <summary>
/// Pointion, targetPointion and RotateAngle start as null, so they must be set before use.
/// </summary>
public class CloudRenderLightDto
{
    public CloudRenderLightDto() { }
    /// <summary>
    /// 1:房间绘制渲染范围的light模型用的,2:用户创建的灯光
    /// </summary>
    public int LightType { get; set; }
    /// <summary>
    /// Uses double, while Brightness is an int and Color is a string.
    /// </summary>
    public double Length { get; set; }
    public double Width { get; set; }
    /// <summary>
    /// The spelling is part of the member name, so renaming it changes the serialized name.
    /// </summary>
    public CloudRenderPointDto Pointion { get; set; }
    /// <summary>
    /// 目标点
    /// </summary>
    public CloudRenderPointDto targetPointion { get; set; }
    /// <summary>
    /// Whole number only. Any fraction is lost when a value is stored here.
    /// </summary>
    public int Brightness { get; set; }
    public string Color { get; set; }
    public CloudRenderRotateAngle RotateAngle { get; set; }
}

/// <summary>
/// 太阳参数设置
/// </summary>
public class CloudRenderSunDto
{
    /// <summary>
    /// 是否打开太阳
    /// </summary>
    public bool IsOpen { get; set; }
    /// <summary>
    /// 是否是早上
    /// </summary>
    public bool IsAM { get; set; }
    /// <summary>
    /// 太阳初始化坐标
    /// </summary>
    public CloudRenderPointDto Position { get; set; }
    /// <summary>
    /// 外景值
    /// </summary>
    public int waiJing { get; set; }
}

/// <summary>
/// Holds Euler angles in degrees, copied from a Unity Transform into doubles.
/// </summary>
public class CloudRenderRotateAngle
{
    public CloudRenderRotateAngle() { }
    /// <summary>
    /// eulerAngles.x
    /// </summary>
    public double X { get; set; }
    /// <summary>
    /// eulerAngles.y
    /// </summary>
    public double Y { get; set; }
    /// <summary>
    /// eulerAngles.z
    /// </summary>
    public double Z { get; set; }
}

/// <summary>
/// Copied from a Unity localScale into doubles.
/// </summary>
public class CloudRenderScale
{
    public CloudRenderScale() { }
    /// <summary>
    /// localScale.x
    /// </summary>
    public double X { get; set; }
    /// <summary>
    /// localScale.y
    /// </summary>
    public double Y { get; set; }
    /// <summary>
    /// localScale.z
    /// </summary>
    public double Z { get; set; }
}
/// <summary>
/// Values are stored scaled up: a real coordinate of 1.25 is stored as 1250, and reading it back
/// means dividing by 1000.
/// </summary>
public class CloudRenderPointDto
{
    public CloudRenderPointDto() { }
    /// <summary>
    /// X坐标
    /// 实际坐标需要除以1000
    /// </summary>
    public double X { get; set; }
    /// <summary>
    /// Y坐标
    /// 实际坐标需要除以1000
    /// </summary>
    public double Y { get; set; }
    /// <summary>
    /// Z坐标
    /// 实际坐标需要除以1000
    /// </summary>
    public double Z { get; set; }
}


/// <summary>
/// 布局当中的墙壁dto
/// </summary>
public class CloudRenderWallDto
{
    /// <summary>
    /// Each wall creates its own empty YaoXians, Windows, Doors and Holes lists.
    /// </summary>
    public CloudRenderWallDto() { }
    /// <summary>
    /// 自身的墙网格类型材质ID
    /// </summary>
    public long WallTextureID { get; set; }
    /// <summary>
    /// 自己的墙壁自定义图片ID
    /// </summary>
    public long WallCustomizedImageID { get; set; }
    /// <summary>
    /// 墙壁长度
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 墙壁高度
    /// </summary>
    public double Height { get; set; }
    /// <summary>
    /// 坐标系旋转角度度数
    /// </summary>
    public double TextureUVRotate { get; set; }
    /// <summary>
    /// 地砖纹理坐标偏移量X
    /// </summary>
    public double TextureUVXOffset { get; set; }
    /// <summary>
    /// 地砖纹理坐标偏移量Y
    /// </summary>
    public double TextureUVYOffset { get; set; }
    /// <summary>
    /// 墙起始点X坐标
    /// 实际需要除以1000
    /// </summary>
    public double BeginX { get; set; }
    /// <summary>
    /// 墙起始点Y坐标
    /// 实际需要除以1000
    /// </summary>
    public double BeginY { get; set; }
    /// <summary>
    /// 墙结束点X坐标
    /// 实际需要除以1000
    /// </summary>
    public double EndX { get; set; }
    /// <summary>
    /// 墙结束点Y坐标
    /// 实际需要除以1000
    /// </summary>
    public double EndY { get; set; }
    /// <summary>
    /// 墙长度
    /// </summary>
    public double WallLength { get; set; }
    /// <summary>
    /// 墙高度
    /// </summary>
    public double WallHigh { get; set; }
    /// <summary>
    /// 墙壁材质类型
    /// 详见customMaterial列表
    /// </summary>
    public int WallCustomType { get; set; }
    /// <summary>
    /// 腰线集合
    /// </summary>
    public List<CloudRenderYaoXianDto> YaoXians = new List<CloudRenderYaoXianDto>();
    /// <summary>
    /// 窗户集合
    /// </summary>
    public List<CloudRenderProductDto> Windows = new List<CloudRenderProductDto>();
    /// <summary>
    /// 门集合
    /// </summary>
    public List<CloudRenderProductDto> Doors = new List<CloudRenderProductDto>();
    /// <summary>
    /// 洞集合
    /// </summary>
    public List<CloudRenderProductDto> Holes = new List<CloudRenderProductDto>();
}
/// <summary>
/// 腰线Dto
/// </summary>
public class CloudRenderYaoXianDto
{
    /// <summary>
    /// The comments ask that InnerLength and InnerWidth carry the same values as YaoXianLength and
    /// YaoXianWidth.
    /// </summary>
    public CloudRenderYaoXianDto() { }
    /// <summary>
    /// 自身的腰线拉伸体贴图
    /// </summary>
    public long SelfTextureID { get; set; }
    /// <summary>
    /// 内部纹理长
    /// </summary>
    public double YaoXianLength { get; set; }
    /// <summary>
    /// 内部纹理宽
    /// </summary>
    public double YaoXianWidth { get; set; }
    /// <summary>
    /// 内部拉伸体贴图
    /// </summary>
    public long InnerTextureID { get; set; }
    /// <summary>
    /// Undocumented here. 0 means no image was set.
    /// </summary>
    public long WallCustomizedImageID { get; set; }
    /// <summary>
    /// Separate from InnerPoints below. Both lists start empty.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();

    /// <summary>
    /// 内部拉伸体贴图长
    /// 与YaoXianLength 传同样的值 
    /// </summary>
    public double InnerLength { get; set; }
    /// <summary>
    /// 内部拉伸体贴图宽
    /// 与YaoXianWidth 传同样的值 
    /// </summary>
    public double InnerWidth { get; set; }

    /// <summary>
    /// 内墙线面的纹理长
    /// </summary>
    public double InnerWallTextureLength { get; set; }
    /// <summary>
    /// 内墙线面的纹理宽
    /// </summary>
    public double InnerWallTextureWidth { get; set; }

    /// <summary>
    /// 内墙线面的纹理坐标旋转角度
    /// </summary>
    public double InnerWallTextureUVRotate { get; set; }
    /// <summary>
    /// 内墙线面的纹理坐标偏移量X
    /// </summary>
    public double InnerWallTextureUVX { get; set; }
    /// <summary>
    /// 内墙线面的纹理纹理坐标偏移量Y
    /// </summary>
    public double InnerWallTextureUVY { get; set; }
    /// <summary>
    /// 墙壁材质类型
    /// 详见customMaterial列表
    /// </summary>
    public int WallCustomType { get; set; }

    /// <summary>
    /// Points for the inner face. This list is separate from points.
    /// </summary>
    public List<CloudRenderPointDto> InnerPoints = new List<CloudRenderPointDto>();
}
/// <summary>
/// 布局的波打线Dto
/// </summary>
public class CloudRenderBoDaXianDto
{
    /// <summary>
    /// Lines, ZhuanJiaos and FloorPoints each start as empty lists.
    /// </summary>
    public CloudRenderBoDaXianDto() { }

    /// <summary>
    /// Each line dto's own Points list is not created up front, so it is null until set.
    /// </summary>
    public List<CloudRenderBoDaXianLineDto> Lines = new List<CloudRenderBoDaXianLineDto>();
    public List<CloudRenderBoDaXianZhuanJiaoDto> ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();

    /// <summary>
    /// 波打线模型贴图ID
    /// </summary>
    public long TextureID { get; set; }

    /// <summary>
    /// 波打线地板呢中内部产品贴图ID
    /// </summary>
    public long InnerProductTextureID { get; set; }

    /// <summary>
    /// 波打线地板中内部自定义图片贴图ID
    /// </summary>
    public long InnerCustomizedImageID { get; set; }

    /// <summary>
    /// 波打线地板长
    /// </summary>
    public double FloorLength { get; set; }

    /// <summary>
    /// 波打线地板开
    /// </summary>
    public double FloorWidth { get; set; }

    /// <summary>
    /// 波打线地板中贴图长
    /// </summary>
    public double FloorTextureLength { get; set; }

    /// <summary>
    /// 波打线地板中贴图宽
    /// </summary>
    public double FloorTextureWidth { get; set; }

    /// <summary>
    /// 波打线地板中贴图坐标旋转角度
    /// </summary>
    public double FloorUVRotate { get; set; }

    /// <summary>
    /// 波打线地板中贴图坐标偏移量X
    /// </summary>
    public double FloorUVX { get; set; }

    /// <summary>
    /// 波打线地板中贴图坐标偏移量Y
    /// </summary>
    public double FloorUVY { get; set; }

    /// <summary>
    /// 波打线中内嵌的自定义图片类型
    /// 0：纹理平铺、1：单张贴图
    /// </summary>
    public int ImageType { get; set; }

    /// <summary>
    /// Undocumented point list. It starts empty.
    /// </summary>
    public List<CloudRenderPointDto> FloorPoints = new List<CloudRenderPointDto>();
}

/// <summary>
/// Public fields, not properties. Points starts as null.
/// </summary>
public class CloudRenderBoDaXianLineDto
{
    public List<CloudRenderPointDto> Points;
    /// <summary>
    /// Undocumented.
    /// </summary>
    public double Length;
    public double Width;
}

/// <summary>
/// CenterPoint starts as null.
/// </summary>
public class CloudRenderBoDaXianZhuanJiaoDto
{
    /// <summary>
    /// Undocumented centre point.
    /// </summary>
    public CloudRenderPointDto CenterPoint; 
    public double ScaleX;
    public double ScaleY;
    /// <summary>
    /// Undocumented. Its unit is not stated here.
    /// </summary>
    public double Angle;
}


/// <summary>
/// 灯具Dto
/// </summary>
public class LampDto
{
    /// <summary>
    /// X坐标
    /// 实际需要除以1000
    /// </summary>
    private double coordinateXField;

    /// <summary>
    /// Y坐标
    /// 实际需要除以1000
    /// </summary>
	private double coordinateYField;

    /// <summary>
    /// Z坐标
    /// 实际需要除以1000
    /// </summary>
    private double coordinateZField;

    /// <summary>
    /// The properties below only pass through to the private fields, with no scaling applied, so a
    /// stored value of 1250 reads back as 1250.
    /// </summary>
    public LampDto() { }

    /// <remarks/>
    public double CoordinateX
    {
        get
        {
            return this.coordinateXField;
        }
        set
        {
            this.coordinateXField = value;
        }
    }

    /// <remarks/>
    public double CoordinateY
    {
        get
        {
            return this.coordinateYField;
        }
        set
        {
            this.coordinateYField = value;
        }
    }

    /// <remarks/>
    public double CoordinateZ
    {
        get
        {
            return this.coordinateZField;
        }
        set
        {
            this.coordinateZField = value;
        }
    }
}


/// <summary>
/// 自定义的纹理图片
/// </summary>
public class CloudRenderCustomImageDto
{
    /// <summary>
    /// Point, Scale and RotateAngle start as null, while points starts empty.
    /// </summary>
    public CloudRenderCustomImageDto() { }
    /// <summary>
    /// 纹理的角度
    /// </summary>
    public double UVRotate { get; set; }

    /// <summary>
    /// 自定义上传的贴图Id
    /// </summary>
    public long CustomizedImageID { get; set; }

    /// <summary>
    /// Undocumented.
    /// </summary>
    public double Length { get; set; }
    public double Height { get; set; }

    /// <summary>
    /// 自定义形状的类型
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
    /// <summary>
    /// 显示样子
    /// 0为正常,1为平铺
    /// </summary>
    public int ShowType { get; set; }

    /// <summary>
    /// 自定义坐标
    /// </summary>
    public CloudRenderPointDto Point { get; set; }
    /// <summary>
    /// localScale
    /// </summary>
    public CloudRenderScale Scale { get; set; }

    /// <summary>
    /// eulerangle
    /// </summary>
    public CloudRenderRotateAngle RotateAngle { get; set; }
}


/// <summary>
/// 布局中产品Dto
/// </summary>
public class CloudRenderProductDto
{
    /// <summary>
    /// Every object member starts as null. Only pinHuaPoints starts as an empty list.
    /// </summary>
    public CloudRenderProductDto() { }
    /// <summary>
    /// 产品ID
    /// </summary>
    public long ProductID { get; set; }
    /// <summary>
    /// 产品长
    /// </summary>
    public double Length { get; set; }
    /// <summary>
    /// 产品的宽
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 产品高
    /// </summary>
    public double Height { get; set; }
    /// <summary>
    /// 家具模型旋转角度
    /// </summary>
    public CloudRenderRotateAngle RotateAngle { get; set; }
    /// <summary>
    /// 偏移量
    /// </summary>
    public CloudRenderScale Scale { get; set; }
    /// <summary>
    /// 标准模型的偏移量
    /// </summary>
    public CloudRenderScale standardModelScale { get; set; }
    /// <summary>
    /// 户型中家具是不是户型标准模型
    /// </summary>
    public bool u3dIsStandardModel { get; set; }
    /// <summary>
    /// 家具坐标
    /// </summary>
    public CloudRenderPointDto Coordinate { get; set; }

    /// <summary>
    /// 外景上的产品的坐标
    /// </summary>
    public CloudRenderPointDto WaiJingCoordinate { get; set; }

    /// <summary>
    /// 产品贴图ID
    /// </summary>
    public long TextureID { get; set; }

    /// <summary>
    /// 产品贴图的矩形区域信息
    /// </summary>
    public CloudRenderProductFloorDto ShiGaoXianRegion;

    /// <summary>
    /// 产品贴图的面
    /// </summary>
    public List<CloudRenderPointDto> pinHuaPoints = new List<CloudRenderPointDto>();
}

/// <summary>
/// 产品贴图的Dtoq
/// </summary>
public class CloudRenderProductFloorDto
{
    /// <summary>
    /// Holds plain numbers only. Unset members read 0.
    /// </summary>
    public CloudRenderProductFloorDto() { }

    /// <summary>
    /// 产品贴图ID
    /// </summary>
    public long InnerProductTextureID { get; set; }

    /// <summary>
    /// 产品贴图长
    /// </summary>
    public double Length { get; set; }
    /// <summary>
    /// 产品贴图蹇
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// UV角度
    /// </summary>
    public double UVRotate { get; set; }
    /// <summary>
    /// UV偏移量X
    /// </summary>
    public double TextureUVX { get; set; }
    /// <summary>
    /// UV偏移量Y
    /// </summary>
    public double TextureUVY { get; set; }
}
