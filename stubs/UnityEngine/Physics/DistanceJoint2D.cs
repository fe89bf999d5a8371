// Stand-in for UnityEngine's DistanceJoint2D: holds the distance kept between the two bodies. With
// autoConfigureDistance on, the distance is the one between the bodies as they stand.
namespace UnityEngine
{
    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        private float m_Distance = 1f;

        public bool autoConfigureDistance { get; set; } = true;

        public bool maxDistanceOnly { get; set; }

        public float distance
        {
            get
            {
                if (autoConfigureDistance)
                {
                    Vector2 from = transform.position;
                    Vector2 to = connectedBody != null ? (Vector2)connectedBody.transform.position : Vector2.zero;
                    return Vector2.Distance(from, to);
                }
                return m_Distance;
            }
            set { m_Distance = Mathf.Max(0.005f, value); }
        }
    }
}
