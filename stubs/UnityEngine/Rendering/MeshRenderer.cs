// Stand-in for UnityEngine's MeshRenderer: draws a mesh with its material (the slicing asset's pieces).
namespace UnityEngine
{
    public sealed class MeshRenderer : Renderer
    {
    }
}
