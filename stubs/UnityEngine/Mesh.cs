// Stand-in for Unity's UnityEngine.Mesh and UnityEngine.MeshFilter: triangle meshes with their vertices,
// triangles, uv and bounds. Like Unity, the array properties hand out copies.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0];
        int[] trianglesValue = new int[0];
        Vector2[] uvValue = new Vector2[0];
        Bounds boundsValue;

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])verticesValue.Clone(); }
            set
            {
                verticesValue = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])trianglesValue.Clone(); }
            set
            {
                trianglesValue = value == null ? new int[0] : (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvValue.Clone(); }
            set { uvValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Bounds bounds { get { return boundsValue; } }

        public void Clear()
        {
            verticesValue = new Vector3[0];
            trianglesValue = new int[0];
            uvValue = new Vector2[0];
            boundsValue = new Bounds();
        }

        public void RecalculateBounds()
        {
            boundsValue = Bounds.Enclosing(verticesValue);
        }

        /// <summary>Nothing is lit here, so no normals are kept.</summary>
        public void RecalculateNormals()
        {
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.verticesValue = (Vector3[])verticesValue.Clone();
            copy.trianglesValue = (int[])trianglesValue.Clone();
            copy.uvValue = (Vector2[])uvValue.Clone();
            return copy;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh meshValue;
        [NonSerialized] Mesh ownMesh;

        /// <summary>The mesh of this filter only: the first read copies an assigned mesh, as in Unity.</summary>
        public Mesh mesh
        {
            get
            {
                if (meshValue == null)
                    meshValue = ownMesh = new Mesh();
                else if ((object)meshValue != ownMesh)
                {
                    ownMesh = (Mesh)meshValue.CloneAsset();
                    ownMesh.name = meshValue.name + " Instance";
                    meshValue = ownMesh;
                }
                return meshValue;
            }
            set { meshValue = value; }
        }

        /// <summary>The mesh as it is, without making one.</summary>
        internal Mesh currentMesh { get { return meshValue; } }
    }
}
