/*
 * Builds a plains biome whose constructor sets its colour provider, loads stone and plant block
 * states, and registers global, terrain, cave and ore noise modules. The fill lambda writes the
 * terrain noise value into both layers of a temporary chunk. The decorate lambda picks blocks by
 * height bands around y = 0, and just below the surface it also uses a lush noise sample.
 */
using PCGSharp;
using UnityEngine;
using AccidentalNoise; 

public class BiomePlains : Biome
{
	public const string PLAINS = "plains";

	public static ClassData<Biome> ClassData
	{
		get
		{
			return new ClassData<Biome> (PLAINS, (name, data) =>
			{
				return SetBiomeProperties (new BiomePlains (name), data);
			});
		}
	}

	public BiomePlains (string name) : base (name)
	{
		ColorProvider = new ColorsPlains ();
		BlockState CopperOre = Block.Registry ["orecopper"].DefaultState;

		BlockState SANDSTONE = ((BlockStone)Block.Registry ["stone"]).GetBlockStateForStoneType (BlockStone.StoneType.Sandstone);
		BlockState LIMESTONE = ((BlockStone)Block.Registry ["stone"]).GetBlockStateForStoneType (BlockStone.StoneType.Limestone);
		BlockState bushever = Block.Registry ["bushever"].GetBlockState (0);
		BlockState shrub = Block.Registry ["shrub"].GetBlockState (0);

		var weather = NoiseModulesGlobal.VerticalFractal1();
		var lush = NoiseModulesGlobal.VerticalFractal2();
		
		// Registers the noises as factories that return the same instances, so the decorate lambda
		// below reads the very objects that get seeded.
		noisesGlobal.Add (() => weather);
		noisesGlobal.Add (() => lush);

		noisesTerrain.Add(NoiseModulesDemo.Canyon ());

		noisesCave.Add (NoiseModulesGlobal.Caves (.93, 1.5));
		noisesCave.Add (NoiseModulesGlobal.HorizontalFractal ());

		noisesOre.Add (NoiseModulesGlobal.Ore());



		// Always returns the first terrain noise, the canyon module added above, at any position.
		lambdaNoise = delegate (double x, double y)
		{
			return noisesTerrain [0];
		};
		lambdaFill = delegate (int x, int y, ChunkTemp t, BiomeProvider b)
		{
			double noiseG0 = lambdaNoise.Invoke (x, y).Get (x, y);

			BlockPos blockpos0 = new BlockPos (x, y, BlockLayer.FG);
			BlockPos blockpos1 = new BlockPos (x, y, BlockLayer.BG);
			// Both layers get the same terrain value.
			t.SetBlockTemp (blockpos0, noiseG0, 0);
			t.SetBlockTemp (blockpos1, noiseG0, 0);
		};
		lambdaDecorate = delegate (int x, int y, Chunk c, BiomeProvider b)
		{

			double noise00 = lambdaNoise.Invoke (x, y).Get (x - 49, y + 7);
			BlockPos blockpos0 = new BlockPos (x, y, BlockLayer.FG);
			BlockPos blockpos1 = new BlockPos (x, y, BlockLayer.BG);
			BlockPos blockpos2 = new BlockPos (x, y + 1, BlockLayer.BG);
			_ = weather.Get (x, y);
			// The lush sample, cast to float, decides between grass and dirt in the band just
			// under the surface.
			float grassHeight0 = (float)lush.Get (x, y);
			_ = lush.Get (x + 150, (y + 3) * 2);
			_ = lush.Get (y * 4 + 210, (x + 3) * 2);
			// Height bands: above 0 the foreground becomes air, below -2 it becomes limestone, and
			// at 0 only x == 3 gets a background bush. At -1 and -2 the cell gets grass or dirt;
			// for example, y = -1 with lush 0.15 gives grass.
			if (y > 0) // top of map
			{
				c.SetBlockState (blockpos0, Blocks.AIR, SetMode.Safe);
			} else if (y < -2) // lower levels -> stone
			{
				c.SetBlockState (blockpos0, LIMESTONE, SetMode.Safe);
			} else if (y == 0) // surface
			{
				if (x == 3)
				{
					c.SetBlockState (blockpos1, bushever, SetMode.Safe);
				}
			} else {  // dirt just below surface
				if (grassHeight0 > .1f) {
					c.SetBlockState (blockpos0, Blocks.GRASS, SetMode.Safe);
				} else
				{
					c.SetBlockState (blockpos0, Blocks.DIRT, SetMode.Safe);
				}
			}
		};
	}
}
