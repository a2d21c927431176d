/*
 * Provider that leaves the collector untouched, for IDs that should not change color.
 */
using UnityEngine;

public class ColorProviderNull : IColorProvider {

	public void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
	}
}
