// Stand-in for UnityEngine.UI's Selectable: a control the user can operate; it draws with the Image beside it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        // The Image drawn for this control: the one on the same object.
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }
}
