/*
 * Supplies salt-biome colours. Fog, sky and parallax are fixed colours and sand is a five-step
 * ramp; these are answered here, and every other colour ID goes to ColorProviderBiome. A static
 * pair of debug ramp tables is built once, and ColorListDebug maps a value from -9 to 9 onto one
 * of them. The layout matches the desert provider, but this class has its own static tables.
 */
using AccidentalNoise; using System.Collections.Generic;
using UnityEngine;
public class ColorsSalt : ColorProviderBiome
{
	private IColorProvider fogColorProvider;
	private IColorProvider skyColorProvider;
	private IColorProvider parallaxColorProvider;
	private IColorProvider sandColorProvider;
	protected int dirtID = ColorIDRegistry.GetColorID("dirt");
	protected int grassID = ColorIDRegistry.GetColorID("grass");
	protected int sandID = ColorIDRegistry.GetColorID("sand");
	protected int limestoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Limestone.ToString().ToLower());
	protected int graniteID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Granite.ToString().ToLower());
	protected int sandstoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Sandstone.ToString().ToLower());
	protected int parallaxID = ColorIDRegistry.GetColorID("parallax");
	protected int fogID = ColorIDRegistry.GetColorID("fog");
	protected int skyID = ColorIDRegistry.GetColorID("sky");
	private Color[] dirtColorsTop = new Color[5]
	{
		(Color32)new Color32(81, 34, 22, 0),
		(Color32)new Color32(115, 41, 30, 0),
		(Color32)new Color32(148, 47, 37, 0),
		(Color32)new Color32(159, 60, 48, 0),
		(Color32)new Color32(169, 73, 59, 0)
	};
	private Color[] dirtColorsBottom = new Color[5]
	{
		(Color32)new Color32(95, 61, 44, 0),
		(Color32)new Color32(109, 68, 38, 0),
		(Color32)new Color32(123, 75, 32, 0),
		(Color32)new Color32(140, 94, 41, 0),
		(Color32)new Color32(148, 100, 32, 0)
	};
	private Color[] dirtColorsGreen = new Color[5]
	{
		(Color32)new Color32(75, 74, 28, 0),
		(Color32)new Color32(91, 90, 33, 0),
		(Color32)new Color32(96, 97, 34, 0),
		(Color32)new Color32(107, 113, 40, 0),
		(Color32)new Color32(118, 128, 54, 0)
	};
	/// <summary>
	/// The fog, sky and parallax colours are built from Color32 with alpha 255. The sand ramp steps
	/// below use alpha 0.
	/// </summary>
	private Color fogColor = (Color32)new Color32(133, 163, 169, byte.MaxValue);
	protected static IColorProvider[] debugColorsP;
	protected static IColorProvider[] debugColorsN;
	public ColorsSalt()
	{
		fogColorProvider = new ColorProviderStatic(fogColor);
		skyColorProvider = new ColorProviderStatic((Color32)new Color32(88, 127, 145, byte.MaxValue));
		parallaxColorProvider = new ColorProviderStatic((Color32)new Color32(183, 196, 186, byte.MaxValue));
		// Unlike the desert provider, the sand ramp takes fixed Color32 steps directly, with no
		// blending between two palettes.
		sandColorProvider = new ColorRampShifted((Color32)new Color32(134, 149, 140, 0), (Color32)new Color32(144, 159, 150, 0), (Color32)new Color32(186, 197, 188, 0), (Color32)new Color32(203, 216, 206, 0), (Color32)new Color32(213, 226, 216, 0));
	}
	/// <summary>
	/// Compares ColorID with the cached registry IDs in order: fog, sky, parallax, then sand. The
	/// first match wins and is queried with the unchanged arguments. If nothing matches, the
	/// provider stays null and base.GetColor answers.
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
		else if (ColorID == sandID)
		{
			colorProvider = sandColorProvider;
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
	/// <summary>
	/// The static constructor runs SetupDebugColors before any static member of this class is first
	/// used.
	/// </summary>
	static ColorsSalt()
	{
		SetupDebugColors();
	}
	private static void SetupDebugColors()
	{
		// Each table gets ten ColorRampShifted entries. Every entry repeats one value across all
		// five ramp steps.
		debugColorsP = new ColorRampShifted[10];
		debugColorsN = new ColorRampShifted[10];
		debugColorsP[0] = new ColorRampShifted(0, 0, 0, 0, 0);
		debugColorsP[1] = new ColorRampShifted(1842204, 1842204, 1842204, 1842204, 1842204);
		debugColorsP[2] = new ColorRampShifted(3750201, 3750201, 3750201, 3750201, 3750201);
		debugColorsP[3] = new ColorRampShifted(5592405, 5592405, 5592405, 5592405, 5592405);
		debugColorsP[4] = new ColorRampShifted(7434609, 7434609, 7434609, 7434609, 7434609);
		debugColorsP[5] = new ColorRampShifted(9342606, 9342606, 9342606, 9342606, 9342606);
		debugColorsP[6] = new ColorRampShifted(11184810, 11184810, 11184810, 11184810, 11184810);
		debugColorsP[7] = new ColorRampShifted(13027014, 13027014, 13027014, 13027014, 13027014);
		debugColorsP[8] = new ColorRampShifted(14935011, 14935011, 14935011, 14935011, 14935011);
		debugColorsP[9] = new ColorRampShifted(16777215, 16777215, 16777215, 16777215, 16777215);
		debugColorsN[0] = new ColorRampShifted(0, 0, 0, 0, 0);
		debugColorsN[1] = new ColorRampShifted(1835008, 1835008, 1835008, 1835008, 1835008);
		debugColorsN[2] = new ColorRampShifted(3735552, 3735552, 3735552, 3735552, 3735552);
		debugColorsN[3] = new ColorRampShifted(5570560, 5570560, 5570560, 5570560, 5570560);
		debugColorsN[4] = new ColorRampShifted(7405568, 7405568, 7405568, 7405568, 7405568);
		debugColorsN[5] = new ColorRampShifted(9306112, 9306112, 9306112, 9306112, 9306112);
		debugColorsN[6] = new ColorRampShifted(11141120, 11141120, 11141120, 11141120, 11141120);
		debugColorsN[7] = new ColorRampShifted(12976128, 12976128, 12976128, 12976128, 12976128);
		debugColorsN[8] = new ColorRampShifted(14880784, 14880784, 14880784, 14880784, 14880784);
		debugColorsN[9] = new ColorRampShifted(16711680, 16711680, 16711680, 16711680, 16711680);
	}
	/// <summary>
	/// 0 to 9 index debugColorsP. -1 to -9 index debugColorsN by magnitude, so -9 gives
	/// debugColorsN[9]. Any other value returns null.
	/// </summary>
	public static IColorProvider ColorListDebug(int val)
	{
		return val switch
		{
			9 => debugColorsP[9], 
			8 => debugColorsP[8], 
			7 => debugColorsP[7], 
			6 => debugColorsP[6], 
			5 => debugColorsP[5], 
			4 => debugColorsP[4], 
			3 => debugColorsP[3], 
			2 => debugColorsP[2], 
			1 => debugColorsP[1], 
			0 => debugColorsP[0], 
			-1 => debugColorsN[1], 
			-2 => debugColorsN[2], 
			-3 => debugColorsN[3], 
			-4 => debugColorsN[4], 
			-5 => debugColorsN[5], 
			-6 => debugColorsN[6], 
			-7 => debugColorsN[7], 
			-8 => debugColorsN[8], 
			-9 => debugColorsN[9], 
			_ => null, 
		};
	}
}
