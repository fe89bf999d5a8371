using UnityEngine;
using DG.Tweening;
public class UISwingRotation : UIRotationBase
{
    public int _swingTimes;
    bool _back;
    void Start()
    {
        Invoke("SwingRotation",_delayTime);
    }
    void SwingRotation()
    {
       // Always true, so every swing returns to _originAngle before the next one.
       _back = true;
       Sequence sequence = DOTween.Sequence();
        // With _swingTimes at zero the sequence is empty and nothing moves.
        for (int i = 0; i < _swingTimes; i++)
        {
            sequence.Append(transform.DORotate(_targetAngle, _toDuration,RotateMode.Fast)).SetEase(_easeMode);
            if (_back)
            {
                sequence.Append(transform.DORotate(_originAngle, _backDuration, RotateMode.Fast)).SetEase(_easeMode);
            }
            // The sign flip persists across loops, so with an odd _swingTimes the next run starts
            // on the opposite side.
            _targetAngle *= -1;
        }
        if(_loop)
        {
            // The next run waits for this one to end, so two never turn the object at once.
            Invoke("SwingRotation", sequence.Duration() + _delayTime);
        }

    }
}
