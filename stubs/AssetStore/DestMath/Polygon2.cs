// Stand-in for the asset-store math library's Dest.Math.Polygon2: a closed 2-D polygon.
namespace Dest.Math
{
    using UnityEngine;

    public class Polygon2
    {
        Vector2[] _vertices;
        Segment2[] _edges;

        public Polygon2(Vector2[] vertices)
        {
            _vertices = (Vector2[])vertices.Clone();
            UpdateEdges();
        }

        /// <summary>A vertex. After setting vertices, call UpdateEdges before testing points.</summary>
        public Vector2 this[int vertexIndex]
        {
            get { return _vertices[vertexIndex]; }
            set { _vertices[vertexIndex] = value; }
        }

        /// <summary>Rebuilds the edges (vertex i to vertex i+1, the last back to the first).</summary>
        public void UpdateEdges()
        {
            int count = _vertices.Length;
            _edges = new Segment2[count];
            for (int i = 0; i < count; i++)
                _edges[i] = new Segment2(_vertices[i], _vertices[(i + 1) % count]);
        }

        /// <summary>
        /// True when point lies inside the polygon, which must not intersect itself (even-odd rule).
        /// </summary>
        public bool ContainsSimple(Vector2 point)
        {
            bool inside = false;
            for (int i = 0; i < _edges.Length; i++)
            {
                Vector2 a = _edges[i].P0;
                Vector2 b = _edges[i].P1;
                if ((a.y > point.y) != (b.y > point.y))
                {
                    float x = a.x + (point.y - a.y) * (b.x - a.x) / (b.y - a.y);
                    if (point.x < x)
                        inside = !inside;
                }
            }
            return inside;
        }
    }
}
