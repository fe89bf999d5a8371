/*
 * A Button that plays a short press-scale animation on each click and raises the normal click only
 * after the animation finishes, ignoring further clicks meanwhile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TweenButton : Button
{
    public Sequence sequence;
    public TweenButtonStyle style = TweenButtonStyle.simpleStyle;


    bool isInClick;

    protected override void OnEnable()
    {
        // Cleared on enable so that a button disabled mid-animation accepts clicks again.
        isInClick = false;
        base.OnEnable();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (isInClick == true) return;
        isInClick = true;
        TweenStart(() =>
        {
            base.OnPointerClick(eventData);
            isInClick = false;
        });
    }

    void TweenStart(TweenCallback result)
    {
        switch (style)
        {
            case TweenButtonStyle.simpleStyle:
                SimpleStyle(transform, result);
                break;
        }
    }

    void SimpleStyle(Transform transform, TweenCallback action, bool ignoreTimescale = true)
    {
        // Scale is forced to one first, so the press always goes 1 → 0.9 → 1 over 0.2 seconds on
        // unscaled time and still works while the game is paused.
        Vector3 originScale = Vector3.one;
        transform.localScale = originScale;
        Vector3 pressedScale = new Vector3(0.9f, 0.9f, 0.9f);
        float backTime = 0.1f;
        float pressTime = 0.1f;
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(pressedScale, pressTime));
        sequence.Append(transform.DOScale(originScale, backTime));
        sequence.SetLoops(1, LoopType.Yoyo);
        sequence.SetUpdate(ignoreTimescale);
        sequence.OnComplete(action);
    }
}
