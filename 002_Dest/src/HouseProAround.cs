using System;

/// <summary>
/// An "around" layout (环绕): products of one kind set around a main product, such as chairs
/// round a table. SubProGUIDs is the comma-joined GUIDs of the products placed around.
/// </summary>
[Serializable]
public class HouseProAround
{
    public string GUID { get; set; }

    public string MainProductGUID { get; set; }

    public string MainProductID { get; set; }

    /// <summary>
    /// Position of the main product in the plan.
    /// </summary>
    public double MainProX { get; set; }

    public double MainProY { get; set; }

    public int MainProLength { get; set; }

    public int MainProWidth { get; set; }

    /// <summary>
    /// Comma list of the sides products are set on.
    /// </summary>
    public string AroundType { get; set; }

    public string AroundProID { get; set; }

    public int AroundProNum { get; set; }

    /// <summary>
    /// Gap between the products around, and between them and the main product.
    /// </summary>
    public double AroundProSpace { get; set; }

    public double MainProSpace { get; set; }

    /// <summary>
    /// Rotation of the layout in degrees.
    /// </summary>
    public double AroundRadian { get; set; }

    public string SubProGUIDs { get; set; }

    /// <summary>
    /// 0: live, 1: deleted.
    /// </summary>
    public int DeleteStatus { get; set; }
}
