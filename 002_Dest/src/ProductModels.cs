using System;
using System.Collections.Generic;

/// <summary>
/// A 3D model variant of a product: the asset bundle to load, its sizes in mm and its texture
/// sets. ProductLength/Weight/Height are the product's real size, Length/Weight/Height the
/// model's own.
/// </summary>
[Serializable]
public class ProductModels
{
    public string ID { get; set; }

    public string U3DFileUrl { get; set; }

    public int U3DFileResourceSize { get; set; }

    /// <summary>
    /// Plan (top view) image of the model.
    /// </summary>
    public string PlanformUrl { get; set; }

    public double ProductLength { get; set; }

    public double ProductWeight { get; set; }

    public double ProductHeight { get; set; }

    public float Length { get; set; }

    public float Weight { get; set; }

    public float Height { get; set; }

    public List<ProductModelTextures> ModelMakeUPList = new List<ProductModelTextures>();
}

/// <summary>
/// A texture set (makeup) of a model: the textures to load and their shader sub groups.
/// </summary>
[Serializable]
public class ProductModelTextures
{
    public string ID { get; set; }

    public string ImageU3DUrl { get; set; }

    public int ImageU3DFileResourceSize { get; set; }

    public string smallImageU3DUrl { get; set; }

    public int smallImageU3DUrlResourceSize { get; set; }

    /// <summary>
    /// Texture size in mm.
    /// </summary>
    public double Width { get; set; }

    public double Height { get; set; }

    public List<ProductModelSubGroups> TextureList = new List<ProductModelSubGroups>();
}

/// <summary>
/// A shader sub group of a texture set.
/// </summary>
[Serializable]
public class ProductModelSubGroups
{
    public string Code { get; set; }

    public string ShaderUrl { get; set; }

    public int ShaderFileResourceSize { get; set; }
}
