// Stand-in for UnityEngine.UI's ScrollRect: a viewport whose content follows the pointer while dragged.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The content follows the pointer with no movement-type limits, elasticity or inertia as in
    /// Unity's ScrollRect, and OnEndDrag only stops the drag.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private bool m_Dragging;

        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null)
            {
                return;
            }
            m_PointerStart = eventData.position;
            m_ContentStart = content.anchoredPosition;
            m_Dragging = true;
        }

        // The content moves by the pointer's travel since the drag began, in the content's own units.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || content == null)
            {
                return;
            }
            Vector3 scale = content.parent != null ? content.parent.lossyScale : Vector3.one;
            Vector2 travel = eventData.position - m_PointerStart;
            if (scale.x != 0f)
            {
                travel.x /= scale.x;
            }
            if (scale.y != 0f)
            {
                travel.y /= scale.y;
            }
            content.anchoredPosition = m_ContentStart + travel;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }
    }
}
