/*
 * Orientation results: clockwise, counterclockwise or collinear, numbered from zero.
 */
namespace Polygon2DTriangulation
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    }
}
