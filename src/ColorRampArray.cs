/*
 * A four-entry color ramp: slot j of each vertex receives entry j & 3, so slots past 3 reuse the
 * ramp in a cycle, and slot 5 uses entry 1.
 */
using UnityEngine;

public class ColorRampArray : IColorProvider {
	public ColorRampArray( int c1, int c2, int c3, int c4 ) : this(new Color[] {
			ColorHelper.Conv(c1),
			ColorHelper.Conv(c2),
			ColorHelper.Conv(c3),
			ColorHelper.Conv(c4),
		}) { }

	public ColorRampArray( Color c1, Color c2, Color c3, Color c4 ) : this(new Color[] { c1, c2, c3, c4 }) { }

	public ColorRampArray( int[] intColors ) : this(ColorHelper.ColorArray(intColors)) { }

	readonly Color[] colors = new Color[4];

	// Constructor
	public ColorRampArray( Color[] colorArray = null ) {
		if( colorArray != null ) {
			// Input colors past the fourth are dropped, and missing ones stay at the default
			// all-zero color.
			for( int x = Mathf.Min(colorArray.Length, this.colors.Length), i = 0; i < x; i++ ) {
				this.colors[i] = colorArray[i];
			}
		}
	}

	// Method
	public void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		for( int vertex = 0; vertex < collector.vertexCount; vertex++ ) {
			for( int color = 0; color < collector.colorCount; color++ ) {
				operation.Apply(ref collector.colors[vertex, color, rampIndex], ref this.colors[color & 3]);
			}
		}
	}
}
