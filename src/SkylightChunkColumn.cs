/*
 * Represents one chunk-wide column of the world for sky light, split into sections of sixteen
 * chunk rows that are created lazily. A chunk's passivity is the product of every section above
 * its own, up to TOP_SECTION, multiplied by the partial product inside its own section. Sky light
 * therefore reaches a block column of a chunk only if nothing above it in those sections blocks
 * it.
 */
using UnityEngine;

public class SkylightChunkColumn
{
	public const int CHUNK_OFFSET = 64; //world y coordinate to index section
	public const int SECTION_H = 16; //aka 'chunk'
	public const int TOP_SECTION = 7;

	public World World { get; private set; }
	public int XPos { get; }

	private readonly SkylightChunkSection[] sections = new SkylightChunkSection[16];

	public SkylightChunkColumn(World world, int xPos)
	{
		World = world;
		XPos = xPos;
	}
	public static int GetSectionIndex(ChunkPos chunkPos)
	{
		// Offsets the chunk row by 64 before dividing by 16, so rows −64..−49 map to index 0 and
		// TOP_SECTION 7 covers rows 48..63.
		return (chunkPos.Y + CHUNK_OFFSET) >> 4;
	}

	private SkylightChunkSection GetSection(int sectionIndex)
	{
		if (
			sections.Length > sectionIndex
			&& sectionIndex >= 0
		)
		{
			// Top chunk row of the section; for example index 4 gives 4 · 16 − 64 + 15 = 15.
			return sections[sectionIndex] ?? (sections[sectionIndex] = new SkylightChunkSection(this, new ChunkPos(XPos, sectionIndex * SECTION_H - CHUNK_OFFSET + SkylightChunkSection.SECTION_H - 1)));
		}

		// Indices outside the array get a fresh, uncached section on every call.
		return new SkylightChunkSection(this, new ChunkPos(XPos, sectionIndex * SECTION_H - CHUNK_OFFSET + SkylightChunkSection.SECTION_H - 1));
	}

	private SkylightChunkSection GetSection(ChunkPos chunkPos)
	{
		return GetSection(GetSectionIndex(chunkPos));
	}

	public SkylightChunkData CreateDaylightChunkData(ChunkPos chunkPos)
	{
		return GetSection(chunkPos).CreateDaylightChunkData(chunkPos);
	}

	public SkyLightStrip GetChunkPassivity(ChunkPos chunkPos)
	{
		int sectionIndex = GetSectionIndex(chunkPos);

		SkyLightStrip defaultStrip = SkyLightStrip.Full;
		SkyLightStrip result = SkyLightStrip.Full;

		// collect passivity from the top chunk to current
		for (int i = TOP_SECTION; i > sectionIndex; i--)
		{
			var section = GetSection(i);
			SkyLightStrip strip = section?.Passivity ?? defaultStrip;
			result.MultiplyInPlace(strip);
		}

		// calc passivity of the current
		var currentSection = GetSection(sectionIndex);
		var currentStrip = (currentSection?.CalcPassivity(chunkPos)) ?? defaultStrip;
		result.MultiplyInPlace(currentStrip);

		return result;
	}
}
