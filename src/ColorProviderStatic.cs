/*
 * Applies one fixed color, white by default, through the given operation to every vertex and slot
 * of a single ramp index in the collector.
 */
using UnityEngine;

public class ColorProviderStatic : IColorProvider {
	private Color color = Color.white;
	public ColorProviderStatic() { }

	public ColorProviderStatic( int color ) {
		this.color = ColorHelper.Conv(color);
	}

	public ColorProviderStatic( Color color ) {
		this.color = color;
	}

	public void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex = 0 ) {
		for( int i = 0; i < collector.vertexCount; i++ ) {
			for( int j = 0; j < collector.colorCount; j++ ) {
				// The operation receives this field by ref; SetOp and MulOp only read it.
				operation.Apply(ref collector.colors[i, j, rampIndex], ref this.color);
			}
		}
	}

	public Color GetColor() {
		return color;
	}
}
