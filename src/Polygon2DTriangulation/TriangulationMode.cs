namespace Polygon2DTriangulation
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum TriangulationMode
    {
        /// <summary>
        /// Explicit values 0 to 2; Unconstrained is the default.
        /// </summary>
        Unconstrained = 0, //非约束，会把输入的顶点自动连成边进行三角化。
        Constrained = 1, //约束，顶点存在的边不会修改。其他部分不受影响。
        Polygon = 2, //多边形（填充）
    }
}
