/*
 * Holds the Inspector settings shared by rotation components: angles, durations, delay, ease and
 * loop flag.
 */
using UnityEngine;
using DG.Tweening;
public class UIRotationBase : MonoBehaviour
{
    public bool _loop;
    public Vector3 _originAngle;
    public Vector3 _targetAngle;
    public float _delayTime;
    public float _toDuration;
    public float _backDuration;
    public Ease _easeMode;
}
