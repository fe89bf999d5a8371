/*
 * Item kinds for event configuration JSON entries, from Spin to SignIn, numbered from zero.
 */
namespace com.puzzle.minigame.manager
{
    public enum EventConfigJsonItemType
    {
        Spin,
        DailyGift,
        IAP,
        FreeCoin,
        UnlockChapter,
        DrawHat,
        DrawGlass,
        DrawWeapon,
        DrawRole,
        promote,
        SignIn,
        
    }
}
