// Stand-in helper for UnityEngine's 2D physics: maps points between a transform's local plane and the world,
// and the plane geometry (point in polygon, segment crossings) the collider queries are answered with.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Shape2D
    {
        /// <summary>Product of the local scales up the hierarchy (Unity's lossyScale without skew).</summary>
        public static Vector3 LossyScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (Transform p = t; p != null; p = p.parent)
            {
                Vector3 l = p.localScale;
                s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
            return s;
        }

        public static Vector2 ToWorld(Transform t, Vector2 local)
        {
            Vector3 s = LossyScale(t);
            Vector3 scaled = new Vector3(local.x * s.x, local.y * s.y, 0f);
            return t.position + t.rotation * scaled;
        }

        public static Vector2 ToLocal(Transform t, Vector2 world)
        {
            Vector3 s = LossyScale(t);
            Vector3 d = new Vector3(world.x, world.y, t.position.z) - t.position;
            Vector3 r = Quaternion.Inverse(t.rotation) * d;
            return new Vector2(s.x != 0f ? r.x / s.x : 0f, s.y != 0f ? r.y / s.y : 0f);
        }

        /// <summary>Even-odd test over all paths, so a path inside another is a hole.</summary>
        public static bool ContainsPoint(List<Vector2[]> paths, Vector2 p)
        {
            bool inside = false;
            foreach (Vector2[] path in paths)
            {
                int n = path.Length;
                for (int i = 0, j = n - 1; i < n; j = i++)
                {
                    Vector2 a = path[i];
                    Vector2 b = path[j];
                    if ((a.y > p.y) != (b.y > p.y)
                        && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// Fraction along a->b where the segment first meets the outline, 0 when a is inside; false when it misses.
        /// </summary>
        public static bool IntersectSegment(List<Vector2[]> paths, Vector2 a, Vector2 b, out float fraction)
        {
            fraction = 0f;
            if (ContainsPoint(paths, a))
            {
                return true;
            }
            bool hit = false;
            float best = float.MaxValue;
            Vector2 d = b - a;
            foreach (Vector2[] path in paths)
            {
                int n = path.Length;
                for (int i = 0, j = n - 1; i < n; j = i++)
                {
                    Vector2 p = path[j];
                    Vector2 e = path[i] - p;
                    float denom = Cross(d, e);
                    if (Mathf.Abs(denom) < 1e-12f)
                    {
                        continue;
                    }
                    Vector2 ap = p - a;
                    float t = Cross(ap, e) / denom;
                    float u = Cross(ap, d) / denom;
                    if (t >= 0f && t <= 1f && u >= 0f && u <= 1f && t < best)
                    {
                        best = t;
                        hit = true;
                    }
                }
            }
            if (hit)
            {
                fraction = best;
            }
            return hit;
        }

        /// <summary>Fraction along a->b where the segment first meets a circle, 0 when a is inside.</summary>
        public static bool IntersectCircle(Vector2 center, float radius, Vector2 a, Vector2 b, out float fraction)
        {
            fraction = 0f;
            Vector2 f = a - center;
            float c = Vector2.Dot(f, f) - radius * radius;
            if (c <= 0f)
            {
                return true;
            }
            Vector2 d = b - a;
            float qa = Vector2.Dot(d, d);
            if (qa < 1e-12f)
            {
                return false;
            }
            float qb = 2f * Vector2.Dot(f, d);
            float disc = qb * qb - 4f * qa * c;
            if (disc < 0f)
            {
                return false;
            }
            float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
            if (t < 0f || t > 1f)
            {
                return false;
            }
            fraction = t;
            return true;
        }

        public static void Box(List<Vector2[]> paths, out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            bool any = false;
            foreach (Vector2[] path in paths)
            {
                foreach (Vector2 p in path)
                {
                    min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                    max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                    any = true;
                }
            }
            if (!any)
            {
                min = max = Vector2.zero;
            }
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }
}
