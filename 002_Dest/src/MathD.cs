using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plan geometry shared by the 2D and 3D scripts (DrawRoomScript.shareMathD). Plan points are in
/// plan units (x right, y up); 3D callers pass scene x/z as a Vector2. Angles are in degrees unless
/// a parameter says radians.
/// </summary>
public class MathD
{
    /// <summary>
    /// Smallest angle in degrees allowed between two walls that meet at a point. Set by startMathD.
    /// </summary>
    public float twolineAngle;

    /// <summary>
    /// Distance in plan units under which two points count as one (merge, too-short wall). Set by
    /// startMathD.
    /// </summary>
    public float twoPointDis;

    /// <summary>
    /// How far a point may lie off a line and still count as on it, in plan units.
    /// </summary>
    private const float lineTolerance = 1f;

    /// <summary>
    /// How close in x or y a point must come to another to snap to its vertical or horizontal.
    /// </summary>
    private const float alignDistance = 10f;

    public void startMathD()
    {
        twolineAngle = 15f;
        twoPointDis = 30f;
    }

    private static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }

    private static float Dot(Vector2 a, Vector2 b)
    {
        return a.x * b.x + a.y * b.y;
    }

    /// <summary>
    /// Direction from end back to start, in degrees counter-clockwise from +x, 0 to 360: a plan
    /// line placed at start and turned by this angle + 180 runs along +x towards end.
    /// </summary>
    public float anglefromLine(Vector2 start, Vector2 end)
    {
        // Degrees in [0, 360): callers test ranges such as 135..315 and add 180 for the back side.
        float angle = (float)(Math.Atan2(start.y - end.y, start.x - end.x) * 180.0 / Math.PI);
        if (angle < 0)
        {
            angle += 360f;
        }
        return angle;
    }

    /// <summary>
    /// Angle at center between the rays to a and b, in degrees 0 to 180. NaN when a or b sits on
    /// center.
    /// </summary>
    public float Angle(Vector2 center, Vector2 a, Vector2 b)
    {
        Vector2 u = a - center;
        Vector2 v = b - center;
        double cos = Dot(u, v) / (Math.Sqrt(Dot(u, u)) * Math.Sqrt(Dot(v, v)));
        cos = Math.Max(-1.0, Math.Min(1.0, cos));
        return (float)(Math.Acos(cos) * 180.0 / Math.PI);
    }

    /// <summary>
    /// True when the angle at the middle point between the other two is below twolineAngle, i.e.
    /// the two walls would fold onto each other.
    /// </summary>
    public bool CheckTwolineAngle(Vector2 a, Vector2 center, Vector2 b)
    {
        return Angle(center, a, b) < twolineAngle;
    }

    public float DistanceLine(Vector2 a, Vector2 b)
    {
        return Vector2.Distance(a, b);
    }

    public Vector2 GetCenterPoint(Vector2 a, Vector2 b)
    {
        return new Vector2((a.x + b.x) / 2, (a.y + b.y) / 2);
    }

    public Vector3 getCenterPointOnLine(Vector3 a, Vector3 b)
    {
        return new Vector3((a.x + b.x) / 2, (a.y + b.y) / 2, (a.z + b.z) / 2);
    }

    /// <summary>
    /// The point at margin from begin towards end (beyond end when margin is longer).
    /// </summary>
    public Vector3 GetPointByMarginSegmentBeginPoint(Vector3 begin, Vector3 end, float margin)
    {
        Vector3 d = end - begin;
        float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        if (length == 0)
        {
            return begin;
        }
        return begin + d * (margin / length);
    }

    /// <summary>
    /// The plan point at margin from begin towards end (beyond end when margin is longer).
    /// </summary>
    public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float margin)
    {
        Vector2 d = end - begin;
        float length = d.magnitude;
        if (length == 0)
        {
            return begin;
        }
        return begin + d * (margin / length);
    }

    /// <summary>
    /// Foot of the perpendicular from point on the line a-b; t is its place along a-b (0 at a, 1
    /// at b).
    /// </summary>
    private static Vector2 Foot(Vector2 a, Vector2 b, Vector2 point, out float t)
    {
        Vector2 d = b - a;
        float lengthSqr = Dot(d, d);
        if (lengthSqr == 0)
        {
            t = float.NaN;
            return a;
        }
        t = Dot(point - a, d) / lengthSqr;
        return a + d * t;
    }

    /// <summary>
    /// Foot of the perpendicular from point on the line through a and b. isInside tells whether
    /// the foot lies on the segment a-b itself.
    /// </summary>
    public Vector2 GetVerticalIntersectionPoint(Vector2 a, Vector2 b, Vector2 point, out bool isInside)
    {
        float t;
        Vector2 foot = Foot(a, b, point, out t);
        isInside = t >= 0 && t <= 1;
        return foot;
    }

    /// <summary>
    /// As GetVerticalIntersectionPoint: the foot may lie on the extension of a-b, and isOnSegment
    /// is false then.
    /// </summary>
    public Vector2 GetVerticalIntersectionPointExtensionCord(Vector2 a, Vector2 b, Vector2 point, out bool isOnSegment)
    {
        return GetVerticalIntersectionPoint(a, b, point, out isOnSegment);
    }

    /// <summary>
    /// Foot of the perpendicular from point on the line through a and b (point first).
    /// </summary>
    public Vector2 GetVerticalIntersectionPoints(Vector2 point, Vector2 a, Vector2 b)
    {
        float t;
        return Foot(a, b, point, out t);
    }

    /// <summary>
    /// Distance from point to the infinite line through a and b.
    /// </summary>
    public float GetPointToLineDistance(Vector2 a, Vector2 b, Vector2 point)
    {
        float length = Vector2.Distance(a, b);
        if (length == 0)
        {
            return Vector2.Distance(a, point);
        }
        return Math.Abs(Cross(b - a, point - a)) / length;
    }

    /// <summary>
    /// Shortest distance from point to the segment a-b.
    /// </summary>
    public float GetMinDistance(Vector2 a, Vector2 b, Vector2 point)
    {
        // A float, not a whole number: callers compare scene-unit distances about 0.01 apart.
        float t;
        Foot(a, b, point, out t);
        if (float.IsNaN(t) || t < 0)
        {
            return Vector2.Distance(a, point);
        }
        if (t > 1)
        {
            return Vector2.Distance(b, point);
        }
        return GetPointToLineDistance(a, b, point);
    }

    /// <summary>
    /// Snaps point onto the segment a-b when its foot lies on the segment and it is closer than
    /// range. Otherwise pointOnLine is point itself and isAdsorb is false.
    /// </summary>
    public void GetPointIsAdsorbsSegment(Vector2 a, Vector2 b, Vector2 point, int range, out Vector2 pointOnLine, out bool isAdsorb)
    {
        bool isInside;
        Vector2 foot = GetVerticalIntersectionPoint(a, b, point, out isInside);
        isAdsorb = isInside && Vector2.Distance(foot, point) < range;
        pointOnLine = isAdsorb ? foot : point;
    }

    /// <summary>
    /// True when the three points lie on one line (the smallest height of their triangle is
    /// within lineTolerance).
    /// </summary>
    public bool ThreePointInLine(Vector2 a, Vector2 b, Vector2 c)
    {
        float longest = Math.Max(Vector2.Distance(a, b), Math.Max(Vector2.Distance(a, c), Vector2.Distance(b, c)));
        if (longest == 0)
        {
            return true;
        }
        return Math.Abs(Cross(b - a, c - a)) / longest < lineTolerance;
    }

    /// <summary>
    /// True when point lies on the line through a and b, on the segment or its extension.
    /// </summary>
    public bool isPointOnSegmentOrLine(Vector2 a, Vector2 b, Vector2 point)
    {
        return ThreePointInLine(a, b, point);
    }

    /// <summary>
    /// True when point lies on the segment a-b, within lineTolerance.
    /// </summary>
    public bool CheckPointInSegment(Vector2 a, Vector2 b, Vector2 point)
    {
        return GetMinDistance(a, b, point) < lineTolerance;
    }

    /// <summary>
    /// Ray test of one polygon edge for a point-in-polygon count: 2 when the point lies on the
    /// edge (x1,y1)-(x2,y2), 0 when the ray from the point towards +x crosses the edge, else 1.
    /// </summary>
    public int IsPointInLine(float x, float y, float x1, float y1, float x2, float y2)
    {
        if (CheckPointInSegment(new Vector2(x1, y1), new Vector2(x2, y2), new Vector2(x, y)))
        {
            return 2;
        }
        // Half-open in y, so a ray through a shared corner counts one edge only.
        if ((y1 > y) != (y2 > y))
        {
            float crossX = x1 + (y - y1) * (x2 - x1) / (y2 - y1);
            if (x < crossX)
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// True when the segments a-b and c-d cross each other. Touching at an end or lying on one
    /// line does not count, so a new wall may start at the end of another.
    /// </summary>
    public bool CheckLineIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        float d1 = Cross(b - a, c - a);
        float d2 = Cross(b - a, d - a);
        float d3 = Cross(d - c, a - c);
        float d4 = Cross(d - c, b - c);
        return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
    }

    /// <summary>
    /// Places along a-b (t) and c-d (u) where the two lines meet; false when they are parallel.
    /// </summary>
    private static bool LineMeeting(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t, out float u)
    {
        float denominator = Cross(b - a, d - c);
        if (denominator == 0)
        {
            t = u = float.NaN;
            return false;
        }
        t = Cross(c - a, d - c) / denominator;
        u = Cross(c - a, b - a) / denominator;
        return true;
    }

    /// <summary>
    /// Where the line through a and b meets the line through c and d. NaN when they are parallel.
    /// </summary>
    public Vector2 TwoLineInteraction(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        float t, u;
        if (!LineMeeting(a, b, c, d, out t, out u))
        {
            return new Vector2(float.NaN, float.NaN);
        }
        return a + (b - a) * t;
    }

    /// <summary>
    /// Where the lines of the two edges meet, also past their ends (mitred joints). NaN when they
    /// are parallel.
    /// </summary>
    public Vector2 GetSegmentIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        return TwoLineInteraction(a, b, c, d);
    }

    /// <summary>
    /// Meeting of the lines a-b and c-d. Returns 0 when they are parallel (point stays zero), 1
    /// when the meeting point lies on both segments, -1 when it lies outside them.
    /// </summary>
    public int GetIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
    {
        point = Vector2.zero;
        float t, u;
        if (!LineMeeting(a, b, c, d, out t, out u))
        {
            return 0;
        }
        point = a + (b - a) * t;
        return (t >= 0 && t <= 1 && u >= 0 && u <= 1) ? 1 : -1;
    }

    public int GetIntersections(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
    {
        return GetIntersection(a, b, c, d, out point);
    }

    /// <summary>
    /// Where the infinite line through a and b crosses the segment c-d. False when it misses the
    /// segment or runs parallel to it.
    /// </summary>
    public bool GetCrossPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
    {
        point = Vector2.zero;
        float t, u;
        if (!LineMeeting(a, b, c, d, out t, out u) || u < 0 || u > 1)
        {
            return false;
        }
        point = c + (d - c) * u;
        return true;
    }

    /// <summary>
    /// Area of the polygon (shoelace), always positive.
    /// </summary>
    public float PolygonAreas(Vector2[] points)
    {
        return Math.Abs(SignedArea(points));
    }

    private static float SignedArea(IList<Vector2> points)
    {
        float sum = 0;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 p = points[i];
            Vector2 q = points[(i + 1) % points.Count];
            sum += p.x * q.y - q.x * p.y;
        }
        return sum / 2;
    }

    /// <summary>
    /// True when the points run clockwise (x right, y up). Like TriangleSubdivision.JudgeClockwise,
    /// fewer than three points or no area count as clockwise.
    /// </summary>
    public bool JudgeClockwise(List<Vector2> points)
    {
        return SignedArea(points) <= 0;
    }

    /// <summary>
    /// Strip of half-width width around the segment a-b: [0]=a and [1]=b moved to the left of a-b,
    /// [2]=b and [3]=a moved to the right, so 0-1-2-3 runs clockwise.
    /// </summary>
    public Vector2[] getp(Vector2 a, Vector2 b, float width)
    {
        Vector2 d = b - a;
        float length = d.magnitude;
        Vector2 left = length == 0 ? Vector2.zero : new Vector2(-d.y, d.x) * (width / length);
        return new Vector2[] { a + left, b + left, b - left, a - left };
    }

    /// <summary>
    /// Corners of the rectangle center ± (halfLength, halfWidth), clockwise from the top left.
    /// </summary>
    public List<Vector2> getPointsByLengthAndWidth(Vector2 center, float halfLength, float halfWidth)
    {
        List<Vector2> points = new List<Vector2>();
        points.Add(new Vector2(center.x - halfLength, center.y + halfWidth));
        points.Add(new Vector2(center.x + halfLength, center.y + halfWidth));
        points.Add(new Vector2(center.x + halfLength, center.y - halfWidth));
        points.Add(new Vector2(center.x - halfLength, center.y - halfWidth));
        return points;
    }

    /// <summary>
    /// Corners of a length x width rectangle centred on center and turned counter-clockwise by
    /// radian: top left, top right, bottom right, bottom left of the unturned rectangle.
    /// </summary>
    public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, float radian)
    {
        float cos = (float)Math.Cos(radian);
        float sin = (float)Math.Sin(radian);
        List<Vector2> points = new List<Vector2>();
        foreach (Vector2 corner in getPointsByLengthAndWidth(Vector2.zero, length / 2, width / 2))
        {
            points.Add(new Vector2(center.x + corner.x * cos - corner.y * sin, center.y + corner.x * sin + corner.y * cos));
        }
        return points;
    }

    /// <summary>
    /// Where the line through l1 and l2 meets the plane through v1, v2 and v3.
    /// </summary>
    public Vector3 getLinePlanePoint(Vector3 l1, Vector3 l2, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        Vector3 e1 = v2 - v1;
        Vector3 e2 = v3 - v1;
        Vector3 normal = new Vector3(e1.y * e2.z - e1.z * e2.y, e1.z * e2.x - e1.x * e2.z, e1.x * e2.y - e1.y * e2.x);
        Vector3 direction = l2 - l1;
        Vector3 toPlane = v1 - l1;
        float t = (normal.x * toPlane.x + normal.y * toPlane.y + normal.z * toPlane.z)
            / (normal.x * direction.x + normal.y * direction.y + normal.z * direction.z);
        return l1 + direction * t;
    }

    /// <summary>
    /// Whether pos lies level with point (isHorizontal: same y) or under it (isVertical: same x),
    /// within alignDistance.
    /// </summary>
    public void CheckPointHorizontalAndVertical(Vector2 point, Vector2 pos, out bool isHorizontal, out bool isVertical)
    {
        isHorizontal = Math.Abs(point.y - pos.y) < alignDistance;
        isVertical = Math.Abs(point.x - pos.x) < alignDistance;
    }

    /// <summary>
    /// Parses a number such as "1200" or "12.5"; text that is not a number gives 0.
    /// </summary>
    public float StringToFloat(string value)
    {
        float result;
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return 0;
    }
}
