using System;

/// <summary>
/// The host app's message to nudge (微调, type 1) or rotate (旋转, type 2) the tapped light:
/// action "add" or another to go back, along axis zhouXiang ("x", "y" or "z"), by num.
/// </summary>
[Serializable]
public class WeiTiaoOrXuanZhuanLightDto
{
    /// <summary>
    /// Name of the light object; the message is ignored when it is not the tapped light.
    /// </summary>
    public string GUID { get; set; }

    public int type { get; set; }

    public string action { get; set; }

    public string zhouXiang { get; set; }

    public float num { get; set; }
}
