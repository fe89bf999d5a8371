/*
 * Tweens the object by a relative offset after a delay, optionally moves it back by a second
 * offset, and repeats when looping.
 */
using UnityEngine;
using DG.Tweening;
public class UINormalMove : UIMoveBase
{
    void Start()
    {
        Invoke("NormalMove", _delayTime);
    }
    void NormalMove()
    {
        Sequence sequence = DOTween.Sequence();
        // SetEase applies to the whole sequence, since Append returns the sequence.
        sequence.Append(transform.DOBlendableLocalMoveBy(_targetPosition, _toDuration)).SetEase(_easeMode);

        if(_back)
        {
            sequence.Append(transform.DOBlendableLocalMoveBy(_originPosition,_backDuration)).SetEase(_easeMode);
        }
        if(_loop)
        {
            // The rerun is scheduled _delayTime after this call, not after the sequence ends.
            Invoke("NormalMove", _delayTime);
        }
    }

}
