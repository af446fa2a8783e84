// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture and TextureFormat. A Texture2D keeps
// its pixels (RGBA, bottom row first, as in Unity); LoadImage decodes with StbImageSharp and EncodeToPNG
// encodes with StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's formats are listed, and they are numbered from 0 here, so their int
    /// values are not Unity's.
    /// </summary>
    public enum TextureFormat
    {
        Alpha8,
        RGB24,
        RGBA32,
        ARGB32,
        DXT1,
        DXT5,
        BGRA32,
    }

    public class Texture : Object
    {
        internal int widthValue;
        internal int heightValue;

        public int width { get { return widthValue; } }
        public int height { get { return heightValue; } }
    }

    public sealed class Texture2D : Texture
    {
        TextureFormat formatValue;
        byte[] pixels;

        /// <summary>
        /// mipChain is ignored, so this stub keeps a single level, whereas Unity builds mipmaps
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            formatValue = textureFormat;
        }

        internal Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
        {
        }

        public TextureFormat format { get { return formatValue; } }

        void Resize(int width, int height)
        {
            widthValue = Math.Max(width, 0);
            heightValue = Math.Max(height, 0);
            pixels = new byte[widthValue * heightValue * 4];
        }

        /// <summary>Nothing to upload: the pixels are already in place.</summary>
        public void Apply()
        {
        }

        /// <summary>The colours of a block, row by row from the bottom.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > widthValue || y + blockHeight > heightValue)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var colors = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    int i = ((y + row) * widthValue + x + col) * 4;
                    colors[row * blockWidth + col] = new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
                }
            }
            return colors;
        }

        /// <summary>Nothing is rendered here, so the screen reads as opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int w = Math.Min((int)source.width, widthValue - destX);
            int h = Math.Min((int)source.height, heightValue - destY);
            for (int row = Math.Max(destY, 0); row < destY + h; row++)
            {
                for (int col = Math.Max(destX, 0); col < destX + w; col++)
                {
                    int i = (row * widthValue + col) * 4;
                    pixels[i] = 0;
                    pixels[i + 1] = 0;
                    pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
            }
        }

        /// <summary>Loads a PNG or JPG: the texture takes its size, ARGB32 with alpha or RGB24 without.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            int stride = image.Width * 4;
            for (int row = 0; row < image.Height; row++)
                Buffer.BlockCopy(image.Data, row * stride, pixels, (image.Height - 1 - row) * stride, stride);
            bool alpha = image.SourceComp == StbImageSharp.ColorComponents.GreyAlpha || image.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha;
            formatValue = alpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            if (widthValue == 0 || heightValue == 0)
                return null;
            bool alpha = formatValue != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var data = new byte[widthValue * heightValue * channels];
            for (int row = 0; row < heightValue; row++)
            {
                for (int col = 0; col < widthValue; col++)
                {
                    int from = (row * widthValue + col) * 4;
                    int to = ((heightValue - 1 - row) * widthValue + col) * channels;
                    Buffer.BlockCopy(pixels, from, data, to, channels);
                }
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, widthValue, heightValue,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.pixels = (byte[])pixels.Clone();
            return copy;
        }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>For the start, which fills the inspector fields that hold one.</summary>
        public RenderTexture(int width, int height, int depth)
        {
            // depth is ignored here, while Unity uses it for the bits of the depth buffer.
            widthValue = width;
            heightValue = height;
        }
    }
}
