/*
 * Tracks per-block sky-light passivity for one chunk as sixteen row strips and caches their
 * column-wise product, which is white only where every row lets light through. Changing a block
 * marks both this chunk and its bit in the owning section dirty, so the next read recomputes.
 */
using UnityEngine;

//data per 1 chunk!

public class SkylightChunkData
{
	public readonly SkylightChunkSection Section;

	private readonly ushort dirtyBit;
	private bool dirty = true;

	// passivity stripes for 1 chunk. Index 0 on bottom.
	private readonly SkyLightStrip[] passivityStrips = new SkyLightStrip[16];
	private SkyLightStrip passivity = SkyLightStrip.None;

	private const byte FULL = 255;
	private const byte NONE = 0;

	public const int CHUNK_W = 16;
	public const int CHUNK_H = 16;

	public SkylightChunkData(SkylightChunkSection section, int chunkIndexInSection, bool passive = true)
	{
		Section = section;
		// One bit per chunk position 0..15 in the section, matching the section's 16-bit dirty
		// mask.
		dirtyBit = (ushort)(1 << chunkIndexInSection);

		if (passive)
		{
			for (int i = 0; i < 16; i++)
			{
				passivityStrips[i] = SkyLightStrip.Full;
			}
		}
	}

	public SkyLightStrip Passivity
	{
		get
		{
			if (!dirty)
			{
				return passivity;
			}
			else
			{
				return RecalcPassivity();
			}
		}
	}

	public SkyLightStrip RecalcPassivity()
	{
		dirty = false;
		return passivity = CalcPassivity();
	}

	public SkyLightStrip CalcPassivity()
	{
		SkyLightStrip calcResult = SkyLightStrip.Full;
		calcResult.MultiplyInPlace(passivityStrips);
		return calcResult;
	}

	public void SetBlockPassivity(int x, int y, bool passive)
	{
		// passivity strip for the row
		SkyLightStrip row = passivityStrips[y & 15];
		Color24 passiveness = row.Get(x & 15);
		Color24 oldBrightness = passiveness;

		passiveness = passive ? Color24.white : Color24.black;

		// Only a real change marks the data dirty, so rewriting the same value triggers no
		// recomputation.
		if (passiveness != oldBrightness)
		{
			row.Set(x & 15, passiveness);
			MarkDirty();
		}
	}

	private void MarkDirty()
	{
		dirty = true;
		Section.MarkDirty(dirtyBit);
	}
}
