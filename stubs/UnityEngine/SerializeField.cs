// Stand-in for the Unity engine (headless): UnityEngine.SerializeField. A non-public field carrying it is serialized
// (JsonUtility, Instantiate's field copy, and the scene wiring in Engine.cs treat it as public).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
