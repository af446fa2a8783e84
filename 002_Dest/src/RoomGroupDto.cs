using System;
using System.Collections.Generic;

/// <summary>
/// Everything of one room that a quick copy of a show room (样板间) carries: its groups and
/// products with their positions relative to the group node, border lines, wall and ceiling
/// textures, skirting, crown and waist lines, and the doors, windows and holes. Saved as JSON
/// with the design and read back by FastLoadShowRoom.
/// </summary>
[Serializable]
public class RoomGroupDto
{
    public MyTextureDto FloorTex { get; set; }

    public MyTextureDto CeilingTex { get; set; }

    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();

    public List<RoomProductDto> groupProList = new List<RoomProductDto>();

    public List<RoomGroupProductDto> RoomGroupProductDtoList = new List<RoomGroupProductDto>();

    public List<RoomGroupBoDaXianDto> RoomGroupBoDaXianDtoList = new List<RoomGroupBoDaXianDto>();

    public List<RoomGroupWallDto> RoomGroupWallDtoList = new List<RoomGroupWallDto>();

    public List<RoomGroupTiJiaoXianDto> RoomGroupTiJiaoXianDtoList = new List<RoomGroupTiJiaoXianDto>();

    public List<RoomGroupDingXianDto> RoomGroupDingXianDtoList = new List<RoomGroupDingXianDto>();

    public List<RoomGroupYaoXianDto> RoomGroupYaoXianDtoList = new List<RoomGroupYaoXianDto>();

    public List<RoomGroupWallDoorDto> RoomGroupWallDoorDtoList = new List<RoomGroupWallDoorDto>();

    public List<RoomGroupWallWindowDto> RoomGroupWallWindowDtoList = new List<RoomGroupWallWindowDto>();

    public List<RoomGroupWallHoleDto> RoomGroupWallHoleDtoList = new List<RoomGroupWallHoleDto>();
}

/// <summary>
/// Position of a product relative to its group node.
/// </summary>
[Serializable]
public class RoomGroupProductDto
{
    public string GUID { get; set; }

    public double x { get; set; }

    public double y { get; set; }
}

/// <summary>
/// A border line of the room with its points relative to the group node.
/// </summary>
[Serializable]
public class RoomGroupBoDaXianDto
{
    public BoDaXianDto boDaXian { get; set; }

    public List<RoomGroupBoDaXianPointDto> RoomGroupBoDaXianPointDtoList = new List<RoomGroupBoDaXianPointDto>();
}

/// <summary>
/// A border line point relative to the group node.
/// </summary>
[Serializable]
public class RoomGroupBoDaXianPointDto
{
    public string GUID { get; set; }

    public double x { get; set; }

    public double y { get; set; }
}

/// <summary>
/// A wall side texture. DefaultWall is 0 for the first record of the room, 1 for the rest.
/// </summary>
[Serializable]
public class RoomGroupWallDto
{
    public int DefaultWall { get; set; }

    public MyTextureDto wallTex { get; set; }
}

/// <summary>
/// A skirting line; DefaultTiJiaoXian is 0 for the first record of the room.
/// </summary>
[Serializable]
public class RoomGroupTiJiaoXianDto
{
    public int DefaultTiJiaoXian { get; set; }

    public string WallMeshTiJiaoXianID { get; set; }

    public int WallMeshTiJiaoXianHeight { get; set; }
}

/// <summary>
/// A crown line; DefaultDingXian is 0 for the first record of the room.
/// </summary>
[Serializable]
public class RoomGroupDingXianDto
{
    public int DefaultDingXian { get; set; }

    public string WallMeshDingXianID { get; set; }

    public int WallMeshDingXianHeight { get; set; }
}

/// <summary>
/// A waist line; DefaultYaoXian is 0 for the first record of the room.
/// </summary>
[Serializable]
public class RoomGroupYaoXianDto
{
    public int DefaultYaoXian { get; set; }

    public YaoXianDto yaoXianDto { get; set; }
}

[Serializable]
public class RoomGroupWallDoorDto
{
    public RoomWallDoorDto roomWallDoorDto { get; set; }
}

[Serializable]
public class RoomGroupWallWindowDto
{
    public RoomWallWindowDto roomWallWindowDto { get; set; }
}

[Serializable]
public class RoomGroupWallHoleDto
{
    public RoomWallHoleDto roomWallHoleDto { get; set; }
}
