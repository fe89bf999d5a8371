/*
 * Armature kinds, with None as -1 and the rest numbered from zero.
 */
namespace DragonBones
{
    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }
}
