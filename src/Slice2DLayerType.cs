/// <summary>
/// All is 0, so the default value applies cuts to every layer.
/// </summary>
public enum Slice2DLayerType
{
    All, //切割作用在所有层级
    Selected, //切割只作用在指定层级
}
