// Stand-in for the slicing asset's Math2D: point in polygon, path/polygon crossing, and the plain geometry
// the slicer stand-in cuts with (split along a path, clip against a polygon).
using System;
using System.Collections.Generic;

public static class Math2D
{
    private const double Epsilon = 1e-9;

    /// <summary>
    /// Even-odd test of a point against the polygon's outline.
    /// </summary>
    public static bool PointInPoly(Vector2D point, Polygon2D polygon)
    {
        List<Vector2D> pts = polygon.pointsList;
        bool inside = false;
        for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
        {
            Vector2D a = pts[i];
            Vector2D b = pts[j];
            if ((a.y > point.y) != (b.y > point.y))
            {
                double x = (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x;
                if (point.x < x)
                {
                    inside = !inside;
                }
            }
        }
        return inside;
    }

    /// <summary>
    /// True when a segment of the path (an open polyline) crosses an edge of the polygon.
    /// </summary>
    public static bool SliceIntersectPoly(List<Vector2D> slice, Polygon2D polygon)
    {
        List<Vector2D> pts = polygon.pointsList;
        for (int k = 0; k + 1 < slice.Count; k++)
        {
            for (int i = 0; i < pts.Count; i++)
            {
                double s;
                double t;
                if (SegmentCross(slice[k], slice[k + 1], pts[i], pts[(i + 1) % pts.Count], false, out s, out t))
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal static double Cross(double ax, double ay, double bx, double by)
    {
        return ax * by - ay * bx;
    }

    /// <summary>
    /// Crossing of segments p1-p2 and q1-q2 at p1 + s (p2 - p1) = q1 + t (q2 - q1). Parallel segments
    /// never cross. halfOpen leaves out s == 1 and t == 1, so a shared vertex is counted once.
    /// </summary>
    internal static bool SegmentCross(Vector2D p1, Vector2D p2, Vector2D q1, Vector2D q2, bool halfOpen, out double s, out double t)
    {
        double rx = p2.x - p1.x;
        double ry = p2.y - p1.y;
        double ux = q2.x - q1.x;
        double uy = q2.y - q1.y;
        double denom = Cross(rx, ry, ux, uy);
        s = 0;
        t = 0;
        if (Math.Abs(denom) < 1e-12)
        {
            return false;
        }
        double qpx = q1.x - p1.x;
        double qpy = q1.y - p1.y;
        s = Cross(qpx, qpy, ux, uy) / denom;
        t = Cross(qpx, qpy, rx, ry) / denom;
        double high = halfOpen ? 1.0 - Epsilon : 1.0 + Epsilon;
        return s >= -Epsilon && s <= high && t >= -Epsilon && t <= high;
    }

    private static Vector2D Lerp(Vector2D a, Vector2D b, double f)
    {
        return new Vector2D(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f);
    }

    private class PathCrossing
    {
        public double pathPos;
        public int segment;
        public int edge;
        public double edgeT;
        public Vector2D point;
    }

    /// <summary>
    /// Splits the polygon in two along the path: the path's first entry into the polygon and the
    /// exit after it cut the outline, and the path's points in between become both pieces' new edge.
    /// Null when the path does not enter and leave the polygon, or a piece would be empty.
    /// </summary>
    internal static List<Polygon2D> SplitByPath(Polygon2D polygon, List<Vector2D> path)
    {
        List<Vector2D> pts = polygon.pointsList;
        int n = pts.Count;
        if (n < 3 || path.Count < 2)
        {
            return null;
        }

        List<PathCrossing> crossings = new List<PathCrossing>();
        for (int k = 0; k + 1 < path.Count; k++)
        {
            for (int i = 0; i < n; i++)
            {
                double s;
                double t;
                if (SegmentCross(path[k], path[k + 1], pts[i], pts[(i + 1) % n], false, out s, out t))
                {
                    crossings.Add(new PathCrossing
                    {
                        pathPos = k + Clamp01(s),
                        segment = k,
                        edge = i,
                        edgeT = Clamp01(t),
                        point = Lerp(path[k], path[k + 1], Clamp01(s))
                    });
                }
            }
        }
        crossings.Sort((a, b) => a.pathPos.CompareTo(b.pathPos));
        // A crossing through a vertex is reported by both of its edges (and at a path joint by both
        // path segments): keep one.
        for (int c = crossings.Count - 1; c > 0; c--)
        {
            if (Vector2D.Distance(crossings[c].point, crossings[c - 1].point) < 1e-7)
            {
                crossings.RemoveAt(c);
            }
        }

        int first = PointInPoly(path[0], polygon) ? 1 : 0;
        if (crossings.Count < first + 2)
        {
            return null;
        }
        PathCrossing entry = crossings[first];
        PathCrossing exit = crossings[first + 1];

        List<Vector2D> inner = new List<Vector2D>();
        for (int k = entry.segment + 1; k <= exit.segment; k++)
        {
            inner.Add(path[k].Copy());
        }

        double entryPos = entry.edge + entry.edgeT;
        double exitPos = exit.edge + exit.edgeT;

        Polygon2D pieceA = new Polygon2D();
        pieceA.AddPoint(entry.point.Copy());
        foreach (Vector2D p in inner)
        {
            pieceA.AddPoint(p.Copy());
        }
        pieceA.AddPoint(exit.point.Copy());
        WalkOutline(pts, exitPos, entryPos, pieceA.pointsList);

        Polygon2D pieceB = new Polygon2D();
        pieceB.AddPoint(exit.point.Copy());
        for (int k = inner.Count - 1; k >= 0; k--)
        {
            pieceB.AddPoint(inner[k].Copy());
        }
        pieceB.AddPoint(entry.point.Copy());
        WalkOutline(pts, entryPos, exitPos, pieceB.pointsList);

        double minArea = polygon.GetArea() * 1e-6;
        if (pieceA.pointsList.Count < 3 || pieceB.pointsList.Count < 3 || pieceA.GetArea() <= minArea || pieceB.GetArea() <= minArea)
        {
            return null;
        }
        return new List<Polygon2D> { pieceA, pieceB };
    }

    private static double Clamp01(double v)
    {
        return v < 0 ? 0 : (v > 1 ? 1 : v);
    }

    /// <summary>
    /// Adds the outline's vertices met going forward from position 'from' to position 'to'
    /// (a position is edge index + fraction along the edge), both ends left out.
    /// </summary>
    private static void WalkOutline(List<Vector2D> pts, double from, double to, List<Vector2D> output)
    {
        int n = pts.Count;
        double span = ((to - from) % n + n) % n;
        int baseIndex = (int)Math.Floor(from);
        double frac = from - baseIndex;
        for (int step = 1; step <= n; step++)
        {
            double distance = step - frac;
            if (distance >= span - Epsilon)
            {
                break;
            }
            output.Add(pts[((baseIndex + step) % n + n) % n].Copy());
        }
    }

    private class ClipHit
    {
        public Vector2D point;
        public double ta;
        public double tb;
        public bool entering;
        public bool visited;
        public int indexA;
        public int indexB;
    }

    private class ClipNode
    {
        public Vector2D point;
        public ClipHit hit;
    }

    private static List<Vector2D> CounterClockwise(List<Vector2D> pts)
    {
        Polygon2D p = new Polygon2D();
        p.pointsList.AddRange(pts);
        List<Vector2D> result = new List<Vector2D>(pts);
        if (p.SignedArea() < 0)
        {
            result.Reverse();
        }
        return result;
    }

    /// <summary>
    /// Clips subject by cutter (Weiler-Atherton walk): keepInside gives the parts of subject inside
    /// cutter, otherwise the parts outside it (a cutter wholly inside leaves the subject whole: no
    /// run cuts a hole). Null when the walk does not close (touching or overlapping edges).
    /// </summary>
    internal static List<Polygon2D> Clip(Polygon2D subject, Polygon2D cutter, bool keepInside)
    {
        List<Vector2D> a = CounterClockwise(subject.pointsList);
        List<Vector2D> b = CounterClockwise(cutter.pointsList);
        int na = a.Count;
        int nb = b.Count;
        List<Polygon2D> result = new List<Polygon2D>();
        if (na < 3 || nb < 3)
        {
            return result;
        }

        List<ClipHit>[] hitsOnA = new List<ClipHit>[na];
        List<ClipHit>[] hitsOnB = new List<ClipHit>[nb];
        List<ClipHit> hits = new List<ClipHit>();
        for (int i = 0; i < na; i++)
        {
            hitsOnA[i] = new List<ClipHit>();
        }
        for (int j = 0; j < nb; j++)
        {
            hitsOnB[j] = new List<ClipHit>();
        }
        for (int i = 0; i < na; i++)
        {
            Vector2D a1 = a[i];
            Vector2D a2 = a[(i + 1) % na];
            for (int j = 0; j < nb; j++)
            {
                Vector2D b1 = b[j];
                Vector2D b2 = b[(j + 1) % nb];
                double s;
                double t;
                if (SegmentCross(a1, a2, b1, b2, true, out s, out t))
                {
                    ClipHit hit = new ClipHit
                    {
                        point = Lerp(a1, a2, Clamp01(s)),
                        ta = s,
                        tb = t,
                        entering = Cross(b2.x - b1.x, b2.y - b1.y, a2.x - a1.x, a2.y - a1.y) > 0
                    };
                    hits.Add(hit);
                    hitsOnA[i].Add(hit);
                    hitsOnB[j].Add(hit);
                }
            }
        }

        Polygon2D subjectCcw = new Polygon2D();
        subjectCcw.pointsList.AddRange(a);
        Polygon2D cutterCcw = new Polygon2D();
        cutterCcw.pointsList.AddRange(b);

        if (hits.Count == 0)
        {
            if (PointInPoly(a[0], cutterCcw))
            {
                if (keepInside)
                {
                    result.Add(subjectCcw);
                }
            }
            else if (keepInside && PointInPoly(b[0], subjectCcw))
            {
                result.Add(cutterCcw);
            }
            else if (!keepInside)
            {
                result.Add(subjectCcw);
            }
            return result;
        }

        List<ClipNode> ringA = BuildRing(a, hitsOnA, true);
        List<ClipNode> ringB = BuildRing(b, hitsOnB, false);
        int guardLimit = ringA.Count + ringB.Count + 4;

        foreach (ClipHit start in hits)
        {
            if (start.visited || start.entering != keepInside)
            {
                continue;
            }
            Polygon2D piece = new Polygon2D();
            ClipHit current = start;
            bool alongA = true;
            int guard = 0;
            do
            {
                current.visited = true;
                piece.AddPoint(current.point.Copy());
                List<ClipNode> ring = alongA ? ringA : ringB;
                int index = alongA ? current.indexA : current.indexB;
                int step = alongA || keepInside ? 1 : -1;
                ClipHit next = null;
                for (int count = 0; count < ring.Count && next == null; count++)
                {
                    index = ((index + step) % ring.Count + ring.Count) % ring.Count;
                    if (ring[index].hit != null)
                    {
                        next = ring[index].hit;
                    }
                    else
                    {
                        piece.AddPoint(ring[index].point.Copy());
                    }
                }
                if (next == null || ++guard > guardLimit)
                {
                    return null;
                }
                current = next;
                alongA = !alongA;
            }
            while (current != start);
            if (piece.pointsList.Count >= 3)
            {
                result.Add(piece);
            }
        }
        return result;
    }

    private static List<ClipNode> BuildRing(List<Vector2D> pts, List<ClipHit>[] hitsOnEdge, bool isA)
    {
        List<ClipNode> ring = new List<ClipNode>();
        for (int i = 0; i < pts.Count; i++)
        {
            ring.Add(new ClipNode { point = pts[i] });
            List<ClipHit> edgeHits = hitsOnEdge[i];
            edgeHits.Sort((h1, h2) => isA ? h1.ta.CompareTo(h2.ta) : h1.tb.CompareTo(h2.tb));
            foreach (ClipHit hit in edgeHits)
            {
                if (isA)
                {
                    hit.indexA = ring.Count;
                }
                else
                {
                    hit.indexB = ring.Count;
                }
                ring.Add(new ClipNode { point = hit.point, hit = hit });
            }
        }
        return ring;
    }
}
