// Stand-in for the slicing asset's Slice2D: the result of a slice (pieces, their world polygons, the cut points).
using System.Collections.Generic;
using UnityEngine;

public class Slice2D
{
    public List<GameObject> gameObjects = new List<GameObject>();
    public List<Polygon2D> polygons = new List<Polygon2D>();
    public List<Vector2D> slice = new List<Vector2D>();
}
