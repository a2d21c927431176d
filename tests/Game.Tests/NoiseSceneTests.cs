/*
 * Starts a noise scene for a single frame in a new data folder, with its options parsed as a
 * command line. The tests then read the pixels of the "Noise Texture" sprite.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The noise scenes started by the host: each paints the "Noise Texture" sprite.
/// </summary>
public class NoiseSceneTests : HostTest
{
	static Texture2D Start(string scene, params string[] options)
	{
		// The scene name is put first so Parse sees it before the options.
		Host.Options o = Host.Parse(options.Prepend(scene).ToArray());
		o.Frames = 1;
		o.DataPath = NewDir();
		Start(o);
		return GameObject.Find("Noise Texture").GetComponent<SpriteRenderer>().sprite.texture;
	}

	[Fact]
	public void VisualizerPaintsTheThresholdedChain()
	{
		Color32[] px = Start("NoiseVisualizer", "--chain", "NoiseDemoFractalFBM,NoiseDemoDX", "--set", "basisTypes=GRADIENT", "--seed", "3").GetPixels32();
		Assert.Equal(512 * 256, px.Length);
		// A thresholded image must contain both full black and full red.
		Assert.Contains(px, c => c.r == 0);
		Assert.Contains(px, c => c.r == 255);
	}

	[Fact]
	public void TwoInputsMulAboveZeroMatchesTheChainedCombiner()
	{
		string[] set = { "--set", "x2=4", "--set", "combineMode=MulAboveZero", "--set", "noise=NoiseDemoGradient", "--set", "src=NoiseDemoFractalFBM", "--set", "dst=NoiseDemoGradient" };
		Color32[] chained = Start("NoiseVisualizer", set.Prepend("NoiseDemoGradient,NoiseDemoFractalFBM,NoiseDemoCombiner").Prepend("--chain").ToArray()).GetPixels32();
		Color32[] two = Start("NoiseVisualizer", set.Prepend("NoiseDemoGradient,NoiseDemoFractalFBM,NoiseDemoCombinerTwoInputs").Prepend("--chain").ToArray()).GetPixels32();
		// Only the red channel is compared between the two chains.
		Assert.Equal(chained.Select(c => c.r), two.Select(c => c.r));
	}

	[Fact]
	public void NoiseTestDrawsAnUnevenSurface()
	{
		Texture2D tex = Start("NoiseTest");
		// For each of the 640 columns, finds the first row from the bottom whose red is above 0.5.
		// That surface must stay inside the image and take more than 10 distinct heights.
		int[] surface = Enumerable.Range(0, 640).Select(x => Enumerable.Range(0, 360).First(y => tex.GetPixel(x, y).r > 0.5f)).ToArray();
		Assert.True(surface.Min() > 0 && surface.Max() < 359 && surface.Distinct().Count() > 10);
	}
}
