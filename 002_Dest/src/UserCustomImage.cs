using System;

/// <summary>
/// An image the user uploaded, as recorded in the local catalogue. DefaultWidth and
/// DefaultHeight are its size in mm when first placed.
/// </summary>
[Serializable]
public class UserCustomImage
{
    public string ID { get; set; }

    public string DownloadUrl { get; set; }

    public float DefaultWidth { get; set; }

    public float DefaultHeight { get; set; }
}
