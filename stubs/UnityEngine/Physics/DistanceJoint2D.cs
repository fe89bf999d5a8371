// Stand-in for UnityEngine's DistanceJoint2D: holds the distance settings src gives it (nothing is simulated).
namespace UnityEngine
{
    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;

        public bool maxDistanceOnly { get; set; }

        public float distance { get; set; } = 1f;
    }
}
