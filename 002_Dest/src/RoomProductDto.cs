using System;

/// <summary>
/// 房间产品Dto
/// </summary>
[Serializable]
public class RoomProductDto
{
    /// <summary>
    /// Most string members start empty rather than null, so they can be read without a null check
    /// until something sets them to null. id, RoomDtoGuid, productTimeStamp and the liangZhu
    /// strings are not set here and start as null.
    /// </summary>
    public RoomProductDto()
    {
        gUID = string.Empty;
        productID = string.Empty;
        categoryID = 0;
        productCompanyID = string.Empty;
        productPriceID = string.Empty;
        originalSize = string.Empty;
        realSize = string.Empty;
        coordinate = string.Empty;
        FlipStatus = string.Empty;
        wallGUID = string.Empty;
        productRootID = string.Empty;
        ProductDtoTextureURL = string.Empty;
        MakeupID = string.Empty;
        ModelID = string.Empty;
        UpProductGUID = string.Empty;
        OnProductsGUID = string.Empty;
        BeddingGUID = string.Empty;
        PriceOptionalDetailGUID = string.Empty;
        PriceOptionDetailID = string.Empty;
        GroupGUID = string.Empty;
    }

    /// <summary>
    /// 修改过  所以需要Clone
    /// </summary>
    public RoomProductDto Clone()
    {
        // Shallow copy, except that the copy gets its own ProductFloor instance, so
        // changing a ProductFloor member through one does not show through the other.
        var copy = (RoomProductDto)this.MemberwiseClone();
        if (ProductFloor != null)
            copy.ProductFloor = ProductFloor.Clone();
        return copy;
    }

    /// <summary>
    /// Left null by the constructor, unlike gUID.
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// 自身的GUID
    /// </summary>
    public string gUID { get; set; }

    /// <summary>
    /// 该产品所在房间的DtoGUID
    /// </summary>
    public string RoomDtoGuid { get; set; }

    /// <summary>
    /// 户型产品ID
    /// </summary>
    public string productID { get; set; }

    /// <summary>
    /// 产品分类ID
    /// </summary>
    public int categoryID { get; set; }

    /// <summary>
    /// 产品公司ID
    /// </summary>
    public string productCompanyID { get; set; }

    /// <summary>
    /// 产品价格ID
    /// </summary>
    public string productPriceID { get; set; }

    /// <summary>
    /// 户型产品价格
    /// </summary>
    public double price { get; set; }

    /// <summary>
    /// 户型产品家具原始大小
    /// </summary>
    public string originalSize { get; set; }

    /// <summary>
    /// 户型产品家具的真实大小
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 户型产品放置点
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// 家具镜像反转标记
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    /// 产品类型，是否是吊顶
    /// 0：否
    /// 1：是
    /// </summary>
    public int isPendant { get; set; }

    /// <summary>
    /// 该产品所在墙壁的GUID
    /// 旧户型的冗余字段
    /// </summary>
    public string wallGUID { get; set; }

    /// <summary>
    /// 灯具照射设置
    /// </summary>
    public float lightRange { get; set; }

    /// <summary>
    /// 灯具亮度设置
    /// </summary>
    public float lightness { get; set; }

    /// <summary>
    /// Not documented or set here, so it starts at 0.
    /// </summary>
    public int isMaterial { get; set; }

    /// <summary>
    /// Not documented or set here, so it starts at 0.
    /// </summary>
    public int isInSaling { get; set; }

    /// <summary>
    /// 家具角度
    /// </summary>
    public double angle { get; set; }

    /// <summary>
    /// 离地高度
    /// </summary>
    public double marginFloor { get; set; }

    /// <summary>
    /// 离左墙壁距离
    /// </summary>
    public double marginLeft { get; set; }

    /// <summary>
    /// 户型产品时间戳
    /// 暂时无用，但是需要保存下来
    /// </summary>
    public string productTimeStamp { get; set; }

    /// <summary>
    /// 产品是否过期
    /// 暂时无用，但是需要保存下来
    /// </summary>
    public int productOverdue { get; set; }

    /// <summary>
    /// 产品字典中的，该产品根ID
    /// </summary>
    public string productRootID { get; set; }

    /// <summary>
    /// 户型产品的产品贴图URL
    /// </summary>
    public string ProductDtoTextureURL { get; set; }

    /// <summary>
    /// 删除状态：
    /// 0：默认
    /// 1：删除
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 模型ID
    /// </summary>
    public string ModelID { get; set; }

    /// <summary>
    /// 纹理ID
    /// </summary>
    public string MakeupID { get; set; }

    /// <summary>
    /// 上方产品GUID
    /// </summary>
    public string UpProductGUID { get; set; }

    /// <summary>
    /// 放置于产品GUID
    /// </summary>
    public string OnProductsGUID { get; set; }

    /// <summary>
    /// 床上用品GUID
    /// </summary>
    public string BeddingGUID { get; set; }

    /// <summary>
    /// 价格ID(该字段为性能优化使用)
    /// </summary>
    public string PriceOptionalDetailGUID { get; set; }

    /// <summary>
    /// 价格ID(该字段为性能优化使用)
    /// </summary>
    public string PriceOptionDetailID { get; set; }

    /// <summary>
    /// 组合Guid
    /// </summary>
    public string GroupGUID { get; set; }

    /// <summary>
    /// 是否用户创建
    /// </summary>
    public int isUserCreate { get; set; }

    /// <summary>
    /// 家居搭配用到的
    /// </summary>
    public int RelationProductID { get; set; }


    /// <summary>
    /// 粮筑云贴图产品的ID
    /// 该字段在进入户型的时候后台接口赋值
    /// </summary>
    public string liangZhuTexProID { get; set; }

    /// <summary>
    /// 粮筑云贴图产品的图片下载地址
    /// 该字段在进入户型的时候后台接口赋值
    /// </summary>
    public string liangZhuTexProImgDownloadURL { get; set; }

    /// <summary>
    /// 粮筑云贴图产品贴图的宽度
    /// </summary>
    public int liangZhuTexProTexWidth { get; set; }

    /// <summary>
    /// 粮筑云贴图产品的高度
    /// </summary>
    public int liangZhuTexProTexHeight { get; set; }

    /// <summary>
    /// 能够删除
    /// </summary>
    public int canDelete { get; set; }

    /// <summary>
    /// 产品贴图贴在地面上的贴图Dto
    /// </summary>
    public ProductFloorDto ProductFloor = new ProductFloorDto();
}
