// Stand-in for Unity's UnityEngine.Renderer and UnityEngine.MeshRenderer: the material of an object and its
// world bounds. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material materialValue;
        [NonSerialized] Material ownMaterial;

        public bool enabled { get; set; } = true;

        /// <summary>The material of this renderer only: the first read copies an assigned material, as in Unity;
        /// a renderer with none gets a default one.</summary>
        public Material material
        {
            get
            {
                if (materialValue == null)
                {
                    ownMaterial = materialValue = new Material(Shader.Find("Diffuse"));
                    ownMaterial.name = "Default-Material (Instance)";
                }
                if (materialValue != null && (object)materialValue != ownMaterial)
                {
                    ownMaterial = (Material)materialValue.CloneAsset();
                    ownMaterial.name = materialValue.name + " (Instance)";
                    materialValue = ownMaterial;
                }
                return materialValue;
            }
            set { materialValue = value; }
        }

        /// <summary>The world box of the mesh of this object.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = go.GetComponent<MeshFilter>();
                Mesh mesh = filter == null ? null : filter.currentMesh;
                return mesh == null ? new Bounds(transform.position, Vector3.zero) : mesh.bounds.Through(transform);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
