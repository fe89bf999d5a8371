namespace com.puzzle.minigame.manager
{
    /// <summary>
    /// Free is 0, so an unset source reads as Free.
    /// </summary>
    public enum FromType
    {
        Free, //免费物品
        Rewarded, //看广告获得物品
        PaidMoney, //付费购买物品
        PaidGold, //金币购买物品
    }
}
