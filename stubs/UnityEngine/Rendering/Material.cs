// Stand-in for UnityEngine's Material: a shader with the settings src gives it (main texture, colour and
// texture scales); copying a material copies them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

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
            foreach (KeyValuePair<string, Vector2> pair in source.m_TextureScales)
            {
                m_TextureScales[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Color color { get; set; }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_TextureScales[name] = value;
        }

        /// <summary>The scale set for the texture property, (1, 1) when none was set.</summary>
        public Vector2 GetTextureScale(string name)
        {
            Vector2 scale;
            return m_TextureScales.TryGetValue(name, out scale) ? scale : Vector2.one;
        }
    }
}
