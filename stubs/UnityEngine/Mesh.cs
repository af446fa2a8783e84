// Stand-in for Unity's UnityEngine.Mesh and UnityEngine.MeshFilter: triangle meshes with their vertices,
// triangles, uv, normals and bounds. Like Unity, the array properties hand out copies.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0];
        int[] trianglesValue = new int[0];
        Vector2[] uvValue = new Vector2[0];
        Vector3[] normalsValue = new Vector3[0];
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

        public Vector3[] normals
        {
            get { return (Vector3[])normalsValue.Clone(); }
            set { normalsValue = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Bounds bounds { get { return boundsValue; } }

        public void Clear()
        {
            verticesValue = new Vector3[0];
            trianglesValue = new int[0];
            uvValue = new Vector2[0];
            normalsValue = new Vector3[0];
            boundsValue = new Bounds();
        }

        public void RecalculateBounds()
        {
            boundsValue = Bounds.Enclosing(verticesValue);
        }

        /// <summary>Each vertex gets the normalised sum of the (area-weighted) normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[verticesValue.Length];
            for (int i = 0; i + 2 < trianglesValue.Length; i += 3)
            {
                int a = trianglesValue[i], b = trianglesValue[i + 1], c = trianglesValue[i + 2];
                Vector3 n = Vector3.Cross(verticesValue[b] - verticesValue[a], verticesValue[c] - verticesValue[a]);
                sums[a] = sums[a] + n;
                sums[b] = sums[b] + n;
                sums[c] = sums[c] + n;
            }
            for (int i = 0; i < sums.Length; i++)
                sums[i] = sums[i].normalized;
            normalsValue = sums;
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.verticesValue = (Vector3[])verticesValue.Clone();
            copy.trianglesValue = (int[])trianglesValue.Clone();
            copy.uvValue = (Vector2[])uvValue.Clone();
            copy.normalsValue = (Vector3[])normalsValue.Clone();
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
