/*
 * Spins the object about its z axis by a fixed rate on every physics step. On start it first
 * clears its rotation and calls the inherited SetLayer with -3. Slice results are ignored, because
 * the override is empty.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.views;

public class Gear : LinkTarget
{
    public static bool forward = true;
    public float rotatespeed = 10.0f;

    protected override void OnSliceResult(Slice2D slice)
    {
    }

    private bool checkGear = true;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(IStart());
    }

    IEnumerator IStart()
    {
        // Clears any rotation set in the scene, so the spin starts from zero.
        transform.rotation = Quaternion.identity;
        SetLayer(gameObject, -3);

        yield return new WaitForSeconds(0.1f);
        if (!checkGear)
        {
            Destroy(this);
        }
    }

    private void FixedUpdate()
    {
        RotateTogether();
    }

    private void RotateTogether()
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step. With rotatespeed 10 and a 0.02
        // s step, the gear turns 0.2 degrees per step, which is 10 degrees per second about +z.
        transform.Rotate(Vector3.forward * rotatespeed * Time.deltaTime);
    }

    private void Stop(Transform t)
    {
        t.DOKill();
    }
}
