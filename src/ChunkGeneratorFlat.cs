/*
 * Fills a 16 by 16 chunk in passes that overwrite each other. Chunks below chunk row 0 become
 * solid stone, and chunk row -1 gets a dirt band with grass on top and short stone stacks. Chunk
 * row 0 gets hills, stairs, bumps and background dirt columns, picked from a position hash. A last
 * pass clears foreground blocks wherever cave noise exceeds 0.5. Every shape is drawn through the
 * Fill overloads, which walk a RectInt in chunk-local cells and call a per-cell delegate, so the
 * carving pass must stay last to cut through everything placed before it.
 */
using AccidentalNoise;
using UnityEngine;

public class ChunkGeneratorFlat : IChunkGenerator {

    protected World world;
    protected NoiseBase noise;

    public ChunkGeneratorFlat(World world) {
        this.world = world;
        noise = NoiseModules.Caves0(0.93, 1.5);
        noise.SetSeed(10000);
    }

    public Chunk GenerateChunk(Chunk chunk) {
        var cpos = chunk.Pos;

        if (cpos.Y < 0) {
            Fill(chunk, new RectInt(0, 0, 16, 16), Blocks.STONE);
        }

        var bpos = chunk.BlockPos;
        int hash;

        if (cpos.Y == -1) {
            // Rows 11 to 14 become dirt, and the top row 15 gets grass in front of dirt.
            Fill(chunk, new RectInt(0, 11, 16, 4), Blocks.DIRT);
            Fill(chunk, new RectInt(0, 15, 16, 1), BlockLayer.FG, Blocks.GRASS);
            Fill(chunk, new RectInt(0, 15, 16, 1), BlockLayer.BG, Blocks.DIRT);
            // Bedrock
            for (int x = 0; x < 16; x++) {
                // A per-column hash in 0 to 65535 gives a stone stack of 0 to 2 blocks starting at
                // row 11; a hash of 7 gives 7 % 3 = 1 block.
                int v = CoordHashCode(bpos.Right(x));
                Fill(chunk, new RectInt(x, 11, 1, v % 3), Blocks.STONE);
            }
        }

        hash = CoordHashCode(bpos);
        if (cpos.Y == 0) {
            // Debug hills
            if (hash % 4 == 0) {
                // A height of 3 to 7 and an offset of 0 to 11 keep the 4-wide hill inside the
                // chunk.
                int v = (hash >> 8) % 5;
                HillThingy(chunk, new Vector2Int((hash >> 4) % 12, 0), v + 3);
            }

            // Debug stairs
            if (hash % 13 == 0) {
                Stairs(chunk, new Vector2Int((hash >> 4) % 10, 0));
            }

            // Debug bumps
            if (hash % 2 == 0) {
                TinyHill(chunk, new Vector2Int((hash >> 5) % 10, 0));
            }

            // Line of dirt, for fun
            for (int x = 0; x < 16; x++) {
                // The hash is taken 20 blocks above the chunk origin, a different row from the
                // bedrock hashes, and each background dirt column is 0 to 4 tall.
                int v = CoordHashCode(new BlockPos(bpos.X + x, bpos.Y + 20, BlockLayer.FG));
                BackStack(chunk, new Vector2Int(x, 0), v % 5);
            }
        }

        Fill(
            (int x, int y) => {
                // Noise is read in world coordinates so caves join across chunk borders; only the
                // foreground layer is cleared.
                if (noise.Get(x + bpos.X, y + bpos.Y) > 0.5)
                    chunk.SetBlockState(new BlockPos(x, y, BlockLayer.FG), Blocks.AIR);
            }
        );

        return chunk;
    }



    public delegate void FillOp(int x, int y);
    public void Fill(FillOp fillOp) {
        Fill(fillOp, new RectInt(0, 0, 16, 16));
    }
    public void Fill(FillOp fillOp, RectInt rect) {
        for (int y = rect.yMin; y < rect.yMax; y++) {
            for (int x = rect.xMin; x < rect.xMax; x++) {
                fillOp(x, y);
            }
        }
    }

    public void Fill(Chunk chunk, RectInt rect, BlockState state) {
        Fill(chunk, rect, BlockLayer.BG, state);
        Fill(chunk, rect, BlockLayer.FG, state);
    }
    public void Fill(Chunk chunk, RectInt rect, BlockLayer blockLayer, BlockState state) {
        Fill(
            (int x, int y) => {
                chunk.SetBlockState(new BlockPos(x, y, blockLayer), state);
            },
            rect
        );
    }

    public int CoordHashCode(BlockPos pos) {
        // Masking to the low 16 bits keeps the result in 0 to 65535, so every % on it in this
        // class gives a non-negative value.
        return (int) (((ulong) Hashing.Hash((uint) pos.X) ^ ((ulong) pos.Y * 9538033)) & 0xFFFF);
    }

    public void Stairs(Chunk chunk, Vector2Int pos) {
        Fill(chunk, new RectInt(pos.x, pos.y, 6, 1), BlockLayer.FG, Blocks.STONE);
        Fill(chunk, new RectInt(pos.x + 1, pos.y + 1, 4, 1), BlockLayer.FG, Blocks.STONE);
    }

    public void HillThingy(Chunk chunk, Vector2Int pos, int height) {
        GrassyHill(chunk, new RectInt(pos.x + 1, pos.y, 2, height + 2), BlockLayer.FG);
        GrassyHill(chunk, new RectInt(pos.x, pos.y, 4, height), BlockLayer.BG);
    }
    public void TinyHill(Chunk chunk, Vector2Int pos) {
        GrassyHill(chunk, new RectInt(4, 0, 1, 3), BlockLayer.FG);
        GrassyHill(chunk, new RectInt(2, 0, 2, 2), BlockLayer.FG);
        GrassyHill(chunk, new RectInt(6, 0, 2, 1), BlockLayer.FG);
    }

    public void BackStack(Chunk chunk, Vector2Int pos, int h) {
        Fill(chunk, new RectInt(pos.x, pos.y, 1, h), BlockLayer.BG, Blocks.DIRT);
    }

    /// <summary>
    /// The top row of the rect becomes grass and the rows below become dirt; a rect of height 3 at
    /// y 0 gives dirt at y 0 and 1 and grass at y 2.
    /// </summary>
    protected void GrassyHill(Chunk chunk, RectInt rect, BlockLayer blockLayer = BlockLayer.FG) {
        Fill(
            chunk,
            new RectInt() {
                xMin = rect.xMin,
                yMin = rect.yMax - 1,
                xMax = rect.xMax,
                yMax = rect.yMax
            },
            blockLayer,
            Blocks.GRASS
        );
        Fill(
            chunk,
            new RectInt() {
                xMin = rect.xMin,
                yMin = rect.yMin,
                xMax = rect.xMax,
                yMax = rect.yMax - 1
            },
            blockLayer,
            Blocks.DIRT
        );
    }

}
