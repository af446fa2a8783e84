/*
 * Holds one saved favourite group: its HouseGroupProduct entries and the RoomProductDto items
 * belonging to it.
 */
using System.Collections.Generic;

/// <summary>
/// 收藏部件对象
/// </summary>
public class FavoritesGroup
{
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
}
