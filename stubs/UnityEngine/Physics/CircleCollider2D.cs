// Stand-in for UnityEngine's CircleCollider2D: a circle around the offset; as in Unity the radius is scaled by
// the larger of the x and y scales, so it stays a circle.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal Vector2 WorldCenter
        {
            get { return Shape2D.ToWorld(transform, offset); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = Shape2D.LossyScale(transform);
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override bool ContainsWorld(Vector2 point)
        {
            float r = WorldRadius;
            return (point - WorldCenter).sqrMagnitude <= r * r;
        }

        internal override void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }
    }
}
