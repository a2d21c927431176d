/*
 * A fixed table of sixteen opaque colors parsed from HTML hex strings when the class is first
 * used; index i gives the i-th entry.
 */
using UnityEngine;

public static class SystemColors {
	public static readonly Color[] Colors = new Color[] {
		ColorHelper.Conv("#000000"),
		ColorHelper.Conv("#0000AA"),
		ColorHelper.Conv("#00AA00"),
		ColorHelper.Conv("#00AAAA"),
		ColorHelper.Conv("#AA0000"),
		ColorHelper.Conv("#AA00AA"),
		ColorHelper.Conv("#FFAA00"),
		ColorHelper.Conv("#AAAAAA"),
		ColorHelper.Conv("#555555"),
		ColorHelper.Conv("#5555FF"),
		ColorHelper.Conv("#55FF55"),
		ColorHelper.Conv("#55FFFF"),
		ColorHelper.Conv("#FF5555"),
		ColorHelper.Conv("#FF55FF"),
		ColorHelper.Conv("#FFFF55"),
		ColorHelper.Conv("#FFFFFF"),
	};
}
