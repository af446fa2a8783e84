/// <summary>
/// Which side opened the design; compared, as an int, with HouseLayoutSolutionDto.CurUsePort.
/// </summary>
public enum CompanyType
{
    TOC = 1,//C端：客户
}
