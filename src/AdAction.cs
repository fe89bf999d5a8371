/// <summary>
/// Implicit values 0 to 5 in declaration order, so reordering changes the numbers.
/// </summary>
public enum AdAction
{
    //广告已经准备就绪
    READY,
    //广告已经上了
    SHOWN,
    //用户点击了广告
    OPENED,
    //广告View关闭了
    CLOSED,
    ERROR,
    //用户看完了视频，可以获得奖励了
    REWARDED,
}
