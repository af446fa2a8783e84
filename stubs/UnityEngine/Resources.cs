// Stand-in for Unity's UnityEngine.Resources: the assets the code loads from its Resources folder are blank
// placeholders of the type each caller casts to (one object per path).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Null for a path the code never loads, as Unity gives for a missing asset.</summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            switch (path)
            {
                case "WallOtherMat":
                    asset = new Material(Shader.Find("Diffuse"));
                    break;
                case "maopiqiang":
                    asset = new Texture2D(2, 2);
                    break;
                case "RotateUVs":
                    asset = Shader.Find("RotateUVs");
                    break;
                default:
                    return null;
            }
            asset.name = path;
            loaded[path] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
