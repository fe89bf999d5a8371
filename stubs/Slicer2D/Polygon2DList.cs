// Stand-in for the slicing asset's Polygon2DList: the polygons of a GameObject's 2D collider shape (local space).
using System.Collections.Generic;
using UnityEngine;

public class Polygon2DList : List<Polygon2D>
{
    /// <summary>
    /// Reads the first Collider2D of the object: a box gives its 4 corners, a circle a polygon of
    /// Polygon2D.defaultCircleVerticesCount points, a polygon collider one polygon per path.
    /// Empty when the object has none of these.
    /// </summary>
    public static Polygon2DList CreateFromGameObject(GameObject gameObject)
    {
        Polygon2DList list = new Polygon2DList();
        if (gameObject == null)
        {
            return list;
        }

        PolygonCollider2D polygonCollider = gameObject.GetComponent<PolygonCollider2D>();
        if (polygonCollider != null)
        {
            for (int i = 0; i < polygonCollider.pathCount; i++)
            {
                list.Add(Polygon2D.FromPoints(polygonCollider.GetPath(i), polygonCollider.offset));
            }
            return list;
        }

        BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
        if (boxCollider != null)
        {
            Vector2 half = boxCollider.size / 2f;
            Vector2[] corners =
            {
                new Vector2(-half.x, -half.y),
                new Vector2(half.x, -half.y),
                new Vector2(half.x, half.y),
                new Vector2(-half.x, half.y)
            };
            list.Add(Polygon2D.FromPoints(corners, boxCollider.offset));
            return list;
        }

        CircleCollider2D circleCollider = gameObject.GetComponent<CircleCollider2D>();
        if (circleCollider != null)
        {
            Polygon2D circle = Polygon2D.Create(Polygon2D.PolygonType.Circle, circleCollider.radius);
            Vector2 offset = circleCollider.offset;
            foreach (Vector2D p in circle.pointsList)
            {
                p.x += offset.x;
                p.y += offset.y;
            }
            list.Add(circle);
        }
        return list;
    }
}
