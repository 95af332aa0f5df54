// Stand-in for the Unity engine (headless): UnityEngine.Events — UnityAction, UnityEventBase and UnityEvent (listeners called in order).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        protected readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void RemoveAllListeners() { m_Calls.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

        public void Invoke()
        {
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }
}
