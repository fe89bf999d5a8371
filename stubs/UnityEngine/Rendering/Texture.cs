// Stand-in for UnityEngine's Texture: the base of image assets, with their size in pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }
}
