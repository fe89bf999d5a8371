/// <summary>
/// NoVanish is 0, so an unset field of this type reads as NoVanish.
/// </summary>
public enum GoodsType
{
    //不会消失
    NoVanish,
    //消失
    Vanish,
    //另一个滑动层
    AnotherLayer,
    //无法被切割
    NoSliceComponent
}
