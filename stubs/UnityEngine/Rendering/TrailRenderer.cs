// Stand-in for UnityEngine's TrailRenderer: the trail behind a moving object; Clear drops the points so far.
namespace UnityEngine
{
    public sealed class TrailRenderer : Renderer
    {
        /// <summary>Removes the trail drawn so far (there are no points kept here: nothing is drawn).</summary>
        public void Clear()
        {
        }
    }
}
