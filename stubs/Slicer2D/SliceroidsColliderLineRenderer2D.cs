// Stand-in for the slicing asset's SliceroidsColliderLineRenderer2D (sample): outline settings only, nothing is drawn.
using UnityEngine;

public class SliceroidsColliderLineRenderer2D : MonoBehaviour
{
    public Color color = Color.white;
}
