// Stand-in for the Unity engine (headless): UnityEngine.Application as on the Android build the game ships.
// persistentDataPath comes from EngineHost.Settings (default: a folder under the system temp dir); Quit ends the run.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = EngineHost.Settings.PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "BattleCat", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        // Takes effect at the end of the frame: OnApplicationQuit, then everything is destroyed (EngineHost.Quit).
        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}
