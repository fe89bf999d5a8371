/*
 * Scales the object through each TweenTarget entry in array order, each with its own delay and
 * duration, and restores the scale from Awake on reset.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class UIScaleSimpleArgs
{
    public Vector3 To;
    public float Delay;
    public float Duration;
}

public class UIScaleSimple : UITweenBase
{
    public UIScaleSimpleArgs[] TweenTarget;
    private Vector3 _originScale;

    protected override void Awake()
    {
        base.Awake();
        _originScale = transform.localScale;
    }

    protected override void ResetToStart()
    {
        transform.localScale = _originScale;
    }

    protected override List<Tweener> CreatePlayTween()
    {
        List<Tweener> tweenList = new List<Tweener>();
        // An empty array yields an empty list, which the base rejects with an error.
        foreach (var item in TweenTarget)
        {
            Tweener tween = transform.DOScale(item.To, item.Duration).SetDelay(item.Delay);
            tweenList.Add(tween);
        }
        return tweenList;
    }
}
