using UnityEngine;

/// <summary>
/// Entry points into the 2D plan for the 3D view and the drag scripts. The work is done by
/// CHouse2D.cHouse2D.
/// </summary>
public static class CHouse2D_API
{
    /// <summary>
    /// 记录(isRecord为true)或还原3D物体上面放置的物体
    /// </summary>
    public static void RecordOnProductsRelativePos(GameObject cObj, bool isRecord, bool isRotate)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePos(cObj, isRecord, isRotate);
        // The pairing ends with the release, so the next drag records afresh.
        if (!isRecord)
        {
            CHouse2D.cHouse2D.onProductsRelativePosDic.Clear();
        }
    }

    /// <summary>
    /// 记录(isRecord为true)或还原2D物体上面放置的物体
    /// </summary>
    public static void recordOnProductsRelativePosInDrag2D(RoomProductDto cDragDtoData, bool isRecord, bool isRotate)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePosInDrag2D(cDragDtoData, isRecord, isRotate);
        if (!isRecord)
        {
            CHouse2D.cHouse2D.onProductsRelativePosInDrag2DDic.Clear();
        }
    }

    /// <summary>
    /// 3D拖动家具结束
    /// </summary>
    public static void MoveProductEnd(GameObject proObj)
    {
        CHouse2D.cHouse2D.MoveProductEnd(proObj, true);
    }

    /// <summary>
    /// 2D视图里打开检测脚本
    /// </summary>
    public static void open2DScript()
    {
        DrawLineTo2D.current.enabled = true;
    }

    /// <summary>
    /// 3D视图里关闭2D检测脚本
    /// </summary>
    public static void close2DScript()
    {
        DrawLineTo2D.current.enabled = false;
    }
}
