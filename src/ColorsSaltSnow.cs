/*
 * Supplies snowy salt-biome colours. Fog, sky and parallax are fixed colours, and granite is a
 * ramp pulled halfway toward a single cold colour. Every other colour ID falls through to
 * ColorProviderBiome.
 */
using AccidentalNoise; using System.Collections.Generic;
using UnityEngine;
public class ColorsSaltSnow : ColorProviderBiome
{
	private IColorProvider fogColorProvider;
	private IColorProvider skyColorProvider;
	private IColorProvider parallaxColorProvider;
	private IColorProvider graniteColorProvider;
	protected int dirtID = ColorIDRegistry.GetColorID("dirt");
	protected int graniteID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Granite.ToString().ToLower());
	protected int parallaxID = ColorIDRegistry.GetColorID("parallax");
	protected int fogID = ColorIDRegistry.GetColorID("fog");
	protected int skyID = ColorIDRegistry.GetColorID("sky");
	/// <summary>
	/// Blend target for every granite ramp step. It has alpha 255, while the step colours have
	/// alpha 0.
	/// </summary>
	private Color coldColor = (Color32)new Color32(133, 163, 169, byte.MaxValue);
	private Color fogColor = (Color32)new Color32(239, 155, 116, byte.MaxValue);
	public ColorsSaltSnow()
	{
		fogColorProvider = new ColorProviderStatic(fogColor);
		skyColorProvider = new ColorProviderStatic((Color32)new Color32(95, 80, 152, byte.MaxValue));
		parallaxColorProvider = new ColorProviderStatic((Color32)new Color32(124, 137, 116, byte.MaxValue));
		// With t at 0.5, each granite step is the midpoint between coldColor and its listed
		// colour. For the first step, red is (133 + 42) / 2 = 87.5 out of 255, and alpha lands at
		// 0.5.
		float t = 0.5f;
		graniteColorProvider = new ColorRampShifted(Color.Lerp(coldColor, (Color32)new Color32(42, 50, 50, 0), t), Color.Lerp(coldColor, (Color32)new Color32(101, 102, 100, 0), t), Color.Lerp(coldColor, (Color32)new Color32(159, 154, 149, 0), t), Color.Lerp(coldColor, (Color32)new Color32(175, 171, 163, 0), t), Color.Lerp(coldColor, (Color32)new Color32(186, 183, 175, 0), t));
	}
	/// <summary>
	/// Checks fog, sky, parallax and granite in that order; the first match answers. If nothing
	/// matches, the provider stays null and the base provider is used.
	/// </summary>
	public override void GetColor(World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex)
	{
		IColorProvider colorProvider = null;
		if (ColorID == fogID)
		{
			colorProvider = fogColorProvider;
		}
		else if (ColorID == skyID)
		{
			colorProvider = skyColorProvider;
		}
		else if (ColorID == parallaxID)
		{
			colorProvider = parallaxColorProvider;
		}
		else if (ColorID == graniteID)
		{
			colorProvider = graniteColorProvider;
		}
		if (colorProvider != null)
		{
			colorProvider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		}
		else
		{
			base.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		}
	}
}
