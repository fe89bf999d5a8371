// Stand-in helper (no Unity counterpart): where a UI object lies on screen, for EventSystem.RaycastAll and EngineLoop.Click.
namespace UnityEngine.EventSystems
{
    // The canvases are taken as Screen Space Overlay: world units are screen pixels. A RectTransform's rectangle is
    // placed by its pivot on transform.position and sized sizeDelta times the scale it has in the world.
    internal static class UIScreenRect
    {
        public static Rect Of(RectTransform rectTransform)
        {
            Vector3 scale = rectTransform.lossyScale;
            float width = rectTransform.sizeDelta.x * Mathf.Abs(scale.x);
            float height = rectTransform.sizeDelta.y * Mathf.Abs(scale.y);
            Vector3 position = rectTransform.position;
            Vector2 pivot = rectTransform.pivot;
            return new Rect(position.x - pivot.x * width, position.y - pivot.y * height, width, height);
        }

        public static Vector2 Centre(RectTransform rectTransform)
        {
            return Of(rectTransform).center;
        }

        public static bool Contains(RectTransform rectTransform, Vector2 point)
        {
            return Of(rectTransform).Contains(point);
        }
    }
}
