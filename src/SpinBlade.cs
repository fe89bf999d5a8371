/*
 * Adds torque of 15 to this object's Rigidbody2D on every frame, so it keeps spinning.
 */
using UnityEngine;

public class SpinBlade : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();

        rigidbody2D.AddTorque(15.0f);
    }
}
