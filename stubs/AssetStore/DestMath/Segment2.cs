// Stand-in for the asset-store math library's Dest.Math.Segment2: a 2-D segment between two points.
namespace Dest.Math
{
    using UnityEngine;

    public struct Segment2
    {
        public Vector2 P0;
        public Vector2 P1;

        public Segment2(Vector2 p0, Vector2 p1)
        {
            P0 = p0;
            P1 = p1;
        }
    }
}
