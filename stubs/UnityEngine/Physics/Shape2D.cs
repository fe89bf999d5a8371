// Stand-in helper for UnityEngine's 2D physics: maps points from a transform's local plane to the world, and the
// plane geometry (point in polygon, bounding box) the collider queries are answered with.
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
    }
}
