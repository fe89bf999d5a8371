/*
 * Spins the object named "panel" around Z each frame. It speeds up by 3 per frame from 90.5 until
 * it passes 600 (170 frames), then slows by 3 per frame from 600 to below zero, stops and calls
 * SetAngle. Start also picks Angle at random.
 */
using UnityEngine;
using System.Collections;
using com.puzzle.minigame.framework.view;
using UnityEngine.UI;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.model;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using System;
using com.puzzle.minigame.tools;

public class TestView : MonoBehaviour
{
    GameObject thePanel;
    Transform roolPointer;
    float Angle;
    float initSpeed = 90.5f;
    float stopSpeed = 600;
    bool isRotate = true;
    void Start()
    {
        InitLuckRollerFunction();
    }
    void Update()
    {
        RollPanel();
    }

    IEnumerator ChangeSpeedOne() {
        yield return new WaitForSeconds(1);
    }
    public void InitLuckRollerFunction() {
        // Needs an object named "panel" in the scene, or the next line throws.
        thePanel = GameObject.Find("panel");
        roolPointer = thePanel.transform;
        float SpinSwitch = UnityEngine.Random.Range(1, 100);
        
        // Bands of the random draw pick Angle: 40 gives -1, 75 gives 50, 95 gives 100.
        if (SpinSwitch < 58)
        {
            Angle = -1;
        }
        else if (SpinSwitch >= 58 && SpinSwitch < 93)
        {
            Angle = 50;
        }
        else if (SpinSwitch >= 93 && SpinSwitch <= 98)
        {
            Angle = 100;
        }
        else if (SpinSwitch == 99)
        {
            Angle = 160;
        }
        else if (SpinSwitch == 99)
        {
            Angle = -130;
        }
        else if (SpinSwitch == 100)
        {
            Angle = -50;
        }
    }

    public void RollPanel()
    {
        if (isRotate) {
            // The step is per frame and not scaled by time, so the length of the spin depends on
            // the frame rate.
            if (initSpeed <= 600) {
                initSpeed += 3;
                roolPointer.Rotate(new Vector3(0, 0, -1) * initSpeed * Time.deltaTime);
            } else if (stopSpeed >= 0) {
                stopSpeed -= 3;
                roolPointer.Rotate(new Vector3(0, 0, -1) * stopSpeed * Time.deltaTime);
            } else {
                isRotate = false;
                Debug.Log(isRotate);
                SetAngle();
            }
        }
    }

    void SetAngle() {
        Debug.Log("rooler it");
    }
}
