// Stand-in for UnityEngine's Renderer: holds whether it draws, its material and its sorting.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's material; a renderer that has none gets a default one on first read.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(Shader.Find("Sprites/Default"));
                    m_Material.name = "Default-Material";
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }
}
