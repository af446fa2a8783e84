// Stand-in for Unity's UnityEngine.Bounds: an axis-aligned box from its centre and size.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 centerValue;
        Vector3 sizeValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            sizeValue = size;
        }

        public Vector3 center { get { return centerValue; } }
        public Vector3 size { get { return sizeValue; } }
        public Vector3 min { get { return centerValue - sizeValue * 0.5f; } }
        public Vector3 max { get { return centerValue + sizeValue * 0.5f; } }

        /// <summary>The smallest box holding all the points (a zero box at the origin for none).</summary>
        internal static Bounds Enclosing(Vector3[] points)
        {
            if (points.Length == 0)
                return new Bounds(Vector3.zero, Vector3.zero);
            Vector3 lo = points[0], hi = points[0];
            foreach (Vector3 p in points)
            {
                lo = new Vector3(System.Math.Min(lo.x, p.x), System.Math.Min(lo.y, p.y), System.Math.Min(lo.z, p.z));
                hi = new Vector3(System.Math.Max(hi.x, p.x), System.Math.Max(hi.y, p.y), System.Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>The world box around this local box carried through a transform.</summary>
        internal Bounds Through(Transform t)
        {
            Vector3 lo = min, hi = max;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = t.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
            }
            return Enclosing(corners);
        }

        public override string ToString()
        {
            return "Center: " + centerValue + ", Extents: " + sizeValue * 0.5f;
        }
    }
}
