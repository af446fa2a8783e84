// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleCreateRequest and AsyncOperation. Unity's bundle
// format can't be read here: the main asset is a blank placeholder, a Texture2D when the bytes are an image,
// else what the start's handler makes, or an empty GameObject (an asset, out of the scene) named after the
// bundle.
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

        /// <summary>Makes the main asset of a bundle that is no image, from its bytes (the start sets it,
        /// as the bundles' content is the app's); without it, or when it gives null, an empty GameObject.</summary>
        public static Func<byte[], Object> PlaceholderHandler;

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
                return new AssetBundleCreateRequest(null);
            AssetBundle bundle = new AssetBundle();
            bundle.name = "AssetBundle";
            Texture2D texture = new Texture2D(0, 0);
            if (texture.LoadImage(binary))
                bundle.mainAssetValue = texture;
            else
                bundle.mainAssetValue = PlaceholderHandler == null ? null : PlaceholderHandler(binary);
            if (bundle.mainAssetValue == null)
            {
                GameObject placeholder = new GameObject(bundle.name);
                Player.MakePrefab(placeholder);
                bundle.mainAssetValue = placeholder;
            }
            return new AssetBundleCreateRequest(bundle);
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
