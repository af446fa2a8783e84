// Stand-in for Unity's UnityEngine.Material, ProceduralMaterial and Shader: what an object is drawn with,
// kept as plain values (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds material values, Substance inputs and shaders as plain data; the CloneAsset overrides
    /// copy the dictionaries, so a cloned material's values change apart from its source.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        /// <summary>Every material here has _Color and _MainTex, and whatever was set on it.</summary>
        public bool HasProperty(string name)
        {
            return name == "_Color" || name == "_MainTex" || floats.ContainsKey(name) || textureScales.ContainsKey(name);
        }

        public bool SetPass(int pass)
        {
            return true;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            if (name == "_MainTex")
                mainTextureScale = value;
            else
                textureScales[name] = value;
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.floats = new Dictionary<string, float>(floats);
            copy.textureScales = new Dictionary<string, Vector2>(textureScales);
            return copy;
        }
    }

    /// <summary>A Substance material: its inputs are kept, its textures are not rebuilt.</summary>
    public class ProceduralMaterial : Material
    {
        Dictionary<string, float> inputs = new Dictionary<string, float>();

        internal ProceduralMaterial(Shader shader) : base(shader)
        {
        }

        public void SetProceduralFloat(string inputName, float inputValue)
        {
            inputs[inputName] = inputValue;
        }

        public void RebuildTextures()
        {
        }

        internal override Object CloneAsset()
        {
            ProceduralMaterial copy = (ProceduralMaterial)base.CloneAsset();
            copy.inputs = new Dictionary<string, float>(inputs);
            return copy;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The shader of this name (one object per name).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Unlike Unity, which returns null for an unknown name, any name gets a shader here,
            // made once and then reused.
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }
}
