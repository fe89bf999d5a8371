/*
 * Internal tween states None, Once and Always, coded 0 to 2.
 */
namespace DragonBones
{
    internal enum TweenState
    {
        None = 0,
        Once = 1,
        Always = 2
    }
}
