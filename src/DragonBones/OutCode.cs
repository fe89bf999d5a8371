/*
 * Power-of-two side values can be combined bitwise, and InSide is zero.
 */
namespace DragonBones
{
    internal enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
