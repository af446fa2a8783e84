/// <summary>
/// 原始数据中的循环读取的标示
/// </summary>
public class RelationProduct
{
    /// <summary>
    /// The property initializers already make every member 0, so these assignments only state it
    /// openly.
    /// </summary>
    public RelationProduct()
    {
        ProductID = 0;
        RelationProductID = 0;
        ModelID = 0;
        TextureMakeUpID = 0;
        PriceID = 0;
    }

    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public RelationProduct Clone()
    {
        // All members are ints, so a shallow copy fully separates the copy from the original.
        return (RelationProduct)this.MemberwiseClone();
    }
    /// <summary>
    /// 户型产品ID
    /// </summary>
    public int ProductID
    {
        get;
        set;
    }
    /// <summary>
    /// 搭配产品ID
    /// </summary>
    public int RelationProductID
    {
        get;
        set;
    }
    /// <summary>
    /// 搭配产品模型ID
    /// </summary>
    public int ModelID
    {
        get;
        set;
    }
    /// <summary>
    /// 搭配产品贴图ID
    /// </summary>
    public int TextureMakeUpID
    {
        get;
        set;
    }
    /// <summary>
    /// 户型产品价格ID
    /// </summary>
    public int PriceID
    {
        get;
        set;
    }
}
