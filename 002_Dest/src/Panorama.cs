/*
 * Models a nested tree: a customer's panorama holds solutions, each solution holds rooms, and each
 * room holds images. Every list is created by its field initializer, so a new object never holds a
 * null list, and the constructors set their string properties to empty.
 */
using System.Collections.Generic;
/// <summary>
/// 全景图
/// </summary>
public class Panorama
{
    public int CustomerID { get; set; }
    /// <summary>
    /// 解决方案列表
    /// </summary>
    public List<Solution> Solutions = new List<Solution>();
}

/// <summary>
/// 解决方案
/// </summary>
public class Solution
{
    /// <summary>
    /// Sets every string property to empty, so a fresh solution gives no null strings;
    /// DecorationStyle stays 0 until set.
    /// </summary>
    public Solution()
    {
        GUID = string.Empty;
        Name = string.Empty;
        MainImageUrl = string.Empty;
        MainSmallImageUrl = string.Empty;
        Description = string.Empty;
    }
    public string GUID { get; set; }
    public int DecorationStyle { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// 主图片地址
    /// </summary>
    public string MainImageUrl { get; set; }
    /// <summary>
    /// 主图小图片地址
    /// </summary>
    public string MainSmallImageUrl { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// 房间列表
    /// </summary>
    public List<Room> Rooms = new List<Room>();
}

/// <summary>
/// 房间
/// </summary>
public class Room
{
    /// <summary>
    /// Only the strings are set here; RoomType and RoomTypeDescription are ints and stay 0.
    /// </summary>
    public Room()
    {
        GUID = string.Empty;
        Name = string.Empty;
    }

    public string GUID { get; set; }
    public int RoomType { get; set; }
    public int RoomTypeDescription { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// 图片列表
    /// </summary>
    public List<Image> Images = new List<Image>();
}

/// <summary>
/// 图片
/// </summary>
public class Image
{
    /// <summary>
    /// All three strings start empty rather than null.
    /// </summary>
    public Image()
    {
        GUID = string.Empty;
        SmallImageUrl = string.Empty;
        ImageUrl = string.Empty;
    }

    public string GUID { get; set; }
    public string SmallImageUrl { get; set; }
    public string ImageUrl { get; set; }
}
