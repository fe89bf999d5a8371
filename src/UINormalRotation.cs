/*
 * Rotates the object to a target angle after a delay, optionally back to an origin angle,
 * repeating when looping.
 */
using UnityEngine;
using DG.Tweening;
public class UINormalRotation : UIRotationBase
{
    public bool _back;

    void Start()
    {
        Invoke("NormalRotation",_delayTime);
    }
    void NormalRotation()
    {
        Sequence sequence = DOTween.Sequence();
        // FastBeyond360 keeps full turns, so a target z of 720 spins the object twice.
        sequence.Append(transform.DORotate(_targetAngle,_toDuration,RotateMode.FastBeyond360)).SetEase(_easeMode);
        if(_back)
        {
            sequence.Append(transform.DORotate(_originAngle,_backDuration,RotateMode.FastBeyond360)).SetEase(_easeMode);
        }
        if(_loop)
        {
            // Reruns _delayTime after this call, without waiting for the sequence to finish.
            Invoke("NormalRotation", _delayTime);
        }
    }
}
