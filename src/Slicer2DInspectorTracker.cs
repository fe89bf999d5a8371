/*
 * Records the world-space area of the object's first polygon on Start, as a baseline for later
 * size comparisons.
 */
using UnityEngine;

public class Slicer2DInspectorTracker : MonoBehaviour
{
    public double originalSize = 0;

    private void Start()
    {
        // A nonzero value that is already set is kept, so the area is measured only while the
        // field is still zero.
        if (originalSize == 0)
        {
            Polygon2DList polygons = Polygon2DList.CreateFromGameObject(gameObject);
            Polygon2D poly = polygons[0].ToWorldSpace(transform);

            originalSize = poly.GetArea();
        }
    }
}
