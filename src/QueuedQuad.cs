/*
 * One quad waiting to be meshed, with its ramp colors and a packed sort key; CompareTo orders
 * quads by that key, and CalcDrawOrder builds the key from a block position.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class QueuedQuad : IComparable {
    public const int RAMP_COLORS = 4;
    public const int RAMP_COUNT = 2;

    public Color[,] Colors { get; } = new Color[RAMP_COLORS, RAMP_COUNT];
    public Quad Quad;
    public int SortOrder;

    public int X => ( SortOrder >> 8 ) & 15;
    public int Y => ( SortOrder >> 12 ) & 15;
    public int DrawOrder => ( SortOrder >> 16 ) & 31;
    public BlockLayer Layer => DrawOrder <= 15 ? BlockLayer.BG : BlockLayer.FG;
    public int MeshNum => DrawOrder & 15;

    public int CompareTo( object obj ) {
        if ( !( obj is QueuedQuad other ) ) {
            return 0;
        }
        return SortOrder.CompareTo( other.SortOrder );
    }

    public static int CalcDrawOrder( BlockPos blockPos, int layerMesh, int renderLayer ) {
        // Bit 20 holds the layer, bits 16 to 19 the layer mesh, bits 12 to 15 and 8 to 11 the low
        // four bits of Y and X, and bits 0 to 7 the render layer. An FG block at X 3, Y 5 with
        // layer mesh 2 and render layer 7 gives 1200903, whose DrawOrder is 18.
        return ( blockPos.Layer == BlockLayer.BG ? 0 : 1 ) << 20 | ( layerMesh & 15 ) << 16 | ( blockPos.Y & 15 ) << 12 | ( blockPos.X & 15 ) << 8 | renderLayer & 255;
    }
}
