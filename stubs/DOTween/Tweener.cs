// Stand-in for DOTween's Tweener: a tween that drives one value of an object from a start to an end.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        internal readonly float duration;

        internal Tweener(float duration)
        {
            this.duration = duration;
        }

        internal override float CycleDuration
        {
            get { return duration; }
        }

        /// <summary>
        /// Plays backwards: the given end becomes the start, the current value the end, and the
        /// object jumps to the start at once.
        /// </summary>
        public abstract Tweener From();
    }

    /// <summary>
    /// Drives a value through a getter and a setter. The start is read when the tween starts
    /// (after its delay); evaluate gives the value at a progress that may pass 1 (overshooting
    /// eases, incremental loops).
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly UnityEngine.Object _target;
        private readonly bool _hasTarget;
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _evaluate;
        private readonly Func<T, T, T> _prepareEnd;
        private T _start;
        private T _end;
        private bool _startFixed;

        internal ValueTweener(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue,
            float duration, Func<T, T, float, T> evaluate, Func<T, T, T> prepareEnd = null)
            : base(duration)
        {
            _target = target;
            _hasTarget = !ReferenceEquals(target, null);
            _getter = getter;
            _setter = setter;
            _end = endValue;
            _evaluate = evaluate;
            _prepareEnd = prepareEnd;
        }

        internal override bool TargetLost()
        {
            return _hasTarget && _target == null;
        }

        internal override bool HasTarget(UnityEngine.Object target)
        {
            return _hasTarget && ReferenceEquals(_target, target);
        }

        public override Tweener From()
        {
            if (TargetLost())
            {
                return this;
            }
            T current = _getter();
            _start = _end;
            _end = current;
            _startFixed = true;
            _setter(_start);
            return this;
        }

        internal override void Startup()
        {
            if (TargetLost())
            {
                return;
            }
            if (!_startFixed)
            {
                _start = _getter();
                _startFixed = true;
            }
            if (_prepareEnd != null)
            {
                _end = _prepareEnd(_start, _end);
            }
        }

        internal override void RenderCycle(float easedProgress, int incrementalLoops, int inheritedIncrement)
        {
            if (TargetLost())
            {
                return;
            }
            float x = easedProgress + incrementalLoops + inheritedIncrement * FinalSpan;
            _setter(_evaluate(_start, _end, x));
        }
    }
}
