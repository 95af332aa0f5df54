// Stand-in for the Unity engine (headless): what a coroutine can wait on: YieldInstruction, WaitForSeconds, Coroutine,
// AsyncOperation / ResourceRequest, and AssetBundle / AssetBundleRequest. Engine.cs steps them each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_waitUntil;
        internal bool m_done;

        internal Coroutine() { }
    }

    // Loads here finish at once; isDone becomes true from the frame after the request (a coroutine yielding it waits a frame).
    public class AsyncOperation : YieldInstruction
    {
        internal int m_doneFrame;

        internal AsyncOperation() { m_doneFrame = Engine.frameCount + 1; }

        public bool isDone => Engine.frameCount >= m_doneFrame;
        public float progress => isDone ? 1f : 0.9f;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        internal ResourceRequest() { }

        public Object asset => m_asset;
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;

        internal AssetBundleRequest() { }

        public Object asset => m_asset;
    }

    // No bundle is ever had here (WWW.LoadFromCacheOrDownload fails as without network); the type is what the code names.
    public sealed class AssetBundle : Object
    {
        internal AssetBundle() { }

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest();
    }
}
