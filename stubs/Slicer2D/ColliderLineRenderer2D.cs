// Stand-in for the slicing asset's ColliderLineRenderer2D: outline settings only, nothing is drawn.
using UnityEngine;

public class ColliderLineRenderer2D : MonoBehaviour
{
    public Color color = Color.white;
}
