/*
 * Holds the Inspector settings shared by move components: offsets, durations, delay, ease and
 * looping flags.
 */
using UnityEngine;
using DG.Tweening;
public class UIMoveBase : MonoBehaviour
{
    public bool _loop;
    public bool _back;
    public Vector3 _originPosition;
    public Vector3 _targetPosition;
    public float _delayTime;
    public float _toDuration;
    public float _backDuration;
    public Ease _easeMode;
}
