// Stand-in for the Unity engine (headless): UnityEngine.Animator, state only (the state last played; nothing is animated).
// A state registered with EngineHost.RegisterAnimationEvent (its clip's animation event) calls that function on the
// scripts of the animator's GameObject when the event's time has passed, as the clip would.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal static readonly Dictionary<string, (float time, string function)> s_events = new Dictionary<string, (float, string)>();

        internal string m_StateName;
        internal bool m_Playing;
        int m_nPlayCount;

        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
            m_StateName = stateName;
            m_Playing = true;
            m_nPlayCount++;
            MonoBehaviour owner = gameObject.GetComponent<MonoBehaviour>();
            if (s_events.TryGetValue(stateName, out var e) && owner != null && gameObject.activeInHierarchy)
                owner.StartCoroutine(AnimationEvent(m_nPlayCount, e.time, e.function));
        }

        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

        public void Stop() { m_Playing = false; }

        IEnumerator AnimationEvent(int nPlay, float time, string function)
        {
            yield return new WaitForSeconds(time);
            if (nPlay != m_nPlayCount || !m_Playing) yield break;
            foreach (Component c in gameObject.m_components.ToArray())
                if (c is MonoBehaviour) Engine.SendMessage(c, function);
        }
    }
}
