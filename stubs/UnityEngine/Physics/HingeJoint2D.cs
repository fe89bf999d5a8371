// Stand-in for UnityEngine's HingeJoint2D: a joint that lets the two bodies turn about a shared point.
namespace UnityEngine
{
    public sealed class HingeJoint2D : AnchoredJoint2D
    {
    }
}
