// Stand-in for the asset-store math library's Dest.Math.Segment3: a 3-D segment between two points.
namespace Dest.Math
{
    using UnityEngine;

    public struct Segment3
    {
        public Vector3 P0;
        public Vector3 P1;

        public Segment3(Vector3 p0, Vector3 p1)
        {
            P0 = p0;
            P1 = p1;
        }
    }
}
