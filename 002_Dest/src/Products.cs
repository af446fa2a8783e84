using System;
using System.Collections.Generic;

/// <summary>
/// A catalogue product as read from the local database: names, prices, texture and image
/// URLs, its sort (ProduceSortList) and its 3D model variants.
/// </summary>
[Serializable]
public class Products
{
    public string ID { get; set; }

    public string Name { get; set; }

    public int CategoryID { get; set; }

    public string categoryName { get; set; }

    /// <summary>
    /// Sort of the product, which decides where it may be placed.
    /// </summary>
    public ProduceSortList proSort { get; set; }

    /// <summary>
    /// True for a material (texture) rather than a model.
    /// </summary>
    public bool IsMaterial { get; set; }

    public int CanUseIn3D { get; set; }

    public bool CanSell { get; set; }

    public int DefaultPriceID { get; set; }

    public double DefaultFinallyPrice { get; set; }

    public double DefaultCrossedPrice { get; set; }

    public double AreaSizeSquareMeters { get; set; }

    public string SmallImageURL { get; set; }

    public string ButtonImageUrl { get; set; }

    /// <summary>
    /// Texture of a material product and its size in bytes.
    /// </summary>
    public string FloorTexturedownloadURL { get; set; }

    public int FloorTextureResourceSize { get; set; }

    public string AroundCornerURL { get; set; }

    public List<ProductModels> ModelList = new List<ProductModels>();
}

/// <summary>
/// Dealer or store (经销商) selling a product.
/// </summary>
public class ProductJingXiaoShang
{
}
