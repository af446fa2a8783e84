// Stand-in for Unity's UnityEngine.Collider, BoxCollider and MeshCollider: the world boxes and meshes
// that Physics casts rays against.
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

    /// <summary>Hit on the front faces of the mesh of its object, as Unity's rays do by default.</summary>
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

        /// <summary>The nearest triangle the ray meets from its front (Unity's winding: clockwise seen
        /// from the front); a mirrored object keeps its outward side.</summary>
        internal bool Hit(Ray ray, out float distance)
        {
            distance = float.PositiveInfinity;
            Mesh mesh = CurrentMesh;
            Vector3[] local = mesh.vertices;
            int[] triangles = mesh.triangles;
            Vector3[] world = new Vector3[local.Length];
            for (int i = 0; i < local.Length; i++)
                world[i] = transform.TransformPoint(local[i]);
            Vector3 o = transform.TransformPoint(Vector3.zero);
            float handedness = Vector3.Dot(Vector3.Cross(transform.TransformPoint(Vector3.right) - o, transform.TransformPoint(Vector3.up) - o), transform.TransformPoint(Vector3.forward) - o) < 0f ? -1f : 1f;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = world[triangles[i]], b = world[triangles[i + 1]], c = world[triangles[i + 2]];
                Vector3 ab = b - a, ac = c - a;
                if (Vector3.Dot(Vector3.Cross(ab, ac), ray.direction) * handedness >= 0f)
                    continue;
                // Moller-Trumbore.
                Vector3 p = Vector3.Cross(ray.direction, ac);
                float det = Vector3.Dot(ab, p);
                if (Math.Abs(det) < 1e-12f)
                    continue;
                Vector3 t = ray.origin - a;
                float u = Vector3.Dot(t, p) / det;
                if (u < 0f || u > 1f)
                    continue;
                Vector3 q = Vector3.Cross(t, ab);
                float v = Vector3.Dot(ray.direction, q) / det;
                if (v < 0f || u + v > 1f)
                    continue;
                float d = Vector3.Dot(ac, q) / det;
                if (d >= 0f && d < distance)
                    distance = d;
            }
            return distance < float.PositiveInfinity;
        }
    }
}
