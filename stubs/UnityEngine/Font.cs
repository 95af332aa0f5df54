// Stand-in for the Unity engine (headless): UnityEngine.Font, a blank placeholder.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }
    }
}
