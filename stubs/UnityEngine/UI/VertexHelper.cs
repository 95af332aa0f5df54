// Stand-in for the Unity engine (headless): UnityEngine.UI.VertexHelper, a UI mesh kept as a triangle stream (three vertices a triangle).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount => m_Vertices.Count;

        public void Clear() { m_Vertices.Clear(); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) { m_Vertices.AddRange(verts); }
    }
}
