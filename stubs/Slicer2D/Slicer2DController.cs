// Stand-in for the slicing asset's Slicer2DController (with this project's line-length limit): turns a mouse
// press, drag and release into a line and slices every Slicer2D (on Layer1) that the line goes through.
using System.Collections.Generic;
using UnityEngine;

public class Slicer2DController : MonoBehaviour
{
    public static Slicer2DController instance;

    /// <summary>
    /// Longest total line length allowed since ResetDraingLenth; -1 means no limit.
    /// </summary>
    public float drawingLenthLimit = -1f;

    /// <summary>
    /// Total line length drawn since ResetDraingLenth.
    /// </summary>
    public double curDrawingLenth;

    private readonly List<Vector2D> points = new List<Vector2D>();
    private readonly List<Slicer2D.Slice2DResultEvent> resultEvents = new List<Slicer2D.Slice2DResultEvent>();
    private bool drawing;

    /// <summary>
    /// The share of the length limit already drawn, 0 at the start and 1 when it is used up (0 with no
    /// limit); the game's bar shows 1 minus this.
    /// </summary>
    public float getDrawingLimitPercent
    {
        get
        {
            if (drawingLenthLimit < 0f)
            {
                return 0f;
            }
            if (drawingLenthLimit == 0f)
            {
                return 1f;
            }
            return Mathf.Clamp01((float)(curDrawingLenth / drawingLenthLimit));
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDisable()
    {
        drawing = false;
        points.Clear();
    }

    public void ResetDraingLenth()
    {
        curDrawingLenth = 0;
    }

    public void AddResultEvent(Slicer2D.Slice2DResultEvent resultEvent)
    {
        resultEvents.Add(resultEvent);
    }

    private void Update()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        Vector2D position = new Vector2D(camera.ScreenToWorldPoint(Input.mousePosition));

        if (Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) && !drawing))
        {
            drawing = true;
            points.Clear();
            points.Add(position);
        }
        else if (drawing && Input.GetMouseButton(0))
        {
            AddPoint(position);
        }

        if (drawing && Input.GetMouseButtonUp(0))
        {
            AddPoint(position);
            drawing = false;
            List<Vector2D> line = new List<Vector2D>(points);
            points.Clear();
            SliceAll(line);
        }
    }

    /// <summary>
    /// Adds a point to the line, counting its length; past the limit the segment is cut at the limit
    /// and no more points are taken.
    /// </summary>
    private void AddPoint(Vector2D position)
    {
        if (points.Count == 0)
        {
            points.Add(position);
            return;
        }
        Vector2D last = points[points.Count - 1];
        double length = Vector2D.Distance(last, position);
        if (length < 1e-6)
        {
            return;
        }
        if (drawingLenthLimit >= 0f)
        {
            double left = drawingLenthLimit - curDrawingLenth;
            if (left <= 1e-9)
            {
                return;
            }
            if (length > left)
            {
                Vector2D cut = last.Copy();
                cut.Push(Vector2D.Atan2(position, last), (float)left);
                position = cut;
                length = left;
            }
        }
        points.Add(position);
        curDrawingLenth += length;
    }

    /// <summary>
    /// Slices along a world-space path (not counted against the length limit).
    /// </summary>
    public void ComplexSlice(List<Vector2> worldPoints)
    {
        List<Vector2D> line = new List<Vector2D>();
        foreach (Vector2 p in worldPoints)
        {
            line.Add(new Vector2D(p));
        }
        SliceAll(line);
    }

    /// <summary>
    /// Slices every enabled Slicer2D on Layer1 that the line goes through, and tells the result events
    /// once per slice.
    /// </summary>
    private void SliceAll(List<Vector2D> line)
    {
        if (line.Count < 2)
        {
            return;
        }
        List<Slice2D> slices = new List<Slice2D>();
        foreach (Slicer2D slicer in Slicer2D.GetList())
        {
            if (slicer == null || slicer.slicingLayer != Slicing2DLayer.Layer1)
            {
                continue;
            }
            Slice2D slice = slicer.SliceAlong(line);
            if (slice != null)
            {
                slices.Add(slice);
            }
        }
        foreach (Slice2D slice in slices)
        {
            foreach (Slicer2D.Slice2DResultEvent resultEvent in new List<Slicer2D.Slice2DResultEvent>(resultEvents))
            {
                resultEvent(slice);
            }
        }
    }
}
