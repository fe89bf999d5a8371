// Stand-in for UnityEngine's Texture2D: an image of a given size. Nothing is drawn, so its pixels stay blank
// and EncodeToPNG writes a blank PNG of its size.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D needs a positive width and height.");
            }
            this.width = width;
            this.height = height;
        }

        /// <summary>Uploads pixel changes; there is no GPU copy here.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Copies a block from RenderTexture.active (the screen when none is active). Nothing is rendered, so the
        /// copied pixels are blank like this texture's; a block outside either is an error, as in Unity.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int sourceWidth = from != null ? from.width : Screen.width;
            int sourceHeight = from != null ? from.height : Screen.height;
            if (source.xMin < 0f || source.yMin < 0f || source.xMax > sourceWidth || source.yMax > sourceHeight)
            {
                Debug.LogError("Trying to read pixel out of bounds");
                return;
            }
            if (destX < 0 || destY < 0 || destX + source.width > width || destY + source.height > height)
            {
                Debug.LogError("Trying to write pixel out of bounds");
            }
        }

        /// <summary>A PNG (8-bit RGBA) of this texture's size, with every pixel blank.</summary>
        public byte[] EncodeToPNG()
        {
            return PngWriter.Blank(width, height);
        }
    }
}
