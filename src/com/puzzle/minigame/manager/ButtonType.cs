/*
 * Button identifiers for shop items, the bundle, free coins, subscription, lottery spin and line
 * hint.
 */
namespace com.puzzle.minigame.manager
{
    public enum ButtonType
    {
        ShopFreeCoin,
        Shop_Item1,
        Shop_Item2,
        Shop_Item3,
        Shop_Item4,
        Shop_Item5_Bundle,
        Subscribe,
        SpinLottery,
        LineHint,
    }
}
