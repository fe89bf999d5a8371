// Stand-in for the slicing asset's Pair2D: two points, a segment from A to B.
public class Pair2D
{
    public Vector2D A;
    public Vector2D B;

    public Pair2D(Vector2D a, Vector2D b)
    {
        A = a;
        B = b;
    }
}
