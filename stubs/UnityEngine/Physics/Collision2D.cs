// Stand-in for UnityEngine's Collision2D: what OnCollisionEnter2D/Exit2D receive, seen from one side: the other
// object, the relative velocity and the contact points.
namespace UnityEngine
{
    public class Collision2D
    {
        private readonly ContactPoint2D[] m_Contacts;

        internal Collision2D(GameObject other, Vector2 relativeVelocity, ContactPoint2D[] contacts)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            m_Contacts = contacts;
        }

        /// <summary>The other object.</summary>
        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject != null ? gameObject.transform : null; }
        }

        /// <summary>The other body's velocity relative to this one's.</summary>
        public Vector2 relativeVelocity { get; private set; }

        public ContactPoint2D[] contacts
        {
            get { return (ContactPoint2D[])m_Contacts.Clone(); }
        }
    }
}
