/// <summary>
/// Values 0 to 4 in declaration order; Default is 0 and the default.
/// </summary>
public enum LayerGroup
{
    //默认显示层
    Default,
    //(place holder)
    Backgroud,
    //(主层)物品层
    Item,
    //按钮层
    UILayer,
    UIFront
}
