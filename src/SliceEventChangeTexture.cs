/*
 * Gives each piece produced by this object's Slicer2D the texture of the assigned sprite. Start
 * requires a Slicer2D, and every piece must carry a MeshRenderer.
 */
using UnityEngine;

public class SliceEventChangeTexture : MonoBehaviour
{
    public Sprite sprite;

    private void Start()
    {
        Slicer2D slicer = GetComponent<Slicer2D>();

        slicer.AddResultEvent(SlicerEvent);
    }

    private void SlicerEvent(Slice2D slice)
    {
        foreach (GameObject gameObject in slice.gameObjects)
        {
            MeshRenderer sliceMeshRenderer = gameObject.GetComponent<MeshRenderer>();

            // Reading the material property gives that renderer its own material instance, so only
            // that piece is retextured.
            sliceMeshRenderer.material.mainTexture = sprite.texture;
        }
    }
}
