// Stand-in for UnityEngine.Events' UnityEventBase: the ordered list of runtime listeners of an event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        internal void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Listeners.Add(call);
            }
        }

        internal void RemoveCall(Delegate call)
        {
            // Every registration of the same target and method goes.
            m_Listeners.RemoveAll(d => d.Equals(call));
        }

        // The listeners as they stand when an Invoke starts: one added meanwhile waits for the next Invoke.
        internal Delegate[] Snapshot()
        {
            return m_Listeners.ToArray();
        }
    }
}
