// Stand-in for UnityEngine's RenderTexture: a render target of a given size, and the one pixels are read from.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The target that Texture2D.ReadPixels reads from; null means the screen.</summary>
        public static RenderTexture active { get; set; }
    }
}
