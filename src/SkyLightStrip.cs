/*
 * Holds sixteen colours, one per block column of a chunk, used as light passivity masks in which
 * white lets sky light through and black blocks it. Strips are combined by per-column
 * multiplication, which mutates the receiver and returns it so calls can be chained. Full and None
 * build a new strip on each access, so callers may modify the result freely.
 */
using UnityEngine;

public class SkyLightStrip
{
	public const int CHUNK_W = 16;

	public static SkyLightStrip Full
	{
		get
		{
			return new SkyLightStrip(0xff);
		}
	}

	public static SkyLightStrip None
	{
		get
		{
			return new SkyLightStrip(0);
		}
	}

	public SkyLightStrip() : this(0xff)
	{

	}

	readonly Color24[] colors = new Color24[CHUNK_W];
	public SkyLightStrip(byte grey)
	{
		for (int i = 0; i < CHUNK_W; i++)
		{
			colors[i] = new Color24(grey);
		}
	}

	public SkyLightStrip(Color32 color)
	{
		for (int i = 0; i < CHUNK_W; i++)
		{
			colors[i] = new Color24(color);
		}
	}

	public SkyLightStrip(SkyLightStrip strip)
	{
		for (int i = 0; i < CHUNK_W; i++)
		{
			colors[i] = strip.colors[i];
		}
	}

	/// <summary>
	/// result = this * strip
	/// </summary>
	public SkyLightStrip MultiplyInPlace(SkyLightStrip strip)
	{
		for (int i = 0; i < CHUNK_W; i++)
		{
			colors[i] *= strip.colors[i];
		}
		return this;
	}

	/// <summary>
	/// Multiplies each strip in turn; an empty array leaves this strip unchanged.
	/// </summary>
	public SkyLightStrip MultiplyInPlace(SkyLightStrip[] strips)
	{
		for (int i = 0; i < strips.Length; i++)
		{
			MultiplyInPlace(strips[i]);
		}
		return this;
	}

	public Color24 Get(int index)
	{
		return colors[index];
	}

	public SkyLightStrip Set(int index, Color24 color)
	{
		colors[index] = color;
		return this;
	}

	public SkyLightStrip Set(int index, byte r, byte g, byte b)
	{
		colors[index] = new Color24(r, g, b);
		return this;
	}

	public SkyLightStrip Set(SkyLightStrip strip)
	{
		for (int i = 0; i < CHUNK_W; i++)
		{
			colors[i] = strip.colors[i];
		}
		return this;
	}
}
