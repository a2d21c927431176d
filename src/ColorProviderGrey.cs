/*
 * A static provider with equal channels; the parameterless form stays white.
 */
using UnityEngine;

public class ColorProviderGrey : ColorProviderStatic {
	public ColorProviderGrey() { }

	public ColorProviderGrey( float level ) : base(new Color(level, level, level)) {
	}
}
