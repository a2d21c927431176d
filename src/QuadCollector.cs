/*
 * Holds one QuadBuffer per shader, all sharing one ColorCollector, and forwards Begin, Add and
 * Sort to each buffer. A shader id is the buffer's index in QuadBuffers, so the block shader is 0
 * and the water shader is 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuadCollector {

    public readonly int defaultShaderId;
    public readonly int waterShaderId;

    public ColorCollector ColorCollector = new ColorCollector(QueuedQuad.RAMP_COLORS, QueuedQuad.RAMP_COLORS, QueuedQuad.RAMP_COUNT);
    public List<QuadBuffer> QuadBuffers = new List<QuadBuffer>();

    public QuadCollector()
    {
        defaultShaderId = AddQuadBuffer("Unlit/BlockShader");
        waterShaderId = AddQuadBuffer("Unlit/WaterShader");
    }

    public int AddQuadBuffer(string shaderName)
    {
        int index = QuadBuffers.Count;
        QuadBuffers.Add(new QuadBuffer(ColorCollector, shaderName, index));
        return index;
    }

    public void Add(Quad quad, int drawOrder, int shader = 0) {

        // An id with no buffer drops the quad without notice.
        if (shader >= QuadBuffers.Count) {
            //  Invalid shader add to failure case?
            return;
        }

        QuadBuffers[shader].Add(quad, drawOrder);
    }

    /// <summary>
    /// Array adds always go to shader 0, the block shader.
    /// </summary>
    public void Add(Quad[] quads, int drawOrder) {
        for (int i = 0; i < quads.Length; i++)
        {
            Add(quads[i], drawOrder);
        }
    }

    public void Begin()
    {
        for(int i = 0; i < QuadBuffers.Count; i++)
        {
            QuadBuffers[i].Begin();
        }
    }

    public void Sort()
    {
        for(int i = 0; i < QuadBuffers.Count; i++)
        {
            QuadBuffers[i].Sort();
        }
    }

    /// <summary>
    /// Sums the non-empty mesh buckets of every buffer, so it is only meaningful after Sort.
    /// </summary>
    public int MeshCount
    {
        get
        {
            int count = 0;
            for(int i = 0; i < QuadBuffers.Count; i++)
            {
                count += QuadBuffers[i].MeshCount;
            }
            return count;
        }
    }
}
