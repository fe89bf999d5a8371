/*
 * Moves the object along a repeating figure-eight from a fixed local start, and clears its trail
 * when disabled so that re-enabling doesn't draw a streak.
 */
using UnityEngine;

public class Test_8 : MonoBehaviour
{
    private int _next;
    private float _run;
    private float _x;
    private float _y;
    
    public float mul = 1;
    private float _timer;
    public float moveSpeed = 10;

    private Vector3 _originPosition;
    
    private TrailRenderer _trail;
    
    private void Awake()
    {
        _originPosition = new Vector3(-0.8f, 0, 0);
    }

    private void OnEnable()
    {
        _next = 1;
        _timer = 0;
        transform.localPosition = _originPosition;
    }

    private void Update()
    {
        _timer += Time.deltaTime;
        _run = _timer * mul;

        float speed = Mathf.Abs((Mathf.Sin(_run)));
        _y = Mathf.Cos(_run);
        // Round(run/(4π·next)) first reaches 1 when _run passes 2π·next, so _next grows by one per
        // full cosine period, at 2π, 4π, 6π and so on, and the horizontal direction alternates
        // each period.
        if (Mathf.Round(_run / (4 * Mathf.PI * _next)) == 1)
        {
            _next++;
        }

        switch (_next % 2)
        {
            case 0:
                _x = -speed;
                break;

            case 1:
                _x = speed;
                break;
        }

        transform.Translate(_x * Time.deltaTime * moveSpeed, _y * Time.deltaTime * moveSpeed, 0 );
    }

    private void OnDisable()
    {
        _trail = transform.GetChild(0).GetChild(0).GetComponent<TrailRenderer>();
        _trail.Clear();
    }
}
