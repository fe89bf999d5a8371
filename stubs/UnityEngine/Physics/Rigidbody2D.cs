// Stand-in for UnityEngine's Rigidbody2D: holds the body's settings and velocities and sums the forces and
// torques added to it. Nothing is simulated: the body moves only when its position or transform is set.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        private float m_Mass = 1f;
        private Vector2 m_Velocity;
        private float m_AngularVelocity;

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    // A static body never moves.
                    m_Velocity = Vector2.zero;
                    m_AngularVelocity = 0f;
                }
            }
        }

        public RigidbodyConstraints2D constraints { get; set; } = RigidbodyConstraints2D.None;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Mathf.Max(0.0001f, value); }
        }

        public float gravityScale { get; set; } = 1f;

        public float drag { get; set; }

        public CollisionDetectionMode2D collisionDetectionMode { get; set; } = CollisionDetectionMode2D.Discrete;

        public bool useFullKinematicContacts { get; set; }

        /// <summary>Linear velocity in units per second; a static body keeps zero.</summary>
        public Vector2 velocity
        {
            get { return m_Velocity; }
            set
            {
                if (m_BodyType != RigidbodyType2D.Static)
                {
                    m_Velocity = value;
                }
            }
        }

        /// <summary>Angular velocity in degrees per second; a static body keeps zero.</summary>
        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set
            {
                if (m_BodyType != RigidbodyType2D.Static)
                {
                    m_AngularVelocity = value;
                }
            }
        }

        /// <summary>The body's position: its transform's, in the plane.</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Sum of the forces added so far (stand-in only; Unity applies and clears them each step).</summary>
        public Vector2 addedForce { get; private set; }

        /// <summary>Sum of the torques added so far (stand-in only).</summary>
        public float addedTorque { get; private set; }

        /// <summary>Adds a force; as in Unity, only a dynamic body takes forces.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            addedForce += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            addedTorque += torque;
        }
    }
}
