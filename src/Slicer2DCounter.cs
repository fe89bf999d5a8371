/*
 * Adds to a static count each time this object's Slicer2D reports a slice result, then logs the
 * total.
 */
using UnityEngine;

public class Slicer2DCounter : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance adds to one shared total.
    /// </summary>
    public static int sliceCount = 0;

    // Use this for initialization
    private void Start ()
    {
        Slicer2D slicer = GetComponent<Slicer2D>();

        slicer.AddResultEvent(SliceEvent);
    }

    private void SliceEvent(Slice2D slice)
    {
        sliceCount += 1;

        Debug.Log("Slice Count: " + sliceCount);
    }
}
