// Stand-in for UnityEngine's Physics2D: the global gravity setting and ray queries answered from the shapes
// of the enabled colliders on active objects. A zero direction asks which colliders contain the point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Unity's "Ignore Raycast" layer, left out of the default queries.
        private const int IgnoreRaycastLayer = 2;

        // An infinite ray is cut at this length so the segment math stays finite.
        private const float MaxRayLength = 100000f;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>Every collider the ray meets, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return Cast(origin, direction, distance).ToArray();
        }

        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance)
        {
            List<KeyValuePair<float, RaycastHit2D>> found = new List<KeyValuePair<float, RaycastHit2D>>();
            bool isPoint = direction.sqrMagnitude < 1e-12f;
            float length = Mathf.Min(Mathf.Max(0f, distance), MaxRayLength);
            Vector2 end = isPoint ? origin : origin + direction.normalized * length;

            foreach (Collider2D col in ActiveColliders())
            {
                if (isPoint)
                {
                    if (col.ContainsWorld(origin))
                    {
                        found.Add(new KeyValuePair<float, RaycastHit2D>(0f, new RaycastHit2D(col, origin)));
                    }
                    continue;
                }
                float fraction;
                if (col.IntersectSegment(origin, end, out fraction))
                {
                    Vector2 point = origin + (end - origin) * fraction;
                    found.Add(new KeyValuePair<float, RaycastHit2D>(fraction, new RaycastHit2D(col, point)));
                }
            }

            // OrderBy is stable: equal distances keep the order the colliders were found in.
            return found.OrderBy(h => h.Key).Select(h => h.Value).ToList();
        }

        private static IEnumerable<Collider2D> ActiveColliders()
        {
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (col != null && col.enabled && col.gameObject.layer != IgnoreRaycastLayer)
                {
                    yield return col;
                }
            }
        }
    }
}
