/// <summary>
/// Placement names with implicit values 0 to 6, UNKNOWN last.
/// </summary>
public enum AdName
{
    //主界面点击免费金币，奖励按钮弹出广告
    Reward,
    //结算界面胜利按钮点击弹出广告
    Inter_win,
    //结算界面失败按钮点击弹出广告
    Inter_fail,
    //点击pause界面home按键弹原生全屏
    Native_pause,
    //游戏退出, 弹出原生全屏广告
    Native_exit,
    //编号00
    Banner,
    UNKNOWN
}

/// <summary>
/// Ad formats with implicit values; BANNER is 0 and UNKNOWN is 4.
/// </summary>
public enum AdType
{
    BANNER,
    INTERSTITIAL,
    REWARDVIDEO,
    NATIVE,
    UNKNOWN
}
