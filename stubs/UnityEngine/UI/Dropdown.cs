// Stand-in for UnityEngine.UI's Dropdown: the chosen option's index; a change fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int m_Value;
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value == value)
                {
                    return;
                }
                // Unlike Unity's Dropdown, no clamping to the options' index range.
                m_Value = value;
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
