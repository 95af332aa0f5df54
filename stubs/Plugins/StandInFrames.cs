// Not an SDK: the frame hook the SDK stand-ins use to raise their callbacks on a later frame, as
// the real SDKs deliver them. A hidden runner behaviour on a DontDestroyOnLoad object.
using System;
using System.Collections;
using UnityEngine;

internal class StandInFrames : MonoBehaviour
{
    static StandInFrames s_Runner;

    /// <summary>
    /// Counts runners made. The runner lives until the engine is reset or quits, so a new number
    /// means a new run (a fresh boot in the same process), whose SDK singletons start afresh.
    /// </summary>
    internal static int Session { get { Ensure(); return s_nSession; } }
    static int s_nSession;

    static void Ensure()
    {
        if (s_Runner == null)
        {
            GameObject go = new GameObject("SDK stand-in frames");
            DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<StandInFrames>();
            s_nSession++;
        }
    }

    /// <summary>Runs action on the next frame.</summary>
    internal static void Later(Action action)
    {
        Ensure();
        s_Runner.StartCoroutine(NextFrame(action));
    }

    static IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }
}
