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
    }
}
