using System;

/// <summary>
/// The sun (outdoor light) of a room. coordinate is "x_z" in the plan.
/// </summary>
[Serializable]
public class SunDto
{
    /// <summary>
    /// Every member is a string or a number, so a shallow copy is a full copy.
    /// </summary>
    public SunDto Clone()
    {
        return (SunDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }

    public bool isOpen { get; set; }

    public int status { get; set; }

    /// <summary>
    /// 1 when the outdoor scene (外景) is shown.
    /// </summary>
    public int waiJing { get; set; }

    public int angle { get; set; }

    public float marginFloor { get; set; }

    public string coordinate { get; set; }
}
