// Stand-in for UnityEngine.UI's Selectable: a control the user can operate while it is interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The Image drawn for this control: the one on the same object.
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
