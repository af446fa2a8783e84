using System;

/// <summary>
/// A waist line (腰线) on one side of a wall. WallMeshName names the side ("a" or "b");
/// MarginFloor is its height above the floor and Width its own height, both in mm. WallTex is
/// the texture of the wall band above the line.
/// </summary>
[Serializable]
public class YaoXianDto
{
    /// <summary>
    /// Deep copy: both textures are cloned as well.
    /// </summary>
    public YaoXianDto Clone()
    {
        YaoXianDto copy = (YaoXianDto)this.MemberwiseClone();
        if (YaoXianTex != null)
        {
            copy.YaoXianTex = YaoXianTex.Clone();
        }
        if (WallTex != null)
        {
            copy.WallTex = WallTex.Clone();
        }
        return copy;
    }

    public string GUID { get; set; }

    public string RoomGUID { get; set; }

    public string WallGUID { get; set; }

    public string WallMeshName { get; set; }

    /// <summary>
    /// Lines added together for a whole room share this GUID.
    /// </summary>
    public string MyGroupGUID { get; set; }

    public float MarginFloor { get; set; }

    public double Width { get; set; }

    public MyTextureDto YaoXianTex { get; set; }

    public MyTextureDto WallTex { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }
}
