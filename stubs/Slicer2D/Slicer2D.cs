// Stand-in for the slicing asset's Slicer2D: a component that cuts its object's collider shape along a path or
// a polygon and replaces the object by copies of it, one per piece, each with its piece as a PolygonCollider2D.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Slicer2D : MonoBehaviour
{
    public delegate void Slice2DResultEvent(Slice2D slice);

    public enum TextureType
    {
        None
    }

    /// <summary>
    /// The asset's own log, forwarding to Unity's.
    /// </summary>
    public static class Debug
    {
        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    private static readonly List<Slicer2D> slicerList = new List<Slicer2D>();

    public Slicing2DLayer slicingLayer = Slicing2DLayer.Layer1;
    public TextureType textureType = TextureType.None;
    public bool anchors = false;
    public Collider2D[] anchorsList = new Collider2D[0];

    // Handlers belong to this component only: a copy made by Instantiate starts with none.
    [NonSerialized] private List<Slice2DResultEvent> resultEvents = new List<Slice2DResultEvent>();
    [NonSerialized] private List<Slice2DResultEvent> anchorResultEvents = new List<Slice2DResultEvent>();

    private void Awake()
    {
        resultEvents = new List<Slice2DResultEvent>();
        anchorResultEvents = new List<Slice2DResultEvent>();
    }

    private void OnEnable()
    {
        if (!slicerList.Contains(this))
        {
            slicerList.Add(this);
        }
    }

    private void OnDisable()
    {
        slicerList.Remove(this);
    }

    private void OnDestroy()
    {
        slicerList.Remove(this);
    }

    /// <summary>
    /// The enabled slicers (a copy, so slicing while walking it is safe).
    /// </summary>
    public static List<Slicer2D> GetList()
    {
        slicerList.RemoveAll(s => s == null);
        return new List<Slicer2D>(slicerList);
    }

    public void AddResultEvent(Slice2DResultEvent resultEvent)
    {
        resultEvents.Add(resultEvent);
    }

    public void AddAnchorResultEvent(Slice2DResultEvent resultEvent)
    {
        anchorResultEvents.Add(resultEvent);
    }

    /// <summary>
    /// The first polygon of the object's collider, in local space; null without a collider.
    /// </summary>
    public Polygon2D GetPolygon()
    {
        Polygon2DList list = Polygon2DList.CreateFromGameObject(gameObject);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// Cuts along a world-space path (a line is a path of two points). Null when the path does not
    /// go into and out of the shape; otherwise the object has been replaced by its two pieces.
    /// </summary>
    internal Slice2D SliceAlong(List<Vector2D> worldPath)
    {
        Polygon2D polygon = GetPolygon();
        if (polygon == null || worldPath.Count < 2)
        {
            return null;
        }
        List<Vector2D> localPath = new List<Vector2D>();
        foreach (Vector2D p in worldPath)
        {
            localPath.Add(Space2D.ToLocal(transform, p));
        }
        List<Polygon2D> pieces = Math2D.SplitByPath(polygon, localPath);
        if (pieces == null)
        {
            return null;
        }
        Slice2D slice = new Slice2D();
        slice.slice = new List<Vector2D>(worldPath);
        return CreatePieces(pieces, slice);
    }

    /// <summary>
    /// Cuts the shape by a world-space polygon without changing anything: polygons are the part
    /// inside the cutter and the parts outside it (world space), or the whole shape when it lies
    /// inside the cutter; empty when they do not overlap. PerformResult applies them.
    /// </summary>
    public Slice2D PolygonSlice2(Polygon2D cutter)
    {
        Slice2D slice = new Slice2D();
        slice.slice = new List<Vector2D>(cutter.pointsList);
        Polygon2D polygon = GetPolygon();
        if (polygon == null || polygon.pointsList.Count < 3)
        {
            return slice;
        }
        Polygon2D world = polygon.ToWorldSpace(transform);
        List<Polygon2D> inside = Math2D.Clip(world, cutter, true);
        List<Polygon2D> outside = Math2D.Clip(world, cutter, false);
        if (inside == null || outside == null || inside.Count == 0)
        {
            return slice;
        }
        slice.polygons.AddRange(inside);
        slice.polygons.AddRange(outside);
        return slice;
    }

    /// <summary>
    /// Replaces the object by one copy per world-space polygon, then tells the result events.
    /// </summary>
    public Slice2D PerformResult(List<Polygon2D> polygons, Slice2D slice)
    {
        List<Polygon2D> local = new List<Polygon2D>();
        foreach (Polygon2D polygon in polygons)
        {
            local.Add(polygon.ToLocalSpace(transform));
        }
        return CreatePieces(local, slice);
    }

    /// <summary>
    /// Breaks the shape into up to four pieces along two crossing lines through its centre.
    /// </summary>
    public Slice2D Explode()
    {
        Polygon2D polygon = GetPolygon();
        if (polygon == null || polygon.pointsList.Count < 3)
        {
            return new Slice2D();
        }
        double cx = 0;
        double cy = 0;
        foreach (Vector2D p in polygon.pointsList)
        {
            cx += p.x;
            cy += p.y;
        }
        cx /= polygon.pointsList.Count;
        cy /= polygon.pointsList.Count;
        double reach = 1;
        foreach (Vector2D p in polygon.pointsList)
        {
            reach = Math.Max(reach, 2 * (Math.Abs(p.x - cx) + Math.Abs(p.y - cy)));
        }

        List<Polygon2D> pieces = new List<Polygon2D> { polygon };
        Vector2D[][] lines =
        {
            new[] { new Vector2D(cx - reach, cy), new Vector2D(cx + reach, cy) },
            new[] { new Vector2D(cx, cy - reach), new Vector2D(cx, cy + reach) }
        };
        foreach (Vector2D[] line in lines)
        {
            List<Polygon2D> next = new List<Polygon2D>();
            foreach (Polygon2D piece in pieces)
            {
                List<Polygon2D> split = Math2D.SplitByPath(piece, new List<Vector2D>(line));
                if (split != null)
                {
                    next.AddRange(split);
                }
                else
                {
                    next.Add(piece);
                }
            }
            pieces = next;
        }
        if (pieces.Count < 2)
        {
            return new Slice2D();
        }
        return CreatePieces(pieces, new Slice2D());
    }

    /// <summary>
    /// One copy of the object per local-space polygon, in the original's parent with its transform,
    /// without the original's children, its colliders replaced by a PolygonCollider2D of the piece.
    /// The original is switched off, the events are told, and it is destroyed.
    /// </summary>
    private Slice2D CreatePieces(List<Polygon2D> localPieces, Slice2D slice)
    {
        if (slice == null)
        {
            slice = new Slice2D();
        }
        List<GameObject> pieceObjects = new List<GameObject>();
        List<Polygon2D> worldPolygons = new List<Polygon2D>();
        Transform parent = transform.parent;
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;
        Vector3 scale = transform.localScale;
        Collider2D original = GetComponent<Collider2D>();
        bool trigger = original != null && original.isTrigger;

        foreach (Polygon2D local in localPieces)
        {
            GameObject piece = Object.Instantiate(gameObject);
            piece.name = gameObject.name;
            piece.transform.parent = parent;
            piece.transform.position = position;
            piece.transform.rotation = rotation;
            piece.transform.localScale = scale;
            for (int i = piece.transform.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(piece.transform.GetChild(i).gameObject);
            }
            Collider2D oldCollider;
            int guard = 0;
            while ((oldCollider = piece.GetComponent<Collider2D>()) != null && guard++ < 32)
            {
                Object.DestroyImmediate(oldCollider);
            }
            PolygonCollider2D collider = piece.AddComponent<PolygonCollider2D>();
            collider.points = local.ToVector2Array();
            collider.isTrigger = trigger;
            pieceObjects.Add(piece);
            worldPolygons.Add(local.ToWorldSpace(transform));
        }
        slice.gameObjects = pieceObjects;
        slice.polygons = worldPolygons;

        Slice2D anchorSlice = FreedFromAnchors(slice, localPieces);

        gameObject.SetActive(false);
        foreach (Slice2DResultEvent resultEvent in new List<Slice2DResultEvent>(resultEvents))
        {
            resultEvent(slice);
        }
        if (anchorSlice != null)
        {
            foreach (Slice2DResultEvent resultEvent in new List<Slice2DResultEvent>(anchorResultEvents))
            {
                resultEvent(anchorSlice);
            }
        }
        Object.Destroy(gameObject);
        return slice;
    }

    /// <summary>
    /// With anchors on, the pieces that hold none of the anchor colliders' positions (for the anchor
    /// result events); null when there are none or anchors are off.
    /// </summary>
    private Slice2D FreedFromAnchors(Slice2D slice, List<Polygon2D> localPieces)
    {
        if (!anchors || anchorsList == null || anchorResultEvents.Count == 0)
        {
            return null;
        }
        List<Vector2D> anchorPoints = new List<Vector2D>();
        foreach (Collider2D anchor in anchorsList)
        {
            if (anchor != null)
            {
                anchorPoints.Add(Space2D.ToLocal(transform, new Vector2D(anchor.transform.position)));
            }
        }
        if (anchorPoints.Count == 0)
        {
            return null;
        }
        Slice2D freed = new Slice2D();
        freed.slice = slice.slice;
        for (int i = 0; i < localPieces.Count; i++)
        {
            if (!anchorPoints.Exists(p => Math2D.PointInPoly(p, localPieces[i])))
            {
                freed.gameObjects.Add(slice.gameObjects[i]);
                freed.polygons.Add(slice.polygons[i]);
            }
        }
        return freed.gameObjects.Count > 0 ? freed : null;
    }
}
