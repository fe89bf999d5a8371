/*
 * Builds a closed outline around a polyline so the path can be drawn or tested as a thick cut
 * shape. GetPointsList offsets the interior corners of the path to one side by size times the
 * multiplier, then offsets them to the other side. It joins these with two-point caps at the last
 * and first points, giving a single loop. The stored list is copied before use.
 */
using System.Collections.Generic ;
using System.Linq ;
using UnityEngine ;

public class ComplexCut {
    public List<Vector2D> pointsList ;

    /// <summary>
    /// Offset distance on each side of the path before scaling; the end caps reach twice this
    /// distance.
    /// </summary>
    private float size = 1f ;

    public ComplexCut() { }

    public static ComplexCut Create( List<Vector2D> pointsList, float size ) { return new ComplexCut() {size = size, pointsList = pointsList} ; }

    public List<Vector2D> GetPointsList( float multiplier = 1f ) {
        // A null list logs an error and yields an empty outline instead of throwing.
        if(pointsList == null) {
            Debug.LogError( "Complex Cut generation issue" ) ;
            return new List<Vector2D>() ;
        }

        // For example, size 1 with multiplier 2 gives corners 2 units from the path and caps 4
        // units out.
        float sdiz = size * multiplier ;
        float sdizX2 = 2f * sdiz ;

        //same points list
        List<Vector2D> points = new List<Vector2D>( pointsList ) ;
        if(points.Count < 2)
            return new List<Vector2D>() ;

        List<Vector2D> left = new List<Vector2D>() ;
        List<Vector2D> right = new List<Vector2D>() ;
        // With exactly two points both side lists stay empty, so the outline is only the four cap
        // points.
        if(points.Count > 2) {
            foreach(DoublePair2D pair in DoublePair2D.GetList( points ))
            {
                // Directions of the two segments meeting at the middle point B, used to build one
                // offset line along each segment.
                float ang10 = (float)Vector2D.Atan2( pair.B, pair.A ) ;
                float ang12 = (float)Vector2D.Atan2( pair.B, pair.C ) ;

                Vector2D p31 = new Vector2D( pair.A ) ;
                p31.Push( ang10 - ( 0.5f * Mathf.PI ), sdiz ) ;
                Vector2D p33 = new Vector2D( pair.C ) ;
                p33.Push( ang12 + ( 0.5f * Mathf.PI ), sdiz ) ;

                Vector2D p41 = new Vector2D( pair.B ) ;
                p41.Push( ang10 - ( 0.5f * Mathf.PI ), sdiz ) ;
                p41.Push( ang10, 10 ) ;
                Vector2D p43 = new Vector2D( pair.B ) ;
                p43.Push( ang12 + ( 0.5f * Mathf.PI ), sdiz ) ;
                p43.Push( ang12, 10 ) ;

                // Each line runs from an offset end point to the offset middle point, which is
                // pushed 10 units further along its angle. Their intersection is the corner of the
                // offset edge; a null result leaves that corner out.
                Vector2D p5 = Math2D.GetPointLineIntersectLine(new Pair2D( p31, p41 ), new Pair2D( p33, p43 ) ) ;
                if(p5 != null)
                    left.Add( p5 ) ;
            }

            // The first and last corners are dropped when more than two were found.
            if(left.Count > 2) {
                left.Remove( left.First() ) ;
                left.Remove( left.Last() ) ;
            }

            // Repeats the corner pass with the negated offset, building the opposite side of the
            // outline.
            foreach(DoublePair2D pair in DoublePair2D.GetList( points, false ))
            {
                float ang10 = (float)Vector2D.Atan2( pair.B, pair.A ) ;
                float ang12 = (float)Vector2D.Atan2( pair.B, pair.C ) ;

                Vector2D p31 = new Vector2D( pair.A ) ;
                p31.Push( ang10 - ( 0.5f * Mathf.PI ), -sdiz ) ;
                Vector2D p33 = new Vector2D( pair.C ) ;
                p33.Push( ang12 + ( 0.5f * Mathf.PI ), -sdiz ) ;

                Vector2D p41 = new Vector2D( pair.B ) ;
                p41.Push( ang10 - ( 0.5f * Mathf.PI ), -sdiz ) ;
                p41.Push( ang10, 10 ) ;
                Vector2D p43 = new Vector2D( pair.B ) ;
                p43.Push( ang12 + ( 0.5f * Mathf.PI ), -sdiz ) ;
                p43.Push( ang12, 10 ) ;

                Vector2D p5 = Math2D.GetPointLineIntersectLine(new Pair2D( p31, p41 ), new Pair2D( p33, p43 ) ) ;
                if(p5 != null)
                    right.Add( p5 ) ;
            }

            if(right.Count > 2) {
                right.Remove( right.First() ) ;
                right.Remove( right.Last() ) ;
            }
        }

        List<Vector2D> loop = new List<Vector2D>() ;
        foreach(Vector2D p in left)
            loop.Add( p ) ;

        Vector2D p2 = new Vector2D( points.ElementAt( points.Count - 2 ) ) ;
        Vector2D p3 = new Vector2D( points.Last() ) ;
        // The cap arms at the last point lie 30 degrees either side of the final segment's
        // direction, at twice the offset distance.
        p3.Push( Vector2D.Atan2( p3, p2 ) - ( Mathf.PI / 6f ), sdizX2 ) ;
        loop.Add( p3 ) ;
        p3 = new Vector2D( points.Last() ) ;
        p3.Push( Vector2D.Atan2( p3, p2 ) + ( Mathf.PI / 6f ), sdizX2 ) ;
        loop.Add( p3 ) ;

        // Reversed so the loop runs back along the other side toward the start cap.
        right.Reverse() ;
        foreach(Vector2D p in right)
            loop.Add( p ) ;

        // The start cap mirrors the end cap, using the direction from the second point toward the
        // first point.
        p2 = new Vector2D( points.ElementAt( 1 ) ) ;
        p3 = new Vector2D( points.First() ) ;
        p3.Push( Vector2D.Atan2( p3, p2 ) - ( Mathf.PI / 6f ), sdizX2 ) ;
        loop.Add( p3 ) ;
        p3 = new Vector2D( points.First() ) ;
        p3.Push( Vector2D.Atan2( p3, p2 ) + ( Mathf.PI / 6f ), sdizX2 ) ;
        loop.Add( p3 ) ;

        return loop ;
    }
}
