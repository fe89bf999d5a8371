// Stand-in driver (no Unity counterpart): EngineLoop.Click, a press and release of a mouse button on one object; and,
// as the engine does every frame, the mouse messages to the world object under the pointer.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static GameObject s_MousePressed;
        private static GameObject s_Clicked;

        // Presses the button (0 left, 1 right) over the target, runs a frame, releases, runs another frame. A UI object
        // (one with a RectTransform) is pressed at the centre of its screen rectangle and, for the left button, gets
        // pointer-down, then pointer-up and pointer-click, each sent to the nearest object from the target upwards that
        // handles it. A world object is pressed at Camera.main's screen point of its position and is the one the frame
        // loop's mouse messages go to (RunMouseEvents), whatever else lies there. Returns false, doing nothing, when
        // the target is missing or inactive.
        public static bool Click(GameObject target, int button = 0)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }

            RectTransform rectTransform = target.transform as RectTransform;
            bool isUI = rectTransform != null && button == 0;
            Vector3 screenPoint;
            if (rectTransform != null)
            {
                screenPoint = UIScreenRect.Centre(rectTransform);
            }
            else
            {
                Camera camera = Camera.main;
                screenPoint = camera != null ? camera.WorldToScreenPoint(target.transform.position) : target.transform.position;
                screenPoint.z = 0f;
                s_Clicked = target;
            }

            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = screenPoint;

            Input.SetMousePosition(screenPoint);
            Input.SetMouseButton(button, true);
            Frame();
            if (isUI)
            {
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
            }

            Input.SetMouseButton(button, false);
            if (isUI)
            {
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(eventData));
                Send<IPointerClickHandler>(target, h => h.OnPointerClick(eventData));
            }
            Frame();
            s_Clicked = null;
            return true;
        }

        // After the physics step, to the object whose enabled Collider2D is under the pointer (the nearest to the
        // camera): OnMouseDown when the left button goes down, and OnMouseOver every frame. The object pressed gets
        // OnMouseDrag every frame while the button stays down, then OnMouseUp, and OnMouseUpAsButton when the button
        // is released over it.
        private static void RunMouseEvents()
        {
            Camera camera = Camera.main;
            GameObject over = null;
            if (s_Clicked != null)
            {
                Collider2D collider = s_Clicked.GetComponent<Collider2D>();
                over = collider != null && collider.enabled ? s_Clicked : null;
            }
            else if (camera != null)
            {
                float nearest = float.PositiveInfinity;
                foreach (RaycastHit2D hit in Physics2D.RaycastAll(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.PositiveInfinity))
                {
                    if (hit.collider.transform.position.z < nearest)
                    {
                        nearest = hit.collider.transform.position.z;
                        over = hit.collider.gameObject;
                    }
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                s_MousePressed = over;
                over?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButton(0))
            {
                s_MousePressed?.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            }
            else if (s_MousePressed != null)
            {
                GameObject pressed = s_MousePressed;
                s_MousePressed = null;
                pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (pressed == over)
                {
                    pressed.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (over != null && over.activeInHierarchy)
            {
                over.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Finds the first object from the target up its parents that has an active and enabled handler of T and
        // calls every such handler on that object, as the UI event system does: an exception is logged and the rest go on.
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
                        try
                        {
                            call(handler);
                        }
                        catch (System.Exception e)
                        {
                            Report(e);
                        }
                    }
                    return;
                }
            }
        }
    }
}
