// Stand-in for the Unity engine (headless): UnityEngine.SceneManagement.SceneManager. LoadScene takes effect at the start of
// the next frame: what is not DontDestroyOnLoad is destroyed and the scene registered under that name (EngineHost.RegisterScene) is built.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.s_pendingScene = sceneName; }
    }
}
