// Stand-in for the Unity engine (headless): UnityEngine.Object, the base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null and is false as a bool), Destroy, DontDestroyOnLoad, FindObjectOfType and Instantiate.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal bool alive => !m_destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) => Engine.FindObjectOfType(type);

        public static Object Instantiate(Object original) => Engine.Instantiate(original);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original);
    }
}
