// Stand-in for the Unity engine (headless): UnityEngine.Input, what the host fed for the current frame (EngineHost.Touch/Key).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal sealed class FrameInput
        {
            public readonly List<Touch> touches = new List<Touch>();
            public bool mouseDown, mouseUp;
            public Vector3? mousePosition;
            public readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        }

        static readonly Dictionary<int, FrameInput> s_feed = new Dictionary<int, FrameInput>();
        static FrameInput s_current = new FrameInput();
        static Vector3 s_mousePosition;

        internal static FrameInput For(int frame)
        {
            if (!s_feed.TryGetValue(frame, out FrameInput f)) s_feed[frame] = f = new FrameInput();
            return f;
        }

        internal static void BeginFrame(int frame)
        {
            if (!s_feed.Remove(frame, out s_current)) s_current = new FrameInput();
            if (s_current.mousePosition.HasValue) s_mousePosition = s_current.mousePosition.Value;
        }

        internal static void Reset()
        {
            s_feed.Clear();
            s_current = new FrameInput();
            s_mousePosition = Vector3.zero;
        }

        public static Touch[] touches => s_current.touches.ToArray();
        public static Vector3 mousePosition => s_mousePosition;
        /// <summary>
        /// Only button 0 is fed, so any other button gives false here, unlike Unity, which also
        /// reports the right and middle buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_current.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_current.mouseUp;
        public static bool GetKeyUp(KeyCode key) => s_current.keysUp.Contains(key);
    }
}
