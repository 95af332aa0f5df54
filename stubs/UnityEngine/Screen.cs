// Stand-in for the Unity engine (headless): UnityEngine.Screen, the size from EngineHost.Settings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => EngineHost.Settings.ScreenWidth;
        public static int height => EngineHost.Settings.ScreenHeight;
    }
}
