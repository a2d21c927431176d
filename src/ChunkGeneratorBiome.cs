/*
 * Fills a chunk by passing it to its world zone's biome provider for stone, then the lambda pass,
 * then decoration. Also supplies a repeatable per-position hash that LootChest uses in place of a
 * random number.
 */
using AccidentalNoise; using System.Collections.Generic;
public class ChunkGeneratorBiome : IChunkGenerator
{
	protected World world;
	protected NoiseBase noise;
	public ChunkGeneratorBiome(World world)
	{
		this.world = world;
		noise = NoiseModules.Caves0(0.93, 1.5);
		noise.SetSeed(world.GetSeed());
	}
	public Chunk GenerateChunk(Chunk chunk)
	{
		ChunkPos pos = chunk.Pos;
		// The cast throws InvalidCastException if the zone's provider is not a BiomeProvider.
		BiomeProvider biomeProvider = (BiomeProvider)chunk.World.Zone.BiomeProvider;
		biomeProvider.FillStone(chunk);
		biomeProvider.FillLambda(chunk);
		biomeProvider.Decorate(chunk);
		return chunk;
	}
	public void PerformPrepass(ChunkPos chunkPos, BiomeProvider zone)
	{
	}
	/// <summary>
	/// Visits the eight chunks around chunkPos, one Surround offset each, with the same zone.
	/// </summary>
	public void Convolute(ChunkPos chunkPos, BiomeProvider zone)
	{
		PerformPrepass(chunkPos.Offset(Surround.Enum.LD), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.DD), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.LL), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.LU), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.RD), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.RR), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.RU), zone);
		PerformPrepass(chunkPos.Offset(Surround.Enum.UU), zone);
	}
	/// <summary>
	/// Hashes X, XORs in Y times 9538033 as a 64-bit product, and keeps the low 16 bits. The result
	/// is therefore always 0 to 65535 and never negative, which LootChest relies on for its modulo
	/// and shift tests.
	/// </summary>
	public static int CoordHashCode(BlockPos pos)
	{
		return (int)(((long)(ulong)Hashing.Hash((uint)pos.X) ^ (long)((long)pos.Y * 9538033L)) & 0xFFFF);
	}
}
