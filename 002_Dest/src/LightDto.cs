using System;

/// <summary>
/// A light the user added to a room (RoomDto.addLightList). coordinate is "x_y_z" and size
/// "length_width"; lightType is a numeric type code (for example "201").
/// </summary>
[Serializable]
public class LightDto
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public LightDto Clone()
    {
        return (LightDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    /// <summary>
    /// GUID of the product or room the light belongs to.
    /// </summary>
    public string productGUID { get; set; }

    public string lightType { get; set; }

    public int brightness { get; set; }

    /// <summary>
    /// Colour "r_g_b".
    /// </summary>
    public string color { get; set; }

    public string coordinate { get; set; }

    public string size { get; set; }

    public double marginFloor { get; set; }

    /// <summary>
    /// Rotation about x, y and z in degrees.
    /// </summary>
    public double angleX { get; set; }

    public double angle { get; set; }

    public double angleZ { get; set; }
}
