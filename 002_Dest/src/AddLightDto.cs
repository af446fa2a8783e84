using System;

/// <summary>
/// The host app's "add light" message. pos is "x_z" in the plan; LightType is a numeric type
/// code (for example "201").
/// </summary>
[Serializable]
public class AddLightDto
{
    public string LightType { get; set; }

    public int brightness { get; set; }

    public string color { get; set; }

    public string pos { get; set; }
}
