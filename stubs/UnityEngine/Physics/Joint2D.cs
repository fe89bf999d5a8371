// Stand-in for UnityEngine's Joint2D: the body it connects to and the body it sits on. As in Unity, a joint
// needs a Rigidbody2D on its object, and one is added when the joint wakes without it.
namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        /// <summary>The Rigidbody2D on the joint's own object.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        // Called by the frame loop when the component wakes: Unity's RequireComponent(typeof(Rigidbody2D)).
        private void Awake()
        {
            if (GetComponent<Rigidbody2D>() == null)
            {
                gameObject.AddComponent<Rigidbody2D>();
            }
        }
    }
}
