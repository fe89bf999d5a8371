// Stand-in for UnityEngine.UI's Image: shows a sprite, with a fill amount and an optional material.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public Material material { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rectangle to the sprite's pixel size, scaled by the canvas's 100 reference pixels per unit over the
        // sprite's pixels per unit.
        public void SetNativeSize()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (sprite == null || rectTransform == null)
            {
                return;
            }
            Rect rect = sprite.rect;
            float scale = sprite.pixelsPerUnit > 0f ? 100f / sprite.pixelsPerUnit : 1f;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(rect.width * scale, rect.height * scale);
        }
    }
}
