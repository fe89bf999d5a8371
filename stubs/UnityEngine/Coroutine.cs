// Stand-in for UnityEngine's coroutine types: Coroutine and the yield instructions that EngineLoop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            None,
            NextFrame,
            EndOfFrame,
            Routine,
            Custom
        }

        internal readonly MonoBehaviour m_Host;
        internal readonly string m_Name;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        internal WaitKind m_Wait;
        internal object m_WaitOn;
        internal double m_ResumeTime;
        internal int m_YieldFrame;

        internal Coroutine(MonoBehaviour host, IEnumerator routine, string name)
        {
            m_Host = host;
            m_Name = name;
            m_Stack.Add(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }
}
