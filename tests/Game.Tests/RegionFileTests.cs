/*
 * Saves a chunk at a negative x through RegionFileManager and reads it back. Cached region files
 * are cleared between steps so each step has to go through the files on disk.
 */
using System.IO;
using Xunit;

public class RegionFileTests
{
	[Fact]
	public void RegionFileChunkRoundTrips()
	{
		string dir = HostTest.NewDir();
		ChunkPos pos = new ChunkPos(-1, 33);
		long[] blocks = new long[256];
		for (int i = 0; i < blocks.Length; i++)
		{
			// The values reach 255 × 0x0102030405, which is beyond 32 bits, so the full long width
			// is exercised.
			blocks[i] = i * 0x0102030405L;
		}
		NBTCompound chunk = new NBTCompound();
		chunk.Int("x", pos.X);
		chunk.LongArray("blocks", blocks);
		RegionFileManager.SaveChunkData(dir, pos, chunk);
		RegionFileManager.ClearRegionFileReferences();

		Assert.True(RegionFileManager.IsChunkSaved(dir, pos));
		NBTCompound read = RegionFileManager.GetChunkData(dir, pos);
		RegionFileManager.ClearRegionFileReferences();

		// The root name read back is "chunk", not a name taken from the compound.
		Assert.Equal("chunk", read.Rootname);
		Assert.Equal(blocks, read.LongArray("blocks"));
	}
}
