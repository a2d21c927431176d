/*
 * Checks that the standalone world's chunk below spawn mixes canyon limestone with mushroom cave.
 * A fresh canyon biome provider with the world seed must rebuild that chunk exactly, and seed + 1
 * must not.
 */
using System.Collections.Generic;
using Xunit;

public class WorldGenTests : HostTest
{
	[Fact]
	public void StandaloneWorldGeneratesCanyonAndMushroomCaveFromItsSeed()
	{
		Start("MainScene", 1);
		World world = Game.Instance.World;
		BiomeProvider biomes = (BiomeProvider)world.Zone.BiomeProvider;
		BlockState limestone = ((BlockStone)Block.Registry["stone"]).GetBlockStateForStoneType(BlockStone.StoneType.Limestone);
		// Rows -48 to -33: below -20 the canyon (limestone) meets the mushroom cave.
		ChunkPos pos = new ChunkPos(0, -3);
		Chunk chunk = world.ChunkProvider.ProvideChunk(pos);
		int canyon = 0, cave = 0;
		for (int i = 0; i < 256; i++)
		{
			BlockPos p = new BlockPos(pos.X * 16 + i % 16, pos.Y * 16 + i / 16, BlockLayer.FG);
			string biome = biomes.GetBiome(p).Name;
			Assert.True(biome == "canyon" || biome == "mushroomcave");
			// Canyon cells count only when they are limestone; cave cells count only when they are
			// not.
			canyon += biome == "canyon" && chunk.GetBlockState(p) == limestone ? 1 : 0;
			cave += biome == "mushroomcave" && chunk.GetBlockState(p) != limestone ? 1 : 0;
		}
		Assert.True(canyon > 0 && cave > 0);

		// Equal states for the world's seed, and different ones for the next seed, show that
		// generation follows the seed.
		Assert.Equal(States(chunk), States(Generate(world, world.GetSeed(), pos)));
		Assert.NotEqual(States(chunk), States(Generate(world, world.GetSeed() + 1, pos)));
	}

	static Chunk Generate(World world, uint seed, ChunkPos pos)
	{
		BiomeProvider provider = new ZoneClimateDemoCanyon(seed).CreateBiomeProvider();
		Chunk chunk = new Chunk(world, pos);
		provider.FillLambda(chunk);
		provider.Decorate(chunk);
		return chunk;
	}

	static List<BlockState> States(Chunk chunk)
	{
		List<BlockState> states = new List<BlockState>();
		for (int i = 0; i < 512; i++)
		{
			// Entries 0 to 255 are the foreground and 256 to 511 the background. i / 16 % 16 wraps
			// the row, so entry 300 is column 12, row 2 of the background.
			states.Add(chunk.GetBlockState(new BlockPos(chunk.Pos.X * 16 + i % 16, chunk.Pos.Y * 16 + i / 16 % 16, i < 256 ? BlockLayer.FG : BlockLayer.BG)));
		}
		return states;
	}
}
