namespace Polygon2DTriangulation
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum TriangulationAlgorithm
    {
        /// <summary>
        /// The only member, so it is also the default value 0.
        /// </summary>
        DTSweep, //DTSweep快速算法（与EarClipping算法的区别是，DTSweep可以处理含有内切多边形的输入形状）
    }
}
