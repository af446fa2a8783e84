using System;
using System.Collections.Generic;

/// <summary>
/// Bill of quantities (清单) of a design: main image, areas, and the floor, ceiling and wall
/// materials with the openings of each wall. Made when the design is saved.
/// </summary>
[Serializable]
public class DetailedList
{
    /// <summary>
    /// Deep copy: the floor, ceiling and wall entries are cloned as well.
    /// </summary>
    public DetailedList Clone()
    {
        DetailedList copy = (DetailedList)this.MemberwiseClone();
        if (FloorData != null)
        {
            copy.FloorData = FloorData.Clone();
        }
        if (CeilData != null)
        {
            copy.CeilData = CeilData.Clone();
        }
        if (WallDataList != null)
        {
            copy.WallDataList = new List<DetailedListWallData>();
            foreach (DetailedListWallData item in WallDataList)
            {
                copy.WallDataList.Add(item.Clone());
            }
        }
        return copy;
    }

    public string MainImage { get; set; }

    public string MainImageName { get; set; }

    /// <summary>
    /// Areas in m².
    /// </summary>
    public float WallArea { get; set; }

    public float CeilArea { get; set; }

    public double FloorArea { get; set; }

    public DetailedListWallData FloorData = new DetailedListWallData();

    public DetailedListWallData CeilData = new DetailedListWallData();

    public List<DetailedListWallData> WallDataList = new List<DetailedListWallData>();
}

/// <summary>
/// One material line of the bill: product, tile specification "w_h", area and piece count, and
/// for a wall its doors, windows and holes.
/// </summary>
[Serializable]
public class DetailedListWallData
{
    /// <summary>
    /// Deep copy: the opening lines are cloned as well.
    /// </summary>
    public DetailedListWallData Clone()
    {
        DetailedListWallData copy = (DetailedListWallData)this.MemberwiseClone();
        if (DoorsList != null)
        {
            copy.DoorsList = new List<DetailedListDoors>();
            foreach (DetailedListDoors item in DoorsList)
            {
                copy.DoorsList.Add((DetailedListDoors)item.Clone());
            }
        }
        if (WindowsList != null)
        {
            copy.WindowsList = new List<DetailedListWindows>();
            foreach (DetailedListWindows item in WindowsList)
            {
                copy.WindowsList.Add((DetailedListWindows)item.Clone());
            }
        }
        if (HolesList != null)
        {
            copy.HolesList = new List<DetailedListHoles>();
            foreach (DetailedListHoles item in HolesList)
            {
                copy.HolesList.Add((DetailedListHoles)item.Clone());
            }
        }
        return copy;
    }

    public int ProductID { get; set; }

    public string CategoryName { get; set; }

    public string Specification { get; set; }

    public double Area { get; set; }

    public int Count { get; set; }

    public List<DetailedListDoors> DoorsList = new List<DetailedListDoors>();

    public List<DetailedListWindows> WindowsList = new List<DetailedListWindows>();

    public List<DetailedListHoles> HolesList = new List<DetailedListHoles>();
}

/// <summary>
/// An opening of a wall line. Up, Down, Left and Right are its distances to the wall's edges.
/// </summary>
[Serializable]
public class DetailedListOpening
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public DetailedListOpening Clone()
    {
        return (DetailedListOpening)this.MemberwiseClone();
    }

    public string ID { get; set; }

    public string CategoryName { get; set; }

    public string Specification { get; set; }

    public int Count { get; set; }

    public double Up { get; set; }

    public double Down { get; set; }

    public double Left { get; set; }

    public double Right { get; set; }
}

[Serializable]
public class DetailedListDoors : DetailedListOpening
{
}

[Serializable]
public class DetailedListWindows : DetailedListOpening
{
}

[Serializable]
public class DetailedListHoles : DetailedListOpening
{
}
