// Stand-in for the Unity engine (headless): UnityEngine.AudioClip, a blank placeholder (nothing is played).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
