using System;

/// <summary>
/// The host app's "change light" message. ChangeType says what to do: "Save", "Delete",
/// "Copy", ...
/// </summary>
[Serializable]
public class ChangeLightDto
{
    public string ChangeType { get; set; }

    public int brightness { get; set; }

    public string size { get; set; }

    public double marginFloor { get; set; }

    public string color { get; set; }

    public double angle { get; set; }
}
