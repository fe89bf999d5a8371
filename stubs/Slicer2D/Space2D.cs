// Part of the stand-in for the slicing asset: moves points between a Transform's local space and world space.
using UnityEngine;

internal static class Space2D
{
    public static Vector2D ToWorld(Transform transform, Vector2D local)
    {
        return new Vector2D(transform.TransformPoint(new Vector3((float)local.x, (float)local.y, 0f)));
    }

    public static Vector2D ToLocal(Transform transform, Vector2D world)
    {
        return new Vector2D(transform.InverseTransformPoint(new Vector3((float)world.x, (float)world.y, transform.position.z)));
    }
}
