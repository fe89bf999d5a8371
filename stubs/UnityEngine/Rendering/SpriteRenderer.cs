// Stand-in for UnityEngine's SpriteRenderer: the sprite and tint it draws; its bounds are the sprite's rectangle
// in units (pixels / pixelsPerUnit) around the pivot, taken through the transform.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        internal override bool GetWorldBox(out Vector2 min, out Vector2 max)
        {
            if (sprite == null)
            {
                min = max = Vector2.zero;
                return false;
            }
            float w = sprite.rect.width / sprite.pixelsPerUnit;
            float h = sprite.rect.height / sprite.pixelsPerUnit;
            float left = -sprite.NormalizedPivot.x * w;
            float bottom = -sprite.NormalizedPivot.y * h;
            Vector2[] corners =
            {
                new Vector2(left, bottom), new Vector2(left + w, bottom),
                new Vector2(left + w, bottom + h), new Vector2(left, bottom + h)
            };
            return BoxOfLocal(corners, out min, out max);
        }
    }
}
