using System;

/// <summary>
/// Texture (material) laid on a wall side, floor, ceiling, waist line or border line.
/// Sizes and offsets are "w_h" / "x_y" strings in mm, the colour is "r_g_b".
/// </summary>
[Serializable]
public class MyTextureDto
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public MyTextureDto Clone()
    {
        return (MyTextureDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    /// <summary>
    /// GUID of the wall, room, waist line or border line that owns the texture.
    /// </summary>
    public string ParentGUID { get; set; }

    public string ProductID { get; set; }

    public string ProductTexURL { get; set; }

    public string AroundCornerURL { get; set; }

    /// <summary>
    /// Tile size "w_h".
    /// </summary>
    public string TexSize { get; set; }

    /// <summary>
    /// Tile offset "x_y".
    /// </summary>
    public string TexOffset { get; set; }

    public double TexAngle { get; set; }

    /// <summary>
    /// Colour "r_g_b", each part 0..1.
    /// </summary>
    public string TexColor { get; set; }

    /// <summary>
    /// Area of one tile in mm².
    /// </summary>
    public float SingleTexArea { get; set; }
}
