/*
 * Sends a color request to the color provider of the biome at that position, if the world reports
 * one; otherwise it goes to the fallback layer, with every argument passed on unchanged.
 */
using UnityEngine;

public class ColorLayerBiome : ColorLayer {
	public ColorLayerBiome( ColorLayer fallback ) : base(fallback) { }

	public override void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		Biome biome = world.GetBiome(pos);
		if( biome?.ColorProvider != null ) {
			biome.ColorProvider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		} else {
			Fallback?.GetColor(world, pos, ColorID, collector, operation, rampIndex);
		}
	}
}
