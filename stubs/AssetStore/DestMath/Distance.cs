// Stand-in for the asset-store math library's Dest.Math.Distance: point to segment distance.
namespace Dest.Math
{
    using UnityEngine;

    public static class Distance
    {
        /// <summary>
        /// Distance from point to the segment; closestPoint is the nearest point on the segment.
        /// </summary>
        public static float Point3Segment3(ref Vector3 point, ref Segment3 segment, out Vector3 closestPoint)
        {
            Vector3 d = segment.P1 - segment.P0;
            float lengthSqr = Vector3.Dot(d, d);
            float t = lengthSqr > 0f ? Vector3.Dot(point - segment.P0, d) / lengthSqr : 0f;
            if (t < 0f) t = 0f;
            else if (t > 1f) t = 1f;
            closestPoint = segment.P0 + d * t;
            return (point - closestPoint).magnitude;
        }
    }
}
