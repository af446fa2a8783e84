/// <summary>
/// Values of HouseUsedCustomImage.State.
/// </summary>
public static class CustomImageStatus
{
    public const int DELECT = 1;//删除
}

/// <summary>
/// Values of the State of a used image.
/// </summary>
public static class UsedStateType
{
    public const int deleteState = 1;//删除
}
