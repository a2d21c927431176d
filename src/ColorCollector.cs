/*
 * Holds a grid of colors indexed by vertex, color slot and ramp that providers write into through
 * a ColorOperation. Encode then packs slots 0 to 3 of one vertex into the r, g, b and a of a
 * single color, so colorCount must be at least 4 before Encode is used. SetOp overwrites the red,
 * green and blue channels and MulOp multiplies them; both leave the destination alpha as it is.
 */
using System;
using UnityEngine;

public class ColorCollector {
	public int vertexCount;
	public int colorCount;
	public int rampCount;
	public Color[,,] colors;

	public ColorCollector(int vertexCount, int colorCount, int rampCount = 1) {
		this.vertexCount = vertexCount;
		this.colorCount = colorCount;
		this.rampCount = rampCount;
		colors = new Color[vertexCount, colorCount, rampCount];
	}

	public void Encode( ref Color color, int vertex, int rampIndex = 0 ) {
		color.r = Convert(ref colors[vertex, 0, rampIndex]);
		color.g = Convert(ref colors[vertex, 1, rampIndex]);
		color.b = Convert(ref colors[vertex, 2, rampIndex]);
		color.a = Convert(ref colors[vertex, 3, rampIndex]);
	}

	internal static float Convert( ref Color c ) {
		byte r = (byte)(c.r * 255);
		byte g = (byte)(c.g * 255);
		byte b = (byte)(c.b * 255);
		// Each channel keeps its top 7 bits, and the three are packed into 21 bits, so the highest
		// possible value is 2097151 and the result stays between 0 and 1. For example, red 1,
		// green 0 and blue 0 gives 254 << 13 = 2080768, and 2080768 / 2097151 is about 0.992.
		int rgb = ((r & 0xfe) << 13) | ((g & 0xfe) << 6) | (b >> 1);
		return rgb / 2097151f;
	}

	public static ColorOperation SetOp = new ColorOperationSet();
	public class ColorOperationSet : ColorOperation {
		public override void Apply( ref Color colorDst, ref Color colorSrc ) {
			colorDst.r = colorSrc.r;
			colorDst.g = colorSrc.g;
			colorDst.b = colorSrc.b;
		}
	}

	public static ColorOperation MulOp = new ColorOperationMul();
	public class ColorOperationMul : ColorOperation {
		public override void Apply( ref Color colorDst, ref Color colorSrc ) {
			colorDst.r *= colorSrc.r;
			colorDst.g *= colorSrc.g;
			colorDst.b *= colorSrc.b;
		}
	}
}
