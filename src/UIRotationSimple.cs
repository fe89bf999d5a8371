/*
 * Holds two rotation effects. UIConstantRotation spins the object about z at _rotateSpeed degrees
 * per second, on unscaled time by default so it keeps turning while paused. UIRotationSimple plays
 * a list of rotations through UITweenBase and offers a ButtonShake preset.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;

//自动旋转动画
public class UIConstantRotation : MonoBehaviour
{
    public float _rotateSpeed;
    public bool ignoreTimeScale = true;

    private void Update()
    {
        if (ignoreTimeScale)
        {
            transform.Rotate(new Vector3(0, 0, 1 * Time.unscaledDeltaTime * _rotateSpeed));
        }
        else
        {
            transform.Rotate(new Vector3(0,0,1*Time.deltaTime*_rotateSpeed));
        }
    }
}

//旋转动画
public class UIRotationSimple : UITweenBase
{
    public RotationFastSetting FastSetting;
    [SerializeField]
    private Vector3[] Angle;
    [SerializeField]
    private RotateMode Mode;
    [SerializeField]
    private float Duration;
    private Quaternion _origin;


    protected override void Awake()
    {
        base.Awake();
        _origin = transform.rotation;
        if (Angle == null || Angle.Length == 0)
        {
            if (FastSetting == RotationFastSetting.NULL)
            {
                FastSetting = RotationFastSetting.ButtonShake;
            }
        }
        // Awake runs before the base OnEnable starts playback, so these values are in place first.
        // ButtonShake overwrites any authored angles: with the defaults it waits 3 s, waits Delay
        // 3 s, rocks to -5° then +5° at 0.05 s each eight times (0.8 s), then restarts forever.
        switch (FastSetting)
        {
            case RotationFastSetting.ButtonShake:
                Angle = new Vector3[2];
                Angle[0] = new Vector3(0, 0, -5);
                Angle[1] = new Vector3(0, 0, 5);
                Duration = 0.05f;
                if (LoopSequence == 0) { LoopSequence = 8; }
                if (AwakeDelay == 0) { AwakeDelay = 3; }
                Delay = 3;
                Loop = LoopType.ResetToStart;
                break;
        }
    }

    protected override List<Tweener> CreatePlayTween()
    {
        return Angle.Select(angle => transform.DORotate(angle,Duration,Mode)).ToList();
    }

    protected override void ResetToStart()
    {
        transform.rotation = _origin;
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        transform.rotation = _origin;
    }
} 
