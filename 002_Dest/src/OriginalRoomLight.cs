/// <summary>
/// 房间中灯光Dto
/// </summary>
public class OriginalRoomLight
{
    /// <summary>
    /// Both payloads are kept as JSON strings. They must be parsed by whoever reads them, and are
    /// null until set.
    /// </summary>
    public OriginalRoomLight()
    {
    }

    /// <summary>
    /// 房间中的灯光的集合
    /// </summary>
    public string originalRoomLightJson { get; set; }

    /// <summary>
    /// 房间中太阳的集合
    /// </summary>
    public string originalRoomSunJson { get; set; }

    /// <summary>
    /// 房间GUID
    /// </summary>
    public string roomGUID { get; set; }
}
