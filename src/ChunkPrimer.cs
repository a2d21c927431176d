/// <summary>
/// Buffers block state IDs for one 16 by 16 chunk on two layers, so a generator can write cells
/// cheaply and then copy them in one pass. CopyTo writes every cell of both layers, including cells
/// never set, which still hold ID 0.
/// </summary>
public class ChunkPrimer
{
    private ushort[,,] blockData = new ushort[16, 16, 2];

    public void SetBlockState(int x, int y, BlockLayer layer, BlockState blockState)
    {
        blockData[x, y, (int)layer] = blockState.StateID;
    }

    public void SetBlockState(int x, int y, BlockState blockState)
    {
        var id = blockState.StateID;
        blockData[x, y, 1] = id;
        blockData[x, y, 0] = id;
    }

    /// <summary>
    /// Writes both layers into the chunk.
    /// </summary>
    public void CopyTo(Chunk chunk)
    {
        for (int x = 0; x < 16; x++)
            for (int y = 0; y < 16; y++)
                for (int layer = 0; layer < 2; layer++)
                    chunk.SetBlockState(new BlockPos(x, y, (BlockLayer)layer), BlockState.FromInt(blockData[x, y, layer]));
    }
}
