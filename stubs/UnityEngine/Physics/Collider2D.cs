// Stand-in for UnityEngine's Collider2D: holds isTrigger and offset, finds its body up the hierarchy and answers
// point queries against its shape in world space (subclasses give the shape).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>True when the world point lies inside the shape (a disabled collider contains nothing).</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled)
            {
                return false;
            }
            return ContainsWorld(point);
        }

        /// <summary>The outline in world space, one array per path; empty for shapes that are not polygons.</summary>
        internal virtual List<Vector2[]> WorldPaths()
        {
            return new List<Vector2[]>();
        }

        internal virtual bool ContainsWorld(Vector2 point)
        {
            return Shape2D.ContainsPoint(WorldPaths(), point);
        }

        internal virtual void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            List<Vector2[]> paths = WorldPaths();
            if (paths.Count == 0)
            {
                min = max = transform.position;
                return;
            }
            Shape2D.Box(paths, out min, out max);
        }

        /// <summary>Local points (offset added) taken to world space.</summary>
        internal Vector2[] ToWorld(Vector2[] local)
        {
            Vector2[] world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++)
            {
                world[i] = Shape2D.ToWorld(transform, local[i] + offset);
            }
            return world;
        }
    }
}
