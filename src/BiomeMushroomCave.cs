/*
 * Builds a cave biome that chooses, block by block, between fungus, dirt, granite and air for the
 * foreground and background layers. The choice comes from a shared cave noise sampled at the block
 * and at the blocks one or two above and below it. The constructor sets up two weighted fungus
 * tables and takes shared noise instances. It then assigns the lambdas that later run once per
 * block with world coordinates. A white-noise sample, rescaled to 0..1, drives both the fungus
 * roll and the jitter on the ground thresholds.
 */
using AccidentalNoise;
using PCGSharp;
using System.Collections.Generic;
using UnityEngine;

public class BiomeMushroomCave : Biome
{
	public const string MUSHROOMCAVE = "mushroomcave";

	/// <summary>
	/// Each read builds a new ClassData that ties the type name "mushroomcave" to a builder; that
	/// builder constructs the biome and then applies its data through SetBiomeProperties.
	/// </summary>
	public static ClassData<Biome> ClassData
	{
		get
		{
			return new ClassData<Biome> (MUSHROOMCAVE, (name, data) =>
			{
				return SetBiomeProperties (new BiomeMushroomCave (name), data);
			});
		}
	}

	public BiomeMushroomCave (string name) : base (name)
	{

		BlockState DIRT = Blocks.DIRT;
		BlockState GRANITE = ((BlockStone)Block.Registry ["stone"]).GetBlockStateForStoneType (BlockStone.StoneType.Granite);

		List<BlockStateRoll> FUNGUS = new List<BlockStateRoll> ();
		// Air goes into the table first with weight 120, so an open floor cell can roll to nothing
		// instead of a fungus.
		FUNGUS.Add (new BlockStateRoll (Blocks.AIR, 120f));
		BlockStateRolls.AddToList (FUNGUS, "mush_algol", 20f,10f,10f,10f,10f);
		BlockStateRolls.AddToList (FUNGUS, "mush_saffro", 20f,10f,10f,10f,10f,10f);

		List<BlockStateRoll> FUNGUS_HIGH = new List<BlockStateRoll> ();
		FUNGUS_HIGH.Add (new BlockStateRoll (Blocks.AIR, 120f));
		BlockStateRolls.AddToList (FUNGUS_HIGH, "mush_gliese", 30f,20f,10f);

		NoiseBase BiomeMushroomCave = NoiseInstances.MushroomCave;
		NoiseBase WhiteNoise = NoiseInstances.White;
		NoiseBase Cave = NoiseInstances.Cave;

		noisesOre.Add (NoiseModulesGlobal.Ore());

		// Every position uses the shared cave noise as its terrain noise; x and y don't select
		// anything.
		lambdaNoise = delegate (double x, double y) { return Cave; };

		lambdaDecorate = delegate (int x, int y, Chunk c, BiomeProvider b)
		{
			BlockPos pos = new BlockPos (x, y, BlockLayer.FG);
			BlockPos pos2 = new BlockPos (x, y, BlockLayer.BG);
			_ = Cave;
			double noise00 = BiomeMushroomCave.Get (x, y);
			double noise01 = BiomeMushroomCave.Get (x, y - 1);
			double noiseC0 = Cave.Get (x, y);
			double noiseC1 = Cave.Get (x, y - 1);
			double noiseC2 = Cave.Get (x, y - 2);
			double noiseCU1 = Cave.Get (x, y + 1);
			double noiseCU2 = Cave.Get (x, y + 2);
			// Maps a sample in -1..1 onto 0..1, so -0.2 becomes 0.4.
			double noiseWhite = (WhiteNoise.Get (x, y) + 1) / 2;

			// A cave value above 0.5 means open space; the checks that follow look at the cells
			// just below and above to tell floor from ceiling.
			if (noiseC0 > 0.5) { // Cave is Air
				if (noiseC1 <= 0.5) { //Cave is below Floor, most regular case
					c.SetBlockState (pos, FUNGUS [RollMath.Roll (FUNGUS, noiseWhite)].blockState, SetMode.Safe);
					c.SetBlockState (pos2, DIRT, SetMode.Safe);
				} else { // Cave stretches above Floor
					// Reached when the cell below is also open; if the cell above is solid, this
					// is a gap under a ceiling, so it gets the high fungus table and a granite
					// backing.
					if (noiseCU1 <= 0.5) {

						c.SetBlockState (pos, FUNGUS_HIGH [RollMath.Roll (FUNGUS_HIGH, noiseWhite)].blockState, SetMode.Safe);
						c.SetBlockState (pos2, GRANITE, SetMode.Safe);
					} else {
						c.SetBlockState (pos, Blocks.AIR, SetMode.Safe);
						c.SetBlockState (pos2, GRANITE, SetMode.Safe);
					}
				}
			} else { // Ground
				// The white noise adds at most 0.05, so a solid cell with a cave value of 0.08
				// becomes dirt only when noiseWhite is above 0.4 (0.08 + 0.4 × 0.05 = 0.1).
				bool x0 = noiseC0 + noiseWhite * .05 > .1;
				if (x0) {
					c.SetBlockState (pos, DIRT, SetMode.Safe);
					c.SetBlockState (pos2, DIRT, SetMode.Safe);
				} else {
					if (noiseCU1 + noiseWhite * .2 > .35) {
						c.SetBlockState (pos, DIRT, SetMode.Safe);
						c.SetBlockState (pos2, DIRT, SetMode.Safe);
					}
					// Both branches of this test write both layers, so the cave value two cells
					// up, plus up to 0.2 of jitter, settles between dirt and granite for this
					// cell.
					if (noiseCU2 + noiseWhite * .2 > .35) {
						c.SetBlockState (pos, DIRT, SetMode.Safe);
						c.SetBlockState (pos2, DIRT, SetMode.Safe);
					} else {
						c.SetBlockState (pos, GRANITE, SetMode.Safe);
						c.SetBlockState (pos2, GRANITE, SetMode.Safe);
					}
				}
			}
		};
	}
}
