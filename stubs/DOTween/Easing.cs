// Stand-in for DOTween's easing curves: maps a linear progress 0..1 to an eased one.
using UnityEngine;

namespace DG.Tweening
{
    internal static class Easing
    {
        /// <summary>
        /// Back curves use a fixed overshoot here, while DOTween lets each tween set its own.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t, bool isSequence)
        {
            if (ease == Ease.Unset)
            {
                ease = isSequence ? Ease.Linear : Ease.OutQuad;
            }
            switch (ease)
            {
                case Ease.InOutSine:
                    return 0.5f * (1f - Mathf.Cos(t * Mathf.PI));
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return 1f + u * u * ((BackOvershoot + 1f) * u + BackOvershoot);
                }
                default:
                    return t;
            }
        }
    }
}
