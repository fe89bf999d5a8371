// Stand-in for UnityEngine's Renderer: holds whether it draws, its material and its sorting; bounds is the
// world box of what it draws (the subclasses give it).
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

        /// <summary>The world axis-aligned box of what is drawn; a point at the transform when nothing is.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 min;
                Vector2 max;
                if (!GetWorldBox(out min, out max))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector2 center = (min + max) * 0.5f;
                return new Bounds(new Vector3(center.x, center.y, transform.position.z),
                    new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        internal virtual bool GetWorldBox(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            return false;
        }

        /// <summary>The box around local-plane points taken to world space.</summary>
        internal bool BoxOfLocal(Vector2[] local, out Vector2 min, out Vector2 max)
        {
            Vector2[] world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++)
            {
                world[i] = Shape2D.ToWorld(transform, local[i]);
            }
            Shape2D.Box(new System.Collections.Generic.List<Vector2[]> { world }, out min, out max);
            return local.Length > 0;
        }
    }
}
