/*
 * Tween kinds with fixed codes, from None at 0 through QuadInOut at 5.
 */
namespace DragonBones
{
    public enum TweenType
    {
        None = 0,
        Line = 1,
        Curve = 2,
        QuadIn = 3,
        QuadOut = 4,
        QuadInOut = 5
    }
}
