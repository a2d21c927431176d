/*
 * Holds an opaque RGB colour as three byte channels and converts it implicitly to and from Unity's
 * Color and Color32. Alpha is dropped on input and set to fully opaque on output. Multiplication
 * and addition stay within 0..255.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
public struct Color24 : System.IEquatable<Color24>
{
	public readonly byte
	r, g, b;
	
	public Color24(byte grey) : this(grey, grey, grey) { }
	public Color24(byte r, byte g, byte b)
	{
		this.r = r; this.g = g; this.b = b;
	}
	public Color24(Color32 color)
	{
		this.r = color.r;
		this.g = color.g;
		this.b = color.b;
	}
	public Color24(Color c)
	{
		// Each channel is clamped to 0..1 before scaling and is then truncated, so 0.5 becomes 127
		// and 1.5 becomes 255.
		r = (byte)(Mathf.Clamp01(c.r) * 255f);
		g = (byte)(Mathf.Clamp01(c.g) * 255f);
		b = (byte)(Mathf.Clamp01(c.b) * 255f);
	}
	public static implicit operator Color24(Color c)
	{
		return new Color24(c);
	}
	public static implicit operator Color24(Color32 c)
	{
		return new Color24(c);
	}
	public static Color24 operator * (Color24 a, Color24 b)
	{
		// Adding 255 before the shift approximates x*y/255 while keeping 255*255 at 255 and any
		// channel times 0 at 0. For example, 128*128+255=16639, which shifts to 64.
		return new Color24(
			(byte)(a.r * b.r + 255 >> 8),
			(byte)(a.g * b.g + 255 >> 8),
			(byte)(a.b * b.b + 255 >> 8)
			);
	}
	public static Color24 operator * (Color24 a, float b)
	{
		return new Color24(
			(byte)Mathf.Clamp(a.r * b, 0, 255),
			(byte)Mathf.Clamp(a.g * b, 0, 255),
			(byte)Mathf.Clamp(a.b * b, 0, 255)
			);
	}
	public static Color24 operator * (Color24 a, int b)
	{
		// The integer acts as a 0..255 factor, so 255 keeps the colour and 128 roughly halves it.
		return a * (b / 255f);
	}
	/// <summary>
	/// A channel sum is at most 510, so shifting it right by 8 gives 0 or 1. Index 1 ORs in 255,
	/// which makes the byte cast saturate. For example, 200+100=300 becomes 255.
	/// </summary>
	private static readonly int[] overflowMask = new int[] {0, 255};
	public static Color24 operator + (Color24 a, Color24 b)
	{
		int ogR = a.r + b.r;
		byte r = (byte)(ogR  | overflowMask[ogR >> 8]);
		int ogG = a.g + b.g;
		byte g = (byte)(ogG | overflowMask[ogG >> 8]);
		int ogB = a.b + b.b;
		byte bl = (byte)(ogB | overflowMask[ogB >> 8]);
		return new Color24(r, g, bl);
	}
	public static Color24 black = new Color24(0);
	public static Color24 white = new Color24(255);
	public static Color24 nearWhite = new Color24(254);
	public bool IsWhite
	{
		get
		{
			return (r & g & b) == 255;
		}
	}
	public bool IsBlack
	{
		get
		{
			return (r | g | b) == 0;
		}
	}
	
	public static implicit operator Color32(Color24 c)
	{
		return new Color32(c.r, c.g, c.b, byte.MaxValue);
	}
	public static implicit operator Color(Color24 c)
	{
		return new Color(c.r / 255f, c.g / 255f, c.b / 255f, 1);
	}
	public static bool operator ==(Color24 lhs, Color24 rhs)
	{
		return lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b;
	}
	public static bool operator !=(Color24 lhs, Color24 rhs)
	{
		return !(lhs == rhs);
	}
	public Color32 ToColor32()
	{
		return this;
	}
	public Color ToColor()
	{
		return this;
	}
	public override bool Equals(object obj)
	{
		if (obj is Color24)
		{
			Color24 c = (Color24) obj;
			return Equals(c);
		}
		return false;
	}
	public override string ToString()
	{
		return "{" + r + ", " + g + ", " + b + "}";
	}
	public override int GetHashCode()
	{
		// Packs the three channels into distinct bit ranges, so unequal colours never share a
		// hash.
		return (r << 16) + (g << 8) + b;
	}
	public bool Equals(Color24 other)
	{
		return this == other;
	}
}
