/// <summary>
/// Values of BoDaXianDto.MyType.
/// </summary>
public static class BodaxianType
{
    public const int BoDaXian = 1;//单线波打线
}
