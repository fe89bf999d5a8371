// Stand-in for DOTween's static DOTween class: creates sequences and DOTween.To tweens, and plays every tween on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();

        /// <summary>An empty sequence, to fill with Append, Join, Prepend and AppendCallback.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Drives any float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped);
        }

        /// <summary>Every tween back to its start values, paused.</summary>
        public static int RewindAll(bool includeDelay = true)
        {
            int count = 0;
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (!tween.isActive)
                {
                    continue;
                }
                if (tween.TargetLost())
                {
                    tween.Kill();
                    continue;
                }
                tween.Rewind(includeDelay);
                count++;
            }
            return count;
        }

        #region Tween list and frame loop

        internal static void Register(Tween tween)
        {
            tween.bornFrame = Time.frameCount;
            s_tweens.Add(tween);
            // Removing first keeps exactly one subscription.
            EngineLoop.Updating -= OnUpdating;
            EngineLoop.Updating += OnUpdating;
        }

        internal static void Unregister(Tween tween)
        {
            s_tweens.Remove(tween);
        }

        /// <summary>Kills the top-level tweens that drive the given object.</summary>
        internal static int KillTweensOf(UnityEngine.Object target)
        {
            int count = 0;
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (tween.isActive && tween.HasTarget(target))
                {
                    tween.Kill();
                    count++;
                }
            }
            return count;
        }

        private static void OnUpdating()
        {
            int frame = Time.frameCount;

            ExceptionDispatchInfo error = null;
            foreach (Tween tween in s_tweens.ToArray())
            {
                // A tween plays from the frame after the one that created it.
                if (!tween.isActive || tween.bornFrame >= frame)
                {
                    continue;
                }
                if (tween.TargetLost())
                {
                    tween.Kill();
                    continue;
                }
                if (!tween.isPlaying)
                {
                    continue;
                }
                try
                {
                    tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    // A failing callback does not stop the other tweens; the first error is
                    // passed on to the engine loop once they all stepped.
                    if (error == null)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                }
            }
            if (error != null)
            {
                error.Throw();
            }
        }

        #endregion
    }
}
