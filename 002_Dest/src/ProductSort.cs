/// <summary>
/// Category IDs of the products hung from the ceiling, compared with RoomProductDto.categoryID.
/// </summary>
public enum ProductSort
{
    diaodeng = (int)ProduceSortList.defaultDiaoDengID,//吊灯
    ceilingLine = (int)ProduceSortList.defaultXiDingDengID,//吸顶灯
    tieQiang = (int)ProduceSortList.defaultLiang,//梁
}
