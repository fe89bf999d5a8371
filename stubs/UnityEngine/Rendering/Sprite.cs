// Stand-in for UnityEngine's Sprite: a rectangle of a texture with a pivot, at 100 pixels per world unit.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Vector2 m_NormalizedPivot;

        private Sprite()
        {
        }

        /// <summary>The pivot is given as a fraction of the rectangle, (0.5, 0.5) being its centre.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.m_NormalizedPivot = pivot;
            sprite.pixelsPerUnit = 100f;
            return sprite;
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public float pixelsPerUnit { get; private set; }

        /// <summary>The pivot as a fraction of the rectangle (the renderers place the sprite with it).</summary>
        internal Vector2 NormalizedPivot
        {
            get { return m_NormalizedPivot; }
        }
    }
}
