/*
 * Delegate signatures for callbacks: decorate and fill steps take a cell x, y with a chunk, a
 * ChunkTemp or both, and a BiomeProvider. Others produce noise or biomes, tag an object using a
 * PcgExtended random, or run an x, y operation.
 */
using AccidentalNoise;
using PCGSharp;

public delegate void DelFunctionDecorate(int x, int y, Chunk c, BiomeProvider z);

public delegate void DelFunctionDecorateTemp(int x, int y, ChunkTemp ct, Chunk c, BiomeProvider z);

public delegate void DelFunctionFill(int x, int y, ChunkTemp ct, BiomeProvider z);

public delegate AccidentalNoise.NoiseBase DelFunctionNoise(double x, double y);

public delegate Biome DelGetBiome(BiomeProvider z, BlockPos p);

public delegate BiomeProvider DelGetBiomeProvider();

public delegate NoiseBase DelGetNoise();

public delegate void DelTagFunction(object x, PcgExtended r);

public delegate void FillOp(int x, int y);
