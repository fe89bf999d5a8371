/*
 * Tweens an Image's color to To over Duration through UITweenBase, and restores the color the
 * image had in Awake whenever playback resets.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class UIFade : UITweenBase
{
    [SerializeField]
    protected Image Img;

    public Color From;
    public Color To;
    public float Duration;
    private Color _from;

    protected override void Awake()
    {
        base.Awake();
        if (null == Img)
        {
            Img = GetComponent<Image>();
        }

        if (Img != null)
        {
            // Captured once, before any tween runs, so every reset returns to the authored color.
            _from = Img.color;
        }
    }

    protected override void ResetToStart()
    {
        if (null == Img)
        {
            return;
        }
        Img.color = _from;
    }

    protected override List<Tweener> CreatePlayTween()
    {
        return new List<Tweener>()
        {
            Img.DOColor(To, Duration)
        };
    }
}
