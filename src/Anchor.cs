/*
 * Records this anchor on each object the base Check finds, through an AnchorObj added on demand.
 * After a slice, the anchors held by each piece check again, so they attach to the pieces now
 * under them.
 */
using UnityEngine;

public class Anchor : LinkTarget
{
    protected override void OnCheck(Transform obj)
    {
        base.OnCheck(obj);
        AnchorObj anchorObj;
        if (null == (anchorObj = obj.GetComponent<AnchorObj>()))
        {
            anchorObj = obj.transform.gameObject.AddComponent<AnchorObj>();
        }

        anchorObj.AddAnchor(this);
    }

    protected override void OnSliceResult(Slice2D slice)
    {
        foreach (var sliceObj in slice.gameObjects)
        {
            if (sliceObj.GetComponent<AnchorObj>())
            {
                var anchors = sliceObj.GetComponent<AnchorObj>().GetAnchors.ToArray();
                // The list is cleared before the checks, so each anchor that still hits this piece
                // adds itself back once.
                sliceObj.GetComponent<AnchorObj>().ResetAnchor();
                for (int i = 0; i < anchors.Length; i++)
                {
                    anchors[i].Check();
                }
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        SetLayer(this.gameObject, -3);
    }
}
