/*
 * Keys Q, W, E and R each call Show, which logs Utils.DayLapse for two fixed DateTime values with
 * false as its third argument.
 */
using System;
using UnityEngine;

public class TestRate : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// The two values are 36 hours apart, from 15:00 on one day to 03:00 two days later.
    /// </summary>
    private void Show(float timeStampOffset)
    {
        System.DateTime second = new DateTime(1970, 1, 1, 15, 0, 0);
        System.DateTime firstEnterTime = new DateTime(1970, 1, 3, 3, 0, 0);
        float offset = Utils.DayLapse(second, firstEnterTime, false);
        Debug.LogError(offset);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Show(0);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            Show(8640);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Show(43200);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Show(129600);
        }
    }
}
