using System;
using System.Collections.Generic;

/// <summary>
/// A wall between two plan points. Side A and side B each have a texture, a skirting line
/// (TiJiaoXian) and a crown line (DingXian); doors, windows, holes, waist lines and custom
/// images hang on the wall.
/// </summary>
[Serializable]
public class RoomWallDto
{
    /// <summary>
    /// A new wall has empty lists and blank side textures, so callers can add to them at once.
    /// A blank side still has the normal 800_800 tile size, which the 3D wall mesh reads.
    /// </summary>
    public RoomWallDto()
    {
        WallMeshATex = new MyTextureDto();
        WallMeshBTex = new MyTextureDto();
        WallMeshATex.TexSize = "800_800";
        WallMeshBTex.TexSize = "800_800";
        // A side without paper has an empty product, as clearing the paper leaves it.
        WallMeshATex.ProductID = string.Empty;
        WallMeshBTex.ProductID = string.Empty;
    }

    /// <summary>
    /// Deep copy: the textures and every list item are cloned as well.
    /// </summary>
    public RoomWallDto Clone()
    {
        RoomWallDto copy = (RoomWallDto)this.MemberwiseClone();
        if (WallMeshATex != null)
        {
            copy.WallMeshATex = WallMeshATex.Clone();
        }
        if (WallMeshBTex != null)
        {
            copy.WallMeshBTex = WallMeshBTex.Clone();
        }
        if (WallDoorList != null)
        {
            copy.WallDoorList = new List<RoomWallDoorDto>();
            foreach (RoomWallDoorDto item in WallDoorList)
            {
                copy.WallDoorList.Add(item.Clone());
            }
        }
        if (WallWindowList != null)
        {
            copy.WallWindowList = new List<RoomWallWindowDto>();
            foreach (RoomWallWindowDto item in WallWindowList)
            {
                copy.WallWindowList.Add(item.Clone());
            }
        }
        if (WallHoleList != null)
        {
            copy.WallHoleList = new List<RoomWallHoleDto>();
            foreach (RoomWallHoleDto item in WallHoleList)
            {
                copy.WallHoleList.Add(item.Clone());
            }
        }
        if (YaoXianList != null)
        {
            copy.YaoXianList = new List<YaoXianDto>();
            foreach (YaoXianDto item in YaoXianList)
            {
                copy.YaoXianList.Add(item.Clone());
            }
        }
        if (WallCustomImageList != null)
        {
            copy.WallCustomImageList = new List<RoomWallUserCustomImage>();
            foreach (RoomWallUserCustomImage item in WallCustomImageList)
            {
                copy.WallCustomImageList.Add(item.Clone());
            }
        }
        return copy;
    }

    public string id { get; set; }

    public string gUID { get; set; }

    public string RoomDtoGuid { get; set; }

    public string BeginPointGUID { get; set; }

    public string EndPointGUID { get; set; }

    public double thickness { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }

    public MyTextureDto WallMeshATex { get; set; }

    public MyTextureDto WallMeshBTex { get; set; }

    public string WallmeshATextureID { get; set; }

    public string WallmeshBTextureID { get; set; }

    public string WallmeshAcolor { get; set; }

    public string WallmeshBcolor { get; set; }

    /// <summary>
    /// 1 when the side shows a texture rather than a colour.
    /// </summary>
    public int isTextureA { get; set; }

    public int isTextureB { get; set; }

    public string WallMeshATiJiaoXianID { get; set; }

    public string WallMeshBTiJiaoXianID { get; set; }

    public int WallMeshATiJiaoXianHeight { get; set; }

    public int WallMeshBTiJiaoXianHeight { get; set; }

    public string WallMeshADingXianID { get; set; }

    public string WallMeshBDingXianID { get; set; }

    public int WallMeshADingXianHeight { get; set; }

    public int WallMeshBDingXianHeight { get; set; }

    /// <summary>
    /// Material areas of each side and its lines, filled when the plan is saved.
    /// </summary>
    public float WallmeshAArea { get; set; }

    public float WallMeshATiJiaoXianArea { get; set; }

    public float WallMeshADingXianArea { get; set; }

    public float WallmeshBArea { get; set; }

    public float WallMeshBTiJiaoXianArea { get; set; }

    public float WallMeshBDingXianArea { get; set; }

    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();

    public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();

    public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();

    /// <summary>
    /// Waist lines on both sides; each names its side in WallMeshName.
    /// </summary>
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();

    public List<RoomWallUserCustomImage> WallCustomImageList = new List<RoomWallUserCustomImage>();
}
