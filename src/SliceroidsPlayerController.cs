/*
 * Steers a ship from keyboard input. A and D apply torque, W and S thrust along the ship's local
 * up axis, and Space fires a copy of the bullet prefab.
 */
using UnityEngine;

public class SliceroidsPlayerController : MonoBehaviour
{
    private Rigidbody2D body;
    public GameObject bullet;

    private void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            body.AddTorque(1f);
        }

        if (Input.GetKey(KeyCode.D))
        {
            body.AddTorque(-1f);
        }

        // angularVelocity is in degrees per second, so turning speed is capped at 300 degrees per
        // second in either direction.
        if (body.angularVelocity > 300)
        {
            body.angularVelocity = 300;
        }

        if (body.angularVelocity < -300)
        {
            body.angularVelocity = -300;
        }

        if (Input.GetKey(KeyCode.W))
        {
            // TransformVector turns local up into world space, including the object's scale.
            body.AddForce(transform.TransformVector(new Vector3(0, 5, 0)));
        }

        if (Input.GetKey(KeyCode.S))
        {
            body.AddForce(transform.TransformVector(new Vector3(0, -5, 0)));
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameObject bullet = Instantiate(this.bullet);

            bullet.transform.rotation = transform.rotation;
            bullet.transform.position = transform.position;
            // Translate moves the bullet in its own space, 2.1 units ahead of the ship's position
            // along the shared rotation.
            bullet.transform.Translate(0, 2.1f, 0);
        }
    }
}
