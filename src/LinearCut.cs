/*
 * Turns a single segment into four points: two around each end, pushed by size times the
 * multiplier.
 */
using System.Collections.Generic ;
using UnityEngine ;

public class LinearCut {
    public Pair2D pairCut ;

    private float size = 1f ;

    public LinearCut() { }

    public static LinearCut Create( Pair2D pair, float size ) { return new LinearCut() {size = size, pairCut = pair} ; }

    public List<Vector2D> GetPointsList( float multiplier = 1f ) {
        // A null segment logs an error and returns an empty list.
        if(pairCut == null) {
            Slicer2D.Debug.LogError( "Linear Cut generation issue" ) ;
            return new List<Vector2D>() ;
        }

        double ang = Vector2D.Atan2( pairCut.A, pairCut.B ) ;

        Vector2D A1 = pairCut.A.Copy() ;
        Vector2D A2 = pairCut.A.Copy() ;
        Vector2D B1 = pairCut.B.Copy() ;
        Vector2D B2 = pairCut.B.Copy() ;
        // A1 and A2 lie 45 degrees either side of the segment's angle. B1 and B2 use the same
        // angles turned by 180 degrees, so each end's pair points the opposite way.
        A1.Push( ang + ( Mathf.PI / 4f ), size * multiplier ) ;
        A2.Push( ang - ( Mathf.PI / 4f ), size * multiplier ) ;
        B1.Push( ang + ( Mathf.PI / 4f ) + Mathf.PI, size * multiplier ) ;
        B2.Push( ang - ( Mathf.PI / 4f ) + Mathf.PI, size * multiplier ) ;

        return new List<Vector2D>() {A1, A2, B1, B2} ;
    }
}
