// Stand-in for DOTween's Tween: the shared timeline (delay, loops, ease, callbacks, play state) of tweeners and sequences.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Callback of a tween or a sequence.</summary>
    public delegate void TweenCallback();

    /// <summary>
    /// A tween's timeline: a delay, then one cycle repeated for each loop. It is stepped by
    /// DOTween's frame hook while it plays, or placed by its parent sequence when nested.
    /// </summary>
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onComplete;

        internal bool isActive = true;
        internal bool isNested;
        internal bool isPlaying = true;
        internal int bornFrame;

        // Time on the tween's own timeline (delay included) and the state last rendered.
        internal float elapsed;
        private bool _started;
        private bool _atEnd;
        private float _renderedTime;
        private int _renderedIncrement;
        private int _renderedLoop = -1;

        internal Tween()
        {
            DOTween.Register(this);
        }

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract float CycleDuration { get; }

        internal virtual bool IsSequence
        {
            get { return false; }
        }

        /// <summary>Captures the start values, the first time the tween's time passes its delay.</summary>
        internal abstract void Startup();

        /// <summary>Shows one cycle at eased progress; increment counts whole runs to add (Incremental).</summary>
        internal abstract void RenderCycle(float easedProgress, int incrementalLoops, int inheritedIncrement);

        /// <summary>True when the object the tween drives was destroyed.</summary>
        internal abstract bool TargetLost();

        internal abstract bool HasTarget(Object target);

        /// <summary>Loop count; an infinite loop inside a sequence plays once.</summary>
        internal int LoopCount
        {
            get { return loops < 0 && isNested ? 1 : loops; }
        }

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float FullDuration
        {
            get
            {
                int count = LoopCount;
                if (count < 0)
                {
                    return float.PositiveInfinity;
                }
                return delay + Mathf.Max(0f, CycleDuration) * count;
            }
        }

        /// <summary>How many full changes (end - start) one whole run leaves behind.</summary>
        internal int FinalSpan
        {
            get
            {
                int count = LoopCount < 0 ? 1 : LoopCount;
                switch (loopType)
                {
                    case LoopType.Yoyo:
                        return count % 2;
                    case LoopType.Incremental:
                        return count;
                    default:
                        return 1;
                }
            }
        }

        #region Control

        /// <summary>Stops the tween for good. Tweens nested in a sequence are controlled by it.</summary>
        public void Kill()
        {
            if (!isActive || isNested)
            {
                return;
            }
            isActive = false;
            isPlaying = false;
            DOTween.Unregister(this);
        }

        /// <summary>Back to the start values and plays again.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (!isActive || isNested)
            {
                return;
            }
            elapsed = includeDelay ? 0f : delay;
            Goto(elapsed, 0);
            isPlaying = true;
        }

        /// <summary>Length without the delay: one loop, or every loop (infinite for endless loops).</summary>
        public float Duration(bool includeLoops = true)
        {
            float cycle = Mathf.Max(0f, CycleDuration);
            if (!includeLoops)
            {
                return cycle;
            }
            if (loops < 0)
            {
                return float.PositiveInfinity;
            }
            return cycle * loops;
        }

        #endregion

        /// <summary>Back to the start values, paused (DOTween.RewindAll).</summary>
        internal void Rewind(bool includeDelay)
        {
            elapsed = includeDelay ? 0f : delay;
            Goto(elapsed, 0);
            isPlaying = false;
        }

        /// <summary>One frame of a top-level tween. OnComplete fires once when the last loop ends.</summary>
        internal void Step(float deltaTime)
        {
            elapsed = Mathf.Min(elapsed + deltaTime, FullDuration);
            Goto(elapsed, 0);
            if (!isActive || !isPlaying || !_atEnd)
            {
                return;
            }
            isPlaying = false;
            if (autoKill)
            {
                Kill();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Shows the state at the given time of this tween's timeline. A negative time is before the
        /// tween's place in its sequence: a tween that already ran goes back to its start values.
        /// </summary>
        internal void Goto(float time, int inheritedIncrement)
        {
            if (time < 0f)
            {
                time = -1f;
            }
            time = Mathf.Min(time, FullDuration);
            if (_started && time == _renderedTime && inheritedIncrement == _renderedIncrement)
            {
                return;
            }
            _renderedTime = time;
            _renderedIncrement = inheritedIncrement;
            bool wasAtEnd = _atEnd;

            if (time < 0f || time < delay)
            {
                _atEnd = false;
                _renderedLoop = -1;
                if (_started)
                {
                    Render(0, 0f, inheritedIncrement);
                }
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }

            int count = LoopCount;
            float cycle = Mathf.Max(0f, CycleDuration);
            float local = time - delay;
            int loop;
            float progress;
            if (cycle <= 0f)
            {
                loop = count > 0 ? count - 1 : 0;
                progress = 1f;
            }
            else
            {
                loop = (int)(local / cycle);
                progress = (local - loop * cycle) / cycle;
                if (count >= 0 && loop >= count)
                {
                    loop = count - 1;
                    progress = 1f;
                }
            }
            _atEnd = count >= 0 && time >= FullDuration;
            // A frame that crosses into a later loop first finishes the loop it was in, so the
            // callbacks at the end of that loop still fire.
            if (_renderedLoop >= 0 && loop > _renderedLoop)
            {
                Render(_renderedLoop, 1f, inheritedIncrement);
                if (!isActive)
                {
                    return;
                }
            }
            _renderedLoop = loop;
            Render(loop, progress, inheritedIncrement);

            if (isNested && _atEnd && !wasAtEnd && onComplete != null)
            {
                onComplete();
            }
        }

        private void Render(int loop, float progress, int inheritedIncrement)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            float eased = Easing.Evaluate(ease, progress, IsSequence);
            int incrementalLoops = loopType == LoopType.Incremental ? loop : 0;
            RenderCycle(eased, incrementalLoops, inheritedIncrement);
        }
    }
}
