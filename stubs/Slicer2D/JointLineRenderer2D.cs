// Stand-in for the slicing asset's JointLineRenderer2D: joint line settings only, nothing is drawn.
using UnityEngine;

public class JointLineRenderer2D : MonoBehaviour
{
    public Material material;
    public float lineWidth = 1f;
}
