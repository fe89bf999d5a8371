/*
 * Follows a rope's connected body and destroys itself as soon as that target is gone.
 */
using DG.Tweening;
using UnityEngine;

public class RopeChecker : LinkTarget
{
    public void Init(Transform target)
    {
        Debug.Log("[RopeChecker]set target " + target);
        this.transform.position = target.position;
        this.linkTarget = target;
        this.freezMain = false;

        // A kinematic target becomes dynamic, and reCheck is turned off only in that case.
        if (target.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Kinematic)
        {
            target.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            this.reCheck = false;
        }
    }

    private void Update()
    {
        if (null == linkTarget)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        this.transform.position = this.linkTarget.transform.position;
    }

    /// <summary>
    /// Empty override, so slicing the checker does nothing here.
    /// </summary>
    protected override void OnSliceResult(Slice2D slice)
    {
        
    }
}
