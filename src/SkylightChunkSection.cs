/*
 * Caches passivity strips for sixteen stacked chunks of one column, indexed 0 at the bottom up to
 * 15 at the top chunk. A dirty bit per chunk tells which strips to refresh from the loaded chunk's
 * skylight data; strips of unloaded chunks keep their previous value, initially full. Products run
 * from the top chunk downward, so a result describes light reaching the bottom of the requested
 * chunk.
 */
using UnityEngine;

public class SkylightChunkSection
{
	public const int SECTION_H = 16;
	public SkylightChunkColumn Column { get; private set; }

	public ChunkPos TopChunkPos { get; }

	private readonly SkyLightStrip[] passivityStrips = new SkyLightStrip[SECTION_H];
	/// <summary>
	/// All bits start set, so the first read pulls the strip of every loaded chunk.
	/// </summary>
	private ushort dirtyMask = 0xffff;
	private SkyLightStrip passivity = SkyLightStrip.None;

	public SkylightChunkSection(SkylightChunkColumn column, ChunkPos topChunkPos)
	{
		Column = column;
		TopChunkPos = topChunkPos;

		for (int i = 0; i < SECTION_H; i++)
		{
			passivityStrips[i] = SkyLightStrip.Full;
		}
	}

	public static int GetChunkIndex(ChunkPos chunkPos)
	{
		// Position of a chunk within its section, 0..15; two's complement makes this work for
		// negative rows too.
		return chunkPos.Y & 15;
	}

	public SkylightChunkData CreateDaylightChunkData(ChunkPos chunkPos)
	{
		var index = GetChunkIndex(chunkPos);
		bool passive = true;
		return new SkylightChunkData(this, index, passive: passive);
	}

	public void MarkDirty(ushort dirtyBits)
	{
		dirtyMask |= dirtyBits;
	}

	public SkyLightStrip Passivity
	{
		get
		{
			if (dirtyMask == 0)
			{
				return passivity;
			}
			else
			{
				return RecalcPassivity();
			}
		}
	}

	private SkyLightStrip RecalcPassivity()
	{
		passivity = CalcPassivity();
		dirtyMask = 0;
		return passivity;
	}

	public SkyLightStrip CalcPassivity(ChunkPos chunkPos)
	{
		// Converts to a strip index counted from the section's bottom; a chunk two rows below the
		// top gives 13.
		return CalcPassivity(15 - (TopChunkPos.Y - chunkPos.Y));
	}

	public SkyLightStrip CalcPassivity(int bottomSection = 0)
	{
		// bottom section
		bottomSection = UnityEngine.Mathf.Clamp(bottomSection, 0, 15);

		SkyLightStrip resultStrip = SkyLightStrip.Full;

		ChunkPos currentChunkPos = TopChunkPos;
		World world = Column.World;

		// The dirty mask isn't cleared here, so dirty strips are re-read on every call until
		// RecalcPassivity runs.
		for (int i = 15; i >= bottomSection; i--)
		{
			if ((dirtyMask & (1 << i)) != 0)
			{
				var chunk = world.GetLoadedChunk(currentChunkPos);
				if (chunk != null)
				{
					var data = chunk.GetSkylightData();
					passivityStrips[i] = data.Passivity;
				}
			}
			currentChunkPos = currentChunkPos.Down();
			resultStrip.MultiplyInPlace(passivityStrips[i]);
		}
		return resultStrip;
	}

	public void SetChunkPassivity(int chunkIndex, SkyLightStrip value)
	{
		passivityStrips[chunkIndex & 15] = value;
	}

	public SkyLightStrip GetChunkPassivity(ChunkPos chunkPos)
	{
		if (dirtyMask != 0)
		{
			RecalcPassivity();
		}

		int chunkIndex = GetChunkIndex(chunkPos);

		SkyLightStrip result = SkyLightStrip.Full;
		// Multiplies from the top strip down to the requested chunk, inclusive.
		for (int i = 15; i >= chunkIndex; i--)
		{
			result.MultiplyInPlace(passivityStrips[i]);
		}

		return result;
	}
}
