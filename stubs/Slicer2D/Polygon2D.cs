// Stand-in for the slicing asset's Polygon2D: a closed polygon (area, world space, containment, circle, collider).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Polygon2D
{
    public enum PolygonType
    {
        Circle
    }

    public static int defaultCircleVerticesCount = 25;

    public List<Vector2D> pointsList = new List<Vector2D>();

    public void AddPoint(Vector2D point)
    {
        pointsList.Add(point);
    }

    public void AddPoint(float x, float y)
    {
        pointsList.Add(new Vector2D(x, y));
    }

    /// <summary>
    /// A polygon centred on the origin; for a circle, size is the radius.
    /// </summary>
    public static Polygon2D Create(PolygonType type, float size)
    {
        Polygon2D polygon = new Polygon2D();
        int count = Math.Max(3, defaultCircleVerticesCount);
        for (int i = 0; i < count; i++)
        {
            double angle = 2.0 * Math.PI * i / count;
            polygon.pointsList.Add(new Vector2D(Math.Cos(angle) * size, Math.Sin(angle) * size));
        }
        return polygon;
    }

    /// <summary>
    /// Absolute area (shoelace formula).
    /// </summary>
    public double GetArea()
    {
        return Math.Abs(SignedArea());
    }

    internal double SignedArea()
    {
        double sum = 0;
        int n = pointsList.Count;
        for (int i = 0; i < n; i++)
        {
            Vector2D a = pointsList[i];
            Vector2D b = pointsList[(i + 1) % n];
            sum += a.x * b.y - b.x * a.y;
        }
        return sum / 2.0;
    }

    /// <summary>
    /// The polygon's points taken from the transform's local space to world space.
    /// </summary>
    public Polygon2D ToWorldSpace(Transform transform)
    {
        Polygon2D result = new Polygon2D();
        foreach (Vector2D p in pointsList)
        {
            result.pointsList.Add(Space2D.ToWorld(transform, p));
        }
        return result;
    }

    internal Polygon2D ToLocalSpace(Transform transform)
    {
        Polygon2D result = new Polygon2D();
        foreach (Vector2D p in pointsList)
        {
            result.pointsList.Add(Space2D.ToLocal(transform, p));
        }
        return result;
    }

    /// <summary>
    /// True when the other polygon lies wholly inside this one.
    /// </summary>
    public bool PolyInPoly(Polygon2D other)
    {
        if (other == null || other.pointsList.Count == 0)
        {
            return false;
        }
        foreach (Vector2D p in other.pointsList)
        {
            if (!Math2D.PointInPoly(p, this))
            {
                return false;
            }
        }
        List<Vector2D> ring = new List<Vector2D>(other.pointsList);
        ring.Add(other.pointsList[0]);
        return !Math2D.SliceIntersectPoly(ring, this);
    }

    /// <summary>
    /// Adds a PolygonCollider2D with these points (in the object's local space) to the object.
    /// </summary>
    public Collider2D CreateCollider(GameObject gameObject)
    {
        PolygonCollider2D collider = gameObject.AddComponent<PolygonCollider2D>();
        collider.points = ToVector2Array();
        return collider;
    }

    internal Vector2[] ToVector2Array()
    {
        Vector2[] points = new Vector2[pointsList.Count];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = pointsList[i].ToVector2();
        }
        return points;
    }

    internal static Polygon2D FromPoints(IEnumerable<Vector2> points, Vector2 offset)
    {
        Polygon2D polygon = new Polygon2D();
        foreach (Vector2 p in points)
        {
            polygon.pointsList.Add(new Vector2D((double)p.x + offset.x, (double)p.y + offset.y));
        }
        return polygon;
    }
}
