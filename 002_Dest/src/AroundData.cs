/*
 * Holds a main product's length and width together with the list of HouseProAround entries placed
 * around it.
 */
using System.Collections.Generic;

/// <summary>
/// 造型关键字数据结构定义.
/// </summary>
public class AroundData
{
    public double MainProLength { set; get; }

    public double MainProWidth { set; get; }

    public List<HouseProAround> proAroundList = new List<HouseProAround>();
}
