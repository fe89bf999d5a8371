/*
 * View identifiers; UNKNOWN comes first, so it is the default zero value.
 */
namespace com.puzzle.minigame.manager
{
    public enum ViewType
    {
        //默认
        UNKNOWN,

        ShopView,

        DressingView,

        SubscribeView,

        DailyGift,

        Spin,

        SettingView
    }
}
