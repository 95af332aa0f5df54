// Stand-in for the Unity engine (headless): UnityEngine.UI.Shadow, the mesh effect that adds an offset, tinted copy of a UI mesh.
// Nothing draws here, so nothing calls ModifyMesh on its own; the vertex work is real.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        protected Shadow() { }

        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

        public virtual void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadowZeroAlloc(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }

        // Appends an unchanged copy of verts[start..end) and turns the originals into the shadow: moved by (x, y), in color,
        // with the alpha scaled by the vertex's own alpha (Unity's useGraphicAlpha, on by default).
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int neededCapacity = verts.Count + end - start;
            if (verts.Capacity < neededCapacity)
                verts.Capacity = neededCapacity;

            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);

                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                Color32 newColor = color;
                newColor.a = (byte)((newColor.a * vt.color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }
    }
}
