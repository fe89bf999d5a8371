using UnityEngine;

public class UIScaleBase : MonoBehaviour
{
    public bool _loop;//是否循环
    public bool _back;//是否返回原尺寸
        
    /// <summary>
    /// The return target when _back is set, taken from this field and not from the transform.
    /// </summary>
    public Vector3 _originScale;//原尺寸缩放
    public Vector3 _targetScale;//目标尺寸缩放
        
    public float _delayTime;//延时缩放时间
    public float _toDuration;//缩放间隔时间
    public float _backDuration;//返回间隔时间
}
