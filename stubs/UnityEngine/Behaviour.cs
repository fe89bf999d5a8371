// Stand-in for UnityEngine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (!m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        EngineLoop.Wake(this);
                    }
                    else
                    {
                        EngineLoop.Disable(this);
                    }
                }
            }
        }

        internal override bool IsEnabledForMessages
        {
            get { return m_Enabled; }
        }
    }
}
