// Stand-in for UnityEngine's PolygonCollider2D: one or more closed paths of local points; `points` is path 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> m_Paths = new List<Vector2[]>
        {
            // Unity's default shape: a pentagon of radius 0.5.
            new[]
            {
                new Vector2(0f, 0.5f), new Vector2(-0.4755f, 0.1545f), new Vector2(-0.2939f, -0.4045f),
                new Vector2(0.2939f, -0.4045f), new Vector2(0.4755f, 0.1545f)
            }
        };

        public int pathCount
        {
            get { return m_Paths.Count; }
        }

        public Vector2[] points
        {
            get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
            set
            {
                // Setting the points leaves a single path, as in Unity.
                m_Paths.Clear();
                m_Paths.Add(value == null ? new Vector2[0] : (Vector2[])value.Clone());
            }
        }

        public Vector2[] GetPath(int index)
        {
            if (index < 0 || index >= m_Paths.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return (Vector2[])m_Paths[index].Clone();
        }

        internal override List<Vector2[]> WorldPaths()
        {
            List<Vector2[]> world = new List<Vector2[]>(m_Paths.Count);
            foreach (Vector2[] path in m_Paths)
            {
                world.Add(ToWorld(path));
            }
            return world;
        }
    }
}
