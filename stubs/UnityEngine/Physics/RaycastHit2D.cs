// Stand-in for UnityEngine's RaycastHit2D: the collider a 2D ray hit (null when it hit nothing).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
