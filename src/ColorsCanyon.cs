/*
 * Gives the canyon biome its colours by mapping colour IDs to small selector objects. Each
 * selector picks an IColorProvider for a world position. The constructor fills ColorLookup.
 * GetColor looks up the selector for the ID, asks it for a provider at the position, and delegates
 * to that provider, falling back to the base class when there is none. Stone colours depend on a
 * height band, dirt colours depend on dryness adjusted by depth, and fog, sky and parallax use
 * fixed colours. The class also holds static debug ramps indexed by a signed value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorsCanyon : ColorProviderBiome
{
	#region ColorSetup
	/// <summary>
	/// Returns its fixed provider whatever the position; a null provider is allowed and sends
	/// GetColor to the base class.
	/// </summary>
	public class ColorProviderProvider
	{
		private readonly IColorProvider ColorProvider;

		public ColorProviderProvider(IColorProvider colorProvider = null)
		{
			ColorProvider = colorProvider;
		}

		public virtual IColorProvider GetColorProvider(World world, BlockPos pos, int ColorID)
		{
			return ColorProvider;
		}
	}

	/// <summary>
	/// One instance serves both limestone and sandstone.
	/// </summary>
	public class StoneColorProviderProvider : ColorProviderProvider
	{
		protected static IColorProvider[] canyonColors;

		static StoneColorProviderProvider()
		{
			canyonColors = new IColorProvider[5];
			canyonColors[0] = new ColorRampShifted(4272421, 5587765, 7100487, 10125159, 12295039);
			canyonColors[1] = new ColorRampShifted(2363926, 3743525, 5911870, 8213855, 10383997);
			canyonColors[2] = new ColorRampShifted(4329234, 6168611, 7221041, 8865095, 10378848);
			canyonColors[3] = new ColorRampShifted(3679020, 5915213, 7823208, 9467520, 11506077);
			canyonColors[4] = new ColorRampShifted(3149325, 4659736, 6368812, 8868689, 11105136);
		}
		/// <summary>
		/// Maps the height band from CanyonLayerSelect to one of five ramps; below y = 0 it returns
		/// null, so the base colours apply.
		/// </summary>
		public override IColorProvider GetColorProvider(World world, BlockPos pos, int ColorID)
		{
			switch (CanyonLayerSelect(pos.Y))
			{
				case ColorCanyonLayers.Layer1:
					return canyonColors[0];
				case ColorCanyonLayers.Layer2:
					return canyonColors[1];
				case ColorCanyonLayers.Layer3:
					return canyonColors[2];
				case ColorCanyonLayers.Layer4:
					return canyonColors[3];
				case ColorCanyonLayers.Layer5:
					return canyonColors[4];
				default:
					return null;
			}
		}
	}

	public class DirtColorProviderProvider : ColorProviderProvider
	{
		protected static IColorProvider[] dirtColors;
		private float Dryness;

		static DirtColorProviderProvider()
		{
			dirtColors = new IColorProvider[6];
			dirtColors[0] = new ColorRampShifted(2760989, 3680545, 4599330, 5978408, 7356971);
			dirtColors[1] = new ColorRampShifted(3287331, 4206887, 5125927, 6505261, 7884337);
			dirtColors[2] = new ColorRampShifted(3879466, 4799021, 5718061, 7097650, 8476982);
			dirtColors[3] = new ColorRampShifted(4602931, 5522485, 6441780, 7821369, 9200700);
			dirtColors[4] = new ColorRampShifted(5458238, 6377535, 7296572, 8676161, 10055492);
			dirtColors[5] = new ColorRampShifted(6313289, 7298120, 8217157, 9596489, 10975820);
		}
		public DirtColorProviderProvider(float dryness)
		{
			Dryness = dryness;
		}
		/// <summary>
		/// Below y = -2 the depth adds y / 25 to the dryness. With dryness 0.3, y = -3 gives 0.18,
		/// which is ramp 1, and y = -10 gives -0.1, which is ramp 0; at y = 0 the value stays 0.3,
		/// which is ramp 2.
		/// </summary>
		public override IColorProvider GetColorProvider(World world, BlockPos pos, int ColorID)
		{

			float depth = pos.Y;
			float ncc = Dryness + (depth < -2 ? depth / 25 : 0);
			if (ncc <= .1)
			{
				return dirtColors[0];
			}
			else if (ncc <= .2)
			{
				return dirtColors[1];
			}
			else if (ncc <= .4)
			{
				return dirtColors[2];
			}
			else if (ncc <= .6)
			{
				return dirtColors[3];
			}
			else if (ncc <= .8)
			{
				return dirtColors[4];
			}
			else
			{
				return dirtColors[5];
			}
		}
	}

	public class GrassColorProviderProvider : ColorProviderProvider
	{
		protected static IColorProvider[] grassColors;
		private float Dryness;

		static GrassColorProviderProvider()
		{
			grassColors = new IColorProvider[8];
			grassColors[0] = new ColorRampArray(4352286, 5475103, 6862367, 8513824);
			grassColors[1] = new ColorRampArray(5137445, 6653481, 8564781, 10806067);
			grassColors[2] = new ColorRampArray(5791276, 7766068, 10267452, 13295175);
			grassColors[3] = new ColorRampArray(6774583, 9010495, 11838282, 15192151);
			grassColors[4] = new ColorRampArray(7429180, 9663557, 12489295, 15840860);
			grassColors[5] = new ColorRampArray(7360571, 9593411, 12351821, 15701594);
			grassColors[6] = new ColorRampArray(7226169, 9457985, 12214603, 15562072);
			grassColors[7] = new ColorRampArray(7092023, 9322303, 12142921, 15488341);
		}

		public GrassColorProviderProvider(float dryness)
		{
			Dryness = dryness;
		}

		/// <summary>
		/// Returns ramp 4 at any position; neither Dryness nor depth changes the result.
		/// </summary>
		public override IColorProvider GetColorProvider(World world, BlockPos pos, int ColorID)
		{
			float depth = pos.Y;
			double ncc = Dryness + (depth < -2 ? depth / 25 : 0);

			if (depth < -2)
			{
				depth /= 25;
			}

			return grassColors[4];
		}
	}

	protected static IColorProvider[] debugColorsP;
	protected static IColorProvider[] debugColorsN;

	/// <summary>
	/// The static constructor fills the debug arrays before ColorListDebug can read them.
	/// </summary>
	static ColorsCanyon()
	{
		SetupDebugColors();
	}

	#endregion

	/// <summary>
	/// The IDs are resolved by field initialisers, which run before the constructor body uses them
	/// as keys.
	/// </summary>
	protected int dirtID = ColorIDRegistry.GetColorID("dirt");
	protected int grassID = ColorIDRegistry.GetColorID("grass");
	protected int limestoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Limestone.ToString().ToLower());
	protected int sandstoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Sandstone.ToString().ToLower());
	protected int parallaxID = ColorIDRegistry.GetColorID("parallax");
	protected int fogID = ColorIDRegistry.GetColorID("fog");
	protected int skyID = ColorIDRegistry.GetColorID("sky");

	/// <summary>
	/// Raises the red of fog and sky and serves as the dryness for the grass and dirt selectors.
	/// </summary>
	private float dryValue = 0.3f;

	/// <summary>
	/// Dictionary.Add in the constructor throws if two names resolve to the same colour ID.
	/// </summary>
	private readonly Dictionary<int, ColorProviderProvider> ColorLookup = new Dictionary<int, ColorProviderProvider>();
	public ColorsCanyon()
	{
		ColorProviderProvider canyonBlend = new StoneColorProviderProvider();
		ColorLookup.Add(fogID, new ColorProviderProvider(new ColorProviderStatic(new Color(0.85f + dryValue, 0.85f, 0.82f))));
		ColorLookup.Add(skyID, new ColorProviderProvider(new ColorProviderStatic(new Color(0.35f +dryValue, 0.6f, 1f))));
		ColorLookup.Add(parallaxID, new ColorProviderProvider(new ColorProviderStatic(new Color(0.52f, 0.375f, 0.3f))));
		ColorLookup.Add(grassID, new GrassColorProviderProvider(dryValue));
		ColorLookup.Add(limestoneID, canyonBlend);
		ColorLookup.Add(sandstoneID, canyonBlend);
		ColorLookup.Add(dirtID, new DirtColorProviderProvider(dryValue));

	}
	/// <summary>
	/// An unknown ID, or a selector that returns null, falls through to base.GetColor; otherwise
	/// the chosen provider handles the request alone.
	/// </summary>
	public override void GetColor(World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex)
	{
		IColorProvider colorProvider = null;
		if (ColorLookup.TryGetValue(ColorID, out var ppGetter))
		{
			colorProvider = ppGetter.GetColorProvider(world, pos, ColorID);
		}
		if (colorProvider != null)
		{
			colorProvider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
			return;
		}

		base.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}

	/// <summary>
	/// Above 5 gives Layer1, 4–5 gives Layer2, 3 gives Layer3, 1–2 gives Layer4, 0 gives Layer5 and
	/// anything negative gives None. For example, y = 4 gives Layer2, which is canyonColors[1].
	/// </summary>
	public static ColorCanyonLayers CanyonLayerSelect(int y)
	{
		if (y > 5)
		{
			return ColorCanyonLayers.Layer1;
		}
		switch (y)
		{
			case 5:
			case 4:
				return ColorCanyonLayers.Layer2;
			case 3:
				return ColorCanyonLayers.Layer3;
			case 2:
			case 1:
				return ColorCanyonLayers.Layer4;
			case 0:
				return ColorCanyonLayers.Layer5;
		}
		return ColorCanyonLayers.None;
	}

	/// <summary>
	/// Fills two ten-entry arrays of flat ramps, one for positive and one for negative debug
	/// values, each indexed 0 to 9.
	/// </summary>
	private static void SetupDebugColors()
	{
		debugColorsP = new ColorRampShifted[10];
		debugColorsN = new ColorRampShifted[10];
		debugColorsP[0] = new ColorRampShifted(0, 0, 0, 0, 0);
		debugColorsP[1] = new ColorRampShifted(0x1C1C1C, 0x1C1C1C, 0x1C1C1C, 0x1C1C1C, 0x1C1C1C);
		debugColorsP[2] = new ColorRampShifted(0x393939, 0x393939, 0x393939, 0x393939, 0x393939);
		debugColorsP[3] = new ColorRampShifted(0x555555, 0x555555, 0x555555, 0x555555, 0x555555);
		debugColorsP[4] = new ColorRampShifted(0x717171, 0x717171, 0x717171, 0x717171, 0x717171);
		debugColorsP[5] = new ColorRampShifted(0x8E8E8E, 0x8E8E8E, 0x8E8E8E, 0x8E8E8E, 0x8E8E8E);
		debugColorsP[6] = new ColorRampShifted(0xAAAAAA, 0xAAAAAA, 0xAAAAAA, 0xAAAAAA, 0xAAAAAA);
		debugColorsP[7] = new ColorRampShifted(0xC6C6C6, 0xC6C6C6, 0xC6C6C6, 0xC6C6C6, 0xC6C6C6);
		debugColorsP[8] = new ColorRampShifted(0xE3E3E3, 0xE3E3E3, 0xE3E3E3, 0xE3E3E3, 0xE3E3E3);
		debugColorsP[9] = new ColorRampShifted(0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF);
		debugColorsN[0] = new ColorRampShifted(0, 0, 0, 0, 0);
		debugColorsN[1] = new ColorRampShifted(0x1C0000, 0x1C0000, 0x1C0000, 0x1C0000, 0x1C0000);
		debugColorsN[2] = new ColorRampShifted(0x390000, 0x390000, 0x390000, 0x390000, 0x390000);
		debugColorsN[3] = new ColorRampShifted(0x550000, 0x550000, 0x550000, 0x550000, 0x550000);
		debugColorsN[4] = new ColorRampShifted(0x710000, 0x710000, 0x710000, 0x710000, 0x710000);
		debugColorsN[5] = new ColorRampShifted(0x8E0000, 0x8E0000, 0x8E0000, 0x8E0000, 0x8E0000);
		debugColorsN[6] = new ColorRampShifted(0xAA0000, 0xAA0000, 0xAA0000, 0xAA0000, 0xAA0000);
		debugColorsN[7] = new ColorRampShifted(0xC60000, 0xC60000, 0xC60000, 0xC60000, 0xC60000);
		debugColorsN[8] = new ColorRampShifted(0xE31010, 0xE31010, 0xE31010, 0xE31010, 0xE31010);
		debugColorsN[9] = new ColorRampShifted(0xFF0000, 0xFF0000, 0xFF0000, 0xFF0000, 0xFF0000);
	}

	/// <summary>
	/// Values -9 to -1 read debugColorsN at their absolute value, 0 to 9 read debugColorsP, and
	/// anything else returns null; for example, -3 gives debugColorsN[3].
	/// </summary>
	public static IColorProvider ColorListDebug(int val)
	{
		switch (val)
		{
			case -9:
				return debugColorsN[9];
			case -8:
				return debugColorsN[8];
			case -7:
				return debugColorsN[7];
			case -6:
				return debugColorsN[6];
			case -5:
				return debugColorsN[5];
			case -4:
				return debugColorsN[4];
			case -3:
				return debugColorsN[3];
			case -2:
				return debugColorsN[2];
			case -1:
				return debugColorsN[1];
			case 0:
				return debugColorsP[0];
			case 1:
				return debugColorsP[1];
			case 2:
				return debugColorsP[2];
			case 3:
				return debugColorsP[3];
			case 4:
				return debugColorsP[4];
			case 5:
				return debugColorsP[5];
			case 6:
				return debugColorsP[6];
			case 7:
				return debugColorsP[7];
			case 8:
				return debugColorsP[8];
			case 9:
				return debugColorsP[9];
		}
		return null;
	}
}
