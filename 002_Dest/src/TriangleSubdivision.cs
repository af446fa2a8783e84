/*
 * Triangulates a 2D polygon by ear clipping and returns index triples into the input array.
 * TriangulatePolygon tests the first three points of a working copy. If that triangle and the
 * remaining polygon together match the original area and no remaining edges cross, the middle
 * point is cut off; otherwise the first point moves to the end. Corners are then mapped back to
 * input indices and ordered by JudgeClockwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriangleSubdivision : MonoBehaviour
{
    /// <summary>
    /// Returns null below three points; otherwise three indices per triangle, which is n - 2
    /// triangles unless the attempt cap stops the loop first.
    /// </summary>
    public static int[] TriangulatePolygon(Vector2[] XZofVertices)
    {

        int VerticeNumber = XZofVertices.Length;

        //存储三角形对象链表
        List<TriangleObj> triList = new List<TriangleObj>();
        //点的链表','顶点
        List<Vector2> PointList = new List<Vector2>();
        //把list遍历到链表里
        for (int i = 0; i < VerticeNumber; i++)
        {
            PointList.Add(new Vector2(XZofVertices[i].x, XZofVertices[i].y));
        }
        if (VerticeNumber < 3)
        {
            //丢失渲染面
            return null;
        }

        //迭代次数
        int whileId = 0;
        // whileId counts clip attempts; at 100 the loop stops and any unclipped area gets no
        // triangles.
        while (PointList.Count >= 3 && whileId < 100)
        {

            // Each pass breaks while i is 0, so every while iteration tests only the first three
            // points.
            for (int i = 0; i < PointList.Count; i++)
            {

                whileId++;

                //只剩三个点时，直接构成最后一个三角形
                if (PointList.Count == 3)
                {
                    //创建一个三角形对象
                    TriangleObj tri = new TriangleObj(PointList[0], PointList[1], PointList[2]);
                    triList.Add(tri);
                    //移走点记录数据，表示三角形已经裁剪完毕
                    PointList.RemoveAt(1);
                    break;
                }

                //当前数组
                List<Vector2> point_list = new List<Vector2>();
                // point_list is the polygon minus the middle point, so its edges include the new
                // diagonal from PointList[i] to PointList[i + 2].
                point_list.AddRange(PointList);
                if (i + 2 < PointList.Count)
                {

                    Vector2[] newTri = new Vector2[3];
                    newTri[0] = PointList[i];
                    newTri[1] = PointList[i + 1];
                    newTri[2] = PointList[i + 2];

                    //对裁剪的数据进行剔除
                    point_list.RemoveAt(i + 1);
                    Vector2[] p_list = new Vector2[point_list.Count];
                    for (int p = 0; p < point_list.Count; p++)
                    {
                        p_list[p] = point_list[p];
                    }
                    Vector2[] tar_list = new Vector2[PointList.Count];
                    for (int p = 0; p < PointList.Count; p++)
                    {
                        tar_list[p] = PointList[p];
                    }

                    //判断这个三角形是否和其他线段相交，如果相交，那么放弃这个三角形
                    bool isLineCross = false;

                    //基于p_list（点的首位相连线段），看线段是否和tri相交，如果不相交，那么这个tri就可能是安全的
                    for (int i1 = 0; i1 < p_list.Length; i1++)
                    {
                        // Only segments between consecutive entries are tested; the closing
                        // segment from the last entry back to the first is not.
                        for (int i2 = 0; i2 < p_list.Length; i2++)
                        {

                            //判断是否相邻
                            if (i1 < p_list.Length - 1 && i2 < p_list.Length - 1)
                            {

                                // Pairs sharing an endpoint, compared exactly, are skipped,
                                // including a segment paired with itself.
                                if ((p_list[i1].x == p_list[i2].x && p_list[i1].y == p_list[i2].y) ||
                                    (p_list[i1 + 1].x == p_list[i2].x && p_list[i1 + 1].y == p_list[i2].y) ||
                                    (p_list[i1].x == p_list[i2 + 1].x && p_list[i1].y == p_list[i2 + 1].y) ||
                                    (p_list[i1 + 1].x == p_list[i2 + 1].x && p_list[i1 + 1].y == p_list[i2 + 1].y))
                                {
                                    continue;
                                }

                                Vector2 tempv = new Vector2();

                                // A result of 1 from the shared helper counts as a crossing; tempv
                                // is not used.
                                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(p_list[i1], p_list[i1 + 1], p_list[i2], p_list[i2 + 1], out tempv) == 1)
                                {
                                    isLineCross = true;
                                    break;
                                }

                            }
                        }

                        if (isLineCross)
                        {
                            break;
                        }

                    }

                    // For the square (0,0),(1,0),(1,1),(0,1), triangle 0.5 plus remainder 0.5
                    // equals 1, so the corner is clipped; at a reflex corner the triangle lies
                    // outside and the sum exceeds the original. The 0.2 tolerance is absolute.
                    if ((Mathf.Abs(trPolygonArea(newTri) + trPolygonArea(p_list) - trPolygonArea(tar_list)) <= 0.2f)
                        &&
                        isLineCross == false
                        )
                    {
                        //如果大的多边形面积 = 两者小多边形面积和 ,并且小三角形没有线和其他外面相交，那么裁剪这块区域，扔掉中间点
                        //创建一个三角形对象
                        TriangleObj tri = new TriangleObj(PointList[i], PointList[i + 1], PointList[i + 2]);
                        triList.Add(tri);
                        //移走点记录数据，表示三角形已经裁剪完毕
                        PointList.RemoveAt(i + 1);
                        i--;
                        break;
                    }
                    else
                    {
                        //如果不符合条件，那么放置这个点在队列尾部，继续合并
                        Vector2 p1 = new Vector2(PointList[i].x, PointList[i].y);
                        // Rotating the first point to the end makes the next attempt test the next
                        // three consecutive points.
                        PointList.RemoveAt(i);
                        PointList.Add(p1);
                        break;

                    }
                }
            }
        }

        //刷新出的绘制数据
        int[] ValueForTriangle = new int[3 * triList.Count];

        for (int i = 0; i < triList.Count; i++)
        {
            TriangleObj tri = triList[i];
            Vector2[] tempTri = new Vector2[3];
            // Corners are mapped back to the first input point within 0.0001 on both axes.
            tempTri[0] = XZofVertices[indexofobjfromList(tri.p1, XZofVertices)];
            tempTri[1] = XZofVertices[indexofobjfromList(tri.p2, XZofVertices)];
            tempTri[2] = XZofVertices[indexofobjfromList(tri.p3, XZofVertices)];

            // True keeps p1, p2, p3; otherwise the triple is reversed, so every emitted triangle
            // has a non-positive turn in JudgeClockwise's test.
            if (JudgeClockwise(tempTri))
            {
                ValueForTriangle[3 * i] = indexofobjfromList(tri.p1, XZofVertices);
                ValueForTriangle[3 * i + 1] = indexofobjfromList(tri.p2, XZofVertices);
                ValueForTriangle[3 * i + 2] = indexofobjfromList(tri.p3, XZofVertices);
            }
            else
            {
                ValueForTriangle[3 * i + 2] = indexofobjfromList(tri.p1, XZofVertices);
                ValueForTriangle[3 * i + 1] = indexofobjfromList(tri.p2, XZofVertices);
                ValueForTriangle[3 * i] = indexofobjfromList(tri.p3, XZofVertices);

            }

        }

        return ValueForTriangle;
    }

    /// <summary>
    /// Votes by the turn sign at each consecutive triple, without wrap-around: positive turns count
    /// against clockwise, zero or negative ones for it, and ties return true. For (0,0),(1,0),(0,1)
    /// the product is 1, so it returns false.
    /// </summary>
    static public bool JudgeClockwise(Vector2[] pointList)
    {

        if (pointList.Length >= 3)
        {
            float count1 = 0, count2 = 0;
            for (int i = 0; i < pointList.Length; i++)
            {
                if (i < pointList.Length - 2)
                {
                    float product = (pointList[i + 1].x - pointList[i].x) * (pointList[i + 2].y - pointList[i + 1].y) - (pointList[i + 2].x - pointList[i + 1].x) * (pointList[i + 1].y - pointList[i].y);
                    if (product > 0)
                        count2++;
                    else
                        count1++;
                }
            }
            if (count2 > count1)
                return false;
            else
                return true;
        }
        else
        {
            return true;
        }

    }

    /// <summary>
    /// Shoelace sum of y[i] * (x[i-1] - x[i+1]), halved and made positive; the unit square sums 0 +
    /// 0 + 1 + 1 = 2, giving 1.
    /// </summary>
    static private float trPolygonArea(Vector2[] points)
    {
        if (points.Length < 3)
            return 0.0f;
        float area = points[0].y * (points[points.Length - 1].x - points[1].x);
        for (int i = 1; i < points.Length; i++)
        {
            area += points[i].y * (points[i - 1].x - points[(i + 1) % points.Length].x);
        }
        return Mathf.Abs(area / 2);
    }

    /// <summary>
    /// Returns the first index within 0.0001 on both axes, or 0 when none matches, so duplicate
    /// points map to the earliest.
    /// </summary>
    static private int indexofobjfromList(Vector2 point, Vector2[] points)
    {
        int pointIndex = 0;
        for (int j = 0; j < points.Length; j++)
        {
            Vector2 aPoint = points[j];
            if (Mathf.Abs(point.x - aPoint.x) < 0.0001f && Mathf.Abs(point.y - aPoint.y) < 0.0001f)
            {
                pointIndex = j;
                break;
            }
        }
        return pointIndex;
    }
}

/// <summary>
/// Holds a clipped triangle's corners in working-list order.
/// </summary>
struct TriangleObj
{
    //三角形对象,三个点
    public Vector2 p1, p2, p3;
    public TriangleObj(Vector2 point1, Vector2 point2, Vector2 point3)
    {
        p1 = point1;
        p2 = point2;
        p3 = point3;
    }
}
