using System;

/// <summary>
/// Sent to the host app when the user double-taps a light: the light and the room's size in mm.
/// </summary>
[Serializable]
public class DoubleTapLightDto
{
    public LightDto clickLight { get; set; }

    public float roomHeight { get; set; }

    public float roomLength { get; set; }

    public float roomWidth { get; set; }
}
