/*
 * Holds the two objects and the interval that UILoopChange toggles between.
 */
using UnityEngine;

public class UIChangeBase : MonoBehaviour
{
    public GameObject _originObject;
    public GameObject _targetObject;
    public float _intervalTime;
}
