// Stand-in for DOTween's Sequence: tweens and callbacks placed on one timeline that plays them in turn.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        // Kept in order of start time.
        private readonly List<Item> _items = new List<Item>();
        private float _length;
        private float _lastStart;

        internal Sequence()
        {
        }

        internal override float CycleDuration
        {
            get { return _length; }
        }

        internal override bool IsSequence
        {
            get { return true; }
        }

        #region Building

        /// <summary>Adds the tween at the end of the timeline.</summary>
        public Sequence Append(Tween t)
        {
            if (Adopt(t))
            {
                _lastStart = _length;
                Insert(new Item { start = _length, tween = t });
                _length += t.FullDuration;
            }
            return this;
        }

        /// <summary>Adds the tween at the same start as the last one added.</summary>
        public Sequence Join(Tween t)
        {
            if (Adopt(t))
            {
                Insert(new Item { start = _lastStart, tween = t });
                _length = Mathf.Max(_length, _lastStart + t.FullDuration);
            }
            return this;
        }

        /// <summary>Adds the tween at the start, pushing everything else back by its length.</summary>
        public Sequence Prepend(Tween t)
        {
            if (Adopt(t))
            {
                float shift = t.FullDuration;
                foreach (Item item in _items)
                {
                    item.start += shift;
                }
                _items.Insert(0, new Item { start = 0f, tween = t });
                _lastStart = 0f;
                _length += shift;
            }
            return this;
        }

        /// <summary>Calls back when the timeline reaches its current end.</summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null)
            {
                Insert(new Item { start = _length, callback = callback });
            }
            return this;
        }

        private bool Adopt(Tween t)
        {
            if (t == null || t == this || t.isNested || !t.isActive)
            {
                return false;
            }
            t.isNested = true;
            DOTween.Unregister(t);
            return true;
        }

        private void Insert(Item item)
        {
            int index = _items.Count;
            while (index > 0 && _items[index - 1].start > item.start)
            {
                index--;
            }
            _items.Insert(index, item);
        }

        #endregion

        internal override void Startup()
        {
        }

        internal override bool TargetLost()
        {
            foreach (Item item in _items)
            {
                if (item.tween != null && item.tween.TargetLost())
                {
                    return true;
                }
            }
            return false;
        }

        internal override bool HasTarget(Object target)
        {
            return false;
        }

        internal override void RenderCycle(float easedProgress, int incrementalLoops, int inheritedIncrement)
        {
            float position = Mathf.Clamp01(easedProgress) * _length;
            int increment = inheritedIncrement * FinalSpan + incrementalLoops;

            // What lies after the position goes back to its start, latest first, so that the
            // earliest start value is the one left on a shared property.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                Item item = _items[i];
                if (item.start <= position)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    item.tween.Goto(position - item.start, increment);
                }
                else
                {
                    item.fired = false;
                }
            }
            // What was reached plays forward in order.
            for (int i = 0; i < _items.Count && isActive; i++)
            {
                Item item = _items[i];
                if (item.start > position)
                {
                    break;
                }
                if (item.tween != null)
                {
                    item.tween.Goto(position - item.start, increment);
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    item.callback();
                }
            }
        }
    }
}
