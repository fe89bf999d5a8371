/*
 * Each LateUpdate snaps _object1 onto _object2's world position, after that frame's Update
 * movement.
 */
using UnityEngine;

public class UISynchronizationMove : MonoBehaviour
{
    public GameObject _object1;
    public GameObject _object2;

    private void LateUpdate()
    {
        _object1.transform.position = _object2.transform.position;
    }
}
