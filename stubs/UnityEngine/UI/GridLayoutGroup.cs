// Stand-in for UnityEngine.UI's GridLayoutGroup: places its active children in rows of equal cells from the top left
// corner, again whenever they or its settings change.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        private Vector2 m_Spacing = Vector2.zero;

        // What the last layout was made from; a layout is redone when this changes (Unity rebuilds a dirty layout
        // before drawing). Null forces the next one.
        private string m_LastLayoutKey;
        private readonly List<RectTransform> m_LastChildren = new List<RectTransform>();

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_LastLayoutKey = null;
            EngineLoop.Updating -= OnFrame;
            EngineLoop.Updating += OnFrame;
        }

        protected override void OnDisable()
        {
            EngineLoop.Updating -= OnFrame;
            base.OnDisable();
        }

        private void OnFrame()
        {
            if (this == null)
            {
                EngineLoop.Updating -= OnFrame;
                return;
            }
            RectTransform rectTransform = transform as RectTransform;
            if (!IsActive() || rectTransform == null)
            {
                return;
            }
            List<RectTransform> children = new List<RectTransform>();
            for (int i = 0; i < rectTransform.childCount; i++)
            {
                RectTransform child = rectTransform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                {
                    children.Add(child);
                }
            }
            string layoutKey = m_CellSize.x + "," + m_CellSize.y + "," + m_Spacing.x + "," + m_Spacing.y + "|"
                + rectTransform.rect.width + "," + rectTransform.rect.height;
            if (layoutKey == m_LastLayoutKey && SameChildren(children))
            {
                return;
            }
            m_LastLayoutKey = layoutKey;
            m_LastChildren.Clear();
            m_LastChildren.AddRange(children);
            SetLayout(rectTransform, children);
        }

        private bool SameChildren(List<RectTransform> children)
        {
            if (children.Count != m_LastChildren.Count)
            {
                return false;
            }
            for (int i = 0; i < children.Count; i++)
            {
                if (!ReferenceEquals(children[i], m_LastChildren[i]))
                {
                    return false;
                }
            }
            return true;
        }

        // As many cells across as the width holds (at least one), filled row by row from the top left corner of the
        // group's rectangle; each child is sized to a cell. The stand-in's anchoredPosition is the child's offset from
        // the group's pivot, so the cells land where Unity draws them.
        private void SetLayout(RectTransform rectTransform, List<RectTransform> children)
        {
            Rect area = rectTransform.rect;
            float stepX = m_CellSize.x + m_Spacing.x;
            float stepY = m_CellSize.y + m_Spacing.y;
            int columns = stepX <= 0f
                ? children.Count
                : Mathf.FloorToInt((area.width + m_Spacing.x + 0.001f) / stepX);
            columns = Mathf.Max(1, columns);
            for (int i = 0; i < children.Count; i++)
            {
                RectTransform child = children[i];
                int column = i % columns;
                int row = i / columns;
                child.sizeDelta = m_CellSize;
                Vector2 pivot = child.pivot;
                child.anchoredPosition = new Vector2(
                    area.xMin + column * stepX + m_CellSize.x * pivot.x,
                    area.yMax - row * stepY - m_CellSize.y * (1f - pivot.y));
            }
        }
    }
}
