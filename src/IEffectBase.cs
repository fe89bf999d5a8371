/*
 * Contract for effects played forward or backward, with an optional completion callback.
 */
using System;
using UnityEngine;

public interface IEffectBase
{
    void Play(bool forward, Action onComplete = null);
}
