using System;
using System.Collections.Generic;

/// <summary>
/// A room of the plan. Points, walls and products are referred to by GUID; the floor and
/// ceiling textures, border lines, ceiling partitions, lights and saved groups are held here.
/// </summary>
[Serializable]
public class RoomDto
{
    /// <summary>
    /// A new room has empty lists and blank floor and ceiling textures. sunDto stays null until
    /// a sun is set up.
    /// </summary>
    public RoomDto()
    {
        FloorTex = new MyTextureDto();
        CeilingTex = new MyTextureDto();
    }

    /// <summary>
    /// Deep copy: the textures, the sun and every list item are cloned as well.
    /// </summary>
    public RoomDto Clone()
    {
        RoomDto copy = (RoomDto)this.MemberwiseClone();
        if (FloorTex != null)
        {
            copy.FloorTex = FloorTex.Clone();
        }
        if (CeilingTex != null)
        {
            copy.CeilingTex = CeilingTex.Clone();
        }
        if (sunDto != null)
        {
            copy.sunDto = sunDto.Clone();
        }
        if (PointGUIDList != null)
        {
            copy.PointGUIDList = new List<string>(PointGUIDList);
        }
        if (WallGUIDList != null)
        {
            copy.WallGUIDList = new List<string>(WallGUIDList);
        }
        if (RoomProductDtoGUIDList != null)
        {
            copy.RoomProductDtoGUIDList = new List<string>(RoomProductDtoGUIDList);
        }
        if (addLightList != null)
        {
            copy.addLightList = new List<LightDto>();
            foreach (LightDto item in addLightList)
            {
                copy.addLightList.Add(item.Clone());
            }
        }
        if (BoDaXianList != null)
        {
            copy.BoDaXianList = new List<BoDaXianDto>();
            foreach (BoDaXianDto item in BoDaXianList)
            {
                copy.BoDaXianList.Add(item.Clone());
            }
        }
        if (CeilingPartitionList != null)
        {
            copy.CeilingPartitionList = new List<CeilingPartitionDto>();
            foreach (CeilingPartitionDto item in CeilingPartitionList)
            {
                copy.CeilingPartitionList.Add(item.Clone());
            }
        }
        if (Groups != null)
        {
            copy.Groups = new List<GroupDto>();
            foreach (GroupDto item in Groups)
            {
                copy.Groups.Add(item.Clone());
            }
        }
        return copy;
    }

    public string id { get; set; }

    public string gUID { get; set; }

    public string name { get; set; }

    /// <summary>
    /// Room type code, kept as text (for example "101").
    /// </summary>
    public string romeTypeCode { get; set; }

    public int roomStyleID { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }

    public MyTextureDto FloorTex { get; set; }

    public string floorTextureID { get; set; }

    public string floorTextureDownloadURL { get; set; }

    public MyTextureDto CeilingTex { get; set; }

    public string ceilingTextureID { get; set; }

    public string ceilingTextureDownloadURL { get; set; }

    /// <summary>
    /// Ceiling colour "r_g_b".
    /// </summary>
    public string ceilingTextureColor { get; set; }

    /// <summary>
    /// Default skirting and crown line heights of the room.
    /// </summary>
    public int tiJiaoXianHeight { get; set; }

    public int dingXianheight { get; set; }

    /// <summary>
    /// Material areas, filled when the plan is saved.
    /// </summary>
    public float ceilingMaterialArea { get; set; }

    public double floorMaterialArea { get; set; }

    /// <summary>
    /// True once the user has changed the room's lights.
    /// </summary>
    public bool isOpenedSetLight { get; set; }

    /// <summary>
    /// Sun of the room; null when none is set.
    /// </summary>
    public SunDto sunDto { get; set; }

    public string Products { get; set; }

    /// <summary>
    /// File name of the room-group JSON written when the plan is saved.
    /// </summary>
    public string RoomGroupProductJson { get; set; }

    public List<string> PointGUIDList = new List<string>();

    public List<string> WallGUIDList = new List<string>();

    public List<string> RoomProductDtoGUIDList = new List<string>();

    public List<LightDto> addLightList = new List<LightDto>();

    /// <summary>
    /// Border lines (波打线) on the floor.
    /// </summary>
    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();

    public List<CeilingPartitionDto> CeilingPartitionList = new List<CeilingPartitionDto>();

    /// <summary>
    /// Level 1 groups of the room, rebuilt when the plan is saved.
    /// </summary>
    public List<GroupDto> Groups = new List<GroupDto>();
}
