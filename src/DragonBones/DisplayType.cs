/*
 * Display kinds from Image at 0 to Path at 4, with None as -1.
 */
namespace DragonBones
{
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
        Path = 4
    }
}
