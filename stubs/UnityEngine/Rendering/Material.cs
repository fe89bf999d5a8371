// Stand-in for UnityEngine's Material: a shader with the settings src gives it (main texture, colour); copying a
// material copies them.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
            color = Color.white;
        }

        /// <summary>A copy of the source's shader and settings (a null source gives a blank material).</summary>
        public Material(Material source)
        {
            name = string.Empty;
            color = Color.white;
            if (source == null)
            {
                return;
            }
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Color color { get; set; }

        // Nothing is drawn and nothing reads the scale back, so it is not kept.
        public void SetTextureScale(string name, Vector2 value)
        {
        }
    }
}
