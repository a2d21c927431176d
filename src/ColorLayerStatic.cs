/*
 * Ends a chain: every request goes to one fixed provider, whatever the color ID, and there is no
 * fallback.
 */
using UnityEngine;

public class ColorLayerStatic : ColorLayer {
	private IColorProvider colorProvider { get; }

	public ColorLayerStatic( IColorProvider colorProvider ) : base(null) {
		this.colorProvider = colorProvider;
	}

	public override void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		// A null provider given to the constructor would make this call throw.
		colorProvider.GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}
}
