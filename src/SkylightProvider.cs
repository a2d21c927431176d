/*
 * Entry point for sky-light data in a world. It keeps one column per chunk x coordinate, creates
 * each column on first request, and forwards passivity queries and chunk data creation to it.
 */
using System.Collections.Generic;

public class SkylightProvider
{
	public World World { get; private set; }

	private readonly Dictionary<int, SkylightChunkColumn> columnMap = new Dictionary<int, SkylightChunkColumn>();

	private readonly SkyLightStrip defaultStrip = SkyLightStrip.Full;

	public SkylightProvider(World world)
	{
		this.World = world;
	}

	public SkylightChunkColumn GetColumn(ChunkPos chunkPos)
	{
		if (!columnMap.TryGetValue(chunkPos.X, out var column))
		{
			column = new SkylightChunkColumn(this.World, chunkPos.X);
			columnMap.Add(chunkPos.X, column);
		}
		return column;
	}

	public SkyLightStrip GetChunkPassivity(ChunkPos chunkPos)
	{
		return GetColumn(chunkPos)?.GetChunkPassivity(chunkPos) ?? defaultStrip;
	}

	public SkylightChunkData CreateDaylightChunkData(ChunkPos chunkPos)
	{
		return GetColumn(chunkPos)?.CreateDaylightChunkData(chunkPos);
	}
}
