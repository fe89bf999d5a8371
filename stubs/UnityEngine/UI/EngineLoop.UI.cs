// Stand-in driver (no Unity counterpart): EngineLoop.Click, a press and release of the left mouse button on one object.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        // Presses the left button over the target, runs a frame, releases, runs another frame. A UI object (one with a
        // RectTransform) is pressed at the centre of its screen rectangle and gets pointer-down, then pointer-up and
        // pointer-click, each sent to the nearest object from the target upwards that handles it. A world object is
        // pressed at Camera.main's screen point of its position and, if it has a Collider2D, gets OnMouseDown, then
        // OnMouseUp and OnMouseUpAsButton. Returns false, doing nothing, when the target is missing or inactive.
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }

            RectTransform rectTransform = target.transform as RectTransform;
            bool isUI = rectTransform != null;
            Vector3 screenPoint;
            if (isUI)
            {
                screenPoint = UIScreenRect.Centre(rectTransform);
            }
            else
            {
                Camera camera = Camera.main;
                screenPoint = camera != null ? camera.WorldToScreenPoint(target.transform.position) : target.transform.position;
                screenPoint.z = 0f;
            }
            Collider2D collider = isUI ? null : target.GetComponent<Collider2D>();
            bool hasCollider = collider != null && collider.enabled;

            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = screenPoint;

            Input.SetMousePosition(screenPoint);
            Input.SetMouseButton(0, true);
            Frame();
            if (isUI)
            {
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
            }
            else if (hasCollider && target != null)
            {
                target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }

            Input.SetMouseButton(0, false);
            if (isUI)
            {
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(eventData));
                Send<IPointerClickHandler>(target, h => h.OnPointerClick(eventData));
            }
            else if (hasCollider && target != null)
            {
                target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
            Frame();
            return true;
        }

        // Finds the first object from the target up its parents that has an active and enabled handler of T and
        // calls every such handler on that object, as the UI event system does.
        private static void Send<T>(GameObject target, System.Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
                {
                    T handler = behaviour as T;
                    if (handler != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        handlers.Add(handler);
                    }
                }
                if (handlers.Count > 0)
                {
                    foreach (T handler in handlers)
                    {
                        call(handler);
                    }
                    return;
                }
            }
        }
    }
}
