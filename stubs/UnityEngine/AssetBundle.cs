// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleCreateRequest and AsyncOperation. Unity's bundle
// format can't be read here: the main asset is a blank placeholder, a Texture2D when the bytes are an image,
// a Material named after the bundle when the bytes hold the type name "Material" and not "GameObject" (as a
// real bundle's type tree names its assets' types), else a GameObject (an asset, out of the scene) named after
// the bundle with the parts of a product model: a child holding a textured unit box ("...01") and its box to
// hit ("..._XNT"), both standing on the origin as models stand on the floor; the root and the box to hit are
// tagged Furniture.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            this.bundle = bundle;
        }

        public AssetBundle assetBundle { get { return bundle; } }
    }

    public sealed class AssetBundle : Object
    {
        Object mainAssetValue;

        AssetBundle()
        {
        }

        public Object mainAsset { get { return mainAssetValue; } }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
                return new AssetBundleCreateRequest(null);
            AssetBundle bundle = new AssetBundle();
            bundle.name = "AssetBundle";
            Texture2D texture = new Texture2D(0, 0);
            if (texture.LoadImage(binary))
                bundle.mainAssetValue = texture;
            else if (Holds(binary, "Material") && !Holds(binary, "GameObject"))
                bundle.mainAssetValue = new Material(Shader.Find("Diffuse")) { name = bundle.name };
            else
            {
                GameObject placeholder = new GameObject(bundle.name);
                Player.MakePrefab(placeholder);
                placeholder.tag = "Furniture";
                GameObject model = new GameObject(bundle.name + "Model");
                model.transform.parent = placeholder.transform;
                Box(bundle.name + "01", model);
                GameObject hitBox = Box(bundle.name + "_XNT", model);
                hitBox.AddComponent<BoxCollider>();
                hitBox.tag = "Furniture";
                bundle.mainAssetValue = placeholder;
            }
            return new AssetBundleCreateRequest(bundle);
        }

        static bool Holds(byte[] binary, string typeName)
        {
            return binary.AsSpan().IndexOf(System.Text.Encoding.ASCII.GetBytes(typeName)) >= 0;
        }

        /// <summary>A unit box standing on the parent's origin, with a blank material.</summary>
        static GameObject Box(string name, GameObject parent)
        {
            GameObject box = new GameObject(name);
            box.transform.parent = parent.transform;
            Mesh mesh = new Mesh();
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = new Vector3((i & 1) - 0.5f, (i >> 1) & 1, ((i >> 2) & 1) - 0.5f);
            mesh.vertices = corners;
            mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            box.AddComponent<MeshFilter>().mesh = mesh;
            box.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
            return box;
        }

        /// <summary>With true, the loaded assets go too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAssetValue != null)
                DestroyImmediate(mainAssetValue);
            mainAssetValue = null;
            destroyed = true;
        }
    }
}
