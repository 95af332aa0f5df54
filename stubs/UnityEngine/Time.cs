// Stand-in for the Unity engine (headless): UnityEngine.Time on a fixed frame step of 1/30 s, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameStep;
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.time;
    }
}
