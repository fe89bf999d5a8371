/*
 * Action kinds with explicit codes: Play 0, Frame 10, Sound 11.
 */
namespace DragonBones
{
    public enum ActionType
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }
}
