// Stand-in for the engine's immediate-mode GUI pass: after LateUpdate, each mouse event of the frame (left button
// pressed, moved while held, released) is handed to the OnGUI of every active and enabled script, with Event.current
// set to it (GUI space: y pointing down from the top of the screen).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static Vector3 s_GuiMousePosition;

        private static void RunGUI()
        {
            List<EventType> events = new List<EventType>();
            if (Input.GetMouseButtonDown(0))
            {
                events.Add(EventType.MouseDown);
            }
            else if (Input.GetMouseButton(0) && Input.mousePosition != s_GuiMousePosition)
            {
                events.Add(EventType.MouseDrag);
            }
            if (Input.GetMouseButtonUp(0))
            {
                events.Add(EventType.MouseUp);
            }
            s_GuiMousePosition = Input.mousePosition;
            if (events.Count == 0)
            {
                return;
            }

            List<KeyValuePair<MonoBehaviour, MethodInfo>> receivers = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                MethodInfo onGui = FindMethod(behaviour.GetType(), "OnGUI", 0);
                if (onGui != null)
                {
                    receivers.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(behaviour, onGui));
                }
            }
            Vector2 guiPosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            foreach (EventType type in events)
            {
                Event.current = new Event { type = type, mousePosition = guiPosition };
                foreach (KeyValuePair<MonoBehaviour, MethodInfo> receiver in receivers)
                {
                    MonoBehaviour behaviour = receiver.Key;
                    if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        Call(behaviour, receiver.Value, null);
                    }
                }
            }
            Event.current = null;
        }
    }
}
