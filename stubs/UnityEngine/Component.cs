// Stand-in for the Unity engine (headless): UnityEngine.Component, Behaviour and MonoBehaviour (components on a GameObject,
// the enabled flag, coroutines and print). The engine loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;

        public override string name { get { return m_gameObject?.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_awoken && !m_destroyed && m_gameObject.activeInHierarchy)
                    Engine.SendMessage(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        public static void print(object message) => Debug.Log(message);
    }
}
