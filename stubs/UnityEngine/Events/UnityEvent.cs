// Stand-in for UnityEngine.Events' UnityEvent, UnityEvent<T0> and UnityEvent<T0, T1>: listeners called in the order added.
namespace UnityEngine.Events
{
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Snapshot())
            {
                call();
            }
        }
    }

    /// <summary>
    /// Unity's UnityEvent&lt;T0&gt; and UnityEvent&lt;T0, T1&gt; also have RemoveListener; these
    /// stub versions offer only AddListener and the inherited RemoveAllListeners.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Snapshot())
            {
                call(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Snapshot())
            {
                call(arg0, arg1);
            }
        }
    }
}
