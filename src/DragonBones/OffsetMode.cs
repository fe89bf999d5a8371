/*
 * Offset modes none, additive and override, with fixed codes 0 to 2.
 */
namespace DragonBones
{
    public enum OffsetMode
    {
        None = 0,
        Additive = 1,
        Override = 2
    }
}
