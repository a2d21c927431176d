/*
 * Builds a salt flats biome with an optional snow variant that property data can switch on. The
 * constructor builds ceiling and ground speleothem tables, creates the salt gradient and terrain
 * noises, registers them with the shared noises as global factories, and assigns the lambdas. When
 * decorating, deep cells and high-gradient cave cells near the surface get rooted speleothems or
 * dirt. The band just under the surface gets dirt, the surface gets the top coat, and above it the
 * terrain noise chooses between granite and air.
 */
using AccidentalNoise;
using System.Collections.Generic;
using UnityEngine;

public class BiomeSaltFlats : Biome
{
	public const string SALTFLATS = "saltflats";


	private bool snow = false;

	public static ClassData<Biome> ClassData {
		get {
			return new ClassData<Biome> (SALTFLATS, (name, data) => {
				return SetBiomeProperties (new BiomeSaltFlats (name), data);
			});
		}
	}

	/// <summary>
	/// The setter switches the colour provider and the top coat together, so set the variant
	/// through this property and not through the field.
	/// </summary>
	public bool Snow {
		get => snow;
		protected set {
			snow = value;
			ColorProvider = snow ? (ColorProviderBiome)new ColorsSaltSnow () : new ColorsSalt ();
			
			topCoat = snow ? Block.Registry ["snow"].GetBlockState (0) : Block.Registry ["sand"].GetBlockState (0);
		}
	}

	public BlockState topCoat { get; private set; }

	protected override NBTReader CreatePropertyReader ()
		{
			// Extends the base property reader with an optional byte "snow"; any non-zero value
			// turns snow on.
			return base.CreatePropertyReader ().Add<byte> ("snow", v => Snow = (v != 0));
		}

	public BiomeSaltFlats (string name) : base (name)
	{
		// Goes through the property so the colour provider and top coat hold the sand variant
		// before property data can change them.
		Snow = false;

		BlockState GRANITE = ((BlockStone)Block.Registry ["stone"]).GetBlockStateForStoneType (BlockStone.StoneType.Granite);

		var smite = new List<BlockStateRoll> ();
		// Air weights of 220 on the ground and 180 on the ceiling make open cells roll to nothing
		// most of the time.
		smite.Add (new BlockStateRoll (Blocks.AIR, 220f));
		BiomeHelper.AddSpeleothemsGround (smite, true, 1f);
		var stite = new List<BlockStateRoll> ();
		stite.Add (new BlockStateRoll (Blocks.AIR, 180f));
		BiomeHelper.AddSpeleothemsCeil (stite, true, 1f);

		NoiseBase whiteNoiseBase = NoiseInstances.White;
		NoiseBase SaltGradient = NoiseModulesDesert.SaltGradient (1f);
		NoiseBase SaltTerrain = NoiseModulesDesert.SaltFlats (SaltGradient);
		NoiseBase Cave = NoiseInstances.Cave;

		noisesGlobal.Add (() => whiteNoiseBase);
		noisesGlobal.Add (() => SaltGradient);
		noisesGlobal.Add (() => SaltTerrain);
		noisesGlobal.Add (() => Cave);

		lambdaNoise = delegate (double x, double y)
		{
			return SaltTerrain;
		};

		lambdaDecorate = delegate (int x, int y, Chunk c, BiomeProvider b)
		{
			BlockPos blockpos0 = new BlockPos (x, y, BlockLayer.FG);
			BlockPos blockpos1 = new BlockPos (x, y, BlockLayer.BG);
			// Samples the terrain noise 18 blocks higher than the cell.
			double noiseY = lambdaNoise.Invoke (x, y).Get (x, (y + 18));
			// The gradient is sampled at 1/64 scale, so x = 128 reads the noise at 2.0.
			double noiseGradient = SaltGradient.Get (x * 1.0 / 64, y * 1.0 / 64);
			double noiseC0 = Cave.Get (x, y);
			double noiseC1 = Cave.Get (x, y - 1);
			double noiseCU1 = Cave.Get (x, y + 1);
			// Bundles the two positions and the three cave samples for SpawnRooted.
			SimpleMatrix mat = new SimpleMatrix (blockpos0, blockpos1, noiseC0, noiseC1, noiseCU1);

			// rooted salt flats decoration
			double rand = (whiteNoiseBase.Get (x, y) + 1) / 2;
			// The rooted branch takes every cell at or below -5, plus open cave cells at or below
			// the surface where the gradient tops 0.85. For example, y = -2 with gradient 0.9 and
			// cave 0.6 enters here, while cave 0.4 falls through to the dirt band.
			if (y <= -5 || ((noiseGradient > 0.85) && y <= 0 && noiseC0 > 0.5))
			{
				if (noiseC0 > 0.5)
				{
					BiomeHelper.SpawnRooted (c, rand, smite, stite, mat);
					c.SetBlockState (blockpos1, Blocks.DIRT, SetMode.Safe);
				}
				else
				{
					c.SetBlockState (blockpos0, Blocks.DIRT, SetMode.Safe);
					c.SetBlockState (blockpos1, Blocks.DIRT, SetMode.Safe);

				}
			}
			else if (y > -5 && y < 0)
			{
				c.SetBlockState (blockpos0, Blocks.DIRT, SetMode.Safe);
				c.SetBlockState (blockpos1, Blocks.DIRT, SetMode.Safe);
			}
			else if (y == 0)
			{
				c.SetBlockState (blockpos0, topCoat, SetMode.Safe);
				c.SetBlockState (blockpos1, topCoat, SetMode.Safe);
			}
			else if (noiseY < .5)
			{
				// Above the surface in low terrain, granite fills both layers only where the
				// gradient exceeds 0.7, |x| exceeds 16 and y exceeds 8; elsewhere it backs open
				// air.
				if (noiseGradient > .7 && Mathf.Abs (x) > 16 && y > 8)
				{
					c.SetBlockState (blockpos0, GRANITE, SetMode.Safe);
					c.SetBlockState (blockpos1, GRANITE, SetMode.Safe);
				}
				else
				{
					c.SetBlockState (blockpos0, Blocks.AIR, SetMode.Safe);
					c.SetBlockState (blockpos1, GRANITE, SetMode.Safe);
				}
			}
			else
			{
				// Terrain at or above 0.5 leaves both layers empty.
				c.SetBlockState (blockpos0, Blocks.AIR, SetMode.Safe);
				c.SetBlockState (blockpos1, Blocks.AIR, SetMode.Safe);
			}
		};
	}
}
