/*
 * Slides the object straight down at _moveSpeed world units per second.
 */
using UnityEngine;

public class UIConstantMove : MonoBehaviour
{
    public float _moveSpeed = 3.0f;

    private void Update()
    {
        transform.position+=Vector3.down*Time.deltaTime*_moveSpeed;
    }
}
