/*
 * Sends every request to the world's zone color layer, whatever the position or color ID.
 */
using UnityEngine;

public class ColorProviderBiome : IColorProvider {

	public virtual void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		world.ColorProvider.colorLayerZone.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}
}
