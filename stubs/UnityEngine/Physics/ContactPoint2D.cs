// Stand-in for UnityEngine's ContactPoint2D: where two colliders touch and the surface normal there.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;

        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        public Vector2 point
        {
            get { return m_Point; }
        }

        /// <summary>Unit normal pointing from the other object toward the one receiving the callback.</summary>
        public Vector2 normal
        {
            get { return m_Normal; }
        }
    }
}
