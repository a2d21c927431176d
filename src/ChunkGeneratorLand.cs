/*
 * Fills a chunk's foreground from seeded cave noise read in world coordinates: values below 0.5
 * become stone, the rest become air. The background layer is never written, so it keeps whatever
 * the chunk held.
 */
using AccidentalNoise;
using UnityEngine;

public class ChunkGeneratorLand : IChunkGenerator {

    protected World world;
    protected NoiseBase noise;

    public ChunkGeneratorLand(World world) {
        this.world = world;
        noise = NoiseModules.Caves0(0.93, 1.5);
        noise.SetSeed(10000);
    }

    public Chunk GenerateChunk(Chunk chunk) {
        var cpos = chunk.Pos;
        var bpos = chunk.BlockPos;

        for (int y = 0; y < 16; y++) {
            for (int x = 0; x < 16; x++) {
                var value = noise.Get(x + bpos.X, y + bpos.Y);
                chunk.SetBlockState(new BlockPos(x, y, BlockLayer.FG), value < 0.5 ? Blocks.STONE : Blocks.AIR);
            }
        }
        
        return chunk;
    }

}
