// Stand-in for the Unity engine (headless): UnityEngine.Animator, state only (the state last played; nothing is animated).
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal string m_StateName;
        internal bool m_Playing;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { m_StateName = stateName; m_Playing = true; }

        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

        public void Stop() { m_Playing = false; }
    }
}
