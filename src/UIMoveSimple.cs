/*
 * Moves the object by MoveValue in local space over Duration through UITweenBase, and puts it back
 * at its world position from Start on reset.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIMoveSimple : UITweenBase
{
    public enum MoveType
    {
        MoveBy,
    }
    public MoveType Type;

    [Range(0.1f,30f)]
    public float Duration = 1f;
    public Vector3 MoveValue;
    
    private Vector3 _originPos;

    protected override void Start()
    {
        base.Start();
        _originPos = transform.position;
    }

    protected override void ResetToStart()
    {
        transform.position = _originPos;
    }

    protected override List<Tweener> CreatePlayTween()
    {
        switch (Type)
        {
            case MoveType.MoveBy:
                return new List<Tweener>()
                {
                    transform.DOBlendableLocalMoveBy(MoveValue, Duration)
                };
        }

        // An unhandled type returns null, which the base logs as an error and does not play.
        return null;
    }
}
