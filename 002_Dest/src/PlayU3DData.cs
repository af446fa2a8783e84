using System;

/// <summary>
/// The start message of the host app: the design to open (its JSON and ID) and how it is
/// opened. IsFromC is 1 when a customer (C side) opens it for one room (RoomGUID).
/// </summary>
[Serializable]
public class PlayU3DData
{
    public int houseLayoutSolutionID { get; set; }

    /// <summary>
    /// The design as HouseLayoutSolutionDto JSON; empty for a new design.
    /// </summary>
    public string houseLayoutSolutionData { get; set; }

    public int ProviderVersion { get; set; }

    public string RoomGUID { get; set; }

    public int IsFromC { get; set; }

    public int RoomType { get; set; }

    public int RoomStyle { get; set; }

    /// <summary>
    /// 1 when the design is the user's own house layout.
    /// </summary>
    public int CurUserHouseLayout { get; set; }
}
