/*
 * Supplies plains-biome colours. Limestone and sandstone get a canyon ramp chosen by block height,
 * and grass gets a four-step ramp array. Every other colour ID, and stone below height 0, falls
 * through to ColorProviderBiome.
 */
using AccidentalNoise; using System.Collections.Generic;
using UnityEngine;
public class ColorsPlains : ColorProviderBiome
{
	protected int dirtID = ColorIDRegistry.GetColorID("dirt");
	protected int grassID = ColorIDRegistry.GetColorID("grass");
	protected int limestoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Limestone.ToString().ToLower());
	protected int sandstoneID = ColorIDRegistry.GetColorID(BlockStone.StoneType.Sandstone.ToString().ToLower());
	protected static IColorProvider[] canyonColors;
	protected static IColorProvider grassColor;
	static ColorsPlains()
	{
		canyonColors = new IColorProvider[5];
		canyonColors[0] = new ColorRampShifted(4272421, 5587765, 7100487, 10125159, 12295039);
		canyonColors[1] = new ColorRampShifted(2363926, 3743525, 5911870, 8213855, 10383997);
		canyonColors[2] = new ColorRampShifted(4329234, 6168611, 7221041, 8865095, 10378848);
		canyonColors[3] = new ColorRampShifted(3679020, 5915213, 7823208, 9467520, 11506077);
		canyonColors[4] = new ColorRampShifted(3149325, 4659736, 6368812, 8868689, 11105136);
		grassColor = new ColorRampArray(7496768, 10586198, 12952923, 15581273);
	}
	public override void GetColor(World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex)
	{
		IColorProvider colorProvider = null;
		// Below y 0, CanyonLayerSelect gives None and ColorList turns that into null. Stone there
		// therefore drops to the base provider.
		if (ColorID == limestoneID || ColorID == sandstoneID)
		{
			colorProvider = ColorList(CanyonLayerSelect(pos.Y));
		}
		else if (ColorID == grassID)
		{
			colorProvider = grassColor;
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
	/// Bands by integer height: above 5 is Layer1, 4 and 5 are Layer2, 3 is Layer3, 1 and 2 are
	/// Layer4, and exactly 0 is Layer5 (the y &gt; -1 test). Negatives return None. For example, y
	/// = 4 fails the first test and returns Layer2.
	/// </summary>
	public static ColorCanyonLayers CanyonLayerSelect(int y)
	{
		if (y > 5)
		{
			return ColorCanyonLayers.Layer1;
		}
		if (y > 3)
		{
			return ColorCanyonLayers.Layer2;
		}
		if (y > 2)
		{
			return ColorCanyonLayers.Layer3;
		}
		if (y > 0)
		{
			return ColorCanyonLayers.Layer4;
		}
		if (y > -1)
		{
			return ColorCanyonLayers.Layer5;
		}
		return ColorCanyonLayers.None;
	}
	/// <summary>
	/// Layer1 to Layer5 map to canyonColors[0] to [4] in order. None, or any other value, returns
	/// null.
	/// </summary>
	public static IColorProvider ColorList(ColorCanyonLayers colorLayers)
	{
		return colorLayers switch
		{
			ColorCanyonLayers.Layer1 => canyonColors[0], 
			ColorCanyonLayers.Layer2 => canyonColors[1], 
			ColorCanyonLayers.Layer3 => canyonColors[2], 
			ColorCanyonLayers.Layer4 => canyonColors[3], 
			ColorCanyonLayers.Layer5 => canyonColors[4], 
			_ => null, 
		};
	}
}
