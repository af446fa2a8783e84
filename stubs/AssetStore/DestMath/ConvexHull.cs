// Stand-in for the asset-store math library's Dest.Math.ConvexHull: the convex hull of 2-D points.
namespace Dest.Math
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class ConvexHull
    {
        static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        }

        /// <summary>
        /// Finds the hull of points. dimension is 0 when all points coincide (indices holds one
        /// point), 1 when they lie on one line (indices holds its two end points) and 2 otherwise
        /// (indices holds the hull's corners, counter-clockwise). Indices refer to points.
        /// Returns false when there are no points.
        /// </summary>
        public static bool Create2D(IList<Vector2> points, out int[] indices, out int dimension, float epsilon)
        {
            indices = null;
            dimension = -1;
            if (points == null || points.Count == 0)
                return false;

            int count = points.Count;
            List<int> order = new List<int>(count);
            for (int i = 0; i < count; i++)
                order.Add(i);
            order.Sort((i, j) =>
            {
                int c = points[i].x.CompareTo(points[j].x);
                return c != 0 ? c : points[i].y.CompareTo(points[j].y);
            });

            int first = order[0];
            int last = order[count - 1];
            Vector2 line = points[last] - points[first];
            float length = line.magnitude;
            if (length <= epsilon)
            {
                dimension = 0;
                indices = new int[] { first };
                return true;
            }

            // Farthest distance from the line through the two extreme points.
            float maxDistance = 0f;
            for (int i = 0; i < count; i++)
            {
                float d = System.Math.Abs(Cross(points[first], points[last], points[i])) / length;
                if (d > maxDistance)
                    maxDistance = d;
            }
            if (maxDistance <= epsilon)
            {
                dimension = 1;
                indices = new int[] { first, last };
                return true;
            }

            // Monotone chain: lower hull left to right, then upper hull right to left.
            int[] hull = new int[2 * count];
            int k = 0;
            for (int n = 0; n < count; n++)
            {
                int i = order[n];
                while (k >= 2 && Cross(points[hull[k - 2]], points[hull[k - 1]], points[i]) <= 0f)
                    k--;
                hull[k++] = i;
            }
            for (int n = count - 2, lower = k + 1; n >= 0; n--)
            {
                int i = order[n];
                while (k >= lower && Cross(points[hull[k - 2]], points[hull[k - 1]], points[i]) <= 0f)
                    k--;
                hull[k++] = i;
            }

            dimension = 2;
            indices = new int[k - 1];
            System.Array.Copy(hull, indices, k - 1);
            return true;
        }
    }
}
