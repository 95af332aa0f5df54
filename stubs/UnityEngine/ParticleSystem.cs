// Stand-in for the Unity engine (headless): UnityEngine.ParticleSystem, playing state only (no particles).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop(bool withChildren) { isPlaying = false; }
    }
}
