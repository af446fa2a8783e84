/// <summary>
/// Pairs an element's GUID in an old plan with the GUID the drawing engine gave it when the plan
/// was rebuilt.
/// </summary>
public class TransformationHouseLayoutData
{
    public string originalGUID { get; set; }

    public string gaiaNewGUID { get; set; }
}
