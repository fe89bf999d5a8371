/*
 * Bounding box shapes: rectangle, ellipse or polygon, with None as -1.
 */
using UnityEngine;

namespace DragonBones
{
    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }
}
