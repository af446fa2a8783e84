using System;
using System.Collections.Generic;

/// <summary>
/// A ceiling partition: an area of a room's ceiling drawn as a polygon, which a suspended
/// ceiling product (productGUID) can fill.
/// </summary>
[Serializable]
public class CeilingPartitionDto
{
    /// <summary>
    /// Deep copy: the points are cloned as well.
    /// </summary>
    public CeilingPartitionDto Clone()
    {
        CeilingPartitionDto copy = (CeilingPartitionDto)this.MemberwiseClone();
        if (CeilingPartitionPointList != null)
        {
            copy.CeilingPartitionPointList = new List<CeilingPartitionPointDto>();
            foreach (CeilingPartitionPointDto item in CeilingPartitionPointList)
            {
                copy.CeilingPartitionPointList.Add(item.Clone());
            }
        }
        return copy;
    }

    public string GUID { get; set; }

    /// <summary>
    /// GUID of the product laid in the partition.
    /// </summary>
    public string productGUID { get; set; }

    public List<CeilingPartitionPointDto> CeilingPartitionPointList = new List<CeilingPartitionPointDto>();
}

/// <summary>
/// A corner of a ceiling partition, in plan coordinates.
/// </summary>
[Serializable]
public class CeilingPartitionPointDto
{
    public CeilingPartitionPointDto Clone()
    {
        return (CeilingPartitionPointDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    public double x { get; set; }

    public double y { get; set; }
}
