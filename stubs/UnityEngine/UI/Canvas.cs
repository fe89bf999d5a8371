// Stand-in for UnityEngine's Canvas: the root of a UI tree and the sorting order it is drawn (and hit) in.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }
}
