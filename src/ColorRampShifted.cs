/*
 * Builds two overlapping four-entry ramps from five colors and picks one by the block layer of the
 * position being colored.
 */
using UnityEngine;

public class ColorRampShifted : IColorProvider {

	// Background and foreground ramps built from five colors.
	public ColorRampArray BGRamp { get; }
	public ColorRampArray FGRamp { get; }
	public ColorRampShifted( Color c1, Color c2, Color c3, Color c4, Color c5 ) : this(new Color[] { c1, c2, c3, c4, c5 }) { }
	public ColorRampShifted( int c1, int c2, int c3, int c4, int c5 ) : this(new Color[] {
			ColorHelper.Conv(c1),
			ColorHelper.Conv(c2),
			ColorHelper.Conv(c3),
			ColorHelper.Conv(c4),
			ColorHelper.Conv(c5),
		}) { }
	public ColorRampShifted( int[] intColors ) : this(ColorHelper.ColorArray(intColors)) {
	}

	// It's simple constructor for BG / FG.
	public ColorRampShifted( Color[] colors ) {
		// With colors a, b, c, d and e, the background ramp is a, a, b, c and the foreground ramp
		// is b, c, d, e. The array needs at least five entries, and entries after the fifth are
		// ignored.
		BGRamp = new ColorRampArray(colors[0], colors[0], colors[1], colors[2]);
		FGRamp = new ColorRampArray(colors[1], colors[2], colors[3], colors[4]);
	}

	public void GetColor( World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex ) {
		(pos.Layer == BlockLayer.BG ? BGRamp : FGRamp).GetColor(world, pos, ColorID, collector, operation, rampIndex);
	}
}
