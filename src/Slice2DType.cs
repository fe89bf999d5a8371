/// <summary>
/// 切割类型
/// </summary>
public enum Slice2DType
{
    /// <summary>
    /// Every value is explicit, 0 to 10, so reordering lines keeps the numbers.
    /// </summary>
    Undefined = 0, //未定义
    Linear = 1, //线性切割（不进行多段切割）
    LinearCut = 2, //线性切割（切断式）
    Complex = 3, //复杂切割（进行多段切割）
    ComplexCut = 4, //复杂切割（分散式）
    ComplexTracked = 5, //复杂切割（追加式）
    Point = 6, //爆炸（通过中心点）
    Polygon = 7, //爆炸（通过多边形中心点）
    Explode = 8, //爆炸（通过动画中心点）
    ExplodeByPoint = 9, //爆炸（通过碰撞点）
    ExplodeInPoint = 10, //爆炸（通过碰撞点在内部生成）
}
