/*
 * Supplies desert-biome colours. Fog, sky and parallax are fixed colours and sand is a five-step
 * ramp; these are answered here, and every other colour ID goes to ColorProviderBiome. A static
 * pair of debug ramp tables is built once, and ColorListDebug maps a value from -9 to 9 onto one
 * of them.
 */
using AccidentalNoise; using System.Collections.Generic;
using UnityEngine;
public class ColorsDesert : ColorProviderBiome
{
	private IColorProvider fogColorProvider;
	private IColorProvider skyColorProvider;
	private IColorProvider parallaxColorProvider;
	private IColorProvider sandColorProvider;
	protected int dirtID = ColorIDRegistry.GetColorID("dirt");
	protected int sandID = ColorIDRegistry.GetColorID("sand");
	protected int sandstoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Sandstone.ToString().ToLower());
	protected int parallaxID = ColorIDRegistry.GetColorID("parallax");
	protected int fogID = ColorIDRegistry.GetColorID("fog");
	protected int skyID = ColorIDRegistry.GetColorID("sky");
	/// <summary>
	/// Light and dark sand palettes, five steps each, all with alpha 0. The constructor blends them
	/// pair by pair, index for index.
	/// </summary>
	private Color[] sandLight = new Color[5]
	{
		(Color32)new Color32(200, 159, 88, 0),
		(Color32)new Color32(226, 175, 89, 0),
		(Color32)new Color32(251, 190, 87, 0),
		(Color32)new Color32(byte.MaxValue, 195, 90, 0),
		(Color32)new Color32(byte.MaxValue, 200, 95, 0)
	};
	private Color[] sandDark = new Color[5]
	{
		(Color32)new Color32(157, 128, 82, 0),
		(Color32)new Color32(182, 140, 86, 0),
		(Color32)new Color32(208, 158, 88, 0),
		(Color32)new Color32(246, 175, 98, 0),
		(Color32)new Color32(byte.MaxValue, 181, 95, 0)
	};
	private Color fogColor = new Color(0.65f, 0.87f, 1f);
	protected static IColorProvider[] debugColorsP;
	protected static IColorProvider[] debugColorsN;
	public ColorsDesert()
	{
		fogColorProvider = new ColorProviderStatic(fogColor);
		skyColorProvider = new ColorProviderStatic(new Color(0.35f, 0.6f, 1f));
		parallaxColorProvider = new ColorProviderStatic(new Color(0.9f, 0.55f, 0.05f));
		float t = 0f;
		// With t at 0, every Color.Lerp returns its sandLight entry unchanged, so the ramp is
		// exactly sandLight. Raising t toward 1 would move every step toward the matching sandDark
		// entry.
		sandColorProvider = new ColorRampShifted(Color.Lerp(sandLight[0], sandDark[0], t), Color.Lerp(sandLight[1], sandDark[1], t), Color.Lerp(sandLight[2], sandDark[2], t), Color.Lerp(sandLight[3], sandDark[3], t), Color.Lerp(sandLight[4], sandDark[4], t));
	}
	/// <summary>
	/// Compares ColorID with the cached registry IDs in order: fog, sky, parallax, then sand. The
	/// first match is asked for the colour with the same arguments. If nothing matches, the
	/// provider stays null and the base biome provider handles the request.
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
	/// The static constructor fills both debug tables before any static member is first used, so
	/// ColorListDebug never sees null arrays.
	/// </summary>
	static ColorsDesert()
	{
		SetupDebugColors();
	}
	private static void SetupDebugColors()
	{
		// Both tables hold ten entries. Each ramp is given the same value for all five of its
		// steps.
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
	/// 0 and positive values index debugColorsP directly. Negative values index debugColorsN by
	/// their magnitude, so -3 returns debugColorsN[3]. Anything outside -9 to 9 returns null, so
	/// callers must check the result before use.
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
