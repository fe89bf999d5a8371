// Stand-in for DOTween's easing curves: maps a linear progress 0..1 to an eased one.
using UnityEngine;

namespace DG.Tweening
{
    internal static class Easing
    {
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t, bool isSequence)
        {
            if (ease == Ease.Unset)
            {
                ease = isSequence ? Ease.Linear : Ease.OutQuad;
            }
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case Ease.OutSine:
                    return Mathf.Sin(t * Mathf.PI * 0.5f);
                case Ease.InOutSine:
                    return 0.5f * (1f - Mathf.Cos(t * Mathf.PI));
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                {
                    float u = 1f - t;
                    return 1f - u * u * u;
                }
                case Ease.InOutCubic:
                {
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    float u = 1f - t;
                    return 1f - 4f * u * u * u;
                }
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return 1f + u * u * ((BackOvershoot + 1f) * u + BackOvershoot);
                }
                case Ease.InOutBack:
                {
                    float s = BackOvershoot * 1.525f;
                    if (t < 0.5f)
                    {
                        float a = 2f * t;
                        return 0.5f * a * a * ((s + 1f) * a - s);
                    }
                    float b = 2f * t - 2f;
                    return 0.5f * (b * b * ((s + 1f) * b + s) + 2f);
                }
                default:
                    return t;
            }
        }
    }
}
