/*
 * Builds terrain from one height per x column. Each cell is stone on both layers up to that
 * height, foreground water above it up to sealevel, and otherwise keeps the primer's default
 * value. The constructor wires the registry biome "canyon" through a BiomeProvider into a
 * HeightProvider. GenerateChunk writes a fresh ChunkPrimer and then copies it, so every cell of
 * both layers in the chunk is replaced.
 */
using UnityEngine;

public class ChunkGeneratorPlanet : IChunkGenerator
{
    protected HeightProvider heightProvider;
    /// <summary>
    /// Public and not assigned in this class; at its default of 0, water appears only where column
    /// height is below 0, filling up to world y 0.
    /// </summary>
    public int sealevel;
    protected BlockState stone = Blocks.STONE;
    protected BlockState water = Blocks.WATER;
    public ChunkGeneratorPlanet()
    {
        stone = Block.Registry["stone"].DefaultState;
        water = Block.Registry["water"].DefaultState;
        var biome = Biome.Registry["canyon"];
        var biomeProvider = new BiomeProvider(biome);
        heightProvider = new HeightProvider(biomeProvider);

    }

    public Biome GetBiomeAtX(int x)
    {
        return null;
    }

    public Chunk GenerateChunk(Chunk chunk)
    {
        // Blocks are written into a fresh primer, then copied into the chunk.
        var primer = new ChunkPrimer();
        SetBlocksInChunk(chunk.Pos,primer);
        primer.CopyTo(chunk);
        
        return chunk;
    }
    void SetBlocksInChunk(ChunkPos chunkPos, ChunkPrimer chunkPrimer)
    {
        var blockPos = new BlockPos(chunkPos);

        var x = blockPos.X;
        var y = blockPos.Y;

        int[] heights = new int[16];

        // calculate terrain height for each x column
        for( var i = 0; i < 16; i++ )
            heights[ i ] = heightProvider.GetHeightAtX( x + i );

        for( int hPos = 0; hPos < 16; hPos++ ){
            int y0 = 0;
            // y0 is the local row and y1 the matching world row; for a chunk starting at world y
            // 32 with height 40, rows 0 to 8 become stone.
            int y1 = y;
            for (; y0 < 16; y0++, y1++)
            {
                // solid
                if( y1 <= heights[hPos] )
                    chunkPrimer.SetBlockState(hPos, y0, stone);

                // if y1 below underground water line, set water
                else if( y1 <= sealevel)
                    chunkPrimer.SetBlockState(hPos, y0, BlockLayer.FG, water);
            }
        }
    }   
    public class BiomeProvider : IBiomeProvider
    {
        private readonly Biome Biome;
        public BiomeProvider(Biome biome)
        {
            this.Biome = biome;
        }
        public Biome GetBiome(BlockPos blockPos)
        {
            return this.Biome;
        }

        Biome IBiomeProvider.GetSurfaceBiome(int x)
        {
            return this.Biome;
        }
    }
    public class HeightProvider
    {
        private readonly IBiomeProvider BiomeProvider;

        public HeightProvider(IBiomeProvider biomeProvider)
        {
            this.BiomeProvider = biomeProvider;
        }
        public int GetHeightAtX(int x)
        {
            // The y coordinate is fixed at 0 because the height lookup takes only x.
            var biom = this.BiomeProvider.GetBiome(new BlockPos(x,0,0));
            return biom.GetHeightAtXPos(x);
        }
    }
}
