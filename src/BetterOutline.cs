/*
 * Draws an outline around UI text by copying its vertex stream eight times, at four diagonal and
 * four axis offsets of effectDistance in effectColor, then rebuilding the mesh from the enlarged
 * triangle list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/ToJ Effects/Better Outline")]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow
{
    protected BetterOutline()
    {
    }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
            return;

        List<UIVertex> verts = new List<UIVertex>();

        vh.GetUIVertexStream(verts);

        // Keeps the original count N; after the eight passes the list holds 9N, so one glyph quad
        // of 6 vertices becomes 54.
        var neededCapacity = verts.Count;

        var start = 0;
        var end = 0;

        // Outline pass 1
        for (int y = -1; y <= 1; ++y)
        {
            for (int x = -1; x <= 1; ++x)
            {
                if (x != 0 && y != 0)
                {
                    // Each pass takes the block the previous pass appended, so every pass handles
                    // exactly N vertices.
                    start = end;
                    end = verts.Count;
                    // 0.707 is about 1/√2, keeping a diagonal offset near the length of an axis
                    // offset.
                    ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, x * effectDistance.x * 0.707f, y * effectDistance.y * 0.707f);
                }
            }
        }

        // Outline pass 2
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0f);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0f);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, effectDistance.y);

        if (this.GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            // Clears uv1 on all but the last N vertices, e.g. 48 of 54 for one glyph quad.
            for (int i = 0; i < verts.Count - neededCapacity; i++)
            {
                UIVertex uiVertex = verts[i];
                uiVertex.uv1 = new Vector2(0, 0);
                verts[i] = uiVertex;
            }
        }

        // The mesh is cleared first so the rebuilt stream replaces it rather than being added
        // after it.
        vh.Clear();

        vh.AddUIVertexTriangleStream(verts);
    }
}
