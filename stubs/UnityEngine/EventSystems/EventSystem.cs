// Stand-in for UnityEngine.EventSystems' EventSystem: the current one, and the UI raycast that finds what lies under the pointer.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in the order they were enabled; the first is the current one.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        // The drag part of the input module Unity keeps beside the event system: a left press on the UI picks the
        // nearest drag handler up from the topmost object hit; once the pointer moves it gets OnBeginDrag (at the
        // press point) and OnDrag each frame, and OnEndDrag on release. Presses and clicks are left to EngineLoop.Click.
        private GameObject m_DragTarget;
        private Vector2 m_PressPosition;
        private bool m_Dragging;

        private void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                PointerEventData press = NewPointer(position);
                List<RaycastResult> results = new List<RaycastResult>();
                RaycastAll(press, results);
                m_DragTarget = results.Count > 0 ? FindHandler<IDragHandler>(results[0].gameObject) : null;
                m_PressPosition = position;
                m_Dragging = false;
            }
            if (m_DragTarget == null)
            {
                return;
            }
            if (Input.GetMouseButton(0) && (m_Dragging || position != m_PressPosition))
            {
                if (!m_Dragging)
                {
                    m_Dragging = true;
                    PointerEventData begin = NewPointer(m_PressPosition);
                    Send<IBeginDragHandler>(m_DragTarget, h => h.OnBeginDrag(begin));
                }
                PointerEventData drag = NewPointer(position);
                Send<IDragHandler>(m_DragTarget, h => h.OnDrag(drag));
            }
            else if (!Input.GetMouseButton(0))
            {
                if (m_Dragging)
                {
                    PointerEventData end = NewPointer(position);
                    Send<IEndDragHandler>(m_DragTarget, h => h.OnEndDrag(end));
                }
                m_DragTarget = null;
                m_Dragging = false;
            }
        }

        private PointerEventData NewPointer(Vector2 position)
        {
            return new PointerEventData(this) { position = position };
        }

        private static GameObject FindHandler<T>(GameObject from) where T : class, IEventSystemHandler
        {
            for (Transform t = from.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() is MonoBehaviour handler && handler.enabled)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static void Send<T>(GameObject target, System.Action<T> call) where T : class, IEventSystemHandler
        {
            T handler = target.GetComponent<T>();
            if (handler != null)
            {
                call(handler);
            }
        }

        // Reports the active UI objects whose screen rectangle holds eventData.position, topmost first. A UI object is
        // an active RectTransform under an enabled Canvas that has an enabled Graphic with raycastTarget or an enabled
        // Selectable. Canvases stack by sortingOrder (a nested canvas keeps its parent's unless overrideSorting); inside
        // one order, whatever is drawn later is on top: children over their parent, later siblings over earlier ones.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Hit> hits = new List<Hit>();
            int drawIndex = 0;
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                if (canvas == null || !canvas.gameObject.activeInHierarchy || HasCanvasAbove(canvas.transform))
                {
                    continue;
                }
                Collect(canvas.transform, canvas.sortingOrder, eventData.position, hits, ref drawIndex);
            }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.drawIndex.CompareTo(a.drawIndex));
            foreach (Hit hit in hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = hit.gameObject });
            }
        }

        private struct Hit
        {
            public GameObject gameObject;
            public int order;
            public int drawIndex;
        }

        private static bool HasCanvasAbove(Transform transform)
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Collect(Transform node, int order, Vector2 point, List<Hit> hits, ref int drawIndex)
        {
            GameObject go = node.gameObject;
            if (!go.activeSelf)
            {
                return;
            }
            Canvas canvas = node.GetComponent<Canvas>();
            if (canvas != null)
            {
                if (!canvas.enabled)
                {
                    return;
                }
                if (canvas.overrideSorting)
                {
                    order = canvas.sortingOrder;
                }
            }
            RectTransform rectTransform = node as RectTransform;
            if (rectTransform != null && IsRaycastTarget(go) && UIScreenRect.Contains(rectTransform, point))
            {
                hits.Add(new Hit { gameObject = go, order = order, drawIndex = drawIndex });
            }
            drawIndex++;
            for (int i = 0; i < node.childCount; i++)
            {
                Collect(node.GetChild(i), order, point, hits, ref drawIndex);
            }
        }

        private static bool IsRaycastTarget(GameObject go)
        {
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget)
            {
                return true;
            }
            Selectable selectable = go.GetComponent<Selectable>();
            return selectable != null && selectable.enabled;
        }
    }
}
