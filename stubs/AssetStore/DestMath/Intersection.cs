// Stand-in for the asset-store math library's Dest.Math.Intersection: segment against segment in 2-D.
namespace Dest.Math
{
    using UnityEngine;

    public enum IntersectionTypes
    {
        Empty,
        Point,
        Segment
    }

    public struct Segment2Segment2Intr
    {
        public IntersectionTypes IntersectionType;
        /// <summary>The crossing point, or the start of the shared part when the segments overlap.</summary>
        public Vector2 Point0;
        /// <summary>The end of the shared part when the segments overlap.</summary>
        public Vector2 Point1;
    }

    public static class Intersection
    {
        const float Epsilon = 1e-5f;

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        /// <summary>
        /// True when the segments meet: in one point (Point) or along a shared part (Segment).
        /// </summary>
        public static bool FindSegment2Segment2(ref Segment2 segment0, ref Segment2 segment1, out Segment2Segment2Intr info)
        {
            info = new Segment2Segment2Intr();
            Vector2 d0 = segment0.P1 - segment0.P0;
            Vector2 d1 = segment1.P1 - segment1.P0;
            Vector2 w = segment1.P0 - segment0.P0;
            float len0 = d0.magnitude;
            float len1 = d1.magnitude;
            float denom = Cross(d0, d1);

            if (System.Math.Abs(denom) > Epsilon * len0 * len1)
            {
                // Not parallel: the lines cross once; both parameters must lie on their segments.
                float t = Cross(w, d1) / denom;
                float u = Cross(w, d0) / denom;
                if (t < -Epsilon || t > 1f + Epsilon || u < -Epsilon || u > 1f + Epsilon)
                    return false;
                info.IntersectionType = IntersectionTypes.Point;
                info.Point0 = segment0.P0 + d0 * t;
                return true;
            }

            if (len0 <= Epsilon)
            {
                // segment0 is a point: swap roles so the long one carries the parameter.
                if (len1 <= Epsilon)
                {
                    if (w.magnitude > Epsilon) return false;
                    info.IntersectionType = IntersectionTypes.Point;
                    info.Point0 = segment0.P0;
                    return true;
                }
                return FindSegment2Segment2(ref segment1, ref segment0, out info);
            }

            // Parallel: they meet only when they lie on one line.
            if (System.Math.Abs(Cross(w, d0)) > Epsilon * len0)
                return false;

            float lengthSqr = Dot(d0, d0);
            float t0 = Dot(w, d0) / lengthSqr;
            float t1 = Dot(segment1.P1 - segment0.P0, d0) / lengthSqr;
            float lo = System.Math.Max(0f, System.Math.Min(t0, t1));
            float hi = System.Math.Min(1f, System.Math.Max(t0, t1));
            float tolerance = Epsilon / len0;
            if (lo > hi + tolerance)
                return false;
            info.Point0 = segment0.P0 + d0 * lo;
            if (hi - lo <= tolerance)
            {
                info.IntersectionType = IntersectionTypes.Point;
                return true;
            }
            info.IntersectionType = IntersectionTypes.Segment;
            info.Point1 = segment0.P0 + d0 * hi;
            return true;
        }
    }
}
