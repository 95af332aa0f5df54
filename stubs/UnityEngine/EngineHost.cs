// Stand-in for the Unity engine (headless): EngineHost is the stand-in's control surface, used by host/ and the tests.
// It does what Unity's player does: settings, scenes and prefabs (stand-ins for scene and prefab files), frames, input and
// the application events. See /work/notes/ENGINE_API.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static class Settings
        {
            public static string PersistentDataPath;                 // null: <temp>/BattleCat/persistent
            public static int? RandomSeed;                           // null: unseeded
            public static int ScreenWidth = 720;
            public static int ScreenHeight = 1280;
            public static Dictionary<string, string> HostMap = new Dictionary<string, string>();   // host name -> "127.0.0.1:port"
        }

        public static Action<string> Log = Console.WriteLine;

        // Set by Application.Quit; at the end of that frame Quit() runs.
        public static bool QuitRequested;

        public static int FrameCount => Engine.frameCount;

        // ---- scene and prefab description ----

        public static void RegisterScene(string name, Action build) => Engine.s_scenes[name] = build;

        public static void RegisterArrayLength(Type declaringType, string field, int length) => Engine.s_arrayLengths[(declaringType, field)] = length;

        // The components that the child made for a field (or for each element of an array field) carries, for a scene whose
        // object holds more than the field's own type (a camera beside its controller, a tab subclass in a tab list).
        public static void RegisterFieldComponents(Type declaringType, string field, params Type[] components) => Engine.s_fieldComponents[(declaringType, field)] = components;

        // What the scene or prefab file sets beyond the wiring (a marker's position), run on each wired component of that type.
        public static void RegisterSetup(Type type, Action<Component> setup) => Engine.s_setups[type] = setup;

        public static void RegisterSceneSingleton(Type type) => Engine.s_singletons.Add(type);

        // A clip's animation event (stands in for the clip file): playing the state calls the function on the scripts of the
        // animator's GameObject after that many seconds.
        public static void RegisterAnimationEvent(string state, float time, string function) => Animator.s_events[state] = (time, function);

        public static void RegisterPrefab(string resourcePath, params Type[] components) => Resources.s_prefabs[resourcePath] = components;

        // A scene root: a GameObject carrying the components, wired (null serialized fields filled), then awoken.
        public static GameObject CreateRoot(string name, params Type[] components) => Engine.CreateRoot(name, components, false);

        // ---- running ----

        public static void LoadScene(string name) => SceneManagement.SceneManager.LoadScene(name);

        public static void Frame() => MainThread.Run(Engine.Frame);

        // Runs a call of the host's (a pressed button) on the main thread, as the frame's own code runs.
        public static void Invoke(Action action) => MainThread.Run(action);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4);
            for (int i = 0; i < frames && !Engine.s_quitDone; i++) Frame();
        }

        // A touch at a screen point: Began (and mouse button down) next frame, held the frame after, Ended (and mouse button up)
        // the third frame, within one 0.1 s tap, so a game that skips a frame after a tap still sees the finger lift.
        public static void Touch(float x, float y)
        {
            var pos = new Vector2(x, y);
            Input.FrameInput down = Input.For(Engine.frameCount + 1), up = Input.For(Engine.frameCount + 3);
            down.touches.Add(new Touch(0, TouchPhase.Began, pos));
            down.mouseDown = true;
            down.mousePosition = new Vector3(x, y, 0f);
            Input.For(Engine.frameCount + 2).touches.Add(new Touch(0, TouchPhase.Stationary, pos));
            up.touches.Add(new Touch(0, TouchPhase.Ended, pos));
            up.mouseUp = true;
            up.mousePosition = new Vector3(x, y, 0f);
        }

        // A key released next frame (Input.GetKeyUp).
        public static void Key(KeyCode key) => Input.For(Engine.frameCount + 1).keysUp.Add(key);

        public static void Pause(bool paused) => MainThread.Run(() => Engine.Broadcast("OnApplicationPause", paused));

        // OnApplicationQuit to all, then everything is destroyed (OnDestroy), as when the player closes.
        public static void Quit()
        {
            if (Engine.s_quitDone) return;
            Engine.s_quitDone = true;
            QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
            foreach (GameObject go in Engine.LiveObjects())
                if (go.transform.parent == null) Engine.DestroyNow(go, true);
        }

        public static bool HasQuit => Engine.s_quitDone;

        // Live components of type T outside prefab templates, active ones first.
        public static IEnumerable<T> Objects<T>() => Engine.Objects<T>();

        public static IEnumerable<Component> Objects(Type type) => Engine.Objects<Component>().Where(type.IsInstanceOfType);

        // Destroys everything without messages and clears live state (time, input, random, loaded resources), so a test can
        // boot afresh in the same process. Registrations and Settings stay.
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Random.Reset();
            Resources.Reset();
            WWW.Reset();
            MainThread.Clear();
            QuitRequested = false;
        }
    }
}
