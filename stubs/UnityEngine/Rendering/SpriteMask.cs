// Stand-in for UnityEngine's SpriteMask: the sprite whose shape masks other sprites.
namespace UnityEngine
{
    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
