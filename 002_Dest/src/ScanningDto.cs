using System;
using System.Collections.Generic;

/// <summary>
/// A floor plan scanned from an image, as the host app sends it: points in image pixels and
/// the walls between them.
/// </summary>
[Serializable]
public class ScanningDto
{
    public List<ScanningPointDto> PointList = new List<ScanningPointDto>();

    public List<ScanningWallDto> WallList = new List<ScanningWallDto>();
}

/// <summary>
/// A scanned point; deleteStatus 1 marks a point merged into another.
/// </summary>
[Serializable]
public class ScanningPointDto
{
    public string gUID { get; set; }

    public float x { get; set; }

    public float y { get; set; }

    public int deleteStatus { get; set; }
}

/// <summary>
/// A scanned wall between two scanned points.
/// </summary>
[Serializable]
public class ScanningWallDto
{
    public string BeginPointGUID { get; set; }

    public string EndPointGUID { get; set; }
}
