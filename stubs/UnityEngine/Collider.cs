// Stand-in for Unity's UnityEngine.Collider, BoxCollider and MeshCollider: the world boxes that Physics
// casts rays against.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The world box of the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>False when there is nothing to hit.</summary>
        internal virtual bool HasShape { get { return true; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return new Bounds(center, size).Through(transform); } }

        /// <summary>A new box fits the mesh of its object, as in Unity.</summary>
        internal override void OnAdded()
        {
            MeshFilter filter = go.GetComponent<MeshFilter>();
            if (filter != null && filter.currentMesh != null)
            {
                center = filter.currentMesh.bounds.center;
                size = filter.currentMesh.bounds.size;
            }
        }
    }

    /// <summary>Hit as the box of the mesh of its object.</summary>
    public class MeshCollider : Collider
    {
        Mesh CurrentMesh
        {
            get
            {
                MeshFilter filter = go.GetComponent<MeshFilter>();
                return filter == null ? null : filter.currentMesh;
            }
        }

        public override Bounds bounds
        {
            get
            {
                Mesh mesh = CurrentMesh;
                return mesh == null ? base.bounds : mesh.bounds.Through(transform);
            }
        }

        internal override bool HasShape { get { return CurrentMesh != null; } }

        /// <summary>
        /// Where the ray meets the nearest front face of the mesh: as in Unity, rays pass through back
        /// faces (clockwise triangles are the front). A mesh without triangles is hit as its box.
        /// </summary>
        internal bool Hit(Ray ray, out float distance)
        {
            Mesh mesh = CurrentMesh;
            int[] triangles = mesh.triangles;
            if (triangles.Length < 3)
                return Physics.Enter(ray, bounds, out distance);
            Vector3[] vertices = mesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
                vertices[i] = transform.TransformPoint(vertices[i]);
            // A mirrored object keeps its outer faces: its winding is read the other way round.
            Vector3 o = transform.TransformPoint(Vector3.zero);
            float side = Vector3.Dot(Vector3.Cross(transform.TransformPoint(Vector3.right) - o, transform.TransformPoint(Vector3.up) - o), transform.TransformPoint(Vector3.forward) - o) < 0f ? -1f : 1f;
            const float eps = 1e-6f;
            distance = float.PositiveInfinity;
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 a = vertices[triangles[t]];
                Vector3 e1 = vertices[triangles[t + 1]] - a;
                Vector3 e2 = vertices[triangles[t + 2]] - a;
                if (side * Vector3.Dot(Vector3.Cross(e1, e2), ray.direction) >= 0f)
                    continue;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                    continue;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(ray.direction, q) / det;
                float d = Vector3.Dot(e2, q) / det;
                if (u >= -eps && v >= -eps && u + v <= 1f + eps && d >= 0f && d < distance)
                    distance = d;
            }
            return distance < float.PositiveInfinity;
        }
    }
}
