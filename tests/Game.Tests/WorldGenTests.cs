using System.Collections.Generic;
using Xunit;

public class WorldGenTests
{
	[Fact]
	public void StandaloneWorldGeneratesCanyonAndMushroomCaveFromItsSeed()
	{
		Host.Run(new Host.Options { Frames = 1, DataPath = NBTTests.NewDir(), DontLoad = true }, new List<(int, string[])>());
		World world = Game.Instance.World;
		BiomeProvider biomes = (BiomeProvider)world.Zone.BiomeProvider;
		BlockState limestone = ((BlockStone)Block.Registry["stone"]).GetBlockStateForStoneType(BlockStone.StoneType.Limestone);
		// Rows -48 to -33: below -20 the canyon (limestone) meets the mushroom cave.
		ChunkPos pos = new ChunkPos(0, -3);
		Chunk chunk = world.ChunkProvider.ProvideChunk(pos);
		int canyon = 0;
		for (int i = 0; i < 256; i++)
		{
			BlockPos p = new BlockPos(pos.X * 16 + i % 16, pos.Y * 16 + i / 16, BlockLayer.FG);
			bool isCanyon = biomes.GetBiome(p).Name == "canyon";
			Assert.True(isCanyon || biomes.GetBiome(p).Name == "mushroomcave");
			Assert.Equal(isCanyon, chunk.GetBlockState(p) == limestone);
			canyon += isCanyon ? 1 : 0;
		}
		Assert.InRange(canyon, 1, 255);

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
			states.Add(chunk.GetBlockState(new BlockPos(chunk.Pos.X * 16 + i % 16, chunk.Pos.Y * 16 + i / 16 % 16, i < 256 ? BlockLayer.FG : BlockLayer.BG)));
		}
		return states;
	}
}
