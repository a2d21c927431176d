/*
 * Tests AccidentalNoise modules directly: value ranges, seeding, octave clamping, left-to-right
 * folding of combiners, and a round trip through NBT.
 */
using System;
using AccidentalNoise;
using Xunit;

public class NoiseTests
{
	[Fact]
	public void EveryBasisStaysInRangeAndFollowsTheSeed()
	{
		// Tries every basis with every interpolation and takes 200 samples along a line; each
		// sample must lie in [-1, 1].
		foreach (BasisTypes basis in Enum.GetValues(typeof(BasisTypes)))
		{
			foreach (InterpTypes interp in Enum.GetValues(typeof(InterpTypes)))
			{
				var fbm = new FractalFBM(basis, interp, 1, 1);
				fbm.SetSeed(7);
				var a = new double[200];
				for (var i = 0; i < a.Length; i++)
				{
					a[i] = fbm.Get(i * 0.173, i * -0.311);
					Assert.InRange(a[i], -1.0, 1.0);
				}
				// A different seed changes sample 10. Setting seed 7 again reproduces it exactly.
				fbm.SetSeed(8);
				Assert.NotEqual(a[10], fbm.Get(10 * 0.173, 10 * -0.311));
				fbm.SetSeed(7);
				Assert.Equal(a[10], fbm.Get(10 * 0.173, 10 * -0.311));
			}
		}
	}

	[Fact]
	public void OctavesAreClampedToTheWeightTables()
	{
		// Octaves 0 and 1 give the same value, and so do MAX_SOURCES and 99, so the count is
		// clamped at both ends.
		Assert.Equal(new FractalBillow(BasisTypes.GRADIENT, InterpTypes.QUINTIC, 1, 1).Get(0.3, 0.7),
			new FractalBillow(BasisTypes.GRADIENT, InterpTypes.QUINTIC, 0, 1).Get(0.3, 0.7));
		Assert.Equal(new FractalMulti(BasisTypes.VALUE, InterpTypes.CUBIC, NoiseBase.MAX_SOURCES, 1).Get(0.3, 0.7),
			new FractalMulti(BasisTypes.VALUE, InterpTypes.CUBIC, 99, 1).Get(0.3, 0.7));
	}

	[Fact]
	public void CombinerFoldsLeftToRight()
	{
		// Folding left gives 10 - 3 - 2 = 5 and 24 / 4 / 2 = 3.
		Assert.Equal(5.0, new Sub(new NoiseBase[] { new Const(10), new Const(3), new Const(2) }).Get(0, 0));
		Assert.Equal(3.0, new Div(new NoiseBase[] { new Const(24), new Const(4), new Const(2) }).Get(0, 0));
	}

	[Fact]
	public void IncrementSeedGivesEachSourceItsOwnSeed()
	{
		var a = new FractalFBM(BasisTypes.SIMPLEX, InterpTypes.NONE, 2, 2);
		var b = new FractalFBM(BasisTypes.SIMPLEX, InterpTypes.NONE, 2, 2);
		// Without the third argument both sources share seed 5 and match; with true, they get
		// different seeds and differ.
		new Add(a, b).SetSeed(5);
		Assert.Equal(a.Get(0.4, 0.9), b.Get(0.4, 0.9));
		new Add(a, b, true).SetSeed(5);
		Assert.NotEqual(a.Get(0.4, 0.9), b.Get(0.4, 0.9));
	}

	[Fact]
	public void SavedNoiseLoadsToTheSameValues()
	{
		NoiseLib.Init();
		var noise = new Add(NoiseModules.Mountains1(), new FractalHybridMulti(BasisTypes.GRADVAL, InterpTypes.LINEAR, 3, 0.1));
		// The noise is reloaded before seeding, then both are seeded alike and compared at x = 0,
		// 37, …, 629.
		var loaded = NoiseBase.LoadFromNBTCompound(noise.WriteNBTCompound(new NBTCompound()));
		noise.SetSeed(10000);
		loaded.SetSeed(10000);
		for (var x = 0; x < 640; x += 37)
		{
			Assert.Equal(noise.Get(x, x - 180), loaded.Get(x, x - 180));
		}
	}
}
