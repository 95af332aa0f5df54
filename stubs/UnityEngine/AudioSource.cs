// Stand-in for the Unity engine (headless): UnityEngine.AudioSource, playback state only (nothing is heard).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        // No clip has a length here, so a source plays until it is stopped.
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
