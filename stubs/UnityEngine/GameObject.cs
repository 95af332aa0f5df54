// Stand-in for the Unity engine (headless): UnityEngine.GameObject, a named object with an active flag, components and a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_template;   // root of a prefab template: the tree is never active in the scene

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed) return false;
                Transform p = m_transform.m_parent;
                return p == null ? !m_template : p.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) UseRectTransform();
                return m_transform;
            }
            if (type.Namespace == "UnityEngine.UI") UseRectTransform();
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI component arrives.
        internal void UseRectTransform()
        {
            if (m_transform is RectTransform) return;
            Transform old = m_transform;
            var rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_children.AddRange(old.m_children);
            foreach (Transform ch in rt.m_children) ch.m_parent = rt;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t && !c.m_destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        // By name, or by a "a/b/c" path from a root; active objects only, as in Unity.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i > 0 && t.m_parent != null && t.m_parent.m_gameObject.name == parts[i - 1]) { t = t.m_parent; i--; }
                if (i == 0 && (parts.Length == 1 || t.m_parent == null)) return go;
            }
            return null;
        }
    }
}
