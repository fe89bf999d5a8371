// Stand-in for UnityEngine's 2D physics enums: body types, constraints, collision detection and force modes.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = FreezePositionX | FreezePositionY,
        FreezeRotation = 4,
        FreezeAll = FreezePosition | FreezeRotation
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    public enum ForceMode2D
    {
        Force = 0
    }
}
