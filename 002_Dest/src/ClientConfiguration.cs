/*
 * Plain data-carrier classes with no behaviour. Each has only public properties, public list
 * fields and, for most, an empty constructor, so every value comes from whoever fills the object.
 * Several classes nest: PrintData holds RoomImage and RoomData lists, each RoomData holds
 * ProductDtos, and BuyProductsData sorts BuyProduct entries into three lists. Every list field is
 * initialised to an empty list on construction, so a new object can be appended to without a null
 * check. The fields stay public, though, and can still be reassigned.
 */
using System.Collections.Generic;

/// <summary>
/// Carries the same four cloud-render integers as RoomImage (Type, CloudRenderID,
/// CloudRenderProgress, CloudRenderImageSize), so both can hold one render's status.
/// </summary>
public class AddScreenshotRelationship
{
    public AddScreenshotRelationship()
    {
    }

    public string gUID { get; set; }

    public string downLoadUrl { get; set; }

    public int Type { get; set; }

    public int CloudRenderID { get; set; }

    public int CloudRenderProgress { get; set; }

    public int CloudRenderImageSize { get; set; }
}

/// <summary>
/// Similar values have different types across these classes: productID is a string here but an int
/// in ProductDtos and Wucai, and PriceID is an int here but a string in BuyProduct, so copying
/// between them needs a conversion.
/// </summary>
public class Params
{
    public Params()
    {
    }

    public string productID { get; set; }

    public string MirrorValue { get; set; }

    public double angle { get; set; }

    public double RoomHeight { get; set; }

    public double length { get; set; }

    public double width { get; set; }

    public double height { get; set; }

    public double margin { get; set; }

    public double Thickness { get; set; }

    public string changeType { get; set; }

    /// <summary>
    /// isBeFullOf, isPingPu, isZhengPu, isJuZhong, isUseAllRoom and canDelete are ints while
    /// CanChange is a bool; nothing here limits the ints to 0 and 1.
    /// </summary>
    public int isBeFullOf { get; set; }

    public float LightValue { get; set; }

    public float rangeValue { get; set; }

    public float intensityValue { get; set; }

    public int MakeupID { get; set; }

    public int ModelID { get; set; }

    public int isPingPu { get; set; }

    public int isZhengPu { get; set; }

    public int isJuZhong { get; set; }

    public int roomStyleID { get; set; }

    public int romeTypeCode { get; set; }

    public string RoomName { get; set; }

    public int Customindex { get; set; }

    public int PriceID { get; set; }

    public int isUseAllRoom { get; set; }

    public bool CanChange { get; set; }

    public int canDelete { get; set; }
}

public class FurnitureData
{
    public string GUID { get; set; }
    /// <summary>
    /// furLocation and marginFloor are public fields rather than properties and stay at a zero
    /// vector and 0 until set.
    /// </summary>
    public UnityEngine.Vector2 furLocation;
    public float marginFloor;
}

public class RoomImageLibrary
{
    public List<RoomImage> RoomImages = new List<RoomImage>();

    /// <summary>
    /// Nothing in this class ties MainImageFullName to any entry of RoomImages.
    /// </summary>
    public string MainImageFullName { get; set; }
}

public class PrintData
{
    /// <summary>
    /// RoomImages and RoomList are independent; PrintData does not match RoomImage.RoomGUID to
    /// RoomData.GUID or check SelectedRoom against either.
    /// </summary>
    public List<RoomImage> RoomImages = new List<RoomImage>();

    public List<RoomData> RoomList = new List<RoomData>();

    public string HouseGUID { get; set; }

    public string SelectedRoom { get; set; }

    public string HouseIntroduction { get; set; }

    public string HouseName { get; set; }
}

public class RoomData
{
    public RoomData()
    {
    }

    public List<ProductDtos> ProductsList = new List<ProductDtos>();

    public string Name { get; set; }
    public string GUID { get; set; }
}

public class BuyProductsData
{
    public BuyProductsData()
    {
    }

    /// <summary>
    /// The three lists are filled separately, and nothing here stops one BuyProduct from appearing
    /// in more than one of them.
    /// </summary>
    public List<BuyProduct> onlineList = new List<BuyProduct>();

    public List<BuyProduct> lineList = new List<BuyProduct>();

    public List<BuyProduct> CompanyList = new List<BuyProduct>();
}

public class BuyProduct
{
    public BuyProduct()
    {
    }

    public string productID { get; set; }

    public string imageurl { get; set; }

    public string title { get; set; }

    public string priceID { get; set; }

    public int count { get; set; }

    public double price { get; set; }

    /// <summary>
    /// count and price are stored values and are not derived from priceOption or storeAddress.
    /// </summary>
    public List<string> priceOption = new List<string>();

    public List<ProductJingXiaoShang> storeAddress = new List<ProductJingXiaoShang>();
}

public class ProductPriceOptionDetails
{
    public ProductPriceOptionDetails()
    {
    }

    public int ID { get; set; }

    public string GUID { get; set; }

    public string PriceOptionID { get; set; }

    public string Title { get; set; }

    public string TitleImageURL { get; set; }

    public string ImageU3DUrl { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public string CloudRenderName { get; set; }

    public string ProductDraftID { get; set; }
}

public class RoomImage
{
    public RoomImage()
    {
    }

    public string imagepath { get; set; }

    public string SmallImageUrl { get; set; }

    public string RoomGUID { get; set; }

    public string imageID { get; set; }

    public int Type { get; set; }

    public string HouseGUID { get; set; }

    public int CloudRenderID { get; set; }

    public int CloudRenderProgress { get; set; }

    public int CloudRenderImageSize { get; set; }
}

public class ProductDtos
{
    public ProductDtos()
    {
    }

    public string imagepath { get; set; }

    public int productID { get; set; }

    public double price { get; set; }

    public string productPriceID { get; set; }

    public int count { get; set; }

    /// <summary>
    /// amount is stored, not computed from price, count or area, so any relation between them is up
    /// to the code that fills it.
    /// </summary>
    public double amount { get; set; }

    public bool IfShowPrice { get; set; }

    public string name { get; set; }

    public double CrossedPrice { get; set; }

    public double area { get; set; }

    public string wallpaintRGB { get; set; }

    public string realSize { get; set; }

    public int isWucai { get; set; }

    public double AreaSizeSquareMeters { get; set; }

    public string RoomGUID { get; set; }

    /// <summary>
    /// up, down, left and right are plain doubles with no range checks.
    /// </summary>
    public double up { get; set; }

    public double down { get; set; }

    public double left { get; set; }

    public double right { get; set; }
}

/// <summary>
/// Every member is also on ProductDtos with the same name and type, so a ProductDtos can be copied
/// into a Wucai member by member.
/// </summary>
public class Wucai
{
    public Wucai()
    {
    }

    public string imagepath { get; set; }

    public int productID { get; set; }

    public double price { get; set; }

    public double area { get; set; }

    public double amount { get; set; }

    public string wallpaintRGB { get; set; }

    public bool IfShowPrice { get; set; }

    public string name { get; set; }
}

public class RenderingAllArticle
{
    public List<string> AllFurnitureGUIDList = new List<string>();

    public RenderingAllArticle()
    {
    }
}

public class FacsimileRealScaleEndReturnData
{
    public FacsimileRealScaleEndReturnData()
    {
    }

    public string url { get; set; }

    public double width { get; set; }

    public double height { get; set; }
}
