/*
 * After _delayTime, scales to _targetScale and optionally back to _originScale, repeating forever
 * as a yoyo when _loop is set and otherwise playing once.
 */
using DG.Tweening;
using UnityEngine;

public class UINormalScale : UIScaleBase
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("NormalScale",_delayTime);
    }

    void NormalScale()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(_targetScale, _toDuration));
        if (_back)
        {
            seq.Append(transform.DOScale(_originScale, _backDuration));
        }

        seq.SetLoops(_loop?-1:1,LoopType.Yoyo);
    }
}
