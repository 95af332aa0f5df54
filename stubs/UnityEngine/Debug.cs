// Stand-in for the Unity engine (headless): UnityEngine.Debug. Log lines go to EngineHost.Log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log?.Invoke(message == null ? "Null" : message.ToString());
    }
}
