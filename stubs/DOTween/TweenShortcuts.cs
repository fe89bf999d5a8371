// Stand-in for DOTween's shortcut extensions on Transform, RectTransform, Rigidbody2D, Image, Text, SpriteRenderer and Component.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenShortcuts
    {
        private static readonly System.Random s_shakeRandom = new System.Random(7);

        #region Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v,
                endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v,
                endValue, duration, Vector3.LerpUnclamped);
        }

        /// <summary>
        /// Moves the local position by an offset, adding only its own change each frame, so it
        /// blends with other moves on the same object. A zero offset is a plain wait.
        /// </summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return new ValueTweener<Vector3>(target, () => applied, v =>
            {
                target.localPosition += v - applied;
                applied = v;
            }, byValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, true, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Swings the local position toward punch and back, fading out, ending where it began.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato,
            float elasticity, bool snapping = false)
        {
            Tweener tween = new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = snapping ? Snap(v) : v, punch, duration,
                (start, amount, x) => start + PunchOffset(amount, x, vibrato, elasticity));
            return tween.SetEase(Ease.Linear);
        }

        /// <summary>Swings the local scale toward punch and back, fading out, ending where it began.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato,
            float elasticity)
        {
            Tweener tween = new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                punch, duration, (start, amount, x) => start + PunchOffset(amount, x, vibrato, elasticity));
            return tween.SetEase(Ease.Linear);
        }

        /// <summary>
        /// Jitters the local scale by up to strength, vibrato times, fading out and ending where it
        /// began. Randomness (0..180) varies the size of each jolt.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato,
            float randomness)
        {
            Vector3[] points = ShakePoints(strength, vibrato, randomness);
            Tweener tween = new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                Vector3.zero, duration, (start, unused, x) => start + PointOnPolyline(points, x));
            return tween.SetEase(Ease.Linear);
        }

        /// <summary>Moves the position from where it is through the waypoints, at even speed (Linear path).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType,
            PathMode pathMode, int resolution)
        {
            Vector3[] waypoints = (Vector3[])path.Clone();
            Vector3 last = waypoints.Length > 0 ? waypoints[waypoints.Length - 1] : Vector3.zero;
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, last,
                duration, (start, end, x) =>
                {
                    Vector3[] points = new Vector3[waypoints.Length + 1];
                    points[0] = start;
                    waypoints.CopyTo(points, 1);
                    return PointOnPolyline(points, x);
                });
        }

        #endregion

        #region Component

        /// <summary>Kills the tweens started on this object (not those nested in a sequence).</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.KillTweensOf(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                endValue, duration, Vector2.LerpUnclamped);
        }

        /// <summary>Moves the body by its transform's position.</summary>
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration)
        {
            return new ValueTweener<Vector2>(target, () => target.transform.position, v =>
            {
                Transform t = target.transform;
                t.position = new Vector3(v.x, v.y, t.position.z);
            }, endValue, duration, Vector2.LerpUnclamped);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.fillAmount, v => target.fillAmount = v,
                endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v,
                endValue, duration, LerpColor);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        /// <summary>
        /// Writes the new text over the old one, character by character. Rich text tags and the
        /// scramble mode are not treated specially.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled,
            ScrambleMode scrambleMode)
        {
            return new ValueTweener<string>(target, () => target.text, v => target.text = v,
                endValue ?? string.Empty, duration, RevealText);
        }

        #endregion

        #region Value helpers

        private static Tweener Rotation(Transform target, bool local, Vector3 endValue, float duration,
            RotateMode mode)
        {
            // The rotation goes through Euler angles, so a turn past 360 degrees is kept.
            return new ValueTweener<Vector3>(target,
                () => (local ? target.localRotation : target.rotation).eulerAngles,
                v =>
                {
                    if (local)
                    {
                        target.localRotation = Quaternion.Euler(v);
                    }
                    else
                    {
                        target.rotation = Quaternion.Euler(v);
                    }
                },
                endValue, duration, Vector3.LerpUnclamped,
                mode == RotateMode.Fast ? (System.Func<Vector3, Vector3, Vector3>)ShortestEnd : FullTurnEnd);
        }

        /// <summary>Fast: each axis turns the short way, by at most 180 degrees.</summary>
        private static Vector3 ShortestEnd(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y),
                start.z + DeltaAngle(start.z, end.z));
        }

        /// <summary>
        /// FastBeyond360: turns by the whole of end - start, with the start read as an angle in
        /// (-180, 180], so 720 from rest makes two turns.
        /// </summary>
        private static Vector3 FullTurnEnd(Vector3 start, Vector3 end)
        {
            return new Vector3(end.x + start.x - SignedAngle(start.x), end.y + start.y - SignedAngle(start.y),
                end.z + start.z - SignedAngle(start.z));
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = Mathf.Repeat(to - from, 360f);
            return delta > 180f ? delta - 360f : delta;
        }

        private static float SignedAngle(float angle)
        {
            float a = Mathf.Repeat(angle, 360f);
            return a > 180f ? a - 360f : a;
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t,
                a.a + (b.a - a.a) * t);
        }

        private static Vector3 Snap(Vector3 v)
        {
            return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
        }

        /// <summary>
        /// Offset of a punch at progress x: a sine of vibrato half-swings under a linear fade,
        /// zero at both ends. Elasticity scales the swings back past the start (0 none, 1 full).
        /// </summary>
        private static Vector3 PunchOffset(Vector3 punch, float x, int vibrato, float elasticity)
        {
            x = Mathf.Clamp01(x);
            float wave = Mathf.Sin(x * Mathf.Max(1, vibrato) * Mathf.PI);
            if (wave < 0f)
            {
                wave *= Mathf.Clamp01(elasticity);
            }
            return punch * (wave * (1f - x));
        }

        /// <summary>Offsets of a shake: from zero, vibrato fading jolts of alternating side, back to zero.</summary>
        private static Vector3[] ShakePoints(float strength, int vibrato, float randomness)
        {
            int count = Mathf.Max(1, vibrato);
            float spread = Mathf.Clamp01(randomness / 180f);
            Vector3[] points = new Vector3[count + 2];
            points[0] = Vector3.zero;
            for (int i = 1; i <= count; i++)
            {
                float size = strength * (1f - (i - 1f) / count);
                float side = i % 2 == 1 ? 1f : -1f;
                points[i] = new Vector3(Jolt(size, side, spread), Jolt(size, side, spread), Jolt(size, side, spread));
            }
            points[count + 1] = Vector3.zero;
            return points;
        }

        private static float Jolt(float size, float side, float spread)
        {
            return side * size * (1f - spread * (float)s_shakeRandom.NextDouble());
        }

        /// <summary>Point at fraction x (0..1) of the length of a line through the points.</summary>
        private static Vector3 PointOnPolyline(Vector3[] points, float x)
        {
            x = Mathf.Clamp01(x);
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            if (total <= 0f)
            {
                return points[points.Length - 1];
            }
            float remaining = x * total;
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (remaining <= segment && segment > 0f)
                {
                    return Vector3.Lerp(points[i - 1], points[i], remaining / segment);
                }
                remaining -= segment;
            }
            return points[points.Length - 1];
        }

        /// <summary>The first part of the new text, followed by what remains of the old one.</summary>
        private static string RevealText(string start, string end, float x)
        {
            x = Mathf.Clamp01(x);
            start = start ?? string.Empty;
            int shown = Mathf.Clamp(Mathf.RoundToInt(end.Length * x), 0, end.Length);
            if (shown >= end.Length)
            {
                return end;
            }
            StringBuilder text = new StringBuilder(end, 0, shown, end.Length);
            if (start.Length > shown)
            {
                text.Append(start, shown, start.Length - shown);
            }
            return text.ToString();
        }

        #endregion
    }
}
