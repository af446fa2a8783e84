using System;
using System.Collections.Generic;

/// <summary>
/// A whole design (方案): rooms, walls, points, products, groups and their settings. It is what
/// the plan is saved to and read from as JSON; ShareMethods.currentProgramData holds the open one.
/// </summary>
[Serializable]
public class HouseLayoutSolutionDto
{
    /// <summary>
    /// Deep copy. Items whose type has a Clone are cloned; screenshots and arounds have none, so
    /// the copy's lists hold the same items.
    /// </summary>
    public HouseLayoutSolutionDto Clone()
    {
        HouseLayoutSolutionDto copy = (HouseLayoutSolutionDto)this.MemberwiseClone();
        if (houseLayoutSolutionDiagramDto != null)
        {
            copy.houseLayoutSolutionDiagramDto = houseLayoutSolutionDiagramDto.Clone();
        }
        if (DetailedList != null)
        {
            copy.DetailedList = DetailedList.Clone();
        }
        if (PointList != null)
        {
            copy.PointList = new List<RoomPointDto>();
            foreach (RoomPointDto item in PointList)
            {
                copy.PointList.Add(item.Clone());
            }
        }
        if (WallList != null)
        {
            copy.WallList = new List<RoomWallDto>();
            foreach (RoomWallDto item in WallList)
            {
                copy.WallList.Add(item.Clone());
            }
        }
        if (RoomList != null)
        {
            copy.RoomList = new List<RoomDto>();
            foreach (RoomDto item in RoomList)
            {
                copy.RoomList.Add(item.Clone());
            }
        }
        if (RoomProductDtoList != null)
        {
            copy.RoomProductDtoList = new List<RoomProductDto>();
            foreach (RoomProductDto item in RoomProductDtoList)
            {
                copy.RoomProductDtoList.Add(item.Clone());
            }
        }
        if (groupProductList != null)
        {
            copy.groupProductList = new List<HouseGroupProduct>();
            foreach (HouseGroupProduct item in groupProductList)
            {
                copy.groupProductList.Add(item.Clone());
            }
        }
        if (HouseUsedCustomImage != null)
        {
            copy.HouseUsedCustomImage = new List<HouseUsedCustomImage>();
            foreach (HouseUsedCustomImage item in HouseUsedCustomImage)
            {
                copy.HouseUsedCustomImage.Add(item.Clone());
            }
        }
        if (proAroundList != null)
        {
            copy.proAroundList = new List<HouseProAround>(proAroundList);
        }
        if (solutionTextures != null)
        {
            copy.solutionTextures = new List<D3ProductScreenshotRelationshipDto>(solutionTextures);
        }
        if (addedDefLightProGUID != null)
        {
            copy.addedDefLightProGUID = new List<string>(addedDefLightProGUID);
        }
        if (houseLayoutProIDs != null)
        {
            copy.houseLayoutProIDs = new List<string>(houseLayoutProIDs);
        }
        if (ProductsList != null)
        {
            copy.ProductsList = new List<ProductDtos>(ProductsList);
        }
        return copy;
    }

    public int id { get; set; }

    public string gUID { get; set; }

    /// <summary>
    /// GUID of the design this one was copied from.
    /// </summary>
    public string originalGUID { get; set; }

    public string name { get; set; }

    public string Description { get; set; }

    public string MainImageFullName { get; set; }

    public int D3UserID { get; set; }

    public int decorationStyleCode { get; set; }

    /// <summary>
    /// 1: plain drawing, 2: drawn with the BrareNia engine (accurate draw).
    /// </summary>
    public int ProviderVersion { get; set; }

    /// <summary>
    /// The BrareNia engine's plan as XML; used when ProviderVersion is 2.
    /// </summary>
    public string GaiaHouseSolutionDataString { get; set; }

    public int ProviderType { get; set; }

    public int basicsProviderType { get; set; }

    /// <summary>
    /// 0: opened by the company (B) side, 1: opened by a customer (C side).
    /// </summary>
    public int CurUsePort { get; set; }

    /// <summary>
    /// The one room a customer works on.
    /// </summary>
    public string CPortRoomGUID { get; set; }

    public int RoomType { get; set; }

    public int RoomStyle { get; set; }

    /// <summary>
    /// House height in metres (2.8 for a new design).
    /// </summary>
    public float houseHeight { get; set; }

    public float Scale { get; set; }

    /// <summary>
    /// Ambient light value of the design.
    /// </summary>
    public float lightvalue { get; set; }

    /// <summary>
    /// GUID of the crash backup this design was restored from.
    /// </summary>
    public string CrashGUID { get; set; }

    public int SaveStatus { get; set; }

    public int amount { get; set; }

    public int HouseLayoutSolutionArea { get; set; }

    public double HouseAllArea { get; set; }

    public string HouseOwnerRequestID { get; set; }

    public string HouseLayoutSolutionAddress { get; set; }

    /// <summary>
    /// Facsimile (underlay) image of the plan.
    /// </summary>
    public HouseLayoutSolutionDiagramDto houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();

    /// <summary>
    /// Bill of quantities, made when the design is saved.
    /// </summary>
    public DetailedList DetailedList = new DetailedList();

    public List<RoomPointDto> PointList = new List<RoomPointDto>();

    public List<RoomWallDto> WallList = new List<RoomWallDto>();

    public List<RoomDto> RoomList = new List<RoomDto>();

    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();

    public List<HouseGroupProduct> groupProductList = new List<HouseGroupProduct>();

    public List<HouseProAround> proAroundList = new List<HouseProAround>();

    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();

    /// <summary>
    /// Screenshots and renders of the design.
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> solutionTextures = new List<D3ProductScreenshotRelationshipDto>();

    /// <summary>
    /// GUIDs of the default lights already added to rooms.
    /// </summary>
    public List<string> addedDefLightProGUID = new List<string>();

    /// <summary>
    /// IDs of the products and materials used by the design.
    /// </summary>
    public List<string> houseLayoutProIDs = new List<string>();

    /// <summary>
    /// Product list of the design, made when it is saved.
    /// </summary>
    public List<ProductDtos> ProductsList = new List<ProductDtos>();
}

/// <summary>
/// Facsimile (underlay) image of a plan: where it is, its scale and rotation.
/// </summary>
[Serializable]
public class HouseLayoutSolutionDiagramDto
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public HouseLayoutSolutionDiagramDto Clone()
    {
        return (HouseLayoutSolutionDiagramDto)this.MemberwiseClone();
    }

    public string gUID { get; set; }

    public string downLoadUrl { get; set; }

    public string facsimileImagename { get; set; }

    public double scale { get; set; }

    public double angle { get; set; }
}
