/// <summary>
/// Kinds of placed object, the values of FurnitureInfo3D.myType.
/// </summary>
public static class FurnitureType
{
    public const int House = 0;//户型中的家具
    public const int Jiaju = 0;//家具
    public const int Door = 1;//门
    public const int Window = 2;//窗户
    public const int Other = 3;//开口
}

/// <summary>
/// The same kinds of placed object as FurnitureType, under the names the 3D side uses.
/// </summary>
public static class Furniture3DType
{
    public const int Product = 0;
    public const int Door = 1;
    public const int Win = 2;
    public const int Hole = 3;
}
