// Stand-in for UnityEngine's AnchoredJoint2D: the common base of the hinge and distance joints.
namespace UnityEngine
{
    public class AnchoredJoint2D : Joint2D
    {
    }
}
