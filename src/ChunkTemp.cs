/*
 * Stores a BlockTemp for each position of one 16×16 chunk, on two layers, indexed by the layer and
 * the block's local coordinates.
 */
using Assets.Scripts.Network.Messages;
using PCGSharp;
using UnityEngine;

public class ChunkTemp
{
    private readonly BlockTemp[][] blockTempData = new BlockTemp[0][];

    public ChunkTemp()
    {
        blockTempData = new BlockTemp[2][];
        for (int i = 0; i < blockTempData.Length; i++)
            blockTempData[i] = new BlockTemp[16 * 16];
    }

    private int GetOffset(Vector2Int pos)
    {
        // Masking with 15 keeps only the local coordinate, so (-1, 17) maps to x 15 and y 1,
        // giving offset 1*16+15 = 31.
        return (pos.y & 15) * 16 + (pos.x & 15);
    }

    public BlockTemp GetBlockTemp(BlockPos blockPos)
    {
        return blockTempData[(byte)blockPos.Layer][GetOffset(blockPos.Pos)];
    }

    public void SetBlockTemp(BlockPos blockPos, double value, int index)
    {
        GetBlockTemp(blockPos).value[index] = value;
    }
}
