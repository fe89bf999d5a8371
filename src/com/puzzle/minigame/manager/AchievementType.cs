/*
 * Achievement triggers: clearing a page's last level, or unlocking a new page.
 */
namespace com.puzzle.minigame.manager
{
    public enum AchievementType
    {
        OnClearPageLastLevel,
        UnlockNewPage
    }
}
