/*
 * Base of a chain of color layers: each layer answers a request itself or passes it unchanged to
 * its fallback, and a null fallback ends the chain without writing anything.
 */
using UnityEngine;

// ------------------------------------------------  Color list  Below  --------------------------------------------

public class ColorLayer : IColorProvider {
	protected ColorLayer Fallback { get; }
	protected ColorLayer( ColorLayer fallback ) {
		Fallback = fallback;
	}

	public virtual void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		Fallback?.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}
}
