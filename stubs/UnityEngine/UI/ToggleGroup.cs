// Stand-in for UnityEngine.UI's ToggleGroup: of the toggles that name it as their group at most one is on, and the
// one that is on stays on when clicked.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        internal List<Toggle> m_Toggles = new List<Toggle>();

        // Turns every other toggle of the group off (their change events fire) before the one turned on reports it.
        internal void NotifyToggleOn(Toggle toggle)
        {
            m_Toggles.RemoveAll(t => t == null);
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
