/*
 * Keeps a static registry of enabled edges and tests whether an edge shape overlaps any registered
 * Slicer2D polygon in world space.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThinSliceEdge : MonoBehaviour
{
    /// <summary>
    /// Entries are added on OnEnable and removed on OnDisable, so the list holds only enabled
    /// edges.
    /// </summary>
    private static List<ThinSliceEdge> edgeList = new List<ThinSliceEdge>();

    private Polygon2D edges;

    private void OnEnable()
    {
        edgeList.Add(this);
    }

    private void OnDisable()
    {
        edgeList.Remove(this);
    }

    public static List<ThinSliceEdge> GetList()
    {
        // Returns a copy, so callers can iterate it while edges are being enabled or disabled.
        return new List<ThinSliceEdge>(edgeList);
    }

    public Polygon2D GetEdges()
    {
        if (edges == null)
        {
            // The first polygon of the object's shape is cached in local space and never rebuilt.
            edges = Polygon2DList.CreateFromGameObject(gameObject)[0];
        }

        return edges;
    }

    /// <summary>
    /// Returns true as soon as any edge point lies inside a slicer polygon. A crossing found by
    /// SliceIntersectPoly is only noted, and the loop continues checking the remaining slicers.
    /// </summary>
    public bool ItersectsWithMap()
    {
        Polygon2D polyA = GetEdges().ToWorldSpace(gameObject.transform);
        bool intersect = false;
        
        foreach(Slicer2D slicer in Slicer2D.GetList())
        {
            Polygon2D polyB = slicer.GetPolygon().ToWorldSpace(slicer.gameObject.transform);

            if (Math2D.SliceIntersectPoly(polyA.pointsList, polyB))
            {
                intersect = true;
            }

            foreach (Vector2D p in polyA.pointsList)
            {
                if (Math2D.PointInPoly(p, polyB))
                {
                    return true;
                }
            }
        }

        return intersect;
    }
}
