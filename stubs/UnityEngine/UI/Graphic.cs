// Stand-in for UnityEngine.UI's Graphic: a drawn UI element's colour and whether the pointer can hit it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;
    }
}
