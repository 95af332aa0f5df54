// Stand-in for the Unity engine (headless): UnityEngine.Transform and RectTransform. The parent hierarchy is real;
// world position composes the parents' translation and scale, rotation is only stored.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        protected internal Transform() { }

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        /// <summary>
        /// Internal here; in Unity root is a public property.
        /// </summary>
        internal Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform t = p; t != null; t = t.m_parent) if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            bool was = m_gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != m_gameObject.activeInHierarchy) Engine.ActiveChanged(m_gameObject, !was);
        }

        public void SetSiblingIndex(int index)
        {
            // With no parent this does nothing, unlike Unity, which reorders the object among the
            // scene's root objects.
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        // Rotation is only stored, so the world rotation is the local one.
        public Quaternion rotation { get { return m_localRotation; } set { m_localRotation = value; } }

        /// <summary>
        /// Internal here; in Unity lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                if (m_parent == null) return m_localScale;
                Vector3 p = m_parent.lossyScale;
                return new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (m_parent == null) return m_localPosition;
                Vector3 s = m_parent.lossyScale;
                return m_parent.position + new Vector3(s.x * m_localPosition.x, s.y * m_localPosition.y, s.z * m_localPosition.z);
            }
            set
            {
                if (m_parent == null) { m_localPosition = value; return; }
                Vector3 s = m_parent.lossyScale, d = value - m_parent.position;
                m_localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
