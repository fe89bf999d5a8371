// Stand-in for UnityEngine's Physics2D: the global gravity setting, and the ray queries src makes - all with a zero
// direction, which asks which colliders contain the point - answered from the shapes of the enabled colliders on
// active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Unity's "Ignore Raycast" layer, left out of the default queries.
        private const int IgnoreRaycastLayer = 2;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>Every collider that contains the origin; only the zero direction src uses is answered.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            if (direction != Vector2.zero)
            {
                throw new NotSupportedException("The stand-in answers only zero-direction rays (point queries).");
            }
            List<RaycastHit2D> found = new List<RaycastHit2D>();
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (col.enabled && col.gameObject.layer != IgnoreRaycastLayer && col.ContainsWorld(origin))
                {
                    found.Add(new RaycastHit2D(col));
                }
            }
            return found.ToArray();
        }
    }
}
