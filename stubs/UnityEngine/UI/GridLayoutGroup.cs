// Stand-in for UnityEngine.UI's GridLayoutGroup: places its children in rows of equal cells from the top left corner.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        private Vector2 m_Spacing = Vector2.zero;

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

        protected override string SettingsKey()
        {
            return m_CellSize.x + "," + m_CellSize.y + "," + m_Spacing.x + "," + m_Spacing.y;
        }

        // As many cells across as the width holds (at least one), filled row by row from the top left corner of the
        // group's rectangle; each child is sized to a cell. The stand-in's anchoredPosition is the child's offset from
        // the group's pivot, so the cells land where Unity draws them.
        protected override void SetLayout(RectTransform rectTransform, List<RectTransform> children)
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
