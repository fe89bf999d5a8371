// Stand-in for UnityEngine's Bounds: an axis-aligned box; src reads its size.
namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.size = size;
        }

        public Vector3 size { get; set; }
    }
}
