/*
 * Debug routine that builds a skylight column, section and passive chunk data, marks two blocks
 * opaque, and logs the red channel of the chunk's combined passivity; Allow is set only while it
 * runs.
 */
using UnityEngine;

public static class SkyTest
{
	public static bool Allow;

	public static void Test(World world)
	{
		Allow = true;
		var column = new SkylightChunkColumn(world, 0);

		ChunkPos chunkPos1 = new ChunkPos(0, 0);
		var section = new SkylightChunkSection(column, chunkPos1);
		var data = new SkylightChunkData(section, SkylightChunkSection.GetChunkIndex(chunkPos1), passive: true);
		data.SetBlockPassivity(1, 1, false);
		data.SetBlockPassivity(0, 0, false);

		SkyLightStrip actual = data.Passivity;

		string s = "";
		for (int i = 0; i < SkyLightStrip.CHUNK_W; i++)
		{
			s += actual.Get(i).r + " ";
		}

		Debug.Log(s);

		Allow = false;
	}
}
