/*
 * A map-backed layer whose override only calls ColorLayerBasic, so its lookup and fallback are
 * exactly those of the base class.
 */
using System;
using UnityEngine;

public class ColorLayerZone : ColorLayerBasic {
	public ColorLayerZone( ColorLayer fallback ) : base(fallback) { }

	public ColorLayerZone( String path, ColorLayer fallback = null ) : base(fallback) {
		Load(path);
	}

	public override void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		base.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}
}
