// Stand-in for UnityEngine.UI's LayoutGroup: a component that places its active children once they or its settings change.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        // What the last layout was made from; a layout is redone when this changes (Unity rebuilds a dirty layout
        // before drawing). Null forces the next one.
        private string m_LastLayoutKey;
        private readonly List<RectTransform> m_LastChildren = new List<RectTransform>();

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

        protected abstract void SetLayout(RectTransform rectTransform, List<RectTransform> children);

        protected abstract string SettingsKey();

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
            string layoutKey = SettingsKey() + "|" + rectTransform.rect.width + "," + rectTransform.rect.height;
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
    }
}
