/*
 * Registers with this object's Slicer2D for anchor slice results. For each resulting piece, it
 * removes SpinBlade and this handler and unparents the piece, so the pieces stop spinning and
 * ignore later slices.
 */
using UnityEngine;

public class SliceEventBlade : MonoBehaviour
{
    private void Start()
    {
        Slicer2D slicer = GetComponent<Slicer2D>();

        // A Slicer2D is optional; without one, nothing is registered.
        if (slicer != null)
        {
            slicer.AddAnchorResultEvent(sliceEvent);
        }
    }

    private void sliceEvent(Slice2D slice)
    {
        foreach (GameObject gameObject in slice.gameObjects)
        {
            Destroy(gameObject.GetComponent<SpinBlade>());
            Destroy(gameObject.GetComponent<SliceEventBlade>());
            gameObject.transform.parent = null;
        }
    }
}
