/*
 * Base for the UI tween effects: subclasses supply the tweens and the way to restore the start
 * state, and this class wraps them in a timed, optionally looping sequence. On enable it calls
 * Play when PlayOnAwake is set. Play marks the effect started and schedules TryPlay after
 * AwakeDelay, and TryPlay resets, asks the subclass for tweens and builds the sequence. On
 * disable, ResetPlayState cancels a pending start, kills the running sequence and restores the
 * start state, so a later enable plays from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public abstract class UITweenBase : MonoBehaviour,IEffectBase
{
    public enum LoopType
    {
        NoLoop = 0,
        /// <summary>
        /// 循环播放，但是每隔this.Delay会复位回到起始状态
        /// </summary>
        ResetToStart,
        /// <summary>
        /// Reset to start and wait a delay
        /// </summary>
        ResetToStartAndWaitEnd,
        /// <summary>
        /// Ping Pong
        /// </summary>
        PingPong,
    }
    public bool PlayOnAwake = true;

    public float TimeAlign;
    public float AwakeDelay;
    public float Delay = 1f;
    public LoopType Loop;
    private const float MinLoopDelay = 0.1f;
    private bool _playForward = true;
    public Ease EaseMode;
    public int LoopSequence;
    private Action _onComplete;

    /// <summary>
    /// 标记该组动画是否已经开始播放
    /// </summary>
    public bool AlreadyStart { get; set; }

    private Tween _lastTween;

    #region Developer Function

    protected virtual void Awake()
    {
        
    }

    protected virtual void Start()
    {
        
    }

    protected virtual void OnEnable()
    {
        CheckOnEnable();
        if(PlayOnAwake)Play();
    }

    protected virtual void OnDisable()
    {
        ResetPlayState();
    }

    protected virtual void OnDestroy()
    {
        
    }

    protected abstract void ResetToStart();

    /// <summary>
    /// 生成该类tween动画
    /// </summary>
    /// <returns></returns>
    protected abstract List<Tweener> CreatePlayTween();
    #endregion

    public void ResetPlayState()
    {
        // Cancelling the pending Invoke stops a scheduled TryPlay from starting after a reset.
        CancelInvoke();
        StopAllCoroutines();
        AlreadyStart = false;
        if (_lastTween != null)
        {
            _lastTween.Kill();
            _lastTween = null;
        }
        this.ResetToStart();
    }

    private void CheckOnEnable()
    {
        if (Loop == LoopType.ResetToStart)
        {
            // Keeps at least 0.1 s of wait at the start of each repeated cycle.
            Delay = Mathf.Max(MinLoopDelay, Delay);
        }
    }
    
    public void Play()
    {
        Play(true, null);
    }

    public void Play(bool forward, Action onComplete = null)
    {
        _playForward = forward;
        // A second Play is refused until ResetPlayState clears the flag, for example on disable.
        if (AlreadyStart)
        {
            Debug.LogError(name + ":you try to play a tween anim,but it already start");
            return;
        }
        AlreadyStart = true;
        _onComplete = onComplete;
        Invoke("TryPlay", AwakeDelay);
    }

    private void TryPlay()
    {
        ResetPlayState();
        // Still started while the tween runs, so a second Play is refused instead of restarting it.
        AlreadyStart = true;
        var tweenList = this.CreatePlayTween();
        var tween = this.TryPlay(tweenList);
        if (tween == null)
        {
            return;
        }
        if (_lastTween == null)
        {
            _lastTween = tween;
            // Kept alive after it finishes so that ResetPlayState can still kill it, and run on
            // unscaled time.
            _lastTween.SetAutoKill(false);
            _lastTween.SetUpdate(true);
        }
    }

    private Tween TryPlay(List<Tweener> tweenList)
    {
        if (tweenList == null || tweenList.Count == 0)
        {
            Debug.LogError("[UITweenBase] <" + this.name + "> your are try to play a error tween list");
            return null;
        }
        var sequence = DOTween.Sequence();
        sequence.Append(this.GetEmptyForWait(Delay));
        // Written back to the field, so a zero or negative count becomes 1 for this play and later
        // ones.
        LoopSequence = Mathf.Max(1, LoopSequence);

        var loopSpan = DOTween.Sequence();
        if (this._playForward)
        {
            foreach (var tween in tweenList)
            {
                loopSpan.Append(tween.SetEase(EaseMode));
            }
        }
        else
        {
            // When playing backwards, each tween runs From its end value and is prepended, so a
            // list [A, B] plays B then A.
            foreach (var item in tweenList)
            {
                item.SetEase(EaseMode);
                item.From();
                loopSpan.Prepend(item);
            }
        }

        sequence.Append(loopSpan.SetLoops(LoopSequence));
        // Placed after the looped span, so OnFinish runs when the last repetition ends and before
        // any TimeAlign padding.
        sequence.AppendCallback(OnFinish);
        float tweenLength = sequence.Duration(true);
        // Pads each pass to TimeAlign seconds. With Delay 1 and a 0.5 s span looped twice, the
        // pass is 2 s, so TimeAlign 3 appends a 1 s wait.
        if (TimeAlign > tweenLength)
        {
            float extend = TimeAlign - tweenLength;
            sequence.Append(GetEmptyForWait(extend));
        }

        sequence.Restart(true);
        switch (this.Loop)
        {
            case LoopType.PingPong:
                sequence.SetLoops(-1, DG.Tweening.LoopType.Yoyo);
                break;

            case LoopType.ResetToStart:
                // Both reset modes restart from the start values each cycle; only PingPong plays
                // alternate cycles backwards.
                sequence.SetLoops(-1);
                break;

            case LoopType.ResetToStartAndWaitEnd:
                // Each cycle starts again from the start values, as ResetToStart does.
                sequence.SetLoops(-1, DG.Tweening.LoopType.Restart);
                break;

            case LoopType.NoLoop:
                break;

            default:
                return null;
        }

        return sequence;
    }

    private Tweener GetEmptyForWait(float delay)
    {
        // A zero blendable move changes nothing but lasts delay seconds, so it serves as a timed
        // gap in the sequence.
        return transform.DOBlendableLocalMoveBy(Vector3.zero, delay);
    }

    protected virtual void OnFinish()
    {
        if (this._onComplete != null)
        {
            this._onComplete.Invoke();
        }
    }
}
