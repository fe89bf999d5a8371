// Stand-in for UnityEngine's SpriteRenderer: the sprite and tint it draws; its bounds are the sprite's rectangle
// in units (pixels / pixelsPerUnit) around the pivot, taken through the transform.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the sprite and tint a sprite renderer draws; its bounds box the sprite's rectangle, in
    /// units around its pivot, after the transform maps each corner.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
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
                for (int i = 0; i < corners.Length; i++)
                {
                    corners[i] = Shape2D.ToWorld(transform, corners[i]);
                }
                Vector2 min;
                Vector2 max;
                Shape2D.Box(new List<Vector2[]> { corners }, out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}
