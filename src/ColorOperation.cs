/*
 * Strategy for combining a source color into one collector slot in place.
 */
using UnityEngine;

public abstract class ColorOperation {
	public abstract void Apply( ref Color colorDst, ref Color colorSrc );
}
