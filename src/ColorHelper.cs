/*
 * Converts between packed 0xRRGGBB integers, HTML color strings, Color values and hex text, and it
 * also holds a shared white provider and a shared no-op provider.
 */
using UnityEngine;

public static class ColorHelper {
	// Public
	public static Color Conv( int v ) {
		// Bits above 23 are ignored and alpha is always 255, so 0x00AA55 becomes (0, 170, 85,
		// 255).
		byte r = (byte)((v >> 16) & 0xff);
		byte g = (byte)((v >> 8) & 0xff);
		byte b = (byte)(v & 0xff);
		return new Color32(r, g, b, 255);
	}

	public static Color Conv( string v ) {
		if( !ColorUtility.TryParseHtmlString(v, out Color substance) ) {
			// A string that can't be parsed gives black instead of throwing.
			return Color.black;
		}
		return substance;
	}

	public static Color[] ColorArray( int[] intColors ) {
		Color[] colors = new Color[intColors.Length];
		for( int i = 0; i < intColors.Length; i++ ) {
			colors[i] = Conv(intColors[i]);
		}
		return colors;
	}

	public static string HexColor( Color c ) {
		// Channels are truncated, not rounded, so 0.999 becomes 254.
		int cr = (int)(c.r * 255);
		int cg = (int)(c.g * 255);
		int cb = (int)(c.b * 255);
		string hex = "#" + cr.ToString("X2") + cg.ToString("X2") + cb.ToString("X2");
		return hex;
	}


	public static ColorProviderStatic white = new ColorProviderStatic();
	public static ColorProviderNull nil = new ColorProviderNull();
}
