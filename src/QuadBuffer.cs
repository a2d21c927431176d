/*
 * Collects the quads for one shader in a reusable array and groups them into up to 32 meshes by
 * bits of each quad's sort key. The order is Begin, then Add, then Sort. Meshes may be read
 * through GetQuad, MeshQuadCount and MeshQuadIndex only after Sort.
 */
using System;
using UnityEngine;

public class QuadBuffer {
    public const int TOTAL_MESHES = 32;

    public readonly ColorCollector ColorCollector;
    public string ShaderName { get; }
    public int ShaderID { get; }
    public int QuadCount { get; private set; }
    public int MeshCount { get; private set; }

    QueuedQuad[] quads = new QueuedQuad[0];
    int[] meshQuadCounts = new int[TOTAL_MESHES];
    int[] meshQuadIndexes = new int[TOTAL_MESHES];

    public QuadBuffer(ColorCollector colorCollector, string shaderName, int shaderID)
    {
        ShaderName = shaderName;
        ShaderID = shaderID;
        ColorCollector = colorCollector;
        Resize(512);
    }

    public void Begin() {
        // When QuadCount is zero the counters are already zero, because only Add raises the counts
        // and Sort derives the rest from them.
        if (QuadCount > 0) 
        {
            QuadCount = 0;
            MeshCount = 0;
            for(int i = 0; i < TOTAL_MESHES; i++) 
            {
                meshQuadCounts[i] = 0;
                meshQuadIndexes[i] = 0;
            }
        }
    }

    /// <summary>
    /// Existing QueuedQuad objects are kept and reused across Begin cycles; only the new slots get
    /// fresh objects.
    /// </summary>
    private void Resize(int size) {
        if (quads.Length >= size) {
            return;
        }
        var newQuads = new QueuedQuad[size];
        for (int i = 0; i < quads.Length; i++) {
            newQuads[i] = quads[i];
        }
        for (int i = quads.Length; i < size; i++) {
            newQuads[i] = new QueuedQuad();
        }
        quads = newQuads;
    }

    public void Add(Quad quad, int drawOrder) {
        if (QuadCount >= quads.Length) {
            // Grows by a quarter: 512 slots become 640.
            Resize((int)(quads.Length * 1.25f));
        }
        QueuedQuad queuedQuad = quads[QuadCount];
        queuedQuad.Quad = quad;

        for (int i = 0; i < 4; i++) {
            ColorCollector.Encode(ref queuedQuad.Colors[i, 0], i, 0);
            ColorCollector.Encode(ref queuedQuad.Colors[i, 1], i, 1);
        }

        queuedQuad.SortOrder = drawOrder;

        // drawOrder is the full sort key; its bits 16 to 20 select the mesh bucket, so the index
        // stays within 0 to 31.
        meshQuadCounts[queuedQuad.DrawOrder]++;

        QuadCount += 1;
    }

    public QueuedQuad GetQuad(int mesh, int quad)
    {
        return quads[meshQuadIndexes[mesh] + quad];
    }

    public void Sort() {
        Array.Sort(quads, 0, QuadCount);

        // The mesh bits are the highest bits CalcDrawOrder sets, so sorted quads are grouped by
        // mesh in ascending order. A running total then gives each mesh's start: counts 3, 0, 5
        // give starts 0, 3, 3.
        for(int i = 0, index = 0; i < TOTAL_MESHES; i++)
        {
            meshQuadIndexes[i] = index;
            MeshCount += meshQuadCounts[i] > 0 ? 1 : 0;
            index += meshQuadCounts[i];
        }
    }

    public int MeshQuadCount(int mesh)
    {
        return meshQuadCounts[mesh];
    }

    public int MeshQuadIndex(int mesh)
    {
        return meshQuadIndexes[mesh];
    }
}
