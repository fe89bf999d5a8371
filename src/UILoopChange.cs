/*
 * Every _intervalTime seconds, flips the active state of both objects, so two objects that start
 * in opposite states swap back and forth.
 */
using UnityEngine;

public class UILoopChange : UIChangeBase
{
    private float _timer;

    private void Start()
    {
        _timer = 0;
    }

    private void Update()
    {
        _timer += Time.deltaTime;
        if (_timer >= _intervalTime)
        {
            ChangeOnce();
            _timer = 0;
        }
    }

    private void ChangeOnce()
    {
        _originObject.SetActive(!_originObject.activeSelf);
        _targetObject.SetActive(!_targetObject.activeSelf);
    }
}
