/*
 * What a painting is for: a game item, or unlocking a page.
 */
namespace com.puzzle.minigame.manager
{
    public enum PainFor
    {
        GameItem, //绘画物品
        UnlockPage, //解锁关卡
    }
}
